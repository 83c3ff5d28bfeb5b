/*
 * Builds five tables of an electronic invoice in memory and gives typed access to their columns.
 * The constructor creates one table of each kind. Each table builds its columns from name and type
 * pairs, which always begin with the three key columns every table shares. Rows are created by
 * their table through reflection on non-public constructors. Their properties read and write the
 * columns of the same name and throw when a value is DBNull. The key columns of each row are set
 * like any other column.
 */
using System;
using System.Data;

namespace ZaltaRio
{
    /// <summary>
    /// Typed DataSet of the eFactura database tables a signed document is written to (header,
    /// lines, line codes, line discounts and references), with the columns MileLio fills.
    /// </summary>
    public partial class IxdeNix_DataSet : DataSet
    {
        /// <summary>
        /// Each of these properties is assigned once, in the constructor, and refers to the same
        /// object that is held in Tables.
        /// </summary>
        public FEFacturaDataTable FEFactura { get; private set; }
        public FEDetalleDataTable FEDetalle { get; private set; }
        public FEDetalleDETCodItemsDataTable FEDetalleDETCodItems { get; private set; }
        public FEDetalleDetSubDescuentosDataTable FEDetalleDetSubDescuentos { get; private set; }
        public FEReferenciaDataTable FEReferencia { get; private set; }

        /// <summary>
        /// Every table is added to Tables as it is created, so a lookup by name such as
        /// Tables["FEDetalle"] finds the same object as the property.
        /// </summary>
        public IxdeNix_DataSet()
        {
            DataSetName = "IxdeNix_DataSet";
            // Tables are added in this order, so Tables[0] is FEFactura and Tables[4] is
            // FEReferencia.
            Tables.Add(FEFactura = new FEFacturaDataTable());
            Tables.Add(FEDetalle = new FEDetalleDataTable());
            Tables.Add(FEDetalleDETCodItems = new FEDetalleDETCodItemsDataTable());
            Tables.Add(FEDetalleDetSubDescuentos = new FEDetalleDetSubDescuentosDataTable());
            Tables.Add(FEReferencia = new FEReferenciaDataTable());
        }

        /// <summary>Key columns every table shares with its header.</summary>
        private static readonly object[] Clave = { "FECabId", typeof(long), "FEFechaAlta", typeof(DateTime), "EmpresaId", typeof(int) };

        /// <summary>
        /// Base of the five tables: it builds the columns from the pairs and makes the table create
        /// rows of type TRow instead of plain DataRow.
        /// </summary>
        public abstract class TypedTable<TRow> : DataTable where TRow : DataRow
        {
            /// <summary>
            /// The name becomes TableName, which Tables and the error messages from Get use to
            /// refer to the table.
            /// </summary>
            protected TypedTable(string name, params object[] columnas) : base(name)
            {
                // columnas alternates a column name with its Type. An odd-length array fails at
                // the last name with an index error, and a cast fails if a name is not a string or
                // a type is not a Type.
                for (int i = 0; i < columnas.Length; i += 2)
                    Columns.Add((string)columnas[i], (Type)columnas[i + 1]);
            }

            /// <summary>
            /// NewRow goes through NewRowFromBuilder below, so the object it returns is already a
            /// TRow and the cast holds. The row stays detached until AddTypedRow is called.
            /// </summary>
            public TRow NewTypedRow() { return (TRow)NewRow(); }
            /// <summary>
            /// Rows.Add attaches the row; adding the same row twice, or a row of another table,
            /// throws as it does for any DataRow.
            /// </summary>
            public void AddTypedRow(TRow row) { Rows.Add(row); }
            /// <summary>
            /// DataTable uses this type when it creates arrays of this table's rows.
            /// </summary>
            protected override Type GetRowType() { return typeof(TRow); }
            /// <summary>
            /// Every row of the table is built here, so TRow needs a constructor that takes a
            /// DataRowBuilder.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // The row constructors are internal, so the NonPublic flag is what lets Activator
                // find them. A TRow without such a constructor throws MissingMethodException.
                return (TRow)Activator.CreateInstance(typeof(TRow), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, new object[] { builder }, null);
            }
        }

        /// <summary>
        /// Base of every row: it provides typed reading of columns and the three key columns that
        /// each table has.
        /// </summary>
        public abstract class TypedRow : DataRow
        {
            protected TypedRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Reads a column as T. A DBNull value throws StrongTypingException, naming both the
            /// column and the table, instead of returning a default.
            /// </summary>
            protected T Get<T>(string columna)
            {
                if (IsNull(columna))
                    throw new StrongTypingException("The value for column '" + columna + "' in table '" + Table.TableName + "' is DBNull.", null);
                // This is a plain unboxing cast, so T must be the column's exact type; for
                // example, reading a short column as int throws InvalidCastException.
                return (T)this[columna];
            }

            /// <summary>
            /// Every table receives these columns through Columnas, which is why the key properties
            /// can live on the base row.
            /// </summary>
            public long FECabId { get { return Get<long>("FECabId"); } set { this["FECabId"] = value; } }
            public DateTime FEFechaAlta { get { return Get<DateTime>("FEFechaAlta"); } set { this["FEFechaAlta"] = value; } }
            public int EmpresaId { get { return Get<int>("EmpresaId"); } set { this["EmpresaId"] = value; } }
        }

        /// <summary>
        /// Places the three key pairs ahead of a table's own pairs. For FEDetalle, the 6 key
        /// objects plus 24 own objects give 30, which is 15 columns with FECabId first.
        /// </summary>
        private static object[] Columnas(params object[] propias)
        {
            var todas = new object[Clave.Length + propias.Length];
            // The key pairs are copied into a new array, so the static Clave itself is left
            // unchanged.
            Clave.CopyTo(todas, 0);
            propias.CopyTo(todas, Clave.Length);
            return todas;
        }

        /// <summary>
        /// The header table holds the key plus columns grouped by the prefixes FEIDDoc, FEEMI,
        /// FEREC and FETOT, with a few FE flags and FEAdenda.
        /// </summary>
        public class FEFacturaDataTable : TypedTable<FEFacturaRow>
        {
            /// <summary>
            /// The pairs' order becomes the column order, placed after the three key columns.
            /// </summary>
            public FEFacturaDataTable() : base("FEFactura", Columnas(
                "FEFacturaIdUnico", typeof(string), "FEFinInterfase", typeof(string), "FEFacturaSincronizada", typeof(short),
                "FEFacturaEsExterna", typeof(short), "FEIDDocTipoCFE", typeof(short), "FEIDDocFchEmis", typeof(DateTime),
                "FEIDDocSerie", typeof(string), "FEIDDocNro", typeof(long), "FEIDDocNro1", typeof(int), "FEIDDocFmaPago", typeof(short),
                "FEIDDocMntBruto", typeof(short), "FEIDDocClauVenta", typeof(string), "FEIDDocViaTransp", typeof(short),
                "FEIDDocModVenta", typeof(short), "FEIDDocTipoTraslado", typeof(short), "FEIDDocInfoAdicionalDoc", typeof(string),
                "FEIDDOCIndCobPropia", typeof(short), "FEEMIRUCEmisor", typeof(decimal), "FEEMIRznSoc", typeof(string),
                "FEEMICorreoEmisor", typeof(string), "FEEMICdgDGISucur", typeof(short), "FEEMIEmiSucursal", typeof(string),
                "FEEMIDomFiscal", typeof(string), "FEEMICiudad", typeof(string), "FEEMIDepartamento", typeof(string),
                "FERECTipoDocRecep", typeof(short), "FERECCodPaisRecep", typeof(string), "FERECDocRecep", typeof(string),
                "FERECRznSocRecep", typeof(string), "FERECDirRecep", typeof(string), "FERECCiudadRecep", typeof(string),
                "FERECDeptoRecep", typeof(string), "FERECPaisRecep", typeof(string), "FERECCP", typeof(int),
                "FERECInfoAdicional", typeof(string), "FERECLugarDestEnt", typeof(string), "FERECCompraId", typeof(string),
                "FETOTTpoMoneda", typeof(string), "FETOTTpoCambio", typeof(decimal), "FETOTMntNoGrv", typeof(decimal),
                "FETOTMntExpoyAsim", typeof(decimal), "FETOTMntImpuestoPerc", typeof(decimal), "FETOTMntIVaenSusp", typeof(decimal),
                "FETOTMntNetoIvaTasaMin", typeof(decimal), "FETOTMntNetoIVATasaBasica", typeof(decimal), "FETOTIVATasaMin", typeof(decimal),
                "FETOTIVATasaBasica", typeof(decimal), "FETOTMntIVATasaMin", typeof(decimal), "FETOTMntIVATasaBasica", typeof(decimal),
                "FETOTMntIVAOtra", typeof(decimal), "FETOTMntTotal", typeof(decimal), "FETOTMntTotRetenido", typeof(decimal),
                "FETOTCantLinDet", typeof(short), "FETOTMontoNF", typeof(decimal), "FETOTMntPagar", typeof(decimal), "FEAdenda", typeof(string)))
            { }

            /// <summary>
            /// Named wrappers over the base's typed row methods, so callers can work with
            /// FEFacturaRow without casting.
            /// </summary>
            public FEFacturaRow NewFEFacturaRow() { return NewTypedRow(); }
            public void AddFEFacturaRow(FEFacturaRow row) { AddTypedRow(row); }
        }

        /// <summary>
        /// Typed view of a header row. Only the seven receiver columns listed at the end have a
        /// null test; reading any other unset column through its property throws
        /// StrongTypingException.
        /// </summary>
        public class FEFacturaRow : TypedRow
        {
            /// <summary>
            /// Internal, so rows come from NewFEFacturaRow, which reaches this constructor through
            /// reflection.
            /// </summary>
            internal FEFacturaRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Each property reads through Get, so it throws on DBNull, and writes its value
            /// straight into the column of the same name. The property type matches the column type
            /// declared in the table.
            /// </summary>
            public string FEFacturaIdUnico { get { return Get<string>("FEFacturaIdUnico"); } set { this["FEFacturaIdUnico"] = value; } }
            public string FEFinInterfase { get { return Get<string>("FEFinInterfase"); } set { this["FEFinInterfase"] = value; } }
            /// <summary>
            /// Columns such as this one are short, so reading them back needs an exact short in the
            /// cell.
            /// </summary>
            public short FEFacturaSincronizada { get { return Get<short>("FEFacturaSincronizada"); } set { this["FEFacturaSincronizada"] = value; } }
            public short FEFacturaEsExterna { get { return Get<short>("FEFacturaEsExterna"); } set { this["FEFacturaEsExterna"] = value; } }
            public short FEIDDocTipoCFE { get { return Get<short>("FEIDDocTipoCFE"); } set { this["FEIDDocTipoCFE"] = value; } }
            public DateTime FEIDDocFchEmis { get { return Get<DateTime>("FEIDDocFchEmis"); } set { this["FEIDDocFchEmis"] = value; } }
            public string FEIDDocSerie { get { return Get<string>("FEIDDocSerie"); } set { this["FEIDDocSerie"] = value; } }
            public long FEIDDocNro { get { return Get<long>("FEIDDocNro"); } set { this["FEIDDocNro"] = value; } }
            public int FEIDDocNro1 { get { return Get<int>("FEIDDocNro1"); } set { this["FEIDDocNro1"] = value; } }
            public short FEIDDocFmaPago { get { return Get<short>("FEIDDocFmaPago"); } set { this["FEIDDocFmaPago"] = value; } }
            public short FEIDDocMntBruto { get { return Get<short>("FEIDDocMntBruto"); } set { this["FEIDDocMntBruto"] = value; } }
            public string FEIDDocClauVenta { get { return Get<string>("FEIDDocClauVenta"); } set { this["FEIDDocClauVenta"] = value; } }
            public short FEIDDocViaTransp { get { return Get<short>("FEIDDocViaTransp"); } set { this["FEIDDocViaTransp"] = value; } }
            public short FEIDDocModVenta { get { return Get<short>("FEIDDocModVenta"); } set { this["FEIDDocModVenta"] = value; } }
            public short FEIDDocTipoTraslado { get { return Get<short>("FEIDDocTipoTraslado"); } set { this["FEIDDocTipoTraslado"] = value; } }
            public string FEIDDocInfoAdicionalDoc { get { return Get<string>("FEIDDocInfoAdicionalDoc"); } set { this["FEIDDocInfoAdicionalDoc"] = value; } }
            public short FEIDDOCIndCobPropia { get { return Get<short>("FEIDDOCIndCobPropia"); } set { this["FEIDDOCIndCobPropia"] = value; } }
            /// <summary>
            /// FEEMIRUCEmisor is a decimal column, so it is read and written as decimal, not as
            /// long or string.
            /// </summary>
            public decimal FEEMIRUCEmisor { get { return Get<decimal>("FEEMIRUCEmisor"); } set { this["FEEMIRUCEmisor"] = value; } }
            public string FEEMIRznSoc { get { return Get<string>("FEEMIRznSoc"); } set { this["FEEMIRznSoc"] = value; } }
            public string FEEMICorreoEmisor { get { return Get<string>("FEEMICorreoEmisor"); } set { this["FEEMICorreoEmisor"] = value; } }
            public short FEEMICdgDGISucur { get { return Get<short>("FEEMICdgDGISucur"); } set { this["FEEMICdgDGISucur"] = value; } }
            public string FEEMIEmiSucursal { get { return Get<string>("FEEMIEmiSucursal"); } set { this["FEEMIEmiSucursal"] = value; } }
            public string FEEMIDomFiscal { get { return Get<string>("FEEMIDomFiscal"); } set { this["FEEMIDomFiscal"] = value; } }
            public string FEEMICiudad { get { return Get<string>("FEEMICiudad"); } set { this["FEEMICiudad"] = value; } }
            public string FEEMIDepartamento { get { return Get<string>("FEEMIDepartamento"); } set { this["FEEMIDepartamento"] = value; } }
            public short FERECTipoDocRecep { get { return Get<short>("FERECTipoDocRecep"); } set { this["FERECTipoDocRecep"] = value; } }
            public string FERECCodPaisRecep { get { return Get<string>("FERECCodPaisRecep"); } set { this["FERECCodPaisRecep"] = value; } }
            public string FERECDocRecep { get { return Get<string>("FERECDocRecep"); } set { this["FERECDocRecep"] = value; } }
            public string FERECRznSocRecep { get { return Get<string>("FERECRznSocRecep"); } set { this["FERECRznSocRecep"] = value; } }
            public string FERECDirRecep { get { return Get<string>("FERECDirRecep"); } set { this["FERECDirRecep"] = value; } }
            public string FERECCiudadRecep { get { return Get<string>("FERECCiudadRecep"); } set { this["FERECCiudadRecep"] = value; } }
            public string FERECDeptoRecep { get { return Get<string>("FERECDeptoRecep"); } set { this["FERECDeptoRecep"] = value; } }
            public string FERECPaisRecep { get { return Get<string>("FERECPaisRecep"); } set { this["FERECPaisRecep"] = value; } }
            /// <summary>
            /// FERECCP is an int column, so any leading zeros in the value are not kept.
            /// </summary>
            public int FERECCP { get { return Get<int>("FERECCP"); } set { this["FERECCP"] = value; } }
            public string FERECInfoAdicional { get { return Get<string>("FERECInfoAdicional"); } set { this["FERECInfoAdicional"] = value; } }
            public string FERECLugarDestEnt { get { return Get<string>("FERECLugarDestEnt"); } set { this["FERECLugarDestEnt"] = value; } }
            public string FERECCompraId { get { return Get<string>("FERECCompraId"); } set { this["FERECCompraId"] = value; } }
            public string FETOTTpoMoneda { get { return Get<string>("FETOTTpoMoneda"); } set { this["FETOTTpoMoneda"] = value; } }
            public decimal FETOTTpoCambio { get { return Get<decimal>("FETOTTpoCambio"); } set { this["FETOTTpoCambio"] = value; } }
            public decimal FETOTMntNoGrv { get { return Get<decimal>("FETOTMntNoGrv"); } set { this["FETOTMntNoGrv"] = value; } }
            public decimal FETOTMntExpoyAsim { get { return Get<decimal>("FETOTMntExpoyAsim"); } set { this["FETOTMntExpoyAsim"] = value; } }
            public decimal FETOTMntImpuestoPerc { get { return Get<decimal>("FETOTMntImpuestoPerc"); } set { this["FETOTMntImpuestoPerc"] = value; } }
            public decimal FETOTMntIVaenSusp { get { return Get<decimal>("FETOTMntIVaenSusp"); } set { this["FETOTMntIVaenSusp"] = value; } }
            public decimal FETOTMntNetoIvaTasaMin { get { return Get<decimal>("FETOTMntNetoIvaTasaMin"); } set { this["FETOTMntNetoIvaTasaMin"] = value; } }
            public decimal FETOTMntNetoIVATasaBasica { get { return Get<decimal>("FETOTMntNetoIVATasaBasica"); } set { this["FETOTMntNetoIVATasaBasica"] = value; } }
            public decimal FETOTIVATasaMin { get { return Get<decimal>("FETOTIVATasaMin"); } set { this["FETOTIVATasaMin"] = value; } }
            public decimal FETOTIVATasaBasica { get { return Get<decimal>("FETOTIVATasaBasica"); } set { this["FETOTIVATasaBasica"] = value; } }
            public decimal FETOTMntIVATasaMin { get { return Get<decimal>("FETOTMntIVATasaMin"); } set { this["FETOTMntIVATasaMin"] = value; } }
            public decimal FETOTMntIVATasaBasica { get { return Get<decimal>("FETOTMntIVATasaBasica"); } set { this["FETOTMntIVATasaBasica"] = value; } }
            public decimal FETOTMntIVAOtra { get { return Get<decimal>("FETOTMntIVAOtra"); } set { this["FETOTMntIVAOtra"] = value; } }
            public decimal FETOTMntTotal { get { return Get<decimal>("FETOTMntTotal"); } set { this["FETOTMntTotal"] = value; } }
            public decimal FETOTMntTotRetenido { get { return Get<decimal>("FETOTMntTotRetenido"); } set { this["FETOTMntTotRetenido"] = value; } }
            public short FETOTCantLinDet { get { return Get<short>("FETOTCantLinDet"); } set { this["FETOTCantLinDet"] = value; } }
            public decimal FETOTMontoNF { get { return Get<decimal>("FETOTMontoNF"); } set { this["FETOTMontoNF"] = value; } }
            public decimal FETOTMntPagar { get { return Get<decimal>("FETOTMntPagar"); } set { this["FETOTMntPagar"] = value; } }
            public string FEAdenda { get { return Get<string>("FEAdenda"); } set { this["FEAdenda"] = value; } }

            /// <summary>
            /// Check one of these before reading its property: when IsFERECDocRecepNull() is true,
            /// reading FERECDocRecep throws.
            /// </summary>
            public bool IsFERECTipoDocRecepNull() { return IsNull("FERECTipoDocRecep"); }
            public bool IsFERECCodPaisRecepNull() { return IsNull("FERECCodPaisRecep"); }
            public bool IsFERECDocRecepNull() { return IsNull("FERECDocRecep"); }
            public bool IsFERECRznSocRecepNull() { return IsNull("FERECRznSocRecep"); }
            public bool IsFERECCiudadRecepNull() { return IsNull("FERECCiudadRecep"); }
            public bool IsFERECDeptoRecepNull() { return IsNull("FERECDeptoRecep"); }
            public bool IsFERECPaisRecepNull() { return IsNull("FERECPaisRecep"); }
        }

        /// <summary>
        /// The line table holds the key, the line number DETNroLinDet and eleven more DET columns.
        /// </summary>
        public class FEDetalleDataTable : TypedTable<FEDetalleRow>
        {
            public FEDetalleDataTable() : base("FEDetalle", Columnas(
                "DETNroLinDet", typeof(short), "DETIndFact", typeof(short), "DETNomItem", typeof(string), "DETDscItem", typeof(string),
                "DETCantidad", typeof(decimal), "DETUniMed", typeof(string), "DETPrecioUnitario", typeof(decimal),
                "DETDescuentoPct", typeof(decimal), "DETDescuentoMonto", typeof(decimal), "DETRecargoPct", typeof(decimal),
                "DETRecargoMnt", typeof(decimal), "DETMontoItem", typeof(decimal)))
            { }

            public FEDetalleRow NewFEDetalleRow() { return NewTypedRow(); }
            public void AddFEDetalleRow(FEDetalleRow row) { AddTypedRow(row); }
        }

        /// <summary>
        /// Typed view of a line row. It has no null tests, so each property throws when its column
        /// was left unset.
        /// </summary>
        public class FEDetalleRow : TypedRow
        {
            /// <summary>
            /// Internal, so rows come only through NewFEDetalleRow and the reflection in the base
            /// table.
            /// </summary>
            internal FEDetalleRow(DataRowBuilder rb) : base(rb) { }

            public short DETNroLinDet { get { return Get<short>("DETNroLinDet"); } set { this["DETNroLinDet"] = value; } }
            public short DETIndFact { get { return Get<short>("DETIndFact"); } set { this["DETIndFact"] = value; } }
            public string DETNomItem { get { return Get<string>("DETNomItem"); } set { this["DETNomItem"] = value; } }
            public string DETDscItem { get { return Get<string>("DETDscItem"); } set { this["DETDscItem"] = value; } }
            public decimal DETCantidad { get { return Get<decimal>("DETCantidad"); } set { this["DETCantidad"] = value; } }
            public string DETUniMed { get { return Get<string>("DETUniMed"); } set { this["DETUniMed"] = value; } }
            public decimal DETPrecioUnitario { get { return Get<decimal>("DETPrecioUnitario"); } set { this["DETPrecioUnitario"] = value; } }
            public decimal DETDescuentoPct { get { return Get<decimal>("DETDescuentoPct"); } set { this["DETDescuentoPct"] = value; } }
            public decimal DETDescuentoMonto { get { return Get<decimal>("DETDescuentoMonto"); } set { this["DETDescuentoMonto"] = value; } }
            public decimal DETRecargoPct { get { return Get<decimal>("DETRecargoPct"); } set { this["DETRecargoPct"] = value; } }
            public decimal DETRecargoMnt { get { return Get<decimal>("DETRecargoMnt"); } set { this["DETRecargoMnt"] = value; } }
            public decimal DETMontoItem { get { return Get<decimal>("DETMontoItem"); } set { this["DETMontoItem"] = value; } }
        }

        /// <summary>
        /// Besides the key, this table repeats DETNroLinDet from FEDetalle and numbers each code
        /// with DETCodItemId.
        /// </summary>
        public class FEDetalleDETCodItemsDataTable : TypedTable<FEDetalleDETCodItemsRow>
        {
            public FEDetalleDETCodItemsDataTable() : base("FEDetalleDETCodItems", Columnas(
                "DETNroLinDet", typeof(short), "DETCodItemId", typeof(short), "DETTpoCod", typeof(string), "DETCod", typeof(string)))
            { }

            public FEDetalleDETCodItemsRow NewFEDetalleDETCodItemsRow() { return NewTypedRow(); }
            public void AddFEDetalleDETCodItemsRow(FEDetalleDETCodItemsRow row) { AddTypedRow(row); }
        }

        /// <summary>
        /// Typed view of a code row; each getter throws on DBNull, as in the line rows.
        /// </summary>
        public class FEDetalleDETCodItemsRow : TypedRow
        {
            internal FEDetalleDETCodItemsRow(DataRowBuilder rb) : base(rb) { }

            public short DETNroLinDet { get { return Get<short>("DETNroLinDet"); } set { this["DETNroLinDet"] = value; } }
            public short DETCodItemId { get { return Get<short>("DETCodItemId"); } set { this["DETCodItemId"] = value; } }
            public string DETTpoCod { get { return Get<string>("DETTpoCod"); } set { this["DETTpoCod"] = value; } }
            public string DETCod { get { return Get<string>("DETCod"); } set { this["DETCod"] = value; } }
        }

        /// <summary>
        /// Follows the same pattern as the code table: DETNroLinDet from FEDetalle and DETDescId,
        /// plus DETDescTipo and the decimal DETDescVal.
        /// </summary>
        public class FEDetalleDetSubDescuentosDataTable : TypedTable<FEDetalleDetSubDescuentosRow>
        {
            public FEDetalleDetSubDescuentosDataTable() : base("FEDetalleDetSubDescuentos", Columnas(
                "DETNroLinDet", typeof(short), "DETDescId", typeof(short), "DETDescTipo", typeof(short), "DETDescVal", typeof(decimal)))
            { }

            public FEDetalleDetSubDescuentosRow NewFEDetalleDetSubDescuentosRow() { return NewTypedRow(); }
            public void AddFEDetalleDetSubDescuentosRow(FEDetalleDetSubDescuentosRow row) { AddTypedRow(row); }
        }

        /// <summary>
        /// Typed view of a discount row; no column has a null test here either.
        /// </summary>
        public class FEDetalleDetSubDescuentosRow : TypedRow
        {
            internal FEDetalleDetSubDescuentosRow(DataRowBuilder rb) : base(rb) { }

            public short DETNroLinDet { get { return Get<short>("DETNroLinDet"); } set { this["DETNroLinDet"] = value; } }
            public short DETDescId { get { return Get<short>("DETDescId"); } set { this["DETDescId"] = value; } }
            public short DETDescTipo { get { return Get<short>("DETDescTipo"); } set { this["DETDescTipo"] = value; } }
            public decimal DETDescVal { get { return Get<decimal>("DETDescVal"); } set { this["DETDescVal"] = value; } }
        }

        /// <summary>
        /// The reference table is numbered by its own REFNroLinRef rather than by DETNroLinDet, so
        /// no column ties it to a line.
        /// </summary>
        public class FEReferenciaDataTable : TypedTable<FEReferenciaRow>
        {
            public FEReferenciaDataTable() : base("FEReferencia", Columnas(
                "REFNroLinRef", typeof(short), "REFIndGlobal", typeof(short), "REFTpoDocRef", typeof(short), "REFSerie", typeof(string),
                "REFNroCFERef", typeof(int), "REFRazonRef", typeof(string), "REFFechaCFEref", typeof(DateTime)))
            { }

            public FEReferenciaRow NewFEReferenciaRow() { return NewTypedRow(); }
            public void AddFEReferenciaRow(FEReferenciaRow row) { AddTypedRow(row); }
        }

        /// <summary>
        /// Typed view of a reference row; like the line rows, every getter throws when its column
        /// is DBNull.
        /// </summary>
        public class FEReferenciaRow : TypedRow
        {
            /// <summary>
            /// Internal, so reference rows are created only through NewFEReferenciaRow.
            /// </summary>
            internal FEReferenciaRow(DataRowBuilder rb) : base(rb) { }

            public short REFNroLinRef { get { return Get<short>("REFNroLinRef"); } set { this["REFNroLinRef"] = value; } }
            public short REFIndGlobal { get { return Get<short>("REFIndGlobal"); } set { this["REFIndGlobal"] = value; } }
            public short REFTpoDocRef { get { return Get<short>("REFTpoDocRef"); } set { this["REFTpoDocRef"] = value; } }
            public string REFSerie { get { return Get<string>("REFSerie"); } set { this["REFSerie"] = value; } }
            public int REFNroCFERef { get { return Get<int>("REFNroCFERef"); } set { this["REFNroCFERef"] = value; } }
            public string REFRazonRef { get { return Get<string>("REFRazonRef"); } set { this["REFRazonRef"] = value; } }
            public DateTime REFFechaCFEref { get { return Get<DateTime>("REFFechaCFEref"); } set { this["REFFechaCFEref"] = value; } }
        }
    }
}

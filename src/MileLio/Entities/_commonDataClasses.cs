/*
 * Row classes that supply selection grids with stored fields and read-only values derived from
 * them, with no persistence logic of their own. Each Description attribute receives nameof a
 * Messages resource key, so it carries the key's name rather than translated text.
 * Browsable(false) and Hidden mark members kept off display. The order rows form a graph:
 * OrdenSelectionData holds its lines and partial deliveries, and those point back to it through
 * Orden, so derived totals only work once the loader has filled both sides.
 * PagoFacturaSelectionData wraps a FacturaSelectionData built from an invoice, a receipt or one
 * installment, and its display members read through that wrapped Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities.Attributes;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.ComponentModel;

namespace MileLio.Entities
{
    /*
    *   arcivo contenedor de clases _commmonDataXXX necesrias para el funcionamineto 
    *   de las ventanas que utilizan OntologyDataGrid con columnas personalizables
    */ 

    public class SKUsARecibirSelectionData : EntitySelectionData<SKUEmpresa>
    {
        /// <summary>
        /// Row for a remito line awaiting receipt: the SKU and quantity plus the remito's header
        /// data, branch names, dates and state.
        /// </summary>
        public SKUEmpresaSelectionData SKUEmpresa { get; set; }
        public double Cantidad { get; set; }

        public string SucursalOrigenNombre { get; set; }
        public string SucursalDestinoNombre { get; set; }

        [Description(nameof(Properties.Messages.RemitoSerie))]
        [Importable]
        public string RemitoSerieInterna { get; set; }
        [Description(nameof(Properties.Messages.RemitoNumero))]
        [Importable]
        public long RemitoNumeroInterno { get; set; }

        /// <summary>
        /// Recomputed on every read from the two internal fields through Documento.GetSerieYNumero,
        /// so it never goes stale after either field is set.
        /// </summary>
        public string RemitoSerieYNumeroInterno => Documento.GetSerieYNumero(this.RemitoSerieInterna, this.RemitoNumeroInterno);

        [Description(nameof(Properties.Messages.Estado))]
        public EstadoRemito EstadoRemito { get; set; }
        /// <summary>
        /// Creates a new EstadoRemitoLabelConverter on each read and calls Convert directly with
        /// null target type, parameter and culture, so the label comes from the same mapping the
        /// converter applies to EstadoRemito elsewhere.
        /// </summary>
        public string EstadoRemitoLabel => (new EstadoRemitoLabelConverter())
            .Convert(EstadoRemito, null, null, null)        
            .ToString();

        [Description(nameof(Properties.Messages.FechaEstimadaArribo))]
        public DateTime? FechaEstimadaArriboRemito { get; set; }

        [Description(nameof(Properties.Messages.SelSKUsARecibir_FieldCaption_FechaSalida))]
        public DateTime? FechaEnvio { get; set; }

        [Description(nameof(Properties.Messages.SelSKUsARecibir_FieldCaption_FechaEntrega))]
        public DateTime? FechaEntrega { get; set; }

        [Description(nameof(Properties.Messages.SelSKUsARecibir_FieldCaption_TiempoDeTransito))]
        [UnifyCaptionById]
        public int DiasTransito
        {
            get
            {
                // With no delivery date the transit time is 0 rather than null, so the int column
                // always has a value.
                if (!this.FechaEntrega.HasValue)
                    return 0;

                // Measured against the local clock at read time, so the value grows day by day
                // with no property change; TimeSpan.Days keeps whole days only: a delivery 2.9
                // days ago gives 2, and a date more than a day in the future gives a negative
                // count.
                var fechaFin = DateTime.Now;

                return fechaFin.Subtract(this.FechaEntrega.Value).Days;
            }
        }

        [Browsable(false)]
        public long IDRemito { get; set; }

        public string NumerosSerieLote
        {
            get
            {
                var series = LstSeries;

                // A quantity whose magnitude is above 1, such as 3 or -2, shows the first series
                // followed by "...(+)" to signal more entries; quantities from -1 through 1 show
                // the first series alone. Both branches give "" when LstSeries is null or empty.
                if (Cantidad < -1 || Cantidad > 1)
                {
                    if (series == null || series.Count == 0)
                        return "";
                    else
                        return $"{series[0]}...(+)";
                }
                else
                {
                    if (series == null || series.Count == 0)
                        return "";
                    else
                        return series[0];
                }
            }
        }

        /// <summary>
        /// Public field rather than property; here only its first element is ever shown, through
        /// NumerosSerieLote.
        /// </summary>
        public List<string> LstSeries;
    }

    public class OrdenSelectionData : EntitySelectionData<Orden>
    {
        public string Proveedor { get; set; }
        public string Cliente { get; set; }

        [Description(nameof(Properties.Messages.Origen))]
        [Importable]
        public string Origen
        {
            // Proveedor is shown whenever IsNullOrWhiteSpace says it is not blank; otherwise
            // Cliente, which may itself be null.
            get { return !Proveedor.IsNullOrWhiteSpace() ? this.Proveedor : this.Cliente; }
        }
        
        [Description(nameof(Properties.Messages.OrdenLineas_FieldCaption_Sucursal))]
        [Importable]
        public string Sucursal { get; set; }
        
        [Description(nameof(Properties.Messages.OrdenSelectionData_FieldCaption_NroOrdenProveedor))]
        [Importable]
        public string NroOrdenProveedor { get; set; }

        [Description(nameof(Properties.Messages.OrdenSelectionData_FieldCaption_FechaEstim))]
        [Importable]
        public DateTime? FechaEntregaComlpetoEstimado { get; set; }

        [Description(nameof(Properties.Messages.Tipo))]
        [Importable]
        public TipoOrden TipoOrden { get; set; }

        public bool Finalizado { get; set; }
        public DateTime FechaCreacion { get; set; }

        [Description(nameof(Properties.Messages.OrdenSelectionDataExtract_FieldCaption_Rec))]
        [Importable]
        public int Recepcionado
        {
            get 
            {
                // Counts every partial delivery regardless of quantity. EntregasParciales must be
                // assigned first, since Enumerable.Count and Any throw ArgumentNullException on a
                // null source; this also holds for Facturado and HayEntregasParciales.
                return this.EntregasParciales.Count();
            }
        }

        [Description(nameof(Properties.Messages.OrdenSelectionDataExtract_FieldCaption_Fac))]
        [Importable]
        public int Facturado
        {
            get
            {
                // Counts deliveries tied to a third-party invoice: with 5 deliveries of which 2
                // carry IDFacturaTerceros, Facturado is 2 while Recepcionado is 5.
                return this.EntregasParciales.Count(x => x.IDFacturaTerceros.HasValue);
            }
        }

        public IEnumerable<OrdenEntregaParcialSelectionData> EntregasParciales {get;set;}
        public IEnumerable<OrdenLineaSelectionData> Lineas { get; set; }

        public override string ToString()
        {
            // Produces "ID - type label | Origen | Nro.<NroOrdenProveedor> | creation date" with
            // the date in dd/MM/yyyy; the ?. turns a null converter result into an empty piece
            // instead of an exception.
            return this.ID.ToString() + " - " + new TipoOrdenLabelConverter().Convert(this.TipoOrden, null, null, null)?.ToString() + " | " + this.Origen + " | " + $"Nro.{this.NroOrdenProveedor}" + " | " + this.FechaCreacion.ToString("dd/MM/yyyy");
        }

        #region Calc Props
        /// <summary>
        /// Cantidad total promedio de lo que se recepcionó this.EntregasParciales.Sum(x=>x.SKUs.Sum(rr=>rr.CantEntregada))
        /// </summary>
        public double CantidadTotalEnviada { get; set; }

        /// <summary>
        ///Sum(x => x.SKUs.Sum(rr => rr.CantEntregada));
        /// </summary>
        [Description(nameof(Properties.Messages.OrdenSelectionDataExtract_FieldCaption_Entregado))]
        [Importable]
        public double Entregado
        {
            // Nested total: each delivery's CantEntregada values are summed over its SKUs, then
            // those subtotals are summed over all deliveries, with SumIfAny applied at both
            // levels.
            get { return this.EntregasParciales.SumIfAny(x => x.SKUs.SumIfAny(y => y.CantEntregada)); }
        }

        /// <summary>
        /// lo que queda por recibir
        /// </summary>
        [Description(nameof(Properties.Messages.OrdenSelectionDataExtract_FieldCaption_Pendiente))]
        [Importable]
        public double Pendiente
        {
            // Clamped at zero so an over-delivery never shows as negative pending: sent 100 and
            // delivered 30 gives 70, delivered 120 gives 0. CantidadTotalEnviada is a stored value
            // from the loader, while Entregado is derived live from the deliveries.
            get { return Math.Max(this.CantidadTotalEnviada - this.Entregado, 0); }
        }

        public bool HayEntregasParciales
        {
            get { return this.EntregasParciales.Any(); }
        }

        [Description(nameof(Properties.Messages.ImporteTotal))]
        [Importable]
        public decimal ImporteTotal
        {
            // Each line's double Cantidad is cast to decimal before multiplying by PrecioUnitario,
            // so the arithmetic stays in decimal: 2.5 units at 10.00 adds 25.00.
            get { return this.Lineas.SumIfAny(x => (decimal)x.Cantidad * x.PrecioUnitario); }
        }

        public string Comentarios { get; set; }

        #endregion
    }

    public class OrdenLineaSelectionData : EntitySelectionData<OrdenSKU>
    {
        /// <summary>
        /// Back-reference to the parent order whose Lineas include this line.
        /// </summary>
        public OrdenSelectionData Orden { get; set; }
        public SKUEmpresaSelectionData SKUEmpresa { get; set; }

        /// <summary>
        /// Cantidad total a recibir
        /// </summary>
        [Description(nameof(Properties.Messages.OrdenEntregaParcialSKU_FieldCaption_CantEstimada))]
        public double Cantidad { get; set; }

        /// <summary>
        /// Cantidad que ya se recepcionó
        /// </summary>
        [Description(nameof(Properties.Messages.OrdenSelectionDataExtract_FieldCaption_Entregado))]
        public double CantidadEntregada { get; set; }

        /// <summary>
        /// lo que queda por recibir
        /// </summary>
        [Description(nameof(Properties.Messages.OrdenSelectionDataExtract_FieldCaption_Pendiente))]
        [Importable]
        public double Pendiente
        {
            // Same clamp as the order-level Pendiente: Cantidad 10 with 4 received leaves 6, with
            // 12 received leaves 0.
            get { return Math.Max(this.Cantidad - this.CantidadEntregada, 0); }
        }

        public long IDSKUEmpresa { get; set; }
        public decimal PrecioUnitario { get; set; }
        public List<CodigoBarraSelectionData> CodigosBarrasAdicionales { get; set; }
        public string GetCodigoBarrasAdicionales(int numero)
        {
            // numero is 1-based. With no additional codes, null or empty list, the SKU's
            // CodigoInterno is returned; SKUEmpresa must be set for this and the next fallback.
            if (this.CodigosBarrasAdicionales == null || this.CodigosBarrasAdicionales.Count == 0) return this.SKUEmpresa.CodigoInterno;
            // When numero exceeds the count, the last additional code that differs from
            // CodigoInterno is returned, or CodigoInterno if every code equals it: codes [A, B]
            // with numero 3 give B.
            if (this.CodigosBarrasAdicionales.Count < numero) return this.CodigosBarrasAdicionales.Where(x => !x.CodigoBarras.Equals(this.SKUEmpresa.CodigoInterno)).LastOrDefault()?.CodigoBarras ?? this.SKUEmpresa.CodigoInterno;
            // In range, numero 1 maps to index 0; numero 0 or below passes the check above and
            // indexes below zero, where List throws ArgumentOutOfRangeException.
            return this.CodigosBarrasAdicionales[numero - 1].CodigoBarras;
        }
    }

    public class OrdenEntregaParcialSelectionData : EntitySelectionData<OrdenEntregaParcial>
    {
        public OrdenSelectionData Orden { get; set; }

        public string OrdenGroupID
        {
            get
            {
                // Grouping key for deliveries of the same order: "" when Orden is null, otherwise
                // the Messages text filled in with Orden.ID through FormatString.
                return 
                    this.Orden == null ? 
                    "" :
                    Messages.OrdenEntregaParcialSelection_OrdenGroupText.FormatString(this.Orden.ID);
            }
        }

        public string Proveedor { get; set; }

        [Description(nameof(Properties.Messages.Cliente))]
        [Importable]        
        public string Cliente {
            // Reads through Orden with no null check, so Orden must be set before Cliente or
            // Origen is read, unlike OrdenGroupID, which accepts a null Orden.
            get{ return this.Orden.Cliente;}
        }
                
        public long? IDFacturaTerceros { get; set; }


        [Description(nameof(Properties.Messages.Origen))]
        [Importable]
        public string Origen
        { 
            // Same precedence as the order's Origen: this delivery's own Proveedor when not blank,
            // else the parent order's Cliente.
            get { return !Proveedor.IsNullOrWhiteSpace() ? this.Proveedor : this.Cliente; }
        }

        [Description(nameof(Properties.Messages.Nro_Documento_Pro))]
        public string NroDocProveedor { get; set; }

        [Description(nameof(Properties.Messages.FechaDocumento))]
        public DateTime? FechaDocProveedor { get; set; }

        [Description(nameof(Properties.Messages.OrdenEntregaParcialSelection_FieldCaption_FechaRecepcion))]
        public DateTime? FechaRecepcion { get; set; }

        public override string ToString()
        {
            // Embeds Orden through its ToString, so the text nests the full order summary; a null
            // FechaRecepcion renders as an empty piece.
            return $"Orden: {this.Orden} | Nro Doc Proveedor: {this.NroDocProveedor} | {this.FechaRecepcion:dd/MM/yyyy}";
        }

        #region Calc Props
        public List<OrdenEntregaParcialSKUSelectionData> SKUs { get; set; }

        public long IDUsuario { get; set; }
        public string NombreUsuario { get; set; }

        /// <summary>
        /// Cantidad total entregada en la factura de compra
        /// </summary>
        public double CantidadTotalEntregada
        {
            get
            {
                // Null SKUs gives 0; an empty list also sums to 0; otherwise the plain sum of
                // CantEntregada.
                if (this.SKUs == null) return 0;
                return this.SKUs.Sum(x => x.CantEntregada);
            }
        }

        public string Comentarios { get; set; }

        #endregion
    }
    
    public class OrdenEntregaParcialSKUSelectionData : EntitySelectionData<OrdenEntregaParcialSKU>
    {
        /// <summary>
        /// Per-SKU delivery figures; CantEntregada is what both Entregado on the order and
        /// CantidadTotalEntregada on the delivery add up.
        /// </summary>
        public double CantEntregada { get; set; }
        public double CantEstimada { get; set; }
        public long IDSKUEmpresa { get; set; }
    }

    public class PromocionSelectionData : EntitySelectionData<Promocion>
    {
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public bool Habilitada { get; set; }
        public long IDEmpresa { get; set; }

        public TipoPromocionComision Tipo  {get;set;}
    }

    public class ImagenSelectionData : EntitySelectionData<Imagen>
    {
        //Datos de usuario que menja la imagen
        public string Nombre { get; set; }
        public string Descripcion { get; set; }

        /// <summary>
        /// Solo para que NO se muestre en ningún lado porque FormatoImagen solo me sirve para definir
        /// cuál Thumbnail se está utilizando (si es String por ejemplo estará el thumnail con String = 100 x 100)
        /// </summary>
        [Browsable(false)]
        public FormatoImagen Formato { get; set; }

        /// <summary>
        /// Text form of the image category; Categoria is parsed from it on every read rather than
        /// stored.
        /// </summary>
        public string CategoriaStr { get; set; }

        /// <summary>
        /// Solo para que NO se muestre en ningún lado porque CategoriaImagen solo me sirve para definir
        /// si la imgen se puede eliminar o no
        /// </summary>
        [Browsable(false)]
        public CategoriaImagen Categoria
        {
            get
            {
                // The TryParse result is ignored: null, unknown or differently cased text, since
                // this overload is case-sensitive, leaves cat at the default CategoriaImagen value
                // with underlying 0; any integer text also parses, even one matching no named
                // member.
                Enum.TryParse<CategoriaImagen>(this.CategoriaStr, out CategoriaImagen cat);
                return cat;
            }
        }

        //Otros datos de ImageUtils
        public byte[] Img { get; set; }
        /// <summary>
        /// Kept alongside Img and ImageURL; Formato, per its own note, tells which thumbnail size
        /// this holds.
        /// </summary>
        public byte[] Thumbnail { get; set; }
        public string ImageURL { get; set; }
    }

    public class ProductoImagenSelectionData : EntitySelectionData<ProductoImagen>
    {
        public long IDProducto { get; set; }
        public long? IDCategoriaVariante { get; set; }
        public int? NroImagen { get; set; }

        /// <summary>
        /// Hidden from display; IDImagen identifies the Imagen row the thumbnail belongs to.
        /// </summary>
        [Browsable(false)]
        public byte[] Thumbnail { get; set; }
        public long IDImagen { get; set; }
    }

    public class VariableNegocioSelectionData : EntitySelectionData<VariableNegocio>
    {        
        public string Nombre { get; set; }
        public string Empresa { get; set; }
        public long IDEmpresa { get; set; }


        #region ULTIMO VALOR

        /// <summary>
        /// Three typed slots for the latest value of the variable; LastValue exposes whichever one
        /// applies.
        /// </summary>
        public DateTime? UltimoValorFecha { get; set; }
        public string UltimoValorStr { get; set; }
        public decimal? UltimoValorNum { get; set; }

        public object LastValue
        {
            get
            {
                // Precedence is date, then number, then text: with both date and number set, the
                // date wins. The nullable is boxed, so callers receive a DateTime or decimal, or
                // the string, which may be null, when neither is set.
                if (this.UltimoValorFecha.HasValue) return this.UltimoValorFecha;
                if (this.UltimoValorNum.HasValue) return this.UltimoValorNum;
                return this.UltimoValorStr;
            }
        }
        #endregion

        /// <summary>
        /// Free-form value set by callers; it is not derived from LastValue or the three slots
        /// above.
        /// </summary>
        public object ActualValue { get; set; }



        public string Promociones { get; set; }
    }

    public class ImportProductoSelectionData : EntitySelectionData<SKUEmpresa>
    {
        
        public SKUEmpresaSelectionData SkuEmpresa { get; set; }

        /// <summary>
        /// SkuEmpresa starts as an empty SKUEmpresaSelectionData and DescripcionProducto as "", so
        /// neither is null right after construction and nested fields can be assigned directly.
        /// </summary>
        public ImportProductoSelectionData():base()
        {
            SkuEmpresa = new SKUEmpresaSelectionData();
            DescripcionProducto = "";
        }

        public string DescripcionProducto { get; set; }
        public Boolean? Bloqueado { get; set; }

        public string RazonBloqueo { get; set; }


        /// <summary>
        /// Six nullable price list slots, so a price that was never set stays distinguishable from
        /// an explicit 0.
        /// </summary>
        public decimal? PrecioLista1 { get; set; }

        public decimal? PrecioLista2 { get; set; }

        public decimal? PrecioLista3 { get; set; }

        public decimal? PrecioLista4 { get; set; }

        public decimal? PrecioLista5 { get; set; }

        public decimal? PrecioLista6 { get; set; }

        public string Temporalidad { get; set; }

        public decimal? Costo { get; set; }
        public long? IDMonedaCosto { get; set; }

        public string CodigoTemporada { get; set; }

        public string CodigoProveedor { get; set; }

        public Boolean? EsSaldo { get; set; }

        public string CodigoUnidadGestion { get; set; }

        public string CodigoImpuestoIva { get; set; }

        public string DescripcionAbreviada { get; set; }

        public Boolean? Importado { get; set; }

        public Boolean? TagOn { get; set; }

        public Boolean? SaldoANivelProducto { get; set; }
        public Boolean? CostoANivelPorducto { get; set; }
    }

    public class PropiedadProductoLOV
    {
        public string Nombre { get; set; }

        public bool IsNew { get; set; }

        public List<string> ValoresActuales { get; set; }

        /// <summary>
        /// Sets IsNew to false explicitly, the same value a bool would have by default.
        /// </summary>
        public PropiedadProductoLOV()
        {
            IsNew = false;
        }

        public override string ToString()
        {
            // Returns only Nombre, so wherever the object is turned into text, for example in a
            // list, the property name is what appears.
            return this.Nombre;
        }
    }

    public class PropiedadProductoEdit: EntitySelectionData <PropiedadProducto>
    {
        public long ID_ProductoEmpresa { get; set; }

        public string CodigoProducto { get; set; }

        public string Nombre_Propiedad { get; set; }

        public string Valor_Propiedad { get; set; }

        public override string ToString()
        {
            // Summary of the product-level property assignment: product id, then name and value.
            return $"ID Prod_Emp: {this.ID_ProductoEmpresa}  |  {this.Nombre_Propiedad} - {this.Valor_Propiedad}";
        }
    }

    public class PropiedadSKUEdit : EntitySelectionData<PropiedadProducto>
    {
        public PropiedadSKUEdit()
        { 
        }
        /// <summary>
        /// Copies name and value from the product-level edit and maps its CodigoProducto into
        /// CodigoBarras; ID_SKUEmpresa and the inherited members stay at their defaults.
        /// </summary>
        public PropiedadSKUEdit(PropiedadProductoEdit propiedadProductoEdit)
        {
            this.CodigoBarras = propiedadProductoEdit.CodigoProducto;
            this.Nombre_Propiedad = propiedadProductoEdit.Nombre_Propiedad;
            this.Valor_Propiedad = propiedadProductoEdit.Valor_Propiedad;
        }

        public long ID_SKUEmpresa { get; set; }

        public string CodigoBarras { get; set; }

        public string Nombre_Propiedad { get; set; }

        public string Valor_Propiedad { get; set; }

        public override string ToString()
        {
            return $"ID Prod_Emp: {this.ID_SKUEmpresa}  |  {this.Nombre_Propiedad} - {this.Valor_Propiedad}";
        }
    }

    public class ImportPlanDiarioSelectionData : EntitySelectionData<SKUEmpresa>
    {
        /// <summary>
        /// Row for one daily sales plan line: branch, date, sales with VAT, profit, and up to nine
        /// category code/value pairs.
        /// </summary>
        public ImportPlanDiarioSelectionData() : base() { }

        public string NombreSucursal { get; set; }

        public string CodigoSucursal { get; set; }
        public DateTime Fecha { get; set; }

        public decimal VentaIvaIncl { get; set; }

        public decimal Ganancia { get; set; }

        /// <summary>
        /// Nine code slots addressed by orden 1 to 9 through GetCodCategoria and
        /// SetCodCategoriaPorOrden; the VAL slots below follow the same numbering through
        /// SetValCategoriaPorOrden.
        /// </summary>
        public string COD_CAT_PLAN_1 { get; set; }
        public string COD_CAT_PLAN_2 { get; set; }
        public string COD_CAT_PLAN_3 { get; set; }
        public string COD_CAT_PLAN_4 { get; set; }
        public string COD_CAT_PLAN_5 { get; set; }
        public string COD_CAT_PLAN_6 { get; set; }
        public string COD_CAT_PLAN_7 { get; set; }
        public string COD_CAT_PLAN_8 { get; set; }
        public string COD_CAT_PLAN_9 { get; set; }

        public string VAL_CAT_PLAN_1 { get; set; }
        public string VAL_CAT_PLAN_2 { get; set; }
        public string VAL_CAT_PLAN_3 { get; set; }
        public string VAL_CAT_PLAN_4 { get; set; }
        public string VAL_CAT_PLAN_5 { get; set; }
        public string VAL_CAT_PLAN_6 { get; set; }
        public string VAL_CAT_PLAN_7 { get; set; }
        public string VAL_CAT_PLAN_8 { get; set; }
        public string VAL_CAT_PLAN_9 { get; set; }


        /// <summary>
        /// Maps orden 1 to 9 onto COD_CAT_PLAN_1 to COD_CAT_PLAN_9; any other value, including 0,
        /// throws ErrorDeProgramacionException instead of returning null.
        /// </summary>
        public string GetCodCategoria(int orden)
        {
            switch (orden)
            {
                case 1: return COD_CAT_PLAN_1;
                case 2: return COD_CAT_PLAN_2;
                case 3: return COD_CAT_PLAN_3;
                case 4: return COD_CAT_PLAN_4;
                case 5: return COD_CAT_PLAN_5;
                case 6: return COD_CAT_PLAN_6;
                case 7: return COD_CAT_PLAN_7;
                case 8: return COD_CAT_PLAN_8;
                case 9: return COD_CAT_PLAN_9;
                default: throw new ErrorDeProgramacionException($"No se encontró la el código de valor de categoría con orden {orden}".FormatString());
            }
        }
        /// <summary>
        /// Writes the value slot for orden 1 to 9 with the same range and exception as
        /// GetCodCategoria.
        /// </summary>
        public void SetValCategoriaPorOrden(int orden, string codigo)
        {
            switch (orden)
            {
                case 1: VAL_CAT_PLAN_1 = codigo; break;
                case 2: VAL_CAT_PLAN_2 = codigo; break;
                case 3: VAL_CAT_PLAN_3 = codigo; break;
                case 4: VAL_CAT_PLAN_4 = codigo; break;
                case 5: VAL_CAT_PLAN_5 = codigo; break;
                case 6: VAL_CAT_PLAN_6 = codigo; break;
                case 7: VAL_CAT_PLAN_7 = codigo; break;
                case 8: VAL_CAT_PLAN_8 = codigo; break;
                case 9: VAL_CAT_PLAN_9 = codigo; break;
                default: throw new ErrorDeProgramacionException($"El plan de venta no sporta el orden {orden}".FormatString());
            }
        }
        /// <summary>
        /// Counterpart of GetCodCategoria: after SetCodCategoriaPorOrden(2, "X"),
        /// GetCodCategoria(2) returns "X"; out-of-range orden throws before anything is written.
        /// </summary>
        public void SetCodCategoriaPorOrden(int orden, string codigo)
        {
            switch (orden)
            {
                case 1: COD_CAT_PLAN_1 = codigo; break;
                case 2: COD_CAT_PLAN_2 = codigo; break;
                case 3: COD_CAT_PLAN_3 = codigo; break;
                case 4: COD_CAT_PLAN_4 = codigo; break;
                case 5: COD_CAT_PLAN_5 = codigo; break;
                case 6: COD_CAT_PLAN_6 = codigo; break;
                case 7: COD_CAT_PLAN_7 = codigo; break;
                case 8: COD_CAT_PLAN_8 = codigo; break;
                case 9: COD_CAT_PLAN_9 = codigo; break;
                default: throw new ErrorDeProgramacionException($"El plan de venta no sporta el orden {orden}".FormatString());
            }
        }
    }

    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public class RecalculoComisionSelectionData : EntitySelectionData<RecalculoComision>
    { 
        /// <summary>
        /// Row for one commission recalculation run: branch, seller, the FechaDesde to FechaHasta
        /// range, the user who ran it and how many invoices it touched.
        /// </summary>
        public string NombreSucursal { get; set; }
        public string NombreVendedor { get; set; }

        public DateTime FechaDesde { get; set; }
        public DateTime FechaHasta { get; set; }
        public string Puesto { get; set; }

        public string NombreUsuarioProceso { get; set; }
        public int CantFacturasAfectadas { get; set; }
        public DateTime FechaCreacion { get; set; }
        public long IDUsuarioProceso { get; set; }
    }
    
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public class CambioTipoEmpleadoSelectionData : EntitySelectionData<RecalculoComision>
    {
        /// <summary>
        /// Typed over RecalculoComision, the same entity parameter as
        /// RecalculoComisionSelectionData; records a change of employee type between two named
        /// types, with days and an optional branch.
        /// </summary>
        public string NombreTipoEmpleadoDesde { get; set; }
        public string NombreTipoEmpleadoHasta { get; set; }
        public int DiasCambio { get; set; }
        public long? IdSucursal { get; set; } //para evitar los valores nulos con el inner
        
        public string NombreSucursal { get; set; }
        
        public bool TodasLasSucursales { get; set; }
    }

    public class ConsultaSQLSeleccionData : EntitySelectionData<ConsultaSQL>
    {
        public string Nombre { get; set; }

        public IEnumerable<long> RolesAutorizados { get; set; }
        public string Grupo { get; set; }
        public string SubGrupo { get; set; }
        public bool HabilitadaSales { get; set; }
        public string Descripcion { get; set; }

        [Hidden]
        public bool EsPrincipal { get; set; }

        [Hidden]
        public bool EsReadonly { get; set; }

        /// <summary>
        /// True exactly when IDInternoR2B has a value; marked both Hidden and Browsable(false) so
        /// it stays off display.
        /// </summary>
        [Hidden]
        [Browsable(false)]
        public bool EsInternoSistema => this.IDInternoR2B != null;

        public DateTime FechaCreacion { get; set; }

        /// <summary>
        /// True while FechaCreacion plus 30 days lies after today's midnight: created at midnight
        /// 10 days ago gives true, exactly 30 days ago gives false; a time of day on FechaCreacion
        /// keeps it true through the 30th day.
        /// </summary>
        public bool IsNewConsultaSQL => this.FechaCreacion.AddDays(30) > DateTime.Today;

        /// <summary>
        /// Views attached to the query, each carrying only its name here.
        /// </summary>
        public IEnumerable<ConsultaSQLViewSelectionData> Views { get; set; }

        [Browsable(false)]
        public int? IDInternoR2B { get; set; }
    }

    public class ConsultaSQLViewSelectionData : EntitySelectionData<ConsultaSQLView>
    {
        public string Nombre { get; set; }
    }

    public class SaldosPendientesCliente
    {
        /// <summary>
        /// One pending amount per date and currency for a client.
        /// </summary>
        public DateTime Fecha { get; set; }
        public string Moneda { get; set; }
        public decimal ImportePendiente { get; set; }
    }

    public class PagoFacturaSelectionData
    {
        /// <summary>
        /// Invoice row: Data is the given invoice itself, not a copy, so edits to either are
        /// shared; TotalFactura and Comentarios come from it and ValorCotizacion starts at 1.
        /// </summary>
        public PagoFacturaSelectionData(FacturaSelectionData data, bool esRegistroPagoContado = false)
        {
            this.Data = data;
            ValorCotizacion = 1;
            TipoRegistro = "FACTURA";
            EsRegistroPagoContado = esRegistroPagoContado;
            TotalFactura = data.TotalFinalIVAIncl;
            Comentarios = data.Observaciones;
        }

        public PagoFacturaSelectionData(ReciboSelectionData r)
        {
            // Receipt row: builds a new FacturaSelectionData from the receipt.
            // TipoDocumentoEsDevolucion is the inverse of the receipt's flag, totals come from
            // MontoTotal and MontoPendienteAsignar, ClienteNombre falls back to ProveedorNombre
            // when blank, both seller fields take the collector's user name, and AllMediosPago
            // starts empty.
            this.Data = new FacturaSelectionData
            {
                ID = r.ID,
                MonedaSimbolo = r.MonedaSimbolo,
                Moneda = r.Moneda,
                IDMoneda = r.IDMoneda,
                SucursalNombre = r.SucursalNombre,
                IDSucursal = r.IDSucursal,
                TipoDocumentoEsDevolucion = !r.TipoDocumentoEsDevolucion,
                TipoDocumentoNombre = r.TipoDocumentoNombre,
                TotalFinalIVAIncl = r.MontoTotal,
                ImportePendiente = r.MontoPendienteAsignar,
                FechaDocumento = r.FechaDocumento,
                SerieInterna = r.SerieInterna,
                NumeroInterno = r.NumeroInterno,
                AllMediosPago = new List<FacturaSelectionData.FacturaMedioPagoSelectionData>(),
                ClienteEmpresa = r.ClienteEmpresa,
                ClienteNombre = r.ClienteNombre.IsNullOrWhiteSpace() ? r.ProveedorNombre : r.ClienteNombre,
                VendedorApellido = r.NombreUsuarioCobrador,
                VendedorNombreUsuario = r.NombreUsuarioCobrador,
                Direccion = r.Direccion,
            };

            // The preprinted series and number are copied only when the receipt belongs to at
            // least one payment document; DocumentosPagos must be non-null, since Any throws on
            // null.
            if (r.DocumentosPagos.Any())
            {
                //si es parte de un documento de pago
                this.Data.SeriePreImpresaFormVia1 = r.SeriePreImpresaFormVia1;
                this.Data.NumeroPreImpresoFormVia1 = r.NumeroPreImpresoFormVia1;
            }
            
            // Receipts contribute no invoice total, and EsRegistroPagoContado keeps its default
            // false.
            this.TotalFactura = 0;
            this.TipoRegistro = "RECIBO";
            this.ValorCotizacion = 1;
            this.Comentarios = r.Observaciones;
        }

        /// <summary>
        /// Installment row: Data is a copy of the invoice in which the total and pending amount are
        /// the installment's, while the whole invoice total is kept in TotalFactura below.
        /// </summary>
        public PagoFacturaSelectionData(FacturaSelectionData data, FacturaVencimientoSelectionData venc)
        {
            this.Data = new FacturaSelectionData
            {
                ID = data.ID,
                IDCliente = data.IDCliente,
                MonedaSimbolo = data.MonedaSimbolo,
                Moneda = data.Moneda,
                IDMoneda = data.IDMoneda,
                SucursalNombre = data.SucursalNombre,
                IDSucursal = data.IDSucursal,
                TipoDocumentoEsDevolucion = data.TipoDocumentoEsDevolucion,
                TipoDocumentoNombre = data.TipoDocumentoNombre,
                TotalFinalIVAIncl = venc.Monto,
                ImportePendiente = venc.ImportePendiente,
                FechaDocumento = data.FechaDocumento,
                SerieInterna = data.SerieInterna,
                NumeroInterno = data.NumeroInterno,
                ClienteEmpresa = data.ClienteEmpresa,
                ClienteNombre = data.ClienteNombre,
                ClienteNroDocumento = data.ClienteNroDocumento,
                ClienteTipoDocIdentidad = data.ClienteTipoDocIdentidad,
                ClienteTelefonos = data.ClienteTelefonos,
                Direccion = data.Direccion,
                SeriePreImpresaFormVia1 = data.SeriePreImpresaFormVia1,
                NumeroPreImpresoFormVia1 = data.NumeroPreImpresoFormVia1,
                VendedorApellido = data.VendedorApellido,
                VendedorNombreUsuario = data.VendedorNombreUsuario,
            };

            this.TotalFactura = data.TotalFinalIVAIncl;
            this.Vencimiento = venc;
            this.ValorCotizacion = 1;
            this.TipoRegistro = "VENCIMIENTO";
            this.EsRegistroPagoContado = false;
            this.Comentarios = data.Observaciones;
        }

        public void PagarPendiente()
        {
            // Copies Data.ImportePendienteConSigno into Pagar, overwriting any amount entered
            // before.
            this.Pagar = this.Data.ImportePendienteConSigno;
        }
        public FacturaSelectionData Data { get; set; }
        public FacturaVencimientoSelectionData Vencimiento { get; set; }

        public decimal? Pagar { get; set; }

        public decimal? ImporteAPagar
        { 
            get
            {
                // Null when nothing has been entered to pay; otherwise Pagar times
                // ValorCotizacion: 150 at rate 1 gives 150, at rate 40 gives 6000.
                if (!this.Pagar.HasValue)
                    return null;
                return this.Pagar * this.ValorCotizacion;
            }
        }
        public decimal ValorCotizacion { get; set; }
        public bool EsRegistroPagoContado { get; set; }
        public string TipoRegistro { get; set; }
        public decimal TotalFactura { get; set; }
        /// <summary>
        /// False when Data is null; the other display members read Data without this check, so they
        /// need it set, as every constructor does.
        /// </summary>
        public bool FacturaAtrasada => Data != null && Data.FacturaAtrasada;

        /// <summary>
        /// Usado sólo para presentación
        /// </summary>
        public decimal Debe => 
            decimal.Negate
            (
                Data.TotalFinalIVAIncConSigno
                *
                ((EsRegistroPagoContado)
                ? 1
                : -1)
            ).NotLessThan(0);

        /// <summary>
        /// Usado sólo para presentación
        /// </summary>
        public decimal Haber =>
            (Data.TotalFinalIVAIncConSigno 
            * 
            ((EsRegistroPagoContado) 
            ? 1 
            : -1))
            .NotLessThan(0);

        /// <summary>
        /// Usado sólo para presentación
        /// </summary>
        public decimal Saldo { get; set; }

        /// <summary>
        /// Set from the source document's Observaciones by each constructor.
        /// </summary>
        public string Comentarios { get; set; }

        /// <summary>
        /// Usado sólo para presentación
        /// </summary>
        public string TipoDocMostrar => (EsRegistroPagoContado ? "Pago " : "")  + Data.TipoDocumentoNombre;

        /// <summary>
        /// Usado sólo para presentación
        /// </summary>
        public string FormaPagoMostrar => Vencimiento != null ? "Cuota " + Vencimiento.NroCuotaString : Data.FormaPago;

        /// <summary>
        /// Usado sólo para presentación
        /// </summary>
        public string MonedaSimbolo => Data.MonedaSimbolo;

        public string MesFactura
        {
            get
            {
                // Empty when the row has no installment; otherwise the month name of the
                // installment's due date from StringUtils.MonthName.
                if (this.Vencimiento == null)
                    return "";
                return StringUtils.MonthName(Vencimiento.FechaVencimiento.Month);
            }
        }

        public string AnoMesVencimiento
        {
            get
            {
                // Every constructor sets TipoRegistro, so Equals is never called on null here; a
                // receipt without an installment reads "A Cuenta", any other row without one reads
                // "".
                if (Vencimiento == null && TipoRegistro.Equals("RECIBO"))
                    return "A Cuenta";
                if (Vencimiento == null)
                    return "";

                return Vencimiento.AnoMesVencimiento;
            }
        }
        public override string ToString()
        {
            // Leads with the installment's year-month when there is one, else the document date in
            // short form, then series and number, payment form, currency symbol and the signed
            // pending amount in #,#.## format.
            return $"{((Vencimiento != null) ? this.Vencimiento.AnoMesVencimiento : this.Data.FechaDocumento.ToShortDateString())} - {this.Data.SerieYNroInterno} {this.FormaPagoMostrar} {this.Data.MonedaSimbolo} {this.Data.ImportePendienteConSigno:#,#.##}";
        }
    }

    #region COMMONS DATA CLASSES

    /// <summary>
    /// Especifica la configuración necesraia para que OntologyDataGrid pueda persoalizar sus campos dinámicamente
    /// </summary>
    public class ConfiguracionCampoDatoX
    {
        /// <summary>
        /// Nombre de tabla a la que pertenece el campo
        /// </summary>
        public string NombreTabla { get; set; }

        /// <summary>
        /// Nombre del campo
        /// </summary>
        public string NombreCampo { get; set; }
        
        
        /// <summary>
        /// Texto a mostrar en el check
        /// </summary>
        public string TextoMostrar { get; set; }

        /// <summary>
        /// Tipo de datos bajo esta estructura soportada por OntologyDataGrid: {Numeros, Fecha, Fecha-Hora, Texto, LOV, LOV-Multiple, Si-No}
        /// </summary>
        public string TipoDatos { get; set; }

        /// <summary>
        /// (Opcional) En caso de que TipoDatos=LOV o TipoDatos=LOV-Multiple, se deberán especificar los datos separados por comas {Valor_1, Valor_2, ..., Valor_n}
        /// </summary>
        public string DatosLov { get; set; }

        
    }
    #endregion
}

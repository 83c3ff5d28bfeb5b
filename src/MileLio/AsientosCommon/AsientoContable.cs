/*
 * Models an accounting entry as header data plus a list of debit and credit lines, each with an
 * original-currency amount (MO) and a local amount (ML). It also provides balance checks,
 * rounding, netting of chosen accounts and a delimited text export and import. The constructor
 * overload fixes TipoAsiento. DiferenciaDebeHaber picks MO or ML totals by how many currencies the
 * lines use, and AsientoBalancea and NecesitaAjustarRedondeo build on that difference.
 * ExportToFile writes a header row and then one row per line, and ReadFromFileFile parses the same
 * column layout back, splitting on ';'. SumarizarLineas swaps Lineas for a new grouped list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Exceptions;
using System.IO;
using MileLio.Commons.Utils;

namespace MileLio.AsientosCommon {
    [Serializable]
    public class AsientoContable {

        public Int64 IDCierreCaja { get; set; }

        /// <summary>
        /// Stays 0 unless the document constructor or the file reader sets it. The export adds the
        /// "IdDoc:" text only when it is above 0.
        /// </summary>
        public Int64 IDDocumento { get; set; }

        public DateTime Fecha { get; set; }

        public string Sucursal { get; set; }

        /// <summary>
        /// Set only by ReadFromFileFile, from the header's second column.
        /// </summary>
        public string Descripcion { get; set; }

        /// <summary>
        /// Set only by ReadFromFileFile, from the P or E column that ExportToFile writes according
        /// to AsientoBalancea.
        /// </summary>
        public string FlagBalancea { get; set; }

        public TipoAsiento TipoAsiento { get; set; }


        public List<AsientoContableLN> Lineas { get; set; }

        /// <summary>
        /// Builds a cash-close entry. IDDocumento keeps its default 0.
        /// </summary>
        public AsientoContable(Int64 idCierreCaja, DateTime fecha, string CodigoSucursal) {
            this.TipoAsiento = TipoAsiento.CIERRE_CAJA;
            this.Lineas = new List<AsientoContableLN>();
            this.IDCierreCaja = idCierreCaja;
            this.Fecha = fecha;
            this.Sucursal = CodigoSucursal;
        }

        /// <summary>
        /// Builds an entry tied to a single document, as a purchase or a sale depending on
        /// esCompra.
        /// </summary>
        public AsientoContable(Int64 idCierreCaja, Int64 idDocumento, DateTime fecha, string CodigoSucursal, bool esCompra) {
            this.TipoAsiento = esCompra ? TipoAsiento.DOCUMENTO_COMPRA : TipoAsiento.DOCUMENTO_VENTA;
            this.IDDocumento = idDocumento;
            this.Lineas = new List<AsientoContableLN>();
            this.IDCierreCaja = idCierreCaja;
            this.Fecha = fecha;
            this.Sucursal = CodigoSucursal;
        }

        /// <summary>
        /// Accepts only MES and MOVIMIENTOS. Any other type throws, so cash-close and document
        /// entries must use the other overloads.
        /// </summary>
        public AsientoContable(Int64 idCierreCaja, DateTime mes, string CodigoSucursal, TipoAsiento tipoAsiento) {
            switch (tipoAsiento) {
                case TipoAsiento.MES:
                case TipoAsiento.MOVIMIENTOS:
                    this.TipoAsiento = tipoAsiento;
                    this.IDCierreCaja = idCierreCaja;
                    this.Lineas = new List<AsientoContableLN>();
                    this.Fecha = mes;
                    this.Sucursal = CodigoSucursal;
                    break;
                default:
                    throw new ErrorDeProgramacionException(StringUtils.FormatString("Este constructor es para Asientos Mensuales o Movimientos manuales. Se recibión {0}", tipoAsiento));
            }
        }

        public override string ToString() {
            return StringUtils.FormatString("{0} {1} {2:dd/MM/yy} {3}", this.IDCierreCaja, this.TipoAsiento, this.Fecha, this.IDDocumento);
        }

        /// <summary>
        /// Amounts in different original currencies can't be summed together, so with more than one
        /// CodMoneda the local amounts are compared instead.
        /// </summary>
        public decimal DiferenciaDebeHaber() {
            if (this.CantidadMonedasEnLineas() > 1) {
                return this.DiferenciaDebeHaberML();
            } else {
                return this.DiferenciaDebeHaberMO();
            }
        }

        /// <summary>
        /// Counts distinct CodMoneda values. A null code counts as one value, and an empty Lineas
        /// gives 0, which routes to the MO path.
        /// </summary>
        public int CantidadMonedasEnLineas() {
            return this.Lineas.Select(x => x.CodMoneda).Distinct().Count();
        }

        public decimal DiferenciaDebeHaberMO() {
            if (this.CantidadMonedasEnLineas() > 1) {
                throw new ErrorDeProgramacionException("No se puede calcular la diferencia en MO cuando hay más de una moneda");
            }
            // OrderBy puts EsDebe=false first, so the result is credits minus debits. Example:
            // debits 100, credits 90 gives 90 - 100 = -10.
            var lista = Lineas.GroupBy(l => l.EsDebe).Select(g => new { EsDebe = g.Key, Importe = g.Sum(x => x.ImporteMO) }).OrderBy(x => x.EsDebe).ToList();
            if (lista.Count() == 0) {
                return 0;
            } else {
                // One group means every line is on the same side, so there is no counterpart to
                // subtract.
                if (lista.Count() != 2) {
                    return -99999; //Cualquier cosa para avisar que no cierra
                }
            }
            return lista[0].Importe - lista[1].Importe;
        }

        public decimal DiferenciaDebeHaberML() {
            // Same grouping and sign as the MO version, but over ImporteML and without the
            // single-currency check.
            var lista = Lineas.GroupBy(l => l.EsDebe).Select(g => new { EsDebe = g.Key, Importe = g.Sum(x => x.ImporteML) }).OrderBy(x => x.EsDebe).ToList();
            if (lista.Count() == 0) {
                return 0;
            } else {
                if (lista.Count() != 2) {
                    return -99999; //Cualquier cosa para avisar que no cierra
                }
            }
            return lista[0].Importe - lista[1].Importe;
        }

        public bool AsientoBalancea() {
            // The -99999 returned for a one-sided entry always fails this test.
            return Math.Abs(DiferenciaDebeHaber()) < 0.01M; // + -0.01
        }

        public bool NecesitaAjustarRedondeo(int cifras_redondeo, int valorMaxRedondear = 5) {
            // Example with cifras_redondeo 2: the threshold is 9/10^3 = 0.009. A difference of
            // 0.004 rounds to 0.00 and gives false, 0.03 gives true, and 5.00 or more gives false.
            decimal diferencia = Math.Round(Math.Abs(this.DiferenciaDebeHaber()), cifras_redondeo);
            return diferencia < valorMaxRedondear && diferencia > (decimal)(9d / Math.Pow(10d, cifras_redondeo + 1)); // 9/ 10^(cifras redondeo + 1)
        }

        public void ExportToFile(string filename, char fieldSeparator = ';', bool incluirFilaRotulos = true) {
            StreamWriter sw = new StreamWriter(filename);
            try {
                // Header columns: date; a description built from type, branch, date, close id and
                // optional document id; P/E; Sucursal; IDCierreCaja; IDDocumento; the numeric
                // TipoAsiento. The reader expects this order.
                string linea = string.Format("{0:dd/MM/yy}" + fieldSeparator + this.TipoAsiento + " LOCAL {2} - {0:dd/MM/yy} Cierre:{3} {6}" + fieldSeparator + "{1}" + fieldSeparator + "{2}" + fieldSeparator + "{3}" + fieldSeparator + "{4}" + fieldSeparator + "{5}", this.Fecha, (this.AsientoBalancea() ? "P" : "E"), this.Sucursal, this.IDCierreCaja, this.IDDocumento, (int)this.TipoAsiento, (this.IDDocumento > 0 ? StringUtils.FormatString("IdDoc: {0}", this.IDDocumento) : ""));
                if (incluirFilaRotulos) {
                    sw.WriteLine(linea);
                }
                // Credit lines come before debit lines, and within each side the lines are ordered
                // by currency.
                foreach (AsientoContableLN item in Lineas.OrderBy(x => x.EsDebe).ThenBy(x => x.CodMoneda).ToList()) {
                    // Newlines and separator characters in Comentarios become spaces, so each line
                    // stays on one row with a fixed column count. Amounts use the "0.00" format in
                    // the current culture, and every row ends with a separator.
                    linea = item.Cta + fieldSeparator + item.Comentarios.Replace(Environment.NewLine, " ").Replace(fieldSeparator, ' ') + fieldSeparator + (item.EsDebe ? "D" : "C") + fieldSeparator + item.NombreAuxiliar + fieldSeparator + item.Auxiliar 
                        + fieldSeparator + item.CC + fieldSeparator + item.CodMoneda + fieldSeparator + string.Format("{0:0.00}", item.ImporteMO) + fieldSeparator + string.Format("{0:0.00}", item.ImporteML) + fieldSeparator;
                    sw.WriteLine(linea);
                }
            } catch {
                throw;
            } finally {
                // Runs on both success and failure, so the file handle is always released.
                sw.Close();
            }
        }

        public static AsientoContable ReadFromFileFile(string filename) {
            AsientoContable resultado = null;
            try {
                // FileShare.Read lets other readers open the file at the same time.
                using (StreamReader sr = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))) {
                    bool first = true;
                    string linea;

                    while ((linea = sr.ReadLine()) != null) {
                        // The first line is always treated as the header. The entry is built as a
                        // cash close and then overwritten with the header values.
                        if (first) {
                            string[] datosEncabezado = linea.Split(';');
                            resultado = new AsientoContable(0, DateTimeUtil.ParseDayMonthYear(datosEncabezado[0]).Value, "");
                            resultado.Descripcion = datosEncabezado[1].Trim();
                            resultado.FlagBalancea = datosEncabezado[2].Trim();
                            resultado.Sucursal = datosEncabezado[3].Trim();
                            resultado.IDCierreCaja = Int64.Parse(datosEncabezado[4].Trim());
                            // The IDDocumento and TipoAsiento columns are read only when the
                            // header has more than five fields. Otherwise they keep the cash-close
                            // defaults.
                            if (datosEncabezado.Length > 5) {
                                if (!string.IsNullOrWhiteSpace(datosEncabezado[5])) {
                                    resultado.IDDocumento = Int64.Parse(datosEncabezado[5].Trim());
                                }
                                if (!string.IsNullOrWhiteSpace(datosEncabezado[6])) {
                                    resultado.TipoAsiento = (TipoAsiento)Int64.Parse(datosEncabezado[6]);
                                }
                            }
                        } else if (!StringUtils.IsNullOrWhiteSpace(linea)) {
                            string[] datosLinea = linea.Split(';');
                            if (datosLinea.Any()) {
                                decimal importeML = 0, importeMO = 0;
                                try {
                                    // Column 7 holds MO and column 8 holds ML, matching the export
                                    // order. decimal.Parse uses the current culture, as the export
                                    // formatting does.
                                    importeMO = decimal.Parse(datosLinea[7]);
                                } catch {
                                    throw new BusinessException(StringUtils.FormatString("Error al Transformar {0} a decimal.", datosLinea[7]));
                                }

                                try {
                                    importeML = decimal.Parse(datosLinea[8]);
                                } catch {
                                    throw new BusinessException(StringUtils.FormatString("Error al Transformar {0} a decimal.", datosLinea[8]));
                                }

                                resultado.Lineas.Add(new AsientoContableLN() {
                                    Cta = datosLinea[0],
                                    Comentarios = datosLinea[1],
                                    EsDebe = datosLinea[2] == "D",
                                    NombreAuxiliar = datosLinea[3],
                                    Auxiliar = datosLinea[4],
                                    CC = datosLinea[5],
                                    CodMoneda = datosLinea[6],
                                    ImporteML = importeML,
                                    ImporteMO = importeMO
                                });
                            }
                        }
                        first = false;

                    }
                    // A file with no lines leaves resultado null, so it is reported as empty
                    // instead of returning null.
                    if (resultado == null) {
                        throw new Exception("El archivo esta vacio");
                    }
                }
            } catch (FileNotFoundException) {
                throw new Exception("Archivo no encontrado");
            }
            return resultado;
        }

        public void SumarizarLineas(List<String> CuentasANetear) {


            var AsientoAux = this;


            // Lines with identical attributes are merged by summing their amounts. Cotizacion is
            // part of the key, so equal lines at different exchange rates stay separate.
            List<AsientoContableLN> lineasSumarizadasSinCaja = AsientoAux.Lineas
                            .GroupBy(x => new { x.Cta, x.Comentarios, x.EsDebe, x.NombreAuxiliar, x.Auxiliar, x.CC, x.CodMoneda, x.Cotizacion })
                            .Select(g => new AsientoContableLN {
                                Cta = g.Key.Cta,
                                Comentarios = g.Key.Comentarios,
                                EsDebe = g.Key.EsDebe,
                                Auxiliar = g.Key.Auxiliar,
                                NombreAuxiliar = g.Key.NombreAuxiliar,
                                CC = g.Key.CC,
                                CodMoneda = g.Key.CodMoneda,
                                ImporteML = g.Sum(x => x.ImporteML),
                                ImporteMO = g.Sum(x => x.ImporteMO)
                            }
                        ).ToList();

            // The filter checks only ImporteMO, so a group with MO 0 and a nonzero ML is also
            // dropped.
            lineasSumarizadasSinCaja.RemoveAll(x => x.ImporteMO == 0); //Quitar todas las que dan 0

            //Neteo Caja
            var lineasCaja = lineasSumarizadasSinCaja.Where(x => CuentasANetear.Contains(x.Cta)).ToList(); //Guardar las lineas de caja para luego tratarlas
            lineasSumarizadasSinCaja.RemoveAll(x => CuentasANetear.Contains(x.Cta)); //Sacar lineas de caja
            // Netted accounts are regrouped ignoring comments and side. Debits add and credits
            // subtract: a debit of 100 and a credit of 30 on the same account net to 70.
            var lineasCajaSumarizadas = lineasCaja
                .GroupBy(x => new { x.Cta, x.NombreAuxiliar, x.Auxiliar, x.CC, x.CodMoneda })
                .Select(g => new AsientoContableLN {
                    Cta = g.Key.Cta,
                    Comentarios = "",
                    Auxiliar = g.Key.Auxiliar,
                    NombreAuxiliar = g.Key.NombreAuxiliar,
                    CC = g.Key.CC,
                    CodMoneda = g.Key.CodMoneda,
                    ImporteML = g.Sum(x => x.ImporteML * (x.EsDebe ? 1 : -1)),
                    ImporteMO = g.Sum(x => x.ImporteMO * (x.EsDebe ? 1 : -1))
                }
                ).Where(x => x.ImporteMO != 0).ToList();

            foreach (var linea in lineasCajaSumarizadas) {
                // The sign of the net ML decides the side. 70 becomes a debit of 70, and -70
                // becomes a credit of 70.
                linea.EsDebe = linea.ImporteML > 0;
                linea.ImporteML = Math.Abs(linea.ImporteML);
                linea.ImporteMO = Math.Abs(linea.ImporteMO);
                // Comentarios was set to "" above, so this lookup always runs. It takes the
                // comment of the first original line whose Cta matches ignoring case.
                if (StringUtils.IsNullOrWhiteSpace(linea.Comentarios)) {
                    linea.Comentarios = (from x in AsientoAux.Lineas where StringUtils.EqualsIgnoreCase(x.Cta, linea.Cta) select x.Comentarios).FirstOrDefault();
                }
                lineasSumarizadasSinCaja.Add(linea);
            }
            // Clear empties the original list object, so any outside reference to the old Lineas
            // sees it empty.
            AsientoAux.Lineas.Clear();
            AsientoAux.Lineas = lineasSumarizadasSinCaja; //FIN NETEO CAJA
        }

        /// <summary>
        /// Computed from Sucursal on each read and never stored.
        /// </summary>
        public string SucursalPath {
            get {
                return StringUtils.QuitSpaces_Dots_Dash(StringUtils.RemoveEscapeCharacters(StringUtils.ToUniversalCharacters(this.Sucursal)));
            }
        }

        public void RedondearLineas(int CIFRAS_REDONDEO) {
            foreach (AsientoContableLN linea in Lineas) {
                // Math.Round uses banker's rounding by default. With 2 digits, 2.345 becomes 2.34
                // and 2.355 becomes 2.36.
                linea.ImporteML = Math.Round(linea.ImporteML, CIFRAS_REDONDEO);
                linea.ImporteMO = Math.Round(linea.ImporteMO, CIFRAS_REDONDEO);
            }
        }

        public void EliminarLineasEnCero() {
            // Only ImporteMO is checked, so a line with zero MO but a nonzero ML is removed too.
            Lineas.RemoveAll(x => x.ImporteMO == 0);
        }

        public void EliminarLineasConCuentaContableCeroSiValorTotalEsCero() {
            Lineas.RemoveAll(x => x == null);
            // Null lines are removed first so the Cta checks can't fail. Lines with account "0"
            // are then summed in ML per side.
            var listaCta0 = Lineas.Where(l => l.Cta != null && l.Cta.Equals("0")).GroupBy(l => l.EsDebe).Select(g => new { EsDebe = g.Key, Importe = g.SumIfAny(x => x.ImporteML) }).OrderBy(x => x.EsDebe).ToList();
            //Debe igual Haber con un margen max de 0.5
            if (listaCta0.Count == 2 && Math.Abs(Math.Abs(listaCta0[0].Importe) - Math.Abs(listaCta0[1].Importe)) < 0.5M) {
                // Runs only when both sides exist and their absolute totals differ by under 0.5.
                // Example: debit 10.20 and credit 10.00 differ by 0.20, so every "0" line is
                // removed.
                Lineas.RemoveAll(x => x.Cta != null && x.Cta.Equals("0"));
            }
        }
    }

    /// <summary>
    /// One debit or credit line. Comentarios starts as an empty string so the export's Replace
    /// calls have a value to work on.
    /// </summary>
    public class AsientoContableLN {
        public string Cta { get; set; }
        public string Auxiliar { get; set; }
        public string CC { get; set; }
        public string Comentarios { get; set; }
        public bool EsDebe { get; set; }
        public decimal ImporteMO { get; set; }
        public decimal ImporteML { get; set; }
        public string CodMoneda { get; set; }
        public string NombreAuxiliar { get; set; }

        public AsientoContableLN() {
            this.Comentarios = "";
        }

        public override string ToString() {
            return (this.EsDebe ? "(D)" : "(C)") + this.CodMoneda + " " + this.Cta + " " + this.NombreAuxiliar + ": " + this.Auxiliar + " " + this.CC + " " + this.Comentarios + " [" + this.ImporteMO.ToString() + "]";
        }

        public decimal Cotizacion {
            get {
                if (this.ImporteMO == 0) return 0;
                // Returns the local amount per unit of original currency, rounded to 2 decimals.
                // Example: ML 3650 and MO 10 give 365.00. It returns 0 when MO is 0, which avoids
                // dividing by zero.
                return Math.Round(this.ImporteML / this.ImporteMO, 2);
            }
        }
    }

    /// <summary>
    /// The integer values 0 to 4 are written to and parsed from the file's seventh header column,
    /// so reordering the members changes how existing files are read.
    /// </summary>
    public enum TipoAsiento {
        CIERRE_CAJA, MES, DOCUMENTO_VENTA, DOCUMENTO_COMPRA, MOVIMIENTOS
    }
}

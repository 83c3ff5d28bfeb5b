/*
 * Links a document type to the local printer that prints it, together with that printer's access
 * settings and an optional custom printable or report layout. Five negative constants can stand in
 * IDTipoDocumento in place of a document type, to mark a special printer. The flag properties test
 * for them, and the static helpers let callers test or describe such an ID without an instance.
 * GetParamsImpresora copies the connection settings into the object that printer access uses.
 */
using MileLio.Commons.Interfaces;

namespace MileLio.Common.BL.Model
{
    public class MapeoImpresoraLocal
    {
        /// <summary>
        /// These negative values are compared with IDTipoDocumento, so a mapping for a special
        /// printer stores one of them there.
        /// </summary>
        public const long ID_IMPRESORA_TICKET_CAMBIO = -1000;
        public const long ID_IMPRESORA_VOUCHER_TC = -2000;
        public const long ID_IMPRESORA_ETIQUETAS = -3000;
        public const long ID_IMPRESORA_PRESTAMOS = -4000;
        public const long ID_IMPRESORA_ETIQUETA_BULTOS = -5000;
        public const string NOMBRE_IMPRESORA_FISCAL = "Impresora Fiscal";

        public long IDTipoDocumento { get; set; }

        public long? IDImpresoraVirtual { get; set; }

        public string NombreImpresoraSistema { get; set; }

        public string ModeloImpresora { get; set; }

        public string NumeroSerieImpresora { get; set; }
        
        public string DireccionIPImpresora { get; set; }

        public string PuertoImpresora { get; set; }

        public string ImprimibleOpciones { get; set; }

        public long? ImplImprimible { get; set; }

        public long? IDReporteLayout { get; set; }
        

        /// <summary>
        /// This and IsImpresionReporte test different fields, so both can be true at once.
        /// </summary>
        public bool IsImpresionCustomizada
        {
            get { return ImplImprimible.HasValue; }
        }

        public bool IsImpresionReporte
        {
            get { return IDReporteLayout.HasValue; }
        }

        /// <summary>
        /// This is true for each of the five special IDs.
        /// </summary>
        public bool IsImpresoraEspecial
        {
            get { return IsImpresoraEspecialIDTipoDoc(IDTipoDocumento); }
        }

        public bool IsImpresoraTicketCambio
        {
            get { return IDTipoDocumento == ID_IMPRESORA_TICKET_CAMBIO; }
        }

        public bool IsImpresoraVoucherTC
        {
            get { return IDTipoDocumento == ID_IMPRESORA_VOUCHER_TC; }
        }

        public bool IsImpresoraEtiquetas
        {
            get { return IDTipoDocumento == ID_IMPRESORA_ETIQUETAS; }
        }

        public bool IsImpresoraPrestamos
        {
            get { return IDTipoDocumento == ID_IMPRESORA_PRESTAMOS; }
        }

        public bool IsImpresoraEtiquetaBultos
        {
            get { return IDTipoDocumento == ID_IMPRESORA_ETIQUETA_BULTOS; }
        }

        /// <summary>
        /// With this constructor IDTipoDocumento is 0, which is not a special ID, and every
        /// optional field stays null.
        /// </summary>
        public MapeoImpresoraLocal()
        {

        }

        public MapeoImpresoraLocal(long idTipoDoc, long? idImpresora, string impresoraSistema, string modelo, string numeroSerie, string direccionIP, string puerto, string imprimiblesOpciones, long? implImprimible, long? idReporteLayout)
        {
            this.IDTipoDocumento = idTipoDoc;
            this.IDImpresoraVirtual = idImpresora;
            this.NombreImpresoraSistema = impresoraSistema;
            this.ModeloImpresora = modelo;
            this.NumeroSerieImpresora = numeroSerie;
            this.DireccionIPImpresora = direccionIP;
            this.PuertoImpresora = puerto;
            this.ImprimibleOpciones = imprimiblesOpciones;
            this.ImplImprimible = implImprimible;
            this.IDReporteLayout = idReporteLayout;
        }


        /// <summary>
        /// Static, so callers can classify a raw document type ID before building a mapping.
        /// </summary>
        public static bool IsImpresoraEspecialIDTipoDoc(long IDTipoDocumento)
        {
            return IDTipoDocumento == ID_IMPRESORA_TICKET_CAMBIO || IDTipoDocumento == ID_IMPRESORA_VOUCHER_TC || IDTipoDocumento == ID_IMPRESORA_ETIQUETAS || IDTipoDocumento == ID_IMPRESORA_ETIQUETA_BULTOS || IDTipoDocumento == ID_IMPRESORA_PRESTAMOS;
        }

        public ParametrosAccesoImpresora GetParamsImpresora()
        {
            // Only the name, model, serial number, IP address and port are copied. The virtual
            // printer ID, printable options and layout are not passed on.
            return new ParametrosAccesoImpresora()
            {
                PinrterIP = this.DireccionIPImpresora,
                PrinterModelo = this.ModeloImpresora,
                PrinterNroSerie = this.NumeroSerieImpresora,
                PrinterPuerto = this.PuertoImpresora,
                PrinterName = this.NombreImpresoraSistema
            };
        }

        public static string GetImpresoraEspecialDescripcion(long idImpresoraEspecial)
        {
            // The cases need compile-time constants, which is why the IDs are const. For example,
            // −3000 gives "ETIQUETAS", while an unknown 7 gives "ID:7 NO DEFINIDO".
            switch (idImpresoraEspecial)
            {
                case ID_IMPRESORA_TICKET_CAMBIO:
                    return "TICKET_CAMBIO";
                case ID_IMPRESORA_VOUCHER_TC:
                    return "VOUCHER_TC";
                case ID_IMPRESORA_ETIQUETAS:
                    return "ETIQUETAS";
                case ID_IMPRESORA_PRESTAMOS:
                    return "PRESTAMOS";
                case ID_IMPRESORA_ETIQUETA_BULTOS:
                    return "ETIQUETA BULTOS";
                default:
                    return string.Format("ID:{0} NO DEFINIDO", idImpresoraEspecial);
            }
        }
    }
}

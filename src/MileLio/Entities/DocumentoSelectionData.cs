/*
 * Carries the header data of a document as flat fields, such as dates, internal and preprinted
 * series and number, document type, currency, branch address parts and client identifiers, with no
 * reference to the entity itself. Computed properties build display strings from those fields:
 * series-number labels, one-line branch addresses in three lengths, and a digits-only client
 * document number. The document type's return flag drives the cash movement sign. Subclasses must
 * supply the line count and the client address, and secondary data hangs off a nested projection.
 */
using System;
using System.Linq;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// Generic over the projected entity type T; concrete subclasses must implement CantLineas and
    /// ClienteDireccion.
    /// </summary>
    public abstract class DocumentoSelectionData<T> : EntitySelectionData<T>, IDocumentoSelectionData where T : ISTEntity
    {
        public DateTime FechaDocumento { get; set; }

        public DateTime? FechaImpresion { get; set; }

        public string SerieInterna { get; set; }
        public long NumeroInterno { get; set; }
        public string SerieYNroInterno
        {
            get
            {
                // Empty when SerieInterna is null or empty, whatever NumeroInterno holds; series
                // "A" with number 15 gives "A-15".
                if (!string.IsNullOrEmpty(SerieInterna))
                {
                    return $"{SerieInterna}-{NumeroInterno}";
                }
                return "";
            }
        }
        public abstract int CantLineas { get; }

        public string SeriePreImpresaFormVia1 { get; set; }
        public long? NumeroPreImpresoFormVia1 { get; set; }
        public string SerieYNroPreimpreso
        {
            get
            {
                // Both parts are required: a blank series or a missing number yields "", otherwise
                // formatting is left to Documento.GetSerieYNumero.
                if (!SeriePreImpresaFormVia1.IsNullOrWhiteSpace() && NumeroPreImpresoFormVia1.HasValue)
                    return Documento.GetSerieYNumero(SeriePreImpresaFormVia1, NumeroPreImpresoFormVia1);
                else return "";
            }
        }

        public long IDTipoDocumento { get; set; }
        public string TipoDocumentoNombre { get; set; }
        public bool TipoDocumentoEsDevolucion { get; set; }
        public bool TipoDocumentoEsManual { get; set; }
        /// <summary>
        /// Declared nullable but always holds a value: NEGATIVO for return documents, POSITIVO for
        /// every other type.
        /// </summary>
        public Signo? TipoDocumentoTipoMovimientoCajaSigno => TipoDocumentoEsDevolucion ? Signo.NEGATIVO : Signo.POSITIVO;

        public long IDMoneda { get; set; }
        public string Moneda { get; set; }
        public string MonedaSimbolo { get; set; }

        public string SucursalNombre { get; set; }
        public string VersionApp { get; set; }
        public string SucursalDireccionEstado { get; set; }
        public string SucursalDireccionCiudad { get; set; }
        public string SucursalDireccionLocalidad { get; set; }
        public string SucursalDireccionCalle { get; set; }
        public string SucursalDireccionNumero { get; set; }
        public string SucursalDireccionApto { get; set; }
        public string SucursalDireccion
        {
            get
            {
                // The apartment is appended after " / " only when it is not blank; street "Calle",
                // number "10" and apartment "3" give "Calle 10 / 3".
                return SucursalDireccionCalle + " " + SucursalDireccionNumero +
                       (SucursalDireccionApto.IsNullOrWhiteSpace() ? "" : " / " + SucursalDireccionApto);
            }
        }

        public ModoTipoDocumento TipoDocumentoModo { get; set; }

        public string NroRegImpositivoSucursal { get; set; }
        public string EmpresaNombre { get; set; }
        public string ClienteRUT { get; set; }

        public string SucursalDireccionCompleta
        {
            get
            {
                // City, locality and state are each added with a leading ", " only when not blank,
                // in that order after the street, number and apartment.
                return string.Format("{0} {1} {2}{3}{4}{5}", SucursalDireccionCalle, SucursalDireccionNumero, SucursalDireccionApto.IsNullOrWhiteSpace() ? "" : " / " + SucursalDireccionApto,
                                     SucursalDireccionCiudad.IsNullOrWhiteSpace() ? "" : ", " + SucursalDireccionCiudad, SucursalDireccionLocalidad.IsNullOrWhiteSpace() ? "" : ", " + SucursalDireccionLocalidad,
                                     SucursalDireccionEstado.IsNullOrWhiteSpace() ? "" : ", " + SucursalDireccionEstado);
            }
        }

        public string SucursalDireccionCorta
        {
            get
            {
                // Same layout as SucursalDireccionCompleta but stops after the city, leaving out
                // locality and state.
                return string.Format("{0} {1} {2}{3}", SucursalDireccionCalle, SucursalDireccionNumero, SucursalDireccionApto.IsNullOrWhiteSpace() ? "" : " / " + SucursalDireccionApto,
                                     SucursalDireccionCiudad.IsNullOrWhiteSpace() ? "" : ", " + SucursalDireccionCiudad);
            }
        }
        public string ClienteNroDocumento { get; set; }
        public string ClienteTipoDocIdentidad { get; set; }
        public string ClienteMayCodigo { get; set; }

        public abstract string ClienteDireccion { get; }
        /// <summary>
        /// Returns a string, not a number: null when the cleaned value is blank, otherwise only its
        /// digits with leading zeros removed, so "0.123.456-7" becomes "1234567" and an all-zero
        /// value becomes "" rather than null.
        /// </summary>
        public string ClienteNroDocumentoAsNumber
        {
            get
            {
                //empiezo por limpiar los espacios
                var cliNroDocLIManojoDig = ClienteNroDocumento.QuitSpaces_Dots_Dash();
                if (cliNroDocLIManojoDig.IsNullOrWhiteSpace())
                    return null;
                try
                {
                    return new string(cliNroDocLIManojoDig.Where(c => Char.IsDigit(c)).ToArray()).TrimStart(new char[] { '0' });
                }
                catch
                {
                    // Any failure during the filtering is replaced by a plain Exception whose
                    // message includes the cleaned value; the original exception is not attached
                    // as the inner one.
                    throw new Exception(MileLio.Commons.Utils.StringUtils.FormatString("No se puede convertir el número de documento del cliente {0} a un número", cliNroDocLIManojoDig));
                }
            }

        }

        public DocumentoDatosSecundariosSelectionData DatosSecundarios { get; set; }
    }

    /// <summary>
    /// Secondary document data projection that only carries the delivery place.
    /// </summary>
    public class DocumentoDatosSecundariosSelectionData : EntitySelectionData<DocumentoDatosSecundarios>
    {
        public string LugarEntrega { get; set; }
    }

}

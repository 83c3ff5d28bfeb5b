/*
 * Flat, display-ready summary of a cash-box count (ArqueoCaja) for selection lists, with a few
 * properties computed on every read. Valores holds the counted lines. ValoresOrdenados rebuilds
 * them on each read, putting cash lines first in their original order and then the rest sorted by
 * Nombre. FechaApertura returns the count's own Fecha when the count is an opening count, and
 * otherwise returns whatever was stored.
 */
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Entities
{
    public class ArqueoCajaSelectionData : EntitySelectionData<ArqueoCaja>
    {
        public string NombreSucursal { get; set; }
        public string NombreCaja { get; set; }
        public long IDCaja { get; set; }
        public long IDSucursal { get; set; }
        public DateTime Fecha { get; set; }
        public TipoArqueo TipoArqueo { get; set; } 
        public EstadoAuditoria EstadoAuditoria { get; set; }
        public string NombreUsuario { get; set; } 
        public decimal MontoDiferencia { get; set; } 
        public DateTime? FechaEntrega { get; set; } 
        public string ComentariosEntrega { get; set; } 
        public string ComentariosAuditoria { get; set; } 
        public string Comentarios { get; set; } 
        public long? IDAperturaCaja { get; set; } 
        public decimal? TotalVentasML { get; set; } 
        public DateTime? FechaPasajeContabilidad { get; set; } 
        public string SerieInterna { get; set; }
        public long? NumeroInterno { get; set; }

        /// <summary>
        /// Built on each read from SerieInterna and NumeroInterno. NumeroInterno may be null, and
        /// Documento.GetSerieYNumero decides how that is rendered.
        /// </summary>
        public string SerieYNroInterno { get { return Documento.GetSerieYNumero(SerieInterna, NumeroInterno); } }
        public IEnumerable<ArqueoCajaValorSelectionData> Valores { get; set; }
        /// <summary>
        /// Returns a new list on every read, so changes to it do not reach Valores. For example,
        /// lines card B, cash, card A come back as cash, card A, card B.
        /// </summary>
        public List<ArqueoCajaValorSelectionData> ValoresOrdenados
        {
            get
            {
                // A null Valores gives null rather than an empty list.
                if(Valores == null)
                {
                    return null;
                }
                // Both queries are deferred and run when AddRange enumerates them, so Valores is
                // walked twice.
                var efectivo = Valores.Where(x => x.TipoMedioPagoTipo == TipoMPago.Efectivo);
                var demas = Valores.Where(x => x.TipoMedioPagoTipo != TipoMPago.Efectivo).OrderBy(x => x.Nombre);
                var result = new List<ArqueoCajaValorSelectionData>();
                result.AddRange(efectivo);
                result.AddRange(demas);
                return result;
            }
        }
        /// <summary>
        /// True whenever FechaPasajeContabilidad has a value; nothing else is checked.
        /// </summary>
        public bool PasadoContabilidad { get { return FechaPasajeContabilidad.HasValue; } }

        /// <summary>
        /// Backing field for FechaApertura. It is bypassed on read when TipoArqueo is
        /// APERTURA_CAJA.
        /// </summary>
        private DateTime? _FechaApertura;
        public DateTime? FechaApertura
        {
            get
            {
                // For an opening count, Fecha is returned as the opening date. The setter still
                // stores its value, but that value is never read back while the type stays
                // APERTURA_CAJA.
                if(TipoArqueo==TipoArqueo.APERTURA_CAJA)
                {
                    return Fecha;
                }
                return _FechaApertura;
            }
            set
            {
                _FechaApertura = value;
            }
        }
    }
}

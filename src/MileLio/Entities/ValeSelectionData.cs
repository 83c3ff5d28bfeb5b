using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Linq;

namespace MileLio.Entities
{
    public class ValeSelectionData : EntitySelectionData<Vale>, IVale
    {
        public string VersionApp { get; set; }
        public string ClienteDocumento { get; set; }        
        public string ClienteNombre { get; set; }
        public string ClienteApellido { get; set; }

        public decimal MontoIVAInc { get; set; }
        public decimal MontoSinIVA { get; set; }

        public DateTime? Vencimiento { get; set; }
        public DateTime? FechaUso { get; set; }
        public DateTime? FechaCancelacion { get; set; }

        public bool Utilizado { get; set; }
        public bool Cancelado { get; set; }

        public string Moneda { get; set; }
        public string MonedaSimbolo { get; set; }

        public string Estado
        {
            get
            {
                // A used vale reads "Utilizado" even if it is also cancelled or expired. When
                // FechaUso is set, the date is appended after a colon in the current culture's
                // default format.
                if(Utilizado)
                {
                    return "Utilizado" + (FechaUso.HasValue ? ":" + FechaUso.Value.ToString() : "");
                }
                if (Cancelado)
                {
                    return "Cancelado" + (FechaCancelacion.HasValue ? ":" + FechaCancelacion.Value.ToString() : "");
                }
                if (Vencimiento.HasValue)
                {
                    // Compared with the local clock, so the result can change over time without
                    // any property being set. A vale expiring exactly now is not yet "Vencido".
                    if (Vencimiento.Value < DateTime.Now)
                    {
                        return "Vencido";
                    }
                }
                // A vale with ID 0 that is not used, cancelled or expired shows an empty status
                // rather than "Disponible".
                if (Referencia == 0)
                {
                    return "";
                }
                return "Disponible";
            }
        }

        /// <summary>
        /// Alias of ID. For instances built by CreateSelectionDataFromEntity, this is the entity's
        /// IDDocumento.
        /// </summary>
        public long Referencia { get { return ID; } }

        public string TipoDocumentoNombre { get; set; }
        public string ClienteString { get { return ClienteNombre + " " + ClienteApellido; } }
        public string Comentarios { get; set; }
        
        public string SucursalCodigo { get; set; }
        /// <summary>
        /// The difference of the two stored amounts. For example, 122 with tax and 100 without
        /// gives 22.
        /// </summary>
        public decimal TotalImpuestos { get { return MontoIVAInc - MontoSinIVA; } }

        public bool IsValeAutoGenerado { get; set; }
        public bool IsValeVendido { get; set; }
        public bool IsValeManual { get; set; }
        public string DocEmisionSerie { get; set; }
        public long DocEmisionNumero { get; set; }
        /// <summary>
        /// Built on each read from DocEmisionSerie and DocEmisionNumero. The factory leaves null
        /// and 0 when no invoice is linked.
        /// </summary>
        public string DocumentoEmision { get { return Documento.GetSerieYNumero(DocEmisionSerie, DocEmisionNumero); } }
        public string TipoVale
        {
            get
            {
                if( IsValeAutoGenerado)
                {
                    return "Autogenerado";
                }
                if (IsValeVendido)
                {
                    return "Venta Valor";
                }
                if (IsValeManual)
                {
                    return "Generado Manual";
                }
                return null;
            }
        }

        public string Dato4 { get; set; }

        public string CodigoGiftCard { get; set; }

        public string SerieYNroInterno { get; set; }
        public DateTime FechaDocumento { get; set; }
        public string EmpresaNombre { get; set; }
        public string SucursalNombre { get; set; }
        
        /// <summary>
        /// ClienteApellido is filled only when the client is a ClienteRetail, and is "" otherwise.
        /// TipoDocumento, Cliente, Moneda, FacturasVendido and FacturasAutoGenerado are
        /// dereferenced directly, so each must be loaded and non-null.
        /// </summary>
        public override EntitySelectionData<Vale> CreateSelectionDataFromEntity(Vale entity)
        {
            return new ValeSelectionData
            {
                ID = entity.IDDocumento,
                TipoDocumentoNombre = entity.TipoDocumento.Nombre,
                VersionApp = entity.VersionApp,
                Cancelado = entity.FechaCancelacion.HasValue,
                ClienteApellido = entity.Cliente is ClienteRetail ? (entity.Cliente as ClienteRetail).Apellido : "",
                ClienteNombre = entity.Cliente.Nombre,
                FechaCancelacion = entity.FechaCancelacion,
                FechaUso = entity.FechaUso,
                MontoIVAInc = entity.MontoIVAInc,
                MontoSinIVA = entity.MontoSinIVA,
                Utilizado = entity.FechaUso.HasValue,
                Vencimiento = entity.Vencimiento,
                Moneda = entity.Moneda.Nombre,
                CodigoGiftCard = entity.CodigoGiftCard,
                MonedaSimbolo = entity.Moneda.Simbolo,
                DocEmisionSerie = entity.FacturasVendido.Any()? entity.FacturasVendido.FirstOrDefault().SerieInterna: entity.FacturasAutoGenerado.Any()? entity.FacturasAutoGenerado.FirstOrDefault().SerieInterna : null,
                DocEmisionNumero = entity.FacturasVendido.Any() ? entity.FacturasVendido.FirstOrDefault().NumeroInterno : entity.FacturasAutoGenerado.Any()? entity.FacturasAutoGenerado.FirstOrDefault().NumeroInterno : 0,
                IsValeAutoGenerado = entity.FacturasAutoGenerado.Any(),
                IsValeVendido = entity.FacturasVendido.Any(),
                SerieYNroInterno = entity.SerieYNroInterno,
                FechaDocumento = entity.FechaDocumento,
                EmpresaNombre = entity.EmpresaNombre,
                SucursalNombre = entity.SucursalNombre
            };
        }
    }
}

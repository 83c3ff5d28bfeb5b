/*
 * Projects one authorization record into a selection row. Most properties are filled from the
 * named source properties through SourceEntityProperty, and EntityREF combines several of them
 * into one display reference. The POS and audit properties carry no attribute, so whatever builds
 * the row must set them itself.
 */
using MileLio.Commons.Utils;
using MileLio.Entities.Attributes;
using System;

namespace MileLio.Entities
{
    public class AutorizacionSelectionData : EntitySelectionData<Autorizacion>
    {
        [SourceEntityProperty("EntityName")]
        public string Entity { get; set; }

        [SourceEntityProperty("EntityID")]
        public long EntityID { get; set; }

        [SourceEntityProperty("Fecha")]
        public DateTime Fecha { get; set; }

        [SourceEntityProperty("IDUsuarioAutorizaAccion")]
        public string UsuarioAutorizaAccion { get; set; }

        [SourceEntityProperty("IDUsuarioAutorizaSistema")]
        public string UsuarioAutorizaSistema { get; set; }

        [SourceEntityProperty("TextoAutorizacion")]
        public string TextoAutorizacion { get; set; }

        [SourceEntityProperty("TextoAutorizacionUsuario")]
        public string TextoAutorizacionUsuario { get; set; }

        [SourceEntityProperty("Sucursal")]
        public string Sucursal { get; set; }

        [SourceEntityProperty("SerieInterna")]
        public string SerieInterna { get; set; }

        [SourceEntityProperty("NumeroInterno")]
        public long NumeroInterno { get; set; }

        /// <summary>
        /// Joins three parts: the invoice prefix built from SerieInterna and NumeroInterno, the
        /// display name for Entity, and the entity ID (ID 5 ends in "(REF: 5)"). With no
        /// SerieInterna, the null prefix concatenates as empty text, so the result starts with a
        /// space.
        /// </summary>
        public string EntityREF
        {
            get
            {
                return (this.SerieInterna != null ? 
                    StringUtils.FormatString("Factura {0}-{1}", this.SerieInterna, this.NumeroInterno):null)
                    + " " + Autorizacion.GetEntityDisplayName(this.Entity) + "(REF: " + this.EntityID + ")";
            }
        }

        public int? POSNumero { get; set; }

        public MileLio.Commons.Utils.EstadoAuditoriaAutorizacion EstadoAuditoriaAutorizacion { get; set; }

        public string ComentariosAuditoria { get; set; }

        public string NombreUsuarioAuditoria { get; set; }
    }
}

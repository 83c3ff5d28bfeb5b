/*
 * Holds selection rows for two document events, both showing serie and number through
 * Documento.GetSerieYNumero. The reprint row is marked Obsolete and has no mapping method of its
 * own. The form-voiding row is filled from its entity by CreateSelectionDataFromEntity.
 */
using System;

namespace MileLio.Entities
{
    [Obsolete]
    public class ReimprecionDocumentosSelectionData : EntitySelectionData<ReimpresionDocumento>
    {
        public string SerieOriginal { get; set; }
        public long NumeroOriginal { get; set; }

        public DateTime Fecha { get; set; }
        public string Motivo { get; set; }

        public string TipoDocumento { get; set; }
        public string Sucursal { get; set; }
        public int POS { get; set; }

        public string SerieDocumento { get; set; }
        public long NumeroDocumento { get; set; }

        public string UsuarioNombre { get; set; }
        public long UsuarioID { get; set; }

        public string Comentario { get; set; }

        /// <summary>
        /// The full name MileLio.Entities.Documento is needed because, inside this class, the name
        /// Documento binds to this property rather than to the type.
        /// </summary>
        public string Documento
        {
            get
            {
                return MileLio.Entities.Documento.GetSerieYNumero(this.SerieDocumento, this.NumeroDocumento);
            }
        }
        public string NumeroYSerieOriginal
        {
            get
            {
                return MileLio.Entities.Documento.GetSerieYNumero(this.SerieOriginal, this.NumeroOriginal);
            }
        }
    }

    /// <summary>
    /// Holds a row for a voided pre-printed form; unlike the reprint row, it keeps the POS and form
    /// IDs.
    /// </summary>
    public class AnulacionFormularioSelectionData : EntitySelectionData<AnulacionFormulario>
    {
        public string SerieOriginal { get; set; }
        public long NumeroOriginal { get; set; }

        public DateTime Fecha { get; set; }
        public string Motivo { get; set; }

        public string Sucursal { get; set; }
        public int POS { get; set; }
        public long IDPos { get; set; }

        public long? IDFormulario { get; set; }

        public string UsuarioNombre { get; set; }
        public long UsuarioID { get; set; }

        public string Comentario { get; set; }

        public string NumeroYSerieOriginal
        {
            get
            {
                // Plain Documento resolves to the type here, because this class has no member with
                // that name.
                return Documento.GetSerieYNumero(this.SerieOriginal, this.NumeroOriginal);
            }
        }

        /// <summary>
        /// Copies the voiding entity into a row. A missing POS gives POS 0, and IDPos then falls
        /// back to the entity's IDPOS. IDFormulario prefers the loaded Formulario's ID and
        /// otherwise uses the stored IDFormulario. Motivo comes from the linked reprint reason,
        /// UsuarioID comes from UsrCreacion, and UsuarioNombre is left unset.
        /// </summary>
        public override EntitySelectionData<AnulacionFormulario> CreateSelectionDataFromEntity(AnulacionFormulario entity)
        {
            var anulacion = entity;
            return new AnulacionFormularioSelectionData
            {
                ID = anulacion.IDAnulacionFormulario,
                Fecha = anulacion.FechaHora,
                Motivo = anulacion.MotivoReimpresionDocumento != null ? anulacion.MotivoReimpresionDocumento.Motivo : null,
                Sucursal = anulacion.POS != null && anulacion.POS.Sucursal != null ? anulacion.POS.Sucursal.Nombre : null,
                POS = anulacion.POS != null ? anulacion.POS.Numero : 0,
                IDPos = anulacion.POS != null ? anulacion.POS.ID : anulacion.IDPOS,
                IDFormulario = anulacion.Formulario != null ? (long?)anulacion.Formulario.ID : anulacion.IDFormulario,
                SerieOriginal = anulacion.SeriePreImpOriginal,
                NumeroOriginal = anulacion.NumeroPreImpOriginal,
                Comentario = anulacion.Comentario,
                UsuarioID = anulacion.UsrCreacion
            };

        }
    }


}

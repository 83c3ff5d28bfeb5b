/*
 * Selection-list projection of a CFEData record, carrying its type code, CAE range, security code
 * and verification URLs, with two display strings computed on read. CreateSelectionDataFromEntity
 * copies the entity field by field into a new instance. The descriptions are then derived from the
 * copied TipoCFE and Estado.
 */
using MileLio.Commons.Utils;
using System;

namespace MileLio.Entities
{
    public class CFEDataSelectionData : EntitySelectionData<CFEData>
    {
        /// <summary>
        /// Maps the numeric TipoCFE to text through CFEData's static converter each time it is
        /// read.
        /// </summary>
        public string TipoCFEDescripcion
        {
            get
            {
                return CFEData.ConvertTipoCFECodToDesc(TipoCFE);
            }
        }

        public string EstadoCFEDescripcion
        {
            get
            {
                // A new EstadoCFEConverter is created on every read and is given only the value;
                // the other three arguments are null.
                var converter = new EstadoCFEConverter();
                return converter.Convert(Estado, null, null, null).ToString();
            }
        }
        public int TipoCFE { get; set; }
        public long IDDocumento { get; set; }
        public string CodSeguridad { get; set; }
        public long? AutorizacionCAE { get; set; }
        public DateTime? VencimientoCAE { get; set; }
        public long? InicioCAE { get; set; }
        public long? FinCAE { get; set; }
        public string URLVerifTexto { get; set; }
        public string URLQR { get; set; }
        public EstadoCFE Estado { get; set; }

        /// <summary>
        /// Copies ID and each settable property declared here from x, so any new property must also
        /// be added to this initializer.
        /// </summary>
        public override EntitySelectionData<CFEData> CreateSelectionDataFromEntity(CFEData x)
        {
            return new CFEDataSelectionData
            {
                ID = x.ID,
                Estado = x.Estado,
                TipoCFE = x.TipoCFE,
                IDDocumento = x.IDDocumento,
                CodSeguridad = x.CodSeguridad,
                AutorizacionCAE = x.AutorizacionCAE,
                VencimientoCAE = x.VencimientoCAE,
                InicioCAE = x.InicioCAE,
                FinCAE = x.FinCAE,
                URLVerifTexto = x.URLVerifTexto,
                URLQR = x.URLQR,
            };
        }
    }
}

using System;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// CAE ranges of one CFE type: how many were requested, how many remain and the last expiry.
    /// </summary>
    public class EstadoCAE
    {
        /// <summary>Days before expiry from which a range is alerted.</summary>
        public const int DIAS_ALERTA_VENCIMIENTO = 20;

        public short TipoCFE { get; set; }
        public int TotalCaes { get; set; }
        /// <summary>Remaining CAEs.</summary>
        public int cant { get; set; }
        public DateTime Vencimiento { get; set; }

        public int DiasParaVencimiento
        {
            get { return (Vencimiento.Date - DateTime.Today).Days; }
        }

        /// <summary>
        /// Near expiry, or less than a tenth of the requested CAEs left.
        /// </summary>
        public bool alert
        {
            get { return DiasParaVencimiento < DIAS_ALERTA_VENCIMIENTO || cant * 10 < TotalCaes; }
        }
    }
}

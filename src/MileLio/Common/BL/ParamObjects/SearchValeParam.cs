/*
 * Bundles a voucher with its state, its cancellation, use and expiry dates, its cancellation
 * comments and its currency.
 */
using Entities = MileLio.Entities;
using System;

namespace MileLio.Common.BL.ParamObjects
{
    public class SearchValeParam
    {
        public Entities.Vale Vale { get; set; }

        public EstadoVale EstadoVale { get; set; }

        public DateTime FechaCancelacion { get; set; }

        public DateTime FechaUtilizacion { get; set; }

        public DateTime? FechaVencimiento { get; set; }

        public string ComentariosCancelacion { get; set; }

        public Entities.Moneda MonedaVale { get; set; }
    }
}

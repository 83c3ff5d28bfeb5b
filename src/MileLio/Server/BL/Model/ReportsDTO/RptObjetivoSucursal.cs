/*
 * Report row for one branch, holding target and actual figures in amount and in units, each for
 * the period and for the day.
 */
using System;
using MileLio.Entities;
using MileLio.Server.BL;


namespace MileLio.Server.BL.Model.ReportsDTO
{
    public class RptObjetivoSucursal
    {
        public long Id { get; set; }
        public string Sucursal { get; set; }
        public string Codigo { get; set; }
        public decimal ObjetivoPeriodoMonto { get; set; }
        public decimal ObjetivoDiaMonto { get; set; }
        public decimal ValorPeriodoMonto { get; set; }
        public decimal ValorDiaMonto { get; set; }
        public decimal ObjetivoPeriodoUnidades { get; set; }
        public decimal ObjetivoDiaUnidades { get; set; }
        public decimal ValorPeriodoUnidades { get; set; }
        public decimal ValorDiaUnidades { get; set; }
        public Double? Dato1 { get; set; }

        /// <summary>
        /// Two flags pick one of four targets: monto chooses amount over units and periodo chooses
        /// period over day. For example, (false, true) returns ObjetivoPeriodoUnidades.
        /// </summary>
        public decimal GetObjetivo(bool monto, bool periodo)
        {
            if (monto)
            {
                if (periodo)
                {
                    return this.ObjetivoPeriodoMonto;
                }
                return this.ObjetivoDiaMonto;
            }
            if (periodo)
            {
                return this.ObjetivoPeriodoUnidades;
            }
            return this.ObjetivoDiaUnidades;
        }

        /// <summary>
        /// Uses the same flag meaning as GetObjetivo, so calling both with the same flags gives a
        /// matching target and actual pair to compare.
        /// </summary>
        public decimal GetValor(bool monto, bool periodo)
        {
            if (monto)
            {
                if (periodo)
                {
                    return this.ValorPeriodoMonto;
                }
                return this.ValorDiaMonto;
            }
            if (periodo)
            {
                return this.ValorPeriodoUnidades;
            }
            return this.ValorDiaUnidades;
        }
    }
}

/*
 * Collects what a promotion run produced: the promotions it applied and the action messages to
 * display. The constructor starts both lists empty, so callers can add to them without checking
 * for null.
 */
using MileLio.Entities;
using System.Collections.Generic;

namespace MileLio.Common.BL.ParamObjects
{
    public class EjecucionPromosResult
    {
        public EjecucionPromosResult()
        {
            this.PromocionesAplicadas = new List<PromocionEnGrupo>();
            this.AccionesAMostrar = new List<string>();
        }

        public List<PromocionEnGrupo> PromocionesAplicadas { get; set; }

        public List<string> AccionesAMostrar { get; set; }
    }
}

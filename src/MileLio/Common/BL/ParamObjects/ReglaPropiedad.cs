/*
 * Builds a tree of property rules: each node carries a code, a tip text and an enabled flag, and
 * holds its child rules in Hijos.
 */
using System.Collections.Generic;

namespace MileLio.Common.BL.ParamObjects
{
    public class ReglaPropiedad
    {
        public string Codigo { get; set; }

        public string Tip { get; set; }

        public bool IsEnabled { get; set; }

        public List<ReglaPropiedad> Hijos { get; set; }

        public ReglaPropiedad(string codigo, string tip, bool isEnabled)
        {
            Codigo = codigo;
            Tip = tip;
            IsEnabled = isEnabled;

            // Every node starts with an empty child list, so callers can add to Hijos directly.
            Hijos = new List<ReglaPropiedad>();
        }
    }
}

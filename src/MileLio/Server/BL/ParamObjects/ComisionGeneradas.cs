/*
 * Represents one generated-commission row on top of ControlDescuentosPorDocumento, adding seller,
 * commission, employee type and recalculation details, and turns a stored color text into a WPF
 * brush for display.
 */
using System;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System.Windows.Media;
using MileLio.Commons.Interfaces;
using System.Linq.Expressions;

namespace MileLio.Server.BL.ParamObjects
{
    public class ComisionGeneradas : ControlDescuentosPorDocumento
    {
        public string Vendedor { get; set; }
        public double ComisionVendedor { get; set; }
        public string ComisionVendedorColor { get; set; }
        public Brush ComisionVendedorColorReal
        {
            get
            {
                Brush brush = Brushes.Black;
                if (ComisionVendedorColor.IsNotNullOrWhiteSpace())
                {
                    // The color text is read as semicolon-separated decimal bytes. Three parts go
                    // to FromRgb at full opacity and four parts go to FromArgb with alpha first,
                    // so "255;0;0" gives opaque red. Any other count stays black, and a part that
                    // is not numeric or is outside 0–255 makes byte.Parse throw.
                    var split = ComisionVendedorColor.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    if (split.Length == 3)
                    {
                        brush = new SolidColorBrush(Color.FromRgb(byte.Parse(split[0]), byte.Parse(split[1]), byte.Parse(split[2])));
                    }
                    else if (split.Length == 4)
                    {
                        brush = new SolidColorBrush(Color.FromArgb(byte.Parse(split[0]), byte.Parse(split[1]), byte.Parse(split[2]), byte.Parse(split[3])));
                    }
                }
                return brush;
            }
        }

        public string TipoEmpleado { get; set; }

        public long? IDRecalculo { get; set; }
        /// <summary>
        /// A row counts as recalculated exactly when it has a recalculation ID.
        /// </summary>
        public bool Recalculada { get { return IDRecalculo != null; } }
        public string UsuarioRecalculo { get; set; }
        public string PuestoRecalculo { get; set; }
        public long? IDUsuarioRecalculo { get; set; }
    }
}

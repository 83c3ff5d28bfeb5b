/*
 * Adds a label converter for commission rule types, which works like the other EnumLabelConverter
 * subclasses.
 */
using MileLio.Commons.Properties;
using System.Windows;
using System.Windows.Markup;

namespace MileLio.Commons.Utils
{
  public class TipoReglaComisionesLabelConverter : EnumLabelConverter
  {
    public static readonly TipoReglaComision[] Values = new TipoReglaComision[] { TipoReglaComision.FACTURA_VENDEDOR, TipoReglaComision.MES_VENDEDOR, TipoReglaComision.FACTURA_ENCARGADO, TipoReglaComision.MES_ENCARGADO };
    /// <summary>
    /// Four labels in the same order as Values, so a numeric value of 4 or more returns null.
    /// </summary>
    static readonly string[] labels = new string[] { Enums.TipoRegla_FACTURA_VENDEDOR, Enums.TipoRegla_MES_VENDEDOR, Enums.TipoRegla_FACTURA_ENCARGADO, Enums.TipoRegla_MES_ENCARGADO };
    public override string[] Labels { get { return labels; } }
  }
}

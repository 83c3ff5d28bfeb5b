using MileLio.Entities;

namespace MileLio.Common.BL
{
    /// <summary>
    /// A tax calculation, loaded from the extension folder and chosen by the product tax's
    /// IDImpuestoImplementacion (DocumentoCommonMgr.CalcularImpuesto).
    /// </summary>
    public interface IImpuesto
    {
        long GetImpuestoID();

        decimal CalcluarImpuesto(Factura factura, FacturaLinea linea, double impuesto, decimal precio);
    }
}

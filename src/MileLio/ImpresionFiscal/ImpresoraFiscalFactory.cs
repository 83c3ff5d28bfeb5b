using MileLio.Commons.Interfaces;

namespace MileLio.ImpresionFiscal
{
    /// <summary>
    /// Opens the printer described by the access parameters: the second-generation SMH250 over IP,
    /// any other model (715, 441) as a first-generation printer on a serial port.
    /// </summary>
    static class ImpresoraFiscalFactory
    {
        public static ImpresoraFiscalWrapper CreateInstance(ParametrosAccesoImpresora impFiscal)
        {
            if (impFiscal.PrinterModelo == Imprimible.MODELO_FISCAL_HASAR_2G_250)
                return new SMH250Wrapper(impFiscal.PinrterIP, impFiscal.PrinterPuerto, impFiscal.PrinterModelo);

            return new HasarTickWrapper(impFiscal.PinrterIP, impFiscal.PrinterPuerto, impFiscal.PrinterModelo);
        }
    }
}

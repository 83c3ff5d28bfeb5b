namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Gadget (panel de escritorio) cargado desde la carpeta de extensiones. Se construye con
    /// (Empresa, Sucursal, POS, Usuario, bool) y declara su GadgetType como propiedad pública.
    /// </summary>
    public interface IGadget
    {
        /// <summary>Identificador de la implementación (el ImplGadget que se guarda).</summary>
        long GadgetID { get; }
    }
}

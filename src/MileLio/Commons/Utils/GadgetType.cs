namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Dónde se usa un gadget: en la sucursal (Branch), en el escritorio del servidor, o en cualquiera (ANY). Guardado en GadgetUsuario.tGadgetType.
    /// </summary>
    public enum GadgetType
    {
        Undefined = 0,
        Branch = 1,
        EscritorioServer = 2,
        ANY = 3
    }
}

namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Nivel de la estructura al que se asocia un parámetro o un permiso (ParametroInst.tEntidad, PermisoSeguridad.tEntidad).
    /// </summary>
    public enum Entidad
    {
        GrupoComercial = 0,
        Empresa = 1,
        Sucursal = 2,
        POS = 3,
        Deposito = 4
    }
}

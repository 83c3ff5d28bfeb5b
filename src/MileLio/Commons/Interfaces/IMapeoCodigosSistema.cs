using MileLio.Commons.Utils;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// One mapping between a MileLio code and an external system's code for an entity.
    /// </summary>
    public interface IMapeoCodigosSistema
    {
        string CodigoExterno { get; set; }
        string CodigoMileLio { get; set; }
        MapeCodigosSistemaTipoEntidad Entidad { get; set; }
        long? IDSucursal { get; set; }
    }
}

/*
 * Carries the listed fields of a Proveedor for selection; IDEmpresa is nullable here, so the
 * company ID can be absent.
 */
namespace MileLio.Entities
{
    public class ProveedorSelectionData : EntitySelectionData<Proveedor>
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public string NumRegImpositivo { get; set; }
        public string NroContabilidad { get; set; }
        public string RazonSocial { get; set; }
        public long? IDEmpresa { get; set; }

        public ProveedorSelectionData()
        {

        }
    }
}

/*
 * Holds the code, name, description and company ID used when selecting a CuentaContable; it adds
 * no logic of its own.
 */
namespace MileLio.Entities
{
    public class CuentaContableSelectionData : EntitySelectionData<CuentaContable>
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public long IDEmpresa { get; set; }

        public CuentaContableSelectionData()
        {

        }
    }
}

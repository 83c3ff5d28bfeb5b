/*
 * Collects the header parameters for a purchase invoice: the supplier, three discounts, manually
 * typed supplier data, a ratio text and a deposit. Setting ProveedorActual is the only way to
 * change IDProveedor, so the two stay consistent.
 */
namespace MileLio.Entities.PresentationModelDefinitions {
    public class FacturaCompraParams {

        private Proveedor _proveedorActual;
        public Proveedor ProveedorActual { 
            get
            {
                return _proveedorActual;
            }
            // Copies the supplier's ID on set, or clears it to null when the supplier is null.
            set
            {
                _proveedorActual = value;
                if (_proveedorActual != null)
                {
                    this.IDProveedor = _proveedorActual.ID;
                }
                else
                {
                    this.IDProveedor = null;
                }
            }
        }
        public long? IDProveedor { get; private set; }
        public decimal Descuento1 { get; set; }
        public decimal Descuento2 { get; set; }
        public decimal Descuento3 { get; set; }
        public string DireccionProveedorManual { get; set; }
        public string NombreEmpresaProveedorManual { get; set; }
        public string RUTProveedorManual { get; set; }
        public string RatioCostoPlaza { get; set; }
        public Deposito Deposito { get; set; }

        /// <summary>
        /// Starts the discounts at zero and the manual supplier texts as empty strings instead of
        /// null; RatioCostoPlaza and Deposito stay null until assigned.
        /// </summary>
        public FacturaCompraParams() {
            this.Descuento1 = System.Decimal.Zero;
            this.Descuento2 = System.Decimal.Zero;
            this.Descuento3 = System.Decimal.Zero;
            this.DireccionProveedorManual = System.String.Empty;
            this.NombreEmpresaProveedorManual = System.String.Empty;
            this.RUTProveedorManual = System.String.Empty;
        }
    }

}

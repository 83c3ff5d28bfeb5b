/*
 * Holds three pairs of lists, one pair each for OrdenSKU, OrdenEntregaParcial and
 * OrdenEntregaParcialSKU items, with each pair split into the Nuevos and Borrados lists.
 */
using System.Collections.Generic;
using System.Web;

namespace MileLio.Entities
{
    public class OrdenCloneReturn
    {
        public OrdenCloneReturn()
        {
            // Starting every list empty lets callers Add items without a null check, but the
            // public setters can still replace any list, even with null.
            this.SKUsNuevos = new List<OrdenSKU>();
            this.SKUsBorrados = new List<OrdenSKU>();
            this.EntregasNuevas = new List<OrdenEntregaParcial>();
            this.EntregasBorradas = new List<OrdenEntregaParcial>();
            this.EntregaSKUsNuevos = new List<OrdenEntregaParcialSKU>();
            this.EntregaSKUsBorrados = new List<OrdenEntregaParcialSKU>();
        }

        public List<OrdenSKU> SKUsNuevos { get; set; }
        public List<OrdenSKU> SKUsBorrados { get; set; }
        public List<OrdenEntregaParcial> EntregasNuevas { get; set; }
        public List<OrdenEntregaParcial> EntregasBorradas { get; set; }
        public List<OrdenEntregaParcialSKU> EntregaSKUsNuevos { get; set; }
        public List<OrdenEntregaParcialSKU> EntregaSKUsBorrados { get; set; }
    }
}

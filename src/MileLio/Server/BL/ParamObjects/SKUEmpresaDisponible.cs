/*
 * Pairs a SKU with its current stock, its price as text and per-branch quantities keyed by an
 * integer branch ID. The constructor starts the branch dictionary empty.
 */
using MileLio.Entities;
using System.Collections.Generic;

namespace MileLio.Server.BL.ParamObjects
{
    public class SKUEmpresaDisponible
    {
        public SKUEmpresaSelectionData SKUEmpresa { get; set; }
        
        public double StockActual { get; set; }
        public string Precio { get; set; }

        /// <summary>
        /// key is IDSucursal
        /// </summary>
        public Dictionary<int, DisponibleCant> Disponible { get; set; }
        public SKUEmpresaDisponible()
        {
            this.Disponible = new Dictionary<int, DisponibleCant>();
        }

        /// <summary>
        /// Returns false at the first branch with any nonzero quantity, compared exactly. An empty
        /// dictionary returns true.
        /// </summary>
        public bool AreAllZero() {

            foreach (var valor in this.Disponible)
            {
                if (valor.Value.Disponible != 0 || valor.Value.Entradas != 0 || valor.Value.Salidas != 0)
                    return false;
            }

            return true;
        }
    }
}

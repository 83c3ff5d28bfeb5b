/*
 * Projection of a sale shipment with its notes, delivery address, estimated delivery date and
 * state, keeping the state as a raw int behind an enum-typed property.
 */
using MileLio.Commons.Utils;
using System;

namespace MileLio.Entities
{
    public class EnvioVentaSelectionData : EntitySelectionData<EnvioVenta>
    {
        public String Notas { get; set; }
        /// <summary>
        /// Raw storage for EstadoEnvioVenta; the property casts both ways, so an int that matches
        /// no enum member still round-trips unchanged.
        /// </summary>
        public int tEstado;
        public EstadoEnvioVenta EstadoEnvioVenta
        {
            get
            {
                return (EstadoEnvioVenta)tEstado;
            }
            set
            {
                tEstado = (int)value;
            }
        }
        public String DirEnvio { get; set; }
        public DateTime EstimadoEntrega { get; set; }
    }
}

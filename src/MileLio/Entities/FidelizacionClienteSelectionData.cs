/*
 * Holds a loyalty card row (card number, client name, points and an optional expiry), each filled
 * from the named source property.
 */
using MileLio.Entities.Attributes;
using System;

namespace MileLio.Entities
{
    public class FidelizacionClienteSelectionData : EntitySelectionData<FidelizacionCliente>
    {
        [SourceEntityProperty("NroTarjeta")]
        public long NumeroTarjeta { get; set; }

        /// <summary>
        /// The two names form a path to the client's Nombre.
        /// </summary>
        [SourceEntityProperty("Cliente", "Nombre")]
        public string Cliente { get; set; }

        [SourceEntityProperty("Puntos")]
        public decimal Puntos { get; set; }

        [SourceEntityProperty("Vencimiento")]
        public DateTime? Vencimiento { get; set; }
    }

}

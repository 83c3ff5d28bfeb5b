/*
 * Sales row for one employee: name, user name and number, units sold, and amount sold with and
 * without VAT.
 */
using MileLio.Entities;
using MileLio.Server.BL;


namespace MileLio.Server.BL.Model.ReportsDTO
{
    public class RptVentasEmpleado
    {
        public string NombreApellidoEmpleado { get; set; }
        public string NombreUsuarioEmpleado { get; set; }
        public long NumeroEmpleado { get; set; }
        public decimal VentaMonto { get; set; }
        public long VentaUnidades { get; set; }

        public decimal VentaMontoSinIVA { get; set; }

    }
}

/*
 * Shared client fields for the retail, wholesale and employee selection rows, each of which
 * reaches EntitySelectionData<Cliente> through this class.
 */
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;

namespace MileLio.Entities
{
    public class ClienteSelectionData<T>:EntitySelectionData<Cliente>
    {
        public string Email { get; set; }
        public bool Borrado { get; set; }
        public string SucursalCreacion { get; set; }
        public string DatosEnvio { get; set; }
        public DateTime FechaCreacion { get; set; }
    }
}

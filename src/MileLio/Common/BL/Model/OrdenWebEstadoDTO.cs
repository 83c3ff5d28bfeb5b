/*
 * Two transfer objects carry a web order's state: a header with its IDs, order number, state text
 * and lines, where each line gives the origin and pickup branches and a dispatch note with its
 * state.
 */
using MileLio.Commons.Utils;
using System.Collections.Generic;

namespace MileLio.Common.BL.Model
{
    public class OrdenWebEstadoDTO
    {
        public OrdenWebEstadoDTO() { }

        public int tEstado { get; set; }
        public long IDOrdenWeb { get; set; }
        public long IDSucursalRetiro { get; set; }
        public string NroOrdenWeb { get; set; }
        public string EstadoOrdenWeb { get; set; }
        /// <summary>
        /// The constructor leaves this list null until it is assigned.
        /// </summary>
        public List<OrdenWebEstadoLineasDTO> LineasEstadoOrdenWeb { get; set; }
    }

    public class OrdenWebEstadoLineasDTO
    {
        public OrdenWebEstadoLineasDTO() { }

        public long IDSucursalOrigen { get; set; }
        public long IDSucursalRetiro { get; set; }
        
        public EstadoRemito EstadoRemito { get; set; }
        public long IDRemito { get; set; }
    }
}

using System;

namespace MileLio.Entities
{
    /// <summary>Row of a product group: its base, name and validity.</summary>
    [Serializable]
    public class GrupoProductoSelectionData : EntitySelectionData<GrupoProducto>
    {
        public long IDGrupoProductoBase { get; set; }
        public string Nombre { get; set; }
        public DateTime FechaDesde { get; set; }
        public DateTime? FechaHasta { get; set; }
    }
}

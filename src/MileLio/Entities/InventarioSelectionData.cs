/*
 * Summary row for an inventory count, with branch, deposit, dates, user, name and totals.
 * TipoInventario returns Dato6 unchanged, and EsParcial passes Dato6 to
 * Inventario.EsInventarioParcial.
 */
using MileLio.Commons.Utils;
using System;

namespace MileLio.Entities
{
    public class InventarioSelectionData : EntitySelectionData<Inventario>
    {
        public string Sucursal { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime? FechaFin { get; set; }
        public string NombreUsuario { get; set; }
        public string NombreDeposito { get; set; }
        public double CantidadTeorica { get; set; }
        public double CantidadContada { get; set; }
        /// <summary>
        /// Counted minus theoretical, so a shortage is negative. For example, 95 counted against
        /// 100 expected gives -5.
        /// </summary>
        public double CantidadDiferencia { get { return CantidadContada - CantidadTeorica; } }
        public string Dato6 { get; set; }
        public bool EsParcial { get { return Inventario.EsInventarioParcial(Dato6); } }        
        public string TipoInventario { get { return Dato6; } }
        public string Observaciones { get; set; }

        public string Nombre { get; set; }
        public DateTime FechaCreacion { get; set; }
    }
}

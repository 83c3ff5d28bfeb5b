/*
 * Lists the product, quantity, discount, authorization and price members that a line view reads or
 * edits. FacturaLineaGroup implements it, so a view can work with a group through these members
 * alone.
 */
using System;
using System.Collections.Generic;

namespace MileLio.Entities.PresentationModelDefinitions
{
    public interface IFacturaLineaUI
    {
        Imagen ImagenPrincipal { get; }
        Producto Producto { get; }
        SKUEmpresa SKUEmpresa { get; }
        Double Cantidad { get; set; }
        Double DescuentoPromoReglas { get; set; }
        Decimal Descuento { get; set; }
        Decimal DescuentoAutorizado { get; set; }
        List<Autorizacion> AutorizacionesPendientes { get; }
        Decimal PrecioUnitarioImpuestoInc { get; set; }
        Decimal PrecioUnitario { get; set; }
        bool CambiarPrecio { get; }
        bool PrecioManual { get; set; }
        string TextoLinea { get; }
        Decimal PrecioUnitarioListaImpuestoInc { get; }
        decimal PrecioOriginalTemp { get; set; }
    }
}

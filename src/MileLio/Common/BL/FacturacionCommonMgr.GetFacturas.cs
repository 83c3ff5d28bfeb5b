using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr
    {
        /// <summary>
        /// Invoices matching every filter given (null / empty / 0: not applied), newest first, as
        /// selection data with their lines and payments. A multi-company installation only sees
        /// the manager's company. lastNFacturas keeps the newest N; pageSize &gt; 0 pages the result
        /// (pageNumber from 0).
        /// </summary>
        public List<FacturaSelectionData> GetFacturas(bool esInstalacionMultiEmpresa, TipoFactura? tipo = null, List<long> facturasID = null,
            EntityID<ArqueoCaja> aperturaID = null, bool? suspendidas = null, TipoDocumento tipoDoc = null, Moneda moneda = null,
            DateTime? fechaDesde = null, DateTime? fechaHasta = null, string serieInterna = null, long? numeroInterno = null,
            string seriePreImpresa = null, long? numeroPreImpreso = null, POS pos = null, EntityID<Sucursal> idSucursal = null,
            Cliente idCliente = null, EntityID<Usuario> idCajero = null, Caja caja = null, int lastNFacturas = 0,
            TipoIncluirImagen incluirImagenProductos = TipoIncluirImagen.No, TipoIncluirImagen incluirImagenVendedores = TipoIncluirImagen.No,
            EntityID<Usuario> idUsuarioVendedor = null, bool soloPendientesDePago = false, string numeroSerieLote = null,
            long? idFacturaQueAnula = null, bool? intervenidaShopping = null, int pageNumber = 0, int pageSize = 0)
        {
            IQueryable<Factura> q = Context.FacturaSet
                .Include(x => x.Vendedor.Empleado)
                .Include(x => x.Cajero.Empleado)
                .Include(x => x.POS.CajaAcumula)
                .Include(x => x.Sucursal.Direccion)
                .Include(x => x.ClienteRetail.TipoDocIdentidad);

            if (esInstalacionMultiEmpresa) { long id = Empresa.ID; q = q.Where(x => x.IDEmpresa == id); }
            if (tipo.HasValue) { int t = (int)tipo.Value; q = q.Where(x => x.tTipoFactura == t); }
            if (facturasID != null) q = q.Where(x => facturasID.Contains(x.IDDocumento));
            if (aperturaID != null) { long id = aperturaID.ID; q = q.Where(x => x.IDArqueoApertura == id); }
            if (suspendidas.HasValue) { bool s = suspendidas.Value; q = q.Where(x => x.Suspendida == s); }
            if (tipoDoc != null) { long id = tipoDoc.ID; q = q.Where(x => x.IDTipoDocumento == id); }
            if (moneda != null) { long id = moneda.ID; q = q.Where(x => x.IDMoneda == id); }
            if (fechaDesde.HasValue) { var d = fechaDesde.Value; q = q.Where(x => x.FechaDocumento >= d); }
            if (fechaHasta.HasValue) { var h = fechaHasta.Value; q = q.Where(x => x.FechaDocumento <= h); }
            if (!string.IsNullOrEmpty(serieInterna)) q = q.Where(x => x.SerieInterna == serieInterna);
            if (numeroInterno.HasValue) { long n = numeroInterno.Value; q = q.Where(x => x.NumeroInterno == n); }
            if (!string.IsNullOrEmpty(seriePreImpresa)) q = q.Where(x => x.Formularios.Any(f => f.SeriePreImp == seriePreImpresa));
            if (numeroPreImpreso.HasValue) { long n = numeroPreImpreso.Value; q = q.Where(x => x.Formularios.Any(f => f.NumeroPreImp == n)); }
            if (pos != null) { long id = pos.ID; q = q.Where(x => x.IDPOS == id); }
            if (idSucursal != null) { long id = idSucursal.ID; q = q.Where(x => x.IDSucursal == id); }
            if (idCliente != null) { long id = idCliente.ID; q = q.Where(x => x.IDCliente == id); }
            if (idCajero != null) { long id = idCajero.ID; q = q.Where(x => x.IDCajero == id); }
            if (caja != null) { long id = caja.ID; q = q.Where(x => x.POS.IDCajaAcumula == id); }
            if (idUsuarioVendedor != null) { long id = idUsuarioVendedor.ID; q = q.Where(x => x.IDVendedor == id); }
            if (soloPendientesDePago) q = q.Where(x => x.ImportePendiente > 0);
            if (!string.IsNullOrEmpty(numeroSerieLote)) { int lote = int.Parse(numeroSerieLote); q = q.Where(x => x.MediosPago.Any(m => m.TarjetaCreditoLote == lote)); }
            if (idFacturaQueAnula.HasValue) { long id = idFacturaQueAnula.Value; q = q.Where(x => x.IDFacturaAnulacion == id); }
            if (intervenidaShopping.HasValue)
                q = intervenidaShopping.Value ? q.Where(x => x.IntervencionInterfaz != null && x.IntervencionInterfaz != "")
                                              : q.Where(x => x.IntervencionInterfaz == null || x.IntervencionInterfaz == "");

            q = q.OrderByDescending(x => x.FechaDocumento).ThenByDescending(x => x.IDDocumento);
            if (lastNFacturas > 0) q = q.Take(lastNFacturas);
            if (pageSize > 0) q = q.Skip(pageNumber * pageSize).Take(pageSize);

            var facturas = q.ToList();
            // The forms, lines and payments in queries of their own (with the invoice's they make one query too large for
            // the database to plan); the context joins them to their invoices.
            var todas = facturas.Select(x => x.IDDocumento).ToList();
            if (todas.Any())
            {
                Context.EmptyDocumentoFormularioSet.Where(x => todas.Contains(x.IDDocumento)).ToList();
                Context.EmptyFacturaLineaSet.Include(l => l.SKUEmpresa.Calidad).Include(l => l.SKUEmpresa.SKU.Talle).Include(l => l.SKUEmpresa.CodigosBarras)
                    .Include(l => l.SKUEmpresa.ProductoEmpresa.Producto).Where(l => todas.Contains(l.IDFacura)).ToList();
                Context.EmptyFacturaMedioPagoSet.Include(m => m.TipoMedioPago).Include(m => m.Moneda).Where(m => todas.Contains(m.IDFactura)).ToList();
                // the type and currency of the vales sold or generated, which the conversion reads
                var vales = facturas.SelectMany(f => new Vale[] { f.ValeVendido, f.ValeAutoGenerado }).Where(v => v != null).ToList();
                var tipos = vales.Select(v => v.IDTipoDocumento).Distinct().ToList();
                var monedas = vales.Select(v => v.IDMoneda).Distinct().ToList();
                Context.EmptyTipoDocumentoSet.Where(t => tipos.Contains(t.IDTipoDocumento)).ToList();
                Context.EmptyMonedaSet.Where(m => monedas.Contains(m.IDMoneda)).ToList();
            }
            // The instalments of the credit invoices, in a query of their own, as the purchases' look-up gives them.
            var ids = facturas.Where(x => !x.TipoDocumento.EsContado).Select(x => x.IDDocumento).ToList();
            var vencimientos = (ids.Any() ? Context.EmptyFacturaVencimientoSet.Where(v => ids.Contains(v.IDFactura)).ToList() : new List<FacturaVencimiento>()).ToLookup(v => v.IDFactura);
            // The conversion leaves the invoice's currency code to the caller (as GetFacturasCompra does).
            return facturas.Select(f =>
            {
                var ret = (FacturaSelectionData)new FacturaSelectionData().CreateSelectionDataFromEntity(f);
                ret.MonedaCodigo = f.Moneda.Codigo;
                // The payments as the purchases' look-up gives them (the conversion already fills AllMediosPago the same way).
                ret.AllMediosPago = ret._AllMediosPago.ToList();
                ret.Vencimientos = vencimientos[f.IDDocumento].Select(v => new FacturaVencimientoSelectionData
                {
                    ID = v.IDFacturaVencimiento, IDFactura = v.IDFactura, FacturaEsDevolucion = f.TipoDocumento.EsDevolucion, TotalCuotas = v.TotalCuotas, Cuota = v.Cuota,
                    Monto = v.Monto, MontoPago = v.MontoPago, FechaVencimiento = v.FechaVencimiento, FechaGeneracionDeMora = v.FechaGeneracionDeMora, FechaSaldado = v.FechaSaldado,
                }).ToList();
                return ret;
            }).ToList();
        }

        /// <summary>The invoice with its lines, payments and the relations it prints; null when there is none.</summary>
        public FacturaSelectionData GetFactura(EntityID<Factura> facturaID)
        {
            return GetFacturas(false, facturasID: new List<long> { facturaID.ID }).FirstOrDefault();
        }

        /// <summary>The branch's suspended invoices of that document type and currency, to resume one.</summary>
        public List<FacturaSelectionData> GetFacturasForReanudacion(TipoDocumento tipoDocumento, Moneda moneda)
        {
            return GetFacturas(true, suspendidas: true, tipoDoc: tipoDocumento, moneda: moneda, idSucursal: Sucursal.GetEntityID());
        }
    }
}

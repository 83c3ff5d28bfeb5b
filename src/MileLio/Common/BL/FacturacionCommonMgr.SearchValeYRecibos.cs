/*
 * Looks up vouchers (vales) by numeric ID or gift-card code and classifies each as cancelled,
 * used, expired or available, and lists unsigned electronic remitos in a date range. It also
 * rescales cash-count values while keeping their local-currency ratio, assembles receipt print
 * data with the client's balances and pending installments, filters financial promotions, and
 * fills GTIN codes on invoice lines. Every method works through the manager's shared Context, and
 * new managers are built from the same Context, CallerUser, Empresa and Sucursal.
 * GetReciboForPrint relies on LoadVencimientosInRecibo unless the caller supplies the pending
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Data.Entity;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Interfaces;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {
        /// <summary>
        /// Returns null when nothing matches; otherwise returns a SearchValeParam whose EstadoVale
        /// reports the state, and Vale is set only for the expired and available results.
        /// </summary>
        internal ParamObjects.SearchValeParam SearchVale(string IDValeORCodigoGift)
        {
            // SE AGREGÓ ÉSTA POSIBILIDAD 26/01/2016 PARA LOS VALES POR DEVOLUCIÓN EN EFECTIVO, LOS CUALES DESDE EL REMITO LO LLEVAMOS AL VALE 
            // QUE TIENE LA MISMA ID PERO COMO CODIGOGIFTCARD LO QUE VIENE SON LAS DOS ÚLTIMAS CIFRAS DEL ID DEL REMITO + 4 NÚMEROS 
            // (esa búsqueda por el cód giftcard está basada en los valeID de los vendedores)
            if (IDValeORCodigoGift == null)
                throw new ArgumentNullException("IDValeORCodigoGift");            

            long idVale;

            // A numeric input matches either an ID or a gift code: "12345" finds IDDocumento 12345
            // or CodigoGiftCard "12345", while "AB12" is only compared against CodigoGiftCard.
            bool esID = long.TryParse(IDValeORCodigoGift, out idVale);

            // Materializes the currency set into the context before the vale query; Moneda is
            // later read from the vale without an Include.
            Context.EmptyMonedaSet.ToList();

            var query = Context.EmptyValeSet.Include(x => x.Sucursal).Include(x => x.TipoDocumento).Include(x => x.ImpuestoIVA).Select(x => x);

            if (esID)
            {
                query = query.Where(x => x.IDDocumento == idVale || x.CodigoGiftCard == IDValeORCodigoGift);
            }
            else
            {
                query = query.Where(x => x.CodigoGiftCard.Equals(IDValeORCodigoGift));
            }

            List<Vale> vales = query.ToList();

            Vale vale = null;

            if (!vales.Any())
                return null;

            // With several matches, only those neither used nor cancelled count. For example, two
            // vales share a code and one is used, so the other is chosen; if both are used the
            // filtered count is 0 and the exception below reports 0.
            if (vales.Count == 1)
            {
                vale = vales.First();
            }
            else
            {
                List<Vale> valesFiltered = vales.Where(x => !x.Utilizado && !x.Cancelado).ToList();

                if (valesFiltered.Count == 1)
                {
                    vale = valesFiltered.First();
                }
                else
                {
                    throw new BusinessException(StringUtils.FormatString("Se encontrarón {0} VALES con Código {1}", valesFiltered.Count, IDValeORCodigoGift), ExceptionType.ERROR);
                }
            }

            Context.LoadPropertiesIfNull(vale, x => x.Cliente.CategoriaCliente.ListaPrecio); //Necesito que se carguen siempre.

            Context.LoadPropertiesIfNull(vale, x => x.Cliente.CategoriaCliente.Sucursales[0].ListaPrecio);

            // Cancellation is checked before use, so a vale that is both cancelled and used
            // reports CANCELADO. The .Value reads assume a cancelled vale has FechaCancelacion and
            // a used one has FechaUso.
            if (vale.Cancelado)
            {
                return new SearchValeParam()
                {
                    MonedaVale = vale.Moneda,
                    EstadoVale = EstadoVale.CANCELADO,
                    FechaVencimiento = vale.Vencimiento,
                    FechaCancelacion = vale.FechaCancelacion.Value,
                    ComentariosCancelacion = vale.ComentariosCancelacion
                };
            }
            else if (vale.Utilizado)
            {
                return new SearchValeParam()
                {
                    MonedaVale = vale.Moneda,
                    EstadoVale = EstadoVale.UTILIZADO,
                    FechaVencimiento = vale.Vencimiento,
                    FechaUtilizacion = vale.FechaUso.Value
                };
            }

            Context.LoadPropertiesIfNull(vale, x => x.Cliente);

            // An expired vale that DocumentoCommonMgr allows to be used automatically is not
            // reported as VENCIDO; it falls through to the DISPONIBLE result.
            if (vale.Vencido)
            {
                bool canUse = new DocumentoCommonMgr(Context, CallerUser, Empresa, Sucursal).CanUseValeVencidoAutomaticamente(vale);

                if (!canUse)
                {
                    return new SearchValeParam()
                    {
                        MonedaVale = vale.Moneda,
                        EstadoVale = EstadoVale.VENCIDO,
                        Vale = vale,
                        FechaVencimiento = vale.Vencimiento
                    };
                }
            }

            return new ParamObjects.SearchValeParam()
            {
                MonedaVale = vale.Moneda,
                EstadoVale = EstadoVale.DISPONIBLE,
                Vale = vale,
                FechaVencimiento = vale.Vencimiento
            };
        }

        /// <summary>
        /// Null bounds become the minimum and maximum dates, so omitting both covers every date;
        /// both bounds are inclusive.
        /// </summary>
        internal List<long> GetRemitosSinFirma(DateTime? fechaDesde, DateTime? fechaHasta)
        {
            fechaDesde = fechaDesde ?? DateTimeUtil.GetMinDate();

            fechaHasta = fechaHasta ?? DateTimeUtil.GetMaxDate();

            // Keeps only remitos whose document type is in CFE or electronic export mode and that
            // have no CFEData, and returns just their IDs.
            var remitosIDs = Context.EmptyRemitoSet.Where(f => f.FechaDocumento >= fechaDesde &&
            f.FechaDocumento <= fechaHasta && (f.TipoDocumento.tModo == (short)ModoTipoDocumento.CFE || f.TipoDocumento.tModo == (short)ModoTipoDocumento.ModoExportacionElectronica)
            && f.CFEData == null).Select(f => f.IDDocumento).ToList();

            return remitosIDs;
        }

        internal void ActualizarValorArqueo(EntityID<ArqueoValorCaja> arqueoValorID, decimal valorTeo, decimal valorReal)
        {
            var arqueoValor = Context.EmptyArqueoValorCajaSet.Include(x => x.ArqueoCaja).FirstOrDefault(x => x.IDValorCaja == arqueoValorID.ID);

            if (arqueoValor == null)
                throw new EntityNotFoundException(typeof(ArqueoValorCaja), arqueoValorID.ID);

            // The factor keeps the existing ratio between local-currency and original amounts. For
            // example, MontoTeorico 100 with MontoTeoricoML 4000 gives 40, so a new valorTeo of
            // 120 stores 4800. If both current amounts are zero the factor stays 1 and the ML
            // values equal the new values.
            decimal factorML = 1;

            if (arqueoValor.MontoTeorico != 0)
                factorML = arqueoValor.MontoTeoricoML / arqueoValor.MontoTeorico;
            else if (arqueoValor.MontoReal != 0)
                factorML = arqueoValor.MontoRealML / arqueoValor.MontoReal;

            arqueoValor.MontoTeorico = valorTeo;
            arqueoValor.MontoTeoricoML = valorTeo * factorML;
            arqueoValor.MontoReal = valorReal;
            arqueoValor.MontoRealML = valorReal * factorML;

            Context.ApplyChanges(arqueoValor);
                        
            ArqueoCaja arqueoCaja = null;

            // The closing count is either the one this value belongs to or a CIERRE_CAJA count
            // whose IDAperturaCaja equals this value's IDArqueoCaja. When none exists, only the
            // value itself is updated.
            if (arqueoValor.ArqueoCaja.TipoArqueo == TipoArqueo.CIERRE_CAJA)
                arqueoCaja = arqueoValor.ArqueoCaja;
            else
                arqueoCaja = Context.EmptyArqueoCajaSet.FirstOrDefault(x => x.tTipoArqueo == (short)TipoArqueo.CIERRE_CAJA && x.IDAperturaCaja == arqueoValor.IDArqueoCaja);

            if (arqueoCaja != null)
            {
                //para que se tenga en cuenta en contabilidad, si es necesario.
                arqueoCaja.FechaPasajeContabilidad = null;

                Context.ApplyChanges(arqueoCaja);
            }
        }

        internal ReciboSelectionData GetReciboForPrint(EntityID<Recibo> reciboID, bool esInstalacionMultiEmpresa, List<PagoFacturaSelectionData> vencimientosPendientesToShow)
        {
            if (reciboID == null)
                throw new ArgumentNullException("reciboID");

            // Filters on the single given ID and takes the first result, so a missing receipt
            // surfaces as null and raises the not-found exception below.
            var recibo = this.GetRecibosByFilter(new List<long>() {reciboID.ID}, true, null, null, null, null, null, null, false, null, null, null, false, null).FirstOrDefault();
            {   
                if (recibo == null)
                    throw new EntityNotFoundException(typeof(Remito), reciboID.ID);

                if (recibo.ClienteID != null)
                {
                    // Balances are keyed by branch and currency pair; they are only loaded when
                    // the receipt has a client.
                    Dictionary<Tuple<SucursalSelectionData, MonedaSelectionData>, decimal> SaldosPorSuc =
                        this.GetSaldoClientePorSucursal(new EntityID<Cliente>(recibo.ClienteID.Value));

                    recibo.SaldosPorSucursal = SaldosPorSuc.ToList();
                }

                // A non-null caller list is used as given, even when empty; only null triggers the
                // lookup of the client's pending invoices and installments.
                if (vencimientosPendientesToShow == null)
                {
                    LoadVencimientosInRecibo(recibo, esInstalacionMultiEmpresa);
                }
                else
                {
                    recibo.FacturasClientePendientesPago = vencimientosPendientesToShow;
                }

                // Yields null when no branch row matches the receipt's IDSucursal.
                recibo.LogoSucursal = Context.SucursalSet.Where(x => x.IDSucursal == recibo.IDSucursal).Select(x => x.ImagenReportes.Img).FirstOrDefault();

                return recibo;
            }
        }

        protected void LoadVencimientosInRecibo(ReciboSelectionData reciboSel, bool esInstalacionMultiEmpresa)
        {
            // Without a client the pending list is left untouched; with one it is replaced, not
            // appended to.
            if (reciboSel.ClienteID != null)
            {
                reciboSel.FacturasClientePendientesPago = new List<PagoFacturaSelectionData>();

                var cliente = Context._EmptyClienteSet.FirstOrDefault(x => x.IDCliente == reciboSel.ClienteID.Value);

                if (cliente == null)
                    throw new EntityNotFoundException(typeof(Cliente), reciboSel.ClienteID.Value);

                // A separate manager over the same context, user, company and branch supplies the
                // client's invoices.
                var facData = new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal);

                var facturaSelectedDatas = facData.GetFacturas(esInstalacionMultiEmpresa, null, null, null, null, null, null, null, null, 
                    null, null, null, null, null, null, cliente, null, null, 0, TipoIncluirImagen.No, TipoIncluirImagen.No, 
                    null, true, null, null, null, 0, 0);

                foreach (FacturaSelectionData fac in facturaSelectedDatas.ToList())
                {
                    // An invoice with no installments becomes one pending entry for the whole
                    // invoice; otherwise each unsettled installment (FechaSaldado null) becomes
                    // its own entry, in Cuota order.
                    if (!fac.Vencimientos.Any())
                    {
                        var fd = new PagoFacturaSelectionData(fac, false);

                        reciboSel.FacturasClientePendientesPago.Add(fd);
                    }
                    else
                    {
                        foreach (var fdd in fac.Vencimientos.Where(x => x.FechaSaldado == null).OrderBy(x => x.Cuota))
                        {
                            var fddp = new PagoFacturaSelectionData(fac, fdd);

                            reciboSel.FacturasClientePendientesPago.Add(fddp);
                        }
                    }
                }

                // After the invoices, each receipt this lookup returns for the same client is
                // appended as an entry too.
                var recSelectedDatas2 = this.GetRecibosByFilter(null, false, cliente.GetEntityID(), null, null, null, null, null, true, null, null, null, false, null);

                foreach (var r in recSelectedDatas2)
                {
                    var bb = new PagoFacturaSelectionData(r);

                    reciboSel.FacturasClientePendientesPago.Add(bb);
                }
            }
        }

        public List<PromocionFinanciera> GetPromosFinancierasHabilitadas(EntityID<PlanPagos> pPagos,
           double? descuentoEnFactura, string codigoBanco, bool filtrarHabilitadaSucursalActual, DateTime? fecha)
        {
            // The validity window is inclusive at both ends, and a null VigenciaHasta means the
            // promotion has no end date.
            DateTime now = fecha ?? DateTime.Now;

            var promos =
                Context.EmptyPromocionFinancieraSet.Include(x => x.PlanPagos.TarjetaCredito)
                    .Include(x => x.Banco)
                    .Where(p => p.VigenciaDesde <= now && (p.VigenciaHasta == null || p.VigenciaHasta >= now));

            // The branch filter only applies when it is requested and a current Sucursal is set.
            if (filtrarHabilitadaSucursalActual && Sucursal != null)
            {
                promos = promos.Where(p => p.Sucursales.Select(x => x.IDSucursal).Contains(Sucursal.ID));
            }

            if (pPagos != null)
            {
                promos = promos.Where(p => p.IDPlanPagos == pPagos.ID);
            }


            // A null or non-positive discount disables this filter; a positive one must match the
            // promotion's value exactly.
            if (descuentoEnFactura != null && descuentoEnFactura > 0)
            {
                promos = promos.Where(p => p.DescuentoEnFactura == descuentoEnFactura.Value);
            }


            // A null, empty or whitespace bank code leaves promotions from every bank.
            if (!StringUtils.IsNullOrWhiteSpace(codigoBanco))
            {
                promos = promos.Where(p => p.Banco.Codigo == codigoBanco);
            }
            

            return promos.ToList();
        }

        public void CargarCodigosGTIN(FacturaSelectionData factura)
        {
            Dictionary<string, string> codigosGTINDict = new Dictionary<string, string>();

            IEnumerable<string> codsProducto = factura.Lineas.Select(x => x.CodigoProducto);

            // Product codes come from Lineas, but the loop below walks LineasReales. ToDictionary
            // throws if two matched products share a CodigoInterno.
            var lista = Context.EmptyProductoSet.Where(x => codsProducto.Contains(x.CodigoInterno)).ToList();

            codigosGTINDict = lista.ToDictionary(x => x.CodigoInterno, x => x.CodigoGTINEFactura);

            foreach (var l in factura.LineasReales)
            {
                // Voucher lines of any kind always get the fixed default code; other lines get the
                // product's GTIN, or the default when it is empty.
                if (!l.IsValeAutoGenerado && !l.IsValeMedioPago && !l.IsVale)
                {
                    string gtin;
                    // A line whose product code was not found keeps whatever CodigoGTIN it already
                    // had.
                    if (codigosGTINDict.TryGetValue(l.CodigoProducto, out gtin))
                    {
                        if (StringUtils.IsNullOrEmpty(gtin))
                        {
                            l.CodigoGTIN = "7790001001054";
                        }
                        else
                        {
                            l.CodigoGTIN = gtin;
                        }
                    }
                }
                else
                {
                    l.CodigoGTIN = "7790001001054";
                }
            }
        }

        /// <summary>
        /// Declares one operation that each concrete strategy implements over a context, a receipt
        /// and a list of document IDs.
        /// </summary>
        private abstract class SaveReciboUpdateStrategy
        {
            public abstract void UpdateDocumentosYVencimientos(MileLioEntities context, Recibo recibo,
                List<long> idsDocumentosPagos);
        }
    }
}

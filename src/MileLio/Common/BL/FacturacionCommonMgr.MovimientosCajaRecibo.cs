/*
 * Turns a receipt's payment methods into cash-register movements and records each one against the
 * open register session of the point of sale. GenerateMovimientosDeCajaRecibo checks the document
 * type's configuration, then builds one movement per payment method and hands each to
 * CreateMovimientoCaja. CreateMovimientoCaja fills in the opening session, register and exchange
 * rate, then registers the movement with the context.
 */
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace MileLio.Common.BL
{
  public partial class FacturacionCommonMgr : BLManager
  {
    private void GenerateMovimientosDeCajaRecibo(Recibo recibo, TipoDocumento tipoDoc, POS pos)
    {
      // Lookup of payment-method types by ID; an ID missing from this set makes the indexer below
      // throw KeyNotFoundException, and a payment with no type ID fails on .Value.
      Dictionary<long, TipoMedioPago> dictionary = ((IEnumerable<TipoMedioPago>) Context._EmptyTipoMedioPagoSet).ToDictionary<TipoMedioPago, long>((Func<TipoMedioPago, long>) (x => x.IDTipoMedioPago));
      // Document types without a cash-movement type cannot produce movements, so the receipt is
      // rejected before any payment is touched.
      if (!tipoDoc.IDTipoMovimientoCaja.HasValue)
      {
        throw new BusinessException(StringUtils.FormatString("El tipo de documento {0} no está configurado con MUEVE CAJA = SI. Realice la configuracion desde mileLio Manager", (object) tipoDoc.Nombre), ExceptionType.ERROR);
      }
      foreach (ReciboMedioPago medioPago in recibo.MediosPago)
        medioPago.TipoMedioPago = dictionary[medioPago.IDTipoMedioPago.Value];
      if (tipoDoc.Tipo == TipoDoc.RECIBO_COMPRA)
      {
        DateTime fecha = default(DateTime);
        if (fecha.Subtract(new DateTime(2019, 6, 15)).TotalDays < 30.0)
        {
          TipoMovimientoCaja movimientoCaja = Queryable.FirstOrDefault<TipoMovimientoCaja>(Queryable.Where<TipoMovimientoCaja>(Context.EmptyTipoMovimientoCajaSet, (Expression<Func<TipoMovimientoCaja, bool>>) (x => (long?) x.IDTipoMovimientoCaja == tipoDoc.IDTipoMovimientoCaja)));
          // A purchase receipt pays money out, so a movement type with a positive sign is
          // rejected.
          if (movimientoCaja != null && movimientoCaja.Signo == Signo.POSITIVO)
          {
            throw new BusinessException(StringUtils.FormatString("El Tipo de Documento {0} está mal configurado. Por favor vuelva a configurarlo ingresarndo un Tipo de Movimiento de caja NEGATIVO", (object) tipoDoc.Nombre), ExceptionType.ERROR);
          }
        }
      }
      // The prefix names the supplier for purchase receipts and the customer otherwise; each
      // payment's own description is appended to it.
      string desc = tipoDoc.Tipo == TipoDoc.RECIBO_COMPRA ? StringUtils.FormatString("Pago a Proveedor {0}", (object) recibo.Proveedor) : StringUtils.FormatString("Pago de Recibo {0}", (object) recibo.Cliente);
      // Current-account payments move no cash and get no movement.
      Enumerable.ToList<ReciboMedioPago>(Enumerable.Where<ReciboMedioPago>((IEnumerable<ReciboMedioPago>) recibo.MediosPago, (Func<ReciboMedioPago, bool>) (x => x.TipoMPago != TipoMPago.CuentaCorriente))).ForEach((Action<ReciboMedioPago>) (mp =>
      {
        MovimientoCaja movimiento = new MovimientoCaja();
        movimiento.IDTipoMovimientoCaja = tipoDoc.IDTipoMovimientoCaja.Value;
        movimiento.Descripcion = desc + mp.Descripcion;
        movimiento.IDCaja = pos.IDCajaAcumula.Value;
        movimiento.IDMoneda = IDsHelper.ReferenceID<ReciboMedioPago, Moneda>(mp, (Expression<Func<ReciboMedioPago, Moneda>>) (x => x.Moneda));
        movimiento.IDPlanPagos = mp.TarjetaCreditoIDPlanPagos;
        movimiento.Monto = mp.Monto;
        movimiento.Documento = recibo;
        movimiento.IDTipoMedioPago = mp.IDTipoMedioPago.GetValueOrDefault();
        movimiento.FechaHora = DateTime.Now;
        // Only voucher payments carry the voucher's document type; for other payments it stays
        // null.
        movimiento.IDTipoDocVale = mp.TipoMPago != TipoMPago.Vale ? (long?) null : new long?(mp.Vale.IDTipoDocumento);
        movimiento.NroComprobante = mp.TarjetaCreditoNroTicket;
        // Passing the payment's rate keeps foreign-currency movements at the rate used on the
        // receipt instead of looking one up.
        this.CreateMovimientoCaja(movimiento, pos, false, false, new Decimal?(mp.ValorCotizacion));
      }));
    }

    /// <summary>
    /// With useIDAperturaFromMovimiento false, the movement is tied to the POS's current opening
    /// and must belong to the POS's register. With it true, the caller's opening is kept and only
    /// its type is checked.
    /// </summary>
    public void CreateMovimientoCaja(MovimientoCaja e, POS pos, bool useIDAperturaFromMovimiento = false, bool chequearCajaAbiertaSeaDeEsteMes = false, Decimal? CotizacionAUtilizar = null)
    {
      if (!useIDAperturaFromMovimiento)
      {
        Tuple<EntityID<ArqueoCaja>, DateTime> aperturaCajaActual = this.GetAperturaCajaActual(pos);
        if (aperturaCajaActual == null)
          throw new BusinessException(Messages.MovimientoCaja_CajaCerrada, ExceptionType.ERROR);
        // Only the month number is compared: a register opened in March fails this check in April.
        if (chequearCajaAbiertaSeaDeEsteMes && aperturaCajaActual.Item2.Month != DateTime.Today.Month)
          throw new BusinessException(Messages.MovimientoCaja_CajaAbiertaMasUnMes, ExceptionType.ERROR);
        e.IDArqueoApertura = new long?(aperturaCajaActual.Item1.ID);
      }
      else if (e.ArqueoApertura != null && e.ArqueoApertura.TipoArqueo != TipoArqueo.APERTURA_CAJA)
        throw new ErrorDeProgramacionException("El arqueo de apertura para los movimientos de caja debe ser de Tipo APERTURA");
      // A reference ID of 0 means no register is set, so the POS's accumulating register is used.
      if (IDsHelper.ReferenceID<MovimientoCaja, Caja>(e, (Expression<Func<MovimientoCaja, Caja>>) (x => x.Caja)) == 0L)
        e.IDCaja = pos.IDCajaAcumula.Value;
      if (!useIDAperturaFromMovimiento && IDsHelper.ReferenceID<MovimientoCaja, Caja>(e, (Expression<Func<MovimientoCaja, Caja>>) (x => x.Caja)) != pos.IDCajaAcumula.Value)
        throw new ErrorDeProgramacionException("Revisar si esto esta bien (Se esta borrando una factura de otra CAJA de otro POS)");
      long numSucursal;
      // When the register navigation is not loaded, its branch is read from the database by ID.
      if (e.Caja == null)
      {
        numSucursal = Queryable.First<long>(Queryable.Select<Caja, long>(Queryable.Where<Caja>(Context.EmptyCajaSet, (Expression<Func<Caja, bool>>) (x => x.IDCaja == e.IDCaja)), (Expression<Func<Caja, long>>) (x => x.IDSucursal)));
      }
      else
        numSucursal = e.Caja.IDSucursal;
      long num = IDsHelper.ReferenceID<MovimientoCaja, Moneda>(e, (Expression<Func<MovimientoCaja, Moneda>>) (x => x.Moneda));
      // Local-currency movements always get a rate of 1, whatever rate the caller passed.
      if (num == Empresa.IDMonedaLocal)
      {
        e.Cotizacion = 1M;
      }
      else
      {
        if (CotizacionAUtilizar.HasValue)
        {
          e.Cotizacion = CotizacionAUtilizar.Value;
        }
        else
        {
          FacturacionCommonMgr facturacionCommonMgr = new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal);
          // Without a supplied rate, the buying rate of the branch at the movement's timestamp is
          // used.
          e.Cotizacion = facturacionCommonMgr.GetCotizacionMoneda(new EntityID<Sucursal>(numSucursal), new EntityID<Moneda>(num), e.FechaHora).Compra;
        }
      }
      // Only registers the entity with the context; nothing here saves it.
      Context.ApplyChanges<MovimientoCaja>(e);
    }
  }
}

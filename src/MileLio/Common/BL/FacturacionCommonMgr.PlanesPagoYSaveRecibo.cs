using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.ParserReglas;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {
        #region Promociones y Planes - Tarjetas

        /// <summary>
        /// Obtiene las promociones filtradas por los parametros
        /// </summary>
        /// <param name="FechaDesde">Fecha desde de vigencia</param>
        /// <param name="FechaHasta">Fecha hasta de vigencia</param>
        /// <param name="Banco">Banco (Uno o Todos)</param>
        /// <param name="Tarjeta">Tarjeta (Levi, Master, Etc.)</param>
        /// <param name="Nombre">Nombre de la promoción</param>
        /// <returns>Lista de promociones financieras que coinciden con los filtros</returns>
        public List<PromocionFinanciera> GetPromocionesFinancierasTarjetaByFilter(DateTime? FechaDesde, DateTime? FechaHasta,
            EntityID<Banco> Banco, EntityID<TarjetaCredito> Tarjeta, string Nombre)
        {
            IQueryable<PromocionFinanciera> olst = Context.PromocionFinancieraSet
                .Include(x => x.PlanPagos.TarjetaCredito).Include(x => x.Sucursales);

            if (!string.IsNullOrWhiteSpace(Nombre))
            {
                olst = olst.Where(p => p.Nombre.Equals(Nombre));
            }

            if (Banco != null)
            {
                olst = olst.Where(p => p.IDBanco == Banco.ID);
            }

            if (Tarjeta != null)
            {
                olst = olst.Where(p => p.PlanPagos.IDTarjetaCredito == Tarjeta.ID);
            }

            if (FechaDesde.HasValue)
            {
                // Both bounds keep only promotions whose whole validity range lies inside the
                // given range. A promotion with a null VigenciaHasta is dropped when FechaHasta is
                // given.
                olst = olst.Where(x => x.VigenciaDesde >= FechaDesde);
            }

            if (FechaHasta.HasValue)
            {
                olst = olst.Where(x => x.VigenciaHasta <= FechaHasta);
            }

            // Always limited to the current company's plans, whatever other filters are given.
            olst = olst.Where(p => p.PlanPagos.IDEmpresa == Empresa.ID);

            return olst.ToList();
        }

        /// <summary>The card's financial promotions of the company; without incluirHistoricas only those not yet expired.</summary>
        public List<PromocionFinanciera> GetPromocionesFinancierasTarjeta(EntityID<TarjetaCredito> tarjeta, bool incluirHistoricas)
        {
            DateTime hoy = DateTime.Today;
            return Context.PromocionFinancieraSet.Include(x => x.PlanPagos.TarjetaCredito).Include(x => x.Sucursales)
                .Where(p => p.PlanPagos.IDTarjetaCredito == tarjeta.ID && p.PlanPagos.IDEmpresa == Empresa.ID
                    && (incluirHistoricas || p.VigenciaHasta == null || p.VigenciaHasta >= hoy))
                .ToList();
        }

        /// <summary>
        /// Devuelve los planes y promos para la sucursal y los clasifica por tarjeta y banco.
        /// </summary>
        /// <param name="idSucursal">Identificador de una sucursal.</param>
        /// <param name="incluirVigentesAFuturo">Incluye las promociones cuya vigencia todavía no comenzó.</param>
        /// <returns>Una lista de tuplas. Cada tupla tiene la tarjeta el banco y una lista de Plan/Promo</returns>
        public List<Tuple<TarjetaCredito, Banco, List<object>>> GetPlanesYPromosHabilitadasSucursal(EntityID<Sucursal> idSucursal, bool incluirVigentesAFuturo)
        {
            // Every bank in the company's country is listed, whether or not it has promotions, so
            // each card yields 1 + number of banks tuples.
            List<Banco> bancosEmpresa = Context.EmptyBancoSet.Where(x => x.IDPais == Empresa.IDPais).ToList();
            var planes = GetPlanesPagoSucursal(idSucursal);
            // Distinct compares the card entity instances. This is sound because the context
            // returns a single tracked instance per card.
            var tarjetas = planes.Select(x => x.TarjetaCredito).Distinct().ToList();

            DateTime now = DateTime.Now;
            DateTime hoy = DateTime.Today;
            // With incluirVigentesAFuturo the start date is ignored, but expired promotions are
            // always excluded. A null VigenciaHasta means the promotion has no end date.
            var promosSucursal = Context.EmptyPromocionFinancieraSet.Include(x => x.Sucursales).Where(p => (incluirVigentesAFuturo || p.VigenciaDesde <= now)
                && (p.VigenciaHasta == null || p.VigenciaHasta >= hoy));
            if (idSucursal != null)
            {
                promosSucursal = promosSucursal.Where(p => p.Sucursales.Select(x => x.IDSucursal).Contains(idSucursal.ID));
            }
            List<PromocionFinanciera> promocionesFinancieras = promosSucursal.ToList();

            List<Tuple<TarjetaCredito, Banco, List<object>>> result = new List<Tuple<TarjetaCredito, Banco, List<object>>>();
            foreach (TarjetaCredito tarjeta in tarjetas)
            {
                var planesTarjeta = planes.Where(x => x.IDTarjetaCredito == tarjeta.ID).ToList();
                var planModos = planesTarjeta.Select(x => x.ID).ToList();
                // The tuple with a null bank holds the card's plans plus promotions that have no
                // bank. Every bank tuple below starts from a copy of this list, so bank-free
                // promotions appear under all banks.
                var tuplePlanes = new Tuple<TarjetaCredito, Banco, List<object>>(tarjeta, null, new List<object>());
                tuplePlanes.Item3.AddRange(planesTarjeta);
                tuplePlanes.Item3.AddRange(promocionesFinancieras.Where(x => planModos.Contains(x.IDPlanPagos) && !x.IDBanco.HasValue).ToList());
                result.Add(tuplePlanes);

                foreach (Banco banco in bancosEmpresa)
                {
                    var tupleBancoPromos = new List<object>();
                    tupleBancoPromos.AddRange(tuplePlanes.Item3);
                    // Only promotions tied to this exact bank are added. A bank with none still
                    // gets a tuple that holds the shared plans and promotions.
                    tupleBancoPromos.AddRange(promocionesFinancieras.Where(x => planModos.Contains(x.IDPlanPagos) && x.IDBanco == banco.ID).ToList());
                    result.Add(new Tuple<TarjetaCredito, Banco, List<object>>(tarjeta, banco, tupleBancoPromos));
                }
            }

            return result;
        }

        /// <summary>
        /// Devuelve la lista de planes de pago para una sucursal, especificada como parámetro. Si el parámetro no está especificado, el 
        /// método asume que es para la sucursal del usuario.
        /// Además, si los impuestos a los intereses no están cargados, hace una consulta para traerlo de la base, dado que el sistema no puede calcular
        /// el plan de pagos sin acceso a ese atributo.
        /// </summary>
        /// <param name="idSucursal">Identificador de la sucursal</param>
        /// <returns>Lista la los planes de pagos disponibles al cobro para un sucursal.</returns>
        public List<PlanPagos> GetPlanesPagoSucursal(EntityID<Sucursal> idSucursal)
        {
            // The FirstOrDefault inside Include is a path expression that eagerly loads every
            // plan's TarjetaCredito, not only the first. A null idSucursal loads plans for all
            // branches.
            var queryBase = Context.EmptySucursalSet.Include(x => x.PlanesPagos.FirstOrDefault().TarjetaCredito);           
            if (idSucursal != null)
            {
                queryBase = queryBase.Where(x => idSucursal.ID == x.IDSucursal);
            }
            List<Sucursal> sucursales = queryBase.ToList();
            List<PlanPagos> result = new List<PlanPagos>();
            foreach (var suc in sucursales)
            {
                result.AddRange(suc.PlanesPagos.ToList());
            }

            // Plans whose IDImpuestoIvaInteres is 0 have no tax to load and are skipped. Distinct
            // runs on the plans before projecting, so repeated IDs may reach the Contains list;
            // that only widens the IN clause.
            List<long> impuestosSinCargar = result.Where(x => x.IDImpuestoIvaInteres != 0 && x.ImpuestoIvaInteres == null).Distinct().Select(x => x.IDImpuestoIvaInteres).ToList();
            if (impuestosSinCargar.Any())
            {
                // Executed only for its side effect: the tax rows are read into the same context,
                // which attaches them to the already loaded plans' ImpuestoIvaInteres. Without
                // this query the plans could not compute their payment schedule. The result list
                // is discarded on purpose.
                Context.ImpuestoSet.Where(x => impuestosSinCargar.Contains(x.IDImpuesto)).ToList();
            }
            return result;
        }

        #endregion

        #region Recibos

        /// <summary>
        /// Guarda el recibo pasado por parámetro
        /// </summary>       
        public void SaveRecibo(Recibo recibo, EntityID<POS> posID, List<ReciboMedioPago> mediosPago)
        {
            if (recibo == null)
            {
                throw new ArgumentNullException("Recibo");
            }
            if (!recibo.IsNewEntity())
            {
                throw new ErrorDeProgramacionException("Recibo debe ser NewEntity. Este método no actualiza recibos");
            }

            if (mediosPago != null)
            {
                // Every payment that names a loyalty customer spends that customer's points, as
                // DeleteRecibo gives them back; the payment type need not be loaded.
                foreach (ReciboMedioPago tarjetaMDP in mediosPago.Where(mdp => mdp.TarjetaFidIDFidelizacionCliente.HasValue))
                {
                    long idFidelizacion = tarjetaMDP.TarjetaFidIDFidelizacionCliente.Value;
                    FidelizacionCliente fidelizacionCliente = Context.EmptyFidelizacionClienteSet.Include(x => x.TarjetaFidelizacion)
                        .Where(x => x.IDFidelizacionCliente == idFidelizacion).First();
                    fidelizacionCliente.StartTracking();
                    // The card amount is turned into points at the card's rate. For example, Monto
                    // 500 at a rate of 10 takes off 50 points. Points are not checked against
                    // zero.
                    fidelizacionCliente.Puntos -= tarjetaMDP.Monto / fidelizacionCliente.TarjetaFidelizacion.TasaConversionPuntosML;
                    Context.ApplyChanges(fidelizacionCliente);
                }
            }

            
            //Determino los datos del recibo.
            TipoDocumento tipoDoc = recibo.TipoDocumento;
            if (tipoDoc == null)
            {
                if (recibo.IDTipoDocumento == 0)
                {
                    throw new ErrorDeProgramacionException("No se seteo el Tipo de Documento en el Recibo");
                }
                tipoDoc = Context.EmptyTipoDocumentoSet.Where(x => x.IDTipoDocumento == recibo.IDTipoDocumento).First();
            }
            if (tipoDoc.Modo == ModoTipoDocumento.Manual)
            {
                // Marks manual documents so the duplicate check and later processing can identify
                // them.
                recibo.Dato4 = "FACTURA_MANUAL";
            }
            recibo.IDEmpresa = Empresa.ID;
            recibo.IDSucursal = Sucursal.ID;
            recibo.IDPOS = posID.ID;

            // This check runs after the company, branch and POS are set on the receipt, since the
            // lookup may depend on them.
            long? duplicated = new DocumentoCommonMgr(Context, CallerUser, Empresa, Sucursal).CheckDocumentoManualExistente(recibo);
            if (duplicated.HasValue)
            {
                throw new BusinessException(
                    StringUtils.FormatString(Messages.DocumentoManual_ExisteSerieNumero,
                    tipoDoc.Nombre, recibo.SerieInterna, recibo.NumeroInterno, duplicated),
                    ExceptionType.WARNING);
            }

            // Each reference ID is read before the navigation property is cleared. Clearing the
            // references keeps ApplyChanges from attaching or inserting the related Moneda,
            // TipoDocumento and user graphs; only the foreign keys are kept.
            long monedaID = recibo.ReferenceID(x => x.Moneda), tipoDocId = recibo.ReferenceID(x => x.TipoDocumento),
                 usuarioID = recibo.ReferenceID(x => x.UsuarioCobrador);
            recibo.Moneda = null;
            recibo.IDMoneda = monedaID;
            recibo.TipoDocumento = null;
            recibo.IDTipoDocumento = tipoDocId;
            recibo.UsuarioCobrador = null;
            recibo.IDUsuarioCobrador = usuarioID;

            var pos = Context.EmptyPOSSet.Where(x => x.IDPOS == posID.ID).FirstOrDefault();
            if (pos == null)
            {
                throw new EntityNotFoundException(typeof(POS), posID.ID);
            }

            // A receipt can only be saved while the POS has an open cash session. It is linked to
            // that opening.
            var arqueoActual = GetAperturaCajaActual(pos);
            if (arqueoActual == null)
            {
                throw new BusinessException(ExceptionsMsgs.Caja_Cerrada, ExceptionType.ERROR);
            }
            recibo.IDArqueoApertura = arqueoActual.Item1.ID;

            if (mediosPago != null)
            {
                foreach (var item in mediosPago)
                {
                    recibo.MediosPago.Add(item);
                }
            }

            // The list is copied with ToList because the loop can add entities to the context and
            // change medios de pago.
            foreach (var mp in recibo.MediosPago.Where(x => x.IDChequeBanco != null).ToList())
            {
                // Issued cheques have numeric numbers, so one is looked for only when the number
                // parses; any other number is matched among the received cheques on its text.
                var chequeEmitido = long.TryParse(mp.ChequeNumero, out var chequeNumero)
                    ? Context.ChequeEmitidoSet.Where(x => x.IDBanco == mp.IDChequeBanco && x.Numero == chequeNumero).FirstOrDefault() : null;
                if (chequeEmitido != null)
                {
                    // A cheque issued by the company becomes Entregado when paid out and goes back
                    // to Pendiente on a return document.
                    chequeEmitido.Estado = tipoDoc.EsDevolucion ? EstadoChequeEmitido.CARTERA : EstadoChequeEmitido.COBRADO;
                    Context.ApplyChanges(chequeEmitido);
                }
                else
                {
                    var cheque = Context.ChequesRecibidosSet.Where(x => x.ChequeIDBanco == mp.IDChequeBanco && x.ChequeNumero == mp.ChequeNumero).FirstOrDefault();
                    if (cheque != null)
                    {
                        if (tipoDoc.Tipo == TipoDoc.RECIBO_COMPRA)
                        {
                            // For a purchase receipt a received cheque is handed to the supplier.
                            // It is stamped as deposited now, and a return clears the stamp and
                            // the date.
                            cheque.Dato4 = tipoDoc.EsDevolucion ? null : "RECIBO_COMPRA";
                            cheque.FechaDeposito = tipoDoc.EsDevolucion ? null : (DateTime?)DateTime.Now;
                            Context.ApplyChanges(cheque);
                        }
                        else
                        {
                            if (tipoDoc.EsDevolucion)
                            {
                                // On a sales return the received cheque is deleted. On a normal
                                // sales receipt an existing cheque is left unchanged.
                                Context.DeleteObject(cheque);
                            }
                        }
                    }
                    else
                    {
                        // A cheque not yet known is recorded as received and linked to its payment
                        // line.
                        var chequeNuevo = new ChequeRecibido
                        {
                            ChequeCodigoAutorizacion = mp.ChequeCodigoAutorizacion,
                            ChequeFecha = mp.ChequeFecha,
                            ChequeIDBanco = mp.IDChequeBanco,
                            ChequeNumero = mp.ChequeNumero,
                            ChequeSerie = mp.ChequeSerie,
                            ChequeTitular = mp.ChequeTitular
                        };
                        Context.ApplyChanges(chequeNuevo);
                        mp.Cheque_Recibido = new TrackableCollection<ChequeRecibido>();
                        mp.Cheque_Recibido.Add(chequeNuevo);
                    }
                }
            }

            // Cash movements are generated before the paid documents are updated and the receipt
            // is applied.
            GenerateMovimientosDeCajaRecibo(recibo, tipoDoc, pos);
            ActualizarContenidoRecibo(recibo, tipoDoc);
            Context.ApplyChanges(recibo);
        }

        /// <summary>
        /// Actualiza los impactos de documentos pagos, y calcula el total del recibo.
        /// Si el recibo viene con documentos pagos asociados, se marcan como pagados.
        /// Al finalizar, se hace ApplyChanges para el recibo.
        /// </summary>
        /// <param name="recibo">Recibo que se está procesando</param>
        /// <param name="tipoDocumento">TipoDocumento asociado con el recibo.</param>
        public void ActualizarContenidoRecibo(Recibo recibo, TipoDocumento tipoDocumento)
        {
            //Si el recibo no tiene afectado ningún documento pago ni la IDUI de documento origen, no tiene sentido.
            List<long> documentosCargadosID = recibo.DocumentosPagos.Select(x => x.IDDocumentoPago).ToList();
            var vtidsCargadosID = recibo.VencimientosPagos.Select(x => x.IDFacturaTEMP);
            documentosCargadosID.AddRange(vtidsCargadosID);
            // A receipt needs at least one paid document or due date, or an unassigned amount
            // other than zero.
            if (!documentosCargadosID.Any() && recibo.MontoPendienteAsignar == 0)
            {
                throw new BusinessException(Messages.Recibos_NoDocumentSelected, ExceptionType.ERROR);
            }

            SaveReciboUpdateStrategy strategy;
            switch (tipoDocumento.Tipo)
            {
                case TipoDoc.RECIBO: strategy = new SaveReciboVentaUpdateStrategy(); break;
                case TipoDoc.RECIBO_COMPRA: strategy = new SaveReciboCompraUpdateStrategy(); break;
                // Only sales and purchase receipts have an update strategy. Any other type is
                // rejected.
                default: throw new ErrorDeProgramacionException(StringUtils.FormatString("Se encontro un recibo que no es de venta ni de compra. {0}", tipoDocumento.Tipo));
            }
            strategy.UpdateDocumentosYVencimientos(Context, recibo, documentosCargadosID);
            Context.ApplyChanges(recibo);
        }
        #endregion
    }
}

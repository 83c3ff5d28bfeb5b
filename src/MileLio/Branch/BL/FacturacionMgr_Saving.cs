/*
 * Records a cash-box count for the accumulating cash box of the current POS. On a closing, it also
 * totals the sales made since the matching opening. SaveArqueoCaja first rejects negative or
 * mismatched values and any count that clashes with the box's open or closed state, and it drops
 * all-zero rows. It then builds the ArqueoCaja, books a DIF_CAJA adjustment movement for each
 * differing value on an opening or closing, and attaches one ArqueoValorCaja per remaining value.
 * A closing also draws a Cierre Z number and calls CalculateTotalVentasML with the opening's ID.
 * All changes go to Context through ApplyChanges or DeleteObject, and no save call is made here.
 */
using System;
using System.Linq;
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System.Resources;
using MileLio.Common.BL;
using System.ServiceModel;

namespace MileLio.Branch.BL
{
    public partial class FacturacionMgr
    {
        /// <summary>
        /// Returns the new count entity, tracked by Context but not saved. When
        /// deleteFacturasSuspendidas is true, the suspended sales of the same branch and box are
        /// also marked for deletion.
        /// </summary>
        internal ArqueoCaja SaveArqueoCaja(ArqueoCajaDTO arqueo, Boolean deleteFacturasSuspendidas)
        {
            // Rows with no payment type, or whose type does not allow a negative closing, must
            // have non-negative amounts on both sides. Types with CierreCajaNegativo set are
            // exempt.
            if (arqueo.Valores.Where(x => x.TipoMedioPago == null || x.TipoMedioPago.CierreCajaNegativo == false).Any(x => x.MontoTeorico < 0 || x.MontoReal < 0))
                throw new MileLio.Commons.Exceptions.BusinessException(ExceptionsMsgs.ArqueoCaja_ValoresNegativos);

            // A payment type that is not asked for during the count cannot be counted by the user,
            // so its real amount must equal the theoretical one exactly.
            if (arqueo.Valores.Where(x => x.TipoMedioPago != null && x.TipoMedioPago.SolicitarEnArqueo == false).Any(x => x.MontoReal != x.MontoTeorico))
                throw new ErrorDeProgramacionException("No puede haber diferencias en valores que no se deben \"Solicitar en Arqueo\"");

            // Outside a partial count, any non-MEDIO value off by more than 0.1 rejects the
            // whole count; smaller gaps such as 0.05 pass and are still booked below.
            if (arqueo.TipoArqueo != TipoArqueo.VISTO)
                if (arqueo.Valores.Any(x => x.TipoValorArqueo != TipoValorArqueo.MEDIO && Math.Abs(x.MontoReal - x.MontoTeorico) > 0.1M))
                    throw new ErrorDeProgramacionException("No se puede guardar un arqueo con diferencias en los comprobantes");

            // Cheques are checked like document values: a cheque MEDIO value off by more than 0.1
            // stops an opening or closing.
            if (arqueo.TipoArqueo != TipoArqueo.VISTO)
                if (arqueo.Valores.Any(x => x.TipoValorArqueo == TipoValorArqueo.MEDIO && x.TipoMedioPago != null && x.TipoMedioPago.TipoMPago == TipoMPago.Cheque && Math.Abs(x.MontoReal - x.MontoTeorico) > 0.1M))
                    throw new ErrorDeProgramacionException("No se puede guardar un arqueo con diferencias en los comprobantes");

            #region Pre-checks

            // The count is only allowed from a POS that accumulates into a box, and only for that
            // same box.
            if (this.Pos.CajaAcumula == null) throw new ErrorDeProgramacionException("No se puede realizar un arqueo de caja desde un POS que no utiliza CAJA");
            long idCaja = arqueo.Caja.IDCaja;
            if (idCaja != Pos.IDCajaAcumula) throw new ErrorDeProgramacionException("No se puede realizar el arqueo de Caja desde un POS externo a la CAJA");
            // Dates earlier than today are refused. A later date passes this check.
            if (arqueo.Fecha < DateTime.Today)
                throw new BusinessException(Messages.ArqueoCaja_AnteriorAHoy);
            // The box's current open state decides which operations are allowed. An opening needs
            // a closed box, and a closing needs an open one. VISTO counts pass in either state.
            bool lastArqueoWasApertura = this.IsCajaDelPOSAbierta();
            if (lastArqueoWasApertura && arqueo.TipoArqueo == TipoArqueo.APERTURA_CAJA)
                throw new BusinessException(Messages.ArqueoCaja_CajaAlreadyAbierta);
            if (!lastArqueoWasApertura && arqueo.TipoArqueo == TipoArqueo.CIERRE_CAJA)
                throw new BusinessException(Messages.ArqueoCaja_CajaAlreadyCerrada);
            #endregion

            //borramos todos los que no tienen nada
            arqueo.Valores.Where(x => x.MontoReal == 0 && x.MontoTeorico == 0).ToList().ForEach(x => arqueo.Valores.Remove(x));

            // Removing empty rows first means only MEDIO rows with money on them must carry a
            // payment type. Movements below read vc.TipoMedioPago.ID.
            if (arqueo.Valores.Where(x => x.TipoValorArqueo == TipoValorArqueo.MEDIO && x.TipoMedioPago == null).Any())
                throw new ErrorDeProgramacionException("Error en los medios de pago. Cierre y vuelva a abrir la pantalla");

            arqueo.Valores.Where(x => x.TipoValorArqueo == TipoValorArqueo.Especial).FirstOrDefault(x => x.Codigo == "E_NC_INT_CREDITO_ABIERTO");
            // First throws if no internal DIF_CAJA movement type exists, so a count cannot be
            // saved without one.
            var tipoAjuste = Context.EmptyTipoMovimientoCajaSet.Where(x => x.InternoSistema && x.Codigo == "DIF_CAJA").First();

            decimal sumaRemesas = 0;
            // Set before arqueoDB copies EstadoAuditoria, so every closing is stored as not
            // audited.
            if (arqueo.TipoArqueo == TipoArqueo.CIERRE_CAJA)
                arqueo.EstadoAuditoria = EstadoAuditoria.NoAuditado;

            // The header is built before the values because the adjustment movements of an opening
            // point at this same object through ArqueoApertura.
            ArqueoCaja arqueoDB = new ArqueoCaja
            {
                Comentarios = arqueo.Comentarios,
                Fecha = arqueo.Fecha,
                IDAperturaCaja = IDsHelper.IdOrNull(arqueo.AperturaCaja),
                IDCaja = arqueo.Caja.ID,
                IDUsuarioResponsable = arqueo.UsuarioResponsable.ID,
                TipoArqueo = arqueo.TipoArqueo,
                EstadoAuditoria = arqueo.EstadoAuditoria,
                ActiveForReplication = true
            };


            if (arqueo.TipoArqueo == TipoArqueo.CIERRE_CAJA)
            {
                DocumentoCommonMgr docMgr = new DocumentoCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
                ConfiguracionCommonMgr confMgr = new ConfiguracionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);

                // A closing takes the next internal number of the Cierre Z document type for this
                // branch, and stores it as the count's series and number.
                var tipoDocumento = docMgr.GetTipoDocumentoInterno(Enums.TipoDocumento_CierreZ_Code);

                var numeroPreimpreso = docMgr.GetNextNumeroTipoDocumento(new EntityID<TipoDocumento>(tipoDocumento.ID), new EntityID<Sucursal>(this.Sucursal.ID));

                // A printer mapping for this POS and document type is optional. Only when one
                // exists is a preprinted form number drawn and the form recorded.
                var mapeo = confMgr.FindMapeoImpresoraLocal(new EntityID<TipoDocumento>(tipoDocumento.ID), IDsHelper.GetEntityID<POS>(Pos));

                MileLio.Common.BL.ParamObjects.SerieNumero numeroPreimpresoFormulario = null;
                if (mapeo != null)
                {
                    numeroPreimpresoFormulario = docMgr.GetSiguienteNumeroPreimpreso(new EntityID<FormularioNumerador>(mapeo.IDImpresoraVirtual.Value), true, true);
                }
                arqueoDB.NumeroInterno = numeroPreimpreso.Numero;
                arqueoDB.SerieInterna = numeroPreimpreso.Serie;

                if (numeroPreimpresoFormulario != null)
                {
                    // Links the form number and the internal number to the opening count whose
                    // period this closing ends.
                    var doc = new DocumentoFormularioOtros
                    {
                        IDTipoDocumento = tipoDocumento.ID,
                        Detalle = tipoDocumento.Nombre,
                        IDSucursal = this.Sucursal.ID,
                        IDPos = Pos.ID,
                        IDFormularioNumerador = mapeo.IDImpresoraVirtual.Value,
                        FormularioSerie = numeroPreimpresoFormulario.Serie,
                        FormularioNumero = numeroPreimpresoFormulario.Numero,
                        DocumentoSerie = numeroPreimpreso.Serie,
                        DocumentoNumero = numeroPreimpreso.Numero,
                        IDArqueoApertura = arqueo.AperturaCaja.ID
                    };

                    this.Context.ApplyChanges(doc);
                }
            }

            var productoMgr = new ProductoCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
            // Only rows whose real and theoretical amounts differ add to the difference total.
            // Each gap is converted to the company currency. For example, counting 100 against an
            // expected 95 adds the converted value of 5.
            foreach (var vc in arqueo.Valores)
            {
                if (vc.MontoTeorico != vc.MontoReal)
                {
                    sumaRemesas += productoMgr.ConvertPrecio(vc.MontoReal - vc.MontoTeorico, new EntityID<Moneda>(vc.Moneda.ID), IDsHelper.GetEntityID<Moneda>(this.Empresa.Moneda), false);
                    // A VISTO count only adds to the total. Openings and closings also book the
                    // gap as a DIF_CAJA movement in the row's own currency.
                    if (arqueo.TipoArqueo == TipoArqueo.APERTURA_CAJA || arqueo.TipoArqueo == TipoArqueo.CIERRE_CAJA)
                    {
                        var mov = new MovimientoCaja
                        {
                            IDCaja = idCaja,
                            Descripcion = vc.Nombre,
                            FechaHora = arqueo.Fecha,
                            IDMoneda = vc.Moneda.ID,
                            IDTipoMedioPago = vc.TipoMedioPago.ID,
                            IDTipoMovimientoCaja = tipoAjuste.ID,
                            IDPlanPagos = vc.GetIdPlanPagos(),
                            Monto = vc.MontoReal - vc.MontoTeorico,
                            ArqueoApertura = arqueo.TipoArqueo == TipoArqueo.APERTURA_CAJA ? arqueoDB : null,
                            IDTipoDocVale = vc.IDTipoDocVale
                        };
                        // The second argument is true only for an opening. That matches
                        // ArqueoApertura being set only in that case.
                        CreateMovimientoCaja(mov, arqueo.TipoArqueo == TipoArqueo.APERTURA_CAJA, false);
                    }
                }
            }

            // This is the net of all gaps in the company currency. For example, +5 and −2 in the
            // company currency give 3.
            arqueo.MontoDiferencia = sumaRemesas;

            arqueoDB.MontoDiferencia = arqueo.MontoDiferencia;
            this.Context.ApplyChanges(arqueoDB);
            var productoCoMgrConvert = new ProductoCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
            // Each remaining row is stored with its amounts in its own currency and in the company
            // currency (ML), each converted separately.
            foreach (var vc in arqueo.Valores)
            {
                var avc = new ArqueoValorCaja
                {
                    IDMoneda = vc.Moneda.ID,
                    IDTipoMedioPago = IDsHelper.IdOrNull(vc.TipoMedioPago),
                    MontoReal = vc.MontoReal,
                    MontoRealML = productoCoMgrConvert.ConvertPrecio(vc.MontoReal, IDsHelper.GetEntityID<Moneda>(vc.Moneda), IDsHelper.GetEntityID<Moneda>(this.Empresa.Moneda), false),
                    MontoTeorico = vc.MontoTeorico,
                    MontoTeoricoML = productoCoMgrConvert.ConvertPrecio(vc.MontoTeorico, IDsHelper.GetEntityID<Moneda>(vc.Moneda), IDsHelper.GetEntityID<Moneda>(this.Empresa.Moneda), false),
                    TipoValorArqueo = vc.TipoValorArqueo,
                    Nombre = vc.Nombre,
                    IDTipoDocVale = vc.IDTipoDocVale
                };
                // An explicit IDPlanPagos wins. Otherwise the ID of the PlanPagos object is used,
                // which may be null.
                if (vc.IDPlanPagos != null)
                {
                    avc.IDPlanPagos = vc.IDPlanPagos;
                }
                else
                {
                    avc.IDPlanPagos = IDsHelper.IdOrNull(vc.PlanPagos);
                }
                // Zero means no manual movement type, so the field keeps its default.
                if (vc.IDTipoMovCajaManual != 0)
                {
                    avc.IDTipoMovCajaManual = vc.IDTipoMovCajaManual;
                }
                arqueoDB.Valores.Add(avc);
                this.Context.ApplyChanges(avc);
            }

            if (deleteFacturasSuspendidas)
            {
                // Covers suspended sales of this branch from any POS that accumulates into the
                // same box as the current POS.
                var allSuspendidas = Context.EmptyFacturaSet
                    .FilterEmpresaAndBorrados(Empresa)
                    .Where(x => x.Suspendida && x.IDSucursal == Sucursal.ID && x.POS.IDCajaAcumula == Pos.IDCajaAcumula).ToList();

                // Suspended sales whose Observaciones contain this marker text are left untouched.
                // Only the rest are deleted.
                var suspedidasFenicio = allSuspendidas.Where(x => x.Observaciones != null && x.Observaciones.Contains("Fenicio")).ToList();
                var suspedidasSistem = allSuspendidas.Except(suspedidasFenicio).ToList();

                string borradasConfirmadas = "";

                suspedidasSistem
                    .ForEach(x =>
                    {
                        // A sale tied to a view order with a web-service transaction ID is listed,
                        // with its series and number, in the note added to the comments.
                        if (x.ComandaVista != null && x.ComandaVista.WSTransID != null)
                            borradasConfirmadas += "</br>" + "FacturaSerie: " + x.SerieYNroInterno + " - " + "IDTransaccion: " + x.ComandaVista.WSTransID.Value;

                        // Deleted as DeleteFacturaSuspendida does: its sold voucher, its links to
                        // delivery notes, then the sale with its lines and payments.
                        Context.LoadPropertiesIfNull(x, y => y.Lineas[0].PromocionesAplicadas, y => y.Remitos, y => y.ValeVendido);
                        if (x.ValeVendido != null)
                            Context.DeleteObject(x.ValeVendido);
                        x.Remitos.Clear();
                        Context.DeleteObject(x);
                    });

                // These notes are appended to arqueo.Comentarios, which arqueoDB copied when it
                // was created.
                if (suspedidasSistem.Any())
                    arqueo.Comentarios += Environment.NewLine + "Facturas Suspendidas Eliminadas: " + suspedidasSistem.Count().ToString();

                if (!borradasConfirmadas.IsNullOrWhiteSpace())
                    arqueo.Comentarios += Environment.NewLine + "Transacciones Confirmadas no Facturadas: " + borradasConfirmadas;
            }

            if (arqueo.TipoArqueo == TipoArqueo.CIERRE_CAJA)
            {
                // Stores the sales total for the period that began with the matching opening
                // count.
                arqueoDB.TotalVentasML = CalculateTotalVentasML(arqueo.AperturaCaja.ID);
                var parametroTransferencia = new ConfiguracionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal)
                    .GetValorParametro(this.Sucursal, ParametrosCodes.TRANSF_SALDO_CIERRE_CAJA, true);
                // Remittance movements are created only when the branch parameter is set and its
                // value code is not the Transfiere value. A missing parameter creates none.
                if (parametroTransferencia != null && parametroTransferencia.GetLOV().Codigo != ParametrosValues.TRANSF_SALDO_CIERRE_CAJA_Transfiere)
                {
                    var valoresRemesa = GetValoresParaRemesa(arqueo);
                    CreateMovimientosCajaRemesa(valoresRemesa, Messages.CierreCaja_MovimientosRemesaDesc, true, arqueoDB.Fecha);
                }
            }

            return arqueoDB;
        }

        #region Cierre de Caja 
        /// <summary>
        /// Totals the non-suspended sales linked to one opening count, in the company currency.
        /// </summary>
        decimal CalculateTotalVentasML(long idArqueoPertura)
        {
            decimal totalVtas = 0;
            var arqAperturaFacturas = Context.EmptyFacturaSet.Where(f => f.IDArqueoApertura == idArqueoPertura && f.Suspendida == false);
            // Grouping by currency and by the movement sign of each document type lets each group
            // be summed once and converted once.
            var allVtas1 = arqAperturaFacturas
                .GroupBy(f => new { Moneda = f.Moneda, Signo = f.TipoDocumento.TipoMovimientoCaja.tSigno })
                .Select(vtas => new { Moneda = vtas.Key.Moneda, Signo = vtas.Key.Signo, Total = vtas.Sum(x => x.TotalFinalIVAIncl) })
                .ToList();
            var productoMgr = new ProductoCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
            foreach (var vta in allVtas1)
            {
                // Groups whose sign is POSITIVO are negated, and the others are kept as they are.
                // For example, a POSITIVO group summing 100 adds −100 after conversion.
                var vtaML = vta.Total * (vta.Signo == (int)Signo.POSITIVO ? -1 : 1);
                // The conversion passes the branch ID, so it may use the branch's own rates.
                totalVtas += productoMgr.ConvertPrecio(vtaML, vta.Moneda.GetEntityID(), this.Empresa.Moneda.GetEntityID(), false, idSucursal: this.Sucursal.GetEntityID());
            }

            return totalVtas;
        }
        #endregion
    }
}

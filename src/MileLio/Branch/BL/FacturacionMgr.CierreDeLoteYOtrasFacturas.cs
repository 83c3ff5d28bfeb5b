/*
 * Builds batch-close report rows from a delimited terminal string, and handles invoice tasks for
 * the current branch, POS and cash register: changing a manual invoice's date, finding temporary
 * invoices in the open cash session, searching and loading card payments, replacing an invoice's
 * payments and saving a purchase invoice. The database methods read through Context and stage
 * edits with ApplyChanges or DeleteObject. They rely on state held by the manager: Pos, Sucursal,
 * Empresa, and the open cash session from GetAperturaCajaActual, whose first item's ID ties
 * invoices to that session. ModificarCobranza and GuardarFacturaCompra both call
 * GenerateMovimientosDeCajaFactura after their payments are set up, so the cash movements follow
 * those payments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using System.Transactions;
using System.Data.Entity;


namespace MileLio.Branch.BL
{
    public partial class FacturacionMgr : BranchBLManager
    {
        /// <summary>
        /// Turns the raw string into one CierreDeLoteData per record. Records are split on "!!" and
        /// fields on "::". Field 5 holds the per-card groups, which are split on "&amp;&amp;" and
        /// then on "@@". Codes are looked up in the two dictionaries below, so a network or issuer
        /// code missing from them throws KeyNotFoundException and aborts the whole list.
        /// </summary>
        private List<CierreDeLoteData> CreateCierreDeLoteDatasource(string data)
        {
            List<CierreDeLoteData> CierreDeLoteDataList = new List<CierreDeLoteData>();

            // Maps the code in field 2 of a record to the network name stored in Aquirer. Keys are
            // compared as exact strings, so a code sent without its leading zero will not match.
            Dictionary<string, string> redCodes = new Dictionary<string, string>
            {
                { "02", "American Express" },
                { "78", "Anda" },
                { "03", "Cabal" },
                { "25", "Creditel" },
                { "06", "Créditos Directos" },
                { "04", "Edenred" },
                { "08", "First Data" },
                { "19", "Mides" },
                { "05", "OCA" },
                { "90", "Passcard" },
                { "01", "Visa" }

            };

            // Maps the code in field 3 of each card group to the name stored in Issuer. Keys are
            // exact strings, so "8" and "08" are different codes.
            Dictionary<string, string> issuerCodes = new Dictionary<string, string>
            {
                { "02", "Amex" },
                { "74", "Anda" },
                { "05", "Cabal" },
                { "06", "Cabal BPS" },
                { "07", "CABALDEBIT" },
                { "55", "Creditel" },
                { "57", "Creditel Prepaga" },
                { "58", "Creditel BPS" },
                { "04", "C. DIRECTOS" },
                { "10", "Edenred" },
                { "52", "Mastercard" },
                { "54", "Mastercard prepaga" },
                { "70", "Mastercard JCB" },
                { "8", "Diners" },
                { "15", "Maestro" },
                { "16", "Maestro BPS" },
                { "13", "Lider" },
                { "14", "Lider BPS" },
                { "86", "Lider Sodexo" },
                { "19", "Mides" },
                { "21", "OCA Card" },
                { "35", "OCA BPS" },
                { "75", "Passcard" },
                { "24", "VISA" },
                { "34", "VISA Debito" },
                { "11", "VISA DEBITO BPS PRESTACIONES" },
                { "44", "VISA ALIMENTACIÓN" },
                {"---","---" }
            };

            // StringSplitOptions.None keeps empty pieces, so a trailing "!!" yields an empty
            // record that goes through the checks below like any other.
            var dataList = data.Split(new string[] { "!!" }, StringSplitOptions.None);

            foreach (var dataline in dataList)
            {
                var dataParts = dataline.Split(new string[] { "::" }, StringSplitOptions.None);

                // Records whose first field is this marker are skipped before any other field is
                // indexed, so they need not carry six fields.
                if (dataParts[0] == "GEOITDUNPARSEDDATA")
                {
                    // por alguna razon la trama no fue parseada completamente
                    continue;


                }

                CierreDeLoteData CierreDeLoteData;

                List<CierreDeLoteTransData> transCierreDeLoteData = new List<CierreDeLoteTransData>();

                #region Armado del Dato TransCierreDeLoteData

                // Example: the group "100@@22@@3@@24@@858" gives TotalAmount "$ 100", tax "$ 22",
                // count "3" and Issuer issuerCodes["24"]. Any value other than "858" in the fifth
                // field gets the "US$ " prefix instead.
                foreach (var tarjetaData in dataParts[5].Split(new string[] { "&&" }, StringSplitOptions.None))
                {
                    //@@ = separadoe de datos
                    var cardData = tarjetaData.Split(new string[] { "@@" }, StringSplitOptions.None);

                    // A group with no "@@" splits into a single piece and is skipped rather than
                    // indexed. The empty piece after a trailing "&&" is one such group.
                    if (cardData.Length == 1)
                        continue;


                    //creamos uno en cada recorrido

                    transCierreDeLoteData.Add(new CierreDeLoteTransData
                    {
                        TotalAmount = cardData[4] == "858" ? "$ " + cardData[0] : "US$ " + cardData[0], // monto total por marca de tarjeta
                        TotalTaxRefoundAmount = cardData[4] == "858" ? "$ " + cardData[1] : "US$ " + cardData[1], // monto total IVA por marca de tarjeta
                        TransactionsCount = cardData[2], // cantidad de transacciones por marca de Tarjeta
                        Issuer = issuerCodes[cardData[3]], // codigo marca de Tarjeta
                    });
                }


                #endregion

                #region  Armado y asignacion del dato CierreDeLoteData


                // Branch name, RUT, address and PrintDate come from the manager and the clock, so
                // every record built in one call shares them. PrintDate uses the current culture's
                // short date format. Field 4 must match yyyyMMddHHmmss exactly, or ParseExact
                // throws FormatException. The parsed value is then turned back into text in the
                // current culture's format.
                CierreDeLoteData = new CierreDeLoteData
                {
                    BranchName = Sucursal.Nombre,   // Nombre de la Sucursal, viene del Provider
                    RUT = Empresa.NroRegImpositivo, // RUT : Obtener RUT de la empresa a la que pertenece la Sucursal que imprime esto
                    Direccion = Sucursal.Direccion.DireccionCorta, // Direccion corta de la Sucursal 
                    PrintDate = DateTime.Now.ToShortDateString(), // Fecha y hora de impresion 
                    TotalAmount = dataParts[0], // Importe total de las operaciones
                    PosId = dataParts[1], // ID del POS (No no es punto!)
                    Aquirer = redCodes[dataParts[2]], // Marca del POS -> Métrica redeban o Torterel
                    Batch = dataParts[3], // Numero de lote para el Punto de Venta
                    TransactionDate = DateTime.ParseExact(dataParts[4], "yyyyMMddHHmmss", null).ToString(), // fecha y hora de la transaccion(no confundir con hora de impresion)
                    TransData = transCierreDeLoteData
                };


                #endregion

                CierreDeLoteDataList.Add(CierreDeLoteData);
            }

            return CierreDeLoteDataList;
        }

        /// <summary>
        /// Changes only the document date of an existing invoice. The invoice is loaded by ID, and
        /// tracking starts before the date is set so the change is recorded.
        /// CheckFacturaManualSerieNumeroFecha runs after the assignment, so it sees the new date
        /// before ApplyChanges stages the edit.
        /// </summary>
        internal void UpdateFechaFacturaManual(EntityID<Factura> facturaID, DateTime fechaDocumento)
        {
            if (facturaID == null) throw new ArgumentNullException("facturaID");

            var original = Context.EmptyFacturaSet
                            .Where(x => x.IDDocumento == facturaID.ID)
                            .FirstOrDefault();

            if (original == null)
                throw new EntityNotFoundException(typeof(Factura), facturaID.ID);

            original.StartTracking();

            original.FechaDocumento = fechaDocumento;
            CheckFacturaManualSerieNumeroFecha(original);

            Context.ApplyChanges(original);
        }

        #region Otras Facturas

        /// <summary>
        /// True when the open cash session has at least one unsuspended, unprinted invoice from any
        /// POS. The lookup throws if the POS has no cash register.
        /// </summary>
        internal bool AreFacturasTemporalesEnCajaDelPos()
        {
            return UltimoIDFacturaTemp(false) != null;
        }

        /// <summary>
        /// Returns the ID of the newest unsuspended invoice with no FechaImpresion in the open cash
        /// session, optionally limited to this POS. Returns null when there is none or no session
        /// is open.
        /// </summary>
        internal EntityID<Factura> UltimoIDFacturaTemp(bool soloDePosActual)
        {
            if (Pos.IDCajaAcumula == null)
                throw new ErrorDeProgramacionException("El POS que no utiliza CAJA");

            var apertura = GetAperturaCajaActual();
            // With no open session there can be no temporary invoice, so null is returned instead
            // of throwing.
            if (apertura == null) return null;

            var set = Context.EmptyFacturaSet
                        .Where(x => x.IDArqueoApertura == apertura.Item1.ID && x.Suspendida == false && x.FechaImpresion == null);

            if (soloDePosActual)
                set = set.Where(x => x.IDPOS == Pos.ID);

            var idDoc = set.OrderByDescending(x => x.FechaDocumento).Select(x => x.IDDocumento).FirstOrDefault();

            // FirstOrDefault yields 0 when nothing matches, so 0 is read as no invoice.
            return idDoc == 0 ? null : new EntityID<Factura>(idDoc);
        }

        /// <summary>
        /// Unlike UltimoIDFacturaTemp, this selects by the POS's cash register, the open session
        /// and invoices with no Formularios. It does not look at FechaImpresion.
        /// </summary>
        internal List<Factura> GetFacturasTemporales(bool soloDePosActual)
        {
            List<Factura> result = new List<Factura>();

            if (Pos.IDCajaAcumula == null)
                throw new ErrorDeProgramacionException("El POS que no utiliza CAJA");

            var apertura = GetAperturaCajaActual();
            // Returns null, not an empty list, when no session is open, so callers must handle
            // both.
            if (apertura == null) return null;

            var set = Context.EmptyFacturaSet
                        .Where(x => x.POS.IDCajaAcumula == Pos.IDCajaAcumula && x.IDArqueoApertura == apertura.Item1.ID && !x.Formularios.Any() && x.Suspendida == false);
            if (soloDePosActual)
                set = set.Where(x => x.IDPOS == Pos.ID);

            return set.ToList();
        }

        /// <summary>
        /// True if any suspended invoice on this cash register has a credit card payment whose
        /// TarjetaCreditoAutorizacionExterna is false.
        /// </summary>
        internal bool AreFacturasSuspendidasTransact()
        {
            return Context.EmptyFacturaMedioPagoSet
                .Where(x => x.Factura.Suspendida
                         && x.Factura.POS.IDCajaAcumula == Pos.IDCajaAcumula
                         && x.TipoMedioPago.tMedioPago == (int)TipoMPago.TarjetaCredito
                         && x.TarjetaCreditoAutorizacionExterna == false)
                .Any();
        }

        /// <summary>
        /// Finds card payments in the current branch by document or ticket number, ignoring case.
        /// </summary>
        internal List<FacturaMedioPago> SearchMedioPagoTC(String docTransact)
        {
            if (StringUtils.IsNullOrWhiteSpace(docTransact))
                throw new ArgumentNullException("docTransact");

            // The ticket number is also tried zero-padded to 4 and 6 characters, so "123" matches
            // tickets "0123" and "000123". PadLeft leaves longer input unchanged, so "1234567" is
            // compared only as given.
            string compare1 = docTransact.ToUpper().PadLeft(4, '0');
            string compare2 = docTransact.ToUpper().PadLeft(6, '0');

            // The Include calls load the related data with each result: invoice, client, POS,
            // branch address and company, payment type, currency, bank and card plan. Callers can
            // read these without further queries.
            return Context.EmptyFacturaMedioPagoSet
                .Include(x => x.Factura.Cliente)
                .Include(x => x.Factura.POS)
                .Include(x => x.Factura.Sucursal.Direccion)
                .Include(x => x.Factura.Sucursal.Empresa)
                .Include(x => x.TipoMedioPago)
                .Include(x => x.Moneda)
                .Include(x => x.TarjetaCreditoBanco)
                .Include(x => x.TarjetaCreditoPlanPagos.TarjetaCredito)
                .Where(x => (
                                x.TarjetaCreditoDocTransact.ToUpper() == docTransact.ToUpper()
                             || x.TarjetaCreditoNroTicket.ToUpper() == docTransact.ToUpper()
                             || x.TarjetaCreditoNroTicket.ToUpper() == compare1
                             || x.TarjetaCreditoNroTicket.ToUpper() == compare2
                            )
                            && x.Factura.IDSucursalFactura == Sucursal.IDSucursal)
                .ToList();
        }

        /// <summary>
        /// Loads one payment with the same related data as SearchMedioPagoTC. It then copies the
        /// invoice's SerieYNroInterno into TarjetaCreditoNroDGI on the loaded entity; the value is
        /// only set in memory here and is not staged.
        /// </summary>
        internal FacturaMedioPago GetMedioPagoTarjetaCredito(EntityID<FacturaMedioPago> id)
        {
            var result = Context.EmptyFacturaMedioPagoSet
                .Include(x => x.Factura.Cliente)
                .Include(x => x.Factura.POS)
                .Include(x => x.Factura.Sucursal.Direccion)
                .Include(x => x.Factura.Sucursal.Empresa)
                .Include(x => x.TipoMedioPago)
                .Include(x => x.Moneda)
                .Include(x => x.TarjetaCreditoBanco)
                .Include(x => x.TarjetaCreditoPlanPagos.TarjetaCredito)
                .Where(x => x.IDFacturaMediopago == id.ID)
                .FirstOrDefault();

            result.TarjetaCreditoNroDGI = result.Factura.SerieYNroInterno;

            return result;
        }

        /// <summary>
        /// Returns the client's first loyalty card, or null for a null client or one without cards.
        /// </summary>
        internal FidelizacionCliente GetTarjetaFidelizacion(ClienteRetail cliente)
        {
            if (cliente != null)
                return cliente.Fidelizaciones.FirstOrDefault();
            else
                return null;
        }

        /// <summary>
        /// Lists each distinct currency used by the company's payment types left after
        /// FilterEmpresaAndBorrados, sorted by name.
        /// </summary>
        internal List<Moneda> GetMonedasHabilitadasSucursal()
        {
            return Context.EmptyTipoMedioPagoEmpresaSet
                    .FilterEmpresaAndBorrados(Empresa)
                    .Select(x => x.Moneda)
                    .Distinct()
                    .OrderBy(x => x.Nombre)
                    .ToList<Moneda>();
        }

        /// <summary>
        /// Replaces all payments of an invoice. The new payments are cloned and staged, and the
        /// cash movements of the old payments are reversed and unlinked. The old payments and their
        /// received cheques are then deleted, the new ones are attached with fresh received
        /// cheques, and cash movements are generated again. First throws InvalidOperationException
        /// if the invoice does not exist.
        /// </summary>
        internal void ModificarCobranza(EntityID<Factura> facturaID, List<FacturaMedioPago> LstFmp)
        {
            Factura original = Context.EmptyFacturaSet.Include(x => x.MediosPago).Include(x => x.TipoDocumento).Include(x => x.MovimientosCaja)
                .Where(x => x.IDDocumento == facturaID.ID)
                .First();

            //Verificamos que solo esten en una moneda (sea REAL o EXTRANJERA)
            IEnumerable<long?> mExistentes = original.MediosPago.Select(x => x.IDMoneda).Distinct();
            // Only the existing payments are checked. A single currency ID, or null on all of
            // them, passes; two different values reject the change before any new payment is
            // staged.
            if (mExistentes.Count() > 1)
                throw new BusinessException("!!! Solo es posible modificar cobranzas donde los pagos sean en la misma moneda");

            Moneda moneda = original.MediosPago.First().Moneda;

            var LstFmpNuevos = new List<FacturaMedioPago>();
            //Agregamos a la factura los nuevos medios de pago
            foreach (var fmp in LstFmp)
            {
                // The clone, not the caller's object, is staged and later attached to the invoice.
                // Its payment type is loaded from Context by ID, where First throws for an unknown
                // type, and the currency and rate are copied onto it again.
                FacturaMedioPago newFMP = fmp.Clone(trackable: false);
                newFMP.TipoMedioPago = Context.TipoMedioPagoSet.Where(x => x.IDTipoMedioPago == newFMP.IDTipoMedioPago).First();
                newFMP.IDMoneda = fmp.IDMoneda;
                newFMP.ValorCotizacion = fmp.ValorCotizacion;
                Context.ApplyChanges(newFMP);
                LstFmpNuevos.Add(newFMP);
            }

            //Eliminamos los Movimientos de Caja de los MediosPagos originales
            var batchesExtornados = new HashSet<string>();
            // ToList takes a snapshot because the loop changes these relations. Each movement with
            // no BatchID is reversed on its own, while HashSet.Add returns true only for the first
            // movement of each batch.
            foreach (var movimientoOriginal in original.MovimientosCaja.Where(x => x.IDFacturaMedioPago.HasValue).ToList())
            {
                // A batch is reversed whole by its first member, so the other members are skipped.
                if (StringUtils.IsNullOrEmpty(movimientoOriginal.BatchID) || batchesExtornados.Add(movimientoOriginal.BatchID))
                    this.ExtornarMovimientoCaja(movimientoOriginal.GetEntityID(), "Modificación de Cobranza", esModificacionCobranza: true);
                //Rompemos la relacion con el MedioPago para que no de problemas al eliminar
                movimientoOriginal.IDFacturaMedioPago = null;
                movimientoOriginal.FacturaMedioPago = null;
            }

            //Eliminamos medoPago de la factura
            foreach (var mpOriginal in original.MediosPago.ToList())
            {
                //Obtenemos el cheque recibido
                List<ChequeRecibido> cheques = new List<ChequeRecibido>();
                // Received cheques are looked up by number and bank while the payment still holds
                // those values, before it is unlinked and deleted.
                if (mpOriginal.TipoMPago.Equals(TipoMPago.Cheque))
                {
                    cheques = Context.ChequesRecibidosSet
                            .Where(x => x.ChequeNumero == mpOriginal.ChequeNumero && x.ChequeIDBanco == mpOriginal.IDChequeBanco)
                            .ToList();
                }

                // The payment is detached from the invoice and from its cash movements before
                // deletion. The loop runs over a ToList copy because Remove changes MediosPago
                // while it runs.
                mpOriginal.Factura = null;
                mpOriginal.MovimientoCaja.Clear();
                original.MediosPago.Remove(mpOriginal);
                Context.DeleteObject(mpOriginal);

                //Eliminamos el recibido
                foreach (var cheque in cheques)
                {
                    Context.DeleteObject(cheque);
                }
            }

            //Agregamos los chequesRecibidos y los nuevos mediosPagos
            foreach (var mp in LstFmpNuevos)
            {
                // For each cheque payment, a new ChequeRecibido is built from the payment's cheque
                // fields and staged, replacing the ones deleted above.
                original.MediosPago.Add(mp);
                //chequesRecibidos
                if (mp.TipoMPago.Equals(TipoMPago.Cheque))
                {
                    ChequeRecibido chequeRecibido = new ChequeRecibido
                    {
                        ChequeCodigoAutorizacion = mp.ChequeCodigoAutorizacion,
                        ChequeFecha = mp.ChequeFecha,
                        ChequeIDBanco = mp.IDChequeBanco,
                        ChequeNumero = mp.ChequeNumero,
                        ChequeSerie = mp.ChequeSerie,
                        ChequeTitular = mp.ChequeTitular
                    };

                    Context.ApplyChanges(chequeRecibido);

                    mp.Cheque_Recibido = new TrackableCollection<ChequeRecibido> { chequeRecibido };
                }
            }

            //Nueva Cobranza... entonces son nuveos los movimientos de caja
            //Ya se persistieron los cheques, tenemos que generar los nuevos movs de caja (depende de los medios de pagos q tenga la factora)
            if (!original.Suspendida)
                GenerateMovimientosDeCajaFactura(original, original.TipoDocumento, 0, 0);
        }
        #endregion

        /// <summary>
        /// Saves a purchase invoice in order: supplier prices, the link to the open cash session,
        /// cash and stock movements, and cheque state updates. The whole invoice is staged last.
        /// Tracking starts first so the later changes are recorded.
        /// </summary>
        internal void GuardarFacturaCompra(FacturaCompra fCompra, TipoDocumento tipoDoc, Deposito deposito = null)
        {
            //Los precios de proveedor de los productos de la factura, guardarlos
            fCompra.StartTracking();
            GuardarPreciosProveedorDeFactura(fCompra);

            var apertura = GetAperturaCajaActual();
            // With no open session this throws ErrorDeProgramacionException. Otherwise the invoice
            // is tied to the session's first item ID.
            if (apertura == null)
                throw new ErrorDeProgramacionException("La Caja está cerrada");

            fCompra.IDArqueoApertura = apertura.Item1.ID;

            fCompra.Dato4 = "FACTURA_MANUAL";

            // Stock moves to the given deposit, or to the branch's sales deposit when none is
            // passed.
            var deposito_ = deposito == null ? Sucursal.DepositoVentas : deposito;

            GenerateMovimientosDeCajaFactura(fCompra, tipoDoc, 0, 0);

            GenerateMovimientosStockFactura(fCompra, tipoDoc, deposito_);

            // For each payment that has a cheque bank, a matching received cheque is marked as
            // deposited now, and an issued cheque with the same bank and number is set to
            // Depositado. Every match is gathered into one collection, so all of them stay linked.
            var chequesFactura = new TrackableCollection<ChequeRecibido>();
            foreach (var mpago in fCompra.MediosPago.Where(x => x.ChequeIDBanco != null).ToList())
            {
                // Only the first received cheque with that bank and number is taken, and its
                // deposit date is set to now.
                var cheque = Context.ChequesRecibidosSet.Where(x => x.ChequeIDBanco == mpago.ChequeIDBanco && x.ChequeNumero == mpago.ChequeNumero).FirstOrDefault();

                if (cheque != null)
                {
                    cheque.FechaDeposito = DateTime.Now;
                    chequesFactura.Add(cheque);
                    fCompra.Cheque_Recibido = chequesFactura;

                }
                //ACTUALIZAR CHEQUE SI ESTA EN CARTERA
                ChequeEmitido chequeEnCartera = long.TryParse(mpago.ChequeNumero, out long numero)
                    ? Context.ChequeEmitidoSet.Where(x => x.IDBanco == mpago.ChequeIDBanco && x.Numero == numero).FirstOrDefault() : null;
                // An issued cheque is looked up only when ChequeNumero parses as a long. Text such
                // as "A12" skips the lookup and leaves issued cheques unchanged.
                if (chequeEnCartera != null)
                {
                    chequeEnCartera.Estado = EstadoChequeEmitido.DEPOSITADO;
                    Context.ApplyChanges(chequeEnCartera);
                }
            }
            // Staged after the cheques were linked, so the invoice goes into ApplyChanges together
            // with the changes made above.
            Context.ApplyChanges(fCompra);
        }
    }
}

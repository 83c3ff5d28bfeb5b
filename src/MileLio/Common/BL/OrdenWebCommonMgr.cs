/*
 * Manages web orders over the shared Context inherited from BLManager. It lists orders as
 * selection data and loads, replaces and reserves order lines. It keeps the orders' delivery notes
 * (remitos) in step with their lines and derives each order's state from line reservations and
 * remito states. OrderWebComplete combines those two checks, and ReserveOrderLine and
 * UpdateEstadoOrdenWebEnCambioRemito use it to move an order to PRONTO_RETIRO. GetEsperandoStatus
 * builds on GetOrdenWebEstados and SucursalDestinoLineasSinReservar to name the branches an order
 * is waiting on, and GetOrdenesWebByFilter calls it on request. Most update methods only stage
 * changes with ApplyChanges, while ReserveOrderLine and UpdateRemitosOMS call SaveChanges
 * themselves.
 */
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Common.BL.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Util;
using System.Data.Entity;
using MileLio.Common.BL.Utils;
using MileLio.Common.BL;
using MileLio.Commons.Exceptions;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Holds no fields of its own; every method reads and writes through the inherited Context, and
    /// UpdateRemitosOMS also uses CallerUser.
    /// </summary>
    public class OrdenWebCommonMgr : BLManager
    {
        public OrdenWebCommonMgr(MileLioEntities context, Usuario usuario, Empresa empresa, Sucursal sucursal) : base(context, usuario, empresa, sucursal) { }
        /// <summary>
        /// Builds one IQueryable from the optional filters, where each null argument adds no
        /// condition. Several queries then run from it: the client dictionaries, the article counts
        /// and the final projection. The name filter is applied last, in memory, on the projected
        /// rows.
        /// </summary>
        public List<OrdenWebSelectionData> GetOrdenesWebByFilter(DateTime? desde, DateTime? hasta, bool obtenerEstado, OrdenWebEstado? estado = null, OrdenWebTipoPickup? tipoPickup = null, EntityID<OrdenWeb> idRef = null, string orderNumber = null, string nombre = null, EntityID<Sucursal> IDSucursalRetiro = null, EntityID<Sucursal> soloEnSucursal = null)
        {
            // Inside an open transaction the method returns an empty list instead of querying, so
            // callers in a transaction see no orders rather than an error.
            if (Context.IsTransactionStarted())
                return new List<OrdenWebSelectionData>();

            // The invoice with its lines and client, and the order lines, are included so that
            // entities materialized from this query, as in the article count dictionary below,
            // carry those relations.
            IQueryable<OrdenWeb> query = Context.EmptyOrdenWebSet.Include(x => x.Factura.Lineas).Include(x => x.Factura.Cliente).Include(x => x.OrdenWebLineas).AsQueryable();
            // Both date bounds are inclusive; a hasta value at midnight leaves out orders created
            // later that same day.
            if (desde != null)
                query = query.Where(x => x.FechaCreacion >= desde);
            if (hasta != null)
                query = query.Where(x => x.FechaCreacion <= hasta);
            if (tipoPickup != null)
                query = query.Where(x => x.TipoPickup == (byte)tipoPickup);
            if (estado != null)
                query = query.Where(x => x.Estado == (byte)estado);
            if (IDSucursalRetiro != null)
                query = query.Where(x => x.IDSucursalRetiro == IDSucursalRetiro.ID);
            if (idRef != null)
                query = query.Where(x => x.IDOrdenWeb == idRef.ID);
            if (orderNumber != null)
                query = query.Where(x => x.NumeroTracking == orderNumber);
            // Matches orders picked up at the branch as well as orders with at least one line
            // sourced from it.
            if (soloEnSucursal != null)
                query = query.Where(x => x.IDSucursalRetiro == soloEnSucursal.ID || x.OrdenWebLineas.Any(y => y.IDSucursalOrigen == soloEnSucursal.ID));

            // Loads in one query only the retail clients whose ID appears on an invoice of a
            // filtered order, keyed by IDCliente for the in-memory lookups further down.
            var clientes = Context.EmptyClienteRetailSet.Where(x => query.Any(y => y.Factura.IDCliente == x.IDCliente)).ToDictionary(x => x.IDCliente, x => new ClienteFinalRetailSelectionData()
            {
                Nombre = x.Nombre,
                Apellido = x.Apellido,
                DocumentoIdentidad = x.DocumentoIdentidad,
                Email = x.Email,
                Celular = x.Celular
            });

            // Same lookup for wholesale clients; both dictionaries are keyed by the same client
            // ID, so an order's client can be found in either, or in neither.
            var clientesMayoristas = Context.EmptyClienteMayoristaSet.Where(x => query.Any(y => y.Factura.IDCliente == x.IDCliente)).ToDictionary(x => x.IDCliente, x => new ClienteMayoristaSelectionData()
            {
                Nombre = x.EmpresaCliente,
                Email = x.Email,
                NumeroRegistroImpositivo = x.NumeroRegistroImpositivo,
            });

            // Maps each order ID to its invoice's article count; an order without an invoice maps
            // to null through the null-conditional access.
            var lineas = query.ToDictionary(y => y.IDOrdenWeb, y => y.Factura?.CantArticulos);

            // The projection runs in the database; PersonaPickup starts empty and the
            // client-related fields are filled afterwards from the dictionaries.
            List<OrdenWebSelectionData> data = query.Select(x => new OrdenWebSelectionData()
            {
                ID = x.IDOrdenWeb,
                IDOrdenWeb = x.IDOrdenWeb,
                IDFactura = x.IDFactura,
                IDCliente = x.Factura.IDCliente,

          
                SucursalFacturacionNombre = x.SucursalFacturacion.Nombre,
                SucursalRetiroNombre = x.SucursalRetiro.Nombre,
                IDSucursalFacturacion = x.SucursalFacturacion.IDSucursal,
                IDSucursalRetiro = x.SucursalRetiro.IDSucursal,
                PersonaPickup = "",
                Facturado = x.Facturado,
                Observaciones = x.Observacion,
                NumeroTracking = x.NumeroTracking,
                TipoPickup = (OrdenWebTipoPickup)x.TipoPickup,
                Estado = (OrdenWebEstado)x.Estado,
                FechaCreacion = x.FechaCreacion,
                MailCliente = x.Factura.Cliente.Email
            }).ToList();

            if (obtenerEstado)
            {
                // GetEsperandoStatus runs several queries per order, so passing obtenerEstado as
                // false skips that cost. An order missing from its result gets the error text as
                // its fallback.
                Dictionary<long, string> esperandoA = GetEsperandoStatus(data.Select(x => new EntityID<OrdenWeb>(x.IDOrdenWeb)).ToList());
                data.ForEach(y => y.EsperandoA = esperandoA.GetValue(y.IDOrdenWeb, "Error: No se puede determinar el estado"));
            }

            // Orders whose invoice client is not a retail client get null, and so no
            // PersonaPickup; the key for a null IDCliente comes from Menos1IfNull.
            data.ForEach(x => x.PersonaPickup = clientes.GetValue(x.IDCliente.Menos1IfNull(), null)?.NombreApellido);
            data.ForEach(x => x.ClienteRetail = clientes.GetValue(x.IDCliente.Menos1IfNull(), null));
            data.ForEach(x => x.ClienteMayorista = clientesMayoristas.GetValue(x.IDCliente.Menos1IfNull(), null));
            // Orders missing from lineas get -1; a null article count stays null after the cast.
            data.ForEach(y => y.CantidadArticulos = (int?)lineas.GetValue(y.IDOrdenWeb, -1));

            if (nombre != null)
            {
                // The match ignores case and first tries a prefix. Only when no row starts with
                // nombre does it fall back to a substring match. Example: with nombre "ab", "Abc"
                // matches by prefix, so "Xab" is dropped; if no name started with "ab", "Xab"
                // would be returned. Rows with a null PersonaPickup are always excluded once
                // nombre is given.
                List<OrdenWebSelectionData> filtered = data.Where(x => x.PersonaPickup != null).Where(x => x.PersonaPickup.ToLowerInvariant().StartsWith(nombre.ToLowerInvariant())).ToList();
                if (filtered.Count == 0)
                {
                    filtered = data.Where(x => x.PersonaPickup != null).Where(x => x.PersonaPickup.ToLowerInvariant().Contains(nombre.ToLowerInvariant())).ToList();
                }

                data = filtered;
            }


            return data;
        }

        /// <summary>
        /// For each incoming line, every stored line of the order with the same SKU is marked for
        /// deletion and the incoming line is then applied. Stored lines whose SKU is absent from
        /// webOrderLines are left untouched. RemoveAll keeps the local list in step, so a second
        /// incoming line with the same SKU deletes nothing more and is only applied. Nothing is
        /// saved here.
        /// </summary>
        public void UpdateWebOrderLines(EntityID<OrdenWeb> IDOrdenWeb, List<OrdenWebLinea> webOrderLines)
        {
            List<OrdenWebLinea> existingLineas = Context.EmptyOrdenWebLineaSet.Where(x => x.IDOrdenWeb == IDOrdenWeb.ID).ToList();
            foreach (OrdenWebLinea woLine in webOrderLines)
            {
                if (existingLineas.Any(x => x.IDSKUEmpresa == woLine.IDSKUEmpresa))
                {
                    existingLineas.Where(x => x.IDSKUEmpresa == woLine.IDSKUEmpresa).ToList().ForEach(x => Context.DeleteObject(x));
                    existingLineas.RemoveAll(x => x.IDSKUEmpresa == woLine.IDSKUEmpresa);
                    Context.ApplyChanges(woLine);

                }
                else
                {
                    Context.ApplyChanges(woLine);
                }
            }
        }

        public void LoadWebOrderLines(OrdenWebSelectionData orderData)
        {
            List<OrdenWebLinea> ordenWebLineas = Context.EmptyOrdenWebLineaSet.Include(x => x.OrdenWeb).Include(x => x.OrdenWeb.Factura).Include(x => x.OrdenWeb.Factura.Cliente).ToList();
            // Nullable columns are flattened: no origin branch gives SucursalOrigen.ID 0, no
            // remito gives IDRemito 0, and missing flags give false. Consumers must therefore read
            // 0 as "none".
            List<OrdenWebLineaSelectionData> selectedData = Context.EmptyOrdenWebLineaSet.Where(x => x.IDOrdenWeb == orderData.IDOrdenWeb)
                                                            .Select(x => new OrdenWebLineaSelectionData()
                                                            {
                                                                IDOrdenWeb = x.IDOrdenWeb,
                                                                Cantidad = x.Cantidad,
                                                                DistanciaPickup = x.DistanciaPickup,
                                                                SucursalOrigen = new SucursalSelectionData()
                                                                {
                                                                    ID = x.IDSucursalOrigen.HasValue ? x.IDSucursalOrigen.Value : 0,
                                                                    Nombre = x.Sucursal.Nombre,
                                                                },
                                                                SKUEmpresa = new SKUEmpresaSelectionData()
                                                                {
                                                                    ID = x.IDSKUEmpresa,
                                                                },
                                                                RequiereAtencion = x.RequiereAtencion != null ? x.RequiereAtencion.Value : false,
                                                                Dato4 = x.Dato4 != null ? x.Dato4 : "",
                                                                OrdenLineaComentario = x.OrdenLineaComentario,
                                                                IDOrdenWebLinea = x.IDOrdenWebLinea,
                                                                IDRemito = x.IDRemito != null ? x.IDRemito.Value : 0,
                                                                MailCliente = x.OrdenWeb.Factura.Cliente.Email,
                                                                Alertado = x.Alertado != null ? x.Alertado.Value : false,
                                                            }).ToList();
            // Each line points back to the same orderData instance, which also receives the list,
            // so order and lines can be navigated both ways.
            selectedData.ForEach(x => x.OrdenWeb = orderData);
            orderData.Lineas = selectedData;
        }

        public object GenerateNotifications(List<OrdenWebLineaSelectionData> lineas)
        {
            return null;

        }
        /// <summary>
        /// Sets the pickup branch and the status together and only stages them; the order must
        /// exist, because the result of FirstOrDefault is used without a check.
        /// </summary>
        public void UpdateWebOrderStatus(EntityID<OrdenWeb> IDOrden, OrdenWebEstado status, EntityID<Sucursal> pickupBranch)
        {
            OrdenWeb orden = Context.EmptyOrdenWebSet.Where(x => x.IDOrdenWeb == IDOrden.ID).FirstOrDefault();
            orden.IDSucursalRetiro = pickupBranch.ID;
            orden.Estado = (int)status;
            Context.ApplyChanges(orden);
        }
        /// <summary>
        /// Returns true only when this reservation leaves the order complete and the order has been
        /// moved to PRONTO_RETIRO. It returns false when the line does not exist or the order is
        /// still incomplete. The status change is staged, not saved.
        /// </summary>
        public bool ReserveOrderLine(EntityID<OrdenWebLinea> iDOrdenLinea, bool reservar = true)

        {
            OrdenWebLinea orderLine = Context.EmptyOrdenWebLineaSet.Where(x => x.IDOrdenWebLinea == iDOrdenLinea.ID).FirstOrDefault();
            if (orderLine != null)
            {
                orderLine.Reservado = reservar;
                Context.ApplyChanges(orderLine);
                // The reservation is saved before the completeness check because OrderWebComplete
                // queries the database and would otherwise not see the new Reservado value.
                Context.SaveChanges();


                if (OrderWebComplete(new EntityID<OrdenWeb>(orderLine.IDOrdenWeb)))
                {
                    // The current pickup branch is read back so UpdateWebOrderStatus keeps it
                    // unchanged; the cast to long requires the order to already have a pickup
                    // branch.
                    long? sucursalRetiroDestino = Context.EmptyOrdenWebSet.Where(x => x.IDOrdenWeb == orderLine.IDOrdenWeb).Select(x => x.IDSucursalRetiro).FirstOrDefault();
                    UpdateWebOrderStatus(new EntityID<OrdenWeb>(orderLine.IDOrdenWeb), OrdenWebEstado.PRONTO_RETIRO, new EntityID<Sucursal>((long)sucursalRetiroDestino));
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Complete means every line without a remito is reserved and every remito referenced by
        /// the order is CONFIRMADO. All is true on an empty set, so an order with no lines counts
        /// as complete. Example: line A has no remito and Reservado true, line B is on remito 7
        /// which is CONFIRMADO, so the result is true; if A had Reservado null the result would be
        /// false.
        /// </summary>
        public bool OrderWebComplete(EntityID<OrdenWeb> idordenweb)
        {
            bool lineasTodasReservadas = Context.EmptyOrdenWebLineaSet.Where(x => x.IDOrdenWeb == idordenweb.ID).Where(x => x.IDRemito == null).All(x => x.Reservado != null && x.Reservado.Value);
            bool ordenWebAceptada = OrdenWebSinPreRemitos(idordenweb);

            return ordenWebAceptada && lineasTodasReservadas;
        }

        /// <summary>
        /// Returns true when every remito referenced by the order's lines is CONFIRMADO, including
        /// when the lines reference none. The composed IQueryables run as a single database query.
        /// </summary>
        public bool OrdenWebSinPreRemitos(EntityID<OrdenWeb> idordenweb)
        {
            IQueryable<OrdenWebLinea> lineasOW = Context.EmptyOrdenWebLineaSet.Where(x => x.IDOrdenWeb == idordenweb.ID);
            IQueryable<long?> idremitos = lineasOW.Where(x => x.IDRemito != null).Select(x => x.IDRemito);
            bool ordenWebAceptada = Context.EmptyRemitoSet.Where(x => idremitos.Contains(x.IDDocumento)).All(y => y.tEstado == (byte)EstadoRemito.CONFIRMADO);
            return ordenWebAceptada;
        }

        /// <summary>
        /// Searches OrdenWebSet rather than the Empty set used elsewhere, for any order whose
        /// IDRemitoFinal is this remito.
        /// </summary>
        public bool EsRemitoFinalOrdenWeb(EntityID<Remito> idremito)
        {
            return Context.OrdenWebSet.Any(x => x.IDRemitoFinal == idremito.ID);
        }

        /// <summary>
        /// True when at least one web order line is assigned to the remito.
        /// </summary>
        public bool RemitoAsociadoOrdenWeb(EntityID<Remito> idremito)
        {
            return Context.EmptyOrdenWebLineaSet.Any(x => x.IDRemito == idremito.ID);
        }
        /// <summary>
        /// Maps each requested SKU to its product's main image by joining SKU to ProductoEmpresa to
        /// Producto in the database. SKUs without a matching product drop out of the inner join.
        /// The Imagen objects are built in memory after ToList, not inside the query.
        /// </summary>
        public Dictionary<long, Imagen> GetImagesForWebOrderEditing(List<long> idsskusempresa)
        {
            return Context.EmptySKUEmpresaSet.Where(x => idsskusempresa.Contains(x.IDSKUEmpresa)).Join(Context.EmptyProductoEmpresaSet.Join(Context.EmptyProductoSet, premp => premp.IDProducto, prod => prod.IDProducto, (premp, prod) => new
            {
                IDProductoEmpresa = premp.IDProductoEmpresa,
                ImagenPrincipal = prod.ImagenPrincipal.Img,
                IDImagenPrincipal = prod.ImagenPrincipal.IDImagen
            }), sku => sku.IDProductoEmpresa, img => img.IDProductoEmpresa, (sku, img) => new
            {
                IDSKUEmpresa = sku.IDSKUEmpresa,
                ImagenPrincipal = img.ImagenPrincipal,
                IDImagen = img.IDImagenPrincipal

            }).ToList().Select(x => new
            {
                IDSKUEmpresa = x.IDSKUEmpresa,
                Imagen = new Imagen()
                {
                    IDImagen = x.IDImagen,
                    Img = x.ImagenPrincipal
                }
            }).ToDictionary(x => x.IDSKUEmpresa, x => x.Imagen);


        }

        /// <summary>
        /// Maps each SKU on the order's invoice to a pair of (quantity truncated to int, invoice
        /// line ID). The order and its invoice must exist, and ToDictionary requires each SKU to
        /// appear on only one invoice line.
        /// </summary>
        public Dictionary<long, Tuple<int, long>> GetTotalAmounts(EntityID<OrdenWeb> IDOrdenWeb)
        {
            OrdenWeb idfactura = Context.EmptyOrdenWebSet.Where(x => x.IDOrdenWeb == IDOrdenWeb.ID).FirstOrDefault();
            return Context.EmptyFacturaSet.Include(x => x.Lineas).Where(x => x.IDDocumento == idfactura.IDFactura).FirstOrDefault().Lineas.ToDictionary(x => x.IDSKUEmpresa, x => new Tuple<int, long>((int)x.Cantidad, x.IDFacturaLinea));
        }

        /// <summary>
        /// Changes only the pickup branch and stages it without saving; the order must exist.
        /// </summary>
        public void SaveWebOrderPickupBranch(EntityID<OrdenWeb> idorden, EntityID<Sucursal> idsucursal)
        {
            OrdenWeb orden = Context.EmptyOrdenWebSet.Where(x => x.IDOrdenWeb == idorden.ID).FirstOrDefault();
            orden.IDSucursalRetiro = idsucursal.ID;
            Context.ApplyChanges(orden);
        }

        /// <summary>
        /// Uses the same projection and zero/false defaults as LoadWebOrderLines but returns the
        /// list instead of attaching it, so the OrdenWeb back reference is left unset.
        /// </summary>
        public List<OrdenWebLineaSelectionData> GetOrderWebLines(EntityID<OrdenWeb> idordenWeb)
        {
            IQueryable<OrdenWebLinea> selectedlines = Context.GetEmptyOrdenWebLineaSet().Include(x => x.OrdenWeb).Include(x => x.OrdenWeb.Factura).Where(x => x.IDOrdenWeb == idordenWeb.ID);

            return selectedlines.Select(x => new OrdenWebLineaSelectionData()
            {
                IDOrdenWeb = x.IDOrdenWeb,
                Cantidad = x.Cantidad,
                DistanciaPickup = x.DistanciaPickup,
                SucursalOrigen = new SucursalSelectionData()
                {
                    ID = x.IDSucursalOrigen.HasValue ? x.IDSucursalOrigen.Value : 0,
                    Nombre = x.Sucursal.Nombre,
                },
                SKUEmpresa = new SKUEmpresaSelectionData()
                {
                    ID = x.IDSKUEmpresa,
                },
                RequiereAtencion = x.RequiereAtencion != null ? x.RequiereAtencion.Value : false,
                Dato4 = x.Dato4 != null ? x.Dato4 : "",
                OrdenLineaComentario = x.OrdenLineaComentario,
                IDOrdenWebLinea = x.IDOrdenWebLinea,
                IDRemito = x.IDRemito != null ? x.IDRemito.Value : 0,
                MailCliente = x.OrdenWeb.Factura.Cliente.Email,
                Alertado = x.Alertado != null ? x.Alertado.Value : false,
            }).ToList();
        }
        /// <summary>
        /// Reconciles an order's remitos with an edited set of lines in two passes. First, every
        /// stored line flagged RequiereAtencion is deleted, and its quantity is subtracted from the
        /// matching remito line, removing lines that drop to zero and remitos left empty. Then each
        /// new line, with ID 0, is placed on a remito from its origin branch's sales deposit, or on
        /// a new remito created through the facade. Changes are saved repeatedly along the way.
        /// </summary>
        public void UpdateRemitosOMS(EntityID<OrdenWeb> idordenweb, List<OrdenWebLinea> lineas, CommonFacade facade, List<CategoriaProducto> categorias, EntityID<Sucursal> IDSucursalDestino)
        {
            // The connection is opened explicitly so it stays open across the many SaveChanges
            // calls below; Entity Framework does not close a connection it did not open itself.
            if (Context.Connection.State != System.Data.ConnectionState.Open)
            {
                Context.Connection.Open();
            }
            if (idordenweb == null)
            {
                throw new ErrorDeProgramacionException("IDOrdenWeb es null en UpdateRemitosOMS");
            }

            try
            {
                // A line counts as new only when its IDOrdenWebLinea is 0.
                List<OrdenWebLinea> nuevaslineas = lineas.Where(x => x.IDOrdenWebLinea == 0).ToList();

                //Si la linea no tiene ID es una linea nueva en la orden web. Por otro lado, siempre llegan CON ID las lineas que no tenían remito
                //Podríamos tener una linea después que no tiene remito. Específicamente, cuando hubo un rechazo total en la orden web



                List<long?> remitosAsociadosIDs = lineas.Select(x => x.IDRemito).ToList();

                // Only stored lines flagged RequiereAtencion are replaced; the order's other
                // stored lines are not touched.
                List<OrdenWebLinea> lineasAnteriores = Context.EmptyOrdenWebLineaSet.Where(x => x.IDOrdenWeb == idordenweb.ID && x.RequiereAtencion != null && x.RequiereAtencion.Value).ToList();

                // Only remitos referenced by the incoming lines are loaded. A flagged stored line
                // whose remito no incoming line references finds no remito below, and is deleted
                // without any remito quantity being adjusted.
                List<Remito> remitos = Context.EmptyRemitoSet.Include(x => x.Lineas).Where(x => remitosAsociadosIDs.Contains(x.IDDocumento)).ToList();

                foreach (OrdenWebLinea lineaanterior in lineasAnteriores)
                {
                    Remito remito = remitos.Where(x => x.IDDocumento == lineaanterior.IDRemito).FirstOrDefault();
                    if (remito != null)
                    {
                        RemitoLinea remitolinea = remito.Lineas.Where(x => x.IDSKUEmpresa == lineaanterior.IDSKUEmpresa).FirstOrDefault();
                        // Example: a remito line with CantidadEnviar 5 and a stored line of 5
                        // drops to 0 and is deleted; with a stored line of 3 it keeps 2. Cantidad
                        // must be set on the stored line.
                        remitolinea.CantidadEnviar -= lineaanterior.Cantidad.Value;
                        if (remitolinea.CantidadEnviar <= 0)
                        {
                            Context.DeleteObject(remitolinea);
                        }

                    }

                    bool seborro = false;
                    // The order line is deleted and saved before BorrarRemito runs, so it no
                    // longer points at the remito when the facade removes it.
                    if (remito != null && remito.Lineas.Count == 0)
                    {
                        Context.DeleteObject(lineaanterior);
                        Context.SaveChanges();
                        facade.BorrarRemito(remito.GetEntityID(), CallerUser.GetEntityID(), false);
                        seborro = true;
                    }

                    // The flag keeps a line already deleted in the empty-remito branch from being
                    // deleted a second time.
                    if (!seborro)
                    {
                        Context.DeleteObject(lineaanterior);
                    }

                }

                // The removals are saved before new lines are placed, so the remito queries in the
                // next loop see the reduced quantities.
                Context.SaveChanges();

                //Como mucho cambio el contenido de los remitos creados en estos dos ciclos habría que volver a buscarlos.

                foreach (OrdenWebLinea nuevalinea in nuevaslineas)
                {
                    // The remitos are reloaded on every pass because earlier passes assign
                    // IDRemito on new lines inside lineas. Example: two new lines from the same
                    // branch with no remito; the first creates remito R and sets its IDRemito to
                    // R, and the second pass reloads R and adds to it instead of creating another
                    // one.
                    remitosAsociadosIDs = lineas.Select(x => x.IDRemito).ToList();

                    remitos = Context.EmptyRemitoSet.Include(x => x.Lineas).Where(x => remitosAsociadosIDs.Contains(x.IDDocumento)).ToList();

                    // Any remito ID carried by the incoming line is cleared, and the line is saved
                    // once without a remito, before a remito is chosen for it.
                    nuevalinea.IDRemito = null;
                    Context.ApplyChanges(nuevalinea);
                    Context.SaveChanges();
                    // El remito se busca por el depósito de ventas de la sucursal de origen
                    Sucursal sucursalOrigen = Context.EmptySucursalSet.FirstOrDefault(x => x.IDSucursal == nuevalinea.IDSucursalOrigen);
                    // Remitos are matched by their origin deposit against the sales deposit of the
                    // line's origin branch; the branch must exist.
                    long? depositoDestino = sucursalOrigen.IDDepositoVentas;
                    Remito remitoMismaSucursal = remitos.FirstOrDefault(x => x.IDDepositoOrigen == depositoDestino);

                    if (remitoMismaSucursal != null)
                    {
                        // The remito line for the same SKU is read from the database, not from the
                        // loaded remito, so lines added in earlier passes are found.
                        RemitoLinea remitolinea = Context.EmptyRemitoLineaSet.Where(x => x.IDRemito == remitoMismaSucursal.IDDocumento && x.IDSKUEmpresa == nuevalinea.IDSKUEmpresa).FirstOrDefault();
                        if (remitolinea != null)
                        {
                            // An existing SKU line absorbs the new quantity and the order line
                            // takes its remito; this branch only stages both changes.
                            remitolinea.CantidadEnviar += nuevalinea.Cantidad.Value;
                            nuevalinea.IDRemito = remitolinea.IDRemito;
                            Context.ApplyChanges(remitolinea);
                            Context.ApplyChanges(nuevalinea);
                        }
                        else
                        {
                            // A remito line for a new SKU is created with PrecioUnitario 0 and the
                            // line's quantity, and is saved right away.
                            RemitoLinea linea = new RemitoLinea()
                            {
                                IDRemito = remitoMismaSucursal.IDDocumento,
                                IDSKUEmpresa = nuevalinea.IDSKUEmpresa,
                                CantidadEnviar = nuevalinea.Cantidad.Value,
                                PrecioUnitario = 0
                            };

                            nuevalinea.IDRemito = remitoMismaSucursal.IDDocumento;

                            Context.ApplyChanges(linea);
                            Context.ApplyChanges(nuevalinea);
                            Context.SaveChanges();
                        }
                    }
                    else
                    {
                        // A line sourced at the destination branch, with no remito from its origin
                        // deposit, is left without a remito and no remito is created for it.
                        if (nuevalinea.IDSucursalOrigen != IDSucursalDestino.ID)
                        {
                            QueryHelper helper = new QueryHelper();
                            OrdenWeb ordenWeb = Context.EmptyOrdenWebSet.Where(x => x.IDOrdenWeb == nuevalinea.IDOrdenWeb).FirstOrDefault();
                            // A remito is created for this single line, from its origin branch to
                            // the destination, with the order's tracking number. It is saved
                            // through the facade before its IDDocumento is copied to the line.
                            Remito nuevoRemito = facade.CreateRemitoOrdenWeb(new EntityID<OrdenWeb>(nuevalinea.IDOrdenWeb), new EntityID<Sucursal>((int)nuevalinea.IDSucursalOrigen.Value), IDSucursalDestino, new List<OrdenWebLinea>() { nuevalinea }, helper, categorias, false, ordenWeb.NumeroTracking);
                            facade.SaveRemito(nuevoRemito);
                            nuevalinea.IDRemito = nuevoRemito.IDDocumento;
                            Context.ApplyChanges(nuevalinea);
                            Context.SaveChanges();
                        }
                    }

                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Finds the order that owns the remito and re-derives its state from all of its remitos.
        /// Every remito CONFIRMADO plus OrderWebComplete gives PRONTO_RETIRO; any remito past NUEVO
        /// gives ASIGNADO; otherwise the state is unchanged. The tuple is ("", false, false) unless
        /// the order became PRONTO_RETIRO, in which case it carries the client email or "", true,
        /// and whether TipoPickup is 0. The change is staged only.
        /// </summary>
        public Tuple<string, bool, bool> UpdateEstadoOrdenWebEnCambioRemito(EntityID<Remito> idremito)
        {

            Tuple<string, bool, bool> userInfo = new Tuple<string, bool, bool>("", false, false);

            // FirstOrDefault on a long yields 0 when no order line references the remito.
            long ordenid = Context.EmptyOrdenWebLineaSet.Where(x => x.IDRemito == idremito.ID).Select(x => x.IDOrdenWeb).FirstOrDefault();
            IQueryable<long?> idremitos = Context.EmptyOrdenWebLineaSet.Where(x => x.IDOrdenWeb == ordenid).Select(x => x.IDRemito).Distinct();
            IQueryable<Remito> remitos = Context.EmptyRemitoSet.Where(x => idremitos.Contains(x.IDDocumento));


            OrdenWeb orden = Context.EmptyOrdenWebSet.Where(x => x.IDOrdenWeb == ordenid).Include(x => x.Factura).Include(x => x.Factura.Cliente).FirstOrDefault();
            // All is true on an empty set, so an order whose lines reference no remito enters this
            // branch.
            if (remitos.All(y => y.tEstado == (byte)EstadoRemito.CONFIRMADO))
            {
                // OrderWebComplete adds the check that every line without a remito is reserved, so
                // confirmed remitos alone do not mark the order ready.
                bool ordenwebaceptada = OrderWebComplete(new EntityID<OrdenWeb>(orden.IDOrdenWeb));

                if (ordenwebaceptada)
                {
                    orden.Estado = (int)OrdenWebEstado.PRONTO_RETIRO;
                    if (orden.Factura.Cliente != null)
                    {
                        userInfo = new Tuple<string, bool, bool>(orden.Factura.Cliente.Email, true, orden.TipoPickup == 0);
                    }
                    else
                    {
                        userInfo = new Tuple<string, bool, bool>("", true, orden.TipoPickup == 0);

                    }

                }
            }
            else if (remitos.Any(z => z.tEstado != (byte)EstadoRemito.NUEVO))
            {
                orden.Estado = (int)OrdenWebEstado.ASIGNADO;
            }

            Context.ApplyChanges(orden);

            return userInfo;
        }

        /// <summary>
        /// Maps every branch ID to its (latitude, longitude) pair; either coordinate may be null.
        /// </summary>
        public Dictionary<long, Tuple<decimal?, decimal?>> GetBranchUbication()
        {
            return Context.EmptySucursalSet.ToDictionary(x => x.IDSucursal, y => new Tuple<decimal?, decimal?>(y.UbicacionLatitud, y.UbicacionLongitud));
        }

        /// <summary>
        /// Copies the received quantities of a remito onto its order's final remito, without
        /// saving. Matching SKUs are added together, other SKUs become new lines with
        /// PrecioUnitario 0. When the order has no final remito it returns with nothing changed.
        /// </summary>
        public void AgregarLineaRemitoFinalOrdenWeb(EntityID<Remito> remitoID)
        {
            Remito remitoRecepcionadoCompleto = Context.EmptyRemitoSet.Include(x => x.Lineas).Where(x => x.IDDocumento == remitoID.ID).FirstOrDefault();
            OrdenWeb ordenWeb = Context.EmptyOrdenWebSet.Where(x => x.IDOrdenWeb == remitoRecepcionadoCompleto.IDOrdenWeb).FirstOrDefault();
            Remito remitoFinalDeOrden = Context.EmptyRemitoSet.Where(x => x.IDDocumento == ordenWeb.IDRemitoFinal).FirstOrDefault();
            long idsucursalOrigen = Context.EmptyDepositoSet.Where(x => x.IDDeposito == remitoRecepcionadoCompleto.IDDepositoOrigen).Select(x => x.IDSucursal).FirstOrDefault();
            if (remitoFinalDeOrden != null)
            {
                long idsucursalDestino = Context.EmptyDepositoSet.Where(x => x.IDDeposito == remitoFinalDeOrden.IDDepositoDestino).Select(x => x.IDSucursal).FirstOrDefault();
            }
            else
            {
                return;
            }

            // The new lines are projected into a list before the loop and point at the final
            // remito; CantidadEnviada is truncated to int.
            foreach (RemitoLinea line in remitoRecepcionadoCompleto.Lineas.Select(x => new RemitoLinea()
            {
                IDRemito = remitoFinalDeOrden.IDDocumento,
                IDSKUEmpresa = x.IDSKUEmpresa,
                CantidadEnviar = (int)x.CantidadEnviada,
                PrecioUnitario = 0,
            }).ToList())
            {
                // Example: the final remito holds SKU 10 with 4 units and the received remito sent
                // 3 of SKU 10 and 2 of SKU 11; SKU 10 becomes 7 and SKU 11 is added with 2.
                if (remitoFinalDeOrden.Lineas.Any(x => x.IDSKUEmpresa == line.IDSKUEmpresa))
                {
                    RemitoLinea updateline = remitoFinalDeOrden.Lineas.Where(x => x.IDSKUEmpresa == line.IDSKUEmpresa).FirstOrDefault();
                    updateline.CantidadEnviar += line.CantidadEnviar;
                    Context.ApplyChanges(updateline);

                }
                else
                {
                    Context.ApplyChanges(line);
                }
            }

        }

        /// <summary>
        /// Returns null when the order has no final remito; the order itself must exist.
        /// </summary>
        public EntityID<Remito> GetRemitoFinalOrdenWeb(EntityID<OrdenWeb> IDOrdenWeb)
        {
            OrdenWeb orden = Context.EmptyOrdenWebSet.Where(x => x.IDOrdenWeb == IDOrdenWeb.ID).FirstOrDefault();
            if (orden.IDRemitoFinal.HasValue)
                return new EntityID<Remito>(orden.IDRemitoFinal.Value);
            else
                return null;
        }

        /// <summary>
        /// Stages the order only when no order exists yet for the same invoice; a second order for
        /// an already linked invoice is ignored without an error.
        /// </summary>
        public void SaveWebOrder(OrdenWeb orden)
        {
            if (!Context.GetEmptyOrdenWebSet().Any(x => x.IDFactura == orden.IDFactura))
            {
                Context.ApplyChanges(orden);
            }
        }

        /// <summary>
        /// For each order, returns a comma-separated list of the branches it is waiting on, or an
        /// empty string when it waits on none. A remito's origin branch is listed while the remito
        /// is in any state other than CONFIRMADO, RESUELTO or RECEPCIONADO_CON_DIF. For
        /// RECEPCIONADO_CON_DIF the remito's destination branch is listed instead, and the pickup
        /// branch is added when lines without a remito are unreserved.
        /// </summary>
        public Dictionary<long, String> GetEsperandoStatus(List<EntityID<OrdenWeb>> ordenwebIDs)
        {
            Dictionary<long, String> ret = new Dictionary<long, string>();

            foreach (EntityID<OrdenWeb> idorden in ordenwebIDs)
            {
                // An unknown ID gets an error text instead of the exception that
                // GetOrdenWebEstados would throw.
                if (!Context.EmptyOrdenWebSet.Any(x => x.IDOrdenWeb == idorden.ID))
                {
                    ret[idorden.ID] = "Error: No se puede determinar el estado de la orden";
                    continue;
                }

                Dictionary<long, Tuple<EstadoRemito, long>> remitosPorSucursal = GetOrdenWebEstados(idorden).ToDictionary(x => x.IDSucursalOrigen, x => new Tuple<EstadoRemito, long>(x.EstadoRemito, x.IDRemito));

                // True when some line without a remito is not reserved; the pickup branch is then
                // added to the waiting list below.
                bool reenviable = SucursalDestinoLineasSinReservar(idorden);
                Sucursal sucursalRetiro = Context.EmptyOrdenWebSet.Include(x => x.SucursalRetiro).Where(x => x.IDOrdenWeb == idorden.ID).FirstOrDefault().SucursalRetiro;
                string result = "";
                foreach (long branchID in remitosPorSucursal.Keys)
                {
                    EstadoRemito status = remitosPorSucursal[branchID].Item1;
                    long idremito = remitosPorSucursal[branchID].Item2;

                    string nombreSucursal = Context.EmptySucursalSet.Where(x => x.IDSucursal == branchID).FirstOrDefault().Nombre;

                    // CONFIRMADO and RESUELTO add nothing; any other state except
                    // RECEPCIONADO_CON_DIF adds the origin branch name.
                    switch (status)
                    {
                        case EstadoRemito.CONFIRMADO:
                        case EstadoRemito.RESUELTO:
                            break;
                        default:
                            if (status != EstadoRemito.RECEPCIONADO_CON_DIF)
                            {
                                result = result + nombreSucursal + ",";
                            }
                            break;
                    }

                    // A remito received with differences is listed under its destination branch,
                    // read through the destination deposit.
                    if (status == EstadoRemito.RECEPCIONADO_CON_DIF)
                    {
                        Remito remitoEnviado = Context.EmptyRemitoSet.Include(x => x.DepositoDestino).Where(x => x.IDDocumento == idremito).FirstOrDefault();
                        Deposito netoEnviado = Context.EmptyDepositoSet.Include(x => x.Sucursal).Where(x => x.IDDeposito == remitoEnviado.IDDepositoDestino).FirstOrDefault();
                        result = result + netoEnviado.Sucursal.Nombre + ",";
                    }
                }

                if (reenviable && sucursalRetiro != null)
                {
                    result = result + sucursalRetiro.Nombre + ",";
                }

                // The trailing comma is dropped and repeats removed. Example: "A,B,A," becomes
                // "A,B,A" and then "A,B".
                if (result.Length > 0)
                {
                    ret[idorden.ID] = result.Remove(result.Length - 1);
                    ret[idorden.ID] = RemoveDuplicatesEsperandoStatus(ret[idorden.ID]);
                }
                else
                {
                    ret[idorden.ID] = "";
                }
            }
            return ret;
        }

        /// <summary>
        /// Distinct keeps the first occurrence of each name, so the order of first appearance is
        /// preserved.
        /// </summary>
        private string RemoveDuplicatesEsperandoStatus(string status)
        {
            string[] allEntries = status.Split(',').Distinct().ToArray();
            return string.Join(",", allEntries);
        }

        /// <summary>
        /// Throws for an unknown order. It returns an empty list for FINALIZADA, CANCELADA or
        /// PENDIENTE orders, when no line has a remito, or when none of the referenced remitos
        /// exist. Otherwise it gives one entry per distinct pair of origin branch and remito.
        /// </summary>
        public List<OrdenWebEstadoLineasDTO> GetOrdenWebEstados(EntityID<OrdenWeb> entityID)
        {
            if (!Context.EmptyOrdenWebSet.Any(x => x.IDOrdenWeb == entityID.ID))
            {
                throw new ErrorDeProgramacionException("Se intentó obtener un estado de una orden cuyo ID no existe");
            }
            OrdenWeb orden = Context.EmptyOrdenWebSet.Where(x => x.IDOrdenWeb == entityID.ID).Include(x => x.OrdenWebLineas).FirstOrDefault();
            if (orden.Estado == (byte)OrdenWebEstado.FINALIZADA || orden.Estado == (byte)OrdenWebEstado.CANCELADA || orden.Estado == (byte)OrdenWebEstado.PENDIENTE)
            {
                return new List<OrdenWebEstadoLineasDTO>();
            }
            // The lines are already in memory, so Distinct compares the anonymous pairs by value.
            // Pairs without a remito stay in the list.
            var lineasPorSucursal = orden.OrdenWebLineas.Select(x => new { x.IDSucursalOrigen, x.IDRemito }).Distinct();
            IEnumerable<long?> idsremito = lineasPorSucursal.Where(x => x.IDRemito.HasValue).Select(x => x.IDRemito);

            if (idsremito.Count() == 0)
            {
                return new List<OrdenWebEstadoLineasDTO>();
            }



            // Remito states are loaded once, keyed by remito ID, for the lookups in the loop.
            Dictionary<long, int> remitosPorID = Context.EmptyRemitoSet.Where(x => idsremito.Contains(x.IDDocumento)).ToList().ToDictionary(x => x.IDDocumento, x => (int)x.tEstado);
            if (remitosPorID.Count() == 0)
            {
                return new List<OrdenWebEstadoLineasDTO>();
            }
            List<OrdenWebEstadoLineasDTO> retorno = new List<OrdenWebEstadoLineasDTO>();
            foreach (var item in lineasPorSucursal)
            {
                // Pairs without a remito get IDRemito 0, and the fallback 0 is cast as their
                // state. IDSucursalOrigen must be set on every line.
                OrdenWebEstadoLineasDTO lineaDTO = (new OrdenWebEstadoLineasDTO()
                {
                    IDSucursalOrigen = item.IDSucursalOrigen.Value,
                    EstadoRemito = (EstadoRemito)remitosPorID.GetValue(item.IDRemito.HasValue ? item.IDRemito.Value : 0, 0),
                    IDRemito = item.IDRemito.HasValue ? item.IDRemito.Value : 0
                });
                retorno.Add(lineaDTO);
            }

            return retorno;
        }

        /// <summary>
        /// Returns the active orders, those not CANCELADA, PENDIENTE or FINALIZADA, either for
        /// every branch or for one branch as pickup or line origin. Each order carries its per-line
        /// remito states. GetOrdenWebEstados runs its own queries for every order, and
        /// IDSucursalRetiro must be set on each.
        /// </summary>
        public List<OrdenWebEstadoDTO> GetEstadosGenerales(EntityID<Sucursal> idsucursal, bool todasSucursales)
        {

            IQueryable<OrdenWeb> ordenes = null;

            if (!todasSucursales)
            {
                ordenes = Context.EmptyOrdenWebSet.Include(x => x.OrdenWebLineas).Where(x => (x.IDSucursalRetiro == idsucursal.ID || x.OrdenWebLineas.Any(y => y.IDSucursalOrigen == idsucursal.ID)) && (x.Estado != (byte)OrdenWebEstado.CANCELADA && x.Estado != (byte)OrdenWebEstado.PENDIENTE && x.Estado != (byte)OrdenWebEstado.PENDIENTE && x.Estado != (byte)OrdenWebEstado.FINALIZADA));//Es a lo sumo uno con pcikup o la del sucursalOrigen de la OrdenWebLinea
            }
            else
            {
                ordenes = Context.EmptyOrdenWebSet.Include(x => x.OrdenWebLineas).Where(x => x.Estado != (byte)OrdenWebEstado.CANCELADA && x.Estado != (byte)OrdenWebEstado.PENDIENTE && x.Estado != (byte)OrdenWebEstado.PENDIENTE && x.Estado != (byte)OrdenWebEstado.FINALIZADA);//Es a lo sumo uno con pcikup o la del sucursalOrigen de la OrdenWebLinea
            }

            List<OrdenWebEstadoDTO> retorno = new List<OrdenWebEstadoDTO>();
            // The query executes as the loop enumerates it.
            foreach (OrdenWeb orden in ordenes)
            {
                OrdenWebEstadoDTO orderDTO = new OrdenWebEstadoDTO()
                {
                    EstadoOrdenWeb = orden.EstadoString,
                    tEstado = orden.Estado,
                    NroOrdenWeb = orden.NumeroTracking,
                    LineasEstadoOrdenWeb = GetOrdenWebEstados(new EntityID<OrdenWeb>(orden.IDOrdenWeb)),
                    IDSucursalRetiro = orden.IDSucursalRetiro.Value,
                    IDOrdenWeb = orden.IDOrdenWeb
                };
                retorno.Add(orderDTO);
            }
            return retorno;
        }



        /// <summary>
        /// Evalúa si una línea de orden web tiene reenviar habilitado. Puede darse que esto pase cuando la cantidad de Reservado es de a lo sumo 0 y la cantidad de Stock es menor a la requerida.
        /// Si hay una sola línea con esta característica el resultado es true, y se debe reenviar el pedido a otra sucursal.
        /// La mayorística no sirve porque no tiene stock nunca.
        /// Si no hay ninguna línea de esta forma eso no significa que el pedido esté aceptado completamente, significa que tiene tantos reservados como stock disp.
        /// Si todas las líneas tienen cantidad reservado de 0 estaríamos en un caso de pedido rechazado.
        /// Si todas las líneas tienen todos reservados el estado está por verse.
        /// </summary>
        /// <param name="entityID">ID de la orden</param>
        /// <returns></returns>
        public bool SucursalDestinoLineasSinReservar(EntityID<OrdenWeb> entityID)
        {
            if (!Context.EmptyOrdenWebSet.Any(x => x.IDOrdenWeb == entityID.ID))
            {
                throw new ErrorDeProgramacionException("Se intentó obtener un estado de una orden cuyo ID no existe");
            }

            // Orders that are PENDIENTE, FINALIZADA or CANCELADA are never reported as reenviable.
            if (!Context.EmptyOrdenWebSet.Any(x => x.IDOrdenWeb == entityID.ID && x.Estado != (byte)OrdenWebEstado.PENDIENTE && x.Estado != (byte)OrdenWebEstado.FINALIZADA && x.Estado != (byte)OrdenWebEstado.CANCELADA))
            {
                return false;
            }

            /*
                No es evaluable mientras la orden web esté en carrito. Siempre daría reenviables o no reenviables. -Entre otras cosas, una forma de saber si el estado es reenviable o no es mirar el estado de todas las líneas para ver si alguna tiene FC < Disponible. Esto no está dado mientras la orden está en carrito.
                No tiene sentido revisar estados de compra y hacer reenviable si la orden está terminada de retirar. 
                No tiene sentido revisar estados de compra si la orden está rechazada.
            
             */



            var lineasOrigenSinReservar = Context.EmptyOrdenWebSet
            .Include(x => x.OrdenWebLineas)
            .FirstOrDefault(x => x.IDOrdenWeb == entityID.ID)
            .OrdenWebLineas
            .Select(x => new { x.IDSucursalOrigen, x.Reservado, x.IDRemito })
            .Distinct()
            .Where(x => !x.IDRemito.HasValue)
            .Select(x => new { x.IDSucursalOrigen, x.Reservado });

            if (lineasOrigenSinReservar == null)
            {
                return false;
            }

            // True when at least one line without a remito has Reservado null or false. Example:
            // lines without remito from branches 2 and 5, reserved true and null, give true; both
            // true gives false.
            if (lineasOrigenSinReservar.Count() > 0)
            {
                if (lineasOrigenSinReservar.Any(x => !x.Reservado.HasValue || (x.Reservado.HasValue && !x.Reservado.Value)))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Loads the orders whose IDs are given, with their lines; IDs with no matching order are
        /// simply absent from the result.
        /// </summary>
        public List<OrdenWeb> GetOrdenesWebAsociadas(IEnumerable<EntityID<OrdenWeb>> idOrden)
        {
            IEnumerable<long> ids = idOrden.Select(x => x.ID);

            return Context.EmptyOrdenWebSet.Where(x => ids.Contains(x.IDOrdenWeb)).Include(x => x.OrdenWebLineas).ToList();

        }

    }
}

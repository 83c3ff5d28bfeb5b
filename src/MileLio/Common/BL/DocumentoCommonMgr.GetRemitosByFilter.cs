/*
 * Loads Remito rows as RemitoSelectionData, either by an explicit ID list or by a set of optional
 * filters, and then fills in related data. The main query is projected and run once. The deposit,
 * document type, invoice, user, client, address and SKU IDs it returns are then collected, and
 * each group is fetched with one Contains query into a dictionary keyed by ID. A single pass over
 * the results copies names, codes and addresses from those dictionaries onto each remito and its
 * lines. CFE data reuses the filtered query as a subquery, and extra barcodes are loaded only when
 * exactly one ID was requested.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.SqlServer;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Interfaces;

namespace MileLio.Common.BL
{
    public partial class DocumentoCommonMgr : BLManager
    {
        public List<RemitoSelectionData> GetRemitosByFilter(List<Int64> remitosID, EntityID<Sucursal> idSucursalOrigen = null, EntityID<Deposito> idDepositoOrigen = null, EntityID<Sucursal> idsucursalDestino = null, EstadoRemito? estado = null, DateTime? desde = default, DateTime? hasta = default, EntityID<Cliente> idCliente = null, EntityID<TipoDocumento> tipoDocID = null, string numeroSerie_Lote = null, EntityID<Deposito> idDepositoDestino = null, bool pendientesDeFacturar = false)
        {
            // Both date bounds are normalized before the query is built, because the date filter
            // captures the resulting values rather than the raw arguments.
            desde = DateTimeUtil.GetDateFloorOrMinDate(desde);
            hasta = DateTimeUtil.GetDateCeilingOrMaxDate(hasta);

            // The starting set is narrowed by FilterEmpresaAndBorrados for the current Empresa
            // before any argument filter is applied, so both branches below share that scope.
            IQueryable<Remito> query = Context.EmptyRemitoSet.FilterEmpresaAndBorrados(Empresa)
                        .Select(x => x);

            // A non-empty ID list takes precedence: every other filter, including the date range,
            // is ignored in that case. A null or empty list falls through to the filtered search.
            if (remitosID != null && remitosID.Any())
            {
                query = query.Where(x => remitosID.Contains(x.IDDocumento));
            }
            else
            {
                // Rows with a null FechaDocumento pass both conditions, so undated remitos are
                // always included regardless of the range.
                query = query.Where(x => (x.FechaDocumento == null || x.FechaDocumento >= desde)
                                      && (x.FechaDocumento == null || x.FechaDocumento <= hasta));

                if (tipoDocID != null)
                {
                    query = query.Where(x => x.IDTipoDocumento == tipoDocID.ID);
                }
                // The enum is compared through its int value against the stored tEstado column.
                if (estado != null)
                {
                    query = query.Where(x => x.tEstado == (int)estado);
                }

                if (idSucursalOrigen != null)
                {
                    query = query.Where(x => x.IDSucursal == idSucursalOrigen.ID);
                }

                if (idDepositoOrigen != null)
                {
                    // The non-null DepositoOrigen check means only remitos that actually have an
                    // origin deposit can match.
                    query = query.Where(x => x.DepositoOrigen != null
                                          && x.IDDepositoOrigen == idDepositoOrigen.ID);
                }
                if (idsucursalDestino != null)
                {
                    // The destination branch is matched through the destination deposit's
                    // IDSucursal, so remitos without a DepositoDestino are excluded whenever this
                    // filter is set.
                    query = query.Where(x => x.DepositoDestino != null
                                            && x.DepositoDestino.IDSucursal == idsucursalDestino.ID);
                }
                if (idCliente != null)
                {
                    query = query.Where(x => x.IDCliente == idCliente.ID);
                }
                // This is a substring match on TextoLote. A remito matches if any one of its lines
                // contains the text, for example "A12" matches a line with "LOTE-A12-3".
                if (!numeroSerie_Lote.IsNullOrWhiteSpace())
                {
                    query = query.Where(x => x.Lineas.Any(y => y.TextoLote.Contains(numeroSerie_Lote)));
                }
                // Only remitos that are not linked to any invoice remain.
                if (pendientesDeFacturar)
                {
                    query = query.Where(x => x.IDFactura == null);
                }
                if (idDepositoDestino != null)
                {
                    query = query.Where(x => x.DepositoDestino != null
                                          && x.IDDepositoDestino == idDepositoDestino.ID);
                }
            }

            // The projection runs as one query, and ToList materializes it. Later steps work only
            // on these objects and the dictionaries built from their IDs. The casts to DateTime?
            // and Int64? let a missing OrdenAnulacion or Pedido come back as null. IDMoneda falls
            // back to 0. The preprinted form fields take the first Formularios entry, or null when
            // there is none.
            var result = query.Select(x => new RemitoSelectionData
            {
                ID = x.IDDocumento,
                VersionApp = x.VersionApp,
                SerieInterna = x.SerieInterna,
                NumeroInterno = x.NumeroInterno,
                FechaDocumento = x.FechaDocumento,
                IDMoneda = x.IDMoneda ?? 0,
                IDTipoDocumento = x.IDTipoDocumento,
                Anulado = (DateTime?)x.OrdenAnulacion.Fecha,
                Moneda = x.Moneda.Nombre,
                MonedaSimbolo = x.Moneda.Simbolo,
                NumeroPreImpresoFormVia1 = (x.Formularios.FirstOrDefault() == null) ? (Int64?)null : x.Formularios.FirstOrDefault().NumeroPreImp,
                SeriePreImpresaFormVia1 = (x.Formularios.FirstOrDefault() == null) ? (string)null : x.Formularios.FirstOrDefault().SeriePreImp,

                IDDepositoOrigen = x.IDDepositoOrigen,
                IDDepositoDestino = x.IDDepositoDestino,
                IDCliente = x.IDCliente,
                IdUsuarioConfirmacion = x.IDUsuarioConfirmacion,
                IdUsuarioSalida = x.IDUsuarioSalida,
                IDDireccion = x.IDDireccionDestino,
                Descripcion = x.Descripcion,
                FechaEnviar = x.FechaEnviar,
                EstadoRemito = (EstadoRemito)x.tEstado,
                PedidoSerie = x.Pedido.SerieInterna,
                PedidoNumero = (Int64?)x.Pedido.NumeroInterno,
                CreadoEnDestino = x.CreadoEnDestino,
                IDFactura = x.IDFactura,
                FechaConfirmado = x.FechaConfirmado,
                FechaEntregado = x.FechaEntregado,
                FechaRecibido = x.FechaRecibido,
                FechaImpresion = x.FechaImpresion,
                FechaEstimadaArribo = x.FechaEstimadaArribo,
                Bultos = x.Bultos,
                //Detalle de las líneas
                Lineas = x.Lineas.Select(l => new RemitoSelectionData.RemitoLineaSelectionData
                {
                    ID = l.IDRemitoLinea,
                    Cantidad = l.CantidadEnviar,
                    IDSKUEmpresa = l.IDSKUEmpresa,
                    PrecioUnitario = (decimal?)l.PrecioUnitario,
                    PrecioUnitarioLista = (decimal?)l.PrecioUnitarioLista,
                    PrecioManual = l.PrecioManual,
                    Descuento1 = l.Descuento1,
                    Descuento2 = l.Descuento2,
                    TextoLote = l.TextoLote
                }),
                IDOrdenWeb = x.IDOrdenWeb,
            }).ToList();

            #region Cargo SKUsEmpresa

            // Origin and destination deposits are gathered into one ID list so a single query can
            // serve both lookups. A remito without a destination adds only its origin ID.
            var idsDepositos = result
                .Select(x => x.IDDepositoOrigen)
                .Union(result
                        .Where(x => x.IDDepositoDestino.HasValue)
                        .Select(x => x.IDDepositoDestino.Value))
                .Distinct()
                .ToList();

            // Despite its name, the dictionary built from this query is keyed by IDDeposito and is
            // used for both origin and destination. Each entry carries the deposit's branch,
            // company and address fields.
            var querySucursal = Context._EmptyDepositoSet.Where(x => idsDepositos.Contains(x.IDDeposito));

            var dictSucursalOrigenDefault = querySucursal.Select(x => new
            {
                IDDeposito = x.IDDeposito,
                DepositoNombre = x.Nombre,
                SucursalNombre = x.Sucursal.Nombre,
                IDSucursal = x.IDSucursal,
                SucursalEmpresaNroRegImpositivo = x.Sucursal.Empresa.NroRegImpositivo,
                EmpresaNombre = x.Sucursal.Empresa.RazonSocial,
                SucursalDireccionCalle = x.Sucursal.Direccion.Calle,
                SucursalDireccionNumero = x.Sucursal.Direccion.Numero,
                SucursalDireccionApto = x.Sucursal.Direccion.Apartamento,
            }).ToDictionary(x => x.IDDeposito);


            // Document types are fetched as full entities. The loop indexes this dictionary
            // directly, so every remito's IDTipoDocumento must be present here.
            var idsTiposDocumento = result.Select(x => x.IDTipoDocumento)
                                            .Distinct()
                                            .ToList();

            var tiposDocs = Context._EmptyTipoDocumentoSet
                                    .Where(x => idsTiposDocumento.Contains(x.IDTipoDocumento))
                                    .ToDictionary(x => x.IDTipoDocumento);


            // Only remitos with an invoice add IDs. The invoice's series, number and date are
            // later shown on the remito as FacturaSerieInterna, FacturaNumeroInterno and
            // FechaFacturado.
            var idsFacturas = result.Where(x => x.IDFactura != null)
                                            .Select(x => x.IDFactura.Value)
                                            .Distinct()
                                            .ToList();

            var queryFacturas = Context._EmptyDocumentoSet
                                     .Where(x => idsFacturas.Contains(x.IDDocumento));

            var dictFacturas = queryFacturas.Select(x => new
            {
                IDDocumento = x.IDDocumento,
                SerieInterna = x.SerieInterna,
                NumeroInterno = x.NumeroInterno,
                FechaDocumento = x.FechaDocumento,
            }).ToDictionary(x => x.IDDocumento);;


            // Confirmation and exit users are loaded into two separate dictionaries, although both
            // map an IDUsuario to a NombreUsuario.
            var idsUsuariosConfirmacion = result.Where(x => x.IdUsuarioConfirmacion != null)
                                                  .Select(x => x.IdUsuarioConfirmacion.Value)
                                                  .Distinct()
                                                  .ToList();

            var queryUsuariosConfirmacion = Context._EmptyUsuarioSet
                                                   .Where(x => idsUsuariosConfirmacion.Contains(x.IDUsuario));

            var dictUsuariosConfirmacion = queryUsuariosConfirmacion.Select(x => new
            {
                IDUsuario = x.IDUsuario,
                NombreUsuario = x.NombreUsuario,
            }).ToDictionary(x => x.IDUsuario);


            var idsUsuariosSalida = result.Where(x => x.IdUsuarioSalida != null)
                                            .Select(x => x.IdUsuarioSalida.Value)
                                            .Distinct()
                                            .ToList();

            var queryUsuariosSalida = Context._EmptyUsuarioSet
                                               .Where(x => idsUsuariosSalida.Contains(x.IDUsuario));

            var dictUsuariosSalida = queryUsuariosSalida.Select(x => new
            {
                IDUsuario = x.IDUsuario,
                NombreUsuario = x.NombreUsuario,
            }).ToDictionary(x => x.IDUsuario);


            // The same client ID list drives three lookups: general client data, retail-specific
            // data and wholesale-specific data. A client with no row in the retail or wholesale
            // set simply leaves those fields unset.
            var idsClientes = result.Where(x => x.IDCliente != null)
                                            .Select(x => x.IDCliente.Value)
                                            .Distinct()
                                            .ToList();

            var queryClientes = Context._EmptyClienteSet
                                            .Where(x => idsClientes.Contains(x.IDCliente));

            var dictClientes = queryClientes.Select(x => new
            {
                IDCliente = x.IDCliente,
                Nombre = x.Nombre,
                EmpresaCliente = x.EmpresaCliente,
                NumeroRegistroImpositivo = x.NumeroRegistroImpositivo,
                CategoriaClienteHabilitado = ((x.CategoriaCliente == null) ? false : x.CategoriaCliente.Habilitado),
                IDCategoriaCliente = x.IDCategoriaCliente,
            }).ToDictionary(x => x.IDCliente);


            var queryClientesRetail = Context.EmptyClienteRetailSet
                                               .Where(x => idsClientes.Contains(x.IDCliente));

            var dictClientesRetail = queryClientesRetail.Select(x => new
            {
                IDCliente = x.IDCliente,
                Nombre = x.Nombre,
                Apellido = x.Apellido,
                DocumentoIdentidad = x.DocumentoIdentidad,
                TipoDocIdentidad = x.TipoDocIdentidad.Nombre,
            }).ToDictionary(x => x.IDCliente);


            var queryClientesMayoristas = Context.EmptyClienteMayoristaSet
                                                    .Where(x => idsClientes.Contains(x.IDCliente));

            var dictClientesMayoristas = queryClientesMayoristas.Select(x => new
            {
                IDCliente = x.IDCliente,
                ListaPrecios = x.ListaPrecios.Nombre,
                TerminoPago = x.TerminoPagoDefault.Nombre,
                Codigo = x.Codigo,
            }).ToDictionary(x => x.IDCliente);


            // Categories and the client manager are created only when at least one loaded client
            // has an enabled category with an ID. The loop reads them only when
            // r.IDCategoriaCliente is non-null, which requires that same condition, so both are
            // set whenever they are used.
            List<CategoriaClienteRetail> categoriasClienteRetail = null;
            ClienteCommonMgr mgCliente = null;
            if (dictClientes.Values.Any(x => x.CategoriaClienteHabilitado && x.IDCategoriaCliente != null))
            {
                mgCliente = new ClienteCommonMgr(Context, CallerUser, Empresa, Sucursal);

                // All CategoriaClienteRetail rows are loaded, not just the ones referenced, with
                // their price lists included for GetListaPreciosCategoriaCliente.
                categoriasClienteRetail = Context
                                    .EmptyCategoriaClienteRetailSet
                                    .Include(x => x.ListaPrecio)
                                    .Include(x => x.Sucursales[0].ListaPrecio)
                                    .ToList();
            }


            var idsDirecciones = result.Where(x => x.IDDireccion != null)
                                            .Select(x => x.IDDireccion.Value)
                                            .Distinct()
                                            .ToList();

            var queryDirecciones = Context._EmptyDireccionSet
                                            .Where(x => idsDirecciones.Contains(x.IDDireccion));

            // Addresses are fetched as full entities because the loop copies eight of their
            // fields.
            var dictionaryDirecciones = queryDirecciones.ToDictionary(x => x.IDDireccion);

            // SKU IDs are collected from every line of every remito so their product data can be
            // fetched in one call.
            var idsSkusEmpresa = result.SelectMany(r => r.Lineas.Select(l => l.IDSKUEmpresa))
                                         .Distinct()
                                         .ToList();

            // This stays null when no remito has lines. The line loop then never runs, so the
            // dictionary is not read.
            Dictionary<long, SKUEmpresaSelectionData> dictSkusEmpresa = null;

            var mgProducto = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal);

            if (idsSkusEmpresa.Any())
            {
                var skusempresas = mgProducto.GetSKUsEmpresaByFilter(
                    filter: new ProductoFilterParam
                    {
                        IdsSKUsEmpresa = idsSkusEmpresa,
                        IncluirImagen = (remitosID?.Count == 1),
                    }
                );

                dictSkusEmpresa = skusempresas.ToDictionary(x => x.ID);

            }

            // This starts empty rather than null, so the TryGetValue in the loop works when no CFE
            // data is loaded.
            Dictionary<long, CFEDataSelectionData> dictCFE = new Dictionary<long, CFEDataSelectionData>();

            // CFE data is queried only if some loaded document type has EsCFE set. The filtered
            // query is embedded as a subquery, so the database selects CFE rows for the same
            // remitos without a separate ID list.
            if (tiposDocs.Any(x => x.Value.EsCFE))
            {
                dictCFE = Context.EmptyCFE_DATA
                                 .Where(x => query.Select(y => y.IDDocumento).Contains(x.IDDocumento))
                                 .Select(x => new CFEDataSelectionData
                                 {
                                     Estado = (EstadoCFE)x.tEstado,
                                     TipoCFE = x.TipoCFE,
                                     IDDocumento = x.IDDocumento,
                                     CodSeguridad = x.CodSeguridad,
                                     AutorizacionCAE = x.AutorizacionCAE,
                                     VencimientoCAE = x.VencimientoCAE,
                                     InicioCAE = x.InicioCAE,
                                     FinCAE = x.FinCAE,
                                     URLVerifTexto = x.URLVerifTexto,
                                     URLQR = x.URLQR,
                                 })
                                 .ToDictionary(x => x.IDDocumento);
            }

            // Each remito is completed from the dictionaries above. Optional references use
            // ContainsKey checks and yield null when absent, while origin deposit and document
            // type are looked up without a check.
            foreach (var r in result)
            {
                CFEDataSelectionData resCFE = null;
                if (dictCFE.TryGetValue(r.ID, out resCFE))
                {
                    r.CFEData = resCFE;
                }

                var remitoCerradoPor = r.IdUsuarioConfirmacion == null || !dictUsuariosConfirmacion.ContainsKey(r.IdUsuarioConfirmacion.Value)
                                        ? null
                                        : dictUsuariosConfirmacion[r.IdUsuarioConfirmacion.Value];
                var remitoEnviadoPor = r.IdUsuarioSalida == null || !dictUsuariosSalida.ContainsKey(r.IdUsuarioSalida.Value)
                                        ? null
                                        : dictUsuariosSalida[r.IdUsuarioSalida.Value];
                var cliente = r.IDCliente == null || !dictClientes.ContainsKey(r.IDCliente.Value)
                                        ? null
                                        : dictClientes[r.IDCliente.Value];
                var clienteRetail = r.IDCliente == null || !dictClientesRetail.ContainsKey(r.IDCliente.Value)
                                        ? null
                                        : dictClientesRetail[r.IDCliente.Value];

                // Retail-only fields are set only when the client has a retail record. Otherwise
                // they keep their default values.
                if (clienteRetail != null)
                {
                    r.ClienteApellido = clienteRetail.Apellido;
                    r.ClienteTipoDocIdentidad = clienteRetail.TipoDocIdentidad;
                    r.ClienteNroDocumento = clienteRetail.DocumentoIdentidad;
                }

                var clienteMayorista = r.IDCliente == null || !dictClientesMayoristas.ContainsKey(r.IDCliente.Value)
                                        ? null
                                        : dictClientesMayoristas[r.IDCliente.Value];

                if (clienteMayorista != null)
                {
                    r.ListaPrecioCliente = clienteMayorista.ListaPrecios;
                    r.TerminoPagoCliente = clienteMayorista.TerminoPago;
                    r.ClienteMayCodigo = clienteMayorista.Codigo;
                }

                // The category is kept only when the client's category is enabled. For example, a
                // client with IDCategoriaCliente 7 but Habilitado false gets null, and the block
                // below is skipped.
                r.IDCategoriaCliente = (cliente?.CategoriaClienteHabilitado == true) ? cliente?.IDCategoriaCliente : (long?)null;
                if (r.IDCategoriaCliente != null)
                {
                    // First throws if the category ID is not among the loaded categories. The
                    // price list is then resolved for the branch that owns the remito's origin
                    // deposit.
                    var CategoriaClienteRetail = categoriasClienteRetail.First(x => x.ID == r.IDCategoriaCliente.Value);
                    r.CatogiraCliente = CategoriaClienteRetail.Nombre;
                    var listaPrecioCategoria = mgCliente.GetListaPreciosCategoriaCliente(CategoriaClienteRetail, new EntityID<Sucursal>(dictSucursalOrigenDefault[r.IDDepositoOrigen].IDSucursal));
                    if (listaPrecioCategoria != null)
                    {
                        r.IDListaPreciosCategoriaCliente = listaPrecioCategoria.ID;
                        r.ListaPreciosCategoriaClienteNombre = listaPrecioCategoria.Nombre;
                    }
                }

                // The origin deposit must have been loaded. The indexer throws
                // KeyNotFoundException otherwise, while a missing destination only leaves the
                // destination fields null.
                var sucOrigen = dictSucursalOrigenDefault[r.IDDepositoOrigen];
                var sucDestino = r.IDDepositoDestino == null || !dictSucursalOrigenDefault.ContainsKey(r.IDDepositoDestino.Value)
                                        ? null
                                        : dictSucursalOrigenDefault[r.IDDepositoDestino.Value];
                var factura = r.IDFactura == null || !dictFacturas.ContainsKey(r.IDFactura.Value)
                                        ? null
                                        : dictFacturas[r.IDFactura.Value];
                var direccion = r.IDDireccion == null || !dictionaryDirecciones.ContainsKey(r.IDDireccion.Value)
                                        ? null
                                        : dictionaryDirecciones[r.IDDireccion.Value];
                MileLio.Entities.TipoDocumento tiposDoc = null;
                // A missing document type throws here, before any fields of this remito that
                // depend on it are assigned.
                tiposDoc = tiposDocs[r.IDTipoDocumento];

                r.SucursalOrigen = sucOrigen.SucursalNombre;
                r.IDSucursalOrigen = sucOrigen.IDSucursal;
                r.SucursalDestino = sucDestino?.SucursalNombre;
                r.IDSucursalDestino = sucDestino?.IDSucursal;
                r.SucursalDestinoRUT = sucDestino?.SucursalEmpresaNroRegImpositivo;
                r.DepositoOrigen = sucOrigen.DepositoNombre;
                r.DepositoDestino = sucDestino?.DepositoNombre;
                r.FacturaSerieInterna = factura?.SerieInterna;
                r.FacturaNumeroInterno = factura?.NumeroInterno;
                r.FechaFacturado = factura?.FechaDocumento;
                r.ClienteNombre = cliente?.Nombre;
                r.ClienteEmpresa = cliente?.EmpresaCliente;
                r.ClienteRUT = cliente?.NumeroRegistroImpositivo;
                // When cliente is null, the null-conditional makes the comparison false, so the
                // category is null.
                r.IDCategoriaCliente = (cliente?.CategoriaClienteHabilitado == true) ? cliente?.IDCategoriaCliente : (long?)null;
                r.UsuarioConfirmacion = remitoCerradoPor?.NombreUsuario;
                r.UsuarioSalida = remitoEnviadoPor?.NombreUsuario;
                r.DireccionApto = direccion?.Apartamento;
                r.DireccionCalle = direccion?.Calle;
                r.DireccionCiudad = direccion?.Ciudad;
                r.DireccionCP = direccion?.CodigoPostal;
                r.DireccionEstado = direccion?.Estado;
                r.DireccionLocalidad = direccion?.Localidad;
                r.DireccionNumero = direccion?.Numero;
                r.DireccionPais = direccion?.Pais;

                // Document-type fields come from the full entity loaded above. Branch address, tax
                // registration and company name come from the origin deposit's branch.
                r.TipoDocumentoEsDevolucion = tiposDoc.EsDevolucion;
                r.TipoDocumentoNombre = tiposDoc.Nombre;
                r.TipoDocumentoModo = tiposDoc.Modo;
                r.SucursalDireccionCalle = sucOrigen.SucursalDireccionCalle;
                r.SucursalDireccionNumero = sucOrigen.SucursalDireccionNumero;
                r.SucursalDireccionApto = sucOrigen.SucursalDireccionApto;
                r.NroRegImpositivoSucursal = sucOrigen.SucursalEmpresaNroRegImpositivo;
                r.EmpresaNombre = sucOrigen.EmpresaNombre;
                // SucursalNombre repeats the origin branch name.
                r.SucursalNombre = r.SucursalOrigen;

                foreach (RemitoSelectionData.RemitoLineaSelectionData remitoLinea in r.Lineas)
                {
                    SKUEmpresaSelectionData skuEmpresa = null;

                    // A SKU missing from the fetched set is reported as
                    // ErrorDeProgramacionException naming the ID, instead of the dictionary's own
                    // exception.
                    try
                    {
                        skuEmpresa = dictSkusEmpresa[remitoLinea.IDSKUEmpresa];
                    }
                    catch (Exception)
                    {
                        throw new ErrorDeProgramacionException(String.Format("No se encontró el SKUEmpresa ID {0}.", remitoLinea.IDSKUEmpresa));
                    }

                    // Size values are read through Talle with null-conditionals, so a SKU without
                    // a size gets null for all three.
                    remitoLinea.CodigoSKU = skuEmpresa.CodigoInterno;
                    remitoLinea.CodigoProducto = skuEmpresa.ProductoCodigo;
                    remitoLinea.ImpuestoTasa = skuEmpresa.ImpuestoTasa;
                    remitoLinea.Producto = skuEmpresa.Producto;
                    remitoLinea.TalleValor1 = skuEmpresa.Talle?.Valor1;
                    remitoLinea.TalleValor2 = skuEmpresa.Talle?.Valor2;
                    remitoLinea.TalleValor3 = skuEmpresa.Talle?.Valor3;
                    remitoLinea.Color = skuEmpresa.Color;
                    remitoLinea.Thumbnail = skuEmpresa.Thumbnail;
                }
            }

            // Extra barcodes are loaded only when exactly one ID was requested and that remito was
            // found. The call receives every SKU ID collected from its lines.
            if (remitosID?.Count == 1 && result.Any())
            {
                RemitoSelectionData remitoSel = result.FirstOrDefault();
                LoadCodigoBarrasAdicional(remitoSel, idsSkusEmpresa);
            }

            #endregion Cargo SKUsEmpresa

            // The list keeps the order returned by the main query, and each entry has its lookups,
            // CFE data and lines filled in.
            return result;
        }
    }
}

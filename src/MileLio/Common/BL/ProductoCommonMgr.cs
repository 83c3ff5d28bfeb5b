/*
 * Resolves sale prices for company SKUs from chains of price lists and converts them between
 * currencies through the company's local currency. GetPreciosSKUsEmpresaForSales picks, for each
 * SKU, a forced list, then the client's list, then the branch's lists in search order. It prices
 * each SKU through the instance GetPrecioRealSKUEmpresa, which loads that SKU's stored prices into
 * the shared ListaPrecioSelectionData structures. The static overload then walks a list and its
 * base lists over those structures. ConvertPrecio turns the found price from the list's currency
 * into the requested one, and GetPrecioSKUEmpresaForFacturacion wraps the batch call for one SKU
 * and throws when no price is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Entities;
using System.Windows;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr : BLManager
    {
        [System.Diagnostics.DebuggerStepThrough]
        public ProductoCommonMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
        }
        /// <summary>
        /// Loads every stored price row of the SKU into the Precios dictionary of its matching
        /// list, then resolves the price in the requested list. The passed list is mutated, so
        /// later calls with the same list see these prices. A second call for the same SKU on the
        /// same list reaches the duplicate branch below.
        /// </summary>
        public decimal? GetPrecioRealSKUEmpresa(long idSKUEmpresa, EntityID<ListaPrecio> IDlistaPrecio, List<ListaPrecioSelectionData> AllListaPrecioSelectionDataWithFullStructureLoaded)
        {
            if (IDlistaPrecio == null)
            {
                throw new ArgumentNullException("IDlistaPrecio");
            }
            if (AllListaPrecioSelectionDataWithFullStructureLoaded == null)
            {
                // With no preloaded structure it builds one, so the loaded prices live only for
                // this call.
                AllListaPrecioSelectionDataWithFullStructureLoaded = GetAllListaPrecioSelectionDataWithFullStructureLoaded();
            }

            // ToDictionary throws if two entries share an ID. The indexer below throws
            // KeyNotFoundException for a price row whose list is not in the loaded data.
            var dicListas = AllListaPrecioSelectionDataWithFullStructureLoaded.ToDictionary(x => x.ID);
            var preciosSKU = Context.EmptyPrecioSKUSet.Where(p => p.IDSKUEmpresa == idSKUEmpresa);
            
            foreach (var rowPrecioSKU in preciosSKU.Select(p => new
            {
                p.IDListaPrecio,
                p.Precio,
                p.Porcentaje,
                p.IDSKUEmpresa
            }).ToList())
            {
                if(dicListas[rowPrecioSKU.IDListaPrecio].Precios.ContainsKey(idSKUEmpresa) == false)
                {
                    //si no esta, lo agreo
                    dicListas[rowPrecioSKU.IDListaPrecio].Precios.Add(idSKUEmpresa, new PrecioSKUSelectionData() 
                    { 
                        IDSKUEmpresa = rowPrecioSKU.IDSKUEmpresa, 
                        Precio = rowPrecioSKU.Precio, 
                        Porcentaje = rowPrecioSKU.Porcentaje, 
                        IDListaPrecio = rowPrecioSKU.IDListaPrecio 
                    });
                }
                else
                {
                    //no deberia existir mas de un precio por sku y lista. estaria mal en la DB
                    System.Windows.WindowExtensions.BreakIntoDebugger();
                }

            }
            // First throws InvalidOperationException when the requested list ID is not among the
            // loaded lists.
            var ListaPrecioElegida = AllListaPrecioSelectionDataWithFullStructureLoaded.Where(x => x.ID == IDlistaPrecio.ID).First();
            return GetPrecioRealSKUEmpresa(ListaPrecioElegida,idSKUEmpresa);
        }
        /// <summary>
        /// Walks a list and its chain of base lists over prices already loaded in memory, without
        /// touching the database. A null list ends the chain and yields null.
        /// </summary>
        public static decimal? GetPrecioRealSKUEmpresa(ListaPrecioSelectionData listaPrecio, long idSKUEmpresa)
        {
            if (listaPrecio != null)
            {
                PrecioSKUSelectionData preSKU= null;
                listaPrecio.Precios.TryGetValue(idSKUEmpresa,out preSKU);
                if (preSKU != null)
                {
                    // In a COMUN list the stored price is returned as is. A PORCENTAJE list treats
                    // its entry as a markup on the price resolved from its base list.
                    if (listaPrecio.TipoPreciosLista == TipoPreciosLista.COMUN)
                    {
                        //si es lista básica, hay un precio real en ésta misma lista, retorno eso
                        return preSKU.Precio;
                    }
                    else if (listaPrecio.TipoPreciosLista == TipoPreciosLista.PORCENTAJE)
                    {
                        //si es lista dependiente, retorno el precio real obtenido desde la lista base * el factor de multiplicación del %

                        var precioBase = GetPrecioRealSKUEmpresa(listaPrecio.ListaPrecioBase, idSKUEmpresa);
                        if (!precioBase.HasValue)
                        {
                            // An entry exists here but its base chain has no price, so no price is
                            // returned rather than a guess.
                            return null;
                        }
                        else
                        {
                            // Percentage markup, e.g. a base price of 200 with Porcentaje 10 gives
                            // factor 1.10 and a price of 220. With Porcentaje -25 the factor is
                            // 0.75 and the price is 150.
                            decimal porcentajeAAplicar = decimal.One + (decimal)preSKU.Porcentaje / 100;
                            return precioBase.Value * porcentajeAAplicar;
                        }
                    }
                }
                //si no tengo un precio en esta lista, la busco en la base
                return GetPrecioRealSKUEmpresa(listaPrecio.ListaPrecioBase, idSKUEmpresa);
            }
            // A missing entry, or a list type other than COMUN or PORCENTAJE, falls through to the
            // base list above. Only a null list reaches this line.
            return null;
        }
        ///// <summary>
        ///// Devuelve una lista de KeyValuePairs con el ID de cada SKUEmpresa y su precio para la venta
        ///// </summary>
        public List<KeyValuePair<long, decimal>> GetPreciosSKUsEmpresaForSales(List<long> skusEmpresa, long? idCliente, Moneda moneda, ListaPrecio listaOverride, Sucursal sucursalConsultar)
        {
            // The caller's branch defaults to the logged-in one. If both are null, the check below
            // stops the call.
            if (sucursalConsultar == null)
            {
                sucursalConsultar = this.Sucursal;
            }

            if (skusEmpresa == null)
            {
                throw new NullReferenceException("skusEmpresa");
            }
            if (sucursalConsultar == null)
            {
                throw new ErrorDeProgramacionException("No se debe llamar a GetPreciosSKUsEmpresaForSales desde el Manager sin Sucursal logueada");
            }
            if (listaOverride != null)
            {
                //si me llega una lista override, me fijo que esté habilitada en la sucursal. sino, lanzo una excepción
                var listaOverrideSucursal = GetListaPrecioSucursal(sucursalConsultar.ID, listaOverride.ID);
                // An override list with no row for this branch is accepted. Only a row explicitly
                // marked not vigente rejects it.
                if (listaOverrideSucursal != null && listaOverrideSucursal.Vigente == false)
                {
                    throw new BusinessException(string.Format(Commons.Properties.ExceptionsMsgs.ListaPreciosNoVigente, listaOverride.Nombre), ExceptionType.VALIDATION);
                }
            }
            var preciosARetornar = new List<KeyValuePair<long, decimal>>();
            if (moneda == null)
            {
                moneda = Empresa.Moneda;
            }
            
            // Branch lists are loaded once with their ListaPrecio, so the per-SKU loop below needs
            // no further queries for them.
            var listasPrecioSucursales = Context.EmptyListaPrecioSucursalSet
                .Include(x => x.ListaPrecio).Where(x => x.IDSucursal == sucursalConsultar.ID).ToList();
            var selectionDatas = this.GetAllListaPrecioSelectionDataWithFullStructureLoaded();
            ListaPrecio precioCategoriaCliente = null;
            if (idCliente.HasValue)
            {
                // A wholesale client's own list takes priority. The category's list is used only
                // when none is set and the category is enabled.
                precioCategoriaCliente = Context.EmptyClienteMayoristaSet
                                                .Where(x => x.IDCliente == idCliente)
                                                .Select(x => x.ListaPrecios).FirstOrDefault();
                if(precioCategoriaCliente == null)
                {
                    var cliente = Context.EmptyClienteSet.Where(x => x.IDCliente == idCliente).Select(x => x.CategoriaCliente).FirstOrDefault();
                    if (cliente != null && cliente.Habilitado == true)
                    {
                        precioCategoriaCliente = new ClienteCommonMgr(Context, CallerUser, Empresa, Sucursal).GetListaPreciosCategoriaCliente(cliente, sucursalConsultar.GetEntityID());
                    }
                }
            }

            // SKUs with no price in any candidate list are left out of the result instead of
            // raising an error.
            foreach (var sku in skusEmpresa)
            {
                ListaPrecio listaUsada = null;
                decimal? precioFinal = null;
                // Despite its name, this flag records that this SKU's prices are already loaded
                // into selectionDatas. Later lists then use the static overload instead of loading
                // the same rows again.
                bool usadaListaCliente = false;
                if (listaOverride != null)
                {
                    listaUsada = listaOverride;
                    precioFinal = GetPrecioRealSKUEmpresa(sku, listaUsada.GetEntityID(), selectionDatas);
                    usadaListaCliente = true;
                }
                //busco precio por lista de precios del cliente
                if (!precioFinal.HasValue && precioCategoriaCliente != null)
                {
                    listaUsada = precioCategoriaCliente;
                    precioFinal = GetPrecioRealSKUEmpresa(sku, listaUsada.GetEntityID(), selectionDatas);
                    usadaListaCliente = true;

                }
                if (!precioFinal.HasValue)
                {
                    listaUsada = null;
                    // Tries search orders 1, 2, … up to the number of branch rows and stops at the
                    // first list that yields a price. A row whose Vigente is null counts as
                    // vigente, and a missing order number is skipped.
                    for (int ordenLista = 1; (listaUsada == null && ordenLista <= listasPrecioSucursales.Count); ordenLista++)
                    {
                        //Busco la ListaPrecio que cumple con el orden
                        var rowListaPrecioSucursal = listasPrecioSucursales.FirstOrDefault(x => x.Ordenbusqueda == ordenLista);
                        if (rowListaPrecioSucursal != null && rowListaPrecioSucursal.Vigente != false)
                        {
                            listaUsada = rowListaPrecioSucursal.ListaPrecio;
                        }
                        if (listaUsada != null)
                        {
                            if (usadaListaCliente == false)
                            {
                                precioFinal = GetPrecioRealSKUEmpresa(sku, new EntityID<ListaPrecio>(listaUsada.IDListaPrecio), selectionDatas);
                                usadaListaCliente = true;
                            }
                            else
                            {
                                // The SKU's prices are already in selectionDatas, so the price is
                                // resolved in memory only.
                                precioFinal = ProductoCommonMgr.GetPrecioRealSKUEmpresa(selectionDatas.Where(x => x.ID == listaUsada.IDListaPrecio).First(), sku);
                            }
                            if (!precioFinal.HasValue)
                            {
                                listaUsada = null;//si no pude obtener el precio de la lista, intento con la siguiente
                            }
                        }
                    }
                }

                if (precioFinal.HasValue)
                {
                    // listaUsada is always set when a price exists, so the price is converted from
                    // that list's currency into the requested one.
                    preciosARetornar.Add(new KeyValuePair<long, decimal>(sku, ConvertPrecio(precioFinal.Value, listaUsada.GetReferenceEntityID(x => x.Moneda), moneda.GetEntityID(), false, sucursalConsultar.GetEntityID(), null)));
                }
            }
            return preciosARetornar;
        }
        /// <summary>
        /// Returns the first vigente branch list by search order, trying orders 1 up to the number
        /// of rows configured for the branch.
        /// </summary>
        public ListaPrecioSucursal GetPrimeraListaPrecioSucursalVigente(EntityID<Sucursal> sucursalConsultar)
        {
            ListaPrecioSucursal listavigente = null;
            //Busco si se puede calcular el precio.
            var cantidadParametrosListaPrecioSucursal = Context.EmptyListaPrecioSucursalSet.
                Where(x => x.IDSucursal == sucursalConsultar.ID).Count();
            for (int ordenListaPrecio = 1; (listavigente == null && ordenListaPrecio <= cantidadParametrosListaPrecioSucursal); ordenListaPrecio++)
            {
                listavigente = GetListaPrecioSucursalVigente(sucursalConsultar, ordenListaPrecio);
            }
            return listavigente;
        }
        /// <summary>
        /// Single-SKU wrapper over the batch method. Instead of returning a missing price, it
        /// throws PrecioNotFoundException naming the product, its internal barcode and the client.
        /// </summary>
        public decimal GetPrecioSKUEmpresaForFacturacion(long idSKUEmpresa, long? idCliente, Moneda moneda, ListaPrecio listaOverride, Sucursal sucursalAConsultar)
        {
            var resultado = GetPreciosSKUsEmpresaForSales(new List<long>() { idSKUEmpresa }, idCliente, moneda, listaOverride, sucursalAConsultar);
            var precioFinal = (resultado.Where(x => x.Key == idSKUEmpresa).Select(x => (decimal?)x.Value)).FirstOrDefault();
            if (precioFinal.HasValue)
            {
                return precioFinal.Value;
            }
            var productoNombre = Context.EmptySKUEmpresaSet.Where(x => x.IDSKUEmpresa == idSKUEmpresa).Select(x => x.SKU.Producto.Nombre).First();
            // First throws if the SKU has no internal barcode, which replaces the price exception.
            var codigoBarra = Context.EmptyCodigoBarraSet.Where(x => x.IDSKUEmpresa == idSKUEmpresa && x.EsInterno).Select(x => x.CodigoBarras).First();
            var nombreCliente = idCliente.HasValue
                ? Context.EmptyClienteSet.Where(x => x.IDCliente == idCliente).Select(x => x.Nombre + " " + x.EmpresaCliente).First()
                : "GENÉRICO";
            throw new PrecioNotFoundException(productoNombre, codigoBarra, nombreCliente);
        }

        /// <summary>
        /// Convierte un precio en una moneda a otra moneda
        /// </summary>
        public decimal ConvertPrecio(decimal precio, EntityID<Moneda> monedaOrigen, EntityID<Moneda> monedaDestino, bool invertirValoresCompraVentaAUtilizar = false, EntityID<Sucursal> idSucursal = null, decimal? ValorCotizacion = null)
        {
            // Converts through the local currency: origin to local by multiplying by a rate, then
            // local to destination by dividing by a rate. For example, 10 units at an origin
            // Compra of 950 give 9500 local, and with a destination Venta of 1000 the result is
            // 9.5.
            if (monedaOrigen == null)
            {
                throw new ArgumentNullException("monedaOrigen");
            }
            if (monedaDestino == null)
            {
                throw new ArgumentNullException("monedaDestino");
            }
            if (idSucursal == null)
            {
                if (Sucursal == null)
                {
                    throw new ErrorDeProgramacionException("Error al obtener la cotización: Sucursal = NULL");
                }
                idSucursal = Sucursal.GetEntityID();
            }
            // Same currency returns the price unrounded, with no rate lookup.
            if (monedaOrigen.ID == monedaDestino.ID)
            {
                return precio;
            }
            else
            {
                var ValorCotizacionFinal = ValorCotizacion;
                if (!(monedaOrigen.ID == Empresa.IDMonedaLocal) && !(monedaDestino.ID == Empresa.IDMonedaLocal))
                {
                    // When neither side is local and no rate is given, the price is first
                    // converted into the company's Moneda. That currency then becomes the origin
                    // for the rest of the method.
                    if (ValorCotizacion == null)
                    {
                        precio = ConvertPrecio(precio, monedaOrigen, Empresa.Moneda.GetEntityID(), invertirValoresCompraVentaAUtilizar, idSucursal, ValorCotizacion);
                        monedaOrigen = Empresa.Moneda.GetEntityID();
                    }
                }
                Empresa laEmpresaAUsar = Empresa;
                if (laEmpresaAUsar == null && idSucursal == null && Sucursal == null)
                {
                    throw new ErrorDeProgramacionException("No se puede llamar a ConvertPrecio sin Empresa logueada, Sucursal logueada o idSucursal");
                }

                if (laEmpresaAUsar == null)
                {
                    if (Sucursal != null)
                    {
                        laEmpresaAUsar = Sucursal.Empresa;
                    }

                    if (laEmpresaAUsar == null)
                    {
                        laEmpresaAUsar = Context.EmptySucursalSet.Where(x => x.IDSucursal == idSucursal.ID).Select(x => x.Empresa).FirstOrDefault();
                    }
                }
                // Without a local currency there is no pivot for the conversion, so configuration
                // is required.
                if (laEmpresaAUsar.IDMonedaLocal.HasValue == false)
                {
                    throw new BusinessException("No se ha configurado la moneda local para la empresa " + Empresa.Nombre, ExceptionType.CONFIGURACION);
                }
                long monedaLocalID = laEmpresaAUsar.IDMonedaLocal.Value; //P#17- Cambiado de GetMonedaCotizacionLocal por la Moneda logueada en la empresa 
                var fechaActual = CommonFacade.FechaActual();
                decimal precioConvertido;
                var FacturacionCommonMgr = new FacturacionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
                if (monedaOrigen.ID == monedaLocalID)
                {
                    precioConvertido = precio;
                }
                else
                {
                    if (!ValorCotizacionFinal.HasValue)
                    {
                        var cotizDeOrigen = FacturacionCommonMgr.GetCotizacionMoneda(idSucursal, monedaOrigen, fechaActual);
                        // By default the origin uses the Compra rate and the destination the Venta
                        // rate. invertirValoresCompraVentaAUtilizar swaps both.
                        ValorCotizacionFinal = invertirValoresCompraVentaAUtilizar ? cotizDeOrigen.Venta : cotizDeOrigen.Compra;
                    }
                    // If a rate was supplied or already fetched, no lookup is made. The same value
                    // is then reused for the destination leg below.
                    precioConvertido = precio * ValorCotizacionFinal.Value;
                }
                if (monedaDestino.ID == monedaLocalID)
                {
                    return precioConvertido;
                }
                else
                {
                    
                    if (!ValorCotizacionFinal.HasValue)
                    {
                        var cotizDestino = FacturacionCommonMgr.GetCotizacionMoneda(idSucursal, monedaDestino, fechaActual);
                        ValorCotizacionFinal = invertirValoresCompraVentaAUtilizar ? cotizDestino.Compra : cotizDestino.Venta;
                    }
                    // Only results converted into a non-local currency are rounded, to 4 decimals.
                    return Math.Round(precioConvertido / ValorCotizacionFinal.Value, 4); //recortar la parte decimal a 4 decimales
                }
            }
        }
    }
}

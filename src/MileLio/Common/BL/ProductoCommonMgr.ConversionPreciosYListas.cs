/*
 * Converts prices between currencies by passing through the company's local currency with that
 * day's interbank quotes. It also builds a grid with one price row per requested price list and
 * SKU, where a missing price is taken from the nearest list up the ListaBase chain. It also reads
 * price lists for the current Empresa, either by ID or by simple filters. The conversion and price
 * methods read the shared Context and Empresa and need no particular call order.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Entity;

using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common.BL;
using MileLio.Entities;

#endregion

namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr : BLManager
    {
        #region Métodos

        /// <summary>
        /// Works in two steps. The origin price is multiplied by the origin quote to get a local
        /// amount, which is then divided by the destination quote. For example, with an origin
        /// quote of 40 and a destination quote of 20, a price of 10 becomes 400 local and then 20
        /// in the destination currency.
        /// </summary>
        public Decimal ConvertPrecioCotizInterbancaria(Decimal precio, EntityID<Moneda> monedaOrigen, EntityID<Moneda> monedaDestino)
        {
            if (monedaOrigen == null) { throw new ArgumentNullException("monedaOrigen"); }
            if (monedaDestino == null) { throw new ArgumentNullException("monedaDestino"); }
            // Equal IDs return the price unchanged before the local-currency check, so this case
            // works even when Empresa has no local currency configured.
            if (monedaOrigen.ID == monedaDestino.ID) { return precio; }

            if (!Empresa.IDMonedaLocal.HasValue) { throw new BusinessException(String.Format("No se ha configurado la moneda local para la empresa {0}", Empresa.Nombre), ExceptionType.ERROR); }

            long idMonedaLocal = Empresa.IDMonedaLocal.Value;
            decimal precioLocal;

            // Both quotes are fetched for the same date so that the two steps of the conversion
            // match.
            DateTime hoy = CommonFacade.FechaActual();
            FacturacionCommonMgr facturacionMgr = new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal);

            //Pasar del origen a la moneda local
            if (monedaOrigen.ID == idMonedaLocal)
            {
                //El precio origen y el local son la misma moneda
                precioLocal = precio;
            }
            else
            {
                var cotizOrigen = facturacionMgr.GetCotizacionInterbancaria(monedaOrigen, hoy, true);
                //Regla del 3 simple, donde cotizOrigen es el valor de 1 <la moneda origen>, por lo que 
                //precio * Cotización es el valor de precio <moneda origen> en moneda local
                precioLocal = precio * cotizOrigen.Valor;
            }

            //Pasar de la moneda local al destino

            if (monedaDestino.ID == idMonedaLocal)
            {
                //El precio local y el destino son la misma moneda
                return precioLocal;
            }
            else
            {
                //Si la cotización está representada en unidades de moneda local y no de la moneda destino,
                //el precio con impuestos se convierte en local dividiendo.
                var cotizDest = facturacionMgr.GetCotizacionInterbancaria(monedaDestino, hoy, true);
                // A destination quote whose Valor is zero makes this decimal division throw
                // DivideByZeroException.
                return precioLocal / cotizDest.Valor;
            }
        }

        /// <summary>
        /// When lists are given, returns one row for each found list and each SKU. The row uses the
        /// list's own price if there is one. Otherwise it copies the nearest ancestor's price and
        /// marks it EsHeredado, and if no list in the chain has a price it uses zero.
        /// </summary>
        public List<SKUPrecioEdit> GetPreciosSKU(List<SKUEmpresaSelectionData> skus, List<EntityID<ListaPrecio>> listasDePrecioIDs)
        {
            #region Si se pasa específicamente el Id. de lista de precios

            if ((listasDePrecioIDs != null) && listasDePrecioIDs.Any())
            {
                // This ID list starts with the requested lists and gets each ancestor added once,
                // so a single query fetches every price that may be inherited.
                var listasConHerenciaIDs = listasDePrecioIDs.Select(x => x.ID).ToList();

                var m = Context.EmptyMonedaSet.ToList();


                // All price lists are loaded and filtered in memory. Duplicate requested IDs still
                // produce only one entity per list.
                var listasPlEspecificas = Context.EmptyListaPrecioSet.Include(x => x.ListaBase.ListaPrecio).ToList()
                    .Where(x => listasConHerenciaIDs.Contains(x.ID)).ToList();


                //Agregar la herencia de las listas de precio implicadas
                foreach (var listaPrecio in listasPlEspecificas)
                {
                    var target = listaPrecio;
                    // Climbs from each list through ListaBase.ListaPrecio and adds every ancestor
                    // ID that is not already collected.
                    while (target != null && target.ListaBase != null) //Se podrían seleccionarlas en vez de navegar, pero es más preciso así
                    {
                        if (!listasConHerenciaIDs.Contains(target.ListaBase.IDListaPrecio))
                        {
                            listasConHerenciaIDs.Add(target.ListaBase.IDListaPrecio);
                        }
                        target = target.ListaBase.ListaPrecio;
                    }
                }

                // This query is deferred. It is still narrowed by SKU below, and it only runs at
                // ToDictionary.
                var preciosSKUs = this.Context.EmptyPrecioSKUSet
                                          .Where(x => listasConHerenciaIDs.Contains(x.IDListaPrecio))
                                          .Select(x => new SKUPrecioEdit
                                          {
                                              IDPrecioSKU = x.IDPrecioSKU,
                                              IDListaPrecio = x.IDListaPrecio,
                                              IDSKUEmpresa = x.IDSKUEmpresa,
                                              Precio = x.Precio,

                                          });

                var maxItems = 1000;

                try
                {
                    // If the property is missing or not a valid integer, the empty catch keeps the
                    // default of 1000.
                    maxItems = int.Parse(PropertiesManager.GetStaticApplicationProperty("ContainsQueryMax"));
                }
                catch { }

                // The SKU Contains filter is only applied below the limit. For example, with 1500
                // SKUs and a limit of 1000, the prices of every SKU in the collected lists are
                // loaded.
                if (skus.Count < maxItems)
                {
                    var skusIDs = skus.Select(x => x.ID).ToList();
                    preciosSKUs = preciosSKUs.Where(x => skusIDs.Contains(x.IDSKUEmpresa));
                }

                // The key is "SKU ID|list ID", for example "15|3". Two PrecioSKU rows with the
                // same SKU and list make ToDictionary throw ArgumentException.
                var preciosSKUDict = preciosSKUs.ToDictionary(x => x.IDSKUEmpresa.ToString() + "|" + x.IDListaPrecio.ToString());


                var lstResult = new List<SKUPrecioEdit>();

                foreach (var listaPrecio in listasPlEspecificas)  //1C ListaDePrecio
                {
                    foreach (var sku in skus) //SKU
                    {
                        SKUPrecioEdit fp;

                        // A direct hit is the dictionary's own object, which is updated in place
                        // and returned.
                        preciosSKUDict.TryGetValue(sku.ID.ToString() + "|" + listaPrecio.ID.ToString(), out fp);
                        if (fp != null)
                        {
                            fp.TipoListaPrecio = listaPrecio.TipoListaPrecios;
                            fp.SimboloMoneda = listaPrecio.Moneda.Simbolo;
                        }
                        else
                        {
                            // Walks up the base chain, and the first ancestor that has a price
                            // wins. A new object is built so the ancestor's entry keeps its own
                            // IDListaPrecio.
                            var target = listaPrecio.ListaBase;
                            while (target != null)
                            {
                                preciosSKUDict.TryGetValue(sku.ID.ToString() + "|" + target.IDListaPrecio.ToString(), out fp);
                                if (fp != null)
                                {
                                    fp = new SKUPrecioEdit
                                    {
                                        IDPrecioSKU = fp.IDPrecioSKU,
                                        EsHeredado = true,
                                        IDListaPrecio = listaPrecio.ID,
                                        IDSKUEmpresa = fp.IDSKUEmpresa,
                                        Precio = fp.Precio,

                                        TipoListaPrecio = listaPrecio.TipoListaPrecios,
                                        SimboloMoneda = listaPrecio.Moneda.Simbolo,
                                    };
                                    break;
                                }
                                // Moves one level up, from the base link to that base list's own
                                // base.
                                target = target.ListaPrecio.ListaBase;
                            }
                        }
                        // Rows created here have no IDPrecioSKU because no stored price exists
                        // anywhere in the chain.
                        if (fp == null)
                        {
                            fp = new SKUPrecioEdit
                            {
                                IDListaPrecio = listaPrecio.ID,
                                IDSKUEmpresa = sku.ID,
                                Precio = 0M,

                                TipoListaPrecio = listaPrecio.TipoListaPrecios,
                                SimboloMoneda = listaPrecio.Moneda.Simbolo,
                            };
                        }
                        fp.ListaPrecio = listaPrecio.Nombre;
                        fp.SKU = sku;

                        lstResult.Add(fp);
                    }
                }

                return lstResult;
            }

            #endregion

            // With a null or empty list of IDs, only IDSKUEmpresa and SKU are filled in, and no
            // prices are read.
            return skus.Select(x => new SKUPrecioEdit { IDSKUEmpresa = x.ID, SKU = x }).ToList();
        }

        public ListaPrecio GetListaPreciosByID(long id)
        {
            // A logged-in Empresa is required because the result is limited to that company's
            // lists.
            if (this.Empresa == null) { throw new BusinessException(Messages.Seguridad_GetListaPreciosRequiresLoggedEmpresa, ExceptionType.ERROR); }

            // All lists are loaded before filtering in memory. The result is null when the ID does
            // not exist or belongs to another Empresa.
            return this.Context._ListaPrecioSet.Include(x => x.ListaBase).ToList()
                .Where(x => x.IDListaPrecio == id && x.IDEmpresa == this.Empresa.ID).FirstOrDefault();
        }

        public List<ListaPrecioSelectionData> GetListasPreciosByFilters(string nombre, string descripcion, bool soloActivas)
        {
            var query = this.Context.EmptyListaPrecioSet
                            .FilterEmpresaAndBorrados(this.Empresa)
                            .Select(a => a);

            //Filtros
            if (!StringUtils.IsNullOrWhiteSpace(nombre))
            {
                // The name and description filters use exact equality, not partial matching.
                query = query.Where(x => x.Nombre == nombre);
            }

            if (!StringUtils.IsNullOrWhiteSpace(descripcion))
            {
                query = query.Where(x => x.Descripcion == descripcion);
            }

            // When soloActivas is false, Activa is not filtered, so both active and inactive lists
            // are returned.
            if (soloActivas)
            {
                query = query.Where(x => x.Activa == soloActivas);
            }
            //Fin de filtros

            return query.Select(a => new ListaPrecioSelectionData
                        {
                            ID = a.IDListaPrecio,
                            Nombre = a.Nombre,
                            Descripcion = a.Descripcion,

                            TipoPreciosLista = (TipoPreciosLista)a.tTipoPrecios,
                            TipoListaPrecios = (TipoListaPrecios)a.tTipoLista,
                            TipoRedondeo = (TipoRedondeo)a.tTipoRedondeo,
                            Temporada = a.Temporada.Nombre,
                            Moneda = a.Moneda.Nombre,
                            MonedaSimbolo = a.Moneda.Simbolo,
                            ColorFuente = a.ColorFuente,
                            ColorFondo = a.ColorFondo,
                            ListaPrecioBaseNombre = a.ListaBase == null ? null : a.ListaBase.ListaPrecio.Nombre,
                            Activa = a.Activa
                        }).ToList();
        }

        #endregion
    }
}

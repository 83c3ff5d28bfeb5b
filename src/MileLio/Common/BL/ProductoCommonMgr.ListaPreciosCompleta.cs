using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using MileLio.Common;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;

namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr : BLManager
    {
        #region GetListaPrecio
        /// <summary>
        /// Devuelve una lista completa con todos los skus de todas las listas relacionadas, o con todos los skus 
        /// de la empresa si la lista no tiene ninguna lista base.
        /// </summary>
        /// <param name="idListaPrecios"></param>
        /// <returns></returns>
        public ListaPrecioSelectionData GetListaPreciosWithAllSKUsLoaded(long idListaPrecios, bool recursivo, bool includeCategoriasSKU = false)
        {
            if (idListaPrecios == 0)
                return null;

            // Loading every currency and season into the context lets lista.Moneda and
            // lista.Temporada further down be read from entities already loaded.
            var monedas = Context.EmptyMonedaSet.ToList();
            var temporadas = Context.EmptyTemporadaSet.ToList();

            //cargo la lista entera, puede que tenga lista base podría usar EntityReference pero vuelve el código bastente más complejo
            var listasPrecio = Context.EmptyListaPrecioSet.Include(x => x.ListaBase).ToList();
            // Single throws if the id is not among the loaded lists. An id of 0 never gets here
            // because it returns null above.
            ListaPrecio listaPrecios = listasPrecio.Single(x => x.ID == idListaPrecios);
            
            //cargo los skus que son necesarios
            List<long> idsListasRelacionadas= listaPrecios.SecuenciaPadres.Select(x=>x.ID).ToList();
            // This stays a deferred query until the projection below runs, and the id list is sent
            // as a Contains filter.
            var preciosSkus = Context.EmptyPrecioSKUSet.Where(x => idsListasRelacionadas.Contains(x.IDListaPrecio));


            List<PrecioSKUSelectionData> preciosSelectionData = preciosSkus.Select(x => new PrecioSKUSelectionData()
            {
                ID = x.IDPrecioSKU,
                IDListaPrecio = x.IDListaPrecio,
                Precio= x.Precio,
                OriginalPrecio = x.Precio,
                Porcentaje = x.Porcentaje,
                OriginalPorcentaje = x.Porcentaje,                
                IDSKUEmpresa = x.IDSKUEmpresa,                
            }).ToList();

            List<SKUEmpresaSelectionData> skusEmpresa = null;
            /* No se como hacer la consulta esta relacionada con OSKU_AttributesSet y la consulta devuelve si o si solo los categorizados, 
             * así que separé esta parte para que solo se ejecute cuando queres que te devuelva los SKUS con sus categorias
             */
            if (includeCategoriasSKU)
            {                
                // This branch returns only SKUs that have categories, so uncategorized SKUs lose
                // their prices in the join below.
                skusEmpresa = GetSKUsEmpresaByFilterConCategoriasProductoYSKU(null, null, new ProductoFilterParam(preciosSelectionData.Select(x => x.IDSKUEmpresa).Distinct().ToList()));
            }
            else
            {
                skusEmpresa = GetSKUsEmpresaByFilterSinCategorias(null, null, new ProductoFilterParam(preciosSelectionData.Select(x => x.IDSKUEmpresa).Distinct().ToList()));

                // Categories are loaded separately here so SKUs without categories are kept.
                LoadCategoriasIntoSKUs(skusEmpresa, true);
            }

            // This is an inner join, so a price whose SKU the filter did not return is dropped
            // from the result.
            var preciosSelectionDataJoin = preciosSelectionData.Join(skusEmpresa, x => x.IDSKUEmpresa, sku => sku.ID, (x, sku) =>
            {
                PrecioSKUSelectionData nuevo = new PrecioSKUSelectionData();
                nuevo.ID = x.ID;
                nuevo.IDListaPrecio = x.IDListaPrecio;
                nuevo.Precio = x.Precio;
                nuevo.OriginalPrecio = x.OriginalPrecio;
                nuevo.Porcentaje = x.Porcentaje;
                nuevo.OriginalPorcentaje = x.OriginalPorcentaje;
                nuevo.IDSKUEmpresa = x.IDSKUEmpresa;
                nuevo.SKUEmpresa = sku;
                return nuevo;
            }).ToList();

            List<ListaPrecioSelectionData> dataByLista = preciosSelectionDataJoin.GroupBy(x=>x.IDListaPrecio)
                .Select(x => {
                    ListaPrecioSelectionData listaData = new ListaPrecioSelectionData();
                    listaData.ID = x.Key;
                    //acá no tiene que traer ninguna lista base
                    listaData.Precios = x.ToDictionary(y=>y.IDSKUEmpresa);
                    return listaData;
                }).ToList();

            //Con el foreach del final me aseguro que aunque alguna de las listas relacionadas no tenga ningún sku se termine agregando el diccionario vacío
            idsListasRelacionadas.Where(x => !dataByLista.Select(y => y.ID).Contains(x))
                .ToList().ForEach(x => dataByLista.Add(new ListaPrecioSelectionData() { ID = x }));

            //acá completo los precios de las listas con su configuración
            foreach (var listaSel in dataByLista)
            {
                // Every id in dataByLista comes from SecuenciaPadres of a list loaded above, so
                // this lookup is expected to find it.
                var lista = listasPrecio.SingleOrDefault(x => x.ID == listaSel.ID);

                if (lista.ListaBase != null)
                {
                    // The base is linked only if it is part of dataByLista, meaning it appeared in
                    // SecuenciaPadres. Otherwise the chain ends at this list.
                    listaSel.ListaPrecioBase = dataByLista.SingleOrDefault(x => x.ID == lista.ListaBase.ListaPrecio.ID);
                    if (listaSel.ListaPrecioBase != null)
                    {
                        listaSel.IDListaPrecioBase = listaSel.ListaPrecioBase.ID;
                    }
                }

                listaSel.Nombre = lista.Nombre;
                listaSel.Descripcion = lista.Descripcion;
                listaSel.TipoPreciosLista = lista.TipoPreciosLista;
                listaSel.TipoListaPrecios = lista.TipoListaPrecios;
                listaSel.TipoRedondeo = lista.TipoRedondeo;
                listaSel.Temporada = lista.Temporada.Nombre;
                listaSel.Moneda = lista.Moneda.Nombre;
                listaSel.MonedaSimbolo = lista.Moneda.Simbolo;
                listaSel.ColorFuente = lista.ColorFuente;
                listaSel.ColorFondo = lista.ColorFondo;
                listaSel.Activa = lista.Activa;
            }

            // This can only be null if the requested list is missing from its own SecuenciaPadres.
            var listaTemSel = dataByLista.SingleOrDefault(x => x.ID == idListaPrecios);
            if (listaTemSel == null)
                throw new ErrorDeProgramacionException("La lista consultada siempre debe estar en dataByLista porque se agrega a mano si no tiene precios");

            return listaTemSel;
        }

        /// <summary>
        /// Dada una lista con todos los precios cargados, devuelve un diccionario final
        /// con los precios para la lista y los precios que faltan. 
        /// Si la lista es de tipo Incremental, recalcula el precio final
        /// </summary>
        /// <param name="listaPrecio"></param>
        /// <returns></returns>
        public static ListaPrecioSelectionData GetPreciosListaCompleta(ListaPrecioSelectionData listaPrecio)
        {
            ListaPrecioSelectionData retorno = new ListaPrecioSelectionData();
            retorno.ID = listaPrecio.ID;
            retorno.Nombre = listaPrecio.Nombre;
            retorno.TipoPreciosLista = listaPrecio.TipoPreciosLista;
            retorno.Descripcion = listaPrecio.Descripcion;
            retorno.TipoListaPrecios = listaPrecio.TipoListaPrecios;
            retorno.TipoRedondeo = listaPrecio.TipoRedondeo;
            retorno.VigenciaDesde = listaPrecio.VigenciaDesde;
            retorno.VigenciaHasta = listaPrecio.VigenciaHasta;
            retorno.Temporada = listaPrecio.Temporada;
            retorno.Moneda = listaPrecio.Moneda;
            retorno.MonedaSimbolo = listaPrecio.MonedaSimbolo;
            retorno.ColorFuente = listaPrecio.ColorFuente;
            retorno.ColorFondo = listaPrecio.ColorFondo;
            retorno.ListaPrecioBase = listaPrecio.ListaPrecioBase;
            retorno.IDListaPrecioBase = listaPrecio.IDListaPrecioBase;
            retorno.Activa = listaPrecio.Activa;
            retorno.Precios = new Dictionary<long, PrecioSKUSelectionData>();

            // The walk follows ListaPrecioBase until it reaches a list without a base, and lists
            // nearer the requested one take priority.
            ListaPrecioSelectionData current = listaPrecio;
            while (current != null)
            {
                var skus = current.Precios.Values;
                foreach (var s in skus)
                {
                    // The first list in the chain that has a SKU wins, walking from the requested
                    // list toward its bases. For example, if SKU 5 is 100 in the child and 80 in
                    // its base, the result holds 100.
                    if (!retorno.Precios.ContainsKey(s.IDSKUEmpresa))
                    {
                        if (current.TipoPreciosLista == TipoPreciosLista.COMUN) // por ahora solo esta el incremental
                        {
                            // Relative lists get their real price recalculated here. This
                            // overwrites Precio on the same object held by the source list, and a
                            // price that cannot be resolved becomes 0.
                            s.Precio = GetPrecioRealSKUEmpresa(current, s.IDSKUEmpresa) ?? 0;
                        }
                        retorno.Precios.Add(s.IDSKUEmpresa, s);
                    }
                }

                current = current.ListaPrecioBase;
            }

            return retorno;
        }


        /// <summary>
        /// Busca la ListaPrecioSucursal para el orden dado. Solo busca entre las vigentes.
        /// </summary>
        /// <param name="sucursalConsultar"></param>
        /// <param name="ordenLista"></param>
        /// <returns></returns>
        private ListaPrecioSucursal GetListaPrecioSucursalVigente(EntityID<Sucursal> sucursalConsultar, int ordenLista)
        {
            // Without an explicit store or a logged store there is nothing to search, so the user
            // gets an alert instead of an exception deep in the query.
            if (sucursalConsultar == null && Sucursal == null)
            {
                throw new BusinessException(Messages.Seguridad_OperationRequiresLoggedSucursal, ExceptionType.WARNING);
            }

            if (sucursalConsultar == null)
                sucursalConsultar = Sucursal.GetEntityID();

            // Single throws if the store id does not exist.
            var sucursal = Context.SucursalSet.Single(x => x.IDSucursal == sucursalConsultar.ID);
            // This loads the store's price lists with each list and its currency, so callers can
            // read them after this returns.
            Context.LoadPropertiesIfNull(sucursal, x => x.ListasPrecios[0].ListaPrecio.Moneda);
            // Returns null when no current list has that search order. If several match, the first
            // loaded one wins.
            return sucursal.ListasPrecios.FirstOrDefault(x => x.Ordenbusqueda == ordenLista && x.Vigente);
        }

        /// <summary>
        /// Devuelve la lista de precios de la sucursal con su orden de busqueda.
        /// Puede devolver nulo
        /// </summary>
        /// <param name="idSucursal"></param>
        /// <param name="idListaPrecio"></param>
        /// <returns></returns>
        public ListaPrecioSucursal GetListaPrecioSucursal(long idSucursal, long idListaPrecio)
        {
            // SingleOrDefault throws if the store has the same list linked twice.
            var retorno = Context.EmptyListaPrecioSucursalSet.
                SingleOrDefault(x => x.IDSucursal == idSucursal && x.IDListaPrecio == idListaPrecio);
            return retorno;
        }

        /// <summary>
        /// Devuelve las listas de precios de la sucursal ordenadas por orden de busqueda
        /// </summary>
        /// <param name="idSucursal"></param>
        /// <returns></returns>
        internal List<ListaPrecioSucursal> GetListasPreciosSucursal(long idSucursal)
        {
            return Context.EmptyListaPrecioSucursalSet
                .Include(x => x.ListaPrecio.Moneda).Include(x => x.ListaPrecio.ListaBase)
                .Include(x => x.Sucursal)
                .Where(x => x.IDSucursal == idSucursal).OrderBy(x => x.Ordenbusqueda).ToList();
        }

        #region GetPreciosSKU


        public List<SKUPrecioEdit> GetPreciosSKU(List<SKUEmpresaSelectionData> skus, long idSucursal)
        {
            //Obtener todas las listas de la sucursal ordenadas por orden de busqueda
            List<ListaPrecioSucursal> listasEmpresas = GetListasPreciosSucursal(idSucursal).OrderBy(x => x.Ordenbusqueda).ToList();

            //Obtengo todos los precios que se encuentren en cada una de las listas del sucursal que estén en la lista de skus que se pasaron 
            List<SKUPrecioEdit> listaSKUsEdit = new List<SKUPrecioEdit>();

            // This works on a copy so removing found SKUs never changes the caller's list.
            List<SKUEmpresaSelectionData> resto = skus.ToList();

            // Lists are tried in search order, and each SKU takes its price from the first list
            // where it is nonzero.
            foreach (var listSuc in listasEmpresas)
            {
                //hago que se corte el circuito si ya se encontraron los precios para todos los skus
                if (!resto.Any())
                    break;

                var precios = GetPreciosSKU(resto, new List<EntityID<ListaPrecio>> { new EntityID<ListaPrecio>(listSuc.IDListaPrecio) });

                // A price of 0 counts as not found, so that SKU is tried again in the next list.
                var preciosSKUsEdicion = precios.Where(x => x.Precio != 0).ToList();
                listaSKUsEdit.AddRange(preciosSKUsEdicion);

                //saco los skus que ya ivan en la lista 
                resto.RemoveAll(x => preciosSKUsEdicion.Select(p => p.IDSKUEmpresa).Contains(x.ID));
            }

            // SKUs with no nonzero price in any list are left out of the result, and it never
            // contains zero prices.
            return listaSKUsEdit;

        }

        #endregion

        #endregion
    }
}

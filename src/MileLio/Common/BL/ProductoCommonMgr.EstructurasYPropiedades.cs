/*
 * Gathers the management-unit structures that define a SKU, filters qualities and management units
 * by a configured comma-separated list of codes, and reads and writes product properties
 * (PropiedadProducto). A property belongs to a product through the first ProductoEmpresa linked to
 * it, and every query and update here keys on that first link. Both filters read their parameter
 * from the Sucursal when one is set, otherwise from the Empresa. A missing, blank or comma-only
 * parameter disables filtering. The save and delete methods register changes on Context with
 * DeleteObject and ApplyChanges but do not call a save themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Transactions;


using MileLio.Commons.Interfaces;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Entities.Utils;
using MileLio.Commons.Utils;
using System.Data;
using System.Data.Entity;


namespace MileLio.Common.BL
{
	/// <summary>
	/// Manager de Productos.
	/// </summary>
	public partial class ProductoCommonMgr : BLManager
	{

        /// <summary>
        /// Starts the walk at the given unit in SKU mode. AllUnidadesGestionConEstructurasCargadas
        /// must contain that unit and all of its ancestors, with their EstructurasUnidadesGestion
        /// already loaded.
        /// </summary>
        public static List<EstructuraUnidadGestion> GetAllEstructurasUnidadGestionForSKU(EntityID<UnidadGestion> idUnidadGestion, List<UnidadGestion> AllUnidadesGestionConEstructurasCargadas)
        {

            if(idUnidadGestion == null) throw new ArgumentNullException("idUnidadGestion");
            List<EstructuraUnidadGestion> result = new List<EstructuraUnidadGestion>();
            AddEstructurasUnidadGestionForSKUToList(result, AllUnidadesGestionConEstructurasCargadas, idUnidadGestion, true);

            return result;
        }

        private static void AddEstructurasUnidadGestionForSKUToList(List<EstructuraUnidadGestion> estructurasUnidadGestion, List<UnidadGestion> allUnidadesGestion, EntityID<UnidadGestion> idUnidadGestion, bool forSKU)
        {
            if (idUnidadGestion == null) throw new ArgumentNullException("idUnidadGestion");
            if (allUnidadesGestion == null) throw new ArgumentNullException("allUnidadesGestion");

            // Single throws if the id is missing from the list or appears more than once in it.
            var unidadGestion = allUnidadesGestion.Single(x => x.IDUnidadGestion == idUnidadGestion.ID);

           

                // Structures are taken in ascending OrdenDespliegue, so a lower display order is
                // considered first within each unit.
                foreach (var estructura in unidadGestion.EstructurasUnidadesGestion.OrderBy(x => x.OrdenDespliegue))
                {
                    // In SKU mode a structure is skipped if the list already holds a structure
                    // whose category has this structure's category as its parent. It is also
                    // skipped if it does not have DefineSKU. Because the recursion climbs from
                    // child to parent, the more specific category wins. Example: child unit B
                    // supplies category X whose parent is Y, so parent unit A's structure for Y is
                    // skipped.
                    var result = estructurasUnidadGestion.Where(est => estructura.Categoria.Equals(est.Categoria.CategoriaPadre));
                    if(!forSKU || (!result.Any() && estructura.DefineSKU))
                        if (estructurasUnidadGestion.Where(est => est.Categoria.Equals(estructura.Categoria)).Count() == 0) estructurasUnidadGestion.Add(estructura);
                }
           
            

            // The recursion stops at a unit with no UnidadGestionPadre.
            if (unidadGestion.ReferenceNulleableID(x => x.UnidadGestionPadre).HasValue)
            {
                AddEstructurasUnidadGestionForSKUToList(estructurasUnidadGestion, allUnidadesGestion, unidadGestion.GetReferenceEntityID(x => x.UnidadGestionPadre), forSKU);
            }
        }


        /// <summary>
        /// Loads each navigation property that is still null before the selection data copies from
        /// them, so the copy does not meet unloaded references.
        /// </summary>
        internal SKUEmpresaSelectionData CreateSKUEmpresaSelectionDataFromEntity(SKUEmpresa skuEmpresa)
        {
            Context.LoadPropertiesIfNull(skuEmpresa, x => x.ProductoEmpresa);
            Context.LoadPropertiesIfNull(skuEmpresa.ProductoEmpresa, x => x.Producto);
            Context.LoadPropertiesIfNull(skuEmpresa, x => x.Calidad);
            Context.LoadPropertiesIfNull(skuEmpresa.SKU, x => x.Talle);
            Context.LoadPropertiesIfNull(skuEmpresa.SKU, x => x.Valores);
            Context.LoadPropertiesIfNull(skuEmpresa.ProductoEmpresa.Producto, x => x.Temporada);
            Context.LoadPropertiesIfNull(skuEmpresa.ProductoEmpresa, x => x.Impuesto);
            Context.LoadPropertiesIfNull(skuEmpresa, x => x.ProductoEmpresa);
            Context.LoadPropertiesIfNull(skuEmpresa, x => x.CodigosBarras);
            
            Context.LoadPropertiesIfNull(skuEmpresa.ProductoEmpresa.Producto, x => x.ValoresCategoria);
            
            // The as cast yields null if CreateSelectionDataFromEntity returns an object that is
            // not a SKUEmpresaSelectionData.
            return new SKUEmpresaSelectionData().CreateSelectionDataFromEntity(skuEmpresa) as SKUEmpresaSelectionData;
        }


        internal List<Calidad> GetAllCalidadesHabilitadas()
        {

            var mgrConfig = new ConfiguracionCommonMgr(Context, this.CallerUser, this.Empresa, this.Sucursal);
            var filter = mgrConfig.GetValorParametro(this.Sucursal != null ? (ISTEntity)this.Sucursal : this.Empresa, Commons.Properties.ParametrosCodes.SKUFILTER_CALIDADES, true);
            var allDb = Context.CalidadSet.ToList();
            if (filter == null || filter.GetString().IsNullOrWhiteSpace()) return allDb;
            // Entries are split on commas only and are not trimmed. "A, B" yields "A" and " B",
            // and " B" will not equal the code "B". Case is ignored because both sides are
            // upper-cased.
            List<string> Filtercodes = filter.GetString().Split(new string[] {","},StringSplitOptions.RemoveEmptyEntries).ToList();
            // A value made only of commas splits to an empty list and also returns every quality.
            if (!Filtercodes.Any()) return allDb;
            Filtercodes = Filtercodes.Select(x => x.ToUpper()).ToList();

           
            return allDb.Where(x => Filtercodes.Contains(x.Codigo.ToUpper())).ToList();

            
        }

        /// <summary>
        /// Item1 is always every unit, with parents included. Item2 is the enabled subset. When
        /// there is no filter, both items reference the same list instance.
        /// </summary>
        internal Tuple<List<UnidadGestion>, List<UnidadGestion>> GetAllUnidadGestionHabilitadas()
        {

            var mgrConfig = new ConfiguracionCommonMgr(Context, this.CallerUser, this.Empresa, this.Sucursal);
            var filter = mgrConfig.GetValorParametro(this.Sucursal != null ? (ISTEntity)this.Sucursal : this.Empresa, Commons.Properties.ParametrosCodes.SKUFILTER_UNIDADES_GESTION, true);
            var allDb = Context.EmptyUnidadGestionSet.Include(x => x.UnidadGestionPadre).ToList();
            if (filter == null || string.IsNullOrWhiteSpace(filter.GetString())) return new Tuple<List<UnidadGestion>, List<UnidadGestion>>( allDb,  allDb);
            List<string> Filtercodes = filter.GetString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (!Filtercodes.Any()) return new Tuple<List<UnidadGestion>, List<UnidadGestion>>(allDb, allDb);
            Filtercodes = Filtercodes.Select(x => x.ToUpper()).ToList();


            List < UnidadGestion > AlloFinal= new List<UnidadGestion>();
            // The search starts at the level-1 roots and descends only through units whose codes
            // do not match.
            foreach (var ug in allDb.Where(x=>x.Nivel==1).ToList())
            {
                AgregarEstructuraUGSiCumpleFiltro(ug, Filtercodes, allDb, AlloFinal);
            }
            // Distinct removes units added more than once, for example a shared ancestor of two
            // matched units.
            return new Tuple<List<UnidadGestion>, List<UnidadGestion>>(allDb, AlloFinal.Distinct().ToList());

        }

        /// <summary>
        /// When the code matches, adds the unit, its whole parent chain, and every other unit in
        /// allUG for which EsHijaOIgual(ug) is true, then stops descending. Otherwise it recurses
        /// into each SubUnidadesGestion. Example: for codes ["B"] and the tree A→B→C, A does not
        /// match, B matches, and B, A and C are added (C through the EsHijaOIgual scan).
        /// </summary>
        private void AgregarEstructuraUGSiCumpleFiltro(UnidadGestion ug, List<string> filterCodes, List<UnidadGestion> allUG, List<UnidadGestion> result)
        {
            if(filterCodes.Contains(ug.Codigo.ToUpper()))
            {
                UnidadGestion aux = ug;
                while (aux!=null)
                {
                    result.Add(aux);
                    aux = aux.UnidadGestionPadre;
                    
                }

                foreach (var item in allUG)
                {
                    if(item.EsHijaOIgual(ug) && item.ID!=ug.ID)
                    {
                        result.Add(item);
                    }
                }
            }
            else
            {
                ug.SubUnidadesGestion.ToList().ForEach(x => AgregarEstructuraUGSiCumpleFiltro(x, filterCodes, allUG, result));
            }

        }


        /// <summary>
        /// Returns ProductoEmpresa id → (property name → value), limited to the requested property
        /// names. Properties with no linked product are excluded.
        /// </summary>
        internal Dictionary<long, Dictionary<string, string>> GetPropiedadesProductosAsignadas(List<long> idsProductoEmpresa, List<string> nombresPropiedades)
        {
            Dictionary<long, Dictionary<string, string>> result = new Dictionary<long, Dictionary<string, string>>();

            IQueryable<PropiedadProducto> _propiedadesProductosGroupedQueryable = (from x in Context.EmptyPropiedadProductoSet
                                                                                   where x.ProductosEmpresa.Any()
                                                                                   select x);

            // The product-id restriction is only added for fewer than 20 ids. With 20 or more ids,
            // the result covers every product that has the requested properties.
            if(idsProductoEmpresa.Count < 20)
            {
                _propiedadesProductosGroupedQueryable = (from x in _propiedadesProductosGroupedQueryable
                                                         where idsProductoEmpresa.Contains(x.ProductosEmpresa.FirstOrDefault().IDProductoEmpresa)
                                                         select x);
            }

            _propiedadesProductosGroupedQueryable = (from x in _propiedadesProductosGroupedQueryable
                                                     where nombresPropiedades.Contains(x.Nombre)
                                                     select x);

            try
            {
                // ToDictionary throws when one product has two properties with the same name. The
                // wrapper adds a hint about repeated values, and
                // GetPropiedadesProductosAsignadasRepetidas can locate such cases.
                result = _propiedadesProductosGroupedQueryable.GroupBy(x => x.ProductosEmpresa.FirstOrDefault().IDProductoEmpresa).ToDictionary(
                                                                        x => x.Key,
                                                                        x => x.ToDictionary(y => y.Nombre,
                                                                                            y => y.Valor));

            }
            catch (Exception ex)
            {
                throw new Exception("ERROR: " + ex.Message + System.Environment.NewLine + "Revise además si algún productos tienen valores repetidos para la misma Propiedad", ex);
            }

            return result;

        }

        /// <summary>
        /// Groups the properties with the given name by their first linked product and keeps only
        /// the groups with more than one entry, which are the duplicates that make the inner
        /// ToDictionary above fail.
        /// </summary>
        internal List<IGrouping<long,PropiedadProducto>> GetPropiedadesProductosAsignadasRepetidas(string nombrePropiedad)
        {
            return (from x in Context.EmptyPropiedadProductoSet.Include(x => x.ProductosEmpresa)
                    where x.ProductosEmpresa.Any() && x.Nombre == nombrePropiedad
                    group x by x.ProductosEmpresa.FirstOrDefault().IDProductoEmpresa into groupped
                    where groupped.Count() > 1
                    select groupped).ToList();
        }

        /// <summary>
        /// Each change must carry a non-zero ID_ProductoEmpresa and a non-blank Nombre_Propiedad,
        /// or an ErrorDeProgramacionException is thrown before anything is read.
        /// </summary>
        public void SavePropiedadesProducto(List<PropiedadProductoEdit> _changes)
        {
            if (_changes.Any(x => x.ID_ProductoEmpresa == 0)) throw new ErrorDeProgramacionException("Todos los datos de propiedades deben tener cargado el ID_PRODUCTO_EMPRESA");
            if (_changes.Any(x => x.Nombre_Propiedad.IsNullOrWhiteSpace())) throw new ErrorDeProgramacionException("Todos los datos de propiedades deben tener cargado el Nombre de Propiedad");

            List<long>    idsProductoEmpresa = _changes.Select(x => x.ID_ProductoEmpresa).Distinct().ToList();
            List<string>  Nombrespropiedades = _changes.Select(x => x.Nombre_Propiedad).Distinct().ToList();

            // These ProductoEmpresa entities are loaded up front so that new properties can be
            // linked to them without a query per change.
            var idsProductosEmpresa = Context.EmptyProductoEmpresaSet.Where(x => idsProductoEmpresa.Contains(x.IDProductoEmpresa)).ToList();


            IQueryable<PropiedadProducto> _propiedadesProductosQueryable = (from x in Context.EmptyPropiedadProductoSet.Include(x => x.ProductosEmpresa)
                                   where x.ProductosEmpresa.Any() && Nombrespropiedades.Contains(x.Nombre) 
                                   select x);
            // Below 1000 ids the query is restricted to those products. From 1000 ids up, every
            // property with a requested name is loaded and matched in memory.
            if (idsProductoEmpresa.Count < 1000)
            {
                _propiedadesProductosQueryable = (from x in _propiedadesProductosQueryable
                                     where idsProductoEmpresa.Contains(x.ProductosEmpresa.FirstOrDefault().IDProductoEmpresa)
                                     select x);
            }
            List<PropiedadProducto> _propiedadesProductos = _propiedadesProductosQueryable.ToList();


            foreach(var propEdt in _changes)
            {

                // An existing property is matched by exact, case-sensitive name and by its first
                // linked product. If several match, only the first is used.
                var existe = _propiedadesProductos.Where(x => x.Nombre.Equals(propEdt.Nombre_Propiedad) && x.ProductosEmpresa.Any()
                                        && x.ProductosEmpresa.FirstOrDefault().IDProductoEmpresa == propEdt.ID_ProductoEmpresa
                                    ).ToList().FirstOrDefault();

                if(existe != null)
                {
                    // A blank value deletes the existing property, and any other value overwrites
                    // it. ApplyChanges is then called for either outcome.
                    if (propEdt.Valor_Propiedad.IsNullOrWhiteSpace())
                    {
                        Context.DeleteObject(existe);
                    }
                    else
                    {
                        existe.Valor = propEdt.Valor_Propiedad;
                    }

                    Context.ApplyChanges(existe);
                }
                else
                {
                    // With no existing property, one is created even when the value is blank.
                    PropiedadProducto newPropiedadProd = new PropiedadProducto();

                    newPropiedadProd.Nombre = propEdt.Nombre_Propiedad;
                    newPropiedadProd.Valor = propEdt.Valor_Propiedad;
                    // Single throws if the product id was not found in the database.
                    newPropiedadProd.ProductosEmpresa.Add(idsProductosEmpresa.Single(x => x.IDProductoEmpresa == propEdt.ID_ProductoEmpresa));
                    Context.ApplyChanges(newPropiedadProd);
                }

                

            }

        }

        /// <summary>
        /// Removes every property with this exact name across all products. SKUsEmpresa is included
        /// so the loaded entities carry their SKU links when they are deleted.
        /// </summary>
        public void DeletePropiedadProducto(string NombrePropiedad)
        {
            if (NombrePropiedad.IsNullOrWhiteSpace()) throw new ErrorDeProgramacionException("El Nombre de la Propiedad no puede ser Nulo");

            var existe = Context.EmptyPropiedadProductoSet.Include(x => x.SKUsEmpresa).Where(x => x.Nombre.Equals(NombrePropiedad)).ToList();

            foreach (var item in existe)
            {
                Context.DeleteObject(item);
                Context.ApplyChanges(item);
            }
            

        }



    }




}

/*
 * Reads and writes property name/value pairs tied to company SKUs, picks suggested products that
 * have stock and a thumbnail, and handles price lists, merchandise faults, sizes, seasons, product
 * images and bulk liquidation flags. Every query and change goes through the shared Context. The
 * write methods only stage changes with ApplyChanges or DeleteObject, so saving is left to the
 * caller. GetProductosSugeridosCliente combines the newest price list with GetSKUsEmpresaByFilter,
 * then fills thumbnails from a direct image query.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;

using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;

using MileLio.Entities;
using MileLio.Common.Utils;
using MileLio.Common.BL.ParamObjects;

using MileLio.Commons;
using MileLio.Commons.Properties;
using FacturacionElectronica_Facturante;

namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr : BLManager
    {
        internal List<PropiedadProductoLOV> GetPropiedadesProductos()
        {
            var result = new List<PropiedadProductoLOV>();

            // Distinct runs before grouping, so each value appears once per name: rows
            // (Color,Rojo), (Color,Rojo), (Color,Azul) give one entry Color with [Rojo, Azul].
            // ToList brings the rows into memory before GroupBy.
            var propiedadesFromDB = Context.EmptyPropiedadProductoSet.Select(x => new { Nombre = x.Nombre, Valor = x.Valor }).Distinct().ToList().GroupBy(x => x.Nombre);

            foreach (var grp in propiedadesFromDB)
            {
                result.Add(new PropiedadProductoLOV()
                {
                    Nombre = grp.Key,
                    ValoresActuales = new List<string>(grp.Select(y => y.Valor))
                });
            }

            return result;
        }

        /// <summary>        
        /// Devuelve un diccionario dontde la key es el ID de el SKU de la empresa y el value son las propiedad-valor 
        /// asociadas a ese producto de la empresa
        /// </summary>       
        internal Dictionary<long, Dictionary<string, string>> GetPropiedadesSKUsAsignadas(List<long> idsSKUsEmpresa, List<string> nombresPropiedades)
        {
            var result = new Dictionary<long, Dictionary<string, string>>();

            // Only rows linked to at least one SKU are kept, because the grouping below keys each
            // row by its first linked SKU.
            var query = Context.EmptyPropiedadProductoSet.Where(x => x.SKUsEmpresa.Any());

            // The ID filter is applied only for fewer than 20 IDs; with 20 or more, every linked
            // row with a matching name comes back, including SKUs that were not requested.
            if (idsSKUsEmpresa.Count < 20)
                query = query.Where(x => idsSKUsEmpresa.Contains(x.SKUsEmpresa.FirstOrDefault().IDSKUEmpresa));

            query = query.Where(x => nombresPropiedades.Contains(x.Nombre));

            try
            {
                // Each row is keyed by its first linked SKU ID. The inner ToDictionary throws when
                // one SKU has the same property name twice, for example two "Talle" rows on SKU 5,
                // and the catch rewraps that error.
                result = query.GroupBy(x => x.SKUsEmpresa.FirstOrDefault().IDSKUEmpresa)
                    .ToDictionary(x => x.Key,
                        x => x.ToDictionary(y => y.Nombre, y => y.Valor));
            }
            catch (Exception ex)
            {
                throw new Exception("ERROR: " + ex.Message + Environment.NewLine + "Revise además si algún productos tienen valores repetidos para la misma Propiedad", ex);
            }

            return result;
        }

        internal void SavePropiedadesSKU(List<PropiedadSKUEdit> _changes)
        {
            // Both checks run before any query, so a single zero ID or blank name rejects the
            // whole batch and nothing is staged.
            if (_changes.Any(x => x.ID_SKUEmpresa == 0))
                throw new ErrorDeProgramacionException("Todos los datos de propiedades deben tener cargado el ID_SKU_EMPRESA");

            if (_changes.Any(x => x.Nombre_Propiedad.IsNullOrWhiteSpace()))
                throw new ErrorDeProgramacionException("Todos los datos de propiedades deben tener cargado el Nombre de Propiedad");

            var idsSKUEmpresa = _changes.Select(x => x.ID_SKUEmpresa).Distinct().ToList();
            var Nombrespropiedades = _changes.Select(z => z.Nombre_Propiedad).Distinct().ToList();

            var skusEmpresa = Context.EmptySKUEmpresaSet.Where(x => idsSKUEmpresa.Contains(x.IDSKUEmpresa)).ToList();
            // Include loads SKUsEmpresa so the Contains test in the loop runs against the
            // collections already in memory.
            var propiedades = Context.EmptyPropiedadProductoSet.Include(x => x.SKUsEmpresa).Where(x => x.SKUsEmpresa.Any() && Nombrespropiedades.Contains(x.Nombre)).ToList();

            foreach (var skuEdt in _changes)
            {
                // This is null when the ID was not found by the query above. Then no property
                // matches, and the Single in the else branch throws.
                var actualSKUEmpresa = skusEmpresa.Where(x => x.IDSKUEmpresa == skuEdt.ID_SKUEmpresa).FirstOrDefault();

                //si la propiedad ya existía y la estoy editando, la tomo de la lista que trajo la query de arriba
                // a su vez me aseguro que el producto que estoy editando esté asociado a esa propiedad
                PropiedadProducto propiedad = propiedades.Where(x => x.Nombre.Equals(skuEdt.Nombre_Propiedad) && x.SKUsEmpresa.Contains(actualSKUEmpresa)).ToList().FirstOrDefault();

                //si existia que se acutalice
                if (propiedad != null)
                {
                    //si ya existia la propiedad del producto y me tarjeron un valor vacio que suponiendo que quieren eliminar
                    if (skuEdt.Valor_Propiedad.IsNullOrWhiteSpace())
                    {
                        // When a property already exists, a blank incoming value marks it for
                        // deletion instead of storing an empty value.
                        Context.DeleteObject(propiedad);
                    }
                    else
                        propiedad.Valor = skuEdt.Valor_Propiedad;

                    Context.ApplyChanges(propiedad);
                }
                else //si no existia, cerate new
                {
                    // With no existing row for this SKU and name, a new row is created and linked
                    // to exactly that one SKU.
                    PropiedadProducto newPropiedad = new PropiedadProducto();

                    newPropiedad.Nombre = skuEdt.Nombre_Propiedad;
                    newPropiedad.Valor = skuEdt.Valor_Propiedad;
                    newPropiedad.SKUsEmpresa.Add(skusEmpresa.Single(x => x.IDSKUEmpresa == skuEdt.ID_SKUEmpresa));
                    Context.ApplyChanges(newPropiedad);
                }
            }
        }

        internal List<SKUEmpresaSelectionData> GetProductosSugeridosCliente(ClienteFinalRetail cliente, List<UnidadGestion> allUnidadesGestionFiltradas)
        {
            // The price list with the highest IDListaPrecio is used; First throws if there are
            // none.
            var listaPrecio = new GenericCommonMgr(Context, CallerUser, Empresa, Sucursal).GetAllEmptyObject<ListaPrecio>(true).OrderByDescending(x => x.IDListaPrecio).First();
            
            // Three separate searches, one internal code each, are concatenated in this order;
            // each asks for images and uses the chosen price list.
            var destacados = GetSKUsEmpresaByFilter(null, allUnidadesGestionFiltradas, false, true, new ProductoFilterParam()
            {
                IncluirImagen = true,
                CodigosInternoProducto = new List<string>() { "0050502" }
            }, listaPrecio.GetEntityID(), true, null, false);

            destacados.AddRange(GetSKUsEmpresaByFilter(null, allUnidadesGestionFiltradas, false, true, new ProductoFilterParam()
            {
                IncluirImagen = true,
                CodigosInternoProducto = new List<string>() { "300650001" }
            }, listaPrecio.GetEntityID(), true, null, false));

            destacados.AddRange(GetSKUsEmpresaByFilter(null, allUnidadesGestionFiltradas, false, true, new ProductoFilterParam()
            {
                IncluirImagen = true,
                CodigosInternoProducto = new List<string>() { "70500" }
            }, listaPrecio.GetEntityID(), true, null, false));

            // filtro solo los que tienen stock disponible            
            var withStock = destacados.Where(x => x.StockSucursal > 0 && x.IDImagen != null).ToList();
            // This is a deferred sequence; the Contains in the next query enumerates it.
            var IDsImagenes = withStock.Select(x => x.IDImagen);

            //busco directamente sobre el context para evitar el troleo de retirar el binary data por temas de performance
            var imagenes = Context.ImagenSet.Where(x => IDsImagenes.Contains(x.IDImagen)).ToDictionary(x => x.IDImagen);
            // The variable is shared across iterations and reset after each report, so each
            // missing image triggers exactly one log entry and one mail.
            long? idImagenNotFound = null;

            withStock.Where(x => x.IDImagen != null).ToList().ForEach(x =>
            {
                try
                {
                    x.Thumbnail = imagenes[(long) x.IDImagen].Thumbnail;
                }
                catch
                {
                    idImagenNotFound = x.IDImagen;
                }

                if (idImagenNotFound != null)
                {
                    // The missing ID is logged, the returned pair goes to the support mail, and
                    // the SKU is still returned without its Thumbnail being set.
                    Tuple<string, string> info = LogHelper.LogUnhandledException(new Exception(string.Format("ID_IMAGEN: {0} no encontrado en la base de datos de {1}", idImagenNotFound, Sucursal)));
                    MailUtils.SendMailToSupport(info.Item1, "INFO:" + info.Item2, true);
                    idImagenNotFound = null;
                }
            });

            return withStock;
        }

        internal void DeleteListaPrecio(EntityID<ListaPrecio> idListaPrecio)
        {
            if (idListaPrecio == null)
                throw new ArgumentNullException("idListaPrecio");

            // Child lists and branches are loaded so the checks below can refuse the deletion.
            ListaPrecio _old = Context.ListaPrecioSet.Include(x => x.ListasHijas).Include(x => x.Sucursales).Where(x => x.IDListaPrecio == idListaPrecio.ID).FirstOrDefault();
            if (_old == null)
                throw new EntityNotFoundException(typeof(ListaPrecio), idListaPrecio.ID);

            // Deletion is refused first when any branch uses the list, then when any list has it
            // as parent; only an unused list with no children is deleted.
            if (_old.Sucursales.Any())
                throw new BusinessException(string.Format(ExceptionsMsgs.ProductoCommonMgr_DeleteListaPrecios_ListaAsociada, _old.Sucursales.Flatten(",")));

            if (_old.ListasHijas.Any())
                throw new BusinessException(ExceptionsMsgs.ProductoCommonMgr_DeleteListaPrecios_ListaPadre);

            Context.DeleteObject(_old);
        }

        public void RegistrarFallaMercaderia(SKUEmpresa skuOrigen, FallaMercaderia falla, int cantidad)
        {
            // Fallas is loaded only when null, so the lookup by IDFallaSKU sees the SKU's existing
            // fault rows.
            skuOrigen.LoadPropertiesIfNull(Context, x => x.Fallas);

            SKUEmpresaFalla _Falla = skuOrigen.Fallas.Where(x => x.FallaMercaderia.IDFallaSKU == falla.IDFallaSKU).FirstOrDefault();
            // Faults accumulate: a new row starts at the given quantity, and an existing row with
            // 3 becomes 5 after adding 2. StartTracking comes before the change so ApplyChanges
            // records it as a modification.
            if (_Falla == null)
            {
                _Falla = new SKUEmpresaFalla() { SKUEmpresa = skuOrigen, Cantidad = cantidad, FallaMercaderia = falla };
            }
            else
            {
                _Falla.StartTracking();
                _Falla.Cantidad += cantidad;
            }
            Context.ApplyChanges(_Falla);
        }

        public List<Talle> GetAllTalles(bool includeInternalTalles)
        {
            if (includeInternalTalles)
                return Context.TalleSet.ToList();
            // Without the flag, the size with ID -1 is left out.
            return Context.TalleSet.Where(x => x.IDTalle != -1).ToList();
        }

        internal void ActivarListaDePrecios(EntityID<ListaPrecio> idListaPrecio, bool activar)
        {
            if (idListaPrecio == null)
                throw new ArgumentNullException("idListaPrecio");

            ListaPrecio listaPrecio = Context.ListaPrecioSet.Where(x => x.IDListaPrecio == idListaPrecio.ID).FirstOrDefault();
            if (listaPrecio == null)
                throw new EntityNotFoundException(typeof(ListaPrecio), idListaPrecio.ID);

            // Tracking starts before Activa is set, so the change is recorded; the same flow is
            // used in SetImagenProducto.
            listaPrecio.StartTracking();
            listaPrecio.Activa = activar;

            Context.ApplyChanges(listaPrecio);
        }

        internal void SetImagenProducto(EntityID<Producto> idProducto, EntityID<Imagen> idImagen)
        {
            if (idProducto == null)
                throw new ArgumentNullException("idProducto");

            if (idImagen == null)
                throw new ArgumentNullException("idImagen");

            Producto prod = Context.EmptyProductoSet.Where(x => x.IDProducto == idProducto.ID).FirstOrDefault();
            if (prod == null)
                throw new EntityNotFoundException(typeof(Producto), idProducto.ID);

            prod.StartTracking();
            // Only the image ID is stored; the image itself is not loaded or checked here.
            prod.IDImagenPrincipal = idImagen.ID;
            Context.ApplyChanges(prod);
        }

        public Temporada GetTemporadaByID(EntityID<Temporada> idTemporada)
        {
            // A company must be set on the manager. SingleOrDefault returns null when the ID is
            // not found and throws if it matches more than one row.
            if (Empresa == null)
                throw new ErrorDeProgramacionException($"No se puede llamar a {nameof(GetTemporadaByID)}({nameof(Temporada)}) si no se está logueado a una empresa");

            if (idTemporada == null)
                throw new ArgumentNullException("idTemporada");

            return Context.TemporadaSet.SingleOrDefault(x => x.IDTemporada == idTemporada.ID);
        }

        public List<string> PasajeMasivoLiquidacion(List<string> codigosProd, long idEmpresa)
        {
            // Duplicates are removed so that each Remove below takes out the only copy; [A,B,A,C]
            // with A and C found returns [B], the codes with no product for this company.
            codigosProd = codigosProd.Distinct().ToList();

            foreach (ProductoEmpresa pe in Context.EmptyProductoEmpresaSet.Include(x => x.Producto).Where(x => codigosProd.Contains(x.Producto.CodigoInterno) && x.IDEmpresa == idEmpresa).ToList())
            {
                codigosProd.Remove(pe.Producto.CodigoInterno);
                pe.ALiquidar = true;
                Context.ApplyChanges(pe);
            }
            return codigosProd;
        }
    }
}

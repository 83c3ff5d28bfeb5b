using System;
using System.Linq;
using MileLio.Commons.Exceptions;
using MileLio.Entities;
using System.Collections.Generic;
using System.Data.Entity;
using MileLio.Commons.Utils;
using MileLio.Commons.Properties;
using MileLio.Common.BL;
using MileLio.Commons.Interfaces;
using MileLio.Common;
using MileLio.Server.BL.ParamObjects;

namespace MileLio.Server.BL
{
    internal partial class ProductoMgr : ServerBLManager
    {

        /// <summary>
        /// Metodo encargado de realizar toda la lógica para poder modificar las entidades
        /// SKUEmpresa y al mismo tiempo hacer los cambios de liquidacion de saldo en los otros SKU
        /// de la misma temporada y que esta asociados al mismo producto y color
        /// </summary>
        /// <param name="skus"></param>
        internal void PasajeLiquidacionSaldo(List<SKUEmpresaSelectionData> skus)
        {
            // A null list is a no-op rather than an error.
            if (skus == null) return;

            var calidades = Context.EmptyCalidadSet.ToList();

            // para trabajar con los que vengan del cliente y tengo el ChangeTracker ya inicializado
            foreach (var sku in skus)
            {
                var skuDb =
                    Context.EmptySKUEmpresaSet.Include(x => x.ProductoEmpresa.SKUsEmpresa).Where(x => x.IDSKUEmpresa == sku.ID).
                    FirstOrDefault();

                // Any ID missing from the database aborts the whole batch with an exception.
                if (skuDb == null)
                    throw new EntityNotFoundException(typeof(ProductoEmpresa), sku.ID);

                // Tracking starts before the assignment so the change is recorded; entities with
                // an unchanged flag are left untouched.
                if (skuDb.EsSaldo != sku.EsSaldo)
                {
                    ((IObjectWithChangeTracker)skuDb).StartTracking();

                    skuDb.EsSaldo = sku.EsSaldo;
                    Context.ApplyChanges(skuDb);
                }

                foreach(var calidad in calidades)
                {
                    // For every quality, the SKU with the same product and colour in the other
                    // quality is brought to the same clearance flag, so all quality variants stay
                    // in step.
                    var skuDelOtroProducto = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal).GetOtherCalidadFromSKU(skuDb.GetEntityID(), calidad.GetEntityID());

                    // Only variants whose flag actually differs are tracked and applied, which
                    // avoids marking unchanged entities as modified.
                    if(skuDelOtroProducto != null && skuDelOtroProducto.EsSaldo != sku.EsSaldo)
                    {
                        ((IObjectWithChangeTracker)skuDelOtroProducto).StartTracking();

                        skuDelOtroProducto.EsSaldo = sku.EsSaldo;
                        Context.ApplyChanges(skuDelOtroProducto);
                    }
                }
            }
        }

        internal List<Temporada> GetAllTemporadasActivas()
        {
            return Context.TemporadaSet
                .Where(t => t.Activo == true)
                .OrderByDescending(t => t.IDTemporada)
                .ToList();
            
        }

        internal void DeleteUnidadGestion(UnidadGestion e)
        {
            // Deletion is refused while inventories, security permissions, products or child units
            // still reference this unit, each with its own message.
            if (Context.InventarioSet.Where(x => x.UnidadGestion.IDUnidadGestion == e.ID).Any())
                throw new BusinessException(ResourceHelper.GetExceptionMsg("unidadGestionWithInventarios"), ExceptionType.ERROR);

            if (Context.PermisoSeguridadSet.Where(x => x.UnidadGestion.IDUnidadGestion == e.ID).Any())
                throw new BusinessException(ResourceHelper.GetExceptionMsg("unidadGestionWithPermisosSeguridad"), ExceptionType.ERROR);

            if (Context.ProductoSet.Where(x => x.UnidadGestion.IDUnidadGestion == e.ID).Any())
                throw new BusinessException(ResourceHelper.GetExceptionMsg("unidadGestionWithProducto"), ExceptionType.ERROR);

            if (Context.UnidadGestionSet.Where(x => x.UnidadGestionPadre.IDUnidadGestion == e.ID).Any())
                throw new BusinessException(ResourceHelper.GetExceptionMsg("unidadGestionWithChildren"), ExceptionType.ERROR);

            ((IObjectWithChangeTracker)e).MarkAsDeleted();
            Context.ApplyChanges(e);
        }


        /// <summary>
        /// Genera una cantidad de <paramref name="cantSKUs"/> tomando la combinatoria con repetición
        /// de los valores de <paramref name="valores"/> tomados de a <paramref name="cantValoresPerSKU"/>.
        /// Luego filtra los que son válidos.
        /// Por último asigna los demás valores al nuevo SKU
        /// </summary>
        /// <param name="cantSKUs"></param>
        /// <param name="cantValoresPerSKU"></param>
        /// <param name="valores"></param>
        /// <param name="skusContabilizanStock"></param>
        /// <param name="temporada"></param>
        /// <param name="productoRequiereTalle"></param>
        internal List<SKU> GenerateSKUsFromCombinations(int cantSKUs, int cantValoresPerSKU, List<ISTEntity> valores, bool skusContabilizanStock, EntityID<Temporada> temporada, bool productoRequiereTalle)
        {
            //busco las categorias (por el id) para poder relacionar los valores al nuevo sku
            //no las obtengo de la cache porque siempre devuelve una cantidad fija de categorias y
            //pueden quedar solo algunas de las que seleccionó, por eso uso Context.EmptyValorCategoriaSet
            var idsValoresCategorias = valores.Where(x => x is ValorCategoria).Select(x => x.ID).ToList();
            // Values are looked up by ID so each new SKU links to context-attached ValorCategoria
            // entities rather than the instances passed in.
            var categorias = Context.EmptyValorCategoriaSet.Where(x => idsValoresCategorias.Contains(x.IDValorCategoria)).ToList();

            //aplico la combinatoria para generar todos los posibles SKUs de acuerdo a la cantidad de valores por SKU
            //despues, de las combinatorias selecciono a las que son posibles (no repiten talle o categorias)
            var combinations = new Combinations<ISTEntity>(valores, cantValoresPerSKU).ToList();
            var validCombinations = new List<ISTEntity[]>();

            // creo un stub temporal que representa al talle solo para validar la combinacion, no tiene utilidad en la query
            var talleStub = new CategoriaProducto() { IDCategoriaProducto = -123 };

            //compruebo que no se repitan las categorias, y selecciono solo las combinatorias que son correctas
            foreach (var itemCombined in combinations)
            {
                bool isValidSKU = true;
                var categoriasEnItem = new List<ISTEntity>();

                foreach (var itemvalor in itemCombined)
                {
                    //Si es un talle, valido tambien si hay otro talle en las categorias, si lo hubiera no se puede generar el sku
                    if (itemvalor is Talle)
                    {
                        // si ya se agregó el talle
                        if (categoriasEnItem.Contains(talleStub))
                        {
                            isValidSKU = false;
                            break;
                        }
                        else
                            categoriasEnItem.Add(talleStub);
                    }
                    else if (itemvalor is ValorCategoria)
                    {
                        var catsingle = (ValorCategoria)itemvalor;
                        //si la categoria ya estaba asignada, invalido la combinacion
                        if (categoriasEnItem.Contains(catsingle.Categoria))
                        {
                            isValidSKU = false;
                            break;
                        }
                        else
                            categoriasEnItem.Add(catsingle.Categoria);
                    }
                }

                //si la combinacion es valida, la agrego a la lista final
                if (isValidSKU)
                    validCombinations.Add(itemCombined);
            }


            // ya obtuve todas las combinaciones, ahora creo todos los SKUs

            var skus = new List<SKU>(cantSKUs);
            foreach (var itemValidCombinations in validCombinations)
            {
                var newSku = new SKU();
                newSku.ContabilizaStock = skusContabilizanStock;
                if (!productoRequiereTalle)
                {
                    // Without a required size the SKU gets -1 as its size ID; a size in the
                    // combination still sets Talle below.
                    newSku.IDTalle = -1; //para hacer que los skus generados al no requerir talle se les asigne -1
                }

                if (temporada != null)
                    newSku.IDTemporada = temporada.ID;

                //recorro todos los valores de la combinatoria y agrego al nuevo SKU los valores de la relación
                foreach (var singleValue in itemValidCombinations)
                {
                    if (singleValue is Talle)
                    {
                        newSku.Talle = (Talle)singleValue;
                    }
                    else
                        newSku.Valores.Add(categorias.Where(x => x.IDValorCategoria == singleValue.ID).First());
                }

                skus.Add(newSku);
            }

            return skus;
        }

        /// <summary>
        /// Actualizo los datos la entidad <see cref="SKUEmpresa"/>
        /// </summary>
        /// <param name="skuEmp"></param>
        internal void SaveSKUEmpresa(SKUEmpresa skuEmp)
        {
            // primero por si tienen precios
            foreach (var precio in skuEmp.PreciosProveedores)
            {
                //si el producto es nuevo, debo poner la referencia a la producto empresa
                if (precio.ProductoEmpresa == null)
                {
                    precio.ProductoEmpresa = skuEmp.ProductoEmpresa;
                }
            }

            // A SKU must keep at least one barcode, so an empty collection is rejected before
            // anything is applied.
            if (!skuEmp.CodigosBarras.Any())
                throw new BusinessException(ExceptionsMsgs.SaveSKU_CodigosBarraEmpty, ExceptionType.ERROR);

            //si es null y hay almenos uno hay que ponerle interno al primero
            if (skuEmp.CodigoInterno == null && skuEmp.CodigosBarras.Any())
            {
                var cbInterno = skuEmp.CodigosBarras.First();
                cbInterno.EsInterno = true; 
                Context.ApplyChanges(cbInterno);
            }

            // A new cost entry with a zero value is dropped so no empty cost row is created; an
            // existing cost is kept even at zero.
            if (skuEmp.Costo != null && skuEmp.Costo.CostoValor == Decimal.Zero && skuEmp.Costo.IsNewEntity())
            {
                skuEmp.Costo = null;
            }

            Context.ApplyChanges(skuEmp);
        }

        /// <summary>
        /// Actualiza el código de barras definido por interno
        /// </summary>
        /// <param name="internoActual"></param>
        /// <param name="internoNuevo"></param>
        internal void UpdateCodigoBarrasInterno(CodigoBarra internoActual, CodigoBarra internoNuevo)
        {
            var internoActualDb = internoActual == null ? null :
                Context.EmptyCodigoBarraSet.Where(x => x.IDCodigoBarra == internoActual.IDCodigoBarra).FirstOrDefault();

            // The new barcode must exist; a missing row makes the assignments below throw.
            var internoNuevoDb = Context.EmptyCodigoBarraSet.Where(x => x.IDCodigoBarra == internoNuevo.IDCodigoBarra).FirstOrDefault();

            var ahora = DateTime.Now;

            // primero quito el check de interno
            if (internoActualDb != null)
            {
                internoActualDb.EsInterno = false;
                internoActualDb.FechaModificacion = ahora;
                internoActualDb.UsrModificacion = CallerUser.ID;
                Context.ApplyChanges(internoActualDb);
                Context.SaveChanges();
            }

            // luego le agrego al nuevo
            internoNuevoDb.EsInterno = true;
            internoNuevoDb.FechaModificacion = ahora;
            internoNuevoDb.UsrModificacion = CallerUser.ID;
            Context.ApplyChanges(internoNuevoDb);
            Context.SaveChanges();
        }

        /// <summary>
        /// Guarda los códigos de barra modificados recibidos por parámetro
        /// en la base de datos.
        /// </summary>
        /// <param name="skus">Las SKUs a modificar y guardar sus códigos de barra</param>
        internal void SaveCodigosBarra(List<SKUEmpresaCodigo> skus)
        {
            // Me quedo con lo skus modificados
            var skusModified = skus.Where(x => x.IsModified);
            var skusModifiedIDs = skusModified.Select(x => x.IDSKUEmpresa);

            // Traigo los objetos a guardar de la base a través del context
            var skuCodigosBarra = Context.EmptyCodigoBarraSet
                                    .Where(x => skusModifiedIDs.Contains(x.IDSKUEmpresa))
                                    .ToList();

            var ahora = DateTime.Now;

            foreach (var skuModified in skusModified)
            {
                // Only barcodes flagged as modified are processed; unmodified ones keep their
                // stored values.
                foreach (var codigo in skuModified.CodigosBarra.Where(x => x.IsModified))
                {
                    // A positive ID means an existing barcode; otherwise a new row is created for
                    // the SKU.
                    if (codigo.IDCodigoBarras > 0)
                    {
                        //buscar el codigo de barr de la lista y modificarle el codigo de barra
                        var codigoDB = skuCodigosBarra.Single(x => x.IDCodigoBarra == codigo.IDCodigoBarras);

                        // A blank or whitespace-only code means the barcode is to be deleted.
                        if (StringUtils.IsNullOrWhiteSpace(codigo.CodigoBarras))
                        {
                            // si es null el codigo de barra significa que se quiere borrar
                            Context.DeleteObject(codigoDB);
                        }
                        else
                        {
                            // Stored codes are trimmed; new codes are saved exactly as received.
                            codigoDB.CodigoBarras = codigo.CodigoBarras.Trim();
                            codigoDB.FechaModificacion = ahora;
                            codigoDB.UsrModificacion = CallerUser.ID;
                            Context.ApplyChanges(codigoDB);
                        }
                    }
                    else
                    {
                        var newCodigo = new CodigoBarra()
                        {
                            CodigoBarras = codigo.CodigoBarras,
                            IDSKUEmpresa = skuModified.IDSKUEmpresa
                        };

                        Context.ApplyChanges(newCodigo);
                    }
                }
            }
        }

        internal void DeleteSKU(EntityID<SKU> skuID)
        {
            if (skuID == null) throw new ArgumentNullException("skuID");

            var sku = Context.EmptySKUSet.Include(x => x.SKUsEmpresa).Where(x => x.IDSKU == skuID.ID).FirstOrDefault();

            // Deleting a SKU that no longer exists is silently ignored.
            if (sku == null) return;

            // The IDs are copied to a list first because DeleteSKUEmpresa may change the
            // SKUsEmpresa collection being enumerated.
            foreach (var skuEmpresaID in sku.SKUsEmpresa.Select(x => x.GetEntityID()).ToList())
                DeleteSKUEmpresa(skuEmpresaID);

            Context.DeleteObject(sku);
            Context.ApplyChanges(sku);
        }

    }
}

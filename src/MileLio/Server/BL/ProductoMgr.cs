/*
 * Manages product categories and their values, and moves stock of a SKU from one quality to
 * another, all through the entity context passed to the constructor. The category and value
 * methods load entities, check them against business rules, and register additions, edits or
 * deletions with ApplyChanges or DeleteObject; none of these methods calls SaveChanges itself. The
 * quality pass reuses or creates the SKU variant for the target quality, records any reported
 * faults, and hands the stock move to StockCommonMgr. Two static fields cache a placeholder lot
 * and the lowest-order quality ID for every instance in the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity.Core.Objects.DataClasses;

using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Common.BL;
using MileLio.Commons;
using MileLio.Commons.Utils;
using MileLio.Commons.Properties;
using System.Data.Entity;
using System.Diagnostics;

namespace MileLio.Server.BL
{
    internal partial class ProductoMgr : ServerBLManager
    {
        /// <summary>
        /// Placeholder lot identified by Numero equal to Int64.MinValue. Because it is static, the
        /// first instance constructed resolves it, and every later instance shares that result.
        /// </summary>
        private static Lote EmptyLote;
        /// <summary>
        /// Filled lazily by GetCalidadPrimeraID and shared by all instances; it stays null until a
        /// lookup yields an ID.
        /// </summary>
        private static EntityID<Calidad> CalidadPrimeraID;

        #region Cosntructores

        [DebuggerStepThrough]
        internal ProductoMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
            // Only the first construction does the lookup; later instances skip it because the
            // static field is already set.
            if (EmptyLote == null)
            {
                EmptyLote = Context.LoteSet
                    .Where(x => x.Numero == Int64.MinValue)
                    .FirstOrDefault();

                // When no placeholder is stored, an in-memory Lote is used instead, with the same
                // sentinel number and a far-future expiry in year 9999; it is not added to the
                // context here.
                if (EmptyLote == null)
                {
                    EmptyLote = new Lote()
                    {
                        Numero = Int64.MinValue,
                        FechaVencimiento = new DateTime(9999, 01, 01)
                    };
                }
            }
        }

        #endregion

        #region Categorias

        internal List<CategoriaProducto> GetAllFstLevelCategorias()
        {
            // The first ToList materializes the whole category set, so the parent filter runs in
            // memory; top-level categories are those with no IDCatProdpadre.
            return Context.CategoriaProductoSet.ToList().Where(x => !x.IDCatProdpadre.HasValue).ToList();
        }

        /// <summary>
        /// Crea una nueva Categoria de productos
        /// </summary>
        internal void SaveNewCategoria(CategoriaProducto cat)
        {
            //Validar que para el caso de las categorias numericas, los valores sean numericos
            if (cat.EsNumerico)
            {
                // Every value of a numeric category must parse as a long. For example "12" passes,
                // while "1A" or "" throws, and a single bad value rejects the whole category.
                foreach (ValorCategoria val in cat.Valores)
                {
                    long tmp;
                    if (!long.TryParse(val.Valor, out tmp))
                    {
                        throw new BusinessException(ResourceHelper.GetExceptionMsg("invalidaConvertionTipoCategoria"), ExceptionType.ERROR);
                    }
                }
            }

            //Rellenar los valores con 0
            foreach (ValorCategoria val in cat.Valores)
            {
                if (val.Codigo == null)
                {
                    val.Codigo = "";
                }

                // Codes shorter than CantidadDigitos are left-padded with zeros. With
                // CantidadDigitos 4, "7" becomes "0007" and a null code becomes "0000"; codes of
                // that length or longer are left as they are.
                if (val.Codigo.Length < cat.CantidadDigitos)
                {
                    string zeroString = "";
                    for (int i = 0; i < cat.CantidadDigitos - val.Codigo.Length; i++)
                    {
                        zeroString += "0";
                    }

                    val.Codigo = zeroString + val.Codigo;
                }
            }

            // Duplicate detection runs after padding, so with three digits "7" and "07" both
            // become "007" and count as repeated.
            if (!cat.PermiteRepetirCodigos)
            {
                string repeatedCode = null;

                //Se valida que no existan codigos repetidos, mirando en la BBDD por la categoria y controlando los casos que no han sido agregados a la base de datos
                if (cat.Valores == null)
                {
                    // Groups the category's stored codes and takes the first code that appears
                    // more than once.
                    var query = Context._EmptyValorCategoriaSet
                        .Where(x => x.IDCategoria == cat.IDCategoriaProducto)
                        .Select(x => x.Codigo)
                        .GroupBy(x => x)
                        .Where(x => x.Count() > 1)
                        .FirstOrDefault();

                    if(query != null)
                    {
                        repeatedCode = query.Key;
                    }
                }
                else
                {
                    // Checks the submitted values in memory; only the first repeated code found is
                    // reported in the message.
                    var tmp = cat.Valores.GroupBy(x => x.Codigo)
                       .Where(x => x.Count() > 1)
                       .FirstOrDefault();

                    if (tmp != null)
                    {
                        repeatedCode = tmp.First().Codigo;
                    }
                }

                if (repeatedCode != null)
                {
                    throw new BusinessException(ResourceHelper.GetExceptionMsg("codigoCategoriaRepetido", repeatedCode), ExceptionType.ERROR);
                }
            }

            //Agregar ValorCategoria y Unidad
            Context.ApplyChanges(cat);
        }

        /// <summary>
        /// Se actualizan los datos basicos de la categoria seleccionada
        /// </summary>
        internal void UpdateCategoria(EntityID<CategoriaProducto> idCategoria, string Codigo, string Nombre, int CantidadDigitos, bool EsNumerico, bool PermiteRepetirCodigos)
        {
            // Only the category row is loaded and edited, so changing CantidadDigitos or
            // EsNumerico here does not re-pad or re-validate the codes of existing values.
            CategoriaProducto cat = Context._EmptyCategoriaProductoSet
                .Where(x => x.IDCategoriaProducto == idCategoria.ID)
                .FirstOrDefault();

            if (cat == null)
            {
                throw new EntityNotFoundException(typeof(CategoriaProducto), idCategoria.ID);
            }

            // Tracking must start before the property assignments so that ApplyChanges sees them
            // as modifications.
            cat.StartTracking();

            cat.Codigo = Codigo;
            cat.Nombre = Nombre;
            cat.CantidadDigitos = CantidadDigitos;
            cat.EsNumerico = EsNumerico;
            cat.PermiteRepetirCodigos = PermiteRepetirCodigos;

            Context.ApplyChanges(cat);
        }

        /// <summary>
        /// Elimina una categoria y todos sus valores. 
        /// </summary>
        /// <exception name="BusinessException">Si la categoría tiene hijas o está en uso</exception>
        internal void DeleteCategoria(EntityID<CategoriaProducto> categoriaID)
        {
            if (categoriaID == null)
            {
                throw new ArgumentNullException("categoriaID");
            }

            CategoriaProducto cat = Context._EmptyCategoriaProductoSet
                .Where(x => x.IDCategoriaProducto == categoriaID.ID)
                .FirstOrDefault();

            if (cat != null)
            {
                // Deletion is refused while active child categories exist. All checks run before
                // DeleteObject, so nothing is marked for deletion when one of them fails.
                if (cat.TieneHijasActivas)
                {
                    throw new BusinessException(ResourceHelper.GetExceptionMsg("categoriaWithChildren"), ExceptionType.WARNING);
                }

                // A category referenced by any EstructuraUnidadGestion row also blocks the delete.
                if (Context.EstructuraUnidadGestionSet.Where(e => e.Categoria.IDCategoriaProducto == categoriaID.ID).Count() > 0)
                {
                    throw new BusinessException(string.Format(ResourceHelper.GetExceptionMsg("couldNotDelete"), ResourceHelper.GetEntytyDisplayName(typeof(CategoriaProducto).Name), cat), ExceptionType.WARNING);
                }

                try
                {
                    // A failure while marking the object for deletion is rewrapped as a warning
                    // BusinessException, with the original kept as the inner exception.
                    Context.DeleteObject(cat);
                }
                catch(Exception ex)
                {
                    throw new BusinessException(string.Format(ResourceHelper.GetExceptionMsg("couldNotDelete"), ResourceHelper.GetEntytyDisplayName(typeof(CategoriaProducto).Name), cat), ex, ExceptionType.WARNING);
                }
            }
            else
            {
                // An ID that matches no row is reported as EntityNotFoundException rather than
                // being ignored.
                throw new EntityNotFoundException(typeof(CategoriaProducto), categoriaID.ID);
            }
        }

        internal void DeleteValorCategoria(EntityID<ValorCategoria> valorID)
        {
            if (valorID == null)
            {
                throw new ArgumentNullException("valorID");
            }

            // ValoresHijos is eager-loaded so the child check below works on the loaded
            // collection.
            ValorCategoria val = Context._EmptyValorCategoriaSet
                .Include(x => x.ValoresHijos)
                .Where(x => x.IDValorCategoria == valorID.ID)
                .FirstOrDefault();

            if (val == null)
            {
                throw new EntityNotFoundException(typeof(ValorCategoria), valorID.ID);
            }

            if (val.ValoresHijos.Count() > 0)
            {
                throw new BusinessException(ResourceHelper.GetExceptionMsg("valorWithChildren"), ExceptionType.WARNING);
            }

            // A value used as the default of any EstructuraUnidadGestion blocks deletion.
            if (Context.EstructuraUnidadGestionSet.Where(e => e.ValorDefecto.IDValorCategoria == valorID.ID).Count() > 0)
            {
                throw new BusinessException(string.Format(ResourceHelper.GetExceptionMsg("couldNotDelete"), ResourceHelper.GetEntytyDisplayName(typeof(CategoriaProducto).Name), val), ExceptionType.WARNING);
            }

            // Projects at most ten internal product codes that use this value. The result holds
            // one inner sequence per matching value, so tmp[0] is the list for this ID, and the
            // message shows those codes joined by commas, such as "A1,A2".
            var productos = Context._EmptyValorCategoriaSet
                .Where(e => e.IDValorCategoria == valorID.ID)
                .Select(e => e.Productos
                    .Take(10)
                    .Select(x => x.CodigoInterno));

            var tmp = productos.ToList();

            // tmp.Any() guards the access to tmp[0]; the second Any checks that the value is
            // actually used by products.
            if (tmp.Any() && tmp[0].Any())
            {
                throw new BusinessException(String.Format(ExceptionsMsgs.couldNotDelete_UsedBy, ResourceHelper.GetEntytyDisplayName(typeof(CategoriaProducto).Name), val, ResourceHelper.GetEntytyDisplayName(typeof(Producto).Name), tmp[0].Flatten(",")), ExceptionType.WARNING);
            }

            // Same pattern for SKUs: up to ten SKU IDs that use the value are collected.
            var skus = Context._EmptyValorCategoriaSet
                .Where(e => e.IDValorCategoria == valorID.ID)
                .Select(e => e.SKUs
                    .Take(10)
                    .Select(x => x.IDSKU));

            var skus2 = skus.ToList();

            if (skus2.Any() && skus2[0].Any())
            {
                // The barcodes of the SKU-company records of those SKUs are loaded so the message
                // can name them.
                var usedInSet = Context.EmptyCodigoBarraSet
                    .Where(c => skus2[0].Contains(c.SKUEmpresa.IDSKU))
                    .Distinct();
                var usedIn = usedInSet.ToList();

                throw new BusinessException(String.Format(ExceptionsMsgs.couldNotDelete_UsedBy, ResourceHelper.GetEntytyDisplayName(typeof(CategoriaProducto).Name), val, ResourceHelper.GetEntytyDisplayName(typeof(Producto).Name), usedIn.Flatten(",")), ExceptionType.WARNING);
            }

            try
            {
                Context.DeleteObject(val);
            }
            catch (Exception ex)
            {
                throw new BusinessException(string.Format(ResourceHelper.GetExceptionMsg("couldNotDelete"), ResourceHelper.GetEntytyDisplayName(typeof(CategoriaProducto).Name), val), ex, ExceptionType.WARNING);
            }
        }

        /// <summary>
        /// Agrega un valor a la categoria
        /// </summary>
        internal ValorCategoria AddValorToCategoria(EntityID<CategoriaProducto> categoria, string codigoValor, string valorValor, EntityID<ValorCategoria> valorPadre, string ColorRGB)
        {
            // Unlike SaveNewCategoria, the code is stored exactly as given, with no zero padding,
            // numeric check or duplicate check. A missing parent becomes a null IDValorPadre
            // through GetIDOrNull.
            ValorCategoria val = new ValorCategoria()
            {
                IDCategoria = categoria.ID,
                Codigo = codigoValor,
                Valor = valorValor,
                IDValorPadre = valorPadre.GetIDOrNull(),
                ColorRGB = ColorRGB,
            };

            CategoriaProducto cat = Context.CategoriaProductoSet
                .Where(x => x.IDCategoriaProducto == categoria.ID)
                .FirstOrDefault();

            Context.ApplyChanges(val);
            return val;
        }

        /// <summary>
        /// Se actualizan los datos basicos del valor seleccionado
        /// </summary>
        internal void UpdateValorCategoria(EntityID<ValorCategoria> idValorCategoria, string codigo, string valor, string ColorRGB, bool borrado)
        {
            if (idValorCategoria == null)
            {
                throw new ArgumentNullException("idValorCategoria");
            }

            ValorCategoria val = Context._EmptyValorCategoriaSet
                .Where(x => x.IDValorCategoria == idValorCategoria.ID)
                .FirstOrDefault();

            if (val == null)
            {
                throw new EntityNotFoundException(typeof(ValorCategoria), idValorCategoria.ID);
            }

            // StartTracking comes before the edits so that they are recorded as changes.
            val.StartTracking();

            val.Codigo = codigo;
            val.Valor = valor;
            val.ColorRGB = ColorRGB;
            // Borrado only flags the value and the row stays, unlike in DeleteValorCategoria.
            val.Borrado = borrado;

            Context.ApplyChanges(val);
        }

        #endregion
        #region Calidades de Producto

        /// <summary>
        /// Devuelve el ID de la calidad de menor orden
        /// </summary>
        public EntityID<Calidad> GetCalidadPrimeraID()
        {
            // The lookup runs only while the cache is empty; once it is set, later calls on any
            // instance return the cached ID without querying.
            if (CalidadPrimeraID == null)
            {
                // Finds the smallest Orden, then the ID of a quality with that Orden. When several
                // qualities share it, whichever row FirstOrDefault returns is used.
                int minOrden = Context.CalidadSet
                    .Min(x => x.Orden);

                long? id = Context.EmptyCalidadSet
                    .Where(x => x.Orden == minOrden)
                    .Select(x => x.IDCalidad)
                    .FirstOrDefault();

                if (id != null)
                {
                    CalidadPrimeraID = new EntityID<Calidad>(id.Value);
                }
            }

            return CalidadPrimeraID;
        }

        internal long? GetOtherIDCalidadFromSKU(EntityID<SKU> idSKU, EntityID<Empresa> idEmpresa, EntityID<Calidad> idCalidad)
        {
            if (idSKU == null)
            {
                throw new ArgumentNullException("idSKU");
            }

            if (idEmpresa == null)
            {
                throw new ArgumentNullException("idEmpresa");
            }

            if (idCalidad == null)
            {
                throw new ArgumentNullException("idCalidad");
            }
            
            // Returns the IDSKUEmpresa of the record with the same SKU, company and quality. The
            // cast to long? makes FirstOrDefault yield null instead of 0 when nothing matches.
            return Context.EmptySKUEmpresaSet
                .Where(s => s.IDSKU == idSKU.ID && s.IDEmpresa == idEmpresa.ID && s.IDCalidad == idCalidad.ID)
                .Select(s => (long?)s.IDSKUEmpresa)
                .FirstOrDefault();
        }

        /// <summary>
        /// Genera el pase de calidad de un determinado SKU
        /// </summary>
        /// <param name="idSKUEmpresaOrigen">SKU que se está moviendo de una calidad a otra</param>
        /// <param name="idCalidadDestino">Calidad destino del movimiento</param>
        /// <param name="cantidadAPasar">Cantidad de Stock que se movera de una calidad a otra</param>
        /// <param name="fallas">Fallas que trae aparejadas el movimiento</param>
        /// <param name="idUbicacionMovimiento">Ubicación donde se realiza el movimiento</param>
        /// <param name="nuevoCodigoInterno">Código interno del nuevo SKU que sera generado, en caso que se genere un nuevo SKU</param>
        internal void GenerarPasajeDeCalidad(EntityID<SKUEmpresa> idSKUEmpresaOrigen, EntityID<Calidad> idCalidadDestino, int cantidadAPasar, List<long> fallas, EntityID<DepositoUbicacion> idUbicacionMovimiento, string nuevoCodigoInterno)
        {
            if (idSKUEmpresaOrigen == null)
            {
                throw new ArgumentNullException("idSKUEmpresaOrigen");
            }

            if (idCalidadDestino == null)
            {
                throw new ArgumentNullException("idCalidadDestino");
            }

            if (idUbicacionMovimiento == null)
            {
                throw new ArgumentNullException("idUbicacionMovimiento");
            }
            
            //Validar que se indique una cantida mayor a cero
            if (cantidadAPasar < 0)
            {
                // Negative quantities are rejected with an exception before any data is loaded.
                throw new ArgumentNullException("cantidadAPasar");
            }
            else if (cantidadAPasar == 0)
            {
                // A zero quantity does nothing: no SKU is created and no stock movement or fault
                // is recorded.
                return;
            }

            // Single throws unless exactly one SKUEmpresa has this ID. The includes load its SKU,
            // product, company, cost and barcodes together with it.
            SKUEmpresa sku = Context.EmptySKUEmpresaSet
                .Include(x => x.SKU)
                .Include(x => x.ProductoEmpresa.Empresa)
                .Include(x => x.ProductoEmpresa.Producto)
                .Include(x => x.ProductoEmpresa.Costo)
                .Include(x => x.CodigosBarras)
                .Where(x => x.IDSKUEmpresa == idSKUEmpresaOrigen.ID)
                .Single();

            ProductoCommonMgr pMgr = new ProductoCommonMgr(Context, this.CallerUser, this.Empresa, this.Sucursal);

            //Si ya el SKU ya existe, no se puede asignar un nuevo códido de barra. Si ya existe, lanzo error
            SKUEmpresa otherSKU = pMgr.GetOtherCalidadFromSKU(idSKUEmpresaOrigen, idCalidadDestino);
            // A new internal code is allowed only when the target-quality variant does not exist
            // yet, because the code becomes that new variant's barcode.
            if (otherSKU != null && !string.IsNullOrEmpty(nuevoCodigoInterno))
            {
                throw new ErrorDeProgramacionException("No se puede indicar un nuevo código interno si el SKU ya existe");
            }

            if (otherSKU == null)
            {
                //Diferenciar el codigo de barra entre SKU. Se utliza el CI por defecto
                bool sinCodigoInterno = string.IsNullOrWhiteSpace(nuevoCodigoInterno);

                // The new variant takes the original's SKU, product-company record, and stock and
                // sales units, but with the destination quality.
                otherSKU = CreateSKUEmpresa(
                    sku.SKU, //SKU original
                    idCalidadDestino, //Calidad destino
                    sku.ProductoEmpresa, //ProductoEmpresa, con costos y precios del original
                    IDsHelper.GetReferenceEntityID(sku, x => x.UnidadStock), //Unidad stock
                    IDsHelper.GetReferenceEntityID(sku, x => x.UnidadVentas), //Unidad venta
                    sinCodigoInterno, //Si no tiene codigo interno, nunca puede vender
                    false, //No se pueden vender productos de otras calidades
                    null //Factor de venta de productos de otras calidades
                );

                //Si fue seteado el código interno, hay que darlo de alta como código de barras (el resto no es necesario porque
                //son autogenerados por la función CreateSKU)
                if (!sinCodigoInterno)
                {
                    // The supplied internal code is attached to the new variant as an internal
                    // barcode and registered before the variant itself.
                    CodigoBarra cb = new CodigoBarra()
                    {
                        CodigoBarras = nuevoCodigoInterno,
                        EsInterno = true
                    };

                    otherSKU.CodigosBarras.Add(cb);
                    Context.ApplyChanges(cb);
                }

                // The variant is applied before the stock movement below, which references
                // otherSKU.
                Context.ApplyChanges(otherSKU);
            }

            //[concepto] PASAR FALLAS
            //Procedimiento para generar movimiento de remito de fallas y alta en stock con código interno generado.
            string fallasNombre = "";
            // Each fault ID must match exactly one FallaMercaderia, because Single throws
            // otherwise. Each fault is registered against the original SKU with the full quantity
            // being passed.
            if (fallas != null && fallas.Any())
            {
                foreach (long idFalla in fallas)
                {
                    FallaMercaderia falla = Context.EmptyFallaMercaderiaSet
                        .Single(x => x.IDFallaSKU == idFalla);
                    new ProductoCommonMgr(Context, this.CallerUser, this.Empresa, this.Sucursal).RegistrarFallaMercaderia(sku, falla, cantidadAPasar);

                    fallasNombre += falla.Falla + ", ";
                }

                // Drops the trailing ", " so that faults "Rotura" and "Mancha" give "Rotura,
                // Mancha". With no faults the string stays empty.
                fallasNombre = fallasNombre.Substring(0, fallasNombre.Length - 2);
            }

            //Busqueda del deposito ubicación
            DepositoUbicacion ubicacion = Context.DepositoUbicacionSet
                .Single(x => x.IDDepositoUbicacion == idUbicacionMovimiento.ID);

            StockCommonMgr sMgr = new StockCommonMgr(Context, this.CallerUser, this.Empresa, this.Sucursal);
            // Finally the quantity moves from the original SKU to the target-quality SKU at the
            // given location, with the fault names passed along.
            sMgr.GenerarMovimientoDeStockPorPaseCalidad(sku, otherSKU, cantidadAPasar, ubicacion, fallasNombre);
        }
        #endregion
    }
}

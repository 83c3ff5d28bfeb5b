/*
 * Builds SKU internal codes from the barcode configuration of a company and management unit, and
 * handles logical deletion and lookups for products. GenerateCodigosInternosSKUs gathers each
 * SKU's size, season and category values and calls GenerateCodigoInternoSKU. That method reads the
 * configuration items in Posicion order and appends one segment per item through FillCodigo.
 * FillCodigo cuts each value to its configured digit window and pads it, or throws a
 * BusinessException describing the bad item. DeleteProducto refuses to delete when stock exists
 * and otherwise sets Borrado on the product, its company links, its SKUs and their company links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Common.BL;
using MileLio.Common.BL.Model;

namespace MileLio.Server.BL
{
    internal partial class ProductoMgr : ServerBLManager
    {
        /// <summary>
        /// Returns the concatenation of every configured segment, so the code's length is the sum
        /// of the segment widths, minus any skipped quality segment and any unpadded short values.
        /// idTalle and idTemporada may be null and then produce placeholder segments.
        /// </summary>
        internal string GenerateCodigoInternoSKU(
            EntityID<Empresa> idEmpresa,
            EntityID<Talle> idTalle,
            EntityID<Calidad> idCalidad,
            EntityID<UnidadGestion> idUnidadGestion,
            EntityID<Temporada> idTemporada,
            string codigoInternoProducto, 
            List<ValorCategoria> valoresCategoriaProducto, 
            List<ValorCategoria> valoresCategoriaSKU)
        {
            if (idCalidad == null) { throw new ArgumentNullException("idCalidad"); }
            if (idEmpresa == null) { throw new ArgumentNullException("idEmpresa"); }

            ConfiguracionCodBarras configuracionCodBarras = new ConfiguracionMgr(
                this.Context, 
                this.CallerUser, 
                this.Empresa, 
                this.Sucursal).GetConfiguracionCodBarras(idEmpresa, idUnidadGestion);

            // With no configuration, the company and unit names are read only to build the
            // message; First throws if either id has no row.
            if (configuracionCodBarras == null)
            {
                String nombreEmpresa = Context.EmpresaSet.Where(x => x.IDEmpresa == idEmpresa.ID).Select(x => x.Nombre).First();
                String nombreUnidadGestion = Context.UnidadGestionSet.Where(x => x.IDUnidadGestion == idUnidadGestion.ID).Select(x => x.Nombre).First();
                throw new BusinessException(ResourceHelper.GetExceptionMsg("GenerationCodigoBarras_ConfigurationNotExist", nombreEmpresa, nombreUnidadGestion));
            }

            // The id of the first quality is compared against idCalidad to decide whether the
            // quality segment is written at all.
            EntityID<Calidad> calidadPrimeraID = this.GetCalidadPrimeraID();

            String codigoInterno = "";
            // Segment order in the result follows Posicion, not the order in which items are
            // stored.
            foreach (ConfiguracionCodBarrasItem item in configuracionCodBarras.Items.OrderBy(x => x.Posicion).ToList())
            {
                switch (item.TipoItemCodigo)
                {
                    case TipoItemCodigo.Calidad:
                        // When IgnorarCodCalidadInicial is set and the quality is the first one,
                        // nothing is appended, not even padding, so the code is shorter by that
                        // item's width.
                        if (!configuracionCodBarras.IgnorarCodCalidadInicial || !idCalidad.Equals(calidadPrimeraID))
                        {
                            var q1 = Context.CalidadSet.Where(x => x.IDCalidad == idCalidad.ID).Select(x => new { x.Codigo, x.Nombre }).First();
                            codigoInterno += FillCodigo(q1.Codigo, q1.Nombre, item);
                        }
                        break;
                    case TipoItemCodigo.CodigoProducto:
                        // The product code is labelled "Prod: " only in the name passed for error
                        // messages.
                        codigoInterno += FillCodigo(codigoInternoProducto, "Prod: " + codigoInternoProducto, item);
                        break;
                    case TipoItemCodigo.Talle:
                        // A null size appends an empty value, which FillCodigo turns into a run of
                        // padding characters when DigitosDesde is 1.
                        if (idTalle != null)
                        {
                            var q2 = Context.EmptyTalleSet.Where(x => x.IDTalle == idTalle.ID).Select(x => new { x.Codigo, x.Valor1, x.Valor2, x.Valor3 }).First();
                            // Size errors name the size by its three values joined with dashes.
                            codigoInterno += FillCodigo(q2.Codigo, q2.Valor1 + "-" + q2.Valor2 + "-" + q2.Valor3, item);
                        }
                        else
                        {
                            codigoInterno += FillCodigo("", "TALLE", item);
                        }
                        break;
                    case TipoItemCodigo.Categoria:
                        ValorCategoria valorCategoria = null;

                        // Values set on the SKU take precedence; the product's values are
                        // consulted only when the SKU has none for the item's category.
                        if (valoresCategoriaSKU != null)
                        {
                            valorCategoria = valoresCategoriaSKU.Where(y => y.IDCategoria == item.GetReferenceEntityID(x => x.Categoria).ID).FirstOrDefault();
                        }
                        if (valorCategoria == null && valoresCategoriaProducto != null)
                        {
                            valorCategoria = valoresCategoriaProducto.Where(y => y.IDCategoria == item.GetReferenceEntityID(x => x.Categoria).ID).FirstOrDefault();
                        }

                        // A category item with no matching value in either list, including when
                        // both lists are null, stops code generation.
                        if (valorCategoria == null)
                        {
                            throw new BusinessException("No se encontró el valor de la categorioa {0} en el Producto {1}".FormatString(item.IDCategoriaProducto, codigoInternoProducto));
                        }

                        codigoInterno += FillCodigo(valorCategoria.Codigo, valorCategoria.Valor, item);
                        break;
                    case TipoItemCodigo.Temporada:
                        // FirstOrDefault also covers an unknown season; as with size, the segment
                        // is filled with padding. A null idTemporada is padded the same way.
                        var q4 = idTemporada != null ? Context.EmptyTemporadaSet.Where(x => x.IDTemporada == idTemporada.ID).Select(x => new { x.Codigo, x.Nombre }).FirstOrDefault() : null;
                        if (q4 != null)
                        {
                            codigoInterno += FillCodigo(q4.Codigo, q4.Nombre, item);
                        }
                        else
                        {
                            codigoInterno += FillCodigo("", "TEMPORADA", item);
                        }
                        break;
                }
            }

            // The assembled code is normalised with ToUniversalCharacters and then upper-cased, so
            // codes compare without regard to case.
            return codigoInterno.ToUniversalCharacters().ToUpper();
        }

        /// <summary>
        /// Returns null when no company is logged in; otherwise maps each SKU to its code. The
        /// first quality's id is always passed, so codes are built for that quality. A SKU listed
        /// twice makes Dictionary.Add throw.
        /// </summary>
        internal Dictionary<SKU, String> GenerateCodigosInternosSKUs(List<SKU> skus, Producto p)
        {
            if (this.Empresa != null)
            {
                EntityID<Calidad> calidadPrimeraID = this.GetCalidadPrimeraID();

                Dictionary<SKU, String> list = new Dictionary<SKU, String>();

                TrackableCollection<ValorCategoria> vcP = p.ValoresCategoria;
                // An empty in-memory collection is treated as not loaded and the values are read
                // from the context; a missing product leaves vcP null, which is passed on as a
                // null list.
                if(!vcP.Any())
                {
                    vcP = Context.EmptyProductoSet.Where(x => x.IDProducto == p.IDProducto).Select(x => x.ValoresCategoria).FirstOrDefault();
                }

                foreach (var s in skus)
                {
                    // A SKU without its own season uses the product's season; if both are null the
                    // season segment is padding.
                    EntityID<Temporada> temporadaID = s.GetReferenceEntityID(x => x.Temporada);
                    if (temporadaID == null)
                    {
                        temporadaID = p.GetReferenceEntityID(x => x.Temporada);
                    }

                    TrackableCollection<ValorCategoria> vcSKU = s.Valores;
                    // Same reload rule as for the product values: an empty SKU collection triggers
                    // a query by IDSKU.
                    if (!vcSKU.Any())
                    {
                        vcSKU = Context.EmptySKUSet.Where(x => x.IDSKU == s.IDSKU).Select(x => x.Valores).FirstOrDefault();
                    }

                    String codigoInternoSku = GenerateCodigoInternoSKU(
                        this.Empresa.GetEntityID(), 
                        s.GetReferenceEntityID(x => x.Talle),
                        calidadPrimeraID,
                        p.GetReferenceEntityID(x => x.UnidadGestion),
                        temporadaID,
                        p.CodigoInterno,
                        vcP != null ? vcP.ToList() : null,
                        vcSKU != null ? vcSKU.ToList() : null);

                    list.Add(s, codigoInternoSku);
                }

                return list;
            }

            return null;
        }

        /// <summary>
        /// DigitosDesde is a 1-based start position and Digitos the segment width. Example:
        /// "ABCDEFG" with DigitosDesde 2 and Digitos 4 gives Substring(1, 4) = "BCDE". "AB" with
        /// DigitosDesde 1, Digitos 4, padding character '0' and RELLENAR_DELANTE gives "00AB".
        /// </summary>
        private String FillCodigo(String value, String entityNameForError, ConfiguracionCodBarrasItem item)
        {
            // Zero or negative starts are rejected before any Substring, since DigitosDesde - 1
            // would be negative.
            if (item.DigitosDesde < 1)
            {
                throw new BusinessException("Error en la configuración de código de barra, el dígito desde debe ser mayor a 0");
            }

            Boolean error = false;
            // Any Substring failure is captured as a flag and reported below as an invalid length.
            // Example: "ABCD" with DigitosDesde 3 and Digitos 4 asks for Substring(2, 4) on four
            // characters and throws.
            try
            {
                // Values at least Digitos long are cut to exactly Digitos characters; shorter
                // values keep everything from the start position onward.
                if (value.Length >= item.Digitos)
                {
                    value = value.Substring((item.DigitosDesde-1), item.Digitos);
                }
                else
                {
                    value = value.Substring((item.DigitosDesde - 1));
                }
            }
            catch 
            {
                error = true;
            }

            int digitos = item.Digitos;

            if (error == false && value.Length <= digitos)
            {
                String relleno = "";
                // The padding count is the gap between the width and the cut value, so a value
                // already Digitos long gets no padding.
                int cantRelleno = digitos - value.Length;
                for (int i = 0; i < cantRelleno; i++)
                {
                    relleno += item.CaracterRelleno;
                }

                switch (item.TipoRelleno)
                {
                    // NO_RELLENAR returns the short value as is, so that segment's width can vary
                    // between codes.
                    case ConfigCodBarraTipoRelleno.NO_RELLENAR: return value;
                    case ConfigCodBarraTipoRelleno.RELLENAR_DELANTE: return relleno + value;
                    case ConfigCodBarraTipoRelleno.RELLENAR_FINAL: return value + relleno;
                    default: throw new ErrorDeProgramacionException("Tipo de Relleno no fefinido");
                }
            }

            // The invalid-length message gets the item's string form appended after the resource
            // text.
            if(error == true)
            {
                String detalle = ResourceHelper.GetExceptionMsg("GenerationCodigoBarras_InvalidLength",
                    value, item.DigitosDesde, item.Digitos) + item;
                throw new BusinessException( detalle);
            }

            switch (item.TipoItemCodigo)
            {
                case TipoItemCodigo.Calidad:
                    throw new BusinessException(ResourceHelper.GetExceptionMsg("GenerationCodigoBarras_CalidadTooLong", entityNameForError, value, value.Length, digitos));
                case TipoItemCodigo.CodigoProducto:
                    throw new BusinessException(ResourceHelper.GetExceptionMsg("GenerationCodigoBarras_CodigoTooLong", entityNameForError, value, value.Length, digitos));
                case TipoItemCodigo.Talle:
                    throw new BusinessException(ResourceHelper.GetExceptionMsg("GenerationCodigoBarras_TalleTooLong", entityNameForError, value, value.Length, digitos));   
                case TipoItemCodigo.Categoria: throw new BusinessException(ResourceHelper.GetExceptionMsg("GenerationCodigoBarras_CategoriaTooLong", entityNameForError, value, item.Categoria.Nombre, value.Length, digitos));
                case TipoItemCodigo.Temporada:
                    throw new BusinessException(ResourceHelper.GetExceptionMsg("GenerationCodigoBarras_TemporadaTooLong", entityNameForError, value, value.Length, digitos));
                default:
                    throw new ErrorDeProgramacionException("Error al generar Codigo de Barras, falta case en el switch para generar mensaje de error apropiado.");
            }
        }

        /// <summary>
        /// Deletion is logical: rows are flagged Borrado and registered with ApplyChanges, not
        /// removed.
        /// </summary>
        internal void DeleteProducto(EntityID<Producto> idProducto)
        {
            if(idProducto==null){ throw new ArgumentNullException("idProducto"); }

            // ProductosEmpresa and the SKUs with their SKUsEmpresa are included because all of
            // them are flagged below.
            Producto producto = Context.ProductoSet.Include(x => x.ProductosEmpresa).Include(x => x.SKUs[0].SKUsEmpresa).Where(x => x.IDProducto == idProducto.ID).FirstOrDefault();

            if(producto==null)
            {
                throw new BusinessException(ResourceHelper.GetExceptionMsg("ProductoNotFound", idProducto.ID));
            }

            /*
             * En vez de borrar directamente, chequea si hay stock para que no se pueda borrar si hay stock.
             */
            StockCommonMgr stockCommMgr = new StockCommonMgr(Context, CallerUser, Empresa, Sucursal);
            // The stock check runs over every company link before any flag is set, so a refusal
            // leaves all entities unchanged.
            foreach (ProductoEmpresa pe in producto.ProductosEmpresa)
            {
                // A stock row counts as stock when any of its quantities is non-zero, according to
                // AreAllZero.
                if (stockCommMgr.GetConsultaStockProducto(pe.IDProductoEmpresa, true, null).Any(x => !x.AreAllZero()))
                {
                    throw new BusinessException(ResourceHelper.GetExceptionMsg("CannotDeleteProductoWithStock"));
                }
            }

            //Baja Lógica del producto
            producto.Borrado = true;

            //Baja lógica de las relaciones productoempresa
            foreach (ProductoEmpresa pemp in producto.ProductosEmpresa)
            {
                pemp.Borrado=true;
                // Each changed child is passed to ApplyChanges on its own, and the product last,
                // after its children.
                Context.ApplyChanges(pemp);
            }

            //Baja lógica de SKUs
            foreach (SKU sku in producto.SKUs)
            {
                sku.Borrado = true;
                Context.ApplyChanges(sku);

                foreach (SKUEmpresa se in sku.SKUsEmpresa)
                {
                    se.Borrado = true;
                    Context.ApplyChanges(se);
                }
            }
            
            Context.ApplyChanges(producto);
        }

        /// <summary>
        /// With onlyFromLoggedEmpresa false, returns the company links of every SKU for all
        /// companies; with true, only those whose IDEmpresa matches the logged company.
        /// </summary>
        internal List<SKUEmpresa> GetSKUsEmpresaProducto(Producto producto, Boolean onlyFromLoggedEmpresa)
        {
            if (!onlyFromLoggedEmpresa)
            {
                return producto.SKUs.SelectMany(s => s.SKUsEmpresa, (s, se) => se).ToList();
            }
            else
            {
                // Filtering by the logged company needs Empresa, so calling with true and no
                // company is treated as a programming error.
                if (this.Empresa == null)
                {
                    throw new ErrorDeProgramacionException("No se pueden obtener los SKUEmpresa de un producto (onlyFromLoggedEmpresa = true) si no se está logueado como empresa.");
                }
                return producto.SKUs.SelectMany(s => s.SKUsEmpresa, (s, se) => new { se, s }).Where(c => c.se.IDEmpresa == this.Empresa.IDEmpresa).Select(c => c.se).ToList();
            }
        }

        /// <summary>
        /// First throws when no ProductoEmpresa has the given id.
        /// </summary>
        internal long GetProductoID(EntityID<ProductoEmpresa> idProductoEmpresa)
        {
            if (idProductoEmpresa == null) { throw new ArgumentNullException("idProductoEmpresa"); }

            return Context.ProductoEmpresaSet.Where(x => x.IDProductoEmpresa == idProductoEmpresa.ID).Select(x => x.Producto.IDProducto).First();
        }
    }
}

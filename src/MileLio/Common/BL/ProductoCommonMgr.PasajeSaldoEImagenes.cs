/*
 * Sets the EsSaldo flag in bulk on one company's products and their SKUs, and picks the image to
 * show for a product or one of its variants. PasajeMasivoSaldo loads the matching company products
 * with their SKUs, flags them, and passes each changed entity to Context.ApplyChanges.
 * GetImagenProductoVariante tries the variant's images first and falls back to the product's main
 * image. GetImagenSKU hands off to it.
 */
using MileLio.Commons.Utils;
using MileLio.Common.BL.Model;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities.Utils;


namespace MileLio.Common.BL
{
    /// <summary>
    /// BL Manager para el Manejo de Productos
    /// </summary>
    public partial class ProductoCommonMgr : BLManager
    {
        #region Saldo

        /// <summary>
        /// Actualiza el pasaje de Productos lista de codigos a Saldo
        /// </summary>
        /// <param name="codigosProd">Lista de codigos de producto</param>
        /// <returns>Lista de codigos de productos no encontrados</returns>
        public List<string> PasajeMasivoSaldo(List<string> codigosProd, long idEmpresa)
        {
            // Duplicates must go, because the single Remove below drops only one occurrence.
            // Without this, ["A","A"] with product A found would still return ["A"] as not found.
            // The reassignment also leaves the caller's list unchanged.
            codigosProd = codigosProd.Distinct().ToList();

            // ToList runs the query before the loop starts shrinking codigosProd.
            foreach (var producto in Context.EmptyProductoEmpresaSet
                .Include(x => x.Producto)
                .Include(x => x.SKUsEmpresa)
                .Where(x => codigosProd.Contains(x.Producto.CodigoInterno) && x.IDEmpresa == idEmpresa).ToList())
            {
                codigosProd.Remove(producto.Producto.CodigoInterno);

                producto.EsSaldo = true;
                foreach (var sku in producto.SKUsEmpresa)
                {
                    // Only SKUs whose IDProductoEmpresa equals this product's ID get the flag.
                    if (sku.IDProductoEmpresa == producto.IDProductoEmpresa)
                    {
                        sku.EsSaldo = true;

                        Context.ApplyChanges(sku);
                    }
                }

                Context.ApplyChanges(producto);
            }

            // Retorno de lista de codigos NO encontrados
            return codigosProd;
        }

        public Imagen GetImagenProductoVariante(long idProducto, long? idValorCategoriaVariante)
        {
            Imagen imagenPrincipal = null;

            if (idValorCategoriaVariante.HasValue)
            {
                // Takes the variant image with the lowest NroImagen.
                imagenPrincipal = Context.ProductoImagenesSet.Where(x => x.IDProducto == idProducto && x.IDCategoriaVariante == idValorCategoriaVariante)
                                                            .OrderBy(x => x.NroImagen)
                                                            .Select(x => x.Imagen).FirstOrDefault();

                // When Img holds at most 10 bytes, ImageURL is looked up by the image's entity ID.
                // If the lookup returns no entries, ImageURL becomes null.
                if (imagenPrincipal != null && imagenPrincipal.Img.Length <= 10)
                {
                    var configCommonMgr = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);

                    imagenPrincipal.ImageURL = configCommonMgr.GetURLImages(new List<EntityID<Imagen>>() { imagenPrincipal.GetEntityID() }).Values.FirstOrDefault();
                }
            }

            // Also reached when no variant ID was passed or the variant has no image.
            if (imagenPrincipal == null)
            {
                imagenPrincipal = Context.ProductoSet.Where(x => x.IDProducto == idProducto)
                                                    .Select(X => X.ImagenPrincipal).FirstOrDefault();

                if (imagenPrincipal != null && imagenPrincipal.Img.Length <= 10)
                {
                    var configCommonMgr = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);

                    imagenPrincipal.ImageURL = configCommonMgr.GetURLImages(new List<EntityID<Imagen>>() { imagenPrincipal.GetEntityID() }).Values.FirstOrDefault();
                }
            }

            return imagenPrincipal;
        }

        public Imagen GetImagenSKU(SKU sku)
        {
            // A null Variante passes null, so only the product's main image is used.
            return GetImagenProductoVariante(sku.IDProducto, sku.Variante?.ID);
        }
        #endregion
    }
}

/*
 * Tests the product catalogue against the server: sizeless and sized products, their SKUs, company
 * items and barcodes, categories and web-shop attributes, price lists and their inheritance, file
 * imports of prices, products and orders, images and stored files. The nested Catalogo class
 * builds the shared masters once, on the first read of M, and every test reuses their IDs.
 * NuevoProducto only assembles a product in memory, so each test saves it itself; NuevoSku saves
 * one and can also price it on the master list. Most tests reload what they saved through the
 * server before asserting, and several expect a BusinessException with a given message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Data.DAL;
using MileLio.Entities;
using MileLio.Server.BL;
using MileLio.Server.BL.ParamObjects;
using MileLio.Stubs;
using Xunit;

namespace MileLio.Tests
{
    // Jobs 23-27: the product catalogue, categories, imports from files, price lists and images, on the
    // organisation of Db, through the facades.
    public class JobsCatalogoTests
    {
        /// <summary>
        /// The catalogue's masters, made once per run through the facades, and products made as the product
        /// editor saves them: the company's item and internal barcode come from SaveProducto.
        /// </summary>
        public static class Catalogo
        {
            /// <summary>
            /// Holds the masters that products and lists refer to by ID. Crear fills the fields
            /// once, in dependency order, and after that they are only read.
            /// </summary>
            public class Maestros
            {
                public Calidad Calidad;
                public Impuesto Iva;
                public Unidad Unidad;
                public UnidadGestion UnidadGestion;
                public TalleriaProducto Talleria;
                public Temporada Temporada;
                public ListaPrecio Lista;
            }

            /// <summary>
            /// Lazy's default thread-safety mode runs Crear at most once and caches the result,
            /// even when several tests read M at the same time. If Crear throws, the exception is
            /// cached too, and every later read of M rethrows it.
            /// </summary>
            static readonly Lazy<Maestros> maestros = new Lazy<Maestros>(Crear);
            public static Maestros M => maestros.Value;

            /// <summary>
            /// Each master is saved before anything that points at it, because its ID is read off
            /// the object after the save. The tax and the unit come before the management unit that
            /// defaults to them, that unit before its barcode configuration, and the season before
            /// the list.
            /// </summary>
            static Maestros Crear()
            {
                var f = Db.Server;
                var m = new Maestros();
                // The quality is not created. It is taken from what GetAllEmptyObject returns,
                // lowest Orden first, and First throws if there is none.
                m.Calidad = f.GetAllEmptyObject<Calidad>().OrderBy(x => x.Orden).First();
                m.Iva = new Impuesto { Codigo = Db.Code("I"), Nombre = Db.Code("IVA "), Tasa = 22, Tipo = "IVA" };
                f.SaveImpuesto(m.Iva);
                m.Unidad = new Unidad { Codigo = Db.Code("U"), Nombre = Db.Code("Unidad ") };
                f.SaveUnidad(m.Unidad);
                var tipo = new TipoProducto { Nombre = Db.Code("Tipo ") };
                f.SaveTipoProducto(tipo);
                // LargoMaxCodProd of 20 matches the 20 Digitos that the barcode configuration
                // below gives to the product code.
                m.UnidadGestion = new UnidadGestion
                {
                    Codigo = Db.Code("G"), Nombre = Db.Code("UG "), Nivel = 1, LargoMaxCodProd = 20, LargoMaxTalle = 5, LargoMaxCalidad = 5,
                    LargoMaxCodTemporada = 5, IDUnidadMedidaDefault = m.Unidad.ID, IDImpuestoDefault = m.Iva.ID, IDTipoProductoDefault = tipo.ID,
                };
                f.SaveUnidadGestion(m.UnidadGestion);
                // The internal barcode of the company's items of that unit: the product code, then the size code.
                var config = f.GetOrCreateConfiguracionCodBarras(Db.Empresa.GetEntityID(), m.UnidadGestion.GetEntityID());
                // Position 1 takes up to 20 characters of the product code, starting at its first;
                // position 2 takes up to 5 of the size code. NO_RELLENAR leaves both unpadded, so
                // a sizeless SKU's barcode is the product code alone, and code PX with size SX
                // gives PXSX.
                config.Items.Add(new ConfiguracionCodBarrasItem { Posicion = 1, Digitos = 20, DigitosDesde = 1, TipoItemCodigo = TipoItemCodigo.CodigoProducto, TipoRelleno = ConfigCodBarraTipoRelleno.NO_RELLENAR, CaracterRelleno = "0" });
                config.Items.Add(new ConfiguracionCodBarrasItem { Posicion = 2, Digitos = 5, DigitosDesde = 1, TipoItemCodigo = TipoItemCodigo.Talle, TipoRelleno = ConfigCodBarraTipoRelleno.NO_RELLENAR, CaracterRelleno = "0" });
                f.SaveConfiguracionCodBarras(config);
                m.Talleria = new TalleriaProducto { Nombre = Db.Code("Talleria ") };
                f.SaveTalleriaProducto(m.Talleria);
                m.Temporada = new Temporada { Codigo = Db.Code("T"), Nombre = Db.Code("Temporada "), Activo = true };
                f.SaveTemporada(m.Temporada);
                // Calls the private overload and passes m.Temporada directly. The public overload
                // reads M, and reading a Lazy from inside its own factory throws
                // InvalidOperationException.
                m.Lista = NuevaLista("Lista", m.Temporada);
                return m;
            }

            /// <summary>A price list of Db.Empresa in Db.Moneda, valid in Db.Sucursal, with absolute prices.</summary>
            public static ListaPrecio NuevaLista(string nombre, ListaPrecio listaBase = null) => NuevaLista(nombre, M.Temporada, listaBase);

            /// <summary>
            /// Without a base list the prices are COMUN. With a base they are PORCENTAJE and
            /// ListaBase points at the base's ID, from which the child's prices come back marked
            /// EsHeredado.
            /// </summary>
            static ListaPrecio NuevaLista(string nombre, Temporada temporada, ListaPrecio listaBase = null)
            {
                var l = new ListaPrecio
                {
                    Nombre = Db.Code(nombre), IDEmpresa = Db.Empresa.ID, IDMoneda = Db.Moneda.ID, IDTemporada = temporada.ID, Activa = true,
                    TipoListaPrecios = TipoListaPrecios.PUBLICO, EstadoListaPrecios = EstadoListaPrecios.Abierta,
                    TipoPreciosLista = listaBase == null ? TipoPreciosLista.COMUN : TipoPreciosLista.PORCENTAJE,
                };
                if (listaBase != null)
                    l.ListaBase = new ListaPrecioBase { IDListaPrecio = listaBase.ID };
                // The validity starts the day before today, so the list already applies at
                // Db.Sucursal when a test reads prices from it.
                l.Sucursales.Add(new ListaPrecioSucursal { IDSucursal = Db.Sucursal.ID, Ordenbusqueda = 1, VigenciaDesde = DateTime.Today.AddDays(-1) });
                // Saved with empty lists of prices and IDs, so the new list starts with no prices
                // of its own.
                Db.Server.SaveListaPrecios(l, new List<PrecioSKUObject>(), new List<long>());
                return l;
            }

            /// <summary>
            /// A product of Db.Empresa as the editor hands it over: its SKUs (one without size when none are
            /// given), each with the company's item of the first quality and the internal barcode the server
            /// generates for it.
            /// </summary>
            public static Producto NuevoProducto(string codigo = null, params SKU[] skus)
            {
                // Reading M first makes sure the masters exist before any of their IDs are copied
                // below.
                var m = M;
                codigo = codigo ?? Db.Code("P");
                // RequiereTalle is true exactly when SKUs are passed in. With none, a single
                // sizeless SKU is added below, so an unsized product never requires sizes. Passing
                // a SKU without a size therefore yields a product the server must refuse.
                var p = new Producto
                {
                    CodigoInterno = codigo, Nombre = "Producto " + codigo, Descripcion = codigo, IDUnidadGestion = m.UnidadGestion.ID,
                    // The editor's own copy of the saved management unit, as loaded for the product.
                    UnidadGestion = new UnidadGestion { IDUnidadGestion = m.UnidadGestion.ID, LargoMaxCodProd = m.UnidadGestion.LargoMaxCodProd }.MarkAsUnchanged(),
                    IDTalleria = m.Talleria.ID, IDUnidadMedida = m.Unidad.ID, IDUnidadStockDefecto = m.Unidad.ID, IDUnidadVtaDefecto = m.Unidad.ID,
                    ContabilizaStockDefecto = true, IDTemporada = m.Temporada.ID, TemporadaANivelProducto = true, RequiereTalle = skus.Any(),
                    ImagenPrincipal = new Imagen { Nombre = codigo, Img = new byte[] { 1 } },
                };
                // The product's one company row is for Db.Empresa. Each company item below refers
                // to it by object reference through ProductoEmpresa, not by ID.
                var pe = new ProductoEmpresa { IDEmpresa = Db.Empresa.ID, IDImpuesto = m.Iva.ID, HabilitadoVenta = true, Activo = true };
                p.ProductosEmpresa.Add(pe);
                // IDTalle -1 marks the sizeless SKU; GetProductoForEdit returns the same -1 in the
                // first test.
                if (!skus.Any())
                    skus = new[] { new SKU { IDTalle = -1, ContabilizaStock = true, IDTemporada = m.Temporada.ID } };
                foreach (var s in skus)
                {
                    p.SKUs.Add(s);
                    var skue = new SKUEmpresa { ProductoEmpresa = pe, IDEmpresa = Db.Empresa.ID, IDCalidad = m.Calidad.ID, IDUnidadStock = m.Unidad.ID, IDUnidadVentas = m.Unidad.ID };
                    // The SKU is added to the product before its internal barcode is requested.
                    // The barcode depends on the SKU and on the quality's ID, following the
                    // configuration saved in Crear.
                    skue.CodigosBarras.Add(new CodigoBarra { CodigoBarras = Db.Server.GenerateCodigoInternoSKU(s, m.Calidad.GetEntityID()), EsInterno = true });
                    s.SKUsEmpresa.Add(skue);
                }
                return p;
            }

            /// <summary>A saved product of one SKU without sizes; returns its company item (with its barcodes).</summary>
            public static SKUEmpresa NuevoSku(decimal? precio = null)
            {
                // The product is saved here, unlike with NuevoProducto, so the item can be read
                // back with its ID.
                var p = NuevoProducto();
                Db.Server.SaveProducto(p);
                // Looks the item up by the product code: with the configuration in Crear, a
                // sizeless SKU's internal barcode is that code.
                var skue = Db.Server.GetSKUEmpresaByCodigoBarras(p.CodigoInterno, null, null, false);
                if (precio.HasValue)
                    Db.Server.SaveEdicionPrecios(new List<SKUPrecioEdit> { new SKUPrecioEdit { IDListaPrecio = M.Lista.ID, IDSKUEmpresa = skue.ID, Precio = precio.Value } });
                return skue;
            }
        }

        /// <summary>Sets parameters at Db.Sucursal (taking over what another test set there).</summary>
        static void Parametros(Dictionary<string, string> valores)
        {
            // Writes each entry as its own parameter at Db.Sucursal, in the dictionary's order.
            foreach (var v in valores)
                Db.Parametro(Db.Sucursal, v.Key, v.Value);
        }

        // Job 23
        [Fact]
        public void ProductWithoutSizesIsSavedWithItsSkuAndBarcodeFoundAndDeleted()
        {
            var f = Db.Server;
            var p = Catalogo.NuevoProducto();
            f.SaveProducto(p);

            // One SKU without size, with the company's item of the first quality and the internal barcode.
            var edit = f.GetProductoForEdit(p.GetEntityID());
            var sku = edit.SKUs.Single();
            Assert.Equal(-1, sku.IDTalle);
            var skue = sku.SKUsEmpresa.Single();
            Assert.Equal(Catalogo.M.Calidad.ID, skue.IDCalidad);
            // The stored internal barcode is the product code in upper case, so a code p1x is
            // stored as P1X.
            Assert.Equal(p.CodigoInterno.ToUpper(), skue.CodigosBarras.Single(x => x.EsInterno).CodigoBarras);

            // A second (EAN) barcode finds the same item.
            var ean = "779" + Db.Tag;
            var codigo = new SKUEmpresaCodigo { IDSKUEmpresa = skue.ID, IDProducto = p.ID };
            codigo.CodigosBarra.Add(new SKUEmpresaCodigoCodigoBarras { CodigoBarras = ean, IsModified = true });
            f.SaveCodigosBarra(new List<SKUEmpresaCodigo> { codigo });
            // The extra barcode has to resolve to the same company item as the internal one.
            Assert.Equal(skue.ID, f.GetSKUEmpresaByCodigoBarras(ean, null, null, false).ID);

            // Single fails the test if the quick search or the filter by internal product code
            // returns anything but this product.
            var rapido = f.QuickFindProductos(p.CodigoInterno, Db.Sucursal.GetEntityID(), 10);
            Assert.Equal(p.Nombre, rapido.Single().Nombre);
            var filtro = f.GetSKUsEmpresaByFilter(new ProductoFilterParam { CodigosInternoProducto = new List<string> { p.CodigoInterno } }, null, null, false);
            Assert.Equal(skue.ID, filtro.Single().ID);

            // After deletion the quick search no longer finds the product, yet GetProductoForEdit
            // still loads it with Borrado set. The test thus expects a flag, not removal of the
            // row.
            f.DeleteProducto(p.GetEntityID());
            Assert.Empty(f.QuickFindProductos(p.CodigoInterno, Db.Sucursal.GetEntityID(), 10));
            Assert.True(f.GetProductoForEdit(p.GetEntityID()).Borrado);
        }

        [Fact]
        public void SizedProductTakesTheSkusOfItsSizeCombinationsEachWithItsBarcode()
        {
            var f = Db.Server;
            // Two sizes, S and M, whose codes append the part of Db.Tag after its sixth character;
            // both have Orden 1.
            var talles = new[] { "S", "M" }.Select(t => new Talle { Codigo = t + Db.Tag.Substring(6), Valor1 = t, Orden = 1 }).ToList();
            var talleria = new TalleriaProducto { Nombre = Db.Code("Talleria") };
            talles.ForEach(t => talleria.Talles.Add(t));
            f.SaveTalleriaProducto(talleria);
            // The sizes as the editor reads them back (the save accepts the size set only).
            talles.ForEach(t => t.MarkAsUnchanged());

            // The sizes are passed as ISTEntity, and one SKU per size is expected: two here.
            var skus = f.GenerateSKUsFromCombinations(2, 1, talles.Cast<MileLio.Commons.Interfaces.ISTEntity>().ToList(), true, Catalogo.M.Temporada.GetEntityID(), true);
            Assert.Equal(2, skus.Count);
            // Passing SKUs makes NuevoProducto set RequiereTalle. The product is then moved from
            // the master size set to this one before saving.
            var p = Catalogo.NuevoProducto(null, skus.ToArray());
            p.IDTalleria = talleria.ID;
            f.SaveProducto(p);

            // Each reloaded SKU has exactly one company item. Its single barcode, sorted, must
            // equal the product code plus the size code, in upper case.
            var items = f.GetProductoForEdit(p.GetEntityID()).SKUs.Select(s => s.SKUsEmpresa.Single()).ToList();
            Assert.Equal(talles.Select(t => (p.CodigoInterno + t.Codigo).ToUpper()).OrderBy(x => x),
                items.Select(x => x.CodigosBarras.Single().CodigoBarras).OrderBy(x => x));

            // A SKU without barcodes is refused; with a comment it is kept.
            var skue = f.GetSKUEmpresaByCodigoBarras(items[0].CodigosBarras.Single().CodigoBarras, null, null, false);
            // Tracking starts before the edit so that the change to Comentarios is recorded for
            // the save.
            skue.StartTracking();
            skue.SKU.Comentarios = "Comentario " + Db.Tag;
            f.SaveSKUEmpresa(skue, null);
            Assert.Equal("Comentario " + Db.Tag, f.GetProductoForEdit(p.GetEntityID()).SKUs.Single(x => x.IDSKU == skue.IDSKU).Comentarios);
            // A new company item for the same SKU with an empty CodigosBarras collection. Its save
            // is expected to fail with the SaveSKU_CodigosBarraEmpty message.
            var sinCodigo = new SKUEmpresa { IDSKU = skue.IDSKU, SKU = skue.SKU };
            var e = Assert.Throws<BusinessException>(() => f.SaveSKUEmpresa(sinCodigo, null));
            Assert.Equal(MileLio.Commons.Properties.ExceptionsMsgs.SaveSKU_CodigosBarraEmpty, e.Message);
        }

        [Fact]
        public void ProductThatRequiresSizesRefusesASkuWithoutSize()
        {
            // The SKU has neither IDTalle nor Talle, yet because a SKU is passed the product
            // requires sizes. The expected message is built with the product code.
            var p = Catalogo.NuevoProducto(null, new SKU { ContabilizaStock = true });
            var e = Assert.Throws<BusinessException>(() => Db.Server.SaveProducto(p));
            Assert.Equal(ResourceHelper.GetExceptionMsg("Producto_SKUSinTalle", p.CodigoInterno), e.Message);
        }

        [Fact]
        public void ProductsSkuItemsAreListedForEveryCompanyWithoutACompanyAndForItsOwnWithOne()
        {
            var f = Db.Server;
            // This facade is built from Db.Admin.ID with both other arguments null. The assertion
            // below expects it to list items of every company.
            var sinEmpresa = new ServerFacade(Db.Admin.ID, null, null);
            var p = Catalogo.NuevoProducto();
            // The product and its SKU also in another company.
            var otra = sinEmpresa.GetAllEmptyObject<Empresa>().First(x => x.ID != Db.Empresa.ID);
            var pe = new ProductoEmpresa { IDEmpresa = otra.ID, IDImpuesto = Catalogo.M.Iva.ID, HabilitadoVenta = true, Activo = true };
            p.ProductosEmpresa.Add(pe);
            var sku = p.SKUs.Single();
            var skue = new SKUEmpresa { ProductoEmpresa = pe, IDEmpresa = otra.ID, IDCalidad = Catalogo.M.Calidad.ID, IDUnidadStock = Catalogo.M.Unidad.ID, IDUnidadVentas = Catalogo.M.Unidad.ID };
            // The other company's item gets a fresh code as its internal barcode instead of one
            // from GenerateCodigoInternoSKU.
            skue.CodigosBarras.Add(new CodigoBarra { CodigoBarras = Db.Code("O"), EsInterno = true });
            sku.SKUsEmpresa.Add(skue);
            f.SaveProducto(p);

            var ids = new List<EntityID<Producto>> { p.GetEntityID() };
            // Without a company, both items of the SKU are listed; Db.Server lists only the
            // Db.Empresa one. Both sides are sorted because no order is asserted.
            Assert.Equal(sku.SKUsEmpresa.Select(x => x.ID).OrderBy(x => x), sinEmpresa.GetAllIdSKUEmpresaOfProductos(ids).OrderBy(x => x));
            Assert.Equal(sku.SKUsEmpresa.Single(x => x.IDEmpresa == Db.Empresa.ID).ID, f.GetAllIdSKUEmpresaOfProductos(ids).Single());
        }

        [Fact]
        public void SkuMovedToAnotherProductTakesThatProductsCompanyRow()
        {
            var f = Db.Server;
            var a = Catalogo.NuevoProducto();
            // A is in another company too, so B's row of the company is not numbered as B itself.
            var otra = new ServerFacade(Db.Admin.ID, null, null).GetAllEmptyObject<Empresa>().First(x => x.ID != Db.Empresa.ID);
            a.ProductosEmpresa.Add(new ProductoEmpresa { IDEmpresa = otra.ID, IDImpuesto = Catalogo.M.Iva.ID, HabilitadoVenta = true, Activo = true });
            f.SaveProducto(a);
            var b = Catalogo.NuevoProducto();
            f.SaveProducto(b);

            // Read from the in-memory product a, whose IDs the save is expected to have filled in.
            var skue = a.SKUs.Single().SKUsEmpresa.Single();
            // After the move, the item that belonged to a must point at b's company row. b has
            // only its Db.Empresa row, so Single picks it.
            f.ChangeProductoOFSKU(skue.IDSKU, b.ID);
            Assert.Equal(b.ProductosEmpresa.Single().ID, f.GetObjectByID<SKUEmpresa>(skue.ID).IDProductoEmpresa);
        }

        // Job 24
        [Fact]
        public void CategoryValuesArePaddedMergedAndTheProductIsCategorisedForAWebShop()
        {
            var f = Db.Server;
            // CantidadDigitos 3 pads value codes: the value saved as 7 reads back as 007 at the
            // next assertion.
            var cat = new CategoriaProducto { Codigo = Db.Code("C"), Nombre = Db.Code("Color"), CantidadDigitos = 3 };
            cat.Valores.Add(new ValorCategoria { Codigo = "7", Valor = "Rojo" });
            f.SaveCategoria(cat);
            var rojo = cat.Valores.Single();
            Assert.Equal("007", rojo.Codigo);
            // The second value is added with a code that already has three digits, and its two
            // trailing arguments are null.
            var azul = f.AddValorToCategoria(cat.GetEntityID(), "008", "Azul", null, null);

            // A management unit whose products take a colour.
            var ug = new UnidadGestion
            {
                Codigo = Db.Code("G"), Nombre = Db.Code("UG"), Nivel = 1, LargoMaxCodProd = 20, LargoMaxTalle = 5, LargoMaxCalidad = 5, LargoMaxCodTemporada = 5,
                IDUnidadMedidaDefault = Catalogo.M.Unidad.ID, IDImpuestoDefault = Catalogo.M.Iva.ID, IDTipoProductoDefault = Catalogo.M.UnidadGestion.IDTipoProductoDefault,
            };
            f.SaveUnidadGestion(ug);
            // Links the category to the new management unit. The test checks only that the link
            // row got an ID.
            var estructura = new EstructuraUnidadGestion { IDUnidadGestion = ug.ID, IDCategoria = cat.ID, OrdenDespliegue = 1, Requerido = true };
            f.SaveEstructuraUnidadGestion(estructura);
            Assert.True(estructura.ID > 0);

            // The blue product turns red when blue is merged into red.
            var p = Catalogo.NuevoProducto();
            p.HabilitadoCanalesWeb = true;
            // The value is attached by ID and marked unchanged, so the save should link the
            // existing value instead of inserting a copy.
            p.ValoresCategoria.Add(new ValorCategoria { IDValorCategoria = azul.ID, IDCategoria = cat.ID }.MarkAsUnchanged());
            f.SaveProducto(p);
            // The second argument is merged into the first. The product that held blue must
            // afterwards hold red's ID.
            f.UnificarValroresCategorias(rojo.ID, azul.ID);
            Assert.Equal(rojo.ID, f.GetProductoForEdit(p.GetEntityID()).ValoresCategoria.Single().ID);

            // A new web shop's attribute; the product's row in it written, a second product's bulk-copied.
            var q = Catalogo.NuevoProducto();
            q.HabilitadoCanalesWeb = true;
            f.SaveProducto(q);
            var web = Db.Code("WEB");
            // Registers column VAL_CAT_1 under the name Color for this shop; GetCategoriasWeb
            // returns that name as Item2.
            f.SaveCategoriasWebAtributos(web, "VAL_CAT_1", "Color", "TEXTO", null, false);
            Assert.Equal("Color", f.GetCategoriasWeb(web).Single().Item2);
            // Writes p's row for the shop, with Rojo among its values, and expects true back.
            Assert.True(f.SaveCategoriasProductosWeb(p.ID.ToString(), web, true, "Web " + p.Nombre, 1, 2, 3, null, "Rojo", "", "", "", "", "", "", "", "", ""));
            // q's row goes in through the bulk path with Azul as its value.
            f.MassiveImportProductWeb(new List<CategoriaWebProductoDTO> { new CategoriaWebProductoDTO { ID_PRODUCTO = q.ID, WEB = web, VAL_CAT_1 = "Azul", HABILITADO = true, NOMBRE_PRODUCTO = "Web " + q.Nombre } });
            // The bulk copy appends: the product's row is there, so a second copy is refused.
            Assert.ThrowsAny<Exception>(() => f.MassiveImportProductWeb(new List<CategoriaWebProductoDTO> { new CategoriaWebProductoDTO { ID_PRODUCTO = q.ID, WEB = web } }));
            // Without a product code, both products' rows come back. With q's code only q's row
            // does, and it carries the name set by the bulk copy.
            var filas = f.GetCategoriasProductosWeb(null, web).Rows.Cast<DataRow>().ToList();
            Assert.Equal(new[] { p.CodigoInterno, q.CodigoInterno }.OrderBy(x => x), filas.Select(x => (string)x["Codigo_Interno"]).OrderBy(x => x));
            Assert.Equal("Web " + q.Nombre, (string)f.GetCategoriasProductosWeb(q.CodigoInterno, web).Rows.Cast<DataRow>().Single()["NOMBRE_PRODUCTO"]);
            // Only p's single SKU is written for the shop, so Single holds. The test expects its
            // variant image count to read as the text 0.
            Assert.True(f.SaveCategoriasSKUWeb(p.SKUs.Single().ID.ToString(), web, true, "Web " + p.Nombre, 1, 2, 3, null, "Rojo", "", "", "", "", "", "", "", "", ""));
            Assert.Equal("0", f.GetCategoriasSKUWeb(null, web, null).Rows.Cast<DataRow>().Single()["Cant_Imagenes_Variante"]);
        }

        // Job 26
        [Fact]
        public void ListInheritingItsPricesIsFlattenedIntoANewListAndDeactivated()
        {
            var f = Db.Server;
            // The item is priced 100 on M.Lista, which is the base of the child list hija.
            var skue = Catalogo.NuevoSku(100m);
            var hija = Catalogo.NuevaLista("Hija", Catalogo.M.Lista);
            var sel = new List<SKUEmpresaSelectionData> { new SKUEmpresaSelectionData { ID = skue.ID } };
            // The child has no price of its own, so the price read through it is the base's 100,
            // marked EsHeredado.
            var heredado = f.GetPreciosSKU(sel, new List<EntityID<ListaPrecio>> { hija.GetEntityID() }).Single();
            Assert.True(heredado.EsHeredado);
            Assert.Equal(100m, heredado.Precio);

            var plana = Catalogo.NuevaLista("Plana");
            // Flattening copies the child's effective prices into plana, which then holds 100 of
            // its own.
            f.AplanarListaPreciosExcecute(hija.ID, plana.ID, true);
            Assert.Equal(100m, f.GetPreciosSKU(sel, new List<EntityID<ListaPrecio>> { plana.GetEntityID() }).Single().Precio);

            // A price edit of the base list reaches the child, not the flattened list.
            f.SaveEdicionPrecios(new List<SKUPrecioEdit> { new SKUPrecioEdit { IDListaPrecio = Catalogo.M.Lista.ID, IDSKUEmpresa = skue.ID, IDPrecioSKU = heredado.IDPrecioSKU, Precio = 120m } });
            // The child follows its base to 120 while plana keeps 100: flattening copies values
            // and keeps no link to the base.
            Assert.Equal(120m, f.GetPreciosSKU(sel, new List<EntityID<ListaPrecio>> { hija.GetEntityID() }).Single().Precio);
            Assert.Equal(100m, f.GetPreciosSKU(sel, new List<EntityID<ListaPrecio>> { plana.GetEntityID() }).Single().Precio);

            // The POS sets a price on the main server through MilelioWS (the branch's WS_URL and WS_USUARIO).
            using (new MilelioWSServer("http://127.0.0.1:18086/"))
            {
                Parametros(new Dictionary<string, string> { { ParametrosCodes.WS_URL, "http://127.0.0.1:18086/MileLioWS.asmx" }, { ParametrosCodes.WS_USUARIO, Db.Admin.NombreUsuario } });
                // Sets 130 on plana for the item's company row and quality; the call must report
                // success.
                Assert.True(Db.Branch.UpdatePrecioWS(skue.IDProductoEmpresa, plana.ID, skue.IDCalidad, 130m));
            }
            // Read back through Db.Server after the block, the 130 shows that the write made
            // through Db.Branch reached the same data.
            Assert.Equal(130m, f.GetPreciosSKU(sel, new List<EntityID<ListaPrecio>> { plana.GetEntityID() }).Single().Precio);

            // Deactivation keeps the list: it can still be read by ID, with Activa false.
            f.ActivarListaDePrecios(plana.GetEntityID(), false);
            Assert.False(f.GetObjectByID<ListaPrecio>(plana.ID).Activa);
        }

        // Job 25
        [Fact]
        public void PriceFileUpdatesTheListAndTheLogReportsTheUnknownProduct()
        {
            var f = Db.Server;
            var p = Catalogo.NuevoProducto();
            f.SaveProducto(p);
            var skue = p.SKUs.Single().SKUsEmpresa.Single();
            // The three file columns map, by position, to product code, quality code and price of
            // list 1, separated by semicolons.
            var formato = new DataImportFormat { Name = Db.Code("Precios"), Type = DataImportType.PreciosProductos, Fields = "ProductoCodigo,CodigoCalidad,PrecioLista1", FieldSeparator = ";" };
            f.SaveDataImportFormat(formato);
            Assert.Contains(f.GetAllDataImportFormats(DataImportType.PreciosProductos), x => x.ID == formato.ID);

            // A temporary file holding a header, then the known product at 150.5, then an unknown
            // code with empty quality and price.
            var archivo = System.IO.Path.GetTempFileName();
            var desconocido = Db.Code("NOEXISTE");
            System.IO.File.WriteAllLines(archivo, new[] { "Codigo;Calidad;Lista 1", p.CodigoInterno + ";" + Catalogo.M.Calidad.Codigo + ";150.5", desconocido + ";;" });
            // Three lines are written and two are parsed, so the header is not returned. The
            // unknown line's empty price parses to null.
            var lineas = f.ParseDataFile(archivo, formato, true).Cast<ImportProductoSelectionData>().ToList();
            // The file is deleted as soon as it is parsed; the lines are already in memory.
            System.IO.File.Delete(archivo);
            Assert.Equal(2, lineas.Count);
            Assert.Null(lineas[1].PrecioLista1);

            // The process number is one past the last one; the entry rows, the run and the log
            // below are tied to it.
            var proceso = f.GetImportProductosLastProcessID() + 1;
            // The entry table is filled first, then the run executes that same process with
            // M.Lista as the list to price.
            f.UpdatePrecios_CopyToEntryTable(lineas, proceso);
            f.UpdatePreciosExcecute(proceso, Db.Empresa.ID, false, true, false, true, false, Catalogo.M.Lista.ID, null, null, null, null, null);

            var sel = new List<SKUEmpresaSelectionData> { new SKUEmpresaSelectionData { ID = skue.ID } };
            Assert.Equal(150.5m, f.GetPreciosSKU(sel, new List<EntityID<ListaPrecio>> { Catalogo.M.Lista.GetEntityID() }).Single().Precio);
            var log = f.GetImportProductosLog(proceso).Rows.Cast<System.Data.DataRow>().ToList();
            // Both file lines appear in the log, and the unknown code's row carries ERROR together
            // with that code.
            Assert.Equal(2, log.Count);
            Assert.Contains(log, r => r.ItemArray.Contains("ERROR") && r.ItemArray.Contains(desconocido));
        }

        [Fact]
        public void ProductFileRenamesAndPricesTheProductAndTheLogReportsTheUnknownOne()
        {
            var f = Db.Server;
            // A size set with one size, so the product's SKU has a size that the file can name.
            var talle = new Talle { Codigo = "U" + Db.Tag.Substring(6), Valor1 = "U", Orden = 1 };
            var talleria = new TalleriaProducto { Nombre = Db.Code("Talleria") };
            talleria.Talles.Add(talle);
            f.SaveTalleriaProducto(talleria);
            // The size is attached marked unchanged, so the save links the size just stored
            // instead of adding another.
            var p = Catalogo.NuevoProducto(null, new SKU { Talle = talle.MarkAsUnchanged(), ContabilizaStock = true });
            p.IDTalleria = talleria.ID;
            f.SaveProducto(p);
            var skue = p.SKUs.Single().SKUsEmpresa.Single();
            var formato = new DataImportFormat { Name = Db.Code("Productos"), Type = DataImportType.Producto, Fields = "ProductoCodigo,NombrePorducto,CodigoInternoSKU,CodigoTalle,CodigoCalidad,IndicadorSaldo,Temporalidad,PrecioLista1", FieldSeparator = ";" };
            f.SaveDataImportFormat(formato);

            var archivo = System.IO.Path.GetTempFileName();
            var desconocido = Db.Code("NOEXISTE");
            // Each line gives product code, name, SKU barcode, size, quality, balance flag,
            // seasonality and price. The first names the existing product and its real barcode;
            // the second uses an unknown code in both places.
            System.IO.File.WriteAllLines(archivo, new[]
            {
                "Codigo;Nombre;SKU;Talle;Calidad;Saldo;Temporalidad;Lista 1",
                p.CodigoInterno + ";Nombre nuevo;" + skue.CodigosBarras.Single().CodigoBarras + ";" + talle.Codigo + ";" + Catalogo.M.Calidad.Codigo + ";N;0;80",
                desconocido + ";Otro;" + desconocido + ";" + talle.Codigo + ";" + Catalogo.M.Calidad.Codigo + ";N;0;10",
            });
            var lineas = f.ParseDataFile(archivo, formato, true).Cast<ImportProductoSelectionData>().ToList();
            System.IO.File.Delete(archivo);

            var proceso = f.GetImportProductosLastProcessID() + 1;
            // As with prices, the entry table is filled under the new process number before that
            // process is executed.
            f.ImportProductos_CopyToEntryTable(lineas, proceso);
            f.ImporProductosExcecute(proceso, Db.Empresa.ID, false, false, true, "", false, false, false, false, Catalogo.M.Lista.ID, null, null, null, null, null);

            // The known product is renamed and priced 80 on M.Lista. Only the unknown code gets an
            // ERROR row in the log.
            Assert.Equal("Nombre nuevo", f.GetProductoForEdit(p.GetEntityID()).Nombre);
            var sel = new List<SKUEmpresaSelectionData> { new SKUEmpresaSelectionData { ID = skue.ID } };
            Assert.Equal(80m, f.GetPreciosSKU(sel, new List<EntityID<ListaPrecio>> { Catalogo.M.Lista.GetEntityID() }).Single().Precio);
            var log = f.GetImportProductosLog(proceso).Rows.Cast<System.Data.DataRow>().ToList();
            Assert.Contains(log, r => r.ItemArray.Contains("ERROR") && r.ItemArray.Contains(desconocido));
            Assert.DoesNotContain(log, r => r.ItemArray.Contains("ERROR") && r.ItemArray.Contains(p.CodigoInterno));
        }

        [Fact]
        public void OrderFileKeepsTheProductSkuSizeAndQuantityOfEachLine()
        {
            // This format is never saved; it is only passed to ParseDataFile.
            var formato = new DataImportFormat { Name = Db.Code("Ordenes"), Type = DataImportType.OrdenCompleta, Fields = "Referencia,Sucursal,FechaCreacion,NroOrdenProveedor,CantidadTotalEnviada,ProductoCodigo,CodigoInterno,Talle,Cantidad", FieldSeparator = ";" };
            var archivo = System.IO.Path.GetTempFileName();
            // Both data lines share reference 7 and order number OC-1, so they are expected to
            // form one order with two lines.
            System.IO.File.WriteAllLines(archivo, new[] { "Ref;Suc;Fecha;Nro;Total;Producto;SKU;Talle;Cantidad", "7;Central;01/03/2024;OC-1;5;P1;SKU1;40;3", "7;Central;01/03/2024;OC-1;5;P1;SKU2;42;2" });
            var ordenes = Db.Server.ParseDataFile(archivo, formato, true).Cast<OrdenSelectionData>().ToList();
            System.IO.File.Delete(archivo);

            // Assert.Single returns the only order and fails if the lines split into more than
            // one.
            var lineas = Assert.Single(ordenes).Lineas.ToList();
            Assert.Equal(2, lineas.Count);
            Assert.Equal("P1", lineas[0].SKUEmpresa.ProductoCodigo);
            Assert.Equal("SKU1", lineas[0].SKUEmpresa.CodigoInterno);
            // The size column is kept as the text 40, as read from the file.
            Assert.Equal("40", lineas[0].SKUEmpresa.TalleCodeAux);
            // The quantities 3 and 2 come from the last column of each line.
            Assert.Equal(3.0, lineas[0].Cantidad);
            Assert.Equal(2.0, lineas[1].Cantidad);
        }

        // Job 27
        [Fact]
        public void ImageNamedAfterAProductIsAttachedToItAndAFileIsKeptUntilDeleted()
        {
            var f = Db.Server;
            var p = Catalogo.NuevoProducto();
            f.SaveProducto(p);
            // The name is the product code followed by _2.jpg; the thumbnail is stored apart from
            // the image bytes.
            var img = new ImagenSelectionData { Nombre = p.CodigoInterno + "_2.jpg", Descripcion = "Foto", Img = new byte[] { 1, 2, 3 }, Thumbnail = new byte[] { 9 } };
            f.SaveImagen(img);
            // Thumbnails come back keyed by image ID.
            Assert.Equal(new byte[] { 9 }, f.GetThumbnailImages(new List<long> { img.ID })[img.ID]);
            // An empty or null answer from CheckDeleteImagen means the image may be deleted; any
            // text means it may not.
            Assert.True(string.IsNullOrEmpty(f.CheckDeleteImagen(new EntityID<Imagen>(img.ID))));

            // Linked by its name to the product, the image can no longer be deleted.
            f.AsociarImagenesProductos();
            Assert.False(string.IsNullOrEmpty(f.CheckDeleteImagen(new EntityID<Imagen>(img.ID))));

            // Files are stored apart from images. AddFile returns the ID that GetFile reads, and
            // after DeleteFile, GetFile returns null for that ID.
            var archivo = new Archivo { Nombre = Db.Code("doc") + ".pdf", Descripcion = "Contrato" };
            var id = f.AddFile(archivo);
            var leido = f.GetFile(id);
            Assert.Equal("Contrato", leido.Descripcion);
            f.DeleteFile(leido);
            Assert.Null(f.GetFile(id));
        }

        [Fact]
        public void StockOfAColourTakesTheThumbnailOfItsProductsImageOfThatColour()
        {
            var f = Db.Server;
            // Two colours with codes 1 and 2; the image names use the codes as stored after the
            // save.
            var cat = new CategoriaProducto { Codigo = Db.Code("C"), Nombre = Db.Code("Color"), CantidadDigitos = 3 };
            cat.Valores.Add(new ValorCategoria { Codigo = "1", Valor = "Rojo" });
            cat.Valores.Add(new ValorCategoria { Codigo = "2", Valor = "Azul" });
            f.SaveCategoria(cat);
            var p = Catalogo.NuevoProducto();
            f.SaveProducto(p);
            // Each colour gets one image, named with the product code, an underscore and the
            // colour code. The thumbnail's second byte is the colour ID cast to byte, which keeps
            // only the low 8 bits (ID 300 gives 44), so each stock's thumbnail shows which colour
            // it came from.
            var imagenes = cat.Valores.Select(x => new ImagenSelectionData { Nombre = p.CodigoInterno + "_" + x.Codigo + ".jpg", Img = new byte[] { 1 }, Thumbnail = new byte[] { 1, (byte)x.ID } }).ToList();
            imagenes.ForEach(f.SaveImagen);
            f.AsociarImagenesProductos();
            var stocks = new List<Product2Selection>();
            // Each colour's image is the first of that colour.
            foreach (var color in cat.Valores)
            {
                // imagenes was built in the order of cat.Valores, so IndexOf pairs each colour
                // with the image made from it.
                var img = imagenes[cat.Valores.IndexOf(color)];
                // A connection is opened and disposed for each colour; the parameters carry the
                // colour ID and the image ID.
                using (var cn = new System.Data.SqlClient.SqlConnection(Db.Sql))
                {
                    cn.Open();
                    var cmd = new System.Data.SqlClient.SqlCommand("UPDATE Producto_Imagen SET ID_Categoria_Variante = @c, Nro_Imagen = 1 WHERE ID_Imagen = @i", cn);
                    cmd.Parameters.AddWithValue("@c", color.ID);
                    cmd.Parameters.AddWithValue("@i", img.ID);
                    cmd.ExecuteNonQuery();
                }
                // Each selection holds one stock, which names the product, its image and the
                // colour tuple.
                var stock = new SKUEmpresaSelectionData { IDProducto = p.ID, IDImagen = img.ID };
                stock.ValoresSKUTupla.Add(new TuplaCategoriaValor { IDCategoria = cat.ID, IDValor = color.ID });
                stocks.Add(new Product2Selection { Stocks = new List<SKUEmpresaSelectionData> { stock } });
            }

            // The manager is built directly on an empty context with the admin, company and
            // branch. SetProductThumbnail fills Thumbnail on the stocks in place, and the
            // assertion reads them from the same list.
            using (var ctx = CommonFacade.CreateEmptyContext())
                new ProductoCommonMgr(ctx, Db.Admin, Db.Empresa, Db.Sucursal).SetProductThumbnail(stocks);

            // In colour order, each stock must hold byte 1 followed by its own colour's ID byte.
            Assert.Equal(cat.Valores.Select(x => new byte[] { 1, (byte)x.ID }), stocks.Select(x => x.Stocks[0].Thumbnail));
        }

        [Fact]
        public void NewBranchPricesWithTheListsReplicatedFromAnother()
        {
            var f = Db.Server;
            var skue = Catalogo.NuevoSku(100m);
            var sel = new List<SKUEmpresaSelectionData> { new SKUEmpresaSelectionData { ID = skue.ID } };
            // The new branch reuses the address, image and zone IDs of Db.Sucursal, has one cash
            // register and uses prefix R.
            var sucursal = new Sucursal
            {
                Codigo = Db.Code("S"), Nombre = Db.Code("Sucursal"), IDEmpresa = Db.Empresa.ID, PrefijoNumeracion = "R", IDDireccion = Db.Sucursal.IDDireccion,
                IDImagen = Db.Sucursal.IDImagen, IDImagenReportes = Db.Sucursal.IDImagenReportes, IDZona = Db.Sucursal.IDZona,
            };
            sucursal.Cajas.Add(new Caja { NombreCaja = Db.Code("Caja") });
            f.SaveSucursal(sucursal);
            // No list applies at the new branch yet, so no price is found for the item.
            Assert.Empty(f.GetPreciosSKU(sel, sucursal.ID));

            // Copies the lists of Db.Sucursal to the given branches. After that, the item's 100
            // from M.Lista is found at the new branch.
            f.ReplicarListaDePreciosSucursal(Db.Sucursal.GetEntityID(), new List<EntityID<Sucursal>> { sucursal.GetEntityID() });
            Assert.Equal(100m, f.GetPreciosSKU(sel, sucursal.ID).Single().Precio);
        }

        [Fact]
        public void FirstLevelListCannotBeByPercentage()
        {
            // A list with no base list and no branches but PORCENTAJE prices, unlike NuevaLista,
            // which uses PORCENTAJE only with a base; its save is expected to throw.
            var l = new ListaPrecio
            {
                Nombre = Db.Code("Pct"), IDEmpresa = Db.Empresa.ID, IDMoneda = Db.Moneda.ID, IDTemporada = Catalogo.M.Temporada.ID,
                TipoListaPrecios = TipoListaPrecios.PUBLICO, TipoPreciosLista = TipoPreciosLista.PORCENTAJE,
            };
            Assert.Throws<BusinessException>(() => Db.Server.SaveListaPrecios(l, new List<PrecioSKUObject>(), new List<long>()));
        }
    }
}

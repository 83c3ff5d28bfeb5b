/*
 * Projects a company SKU for stock queries, price lookup and display, joining product data, size,
 * quality, category values, barcodes, tax rate, stock figures and state. Barcodes are kept as
 * tuples ordered by ID, and the internal code and additional codes are picked from them. SKU and
 * product category values are kept as tuple lists, deduplicated by value ID for names and searched
 * SKU-first by category. CreateSelectionDataFromEntity fills the projection from a loaded
 * SKUEmpresa, while stock, price and image fields are filled by other code. Change detection
 * compares EsSaldo with its snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    public class SKUEmpresaSelectionData : EntitySelectionData<SKUEmpresa>
    {
        public long IDProducto { get; set; }
        // Stock query columns (code, EAN, unassigned stock and pieces per box of the stock row).
        public string Codigo { get; set; }
        public string EAN { get; set; }
        public string StockSinAsignar { get; set; }
        public double PiezasPorCaja { get; set; }
        public bool AplicaSaldo { get; set; }
        // Price lookup: the candidate prices still to search, the prices found, and the raw
        // price lists the lookup started from (cleared once it is done).
        public List<PrecioSKUSelectionData> Listas { get; set; }
        public List<PrecioSKUSelectionData> Precios { get; set; }
        public List<PrecioSKUSelectionData> RawPreciosList1 { get; set; }
        public List<PrecioSKUSelectionData> RawPreciosList2 { get; set; }
        public string Producto { get; set; }
        public string Descripcion { get; set; }
        public string ComentarioSKU { get; set; }
        public bool EsSaldo { get; set; }
        public Talle Talle { get; set; }

        string _talleCodAux; //ugly hack para salvar eso en Odoo tengo 2 talles diferenntes "1 1/2" y "1.1/2" y el segundo si tengo un tale encontrado (1 1/2) entonces me toma el 1 1/2 y no preciso insertar uno nuevo.

        /// <summary>
        /// While a Talle is assigned the getter returns its Codigo and the value set here is
        /// ignored; otherwise the stored auxiliary code is returned.
        /// </summary>
        public string TalleCodeAux
        {
            set
            {
                _talleCodAux = value;
            }
            get
            {
                if (Talle == null)
                    return _talleCodAux;
                else return Talle.Codigo;
            }

        }

        public string CalidadCod { get; set; }
        public string ProductoCodigo { get; set; }
        public string CodigoOrigen { get; set; }

        /// <summary>
        /// Product code "P01" and product "Camisa" give "P01-Camisa"; a null part becomes an empty
        /// string in the concatenation.
        /// </summary>
        public string CodigoYNombreProducto
        {
            get
            {
                return ProductoCodigo + "-" + Producto;
            }
        }

        public string CodigoInternoTalleYColor
        {
            get
            {
                // Joins the barcode-based internal code with the generated SKU name, separated by
                // a space.
                return this.CodigoInterno + " " + this.Nombre;// el nombre del Color
            }
        }

        #region "Propiedades del Producto"

        public long IDUnidadGestion { get; set; }
        public string UnidadGestionNombre { get; set; }


        public string Calidad { get; set; }

        /// <summary>
        /// Each tuple holds the barcode text, whether it is the internal barcode, and the barcode
        /// ID, in that order as built in CreateSelectionDataFromEntity.
        /// </summary>
        private IEnumerable<Tuple<string, bool, long>> _CodigosBarra { get; set; }

        public IEnumerable<Tuple<string, bool, long>> CodigosBarra
        {
            get
            {
                // Sorted by barcode ID on every read and null when never set; the sort is
                // deferred, so each enumeration orders the source again.
                return _CodigosBarra?.OrderBy(x => x.Item3);
            }
            set
            {
                _CodigosBarra = value;
            }
        }

        public string TemporadaNombre { get; set; }
        public long? IDTemporada { get; set; }


        public DateTime? FechaInicioVenta { get; set; }
        public double ImpuestoTasa { get; set; }
        //para simulacion finciera.

        public string Moneda { get; set; }
        public string MonedaSimbolo { get; set; }

        /// <summary>
        /// Precio sin IVA
        /// </summary>
        public decimal? Precio { get; set; }
        public decimal? PrecioOutlet { get; set; }

        public decimal? PrecioIVAInc
        {
            get
            {
                if (Precio == null)
                    return null;
                else return Math.Round(Precio.Value * (1 + (decimal)ImpuestoTasa / 100), 2); ;
            }
        }

        #endregion

        #region "Clases Auxiliares"

        public override string ToString()
        {
            return CodigoInterno;
        }

        public string CodigoInterno
        {
            get
            {
                if (CodigosBarra == null)
                    return null;

                // The first internal barcode by ID wins; with none internal it falls back to the
                // first barcode of any kind, and an empty list gives null.
                return CodigosBarra.Where(x => x.Item2).Select(x => x.Item1).FirstOrDefault()
                   ?? CodigosBarra.Select(x => x.Item1).FirstOrDefault();
            }
        }

        public string FirstCodigoBarrasAdicional
        {
            get
            {
                if (CodigosBarra == null)
                    return null;

                // First non-internal barcode by ID order, or null when there is none.
                return CodigosBarra.Where(x => x.Item2 == false).FirstOrDefault()?.Item1;
            }
        }

        /// <summary>
        /// numero is a 1-based position among the non-internal barcodes. With codes A and B, 2
        /// returns B, and 3 is past the end, so it returns the last one that differs from
        /// CodigoInterno, again B. A numero of 0 or less makes ElementAt throw.
        /// </summary>
        public string GetCodigoBarrasAdicionales(int numero)
        {
            if (CodigosBarra == null)
                return CodigoInterno;

            var codigosBarraAdicionales = CodigosBarra.Where(x => x.Item2 == false);

            if (codigosBarraAdicionales.Count() <= 0)
                return CodigoInterno;

            if (codigosBarraAdicionales.Count() < numero)
            {
                var restantes = codigosBarraAdicionales.Where(x => !x.Item1.Equals(CodigoInterno)).ToList();
                return restantes.Count > 0 ? restantes[restantes.Count - 1].Item1 : CodigoInterno;
            }

            else
                return codigosBarraAdicionales.ElementAt(numero - 1).Item1;
        }
        #endregion
        /// <summary>
        /// Tupla que viene desde la capa de negocio para el test y por el modulo de consulta de precio.
        /// </summary>
        public IEnumerable<string> ValoresSKU
        {
            get
            {
                // Drops tuples without IDValor, keeps the first tuple for each IDValor through
                // TuplaCategoriaComparer and returns their text; it throws if ValoresSKUTupla has
                // been set to null.
                return ValoresSKUTupla.Where(x => x.IDValor != null).Distinct(new TuplaCategoriaComparer()).Select(x => x.Valor);
            }
        }
        /// <summary>
        /// Tupla que viene desde la capa de negocio para el test y por el modulo de consulta de precio.
        /// </summary>
        public IEnumerable<string> ValoresProdcuto
        {
            get
            {
                // Same filtering and deduplication as ValoresSKU, applied to the product-level
                // values.
                return ValoresProdcutoTupla.Where(x => x.IDValor != null).Distinct(new TuplaCategoriaComparer()).Select(x => x.Valor);
            }
        }
        public List<TuplaCategoriaValor> ValoresSKUTupla { get; set; }
        public List<TuplaCategoriaValor> ValoresProdcutoTupla { get; set; }

        public string Nombre
        {
            get
            {
                // Built by SKUEmpresa.GetNombre from quality, SKU values, size name (empty when no
                // Talle) and the saldo flag.
                return SKUEmpresa.GetNombre(this.Calidad, this.ValoresSKU, this.Talle != null ? this.Talle.Nombre : "", this.EsSaldo);
            }
        }

        public string NombreSinCalidad
        {
            get
            {
                // Same as Nombre but passes null for the quality.
                return SKUEmpresa.GetNombre(null, this.ValoresSKU, this.Talle != null ? this.Talle.Nombre : "", this.EsSaldo);
            }
        }

        /// <summary>
        /// URL+Calidad+Valores+Talle+Saldo
        /// </summary>
        public string FullNombre
        {
            get
            {
                // Also passes the product-level values, which Nombre leaves out.
                return SKUEmpresa.GetFullNombre(this.Calidad, this.ValoresSKU, this.ValoresProdcuto, this.Talle != null ? this.Talle.Nombre : "", this.EsSaldo);
            }
        }

        /// <summary>
        /// Starts both tuple lists empty so ValoresSKU, Color and GetValorCategoria work on a new
        /// instance; CreateSelectionDataFromEntity replaces them with the entity's values.
        /// </summary>
        public SKUEmpresaSelectionData()
        {
            ValoresSKUTupla = new List<TuplaCategoriaValor>();
            ValoresProdcutoTupla = new List<TuplaCategoriaValor>();
        }

        public int tTemporalidad { get; set; }
        public TemporalidadProducto Temporalidad
        {
            get
            {
                return (TemporalidadProducto)tTemporalidad;
            }
            set
            {
                tTemporalidad = (int)value;
            }
        }

        /// <summary>
        /// An SKU-level value for the category wins over a product-level one; soloProducto skips
        /// the SKU list, and null comes back when neither list has the category.
        /// </summary>
        public TuplaCategoriaValor GetValorCategoria(long idCategoria, bool soloProducto = false)
        {
            TuplaCategoriaValor ret = null;
            if (!soloProducto)
                ret = ValoresSKUTupla.FirstOrDefault(x => x.IDCategoria == idCategoria);

            if (ret == null)
                ret = ValoresProdcutoTupla.FirstOrDefault(x => x.IDCategoria == idCategoria);

            return ret;
        }

        #region "Creador de clases de este filtro"

        /// <summary>
        /// Needs the entity loaded with ProductoEmpresa and SKU, which are checked, and also
        /// Calidad, the tax, barcodes, SKU values and product values, which are read without
        /// checks. Stock, price, image and snapshot fields keep their defaults.
        /// </summary>
        public override EntitySelectionData<SKUEmpresa> CreateSelectionDataFromEntity(SKUEmpresa entity)
        {
            if (entity.ProductoEmpresa == null)
                throw new ArgumentNullException("ProductoEmpresa");
            if (entity.SKU == null)
                throw new ArgumentNullException("SKU");
            // Since ProductoEmpresa was checked above, the product is read through
            // ProductoEmpresa.Producto.
            var producto = entity.ProductoEmpresa != null ? entity.ProductoEmpresa.Producto : entity.SKU.Producto;

            // The barcode tuples stay a deferred query over the entity's collection, while both
            // value lists are copied with ToList.
            return new SKUEmpresaSelectionData
            {
                ID = entity.ID,

                IDUnidadGestion = producto.IDUnidadGestion,
                UnidadGestionNombre = producto.UnidadGestion?.Nombre,

                Producto = producto.Nombre,
                IDProducto = entity.ProductoEmpresa.IDProducto,
                IDProductoEmpresa = entity.IDProductoEmpresa,
                ProductoCodigo = producto.CodigoInterno,
                CodigoOrigen = producto.CodigoOrigen,
                CalidadCod = entity.Calidad.Codigo,
                Descripcion = entity.ProductoEmpresa.Producto.Descripcion,
                ComentarioSKU = entity.SKU.Comentarios,
                Calidad = entity.Calidad.Nombre,

                IDTalle = entity.SKU.IDTalle,
                Talle = entity.SKU.Talle,

                TemporadaNombre = producto.TemporadaString,
                IDTemporada = producto.IDTemporada,

                EsSaldo = entity.EsSaldo,
                SaldoANivelProducto = entity.ProductoEmpresa.SaldoNivelProducto,
                ProductoEmpresaALiquedar = entity.ProductoEmpresa.ALiquidar,

                ImpuestoTasa = entity.ProductoEmpresa.Impuesto.Tasa,
                TagOn = entity.ProductoEmpresa.TagOn,
                EstadoSKU = entity.EstadoSKU,

                Importado = entity.ProductoEmpresa.Importado,

                FechaInicioVenta = entity.ProductoEmpresa.FechaInicioVenta,
                Proveedor = entity.ProductoEmpresa?.Proveedor?.Nombre,

                CodigosBarra = entity.CodigosBarras.Select(p => new Tuple<string, bool, long>(p.CodigoBarras, p.EsInterno, p.IDCodigoBarra)),

                ValoresSKUTupla = entity.SKU.Valores.Select(p => new TuplaCategoriaValor
                {
                    IDValor = p.IDValorCategoria,
                    Valor = p.Valor,
                    IDCategoria = p.IDCategoria
                }).ToList(),

                ValoresProdcutoTupla = producto.ValoresCategoria.Select(p => new TuplaCategoriaValor
                {
                    IDValor = p.IDValorCategoria,
                    Valor = p.Valor,
                    IDCategoria = p.IDCategoria
                }).ToList()
            };
        }
        #endregion
        /// <summary>
        ///  En los temas de cantidades teniamanos 2 cantidades el Stock y 
        ///  la suma de las cantidades en Movimieto de Stock las 2 que no se pierde informacion.
        ///  Ahora hay causos de modificaciones de cantidades que solo se descontaban en la cantidad Stock:
        ///  1- La cancelacion de remitos.
        ///  2- Los cambios en el picking transfer.
        /// </summary>
        public double StockSucursal { get; set; }

        /// <summary>
        /// Null unless IncluirStockSucursal is set; otherwise the branch stock.
        /// </summary>
        public double? StockSucursalCardView
        {
            get
            {
                if (IncluirStockSucursal)
                    return StockSucursal;
                else return null;
            }
        }

        public bool IncluirStockSucursal { get; set; }
        public bool ProductoEmpresaALiquedar { get; set; }

        public long IDSKU { get; set; }
        public long? IDTalle { get; set; }
        public long IDCalidad { get; set; }

        public bool EsSaldoOriginal { get; set; }

        /// <summary>
        /// Only the saldo flag counts here; EsSaldoOriginal must hold the loaded value for this to
        /// mean anything.
        /// </summary>
        public bool Modified { get { return EsSaldoOriginal != EsSaldo; } }

        public long IDProductoEmpresa { get; set; }

        public bool SaldoANivelProducto { get; set; }

        byte[] _thumbnail { get; set; }
        public byte[] Thumbnail
        {
            get
            {
                // Same rule as the product row: a one-byte array reads as no image.
                if (_thumbnail != null && _thumbnail.Length == 1)
                    return null;

                return _thumbnail;
            }
            set
            {
                _thumbnail = value;
            }
        }

        public string ImageURL { get; set; }
        public long? IDImagen { get; set; }

        public bool Importado { get; set; }
        public bool TagOn { get; set; }

        public EstadoSKU EstadoSKU { get; set; }
        /// <summary>
        /// True only for the BLOQUEADO_VENTA state.
        /// </summary>
        public bool BloqueadoVenta => EstadoSKU == EstadoSKU.BLOQUEADO_VENTA;

        public double StockEmpresa
        {
            get; set;
        }
        public double? StockEmpresaCardView
        {
            get
            {
                // Null unless IncluirStockEmpresa is set; otherwise the company stock.
                if (IncluirStockEmpresa)
                    return StockEmpresa;
                else return null;
            }
        }

        public bool IncluirStockEmpresa { get; set; }
        public long? IDProveedor { get; set; }
        public string Proveedor { get; set; }
        /// <summary>
        /// Color is the first distinct SKU value that has an ID, in list order.
        /// </summary>
        public string Color => ValoresSKU.FirstOrDefault();
        /// <summary>
        /// Reads the first raw tuple without filtering, so it is null when that tuple has no
        /// IDValor.
        /// </summary>
        public long? IDColor => ValoresSKUTupla.FirstOrDefault()?.IDValor;
        public List<Talle> TallesDisponibles { get; set; }

        public List<ValorCategoria> VariantesDisponibles { get; set; }
    }

    /// <summary>
    /// One category value attached to an SKU or product: category ID, value ID, value text and
    /// code.
    /// </summary>
    public class TuplaCategoriaValor
    {
        public long? IdEntidad { get; set; }
        public long? IDCategoria { get; set; }
        public long? IDValor { get; set; }
        public string Valor { get; set; }
        public string Codigo { get; set; }
    }

    public class TuplaCategoriaComparer : IEqualityComparer<TuplaCategoriaValor>
    {
        public bool Equals(TuplaCategoriaValor x, TuplaCategoriaValor y)
        {
            // Tuples count as equal when their IDValor match, which includes both being null.
            return x.IDValor == y.IDValor;
        }

        public int GetHashCode(TuplaCategoriaValor obj)
        {
            // A null IDValor hashes to 0; otherwise the long ID is cast to int, which keeps its
            // low 32 bits in an unchecked context.
            if (obj.IDValor == null)
                return 0;
            else
                return (int)obj.IDValor.Value;
        }
    }
}

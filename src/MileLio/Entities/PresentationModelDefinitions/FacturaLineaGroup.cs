/*
 * Presents several invoice lines as a single line for display and editing. Per-unit values such as
 * price, discount and tax are read from the first inner line, while amounts such as quantity and
 * totals are summed over all inner lines. Setters either broadcast the value to every inner line
 * or write only the first one, depending on the property. AgruparLineas builds the groups from an
 * invoice's lines, merging lines that share product, unit price, discount and promotion discount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities.PresentationModelDefinitions {
    public class FacturaLineaGroup : IFacturaLinea, IFacturaLineaUI {
        /// <summary>
        /// Must hold at least one line; nearly every getter calls First() on it.
        /// </summary>
        public List<FacturaLinea> LineasInternas { get; set; }
        
        public int Index {
            // The group's position is the smallest Index among its inner lines.
            get { return LineasInternas.OrderBy(x => x.Index).First().Index; } 
            set { /* nada */ }
        }
        public decimal Impuesto => LineasInternas.First().Impuesto;
        public string CodigoImpuesto => LineasInternas.First().CodigoImpuesto;
        public decimal PrecioUnitario {
            get => LineasInternas.First().PrecioUnitario;
            set => LineasInternas.ForEach(x => x.PrecioUnitario = value);
        }
        public decimal Descuento {
            get => LineasInternas.First().Descuento;
            set => LineasInternas.ForEach(x => x.Descuento = value);
        }
        public double DescuentoPromoReglas {
            get => LineasInternas.First().DescuentoPromoReglas;
            set => LineasInternas.ForEach(x => x.DescuentoPromoReglas = value);
        }
        public decimal PrecioUnitarioImpuestoInc {
            get => LineasInternas.First().PrecioUnitarioImpuestoInc;
            set => LineasInternas.ForEach(x => x.PrecioUnitarioImpuestoInc = value);
        }
        public decimal TotalLinea {
            // Totals and amounts are sums over the inner lines, unlike the unit values above.
            get => LineasInternas.Sum(x => x.TotalLinea);
            set => throw new NotImplementedException();
        }
        public decimal ImporteLineaDescIncludios => LineasInternas.Sum(x => x.ImporteLineaDescIncludios);
        public double FactorPuntosGeneradosPromociones => LineasInternas.First().FactorPuntosGeneradosPromociones;
        public double Cantidad {
            // Reading sums the quantities; for example, two inner lines of 2 and 3 give 5.
            get { return LineasInternas.Sum(x => x.Cantidad);}
            set {
                // Only a single-line group can take a new quantity, because there is no rule for
                // splitting a value across several lines; otherwise a BusinessException is thrown.
                if (LineasInternas.Count == 1)
                {
                    LineasInternas.First().Cantidad = value;
                    return;
                }
                throw new BusinessException("No es posible ingresar la cantidad para una línea agrupada");
            } 
        }
        public string TextoLinea {
            get
            {
                // A multi-line group shows "<internal code> - <name>" of the product instead of
                // any single line's text.
                if (LineasInternas.Count == 1) return LineasInternas.First().TextoLinea;
                else return this.Producto.CodigoInterno + " - " + this.Producto.Nombre;
            }
        }
        public bool IsVale => LineasInternas.First().IsVale;
       
        public FacturaLineaGroup(List<FacturaLinea> lineas) {
            LineasInternas = lineas;
            // A null or empty list is rejected with ArgumentNullException, which is what lets the
            // First() calls elsewhere rely on an element being present.
            if (lineas == null || lineas.Count == 0) throw new ArgumentNullException(nameof(lineas), "lineas no puede ser vacio para generar las LineasInternas de las Lineas Agrupadas");
        }

        public bool IsPromocion {
            get { 
                // A line counts as a promotion when it has a rule discount or a points factor
                // above 1, both read from the first inner line.
                if (DescuentoPromoReglas > 0) return true;
                if (FactorPuntosGeneradosPromociones > 1) return true;
                return false;
            }
        }

        public static List<FacturaLineaGroup> AgruparLineas(TrackableCollection<FacturaLinea> lineas) {
            var agrupadas = new List<FacturaLineaGroup>();
            // The anonymous-type key compares product ID, unit price, discount and promotion
            // discount by value. For example, lines for product 7 priced 10, 10 and 12 form two
            // groups, one holding two lines at price 10 and one holding the line at 12.
            var lineasGrouped = lineas.GroupBy(x => new { ID=x.Producto.ID, PrecioUnitario=x.PrecioUnitario, Descuento=x.Descuento, DescuentoPromoReglas=x.DescuentoPromoReglas}).ToList(); 
            foreach (var lineaGroup in lineasGrouped)
            {
                // Lines whose product code is "TXT", in any letter case, are never merged; each
                // becomes its own single-line group.
                if (lineaGroup.First().CodigoProducto.ToUpper().Equals("TXT"))
                {
                    foreach (var productoTxt in lineaGroup.ToList())
                    {
                        agrupadas.Add(new FacturaLineaGroup(new List<FacturaLinea>() { productoTxt }));
                    }
                    continue;
                }
                var grupo = new FacturaLineaGroup(lineaGroup.ToList());
                agrupadas.Add(grupo);
            }
            return agrupadas;
        }

        public decimal DescuentoUsuarioYPromoReglas => LineasInternas.First().DescuentoUsuarioYPromoReglas;
        public decimal PrecioLineaImpuestoInc => LineasInternas.Sum(x => x.PrecioLineaImpuestoInc);
        public decimal ImporteLinea => LineasInternas.Sum(x => x.ImporteLinea);
        public decimal TotalImpuesto => LineasInternas.Sum(x => x.TotalImpuesto);

        public long? IDFacturaOrigenVenta {
            get => LineasInternas.First().IDFacturaOrigenVenta;
            set => LineasInternas.First().IDFacturaOrigenVenta = value;
        }

        public string CodigoSKU => LineasInternas.First().CodigoProducto;
        public string CodigoProducto => LineasInternas.First().CodigoProducto;
        public string NombreProducto => LineasInternas.First().NombreProducto;
        public string TextoLote {
            get {
                StringBuilder sb = new StringBuilder();
                // Writes one text line per inner line's lot text.
                LineasInternas.ForEach(x => sb.AppendLine(x.TextoLote));
                return sb.ToString();
            }
        }
        public string Talle {
            get {
                StringBuilder sb = new StringBuilder();
                LineasInternas.ForEach(x => sb.Append(x.Talle+" "));
                return "Varios";
            }
        }
        public bool IsValeAutoGenerado => LineasInternas.First().IsValeAutoGenerado;

        public bool IsValeMedioPago => LineasInternas.First().IsValeMedioPago;

        public bool CambiarPrecio => LineasInternas.First().CambiarPrecio;
        public bool CambiarDescripcion => LineasInternas.First().CambiarDescripcion;
        public string MonedaSimbolo => LineasInternas.First().MonedaSimbolo;
        public string Comentario {
            get => LineasInternas.First().Comentario;
            set => LineasInternas.ForEach(x => x.Comentario = value);
        }
        public int CantLineasInternas => LineasInternas.Count;

        public Imagen ImagenPrincipal => Producto?.ImagenPrincipal;
        /// <summary>
        /// Null propagation yields null when the first line has no SKUEmpresa or ProductoEmpresa;
        /// ImagenPrincipal inherits that null.
        /// </summary>
        public Producto Producto => SKUEmpresa?.ProductoEmpresa?.Producto;
        public SKUEmpresa SKUEmpresa => LineasInternas.First().SKUEmpresa;

        public decimal DescuentoAutorizado {
            // Reading returns the highest authorized discount of any inner line, but writing sets
            // it only on the first line.
            get => LineasInternas.Max(x => x.DescuentoAutorizado);
            set => LineasInternas.First().DescuentoAutorizado = value;
        }

        public List<Autorizacion> AutorizacionesPendientes => LineasInternas.First().AutorizacionesPendientes;

        /// <summary>
        /// PrecioManual, PrecioOriginalTemp and IDFacturaOrigenVenta are read from and written to
        /// the first inner line only.
        /// </summary>
        public bool PrecioManual {
            get => LineasInternas.First().PrecioManual;
            set => LineasInternas.First().PrecioManual = value;
        }

        public decimal PrecioUnitarioListaImpuestoInc => LineasInternas.First().PrecioUnitarioListaImpuestoInc;
        public decimal PrecioOriginalTemp {
            get => LineasInternas.First().PrecioOriginalTemp;
            set => LineasInternas.First().PrecioOriginalTemp = value;
        }

        /// <summary>
        /// Returns the group itself, so a bound view can reach the whole object through a property.
        /// </summary>
        public FacturaLineaGroup Self => this;
        public string CodigoGTIN { get; set; }
        public string CodigoRubroShopping {
            get
            {
                // An empty string stands for a product with no shopping category value.
                if (!LineasInternas.First().Producto.RubroInterfazShopping.HasValue) return "";
                return this.Producto.RubroInterfazShopping.ToString();
            }
        }

        public string GetCodigoBarrasAdicionales(int numero)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Turns a Remito entity and its lines into a flat object for lists, printing and Excel import.
 * CreateSelectionDataFromEntity fills the stored fields from the entity's related objects. The
 * other properties build display texts and totals from those fields on every read. Lines are held
 * as IEnumerable<IRemitoLinea>: the nested RemitoLineaSelectionData computes each line's prices
 * and taxes, the document-level totals add them up, and LineasRealesAgrupadasPorProducto merges
 * lines that share a product and a price. Nothing is cached, so each derived value reflects the
 * current field values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    public class RemitoSelectionData : 
        DocumentoSelectionData<Remito>,
        IRemito
    {
        /// <summary>
        /// Starts with an empty list so that CantLineas, TotalArticulos and the amount totals
        /// return 0 before any lines are assigned.
        /// </summary>
        public RemitoSelectionData()
        {
            this.Lineas = new List<RemitoLineaSelectionData>();
        }


        public long IDSucursalOrigen { get; set; }
        public long? IDSucursalDestino { get; set; }

        public string SucursalOrigen { get; set; }
        public string SucursalDestino { get; set; }

        public string SucursalDestinoRUT { get; set; }
        public string DepositoOrigen { get; set; }
        public string DepositoDestino { get; set; }

        public long? IDDepositoDestino { get; set; }

        public long IDDepositoOrigen { get; set; }

        public long? IDOrdenWeb { get; set; }
        
        public DateTime? Anulado { get; set; }

        public string SucursalYDepositoOrigen
        {
            get { return this.SucursalOrigen + " - " + this.DepositoOrigen; }
        }

        public string SucursalYDepositoDestino
        {
            get
            {
                // The depot is appended after " - " only when one is set. The first part comes
                // from Destino, so with no destination branch it is the customer text.
                string dep = (String.IsNullOrEmpty(this.DepositoDestino)) ? "" : " - " + this.DepositoDestino;

                return this.Destino + dep;
            }
        }

        public EstadoRemito EstadoRemito { get; set; }
        /// <summary>
        /// Gets the label from a new EstadoRemitoLabelConverter on each read, passing the state and
        /// null for the other three arguments.
        /// </summary>
        public string EstadoRemitoLabel => new EstadoRemitoLabelConverter().Convert(EstadoRemito, null, null, null).ToString();

        public string PedidoSerie { get; set; }
        public long? PedidoNumero { get; set; }
        public string PedidoSerieYNroInterno
        {
            get
            {
                // Joins the serie and the number with a dash, e.g. "A" and 15 give "A-15", and a
                // null number gives "A-". Without a serie the result is an empty string, even when
                // a number is set.
                if (!string.IsNullOrEmpty(PedidoSerie))
                {
                    return string.Format("{0}-{1}", PedidoSerie, PedidoNumero);
                }
                else
                {
                    return "";
                }
            }
        }

        public string ClienteNombre { get; set; }
        public string ClienteApellido { get; set; }
        public string ClienteEmpresa { get; set; }
        /// <summary>
        /// Concatenation turns a null name or surname into an empty part, so Cliente is never null;
        /// e.g. Ana, Paz and Acme give "Ana Paz | Acme", and the " | " part is dropped when there
        /// is no company.
        /// </summary>
        public string Cliente => ClienteNombre + " " + ClienteApellido + (!ClienteEmpresa.IsNullOrWhiteSpace() ? " | " + ClienteEmpresa : "");
        public double CantidadTotalEnviadaParaValidacionImport { get; set; }

        public long? IdUsuarioConfirmacion { get; set; }
        public long? IdUsuarioSalida { get; set; }
        public string UsuarioConfirmacion { get; set; }
        public string UsuarioSalida { get; set; }


        public long? IDDireccion { get; set; }
        public string DireccionCalle { get; set; }
        public string DireccionNumero { get; set; }
        public string DireccionApto { get; set; }
        public string DireccionCP { get; set; }
        public string DireccionLocalidad { get; set; }
        public string DireccionCiudad { get; set; }
        public string DireccionEstado { get; set; }
        public string DireccionPais { get; set; }
        public int? Bultos { get; set; }

        /// <summary>
        /// Returns empty only when street, number, apartment, city and country are all blank.
        /// Otherwise the format is "street number / apto - city, country", and the apartment part
        /// is left out when it is empty. Postal code, locality and state are not included.
        /// </summary>
        public string Direccion => 
            this.DireccionCalle.IsNullOrWhiteSpace() &&
            this.DireccionNumero.IsNullOrWhiteSpace() &&
            this.DireccionApto.IsNullOrWhiteSpace() &&
            this.DireccionCiudad.IsNullOrWhiteSpace() &&
            this.DireccionPais.IsNullOrWhiteSpace()
            ? ""
            : DireccionCalle + " " +
              DireccionNumero +
              (string.IsNullOrEmpty(DireccionApto) ? "" : " / " + DireccionApto) + " - " +
              DireccionCiudad +
              ", " + DireccionPais;

        /// <summary>
        /// The customer address exposed through the base class is the delivery address built above.
        /// </summary>
        public override string ClienteDireccion => this.Direccion;

        public string ClienteYSucursal
        {
            get
            {
                // Cliente is built by concatenation and is never null; with no customer it is
                // blank, so a blank Cliente counts as no customer.
                if (this.Cliente.IsNullOrWhiteSpace())
                    return "";

                // Gives the customer's company and the address, not the customer's name; with no
                // company the result is " | " followed by the address.
                return $"{ClienteEmpresa} | {Direccion}";
            }
        }

        public string Descripcion { get; set; }

        public long? IDCategoriaCliente { get; set; }
        public long? IDListaPreciosCategoriaCliente { get; set; }
        public string ListaPreciosCategoriaClienteNombre { get; set; }  //Tabla intermedia
        public long IDListaPreciosSucursal { get; set; }
        public string ListaPreciosSucursalNombre { get; set; }  //De Sucursal             

        public string Destino
        {
            get
            {
                // Prefers the destination branch name. CreateSelectionDataFromEntity stores an
                // empty string when there is no destination depot, so in that case the customer
                // text is used.
                if (!String.IsNullOrEmpty(this.SucursalDestino))
                {
                    return this.SucursalDestino;
                }
                else
                {
                    return this.Cliente;
                }
            }
        }

        //Factura
        public long? IDFactura { get; set; }
        public string FacturaSerieInterna { get; set; }
        public long? FacturaNumeroInterno { get; set; }
        public string Factura
        {
            get
            {
                // Both the internal serie and the internal number must be set; otherwise the
                // result is null, whereas PedidoSerieYNroInterno returns an empty string.
                if (this.FacturaSerieInterna != null &&
                    this.FacturaNumeroInterno != null)
                {
                    return Documento.GetSerieYNumero(this.FacturaSerieInterna, this.FacturaNumeroInterno);
                }

                return null;
            }
        }



        //Lineas

        public override int CantLineas
        {
            get
            {
                // Count() enumerates Lineas, so when Lineas holds the deferred projection from
                // CreateSelectionDataFromEntity, that projection runs again on every read.
                if (this.Lineas == null) 
                    return 0;

                return this.Lineas.Count();
            }
        }

        public double TotalArticulos
        {
            get
            {
                if (this.Lineas == null || !this.Lineas.Any())
                    return 0;

                // Sums Cantidad over all lines, e.g. lines of 2, 3 and 1.5 give 6.5.
                return this.Lineas.Sum(y => y.Cantidad);
            }
        }

        public double CantidadTotalEnviada => TotalArticulos;

        public IEnumerable<IRemitoLinea> Lineas { get; set; }
        public List<RemitoLineaSelectionData> LineasList
        {
            get
            {
                // When Lineas is already a List<RemitoLineaSelectionData>, that same list is
                // returned and changes to it persist. Otherwise a new list is built on each read
                // by casting every item, and the cast throws InvalidCastException if a line is
                // another IRemitoLinea type.
                if (this.Lineas is List<RemitoLineaSelectionData>)
                    return (List<RemitoLineaSelectionData>)this.Lineas;
                else
                    return ((List<RemitoLineaSelectionData>)this.Lineas.Cast<RemitoLineaSelectionData>().ToList());
            }
        }

        public List<IRemitoLinea> LineasRealesAgrupadasPorProducto
        {
            get
            {
                List<IRemitoLinea> newList = new List<IRemitoLinea>();

                // The grouping key is the product code together with the unit price, so the same
                // product at two prices stays as two lines. GroupBy keeps the groups in order of
                // first appearance.
                var groupedList = this.LineasList.GroupBy(x => new { x.CodigoProducto, x.PrecioUnitario }).ToList();

                foreach (var group in groupedList)
                {
                    // A group with a single line passes through unchanged. Lines whose code
                    // matches TXT are kept one by one instead of being merged.
                    if (group.Count() == 1)
                    {
                        newList.Add(group.First());
                    }
                    else if (group.Key.CodigoProducto.EqualsIgnoreCaseTrimmed("TXT"))
                    {
                        newList.AddRange(group.ToList());
                    }
                    else
                    {
                        // Merges the group into one new line that copies the first line's fields
                        // and sums Cantidad; e.g. two P1 lines at 100, with 2 and 3 units, become
                        // one line of 5. Fields not copied here, such as Color, Control, Thumbnail
                        // and CodigosBarrasAdicionales, keep their defaults.
                        var firstItem = group.First();
                        var nuevallinea = new RemitoLineaSelectionData()
                        {
                            ID = firstItem.ID,
                            Cantidad = group.Sum(x => x.Cantidad),
                            IDSKUEmpresa = firstItem.IDSKUEmpresa,
                            CodigoSKU = firstItem.CodigoSKU,
                            CodigoProducto = firstItem.CodigoProducto,
                            ImpuestoTasa = firstItem.ImpuestoTasa,
                            Producto = firstItem.Producto,
                            TalleValor1 = firstItem.TalleValor1,
                            TalleValor2 = firstItem.TalleValor2,
                            TalleValor3 = firstItem.TalleValor3,
                            PrecioUnitario = firstItem.PrecioUnitario,
                            PrecioUnitarioLista = firstItem.PrecioUnitarioLista,
                            PrecioManual = firstItem.PrecioManual,
                            Descuento1 = firstItem.Descuento1,
                            Descuento2 = firstItem.Descuento2,
                            TextoLote = firstItem.TextoLote
                        };

                        newList.Add(nuevallinea);
                    }
                }
                return newList;
            }
        }

        public long? IDCliente { get; set; }

        #region Import de Excel
        public decimal Monto
        {
            get
            {
                decimal res = 0;

                // Lineas must not be null here, because foreach over null throws; CantLineas and
                // TotalArticulos guard against null instead. A line without a unit price adds 0.
                foreach (var item in Lineas)
                {
                    res = res + item.ImporteLinea.GetValueOrDefault();
                }

                return res;
            }
        }

        public decimal TotalNeto
        {
            get
            {
                decimal res = 0;

                foreach (var item in Lineas)
                {
                    res = res + item.ImporteLinea.GetValueOrDefault();
                }

                return res;
            }
        }
        public decimal TotalImpuestos
        {
            get
            {
                decimal res = 0;

                foreach (var item in Lineas)
                {
                    // Adds each line's tax part (TotalLinea minus ImporteLinea); a line without a
                    // unit price counts as 0.
                    res = res + item.TotalImpuestos.GetValueOrDefault();
                }

                return res;
            }
        }
        public decimal TotalFinalIVAIncl
        {
            get
            {
                decimal res = 0;

                foreach (var item in Lineas)
                {
                    // Sums the tax-included line totals, e.g. lines of 366 and 122 give 488.
                    res = res + item.TotalLinea.GetValueOrDefault();
                }

                return res;
            }
        }
        #endregion


        public DateTime? FechaEnviar { get; set; }
        public DateTime? FechaFacturado { get; set; }
        public DateTime? FechaConfirmado { get; set; }
        public DateTime? FechaEntregado { get; set; }
        public DateTime? FechaRecibido { get; set; }
        public DateTime? FechaEstimadaArribo { get; set; }

        public bool? CreadoEnDestino { get; set; }
        /// <summary>
        /// Lifted negation: null stays null, true becomes false and false becomes true.
        /// </summary>
        public bool? CreadoEnOrigen { get { return !CreadoEnDestino; } }
        public bool Recepcionado
        {
            get
            {
                // True only in the CONFIRMADO, RECEPCIONADO_SIN_DIF and SURTIDO states.
                return EstadoRemito == EstadoRemito.CONFIRMADO ||
                    EstadoRemito == EstadoRemito.RECEPCIONADO_SIN_DIF ||
                    EstadoRemito == EstadoRemito.SURTIDO;
            }
        }


        /// <summary>
        /// Returns null for a null entity. Missing related objects mostly map to null or 0, as with
        /// IDMoneda and IDSucursalOrigen. The destination branch and depot names map to an empty
        /// string instead, so Destino falls back to the customer text.
        /// </summary>
        public override EntitySelectionData<Remito> CreateSelectionDataFromEntity(Remito x)
        {
            if (x == null)
                return null;

            // Only the first form's pre-printed serie and number are taken, and both stay null
            // when there are no forms. The category ID is kept only when that category exists and
            // is enabled. The name comes from Cliente, while the surname comes from ClienteRetail.
            // The Lineas projection is deferred: its line objects are rebuilt on every
            // enumeration, and CodigoSKU is the first barcode marked EsInterno, or null when there
            // is none.
            var sd = new RemitoSelectionData()
            {
                ID = x.ID,
                VersionApp = x.VersionApp,

                FechaDocumento = x.FechaDocumento,
                IDMoneda = x.IDMoneda ?? 0,
                IDTipoDocumento = x.IDTipoDocumento,
                Moneda = x.Moneda != null ? x.Moneda.Nombre : null,
                MonedaSimbolo = x.Moneda != null ? x.Moneda.Simbolo : null,

                NumeroPreImpresoFormVia1 = x.Formularios.FirstOrDefault()?.NumeroPreImp,
                SeriePreImpresaFormVia1 = x.Formularios.FirstOrDefault()?.SeriePreImp,
                TipoDocumentoEsDevolucion = x.TipoDocumento != null ? x.TipoDocumento.EsDevolucion : false,
                TipoDocumentoNombre = x.TipoDocumento != null ? x.TipoDocumento.Nombre : null,
                SerieInterna = x.SerieInterna,
                NumeroInterno = x.NumeroInterno,

                SucursalOrigen = x.DepositoOrigen != null && x.DepositoOrigen.Sucursal != null ? x.DepositoOrigen.Sucursal.Nombre : null,
                IDSucursalOrigen = x.DepositoOrigen != null ? x.DepositoOrigen.IDSucursal : 0,
                DepositoOrigen = x.DepositoOrigen != null ? x.DepositoOrigen.Nombre : null,
                
                SucursalDestino = x.DepositoDestino != null && x.DepositoDestino.Sucursal != null ? x.DepositoDestino.Sucursal.Nombre : "",

                SucursalDestinoRUT = x.DepositoDestino != null && x.DepositoDestino.Sucursal != null && x.DepositoDestino.Sucursal.Empresa != null ?
                    x.DepositoDestino.Sucursal.Empresa.NroRegImpositivo : null,
                IDSucursalDestino = x.DepositoDestino != null ? x.DepositoDestino.IDSucursal : (long?)null,
                DepositoDestino = x.DepositoDestino != null ? x.DepositoDestino.Nombre : "",
                
                FechaEnviar = x.FechaEnviar,

                EstadoRemito = (EstadoRemito)x.tEstado,

                FacturaSerieInterna = x.Factura != null ? x.Factura.SerieInterna : null,
                FacturaNumeroInterno = x.Factura != null ? x.Factura.NumeroInterno : (long?)null,
                FechaFacturado = x.Factura != null ? x.Factura.FechaDocumento : (DateTime?)null,

                IDCliente = x.IDCliente,
                ClienteNombre = x.Cliente != null ? x.Cliente.Nombre : null,
                ClienteApellido = x.ClienteRetail != null ? x.ClienteRetail.Apellido : null,
                ClienteEmpresa = x.Cliente != null ? x.Cliente.EmpresaCliente : null,
                ClienteRUT = x.Cliente != null ? x.Cliente.NumeroRegistroImpositivo : null,

                ClienteTipoDocIdentidad = x.ClienteRetail != null && x.ClienteRetail.TipoDocIdentidad != null ? x.ClienteRetail.TipoDocIdentidad.Nombre : null,
                ClienteNroDocumento = x.ClienteRetail != null ? x.ClienteRetail.DocumentoIdentidad : null,
                ClienteMayCodigo = x.ClienteMayorista != null ? x.ClienteMayorista.Codigo : null,

                Descripcion = x.Descripcion,
                IDCategoriaCliente = x.Cliente != null && x.Cliente.CategoriaCliente != null && x.Cliente.CategoriaCliente.Habilitado ? x.Cliente.IDCategoriaCliente : (long?)null,

                CreadoEnDestino = x.CreadoEnDestino,

                FechaEntregado = x.FechaEntregado,
                FechaConfirmado = x.FechaConfirmado,
                FechaRecibido = x.FechaRecibido,
                FechaImpresion = x.FechaImpresion,
                FechaEstimadaArribo = x.FechaEstimadaArribo,

                SucursalDireccionEstado = x.Sucursal.Direccion.Estado,
                SucursalDireccionCiudad = x.Sucursal.Direccion.Ciudad,
                SucursalDireccionLocalidad = x.Sucursal.Direccion.Localidad,
                SucursalDireccionCalle = x.Sucursal.Direccion.Calle,
                SucursalDireccionNumero = x.Sucursal.Direccion.Numero,
                SucursalDireccionApto = x.Sucursal.Direccion.Apartamento,
                TipoDocumentoModo = x.TipoDocumento.Modo,
                NroRegImpositivoSucursal = x.Empresa != null ? x.Empresa.NroRegImpositivo : null,
                EmpresaNombre = x.Empresa != null ? x.Empresa.RazonSocial : null,
                SucursalNombre = x.Sucursal.Nombre,
                Bultos = x.Bultos,
                Lineas = x.Lineas.Select(l => new RemitoLineaSelectionData()
                {
                    ID = l.IDRemitoLinea,
                    Cantidad = l.CantidadEnviar,
                    IDSKUEmpresa = l.IDSKUEmpresa,
                    CodigoSKU = l.SKUEmpresa.CodigosBarras.Where(c => c.EsInterno).FirstOrDefault()?.CodigoBarras,

                    CodigoProducto = l.SKUEmpresa.SKU.Producto.CodigoInterno,
                    ImpuestoTasa = l.SKUEmpresa.ProductoEmpresa.Impuesto.Tasa,
                    Producto = l.SKUEmpresa.SKU.Producto.Nombre,
                    TalleValor1 = l.SKUEmpresa.SKU.Talle != null ? l.SKUEmpresa.SKU.Talle.Valor1 : null,
                    TalleValor2 = l.SKUEmpresa.SKU.Talle != null ? l.SKUEmpresa.SKU.Talle.Valor2 : null,
                    TalleValor3 = l.SKUEmpresa.SKU.Talle != null ? l.SKUEmpresa.SKU.Talle.Valor3 : null,

                    PrecioUnitario = l.PrecioUnitario,
                    PrecioUnitarioLista = l.PrecioUnitarioLista,
                    PrecioManual = l.PrecioManual,
                    Descuento1 = l.Descuento1,
                    Descuento2 = l.Descuento2, 
                    TextoLote = l.TextoLote
                }),
                IDOrdenWeb = x.IDOrdenWeb
            };

            return sd;
        }

        public override string ToString()
        {
            // Ends with the summed quantity, e.g. "Articulos: 5" when TotalArticulos is 5.
            return "Remito: " + this.SerieYNroInterno + " Articulos: " + this.TotalArticulos;
        }


        public string ListaPrecioCliente { get; set; }

        /// <summary>
        /// Takes the first non-blank name among the customer's own list, the customer category's
        /// list and the branch's list; the branch name is returned even when it is blank.
        /// </summary>
        public string ListaPreciosAUtilizar => !ListaPrecioCliente.IsNullOrWhiteSpace() ? ListaPrecioCliente :
            (!ListaPreciosCategoriaClienteNombre.IsNullOrWhiteSpace() ? ListaPreciosCategoriaClienteNombre : ListaPreciosSucursalNombre);

        public string CatogiraCliente { get; set; }
        public string TerminoPagoCliente { get; set; }
        public CFEDataSelectionData CFEData {get;set;}

        public byte[] LogoSucursal { get; set; }

        #region internal classes

        /// <summary>
        /// One document line. Its amounts are computed from PrecioUnitario, Cantidad and
        /// ImpuestoTasa on every read, and Descuento1 and Descuento2 do not enter them.
        /// </summary>
        public class RemitoLineaSelectionData : EntitySelectionData<RemitoLinea>, IRemitoLinea
        {
            public double Cantidad { get; set; }
            public long IDSKUEmpresa { get; set; }
            public double ImpuestoTasa { get; set; }
            public string TalleValor1 { get; set; }
            public string TalleValor2 { get; set; }
            public string TalleValor3 { get; set; }
            public string Talle
            {
                get
                {
                    // Joins the size values with dashes and skips a blank second or third value;
                    // e.g. M, blank and L give "M-L". The first value is used as it is, even when
                    // null.
                    var t = TalleValor1;
                    if (!TalleValor2.IsNullOrWhiteSpace())
                    {
                        t += "-" + TalleValor2;
                    }

                    if (!TalleValor3.IsNullOrWhiteSpace())
                    {
                        t += "-" + TalleValor3;

                    }

                    return t;
                }
            }
            public string CodigoSKU { get; set; }

            public List<CodigoBarraSelectionData> CodigosBarrasAdicionales { get; set; }

            public string GetCodigoBarrasAdicionales(int numero)
            {
                // numero is 1-based. With no additional codes the result is CodigoSKU. When numero
                // is past the end of the list, the result is the last code that differs from
                // CodigoSKU, or null if there is none. Otherwise it is the code at that position,
                // e.g. numero 2 reads index 1.
                if (CodigosBarrasAdicionales == null || CodigosBarrasAdicionales.Count == 0)
                {
                    return CodigoSKU;
                }
                else if (CodigosBarrasAdicionales.Count < numero)
                {
                    //traigo el ultimo
                    return  CodigosBarrasAdicionales
                            .Where(x=> !x.CodigoBarras.Equals(CodigoSKU))
                            .LastOrDefault()?.CodigoBarras;


                }
                else
                {
                    return CodigosBarrasAdicionales[numero - 1].CodigoBarras;
                }
            }

            public string CodigoProducto { get; set; }
            public string Producto { get; set; }

            public decimal? PrecioUnitario { get; set; }
            public decimal? PrecioUnitarioLista { get; set; }
            public bool PrecioManual { get; set; }

            /// <summary>
            /// Applies the tax rate as a percentage, e.g. price 100 at rate 22 gives 122; null when
            /// there is no unit price.
            /// </summary>
            public decimal? PrecioUnitarioImpuestoInc { get { return this.PrecioUnitario.HasValue ? ((decimal)this.PrecioUnitario * (1 + ((decimal)this.ImpuestoTasa) / 100)) : (decimal?)null; } }
            /// <summary>
            /// Unit price times quantity before tax, e.g. 100 × 3 = 300.
            /// </summary>
            public decimal? ImporteLinea { get { return this.PrecioUnitario.HasValue ? ((decimal)this.PrecioUnitario * (decimal)this.Cantidad) : (decimal?)null; } }
            /// <summary>
            /// Line amount with tax added, e.g. 300 at rate 22 gives 366.
            /// </summary>
            public decimal? TotalLinea { get { return this.ImporteLinea.HasValue ? ((decimal)this.ImporteLinea * (1 + ((decimal)this.ImpuestoTasa) / 100)) : (decimal?)null; } }
            /// <summary>
            /// The tax part alone, e.g. 366 − 300 = 66.
            /// </summary>
            public decimal? TotalImpuestos { get { return this.PrecioUnitario.HasValue ? this.TotalLinea - this.ImporteLinea : (decimal?)null; } }
            public decimal Descuento1 { get; set; }
            public string TextoLote { get; set; }
            public decimal Descuento2 { get; set; }
            public int Control { get; set; }
            public string Color { get; set; }
            public byte[] Thumbnail { get; set; }


            public RemitoLineaSelectionData()
            {

            }
        }
        #endregion
    }
}

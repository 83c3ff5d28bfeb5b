/*
 * Flattens a Recibo entity and its related data into a presentation object, so the screens never
 * work with the entity itself. CreateSelectionDataFromEntity copies the header, client, address
 * and payment-method fields. It then builds one row list from both direct document payments and
 * installment (vencimiento) payments. The remaining computed members derive signed amounts, a
 * printable address, a line count and client balances from the stored fields. One private flag is
 * switched on by MarcarEliminarReciboFirmado and read back through GenerarContraFirma.
 */
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Entities
{
    /// <summary>
    /// Se usa en la capa de presentacion para no trabajar con entidades
    /// </summary>
    public class ReciboSelectionData : DocumentoSelectionData<Recibo>
    {
        /// <summary>
        /// Both lists start empty, so a new instance reports zero lines and rows can be added
        /// without a null check. The object initializer in CreateSelectionDataFromEntity replaces
        /// both lists.
        /// </summary>
        public ReciboSelectionData()
        {
            DocumentosPagos = new List<ReciboDocumentoPagoSelectionData>();
            MediosPago = new List<ReciboMedioPagoSelectionData>();
        }

        /// <summary>
        /// Nothing in this class fills this list. It feeds the four derived members below, and each
        /// of them returns null or zero when the list is null or empty.
        /// </summary>
        public List<PagoFacturaSelectionData> FacturasClientePendientesPago { get; set; }
        /// <summary>
        /// Keeps entries that have a Vencimiento with DiasAtrasoActual equal to 0, and skips
        /// entries without one. A null or empty source returns null rather than an empty list, so
        /// callers must check for null. A non-empty source with no matches still returns an empty
        /// list.
        /// </summary>
        public List<PagoFacturaSelectionData> AllVencimientosAVencerCliente
        {
            get
            {
                if(FacturasClientePendientesPago == null || FacturasClientePendientesPago.Count == 0)
                    return null;
                var AllVencs = FacturasClientePendientesPago
                           .Where(x => x.Vencimiento != null
                                        && x.Vencimiento.DiasAtrasoActual == 0)
                           .ToList();
                return AllVencs;
            }
        }
        /// <summary>
        /// Overdue entries are those whose Vencimiento has DiasAtrasoActual above 0, and a null
        /// signed pending amount counts as zero. This total, TotalMontoAVencerCliente and
        /// TotalMontoACuentaCliente use disjoint filters, so an entry lands in at most one of them.
        /// An entry with a Vencimiento whose DiasAtrasoActual is below 0 falls in none.
        /// </summary>
        public decimal TotalMontoVencidoCliente
        {
            get
            {
                if (FacturasClientePendientesPago == null || FacturasClientePendientesPago.Count == 0)
                    return decimal.Zero;
                var AllVencs = FacturasClientePendientesPago
                           .Where(x => x.Vencimiento != null
                                        && x.Vencimiento.DiasAtrasoActual > 0)
                           .ToList();
                return AllVencs
                    .SumIfAny(x => x.Data.ImportePendienteConSigno ?? decimal.Zero);
            }
        }

        /// <summary>
        /// Uses the same filter as AllVencimientosAVencerCliente, but sums the amounts and returns
        /// zero instead of null for an empty source.
        /// </summary>
        public decimal TotalMontoAVencerCliente
        {
            get
            {
                if (FacturasClientePendientesPago == null || FacturasClientePendientesPago.Count == 0)
                    return decimal.Zero;
                var AllVencs = FacturasClientePendientesPago
                       .Where(x => x.Vencimiento != null
                                    && x.Vencimiento.DiasAtrasoActual == 0)
                       .ToList();
                return AllVencs.SumIfAny(x => x.Data.ImportePendienteConSigno ?? decimal.Zero);
            }
        }

        /// <summary>
        /// On-account balance covers only entries with no Vencimiento whose TipoRegistro is exactly
        /// "RECIBO". The comparison is ordinal and case-sensitive, so an entry without a
        /// Vencimiento and of any other type is counted nowhere.
        /// </summary>
        public decimal TotalMontoACuentaCliente
        {
            get
            {
                if (FacturasClientePendientesPago == null || FacturasClientePendientesPago.Count == 0)
                    return decimal.Zero;

                var ACuenta = FacturasClientePendientesPago
                           .Where(x => x.Vencimiento == null
                           && x.TipoRegistro.Equals("RECIBO"))
                           .ToList();
                return ACuenta.SumIfAny(x => x.Data.ImportePendienteConSigno ?? decimal.Zero);
            }
        }

        public List<ReciboDocumentoPagoSelectionData> DocumentosPagos { get; set; }
        public List<ReciboMedioPagoSelectionData> MediosPago { get; set; }

        public decimal MontoTotal { get; set; }
        /// <summary>
        /// MontoTotal is stored unsigned, and the sign comes from the document type. For example,
        /// MontoTotal 250 on a devolucion type gives -250, and on any other type gives 250.
        /// </summary>
        public decimal MontoTotalConSigno { get { return MontoTotal * (TipoDocumentoEsDevolucion ? -1 : 1); } }

        public decimal MontoPendienteAsignar { get; set; }
        /// <summary>
        /// Same sign rule as MontoTotalConSigno, applied to the amount still to be assigned.
        /// </summary>
        public decimal MontoPendienteAsignarConSigno { get { return MontoPendienteAsignar * (TipoDocumentoEsDevolucion ? -1 : 1); } }

        public decimal ImporteDescuentoTotal { get; set; }
        public decimal TotalCreditoDisponible { get; set; }

        public string Observaciones { get; set; }

        public long IDUsuarioCobrador { get; set; }
        public string NombreUsuarioCobrador { get; set; }

        public long IDArqueoApertura { get; set; }
        public long? IDArqueoCierre { get; set; }

        public long? IDPos { get; set; }
        public long IDSucursal { get; set; }

        public CFEDataSelectionData CFEData { get; set; }

        public long? ClienteID { get; set; }
        public long? ProveedorID { get; set; }
        public string ProveedorNombre { get; set; }
        public string ClienteNombre { get; set; }
        public string ClienteEmpresa { get; set; }
        /// <summary>
        /// Prefers the company name and falls back to the person's name only when the company is
        /// null or blank.
        /// </summary>
        public string Cliente
        {
            get
            {
                return !ClienteEmpresa.IsNullOrWhiteSpace() ? ClienteEmpresa : ClienteNombre;
            }
        }
        /// <summary>
        /// Starts false and can only be set to true, through MarcarEliminarReciboFirmado. No member
        /// shown here resets it.
        /// </summary>
        private bool GenerarContFirma { get; set; }

        /// <summary>
        /// Overrides the base member by returning the formatted Direccion below.
        /// </summary>
        public override string ClienteDireccion
        {
            get
            {
                return this.Direccion;
            }
        }
        public string DireccionCalle { get; set; }
        public string DireccionNumero { get; set; }
        public string DireccionApto { get; set; }
        public string DireccionCP { get; set; }
        public string DireccionLocalidad { get; set; }
        public string DireccionCiudad { get; set; }
        public string DireccionEstado { get; set; }
        public string DireccionPais { get; set; }
        /// <summary>
        /// Returns "" only when calle, numero, apto, ciudad and pais are all blank. DireccionCP,
        /// DireccionLocalidad and DireccionEstado never take part. Calle "Rivera", numero "1234",
        /// apto "5", ciudad "Montevideo" and pais "Uruguay" give "Rivera 1234 / 5 - Montevideo,
        /// Uruguay". If only pais is set, the separators remain and the result is "  - , Uruguay".
        /// The apto segment uses IsNullOrEmpty, so an apto made only of spaces is still appended
        /// after " / ".
        /// </summary>
        public string Direccion
        {
            get
            {
                if (this.DireccionCalle.IsNullOrWhiteSpace() && this.DireccionNumero.IsNullOrWhiteSpace()
                    && this.DireccionApto.IsNullOrWhiteSpace() && this.DireccionCiudad.IsNullOrWhiteSpace()
                    && this.DireccionPais.IsNullOrWhiteSpace())
                    return "";

                return this.DireccionCalle + " " + this.DireccionNumero + (string.IsNullOrEmpty(this.DireccionApto) ? "" : " / " + this.DireccionApto)
                    + " - " + this.DireccionCiudad + ", " + this.DireccionPais;

            }
        }
        /// <summary>
        /// Counts every row in DocumentosPagos, which after mapping includes the appended
        /// installment rows as well as the direct document rows.
        /// </summary>
        public override int CantLineas
        {
            get
            {
                return DocumentosPagos == null ? 0 : DocumentosPagos.Count();
            }
        }
        /// <summary>
        /// Converts the unsigned MontoTotal, so a devolucion is written without its negative sign.
        /// </summary>
        public string MontoTotalAsText
        {
            get
            {
                return this.MontoTotal.FromDecimalToText();
            }
        }

        /// <summary>
        /// Reports false until MarcarEliminarReciboFirmado has been called on this instance.
        /// </summary>
        public bool GenerarContraFirma()
        {
            return GenerarContFirma;
        }

        public void MarcarEliminarReciboFirmado()
        {
            GenerarContFirma = true;
        }

        /// <summary>
        /// One row type serves both direct payments of a document and payments of a single
        /// installment. EsVencimiento tells them apart, and the mapping sets it to false for direct
        /// rows and true for installment rows.
        /// </summary>
        public class ReciboDocumentoPagoSelectionData : EntitySelectionData<ReciboDocumentoPago>
        {
            public bool EsVencimiento = false;
            public long IDReciboDocumentoPago { get; set; }
            public long IDRecibo { get; set; }
            public long DocuemntoPagoID { get; set; }
            public string TipoDocumentoNombre { get; set; }
            public decimal MontoTotal { get; set; }
            public string MonedaSimbolo { get; set; }
            public decimal MontoPago { get; set; }
            public decimal ImporteDescuento { get; set; }
            public decimal ValorCotizacion { get; set; }
            public long NumeroInterno { get; set; }
            public string SerieInterna { get; set; }
            /// <summary>
            /// Converts the paid amount with the row's exchange rate. For example, MontoPago 100 at
            /// ValorCotizacion 40 gives 4000.
            /// </summary>
            public decimal MontoImputacionRecibo { get { return MontoPago * ValorCotizacion; } }
            /// <summary>
            /// Joins serie and number with a space. When the mapping found no paying document,
            /// NumeroInterno holds long.MinValue and that number appears in the text.
            /// </summary>
            public string SerieYNroInterno { get { return this.SerieInterna + " " + this.NumeroInterno.ToString(); } }
            public int Cuota { get; set; }
            public int TotalCuotas { get; set; }
            /// <summary>
            /// Direct document rows are mapped with Cuota and TotalCuotas set to 1, so they show
            /// "1/1". Installment rows show their own installment position.
            /// </summary>
            public string NroCuotaString { get { return StringUtils.FormatString("{0}/{1}", Cuota, TotalCuotas); } }
            public DateTime? FechaDocumento { get; set; }
        }
        /// <summary>
        /// Builds the result in two steps. The initializer maps header, client, address and
        /// payment-method fields plus the direct document rows. The installment rows are then
        /// appended, so direct rows always come first in DocumentosPagos. The first element of
        /// Formularios supplies the pre-printed number and serie for via 1. In direct rows,
        /// MontoTotal is the pending unassigned amount when the paid document is a Recibo;
        /// otherwise the document is cast to Factura and its signed VAT-inclusive total is used. In
        /// payment methods, a missing Vale gives ValeID 0, and Lote, NroTarjetaCredito and
        /// ChequeBanco become "" when null.
        /// </summary>
        public override EntitySelectionData<Recibo> CreateSelectionDataFromEntity(Recibo x)
        {
            var res = new ReciboSelectionData()
            {
                ID = x.ID,
                VersionApp = x.VersionApp,
                FechaDocumento = x.FechaDocumento,
                FechaImpresion = x.FechaImpresion,
                IDMoneda = x.IDMoneda.GetValueOrDefault(),
                IDTipoDocumento = x.IDTipoDocumento,
                Moneda = x.Moneda != null ? x.Moneda.Nombre : null,
                MonedaCodigo = x.Moneda != null ? x.Moneda.Codigo : null,
                MonedaSimbolo = x.Moneda != null ? x.Moneda.Simbolo : null,
                NumeroPreImpresoFormVia1 = x.Formularios.FirstOrDefault() != null ? (long?)x.Formularios.FirstOrDefault().NumeroPreImp : null,
                SeriePreImpresaFormVia1 = x.Formularios.FirstOrDefault() != null ? x.Formularios.FirstOrDefault().SeriePreImp : null,
                TipoDocumentoEsManual = x.TipoDocumento.Manual,
                TipoDocumentoEsDevolucion = x.TipoDocumento != null ? x.TipoDocumento.EsDevolucion : false,
                TipoDocumentoNombre = x.TipoDocumento != null ? x.TipoDocumento.Nombre : null,
                tTipoDocumentoTipoDoc=x.TipoDocumento.tTipo,
                SerieInterna = x.SerieInterna,
                NumeroInterno = x.NumeroInterno,
                MontoTotal = x.MontoTotal,
                MontoPendienteAsignar = x.MontoPendienteAsignar,
                ImporteDescuentoTotal = x.ImporteDescuentoTotal,
                Observaciones = x.Observaciones,
                IDUsuarioCobrador = x.IDUsuarioCobrador.GetValueOrDefault(),
                NombreUsuarioCobrador = x.UsuarioCobrador != null ? x.UsuarioCobrador.NombreUsuario : string.Empty,
                IDArqueoApertura = x.IDArqueoApertura,
                IDSucursal = x.IDSucursal,
                SucursalNombre = x.Sucursal != null ? x.Sucursal.Nombre : string.Empty,
                IDPos = x.IDPOS,
                ClienteID = x.IDCliente,
                ProveedorID = x.IDProveedor,
                ClienteNombre = x.Cliente != null ? x.Cliente.Nombre : string.Empty,
                ClienteEmpresa = x.Cliente != null ? x.Cliente.EmpresaCliente : null,
                ClienteRUT = x.Cliente != null ? x.Cliente.NumeroRegistroImpositivo : null,
                ClienteDocumentoIdentidad = x.Cliente != null && x.Cliente is ClienteRetail ? ((ClienteRetail)x.Cliente).DocumentoIdentidad : string.Empty,
                DireccionCalle = x.Cliente != null && x.Cliente.GetDireccion() != null ? x.Cliente.GetDireccion().Calle : string.Empty,
                DireccionNumero = x.Cliente != null && x.Cliente.GetDireccion() != null ? x.Cliente.GetDireccion().Numero : string.Empty,
                DireccionApto = x.Cliente != null && x.Cliente.GetDireccion() != null ? x.Cliente.GetDireccion().Apartamento : string.Empty,
                DireccionCP = x.Cliente != null && x.Cliente.GetDireccion() != null ? x.Cliente.GetDireccion().CodigoPostal : string.Empty,
                DireccionLocalidad = x.Cliente != null && x.Cliente.GetDireccion() != null ? x.Cliente.GetDireccion().Localidad : string.Empty,
                DireccionCiudad = x.Cliente != null && x.Cliente.GetDireccion() != null ? x.Cliente.GetDireccion().Ciudad : string.Empty,
                DireccionEstado = x.Cliente != null && x.Cliente.GetDireccion() != null ? x.Cliente.GetDireccion().Estado : string.Empty,
                DireccionPais = x.Cliente != null && x.Cliente.GetDireccion() != null ? x.Cliente.GetDireccion().Pais : string.Empty,
                DocumentosPagos = x.DocumentosPagos.Select(y => new ReciboSelectionData.ReciboDocumentoPagoSelectionData
                {
                    EsVencimiento = false,
                    IDReciboDocumentoPago = y.IDReciboDocumentoPago,
                    IDRecibo = y.IDRecibo,
                    DocuemntoPagoID = y.IDDocumentoPago,
                    SerieInterna = y.DocumentoPago != null ? y.DocumentoPago.SerieInterna : string.Empty,
                    NumeroInterno = y.DocumentoPago != null ? y.DocumentoPago.NumeroInterno : long.MinValue,
                    MontoPago = y.MontoPago,
                    ImporteDescuento = y.ImporteDescuento,
                    ValorCotizacion = y.ValorCotizacion,                  
                    TipoDocumentoNombre = y.DocumentoPago.TipoDocumento != null ? y.DocumentoPago.TipoDocumento.Nombre : string.Empty,
                    MontoTotal = y.DocumentoPago is Recibo ? ((Recibo)y.DocumentoPago).MontoPendienteAsignar : ((Factura)y.DocumentoPago).TotalFinalIVAIncConSigno,
                    MonedaSimbolo = y.DocumentoPago.Moneda != null ? y.DocumentoPago.Moneda.Simbolo : null,
                    Cuota = 1,
                    TotalCuotas = 1
                }).ToList(),
                MediosPago = x.MediosPago.Select(y => new ReciboMedioPagoSelectionData()
                {
                    ID = y.IDReciboMedioPago,
                    IDRecibo = x.IDDocumento,
                    TipoMedioPago = y.TipoMedioPago.TipoMPago,
                    TipoMedioPagoDesc = y.TipoMedioPago.Nombre,
                    Moneda = y.Moneda.Nombre,
                    MonedaSimbolo = y.MonedaSimbolo,
                    MonedaCodigo = y.MonedaCodigo,
                    Monto = y.Monto,
                    Detalle = y.Descripcion,
                    ValeID = y.Vale != null ? y.Vale.ID : 0,
                    TarjetaCreditoAutorizacionExterna = y.TarjetaCreditoAutorizacionExterna,
                    TarjetaCreditoAutorizacionManual = y.TarjetaCreditoAutorizacionManual,
                    Lote = y.TarjetaCreditoLote?.ToString() ?? "",
                    NroAutorizacion = y.TarjetaCreditoAutorizacion,
                    NroDocumentoIdentidadCliente = y.TarjetaCreditoDocIdentidad,
                    NroTarjetaCredito = y.TarjetaCreditoNumero?.ToString() ?? "",
                    NumeroTicket = y.TarjetaCreditoNroTicket,
                    TitularTarjeta = y.TarjetaCreditoTitular,
                    CuotasPlan = y.TarjetaCreditoCuotas,
                    TarjetaCreditoCodigo = y.TarjetaCreditoCodigo,
                    TarjetaCreditoEsDebito = y.TarjetaCreditoEsDebito,
                    TarjetaNombre = y.TarjetaCreditoNombre,
                    ValorCotizacion = y.ValorCotizacion,
                    TarjetaCreditoCodComercio = y.TarjetaCreditoCodComercio,
                    FechaCreacion = y.FechaCreacion,
                    ChequeBanco = y.ChequeBanco?.ToString() ?? "",
                    ChequeSerie = y.ChequeSerie,
                    ChequeNumero = y.ChequeNumero,
                    ChequeTitular = y.ChequeTitular
                }).ToList()
            };

            // Installment rows take the invoice ID of the Vencimiento as DocuemntoPagoID.
            // MontoTotal is the installment's signed amount, or zero with no Vencimiento, and
            // Cuota and TotalCuotas come from the installment. Serie falls back to "" and number
            // to long.MinValue when the invoice is missing.
            var pagosSelDataVenc = x.VencimientosPagos.Select(y => new ReciboSelectionData.ReciboDocumentoPagoSelectionData()
            {
                EsVencimiento = true,
                IDReciboDocumentoPago = y.IDReciboVencimientoPago,
                IDRecibo = y.IDRecibo,
                DocuemntoPagoID = y.Vencimiento.IDFactura,
                SerieInterna = y.Vencimiento != null && y.Vencimiento.Factura != null ? y.Vencimiento.Factura.SerieInterna : string.Empty,
                NumeroInterno = y.Vencimiento != null && y.Vencimiento.Factura != null ? y.Vencimiento.Factura.NumeroInterno : long.MinValue,
                MontoPago = y.MontoPago,
                ImporteDescuento = y.ImporteDescuento,
                ValorCotizacion = y.ValorCotizacion,         
                TipoDocumentoNombre = y.Vencimiento != null && y.Vencimiento.Factura != null && y.Vencimiento.Factura.TipoDocumento != null ? y.Vencimiento.Factura.TipoDocumento.Nombre : string.Empty,
                MontoTotal = y.Vencimiento != null ? y.Vencimiento.MontoConSigno : decimal.Zero,
                MonedaSimbolo = y.Vencimiento.Factura != null && y.Vencimiento.Factura.Moneda != null ? y.Vencimiento.Factura.Moneda.Simbolo : null,
                Cuota = y.Vencimiento.Cuota,
                TotalCuotas = y.Vencimiento.TotalCuotas
            }).ToList();

            // Appending after the initializer keeps direct document rows ahead of installment
            // rows. CantLineas counts both kinds.
            res.DocumentosPagos.AddRange(pagosSelDataVenc);

            return res;
        }
        public string ClienteDocumentoIdentidad { get; set; }
        /// <summary>
        /// Not filled by CreateSelectionDataFromEntity. It pairs a branch and a currency with a
        /// decimal amount and must be set by the caller.
        /// </summary>
        public List<KeyValuePair<Tuple<SucursalSelectionData, MonedaSelectionData>, decimal>> SaldosPorSucursal { get; set; }
        public byte[] LogoSucursal { get; set; }
        public int? tTipoDocumentoTipoDoc { get; set; }
        /// <summary>
        /// Turns the raw integer copied from TipoDocumento.tTipo during mapping into the TipoDoc
        /// enum, and returns null when no value was stored.
        /// </summary>
        public TipoDoc? TipoDocumentoTipoDoc { get {
               if( tTipoDocumentoTipoDoc.HasValue)
                    return (TipoDoc) tTipoDocumentoTipoDoc;
                else return null;
            } }
        /// <summary>
        /// The mapping copies the currency code here and leaves it null when the Recibo has no
        /// Moneda.
        /// </summary>
        public string MonedaCodigo { get ; set; }
    }
}

/*
 * Builds the retail sales export for the logged-in company over the date range `desde`..`hasta`.
 * Invoices from the same day, series, type and currency are merged into one range row when they
 * span several numbers. Single-number groups, credit-status documents matching `RespInscripto` and
 * returns are written one row per invoice instead. Each document row is followed by rows that
 * split its amounts by VAT rate, and the totals are cross-checked against the stored taxes. Any
 * mismatches go to an internal error list rather than stopping the run. Everything is written to
 * `outputDirectory` as fixed-width `.TXT` files, `;`-separated `.CSV` copies and an errors `.TXT`.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Data.Entity.Core.EntityClient;
using System.Data;

using Ent = MileLio.Entities;
using MileLio.Entities;
using MileLio.Common.BL;
using MileLio.Commons.Utils;
using System.IO;
using System.Globalization;

namespace MileLio.Server.BL
{
    public partial class ServerFacade : CommonFacade
    {
        public void GenerateVentasMinoristasReport(DateTime desde, DateTime hasta, string outputDirectory)
        {
            // Field widths for the fixed-width output: 22 widths line up with the 22 slots of each
            // document row and 6 with the 6 slots of each rate row, so adding a field means
            // changing both the array size and this list.
            int[] documentosFieldLength = new int[] { 8, 3, 5, 20, 20, 2, 20, 30, 15, 15, 15, 15, 15, 15, 15, 15, 3, 10, 1, 1, 15, 8 };
            int[] alicuotasFieldLength = new int[] { 3, 5, 20, 15, 4, 15 };

            // This check sits outside the try block, so its `BusinessException` reaches the caller
            // without passing through `BLExceptionHandler`.
            if (this.Empresa == null) { throw new Commons.Exceptions.BusinessException("Debe estar logueado a una Empresa para poder realizar esta operación", Commons.Exceptions.ExceptionType.ERROR); }
            try
            {
                string documentosOutputFileName = "REGINFO_CV_VENTAS_CBTE";
                string alicuotasOutputFileName = "REGINFO_CV_VENTAS _ALICUOTAS";
                string errorsOutputFileName = "REGINFO_ERRORES_INTERNOS";

                // Name of the external system whose code mappings translate document types and
                // currencies in `GetMapeoSistemaExterno`.
                string mapeoAFIPCode = "AFIP";

                // These collections outlive the database context: rows are accumulated here inside
                // the `using` block and only formatted and written after the context is disposed.
                var docValuesCollection = new List<object[]>();
                var alicuotaValuesCollection = new List<object[]>();
                var internalErrors = new List<string>();


                // A fixed culture for the exchange-rate text in slot 17, so the decimal separator
                // does not depend on the server's regional settings.
                var cultureInfo = new CultureInfo("en-US");

                using (var ctx = this.CreateNewContext())
                {
                    // All mappings are loaded into memory once and then searched for every row,
                    // instead of querying per document.
                    var mapeos = ctx.EmptyMapeoCodigosSistemaSet.Where(x => x.SistemaExterno.Nombre == mapeoAFIPCode).ToList();

                    // The company's own VAT rate, stored as a percentage (divided by 100
                    // everywhere below). `First` throws when the company row is missing, and that
                    // exception goes through the outer handler.
                    var alicuotaLocal = Convert.ToDecimal(ctx._EmptyEmpresaSet.Where(x => x.IDEmpresa == this.Empresa.IDEmpresa).Select(x => x.ImpuestoIVA.Tasa).First());

                    //Facturas con Iva, consumidor final                    
                    var facturasExportarCF = ctx.EmptyFacturaSet
                        .Where(f => f.TipoDocumento.tCondicionIVA != (int)Commons.Interfaces.CondicionIVA.RespInscripto
                        && f.TipoDocumento.EsDevolucion == false
                        && f.IDEmpresa == this.Empresa.IDEmpresa
                        && f.Suspendida == false
                        && f.FechaDocumento >= desde && f.FechaDocumento <= hasta
                        && f.Sucursal.tTipoSucursal != (int)TipoSucursal.EXCLUSIVO); // Excluimos las tiendas empleados porque no pertenecen a la caja del comercio; la relación es con el personal

                    // Groups the non-`RespInscripto`, non-return invoices by calendar day, series,
                    // document type code and currency code. Amounts are multiplied by each
                    // invoice's own `ValorCotizacion` before summing, so mixed rates inside a
                    // group still total correctly. `LineasImpuestos` flattens every line of every
                    // invoice in the group and sums them per tax rate. It applies each invoice's
                    // `DescuentoTotalPorcentaje`, in `double`, both unconverted and converted.
                    var facturasExportarCF_Grouped = facturasExportarCF.GroupBy(f => new { Year = f.FechaDocumento.Year, Month = f.FechaDocumento.Month, Day = f.FechaDocumento.Day, f.SerieInterna, TipoDocumentoCodigo = f.TipoDocumento.Codigo, MonedaCodigo = f.Moneda.Codigo }).Select(grp => new
                    {
                        grp.Key.Year,
                        grp.Key.Month,
                        grp.Key.Day,
                        grp.Key.SerieInterna,
                        TipoDocumentoCodigo = grp.Key.TipoDocumentoCodigo,
                        MonedaCodigo = grp.Key.MonedaCodigo,
                        MinNumeroInterno = grp.Min(x => x.NumeroInterno),
                        MaxNumeroInterno = grp.Max(x => x.NumeroInterno),
                        MinIDDocumento = grp.Min(x => x.IDDocumento),
                        TotalFinalIVAIncl = grp.Sum(x => x.TotalFinalIVAIncl * x.ValorCotizacion),
                        TotalImpuestos = grp.Sum(x => x.TotalImpuestos * x.ValorCotizacion),
                        MinCotizacion = grp.Min(x => x.ValorCotizacion),
                        LineasImpuestos = grp.SelectMany(g => g.Lineas, (g, l) => new { g, l }).GroupBy(x => x.l.Impuesto, x => x.l).Select(lineasImpuestosGroup => new { Impuesto = lineasImpuestosGroup.Key, TotalLineasConDtoDoc = lineasImpuestosGroup.Sum(x => (double)x.TotalLinea * (1 - (x.Factura.DescuentoTotalPorcentaje / 100))), TotalLineasConDtoDocCotizado = lineasImpuestosGroup.Sum(x => (double)x.TotalLinea * (1 - (x.Factura.DescuentoTotalPorcentaje / 100)) * (double)x.Factura.ValorCotizacion) }),
                    }).ToList();



                    // Groups whose lowest and highest `NumeroInterno` are equal cover a single
                    // number; the lowest document ID of each is sent to the per-invoice query
                    // below (translated into an IN list), and the grouped loop later skips these
                    // groups so they are not exported twice.
                    var idsdocumentosBAReportarUnitario = facturasExportarCF_Grouped.Where(x => x.MinNumeroInterno == x.MaxNumeroInterno).Select(x => x.MinIDDocumento).ToList();

                    //Facturas consumidor final para al ticket unitario
                    var facturasExportarCFTicketUnitario = ctx.EmptyFacturaSet
                        .Where(f =>
                        (f.TipoDocumento.tCondicionIVA == (int)Commons.Interfaces.CondicionIVA.RespInscripto
                        || f.TipoDocumento.EsDevolucion == true
                        || idsdocumentosBAReportarUnitario.Contains(f.IDDocumento))
                        && f.IDEmpresa == this.Empresa.IDEmpresa
                        && f.Suspendida == false
                        && f.FechaDocumento >= desde && f.FechaDocumento <= hasta
                        && f.Sucursal.tTipoSucursal != (int)TipoSucursal.EXCLUSIVO) // Excluimos las tiendas empleados porque no pertenecen a la caja del comercio; la relación es con el personal
                        .Select(f => new
                        {
                            f.FechaDocumento,
                            TipoDocumentoCodigo = f.TipoDocumento.Codigo,
                            f.SerieInterna,
                            f.NumeroInterno,
                            f.NumRegImpositivo,
                            f.EmpresaCliente,
                            f.TotalFinalIVAIncl,
                            f.TotalImpuestos,
                            f.Recargo,
                            f.Redondeo,
                            MonedaCodigo = f.Moneda.Codigo,
                            ValorCotizacion = f.ValorCotizacion,
                            IDCliente = f.IDCliente,
                            LineasImpuestos = f.Lineas.GroupBy(x => x.Impuesto).Select(i => new { Impuesto = i.Key, TotalLineas = i.Sum(l => l.TotalLinea) }),
                            ValeVendidoTotal = (decimal?)f.ValeVendido.MontoIVAInc,
                            ValeAutogeneradoTotal = (decimal?)f.ValeAutoGenerado.MontoIVAInc,
                            ValesCobradosTotal = (decimal?)f.MediosPago.Where(v => v.ValeIDDocumento != null).Sum(v => v.Monto),
                            DescuentoTotalPorcentaje = f.DescuentoTotalPorcentaje,
                        }).ToList();

                    // Only the clients actually referenced by the per-invoice documents are
                    // fetched; documents without a client are left out here.
                    var idsClientes = facturasExportarCFTicketUnitario.Where(x => x.IDCliente.HasValue).Select(x => x.IDCliente.Value).Distinct().ToList();

                    var clientes = ctx.EmptyClienteRetailSet.Where(c => idsClientes.Contains(c.IDCliente));

                    // Executes the client query and indexes it by ID so the loop below can look
                    // each client up without another round trip.
                    var infoClientes = clientes.Select(c => new ClienteFinalRetailSelectionData
                    {
                        ID = c.IDCliente,
                        Nombre = c.Nombre,
                        Apellido = c.Apellido,
                        DocumentoIdentidad = c.DocumentoIdentidad,
                    }).ToDictionary(x => x.ID);

                    // One document row per invoice, followed by its rate rows; every row keeps the
                    // same slot layout as `documentosFieldLength`.
                    using (var i = facturasExportarCFTicketUnitario.GetEnumerator())
                    {
                        while (i.MoveNext())
                        {
                            var doc = i.Current;

                            object[] documentValues = new object[22];

                            ClienteFinalRetailSelectionData cliente = null;

                            if (doc.IDCliente.HasValue)
                            {
                                // A client ID with no matching record leaves `cliente` null, which
                                // the identification and name branches below treat like a document
                                // with no client.
                                infoClientes.TryGetValue(doc.IDCliente.Value, out cliente);
                            }

                            documentValues[0] = doc.FechaDocumento; //Fecha del comprobante
                            documentValues[1] = GetMapeoSistemaExterno(mapeos, MapeCodigosSistemaTipoEntidad.TIPO_DOCUMENTO, doc.TipoDocumentoCodigo, true); //Tipo de comprobante
                            // `SerieInterna` must be numeric; a `FormatException` here aborts the
                            // whole export through the outer catch.
                            documentValues[2] = int.Parse(doc.SerieInterna); //Punto de venta, Número de factura - documento
                            documentValues[3] = doc.NumeroInterno; //Número de factura - documento (From)
                            documentValues[4] = doc.NumeroInterno; //Número de factura - documento (Hasta)

                            // Without a tax registration number the buyer gets document code "96"
                            // and an identity number taken from the client, if any. With one, code
                            // "80" is used with the registration number itself.
                            if (StringUtils.IsNullOrWhiteSpace(doc.NumRegImpositivo))
                            {
                                //Consumidor final               
                                documentValues[5] = "96"; //Código de documento del comprador
                                if (cliente == null || StringUtils.IsNullOrWhiteSpace(cliente.DocumentoIdentidad))
                                {
                                    // No client or a blank identity document: a fixed number is
                                    // written in the identification slot.
                                    documentValues[6] = 12345678; //Número de identificación del comprador
                                }
                                else
                                {
                                    try
                                    {
                                        // Spaces, dots and dashes are removed before parsing, so
                                        // an identity written as "12.345.678" parses as 12345678.
                                        documentValues[6] = long.Parse(cliente.DocumentoIdentidad.QuitSpaces_Dots_Dash()); //Número de identificación del comprador
                                    }
                                    catch (Exception)
                                    {
                                        // If the cleaned identity is still not a number, a
                                        // different fixed number is written instead of failing the
                                        // export.
                                        documentValues[6] = 1111111; //Número de identificación del comprador
                                    }

                                }
                            }
                            else
                            {
                                documentValues[5] = "80"; //Código de documento del comprador
                                // Unlike the identity branch, this parse is not guarded, so a
                                // registration number that is not numeric after cleaning aborts
                                // the export.
                                documentValues[6] = long.Parse(doc.NumRegImpositivo.QuitSpaces_Dots_Dash());

                            }

                            // Buyer name precedence: the company name typed on the invoice, then
                            // the client's name, then a literal for anonymous sales.
                            if (!StringUtils.IsNullOrWhiteSpace(doc.EmpresaCliente))
                            {
                                documentValues[7] = doc.EmpresaCliente.ToUniversalCharacters(); //Apellido y nombre del comprador
                            }
                            else if (cliente != null)
                            {
                                documentValues[7] = cliente.NombreApellido;
                            }
                            else
                            {
                                documentValues[7] = "CONSUMIDOR FINAL";
                            }



                            // Converted to local currency with the invoice's own rate; the grouped
                            // rows already receive amounts converted in the query.
                            documentValues[8] = doc.TotalFinalIVAIncl * doc.ValorCotizacion; //Importe total

                            // Sum of the zero-rate lines times the rate; `FirstOrDefault` yields 0
                            // when the invoice has no zero-rate lines.
                            documentValues[9] = doc.LineasImpuestos.Where(x => x.Impuesto == 0).Select(x => x.TotalLineas).FirstOrDefault() * doc.ValorCotizacion; //Importe operaciones exentas
                            documentValues[10] = 0;
                            documentValues[11] = 0;
                            documentValues[12] = 0;
                            documentValues[13] = 0;
                            documentValues[14] = 0;

                            documentValues[15] = 0; //Percepciones a no Categorizados - Retenciones IVA recibidas
                            documentValues[16] = GetMapeoSistemaExterno(mapeos, MapeCodigosSistemaTipoEntidad.MONEDA, doc.MonedaCodigo, true); //Código de moneda                    
                            // Rate formatted to width 10 with 6 decimals, e.g. 1 becomes
                            // "1.000000" padded to the field width by the helper.
                            documentValues[17] = StringUtils.ToExportStringFormat(doc.ValorCotizacion, 10, 6, null, cultureInfo); //Tipo de cambio
                            // Counts the distinct tax rates on the invoice; a document with no
                            // lines still reports 1, matching the default rate row that is always
                            // written for it.
                            documentValues[18] = doc.LineasImpuestos.Count(); //Cantidad de alicuotas de IVA
                            if ((int)documentValues[18] == 0) documentValues[18] = 1;
                            // Starts blank and is overwritten with "E" or "C" by the rate checks
                            // below. This works because the array is already referenced from
                            // `docValuesCollection` by the time those checks run.
                            documentValues[19] = " "; //Código de operación 

                            documentValues[20] = 0; //Otros tributos

                            // The due-date slot is filled only when the mapped type code is "017"
                            // or "018"; it relies on the mapping returning a string for `Equals`
                            // to match.
                            if (documentValues[1].Equals("017") || documentValues[1].Equals("018"))
                            {
                                documentValues[21] = doc.FechaDocumento;
                            }
                            else
                            {
                                documentValues[21] = 0;
                            }



                            // Added before its rate rows are computed; later changes to slot 19
                            // still show up because the list holds the same array instance.
                            docValuesCollection.Add(documentValues);

                            // Rate rows for this invoice are collected separately so the checks
                            // below compare only this document's rows, then appended to the main
                            // list.
                            var alicuotaValuesCollection_TMP = new List<object[]>();
                            //Alicuota por defecto
                            object[] alicuotaValues = new object[6];
                            // Rate rows carry the document type, point of sale and starting number
                            // so each one can be tied back to its document row.
                            alicuotaValues[0] = documentValues[1];
                            alicuotaValues[1] = documentValues[2];
                            alicuotaValues[2] = documentValues[3];

                            var impuestoLocal = doc.LineasImpuestos.Where(x => x.Impuesto == alicuotaLocal).FirstOrDefault();

                            var totalLineasImpuestoLocal = ((impuestoLocal != null ? impuestoLocal.TotalLineas : 0) + doc.ValeAutogeneradoTotal.GetValueOrDefault() + doc.ValeVendidoTotal.GetValueOrDefault() - doc.ValesCobradosTotal.GetValueOrDefault());
                            // The discounted local-rate total plus surcharge and rounding is
                            // divided by (1 + rate/100) to get the net. For example, lines of 1210
                            // with no discount, surcharge or rounding at a rate of 21 give 1210 /
                            // 1.21 = 1000.00, and the liquidated tax is 210.00.
                            var impNetoGravado_to_export = Math.Round((((decimal)totalLineasImpuestoLocal * (1 - (decimal)(doc.DescuentoTotalPorcentaje / 100))) + doc.Recargo + doc.Redondeo) / (1 + alicuotaLocal / 100), 2);
                            var impLiquidado_to_export = Math.Round(impNetoGravado_to_export * (alicuotaLocal / 100), 2);

                            alicuotaValues[3] = impNetoGravado_to_export; //Importe neto gravado
                            alicuotaValues[4] = ConvertCodAlicuotaAFIP(alicuotaLocal); //Id impositivo - Codigo de AFIP
                            alicuotaValues[5] = impLiquidado_to_export; //Importe liquidado


                            //Alicuotas >0
                            foreach (var l in doc.LineasImpuestos.Where(x => x.Impuesto != alicuotaLocal))
                            {
                                object[] alicuotaValues_TMP = new object[6];
                                alicuotaValues_TMP[0] = documentValues[1];
                                alicuotaValues_TMP[1] = documentValues[2];
                                alicuotaValues_TMP[2] = documentValues[3];

                                // Same net calculation as the local rate, but without surcharge,
                                // rounding or vouchers, and without rounding to 2 decimals.
                                alicuotaValues_TMP[3] = l.Impuesto == 0 ? 0 :
                                    l.TotalLineas
                                    * (1 - (decimal)(doc.DescuentoTotalPorcentaje / 100))
                                    / (1 + l.Impuesto / 100); //Importe neto gravado
                                alicuotaValues_TMP[4] = ConvertCodAlicuotaAFIP(l.Impuesto); //Id impositivo - Codigo de AFIP
                                alicuotaValues_TMP[5] = ((decimal)alicuotaValues_TMP[3] * (l.Impuesto / 100)); //Importe liquidado
                                alicuotaValuesCollection_TMP.Add(alicuotaValues_TMP);


                                //Código de operación
                                if (l.Impuesto == 0)
                                {
                                    // Once any zero-rate group is seen the operation code becomes
                                    // "E" and stays so. The "C" branch below checks for "E" first,
                                    // so it never replaces it.
                                    documentValues[19] = "E";
                                }
                                else if (!documentValues[19].Equals("E") && ((decimal)alicuotaValues_TMP[5] < 0.01M))
                                {
                                    // A taxed row whose liquidated amount is under 0.01 marks the
                                    // document "C" and the row is recoded with the code for a zero
                                    // rate.
                                    documentValues[19] = "C";
                                    alicuotaValues_TMP[4] = ConvertCodAlicuotaAFIP(0); //Id impositivo - Codigo de AFIP AFIP;

                                }
                            }


                            // The same low-tax rule applied to the default local-rate row, which
                            // is handled outside the loop.
                            if (!documentValues[19].Equals("E") && ((decimal)alicuotaValues[5] < 0.01M))
                            {
                                documentValues[19] = "C";
                                alicuotaValues[4] = ConvertCodAlicuotaAFIP(0); //Id impositivo - Codigo de AFIP AFIP;
                            }

                            // The local-rate row is appended last, after the other rates.
                            alicuotaValuesCollection_TMP.Add(alicuotaValues);

                            

                            //-----------
                            var diferenciaImpuestos = Math.Abs(alicuotaValuesCollection_TMP.Sum(x => (decimal)x[5]) - doc.TotalImpuestos);

                            if (diferenciaImpuestos > 0.1M)
                            {
                                internalErrors.Add(StringUtils.FormatString("Error al validar Impuestos de Alícuotas. Documento {0}-{1} (Contiene {2} documentos) .TotalImpuestos: {3}, Suma de Alicuotas: {4}. Diferencia: {5} ",
                                    doc.SerieInterna,
                                    doc.NumeroInterno,
                                    1,
                                    doc.TotalImpuestos,
                                    alicuotaValuesCollection_TMP.Sum(x => (decimal)x[5]),
                                    Math.Abs(alicuotaValuesCollection_TMP.Sum(x => (decimal)x[5]) - doc.TotalImpuestos)));
                            }

                            //----------
                            var diferenciaImporte = alicuotaValuesCollection_TMP.Sum(x => (decimal)x[5] + (decimal)x[3]);

                            if (Math.Abs(diferenciaImporte + (decimal)documentValues[9] - (decimal)documentValues[8]) > 0.5M)
                                {
                                    internalErrors.Add(StringUtils.FormatString("Error al validar las Alicuotas: Documento {0}-{1} (Contiene {2} documentos), Total Doc Iva Inc: {3}, Suma Lineas Iva Inc {4}, Importes Excentos {5}. Diferencia: {6} ",
                                    doc.SerieInterna,
                                    doc.NumeroInterno,
                                    1,
                                    doc.TotalFinalIVAIncl,
                                    diferenciaImporte,
                                    (decimal)documentValues[9],
                                    Math.Abs(diferenciaImporte + (decimal)documentValues[9] - (decimal)documentValues[8])));
                                }

                            alicuotaValuesCollection.AddRange(alicuotaValuesCollection_TMP);
                        }
                    }


                    // Second pass: range rows for groups that cover more than one invoice number.
                    foreach (var doc in facturasExportarCF_Grouped)
                    {
                        // Single-number groups were already exported invoice by invoice above.
                        if (doc.MinNumeroInterno != doc.MaxNumeroInterno)
                        {
                            object[] documentValues = new object[22];

                            // The grouping key keeps only year, month and day, so the row date is
                            // midnight of that day.
                            DateTime fecha = new DateTime(doc.Year, doc.Month, doc.Day);
                            documentValues[0] = fecha; //Fecha del comprobante
                            documentValues[1] = GetMapeoSistemaExterno(mapeos, MapeCodigosSistemaTipoEntidad.TIPO_DOCUMENTO, doc.TipoDocumentoCodigo, true); //Tipo de comprobante
                            documentValues[2] = int.Parse(doc.SerieInterna); //Punto de venta, Número de factura - documento
                            documentValues[3] = doc.MinNumeroInterno; //Número de factura - documento (From)
                            documentValues[4] = doc.MaxNumeroInterno; //Número de factura - documento (Hasta)

                            //Consumidor final               
                            documentValues[5] = "99"; //Código de documento del comprador
                            documentValues[6] = 0; //Número de identificación del comprador
                            documentValues[7] = "VENTA GLOBAL DIARIA"; //Apellido y nombre del comprador




                            documentValues[8] = doc.TotalFinalIVAIncl; //Importe total

                            // Exempt lines in the group are converted with each invoice's own
                            // exchange rate, the same way as the totals.
                            documentValues[9] = (decimal)doc.LineasImpuestos.Where(x => x.Impuesto == 0).Select(x => x.TotalLineasConDtoDocCotizado).FirstOrDefault(); //Importe operaciones exentas
                            documentValues[10] = 0;
                            documentValues[11] = 0;
                            documentValues[12] = 0;
                            documentValues[13] = 0;
                            documentValues[14] = 0;

                            documentValues[15] = 0; //Percepciones a no Categorizados
                            documentValues[16] = GetMapeoSistemaExterno(mapeos, MapeCodigosSistemaTipoEntidad.MONEDA, doc.MonedaCodigo, true); //Código de moneda                    
                            // A group may mix exchange rates; the lowest one is the rate written
                            // on the row.
                            documentValues[17] = StringUtils.ToExportStringFormat(doc.MinCotizacion, 10, 6, null, cultureInfo); //Tipo de cambio
                            documentValues[18] = doc.LineasImpuestos.Count(); //Cantidad de alicuotas de IVA
                            if ((int)documentValues[18] == 0) documentValues[18] = 1;
                            documentValues[19] = " "; //Código de operación

                            documentValues[20] = 0; //Otros tributos

                            documentValues[21] = 0; //Fecha de Vencimiento - Es para las facturas AF

                            docValuesCollection.Add(documentValues);

                            var alicuotaValuesCollection_TMP = new List<object[]>();

                            // The group's stored tax is used as a running remainder. Taxes for the
                            // other rates are subtracted from it, and what is left is assigned to
                            // the local rate.
                            var totalTestImpuestos = Math.Round(doc.TotalImpuestos, 2);

                            //Alicuotas >0
                            foreach (var l in doc.LineasImpuestos.Where(x => x.Impuesto != alicuotaLocal))
                            {
                                object[] alicuotaValues_TMP = new object[6];
                                alicuotaValues_TMP[0] = documentValues[1];
                                alicuotaValues_TMP[1] = documentValues[2];
                                alicuotaValues_TMP[2] = documentValues[3];

                                // Uses the discounted but unconverted line total, cast back from
                                // `double` and rounded to 2 decimals.
                                alicuotaValues_TMP[3] = l.Impuesto == 0 ? 0 : Math.Round((decimal)(l.TotalLineasConDtoDoc) / (1 + l.Impuesto / 100), 2); //Importe neto gravado
                                alicuotaValues_TMP[4] = ConvertCodAlicuotaAFIP(l.Impuesto); //Id impositivo - Codigo de AFIP
                                alicuotaValues_TMP[5] = Math.Round((decimal)alicuotaValues_TMP[3] * (l.Impuesto / 100), 2); //Importe liquidado

                                alicuotaValuesCollection_TMP.Add(alicuotaValues_TMP);


                                // Example: a stored tax of 315.00 with a 105.00 row at another
                                // rate leaves 210.00 for the local rate.
                                totalTestImpuestos = totalTestImpuestos - (decimal)alicuotaValues_TMP[5];

                                //Código de operación
                                if (l.Impuesto == 0)
                                {
                                    documentValues[19] = "E";
                                }
                                else if (!documentValues[19].Equals("E") && ((decimal)alicuotaValues_TMP[5] < 0.01M))
                                {
                                    documentValues[19] = "C";
                                    alicuotaValues_TMP[4] = ConvertCodAlicuotaAFIP(0); //Id impositivo - Codigo de AFIP AFIP;
                                }
                            }

                            // A local-rate row is written only when some tax remains; a group with
                            // no tax left gets no local-rate row. A negative remainder still
                            // produces a row with negative amounts.
                            if (totalTestImpuestos != 0M)
                            {
                                object[] alicuotaValues = new object[6];

                                alicuotaValues[0] = documentValues[1];
                                alicuotaValues[1] = documentValues[2];
                                alicuotaValues[2] = documentValues[3];

                                // The net is derived backwards from the remaining tax: continuing
                                // the example, 210.00 / (21/100) = 1000.00 at a rate of 21.
                                alicuotaValues[3] = Math.Round(totalTestImpuestos / (alicuotaLocal / 100), 2); //Importe neto gravado
                                alicuotaValues[4] = ConvertCodAlicuotaAFIP(alicuotaLocal); //Id impositivo - Codigo de AFIP
                                alicuotaValues[5] = totalTestImpuestos; //Importe liquidado

                                alicuotaValuesCollection_TMP.Add(alicuotaValues);

                                totalTestImpuestos = totalTestImpuestos - (decimal)alicuotaValues[5];

                                // Same low-tax rule as for the other rows: under 0.01 marks "C"
                                // unless the document is already "E", and recodes the row.
                                if (!documentValues[19].Equals("E") && ((decimal)alicuotaValues[5] < 0.01M))
                                {
                                    documentValues[19] = "C";
                                    alicuotaValues[4] = ConvertCodAlicuotaAFIP(0); //Id impositivo - Codigo de AFIP AFIP;
                                }




                                //----------
                                var diferenciaImporte = alicuotaValuesCollection_TMP.Sum(x => (decimal)x[5] + (decimal)x[3]);

                                // This total check runs only when a local-rate row was produced.
                                if (Math.Abs(diferenciaImporte + (decimal)documentValues[9] - (decimal)documentValues[8]) > 0.5M)
                                {
                                    internalErrors.Add(StringUtils.FormatString("Error al validar las Alicuotas: Documento {0}-{1} (Contiene {2} documentos), Total Doc Iva Inc: {3}, Suma Lineas Iva Inc {4}, Importes Excentos {5}. Diferencia: {6}",
                                    doc.SerieInterna,
                                    doc.MinNumeroInterno,
                                    doc.MaxNumeroInterno - doc.MinNumeroInterno + 1,
                                    doc.TotalFinalIVAIncl,
                                    diferenciaImporte,
                                    (decimal)documentValues[9],
                                    Math.Abs(diferenciaImporte + (decimal)documentValues[9] - (decimal)documentValues[8])));
                                }
                            }


                            if (totalTestImpuestos > 0.01M)
                            {
                                internalErrors.Add(StringUtils.FormatString("Error al validar las Alicuotas: Documento {0}-{1} (Contiene {2} documentos), Importe pendiente de asingar: {3}",
                                   doc.SerieInterna,
                                  doc.MinNumeroInterno,
                                  doc.MaxNumeroInterno - doc.MinNumeroInterno + 1,
                                  totalTestImpuestos
                                  ));
                            }


                            // Like the per-invoice check, this compares the summed liquidated tax
                            // with the group's stored tax and logs gaps over 0.1.
                            var diferenciaImpuestos = Math.Abs(alicuotaValuesCollection_TMP.Sum(x => (decimal)x[5]) - doc.TotalImpuestos);

                            if (diferenciaImpuestos > 0.1M)
                            {
                                internalErrors.Add(StringUtils.FormatString("Error al validar Impuestos de Alícuotas. Documento {0}-{1} (Contiene {2} documentos) .TotalImpuestos: {3}, Suma de Alicuotas: {4}. Diferencia: {5} ",
                                    doc.SerieInterna,
                                    doc.MinNumeroInterno,
                                    doc.MaxNumeroInterno - doc.MinNumeroInterno + 1,
                                    doc.TotalImpuestos,
                                    alicuotaValuesCollection_TMP.Sum(x => (decimal)x[5]),
                                    Math.Abs(alicuotaValuesCollection_TMP.Sum(x => (decimal)x[5]) - doc.TotalImpuestos)));
                            }

                            // Group rows are appended after all the per-invoice rows, so the
                            // output lists individual documents first.
                            alicuotaValuesCollection.AddRange(alicuotaValuesCollection_TMP);
                        }
                    }
                }

                // A final scan over all rate rows: the first row with a code other than 3 and a
                // liquidated amount under 0.01 is reported; any later ones are not.
                var docsDebugValues = alicuotaValuesCollection.Where(x => (int)x[4] != 3 && (decimal)x[5] < 0.01M).FirstOrDefault();
                if (docsDebugValues != null)
                {
                    internalErrors.Add(StringUtils.FormatString("Error al validar el Código de Alicuota: El Documento Documento {0}-{1} Debe tener codigo de alicuota 3", docsDebugValues[1], docsDebugValues[2]));
                }


                // Each row is padded or cut to the widths above with 2 decimals. Dates in document
                // rows are formatted as yyyyMMdd.
                var documentosContent = docValuesCollection.Select(docValores => StringUtils.ToExportStringFormat(docValores, documentosFieldLength, null, 2, "yyyyMMdd")).ToList();
                var alicuotasContent = alicuotaValuesCollection.Select(alicuotaValores => StringUtils.ToExportStringFormat(alicuotaValores, alicuotasFieldLength, null, 2, "dd/MM/yyyy")).ToList();

                // Existing files with these names in the output directory are overwritten.
                File.WriteAllLines(Path.Combine(outputDirectory, documentosOutputFileName + ".TXT"), documentosContent);
                File.WriteAllLines(Path.Combine(outputDirectory, alicuotasOutputFileName + ".TXT"), alicuotasContent);

                // The CSV copies hold the same rows as the `.TXT` files, joined with ";" and
                // without width padding.
                var docsContentCSV = docValuesCollection.Select(docValores => StringUtils.Flatten(docValores, ";")).ToList();
                var alicuotasContentCVS = alicuotaValuesCollection.Select(alicuotaValores => StringUtils.Flatten(alicuotaValores, ";")).ToList();

                File.WriteAllLines(Path.Combine(outputDirectory, documentosOutputFileName + ".CSV"), docsContentCSV);
                File.WriteAllLines(Path.Combine(outputDirectory, alicuotasOutputFileName + ".CSV"), alicuotasContentCVS);


                // The errors file is always written, and is empty when every check passed.
                File.WriteAllLines(Path.Combine(outputDirectory, errorsOutputFileName + ".TXT"), internalErrors);
            }
            catch (Exception ex)
            {
                // Every failure inside the try block, including parse errors and file I/O errors,
                // is passed to the shared handler, and whatever it returns is thrown.
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }
    }
}

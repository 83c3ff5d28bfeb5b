/*
 * Fills the header, detail and addenda parts of an electronic invoice dataset from a
 * FacturaSelectionData, overriding three hooks of EfacturaDataSetGenerator. The header method and
 * the detail method both handle the invoice rounding according to EnviarRedondeoConIVA. When that
 * flag is off, the header adds Redondeo to the non-billable total and leaves it out of the invoice
 * total, and the detail method writes it as a non-billable line. Lines whose CodigoImpuesto is
 * CODIGO_NO_FACTURABLE are summed by GetTotalMontoNoFacturable and taken out of the taxable
 * totals. The header method rewrites factura.ClienteRUT in place before reading it again. Missing
 * export data or an invalid receiver document stops generation with a BusinessException.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Linq;
using System.Text;

namespace ZaltaRio
{
    class FacturaDataSetGenerator : EfacturaDataSetGenerator
    {


        public FacturaDataSetGenerator()
            : base()
        {

        }

        /// <summary>
        /// Sets the header fields in a fixed order: payment form, export terms, totals, currency,
        /// receiver document, name, address and country. Later steps read fields that earlier steps
        /// set, such as FERECTipoDocRecep and FERECRznSocRecep, so moving a block changes the
        /// result.
        /// </summary>
        protected override void AddCabezalCustomData(IxdeNix_DataSet.FEFacturaRow FEcabezal, IDocumentoSelectionData documento)
        {
            // A direct cast, so any other IDocumentoSelectionData implementation throws
            // InvalidCastException here.
            var factura = (FacturaSelectionData)documento;

            // 1 when IFacturaMediosPagoSinVales has at least one element, 2 when it is empty.
            FEcabezal.FEIDDocFmaPago = factura.IFacturaMediosPagoSinVales.Any() ? (short)1 : (short)2;
            FEcabezal.FEIDDocMntBruto = 1; //Montos brutos incluyen IVA;

            // Both export modes count as export. AddLineasDetalle repeats this same test, so the
            // two must stay in step.
            bool isExportacion = documento.TipoDocumentoModo == ModoTipoDocumento.ModoExportacion || documento.TipoDocumentoModo == ModoTipoDocumento.ModoExportacionElectronica;

            if (isExportacion)
            {
                // The export fields are checked one at a time in the order clause, transport, sale
                // mode, so only the first missing one is reported.
                if (factura.ExpoClausulaVenta.IsNullOrWhiteSpace())
                {
                    throw new BusinessException(StringUtils.FormatString("Debe indicar {0} para Facturas de Exportación", EntitiesFields.Factura_ExpoClausulaVenta), ExceptionType.ERROR);

                }
                FEcabezal.FEIDDocClauVenta = factura.ExpoClausulaVenta.ToUpper();
                if (!factura.ExpoViaTransporte.HasValue)
                {
                    throw new BusinessException(StringUtils.FormatString("Debe indicar {0} para Facturas de Exportación", EntitiesFields.Factura_ExpoViaTransporte), ExceptionType.ERROR);
                }
                FEcabezal.FEIDDocViaTransp = factura.ExpoViaTransporte.Value;
                if (!factura.ExpoModoVenta.HasValue)
                {
                    throw new BusinessException(StringUtils.FormatString("Debe indicar {0} para Facturas de Exportación", EntitiesFields.Factura_ExpoModoVenta), ExceptionType.ERROR);
                }

                FEcabezal.FEIDDocModVenta = factura.ExpoModoVenta.Value;

            }

            // Starts at zero so that in export mode the rounding added further down lands on a
            // known value.
            FEcabezal.FETOTMontoNF = 0;
            if (isExportacion)
            {
                // Export invoices report only the rate-0 taxed total. The IVA rate and amount
                // fields stay unset.
                FEcabezal.FETOTMntExpoyAsim = factura.GetTotalMontoGravado(0);
            }
            else
            {
                FEcabezal.FETOTMntIVATasaBasica = Math.Round(factura.GetTotalIVA(IVA_BASICO), 2);
                FEcabezal.FETOTMntIVATasaMin = Math.Round(factura.GetTotalIVA(IVA_MINIMO), 2);
                FEcabezal.FETOTMntNetoIVATasaBasica = Math.Round(factura.GetTotalMontoGravado(IVA_BASICO), 2);
                FEcabezal.FETOTMntNetoIvaTasaMin = Math.Round(factura.GetTotalMontoGravado(IVA_MINIMO), 2);
                FEcabezal.FETOTMontoNF = Math.Round(this.GetTotalMontoNoFacturable(factura),2);
                // Example: a rate-0 total of 150.00 with non-billable lines worth 50.00 gives
                // 100.00 here and 50.00 in FETOTMontoNF.
                FEcabezal.FETOTMntNoGrv = Math.Round(factura.GetTotalMontoGravado(0), 2) - this.GetTotalMontoNoFacturable(factura);
                FEcabezal.FETOTIVATasaBasica = IVA_BASICO;
                FEcabezal.FETOTIVATasaMin = IVA_MINIMO;
            }

            // When the rounding is not sent as an IVA line, it is counted as non-billable.
            // Example: MontoNF 50.00 with Redondeo 0.30 becomes 50.30.
            if (!this.EnviarRedondeoConIVA)
            {
                FEcabezal.FETOTMontoNF = FEcabezal.FETOTMontoNF + factura.Redondeo;
            }

            if (!factura.OrdenCompraCliente.IsNullOrWhiteSpace())
            {
                FEcabezal.FERECCompraId = factura.OrdenCompraCliente;
            }

            // Example: TotalFinalIVAIncl 1000.30, Redondeo 0.30 not sent with IVA, non-billable
            // 50.00 gives MntTotal 950.00. MntPagar stays 1000.30, and the gap is the 50.30 in
            // FETOTMontoNF. A negative result is clamped to 0.
            FEcabezal.FETOTMntTotal = factura.TotalFinalIVAIncl - (EnviarRedondeoConIVA ? 0 : factura.Redondeo) - this.GetTotalMontoNoFacturable(factura);
            if (FEcabezal.FETOTMntTotal < 0)
            {
                FEcabezal.FETOTMntTotal = 0;
            }
            FEcabezal.FETOTMntPagar = factura.TotalFinalIVAIncl;
            FEcabezal.FETOTTpoMoneda = factura.MonedaCodigo;

            // The exchange rate is set only for currencies other than UYU, compared
            // case-insensitively. CotizacionUSD is used when it is not null, otherwise
            // ValorCotizacion.
            if (!factura.MonedaCodigo.ToUpper().Equals("UYU"))
            {
                FEcabezal.FETOTTpoCambio = factura.CotizacionUSD ?? factura.ValorCotizacion;
            }

            // Receiver document type: 2 for a domestic invoice with a tax registration number.
            // Otherwise it comes from ClienteTipoDocIdentidad, where "CI-UY" gives 3 and any other
            // value gives 4. Otherwise an export invoice gets 4, and any other case leaves the
            // field null.
            if (factura.NumRegImpositivo.IsNotNullOrWhiteSpace() && !isExportacion)
            {
                FEcabezal.FERECTipoDocRecep = 2;
            }
            else if (factura.ClienteTipoDocIdentidad != null)
            {
                FEcabezal.FERECTipoDocRecep = factura.ClienteTipoDocIdentidad.ToUpper().Equals("CI-UY") ? (short)3 : (short)4;
            }
            else if (isExportacion)
            {
                FEcabezal.FERECTipoDocRecep = 4;
            }
            // The padding changes factura.ClienteRUT itself, so both the RUT check and
            // FERECDocRecep below see the padded value. Example: an 11-character RUT gains one
            // leading '0'.
            if (!FEcabezal.IsFERECTipoDocRecepNull() && FEcabezal.FERECTipoDocRecep == 2)
            {
                factura.ClienteRUT = factura.ClienteRUT.PadLeft(12, '0');
            }

            // Only type 3 (checked against ClienteNroDocumento) and type 2 (checked against
            // ClienteRUT) are validated. Type 4 passes unchecked.
            if (!FEcabezal.IsFERECTipoDocRecepNull())
            {

                if (FEcabezal.FERECTipoDocRecep == 3)
                {
                    var resultCI = NumRegImpositivoUtils.ValidarCI(factura.ClienteNroDocumento);
                    if (!resultCI.IsValid)
                    {
                        throw new BusinessException(resultCI.Message, ExceptionType.ERROR);
                    }
                }

                if (FEcabezal.FERECTipoDocRecep == 2)
                {
                    var resultRUT = NumRegImpositivoUtils.ValidarRUT(factura.ClienteRUT);
                    if (!resultRUT.IsValid)
                    {
                        throw new BusinessException(resultRUT.Message, ExceptionType.ERROR);
                    }
                }
            }

            // A RUT, when present, wins and is sent with spaces, dots and dashes removed.
            // Otherwise ClienteNroDocumentoAsNumber is used.
            FEcabezal.FERECDocRecep = factura.ClienteRUT.IsNullOrWhiteSpace() ? factura.ClienteNroDocumentoAsNumber : StringUtils.QuitSpaces_Dots_Dash(factura.ClienteRUT);

            if (isExportacion)
            {
                // Export invoices that still have no receiver document fall back to
                // ClienteMayCodigo.
                if (FEcabezal.IsFERECDocRecepNull() || FEcabezal.FERECDocRecep.IsNullOrWhiteSpace())
                {
                    FEcabezal.FERECDocRecep = factura.ClienteMayCodigo; //Código Personalizado cliente DGI (max 45)
                }
            }

            // The receiver name is filled only when there is a RUT or the invoice is an export.
            // Later steps use a set name as the sign that address defaults are needed.
            if (!factura.ClienteRUT.IsNullOrWhiteSpace() || isExportacion)
            {
                FEcabezal.FERECRznSocRecep = factura.ClienteString;
            }

            // The address is stored, truncated to 70, before the export check that rejects an
            // empty one.
            FEcabezal.FERECDirRecep = factura.ClienteDireccion.LimitMaxLength(70, true);
            if (isExportacion && factura.ClienteDireccion.IsNullOrWhiteSpace())
            {
                throw new BusinessException("Debe indicar la dirección del Cliente para las facturas de Exportación. Modifique la ficha del cliente", ExceptionType.ERROR);
            }
            // Fallback for an untaxed invoice that has no tax number and no receiver type yet but
            // does have ClienteMayCodigo. It becomes type 4, and the document and name set earlier
            // are overwritten.
            if (factura.NumRegImpositivo.IsNullOrEmpty() && !factura.ClienteMayCodigo.IsNullOrEmpty() && factura.TotalImpuestos == 0 && FEcabezal.IsFERECTipoDocRecepNull())
            {
                FEcabezal.FERECTipoDocRecep = 4;
                FEcabezal.FERECDocRecep = factura.ClienteMayCodigo;
                FEcabezal.FERECRznSocRecep = factura.ClienteString;
            }

            // Country code "UY" goes with RUT or CI receivers, and "99" with any other type.
            // Nothing is set while the type is null.
            if (!FEcabezal.IsFERECTipoDocRecepNull())
            {
                if (FEcabezal.FERECTipoDocRecep == 2 || FEcabezal.FERECTipoDocRecep == 3)
                {
                    FEcabezal.FERECCodPaisRecep = "UY";
                }
                else
                {
                    FEcabezal.FERECCodPaisRecep = "99";
                }
            }

            // City and department default to "SIN DATOS" when empty. A postal code that int.Parse
            // rejects is swallowed, so FERECCP just stays unset.
            if (!factura.ClienteDireccion.IsNullOrWhiteSpace() && factura.ClienteFullDireccion != null)
            {
                FEcabezal.FERECCiudadRecep = factura.ClienteFullDireccion.Ciudad.IsNullOrWhiteSpace() ? "SIN DATOS" : factura.ClienteFullDireccion.Ciudad;
                FEcabezal.FERECDeptoRecep = factura.ClienteFullDireccion.Estado.IsNullOrWhiteSpace() ? "SIN DATOS" : factura.ClienteFullDireccion.Estado;
                try
                {
                    if (!factura.ClienteFullDireccion.CodigoPostal.IsNullOrWhiteSpace())
                    {
                        try
                        {
                            FEcabezal.FERECCP = int.Parse(factura.ClienteFullDireccion.CodigoPostal);
                        }
                        catch { }
                    }
                }
                catch { }

                // The country name, truncated to 30, is copied only when a receiver type exists
                // and Pais is not empty.
                if (!FEcabezal.IsFERECTipoDocRecepNull() && !factura.ClienteFullDireccion.Pais.IsNullOrWhiteSpace())
                {
                    if (FEcabezal.IsFERECCodPaisRecepNull())
                    {
                        FEcabezal.FERECCodPaisRecep = IxdeNix.GetCodigoPais(factura.ClienteFullDireccion.Pais);
                    }
                    FEcabezal.FERECPaisRecep = factura.ClienteFullDireccion.Pais.LimitMaxLength(30, true);
                }
            }
            // Second pass for invoices with an address and a receiver name, which also covers a
            // null ClienteFullDireccion. City and department are never left empty.
            if (!factura.ClienteDireccion.IsNullOrWhiteSpace() && !FEcabezal.IsFERECRznSocRecepNull())
            {
                if (FEcabezal.IsFERECCiudadRecepNull() || FEcabezal.FERECCiudadRecep.IsNullOrWhiteSpace())
                {
                    FEcabezal.FERECCiudadRecep = "SIN DATOS";
                }

                if (FEcabezal.IsFERECDeptoRecepNull() || FEcabezal.FERECDeptoRecep.IsNullOrWhiteSpace())
                {
                    FEcabezal.FERECDeptoRecep = "SIN DATOS";
                }
            }

            // Export invoices need both a country code and a country name. These two checks use
            // the non-short-circuit & on plain bools, which only evaluates both sides.
            if (FEcabezal.IsFERECCodPaisRecepNull() & isExportacion)
            {
                throw new BusinessException("Debe indicar el País en la dirección del Cliente para las facturas de Exportación. Modifique la ficha del cliente", ExceptionType.ERROR);
            }
            if (FEcabezal.IsFERECPaisRecepNull() & isExportacion)
            {
                throw new BusinessException("Debe indicar el País en la dirección del Cliente para las facturas de Exportación. Modifique la ficha del cliente", ExceptionType.ERROR);
            }
            // The delivery place is set only when DatosSecundarios exists and has a non-empty
            // LugarEntrega.
            if (factura.DatosSecundarios != null && !factura.DatosSecundarios.LugarEntrega.IsNullOrWhiteSpace())
            {
                FEcabezal.FERECLugarDestEnt = factura.DatosSecundarios.LugarEntrega;
            }
        }

        /// <summary>
        /// Sums TotalLinea over the real lines whose CodigoImpuesto equals CODIGO_NO_FACTURABLE.
        /// The header calls this three times for the same invoice, so the lines are enumerated
        /// again each time.
        /// </summary>
        private decimal GetTotalMontoNoFacturable(FacturaSelectionData factura)
        {
            return factura.LineasReales.Where(x => x.CodigoImpuesto == CODIGO_NO_FACTURABLE).SumIfAny(x => x.TotalLinea);
        }

        /// <summary>
        /// Adds one FEDetalle row per invoice line, with one code row and up to three sub-discount
        /// rows for each. An extra rounding row follows when Redondeo is not zero. Rows are
        /// numbered from 1, and the last number, which equals the FEDetalle row count, is returned.
        /// </summary>
        protected override short AddLineasDetalle(IxdeNix_DataSet ds, IDocumentoSelectionData documento, long FECabId, DateTime FEFechaAlta, int EmpresaId)
        {
            var factura = (FacturaSelectionData)documento;

            bool isExportacion = documento.TipoDocumentoModo == ModoTipoDocumento.ModoExportacion || documento.TipoDocumentoModo == ModoTipoDocumento.ModoExportacionElectronica;
            short linea = 0;


            // EnviarLineasResumidas switches between lines grouped by product and the raw lines.
            // The numbering follows whichever sequence is enumerated.
            foreach (IFacturaLinea lineaFac in EnviarLineasResumidas ? factura.LineasRealesAgrupadasPorProducto : factura.LineasReales)
            {
                linea++;

                var lineaDs = ds.FEDetalle.NewFEDetalleRow();
                lineaDs.FECabId = FECabId;
                lineaDs.FEFechaAlta = FEFechaAlta;
                lineaDs.EmpresaId = EmpresaId;
                lineaDs.DETNroLinDet = linea;

                // Billing indicator: 10 for export, 6 for non-billable, 3 for the basic rate, 2
                // for the minimum rate, 1 for rate 0. Any other rate leaves 0 and throws with that
                // rate in the message.
                Int16 DETIndFact = 0;

                if (isExportacion)
                {
                    DETIndFact = 10;
                }
                else if (lineaFac.CodigoImpuesto == CODIGO_NO_FACTURABLE)
                {
                    DETIndFact = 6;
                }
                else if (lineaFac.Impuesto == IVA_BASICO)
                {
                    DETIndFact = 3;
                }
                else if (lineaFac.Impuesto == IVA_MINIMO)
                {
                    DETIndFact = 2;
                }
                else if (lineaFac.Impuesto == 0)
                {
                    DETIndFact = 1;
                }

                if (DETIndFact == 0)
                {
                    throw new BusinessException(StringUtils.FormatString("No se encontró el Mapeo de Tasa para la Tasa {0}", lineaFac.Impuesto), ExceptionType.ERROR);
                }

                lineaDs.DETIndFact = DETIndFact;
                // The item name is trimmed, then limited to 80.
                lineaDs.DETNomItem = lineaFac.TextoLinea.Trim().LimitMaxLength(80, true);
                lineaDs.DETCantidad = (decimal)lineaFac.Cantidad;
                lineaDs.DETUniMed = "EA";
                lineaDs.DETPrecioUnitario = Math.Round(lineaFac.PrecioUnitarioImpuestoInc, 2);
                // Voucher lines carry their rounded total with no discount, so the invoice-wide
                // percentage never touches them.
                if (lineaFac.IsValeAutoGenerado || lineaFac.IsValeMedioPago)
                {
                    lineaDs.DETMontoItem = Math.Round(lineaFac.TotalLinea, 2);
                    lineaDs.DETDescuentoPct = 0;
                    lineaDs.DETDescuentoMonto = 0;
                }
                else
                {
                    // The invoice-wide percentage reduces the line amount. Example: TotalLinea 200
                    // with 10% gives 180.00.
                    lineaDs.DETMontoItem = Math.Round(lineaFac.TotalLinea * (1 - ((decimal)factura.DescuentoTotalPorcentajeSinConsiderarVales / 100)), 2);
                    lineaDs.DETDescuentoPct = Math.Round(Factura.MultipicarDescuentos(lineaFac.DescuentoUsuarioYPromoReglas, (decimal)factura.DescuentoTotalPorcentajeSinConsiderarVales), 2);
                    // The discount amount is the list value minus the net amount, with its sign
                    // following the quantity. Example: price 100, quantity 2, amount 180 gives
                    // (180-200)*-1 = 20. With quantity -2 and amount -180 it gives -20.
                    lineaDs.DETDescuentoMonto = Math.Round((Math.Abs(lineaDs.DETMontoItem) - (Math.Round(lineaFac.PrecioUnitarioImpuestoInc, 2) * (decimal)Math.Abs(lineaFac.Cantidad))) * (lineaFac.Cantidad > 0 ? -1 : 1), 2);

                    // A zero discount amount forces the percentage to 0 so the two fields agree.
                    if (lineaDs.DETDescuentoMonto == 0)
                    {
                        lineaDs.DETDescuentoPct = 0;
                    }
                }
                // A zero unit price overrides any earlier indicator, including export and
                // non-billable, with 5.
                if (lineaDs.DETPrecioUnitario == 0)
                {
                    lineaDs.DETIndFact = 5; //Item a Monto cero
                }

                ds.FEDetalle.AddFEDetalleRow(lineaDs);

                // Each line gets exactly one code row, id 1, of type "INT1", carrying the SKU.
                var lineaCodigo = ds.FEDetalleDETCodItems.NewFEDetalleDETCodItemsRow();
                lineaCodigo.FECabId = FECabId;
                lineaCodigo.FEFechaAlta = FEFechaAlta;
                lineaCodigo.EmpresaId = EmpresaId;
                lineaCodigo.DETNroLinDet = linea;
                lineaCodigo.DETCodItemId = 1;
                lineaCodigo.DETTpoCod = "INT1";
                lineaCodigo.DETCod = lineaFac.CodigoSKU;
                ds.FEDetalleDETCodItems.AddFEDetalleDETCodItemsRow(lineaCodigo);

                //Descuentos
                short DETDescId = 0;
                // Sub-discounts are numbered from 1 within each line in a fixed order: line
                // discount, promotion-rule discount, invoice-wide percentage. Each is written only
                // when non-zero, and all use type 2.
                if (lineaFac.Descuento != 0)
                {
                    DETDescId++;
                    var lineaDescuento = ds.FEDetalleDetSubDescuentos.NewFEDetalleDetSubDescuentosRow();
                    lineaDescuento.FECabId = FECabId;
                    lineaDescuento.FEFechaAlta = FEFechaAlta;
                    lineaDescuento.EmpresaId = EmpresaId;
                    lineaDescuento.DETNroLinDet = lineaCodigo.DETNroLinDet;
                    lineaDescuento.DETDescId = DETDescId;
                    lineaDescuento.DETDescTipo = 2;
                    lineaDescuento.DETDescVal = lineaFac.Descuento;
                    ds.FEDetalleDetSubDescuentos.AddFEDetalleDetSubDescuentosRow(lineaDescuento);
                }

                if (lineaFac.DescuentoPromoReglas != 0)
                {
                    DETDescId++;
                    var lineaDescuentoPromoReglas = ds.FEDetalleDetSubDescuentos.NewFEDetalleDetSubDescuentosRow();
                    lineaDescuentoPromoReglas.FECabId = FECabId;
                    lineaDescuentoPromoReglas.FEFechaAlta = FEFechaAlta;
                    lineaDescuentoPromoReglas.EmpresaId = EmpresaId;
                    lineaDescuentoPromoReglas.DETNroLinDet = lineaCodigo.DETNroLinDet;
                    lineaDescuentoPromoReglas.DETDescId = DETDescId;
                    lineaDescuentoPromoReglas.DETDescTipo = 2;
                    lineaDescuentoPromoReglas.DETDescVal = (decimal)lineaFac.DescuentoPromoReglas;
                    ds.FEDetalleDetSubDescuentos.AddFEDetalleDetSubDescuentosRow(lineaDescuentoPromoReglas);
                }

                // The invoice-wide percentage is repeated on every line, rounded to 2 decimals.
                if (factura.DescuentoTotalPorcentajeSinConsiderarVales != 0)
                {
                    DETDescId++;
                    var lineaPorcentajeDescuentoGeneral = ds.FEDetalleDetSubDescuentos.NewFEDetalleDetSubDescuentosRow();
                    lineaPorcentajeDescuentoGeneral.FECabId = FECabId;
                    lineaPorcentajeDescuentoGeneral.FEFechaAlta = FEFechaAlta;
                    lineaPorcentajeDescuentoGeneral.EmpresaId = EmpresaId;
                    lineaPorcentajeDescuentoGeneral.DETNroLinDet = lineaCodigo.DETNroLinDet;
                    lineaPorcentajeDescuentoGeneral.DETDescId = DETDescId;
                    lineaPorcentajeDescuentoGeneral.DETDescTipo = 2;
                    lineaPorcentajeDescuentoGeneral.DETDescVal = (decimal)Math.Round(factura.DescuentoTotalPorcentajeSinConsiderarVales, 2);
                    ds.FEDetalleDetSubDescuentos.AddFEDetalleDetSubDescuentosRow(lineaPorcentajeDescuentoGeneral);
                }

            }

            // The rounding line matches the header. With IVA it uses indicator 10 or 3, quantity
            // ±1 and the signed amount. Without IVA it uses 6 for a positive and 7 for a negative
            // rounding, quantity 1 and the absolute amount. Example: Redondeo -0.30 without IVA
            // gives indicator 7, quantity 1 and amount 0.30.
            if (factura.Redondeo != 0)
            {
                linea++;

                var lineaDs = ds.FEDetalle.NewFEDetalleRow();
                lineaDs.FECabId = FECabId;
                lineaDs.FEFechaAlta = FEFechaAlta;
                lineaDs.EmpresaId = EmpresaId;
                lineaDs.DETNroLinDet = linea;
                if (this.EnviarRedondeoConIVA)
                {
                    Int16 tipoImp = 0;
                    if (isExportacion)
                    {
                        tipoImp = 10;
                    }
                    else
                    {
                        tipoImp = 3;
                    }
                    lineaDs.DETIndFact = tipoImp;
                }
                else
                {
                    lineaDs.DETIndFact = factura.Redondeo > 0 ? (short)6 : (short)7;
                }
                lineaDs.DETNomItem = "REDONDEO " + (factura.Redondeo > 0 ? "POSITIVO" : "NEGATIVO");
                if (this.EnviarRedondeoConIVA)
                {
                    lineaDs.DETCantidad = factura.Redondeo > 0 ? 1 : -1;
                }
                else
                {
                    lineaDs.DETCantidad = 1;
                }
                lineaDs.DETUniMed = "N/A";
                lineaDs.DETPrecioUnitario = Math.Abs(factura.Redondeo);
                if (this.EnviarRedondeoConIVA)
                {
                    lineaDs.DETMontoItem = factura.Redondeo;
                }
                else
                {
                    lineaDs.DETMontoItem = Math.Abs(factura.Redondeo);
                }

                ds.FEDetalle.AddFEDetalleRow(lineaDs);

            }

            // Counts the product lines plus the rounding line, if any.
            return linea;
        }

        /// <summary>
        /// Builds the addenda as one tag per line for the order, remarks, payment form and POS.
        /// Only the POS tag is always present. Each AppendLine also appends Environment.NewLine, so
        /// the tags are separated by blank lines.
        /// </summary>
        protected override string GenerarAdenda(IDocumentoSelectionData documento)
        {
            var factura = (FacturaSelectionData)documento;
            StringBuilder Adenda = new StringBuilder();

            if (!factura.OrdenCompraCliente.IsNullOrWhiteSpace())
            {
                // Angle brackets in the order number become spaces so they cannot open or close
                // tags.
                Adenda.AppendLine("<OrdenCompra>" + factura.OrdenCompraCliente.Replace('<', ' ').Replace('>', ' ') + "</OrdenCompra>" + Environment.NewLine);
            }

            if (!factura.Mensaje.IsNullOrWhiteSpace())
            {
                // The remarks also lose quotes and '&', all turned into spaces.
                Adenda.AppendLine("<Observaciones>" + factura.Mensaje.Replace('<', ' ').Replace('>', ' ').Replace('\"', ' ').Replace('\'', ' ').Replace('&', ' ') + "</Observaciones>" + Environment.NewLine);
            }

            if (!factura.FormaPago.IsNullOrWhiteSpace())
            {
                // FormaPago is inserted unchanged apart from the final '&' replacement.
                Adenda.AppendLine("<FormaPago>" + factura.FormaPago + "</FormaPago>" + Environment.NewLine);
            }

            Adenda.AppendLine("<POS>" + factura.POSNumero.ToString() + "</POS>" + Environment.NewLine);


            // Every '&' left in the built text, which can only come from the order number or
            // FormaPago, becomes '-'.
            Adenda.Replace('&', '-');
            return Adenda.ToString();
        }
    }
}

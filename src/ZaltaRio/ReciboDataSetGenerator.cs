/*
 * Builds the electronic-invoice header and detail data for a collection receipt by overriding
 * three hooks of EfacturaDataSetGenerator, each of which casts the document to
 * ReciboSelectionData. AddCabezalCustomData works out the receiver's document type, identifier,
 * name and address from the receipt's customer fields. It also pads recibo.ClienteRUT in place, so
 * the caller's object changes. It then zeroes every tax amount and reports the receipt total as a
 * non-billable amount to pay. AddLineasDetalle adds one detail row for the whole total, which
 * matches the header's line count of 1, and GenerarAdenda returns an empty addendum.
 */
using System.Linq;

using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace ZaltaRio
{
    class ReciboDataSetGenerator : EfacturaDataSetGenerator
    {
        protected override void AddCabezalCustomData(IxdeNix_DataSet.FEFacturaRow FEcabezal, IDocumentoSelectionData documento)
        {
            var recibo = (ReciboSelectionData)documento;

            // The payment form is 2 as soon as any one payment is a credit card, and 1 otherwise;
            // an empty MediosPago list gives 1.
            FEcabezal.FEIDDocFmaPago = recibo.MediosPago.Any(x => x.EsTarjetaCredito) ? (short)2 : (short)1;

            // Both export modes count as export: they stop a RUT from choosing type 2 and turn on
            // the export fallbacks below for the identifier and the name.
            bool EsExportacion = documento.TipoDocumentoModo == ModoTipoDocumento.ModoExportacionElectronica || documento.TipoDocumentoModo == ModoTipoDocumento.ModoExportacion;

            if (!StringUtils.IsNullOrWhiteSpace(recibo.ClienteRUT) && !EsExportacion)
            {
                FEcabezal.FERECTipoDocRecep = 2;

            }
            else
            {
                // Without a RUT, or on export, the identity document type decides: "ci-uy" in any
                // letter case gives 3 and anything else gives 4. A null type on a domestic receipt
                // leaves the column null, which also skips the country-code block below.
                if (recibo.ClienteTipoDocIdentidad != null)
                {
                    FEcabezal.FERECTipoDocRecep = recibo.ClienteTipoDocIdentidad.ToUpper().Equals("CI-UY") ? (short)3 : (short)4;
                }
                else if (EsExportacion)
                {
                    FEcabezal.FERECTipoDocRecep = 4;
                }
            }

            // This runs before FERECDocRecep is filled, so the padded RUT is the value written
            // there; for example "123" becomes "000000000123".
            if (!FEcabezal.IsFERECTipoDocRecepNull() && FEcabezal.FERECTipoDocRecep == 2)
            {
                //El RUT en el caso de los recibos de cobranza debe tener 12 digitos
                recibo.ClienteRUT = recibo.ClienteRUT.PadLeft(12, '0');
            }

            if (!FEcabezal.IsFERECTipoDocRecepNull())
            {
                // El código del pais del RECEPTOR se establece siempre que no sea exportación, que debe ir OTRO_COD_1
                if (FEcabezal.FERECTipoDocRecep == 2 || FEcabezal.FERECTipoDocRecep == 3)
                {
                    FEcabezal.FERECCodPaisRecep = "UY";
                }
                else
                {
                    FEcabezal.FERECCodPaisRecep = "99";
                }
            }
            // The identifier is the RUT when one is present and the numeric document number
            // otherwise; on export, a blank result falls back to ClienteMayCodigo.
            FEcabezal.FERECDocRecep = StringUtils.IsNullOrWhiteSpace(recibo.ClienteRUT) ? recibo.ClienteNroDocumentoAsNumber : recibo.ClienteRUT;

            if (EsExportacion)
            {
                if (FEcabezal.IsFERECDocRecepNull() || StringUtils.IsNullOrWhiteSpace(FEcabezal.FERECDocRecep))
                {
                    FEcabezal.FERECDocRecep = recibo.ClienteMayCodigo;
                }
            }

            // With a RUT, the company name is the receiver. Otherwise it is the customer's name
            // followed by a space, and export prefers the company name when there is one.
            if (!StringUtils.IsNullOrWhiteSpace(recibo.ClienteRUT))
            {
                FEcabezal.FERECRznSocRecep = recibo.ClienteEmpresa;
            }
            else
            {
                if (EsExportacion)
                {
                    FEcabezal.FERECRznSocRecep = StringUtils.IsNullOrWhiteSpace(recibo.ClienteEmpresa) ? recibo.ClienteNombre + " " : recibo.ClienteEmpresa;
                }
                else
                {
                    FEcabezal.FERECRznSocRecep = recibo.ClienteNombre + " ";
                }
            }

            //Dirección del RECEPTOR
            FEcabezal.FERECDirRecep = StringUtils.LimitMaxLength(recibo.ClienteDireccion, 70, true);

            // An empty address is replaced by "MONTEVIDEO", so this column is not left empty.
            if (StringUtils.IsNullOrEmpty(FEcabezal.FERECDirRecep))
            {
                FEcabezal.FERECDirRecep = "MONTEVIDEO";
            }


            // City, department, postal code and country are filled only when the receipt's
            // Direccion is non-blank. Otherwise a customer with a RUT gets Montevideo for city and
            // department, and other customers get none of the four.
            if (!StringUtils.IsNullOrWhiteSpace(recibo.Direccion))
            {
                //Ciudad del RECEPTOR

                FEcabezal.FERECCiudadRecep = StringUtils.IsNullOrWhiteSpace(recibo.DireccionCiudad) ? "SIN DATOS" : recibo.DireccionCiudad;

                //Depto del RECEPTOR
                FEcabezal.FERECDeptoRecep = StringUtils.IsNullOrWhiteSpace(recibo.DireccionEstado) ? "SIN DATOS" : recibo.DireccionEstado;

                //CP del RECEPTOR
                try
                {
                    if (!StringUtils.IsNullOrWhiteSpace(recibo.DireccionCP))
                    {
                        try
                        {
                            // A postal code that int.Parse rejects, such as "CP 11200", is dropped
                            // without error and the column stays unset; "11200" is stored as
                            // 11200.
                            FEcabezal.FERECCP = int.Parse(recibo.DireccionCP);
                        }
                        catch
                        {
                        }
                    }
                }
                catch (System.Exception)
                {

                }

                //Código de país del RECEPTOR
                if (!FEcabezal.IsFERECTipoDocRecepNull() && !StringUtils.IsNullOrWhiteSpace(recibo.DireccionPais))
                {
                    if (FEcabezal.IsFERECCodPaisRecepNull())
                    {
                        FEcabezal.FERECCodPaisRecep = IxdeNix.GetCodigoPais(recibo.DireccionPais);
                    }

                    // The country name is written as given, cut to 30 characters.
                    FEcabezal.FERECPaisRecep = StringUtils.LimitMaxLength(recibo.DireccionPais, 30, true);
                }
            }
            else
            {
                if (!StringUtils.IsNullOrWhiteSpace(recibo.ClienteRUT))
                {
                    //PARA EL CASO DE LOS ENVIOS E-FACTURA DE CONTADO, la ciudad y depto del RECEPTOR no pueden llegar vacios
                    //ya que no existen en la ficha de clientes no habilitados a A/R
                    FEcabezal.FERECCiudadRecep = "Montevideo";
                    FEcabezal.FERECDeptoRecep = "Montevideo";
                }
            }

            FEcabezal.FETOTTpoMoneda = recibo.MonedaCodigo;

            if (!recibo.MonedaCodigo.ToUpper().Equals("UYU"))
            {
                // Any currency other than UYU takes the rate to the local currency that the
                // receipt's payment in that currency carries (the rate its till movement took);
                // with no payment in it the rate stays unset. The code does not check for a null
                // currency before calling ToUpper.
                var pagoEnMoneda = recibo.MediosPago.FirstOrDefault(x => x.MonedaCodigo == recibo.MonedaCodigo);
                if (pagoEnMoneda != null)
                    FEcabezal.FETOTTpoCambio = pagoEnMoneda.ValorCotizacion;
            }

            // Every tax amount is zero because a receipt bills nothing; only the two IVA rates
            // carry the inherited IVA_MINIMO and IVA_BASICO values.
            FEcabezal.FETOTMntNoGrv = decimal.Zero;
            FEcabezal.FETOTMntExpoyAsim = decimal.Zero;
            FEcabezal.FETOTMntImpuestoPerc = decimal.Zero;
            FEcabezal.FETOTMntIVaenSusp = decimal.Zero;

            FEcabezal.FETOTMntIVATasaMin = decimal.Zero;

            FEcabezal.FETOTMntIVATasaBasica = decimal.Zero;

            FEcabezal.FETOTMntIVAOtra = decimal.Zero;
            FEcabezal.FETOTIVATasaMin = IVA_MINIMO;
            FEcabezal.FETOTIVATasaBasica = IVA_BASICO;

            FEcabezal.FETOTMntTotal = decimal.Zero;
            FEcabezal.FETOTMntTotRetenido = decimal.Zero;
            // This must agree with AddLineasDetalle, which adds exactly one row.
            FEcabezal.FETOTCantLinDet = 1;
            // The receipt total is reported both as the non-billable amount and as the amount to
            // pay.
            FEcabezal.FETOTMontoNF = recibo.MontoTotal;
            FEcabezal.FETOTMntPagar = recibo.MontoTotal;
            FEcabezal.FEIDDocInfoAdicionalDoc = "";
            FEcabezal.FEIDDOCIndCobPropia = 1;
        }

        protected override short AddLineasDetalle(IxdeNix_DataSet ds, IDocumentoSelectionData documento, long FECabId, System.DateTime FEFechaAlta, int EmpresaId)
        {
            var recibo = (ReciboSelectionData)documento;
            // Builds a single line numbered 1 and returns 1, whatever the receipt contains.
            short NroLinDet = 0;
            NroLinDet++;

            IxdeNix_DataSet.FEDetalleRow dr = ds.FEDetalle.NewFEDetalleRow();
            dr.FECabId = FECabId;
            dr.FEFechaAlta = FEFechaAlta;
            dr.EmpresaId = EmpresaId;
            dr.DETNroLinDet = NroLinDet;
            dr.DETIndFact = 6;
            // Unit price and item amount both carry the receipt total, so with the quantity of 1
            // below, the line equals FETOTMontoNF.
            dr.DETPrecioUnitario = recibo.MontoTotal;
            dr.DETMontoItem = recibo.MontoTotal;

            // A non-empty Observaciones becomes the description; a whitespace-only value is used
            // as it stands.
            if (recibo.Observaciones != null && recibo.Observaciones != "")
            {
                dr.DETDscItem = recibo.Observaciones;
            }
            else
            {
                dr.DETDscItem = "PAGO";
            }

            dr.DETDescuentoMonto = decimal.Zero;
            dr.DETDescuentoPct = decimal.Zero;
            dr.DETRecargoMnt = decimal.Zero;
            dr.DETRecargoPct = decimal.Zero;
            dr.DETNomItem = "PAGO";
            dr.DETCantidad = decimal.One; //Siempre debe ser 1, correspondiente a un pago
            dr.DETUniMed = "N/A";

            ds.FEDetalle.AddFEDetalleRow(dr);
            return NroLinDet;
        }

        /// <summary>
        /// Receipts carry no addendum, so this always returns the empty string.
        /// </summary>
        protected override string GenerarAdenda(IDocumentoSelectionData documento)
        {
            var recibo = (ReciboSelectionData)documento;
            return "";
        }
    }
}

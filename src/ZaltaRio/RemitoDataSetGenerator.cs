/*
 * Builds the electronic-invoice header, detail rows and addendum for a delivery note by overriding
 * the same three hooks of EfacturaDataSetGenerator for a RemitoSelectionData. When SucursalDestino
 * is blank, the receiver is taken from the customer; otherwise it is the issuing company's own
 * branch, identified by its tax number, and the transfer type follows the same choice. Filling the
 * header throws BusinessException when the note has no Direccion. AddLineasDetalle writes one
 * detail row and one internal item-code row per line, taking either every line or the lines
 * grouped by product, and returns the count. The addendum wraps Descripcion in an Observaciones
 * element.
 */
using System.Text;

using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace ZaltaRio
{
    class RemitoDataSetGenerator : EfacturaDataSetGenerator
    {
        protected override void AddCabezalCustomData(IxdeNix_DataSet.FEFacturaRow FEcabezal, IDocumentoSelectionData documento)
        {
            var remito = (RemitoSelectionData)documento;

            // A blank SucursalDestino gives transfer type 1 and takes the customer branch below;
            // any destination branch gives 2 and makes the company itself the receiver.
            FEcabezal.FEIDDocTipoTraslado = StringUtils.IsNullOrWhiteSpace(remito.SucursalDestino) ? (short)1 : (short)2;

            bool EsExportacion = documento.TipoDocumentoModo == ModoTipoDocumento.ModoExportacionElectronica || documento.TipoDocumentoModo == ModoTipoDocumento.ModoExportacion;

            if (StringUtils.IsNullOrWhiteSpace(remito.SucursalDestino))
            {
                if (!StringUtils.IsNullOrWhiteSpace(remito.ClienteRUT) && !EsExportacion)
                {
                    FEcabezal.FERECTipoDocRecep = 2;

                }
                else
                {
                    // A null identity type on a domestic note without a RUT leaves
                    // FERECTipoDocRecep null, which skips the country-code block further down.
                    if (remito.ClienteTipoDocIdentidad != null)
                    {
                        FEcabezal.FERECTipoDocRecep = remito.ClienteTipoDocIdentidad.ToUpper().Equals("CI-UY") ? (short)3 : (short)4;
                    }
                    else if (EsExportacion)
                    {
                        FEcabezal.FERECTipoDocRecep = 4;
                    }
                }

                // The RUT is padded before FERECDocRecep is filled, so the padded value is the one
                // written, and remito.ClienteRUT itself is changed in place.
                if (!FEcabezal.IsFERECTipoDocRecepNull() && FEcabezal.FERECTipoDocRecep == 2)
                {
                    //El RUT debe tener 12 digitos
                    remito.ClienteRUT = remito.ClienteRUT.PadLeft(12, '0');
                }

                FEcabezal.FERECDocRecep = StringUtils.IsNullOrWhiteSpace(remito.ClienteRUT) ? remito.ClienteNroDocumentoAsNumber : remito.ClienteRUT;

                if (EsExportacion)
                {
                    if (FEcabezal.IsFERECDocRecepNull() || StringUtils.IsNullOrWhiteSpace(FEcabezal.FERECDocRecep))
                    {
                        FEcabezal.FERECDocRecep = remito.ClienteMayCodigo;
                    }
                }

                // With a RUT, the company name is the receiver. Otherwise it is the first name and
                // surname joined by a space, and export prefers the company name when there is
                // one.
                if (!StringUtils.IsNullOrWhiteSpace(remito.ClienteRUT))
                {
                    FEcabezal.FERECRznSocRecep = remito.ClienteEmpresa;
                }
                else
                {
                    if (EsExportacion)
                    {
                        FEcabezal.FERECRznSocRecep = StringUtils.IsNullOrWhiteSpace(remito.ClienteEmpresa) ? remito.ClienteNombre + " " + remito.ClienteApellido : remito.ClienteEmpresa;
                    }
                    else
                    {
                        FEcabezal.FERECRznSocRecep = remito.ClienteNombre + " " + remito.ClienteApellido;
                    }
                }
            }
            else
            {
                // For a transfer to another branch, the receiver is the issuing company itself:
                // type 2, its branch tax number and EmpresaNombre.
                FEcabezal.FERECTipoDocRecep = 2;
                // The branch tax number is parsed as a decimal to normalise it and then padded
                // to 12 digits, so "0021" becomes "000000000021"; a non-numeric value throws
                // FormatException.
                FEcabezal.FERECDocRecep = decimal.Parse(documento.NroRegImpositivoSucursal).ToString().PadLeft(12, '0') ?? "";
                FEcabezal.FERECRznSocRecep = remito.EmpresaNombre;
            }

            //Dirección del RECEPTOR
            FEcabezal.FERECDirRecep = StringUtils.LimitMaxLength(remito.Direccion, 70, true);

            if (StringUtils.IsNullOrWhiteSpace(remito.Direccion))
            {
                throw new BusinessException("Debe indicar la dirección del Cliente a partir del 01/10/21");
            }

            if (EsExportacion && StringUtils.IsNullOrWhiteSpace(remito.Direccion))
            {
                throw new BusinessException("Debe indicar la dirección del Cliente para remitos de Exportación.");
            }

            // El código del pais del RECEPTOR se establece siempre que no sea exportación, que debe ir OTRO_COD_1

            if (!FEcabezal.IsFERECTipoDocRecepNull())
            {
                // Type 2 or 3 gives "UY" and any other type gives "99", so the branch case always
                // gets "UY".
                if (FEcabezal.FERECTipoDocRecep == 2 || FEcabezal.FERECTipoDocRecep == 3)
                {
                    FEcabezal.FERECCodPaisRecep = "UY";
                }
                else
                {
                    FEcabezal.FERECCodPaisRecep = "99";
                }
            }

            if (!StringUtils.IsNullOrWhiteSpace(remito.Direccion))
            {
                //Ciudad del RECEPTOR

                FEcabezal.FERECCiudadRecep = StringUtils.IsNullOrWhiteSpace(remito.DireccionCiudad) ? "SIN DATOS" : remito.DireccionCiudad;

                //Depto del RECEPTOR
                FEcabezal.FERECDeptoRecep = StringUtils.IsNullOrWhiteSpace(remito.DireccionEstado) ? "SIN DATOS" : remito.DireccionEstado;

                //CP del RECEPTOR
                try
                {
                    if (!StringUtils.IsNullOrWhiteSpace(remito.DireccionCP))
                    {
                        try
                        {
                            // A postal code that int.Parse rejects, such as "CP 11200", is dropped
                            // without error; "11200" is stored as 11200.
                            FEcabezal.FERECCP = int.Parse(remito.DireccionCP);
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
                if (!FEcabezal.IsFERECTipoDocRecepNull() && !StringUtils.IsNullOrWhiteSpace(remito.DireccionPais))
                {
                    if (FEcabezal.IsFERECCodPaisRecepNull())
                    {
                        FEcabezal.FERECCodPaisRecep = IxdeNix.GetCodigoPais(remito.DireccionPais);
                    }

                    // The country name is written as given, cut to 30 characters.
                    FEcabezal.FERECPaisRecep = StringUtils.LimitMaxLength(remito.DireccionPais, 30, true);
                }
            }

            // When ClienteDireccion is non-blank and a receiver name was set, city and department
            // are set to "SIN DATOS" if they are still null or blank.
            if (!StringUtils.IsNullOrWhiteSpace(remito.ClienteDireccion) && !FEcabezal.IsFERECRznSocRecepNull())
            {
                //PARA EL CASO DE LOS ENVIOS A TIKETS -> E-Factura CLIENTE MOSTRADOR, la ciudad y depto 
                //del RECEPTOR no pueden llegar vacios ya que no existen en la ficha de clientes no habilitados a A/R
                if (FEcabezal.IsFERECCiudadRecepNull() || StringUtils.IsNullOrWhiteSpace(FEcabezal.FERECCiudadRecep))
                {
                    FEcabezal.FERECCiudadRecep = "SIN DATOS";
                }

                if (FEcabezal.IsFERECDeptoRecepNull() || StringUtils.IsNullOrWhiteSpace(FEcabezal.FERECDeptoRecep))
                {
                    FEcabezal.FERECDeptoRecep = "SIN DATOS";
                }
            }

            if (FEcabezal.IsFERECCodPaisRecepNull() && EsExportacion)
            {
                throw new BusinessException("Debe indicar el País en la dirección del Cliente para las facturas de Exportación. Modifique la ficha del cliente");
            }
        }

        protected override short AddLineasDetalle(IxdeNix_DataSet ds, IDocumentoSelectionData documento, long FECabId, System.DateTime FEFechaAlta, int EmpresaId)
        {
            var remito = (RemitoSelectionData)documento;
            short NroLinDet = 0;
            System.Collections.Generic.IEnumerable<IRemitoLinea> lineas;
            // EnviarLineasResumidas chooses between every line as entered and
            // LineasRealesAgrupadasPorProducto, which has one line per product.
            if (!EnviarLineasResumidas)
            {
                lineas = remito.Lineas;
            }
            else
            {
                var lineasResumidas = remito.LineasRealesAgrupadasPorProducto;
                lineas = lineasResumidas;
            }

            foreach (var item in lineas)
            {
                // Lines are numbered from 1 in enumeration order, and the same number links each
                // detail row to its code row.
                NroLinDet++;

                IxdeNix_DataSet.FEDetalleRow dr = ds.FEDetalle.NewFEDetalleRow();
                dr.FECabId = FECabId;
                dr.FEFechaAlta = FEFechaAlta;
                dr.EmpresaId = EmpresaId;
                dr.DETNroLinDet = NroLinDet;
                // Only returns set DETIndFact, to 8; for other notes this column is not assigned
                // here.
                if (documento.TipoDocumentoEsDevolucion)
                {
                    dr.DETIndFact = 8;
                }
                // The trimmed product code, cut to 80 characters, becomes the item name. The unit
                // is always "EA" and no price is set.
                dr.DETNomItem = StringUtils.LimitMaxLength(item.CodigoProducto.Trim(), (80), true);
                dr.DETCantidad = (decimal)item.Cantidad;
                dr.DETUniMed = "EA";

                ds.FEDetalle.AddFEDetalleRow(dr);

                // Each detail row gets exactly one code row with the same keys, code id 1, type
                // "INT1" and the SKU.
                IxdeNix_DataSet.FEDetalleDETCodItemsRow drCodItems = ds.FEDetalleDETCodItems.NewFEDetalleDETCodItemsRow();
                drCodItems.FECabId = FECabId;
                drCodItems.FEFechaAlta = FEFechaAlta;
                drCodItems.EmpresaId = EmpresaId;
                drCodItems.DETNroLinDet = NroLinDet;
                drCodItems.DETCodItemId = 1;
                drCodItems.DETTpoCod = "INT1";
                drCodItems.DETCod = item.CodigoSKU;

                ds.FEDetalleDETCodItems.AddFEDetalleDETCodItemsRow(drCodItems);
            }

            // Returns the number of lines written, which is 0 when the note has no lines.
            return NroLinDet;
        }

        protected override string GenerarAdenda(IDocumentoSelectionData documento)
        {
            var remito = (RemitoSelectionData)documento;
            var sb = new System.Text.StringBuilder();
            // The Observaciones element is added only for a non-blank Descripcion; AppendLine plus
            // the extra NewLine leaves an empty line after it.
            if (!StringUtils.IsNullOrWhiteSpace(remito.Descripcion))
            {
                sb.AppendLine("<Observaciones>" + remito.Descripcion + "</Observaciones>" + System.Environment.NewLine);
            }
            // Every ampersand in the whole text becomes a hyphen, so "A & B" is emitted as "A -
            // B"; a blank Descripcion yields the empty string.
            sb.Replace('&', '-');
            return sb.ToString();
        }
    }
}

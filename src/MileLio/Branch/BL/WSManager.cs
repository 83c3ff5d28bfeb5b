using System;
using System.Linq;
using System.ServiceModel;
using MileLio.Common.BL;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Entities;
using MileLio.Entities.Utils;

namespace MileLio.Branch.BL
{
    /// <summary>
    /// Builds the SOAP client to the main server's MileLio web service from the branch's
    /// parameters, and turns its answers into the branch's own DTOs.
    /// </summary>
    internal static class WSManager
    {
        /// <summary>
        /// The service address is the WS_URL parameter of the branch (or of its company). timeOut,
        /// in seconds, bounds the whole call when given; otherwise the binding's defaults apply.
        /// </summary>
        internal static MilelioWS.PointWSSoapClient GetMilelioWebServiceInstance(MileLioEntities context, Usuario usuario, Empresa empresa, Sucursal sucursal, int? timeOut = null)
        {
            ParametroInst url = new ConfiguracionCommonMgr(context, usuario, empresa, sucursal).GetValorParametro(sucursal ?? (ISTEntity)empresa, ParametrosCodes.WS_URL, true);
            if (url == null || string.IsNullOrWhiteSpace(url.GetString()))
                throw new BusinessException("No se definió el parámetro WS_URL en mileLio Manager", ExceptionType.CONFIGURACION);

            EndpointAddress address = new EndpointAddress(url.GetString().Trim());
            BasicHttpBinding binding = new BasicHttpBinding(address.Uri.Scheme == Uri.UriSchemeHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
            {
                MaxReceivedMessageSize = int.MaxValue
            };
            if (timeOut.HasValue)
                binding.OpenTimeout = binding.SendTimeout = binding.ReceiveTimeout = TimeSpan.FromSeconds(timeOut.Value);

            return new MilelioWS.PointWSSoapClient(binding, address);
        }

        /// <summary>
        /// Copies the service's invoice into the branch's DTO; a null invoice gives null.
        /// </summary>
        internal static MyFacturaDTO_V1 GetMyFacturaDTOFromFacturaDTO_V1(ENTITIES.DTOs.FacturaDTO_V1 factura)
        {
            if (factura == null)
                return null;

            return new MyFacturaDTO_V1
            {
                IDFacturaDTO = factura.IDFacturaDTO,
                Fecha = factura.Fecha,
                IDVendedor = factura.IDVendedor,
                IDMoneda = factura.IDMoneda,
                IDSucursal = factura.IDSucursal,
                SerieNumero = factura.SerieNumero,
                FacturaLineas = (factura.FacturaLineas ?? new ENTITIES.DTOs.FacturaLineaDTO_V1[0]).Select(x => new MyFacturaLineaDTO_V1
                {
                    IDFacturaLineaDTO = x.IDFacturaLineaDTO,
                    IDSKUEmpresa = x.IDSKUEmpresa,
                    PrecioUnitario = x.PrecioUnitario,
                    Descuento = x.Descuento,
                    DescuentoPromoReglas = x.DescuentoPromoReglas,
                    Cantidad = x.Cantidad,
                    TotalLinea = x.TotalLinea,
                    PrecioUnitarioIVAINC = x.PrecioUnitarioIVAINC,
                    TotalLineaConDtoFactura = x.TotalLineaConDtoFactura,
                    TotalLineaConDtoFacturaSINIVA = x.TotalLineaConDtoFacturaSINIVA,
                    PrecioUnitarioPagadoIVAInc = x.PrecioUnitarioPagadoIVAInc
                }).ToList()
            };
        }
    }
}

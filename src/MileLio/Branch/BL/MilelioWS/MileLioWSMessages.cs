// The request and response messages of the main server's MileLio web service (MileLioWSSoap),
// in the shape the service reference generates: a wrapper message with a Body of the operation's
// parameters or result, in the service namespace http://tempuri.org/.
namespace MileLio.Branch.BL.MilelioWS {

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetFacturaByIDRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetFacturaByID", Namespace="http://tempuri.org/", Order=0)]
        public MilelioWS.GetFacturaByIDRequestBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetFacturaByIDRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string IDCliente;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string IdEmpresa;
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public long IdFactura;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetFacturaByIDResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetFacturaByIDResponse", Namespace="http://tempuri.org/", Order=0)]
        public MilelioWS.GetFacturaByIDResponseBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetFacturaByIDResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ENTITIES.DTOs.FacturaDTO GetFacturaByIDResult;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetFacturaByID_V1Request {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetFacturaByID_V1", Namespace="http://tempuri.org/", Order=0)]
        public MilelioWS.GetFacturaByID_V1RequestBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetFacturaByID_V1RequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string IDCliente;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string IdEmpresa;
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public long IdFactura;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetFacturaByID_V1Response {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetFacturaByID_V1Response", Namespace="http://tempuri.org/", Order=0)]
        public MilelioWS.GetFacturaByID_V1ResponseBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetFacturaByID_V1ResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ENTITIES.DTOs.FacturaDTO_V1 GetFacturaByID_V1Result;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class UpdatePriceRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="UpdatePrice", Namespace="http://tempuri.org/", Order=0)]
        public MilelioWS.UpdatePriceRequestBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class UpdatePriceRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string IDCliente;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string IdEmpresa;
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public long IdListaPrecio;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string IdProductoEmpresa;
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public long IdCalidadProducto;
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public double PrecioSinIVA;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class UpdatePriceResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="UpdatePriceResponse", Namespace="http://tempuri.org/", Order=0)]
        public MilelioWS.UpdatePriceResponseBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class UpdatePriceResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool UpdatePriceResult;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CrearRemitoRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CrearRemito", Namespace="http://tempuri.org/", Order=0)]
        public MilelioWS.CrearRemitoRequestBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class CrearRemitoRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string IDCliente;
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public long IdEmpresa;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public ENTITIES.DTOs.RemitoWS remito;
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public long idTipoDocumento;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CrearRemitoResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CrearRemitoResponse", Namespace="http://tempuri.org/", Order=0)]
        public MilelioWS.CrearRemitoResponseBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class CrearRemitoResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public long CrearRemitoResult;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class EnviarRemitoRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="EnviarRemito", Namespace="http://tempuri.org/", Order=0)]
        public MilelioWS.EnviarRemitoRequestBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class EnviarRemitoRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string IDCliente;
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public long IDEmpresa;
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public long IDRemito;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string comentarios;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class EnviarRemitoResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="EnviarRemitoResponse", Namespace="http://tempuri.org/", Order=0)]
        public MilelioWS.EnviarRemitoResponseBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class EnviarRemitoResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public long EnviarRemitoResult;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class RecepcionarRemitoRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="RecepcionarRemito", Namespace="http://tempuri.org/", Order=0)]
        public MilelioWS.RecepcionarRemitoRequestBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class RecepcionarRemitoRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string IDCliente;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string IDEmpresa;
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public long IDRemito;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public MilelioWS.LineaRemito[] LineasRemito;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class RecepcionarRemitoResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="RecepcionarRemitoResponse", Namespace="http://tempuri.org/", Order=0)]
        public MilelioWS.RecepcionarRemitoResponseBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class RecepcionarRemitoResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public long RecepcionarRemitoResult;
    }

    /// <summary>
    /// One received line of a delivery note, as RecepcionarRemito sends it.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LineaRemito", Namespace="http://tempuri.org/")]
    public partial class LineaRemito {
    }
}

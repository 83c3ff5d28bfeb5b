namespace MileLio.Branch.BL.MilelioWS {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PointWSSoapClient : System.ServiceModel.ClientBase<MilelioWS.MileLioWSSoap>, MilelioWS.MileLioWSSoap {
        
        public PointWSSoapClient() {
        }
        
        public PointWSSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PointWSSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PointWSSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PointWSSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.DateTime GetFechaActualServidor() {
            return base.Channel.GetFechaActualServidor();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MilelioWS.GetFacturaByIDResponse MilelioWS.MileLioWSSoap.GetFacturaByID(MilelioWS.GetFacturaByIDRequest request) {
            return base.Channel.GetFacturaByID(request);
        }
        
        public ENTITIES.DTOs.FacturaDTO GetFacturaByID(string IDCliente, string IdEmpresa, long IdFactura) {
            MilelioWS.GetFacturaByIDRequest inValue = new MilelioWS.GetFacturaByIDRequest();
            inValue.Body = new MilelioWS.GetFacturaByIDRequestBody();
            inValue.Body.IDCliente = IDCliente;
            inValue.Body.IdEmpresa = IdEmpresa;
            inValue.Body.IdFactura = IdFactura;
            MilelioWS.GetFacturaByIDResponse retVal = ((MilelioWS.MileLioWSSoap)(this)).GetFacturaByID(inValue);
            return retVal.Body.GetFacturaByIDResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MilelioWS.GetFacturaByID_V1Response MilelioWS.MileLioWSSoap.GetFacturaByID_V1(MilelioWS.GetFacturaByID_V1Request request) {
            return base.Channel.GetFacturaByID_V1(request);
        }
        
        public ENTITIES.DTOs.FacturaDTO_V1 GetFacturaByID_V1(string IDCliente, string IdEmpresa, long IdFactura) {
            MilelioWS.GetFacturaByID_V1Request inValue = new MilelioWS.GetFacturaByID_V1Request();
            inValue.Body = new MilelioWS.GetFacturaByID_V1RequestBody();
            inValue.Body.IDCliente = IDCliente;
            inValue.Body.IdEmpresa = IdEmpresa;
            inValue.Body.IdFactura = IdFactura;
            MilelioWS.GetFacturaByID_V1Response retVal = ((MilelioWS.MileLioWSSoap)(this)).GetFacturaByID_V1(inValue);
            return retVal.Body.GetFacturaByID_V1Result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MilelioWS.UpdatePriceResponse MilelioWS.MileLioWSSoap.UpdatePrice(MilelioWS.UpdatePriceRequest request) {
            return base.Channel.UpdatePrice(request);
        }
        
        public bool UpdatePrice(string IDCliente, string IdEmpresa, long IdListaPrecio, string IdProductoEmpresa, long IdCalidadProducto, double PrecioSinIVA) {
            MilelioWS.UpdatePriceRequest inValue = new MilelioWS.UpdatePriceRequest();
            inValue.Body = new MilelioWS.UpdatePriceRequestBody();
            inValue.Body.IDCliente = IDCliente;
            inValue.Body.IdEmpresa = IdEmpresa;
            inValue.Body.IdListaPrecio = IdListaPrecio;
            inValue.Body.IdProductoEmpresa = IdProductoEmpresa;
            inValue.Body.IdCalidadProducto = IdCalidadProducto;
            inValue.Body.PrecioSinIVA = PrecioSinIVA;
            MilelioWS.UpdatePriceResponse retVal = ((MilelioWS.MileLioWSSoap)(this)).UpdatePrice(inValue);
            return retVal.Body.UpdatePriceResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MilelioWS.CrearRemitoResponse MilelioWS.MileLioWSSoap.CrearRemito(MilelioWS.CrearRemitoRequest request) {
            return base.Channel.CrearRemito(request);
        }
        
        public long CrearRemito(string IDCliente, long IdEmpresa, ENTITIES.DTOs.RemitoWS remito, long idTipoDocumento) {
            MilelioWS.CrearRemitoRequest inValue = new MilelioWS.CrearRemitoRequest();
            inValue.Body = new MilelioWS.CrearRemitoRequestBody();
            inValue.Body.IDCliente = IDCliente;
            inValue.Body.IdEmpresa = IdEmpresa;
            inValue.Body.remito = remito;
            inValue.Body.idTipoDocumento = idTipoDocumento;
            MilelioWS.CrearRemitoResponse retVal = ((MilelioWS.MileLioWSSoap)(this)).CrearRemito(inValue);
            return retVal.Body.CrearRemitoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MilelioWS.EnviarRemitoResponse MilelioWS.MileLioWSSoap.EnviarRemito(MilelioWS.EnviarRemitoRequest request) {
            return base.Channel.EnviarRemito(request);
        }
        
        public long EnviarRemito(string IDCliente, long IDEmpresa, long IDRemito, string comentarios) {
            MilelioWS.EnviarRemitoRequest inValue = new MilelioWS.EnviarRemitoRequest();
            inValue.Body = new MilelioWS.EnviarRemitoRequestBody();
            inValue.Body.IDCliente = IDCliente;
            inValue.Body.IDEmpresa = IDEmpresa;
            inValue.Body.IDRemito = IDRemito;
            inValue.Body.comentarios = comentarios;
            MilelioWS.EnviarRemitoResponse retVal = ((MilelioWS.MileLioWSSoap)(this)).EnviarRemito(inValue);
            return retVal.Body.EnviarRemitoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MilelioWS.RecepcionarRemitoResponse MilelioWS.MileLioWSSoap.RecepcionarRemito(MilelioWS.RecepcionarRemitoRequest request) {
            return base.Channel.RecepcionarRemito(request);
        }
        
        public long RecepcionarRemito(string IDCliente, string IDEmpresa, long IDRemito, MilelioWS.LineaRemito[] LineasRemito) {
            MilelioWS.RecepcionarRemitoRequest inValue = new MilelioWS.RecepcionarRemitoRequest();
            inValue.Body = new MilelioWS.RecepcionarRemitoRequestBody();
            inValue.Body.IDCliente = IDCliente;
            inValue.Body.IDEmpresa = IDEmpresa;
            inValue.Body.IDRemito = IDRemito;
            inValue.Body.LineasRemito = LineasRemito;
            MilelioWS.RecepcionarRemitoResponse retVal = ((MilelioWS.MileLioWSSoap)(this)).RecepcionarRemito(inValue);
            return retVal.Body.RecepcionarRemitoResult;
        }
    }
}

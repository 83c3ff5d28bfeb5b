namespace MileLio.Branch.BL.MilelioWS {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="MilelioWS.MileLioWSSoap")]
    public interface MileLioWSSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetFechaActualServidor", ReplyAction="*")]
        System.DateTime GetFechaActualServidor();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetFacturaByID", ReplyAction="*")]
        MilelioWS.GetFacturaByIDResponse GetFacturaByID(MilelioWS.GetFacturaByIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetFacturaByID_V1", ReplyAction="*")]
        MilelioWS.GetFacturaByID_V1Response GetFacturaByID_V1(MilelioWS.GetFacturaByID_V1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdatePrice", ReplyAction="*")]
        MilelioWS.UpdatePriceResponse UpdatePrice(MilelioWS.UpdatePriceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CrearRemito", ReplyAction="*")]
        MilelioWS.CrearRemitoResponse CrearRemito(MilelioWS.CrearRemitoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EnviarRemito", ReplyAction="*")]
        MilelioWS.EnviarRemitoResponse EnviarRemito(MilelioWS.EnviarRemitoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RecepcionarRemito", ReplyAction="*")]
        MilelioWS.RecepcionarRemitoResponse RecepcionarRemito(MilelioWS.RecepcionarRemitoRequest request);

    }
}

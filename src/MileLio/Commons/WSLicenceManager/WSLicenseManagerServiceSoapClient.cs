using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Xml.Serialization;


namespace MileLio.Commons.WSLicenceManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class WSLicenseManagerServiceSoapClient : System.ServiceModel.ClientBase<WSLicenseManagerServiceSoap>, WSLicenseManagerServiceSoap {
        
        public WSLicenseManagerServiceSoapClient() {
        }

        public WSLicenseManagerServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public WSLicenseManagerServiceSoapClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public WSLicenseManagerServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public WSLicenseManagerServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        HelloWorldResponse WSLicenseManagerServiceSoap.HelloWorld(HelloWorldRequest request) {
            return base.Channel.HelloWorld(request);
        }
        
        public string HelloWorld() {
            HelloWorldRequest inValue = new HelloWorldRequest();
            inValue.Body = new HelloWorldRequestBody();
            HelloWorldResponse retVal = ((WSLicenseManagerServiceSoap)(this)).HelloWorld(inValue);
            return retVal.Body.HelloWorldResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckLicenceResponse WSLicenseManagerServiceSoap.CheckLicence(CheckLicenceRequest request) {
            return base.Channel.CheckLicence(request);
        }
        
        public bool CheckLicence(string codigoEmpresa, string codigoSucursal, string idPC, string nombrePC, string usuarioWindows, string nombreAplicacion) {
            CheckLicenceRequest inValue = new CheckLicenceRequest();
            inValue.Body = new CheckLicenceRequestBody();
            inValue.Body.codigoEmpresa = codigoEmpresa;
            inValue.Body.codigoSucursal = codigoSucursal;
            inValue.Body.idPC = idPC;
            inValue.Body.nombrePC = nombrePC;
            inValue.Body.usuarioWindows = usuarioWindows;
            inValue.Body.nombreAplicacion = nombreAplicacion;
            CheckLicenceResponse retVal = ((WSLicenseManagerServiceSoap)(this)).CheckLicence(inValue);
            return retVal.Body.CheckLicenceResult;
        }
    }
}

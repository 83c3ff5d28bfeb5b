/*
 * Declares two SOAP operations and the message classes WCF serializes for them. Each request and
 * response holds one body object, and IsWrapped = false adds no wrapper element, so the body's
 * element name (HelloWorld, CheckLicence and their Response forms) is the one sent on the wire. A
 * licence check sends company, branch, machine, Windows user and application names, and gets back
 * a single boolean.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace MileLio.Commons.WSLicenceManager {
    // Contract and messages of the licence web service (document/literal SOAP), the other half of
    // WSLicenseManagerServiceSoapClient.

    [ServiceContract(Namespace = "http://tempuri.org/", ConfigurationName = "WSLicenceManager.WSLicenseManagerServiceSoap")]
    public interface WSLicenseManagerServiceSoap {

        [OperationContract(Action = "http://tempuri.org/HelloWorld", ReplyAction = "*")]
        HelloWorldResponse HelloWorld(HelloWorldRequest request);

        [OperationContract(Action = "http://tempuri.org/CheckLicence", ReplyAction = "*")]
        CheckLicenceResponse CheckLicence(CheckLicenceRequest request);
    }

    [MessageContract(IsWrapped = false)]
    public class HelloWorldRequest {
        [MessageBodyMember(Name = "HelloWorld", Namespace = "http://tempuri.org/", Order = 0)]
        public HelloWorldRequestBody Body;
    }

    [DataContract]
    public class HelloWorldRequestBody {
    }

    [MessageContract(IsWrapped = false)]
    public class HelloWorldResponse {
        [MessageBodyMember(Name = "HelloWorldResponse", Namespace = "http://tempuri.org/", Order = 0)]
        public HelloWorldResponseBody Body;
    }

    [DataContract(Namespace = "http://tempuri.org/")]
    public class HelloWorldResponseBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string HelloWorldResult;
    }

    [MessageContract(IsWrapped = false)]
    public class CheckLicenceRequest {
        [MessageBodyMember(Name = "CheckLicence", Namespace = "http://tempuri.org/", Order = 0)]
        public CheckLicenceRequestBody Body;
    }

    [DataContract(Namespace = "http://tempuri.org/")]
    public class CheckLicenceRequestBody {
        /// <summary>
        /// EmitDefaultValue = false leaves a null string out of the request instead of sending an
        /// empty element. Order fixes the sequence in which the fields are written.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string codigoEmpresa;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string codigoSucursal;
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string idPC;
        [DataMember(EmitDefaultValue = false, Order = 3)]
        public string nombrePC;
        [DataMember(EmitDefaultValue = false, Order = 4)]
        public string usuarioWindows;
        [DataMember(EmitDefaultValue = false, Order = 5)]
        public string nombreAplicacion;
    }

    [MessageContract(IsWrapped = false)]
    public class CheckLicenceResponse {
        [MessageBodyMember(Name = "CheckLicenceResponse", Namespace = "http://tempuri.org/", Order = 0)]
        public CheckLicenceResponseBody Body;
    }

    [DataContract(Namespace = "http://tempuri.org/")]
    public class CheckLicenceResponseBody {
        /// <summary>
        /// This member lacks EmitDefaultValue = false, so false is written just like true. If the
        /// element is absent when reading, the field stays false.
        /// </summary>
        [DataMember(Order = 0)]
        public bool CheckLicenceResult;
    }
}

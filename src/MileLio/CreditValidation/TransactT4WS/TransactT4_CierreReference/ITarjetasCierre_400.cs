/*
 * Client side of the batch-close service: PostearCierre submits a close and ConsultarCierre asks
 * about it by a token string. The posting reply carries a numeric response code, an error message,
 * the TokenNro and an integer TokenSegundosConsultar. TarjetasCierre_400Client passes each call
 * straight to the channel that ClientBase opens for this contract.
 */
namespace MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference {

    /// <summary>
    /// Service contract of the TransAct V4 concentrator's batch close service.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TransactT4_CierreReference.ITarjetasCierre_400")]
    public interface ITarjetasCierre_400 {

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITarjetasCierre_400/PostearCierre", ReplyAction="http://tempuri.org/ITarjetasCierre_400/PostearCierreResponse")]
        ITarjetasCierre_400RespuestaPostearCierre PostearCierre(ITarjetasCierre_400Cierre Cierre);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITarjetasCierre_400/ConsultarCierre", ReplyAction="http://tempuri.org/ITarjetasCierre_400/ConsultarCierreResponse")]
        ITarjetasCierre_400RespuestaConsultarCierre ConsultarCierre(string TokenNro);
    }

    public partial class TarjetasCierre_400Client : System.ServiceModel.ClientBase<ITarjetasCierre_400>, ITarjetasCierre_400 {

        /// <summary>
        /// The parameterless ClientBase constructor looks up the client endpoint for the contract
        /// named TransactT4_CierreReference.ITarjetasCierre_400 in the application configuration,
        /// and fails when it finds none or more than one.
        /// </summary>
        public TarjetasCierre_400Client() {
        }

        public ITarjetasCierre_400RespuestaPostearCierre PostearCierre(ITarjetasCierre_400Cierre Cierre) {
            return base.Channel.PostearCierre(Cierre);
        }

        public ITarjetasCierre_400RespuestaConsultarCierre ConsultarCierre(string TokenNro) {
            return base.Channel.ConsultarCierre(TokenNro);
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.RespuestaPostearCierre", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrador")]
    public class ITarjetasCierre_400RespuestaPostearCierre {

        /// <summary>
        /// IsRequired = true on all four members makes deserialization fail when the reply lacks
        /// the element, instead of leaving a default value.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int Resp_CodigoRespuesta { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Resp_MensajeError { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string TokenNro { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int TokenSegundosConsultar { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.TipoEstadoAvance", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrador")]
    public enum ITarjetasCierre_400TipoEstadoAvance {
    }
}

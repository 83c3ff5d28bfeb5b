/*
 * Declares the WCF service contract through which card transactions are posted to, queried on and
 * cancelled at the TransAct V4 concentrator service. ConfigurationName ties the contract to its
 * client endpoint entry in configuration. Each operation's Action and ReplyAction are the SOAP
 * action URIs that WCF matches messages on, so they must stay identical to the service's. The
 * posting operations take request objects, while the follow-up calls take only a token string:
 * reading card data, reading a transaction, confirming a batch post and cancelling.
 */
namespace MileLio.CreditValidation.TransactT4WS.TransactT4_TransaccionReference {

    /// <summary>
    /// Service contract of the TransAct V4 concentrator's card transaction service.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TransactT4_TransaccionReference.ITarjetasTransaccion_400")]
    public interface ITarjetasTransaccion_400 {

        /// <summary>
        /// Posts a card data query as a full request object, whereas ConsultarDatosTarjeta below
        /// reads card data with nothing but a token string.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITarjetasTransaccion_400/PostearConsultaDatosTarjeta", ReplyAction="http://tempuri.org/ITarjetasTransaccion_400/PostearConsultaDatosTarjetaResponse")]
        ITarjetasTransaccion_400RespuestaPostearConsultaDatosTarjeta PostearConsultaDatosTarjeta(ITarjetasTransaccion_400ConsultaTarjeta ConsultaTarjeta);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITarjetasTransaccion_400/ConsultarDatosTarjeta", ReplyAction="http://tempuri.org/ITarjetasTransaccion_400/ConsultarDatosTarjetaResponse")]
        ITarjetasTransaccion_400RespuestaConsultarDatosTarjeta ConsultarDatosTarjeta(string TokenNro);

        /// <summary>
        /// Posts one transaction in a single call and returns the same response type as the batch
        /// variant below.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITarjetasTransaccion_400/PostearTransaccion", ReplyAction="http://tempuri.org/ITarjetasTransaccion_400/PostearTransaccionResponse")]
        ITarjetasTransaccion_400RespuestaPostearTransaccion PostearTransaccion(ITarjetasTransaccion_400Transaccion Transaccion);

        /// <summary>
        /// Beyond the transaction, batch posting carries a reference number, a description and an
        /// expiry in minutes, and it returns the same response type as PostearTransaccion.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITarjetasTransaccion_400/PostearTransaccionBatch", ReplyAction="http://tempuri.org/ITarjetasTransaccion_400/PostearTransaccionBatchResponse")]
        ITarjetasTransaccion_400RespuestaPostearTransaccion PostearTransaccionBatch(ITarjetasTransaccion_400Transaccion Transaccion, int Referencia, string Descripcion, int MinutosExpira);

        /// <summary>
        /// Confirmation of a batch post is keyed only by the token and answers with a plain bool
        /// rather than a response object.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITarjetasTransaccion_400/ConfirmarPosteoTransaccionBatch", ReplyAction="http://tempuri.org/ITarjetasTransaccion_400/ConfirmarPosteoTransaccionBatchResponse")]
        bool ConfirmarPosteoTransaccionBatch(string TokenNro);

        /// <summary>
        /// Querying and cancelling a transaction take only the token, and each returns its own
        /// response type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITarjetasTransaccion_400/ConsultarTransaccion", ReplyAction="http://tempuri.org/ITarjetasTransaccion_400/ConsultarTransaccionResponse")]
        ITarjetasTransaccion_400RespuestaConsultarTransaccion ConsultarTransaccion(string TokenNro);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITarjetasTransaccion_400/CancelarTransaccion", ReplyAction="http://tempuri.org/ITarjetasTransaccion_400/CancelarTransaccionResponse")]
        ITarjetasTransaccion_400RespuestaCancelarTransaccion CancelarTransaccion(string TokenNro);
    }

    /// <summary>
    /// Progress of a transaction on the concentrator; the wrapper reads only the finished flag.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasTransaccion_400.TipoEstadoAvance", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrador")]
    public enum ITarjetasTransaccion_400TipoEstadoAvance {
    }
}

/*
 * Contract of the card-reading service, with the same shape as the batch close:
 * PostearLecturaTarjeta submits a reading request, and ConsultarLecturaTarjeta asks about it by a
 * TokenNro string.
 */
namespace MileLio.CreditValidation.TransactT4WS.TransactT4_LecturaTarjetaReference {

    /// <summary>
    /// Service contract of the TransAct V4 concentrator's card reading service.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TransactT4_LecturaTarjetaReference.ILecturaTarjeta_400")]
    public interface ILecturaTarjeta_400 {

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILecturaTarjeta_400/PostearLecturaTarjeta", ReplyAction="http://tempuri.org/ILecturaTarjeta_400/PostearLecturaTarjetaResponse")]
        ILecturaTarjeta_400RespuestaPostearLecturaTarjeta PostearLecturaTarjeta(ILecturaTarjeta_400LecturaTarjeta LecturaTarjeta);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILecturaTarjeta_400/ConsultarLecturaTarjeta", ReplyAction="http://tempuri.org/ILecturaTarjeta_400/ConsultarLecturaTarjetaResponse")]
        ILecturaTarjeta_400RespuestaConsultarLecturaTarjeta ConsultarLecturaTarjeta(string TokenNro);
    }

    /// <summary>
    /// Name and Namespace map this C# enum to the service's own type name. Serialization matches on
    /// that contract name, not on the C# identifier.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ILecturaTarjeta_400.TipoEstadoAvance", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrador")]
    public enum ILecturaTarjeta_400TipoEstadoAvance {
    }
}

/*
 * Contract for signing invoices: it signs documents, hands out CFE numbers, tracks state per
 * document id, requests and reports CAEs, and sends pending invoices, with progress reported
 * through string callbacks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MileLio.Commons.Utils;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Electronic invoice signer (CFE), created by ConfiguracionCommonMgr.GetFirmador.
    /// </summary>
    public interface IFirmadorElectronico
    {
        RetornoFirmaFactura FirmarFactura(IDocumentoSelectionData documento);
        bool ImplementsGetSiguienteNumeroCFE();
        RetornoPrintFactura GetSiguienteNumeroCFE(IFactura factura);
        /// <summary>
        /// The result is a nullable EstadoCFE, so null is a possible answer apart from every state
        /// value.
        /// </summary>
        EstadoCFE? GetEstadoFactura(long idDocumento);
        void MarcarFacturaParaNoFirmar(long idDocumento);
        void DeleteFactura(long idDocumento, bool controlarFacturaNoFirmada);
        /// <summary>
        /// Each tuple in the list carries two ints; the status callback is optional and defaults to
        /// null.
        /// </summary>
        void SolicitarCAES(List<Tuple<int, int>> LstTipoCFE, string ruc, Action<string> ReplicationStatusCallBack = null);
        int GetCantidadFacturasPendientes(Action<string> ReplicationStatusCallBack, bool mostrarInfoEmpresa);
        void EnvioFacturasPendientes(Action<string> ReplicationStatusCallBack);
        void MostrarAlertaCertificados(Action<string> ReplicationStatusCallBack);
        List<EstadoCAE> MostrarAlertaCAEs(Action<string> ReplicationStatusCallBack);
        bool FirmadorRangoCAEsPorInstalacion();
        List<EstadoCAE> GetEstadoCAEs();
        DataTable GetCAEs();
        DataTable GetCertificadosElectronicos();
    }
}

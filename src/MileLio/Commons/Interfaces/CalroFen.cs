/*
 * Takes QR payments through a remote point-of-sale HTTP API. Cobrar gets a token and creates an
 * order for the amount, then polls the order's state on a BackgroundWorker while a modal popup
 * waits. The worker's progress updates the popup text. Its completion handler stores the sale id
 * in CobrarResult and closes the dialog, after which Cobrar patches the sale with the document
 * number and builds the result. Refund and cancel take that result string, cut out the sale id and
 * POST to the matching sale endpoint. Every operation reads URL, client id and Caja, which the
 * constructor sets once.
 */
using APIsPagos.CalroFen;
using APIsPagos.CalroFen.Model;
using MileLio.Commons.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;

namespace MileLio.Commons.Interfaces
{
    public class CalroFen : InterfacePagos
    {
        #region Variables
        private string ClientAssertion { get; set; }
        /// <summary>
        /// Overwritten by each public operation before its requests; CreateOrden and every poll in
        /// GetConfirmacionPago reuse the one fetched at the start of Cobrar.
        /// </summary>
        private string Token { get; set; }
        private string URL { get; set; }
        private string URL_AZURE_B2C { get; set; }
        private string SantanderClienteId { get; set; }
        /// <summary>
        /// Sent as posId when creating an order, as posRefundId in a refund body, and as a path
        /// segment in the invoice-update and cancel URLs.
        /// </summary>
        private string Caja { get; set; }
        private string Scope { get; set; }
        private string ClientAssertionType { get; set; }
        /// <summary>
        /// Holds the id of the order created by the latest Cobrar; the worker gets its own copy
        /// through RunWorkerAsync.
        /// </summary>
        private long IdOrden { get; set; }
        /// <summary>
        /// Reset by Cobrar, set by _backgroundWorker_RunWorkerCompleted; it is the sale id on
        /// approval, and stays null or empty when the order was cancelled, timed out or closed
        /// from the popup.
        /// </summary>
        private string CobrarResult;
        private const string baseLogDir = @"C:\mileLio_Files\Logs\CalroFen\";
        /// <summary>
        /// Static, so every instance shares one worker reference; a running DoWork checks
        /// CancellationPending on its own worker.
        /// </summary>
        private static BackgroundWorker lecturaConfirmacionesDePago_BW;
        /// <summary>
        /// Replaced on every Cobrar; the worker handlers reach it through this field, so they
        /// always act on the newest popup.
        /// </summary>
        private EsperaPagoCalroFenPopup popupMensajeSantander;
        #endregion

        #region “aux
        private void LogData(string log)
        {
            if (!Directory.Exists(baseLogDir))
            {
                Directory.CreateDirectory(baseLogDir);
            }

            // One file per day, e.g. CalroFen_07_03_2024.txt, each line "dd/MM/yyyy HH:mm:ss -
            // message". Logging errors are not caught here, so they propagate to the caller.
            File.AppendAllText(baseLogDir + StringUtils.FormatString("CalroFen_{0:dd_MM_yyyy}.txt", DateTime.Today), StringUtils.FormatString("{0} - {1}\r\n", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), log));
        }
        #endregion
        #region crear orden calroFen
        /// <summary>
        /// Blocks in ShowDialog until the worker's completion handler or the user closes the popup.
        /// Approval depends only on CobrarResult, which is set from the worker's result. Any
        /// exception before that point, such as a token, currency or order-creation failure, ends
        /// in the catch and returns an unapproved result carrying the message. amountPending is not
        /// read.
        /// </summary>
        public InterfacePagosResult Cobrar(decimal amount, decimal amountPending, string mileLioMonedaCod, string NumeroDocumento = null)
        {
            try
            {
                LogData(StringUtils.FormatString("Inicio de Pago CalroFen QR- Numero de Documento {0}, Monto {1}, Moneda cod MileLio {2}", NumeroDocumento, amount, mileLioMonedaCod));

                //Autenticacion
                LogData("Inicio de obtención de token");
                Token = new Authentication().GetToken(SantanderClienteId, ClientAssertion, URL_AZURE_B2C);
                LogData("Token obtenido");

                // Cleared before the new worker starts so a sale id from a previous charge cannot
                // make this one look approved.
                CobrarResult = null;
                // A new worker for each charge replaces the shared static reference; its handlers
                // are attached before it starts so no event is missed.
                lecturaConfirmacionesDePago_BW = new BackgroundWorker();
                lecturaConfirmacionesDePago_BW.WorkerSupportsCancellation = true;
                lecturaConfirmacionesDePago_BW.WorkerReportsProgress = true;
                lecturaConfirmacionesDePago_BW.DoWork += _backgroundWorker_DoWorkLeerConfirmacionesDePago;
                lecturaConfirmacionesDePago_BW.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
                lecturaConfirmacionesDePago_BW.ProgressChanged += _backgroundWorker_ProgressChanged;

                Order Orden = GetOrder(amount, mileLioMonedaCod, NumeroDocumento);
                LogData("Inicio creación de orden");
                // The worker is started only after IdOrden is set, because DoWork polls the id it
                // is given.
                IdOrden = CreateOrden(Orden).OrderId;
                LogData(StringUtils.FormatString("Orden creada OK, id: {0}", IdOrden));

                lecturaConfirmacionesDePago_BW.RunWorkerAsync(IdOrden);
                popupMensajeSantander = new EsperaPagoCalroFenPopup();

                //Dialog Result se envia desde el _backgroundWorker_RunWorkerCompleted 
                bool? userDidConfirm = popupMensajeSantander.ShowDialog();

                // Closing the popup by hand leaves DialogResult unset, so only a true set by
                // RunWorkerCompleted counts as confirmation; anything else asks the worker to stop
                // at its next loop check and waits for it, so a sale it finds meanwhile is kept.
                if (userDidConfirm != true)
                {
                    lecturaConfirmacionesDePago_BW.CancelAsync();
                    while (lecturaConfirmacionesDePago_BW.IsBusy)
                    {
                        // RunWorkerCompleted, and the reset of IsBusy that comes with it, are
                        // posted to this thread's dispatcher. The empty Background-priority Invoke
                        // lets those queued items run; without it this loop would never see IsBusy
                        // turn false.
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { }));
                        Thread.Sleep(50);
                    }
                }

                // The invoice patch is sent only when a sale id was obtained; a cancelled,
                // timed-out or closed order skips it.
                if (!StringUtils.IsNullOrWhiteSpace(CobrarResult))
                {
                    ActualizarNumeroDocumento(CobrarResult, NumeroDocumento);
                }

                LogData(StringUtils.FormatString("Venta: {0}", CobrarResult));
                LogData("---------------------------------------------------------------------------------------------");

                InterfacePagosResult result = new InterfacePagosResult();
                // For example, sale id "123" gives Aprobado true and ResultInfo "Venta:123", the
                // form that DevolucionOrden later splits. A null id gives Aprobado false and
                // "Venta:".
                result.Aprobado = !StringUtils.IsNullOrWhiteSpace(CobrarResult);
                result.ResultInfo = StringUtils.FormatString("Venta:{0}", CobrarResult);

                return result;
            }
            catch (Exception e)
            {
                return new InterfacePagosResult { Aprobado = false, ResultInfo = e.Message };
            }

          }

        /// <summary>
        /// transactionInfo is expected in Cobrar's "Venta:123" form; the text after the last colon
        /// ("123") is the sale id. A string without a colon is passed through whole.
        /// </summary>
        public InterfacePagosResult DevolucionOrden(string transactionInfo, decimal amount, string mileLioMonedaCod, bool cancel = false)
        {
            if (cancel)
            {
                return CancelarOrdenCalroFen(transactionInfo.Split(':').LastOrDefault());
            }
            return DevolucionOrdenCalroFen(transactionInfo.Split(':').LastOrDefault());

        }

        /// <summary>
        /// POSTs a refund for the sale, with the caja as posRefundId and an empty reference. The
        /// response body is read and discarded, so any successful HTTP status counts as approved.
        /// Token, network or HTTP errors come back as Aprobado false with the exception message.
        /// Unlike the cancel URL, this path has no caja segment.
        /// </summary>
        public InterfacePagosResult DevolucionOrdenCalroFen(string transactionInfo)
        {
            try
            {
                Token = new Authentication().GetToken(SantanderClienteId, ClientAssertion, URL_AZURE_B2C);

                var info = new RequestDevolucionOrden()
                {
                    posRefundId = Caja,
                    refundReference = ""
                };

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(StringUtils.FormatString(@"{0}/benefits/redeem_centers/pos/sales/{1}/refund", URL,transactionInfo.Split(':').LastOrDefault())));
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";
                httpWebRequest.Headers.Add("x-santander-client-id", SantanderClienteId);
                httpWebRequest.Headers.Add("Authorization", Token);

                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    string json = JsonConvert.SerializeObject(info);
                    streamWriter.Write(json);
                }

                using (var streamReader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream()))
                    streamReader.ReadToEnd();

                return new InterfacePagosResult { Aprobado = true, ResultInfo = null };
            }
            catch (Exception e)
            {
                return new InterfacePagosResult { Aprobado = false, ResultInfo = e.Message };
            }
        }
        /// <summary>
        /// Sets the invoice field of an existing sale to the document number with a PATCH. A
        /// WebException is swallowed, so a failed update leaves the charge approved and is only
        /// visible as a missing "Se actualizo correctamente" log line.
        /// </summary>
        private void ActualizarNumeroDocumento(string salesId, string invoice)
        {
            try
            {
                LogData(StringUtils.FormatString("Se Inicia actualización de numero de documento en CalroFen a {0}", invoice));
                Token = new Authentication().GetToken(SantanderClienteId, ClientAssertion, URL_AZURE_B2C);

                var info = new InvoiceData()
                {
                    invoice = invoice
                };

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(StringUtils.FormatString(@"{0}/benefits/redeem_centers/pos/{1}/sales/{2}/", URL, Caja, salesId)));
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "PATCH";
                httpWebRequest.Headers.Add("x-santander-client-id", SantanderClienteId);
                httpWebRequest.Headers.Add("Authorization", Token);

                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    string json = JsonConvert.SerializeObject(info);

                    streamWriter.Write(json);
                }

                using (var streamReader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream()))
                    streamReader.ReadToEnd();
                LogData("Se actualizo correctamente");

            }
            catch (WebException)
            {
            }
        }
        /// <summary>
        /// Cancels a sale by id with a bodyless POST; success and failure are reported as in
        /// DevolucionOrdenCalroFen.
        /// </summary>
        private InterfacePagosResult CancelarOrdenCalroFen(string idSales)
        {
            try
            {
                Token = new Authentication().GetToken(SantanderClienteId, ClientAssertion, URL_AZURE_B2C);

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(StringUtils.FormatString(@"{0}/benefits/redeem_centers/pos/{1}/sales/{2}/cancel", URL, Caja, idSales)));
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";
                httpWebRequest.Headers.Add("x-santander-client-id", SantanderClienteId);
                httpWebRequest.Headers.Add("Authorization", Token);
                // Declares an empty body, so the request stream opened below must receive no
                // bytes.
                httpWebRequest.ContentLength = 0;

                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write("");
                }

                using (var streamReader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream()))
                   streamReader.ReadToEnd();

                return new InterfacePagosResult { Aprobado = true, ResultInfo = null };
            }
            catch (Exception e)
            {
                return new InterfacePagosResult { Aprobado = false, ResultInfo = e.Message };
            }
        }
        #endregion

        #region llamada a la APISantander (No tienen nada que ver una de la otra)
        /// <summary>
        /// Posts the serialized order and deserializes the reply; errors are not caught here and
        /// propagate to Cobrar's catch. It relies on Token already being set by the caller.
        /// </summary>
        private ResponseCreateOrder CreateOrden(Order orden)
        {
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(StringUtils.FormatString(@"{0}/benefits/redeem_centers/pos/orders", URL)));
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";
            httpWebRequest.Headers.Add("x-santander-client-id", SantanderClienteId);
            httpWebRequest.Headers.Add("Authorization", Token);

            string responseBody = null;
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                string json = JsonConvert.SerializeObject(orden);

                streamWriter.Write(json);
            }

            using (var streamReader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream()))
                responseBody = streamReader.ReadToEnd();

            return JsonConvert.DeserializeObject<ResponseCreateOrder>(responseBody.ToString());
        }
        private ResponseConfirmacionPago GetConfirmacionPago(long idOrden, BackgroundWorker worker)
        {
            // ServicePointManager is process-wide, so this forces TLS 1.2 for every later
            // HttpWebRequest in the process, not just the polls.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            var httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri($"{URL}/benefits/redeem_centers/pos/orders/{idOrden}"));
            httpWebRequest.Method = "GET";
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Headers.Add("x-santander-client-id", SantanderClienteId);
            httpWebRequest.Headers.Add("Authorization", Token);

            string responseBody = "";
            using (var response = httpWebRequest.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (StreamReader sr = new StreamReader(stream))
                responseBody=sr.ReadToEnd();
            return JsonConvert.DeserializeObject<ResponseConfirmacionPago>(responseBody.ToString());

        }
        /// <summary>
        /// Convert.ToInt32 rounds a decimal to the nearest integer, with ties going to the even
        /// one: 10.5 becomes 10, 11.5 becomes 12 and 10.4 becomes 10. An amount outside the int
        /// range throws OverflowException, which Cobrar turns into an unapproved result.
        /// </summary>
        private Order GetOrder(decimal amount, string mileLioMonedaCod, string numeroDocumento)
        {
            Order orden = new Order
            {
                amount = Convert.ToInt32(amount),
                currencyId = ConvertMileLioMonedaToStandardISO(mileLioMonedaCod),
                orderReference = numeroDocumento,
                posId = Caja
            };

            return orden;
        }
        /// <summary>
        /// Maps the two supported codes to their ISO 4217 numeric values. The comparison is
        /// case-sensitive, so "uyu" or any other code throws, and a null code throws
        /// NullReferenceException.
        /// </summary>
        private int ConvertMileLioMonedaToStandardISO(string mileLioMonedaCod)
        {
            if (mileLioMonedaCod.Equals("UYU"))
            {
                return 858;
            }
            else if (mileLioMonedaCod.Equals("USD"))
            {
                return 840;
            }
            else
            {
                throw new Exception(StringUtils.FormatString("Error conversion moneda {0}", mileLioMonedaCod));
            }
        }
        #endregion

        #region Llamado a la API viva
        /// <summary>
        /// Runs on a pool thread and ends with one of four results: the sale id (or null if the
        /// reply has no sale link), "Orden cancelada", "" when no final state came in time, or null
        /// with Cancel set when the popup asked it to stop. An exception from a poll ends the work
        /// and reaches RunWorkerCompleted as e.Error.
        /// </summary>
        private void _backgroundWorker_DoWorkLeerConfirmacionesDePago(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            long idOrden = (long)e.Argument;

            int i = 0;
            int max = 400;
            bool flag = true;

            ResponseConfirmacionPago Confirmacion = null;

            LogData(StringUtils.FormatString("Inicio de Confirmación de Pago"));
            // Up to 401 polls (i runs 0 to 400), 1.5 s apart, so about ten minutes plus request
            // time. A state 4 reply ends this phase early.
            while (i <= max && flag)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    e.Result = null;
                    LogData(StringUtils.FormatString("Se cancelo desde pantalla"));
                    return;
                }

                LogData(StringUtils.FormatString("Se va obtener el estado del pago"));
                Confirmacion = GetConfirmacionPago(idOrden, worker);
                LogData(StringUtils.FormatString("El estado del pago es {0}", Confirmacion.state));
                if (Confirmacion.state == 1)
                {
                    worker.ReportProgress(40);
                }
                if (Confirmacion.state == 2)
                {
                    worker.ReportProgress(60);
                }
                if (Confirmacion.state == 5)
                {
                    // For example, a sale href ending in ".../sales/987" yields "987"; a missing
                    // links or sale object gives null.
                    e.Result = Confirmacion?.links?.sale?.href.Split('/').LastOrDefault();
                    return;
                }
                if (Confirmacion.state == 3)
                {
                    e.Result = "Orden cancelada";
                    return;
                }

                flag = Confirmacion.state == 4 ? false : true;
                i++;
                Thread.Sleep(1500);
            }

            i = 0;
            max = 200;
            // The second phase runs only when the first one stopped on state 4. If the first ran
            // out of polls on another state, flag is false, the loop is skipped and the result is
            // "".
            flag = Confirmacion.state == 4;
            Confirmacion = null;

            while (i <= max && flag)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    e.Result = null;
                    return;
                }

                LogData(StringUtils.FormatString("Se va obtener el estado del pago"));
                Confirmacion = GetConfirmacionPago(idOrden, worker);
                LogData(StringUtils.FormatString("El estado del pago es {0}", Confirmacion.state));
                if (Confirmacion.state == 5)
                {
                    // As in the first phase, the sale id is the last path segment of the sale
                    // link.
                    e.Result = Confirmacion?.links?.sale?.href.Split('/').LastOrDefault();
                    return;
                }
                if (Confirmacion.state == 3)
                {
                    e.Result = "Orden cancelada";
                    return;
                }

                // Any state other than 3, 4 or 5 ends the wait, which falls through to the ""
                // result below.
                flag = Confirmacion.state == 4 ? true : false;

                i++;
                Thread.Sleep(1500);
            }
            // Reached after both phases without a final state; RunWorkerCompleted reads "" as a
            // timeout.
            e.Result = "";
        }
        /// <summary>
        /// Runs on the thread that started the worker, while Cobrar is inside ShowDialog or its
        /// IsBusy loop. Setting DialogResult ends ShowDialog with that value. The finally closes
        /// the popup on every path.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Error must be checked before Result, because reading e.Result on a failed worker
                // throws. A failure closes the dialog with false and leaves CobrarResult null.
                if (e.Error != null)
                {
                    try
                    {
                        popupMensajeSantander.DialogResult = false;
                        return;
                    }
                    catch
                    {
                        return;
                    }
                }

                try
                {
                    // A cancelled worker has no usable Result, so that case skips straight to the
                    // finally; CobrarResult stays null.
                    if (!e.Cancelled)
                    {
                        if (popupMensajeSantander != null)
                        {
                            // CobrarResult is stored before DialogResult is set. If the popup is
                            // already closed and setting DialogResult throws, a sale found during
                            // the cancel wait is still kept, and the throw is caught below. "" is
                            // stored as "", which Cobrar treats as not approved.
                            CobrarResult = "Orden cancelada".Equals(e.Result) ? null : Convert.ToString(e.Result);
                            popupMensajeSantander.DialogResult = true;
                        }
                        if (e.Result.Equals(""))
                        {
                            LogData("Tiempo de espera excedido para la confirmación del pago");
                            MessageHandler.ShowErrorMessage(null, String.Format("Tiempo de espera excedido, no se realizó el pago de la orden."));
                        }
                        else if (e.Result.Equals("Orden cancelada"))
                        {
                            MessageHandler.ShowErrorMessage(null, String.Format("La orden ha sido cancelada"));
                            LogData("Orden Cancelada");
                        }
                    }

                    return;
                }
                catch
                {
                    return;
                }
            }
            finally
            {
                // Also runs after the early returns and the swallowed exceptions above, so the
                // popup never stays open after the worker finishes.
                popupMensajeSantander.Close();
            }
        }
        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the dispatcher thread that started the worker. 40 and 60 come from states 1
            // and 2 in DoWork; other values leave the message unchanged.
            switch (e.ProgressPercentage)
            {
                case 0:
                    popupMensajeSantander.SetMessage(null);
                    break;
                case 40:
                    popupMensajeSantander.SetMessage("Pendiente de escaneo");
                    break;
                case 60:
                    popupMensajeSantander.SetMessage("Escaneada por el cliente");
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Reads "assertion", "santanderClienteId", "caja", "URL" and "URL_AZURE_B2C" from the
        /// custom params and converts each with ToString. Scope and ClientAssertionType are fixed
        /// here rather than read from the params.
        /// </summary>
        public CalroFen(ApiPagosParams param)
        {
            Dictionary<string, object> params_ = param.CustomParams;
            ClientAssertion = params_.GetValue("assertion", null).ToString();
            Scope = "00000000-0000-0000-0000-000000000000/.default";
            ClientAssertionType = "urn:ietf:params:oauth:client-assertion-type:jwt-bearer";
            SantanderClienteId = params_.GetValue("santanderClienteId", null).ToString();
            Caja = params_.GetValue("caja", null).ToString();
            URL = params_.GetValue("URL", null).ToString();
            URL_AZURE_B2C = params_.GetValue("URL_AZURE_B2C", null).ToString();
        }
    }
}

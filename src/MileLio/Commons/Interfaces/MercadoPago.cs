/*
 * Charges a sale through the Mercado Pago in-store QR API and refunds it later. Cobrar posts a
 * one-item order for the configured point of sale. It then starts a background worker that polls
 * merchant orders by external_reference while a modal waiting popup is shown. The worker's
 * completion handler stores an approved payment id in CobrarResult and closes the popup, and
 * Cobrar returns that id as a "paymentId:<id>" string. On cancellation or timeout the worker
 * deletes the pending order; DevolucionOrden later takes the id after the last colon of that
 * string and posts a refund.
 */
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MercadoPago;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using APIsPagos.CalroFen;

namespace MileLio.Commons.Interfaces
{
    public class MercadoPago : InterfacePagos
    {
        /// <summary>
        /// Access token appended as a query parameter to every request; read from tokenMP in the
        /// constructor.
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// user_id and external_id select the collector and point of sale in the order and delete
        /// URLs.
        /// </summary>
        public string user_id { get; set; }
        public string external_id { get; set; }
        /// <summary>
        /// Sent with the order and used again as the filter when polling merchant orders, so both
        /// steps must see the same value.
        /// </summary>
        public string external_reference { get; set; }
        public string title { get; set; }
        /// <summary>
        /// Set to 1 in the constructor and sent as the item quantity.
        /// </summary>
        public int quantity { get; set; }
        public string description { get; set; }
        public string picture_url { get; set; }

        /// <summary>
        /// Approved payment id, written on the UI thread by the completion handler and read by
        /// Cobrar once the dialog returns.
        /// </summary>
        string CobrarResult;
        #region Mercado Pago

        public InterfacePagosResult Cobrar(decimal amount, decimal amountPending, string mileLioMonedaCod, String NumeroDocumento = null)
        {

            try
            {



               
                // Cleared first so a payment id from an earlier charge on this instance cannot be
                // reported for this one.
                CobrarResult = null;
                lecturaConfirmacionesDePago_BW = new BackgroundWorker();
                lecturaConfirmacionesDePago_BW.WorkerSupportsCancellation = true;
                lecturaConfirmacionesDePago_BW.WorkerReportsProgress = true;
                lecturaConfirmacionesDePago_BW.DoWork += new System.ComponentModel.DoWorkEventHandler(_backgroundWorker_DoWorkLeerConfirmacionesDePago);
                lecturaConfirmacionesDePago_BW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
                lecturaConfirmacionesDePago_BW.ProgressChanged += new ProgressChangedEventHandler(_backgroundWorker_ProgressChanged);
                // The order is posted synchronously before polling starts; if it fails, the worker
                // never runs and the catch below returns Aprobado false with the message.
                GenerarOrdenMercadoPago(mileLioMonedaCod, decimal.ToDouble(amount));

                lecturaConfirmacionesDePago_BW.RunWorkerAsync();
                popupMensajeMercadoPago = new EsperaPagoMercadoPagoPopup();
                // ShowDialog blocks here while the dispatcher keeps running, so the worker's
                // progress and completion handlers can update and close the popup. It returns true
                // after a finished poll, whether approved or timed out, and any other value when
                // the user closes it or the poll failed.
                var r = popupMensajeMercadoPago.ShowDialog();
                if (r != true)
                {
                    // Cancellation is only noticed between polls, up to about 1.5 seconds plus one
                    // request later, and the worker then deletes the order.
                    lecturaConfirmacionesDePago_BW.CancelAsync();
                    // BackgroundWorker clears IsBusy in its completion callback, which is posted
                    // to this thread, so the loop pumps the dispatcher at Background priority;
                    // sleeping alone would never let IsBusy turn false.
                    while (lecturaConfirmacionesDePago_BW.IsBusy)
                    {
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { }));
                        Thread.Sleep(50);
                    }
                }

                // An approved id of 12345 becomes ResultInfo "paymentId:12345", the format
                // DevolucionOrden parses.
                return new InterfacePagosResult() { Aprobado = !CobrarResult.IsNullOrWhiteSpace(), ResultInfo = StringUtils.FormatString("paymentId:{0}", CobrarResult) };


            }
            catch (Exception ex)
            {
                return new InterfacePagosResult() { Aprobado = false, ResultInfo = ex.Message };
            }

        }
        /// <summary>
        /// Static, so one field is shared by all instances; each Cobrar replaces it with a new
        /// worker.
        /// </summary>
        static BackgroundWorker lecturaConfirmacionesDePago_BW;

        private EsperaPagoMercadoPagoPopup popupMensajeMercadoPago;
        /// <summary>
        /// Builds an order with a single item from the configured fields plus the given currency
        /// and price, and posts it as JSON to the QR endpoint for user_id and external_id. The
        /// response body is read but not inspected. An HTTP error is rethrown as a general
        /// Exception carrying the server's error body when one was sent, and Cobrar turns it into a
        /// failed result.
        /// </summary>
        private void GenerarOrdenMercadoPago(string currency_id, double unit_price)
        {

            try
            {                
                var data = new OrdenMercadoPago()
                {
                    user_id = user_id,
                    external_id = external_id,
                    external_reference = external_reference,
                    items = new List<ItemMercadoPago>() { new ItemMercadoPago() { title = title, currency_id = currency_id, unit_price = unit_price, quantity = quantity, description = description, picture_url = picture_url } }
                };
                // ServicePointManager is process-wide, so this enables TLS 1.0 to 1.2 for later
                // requests too; each request method repeats it.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Format("https://api.mercadopago.com/mpmobile/instore/qr/{0}/{1}?access_token={2}", user_id, external_id, token));
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";

                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    string json = JsonConvert.SerializeObject(data);

                    streamWriter.Write(json);
                    streamWriter.Flush();
                }

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                var errorMessage = ex.Message;

                // The response body replaces the generic message only when the server declares a
                // positive length.
                if (ex.Response != null && ex.Response.ContentLength > 0)
                {

                    using (var streamReader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        errorMessage = streamReader.ReadToEnd();
                    }
                }
                throw new Exception(string.Format("Error al generar la órden de pago. {0}", errorMessage), ex);
            }

        }

        /// <summary>
        /// Runs on the worker thread once per poll. It returns the payment id only when the last
        /// payment of the first merchant order is approved, and null otherwise. A rejection also
        /// reports progress 100 so the popup shows it, but polling keeps going, so a later approved
        /// retry still succeeds. HTTP failures are wrapped and rethrown, which ends the worker with
        /// an error.
        /// </summary>
        private string LeerConfimacionDePago(BackgroundWorker worker)
        {

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Format("https://api.mercadopago.com/merchant_orders?external_reference={0}&access_token={1}", external_reference, token));
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "GET";

                string status;
                string paymentId;
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var jsonResponse = (JObject)JsonConvert.DeserializeObject(streamReader.ReadToEnd());



                    // No order yet, or an order without payments, counts as still pending.
                    if (jsonResponse["elements"].Children().Count() == 0 || jsonResponse["elements"][0]["payments"].Count() == 0)
                    {
                        paymentId = null;
                        status = null;
                    }
                    else
                    {
                        // The last payment is used: with payments [rejected, approved], count is 2
                        // and index 1 gives the approved one.
                        int count = jsonResponse["elements"][0]["payments"].Count();
                        paymentId = (string)jsonResponse["elements"][0]["payments"][count - 1]["id"];
                        status = (string)jsonResponse["elements"][0]["payments"][count - 1]["status"];

                    }

                }

                if (status == null)
                    return null;

                if (status.Equals("approved"))
                    return paymentId;

                if (status.Equals("rejected"))
                    worker.ReportProgress(100);

                return null;
            }
            catch (WebException ex)
            {
                var errorMessage = ex.Message;

                if (ex.Response != null && ex.Response.ContentLength > 0)
                {

                    using (var streamReader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        errorMessage = streamReader.ReadToEnd();
                    }
                }
                throw new Exception(string.Format("Error al verificar la confirmación de pago - {0}", errorMessage), ex);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes the orders of this collector's point of sale. The worker calls it on
        /// cancellation and on timeout, and its errors are wrapped and thrown out of DoWork.
        /// </summary>
        private void EliminarOrden()
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Format("https://api.mercadopago.com/instore/qr/seller/collectors/{0}/pos/{1}/orders?access_token={2}", user_id, external_id, token));
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "DELETE";

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                var errorMessage = ex.Message;

                if (ex.Response != null && ex.Response.ContentLength > 0)
                {

                    using (var streamReader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        errorMessage = streamReader.ReadToEnd();
                    }
                }
                throw new Exception(string.Format("Error al eliminar la orden - {0}", errorMessage), ex);
            }
        }

        /// <summary>
        /// Refunds the payment whose id follows the last colon of transactionInfo, so
        /// "paymentId:12345" gives 12345. A positive amount is sent as the JSON body; for zero or
        /// less the POST carries no body. A successful response returns Aprobado true, while HTTP
        /// errors are thrown rather than returned.
        /// </summary>
        public InterfacePagosResult DevolucionOrden(string transactionInfo, decimal amount, string mileLioMonedaCod, bool cancel = false)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var paymentId = transactionInfo.Split(':').Last();
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Format("https://api.mercadopago.com/v1/payments/{0}/refunds?access_token={1}", paymentId, token));
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";

                if (amount > 0)
                {
                    using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        streamWriter.Write(JsonConvert.SerializeObject(new { amount = amount }));
                        streamWriter.Flush();
                    }
                }

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    return new InterfacePagosResult() { Aprobado = true, ResultInfo = null };
                }
            }
            catch (WebException ex)
            {
                var errorMessage = ex.Message;

                if (ex.Response != null && ex.Response.ContentLength > 0)
                {

                    using (var streamReader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        errorMessage = streamReader.ReadToEnd();
                    }
                }
                throw new Exception(string.Format("Error al procesar la devolución - {0}", errorMessage), ex);
            }
        }
        #endregion


     

        #region BackgroundsMethods

        /// <summary>
        /// Polls up to 201 times, with i running from 0 to 200 inclusive, pausing 1.5 seconds after
        /// each miss, which is about five minutes plus request time. It stops early on an approved
        /// payment id or on a cancellation request. On cancellation or when the attempts run out,
        /// it deletes the order and leaves Result null.
        /// </summary>
        private void _backgroundWorker_DoWorkLeerConfirmacionesDePago(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            int i = 0;
            int j = 200;
            while (i <= j)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    e.Result = null;
                    EliminarOrden();
                    return;
                }
                var result = LeerConfimacionDePago(worker);
                if (!String.IsNullOrWhiteSpace(result))
                {
                    e.Result = result;
                    return;
                }
                i++;

                System.Threading.Thread.Sleep(1500);
            }
            EliminarOrden();
            e.Result = null;
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends. An error closes the dialog with false. A normal
        /// finish stores the id, closes the dialog with true, and shows a timeout message when the
        /// id is null. A cancelled run only closes the popup, through the finally block that every
        /// path passes.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            try
            {
                if (e.Error != null)
                {
                    try { this.popupMensajeMercadoPago.DialogResult = false; }
                    catch { }
                    return;
                }

                try
                {
                    if (!e.Cancelled)
                    {
                        if (popupMensajeMercadoPago != null)
                        {
                            CobrarResult = e.Result as string;
                            this.popupMensajeMercadoPago.DialogResult = true;
                        }
                        // A null result after a finished, non-cancelled run means the attempts ran
                        // out.
                        if (e.Result == null)
                        {
                            MessageHandler.ShowErrorMessage(null, string.Format("Tiempo de espera excedido, no se realizó el pago de la orden en Mercado Pago"), null);
                            
                        }
                    }


                    return;
                }
                catch { return; }
            }
            finally { popupMensajeMercadoPago.Close(); }



            


        }
        /// <summary>
        /// Only 100 is reported in this class, from a rejected payment; 0 would clear the message.
        /// </summary>
        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            switch (e.ProgressPercentage)
            {
                case 0: this.popupMensajeMercadoPago.SetMessage(null); break;
                case 100: this.popupMensajeMercadoPago.SetMessage("Pago no realizado. Estado del Pago: RECHAZADO."); break;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor MercadoPago
        /// </summary>
        public MercadoPago(ApiPagosParams param)
        {
            // Each setting is read from the custom parameters under a key ending in MP; quantity
            // is fixed rather than configured.
            var customParams = param.CustomParams;
            token = customParams.GetValue("tokenMP", null).ToString();
            user_id = customParams.GetValue("user_idMP", null).ToString();
            external_id = customParams.GetValue("external_idMP", null).ToString();
            external_reference = customParams.GetValue("external_referenceMP", null).ToString();
            title = customParams.GetValue("titleMP", null).ToString();
            quantity = 1;
            description = customParams.GetValue("descriptionMP", null).ToString();
            picture_url = customParams.GetValue("picture_urlMP", null).ToString();
        }
        #endregion



    }
}

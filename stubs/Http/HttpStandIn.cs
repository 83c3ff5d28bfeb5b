// The listener loop that the HTTP stand-ins of stubs/ share (CalroFen, Facturante, LicenceServer, MilelioWS):
// each request to the prefix is answered on a pool thread by the stand-in's Answer.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace MileLio.Stubs
{
    public abstract class HttpStandIn : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        /// <summary>Listens on the given prefix, e.g. http://127.0.0.1:18081/.</summary>
        protected HttpStandIn(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try { Answer(ctx); }
                    catch (Exception ex) { Console.Error.WriteLine(ex); try { Failed(ctx, ex); } catch (Exception) { } }
                });
            }
        }

        protected abstract void Answer(HttpListenerContext ctx);

        /// <summary>Answers a request whose Answer threw.</summary>
        protected virtual void Failed(HttpListenerContext ctx, Exception ex) => Send(ctx, 500, "text/plain", ex.Message);

        protected static string Body(HttpListenerContext ctx)
        {
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) return reader.ReadToEnd();
        }

        protected static void Send(HttpListenerContext ctx, int status, string contentType, string text)
        {
            var b = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = b.Length;
            ctx.Response.OutputStream.Write(b, 0, b.Length);
            ctx.Response.Close();
        }

        public virtual void Dispose() => listener.Close();
    }
}

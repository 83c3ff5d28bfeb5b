// Stand-in for the PosNet integration service of the till's card terminal (019), which PosNetWrapper reaches by
// POSTing each request as JSON to http://localhost:8080; the request's TransactionRequestType names the operation.
// No card is ever presented to this terminal: a card read ends without a card, and a batch close closes an empty
// batch. An operation stays open until the till confirms it (ConfirmTransaction); ResultCode -1 means done.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace MileLio.Stubs
{
    public class PosNet : HttpStandIn
    {
        /// <summary>The operations received, in order.</summary>
        public readonly List<string> Pedidos = new List<string>();
        string abierta;

        public PosNet(string prefix = "http://localhost:8080/") : base(prefix) { }

        protected override void Answer(HttpListenerContext ctx)
        {
            var pedido = Body(ctx);
            var tipo = Campo(pedido, "TransactionRequestType");
            lock (Pedidos) Pedidos.Add(tipo);
            string r;
            switch (tipo)
            {
                case "GetCard":
                    r = Ocupada() ?? Abrir(tipo, Resultado(1, "No se presentó ninguna tarjeta en " + Campo(pedido, "WaitTime") + " segundos"));
                    break;
                case "CancelGetCard":
                    r = Resultado(-1, abierta == "GetCard" ? "Lectura cancelada" : "No hay lectura en curso");
                    break;
                case "BatchClose":
                    r = Ocupada() ?? Abrir(tipo, Resultado(-1, "Lote cerrado: 0 transacciones"));
                    break;
                case "ConfirmTransaction":
                    r = Resultado(-1, abierta == null ? "No hay operación abierta" : abierta + " confirmada");
                    abierta = null;
                    break;
                default:
                    Send(ctx, 400, "application/json", Resultado(99, "Operación no soportada: " + tipo));
                    return;
            }
            Send(ctx, 200, "application/json", "{\"TransactionResponseType\":\"" + tipo + "\"," + r.Substring(1));
        }

        // A plain value of the request's JSON (a string without escapes, or a number).
        static string Campo(string pedido, string nombre) => Regex.Match(pedido, "\"" + nombre + "\"\\s*:\\s*\"?([^\",}]*)").Groups[1].Value;

        // Another operation is waiting for the till's confirmation.
        string Ocupada() => abierta == null ? null : Resultado(2, "Terminal ocupada: " + abierta + " sin confirmar");

        string Abrir(string operacion, string r)
        {
            abierta = operacion;
            return r;
        }

        static string Resultado(int codigo, string mensaje) => "{\"ResultCode\":" + codigo + ",\"ResultMessage\":\"" + mensaje + "\"}";
    }
}

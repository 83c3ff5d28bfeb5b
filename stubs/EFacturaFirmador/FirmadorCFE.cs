// Stand-in for the eFactura signing daemon (agentodoscfe.exe) that IxdeNix (007) relies on when FE_PATH_FIRMADOR is
// empty: it watches table FEFactura of the eFactura database for the company's documents not yet signed, numbers
// each one from the company's CAE range of its CFE type (table CAES, CAEUAS the last number used), and writes the
// signature back (series, number, state FS = signed and waiting for the tax office, security code, QR link, CAE
// data); with no range left it marks the document ER "no existe CAE disponible".
using System;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace MileLio.Stubs
{
    public class FirmadorCFE : IDisposable
    {
        readonly string connectionString;
        readonly int empresaId;
        volatile bool activo = true;

        /// <summary>Signs the documents of one eFactura company every 200 ms.</summary>
        public FirmadorCFE(string connectionString, int empresaId)
        {
            this.connectionString = connectionString; this.empresaId = empresaId;
            new Thread(() => { while (activo) { try { FirmarPendientes(); } catch (Exception ex) { Console.Error.WriteLine(ex.Message); } Thread.Sleep(200); } }) { IsBackground = true }.Start();
        }

        void FirmarPendientes()
        {
            using (var con = new SqlConnection(connectionString))
            {
                con.Open();
                var pendientes = new System.Collections.Generic.List<Tuple<long, DateTime, short>>();
                var cmd = new SqlCommand("SELECT FECabId, FEFechaAlta, FEIDDocTipoCFE FROM FEFactura WHERE EmpresaId = @e AND (FECabEstadoFactura IS NULL OR FECabEstadoFactura = 'PF')", con);
                cmd.Parameters.AddWithValue("@e", empresaId);
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) pendientes.Add(Tuple.Create(r.GetInt64(0), r.GetDateTime(1), r.GetInt16(2)));
                foreach (var p in pendientes)
                    Firmar(con, p.Item1, p.Item2, p.Item3);
            }
        }

        void Firmar(SqlConnection con, long id, DateTime alta, short tipo)
        {
            var rango = new SqlCommand("SELECT TOP 1 CAERucE, CAESerie, CAEDNro, CAEHNro, CAENA, CAEFVD, CAEUAS FROM CAES WHERE EmpresaID = @e AND CAETCFE = @t AND CAEFVD > GETDATE() AND CAEUAS < CAEHNro ORDER BY CAEFVD, CAEDNro", con);
            rango.Parameters.AddWithValue("@e", empresaId);
            rango.Parameters.AddWithValue("@t", (int)tipo);
            string ruc = null, serie = null; long desde = 0, hasta = 0, na = 0, uas = 0; DateTime vence = DateTime.MinValue;
            using (var r = rango.ExecuteReader())
                if (r.Read()) { ruc = r.GetString(0); serie = r.GetString(1); desde = r.GetInt32(2); hasta = r.GetInt32(3); na = r.GetInt64(4); vence = r.GetDateTime(5); uas = r.GetInt32(6); }

            var doc = new SqlCommand { Connection = con };
            doc.Parameters.AddWithValue("@e", empresaId);
            doc.Parameters.AddWithValue("@id", id);
            doc.Parameters.AddWithValue("@alta", alta);
            if (serie == null)
            {
                doc.CommandText = "UPDATE FEFactura SET FECabEstadoFactura = 'ER', FEError = 'no existe CAE disponible' WHERE EmpresaId = @e AND FECabId = @id AND FEFechaAlta = @alta";
                doc.ExecuteNonQuery();
                return;
            }
            var numero = uas == 0 ? desde : uas + 1;
            var usado = new SqlCommand("UPDATE CAES SET CAEUAS = @n WHERE EmpresaID = @e AND CAERucE = @ruc AND CAETCFE = @t AND CAESerie = @s AND CAEDNro = @d", con);
            usado.Parameters.AddWithValue("@n", numero);
            usado.Parameters.AddWithValue("@e", empresaId);
            usado.Parameters.AddWithValue("@ruc", ruc);
            usado.Parameters.AddWithValue("@t", (int)tipo);
            usado.Parameters.AddWithValue("@s", serie);
            usado.Parameters.AddWithValue("@d", desde);
            usado.ExecuteNonQuery();

            // the security code is the start of the document's hash, as printed on the invoice
            string hash;
            using (var sha = SHA1.Create())
                hash = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes($"{ruc}|{tipo}|{serie}|{numero}|{na}")));
            doc.CommandText = "UPDATE FEFactura SET FEIDDocSerie = @s, FEIDDocNro = @n, FECabEstadoFactura = 'FS', FEError = NULL, FEHash = @h, FEQRLink = @qr, FECabTmstFirma = GETDATE(), "
                + "FECAEFVD = @vence, FECAEDnro = @desde, FECAEHnro = @hasta, FECAENA = @na WHERE EmpresaId = @e AND FECabId = @id AND FEFechaAlta = @alta";
            doc.Parameters.AddWithValue("@s", serie);
            doc.Parameters.AddWithValue("@n", (int)numero);
            doc.Parameters.AddWithValue("@h", hash.Substring(0, 6));
            doc.Parameters.AddWithValue("@qr", $"http://127.0.0.1/consultaQR/cfe?{ruc},{tipo},{serie},{numero}");
            doc.Parameters.AddWithValue("@vence", vence);
            doc.Parameters.AddWithValue("@desde", (int)desde);
            doc.Parameters.AddWithValue("@hasta", (int)hasta);
            doc.Parameters.AddWithValue("@na", (decimal)na);
            doc.ExecuteNonQuery();
        }

        public void Dispose() => activo = false;

        /// <summary>EFacturaFirmador.exe connectionString empresaId: signs until the process is stopped.</summary>
        static void Main(string[] args)
        {
            using (new FirmadorCFE(args[0], int.Parse(args[1])))
                Thread.Sleep(Timeout.Infinite);
        }
    }
}

/*
 * Gathers a client's invoices for selection (optionally only those with a pending amount) from the
 * local database, the central server, or both, and reads stored pending balances per client. For a
 * server connection on a branch database, local invoices load first and server invoices second.
 * Then every local invoice also found on the server must have the same pending amount, or the call
 * fails. The result is the local list plus server invoices whose IDs are not local. Without a
 * branch database only the server list is returned.
 */
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Security.Principal;
using MileLio.Commons.Exceptions;
using System.Data.Entity.Infrastructure;
using MileLio.Common.BL.Utils;
using System.Data.Entity.Core.Objects;
using System.Data.Entity;
using MileLio.Commons;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        public List<FacturaSelectionData> GetFacturasPendientesFromCliente(Cliente Cliente, TipoConexion tipoConexion, bool SoloPendientes, Moneda MonedaSelected = null)
        {
            List<FacturaSelectionData> facturas = new List<FacturaSelectionData>();
            List<FacturaSelectionData> facturasFromServer = new List<FacturaSelectionData>();
            if ((tipoConexion == TipoConexion.Servidor))
            {
                // Decides whether local invoices are also loaded and checked against the server;
                // when false, facturas stays empty and the result is just the server list.
                bool TraerSaldosServidor = EsSucursalDB();
                if (TraerSaldosServidor)
                {
                    try
                    {
                        LogHelper.LogFacturacionMessage("Comienza la carga de los vencimiento de facturas desde Conexión local");
                        // Called without a connection type, which the log lines treat as the local
                        // read.
                        facturas = GetFacturas(tipo: null, facturaID: null, aperturaID: null, suspendidas: false, moneda: MonedaSelected, cliente: Cliente, soloPendendientesDePago: SoloPendientes);
                        LogHelper.LogFacturacionMessage("Vencimientos Cargados desde: Conexión local");
                    }
                    catch(Exception ex)
                    {
                        // Only the original message text is carried into the BusinessException.
                        throw new BusinessException("Error al obtener las Facturas desde Conexión Local" + Environment.NewLine + StringUtils.FormatString("{0}", ex.Message));
                    }
                }

                try
                {
                    LogHelper.LogFacturacionMessage(StringUtils.FormatString("Comienza la carga de los vencimiento de facturas desde el Servidor. Es SucursalDB: {0}", TraerSaldosServidor));
                    facturasFromServer = GetFacturas(tipo: null, facturaID: null, aperturaID: null, suspendidas: false, moneda: MonedaSelected, cliente: Cliente, soloPendendientesDePago: SoloPendientes, tipoConexion: TipoConexion.Servidor);
                    LogHelper.LogFacturacionMessage(StringUtils.FormatString("Vencimientos Cargados desde: Servidor. Es SucursalDB: {0}", TraerSaldosServidor));
                }
                catch(Exception ex)
                {
                    // Tagged SERVIDOR_COMUNICACION so callers can tell a central server failure
                    // apart from other business errors.
                    throw new BusinessException("Error al obtener las Facturas del Servidor Central" + Environment.NewLine + StringUtils.FormatString("{0}", ex.Message), ExceptionType.SERVIDOR_COMUNICACION);
                }
                //Control de Saldos
                if (TraerSaldosServidor)
                {
                    LogHelper.LogFacturacionMessage(StringUtils.FormatString("CONTROL DE SALDOS:Comienza la carga de los vencimiento de facturas desde el Servidor. Es SucursalDB: {0}", TraerSaldosServidor));

                    // Re-reads from the server by the local IDs instead of reusing
                    // facturasFromServer, so every local invoice is compared even if the
                    // server-side filters would drop it; ToDictionary throws if an ID repeats.
                    var facturasFromServer2 = GetFacturas(facturas.Select(x => x.ID).ToList(), TipoConexion.Servidor).ToDictionary(x => x.ID);
                    LogHelper.LogFacturacionMessage(StringUtils.FormatString("CONTROL DE SALDOS: Vencimientos Cargados desde: Servidor. Es SucursalDB: {0}", TraerSaldosServidor));
                    foreach (var fact in facturas)
                    {
                        FacturaSelectionData fact2 = null;
                        // Local invoices the server does not know are skipped, not treated as
                        // mismatches.
                        if (facturasFromServer2.TryGetValue(fact.ID, out fact2))
                        {
                            // Nullable comparison: null against a value counts as different, two
                            // nulls are equal. Example: local 100, server 80 stops the whole load
                            // and asks for a sync.
                            if (fact.ImportePendiente != fact2.ImportePendiente)
                                throw new BusinessException(StringUtils.FormatString("El importe Pendiente de la factura ID: {0} en la base local es {1} y en el servidor {2}\r\n Sincronice y vuelva a comenzar el proceso.", fact.ID, fact.ImportePendiente.GetValueOrDefault(), fact2.ImportePendiente.GetValueOrDefault()), ExceptionType.ERROR);
                        }
                    }
                }
                // Example: local IDs {1, 2}, server IDs {2, 3} give fromServer {3}, so the result
                // holds 1 and 2 from the local copy plus 3 from the server.
                var fromServer = facturasFromServer.Where(x => !facturas.Select(y => y.ID).Contains(x.ID)).ToList();
                return facturas.Union(fromServer).ToList();
            }
            else if ((tipoConexion == TipoConexion.Local))
            {
                facturas = GetFacturas(tipo: null, facturaID: null, aperturaID: null, suspendidas: false, moneda: MonedaSelected, cliente: Cliente, soloPendendientesDePago: SoloPendientes);
            }
            else
            {
                // Reached for any TipoConexion value other than Servidor or Local.
                throw new ErrorDeProgramacionException("Nunca debería llegar aca. La conexión solo es local o servidor");
            }

            return facturas;
        }

        public List<SaldosPendientesCliente> GetSaldosCalculadosPendientesFromCliente(EntityID<Cliente> IDCliente)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // One row per stored calculation for the client, with the currency given by
                    // its symbol and a null DEUDA read as 0; ToList runs the query before the
                    // context is disposed.
                    return ctx.SaldosCalculadosSet.Where(x => x.IDCliente == IDCliente.ID).Select(x =>
                    new SaldosPendientesCliente()
                    {
                        Fecha = x.FechaCalculo,
                        Moneda = x.Moneda.Simbolo,
                        ImportePendiente =  x.DEUDA ?? 0
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including connection errors, is translated by BLExceptionHandler
                // before reaching the caller.
                throw BLExceptionHandler.HandleException(ex);
            }
        }


    }
}

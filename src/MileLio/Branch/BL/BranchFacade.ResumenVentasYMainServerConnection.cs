/*
 * Supplies branch queries and a facade variant bound to a main server. The queries find suspended
 * invoices whose web orders on the main server are not finished, list temporary invoices, and
 * build a sales summary for the facade's company and branch. The subclass keeps the main-server
 * connection string in a static property shared by every instance. Its constructors write that
 * property, and its context factory and connection-string getter read it. When the property is
 * empty it is loaded from PropertiesManager on first use.
 */
using MileLio.Common.BL;
using MileLio.Server.BL.Model;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL.Model.ReportsDTO;
using System.Collections.Generic;
using System;
using System.Data.Entity.SqlServer;
using System.Data.Entity.Validation;
using System.Data.Entity.Core.Objects;
using System.Linq.Expressions;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Transactions;
using System.Linq;
using System.Data.Entity;

namespace MileLio.Branch.BL
{
    public partial class BranchFacade : CommonFacade
    {
        /// <summary>
        /// Null or empty input returns an empty list with no database round trip. Otherwise one
        /// query runs against the main server. It keeps orders whose invoice is among the given
        /// IDs, is still suspended, belongs to this branch and whose order state is not FINALIZADA.
        /// It returns the invoice IDs without Distinct, so an invoice with two such orders appears
        /// twice.
        /// </summary>
        private List<long> FacturasOMSSuspendidasSinFinalizar(List<Factura> facturasSuspendidas)
        {
            try
            {
                var res = new List<long>();
                if (facturasSuspendidas == null)
                    return res;
                if (facturasSuspendidas.Count() == 0)
                    return res;
                List<long> ids = new List<long>();
                using (var ctx = CreateEmptyContext(GetMainServerConnectionString()))
                {
                    var idsfacturasSuspendidas = facturasSuspendidas.Select(x => x.IDDocumento);
                    // The local ID sequence is turned into a SQL IN list, so the query cost grows
                    // with the number of suspended invoices passed in.
                    ids = ctx.EmptyOrdenWebSet.Include(x => x.Factura).Where(x => idsfacturasSuspendidas.Contains(x.IDFactura)).Where(x => x.Factura.Suspendida && x.Factura.IDSucursal == this.Sucursal.IDSucursal && x.Estado != (int)OrdenWebEstado.FINALIZADA).Select(x => x.IDFactura).ToList();
                }
                return ids;
            }
            catch (Exception e)
            {
                // The exception is passed to BLExceptionHandler and whatever it returns is thrown,
                // which the other methods here repeat.
                throw MileLio.Common.BL.Utils.BLExceptionHandler.HandleException(e);
            }
        }

        public List<Factura> GetFacturasTemporales(bool soloDePosActual)
        {
            try
            {
                // ReadUncommitted lets the read see rows other transactions have not yet
                // committed. Locks held by writers then do not block it.
                using (new TransactionScope(TransactionScopeOption.Required, new System.Transactions.TransactionOptions { IsolationLevel = System.Transactions.IsolationLevel.ReadUncommitted }))
                using (var ctx = CreateNewContext())
                {
                    var mgr = new FacturacionMgr(ctx, CallerUser, Sucursal, Pos);
                    return mgr.GetFacturasTemporales(soloDePosActual);
                }
            }
            catch (Exception e)
            {
                throw MileLio.Common.BL.Utils.BLExceptionHandler.HandleException(e);
            }
        }

        public List<RptResumenVentas> GetResumenVentas(DateTime fechaDesde, DateTime? fechaHasta, bool convertToMonedaLocal)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var facmgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The summary covers only the facade's single company and its current branch.
                    return facmgr.GetResumenVentas(new List<long> { Empresa.IDEmpresa }, fechaDesde, fechaHasta, convertToMonedaLocal, sucursal: Sucursal.GetEntityID());
                }
            }
            catch (Exception e)
            {
                throw MileLio.Common.BL.Utils.BLExceptionHandler.HandleException(e);
            }
        }
    }
    public class BranchFacadeMainServerConnection : BranchFacade
    {
        protected static string MainServerConnectionString { get; set; }

        public BranchFacadeMainServerConnection(string usuario, string password, EntityID<Sucursal> sucursalID, EntityID<POS> posID, bool log = true, string connectionString = null, bool forceMainServerConnection = true)
            : base(usuario, password, sucursalID, posID, log: log, connectionString: connectionString, forceMainServerConnection: forceMainServerConnection)
        {
            try
            {
                // The property is static, so the last constructed instance sets the string for all
                // instances. A null argument stores null, which makes the next GetConectionString
                // call reload it from configuration.
                MainServerConnectionString = connectionString;
            }
            catch (Exception e)
            {
                throw MileLio.Common.BL.Utils.BLExceptionHandler.HandleException(e);
            }
        }
        public BranchFacadeMainServerConnection(EntityID<Usuario> usuario, EntityID<Sucursal> sucursal, EntityID<POS> pos, bool log = true, string connectionString = null)
            : base(usuario, sucursal, pos, log: log, connectionString: connectionString, forceMainServerConnection: true)
        {
            try
            {
                MainServerConnectionString = connectionString;
            }
            catch (Exception e)
            {
                throw MileLio.Common.BL.Utils.BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// A null argument goes through CreateEmptyContext's fallback chain. The 20-second command
        /// timeout applies only when a non-blank string is passed explicitly. The caller, company,
        /// branch and POS are copied onto the context.
        /// </summary>
        protected override MileLioEntities CreateNewContext(string connectionString = null)
        {
            MileLioEntities ctx = CreateEmptyContext(connectionString);
            if (!StringUtils.IsNullOrWhiteSpace(connectionString))
            {
                ctx.CommandTimeout = 20;
            }
            ctx.CallerUser = this.CallerUser;
            ctx.Empresa = this.Empresa;
            ctx.Sucursal = this.Sucursal;
            ctx.POS = this.Pos;
            return ctx;
        }
        protected override string GetMainServerConnectionString()
        {
            return MainServerConnectionString;
        }

        /// <summary>
        /// The connection string is resolved in order: argument, stored static string,
        /// configuration. If all are null, the parameterless constructor uses the model's default
        /// connection.
        /// </summary>
        public static MileLio.Entities.MileLioEntities CreateEmptyContext(string connectionString = null)
        {
            if (connectionString == null)
                connectionString = GetConectionString();
            if (connectionString == null)
                return new MileLio.Entities.MileLioEntities();
            return new MileLio.Entities.MileLioEntities(connectionString);
        }
        /// <summary>
        /// The configuration value is cached into the shared property the first time the property
        /// is empty.
        /// </summary>
        public static string GetConectionString()
        {
            if (string.IsNullOrEmpty(MainServerConnectionString))
            {
                MainServerConnectionString = MileLio.Commons.Utils.PropertiesManager.GetConnectionString();
            }
            return MainServerConnectionString;
        }
    }
}

using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MileLio.Branch.BL
{
    internal class ConfiguracionMgr : BranchBLManager
    {
        [System.Diagnostics.DebuggerStepThrough]
        internal ConfiguracionMgr(MileLioEntities context, Usuario callerUser, Sucursal sucursal, POS pos)
            : base(context, callerUser, sucursal, pos)
        { }

        /// <summary>
        /// Registers of the current branch, sorted by name.
        /// </summary>
        internal List<MileLio.Entities.Caja> GetAllCajasDeSucursal()
        {
            return Context.CajaSet.Where(x => x.IDSucursal == Sucursal.IDSucursal).OrderBy(x=>x.NombreCaja).ToList();
        }
        /// <summary>
        /// Returns null when no identification is registered for the prefix.
        /// </summary>
        internal IdentificacionTarjetaBanco CheckBINTarjeta(string bin)
        {
            return Context.IdentificacionTarjetaBancoSet.Where(x => x.BINTarjeta == bin).FirstOrDefault();
        }
        internal void SaveIdentificacionTarjetaBanco(EntityID<Banco> banco, EntityID<TarjetaCredito> tarjeta, EntityID<Pais> pais, string bin, int largoNumero)
        {
            if (banco == null)
                throw new ArgumentNullException("banco");
            if (tarjeta == null)
                throw new ArgumentNullException("tarjeta");
            if (pais == null)
                throw new ArgumentNullException("pais");

                // A new identification is always built here, so saving a prefix that is already
                // registered is not merged with the existing row.
                IdentificacionTarjetaBanco identificacion = new IdentificacionTarjetaBanco()
                {
                    BINTarjeta = bin,
                    LargoNumero = largoNumero,
                    IDBanco = banco.ID,
                    IDTarjetaCredito = tarjeta.ID,
                    IDPais = pais.ID
                };
                Context.ApplyChanges(identificacion);
        }
        /// <summary>
        /// Runs the post-snapshot script once per database. The flag is written only after the
        /// script succeeds, so a failed run is retried on the next call.
        /// </summary>
        internal void FinishConfigDBIfNeeded()
        {
            string value = Context.GetConfigurationDBValue("POSTSNAPSHOT_EJECUTADO");

            //si estos cambios ya fueron aplicados no hay nada por hacer
            if ((value != null) && StringUtils.EqualsIgnoreCase(value, "S"))
                return;

            ExecutePostSnapshotScript();

            //cambios hechos
            Context.SetConfigurationDBValue("POSTSNAPSHOT_EJECUTADO", "S");
        }
        private void ExecutePostSnapshotScript()
        {
            string scriptFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PostSnapshotScript.sql");
            string scriptContent = System.IO.File.ReadAllText(scriptFile);

            // Splits on lines that hold only GO, in any letter case. GO is a batch separator for
            // client tools and is not sent to the server, so each batch runs as its own command.
            string[] commands = System.Text.RegularExpressions.Regex.Split(scriptContent, "^\\s*GO\\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            foreach (var command in commands)
            {
                // Blank chunks, such as text after a trailing GO, are skipped.
                if (command.Trim() != "")
                    Context.ExecuteStoreCommand(command);
            }
        }
        /// <summary>
        /// Periodic upkeep driven by dates kept in the configuration table. A force value of true
        /// runs every step whatever those dates say.
        /// </summary>
        internal void DoDBMaintenanceIfNeeded(bool force, Func<Dictionary<string, Tuple<string, string>>> sincroControl = null)
        {
            //CATEGORIAS
            //si es nulo o hace mas de cierta cantidad de dias que se ejecuto se vuelcan los cambios
            int diasAguinaldo = 1;
            // A missing or unreadable date counts as never run. With a limit of 1 day, a date of
            // two days ago (2 > 1) triggers the rebuild, but yesterday (1) does not.
            DateTime? aguinaldo = DateTimeUtil.ParseDayMonthYear(Context.GetConfigurationDBValue("CATEGORIAS_TABLES_LAST_EXEC"));
            // The date is saved before the stock is regenerated, so if that step fails, the next
            // call waits for the period to pass again.
            if (force || (!aguinaldo.HasValue) || DateTime.Today.Subtract(aguinaldo.Value).TotalDays > diasAguinaldo)
            {
                //Crea las tablas de categorias
                new MileLio.Common.BL.ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).CreateCategoriasTables();

                //actualiza la configuracion
                Context.SetConfigurationDBValue("CATEGORIAS_TABLES_LAST_EXEC", string.Format("{0:dd/MM/yy}", DateTime.Today));

                //Actualiza la tabla de Stock a partir de remitos y facturas
                new MileLio.Common.BL.ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).RegenerateStock();
            }

            //INDICES DE LA BD
            //si es nulo o hace mas de cierta cantidad de dias que se ejecuto el reindexado se ejecuta
            int diasBackup = 15;
            // Same dd/MM/yy date format as above. The reindex runs once more than 15 days have
            // passed, so 16 days after the last run.
            DateTime? lastBackup = DateTimeUtil.ParseDayMonthYear(Context.GetConfigurationDBValue("INDEXES_LAST_REBUILD"));
            if (force || (!lastBackup.HasValue) || DateTime.Today.Subtract(lastBackup.Value).TotalDays > diasBackup)
            {
                try
                {
                    //NOTA: es necesario usar todo el contexto para que no pierda las cosas comprometidas en todo el contexto
                    var cbmgr = new MileLio.Common.BL.ConfiguracionCommonMgr(Context, this.CallerUser, Empresa, Sucursal);
                    // The shared context is used so the reindex keeps the changes already pending
                    // in it.
                    cbmgr.ReIndex(showException: force);

                    // The date is stored only after the reindex completes, so a failed reindex is
                    // tried again on the next call.
                    Context.SetConfigurationDBValue("INDEXES_LAST_REBUILD", string.Format("{0:dd/MM/yy}", DateTime.Today));
                }
                catch
                {
                    throw;
                }

                // Si fue dado el control de syncro, se lo reanuda.
                if (sincroControl != null)
                {
                    // Synchronization is resumed only when the reindex step ran and did not throw.
                    sincroControl();
                }
            }
        }
    }
}

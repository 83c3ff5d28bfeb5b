using System;
using System.Data.Entity;
using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Commons;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions;
using System.Data.Entity.Core.Objects;



namespace MileLio.Common.BL.Utils
{
    /// <summary>
    /// Esta clase permite usar el mismo context para todas las query sin que el usuario tenga que preocuparse por ello
    /// </summary>
    public class QueryHelper : IDisposable
    {
        //Context necesario para poder hacer las consultas que no son load-on-demand
        MileLioEntities Context { get; set; }
        /// <summary>
        /// The context is created lazily, once per helper. Each call replaces CallerUser, so the
        /// last caller's user wins.
        /// </summary>
        public MileLioEntities GetContext(Usuario callerUser = null)
        {
            if (Context == null)
            {
                Context = CommonFacade.CreateEmptyContext(null);
                Context.SavingChanges += Context_SavingChanges;
            }

            Context.CallerUser = callerUser;

            return Context;
        }

        /// <summary>
        /// Disposes the current context first. With a null connection string it falls back to the
        /// default lazily built context.
        /// </summary>
        public void SetMainServerContext(string mainServerConnectionString, Usuario callerUser = null)
        {
            Dispose();

            if (mainServerConnectionString != null)
            {
                Context = new MileLioEntities(mainServerConnectionString);
            }
            else
            {
                Context = GetContext(callerUser);
            }

            // In the null branch, GetContext already attached the handler, so it is attached twice
            // here; Dispose removes only one of them.
            Context.SavingChanges += Context_SavingChanges;
        }

        /// <summary>
        /// Probar si el Queryhelper le hacian save();
        /// </summary>
        private void Context_SavingChanges(object sender, EventArgs e)
        {
            // Any SaveChanges on this context fails on purpose, which keeps the helper read-only.
            throw new ErrorDeProgramacionException("No se puede hacer save del context perteneciente a un QueryHelper");
        }
        /// <summary>
        /// Re-crea todo el context y las clases y objetos que depende de él.
        /// No mantiene el User
        /// </summary>
        public void ReCreateContext()
        {
            // Dispose already sets Context to null on success. This line also clears it when
            // disposal threw and the error was only logged.
            Dispose();
            Context = null;
        }


        /// <summary>
        /// Des hace las sets los eventos. Llama al Dispose del Context si creo uno nuevo.
        /// Vuelve a poner en null el Context.
        /// </summary>
        public void Dispose()
        {
            //Si se creo el context en la clase
            if (Context != null)
            {
                try
                {
                    Context.SavingChanges -= Context_SavingChanges;

                    Context.Dispose();
                    Context = null;
                }
                catch (Exception ex)
                {
                    LogHelper.LogUnhandledException(ex);
                }
            }
        }
    }
}

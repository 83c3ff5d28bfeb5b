/*
 * Finds gadget implementations at run time. It asks ConfiguracionCommonMgr for the extension types
 * that implement IGadget, creates each one through reflection, and keeps those whose GadgetType
 * matches the request or is ANY. GetAllAvailableGadgets returns every match, while GetGadget
 * searches for one gadget ID and returns it or null. Any failure during discovery or construction
 * surfaces as a BusinessException.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;

#endregion

namespace MileLio.Common.BL
{
    public class GadgetCommonMgr : BLManager
    {
        #region Constructors

        /// <summary>
        /// Crea una nueva instancia de GadgetCommonMgr
        /// </summary>
        /// <param name="context">Contexto de Entities.</param>
        /// <param name="callerUser">Usuario que llama.</param>
        /// <param name="empresa">Empresa actual.</param>
        /// <param name="sucursal">Sucursal actual.</param>
        [System.Diagnostics.DebuggerStepThrough]
        public GadgetCommonMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
        }

        #endregion

        #region Public methods

        public IGadget GetGadget(GadgetType gadgetType, long implGadget, POS pos)
        {
            return GetGadgetPrivate(gadgetType, implGadget, Empresa, Sucursal, CallerUser, pos).FirstOrDefault();
        }

        public List<IGadget> GetAllAvailableGadgets(GadgetType gadgetType, POS pos)
        {
            return GetGadgetPrivate(gadgetType, null, Empresa, Sucursal, CallerUser, pos);
        }

        #endregion


        #region Private Methods

        private List<IGadget> GetGadgetPrivate(GadgetType gadetType, long? id, Empresa empresa, Sucursal sucursal, Usuario usuario, POS pos = null)
        {
            var result = new List<IGadget>();
            try
            {
                var configmgr = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);
                // A null list from the configuration manager is treated as no extensions, which
                // gives an empty result.
                var allTypes = configmgr.GetExtensionesTypes(typeof(IGadget)) ?? new List<Type>();
                foreach (var type in allTypes)
                {
                    if (type.Name.Equals("GadgetBase"))
                    {
                        continue;
                    }

                    // Each type needs a public constructor taking exactly (Empresa, Sucursal, POS,
                    // Usuario, bool). If it has none, GetConstructor yields null and the call
                    // throws, which ends up in the catch below.
                    var gadget = (IGadget)type.GetConstructor(new[] { typeof(Empresa), typeof(Sucursal), typeof(POS), typeof(Usuario), typeof(bool) }).Invoke(new object[] { empresa, sucursal, pos, usuario, false });
                    var gadgetType = (GadgetType)(type.GetProperty("GadgetType")).GetValue(gadget, null);
                    // Example: a request for Branch keeps a gadget that reports Branch or ANY and
                    // skips one that reports EscritorioServer.
                    if (gadgetType != gadetType && gadgetType != GadgetType.ANY)
                    {
                        continue;
                    }

                    if (!id.HasValue)
                    {
                        result.Add(gadget);
                        continue;
                    }

                    // The search stops at the first gadget whose GadgetID equals id, so later
                    // types are never constructed. With no match the list stays empty and
                    // GetGadget returns null.
                    if (gadget.GadgetID == id)
                    {
                        return new List<IGadget>(new[] { gadget });
                    }

                }
            }
            catch (Exception ex)
            {
                // Every exception from the loop, reflection errors included, is rethrown as an
                // ERROR BusinessException. It is built from the message ResourceHelper gives for
                // the key GetGadgetException together with the caught exception.
                throw new BusinessException(ResourceHelper.GetExceptionMsg("GetGadgetException"), ex, ExceptionType.ERROR);
            }


            return result;
        }

        #endregion Private Methods
    }
}

/*
 * Branch-side gadget facade. It builds a BranchFacade from the IDs of the user, branch and POS,
 * and forwards queries to it with the current branch's ID.
 */
using System.Collections.Generic;
using System.Diagnostics;
using MileLio.Common.BL;
using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Server.BL.Model.ReportsDTO;

namespace MileLio.Branch.BL
{
    public class GadgetBranchFacade : GadgetCommonFacade
    {
        /// <summary>
        /// The as-cast returns null if the base facade is not a BranchFacade.
        /// </summary>
        private BranchFacade Facade { get { return base.Facade as BranchFacade; } }

        [DebuggerStepThrough]
        public GadgetBranchFacade(Usuario usuario, Sucursal sucursal, POS pos)
            : base(usuario, sucursal, sucursal.Empresa, false, pos: pos)
        {
            // The ID-only facade for this user, branch and POS.
            base.Facade = new BranchFacade(usuario.GetEntityID(), sucursal.GetEntityID(), pos.GetEntityID());
        }
        
        /// <summary>
        /// Returns the branch's current objectives; includeObjetivoDiario selects whether the daily
        /// one is added.
        /// </summary>
        public List<RptObjetivoSucursal> GetObjetivosActualesSucursal(bool includeObjetivoDiario)
        {
            return Facade.GetObjetivosActualesSucursal(Sucursal.GetEntityID(), includeObjetivoDiario);
        }
    }
}

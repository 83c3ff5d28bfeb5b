/*
 * Base for branch-level business managers, which adds a point of sale to the shared manager and
 * refuses construction without a branch and a point of sale.
 */
using MileLio.Commons.Exceptions;
using MileLio.Entities;
using System.Data.Entity;

namespace MileLio.Branch.BL
{
    public abstract class BranchBLManager : MileLio.Common.BL.BLManager
    {
        protected POS Pos { get; set; }


        /// <summary>
        /// The null-conditional lets a missing branch reach the base constructor as a null company
        /// instead of throwing there, so the check below reports it.
        /// </summary>
        public BranchBLManager(MileLioEntities context, Usuario usuario, Sucursal sucursal, POS pos)
            : base(context, usuario, sucursal?.Empresa, sucursal)
        {
            this.Pos = pos;

            // Checks this.Sucursal as set by the base constructor, so a branch is required before
            // use.
            if (this.Sucursal == null)
            {
                throw new ErrorDeProgramacionException("NO SE SETEO LA SUCURSAL EN EL MANAGER");
            }
            // Pos is assigned first, so once construction succeeds, subclasses start with a
            // non-null Pos.
            if (this.Pos == null)
            {
                throw new ErrorDeProgramacionException("NO SE SETEO EL POS EN EL MANAGER");
            }
        }

    }

}

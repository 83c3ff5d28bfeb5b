/*
 * Description:		Common Facade used by every BL.
 * 
 */


using MileLio.Commons.Exceptions;
 
namespace MileLio.Common.BL
{   
    using MileLio.Commons;
    using MileLio.Common.BL.Utils;
    using MileLio.Entities;
    using MileLio.Commons.Interfaces;
    using System.Data.Entity;
    public partial class CommonFacade 
    {
        #region Properties
        /// <summary>
        /// Passed, with Empresa and Sucursal, into every manager these facade methods construct, so
        /// set them before calling.
        /// </summary>
        public Usuario CallerUser { get; set; }




        public Empresa Empresa { get; set; }

        /// <summary>
        /// GetGrupoComisionesSucursal calls GetEntityID on it, so it must be non-null there.
        /// </summary>
        public Sucursal Sucursal { get; set; }

        #endregion



    }
}

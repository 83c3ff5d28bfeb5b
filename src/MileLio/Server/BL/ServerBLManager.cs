/*
 * Abstract base for server-side business managers; it only passes the entity context, user,
 * company and branch on to BLManager.
 */
using MileLio.Entities;
using MileLio.Common.BL;

namespace MileLio.Server.BL
{
    internal abstract class ServerBLManager : BLManager
    {
        [System.Diagnostics.DebuggerStepThrough]
        internal ServerBLManager(MileLioEntities context, Usuario usuario, Empresa empresa, Sucursal sucursal)
            : base (context, usuario, empresa, sucursal)
        {
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Server.BL
{
    /// <summary>
    /// Server-side client jobs.
    /// </summary>
    internal class ClienteMgr : ServerBLManager
    {
        [System.Diagnostics.DebuggerStepThrough]
        internal ClienteMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
        }

        /// <summary>
        /// Loyalty cards, not deleted, of the card type and retail client given, with points within
        /// the bounds given (a null filter or bound is not applied), and the sum of their points.
        /// </summary>
        internal Tuple<List<FidelizacionClienteSelectionData>, decimal> GetFidelizacionesClientes(EntityID<TarjetaFidelizacion> idTarjetaFidelizacion, EntityID<ClienteRetail> idClienteRetail, decimal? puntosDesde, decimal? puntosHasta)
        {
            var query = Context.FidelizacionClienteSet.Where(x => !x.Borrado);

            if (idTarjetaFidelizacion != null)
                query = query.Where(x => x.IDTarjetaFidelizacion == idTarjetaFidelizacion.ID);
            if (idClienteRetail != null)
                query = query.Where(x => x.IDClienteRetail == idClienteRetail.ID);
            if (puntosDesde.HasValue)
                query = query.Where(x => x.Puntos >= puntosDesde.Value);
            if (puntosHasta.HasValue)
                query = query.Where(x => x.Puntos <= puntosHasta.Value);

            var fidelizaciones = query.Select(x => new FidelizacionClienteSelectionData
            {
                ID = x.IDFidelizacionCliente,
                NumeroTarjeta = x.Numero,
                Cliente = x.ClienteRetail.Nombre + " " + x.ClienteRetail.Apellido,
                Puntos = x.Puntos,
                Vencimiento = x.Vencimiento
            }).ToList();

            return Tuple.Create(fidelizaciones, fidelizaciones.Sum(x => x.Puntos));
        }
    }
}

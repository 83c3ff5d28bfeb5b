/*
 * Reads one customer's loyalty movements on one card, oldest first, and can start from a date. It
 * returns them as flat rows that the database builds in a single query. Each row carries the
 * company, branch, currency, invoice and card names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr
    {
        /// <summary>
        /// Loyalty points movements of the customer on the card, from the date when given, oldest
        /// first; the movement's points expire with the customer's card.
        /// </summary>
        public List<MovimientoFidelizacionSelectionData> GetMovimientosFidelizacionByCliente(EntityID<Cliente> cliente, EntityID<TarjetaFidelizacion> tarjetaFidelizacion, DateTime? fechaDesde)
        {
            // The IDs are copied into plain locals so that the query sends scalar parameters, not
            // the EntityID objects.
            long idCliente = cliente.ID, idTarjeta = tarjetaFidelizacion.ID;
            var q = Context.EmptyMovimientoFidelizacionSet.Where(x => x.IDCliente == idCliente && x.FidelizacionCliente.IDTarjetaFidelizacion == idTarjeta);
            // The bound is inclusive and compares the full date and time. With no date given, all
            // of the customer's movements on that card are returned.
            if (fechaDesde.HasValue) { var d = fechaDesde.Value; q = q.Where(x => x.Fecha >= d); }

            // The projection runs in the database. The cast to long? lets a movement with no
            // invoice give a null number instead of failing when the row is read.
            return q.OrderBy(x => x.Fecha).Select(x => new MovimientoFidelizacionSelectionData
            {
                ID = x.IDMovimientoFidelizacion,
                tTipoMovimiento = x.tTipoMovimiento,
                EmpresaNombre = x.Empresa.Nombre,
                IDCliente = x.IDCliente,
                ClienteRUT = x.Cliente.NumeroRegistroImpositivo,
                FullNombre = x.Cliente.FullNombre,
                Fecha = x.Fecha,
                FechaVencimiento = x.FidelizacionCliente.Vencimiento,
                IDSucursal = x.IDSucursal,
                Sucursal = x.Sucursal.Nombre,
                Moneda = x.Moneda.Nombre,
                MonedaSimbolo = x.Moneda.Simbolo,
                IDDocumento = x.IDDocumento,
                TipoDocumento = x.Factura.TipoDocumento.Nombre,
                SerieDocumento = x.Factura.SerieInterna,
                NroDocumento = (long?)x.Factura.NumeroInterno,
                IDTarjetaFidelizacion = x.FidelizacionCliente.IDTarjetaFidelizacion,
                NroTarjetaFidelizacion = x.FidelizacionCliente.Numero,
                NombreTarjetaFidelizacion = x.FidelizacionCliente.TarjetaFidelizacion.Nombre,
                ImporteConversion = x.ImporteConversion,
                Puntos = x.Puntos
            }).ToList();
        }
    }
}

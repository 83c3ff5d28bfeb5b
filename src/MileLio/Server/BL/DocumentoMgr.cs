/*
 * Builds Entity Framework queries for server-side document work: saving document types, listing
 * the company's vouchers, listing invoices and invoice lines for discount control, and setting or
 * clearing the discount-audit mark on one invoice. Each query method starts from a base set and
 * adds one Where per filter that is given. It then projects the rows inside the query, so the
 * filtering and totals run in the database. The save and audit methods only apply changes to the
 * Context passed to the constructor, and the caller must save that context afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using MileLio.Common.BL;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL.ParamObjects;

namespace MileLio.Server.BL
{
    /// <summary>
    /// Server-side document jobs: document types, vouchers and the discount control of invoices.
    /// </summary>
    internal class DocumentoMgr : ServerBLManager
    {
        /// <summary>
        /// The debugger steps over this constructor, which only hands the context, caller, company
        /// and branch to the base class.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        internal DocumentoMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
        }

        /// <summary>
        /// Adds the document type's changes to the context; the caller saves them.
        /// </summary>
        internal void SaveTipoDocumento(TipoDocumento e)
        {
            // Rejecting null here raises an ArgumentNullException that names e before the context
            // is touched.
            if (e == null)
                throw new ArgumentNullException("e");

            Context.ApplyChanges(e);
        }

        /// <summary>
        /// Vouchers of the company matching every filter given; a null filter is not applied. The
        /// dates are compared by day, and the form series and number match any printed form of
        /// the voucher.
        /// </summary>
        internal List<Vale> GetVales(long? id, EntityID<Sucursal> idSucursal, bool? utilizado, bool? cancelado, EntityID<Cliente> idCliente, DateTime? emisionDesde, DateTime? emisionHasta, DateTime? vencimientoDesde, DateTime? vencimientoHasta, string formularioSerie, long? formularioNumero)
        {
            // The Include calls load the branch, type, client and currency in the same query. The
            // company filter reads Empresa.IDEmpresa, so a logged Empresa is a precondition.
            var query = Context.EmptyValeSet.Include(x => x.Sucursal).Include(x => x.TipoDocumento).Include(x => x.Cliente).Include(x => x.Moneda)
                .Where(x => x.IDEmpresa == Empresa.IDEmpresa && !x.Borrado);

            if (id.HasValue)
                query = query.Where(x => x.IDDocumento == id.Value);
            if (idSucursal != null)
                query = query.Where(x => x.IDSucursal == idSucursal.ID);
            // true keeps vouchers with FechaUso set and false keeps those without it. The
            // cancelado filter below reads FechaCancelacion the same way.
            if (utilizado.HasValue)
                query = utilizado.Value ? query.Where(x => x.FechaUso != null) : query.Where(x => x.FechaUso == null);
            if (cancelado.HasValue)
                query = cancelado.Value ? query.Where(x => x.FechaCancelacion != null) : query.Where(x => x.FechaCancelacion == null);
            if (idCliente != null)
                query = query.Where(x => x.IDCliente == idCliente.ID);
            // The range is applied when either bound is given. The missing side widens, so with
            // only emisionDesde set the upper bound becomes the maximum date.
            if (emisionDesde.HasValue || emisionHasta.HasValue)
            {
                // A null bound becomes the minimum date here, and the maximum date on the next
                // line.
                DateTime desde = DateTimeUtil.GetDateFloorOrMinDate(emisionDesde);
                DateTime hasta = DateTimeUtil.GetDateCeilingOrMaxDate(emisionHasta);
                query = query.Where(x => x.FechaDocumento >= desde && x.FechaDocumento <= hasta);
            }
            if (vencimientoDesde.HasValue || vencimientoHasta.HasValue)
            {
                DateTime desde = DateTimeUtil.GetDateFloorOrMinDate(vencimientoDesde);
                DateTime hasta = DateTimeUtil.GetDateCeilingOrMaxDate(vencimientoHasta);
                query = query.Where(x => x.Vencimiento >= desde && x.Vencimiento <= hasta);
            }
            // A series that is empty or only whitespace applies no filter. Series and number use
            // separate Any checks, so a voucher whose series is on one form and whose number is on
            // another still matches.
            if (!string.IsNullOrWhiteSpace(formularioSerie))
                query = query.Where(x => x.Formularios.Any(f => f.SeriePreImp == formularioSerie));
            if (formularioNumero.HasValue)
                query = query.Where(x => x.Formularios.Any(f => f.NumeroPreImp == formularioNumero.Value));

            // Results come back oldest first by document date.
            return query.OrderBy(x => x.FechaDocumento).ToList();
        }

        /// <summary>
        /// Invoices of the period, not suspended, with their discounts. Each with... flag keeps the
        /// invoices that have that kind of discount; with several flags an invoice needs only one
        /// of them, and with none every invoice is listed. soloPendientesAuditar leaves out the
        /// invoices whose discount was already audited.
        /// </summary>
        internal List<ControlDescuentosPorDocumento> GetDocumentosForControlDescuentos(EntityID<Sucursal> sucursalID, DateTime? fechaDesde, DateTime? fechaHasta, bool soloPendientesAuditar, bool withDescuentoUsuario, bool withDescuentoPromos, bool withDescuentosTarjetas)
        {
            // Both bounds are always applied. A null date widens to the minimum or maximum date,
            // so with no dates the whole history is scanned.
            DateTime desde = DateTimeUtil.GetDateFloorOrMinDate(fechaDesde);
            DateTime hasta = DateTimeUtil.GetDateCeilingOrMaxDate(fechaHasta);

            var query = Context.EmptyFacturaSet.Where(x => x.Suspendida == false && x.FechaDocumento >= desde && x.FechaDocumento <= hasta);

            if (sucursalID != null)
                query = query.Where(x => x.IDSucursal == sucursalID.ID);
            // Pending means no auditing user is stored on the invoice.
            if (soloPendientesAuditar)
                query = query.Where(x => x.IDUsuarioDtoAuditado == null);
            // The outer guard matters. With every flag false, the combined condition would be
            // false for every invoice and the list would be empty. For example, with the user and
            // card flags set, an invoice with Descuento 0 and a card discount of 5 is kept.
            if (withDescuentoUsuario || withDescuentoPromos || withDescuentosTarjetas)
                query = query.Where(x => (withDescuentoUsuario && x.Descuento != 0)
                    || (withDescuentoPromos && x.DescuentoPromoReglas != 0)
                    || (withDescuentosTarjetas && x.DescuentoTotalPromoFinancierasIVAInc != 0));

            // The client name is first name plus surname for retail clients, EmpresaCliente for
            // wholesale clients, and Nombre otherwise. DtoTotal is rounded to 2 decimals. The line
            // sums are cast to nullable so that an invoice with no lines yields null instead of
            // failing. ImporteProductosSinDto adds tax to each unit price: price 100 with tax 21
            // and quantity 2 gives 100 × 1.21 × 2 = 242.
            return query.Select(x => new ControlDescuentosPorDocumento
            {
                IDDocumento = x.IDDocumento,
                FechaDocumento = x.FechaDocumento,
                CategoriaCliente = x.Cliente != null && x.Cliente.CategoriaCliente.Habilitado ? x.Cliente.CategoriaCliente.Nombre : null,
                Cliente = x.Cliente is ClienteRetail ? x.Cliente.Nombre + " " + (x.Cliente as ClienteRetail).Apellido : x.Cliente is ClienteMayorista ? (x.Cliente as ClienteMayorista).EmpresaCliente : x.Cliente.Nombre,
                Comentarios = x.Observaciones,
                DtoPromociones = x.DescuentoPromoReglas,
                MontoDtoTarjetas = x.DescuentoTotalPromoFinancierasIVAInc,
                TotalFinalIVAInc = x.TotalFinalIVAIncl,
                TotalImpuestos = x.TotalImpuestos,
                TotalDescuentosDocumentoYArticulos = x.TotalDescuentos,
                EsDevolucion = x.TipoDocumento.EsDevolucion,
                DtoUsuario = x.Descuento,
                DtoTotal = Math.Round(x.DescuentoTotalPorcentaje, 2),
                Numero = x.NumeroInterno,
                Serie = x.SerieInterna,
                Recargo = x.Recargo,
                Redondeo = x.Redondeo,
                Sucursal = x.Sucursal.Nombre,
                UsuarioAudiatado = x.UsuarioDtoAuditado != null ? x.UsuarioDtoAuditado.NombreUsuario : null,
                IDUsuarioAuditado = x.IDUsuarioDtoAuditado,
                TotalArticulos = (double?)x.Lineas.Sum(y => y.Cantidad),
                ImporteProductosSinDto = (double?)x.Lineas.Sum(y => (double)y.PrecioUnitario * (1 + ((double)y.Impuesto / 100)) * y.Cantidad),
                ImporteProductosConDtosLineas = (decimal?)x.Lineas.Sum(y => y.TotalLinea),
                VendedorNombreUsuario = x.Vendedor.NombreUsuario
            }).ToList();
        }

        /// <summary>
        /// Marks the invoice's discount as audited by the caller, or clears the mark.
        /// </summary>
        internal void AuditarControlDescuento(EntityID<Documento> documento, bool auditar)
        {
            if (documento == null)
                throw new ArgumentNullException("documento");

            // Single throws when no invoice has this ID.
            Factura factura = Context.EmptyFacturaSet.Single(x => x.IDDocumento == documento.ID);
            // Tracking starts before the change so that the edit to the audit column is recorded
            // as a modification for ApplyChanges.
            factura.StartTracking();
            // Clearing the mark makes the invoice pending again for the soloPendientesAuditar
            // filter.
            factura.IDUsuarioDtoAuditado = auditar ? (long?)CallerUser.IDUsuario : null;
            Context.ApplyChanges(factura);
        }

        /// <summary>
        /// Invoice lines of the period, not suspended, with their discounts. withDescuentoUsuario
        /// and withDescuentoPromos keep the lines with that kind of discount (either one when both
        /// are set); with neither every line is listed.
        /// </summary>
        internal List<ControlDescuentosPorArticulos> GetArticulosForControlArticulos(EntityID<Sucursal> sucursalID, DateTime? fechaDesde, DateTime? fechaHasta, bool withDescuentoUsuario, bool withDescuentoPromos)
        {
            DateTime desde = DateTimeUtil.GetDateFloorOrMinDate(fechaDesde);
            DateTime hasta = DateTimeUtil.GetDateCeilingOrMaxDate(fechaHasta);

            // Lines are filtered through their parent invoice: it must not be suspended and its
            // date must be within the range.
            var query = Context.EmptyFacturaLineaSet.Where(x => x.Factura.Suspendida == false && x.Factura.FechaDocumento >= desde && x.Factura.FechaDocumento <= hasta);

            if (sucursalID != null)
                query = query.Where(x => x.Factura.IDSucursal == sucursalID.ID);
            // As with invoices, the guard keeps the filter from rejecting every line when neither
            // flag is set.
            if (withDescuentoUsuario || withDescuentoPromos)
                query = query.Where(x => (withDescuentoUsuario && x.Descuento != 0) || (withDescuentoPromos && x.DescuentoPromoReglas != 0));

            // Unlike the invoice listing, this projection uses Nombre for wholesale clients, not
            // EmpresaCliente. The line quantity is copied as stored into _CantArticulosSinSigno,
            // and the line discount is converted to double.
            return query.Select(x => new ControlDescuentosPorArticulos
            {
                IDDocumento = x.Factura.IDDocumento,
                IDSKUEmpresa = x.IDSKUEmpresa,
                Sucursal = x.Factura.Sucursal.Nombre,
                FechaDocumento = x.Factura.FechaDocumento,
                Serie = x.Factura.SerieInterna,
                Numero = x.Factura.NumeroInterno,
                DtoUsuario = (double)x.Descuento,
                DtoPromociones = x.DescuentoPromoReglas,
                CategoriaCliente = x.Factura.Cliente != null && x.Factura.Cliente.CategoriaCliente.Habilitado ? x.Factura.Cliente.CategoriaCliente.Nombre : null,
                Cliente = x.Factura.Cliente is ClienteRetail ? x.Factura.Cliente.Nombre + " " + ((ClienteRetail)x.Factura.Cliente).Apellido : x.Factura.Cliente.Nombre,
                Comentarios = x.Factura.Observaciones,
                TotalLineaIVAInc = x.TotalLinea,
                DocEsDevolucion = x.Factura.TipoDocumento.EsDevolucion,
                _CantArticulosSinSigno = x.Cantidad,
                PrecioUnitario = x.PrecioUnitario,
                ImpuestoTasa = x.Impuesto,
                IDTipoDocumento = x.Factura.IDTipoDocumento,
                TipoDocumento = x.Factura.TipoDocumento.Nombre,
                VendedorNombreUsuario = x.Factura.Vendedor.NombreUsuario
            }).ToList();
        }
    }
}

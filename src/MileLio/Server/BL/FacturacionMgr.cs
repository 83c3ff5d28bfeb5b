/*
 * Server-side business logic for billing-related data, built on the entity context, user, company
 * and branch held by ServerBLManager. It covers exchange-rate rows, price lists and their SKU
 * prices, a sales summary by management unit converted to one currency, and invoice simulations
 * kept in an XML file instead of the database. It also covers credit-card coupon reconciliation,
 * the card-authorization flag on a payment, and a commission report. Database writes are staged
 * with Context.ApplyChanges or Context.DeleteObject; no method here commits them. Helper managers
 * (GenericCommonMgr, ProductoCommonMgr, ConfiguracionCommonMgr, FacturacionCommonMgr) are built
 * with the same context and identity, so their work joins the same unit of work.
 */
#region Using Directives


using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Data;
using System.Data.Entity;

using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;

using MileLio.Entities;
using MileLio.Common.BL;
using MileLio.Common.BL.ParamObjects;
using MileLio.Server.BL.Model.ReportsDTO;

using MileLio.Commons.Properties;
using MileLio.Server.BL.ParamObjects;

#endregion

namespace MileLio.Server.BL
{
    /// <summary>
    /// Empresa and Sucursal may be null. GetResumenVentasPorUnidadGestion treats a null Empresa as
    /// all companies, GetLastCotizaciones and GetListaPrecioByNombre throw on it, and the
    /// simulation and reconciliation methods pass these values on unchanged.
    /// </summary>
    internal class FacturacionMgr : ServerBLManager
    {
        /// <summary>
        /// A relative path, so XmlDocument resolves it against the process's current directory.
        /// CreateSimulacionFactura appends to it and GetFacturasSimulacion reads it back. Its root
        /// element is "Facturas", with one "Factura" element per simulation, each holding "Linea"
        /// children.
        /// </summary>
        private const string SIMULACION_FACTURAS_FILE_NAME = "SimulacionFacturas.xml";

		#region Constructor

		/// <summary>
		/// All state lives in the base class; the constructor only forwards it.
		/// </summary>
		internal FacturacionMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal) : base(context, callerUser, empresa, sucursal)
		{
		}

		#endregion

        #region Internal Methods

        /// <summary>
        /// Returns every quote of the currency across the company's branches whose date is among
        /// the maxItemsToTake newest distinct dates, so several rows can share a date (one per
        /// branch). Example: dates 10, 10, 9, 8 with maxItemsToTake 2 keep dates {10, 9} and return
        /// three rows. A maxItemsToTake of zero or less gives an empty list.
        /// </summary>
        internal List<MonedaCotizacion> GetLastCotizaciones(EntityID<Moneda> idMoneda, int maxItemsToTake)
        {
            if (idMoneda == null)
                throw new ArgumentNullException("idMoneda");

            if (this.Empresa == null)
                throw new ErrorDeProgramacionException("No se puede llamar a GetLastCotizaciones con Empresa==NULL");

            // All matching rows are loaded into memory first; the date selection below works on
            // this list and not in SQL.
            var allCotizaciones = (from m in Context.MonedaCotizacionSet
                                   where
                                       m.IDMoneda == idMoneda.ID
                                       && m.Sucursal.IDEmpresa == this.Empresa.IDEmpresa
                                   orderby m.Fecha descending
                                   select m).ToList();

            // Distinct runs over the date-descending list, so Take keeps the newest dates.
            var lastDates = (from x in allCotizaciones
                             select x.Fecha).Distinct().Take(maxItemsToTake).ToList();

            // Filtering the already ordered list keeps the returned rows in descending date order.
            var lastCotizaciones = (from x in allCotizaciones
                                    where lastDates.Contains(x.Fecha)
                                    select x).ToList();


            return lastCotizaciones;
        }

        /// <summary>
        /// Builds new MonedaCotizacion rows, one for the given branch or one for each branch of the
        /// group, and stages them. When idGrupoSucursales is given, idSucursal is ignored. The date
        /// is stored as passed, with no flooring to the day.
        /// </summary>
        internal void SaveMonedaCotizacion(EntityID<Moneda> idMoneda, DateTime fecha, decimal compra,
            decimal venta, EntityID<Sucursal> idSucursal, EntityID<GrupoSucursales> idGrupoSucursales)
        {
            if (idMoneda == null)
                throw new BusinessException(ExceptionsMsgs.Cotizaciones_EmptyMoneda, ExceptionType.VALIDATION);

            venta = compra;

            var monedasCotizacion = new List<MonedaCotizacion>();

            // Throws a validation error only when neither a group nor a branch is supplied.
            if (idGrupoSucursales == null)
            {
                if (idSucursal == null)
                    throw new BusinessException(ExceptionsMsgs.Cotizaciones_EmptySucursal, ExceptionType.VALIDATION);

                monedasCotizacion.Add(new MonedaCotizacion
                    {
                        IDMoneda = idMoneda.ID,
                        Fecha = fecha,
                        IDSucursal = idSucursal.ID,
                        Compra = compra,
                        Venta = venta
                    });
            }
            else
            {
                // Single throws if the group ID does not exist. A group with no branches adds no
                // rows, and the method then stages nothing without reporting an error.
                var grupo = Context.EmptyGrupoSucursalesSet.Include(x => x.Sucursales).Single(x => x.IDGrupoSucursales == idGrupoSucursales.ID);

                foreach (var item in grupo.Sucursales)
                {
                    monedasCotizacion.Add(new MonedaCotizacion
                    {
                        IDMoneda = idMoneda.ID,
                        Fecha = fecha,
                        IDSucursal = item.ID,
                        Compra = compra,
                        Venta = venta
                    });
                }
            }

            // Each new row is only staged; the caller's unit of work decides when it is saved.
            monedasCotizacion.ForEach(x => Context.ApplyChanges(x));
            return;
        }

        /// <summary>
        /// A quote still referenced by any invoice payment (FacturasMediosPago) cannot be deleted
        /// and raises a validation error. Otherwise the delete goes through GenericCommonMgr on the
        /// same context.
        /// </summary>
        internal void DeleteMonedaCotizacion(MonedaCotizacion e)
        {
            if (e.FacturasMediosPago.Count > 0)
                throw new BusinessException(ResourceHelper.GetExceptionMsg("CannotDeleteMonedaCotizacionWithMediosPago"), ExceptionType.VALIDATION);

            var commonMgr = new GenericCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
            commonMgr.DeleteObject(e);
        }

        /// <summary>
        /// Matches the name case-insensitively by lowering both sides inside the query, and only
        /// within the logged company. Returns null when no list matches. If several match,
        /// FirstOrDefault takes one with no ordering applied. Moneda and the base list's
        /// ListaPrecio are loaded with the result.
        /// </summary>
        internal ListaPrecio GetListaPrecioByNombre(string nombre)
        {
            if (this.Empresa == null)
                throw new BusinessException(Messages.Seguridad_GetListaPreciosRequiresLoggedEmpresa, ExceptionType.ERROR);

            var listaPrecio = Context.EmptyListaPrecioSet
                .Include(x => x.Moneda)
                .Include(x => x.ListaBase.ListaPrecio)
                .Where(l => l.Nombre.ToLower() == nombre.ToLower() &&
                     l.IDEmpresa == this.Empresa.IDEmpresa).FirstOrDefault();
            return listaPrecio;
        }

        /// <summary>
        /// Validates the list, updates changed prices that already exist, inserts new ones, deletes
        /// the ones listed in preciosDeleted, and finally stages the list itself. The list must
        /// have an Empresa reference, and a PORCENTAJE list must have a ListaBase.
        /// </summary>
        internal void SaveListaPrecios(ListaPrecio e, List<PrecioSKUObject> precios, List<long> preciosDeleted)
        {
            long? idEmpresa = e.ReferenceNulleableID<ListaPrecio, Empresa>(x => x.Empresa);
            if (!idEmpresa.HasValue) throw new BusinessException(ResourceHelper.GetExceptionMsg("ListaPrecios_EmptyEmpresa"), ExceptionType.VALIDATION);

            if (e.ListaBase == null && e.TipoPreciosLista == TipoPreciosLista.PORCENTAJE)
                throw new BusinessException(ResourceHelper.GetExceptionMsg("ListaPrecios_FirstLevel_TipoPorcentaje"), ExceptionType.VALIDATION);

            foreach (var p in precios)
            {
                // For PORCENTAJE lists every incoming Precio is forced to 0, so only Porcentaje
                // carries the value. This changes the caller's objects. The negative-price check
                // below applies only to COMUN lists.
                if (e.TipoPreciosLista == TipoPreciosLista.PORCENTAJE)
                    p.Precio.Precio = 0;

                if (e.TipoPreciosLista == TipoPreciosLista.COMUN && p.Precio.Precio < 0)
                    throw new BusinessException(ResourceHelper.GetExceptionMsg("ListaPrecios_PrecioNegativo"), ExceptionType.VALIDATION);
            }

            // Only modified entries have their database rows fetched, in a single query on their
            // IDs.
            List<PrecioSKUObject> modifiedPrecios = precios.Where(x => x.IsModified).ToList();
            List<long> modifiedPreciosIDs = modifiedPrecios.Select(x => x.Precio.ID).ToList();

            List<PrecioSKU> dbPrecios = new List<PrecioSKU>();
            // A new list has no stored prices, so dbPrecios stays empty and every entry falls
            // through to the insert branch.
            if (!e.IsNewEntity())
            {
                dbPrecios = Context.EmptyPrecioSKUSet
                    .Where(x => x.IDListaPrecio == e.ID
                        && modifiedPreciosIDs.Contains(x.IDPrecioSKU)).ToList();
            }

            // Handles entries flagged as modified and entries never saved (ID 0). An ID-0 entry is
            // inserted even when IsModified is false.
            foreach (var precioObj in precios.Where(x => x.IsModified || x.Precio.ID == 0).ToList())
            {
                PrecioSKU precio = null;
                if (precioObj.Precio.ID > 0)
                {
                    // If a modified entry's ID is not among this list's rows, precio stays null
                    // and a new PrecioSKU is created for that SKU instead of an update. Example: a
                    // modified ID 55 that belongs to another list becomes a new row here.
                    precio = dbPrecios.SingleOrDefault(x => x.IDPrecioSKU == precioObj.Precio.ID);
                }

                if (precio != null)
                {
                    // The edits are made between StartTracking and StopTracking so the
                    // self-tracking entity records them as changes before ApplyChanges.
                    precio.StartTracking();
                    precio.Precio = precioObj.Precio.Precio;
                    precio.Porcentaje = precioObj.Precio.Porcentaje;
                    precio.StopTracking();
                }
                else
                {
                    precio = new PrecioSKU
                    {
                        IDListaPrecio = e.ID,
                        IDSKUEmpresa = precioObj.Precio.IDSKUEmpresa,
                        Precio = precioObj.Precio.Precio,
                        Porcentaje = precioObj.Precio.Porcentaje
                    };
                }

                Context.ApplyChanges(precio);
            }

            // Non-positive IDs are entries that were never saved, so there is nothing to delete
            // for them.
            preciosDeleted = (from x in preciosDeleted
                              where x > 0
                              select x).ToList();

            // Fetches the rows to delete in one query, restricted to this list.
            dbPrecios = (from x in Context.EmptyPrecioSKUSet
                            where x.IDListaPrecio == e.ID && preciosDeleted.Contains(x.IDPrecioSKU)
                            select x).ToList();
            foreach (var deleted in preciosDeleted)
            {
                if (deleted > 0)
                {
                    // Single throws if a deleted ID no longer exists in the database or does not
                    // belong to e.
                    var by = dbPrecios.Single(x => x.IDPrecioSKU == deleted);
                    Context.DeleteObject(by);
                }
            }

            // The list itself is staged after its prices.
            Context.ApplyChanges(e);
        }

        /// <summary>
        /// With no logged company, sales of every company are summed. The branch filter comes from
        /// the logged Sucursal, and a null Sucursal means all branches.
        /// </summary>
        internal List<RptVentasPorAtributo> GetResumenVentasPorUnidadGestion(DateTime fechaDesde, EntityID<UnidadGestion> idUnidadGestionPadre, Moneda moneda)
        {
            if (this.Empresa == null)
            {
                // Recuperar ventas de todas las Empresas
                return GetResumenVentasPorUnidadGestion(Context.EmptyEmpresaSet.Select(x => x.IDEmpresa).ToList(),
                                                        this.Sucursal == null ? null : this.Sucursal.GetEntityID(),
                                                        fechaDesde, idUnidadGestionPadre, moneda);
            }
            else
            {
                // Recuperar ventas de la empresa
                return GetResumenVentasPorUnidadGestion(new List<long> { Empresa.IDEmpresa },
                                                        this.Sucursal == null ? null : this.Sucursal.GetEntityID(),
                                                        fechaDesde, idUnidadGestionPadre, moneda);
            }
        }

        /// <summary>
        /// Produces one row per direct sub-unit of the chosen management unit, starting at zero. It
        /// then sums non-suspended sales lines newer than fechaDesde, grouped by product unit,
        /// currency and branch. Each group goes to the first row whose unit ugMadre.EsHijaOIgual
        /// accepts, and its amount is converted to moneda. A group that no row accepts is not
        /// counted.
        /// </summary>
        private List<RptVentasPorAtributo> GetResumenVentasPorUnidadGestion(List<long> idsEmpresa, EntityID<Sucursal> idSucursal,
            DateTime fechaDesde, EntityID<UnidadGestion> idUnidadGestionPadre, Moneda moneda)
        {
            // A null or non-positive parent ID is treated as "no parent", which selects the
            // synthetic root below.
            long unidGestPadreLong = idUnidadGestionPadre.GetIDOrMenos1IfNull();
            if (unidGestPadreLong <= 0)
                idUnidadGestionPadre = null;

            // Flooring moves the start to midnight. Because the query uses a strict >, a document
            // stamped exactly at that midnight is not included.
            fechaDesde = DateTimeUtil.GetDateFloor(fechaDesde);

            var Unidades = Context.EmptyUnidadGestionSet.ToList();
            UnidadGestion unidad = null;

            if (idUnidadGestionPadre != null)
            {
                unidad = Unidades.SingleOrDefault(x => x.ID == idUnidadGestionPadre.ID);
            }
            else
            {
                // The unsaved "Todas" unit serves only as a container whose sub-units are all
                // level-1 units, so the report then lists each top-level unit.
                unidad = new UnidadGestion { Nombre = "Todas" };
                Unidades.Where(x => x.Nivel == 1).ToList().ForEach(x => unidad.SubUnidadesGestion.Add(x));
            }

            long idSucursalLong = idSucursal.GetIDOrMenos1IfNull();

            List<RptVentasPorAtributo> retorno = new List<RptVentasPorAtributo>();
            // moneda is read here for every row, so it must not be null.
            unidad.SubUnidadesGestion.ToList().ForEach(x => retorno.Add(new RptVentasPorAtributo
            {
                IdValor = x.IDUnidadGestion,
                NombreValor = x.Nombre,
                MonedaID = moneda.ID,
                MonedaNombre = moneda.Nombre,
                MonedaSimbolo = moneda.Simbolo,
                Importe = 0m,
                Unidades = 0
            }));


            // Per line, Importe = TotalLinea × (1 − DescuentoTotalPorcentaje/100), negated when
            // the cash movement's tSigno is not 0. Example: TotalLinea 200 with a 10% invoice
            // discount gives 180, or −180 when tSigno is 1. Unidades uses the same sign rule on
            // Cantidad. Amounts are summed as double inside the query.
            var vtasPorUGSuc = Context.EmptyFacturaLineaSet.Where(fl => fl.Factura.FechaDocumento > fechaDesde && idsEmpresa.Contains(fl.Factura.IDEmpresa) && 
                (idSucursalLong == -1 || fl.Factura.IDSucursal == idSucursalLong) && fl.Factura.Suspendida == false)
                .GroupBy(x => new { x.SKUEmpresa.SKU.Producto.IDUnidadGestion, x.Factura.Moneda.IDMoneda, x.Factura.IDSucursal})
                .Select(vtaUG => new
                {
                    IDUnidadGestion = vtaUG.Key.IDUnidadGestion,
                    idMoneda = vtaUG.Key.IDMoneda,
                    IdSucursal = vtaUG.Key.IDSucursal,
                    Importe = vtaUG.Sum(f => (double)f.TotalLinea * (1 - f.Factura.DescuentoTotalPorcentaje / 100) * (f.Factura.TipoDocumento.TipoMovimientoCaja.tSigno == 0 ? 1 : -1)),
                    Unidades = vtaUG.Sum(f => f.Cantidad * (f.Factura.TipoDocumento.TipoMovimientoCaja.tSigno == 0 ? 1 : -1))
                }).ToList();

            var prodMgr = new ProductoCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);

            // Each group is tested against the result rows in order. The break makes sure a group
            // is added to only one row, even if several rows would accept it.
            foreach (var UGSucursal in vtasPorUGSuc)
            {
                var ugMadre = Unidades.Single(x => x.ID == UGSucursal.IDUnidadGestion);

                foreach (var itemRetorno in retorno)
                {
                    var ugHija = Unidades.Single(x => x.ID == itemRetorno.IdValor);
                    if (ugMadre.EsHijaOIgual(ugHija))
                    {
                        // The group's amount is in its own invoice currency. ConvertPrecio
                        // receives that currency, the target currency and the group's branch, so
                        // each branch's amounts are converted separately before being added.
                        itemRetorno.Importe += prodMgr.ConvertPrecio((decimal)UGSucursal.Importe, new EntityID<Moneda>(UGSucursal.idMoneda), moneda.GetEntityID(), false, new EntityID<Sucursal>(UGSucursal.IdSucursal));
                        itemRetorno.Unidades += UGSucursal.Unidades;
                        break;
                    }
                }
            }

            return retorno;
        }

        private List<RptVentasPorAtributo> GetResumenVentasPorCategoria(List<long> idsEmpresa, DateTime fechaDesde, long idCategoria)
        {
            return new List<RptVentasPorAtributo>();
        }

        /// <summary>
        /// Completes the invoice in memory and appends it as a "Factura" element to the simulation
        /// file without touching the database. Empresa is taken from the branch, the type is set to
        /// Normal and the cashier to the caller, and each line gets its unit of sale and line text.
        /// Only FileNotFoundException is handled; any other load or save error propagates. Numbers
        /// are written with ToString and read back with Convert, both under the current culture, so
        /// writer and reader must run with the same culture.
        /// </summary>
        internal void CreateSimulacionFactura(Factura factura)
        {
            if (factura.Sucursal.Empresa == null)
                throw new ErrorDeProgramacionException("factura.Sucursal.Empresa es null");

            factura.Empresa = factura.Sucursal.Empresa;
            factura.TipoFactura = TipoFactura.Normal;
            factura.Cajero = this.CallerUser;

            var confMgr = new ConfiguracionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);

            // The line-text template is read from the TXT_LIN_FACTURA parameter of the logged
            // branch, and a missing parameter stops the simulation with an error.
            var confParam = confMgr.GetValorParametro(this.Sucursal, ParametrosCodes.TXT_LIN_FACTURA, true);

            if (confParam == null)
                throw new BusinessException(ExceptionsMsgs.TXT_LIN_FACTURA_NotDefinedException, ExceptionType.ERROR);

            var txtLinFactura = confParam.GetString();

            var factMgr = new FacturacionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
            foreach (var linea in factura.Lineas)
            {
                // The unit of sale is copied from the SKU before CreateTextoLineaFactura builds
                // the line's text.
                linea.UnidadVenta = linea.SKUEmpresa.UnidadVentas;
                linea.TextoLinea = factMgr.CreateTextoLineaFactura(linea, txtLinFactura);
            }


            var xmlDoc = new System.Xml.XmlDocument();
            try
            {
                xmlDoc.Load(SIMULACION_FACTURAS_FILE_NAME);
            }
            catch (System.IO.FileNotFoundException)
            {
                // When the file does not exist yet, a fresh "Facturas" root is created; Save at
                // the end then creates the file.
                xmlDoc.AppendChild(xmlDoc.CreateElement("Facturas"));
            }

            var element = xmlDoc.CreateElement("Factura");
            xmlDoc.DocumentElement.AppendChild(element);

            // Cliente and ListaPrecios are written only when present, and the line's Descuento
            // only when positive. GetFacturasSimulacion checks for these same three attributes
            // before reading them.
            if (factura.Cliente != null)
                element.SetAttribute("Cliente", factura.Cliente.IDCliente.ToString());
            element.SetAttribute("TipoDocumento", factura.IDTipoDocumento.ToString());
            element.SetAttribute("Moneda", factura.IDMoneda.ToString());
            element.SetAttribute("Vendedor", factura.IDVendedor.ToString());
            element.SetAttribute("Cajero", factura.IDCajero.ToString());
            element.SetAttribute("SerieInterna", factura.SerieInterna);
            element.SetAttribute("NumeroInterno", factura.NumeroInterno.ToString());
            element.SetAttribute("Empresa", factura.IDEmpresa.ToString());
            element.SetAttribute("Sucursal", factura.IDSucursal.ToString());
            element.SetAttribute("TipoFactura", ((int)factura.TipoFactura).ToString());
            element.SetAttribute("TotalDescuentos", factura.TotalDescuentos.ToString());
            element.SetAttribute("TotalImpuestos", factura.TotalImpuestos.ToString());
            element.SetAttribute("TotalFinalIVAIncl", factura.TotalFinalIVAIncl.ToString());
            element.SetAttribute("TotalDescuentosSinIVA", factura.TotalDescuentosSinIVA.ToString());
            element.SetAttribute("Redondeo", factura.Redondeo.ToString());
            element.SetAttribute("Descuento", factura.Descuento.ToString());
            element.SetAttribute("Monto", factura.Monto.ToString());
            // The date is stored as Ticks so it round-trips exactly through new DateTime(ticks)
            // when read back.
            element.SetAttribute("FechaDocumento", factura.FechaDocumento.Ticks.ToString());
            if (factura.ListaPrecio != null)
                element.SetAttribute("ListaPrecios", factura.IDListaPrecio.ToString());

            foreach (var linea in factura.Lineas)
            {
                var lineaElement = xmlDoc.CreateElement("Linea");
                lineaElement.SetAttribute("SKUEmpresa", linea.IDSKUEmpresa.ToString());
                lineaElement.SetAttribute("Cantidad", linea.Cantidad.ToString());
                lineaElement.SetAttribute("PrecioUnitario", linea.PrecioUnitario.ToString());
                if (linea.Descuento > 0)
                    lineaElement.SetAttribute("Descuento", linea.Descuento.ToString());
                lineaElement.SetAttribute("Impuesto", linea.Impuesto.ToString());
                lineaElement.SetAttribute("ImpuestoIVA", linea.ReferenceNulleableID<FacturaLinea, Impuesto>(x => x.ImpuestoIVA).ToString() ?? "");
                lineaElement.SetAttribute("TextoLinea", linea.TextoLinea);
                lineaElement.SetAttribute("UnidadVenta", linea.IDUnidadVenta.ToString());
                lineaElement.SetAttribute("TotalLinea", linea.TotalLinea.ToString());
                lineaElement.SetAttribute("EsSaldo", linea.EsSaldo.ToString());

                element.AppendChild(lineaElement);
            }

            // Save writes the whole document back, previous simulations included.
            xmlDoc.Save(SIMULACION_FACTURAS_FILE_NAME);
        }

        /// <summary>
        /// Reloads every simulated invoice from the XML file, resolving each referenced ID through
        /// GenericCommonMgr, and then filters the results. Dates are widened to whole days and
        /// compared inclusively. An empty serie matches any series, and a null numero matches any
        /// number. A missing file yields an empty list.
        /// </summary>
        internal List<FacturaSimulacionSelectionData> GetFacturasSimulacion(DateTime fechaDesde, DateTime fechaHasta, string serie, long? numero)
        {
            fechaDesde = DateTimeUtil.GetDateFloor(fechaDesde);
            fechaHasta = DateTimeUtil.GetDateCeiling(fechaHasta);
            bool emptySerie = string.IsNullOrEmpty(serie);

            var retorno = new List<FacturaSimulacionSelectionData>();

            var xmlDoc = new System.Xml.XmlDocument();
            try
            {
                xmlDoc.Load(SIMULACION_FACTURAS_FILE_NAME);


                var docElement = xmlDoc.DocumentElement;

                var ganMgr = new GenericCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
                var cats = Context.CategoriaProductoSet.ToList();

                foreach (System.Xml.XmlNode node in docElement.ChildNodes)
                {
                    // Each invoice is parsed inside its own try block. A missing attribute, an
                    // unparsable value or a failed lookup logs the exception and drops only that
                    // invoice.
                    try
                    {
                        var factura = new Factura();

                        if (node.Attributes["Cliente"] != null)
                            factura.Cliente = ganMgr.GetObjectByID<Cliente>(Convert.ToInt64(node.Attributes["Cliente"].Value), true);

                        factura.TipoDocumento = ganMgr.GetObjectByID<TipoDocumento>(Convert.ToInt64(node.Attributes["TipoDocumento"].Value), true);
                        factura.Moneda = ganMgr.GetObjectByID<Moneda>(Convert.ToInt64(node.Attributes["Moneda"].Value), true);
                        factura.Vendedor = ganMgr.GetObjectByID<Usuario>(Convert.ToInt64(node.Attributes["Vendedor"].Value), true);
                        factura.Cajero = ganMgr.GetObjectByID<Usuario>(Convert.ToInt64(node.Attributes["Cajero"].Value), true);
                        factura.SerieInterna = node.Attributes["SerieInterna"].Value;
                        factura.NumeroInterno = Convert.ToInt64(node.Attributes["NumeroInterno"].Value);
                        factura.Empresa = ganMgr.GetObjectByID<Empresa>(Convert.ToInt64(node.Attributes["Empresa"].Value), true);
                        factura.Sucursal = ganMgr.GetObjectByID<Sucursal>(Convert.ToInt64(node.Attributes["Sucursal"].Value), true);
                        factura.TipoFactura = (TipoFactura)Convert.ToInt32(node.Attributes["TipoFactura"].Value);
                        factura.TotalImpuestos = Convert.ToDecimal(node.Attributes["TotalImpuestos"].Value);
                        factura.TotalDescuentos = Convert.ToDecimal(node.Attributes["TotalDescuentos"].Value);
                        factura.TotalFinalIVAIncl = Convert.ToDecimal(node.Attributes["TotalFinalIVAIncl"].Value);
                        factura.TotalDescuentosSinIVA = Convert.ToDecimal(node.Attributes["TotalDescuentosSinIVA"].Value);
                        factura.Redondeo = Convert.ToDecimal(node.Attributes["Redondeo"].Value);
                        factura.Descuento = Convert.ToDouble(node.Attributes["Descuento"].Value);
                        factura.Monto = Convert.ToDecimal(node.Attributes["Monto"].Value);
                        factura.FechaDocumento = new DateTime(Convert.ToInt64(node.Attributes["FechaDocumento"].Value));
                        if (node.Attributes["ListaPrecios"] != null)
                            factura.ListaPrecio = ganMgr.GetObjectByID<ListaPrecio>(Convert.ToInt64(node.Attributes["ListaPrecios"].Value), true);


                        foreach (System.Xml.XmlNode lineaNode in node.ChildNodes)
                        {
                            var linea = new FacturaLinea();
                            // The SKU is loaded together with its size, values, category values
                            // and barcodes.
                            linea.SKUEmpresa = ganMgr.GetObjectByID<SKUEmpresa>(Convert.ToInt64(lineaNode.Attributes["SKUEmpresa"].Value), true,
                                x => x.SKU.Talle, x=> x.SKU.Valores, x => x.SKU.Producto.ValoresCategoria, x => x.CodigosBarras);
                            linea.Cantidad = Convert.ToDouble(lineaNode.Attributes["Cantidad"].Value);
                            linea.PrecioUnitario = Convert.ToDecimal(lineaNode.Attributes["PrecioUnitario"].Value);
                            if (lineaNode.Attributes["Descuento"] != null)
                                linea.Descuento = Convert.ToDecimal(lineaNode.Attributes["Descuento"].Value);
                            linea.Impuesto = Convert.ToDecimal(lineaNode.Attributes["Impuesto"].Value);
                            var impuestoIVA = lineaNode.Attributes["ImpuestoIVA"].Value;
                            // An empty ImpuestoIVA attribute means the line had no VAT tax
                            // reference, so it is read back as null.
                            linea.IDImpuestoIVA = string.IsNullOrEmpty(impuestoIVA) ? (long?)null : Convert.ToInt64(impuestoIVA);
                            linea.TextoLinea = lineaNode.Attributes["TextoLinea"].Value;
                            linea.UnidadVenta = ganMgr.GetObjectByID<Unidad>(Convert.ToInt64(lineaNode.Attributes["UnidadVenta"].Value), true);
                            linea.TotalLinea = Convert.ToDecimal(lineaNode.Attributes["TotalLinea"].Value);
                            linea.EsSaldo = Convert.ToBoolean(lineaNode.Attributes["EsSaldo"].Value);

                            factura.Lineas.Add(linea);
                        }

                        retorno.Add(new FacturaSimulacionSelectionData { ID = factura.IDDocumento, Factura = factura });
                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogUnhandledException(ex, null);
                    }
                }


                // The filter runs in memory on the parsed invoices, after every node has been
                // processed.
                var returnFiltered = from d in retorno 
                                     where d.Factura.FechaDocumento >= fechaDesde && d.Factura.FechaDocumento <= fechaHasta 
                                     && (emptySerie || d.Factura.SerieInterna == serie) 
                                     && (!numero.HasValue || d.Factura.NumeroInterno == numero) 
                                     select new FacturaSimulacionSelectionData { ID = d.Factura.IDDocumento, Factura = d.Factura };

                return returnFiltered.ToList();
            }
            catch (System.IO.FileNotFoundException)
            {
                return retorno;//no hay facturas cargadas, retornamos lista vacia.
            }
        }

        /// <summary>
        /// Item1 holds saved reconciliation coupons, and Item2 holds card payments from invoices
        /// and receipts as unsaved coupons merged with any saved type and comments. Null dates mean
        /// no bound, and a null moneda, sucursal or pos disables that filter; the branch and POS
        /// filters apply only to payments. A null tiposConciliacion matches no types, and null
        /// tarjetas match no payments at all, because the payment queries require a selected card.
        /// </summary>
        public Tuple<List<CuponesConciliacion>, List<CuponesConciliacion>> GetCuponesConciliacion(
            List<TipoConciliacion> tiposConciliacion, DateTime? fechaDesde, DateTime? fechaHasta,
            Moneda moneda, List<TarjetaCredito> tarjetas, Sucursal sucursal, POS pos)
        {
            fechaDesde = DateTimeUtil.GetDateFloorOrMinDate(fechaDesde);
            fechaHasta = DateTimeUtil.GetDateCeilingOrMaxDate(fechaHasta);

            var tipos = tiposConciliacion != null ? tiposConciliacion.Select(x => (int)x).ToList() : new List<int>();

            var idsTarjetas = tarjetas != null ? tarjetas.Select(x => x.ID).ToList() : new List<long>();
            var idMoneda = moneda.IdOrMenos1IfNull();
            var idSucursal = sucursal.IdOrMenos1IfNull();
            var idPos = pos.IdOrMenos1IfNull();

            var allTarjetas = Context.EmptyTarjetaCreditoSet.ToList();
            var allMonedas = Context.EmptyMonedaSet.ToList();

            // A saved coupon is kept either because it is a manual reconciliation linked to an
            // invoice payment, whatever the other filters say, or because it falls in the date
            // range with a requested type, matching currency, and no card or a selected card.
            var fromDB = Context.EmptyCuponesConciliacionSet
                .Where(x => (x.IDFacturaMedioPago != null && x.tTipoConciliacion == (int)TipoConciliacion.CONCILIACION_MANUAL)
                        || (x.Fecha >= fechaDesde
                        && x.Fecha <= fechaHasta
                        && tipos.Contains(x.tTipoConciliacion)
                        && (idMoneda == -1 || x.IDMoneda == idMoneda)
                        && (x.IDTarjetaCredito == null || idsTarjetas.Contains(x.IDTarjetaCredito.Value)))).ToList();

            var idsUsuarios = fromDB.Select(x => x.IDUsuarioConciliacion).Distinct();
            Context.UsuarioSet.Where(x => idsUsuarios.Contains((long?)x.IDUsuario)).ToList();

            // Invoice card payments are matched by date, currency, a selected card through the
            // payment plan, branch and POS. A payment qualifies if it has no coupon yet or if its
            // first coupon has a requested type.
            var toMatch = Context.EmptyFacturaMedioPagoSet.Where(x => x.TipoMedioPago.tMedioPago == (int)TipoMPago.TarjetaCredito
                        && x.Factura.FechaDocumento >= fechaDesde.Value
                        && x.Factura.FechaDocumento <= fechaHasta.Value
                        && (idMoneda == -1 || (x.IDMoneda == (long)idMoneda))
                        && idsTarjetas.Contains(x.TarjetaCreditoPlanPagos.IDTarjetaCredito)
                        && (idSucursal == -1 || x.Factura.IDSucursal == idSucursal)
                        && (idPos == -1 || x.Factura.IDPOS == idPos)
                        && (!x.CuponesConciliacion.Any() || tipos.Contains(x.CuponesConciliacion.FirstOrDefault().tTipoConciliacion))).Select(x => new
                        {
                            x.IDFacturaMediopago,
                            x.Factura.FechaDocumento,
                            x.TarjetaCreditoAutorizacion,
                            x.TarjetaCreditoPlanPagos.Cuotas,
                            x.TarjetaCreditoPlanPagos.TarjetaCredito,
                            x.Moneda,
                            Manual = x.TarjetaCreditoAutorizacionManual ?? true,
                            Externa = x.TarjetaCreditoAutorizacionExterna ?? true,
                            Monto = x.Monto * (x.Factura.TipoDocumento.EsDevolucion ? -1 : 1),
                            x.TarjetaCreditoNumero,
                            x.TarjetaCreditoBIN,
                            x.Factura.Sucursal.Nombre
                        }).ToList();

            var toMatchRec = Context.EmptyReciboMedioPagoSet.Where(x => x.TipoMedioPago.tMedioPago == (int)TipoMPago.TarjetaCredito
                    && x.Recibo.FechaDocumento >= fechaDesde.Value
                    && x.Recibo.FechaDocumento <= fechaHasta.Value
                    && (idMoneda == -1 || (x.IDMoneda == (long)idMoneda))
                    && idsTarjetas.Contains(x.TarjetaCreditoPlanPagos.IDTarjetaCredito)
                    && (idSucursal == -1 || x.Recibo.IDSucursal == idSucursal)
                    && (idPos == -1 || x.Recibo.IDPOS == idPos)
                    && (!x.CuponesConciliacion.Any() || tipos.Contains(x.CuponesConciliacion.FirstOrDefault().tTipoConciliacion))).Select(x => new
                    {
                        x.IDReciboMedioPago,
                        x.Recibo.FechaDocumento,
                        x.TarjetaCreditoAutorizacion,
                        x.TarjetaCreditoPlanPagos.Cuotas,
                        x.TarjetaCreditoPlanPagos.TarjetaCredito,
                        x.Moneda,
                        Manual = x.TarjetaCreditoAutorizacionManual ?? true,
                        Externa = x.TarjetaCreditoAutorizacionExterna ?? true,
                        x.Monto,
                        x.TarjetaCreditoNumero,
                        x.TarjetaCreditoBIN,
                        x.Recibo.Sucursal.Nombre
                    }).ToList();

            // Saved coupons are marked unmodified and given display codes for their card (null
            // when there is none) and currency.
            fromDB.ForEach(x => { x.Modified = false; x.TarjetaCodigo = x.TarjetaCredito != null ? x.TarjetaCredito.Codigo : null; x.MonedaCodigo = x.Moneda.Codigo; });

            var toReturn = from x in toMatch
                select new CuponesConciliacion
                {
                    Modified = false,
                    IDFacturaMedioPago = ((long?)x.IDFacturaMediopago),
                    IDReciboMedioPago = null,
                    Autorizacion = x.TarjetaCreditoAutorizacion,
                    Cuotas = ((int?)x.Cuotas),
                    Fecha = ((DateTime?)x.FechaDocumento),
                    IDMoneda = ((long?)x.Moneda.ID),
                    IDTarjetaCredito = ((long?)x.TarjetaCredito.ID),
                    TipoCupon = (x.Externa ? (x.Manual ? TipoCuponCredito.OFFLINE : TipoCuponCredito.SISTEMA_EXTERNO) : (x.Manual ? TipoCuponCredito.MANUAL : TipoCuponCredito.ONLINE)),
                    MonedaCodigo = x.Moneda.Codigo,
                    Monto = ((decimal?)x.Monto),
                    NroTarjeta = x.TarjetaCreditoNumero.ToStringOrEmpty(),
                    TarjetaBin = x.TarjetaCreditoBIN,
                    TarjetaCodigo = x.TarjetaCredito.Codigo,
                    Sucursal = x.Nombre
                };
            toReturn = toReturn.Concat(from x in toMatchRec
                select new CuponesConciliacion
                {
                    Modified = false,
                    IDFacturaMedioPago = null,
                    IDReciboMedioPago = ((long?)x.IDReciboMedioPago),
                    Autorizacion = x.TarjetaCreditoAutorizacion,
                    Cuotas = ((int?)x.Cuotas),
                    Fecha = ((DateTime?)x.FechaDocumento),
                    IDMoneda = ((long?)x.Moneda.ID),
                    IDTarjetaCredito = ((long?)x.TarjetaCredito.ID),
                    TipoCupon = (x.Externa ? (x.Manual ? TipoCuponCredito.OFFLINE : TipoCuponCredito.SISTEMA_EXTERNO) : (x.Manual ? TipoCuponCredito.MANUAL : TipoCuponCredito.ONLINE)),
                    MonedaCodigo = x.Moneda.Codigo,
                    Monto = ((decimal?)x.Monto),
                    NroTarjeta = x.TarjetaCreditoNumero.ToStringOrEmpty(),
                    TarjetaBin = x.TarjetaCreditoBIN,
                    TarjetaCodigo = x.TarjetaCredito.Codigo,
                    Sucursal = x.Nombre
                });

            // Both payment lists are already in memory, so this only materializes the concatenated
            // projection.
            var finalList = toReturn.ToList();


            //Retrieve comments from DB
            foreach (var pago in finalList)
            {
                // Copies the type and comments from the first saved coupon of the same invoice
                // payment, or of the same receipt payment below. Comentarios starts unset, so +=
                // leaves just the saved text.
                if (pago.IDFacturaMedioPago != null)
                {
                    var cupon = fromDB.Where(x => x.IDFacturaMedioPago == pago.IDFacturaMedioPago.Value).FirstOrDefault();
                    if (cupon != null)
                    {
                        pago.TipoConciliacion = cupon.TipoConciliacion;
                        pago.Comentarios += cupon.Comentarios;
                    }
                }
                if (pago.IDReciboMedioPago != null)
                {

                    var cupon = fromDB.Where(x => x.IDReciboMedioPago == pago.IDReciboMedioPago.Value).FirstOrDefault();
                    if (cupon != null)
                    {
                        pago.TipoConciliacion = cupon.TipoConciliacion;
                        pago.Comentarios += cupon.Comentarios;
                    }
                }
            }

            

            // Manual reconciliations linked to a payment are left out of Item1 because they
            // already appear in Item2 through the merge above. Manual ones without a linked
            // payment stay in Item1.
            return new Tuple<List<CuponesConciliacion>, List<CuponesConciliacion>>(
                fromDB.Where(x => x.tTipoConciliacion != (int)TipoConciliacion.CONCILIACION_MANUAL || 
                (x.tTipoConciliacion == (int)TipoConciliacion.CONCILIACION_MANUAL && !x.IDFacturaOReciboMP.HasValue)).ToList(),
                finalList);
        }

        /// <summary>
        /// Existing coupons are copied onto their database rows and staged, and entries whose ID is
        /// not found are skipped. For new entries, older manual reconciliations of the same
        /// payments are deleted first, and then only new entries of type CONCILIACION_MANUAL are
        /// inserted. Rows whose IDs appear in toDelete are deleted last.
        /// </summary>
        public void SaveConciliacion(List<CuponesConciliacion> changes, List<CuponesConciliacion> toDelete)
        {
            var ids = changes.Where(x => !x.IsNewEntity()).Select(x => x.ID).ToList();

            var fromDB = Context.EmptyCuponesConciliacionSet.Where(x => ids.Contains(x.IDCuponesConciliacion)).ToList();

            foreach (var item in changes)
            {
                var original = fromDB.FirstOrDefault(x => x.ID == item.ID);
                if (original != null)
                {
                    // Tracking starts before CopyTo so every copied value is recorded as a change
                    // of the existing row.
                    original.StartTracking();
                    item.CopyTo(original);
                    Context.ApplyChanges(original);
                }
            }

            
            var nuevos = changes.Where(x => x.ID == 0).ToList();

            // Only payment IDs of new entries are collected, so only their previous manual rows
            // are removed.
            var facturaMPgosIds = nuevos.Where(x => x.IDFacturaMedioPago.HasValue).Select(X => X.IDFacturaMedioPago).ToList();
            var reciboMPgosIds = nuevos.Where(x => x.IDReciboMedioPago.HasValue).Select(X => X.IDReciboMedioPago).ToList();

            //Los que pasaron de ser conciliados manual a cupon de crédito se eliminan, para no perder la info en la grilla.
            Context.EmptyCuponesConciliacionSet.Where(x => (facturaMPgosIds.Contains(x.IDFacturaMedioPago) || reciboMPgosIds.Contains(x.IDReciboMedioPago)) && x.tTipoConciliacion == (int)TipoConciliacion.CONCILIACION_MANUAL)
                .ToList().ForEach(x => Context.DeleteObject(x));


            nuevos.Where(x => x.TipoConciliacion == TipoConciliacion.CONCILIACION_MANUAL).ToList().ForEach(pago => 
            {
                
                var conciliado = new CuponesConciliacion();
                // A fresh CuponesConciliacion receives the values and is what gets staged; the
                // caller's object is not passed to ApplyChanges.
                pago.CopyTo(conciliado);

                Context.ApplyChanges(conciliado);
            });


            if (toDelete != null)
            {
                // IDs in toDelete that no longer exist in the database simply match nothing.
                var idsToDelete = toDelete.Select(x => x.ID);
                foreach (var item in Context.EmptyCuponesConciliacionSet.Where(x => idsToDelete.Contains(x.IDCuponesConciliacion)))
                {
                    Context.DeleteObject(item);
                }
            }
           

            
            return;
        }

        /// <summary>
        /// The payment must belong to the given invoice, since it is looked up by both IDs, or
        /// EntityNotFoundException is thrown. TarjetaCreditoAutorizacionManual and
        /// TarjetaCreditoLecturaManual both get the same flag. The Manual flag is one of the two
        /// that GetCuponesConciliacion uses to choose a coupon's TipoCupon.
        /// </summary>
        internal void ChangeTipoAutorizacionTCExterna(FacturaSelectionData factura, FacturaSelectionData.FacturaMedioPagoSelectionData medioPago, bool autorizacionManual)
        {
            if (factura == null)
                throw new ArgumentNullException("factura");

            if (medioPago == null)
                throw new ArgumentNullException("medioPago");

            var FacturaMedioPagoDB = Context.EmptyFacturaMedioPagoSet
                    .Where(x => x.IDFacturaMediopago == medioPago.ID && x.IDFactura == factura.ID).FirstOrDefault();

            if (FacturaMedioPagoDB == null)
                throw new EntityNotFoundException(typeof(FacturaMedioPago), medioPago.ID);


            FacturaMedioPagoDB.StartTracking();
            FacturaMedioPagoDB.TarjetaCreditoAutorizacionManual = FacturaMedioPagoDB.TarjetaCreditoLecturaManual = autorizacionManual;
            Context.ApplyChanges(FacturaMedioPagoDB);
        }

        /// <summary>
        /// Lists non-suspended invoices in the date range, with null dates meaning unbounded,
        /// optionally narrowed by branch, seller, employee type, and to recalculated commissions
        /// only. The report rows are projected in the query, and the names of the users who
        /// recalculated are filled in afterwards with one extra lookup.
        /// </summary>
        public List<ComisionGeneradas> GetComisionesGeneradas(EntityID<Sucursal> sucursalID, DateTime? fechaDesde, DateTime? fechaHasta, EntityID<Usuario> usuarioVendedorID, long? idTipoEmpleado, bool comisionesRecalculadas)
        {
            fechaDesde = DateTimeUtil.GetDateFloorOrMinDate(fechaDesde);
            fechaHasta = DateTimeUtil.GetDateCeilingOrMaxDate(fechaHasta);

            var query = Context.EmptyFacturaSet.Where(x => x.Suspendida == false && x.FechaDocumento >= fechaDesde && x.FechaDocumento <= fechaHasta);

            if (sucursalID != null)
                query = query.Where(x => x.IDSucursal == sucursalID.ID);

            if (usuarioVendedorID != null)
                query = query.Where(x => x.IDVendedor == usuarioVendedorID.ID);

            if (idTipoEmpleado != null)
                query = query.Where(x => x.IDTipoEmpleadoVendedor == idTipoEmpleado);

            if (comisionesRecalculadas)
                query = query.Where(x => x.IDRecalculoComision != null);

            var toRetrun = query.Select(x => new ComisionGeneradas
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
                Vendedor = x.Vendedor.NombreUsuario,
                ComisionVendedor = x.ComisionVendedor,
                ComisionVendedorColor = x.ComisionVendedorColor,
                TipoEmpleado = x.TipoEmpleadoVendedor.Nombre,
                IDRecalculo = x.IDRecalculoComision,
                IDUsuarioRecalculo = x.RecalculoComision.UsrCreacion,
                PuestoRecalculo = x.RecalculoComision.TipoEmpleado.Nombre
            }).ToList();


            // Recalculation user names are fetched in one query and mapped by ID instead of being
            // joined in the projection; rows with no recalculation keep UsuarioRecalculo unset.
            var idsUsuariosRecalculo = toRetrun.Select(x => x.IDUsuarioRecalculo).Distinct().ToList();
            var usuarios = Context.EmptyUsuarioSet.Where(x => idsUsuariosRecalculo.Contains(x.IDUsuario)).Select(x => new { x.IDUsuario, x.NombreUsuario }).ToDictionary(x => x.IDUsuario);
            foreach (var item in toRetrun)
            {
                if (item.IDUsuarioRecalculo != null)
                    item.UsuarioRecalculo = usuarios[item.IDUsuarioRecalculo.Value].NombreUsuario;
            }

            return toRetrun;
        }

        #endregion
    }
}

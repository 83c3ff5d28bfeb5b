/*
 * Branch facade operations that get an Entity Framework context, either newly created or through
 * GetContext, and hand the business work to a manager class. Every public instance method wraps
 * failures through BLExceptionHandler before rethrowing. Invoicing of remitos is checked by
 * GetErrorsForFacturarRemitos, carried out by FacturarRemito, and printed after SaveChanges when
 * requested. The entry and exit methods read, record and delete EntradaSalida records for the
 * current branch through SeguridadCommonMgr. The preview methods choose a ReporteLayout, from the
 * POS printer mapping or from the OMS parameter table, and turn it into a DevExpress report.
 */
using DevExpress.XtraReports.UI;
using MileLio.Common.BL;
using MileLio.Common.BL.Model;
using MileLio.Common.BL.Utils;
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Reports;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Transactions;
using System.Data.Entity;

namespace MileLio.Branch.BL{
  public partial class BranchFacade : CommonFacade
  {
    /// <summary>
    /// Returns messages explaining why the given remitos cannot be invoiced, and an empty list when
    /// nothing is wrong. Each group starts with a header message followed by the client names or
    /// document numbers it refers to, so the list is meant to be shown in order.
    /// </summary>
    public List<string> GetErrorsForFacturarRemitos(List<EntityID<Remito>> remitos, bool UtilizarTerminoEsp)
    {
      try
      {
        using (MileLioEntities ipEntities = CreateNewContext())
        {
          List<String> Errores = new List<string>();
          // The ids are flattened to a plain list so the Contains calls below can be used inside
          // the database queries.
          List<long> remitosIds = remitos.Select(x => x.ID).ToList();

          // When the caller supplies a specific payment term, the clients' default terms are not
          // needed, so this check is skipped.
          if (!UtilizarTerminoEsp)
          {
            // Only remitos whose client is a ClienteMayorista are loaded, which is what makes the
            // cast on the next line valid.
            var remitosParaFacturar = ipEntities.EmptyRemitoSet.Where(x => remitosIds.Contains(x.IDDocumento) && x.Cliente is ClienteMayorista).ToList();
            // There is no Distinct, so a client on two of the selected remitos is listed twice.
            var remitosSinTerminoPago = remitosParaFacturar.Select(x => (ClienteMayorista)x.Cliente).Where(y=>!y.IDTerminoPagoDefault.HasValue).Select(z=>z.Nombre).ToList();
            if (remitosSinTerminoPago.Any())
            {
              Errores.Add("Los siguientes clientes no tienen un Término de Pago configurado, edite los clientes o indique el Término de Pago a utilizar.");
              Errores.AddRange(remitosSinTerminoPago);
            }
          }

          // Remitos with a destination depot are reported whatever UtilizarTerminoEsp says. The
          // projection loads only the series and number needed for the message.
          var detalleParaFacturar = ipEntities.EmptyRemitoSet.Where(x => remitosIds.Contains(x.IDDocumento) && x.IDDepositoDestino != null).Select(x => new { x.SerieInterna, x.NumeroInterno }).ToList();
          if (detalleParaFacturar.Any())
          {
            Errores.Add("No está configurado la emisión de Facturas a Remitos de a Sucursales. Remitos:");
          }
          // Only the header is conditional; adding an empty list changes nothing.
          Errores.AddRange(detalleParaFacturar.Select(x => Documento.GetSerieYNumero(x.SerieInterna, x.NumeroInterno)).ToList());

          return Errores;

        }
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
    }

    /// <summary>
    /// Builds the invoice through FacturacionMgr and commits it. Printing happens only when
    /// imprimir is true and the resulting invoice is not suspended.
    /// </summary>
    public void FacturarRemito(EntityID<Remito> remito, EntityID<TipoDocumento> tipoDocFactura, bool dejarFacturaSuspendida, bool imprimir, EntityID<Moneda> moneda, EntityID<ListaPrecio> listaPrecios, List<PromocionEnGrupo> promocionesAAplicar, EntityID<TerminoPago> terminoPago, EntityID<TipoMedioPago> medioPago, string descripcionTermiosPagos)
    {
      try
      {
        using (MileLioEntities ipEntities = CreateNewContext())
        {

          var facturacionMgr = new FacturacionMgr(ipEntities, CallerUser, Sucursal, Pos);
          var fac = facturacionMgr.FacturarRemito(remito, tipoDocFactura, moneda, listaPrecios, terminoPago, medioPago, dejarFacturaSuspendida, descripcionTermiosPagos, promocionesAAplicar);

          // Changes are committed before printing, so if the save throws nothing is printed. The
          // print routine receives only fac.ID and the same context.
          ipEntities.SaveChanges();

          if (imprimir && !fac.Suspendida)
          {
            PrintFacturaPrivate(ipEntities, fac.ID, IDsHelper.GetEntityID<POS>(this.Pos), false, null);
          }
        }
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
    }

    #region tema seguridad y registro de sueldo
    /// <summary>
    /// The context from GetContext is released by DisposeIfNeeded in the finally block, which also
    /// runs when the manager throws. The same qHelper goes to both calls, so they agree on which
    /// context is in use.
    /// </summary>
    public EntradaSalida GetUltimoRegistroEntradaSalida(EntityID<Usuario> usuario, QueryHelper qHelper = null)
    {
      var ipEntities = GetContext(qHelper);

      try
      {
        var commonMgr = new SeguridadCommonMgr(ipEntities, CallerUser, Empresa, Sucursal);
        // The lookup is limited to the branch this facade is working for.
        return commonMgr.GetUltimoRegistroEntradaSalida(usuario, IDsHelper.GetEntityID<Sucursal>(Sucursal));
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
      finally
      {
        DisposeIfNeeded(qHelper, ipEntities);
      }
    }

    /// <summary>
    /// cantidadRegistros is passed to the manager unchanged, with no range check here.
    /// </summary>
    public List<EntradaSalida> GetUltimosRegistrosEntradaSalida(EntityID<Usuario> usuario, int cantidadRegistros, QueryHelper qHelper = null)
    {
      var ipEntities = GetContext(qHelper);

      try
      {
        var commonMgr = new SeguridadCommonMgr(ipEntities, CallerUser, Empresa, Sucursal);
        return commonMgr.GetUltimosRegistrosEntradaSalida(usuario, IDsHelper.GetEntityID<Sucursal>(Sucursal), cantidadRegistros);
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
      finally
      {
        DisposeIfNeeded(qHelper, ipEntities);
      }
    }

    public List<EntradaSalida> GetEntradasSalidasActivasSucursal(QueryHelper qHelper = null)
    {
      var ipEntities = GetContext(qHelper);

      try
      {
        var commonMgr = new SeguridadCommonMgr(ipEntities, CallerUser, Empresa, Sucursal);
        // The branch id is wrapped directly from Sucursal.ID, so the query is limited to the
        // current branch.
        return commonMgr.GetEntradasSalidasActivas(new EntityID<Sucursal>(Sucursal.ID));
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
      finally
      {
        DisposeIfNeeded(qHelper, ipEntities);
      }
    }

    /// <summary>
    /// Passes null as the exit time, so the new record is saved with only its entry time.
    /// </summary>
    public void SaveEntrada(EntityID<Usuario> usuario, DateTime horaEntrada, EntityID<TipoEmpleado> IDTipoEmpleado, string ComentariosRegistro)
    {
      try
      {
        using (var ipEntities = CreateNewContext())
        {
          SeguridadCommonMgr commonMgr = new SeguridadCommonMgr(ipEntities, CallerUser, Empresa, base.Sucursal);
          commonMgr.SaveEntradaSalida(usuario, IDsHelper.GetEntityID<Sucursal>(Sucursal), horaEntrada, null, IDTipoEmpleado, ComentariosRegistro, true);
          // The manager only stages the change. Without this SaveChanges, disposing the context
          // would drop it.
          ipEntities.SaveChanges();
        }
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
    }

    /// <summary>
    /// Works on the existing record identified by registroEntrada, rather than creating a new one.
    /// </summary>
    public void SaveSalida(EntityID<EntradaSalida> registroEntrada, DateTime horaSalida, string ComentariosRegistro)
    {
      try
      {
        using (var ipEntities = CreateNewContext())
        {
          SeguridadCommonMgr commonMgr = new SeguridadCommonMgr(ipEntities, this.CallerUser, this.Empresa, base.Sucursal);
          commonMgr.SaveSalida(registroEntrada, horaSalida, ComentariosRegistro);
          ipEntities.SaveChanges();
        }
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
    }

    /// <summary>
    /// Deletes through the manager's EliminarEntradaSalida and commits in the same context.
    /// EliminarSalida below follows the same steps with the manager's EliminarSalida.
    /// </summary>
    public void EliminarEntradaSalida(EntityID<EntradaSalida> registroEntrada)
    {
      try
      {
        using (var ipEntities = CreateNewContext())
        {
          SeguridadCommonMgr commonMgr = new SeguridadCommonMgr(ipEntities, this.CallerUser, this.Empresa, base.Sucursal);
          commonMgr.EliminarEntradaSalida(registroEntrada);
          ipEntities.SaveChanges();
        }
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
    }

    public void EliminarSalida(EntityID<EntradaSalida> registroSalida)
    {
      try
      {
        using (var ipEntities = CreateNewContext())
        {
          SeguridadCommonMgr commonMgr = new SeguridadCommonMgr(ipEntities, this.CallerUser, this.Empresa, base.Sucursal);
          commonMgr.EliminarSalida(registroSalida);
          ipEntities.SaveChanges();
        }
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
    }

    #endregion
    /// <summary>
    /// Builds a preview from the layout mapped to this document type on the current POS. If no
    /// mapping is found, or the mapping is not report-based, a BusinessException naming the
    /// document type is raised.
    /// </summary>
    public DevExpress.XtraReports.UI.XtraReport DocumentPrintPreview(Documento documento) {
      try
      {
        using (var ipEntities = CreateNewContext())
        {
          // obtengo la configuracion de la impresora para el documento
          var mapeoImpresora = GetMapeoImpresoraLocal(IDsHelper.GetEntityID<POS>(this.Pos)).Where(x => x.IDTipoDocumento == documento.ReferenceID(y => y.TipoDocumento)).FirstOrDefault();

          if (mapeoImpresora == null || !mapeoImpresora.IsImpresionReporte)
            throw new BusinessException(string.Format(ExceptionsMsgs.DocumentoPrintPreview_ReportNotConfigured, documento.TipoDocumento.Nombre));

          var reporteLayout = ipEntities.EmptyReporteLayoutSet.Where(x => x.IDReporteLayout == mapeoImpresora.IDReporteLayout.Value).FirstOrDefault();

          var commonMgr = new DocumentoCommonMgr(ipEntities, CallerUser, Empresa, Sucursal);
          return commonMgr.CreateDocumentReport(reporteLayout, documento);
        }
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
    }

    public DevExpress.XtraReports.UI.XtraReport PreviewFacturaOMS(long iddocumento)
    {
      try
      {
        using (var ipEntities = CreateNewContext())
        {
          // The related entities are eager-loaded, so the report builder gets the invoice and its
          // lines from this query while the context is still open.
          var query = ipEntities.EmptyFacturaSet.Include(x => x.Vendedor)
                                         .Include(x => x.Empresa)
                                         .Include(x => x.Sucursal)
                                         .Include(x => x.Lineas)
                                         .Include(x => x.TipoDocumento)
                                         .Include(x => x.Vendedor.Empleado)
                                         .Include(x => x.FidelizacionCliente)
                                         .Include(x => x.FidelizacionCliente.TarjetaFidelizacion)
                                         .Include(x => x.Moneda)
                                         .Include(x => x.POS)
                                         .Include(x => x.Cliente)
                                         .Include(x => x.Lineas[0].SKUEmpresa.CodigosBarras)
                                         .Include(x => x.Lineas[0].SKUEmpresa.ProductoEmpresa.Producto)
                                         .Include(x => x.CFEData);

          var factura = query.Include(x => x.Lineas[0].SKUEmpresa.SKU.Talle)
                             .Where(x => x.IDDocumento == iddocumento).FirstOrDefault();

          // Reads the OMS layout id from the parameter table through a raw SQL query.
          var parameters = this.GetParametrosOMS();

          // IDReporte holds either a boxed long or null, so the as-cast yields the id or null.
          long? idreporte = parameters.IDReporte as long?;
          // When the parameter is missing, 0 is used; if no layout has that id, the
          // BusinessException below is raised.
          var reporteLayout = ipEntities.EmptyReporteLayoutSet.Where(x => x.IDReporteLayout == (idreporte ?? 0)).FirstOrDefault();

          if (reporteLayout == null)
            throw new BusinessException("El reporte de impresión para OMS no está correctamente configurado");

          var commonMgr = new DocumentoCommonMgr(ipEntities, CallerUser, Empresa, Sucursal);
          return commonMgr.CreateDocumentReport(reporteLayout, factura);
        }
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
    }

    /// <summary>
    /// Método que dado un objeto que implementa <see cref="IReporteLayout" /> inicializa un XtraReport.
    /// </summary>
    /// <param name="selectedReport">La entidad proveedora de los datos de el reporte que hay que inicializar.</param>
    /// <returns>El reporte inicalizado.</returns>
    public static XtraReport GetXtraReport(IReporteLayout selectedReport)
    {
      // These markers delimit the report class name inside the stored layout text. The third value
      // is appended after a comma, so Type.GetType reads it as the assembly name.
      string startTypeName = "<TypeName>";
      string endTypeName = "</TypeName>";
      string milelioNameSpace = "MileLio";

      XtraReport tRpt = null;

      if (selectedReport == null)
        return null;

      // An object that is already an XtraReport is returned as it is, without loading anything.
      if (selectedReport is XtraReport)
        return (XtraReport)selectedReport;

      if (selectedReport is ReporteLayout)
      {
        string typeName= null;
        // Looks for the class name embedded in the layout so that the right report subclass can be
        // created.
        int typeNamePosition = ((ReporteLayout)selectedReport).Layout.IndexOf(startTypeName);
        if (typeNamePosition > 0)
        {
          // Takes the text after the start marker and then cuts it at the end marker. For example,
          // a layout containing <TypeName>MileLio.Reports.X</TypeName> gives
          // MileLio.Reports.X,MileLio.
          typeName = ((ReporteLayout)selectedReport).Layout.Substring(typeNamePosition + startTypeName.Length);
          typeNamePosition = typeName.IndexOf(endTypeName);
          typeName = typeName.Substring(0, typeNamePosition);
          typeName = typeName + "," + milelioNameSpace;

          if (typeName.IsNullOrWhiteSpace())
            return null;

          // With throwOnError true, an unknown type throws instead of returning null. The type
          // must have a public parameterless constructor.
          tRpt = Type.GetType(typeName, true).GetConstructor(new Type[0]).Invoke(new object[] { }) as XtraReport;
          // The layout is loaded into the subclass instance rather than into a plain XtraReport.
          ReportsUtils.LoadLayout(((ReporteLayout)selectedReport).Layout, tRpt);
        }
        else
        {
          // Without an embedded class name, the layout is loaded into a plain XtraReport.
          tRpt = new DevExpress.XtraReports.UI.XtraReport();
          ReportsUtils.LoadLayout(((ReporteLayout)selectedReport).Layout, tRpt);
        }
        return tRpt;
      }

      // Any other IReporteLayout implementation is not supported and is reported as a programming
      // error.
      throw new ErrorDeProgramacionException("No se puede convertir el tipo {0} a XtraReport".FormatString(selectedReport.GetType().Name));
    }

    /// <summary>OMS settings of this branch: IDReporte is the layout id (row ID_REPORTE_FACTURA of Parametros_OMS), null when missing or not a number.</summary>
    private ParametrosOMS GetParametrosOMS()
    {
      // Reads only the ID_REPORTE_FACTURA row; if several rows match, the first one is used.
      var dt = ExecuteSelectSQL("select Valor_Parametro from Parametros_OMS where Nombre_Parametro = 'ID_REPORTE_FACTURA'");
      long id;
      // For example, the value "42" gives a boxed 42L. A non-numeric value, or no row at all,
      // gives null.
      return new ParametrosOMS { IDReporte = dt.Rows.Count > 0 && long.TryParse(dt.Rows[0]["Valor_Parametro"].ToString(), out id) ? (object)id : null };
    }

    /// <summary>
    /// The field is typed object so that it can hold either null or a boxed long.
    /// </summary>
    private class ParametrosOMS { public object IDReporte; }
  }

}

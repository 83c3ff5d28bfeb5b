/*
 * Prints vales, remitos and pedidos, and loads pedido data for printing, as part of CommonFacade.
 * The print methods follow one pattern. Each opens a fresh context and its connection, begins a
 * transaction and loads the document with its print properties. It then checks that the document
 * type has a print mode and asks DocumentoCommonMgr for the local printer mapping. Finally it
 * saves, sends the document to the printer, and commits only after printing returns. Every public
 * method except FirmarRecibo rethrows failures through BLExceptionHandler.HandleException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Windows;
using System.Data.Entity;

using MileLio.Entities;
using MileLio.Commons;
using MileLio.Commons.Utils;
using MileLio.Common.BL.Model;
using MileLio.Commons.Exceptions;
using LogHelper = MileLio.Commons.Utils.LogHelper;
using MileLio.Common.BL.Utils;

namespace MileLio.Common.BL
{
  public partial class CommonFacade
  {
    public void PrintVale(long idVale, long idPos)
    {
      try
      {
        using (var ctx = CreateNewContext())
        {
          // The connection is opened explicitly so BeginTransaction has an open connection to work
          // on; an already open connection is reused as it is.
          if (ctx.Connection.State != System.Data.ConnectionState.Open)
          {
            ctx.Connection.Open();
          }

          // Changes saved through ctx run inside this transaction. If any later step throws,
          // including the print itself, Commit is never reached and disposing the transaction
          // rolls the saved changes back.
          using (var trans = ctx.Connection.BeginTransaction())
          {
            MapeoImpresoraLocal mapeo = null;
            // An id of 0 is rejected before any query is made.
            if (idVale == 0) { throw new ArgumentNullException("idVale"); }
            DocumentoCommonMgr mgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);

            var vale = ctx.EmptyValeSet.Single(x => x.IDDocumento == idVale);

            if (vale == null)
            {
              throw new EntityNotFoundException(typeof(Vale), idVale);
            }

            this.LoadDocumentoPropertiesForImpresion<Vale>(ctx, vale);

            vale.IsValeVendido = vale.FacturasVendido.Any();
            vale.IsValeAutoGenerado = !vale.IsValeVendido;

            var doc = vale.TipoDocumento;

            // A document type without a print mode is rejected before anything is prepared or
            // saved.
            if (doc.ModoImpresion == ModoImpresion.NoDefinida)
            {
              throw new BusinessException(
                string.Format(MileLio.Commons.Properties.Messages.ConfiguracionImpresoras_TipoDocNotConfiguredForPrinting, doc.Nombre),
                ExceptionType.ERROR
              );
            }

            // The mapping returned here is the one later handed to RealPrintDocument, and a null
            // result aborts just before printing.
            mapeo = mgr.PreparePrintDocument(
              new EntityID<Documento>(idVale),
              doc.GetEntityID(),
              new EntityID<POS>(idPos),
              vale.CantLineas
            );

            ctx.SaveChanges();

            // AcceptChanges clears the tracked state after the save. Refresh with StoreWins then
            // reloads the vale from the database, so values written by the save are on the entity
            // that gets printed.
            vale.AcceptChanges();
            ctx.Refresh(System.Data.Entity.Core.Objects.RefreshMode.StoreWins, vale);

            if (mapeo == null) { throw new ErrorDeProgramacionException("Mapeo de Impresora es NULL"); }
            // Printing happens before Commit, so a print failure leaves nothing committed.
            mgr.RealPrintDocument(vale, mapeo);

            //Finaliza la transaccion actual que se abrio para inicializar y preparar la impresion
            trans.Commit();
          }
        }
      }
      catch(Exception ex)
      {
        // HandleException returns the exception to throw, so callers receive whatever it turns the
        // original into.
        throw BLExceptionHandler.HandleException(ex);                
      }      
    }

    /// <summary>
    /// Imprime un remito
    /// </summary>
    /// <param name="idRemito"></param>
    /// <param name="idPos"></param>
    /// <param name="mapeo">Si es distinto de null usa este mapeo para imprimir y no busca en la base de datos</param>
    public void PrintRemito(
      long idRemito, 
      long idPos, 
      MapeoImpresoraLocal mapeo = null,
      bool useMainServerConnection = false
    )
    {
      try
      {
        string connectionString = null;
        // The main server's connection string is used only when requested; otherwise null is
        // passed to CreateNewContext.
        if (useMainServerConnection) 
        {
          connectionString = GetMainServerConnectionString();
        }

        using (var ctx = CreateNewContext(connectionString))
        {
          if (ctx.Connection.State != System.Data.ConnectionState.Open)
          {
            ctx.Connection.Open();
          }

          LogHelper.LogFacturacionMessage("Conectando a la base de datos para obtener el Remito a Imprimir");

          using (var trans = ctx.Connection.BeginTransaction())
          {
            // All loading, saving and printing of the remito happen in PrintRemitoPrivate under
            // this transaction, and Commit runs only if that call returns without throwing.
            this.PrintRemitoPrivate(ctx, idRemito, idPos, mapeo);
            trans.Commit();
          }
        }
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
    }
    
    /// <summary>
    /// Called by PrintRemito with an open connection and an active transaction. When
    /// mapeoImpresoraLocal is given, it replaces the database mapping only at print time, and the
    /// database lookup must still succeed first.
    /// </summary>
    private void PrintRemitoPrivate(MileLioEntities ctx, long idRemito, long idPos, MapeoImpresoraLocal mapeoImpresoraLocal = null)
    {
      MapeoImpresoraLocal mapeo = null;
      if (idRemito == 0) { throw new ArgumentNullException("idRemito"); }

      DocumentoCommonMgr mgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
      var remito = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal).
        GetRemitoByID(new EntityID<Remito>(idRemito)).FirstOrDefault();

      var tipoDocumento = default(TipoDocumento);
      // The remito is fetched with FirstOrDefault, so a missing id ends up here as
      // EntityNotFoundException.
      if (remito == null)
      {
        throw new EntityNotFoundException(typeof(Remito), idRemito);
      }

      LogHelper.LogFacturacionMessage("Remito Obtenido");

      // The branch logo comes from the current Sucursal's report image, but only when the remito
      // has none; with no current Sucursal it stays as loaded.
      if (this.Sucursal != null && remito.LogoSucursal == null)
      {
        remito.LogoSucursal = ctx.SucursalSet
          .Where(x => x.IDSucursal == this.Sucursal.IDSucursal)
          .Select(x => x.ImagenReportes.Img)
          .FirstOrDefault();
      }

      tipoDocumento = ctx.EmptyTipoDocumentoSet.SingleOrDefault(x => x.IDTipoDocumento == remito.IDTipoDocumento);

      // CFE types skip the print-mode check, because below they are signed instead of going
      // through PreparePrintDocument.
      if (tipoDocumento.ModoImpresion == ModoImpresion.NoDefinida && !tipoDocumento.EsCFE)
      {
        throw new BusinessException(
          string.Format(MileLio.Commons.Properties.Messages.ConfiguracionImpresoras_TipoDocNotConfiguredForPrinting, tipoDocumento.Nombre),
          ExceptionType.ERROR
        );
      }

      var cmgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
      // The mapping is looked up for every remito, CFE or not, and a missing one aborts even when
      // the caller passed in its own mapping.
      mapeo = cmgr.FindMapeoImpresoraLocal(tipoDocumento.GetEntityID(), new EntityID<POS>(idPos));

      if (mapeo == null)
      {
        throw new BusinessException(
          string.Format(MileLio.Commons.Properties.Messages.BadPrinterConfiguration_MapeoNotFound, tipoDocumento.Nombre),
          ExceptionType.ERROR
        );
      }

      if (tipoDocumento.EsCFE)
      {
        // A CFE remito is signed only on its first print, while FechaImpresion is still null; a
        // reprint keeps its existing CFEData.
        if (remito.FechaImpresion == null)
        {
          remito.CFEData = this.GenerarFirmaDocumento(ctx, remito, new EntityID<POS>(idPos), mgr, cmgr, tipoDocumento);
        }
      }
      else
      {
        LogHelper.LogFacturacionMessage(StringUtils.FormatString("Invocando a: PreparePrintDocument {0}", tipoDocumento.Nombre));
        // For non-CFE types the mapping returned by PreparePrintDocument replaces the one just
        // looked up.
        mapeo = mgr.PreparePrintDocument(
          new EntityID<Documento>(idRemito),
          tipoDocumento.GetEntityID(),
          new EntityID<POS>(idPos),
          remito.CantLineas
        );
        LogHelper.LogFacturacionMessage(StringUtils.FormatString("Fin: PreparePrintDocument {0}", tipoDocumento.Nombre));
      }

      LogHelper.LogFacturacionMessage("Inicio: Save Changes");
      // This save must come before the pre-printed series check below, since that check reads from
      // the database what the save wrote.
      ctx.SaveChanges();
      LogHelper.LogFacturacionMessage("FIN: SaveChanges");

      //Si a pesar que el remito tiene un formulario asociado la serie preimpresa es null significa que
      //el SaveChanges previo genero la serie y el numero y solicito la serie y el numero preimpresos del 
      //formulario a ser impresos por lo que es necesario actualizar el remito con esos valores
      if (remito.SeriePreImpresaFormVia1 == null)
      {
        // Only the numbering, the dates and the first form's pre-printed series and number are
        // projected straight from the database.
        var remitoTmpFormSerie = ctx.EmptyDocumentoSet
          .Include(x => x.Formularios)
          .Where(x => x.IDDocumento == idRemito)
          .Select(x => new { x.SerieInterna, x.NumeroInterno, x.FechaDocumento, x.FechaImpresion, Serie = x.Formularios.FirstOrDefault().SeriePreImp, Numero = x.Formularios.FirstOrDefault().NumeroPreImp })
          .FirstOrDefault();

        remito.SerieInterna = remitoTmpFormSerie.SerieInterna;
        remito.NumeroInterno = remitoTmpFormSerie.NumeroInterno;
        remito.SeriePreImpresaFormVia1 = remitoTmpFormSerie.Serie;
        remito.NumeroPreImpresoFormVia1 = remitoTmpFormSerie.Numero;
        remito.FechaDocumento = remitoTmpFormSerie.FechaDocumento;
        remito.FechaImpresion = remitoTmpFormSerie.FechaImpresion;        
      }

      // A mapping supplied by the caller wins over the looked-up or prepared one; for example,
      // PrintRemito(5, 2, m) prints with m.
      mapeo = (mapeoImpresoraLocal == null ? mapeo : mapeoImpresoraLocal);

      // Manual document types are still signed or prepared and saved, but are never sent to a
      // printer.
      if (!tipoDocumento.Manual)
      {
        mgr.RealPrintDocument(remito, tipoDocumento, mapeo);
      }
    }

    /// <summary>
    /// Returns a pedido with its print properties and the external barcodes for each line, loaded
    /// in a context that is disposed before returning; no transaction or save is involved. Single
    /// throws when idPedido matches no row, and that exception also goes through HandleException.
    /// </summary>
    public Pedido LoadPedidoPropertiesForImpresion(long idPedido)
    {
      try
      {
        Pedido pedido = null;

        using (var ctx = CreateNewContext())
        {
          pedido = ctx.EmptyPedidoSet.Single(x => x.IDDocumento == idPedido);
          this.LoadDocumentoPropertiesForImpresion<Pedido>(ctx, pedido);

          //Cargo los codigos de barra externas
          var skus = pedido.SKUs.Select(x => x.IDSKUEmpresa).Distinct().ToList();
          var preDictCodigosBarras = new Dictionary<long, List<CodigoBarraSelectionData>>();

          // One query fetches every non-internal barcode for the pedido's distinct SKUs and groups
          // them into a dictionary keyed by SKU id. For example, SKU 10 with barcodes 7 and 3 maps
          // to a two-item list.
          preDictCodigosBarras = ctx.EmptyCodigoBarraSet
            .Where(x => skus.Contains(x.IDSKUEmpresa) && x.EsInterno == false)
            .Select(x =>
              new CodigoBarraSelectionData
              {
                IdCodigoBarra = x.IDCodigoBarra,
                CodigoBarras = x.CodigoBarras,
                IdProveedor = x.IDProveedor,
                CodigoProveedor = x.Proveedor.Codigo,
                IdSkuEmpresa = x.IDSKUEmpresa
              }
            ).GroupBy(x => x.IdSkuEmpresa, grp => grp).ToDictionary(grp => grp.Key, grp => grp.ToList());

          foreach (var pedidoSKU in pedido.SKUs)
          {
            List<CodigoBarraSelectionData> tmpCodigosBarrasAdicionales = null;
            // Lines whose SKU has no external barcode keep CodigosBarrasAdicionales untouched. The
            // others get their list ordered by barcode id, so the example above becomes 3 then 7.
            if (preDictCodigosBarras.TryGetValue(pedidoSKU.IDSKUEmpresa, out tmpCodigosBarrasAdicionales))
            {
              pedidoSKU.CodigosBarrasAdicionales = tmpCodigosBarrasAdicionales.OrderBy(x => x.IdCodigoBarra).ToList();
            }
          }
        }

        return pedido;
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
    }

    /// <summary>
    /// Imprime un pedido en impresora manual o derivacion, previo registro de 
    /// la misma en Configuracion de Pos
    /// </summary>
    /// <param name="idPedido"></param>
    /// <param name="idPos"></param>
    public void PrintPedido(EntityID<Documento> idPedido, EntityID<POS> idPos)
    {
      try
      {
        using (var ctx = CreateNewContext())
        {
          if (ctx.Connection.State != System.Data.ConnectionState.Open)
          {
            ctx.Connection.Open();
          }

          using (var trans = ctx.Connection.BeginTransaction())
          {
            MapeoImpresoraLocal mapeo = null;
            if (idPedido.ID == 0) { throw new ArgumentNullException("idPedido"); }
            DocumentoCommonMgr mgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);

            var pedido = ctx.EmptyPedidoSet.Single(x => x.IDDocumento == idPedido.ID);

            if (pedido == null)
            {
              throw new EntityNotFoundException(typeof(Pedido), idPos.ID);
            }

            this.LoadDocumentoPropertiesForImpresion<Pedido>(ctx, pedido);

            //Cargo el stock de los SKUSs
            StockCommonMgr stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
            // Stock for each line is loaded for the pedido's origin branch, IDSucursalOrigen,
            // before the document is printed.
            stockMgr.LoadStockIntoLineasPedido(pedido.SKUs, pedido.IDSucursalOrigen);

            // As with remitos, the current Sucursal's report image fills the logo only when the
            // pedido has none.
            if (Sucursal != null && pedido.LogoSucursal == null)
            {
              pedido.LogoSucursal = ctx.SucursalSet
                .Where(x => x.IDSucursal == Sucursal.IDSucursal)
                .Select(x => x.ImagenReportes.Img)
                .FirstOrDefault();
            }

            var doc = pedido.TipoDocumento;

            if (doc.ModoImpresion == ModoImpresion.NoDefinida)
            {
              throw new BusinessException(
                string.Format(MileLio.Commons.Properties.Messages.ConfiguracionImpresoras_TipoDocNotConfiguredForPrinting, doc.Nombre),
                ExceptionType.ERROR
              );
            }

            mapeo = mgr.PreparePrintDocument(
              idPedido,
              doc.GetEntityID(),
              idPos,
              pedido.CantLineas
            );

            ctx.SaveChanges();

            pedido.AcceptChanges();
            // Reloading with StoreWins after the save means the printed copy shows what the
            // database stored rather than the in-memory values.
            ctx.Refresh(System.Data.Entity.Core.Objects.RefreshMode.StoreWins, pedido);

            if (mapeo == null) { throw new ErrorDeProgramacionException("Mapeo de Impresora es NULL"); }
            // Printing runs before Commit, so a failure here leaves the prepared changes
            // uncommitted.
            mgr.RealPrintDocument(pedido, mapeo);

            //Finaliza la transaccion actual que se abrio para inicializar y preparar la impresion
            trans.Commit();
          }
        }
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
    }

    /// <summary>
    /// Sets StockActual on each given line, in place, from the deposit quantity of its SKU in the
    /// given branch. It uses its own context, and nothing is saved.
    /// </summary>
    public void LoadStockIntoLineasPedido(TrackableCollection<PedidoSKU> SKUs, long idSucursalOrigen)
    {
      try
      {
        using (var ctx = CreateNewContext())
        {
          // Obtengo el sku empresa de cada linea del pedido
          List<SKUEmpresaSelectionData> skuEmp = SKUs.Select(x => new SKUEmpresaSelectionData { ID = x.IDSKUEmpresa }).ToList();

          StockCommonMgr mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
          var stock = mgr.GetConsultaStockSKUsEmpresa(skuEmp, new List<long> { idSucursalOrigen });

          // ToDictionary throws if the stock query returns two rows with the same SKU id.
          var dictStockBySku = stock.ToDictionary(x => x.IDSkuEmpresa);

          //Cargo el stock a partir del sku empresa
          foreach (var linea in SKUs)
          {
            ConsultaStock cS = null;
            // A line whose SKU has no stock row keeps its previous StockActual; otherwise
            // CantDeposito is cast to int and stored.
            if(dictStockBySku.TryGetValue(linea.IDSKUEmpresa,out cS))
            {
              linea.StockActual = (int)cS.CantDeposito;
            }            
          }
        }
      }
      catch (Exception ex)
      {
        throw BLExceptionHandler.HandleException(ex);
      }
    }

    /// <summary>
    /// Firma un recibo CFE y lo imprime
    /// </summary>
    /// <param name="reciboSel"></param>
    /// <param name="idPos"></param>
    public void FirmarRecibo(ReciboSelectionData reciboSel, long idPos)
    {
      // Only CFE receipts are accepted, and any other mode throws before a context is created.
      if (reciboSel.TipoDocumentoModo != ModoTipoDocumento.CFE)
      {
        throw new BusinessException("El tipo de documento debe ser CFE para ser firmado", ExceptionType.ERROR);
      }
      using (var ctx = CreateNewContext())
      {
        if (ctx.Connection.State != System.Data.ConnectionState.Open)
        {
          ctx.Connection.Open();
        }
        using (var trans = ctx.Connection.BeginTransaction())
        {
          // PrintRecibo receives only the selection id and the POS, and the transaction opened
          // here is committed once it returns. Exceptions from this method propagate without
          // passing through BLExceptionHandler.
          this.PrintRecibo(reciboSel.GetSelectionEntityID(), idPos);
          trans.Commit();
        }
      }
    }

  }
}

/*
 * Builds compensating documents for card promotions, one per source invoice, and records which
 * card payment each one settles. The public method checks that the point of sale has a cash
 * register and an open session, reads the branch parameters and discards payment rows that need no
 * compensation. It then groups the remaining payments by invoice. For each invoice it builds a
 * header with CreateFacturaForDevolucionIVA, adds one line per payment and a single payment of the
 * configured type for the computed total, and saves it. After all documents are saved, each
 * original payment row is pointed at its document. A manual serie/número is passed by ref through
 * every header, so documents must be built one after another.
 */
using DevExpress.XtraReports.UI;
using MileLio.Common.BL;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Transactions;
using System.Data.Entity;

namespace MileLio.Branch.BL
{
  public partial class FacturacionMgr : BranchBLManager
  {
    /// <summary>
    /// Estó genera un documento de nota de crédito usados para gestionar los pagos de promociones financieras aplicados por 
    /// la empresa en lugar de devolverles IVA directamente al cliente. En lugar de devolución de 
    /// IVA se emite:
    ///    * Un documento a crédito, a favor del cliente (con la opción del documento de considerar el IVA incluído en el saldo)
    ///    * Un pago, con forma de pago "tarjeta de crédito", asociado al documento, con los mismos parámetros de la promoción.
    /// El pago generado tiene un campo "especial" que permite asociarlo con la nota/documento a crédito.
    /// </summary>
    internal List<Factura> GenerarDocumentosDevolucionIVAPromo(List<ConsultaMediosPagoData> mediosPagoADevolver)
    {
      // Shared by ref across every document built in this call, so a manually numbered document
      // type reserves its preprinted number once and then advances it locally.
      SerieNumero numeroDevolucion = null;

      if (mediosPagoADevolver == null)
        throw new ArgumentNullException("mediosPago");

      if (Sucursal == null)
        throw new ErrorDeProgramacionException("Solo se puede llamar a este metodo desde Sales.");

      // Only the presence of an accumulating cash register is checked; its ID is not used
      // afterwards.
      long? idCajaAcumula = Context.EmptyPOSSet.Where(x => x.IDPOS == Pos.ID).Select(x => x.IDCajaAcumula).FirstOrDefault();
      if (idCajaAcumula == null)
        throw new BusinessException(ExceptionsMsgs.AnulacionFactura_PosSinCaja, ExceptionType.WARNING);

      // The current session's arqueo ID becomes IDArqueoApertura on each generated document; null
      // means the register is closed.
      var infoCaja = new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetAperturaCajaActual(Pos);
      if (infoCaja == null)
        throw new BusinessException(ExceptionsMsgs.AnulacionFactura_CajaCerrada, ExceptionType.ERROR);



      FacturacionCommonMgr factCommonMgr = new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal);

      // Keeps rows that are not yet compensated and have both a nonzero absorbed amount and a
      // nonzero statement discount. If none remain, the parameters below are still validated, and
      // the method then returns an empty list without saving anything.
      mediosPagoADevolver = mediosPagoADevolver.Where(x => x.TarjetaCreditoIvaPromoDevuelto == false && x.MontoAbsorcionPromoEmpresa != 0 && x.MontoDescuentoEstadoCta != 0).ToList();

      ConfiguracionCommonMgr cfgMgr = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);
      DocumentoCommonMgr docCommonMgr = new DocumentoCommonMgr(Context, CallerUser, Empresa, Sucursal);

      ////Obtengo parámetros necesarios
      ParametroInst tipoDocumentoDevIVAParam = cfgMgr.GetValorParametro(Sucursal, ParametrosCodes.DEV_PROMO_TARJETA_TIPO_DOC);
      ParametroInst medioPagoDevIVAParam = cfgMgr.GetValorParametro(Sucursal, ParametrosCodes.DEV_PROMO_TARJETA_MEDIO_PAGO);
      ParametroInst codBarrasProdDevIvaParam = cfgMgr.GetValorParametro(Sucursal, ParametrosCodes.DEV_PROMO_TARJETA_CODBARRAS);
      ParametroInst usuarioVendedorDevIvaParam = cfgMgr.GetValorParametro(Sucursal, ParametrosCodes.DEV_PROMO_TARJETA_VENDEDOR);
      ParametroInst maxImporteDevIVAParam = cfgMgr.GetValorParametro(Sucursal, ParametrosCodes.DEV_PROMO_TARJETA_IMPORTE_MAXIMO_FACTURA);

      // Document type, payment type and barcode are required; the seller parameter is optional and
      // checked separately below.
      if (tipoDocumentoDevIVAParam == null || medioPagoDevIVAParam == null || codBarrasProdDevIvaParam == null || tipoDocumentoDevIVAParam.GetIDEntidad() == null ||
            medioPagoDevIVAParam.GetIDEntidad() == null || string.IsNullOrWhiteSpace(codBarrasProdDevIvaParam.GetString()))
        throw new BusinessException(string.Format(ExceptionsMsgs.DevPromoTarjeta_NotConfigured, Sucursal.Nombre), ExceptionType.WARNING);

      long idTipoContraDoc = tipoDocumentoDevIVAParam.GetIDEntidad().Value;
      TipoDocumento tipoContraDoc = Context.TipoDocumentoSet.Where(x => x.IDTipoDocumento == idTipoContraDoc).First();
      // The configured type's counterpart is used instead when an invoice's absorbed amounts add
      // up to a negative total.
      TipoDocumento tipoDoc = tipoContraDoc.TipoDocContraDoc; //Que tipo de documento debemos generar para que aplique contra el origen? sigue con esta cuenta

      ProductoCommonMgr prodCommonMgr = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal);
      // Every generated line uses this SKU's ID, sales unit and tax.
      var sku = prodCommonMgr.GetSKUsEmpresaByCodigoBarras(new List<string>() { codBarrasProdDevIvaParam.GetString() }, null, null,
                                                           null, false, false, false).FirstOrDefault();

      long idMedioPagoContraDoc = medioPagoDevIVAParam.GetIDEntidad().Value;
      TipoMedioPago tipoMedioPagoDef = Context.TipoMedioPagoSet.Where(x => x.IDTipoMedioPago == idMedioPagoContraDoc).First();

      // When no seller is configured, the header falls back to the calling user as seller.
      long? idUsuarioVendedor = usuarioVendedorDevIvaParam?.GetIDEntidad();

      if (idUsuarioVendedor != null)
      {
        if (Context.EmptyUsuarioSet.Where(x => x.IDUsuario == idUsuarioVendedor).Any() == false)
          throw new EntityNotFoundException(typeof(Usuario), idUsuarioVendedor.Value);
      }

      if (sku == null)
        throw new BusinessException(string.Format(ExceptionsMsgs.SKUNotFound_CodBarras, codBarrasProdDevIvaParam.GetString()), ExceptionType.WARNING);

      // Each group holds all compensable payments of one source invoice and yields exactly one new
      // document.
      var mediosPagoPorFactura = mediosPagoADevolver.GroupBy(x => x.IDDocumento).ToList();

      // Keyed by the new document object so that, once the document is saved, its original payment
      // IDs can be linked to it.
      Dictionary<Factura, List<long>> idsMedioPagoDevueltosPorDocAplica = new Dictionary<Factura, List<long>>();

      List<Factura> documentosAplicaList = new List<Factura>();


      //Por cada factura de la que yo quiero devolver
      foreach (var mediosPago in mediosPagoPorFactura)
      {

        var consultaMediosPago = mediosPago.FirstOrDefault();
        // The customer is loaded with the invoice because its data is copied onto the new header.
        var facturaCompleta = Context.EmptyFacturaSet.Include(x=>x.Cliente).Where(x => x.IDDocumento == consultaMediosPago.IDDocumento).FirstOrDefault();
        var clienteContraDoc = facturaCompleta.Cliente;

        var idMonedaPago = consultaMediosPago.IDMoneda;
        // Uses the rate for the payment's currency at the current time; with no rate found, 1 is
        // used below.
        var cot = factCommonMgr.GetCotizacionMoneda(Sucursal.GetEntityID(), new EntityID<Moneda>(idMonedaPago), DateTime.Now);

        // An empty card name is passed, so Observaciones is formatted with an empty string. The
        // source invoice's ID, serie and número are stored as its anulación reference.
        Factura facturaDocContraDoc = CreateFacturaForDevolucionIVA(infoCaja, clienteContraDoc, facturaCompleta.EmpresaCliente, facturaCompleta.NumRegImpositivo, facturaCompleta.ClienteDireccion, "", idMonedaPago,
          tipoContraDoc, idUsuarioVendedor, ref numeroDevolucion, docCommonMgr, facturaCompleta.IDDocumento, facturaCompleta.SerieInterna, facturaCompleta.NumeroInterno);

        idsMedioPagoDevueltosPorDocAplica.Add(facturaDocContraDoc, new List<long>());

        FacturaLinea lineaContraDoc = null;

        documentosAplicaList.Add(facturaDocContraDoc);

        //Si el monto absorbido total es negativo, se usa el tipo de documento contrario
        if (mediosPago.Sum(x => x.MontoAbsorcionPromoEmpresa) < 0)
        {
          facturaDocContraDoc.IDTipoDocumento = tipoDoc.IDTipoDocumento;
          facturaDocContraDoc.TipoDocumento = tipoDoc;
        }
        
        //Para cada medio de pago que debemos generar para ese documento
        foreach (ConsultaMediosPagoData detMedPago in mediosPago)
        {
            // Quantity 1 at the absolute absorbed amount, so the sign is expressed only through
            // the document type chosen above.
            lineaContraDoc = new FacturaLinea()
            {
              Cantidad = 1,
              Comentario = null,
              IDSKUEmpresa = sku.ID,
              IDUnidadVenta = sku.UnidadVentas.ID,
              Impuesto = (decimal)sku.ProductoEmpresa.Impuesto.Tasa,
              IDImpuestoIVA = sku.ProductoEmpresa.IDImpuesto,
              PrecioManual = false,
              PrecioUnitarioImpuestoInc = Math.Abs(detMedPago.MontoAbsorcionPromoEmpresa.Value),
              TextoLinea = string.Format(Messages.DevTarjetaCreditoPromo_TextoLinea, detMedPago.PromocionFinanciera),
              PrecioUnitarioLista = Math.Abs(detMedPago.MontoAbsorcionPromoEmpresa.Value),
              CostoSKU = null,
              TotalLinea = Math.Abs(detMedPago.MontoAbsorcionPromoEmpresa.Value),
              StockActual = 0, // para que no entre en ningún control de notas de devolución
            };

          facturaDocContraDoc.Lineas.Add(lineaContraDoc);
          // Remembers which original payment this line compensates, for linking once everything is
          // saved.
          idsMedioPagoDevueltosPorDocAplica[facturaDocContraDoc].Add(detMedPago.IDFacturaMedioPago);
        }

        // Totals must be computed first, because the single payment below copies TotalFinalIVAIncl
        // as its amount.
        factCommonMgr.CalculateFacturaTotals(facturaDocContraDoc, true);
        facturaDocContraDoc.MediosPago.Add(new FacturaMedioPago()
        {
          TipoMedioPago = tipoMedioPagoDef,
          IDTipoMedioPago = tipoMedioPagoDef.ID,
          IDMoneda =idMonedaPago,
          ValorCotizacion =cot!=null? cot.Compra:1,
          Monto = facturaDocContraDoc.TotalFinalIVAIncl,
        });

        // Each document is saved inside the loop, before any original payment row is updated.
        CreateFactura(facturaDocContraDoc, null, null, 0, 0, false);
      }

      //Asociamos los medios de pago que fueron devueltos al documento devolución promo IVA tarjeta
      foreach (var kvp in idsMedioPagoDevueltosPorDocAplica)
      {
        // Each original payment row is loaded, tracked and given a reference to the document that
        // compensated it, then the change is applied to the context.
        var idsMediosPagoDevueltos = kvp.Value;
        foreach (var facturaMedioPago in Context.EmptyFacturaMedioPagoSet.Where(x=>idsMediosPagoDevueltos.Contains(x.IDFacturaMediopago)).ToList())
        {
          facturaMedioPago.StartTracking();
          facturaMedioPago.DocDevolucionIVAPromo = kvp.Key;
          Context.ApplyChanges(facturaMedioPago);
        }
      }
      return documentosAplicaList;
    }


    /// <summary>
    /// Fills a document header from the customer data, the current cash session and the configured
    /// document type, with today's date as both issue and due date. For a manually numbered type it
    /// assigns the shared preprinted serie/número.
    /// </summary>
    private Factura CreateFacturaForDevolucionIVA(Tuple<EntityID<ArqueoCaja>, DateTime> ultimaApertura, Cliente clienteContraDoc, string clienteEmpresa, string numeroRegistroImpositivoCliente, string direccionCliente, string nombreTarjeta, long moneda, TipoDocumento tipoContraDoc, long? idUsuarioVendedor, ref SerieNumero serieNumeroManual, DocumentoCommonMgr docCommonMgr, long facturaAnular, string serieDocAnular, long numeroDocAnular)
    {
      var fact = new Factura()
      {
        IDArqueoApertura = ultimaApertura.Item1.ID
      };
      fact.IDCliente = clienteContraDoc?.ID;
      fact.EmpresaCliente = clienteEmpresa;
      fact.FechaDocumento = CommonFacade.FechaActual();
      fact.FechaVencimiento = CommonFacade.FechaActual();
      fact.IDCajero = CallerUser.ID;
      fact.IDEmpresa = Empresa.IDEmpresa;
      fact.IDImpuestoIVA = Empresa.IDImpuestoIVA;
      fact.IDFacturaAnulacion = facturaAnular;
      fact.SerieFacturaAnulacion = serieDocAnular;
      fact.NumeroFacturaAnulacion = numeroDocAnular;
      fact.IDListaPrecio = null;
      fact.IDMoneda = moneda;
      fact.IDPOS = Pos.ID;
      fact.IDSucursal = Sucursal.ID;
      fact.IDTipoDocumento = tipoContraDoc.ID;
      fact.TipoDocumento = tipoContraDoc;
      // Without a configured seller, the cashier (the calling user) is also recorded as seller.
      fact.IDVendedor = idUsuarioVendedor ?? CallerUser.ID;
      fact.IngresoManual = false;
      fact.Mensaje = null;
      fact.Direccion = direccionCliente;
      // Registered taxpayer types get no registry number. Otherwise the customer's own number is
      // used, or the number passed in when there is no customer.
      fact.NumRegImpositivo = tipoContraDoc.CondicionIVA == CondicionIVA.RespInscripto ? null : clienteContraDoc != null ? clienteContraDoc.NumeroRegistroImpositivo : numeroRegistroImpositivoCliente;
      fact.Observaciones = string.Format(Messages.DevTarjetaCreditoPromo_Observaciones, nombreTarjeta);
      fact.Suspendida = false;
      fact.TipoFactura = TipoFactura.Venta;

      //Debe reservar la serie/numero conforme a la configuracion
      if (tipoContraDoc.Manual)
      {
        // Only the first document of a call fetches the next preprinted number; later documents
        // reuse the value carried through the ref parameter.
        if (serieNumeroManual == null)
        {
          serieNumeroManual = docCommonMgr.GetSiguienteNumeroPreimpreso(tipoContraDoc.GetEntityID(), Pos.GetEntityID());
        }
        if (serieNumeroManual != null)
        {
          fact.SerieInterna = serieNumeroManual.Serie;
          fact.NumeroInterno = serieNumeroManual.Numero;
        }
        // Example: serie A number 100 gives the first document 100, and the counter moves to 101
        // for the next one. With roll printing the number is not advanced here, so every document
        // in the call gets the same serie/número.
        if (serieNumeroManual != null && !tipoContraDoc.ImpresionEnRollo)
        {
          serieNumeroManual.Numero++;
        }
      }
      return fact;
    }
    
  }
}

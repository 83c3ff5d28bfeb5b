using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common.BL.Model;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    public partial class DocumentoCommonMgr:BLManager
    {
        public void LoadCodigoBarrasAdicional(RemitoSelectionData remito, List<long> idsSkuEmpresa)
        {
            var codigosBarras = new Dictionary<long, List<CodigoBarraSelectionData>>();
            // External barcodes are fetched in one query for all SKUs and grouped by SKU, so each
            // line is a dictionary lookup instead of a query of its own.
            codigosBarras = (from cb in Context.EmptyCodigoBarraSet
                             .Where(x => idsSkuEmpresa.Contains(x.IDSKUEmpresa) && x.EsInterno == false)
                             .Select(x => new CodigoBarraSelectionData()
                             {
                                 IdCodigoBarra = x.IDCodigoBarra,
                                 CodigoBarras =x.CodigoBarras,
                                 IdProveedor = x.IDProveedor,
                                 CodigoProveedor =x.Proveedor.Codigo??null,
                                 IdSkuEmpresa =x.IDSKUEmpresa
                             })
                             group cb by cb.IdSkuEmpresa into grp
                             select grp).ToDictionary(grp => grp.Key, grp => grp.ToList());

            foreach (RemitoSelectionData.RemitoLineaSelectionData linea in remito.LineasList)
            {
                List<CodigoBarraSelectionData> codigoBarraData = null;
                // Lines whose SKU has no external barcode keep whatever CodigosBarrasAdicionales
                // they already had.
                if (codigosBarras.TryGetValue(linea.IDSKUEmpresa, out codigoBarraData))
                {
                    // Sorting by barcode ID keeps the order stable between loads.
                    linea.CodigosBarrasAdicionales = codigoBarraData.OrderBy(x => x.IdCodigoBarra).ToList();                    
                }
            }

        }

        /// <summary>
        /// Obtiene el documento por id con los tipos de documentos y demás datos inicializados como en el insert
        /// y con los datos que falten luego de aprobarlo.
        /// </summary>
        /// <param name="remitoID"></param>
        /// <returns></returns>
        public List<RemitoSelectionData> GetRemitoByID(EntityID<Remito> remitoID)
        {
            // A null ID passes a null filter list, and what that returns depends on
            // GetRemitosByFilter.
            return GetRemitosByFilter(remitoID == null ? null : new List<long>() { remitoID.ID }, null, null, null, null, null, null, null, null, null, null, false);
        }

        /// <summary>
        /// Obtiene (de un pedido) los sku´s que falta devolver , como el cliente devolvio primero, entonces luego el pedido de devolucion lo toma como fijo y lo pasa a la devolucion
        /// CASO: PresentationShelfMgr.GetSKUPresentados
        /// CASO: DocumentosPOSMgr.GetSKUDelPedidoPendientes
        /// </summary>
        /// <param name="cliente"></param>
        /// <returns></returns>
        internal List<PedidoSKU> GetUnidadesPendienteCliente(Cliente cliente)
        {
            // A missing client gives an empty list rather than an exception.
            if (cliente == null)
            {
                return new List<PedidoSKU>();
            }
            else
            {
                List<PedidoSKU> result = new List<PedidoSKU>();

                // Only orders in state 2 count, per the inline note marking it as closed.
                List<long> pedidos = Context.EmptyPedidoSet.Where(x => x.IDCliente == cliente.ID && x.tEstado == 2/*ESTADO CERRADO*/).Select(x => x.IDDocumento).ToList();
                List<PedidoSKU> pedidosSku = Context.EmptyPedidoSKUSet.Where(x => pedidos.Contains(x.IDPedido)).ToList();

                ProductoCommonMgr pm = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal);

                // The result is discarded; the call is made only for its effect on the shared
                // context, such as loading the SKUs the order lines reference.
                pm.GetSKUsEmpresaByIDs(pedidosSku.Select(x => new EntityID<SKUEmpresa>(x.IDSKUEmpresa)).ToList(), false, false, false);

                foreach (var sku in pedidosSku)
                {
                    // Lines with nothing left pending are dropped, so a client with no closed
                    // orders, or only fully settled ones, gets an empty list.
                    if (sku.CantidadPendiente > 0)
                    {
                        result.Add(sku);
                    }
                }

                return result;
            }
        }




        /// <summary>
        /// Obtiene el prefijo para los documentos
        /// </summary>
        /// <param name="tipoDocumento"></param>
        /// <param name="suc"></param>
        /// <returns></returns>
        public string GetPrefijoDocumento(TipoDocumento tipoDocumento, Sucursal suc)
        {
            if (suc == null)
            {
                throw new ErrorDeProgramacionException("Sucursal no puede ser NULL en GetPrefijoDocumento");
            }
            // Branch numbering prefix follows the type prefix, for example type "FC" and branch
            // "01" give "FC01". A null tipoDocumento is not checked and throws
            // NullReferenceException.
            return tipoDocumento.Prefijo + suc.PrefijoNumeracion;
        }


        /// <summary>
        /// Obtiene el ID de la última factura - de un tipo determinado - que fue paga (e impresa) en un determinado POS.
        /// </summary>
        /// <param name="facturaEsDevolucion">true: devolución, false: factura</param>
        /// <param name="idPOS"></param>
        /// <returns></returns>
        public EntityID<Factura> GetUltimaFacturaImpresaEnPos(bool facturaEsDevolucion, EntityID<POS> idPOS)
        {
            // The ID is copied to a local so the query captures a plain long; idPOS must not be
            // null or this line throws.
            long idPosLong = idPOS.ID;

            // Only printed, non-suspended invoices of the requested return/sale kind at this
            // branch and POS count; Fiscal mode types and invoices tied to a sold voucher are
            // left out. The newest by creation date wins.
            IQueryable<Factura> query = Context.EmptyFacturaSet
                .Where(d => d.TipoDocumento.EsDevolucion == facturaEsDevolucion && d.IDSucursal == Sucursal.IDSucursal && d.IDPOS == idPosLong && d.TipoDocumento.tModo != (int)MileLio.Commons.Utils.ModoTipoDocumento.Fiscal
                && !d.Suspendida && d.ValeVendido == null && d.FechaImpresion != null)
                .OrderByDescending(x => x.FechaCreacion);

            long idultimaFactura =
                query
                .Select(x => x.IDDocumento)
                .FirstOrDefault();

            // FirstOrDefault on a long projection yields 0 when no row matches, so 0 is read as
            // "no printed invoice" and mapped to null; this assumes no document ever has ID 0.
            if (idultimaFactura == 0)
            {
                return null;
            }

            return new EntityID<Factura>(idultimaFactura);
        }


        /// <summary>
        /// Obtiene el último documento de un tipo determinado creado en un POS específico
        /// </summary>
        /// <param name="tipoDocumento"></param>
        /// <param name="idPOS"></param>
        /// <returns></returns>
        public DocReimprimir GetUltimoDocumentoCreado(TipoDocumento tipoDocumento, long idPOS)
        {
            IQueryable<Documento> query = Context.EmptyDocumentoSet.Where(d => d.IDTipoDocumento == tipoDocumento.ID
                    && d.IDSucursal == Sucursal.IDSucursal && d.IDPOS == idPOS);

            switch (tipoDocumento.Tipo)
            {
                case TipoDoc.FACTURA:
                    // The cast lets the query filter on an invoice-only column; this case only
                    // runs for invoice types.
                    query = query.Where(x => !((Factura)x).Suspendida);//Si no es impresora fiscal, tampoco es factura suspendida

                    // Fiscal types and roll-printed types that are not CFE only return documents
                    // with no pre-printed forms attached.
                    if (tipoDocumento.Fiscal || (tipoDocumento.ImpresionEnRollo && !tipoDocumento.EsCFE))
                    {   //Sólo traigo las facturas que se suelen imprmir en Rollo (por ej, remitos)
                        query = query.Where(x => !x.Formularios.Any());
                    }
                    break;
            }

            // Returns null when the POS has no document of this type. EsCFE is true whenever CFE
            // data exists.
            return query.OrderByDescending(x => x.FechaCreacion)
                .Select(d => new DocReimprimir()
                {
                    EsCFE = d.CFEData != null ? true : false,
                    Serie = d.SerieInterna,
                    Numero = d.NumeroInterno,
                    Forms = d.Formularios.Select(f => new SerieNumero()
                    {
                        Serie = f.SeriePreImp,
                        Numero = f.NumeroPreImp
                    })
                }).FirstOrDefault();
        }

        /// <summary>
        /// Obtiene el Tipo de Documento de un Pedido
        /// **No filtra por WebApp
        /// </summary>
        /// <returns></returns>
        public TipoDocumento GetTipoDocumentoPedido(Pedido p)
        {
            String codigoBuscar;

            string PEDIDO_EXTERNO_CODIGO = MileLio.Commons.Properties.Enums.TipoDocumento_PedidoExterno_Code;
            string PEDIDO_INTERNO_CODIGO = MileLio.Commons.Properties.Enums.TipoDocumento_PedidoInterno_Code;
            string PEDIDO_CLIENTE_CODIGO = MileLio.Commons.Properties.Enums.TipoDocumento_PedidoCliente_Code;
            string PEDIDO_CONSIGNACION = MileLio.Commons.Properties.Enums.TipoDocumento_PedidoConsignacion_Code;

            // An order with a client is always a client order, whatever its branches.
            if (IDsHelper.ReferenceNulleableID<Pedido, Cliente>(p, x => x.Cliente).HasValue)
            {//PedidoCliente
                codigoBuscar = PEDIDO_CLIENTE_CODIGO;
            }
            else
            {
                // When the navigation property is not loaded, the branch is read from the
                // database; Single throws if the ID matches no branch or more than one.
                long EmpresaOrigen = p.SucursalOrigen != null ? p.SucursalOrigen.IDEmpresa : Context.SucursalSet.Single(x => x.IDSucursal == p.IDSucursalOrigen).IDEmpresa;
                long EmpresaDestino = p.SucursalDestino != null ? p.SucursalDestino.IDEmpresa : Context.SucursalSet.Single(x => x.IDSucursal == p.IDSucursalDestino).IDEmpresa;

                // Origin and destination of the same company make an internal order, or a
                // consignment order when the destination branch is a consignment branch; different
                // companies make an external order.
                if (EmpresaOrigen == EmpresaDestino)
                {
                    bool esConsignacion = p.SucursalDestino != null ? p.SucursalDestino.EsConsignacion : Context.SucursalSet.Single(x => x.IDSucursal == p.IDSucursalDestino).EsConsignacion;
                    if (esConsignacion)
                    {//PedidoConsignacion
                        codigoBuscar = PEDIDO_CONSIGNACION;
                    }
                    else
                    {//PedidoInterno
                        codigoBuscar = PEDIDO_INTERNO_CODIGO;
                    }
                }
                else
                {//PedidoExterno
                    codigoBuscar = PEDIDO_EXTERNO_CODIGO;
                }

            }

            // The lookup is not limited to the active company, so the first system-internal order
            // type with the code is taken.
            var tipoDocumento = Context.TipoDocumentoSet
                .Where(x => x.InternoSistema && x.tTipo == (int)MileLio.Commons.Utils.TipoDoc.PEDIDO && x.Codigo == codigoBuscar).FirstOrDefault();

            if (tipoDocumento == null)
            {
                throw new ErrorDeProgramacionException("No se encontró el Tipo de Documento: " + codigoBuscar);
            }
            return tipoDocumento;
        }

        /// <summary>
        /// Obtiene todos los TIPOS DE DOCUMENTOS definidos para la empresa activa y del tipo indicado..
        /// </summary>
        /// <returns></returns>
        public List<TipoDocumento> GetTiposDocumento(TipoDoc tipo)
        {
            // Only types of the active company that are not deleted, with their authorized roles
            // loaded eagerly, sorted by name.
            IQueryable<TipoDocumento> query = Context.EmptyTipoDocumentoSet.FilterEmpresaAndBorrados(Empresa)
                .Include(x => x.RolesAutorizados)
                .Where(d => d.tTipo == (int)tipo);

            return query.OrderBy(x => x.Nombre).ToList();
        }

        /// <summary>
        /// Obtiene el tipo de documento interno al sistema definido para la empresa activa.
        /// </summary>
        public TipoDocumento GetTipoDocumentoInterno(String tipoDocCode)
        {
            TipoDocumento doc = Context.EmptyTipoDocumentoSet.FilterEmpresaAndBorrados(Empresa)
                .Where(d => d.InternoSistema == true && d.Codigo == tipoDocCode)
                .FirstOrDefault();

            // A missing internal type is treated as a setup error, not a user error.
            if (doc == null)
            {
                throw new ErrorDeProgramacionException(String.Format("No está definido el tipo de documento interno al sistema {0}", tipoDocCode));
            }

            return doc;
        }

        /// <summary>
        /// Obtener el Numerador para la impresión de Formularios Prenumerados
        /// </summary>
        /// <param name="idTipoDocumento">Tipo de documento al que se le asignó el Formulario</param>
        /// <param name="idPos">POS de donde se realiza la impresión</param>
        /// <returns></returns>
        public FormularioNumerador GetFormularioNumerador(EntityID<MileLio.Entities.TipoDocumento> idTipoDocumento, EntityID<MileLio.Entities.POS> idPos)
        {
            //Obtengo la impresora (virtual) mapeada
            MapeoImpresoraLocal mapeoImpresora = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).FindMapeoImpresoraLocal(idTipoDocumento, idPos);
            // Without a printer mapping no numerator can be found, so the user gets an
            // informational message naming the document type.
            if (mapeoImpresora == null)
            {
                String tipoDocumentoNombre = Context.EmptyTipoDocumentoSet.Where(x => x.IDTipoDocumento == idTipoDocumento.ID).Select(x => x.Nombre).FirstOrDefault();
                throw new BusinessException(string.Format(Messages.ConfiguracionImpresoras_MapeoImpresoraNotFound, tipoDocumentoNombre), ExceptionType.INFORMATION);
            }

            //Obtengo el Numerador            
            return Context.FormularioNumeradorSet.Where(x => x.IDImpresora == mapeoImpresora.IDImpresoraVirtual).FirstOrDefault();
        }

    }
}

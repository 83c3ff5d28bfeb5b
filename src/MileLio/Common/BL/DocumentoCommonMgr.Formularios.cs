/*
 * Handles preprinted fiscal forms for documents. AnularFormulario voids an inclusive range of
 * preprinted numbers: it checks the numbers against printed and reprinted documents, creates one
 * void record per number on Context, and then passes each record to
 * ExecuteAfterAnulacionFormulario to notify the external shopping interface. Other methods look up
 * form numerators and a document's forms, query the form-control view, and create the four fiscal
 * numerators of a branch. Others check whether an expired voucher or an electronic invoice may be
 * used or deleted, and remove a document's form links. Every method reads its data through the
 * shared Context and passes CallerUser, Empresa and Sucursal on to the helper managers it creates.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System.Data.Entity.Core.Objects;
using MileLio.Common.BL.Model;
using System.Data.Entity;
using System.Linq.Expressions;

namespace MileLio.Common.BL
{
	public partial class DocumentoCommonMgr : BLManager
	{

		#region AnularFormulario

        /// <summary>
        /// Checks whether a document may be voided. It loads the document with its stock movements
        /// and throws EntityNotFoundException when it is absent. A Remito in state
        /// RECEPCIONADO_SIN_DIF, NUEVO or ENVIADO is rejected with a message that shows the state's
        /// display label. Any other document, or a remito in another state, returns without
        /// changes.
        /// </summary>
        public void AnularDocumento(EntityID<Documento> idDocumento)
        {
            if (idDocumento == null)
            {
                throw new ArgumentNullException("idDocumento");
            }

            Documento doc = Context.EmptyDocumentoSet
                .Include(x => x.MovimientosStock)
                .Where(x => x.IDDocumento == idDocumento.ID).FirstOrDefault();

            if (doc == null)
            {
                throw new EntityNotFoundException(typeof(Documento), idDocumento.ID);
            }

            if (doc is Remito)
            {
                Remito remito = doc as Remito;
                if (remito.EstadoRemito == EstadoRemito.RECEPCIONADO_SIN_DIF || remito.EstadoRemito == EstadoRemito.NUEVO || remito.EstadoRemito == EstadoRemito.ENVIADO)
                {
                    // The converter turns the state enum into the label text that is used as the
                    // message's format argument.
                    object estado = new EstadoRemitoLabelConverter().Convert(remito.EstadoRemito, null, null, null);
                    throw new BusinessException(StringUtils.FormatString(ExceptionsMsgs.AnularDocumento_EstadoInvalido, estado), ExceptionType.INFORMATION);
                }
            }
        }


        /// <summary>
        /// Voids every preprinted number from numeroPreImpresoDesde to numeroImpresoHasta, both
        /// included, for one series and form. For example, 100 to 102 creates three records: 100,
        /// 101 and 102. It throws when the range is reversed, motivo or formulario is null, the POS
        /// is not found, no open cash session can be found, or any number in the range already
        /// belongs to a printed or reprinted document.
        /// </summary>
        public void AnularFormulario(DateTime fecha, string seriePreImpresa, long numeroPreImpresoDesde, long numeroImpresoHasta, EntityID<MotivoReimpresionDocumento> motivoID, EntityID<FormularioNumerador> formularioID, EntityID<POS> posID, string comentarios, EntityID<ArqueoCaja> aperturaCaja, bool useGivenApertura, bool llamarInterfazShopping = true)
        {
            if (numeroImpresoHasta < numeroPreImpresoDesde)
            {
                throw new ErrorDeProgramacionException("El numeroPreImpresoDesde no puede ser mayor al numeroImpresoHasta");
            }

            if (motivoID == null)
            {
                throw new ArgumentNullException("motivoID");
            }
            if (formularioID == null)
            {
                throw new ArgumentNullException("formularioID");
            }

            POS pos =
                Context.EmptyPOSSet.Where(
                    x => x.IDPOS == posID.ID
                    ).
                    FirstOrDefault();
            if (pos == null)
            {
                throw new EntityNotFoundException(typeof(POS), posID.ID);
            }
            // With no apertura given and useGivenApertura false, the POS's current open cash
            // session is used. With useGivenApertura true, a null apertura is kept and the records
            // store a null IDArqueoApertura.
            if (aperturaCaja == null && !useGivenApertura)
            {
                var retAux = new FacturacionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal)
                .GetAperturaCajaActual(pos);
                if (retAux == null)
                {
                    throw new BusinessException(ExceptionsMsgs.Caja_Cerrada, ExceptionType.INFORMATION);
                }
                aperturaCaja = new EntityID<ArqueoCaja>(retAux.Item1.ID);
            }

            // Uppercasing makes the series used in the lookups below and stored in each record the
            // same case.
            seriePreImpresa = seriePreImpresa.ToUpper();

            // First throws when formularioID matches no numerator. The flag read here widens the
            // collision check below.
            bool formularioUnicoEmpresa = Context.EmptyFormularioNumeradorSet.Where(x => x.IDImpresora == formularioID.ID).Select(x => x.NroUnicoEmpresa).First();
            // An existing document form conflicts when it has the same series and its number lies
            // in the range, and either numerator is company-unique or it is the same form. So if
            // this form is company-unique, a number used on any form of the series conflicts. The
            // result is the ID of one conflicting document, or null.
            Nullable<long> existeEnFormularios = Context.EmptyDocumentoFormularioSet.Where(x => ((x.Formulario.NroUnicoEmpresa || formularioUnicoEmpresa || x.IDFormulario == formularioID.ID)
                                                                                && x.SeriePreImp == seriePreImpresa
                                                                                && x.NumeroPreImp >= numeroPreImpresoDesde
                                                                                && x.NumeroPreImp <= numeroImpresoHasta)).Select(x => (long?)x.IDDocumento).FirstOrDefault();

            if (existeEnFormularios.HasValue)
            {
                throw new BusinessException(StringUtils.FormatString(Messages.AnularFormulario_DocumentoImpreso, existeEnFormularios), ExceptionType.WARNING);
            }

            // Reprints are matched only on their original series and number, with no form filter.
            Nullable<long> existeEnReimpresiones = Context.EmptyReimpresionDocumentoSet.Where(x => x.SeriePreImpOriginal == seriePreImpresa
                                                                                && x.NumeroPreImpOriginal >= numeroPreImpresoDesde
                                                                                && x.NumeroPreImpOriginal <= numeroImpresoHasta).Select(x => (long?)x.IDDocumento).FirstOrDefault();

            if (existeEnReimpresiones.HasValue)
            {
                throw new BusinessException(StringUtils.FormatString(Messages.AnularFormulario_DocumentoReimpreso, existeEnReimpresiones), ExceptionType.WARNING);
            }

            // The selection data is collected so that the external notifications start only after
            // every record in the range has been created.
            var anuladosParaInterfazShopping = new List<AnulacionFormularioSelectionData>();

            for (int i = (int)numeroPreImpresoDesde; i <= numeroImpresoHasta; i++)
            {
                // Each record keeps the original series and number, the reason, the POS, the form
                // and the cash session, so one record stands for one voided sheet.
                AnulacionFormulario anulacion = new AnulacionFormulario()
                {
                    IDMotivoReimpresionDocumento = motivoID.ID,
                    IDPOS = posID.ID,
                    FechaHora = fecha,
                    Comentario = comentarios,

                    SeriePreImpOriginal = seriePreImpresa,
                    NumeroPreImpOriginal = i,
                    IDArqueoApertura = aperturaCaja == null ? null : (Nullable<long>)aperturaCaja.ID,
                    IDFormulario = formularioID.ID,
                };

                // ApplyChanges hands the new entity to the context so that it is stored with the
                // context's changes.
                Context.ApplyChanges<AnulacionFormulario>(anulacion);

                // The entity is converted into selection data, which is the form
                // ExecuteAfterAnulacionFormulario takes.
                anuladosParaInterfazShopping.Add((AnulacionFormularioSelectionData)new AnulacionFormularioSelectionData().CreateSelectionDataFromEntity(anulacion));
            }

            // When this is false, the records are still created but the external interface is not
            // called.
            if (!llamarInterfazShopping)
            {
                return;
            }

            foreach (AnulacionFormularioSelectionData anulacion in anuladosParaInterfazShopping)
            {
                ExecuteAfterAnulacionFormulario(anulacion);
            }

        }
        #endregion

        #region ExecuteAfterAnulacionFormulario
        /// <summary>
        /// Reports one voided form to an external shopping interface. This happens only when
        /// parameter EXEC_PROG_AFTER_FACTURA, read for the branch or for the company when there is
        /// no branch, has an LOV code other than NONE. It returns the interface's result, or null
        /// when the parameter is missing, is NONE, or no interface matches the code.
        /// </summary>
        internal string ExecuteAfterAnulacionFormulario(AnulacionFormularioSelectionData anulacion)
        {
            var confMgr = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);
            string nombreInterfazShopping = null;
            ParametroInst valorParametro = confMgr.GetValorParametro(Sucursal ?? (ISTEntity)Empresa, ParametrosCodes.EXEC_PROG_AFTER_FACTURA, true);
            if (valorParametro != null && valorParametro.GetLOV() != null)
            {
                if (valorParametro.GetLOV().Codigo != ParametrosValues.EXEC_PROG_AFTER_FACTURA_NONE)
                {
                    // IDFormulario must have a value. The local printer mapping for the form and
                    // POS supplies the document type that tells the interface what kind of
                    // document was voided.
                    var mapeoImpresora = confMgr.FindMapeoImpresoraLocal(new EntityID<FormularioNumerador>(anulacion.IDFormulario.Value), new EntityID<POS>(anulacion.IDPos));
                    if (mapeoImpresora == null)
                    {
                        // A missing mapping is reported as an ERROR that names the void record's
                        // ID.
                        throw new BusinessException(String.Format(Messages.ConfiguracionImpresoras_MapeoImpresoraNotFound, "Formulario: (" + anulacion.ID.ToString() + ")"), ExceptionType.ERROR);
                    }
                    var tipoDoc = Context.EmptyTipoDocumentoSet.Where(x => x.IDTipoDocumento == mapeoImpresora.IDTipoDocumento).FirstOrDefault();
                    if (tipoDoc == null)
                    {
                        throw new ErrorDeProgramacionException(string.Format("No se encontró el tipo de documento {0}", mapeoImpresora.IDTipoDocumento));
                    }
                    // The POS is loaded with its branch, company and commercial group and serves
                    // as the entity whose parameters are read below. When the POS is not found,
                    // the manager's own branch is used instead.
                    var puntoVenta = Context.EmptyPOSSet.Include(x => x.Sucursal.Empresa.GrupoComercial).Where(x => x.IDPOS == anulacion.IDPos).FirstOrDefault();
                    ISTEntity sucursal = puntoVenta;
                    if (sucursal == null)
                    {
                        sucursal = Sucursal;
                    }

                    IShopping interfaz = new ConfiguracionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal).GetInterfazShopping(valorParametro.GetLOV().Codigo);
                    if (interfaz == null)
                    {
                        return null;
                    }
                    ParametroInst paramInst = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetValorParametro(sucursal, ParametrosCodes.EXEC_PROG_AFTER_FACTURA_PARAMS, true);
                    // A missing EXEC_PROG_AFTER_FACTURA_PARAMS value is sent as an empty string.
                    string param = paramInst != null ? paramInst.GetString() : "";
                    // Code mappings of the external system are matched by the interface's
                    // CodeName. One list holds mappings for eventual cash sales and the other for
                    // eventual account sales, and both are passed to the interface.
                    var mapeoEventualVtasContado = Context.EmptyMapeoCodigosSistemaSet
                        .Where(x => x.SistemaExterno.Nombre == interfaz.CodeName && x.tEntidad == (int)MapeCodigosSistemaTipoEntidad.EventualVtaContado).ToList().Cast<IMapeoCodigosSistema>().ToList();

                    var mapeoEventualVtasCtaCte = Context.EmptyMapeoCodigosSistemaSet
                        .Where(x => x.SistemaExterno.Nombre == interfaz.CodeName && x.tEntidad == (int)MapeCodigosSistemaTipoEntidad.EventualVtaCtaCte).ToList().Cast<IMapeoCodigosSistema>().ToList();

                    // The document type's IVA condition and return flag are passed with the
                    // original series, number and date. The interface also receives the context's
                    // database connection.
                    return interfaz.ReportarAnulacionFormulario(anulacion.SerieOriginal, anulacion.NumeroOriginal, tipoDoc.CondicionIVA, tipoDoc.EsDevolucion, anulacion.Fecha, param
                        , mapeoEventualVtasContado, mapeoEventualVtasCtaCte, this.Context.Connection);
                }
            }
            return null;
        }
        #endregion
        #region GetFormularioNumerador

        /// <summary>
        /// Returns the numerator of the current branch whose last printed series equals
        /// seriePreImpresa and whose last printed number is the highest one not above
        /// numeroPreImpreso. For example, with last numbers 50, 120 and 300 and a number of 200, it
        /// returns the one at 120. It returns null when no numerator has the series or all of them
        /// are past the number.
        /// </summary>
        public FormularioNumerador GetFormularioNumerador(string seriePreImpresa, long numeroPreImpreso)
        {
            if (Sucursal == null)
            {
                throw new ArgumentNullException("Sucursal");
            }

            List<FormularioNumerador> candidatosPorSeriePreImp = Context.FormularioNumeradorSet
                .Where(x => x.IDSucursal == Sucursal.ID && x.UltimaSerieImpresa == seriePreImpresa).OrderBy(x => x.UltimoNumeroImpreso).ToList();

            if (!candidatosPorSeriePreImp.Any())
            {
            	return null;
            }

            // Because the filtered list is ascending, LastOrDefault takes the closest number at or
            // below the given one.
            var retVal = candidatosPorSeriePreImp.Where(x => x.UltimoNumeroImpreso <= numeroPreImpreso).OrderBy(x => x.UltimoNumeroImpreso).ToList().LastOrDefault();

            return retVal;
        }


        #endregion

        #region GetFormulariosDocumento

        /// <summary>
        /// Returns the preprinted series and number of each form record of the document identified
        /// by POS, type, internal series and internal number. When no document matches it returns
        /// an empty list. When several match, the first returned is used.
        /// </summary>
        public List<SerieNumero> GetFormulariosDocumento(EntityID<TipoDocumento> tipoDoc, string serieInterna, long numeroIntenro, long pos)
        {
            if (tipoDoc == null)
                throw new ArgumentNullException("tipoDoc");

            TrackableCollection<DocumentoFormulario> formDocs = Context.EmptyDocumentoSet.Where(x => x.IDPOS == pos && x.IDTipoDocumento == tipoDoc.ID
                && x.SerieInterna == serieInterna && x.NumeroInterno == numeroIntenro).Select(x => x.Formularios).FirstOrDefault();

            if (formDocs != null)
            {
                return formDocs.Select(x => new SerieNumero()
                {
                    Serie = x.SeriePreImp,
                    Numero = x.NumeroPreImp
                }).ToList();
            }
            return new List<SerieNumero>();
        }

        #endregion

        #region GetControlFormularios
        /// <summary>
        /// Queries the form-control view. Each null or blank filter is skipped, and an open date
        /// limit is replaced by the extension methods' floor or ceiling value. A row without a
        /// print date passes both date limits. Rows with an empty series or a number of 0 are
        /// always excluded.
        /// </summary>
        internal List<VWControlFormularios> GetControlFormularios(EntityID<Sucursal> sucursal, EntityID<FormularioNumerador> formulario, DateTime? fechaDesde, DateTime? fechaHasta, String seriePreImp,
            Nullable<long> numeroPreImpDesde, Nullable<long> numeroPreImpHasta)
        {
            fechaDesde = fechaDesde.GetDateFloorOrMinDate();
            fechaHasta = fechaHasta.GetDateCeilingOrMaxDate();

            var queryable = Context.VWControlFormulariosSet.Where(cf => (cf.FechaImpresion == null || cf.FechaImpresion >= fechaDesde.Value)
                                                                        && (cf.FechaImpresion == null || cf.FechaImpresion <= fechaHasta.Value)
                                                                        && cf.SeriePreImpresa != null && cf.SeriePreImpresa != "" && cf.NumeroPreImpreso != 0);

            if (sucursal != null)
            {
                queryable = queryable.Where(x => x.IDSucursal == sucursal.ID);
            }

            if (formulario != null)
            {
                queryable = queryable.Where(x => x.IDFormulario == formulario.ID);
            }

            if (!StringUtils.IsNullOrWhiteSpace(seriePreImp))
            {
                queryable = queryable.Where(x => x.SeriePreImpresa == seriePreImp);
            }

            if (numeroPreImpDesde.HasValue)
            {
                queryable = queryable.Where(x => x.NumeroPreImpreso >= numeroPreImpDesde.Value);
            }

            if (numeroPreImpHasta.HasValue)
            {
                queryable = queryable.Where(x => x.NumeroPreImpreso <= numeroPreImpHasta.Value);
            }

            // Ordering by the anonymous pair sorts by series, then by number within each series.
            return queryable.OrderBy(x => new { x.SeriePreImpresa, x.NumeroPreImpreso }).ToList();
        }
        #endregion


        #region CanUseValeVencidoAutomaticamente
        /// <summary>
        /// Allows an expired voucher when its days expired do not exceed DIAS_ACEPT_VALE_VENC for
        /// the branch. For example, with the parameter at 10, a voucher 10 days expired passes and
        /// one 11 days expired does not. It throws a WARNING when the parameter is not configured.
        /// </summary>
        internal bool CanUseValeVencidoAutomaticamente(Vale vale)
        {
            var confMgr = new ConfiguracionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);

            var parametroDiasFacturasVencidas = confMgr.GetValorParametro(this.Sucursal, ParametrosCodes.DIAS_ACEPT_VALE_VENC, true);
            if (parametroDiasFacturasVencidas == null)
            {
                throw new BusinessException(String.Format(ExceptionsMsgs.ParameterNotConfigured, ParametrosCodes.DIAS_ACEPT_VALE_VENC),
                    ExceptionType.WARNING);
            }

            int diasMaxVencidos = parametroDiasFacturasVencidas.GetInt();

            return vale.DiasVencidos <= diasMaxVencidos;
        }
        #endregion


        #region CreateFormulariosFiscales
        /// <summary>
        /// Creates four numerators for one fiscal number. The series is the number left-padded to
        /// four digits, the last number is 0, and they are not company-unique. For nroFiscal 12 the
        /// series is "0012" and the names are FF-A-12, FF-B-12, NCF-A-12 and NCF-B-12.
        /// </summary>
        internal void CreateFormulariosFiscales(EntityID<Sucursal> sucursal, int nroFiscal)
        {
            for (int i = 1; i <= 4; i++)
            {
                FormularioNumerador formulario = new FormularioNumerador()
                {
                    UltimaSerieImpresa = nroFiscal.ToString().PadLeft(4, '0'),
                    UltimoNumeroImpreso = 0,
                    IDSucursal = sucursal.ID,
                    NroUnicoEmpresa = false
                };

                switch (i)
                {
                    case 1:
                        formulario.Nombre = "FF-A";
                        break;
                    case 2:
                        formulario.Nombre = "FF-B";
                        break;
                    case 3:
                        formulario.Nombre = "NCF-A";
                        break;
                    case 4:
                        formulario.Nombre = "NCF-B";
                        break;
                }
                // The name suffix uses the unpadded number, unlike the series.
                formulario.Nombre = formulario.Nombre + "-" + nroFiscal.ToString();
                Context.ApplyChanges(formulario);
            }
        }
        #endregion

        #region CheckCanDeleteFacturaCFE
        /// <summary>
        /// Si el documento es una factura electronica, verifica si al firmador se le puede enviar la orden de eliminacion de la factura
        /// (para sacarla de la cola de firma), de lo contrario tira una exception
        /// </summary>
        /// <param name="factura">La factura</param>
        /// <param name="markCFEForDelete">Indica si se le envia la orden de eliminar la factura de la cola de firma deb ser enviada al firmador o no</param>
        public void CheckCanDeleteFacturaCFE(EntityID<Factura> factura, bool markCFEForDelete)
        {
            // The invoice's type is read through the invoice itself, so a null result means that
            // the invoice does not exist.
            var tipoDocumento = Context.EmptyFacturaSet.Where(x => x.IDDocumento == factura.ID).Select(x => x.TipoDocumento).FirstOrDefault();
            if (tipoDocumento == null)
            {
                throw new EntityNotFoundException(typeof(Factura), factura.ID);
            }

            //Si el tipo de documento asociado a la factura no es CFE, no pregunta nada, ya que no puede ser un CFE
            if (!tipoDocumento.EsCFE)
            {
                return;
            }

            var confMgr = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);
            var facturaMgr = new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal);
            var fact = facturaMgr.GetFactura(factura);

            //Si la factura ya esta firmada no se la puede eliminar
            if (fact.CFEData != null
                && fact.CFEData.Estado != EstadoCFE.PARA_NO_FIRMAR)
            {
                // Stored CFE data blocks deletion only when the invoice also has a positive
                // preprinted number on copy 1. Otherwise the check continues with the signer.
                if (fact.NumeroPreImpresoFormVia1 > 0)
                {
                    throw new BusinessException(StringUtils.FormatString("La factura {0} ya está firmada, no es posible eliminarla. Si fue rechazada modifique el Estado de CFE", factura.ID), ExceptionType.INFORMATION);
                }
            }

            //Se fija que este en status correcto para eliminar
            var firmador = confMgr.GetFirmador();
            // With no signer configured, or no state reported for the invoice, there is nothing to
            // check and the method returns.
            var estado = firmador?.GetEstadoFactura(factura.ID);

            if (estado == null)
            {
                return;
            }

            // Accepted, waiting and rejected invoices cannot be deleted. Only PENDIENTE_FIRMA
            // falls through to the marking below, and every other state returns.
            switch (estado)
            {
                case EstadoCFE.ACEPTADO:
                case EstadoCFE.ESPERANDO_RESULTADO:
                case EstadoCFE.RECHAZADO:
                    throw new BusinessException(StringUtils.FormatString("La factura {0} ya está firmada, no es posible eliminarla", factura.ID), ExceptionType.INFORMATION);
                case EstadoCFE.PENDIENTE_FIRMA:
                    break;
                case EstadoCFE.PARA_NO_FIRMAR:
                    //Ya esta marcada para no firmar
                    return;
                default:
                    return;
            }
            // Only an invoice that is pending signature reaches this step, and it is marked only
            // when the caller asks.
            if (markCFEForDelete)
            {
                firmador.MarcarFacturaParaNoFirmar(factura.ID);
            }
        }
        #endregion

        #region IFormulariosOwnerMgr Members
        /// <summary>
        /// Deletes every form record of the document through the context. With throwExceptions
        /// true, a document with no form records raises an INFORMATION exception. With false, the
        /// same case deletes nothing and returns quietly.
        /// </summary>
        internal void EliminarDocumentoFormularios(EntityID<Documento> idDocumento, bool throwExceptions = true)
        {
            var formularios = Context.EmptyDocumentoFormularioSet.Where(x => x.IDDocumento == idDocumento.ID).ToList();

            if (throwExceptions)
            {
                if (formularios == null || !formularios.Any())
                {
                    throw new BusinessException(ExceptionsMsgs.EliminarFormularios_FacturaNotPrinted, ExceptionType.INFORMATION);
                }
            }

            formularios.ForEach(x => { Context.DeleteObject(x); });
        }
        #endregion
    }
}

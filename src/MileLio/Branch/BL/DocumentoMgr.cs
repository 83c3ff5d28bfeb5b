/*
 * Answers POS and branch queries about document types, vales, printing and form numbering, all
 * through the Context, CallerUser, Sucursal, Pos and Empresa held by the base manager. It picks
 * the invoicing menu entry for the POS, lists menu configuration by document kind and mode, builds
 * Vale objects with expiry and tax-excluded amounts, and searches vales by identity or tax number.
 * It also checks expired vales against a branch parameter, finds the last printed document type
 * and records a numbering form's last printed series and number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;
using MileLio.Commons.Properties;
using MileLio.Common.BL;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;

namespace MileLio.Branch.BL
{
    /// <summary>
    /// Every query is scoped by the Pos, Sucursal or Empresa given at construction, so one instance
    /// serves a single POS and branch.
    /// </summary>
    internal class DocumentoMgr : BranchBLManager
    {
        [System.Diagnostics.DebuggerStepThrough]
        internal DocumentoMgr(MileLioEntities context, Usuario callerUser, Sucursal sucursal, POS pos)
            : base(context, callerUser, sucursal, pos)
        {
        }

        #region TipoDocumento
        /// <summary>
        /// Falls back in three steps: the entry matching the POS's default invoice type and
        /// currency, then the first cash (EsContado) invoice entry, then any invoice entry for the
        /// POS, and null if there are none.
        /// </summary>
        internal ConfiguracionMenuPOS GetTipoDocumentoDefaultForFacturacion()
        {
            var tipoDoc = Context.ConfiguracionMenuPOSSet
                .Where(tdu => tdu.POS.IDPOS == Pos.IDPOS && tdu.TipoDocumento.tTipo == (int)TipoDoc.FACTURA
                && tdu.TipoDocumento.IDTipoDocumento == Pos.TipoDocumentoFacturacionDefault.IDTipoDocumento
                && tdu.Moneda.IDMoneda == Pos.MonedaFacturacionDefault.IDMoneda)
                .FirstOrDefault();

            if (tipoDoc != null) return tipoDoc;

            // Materialized once so the cash filter and the final fallback both run in memory over
            // the same result, with no second database query.
            var list =
                Context.ConfiguracionMenuPOSSet
                    .Where(tdu => tdu.POS.IDPOS == Pos.IDPOS && tdu.TipoDocumento.tTipo == (int)TipoDoc.FACTURA)
                    .ToList();

            var tiposDocContado = list.Where(x => x.TipoDocumento.EsContado).FirstOrDefault();

            if (tiposDocContado != null) return tiposDocContado;

            return list.FirstOrDefault();
        }

        /// <summary>
        /// A null onlyTiposDocManual applies no mode filter, true keeps only Manual types and false
        /// keeps every other mode. Both branches filter and order by Orden the same way; the flag
        /// only adds eager loading of the type's menu image.
        /// </summary>
        internal List<ConfiguracionMenuPOS> GetConfiguracionMenu(TipoDoc tipoDoc, bool includeTipoDocumentoImage, bool? onlyTiposDocManual)
        {
            if (includeTipoDocumentoImage)
            {
                var queryWithInclude = Context.ConfiguracionMenuPOSSet.Include(x => x.TipoDocumento.ImagenMenu).Where(x => x.IDPOS == Pos.ID && x.TipoDocumento.tTipo == (short)tipoDoc);
                if (onlyTiposDocManual.HasValue)
                {
                    if (onlyTiposDocManual.Value)
                        queryWithInclude = queryWithInclude.Where(x => x.TipoDocumento.tModo == (short)ModoTipoDocumento.Manual);
                    else
                        queryWithInclude = queryWithInclude.Where(x => x.TipoDocumento.tModo != (short)ModoTipoDocumento.Manual);
                }

                return queryWithInclude.OrderBy(x => x.Orden).ToList();                
            }
            
            var query = Context.ConfiguracionMenuPOSSet.Where(x => x.IDPOS == Pos.ID && x.TipoDocumento.tTipo == (short)tipoDoc);
            if (onlyTiposDocManual.HasValue)
            {
                if (onlyTiposDocManual.Value)
                    query = query.Where(x => x.TipoDocumento.tModo == (short) ModoTipoDocumento.Manual);
                else
                    query = query.Where(x => x.TipoDocumento.tModo != (short)ModoTipoDocumento.Manual);
            }
            return query.OrderBy(x => x.Orden).ToList();            
        }
        #endregion TipoDocumento

        #region Mercaderia
        #endregion Mercaderia

        #region Vale

        internal Vale CreateValeManual(Factura factura, EntityID<Moneda> idMoneda, EntityID<TipoDocumento> idTipoDoc,
            decimal monto, SerieNumero numero)
        {
            if (idMoneda is null) throw new ArgumentNullException(nameof(idMoneda));
            if (idTipoDoc is null) throw new ArgumentNullException(nameof(idTipoDoc));
            // The vale takes its client from the invoice, so an invoice without a client cannot
            // produce a manual vale.
            if (factura.Cliente == null)
                throw new BusinessException(Messages.CreacionVale_ClienteNotSetted, ExceptionType.ERROR);
            // The document date is CommonFacade.FechaActual, not a value supplied by the caller.
            return CreateVale(factura.GetReferenceEntityID(x => x.Cliente), idMoneda, monto, CommonFacade.FechaActual(), idTipoDoc, numero);
        }

        /// <summary>
        /// idCliente may be null, which leaves the vale without a client; the currency and document
        /// type ids are required.
        /// </summary>
        internal Vale CreateVale(EntityID<Cliente> idCliente, EntityID<Moneda> idMoneda, decimal montoIVAInc, DateTime fechaDoc, EntityID<TipoDocumento> idTipoDoc, SerieNumero numero)
        {
            if (idMoneda is null) throw new ArgumentNullException(nameof(idMoneda));
            if (idTipoDoc is null) throw new ArgumentNullException(nameof(idTipoDoc));

            Vale vale = new Vale();

            if (idCliente != null)
                vale.IDCliente = idCliente.ID;

            // Single throws unless exactly one company matches the branch's IDEmpresa.
            vale.Empresa = Context.EmpresaSet.Single(e => e.IDEmpresa == Sucursal.IDEmpresa);
            vale.IDSucursal = Sucursal.ID;

            vale.IDPOS = Pos.ID;
            vale.FechaDocumento = fechaDoc;
            vale.IDMoneda = idMoneda.ID;
            vale.MontoIVAInc = montoIVAInc;

            vale.IDTipoDocumento = idTipoDoc.ID;
            // A given preprinted series and number is kept only in the temporary fields.
            if (numero != null)
            {
                vale.SeriePreImpresaTemp = numero.Serie;
                vale.NumeroPreImpresoTemp = numero.Numero;
            }

            // First throws if the document type id does not exist.
            var dias = (from x in Context.EmptyTipoDocumentoSet
                        where x.IDTipoDocumento == idTipoDoc.ID
                        select x.DiasVencimiento).First();
            // Expiry counts from DateTime.Today, not from fechaDoc: with DiasVencimiento 30 the
            // vale expires 30 days from today, while 0 or less leaves Vencimiento unset.
            if (dias > 0)
            {
                vale.Vencimiento = DateTime.Today.AddDays(dias);
            }

            bool calculaImp = (from x in Context.EmptyTipoDocumentoSet
                               where x.IDTipoDocumento == idTipoDoc.ID
                               select x.CalculaImpuestos).First();

            if (calculaImp)
            {
                vale.IDImpuestoIVA = Empresa.IDImpuestoIVA;
                vale.ImpuestoIVA = Context.EmptyImpuestoSet.Single(x => x.IDImpuesto == Empresa.IDImpuestoIVA);

                // Removes tax from the tax-inclusive amount, for example 121 at a Tasa of 21 gives
                // 121 / 1.21 = 100.
                vale.MontoSinIVA = montoIVAInc / (decimal.One + ((decimal)vale.ImpuestoIVA.Tasa / 100));
            }
            else
            {
                // Types that do not calculate taxes keep the same amount with and without IVA and
                // set no tax.
                vale.MontoSinIVA = montoIVAInc;
            }

            return vale;
        }

        /// <summary>
        /// Hyphens are stripped, then a second form is built with a hyphen before the last
        /// character, so "1234567-8" searches both "12345678" and "1234567-8". A one-character
        /// input such as "5" becomes "-5". Null or blank input is left unchanged and the hyphenated
        /// form stays empty.
        /// </summary>
        internal List<ValeSelectionData> GetVales(string documentoIdentidad, bool includeCancelados, bool includeUtilizados)
        {
            string docIdConGuion = "";
            if (!documentoIdentidad.IsNullOrWhiteSpace())
            {
                documentoIdentidad = documentoIdentidad.Replace("-", "");
                if (!documentoIdentidad.IsNullOrWhiteSpace())
                {
                    docIdConGuion = documentoIdentidad.Substring(0, documentoIdentidad.Length - 1) + "-" + documentoIdentidad.Substring(documentoIdentidad.Length - 1);
                }
            }
            // Retail clients match on either form of DocumentoIdentidad, and any client matches
            // when NumeroRegistroImpositivo equals the hyphen-free form.
            var query = Context.EmptyValeSet.FilterEmpresaAndBorrados(Empresa).Where(v => (v.Cliente is ClienteRetail && (v.Cliente as ClienteRetail).DocumentoIdentidad.Equals(documentoIdentidad)) ||
                                                                                          (v.Cliente is ClienteRetail && (v.Cliente as ClienteRetail).DocumentoIdentidad.Equals(docIdConGuion)) ||
                                                                                          (v.Cliente.NumeroRegistroImpositivo.Equals(documentoIdentidad)));

            // Cancelled vales are those with FechaCancelacion set.
            if (!includeCancelados)
                query = query.Where(x => x.FechaCancelacion == null);

            // Used vales are those linked to a FacturaMedioPagoUso.
            if (!includeUtilizados)
                query = query.Where(x => x.FacturaMedioPagoUso == null);

            return query.Select(v => new ValeSelectionData()
            {
                ID = v.IDDocumento,
                TipoDocumentoNombre = v.TipoDocumento.Nombre,
                VersionApp = v.VersionApp,
                Cancelado = v.FechaCancelacion != null,
                ClienteApellido = v.Cliente is ClienteRetail ? (v.Cliente as ClienteRetail).Apellido : "",
                ClienteNombre = v.Cliente.Nombre,
                FechaCancelacion = v.FechaCancelacion,
                FechaUso = v.FechaUso,
                CodigoGiftCard = v.CodigoGiftCard,
                MontoIVAInc = v.MontoIVAInc,
                MontoSinIVA = v.MontoSinIVA,
                Utilizado = v.FechaUso != null,
                Vencimiento = v.Vencimiento,
                Moneda = v.Moneda.Nombre,
                MonedaSimbolo = v.Moneda.Simbolo,
                DocEmisionSerie = (v.FacturasVendido.Any() ? v.FacturasVendido.FirstOrDefault().SerieInterna : (v.FacturasAutoGenerado.Any() ? v.FacturasAutoGenerado.FirstOrDefault().SerieInterna : null)),
                DocEmisionNumero = (v.FacturasVendido.Any() ? v.FacturasVendido.FirstOrDefault().NumeroInterno : (v.FacturasAutoGenerado.Any() ? v.FacturasAutoGenerado.FirstOrDefault().NumeroInterno : 0)),
                IsValeAutoGenerado = v.FacturasAutoGenerado.Any(),
                IsValeVendido = v.FacturasVendido.Any(),
            }).ToList();
        }

        /// <summary>
        /// Reads DIAS_ACEPT_VALE_VENC for the branch and throws a BusinessException if it is not
        /// configured. With a value of 5, a vale expired 3 days passes and one expired 6 days does
        /// not.
        /// </summary>
        internal bool CanUseValeVencidoAutomaticamente(Vale vale)
        {
            var cfgMgr = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);
            ParametroInst parametro = cfgMgr.GetValorParametro(Sucursal, ParametrosCodes.DIAS_ACEPT_VALE_VENC, true);
            if (parametro is null) throw new BusinessException(String.Format(ExceptionsMsgs.ParameterNotConfigured, ParametrosCodes.DIAS_ACEPT_VALE_VENC), ExceptionType.ERROR);

            var dias = parametro.GetInt();

            return vale.DiasVencidos <= dias;
        }
        #endregion Vale

        #region Print
        /// <summary>
        /// Returns the type of the most recent document on this POS among the given types that is
        /// either Normal with no forms, Manual with zero form lines and no forms, or Manual with
        /// form lines regardless of forms. It returns null when none match, including for an empty
        /// list.
        /// </summary>
        internal TipoDocumento GetLastTipoDocumentoImpreso(List<TipoDocumento> tiposDoc)
        {
            var tiposDocIDs = tiposDoc.Select(x => x.ID).ToList();
            return (from x in Context.EmptyDocumentoSet
                    where x.IDPOS == Pos.ID && tiposDocIDs.Contains(x.IDTipoDocumento) && ((x.TipoDocumento.tModo == (short)ModoTipoDocumento.Normal && x.Formularios.Any() == false) ||
                                                                                           ((x.TipoDocumento.tModo == (short)ModoTipoDocumento.Manual
                                                                                           && x.TipoDocumento.CantLineasFormulario == 0)
                                                                                           && x.Formularios.Any() == false) || (x.TipoDocumento.tModo == (short)ModoTipoDocumento.Manual
                                                                                           && x.TipoDocumento.CantLineasFormulario > 0))
                    orderby x.FechaDocumento descending
                    select x.TipoDocumento).FirstOrDefault();
        }
        #endregion

        internal void CambioLibreta(EntityID<FormularioNumerador> form, string serie, long numero)
        {
            if (form is null) throw new ArgumentNullException(nameof(form));

            // The FormularioNumerador is found by comparing its IDImpresora with form.ID and must
            // exist, or EntityNotFoundException is thrown.
            var libreta = Context.EmptyFormularioNumeradorSet.Where(x => x.IDImpresora == form.ID).FirstOrDefault();
            if (libreta is null) throw new EntityNotFoundException(typeof(FormularioNumerador), form.ID);

            bool impresionEnRollo = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal)
                .IsImpresionRollo(libreta.GetEntityID(), Pos.GetEntityID());

            libreta.UltimaSerieImpresa = serie;
            // Roll printing stores the given number as is, while other printing stores one less,
            // so 100 is saved as 99.
            libreta.UltimoNumeroImpreso = impresionEnRollo ? numero : numero - 1;

            // Changes are applied to the context only; this method does not save them.
            Context.ApplyChanges(libreta);
        }
    }
}

/*
 * Reprints stored documents and supplies the series and numbers used when printing them.
 * ReimprimirDocumento checks the branch, the reprint reason, the issuing POS and its cash-box
 * state, then deletes the document's preprinted forms and records one AnulacionFormulario per
 * deleted form. For non-CFE, non-fiscal, non-roll documents that had forms, it calls
 * PreparePrintDocument and then reads series, number and dates back from the database.
 * ReimprimirFacturaOMS takes the same printing path but skips every check. The remaining methods
 * read next numbers from a stored procedure or a branch numerator, and create Imprimible
 * extensions by reflection.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Interfaces;
using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Entities.Utils;
using System.Data;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Objects;
using System.Data.Entity;
using MileLio.Common.BL.ParamObjects;
using MileLio.Common.BL.Model;

namespace MileLio.Common.BL
{
    public partial class DocumentoCommonMgr : BLManager
    {
        public Tuple<Documento,MapeoImpresoraLocal> ReimprimirDocumento(long idDocumento, long idMotivo, long idPos, string comentarios)
        {
            // The manager must be scoped to a branch, because Sucursal is used below to restrict
            // the document lookup.
            if (this.Sucursal == null)
            {
                throw new ErrorDeProgramacionException("No se puede llamar a reimprimir documento desde el Manager");
            }

            // SingleOrDefault also throws if more than one reason shares the id, so only a unique,
            // existing reason passes.
            if (this.Context.MotivoReimpresionDocumentoSet.SingleOrDefault(x => x.IDMotivoReimpDoc == idMotivo) == null)
            {
                throw new BusinessException(string.Format(Messages.ImpresionDocs_MotivoReimpresionNotFound, idMotivo));
            }

            Documento doc = null;
            // Filtering by IDSucursal makes a document from another branch look the same as a
            // missing one.
            doc = this.Context.EmptyDocumentoSet.Include(x => x.TipoDocumento).Where(d => d.IDDocumento == idDocumento && d.IDSucursal == this.Sucursal.IDSucursal).FirstOrDefault();
                
            if (doc == null)
            {
                throw new EntityNotFoundException(typeof(Documento), idDocumento);
            }

            if (!doc.TipoDocumento.EsCFE)
            {
                // Non-CFE documents may only be reprinted from the POS that issued them, with
                // remitos exempt; CFE documents skip this check.
                if (doc.IDPOS != idPos && doc.TipoDocumento.Tipo != TipoDoc.REMITO)
                {
                    throw new BusinessException(Messages.ImpresionDocs_ReimprimirOtroPos);
                }
            }

            // verificar CAJA
            POS pos = this.Context.EmptyPOSSet.Single(x => x.IDPOS == idPos);
            // The Single call above throws if the POS does not exist; a POS without an
            // accumulating cash box is treated as a caller error.
            if (pos.IDCajaAcumula == null)
            {
                throw new ErrorDeProgramacionException("El POS no utiliza CAJA");
            }

            // Takes the most recent opening or closing record of the POS's cash box by date, which
            // tells whether the box is currently open and which opening is active.
            ArqueoCaja arqueo = this.Context.EmptyArqueoCajaSet.Where(x => x.IDCaja == pos.IDCajaAcumula && (x.tTipoArqueo == (short)TipoArqueo.APERTURA_CAJA || x.tTipoArqueo == (short)TipoArqueo.CIERRE_CAJA)).OrderByDescending(x => x.Fecha).FirstOrDefault();


            if (!doc.TipoDocumento.EsCFE && doc.TipoDocumento.Tipo != TipoDoc.REMITO)
            {
                // Only invoices are checked, and the check is skipped when the box has no opening
                // or closing record. For example, if the last record is a closing, the reprint is
                // refused; if the last opening has ID 40 and the invoice has IDArqueoApertura 39,
                // it is refused as belonging to another opening.
                if (arqueo != null && doc as Factura != null)
                {
                    if (arqueo.TipoArqueo == TipoArqueo.CIERRE_CAJA)
                    {
                        throw new BusinessException(Messages.ReimprecionDocumento_CajaCerrada, ExceptionType.WARNING);
                    }

                    if ((doc as Factura).IDArqueoApertura != arqueo.ID)
                    {
                        throw new BusinessException(StringUtils.FormatString(Messages.ReimprecionDocumento_FacturaDeOtraApertura, doc.ID), ExceptionType.WARNING);
                    }
                }
            }

            // Loads the navigation properties that the checks below and the printing step read,
            // but only those not already loaded.
            this.Context.LoadPropertiesIfNull<Documento>(doc, x => x.Formularios);
            this.Context.LoadPropertiesIfNull<Documento>(doc, x => x.TipoDocumento);
            if (doc as Remito != null)
            {
                this.Context.LoadPropertiesIfNull<Remito>(doc as Remito, x => x.Lineas);
            }
            if (doc as Pedido != null)
            {
                this.Context.LoadPropertiesIfNull<Pedido>(doc as Pedido, x => x.SKUs);
            }
            if (doc as Factura != null)
            {
                // A non-CFE invoice that has preprinted forms is rejected when its type prints on
                // a roll or is fiscal.
                if (!doc.TipoDocumento.EsCFE && doc.Formularios.Any())
                {
                    if (doc.TipoDocumento.ImpresionEnRollo || doc.TipoDocumento.Fiscal)
                    {    //No puedo tener ni facturas fiscales ni de remitos con formularios
                        throw new BusinessException(ExceptionsMsgs.ReimprimirDocumento_FiscalConFormularios);
                    }
                }

                this.Context.LoadPropertiesIfNull<Factura>(doc as Factura, x => x.Lineas);

            }

            // Captured before the forms are deleted below, because deletion empties the
            // collection; it later decides whether UltimaReimpresion is set and whether a new
            // print mapping is prepared.
            bool hayFormulario = doc.Formularios.Any();


            if (!doc.TipoDocumento.EsCFE && !doc.TipoDocumento.ImpresionEnRollo)
            {    //borro los formularios preimp
                // Keeps each form's series, number and id, because the form entities are deleted
                // before the annulment records are built.
                List<SerieNumero> series = new List<SerieNumero>(); ;
                foreach (var formulario in doc.Formularios)
                {
                    series.Add(new SerieNumero() { Serie = formulario.SeriePreImp, Numero = formulario.NumeroPreImp, NumeroVia = formulario.NroVia, IDFormulario = formulario.IDFormulario });
                }

                // ToList iterates over a copy, since deleting entities while enumerating the live
                // collection would modify it during enumeration; SaveChanges then commits the
                // deletions.
                doc.Formularios.ToList().ForEach(x => this.Context.DeleteObject(x));
                doc.Formularios.Clear();
                this.Context.SaveChanges();

                //Busco caja abierta. Si no hay no puedo ni guardar la anulacion
                DateTime fecha = DateTime.Now;
                // A null result means no cash-box opening is active for this POS, and no annulment
                // can be stored without one.
                Tuple<EntityID<ArqueoCaja>, DateTime> arqueoAbierto = new FacturacionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal).GetAperturaCajaActual(pos);

                if (arqueoAbierto == null)
                {
                    throw new BusinessException(ExceptionsMsgs.Caja_Cerrada);
                }


                foreach (SerieNumero s in series.ToList())
                {

                    // Creates one annulment per deleted form, all with the same timestamp and
                    // opening. For example, comentarios "Atasco" is stored as "Atasco (" + type
                    // name + " " + SerieYNroInterno + ")".
                    AnulacionFormulario anulacionFormulario = new AnulacionFormulario()
                    {
                        IDMotivoReimpresionDocumento= idMotivo,
                        IDFormulario = (long)s.IDFormulario,
                        IDPOS = idPos,
                        FechaHora = fecha,
                        Comentario = comentarios + " (" + doc.TipoDocumento.Nombre + " " + doc.SerieYNroInterno + ")",
                        SeriePreImpOriginal = s.Serie,
                        NumeroPreImpOriginal = s.Numero,
                        IDArqueoApertura = arqueoAbierto.Item1.ID
                    };
                    // Only registers the entity in the context; this method calls no SaveChanges
                    // after this point.
                    this.Context.ApplyChanges<AnulacionFormulario>(anulacionFormulario);
                }
            }

            //Ponemos últimaImpresion para registrar en donde se hizo la impresion
            if (hayFormulario)
            {
                // Set only when the document had forms before deletion.
                doc.UltimaReimpresion = DateTime.Now;
            }


            MapeoImpresoraLocal mapeo = null;
            if (!doc.TipoDocumento.EsCFE && !doc.TipoDocumento.Fiscal)
            {
                // Reached only for non-CFE, non-fiscal, non-roll documents that had forms, so the
                // block above has already deleted those forms.
                if (hayFormulario && !doc.TipoDocumento.ImpresionEnRollo)
                {
                    var idDocumento2 = doc.GetEntityID();
                    var idTipoDocumento = doc.GetReferenceEntityID<Documento, TipoDocumento>(x => x.TipoDocumento);
                    var idPos2 = new EntityID<POS>(idPos);
                    var cantLineas = doc.CantLineas;
                    DateTime? fechaVencimiento = null;
                    mapeo = PreparePrintDocument(idDocumento2, idTipoDocumento, idPos2, cantLineas , fechaVencimiento);

                    // Reads the stored series, number and dates back into the returned entity, so
                    // it carries the database values after PreparePrintDocument runs.
                    var q = this.Context.EmptyDocumentoSet.Where(x => x.IDDocumento == doc.IDDocumento).Select(x => new { Serie = x.SerieInterna, Numero = x.NumeroInterno, FechaDocumento = x.FechaDocumento, FechaImpresion = x.FechaImpresion }).FirstOrDefault();
                    doc.SerieInterna = q.Serie;
                    doc.NumeroInterno = q.Numero;
                    doc.FechaDocumento = q.FechaDocumento;
                    doc.FechaImpresion = q.FechaImpresion;
                }
            }
            // A document with no stored print date is returned with the current date as
            // FechaImpresion.
            if (doc.FechaImpresion == null)
            {
                doc.FechaImpresion = CommonFacade.FechaActual();
            }
                      
            return new Tuple<Documento, MapeoImpresoraLocal>(doc, mapeo);
        }


        /// <summary>
        /// Unlike ReimprimirDocumento, this method checks no branch, reason, POS or cash box and
        /// deletes no forms; it prepares printing whenever the type is not fiscal, CFE or roll,
        /// whether or not forms exist.
        /// </summary>
        public Tuple<Documento, MapeoImpresoraLocal> ReimprimirFacturaOMS(long idDocumento, long idPos)
        {        

            Documento doc = GetDocumentForPrintOMS(idDocumento);

            MapeoImpresoraLocal mapeo = null;
            if (!doc.TipoDocumento.Fiscal && !doc.TipoDocumento.EsCFE && !doc.TipoDocumento.ImpresionEnRollo)
            {
                        var idDocumento2 = doc.GetEntityID();
                        var idTipoDocumento = doc.GetReferenceEntityID<Documento, TipoDocumento>(x => x.TipoDocumento);
                        var idPos2 = new EntityID<POS>(idPos);
                        var cantLineas = doc.CantLineas;
                        DateTime? fechaVencimiento = null;
                        mapeo = PreparePrintDocument(idDocumento2, idTipoDocumento, idPos2, cantLineas, fechaVencimiento);

                        // Reads the stored series, number and dates back after
                        // PreparePrintDocument, the same way ReimprimirDocumento does.
                        var q = this.Context.EmptyDocumentoSet.Where(x => x.IDDocumento == doc.IDDocumento).Select(x => new { Serie = x.SerieInterna, Numero = x.NumeroInterno, FechaDocumento = x.FechaDocumento, FechaImpresion = x.FechaImpresion }).FirstOrDefault();
                        doc.SerieInterna = q.Serie;
                        doc.NumeroInterno = q.Numero;
                        doc.FechaDocumento = q.FechaDocumento;
                        doc.FechaImpresion = q.FechaImpresion;

            }
            // Same fallback as in ReimprimirDocumento: a missing print date becomes the current
            // date.
            if (doc.FechaImpresion == null)
            {
                doc.FechaImpresion = CommonFacade.FechaActual();
            }

            return new Tuple<Documento, MapeoImpresoraLocal>(doc, mapeo);
        }

        /// <summary>
        /// Looks the document up by id alone, without a branch filter, and returns null when
        /// nothing matches.
        /// </summary>
        private Documento GetDocumentForPrintOMS(long idDocumento)
        {
           var doc = this.Context.EmptyDocumentoSet.Include(x => x.TipoDocumento).Where(d => d.IDDocumento == idDocumento).FirstOrDefault();
           return doc;
        }


        public SerieNumero GetSiguienteNumeroPreimpreso(
            EntityID<FormularioNumerador> impresora, bool impresionEnRollo, bool doUpdate)
        {

            // Calls the stored procedure with the printer id and both flags; Serie and Numero are
            // output parameters that it fills in. With doUpdate false, as in the overload below,
            // the flag is passed through unchanged.
            EntityCommand comm = Context.ExecuteStoreProcedure("GetSiguienteNumeroPreimpreso", 30,
                new StoredProcedureParameter("ID_Impresora", impresora.ID, DbType.Int64),
                new StoredProcedureParameter("Impresion_Rollo", impresionEnRollo, DbType.Boolean),
                new StoredProcedureParameter("Do_Update", doUpdate, DbType.Boolean),
                new StoredProcedureParameter("Serie", "", DbType.String, false, ParameterDirection.Output),
                new StoredProcedureParameter("Numero", 0, DbType.Int64, false, ParameterDirection.Output));

            //Leo los parámetros de salida
            string serie = (string)comm.Parameters["Serie"].Value;
            // The casts require the procedure to set both outputs; a DBNull value would fail the
            // cast.
            long numero = (long)comm.Parameters["Numero"].Value;

            return new SerieNumero() { Serie = serie, Numero = numero };
        }
        /// <summary>
        /// Returns the letter series that follows the given one, counting A–Z, then AA, AB and so
        /// on. "A" has value 1 and yields "B". "Z" has value 26: 26 % 26 = 0 gives 'A', then temp =
        /// 0, which gives another 'A', so the result is "AA". An empty string has value 0 and
        /// yields "A".
        /// </summary>
        private string GetNextNumeroSerieDocumento(string serieImpresora)
        {
            char[] characters = serieImpresora.ToArray();
            string letras = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            int baseLetras = letras.Length;
            int valorNumerico = 0;
            for (int i = characters.Length - 1; i >= 0; i--)
            {
                // A character outside A–Z has IndexOf −1 and so adds 0 to the value.
                valorNumerico += (letras.IndexOf(characters[i]) + 1) * (int)Math.Pow(baseLetras, (characters.Length - i - 1));
            }
            string siguienteSerie = "";
            int temp = valorNumerico;
            while (temp >= 0)
            {
                int residuo = temp % baseLetras;
                siguienteSerie = letras[residuo] + siguienteSerie;
                // Subtracting 1 after each division makes the counting bijective: there is no zero
                // digit, and the loop ends when temp drops below 0.
                temp = (temp / baseLetras) - 1;
            }
            return siguienteSerie;
        }




        internal SucursalNumeradorDoc GetSucursalNumeradorDocumento(EntityID<TipoDocumento> tipoDocumento)
        {
            if (this.Sucursal == null)
            {
                throw new ErrorDeProgramacionException("Este método solo puede ser llamado desde el Sales");
            }

            // Returns the first non-temporary numerator for this document type in the current
            // branch, or null if there is none.
            return this.Context.EmptySucursalNumeradorDocSet.Where(x => x.IDTipoDocumento == tipoDocumento.ID && x.IDSucursal == this.Sucursal.ID && x.EsTemporal == false).FirstOrDefault();               
          
        }

        /// <summary>
        /// Only proposes the next number and never writes it back, so repeated calls return the
        /// same value; for example, NumeroInt 41 gives 42. It returns null when the branch has no
        /// numerator for the type.
        /// </summary>
        public SerieNumero GetSiguienteNumeroDocumento(EntityID<TipoDocumento> tipoDocumento)
        {
            if (this.Sucursal == null)
            {
                throw new ErrorDeProgramacionException("Este método solo puede ser llamado desde el Sales");
            }
            var numerador = this.Context.EmptySucursalNumeradorDocSet.Where(x => x.IDTipoDocumento == tipoDocumento.ID && x.IDSucursal == this.Sucursal.ID && x.EsTemporal == false)
                                                    .Select(x => new { SerieInt = x.SerieInt, NumeroInt = x.NumeroInt }).FirstOrDefault();
            if (numerador == null)
            {
                return null;
            }
            return new SerieNumero()
            {
                Serie = numerador.SerieInt,
                Numero = numerador.NumeroInt + 1
            };         
        }

        public SerieNumero GetSiguienteNumeroPreimpreso(EntityID<TipoDocumento> idTipoDocumento, EntityID<POS> idPos)
        {
            if (idTipoDocumento == null)
            {
                throw new ArgumentNullException("idTipoDocumento");
            }

            // Single throws if the document type id does not exist.
            TipoDocumento tipoDocumento = this.Context.EmptyTipoDocumentoSet.Single(x => x.IDTipoDocumento == idTipoDocumento.ID);

            MapeoImpresoraLocal mapeo = new ConfiguracionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal).FindMapeoImpresoraLocal(idTipoDocumento, idPos);

            if (mapeo == null)
            {
                throw new BusinessException(string.Format(Messages.ConfiguracionImpresoras_MapeoImpresoraNotFound, tipoDocumento.Nombre));
            }

            // A mapping without a virtual printer, or with id 0, cannot be numbered.
            if (mapeo.IDImpresoraVirtual == null || mapeo.IDImpresoraVirtual == 0)
            {
                throw new BusinessException(Messages.ConfiguracionImpresoras_Error);
            }

            // Passes doUpdate false, so this overload only reads the next preprinted number.
            return this.GetSiguienteNumeroPreimpreso(new EntityID<FormularioNumerador>(mapeo.IDImpresoraVirtual.Value), tipoDocumento.ImpresionEnRollo, false);
        }

        public List<Imprimible> GetImprimibleInterfaces()
        {
            try
            {
                List<Imprimible> imprimibles = new List<Imprimible>();

                // A null list of extension types is treated as empty.
                List<Type> types = new ConfiguracionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal).GetExtensionesTypes(typeof(Imprimible)) ?? new List<Type>();

                foreach (Type type in types)
                {
                    // Each type must have a public parameterless constructor; if it does not,
                    // GetConstructor returns null and the call fails, which the catch below wraps
                    // as a warning.
                    imprimibles.Add((Imprimible)type.GetConstructor(Type.EmptyTypes).Invoke(null));
                }

                return imprimibles;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ResourceHelper.GetExceptionMsg("GetImprimibleInterfacesException"), ex, ExceptionType.WARNING);
            }
        }

        public Imprimible GetImprimible(long id)
        {
            // Creates a new set of instances on every call and returns the first whose id matches,
            // or null if none does.
            foreach (Imprimible i in this.GetImprimibleInterfaces())
            {
                if (i.GetImprimibleID() == id)
                {
                    return i;
                }
            }

            return null;
        }
    }
}

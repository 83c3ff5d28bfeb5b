/*
 * Deletes a Remito and reverses what it did, queuing every change on the shared Context and
 * deleting the Remito itself last. It loads the Remito with its document type, branch, client,
 * lines and forms, then throws a BusinessException if deletion is not allowed. For non-manual
 * types linked to a POS, it records each attached form as annulled. It then writes a reversing
 * stock movement for each existing one, deletes the Remito's notifications and, when the client is
 * an Empleado, gives back that employee's monthly allowances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Core.Objects;
using System.Data.Entity;
using System.Linq.Expressions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Common.BL.ParamObjects;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr : BLManager
    {
        public void BorrarRemito(EntityID<Remito> remitoID, EntityID<Usuario> idUsuarioAutorizacion, bool solosucursalorigen = true)
        {
            // The resolved user ID is written as the responsible user on every reversing stock
            // movement below.
            if (idUsuarioAutorizacion == null)
                idUsuarioAutorizacion = this.CallerUser.GetEntityID();

            // The eager includes are needed because every later step reads the type, branch,
            // client, lines or forms without loading them again.
            Remito remito = Context.GetEmptyRemitoSet().Include(x => x.TipoDocumento).Include(x => x.Sucursal).Include(x => x.Cliente).Include(x => x.Lineas).Include(x => x.Formularios).Where(x => x.IDDocumento == remitoID.ID).FirstOrDefault();
            if (remito == null)
                throw new EntityNotFoundException(typeof(Remito), remitoID.ID);

            // Passing false skips the branch check; with the default true, the Sales application
            // may delete only Remitos issued by its own branch.
            if (solosucursalorigen)
                if (ApplicationHelper.GetCurrentApplication() == ApplicationID.Sales && remito.IDSucursal != this.Sucursal.ID)
                    throw new BusinessException(StringUtils.FormatString(Messages.RollbackRemito_SucursalOrigenNoCoincide, remito.Sucursal.Nombre));

            // In Sales, a received Remito can be deleted only if it has a client.
            if (ApplicationHelper.GetCurrentApplication() == ApplicationID.Sales && remito.Recepcionado == true)
            {
                if (!remito.IDCliente.HasValue)
                    throw new BusinessException(Messages.RollbackRemito_Sales_Manual_EstadoRecepcionado);
            }

            // The same received-without-client rule applies to non-manual document types in any
            // application.
            if (!remito.TipoDocumento.Manual && remito.Recepcionado == true)
            {
                if (!remito.IDCliente.HasValue)
                    throw new BusinessException(Messages.RollbackRemito_Impreso_EstadoRecepcionado);
            }

            // Forms are annulled only when a POS is set and the type has a nonzero
            // CantLineasFormulario; otherwise the form rows are left untouched.
            if (!remito.TipoDocumento.Manual && remito.Formularios.Any())
            {
                if (!remito.IDCliente.HasValue)
                    throw new BusinessException(Messages.RollbackRemito_Impreso_EstadoRecepcionado);

                if (remito.IDPOS.HasValue && remito.TipoDocumento.CantLineasFormulario != 0)
                {
                    // Series, number, copy and form ID are copied out first because the form rows
                    // are deleted before the annulments are built.
                    List<SerieNumero> formulariosAnulados = new List<SerieNumero>();

                    foreach (DocumentoFormulario documentoForm in remito.Formularios)
                    {
                        formulariosAnulados.Add(new ParamObjects.SerieNumero()
                        {
                            Serie = documentoForm.SeriePreImp,
                            Numero = documentoForm.NumeroPreImp,
                            NumeroVia = documentoForm.NroVia,
                            IDFormulario = documentoForm.IDFormulario
                        });
                    }

                    // ToList takes a copy so deleting objects does not change the collection while
                    // it is being walked.
                    remito.Formularios.ToList().ForEach(x => this.Context.DeleteObject(x));
                    remito.Formularios.Clear();

                    // All annulments from one deletion share this single timestamp.
                    DateTime dtActual = DateTime.Now;
                    // The first reason in the set is used for every annulment; First throws if the
                    // set is empty.
                    Int64 motvoAnulacionID = Context.EmptyMotivoReimpresionDocumentoSet.Select(x => x.IDMotivoReimpDoc).First();

                    foreach (SerieNumero documentoForm in formulariosAnulados.ToList())
                    {
                        AnulacionFormulario anulacionForm = new AnulacionFormulario()
                        {
                            IDMotivoReimpresionDocumento = motvoAnulacionID,
                            IDFormulario = documentoForm.IDFormulario,
                            IDPOS = remito.IDPOS.Value,
                            FechaHora = dtActual,
                            Comentario = "Eliminación de Remito (" + remito.TipoDocumento.Nombre + " " + remito.SerieYNroInterno + ")",
                            SeriePreImpOriginal = documentoForm.Serie,
                            NumeroPreImpOriginal = documentoForm.Numero,
                        };

                        // Each annulment keeps the form's original preprinted series and number,
                        // so the voided paper stays traceable.
                        Context.ApplyChanges<AnulacionFormulario>(anulacionForm);
                    }
                }
            }

            //Busco y genero movimientos de stock de Extorno para el Remito
            List<MovimientoStock> movsStock = Context.GetEmptyMovimientoStockSet().Where(x => x.IDDocumento == remito.ID).ToList();

            //Guardo los movimientos de stock AFUERA para nu  pisarlos
            List<MovimientoStock> movimientosStockAGuardar = new List<MovimientoStock>(movsStock.Count);
            // Each reversal copies type, SKU, location and branch and negates the quantity, so a
            // movement of 5 gets a matching -5 and the net stock for this document becomes zero.
            movsStock.ForEach(movStock =>
            {
                MovimientoStock extornoStockAGuardar = new MovimientoStock()
                {
                    Cantidad = -movStock.Cantidad,
                    IDTipoMovimiento = movStock.IDTipoMovimiento,
                    IDSKUEmpresa = movStock.IDSKUEmpresa,
                    IDDocumento = movStock.IDDocumento,
                    IDUsrResponsable = idUsuarioAutorizacion.ID,
                    IDUbicacion = movStock.IDUbicacion,
                    IDSucursal = movStock.IDSucursal,
                    Fecha = DateTime.Now,
                    Observaciones = string.Format("{0} Extorno Borrado Remito {1} (* {2}).", movStock.Observaciones, remito.TipoDocumento.Manual ? EntitiesFields.Property_Manual : "", remito.ID)
                };
                movimientosStockAGuardar.Add(extornoStockAGuardar); //NO LO GUARDES AQUI XQ SE PISAN!! SOLO HACE SEND TO SQL!!


                //Des-enlazo RemitoLinea
                movStock.StartTracking();
                // The original movement is kept, but its link to the Remito line is cleared and
                // the Remito ID is appended to its notes.
                movStock.RemitoLinea = null;
                movStock.IDRemitoLinea = null;
                movStock.Observaciones = string.Format("{0} (* {1}).", movStock.Observaciones, remito.ID);

                Context.ApplyChanges(movStock);
            });

            // All reversals are created in one call, only after every original has been updated.
            CreateMovimientosStock(movimientosStockAGuardar);

            //elimino las NOTIFICACIONES que hacen referencia al remito
            List<Notificacion> notifications = Context.GetEmptyNotificacionSet().Where(x => x.IDEntidad == remito.ID && x.tEntidad == (int)EntidadNotificacion.Remito).ToList();
            // Only notifications whose entity type is Remito and whose entity ID matches this
            // Remito are deleted.
            notifications.ForEach(notif => Context.DeleteObject(notif));

            //Backup columns si el Cliente es Empleado
            if (remito.Cliente as Empleado != null)
            {
                //Datos de limites del empleado
                Empleado empleado = new GenericCommonMgr(Context, this.CallerUser, this.Empresa, this.Sucursal).GetEmpleadoByID(remito.Cliente.IDCliente);

                // The Remito's unit count and VAT-inclusive total are returned to the employee's
                // monthly allowance; the amount is first converted from the Remito's currency to
                // the company currency, using the Remito's branch.
                empleado.UnidadesRestantesMes += remito.TotalArticulosEnviar;
                empleado.MontoRestanteMes += new ProductoCommonMgr(Context, this.CallerUser, this.Empresa, this.Sucursal).ConvertPrecio(remito.TotalIvaInc, remito.GetReferenceEntityID(x => x.Moneda), this.Empresa.Moneda.GetEntityID(), false, new EntityID<Sucursal>(remito.IDSucursal));
                foreach (RemitoLinea lin in remito.Lineas)
                {
                    // The product chain is loaded for each line so that its management unit can be
                    // compared below.
                    Context.LoadPropertiesIfNull<RemitoLinea>(lin, x => x.SKUEmpresa.ProductoEmpresa.Producto);
                }

                foreach (EmpleadoLimitesUG lim in empleado.EMPLEADO_LIMITES_UG)
                {
                    // Each per-unit limit gets back the sum of CantidadEnviar over lines whose
                    // product has that unit; for example, lines of 3 and 2 in the unit raise the
                    // limit by 5.
                    lim.UnidadesRestantesMes += remito.Lineas.Where(x => x.SKUEmpresa.ProductoEmpresa.Producto.IDUnidadGestion == lim.IDUnidadGestion).Sum(x => x.CantidadEnviar);
                    Context.ApplyChanges<EmpleadoLimitesUG>(lim);
                }

                Context.ApplyChanges<Empleado>(empleado);
            }


            // The Remito is deleted only after its forms, stock movements, notifications and
            // employee limits have been handled.
            Context.DeleteObject(remito);

        }
    }
}

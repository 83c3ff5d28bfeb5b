/*
 * Serves document queries that share one Context: listing form cancellations by date, Sucursal and
 * POS, taking the next series and number for a document type from a stored procedure, merging
 * report classes found by reflection with report layouts stored in the database, and deleting a
 * stored layout. The layout lookup also reads Empresa to limit rows and CallerUser to decide which
 * user-owned layouts the caller may see.
 */
using System.Collections.Generic;
using System.Linq;
using MileLio.Entities;
using MileLio.Entities.Utils;
using System;
using System.Data;
using System.Data.Entity.Core.EntityClient;
using MileLio.Commons.Utils;
using MileLio.Common.BL.Utils;
using MileLio.Common.BL.ParamObjects;
using System.Reflection;
using MileLio.Commons.Interfaces;

namespace MileLio.Common.BL
{
    public partial class DocumentoCommonMgr : MileLio.Common.BL.BLManager
    {
        /// <summary>
        /// Returns cancellation rows ordered by date, joined to their Sucursal name, POS number,
        /// reason text and creating user's name.
        /// </summary>
        internal List<AnulacionFormularioSelectionData> GetAnulacionesFormularios(DateTime? fechaDesde, DateTime? fechaHasta, EntityID<Sucursal> sucursalID, EntityID<POS> posID)
        {

            // A null bound leaves that side open, and both bounds are inclusive, so a row exactly
            // at fechaHasta is kept.
            var query = Context.EmptyAnulacionFormularioSet.Where(a => (fechaDesde == null || a.FechaHora >= fechaDesde) && (fechaHasta == null || a.FechaHora <= fechaHasta));

            // posID is only applied together with sucursalID; a posID passed with a null
            // sucursalID filters nothing.
            if (sucursalID != null)
            {
                if (posID != null)
                {
                    query = query.Where(x => x.IDPOS == posID.ID);
                }
                else
                {
                    // Single throws when no Sucursal has that ID. The POS IDs are loaded into a
                    // list first so Contains can be used in the query, and a Sucursal with no POS
                    // yields an empty list and no rows.
                    var poss = Context.EmptySucursalSet.Where(x => x.IDSucursal == sucursalID.ID).Select(x => x.POSs).Single().Select(x => x.IDPOS).ToList();
                    query = query.Where(x => poss.Contains(x.IDPOS));
                }
            }

            // UsuarioNombre is looked up per row from the user set by matching UsrCreacion.
            return query.Select(r => new AnulacionFormularioSelectionData
            {
                ID = r.IDAnulacionFormulario,
                Fecha = r.FechaHora,
                Sucursal = r.POS.Sucursal.Nombre,
                POS = r.POS.Numero,
                IDPos = r.IDPOS,
                IDFormulario = r.IDFormulario,
                Motivo = r.MotivoReimpresionDocumento.Motivo,
                SerieOriginal = r.SeriePreImpOriginal,
                NumeroOriginal = r.NumeroPreImpOriginal,
                Comentario = r.Comentario,
                UsuarioID = r.UsrCreacion,
                UsuarioNombre = Context.EmptyUsuarioSet.FirstOrDefault(x => x.IDUsuario == r.UsrCreacion).NombreUsuario
            }).OrderBy(x => x.Fecha).ToList();


        }

        public SerieNumero GetNextNumeroTipoDocumento(EntityID<TipoDocumento> idTipoDoc, EntityID<Sucursal> idSucursal)
        {
            try
            {
                // The procedure returns the series and number through the two output parameters
                // read below; NUM_TEMP is always sent as false here.
                EntityCommand entityCommand = this.Context.ExecuteStoreProcedure("TakeNextNumeroDocumento", 15, new[]
                 {
                   new StoredProcedureParameter("ID_TIPO_DOCUMENTO", (object) idTipoDoc.ID, DbType.Int64, false , ParameterDirection.Input),
                   new StoredProcedureParameter("ID_Sucursal", (object) idSucursal.ID, DbType.Int64, false , ParameterDirection.Input),
                   new StoredProcedureParameter("NUM_TEMP", (object) false, DbType.Boolean, false, ParameterDirection.Input),
                   new StoredProcedureParameter("Return_Serie", (object) null, DbType.String, true, ParameterDirection.Output ),
                   new StoredProcedureParameter("Return_Numero", (object) null, DbType.Int64, true, ParameterDirection.Output )
                  });

                return new SerieNumero()
                {
                    Serie = (string)entityCommand.Parameters["Return_Serie"].Value,
                    Numero = long.Parse(entityCommand.Parameters["Return_Numero"].Value?.ToString() ?? ""),
                };
            }
            catch (Exception e)
            {
                // Every failure, parsing included, is passed to HandleException and the exception
                // it returns is what gets thrown.
                throw MileLio.Common.BL.Utils.BLExceptionHandler.HandleException(e);
            }

        }

        /// <summary>
        /// Builds one list from built-in report classes (unless soloDB) and stored ReporteLayout
        /// rows, filtered by name prefix and TipoReporte, or narrowed to stored entries when id is
        /// given.
        /// </summary>
        public List<IReporteLayout> GetAllReporteLayout(long? id, string nombreReporteComienzaCon, TipoReporte? tipoReporte, bool soloDB, bool includeXMLLayout)
        {

            var ret = new List<IReporteLayout>();


            if (!soloDB)
            {
                // Every type in the assembly holding FacturaReport is scanned.
                var reportes = Assembly.GetAssembly(typeof(MileLio.Reports.Documentos.FacturaReport)).GetTypes();
                var reportType = typeof(IReporteLayout);

                foreach (var reporte in reportes)
                {
                    if (reportType.IsAssignableFrom(reporte) && !reporte.IsInterface && !reporte.IsAbstract && typeof(DevExpress.XtraReports.UI.XtraReport).IsAssignableFrom(reporte))
                    {
                        // This needs a public parameterless constructor. The interface, abstract
                        // types and the stored ReporteLayout entity live in the same assembly and
                        // are skipped: only report classes are built-in reports.
                        var o = reporte.GetConstructor(new Type[] { }).Invoke(new object[] { }) as IReporteLayout;
                        if (o != null)
                        {
                            // The prefix match ignores case, so "fac" matches a report named
                            // "Factura".
                            if (string.IsNullOrEmpty(nombreReporteComienzaCon) || o.Nombre.ToUpper().StartsWith(nombreReporteComienzaCon.ToUpper()))
                            {
                                // id is not applied to built-in reports; they are narrowed by it
                                // only at the end.
                                if (tipoReporte != null && o.TipoReporte != tipoReporte)
                                    continue;

                                ret.Add(o);
                            }
                        }
                    }
                }

            }

            bool emptyNombre = string.IsNullOrEmpty(nombreReporteComienzaCon);
            // When id is set, only that row is taken and the name and type filters are not used;
            // when id is null this query is replaced below.
            var rlQuery = this.Context.ReporteLayoutSet.FilterEmpresaAndBorrados(this.Empresa).Where(x => id!=null && x.IDReporteLayout == id.Value);
            if(id == null)
            {
                rlQuery = this.Context.ReporteLayoutSet.FilterEmpresaAndBorrados(this.Empresa).Where(x => emptyNombre || x.Nombre.ToUpper().StartsWith(nombreReporteComienzaCon.ToUpper()));

                if (tipoReporte != null)
                    rlQuery = rlQuery.Where(x => x.tTipo == (long)(int)tipoReporte);
            }
                
            List<ReporteLayout> rlList;

            if (includeXMLLayout)
                rlList = rlQuery.ToList(); //Incluyo el XML
            else
            {
                //Sin incluir el XML (OPTIMIZADO)
                 var q = rlQuery.Select(x => new { x.IDReporteLayout, x.Nombre, x.tTipo, x.IDUsuario}).ToList()
                    .Select(x => new { x.IDReporteLayout, x.Nombre, TipoReporte = (TipoReporte)(int)x.tTipo, x.IDUsuario}).ToList();

                rlList = q.Select(x => new ReporteLayout() { IDReporteLayout = x.IDReporteLayout, Nombre = x.Nombre, TipoReporte = x.TipoReporte, IDUsuario = x.IDUsuario }).ToList();

            }

            // Layouts are visited in name order while ret grows, so a later layout whose name
            // matches one already added from the database takes the first branch too.
            rlList.OrderBy(x => x.Nombre).ToList().ForEach(ebo =>
            {
               

                // This name match is exact and case-sensitive, unlike the prefix checks.
                if (ret.Any(x => x.Nombre == ebo.Nombre))
                {
                    // A stored layout with no Usuario and a name already in the list only flags
                    // that entry as DesdeBD instead of adding a second one.
                    if (ebo.Usuario == null)
                    {
                        ret.First(x => x.Nombre == ebo.Nombre).DesdeBD = true;
                    }
                    else
                    {
                        if (emptyNombre || ebo.Nombre.ToLower().StartsWith(nombreReporteComienzaCon.ToLower()))
                        {
                            // When SoloPublico is not true, a user copy of a built-in report is added
                            // only for the user who owns it.
                            if (!true.Equals(ebo.SoloPublico))
                            {
                                if (ebo.IDUsuario == this.CallerUser.ID) //si es de usuario, solo se mustra al mismo usuario
                                {
                                    ret.Add(ebo.GetReporteLayout());
                                }
                            }
                            else
                                ret.Add(ebo.GetReporteLayout());

                        }
                    }
                }
                else
                {
                    // A layout with a new name is added only if it matches the prefix and either
                    // ElemVerifAut is true or the caller owns it.
                    if ((emptyNombre || ebo.Nombre.ToLower().StartsWith(nombreReporteComienzaCon.ToLower())) && (true.Equals(ebo.ElemVerifAut) || ebo.IDUsuario == this.CallerUser.ID))
                    {
                        //Si el reporte es customizado por usuario , solo será mostrado a ese usuario si no es privado
                        if (ebo.Usuario == null || (ebo.Usuario != null && (true.Equals(ebo.SoloPublico) || ebo.IDUsuario == this.CallerUser.ID)))
                        {
                            ret.Add(ebo.GetReporteLayout());
                        }
                    }
                }

            });


            if (id != null)
            {
                // With an id, only entries flagged DesdeBD are kept, which drops built-in reports
                // not flagged by the stored-layout loop above.
                ret = ret.Where(r => r.DesdeBD).ToList();
            }

            return ret;



        }

        public void DeleteReporteLayout(ReporteLayout reporte)
        {
           // Deletion goes through a GenericCommonMgr built with this manager's Context,
           // CallerUser, Empresa and Sucursal.
           new GenericCommonMgr(this.Context,this.CallerUser, this.Empresa, this.Sucursal).DeleteObject(reporte);
        }
    }
}

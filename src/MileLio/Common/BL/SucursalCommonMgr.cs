/*
 * Provides branch-level queries and one update on the shared Entity Framework context inherited
 * from BLManager: branch search with optional thumbnails, deposit and location lists, a
 * sales-deposit readiness check, employee exceptions by date window, and branch sales goals
 * compared with actual sales. Both public goal methods load ObjetivoSucursal rows and pass them to
 * GetObjetivosSucursalesPrivate, which asks FacturacionCommonMgr for sales summaries and builds
 * one report row per goal. ReplicarListaDePreciosSucursal edits price-list links of tracked
 * entities and never saves, so the caller must persist the context afterwards.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL;
using MileLio.Server.BL.Model;
using MileLio.Server.BL.Model.ReportsDTO;
using System;
using System.Collections.Generic;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Manager for branch (Sucursal) data, running every query against the Context it receives
    /// through its constructor.
    /// </summary>
    public class SucursalCommonMgr : BLManager
    {
        /// <summary>
        /// Passes the context, calling user, company and branch to BLManager;
        /// GetObjetivosSucursalesPrivate reuses them to build FacturacionCommonMgr instances on the
        /// same context.
        /// </summary>
        public SucursalCommonMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
        }

        public List<DepositoUbicacion> GetAllDepositoUbicacionesActivas(long idDeposito, List<long> idsSkusToInclude)
        {
            if (idsSkusToInclude != null && idsSkusToInclude.Any())
            {
                var lista = Context.SKUEmpresaUbicacionSet
                    .Where(d => idsSkusToInclude.Contains(d.IDSKUEmpresa) && d.Ubicacion.IDDeposito == idDeposito)
                    .ToList();
            }
            // Returns the locations of the given deposit whose aisle (Pasillo) is active; the
            // result does not depend on idsSkusToInclude.
            return Context.DepositoUbicacionSet
                .Where(d => d.Pasillo.Activo && d.IDDeposito == idDeposito)
                .ToList();
        }

        /// <summary>
        /// A non-null id selects that single branch and ignores every other filter, including
        /// incluirBorrados; otherwise the filters combine with AND, and all are scoped to the
        /// current company.
        /// </summary>
        public List<SucursalSelectionData> SearchSucursales(EntityID<Sucursal> id, string codigo, string nombre, TipoSucursal? tipo, GrupoSucursales grupo, bool incluirImagen, bool incluirBorrados)
        {
            // -1 marks a missing group and disables the group filter below.
            long idGrupo = grupo.IdOrMenos1IfNull();
            IQueryable<Sucursal> q = Context._EmptySucursalSet.FilterEmpresa(Empresa);
            if (id != null)
            {
                q = q.Where(x => x.IDSucursal == id.ID);
            }
            else
            {
                if (!incluirBorrados)
                {
                    q = q.Where(x => x.Borrado == false);
                }
                if (idGrupo != -1)
                {
                    q = q.Where(s => s.GruposSucursales.Select(x => x.IDGrupoSucursales).Contains(idGrupo));
                }

                // Both sides are upper-cased so matching ignores case: codigo "ab" becomes "AB"
                // and matches "AB01" as a prefix, while nombre matches anywhere in the name.
                if (!StringUtils.IsNullOrWhiteSpace(codigo))
                {
                    codigo = codigo.ToUpper();
                    q = q.Where(x => x.Codigo.ToUpper().StartsWith(codigo));
                }
                if (!StringUtils.IsNullOrWhiteSpace(nombre))
                {
                    nombre = nombre.ToUpper();
                    q = q.Where(x => x.Nombre.ToUpper().Contains(nombre));
                }
                if (tipo != null)
                {
                    // The branch type is stored as an int column, so the enum is cast for the
                    // comparison.
                    q = q.Where(x => x.tTipoSucursal == (int)tipo);
                }
            }
            // The projection runs in the database and flattens branch, company and both addresses
            // into DTOs, so no entities are tracked for the result.
            var query = q.Select(s => new SucursalSelectionData
            {
                ID = s.IDSucursal,
                Nombre = s.Nombre,
                Codigo = s.Codigo,
                TipoSucursal = (TipoSucursal)s.tTipoSucursal,
                GruposSucursales = s.GruposSucursales,
                Empresa = s.Empresa.Nombre,
                EmpresaRazonSocial = s.Empresa.RazonSocial,
                EmpresaNroRegistroImpositivo = s.Empresa.NroRegImpositivo,
                Telefono1 = s.Telefono1,
                Telefono2 = s.Telefono2,
                IDImagen = s.IDImagen,
                IDImagenReportes = s.IDImagenReportes,
                DescripcionAbreviada = s.DescripcionAbreviada,
                Borrado = s.Borrado,
                EsConsignacion = s.EsConsignacion,
                SucursalDireccion = new DireccionSelectionData
                {
                    Apartamento = s.Direccion.Apartamento,
                    Calle = s.Direccion.Calle,
                    Ciudad = s.Direccion.Ciudad,
                    CodigoPostal = s.Direccion.CodigoPostal,
                    ID = s.Direccion.IDDireccion,
                    Localidad = s.Direccion.Localidad,
                    Numero = s.Direccion.Numero,
                    Pais = s.Direccion.Pais,
                    Estado = s.Direccion.Estado

                },
                EmpresaDireccion = new DireccionSelectionData
                {
                    Apartamento = s.Empresa.Direccion.Apartamento,
                    Calle = s.Empresa.Direccion.Calle,
                    Ciudad = s.Empresa.Direccion.Ciudad,
                    CodigoPostal = s.Empresa.Direccion.CodigoPostal,
                    ID = s.Empresa.Direccion.IDDireccion,
                    Localidad = s.Empresa.Direccion.Localidad,
                    Numero = s.Empresa.Direccion.Numero,
                    Pais = s.Empresa.Direccion.Pais,
                    Estado = s.Empresa.Direccion.Estado
                }

            });


            var lista = query.ToList();

            if (incluirImagen)
            {
                // Union merges the branch and report image ids and drops duplicates, so each image
                // is fetched once even when both ids are the same.
                var idsImagenes = lista.Select(x => x.IDImagen).Union(lista.Select(x => x.IDImagenReportes)).Where(x => x.HasValue).ToList();
                var qImagenes = Context.EmptyImagenSet.Where(x => idsImagenes.Contains(x.IDImagen));

                // Only the id and thumbnail are selected, keeping full image data out of the
                // query.
                var imgsToReturn = qImagenes.Select(x => new { IDImagen = x.IDImagen, x.Thumbnail });

                // The dictionary is keyed by IDImagen so each DTO can look up its thumbnail
                // directly.
                var thumImagenes = imgsToReturn.Distinct().AsEnumerable().Select(x => new { x.IDImagen, x.Thumbnail }).ToDictionary(x => x.IDImagen);

                // Branches without an image id keep a null thumbnail.
                lista.Where(x => x.IDImagen.HasValue).ToList().ForEach(x => x.Thumbnail = thumImagenes[x.IDImagen.Value].Thumbnail);
                lista.Where(x => x.IDImagenReportes.HasValue).ToList().ForEach(x => x.ThumbnailReportes = thumImagenes[x.IDImagenReportes.Value].Thumbnail);
            }

            return lista;
        }

        /// <summary>
        /// Returns true only when the branch has a sales deposit and that deposit has a default
        /// location; Single throws when no branch matches the id.
        /// </summary>
        public bool IsDepositoVentasConfigurado(EntityID<Sucursal> sucursalID)
        {
            if (sucursalID == null)
            {
                throw new ArgumentNullException("sucursalID");
            }

            var sucursal = Context.EmptySucursalSet
                .Include(x => x.DepositoVentas)
                .Single(x => x.IDSucursal == sucursalID.ID);
            if (sucursal.DepositoVentas == null)
            {
                return false;
            }
            if (sucursal.DepositoVentas.IDUbicacionDefault == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A goal is current when VigenciaDesde &lt;= now and VigenciaHasta is null or &gt;= now;
        /// with now on the 15th, a goal running from the 1st to the 31st qualifies, as does one
        /// from the 1st with no end.
        /// </summary>
        public List<RptObjetivoSucursal> GetObjetivosActualesSucursal(EntityID<Sucursal> sucursal, bool includeObjetivoDiario)
        {
            if (sucursal == null)
            {
                throw new ArgumentNullException("sucursal");
            }
            // Local time is used for the validity comparison.
            var now = DateTime.Now;
            var objetivos = Context.EmptyObjetivoSucursalSet.Include(x => x.Sucursal).Where(x => x.IDSucursal == sucursal.ID && x.VigenciaDesde <= now && (x.VigenciaHasta == null || x.VigenciaHasta >= now)).ToList();
            return GetObjetivosSucursalesPrivate(objetivos, includeObjetivoDiario);
        }

        /// <summary>
        /// Returns an empty list for a null or empty branch array without querying; goals must
        /// match codigoObjetivo exactly, and the description filter applies only when one is given.
        /// </summary>
        public List<RptObjetivoSucursal> GetObjetivosSucursales(string codigoObjetivo, string descripcionObjetivo, EntityID<Sucursal>[] sucursales, bool includeObjetivoDiario)
        {
            if (sucursales == null || !sucursales.Any())
            {
                return new List<RptObjetivoSucursal>();
            }
            var idsSucursales = sucursales.Select(x => x.ID).ToList();
            var now = DateTime.Now;

            var emptyDescripcion = StringUtils.IsNullOrWhiteSpace(descripcionObjetivo);
            var objetivos = Context.EmptyObjetivoSucursalSet.Include(x => x.Sucursal).Where(x => idsSucursales.Contains(x.IDSucursal)
                    && (emptyDescripcion || descripcionObjetivo == x.Descripcion)
                    && x.Codigo == codigoObjetivo)
                    .ToList();
            return GetObjetivosSucursalesPrivate(objetivos, includeObjetivoDiario);
        }

        /// <summary>
        /// Builds one report row per goal, in group order, by comparing its amount and unit targets
        /// with sales summaries for its validity period and, optionally, for today.
        /// </summary>
        private List<RptObjetivoSucursal> GetObjetivosSucursalesPrivate(List<ObjetivoSucursal> objetivos, bool includeObjetivoDiario)
        {
            List<RptResumenVentas> resumenToday = null;
            var result = new List<RptObjetivoSucursal>();
            if (objetivos == null || !objetivos.Any())
            {
                return result;
            }
            var idEmpresas = objetivos.Select(x => x.Sucursal.IDEmpresa).Distinct().ToList();
            // The result is discarded; the query runs only for its effect of loading these
            // companies and their currencies into the context.
            Context.EmptyEmpresaSet.Include(x => x.Moneda).Where(x => idEmpresas.Contains(x.IDEmpresa)).ToList();
            // Without the daily flag resumenToday stays null, so every row's day values become 0.
            if (includeObjetivoDiario)
            {
                var mgr = new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal);
                resumenToday = mgr.GetResumenVentas(idEmpresas, DateTime.Today, DateTime.Today, true, null);
            }

            // Goals sharing the same period and Dato1 share one GetResumenVentas call, so
            // summaries are fetched once per distinct period rather than once per goal.
            foreach (var objetivoTipo in objetivos.GroupBy(x => new { x.VigenciaDesde, x.VigenciaHasta, x.Dato1 }).ToList())
            {
                var resumenPeriodo = (new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal)).GetResumenVentas(idEmpresas, objetivoTipo.Key.VigenciaDesde, objetivoTipo.Key.VigenciaHasta, true, null);
                // A null or 1 Dato1 takes the amount from Importe; any other value takes
                // ImporteSinIva.
                var esUnidades = objetivoTipo.Key.Dato1 == null || objetivoTipo.Key.Dato1 == 1;
                foreach (var obj in objetivoTipo)
                {
                    // A branch with no sales row in the summary gets 0 for its period values.
                    var objPeriodo = resumenPeriodo.Where(x => x.SucursalID == obj.IDSucursal).FirstOrDefault();
                    RptResumenVentas objDia = null;
                    if (resumenToday != null)
                    {
                        objDia = resumenToday.Where(x => x.SucursalID == obj.Sucursal.ID).FirstOrDefault();
                    }
                    // Daily targets divide the period target by CantidadDiasVenta: 30000 over 30
                    // days gives 1000. Math.Round on decimals uses banker's rounding, so 2.5
                    // becomes 2 and 3.5 becomes 4.
                    result.Add(new RptObjetivoSucursal
                    {
                        Id = obj.ID,
                        Codigo = obj.Codigo,
                        Sucursal = obj.Sucursal.Nombre,
                        Dato1 = obj.Dato1,
                        ObjetivoPeriodoMonto = Math.Round(obj.ObjetivoMonto.GetValueOrDefault(), 0),
                        ObjetivoDiaMonto = Math.Round(obj.ObjetivoMonto.GetValueOrDefault() / obj.CantidadDiasVenta, 0),
                        ValorPeriodoMonto = Math.Round(objPeriodo != null ? esUnidades ? objPeriodo.Importe : objPeriodo.ImporteSinIva : 0, 0),
                        ValorDiaMonto = Math.Round(objDia != null ? esUnidades ? objDia.Importe : objDia.ImporteSinIva : 0, 0),
                        ObjetivoPeriodoUnidades = Math.Round(obj.ObjetivoUnidades.GetValueOrDefault(), 0),
                        ObjetivoDiaUnidades = Math.Round(obj.ObjetivoUnidades.GetValueOrDefault() / obj.CantidadDiasVenta, 0),
                        ValorPeriodoUnidades = Math.Round((decimal)(objPeriodo != null ? objPeriodo.Unidades : 0), 0),
                        ValorDiaUnidades = Math.Round((decimal)(objDia != null ? objDia.Unidades : 0), 0),
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Returns each distinct goal code once, across every ObjetivoSucursal row in the set.
        /// </summary>
        internal List<string> GetNombresObjetivos()
        {
            var result = Context.EmptyObjetivoSucursalSet.Select(x => x.Codigo).Distinct().ToList();

            return result;
        }

        /// <summary>
        /// A missing employee or employee type turns into -1, which disables that filter in the
        /// query.
        /// </summary>
        public List<SucursalEmpleadosVar> GetExcepcionesEmpleado(EntityID<Empleado> empleado, EntityID<TipoEmpleado> tipoEmpleado, DateTime? fechaDesde, DateTime? fechaHasta)
        {
            long idEmpleadp = empleado.GetIDOrMenos1IfNull();
            long idTipoEmpleado = tipoEmpleado.GetIDOrMenos1IfNull();
            var desde = DateTimeUtil.GetDateFloorOrMinDate(fechaDesde);
            var hasta = DateTimeUtil.GetDateCeilingOrMaxDate(fechaHasta);

            // A record matches when its start date or its end date falls inside the desde–hasta
            // window.
            var result = Context.SucursalEmpleadosVarSet
                .Where(x => (idEmpleadp == -1 || x.IDEmpleado == idEmpleadp)
                    && (idTipoEmpleado == -1 || x.IDTipoEmpleado == idTipoEmpleado)
                    && ((x.VigenciaDesde >= desde && x.VigenciaDesde <= hasta) || (x.VigenciaHasta >= desde && x.VigenciaHasta <= hasta))
                ).ToList();
            return result;
        }

        /// <summary>
        /// Dereferences entityID.ID directly, so a null argument throws; the result is limited to
        /// the current company's deposits of that branch.
        /// </summary>
        public List<DepositoSelectionData> GetAllDepositos(EntityID<Sucursal> entityID)
        {
            // The id is copied to a local so the query captures a plain long.
            long idSucu = entityID.ID;
            var query = Context.EmptyDepositoSet
                .FilterEmpresaAndBorrados(Empresa)
                .Where(d => d.IDSucursal == idSucu)
                .Select(d => new DepositoSelectionData
                {
                    ID = d.IDDeposito,
                    Codigo = d.Codigo,
                    Nombre = d.Nombre,
                    Sucursal = d.Sucursal.Nombre,
                    EsLogico = d.EsLogico
                });
            var lista = query.ToList();
            return lista;
        }

        /// <summary>
        /// Makes each destination branch's price-list links mirror the origin's: extra links are
        /// deleted, shared ones get the origin's order and validity, and missing ones are added.
        /// With origin lists {1,2} and destination {2,3}, list 3 is removed, 2 is updated and 1 is
        /// added.
        /// </summary>
        public void ReplicarListaDePreciosSucursal(EntityID<Sucursal> sucursalOrigen, List<EntityID<Sucursal>> sucursalesDestino)
        {
            if (sucursalOrigen == null)
            {
                throw new ArgumentNullException("sucursalOrigen");
            }
            if (sucursalesDestino == null || sucursalesDestino.Count == 0)
            {
                throw new ArgumentNullException("sucursalesDestino");
            }

            var idsSucursalesDestino = sucursalesDestino.Select(x => x.ID).ToArray();

            // One query loads the origin and every destination together with their price-list
            // links.
            var sucursales = Context.EmptySucursalSet
                .Include(X => X.ListasPrecios)
                .Where(x => idsSucursalesDestino.Contains(x.IDSucursal) || x.IDSucursal == sucursalOrigen.ID)
                .ToList();

            var sucursal = sucursales.Single(x => x.IDSucursal == sucursalOrigen.ID);
            if (sucursal == null)
            {
                throw new EntityNotFoundException(typeof(Sucursal), sucursalOrigen.ID);
            }

            // The origin's list ids decide which destination links survive.
            var idsListasPreciosActual = sucursal.ListasPrecios.Select(x => x.IDListaPrecio).ToList();

            foreach (var suc in sucursales)
            {
                // The origin is in the same loaded set, so it is skipped here and left unchanged.
                if (sucursal.Equals(suc))
                {
                    continue;
                }
                // ToList takes a snapshot because the loop removes items from suc.ListasPrecios
                // while iterating.
                foreach (var listaToDelete in suc.ListasPrecios.Where(x => !idsListasPreciosActual.Contains(x.IDListaPrecio)).ToList())
                {
                    // Both navigation properties are cleared before the link is marked deleted and
                    // removed from the branch collection.
                    listaToDelete.ListaPrecio = null;
                    listaToDelete.Sucursal = null;
                    Context.DeleteObject(listaToDelete);
                    suc.ListasPrecios.Remove(listaToDelete);
                }

                foreach (var listaPrecioAgregar in sucursal.ListasPrecios)
                {
                    // A link is matched by list id, so at most the first matching link per list is
                    // updated.
                    var listaActual = suc.ListasPrecios.Where(x => x.IDListaPrecio == listaPrecioAgregar.IDListaPrecio).FirstOrDefault();
                    if (listaActual != null)
                    {
                        listaActual.Ordenbusqueda = listaPrecioAgregar.Ordenbusqueda;
                        listaActual.VigenciaDesde = listaPrecioAgregar.VigenciaDesde;
                        listaActual.VigenciaHasta = listaPrecioAgregar.VigenciaHasta;
                    }
                    else
                    {
                        // Only the list id is set on the new link; adding it to suc.ListasPrecios
                        // connects it to the destination branch.
                        var listaSucursal = new ListaPrecioSucursal
                        {
                            IDListaPrecio = listaPrecioAgregar.IDListaPrecio,
                            Ordenbusqueda = listaPrecioAgregar.Ordenbusqueda,
                            VigenciaDesde = listaPrecioAgregar.VigenciaDesde,
                            VigenciaHasta = listaPrecioAgregar.VigenciaHasta
                        };
                        suc.ListasPrecios.Add(listaSucursal);
                        // Registers the new link with the context so it is inserted on the next
                        // save.
                        Context.ApplyChanges(listaSucursal);
                    }
                }

                // Registers the branch's changes with the context; no save happens in this method.
                Context.ApplyChanges(suc);
            }
        }
    }
}

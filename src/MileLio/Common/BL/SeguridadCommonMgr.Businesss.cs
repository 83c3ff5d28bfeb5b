/*
 * Decides whether a user holds a named function on an entity by searching a flattened permission
 * list up the company structure and, optionally, up a chain of management units; it also answers
 * role checks, looks up users, employees and sellers with filters, changes the caller's password,
 * user name and photo, keeps clock-in and clock-out records, and stores and matches fingerprint
 * templates. Permissions come from each user's PermisosSeguridad joined with the functions of
 * their Rol, flattened into PermisoFuncionUsuario rows. The public checks either build those rows
 * per call or take a list already built by GetAllPermisosUsuario, so callers can reuse one list
 * across many checks. Writes go to Context.ApplyChanges or Context.DeleteObject, and no method
 * here commits the context itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Data.Entity;
using MileLio.Entities;
using MileLio.Common.BL.Model;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Interfaces;

namespace MileLio.Common.BL
{
    public partial class SeguridadCommonMgr : BLManager
    {
        /// <summary>
        /// Hands the context, calling user, company and branch to BLManager; CallerUser, Empresa
        /// and Sucursal read throughout this class are these values.
        /// </summary>
        [DebuggerStepThrough]
        public SeguridadCommonMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
        }

        /// <summary>
        /// Throws ArgumentNullException when there is no calling user, so the failure names the
        /// missing value instead of surfacing later as a null dereference on ID.
        /// </summary>
        public List<PermisoFuncionUsuario> GetAllPermisosUsuario()
        {
            if (CallerUser == null)
                throw new ArgumentNullException("CallerUser");

            return GetAllPermisosUsuario(CallerUser.ID);
        }

        /// <summary>
        /// Checks the calling user by ID through the overload that loads that user's permissions
        /// from the database. By default it climbs the company structure but does not climb
        /// management units.
        /// </summary>
        public bool UsuarioTienePermiso(string nombrePermiso, ISTEntity entidad, bool recursivoEnEstructuraEmpresa = true, bool recursivoEnUnidadDeGestion = false, UnidadGestion unidadGestion = null)
        {
            return UsuarioTienePermiso(nombrePermiso, entidad, recursivoEnEstructuraEmpresa, recursivoEnUnidadDeGestion, CallerUser.ID, unidadGestion);
        }

        /// <summary>
        /// Validates the arguments, resolves the function name to its ID, and swaps Sucursal and
        /// Deposito arguments for copies loaded by this context before running the hierarchy
        /// search. Single throws if no row has the given ID.
        /// </summary>
        public bool UsuarioTienePermiso(string nombrePermiso, ISTEntity entidadFisica, bool recursivoEnEstructuraEmpresa, bool recursivoEnUnidadDeGestion, List<PermisoFuncionUsuario> permisosUsuario, UnidadGestion unidadGestion = null)
        {
            if (permisosUsuario == null)
                throw new ArgumentNullException("permisosUsuario");

            var Funciones = this.Context.FuncionSet.Where(x => x.Nombre == nombrePermiso).Select(x => x.IDFuncion).FirstOrDefault();
            // FirstOrDefault on a long projection yields 0 when no function has that name, so 0 is
            // read as not found and raised as a programming error.
            if (Funciones == 0)
                throw new ErrorDeProgramacionException(string.Format("No se encontró la función con nombre {0}", nombrePermiso));

            if (entidadFisica == null)
                throw new ArgumentNullException("entidadFisica");

            // Loads every Empresa into the context and discards the list; the only effect is that
            // those rows are held by the context when the structure is climbed below.
            this.Context.EmpresaSet.ToList();

            // Exact type comparison: subclasses of Sucursal or Deposito are not swapped. After the
            // swap, the climb starts from an entity this context loaded rather than from the
            // caller's instance.
            if (typeof(Sucursal) == entidadFisica.GetType())
                entidadFisica = this.Context._EmptySucursalSet.Single(x => x.IDSucursal == entidadFisica.ID);
            else if (typeof(Deposito) == entidadFisica.GetType())
                entidadFisica = this.Context._DepositoSet.Single(x => x.IDDeposito == entidadFisica.ID);

            return UsuarioTiemePermiso(Funciones, entidadFisica, recursivoEnEstructuraEmpresa, recursivoEnUnidadDeGestion, permisosUsuario, unidadGestion);
        }

        /// <summary>
        /// Batch form of the permission check. Each name is resolved through the supplied list
        /// instead of FuncionSet, so a name absent from the list costs no query and yields false.
        /// The result keeps input order with one pair per name, duplicates included. Unlike the
        /// single check, an unknown name is not an error.
        /// </summary>
        public List<KeyValuePair<string, bool>> UsuarioTienePermisos(List<string> nombresPermisos, ISTEntity entidad, bool recursivoEnEstructuraEmpresa,
            bool recursivoEnUnidadDeGestion, List<PermisoFuncionUsuario> permisosUsuario, UnidadGestion unidadGestion = null)
        {
            if (permisosUsuario == null)
                throw new ArgumentNullException("permisosUsuario");

            if (entidad == null)
                throw new ArgumentNullException("entidad");


            this.Context.EmpresaSet.ToList();

            if (typeof(Sucursal) == entidad.GetType())
                entidad = this.Context.EmptySucursalSet.Single(x => x.IDSucursal == entidad.ID);
            else if (typeof(Deposito) == entidad.GetType())
                entidad = this.Context.DepositoSet.Single(x => x.IDDeposito == entidad.ID);

            var resps = new List<KeyValuePair<string, bool>>();
            foreach (var nombrePermiso in nombresPermisos)
            {
                // Only the first row with this name supplies the function ID; UsuarioTiemePermiso
                // then matches against every row carrying that ID.
                var permiso = permisosUsuario.Where(x => x.NombreFuncion == nombrePermiso).FirstOrDefault();
                if (permiso != null)
                {
                    resps.Add(new KeyValuePair<string, bool>(nombrePermiso, UsuarioTiemePermiso(permiso.IDFuncion, entidad, recursivoEnEstructuraEmpresa, recursivoEnUnidadDeGestion, permisosUsuario, unidadGestion)));
                }
                else
                {
                    resps.Add(new KeyValuePair<string, bool>(nombrePermiso, false));
                }
            }

            return resps;
        }

        /// <summary>
        /// Core search. The outer loop walks from the given entity up through GetParentEstructura;
        /// for each level the inner loop tries the requested management unit and, when recursion on
        /// units is on, each parent unit in turn. Example: unit U2 whose parent is U1, permission
        /// granted on branch S for U1, recursion on: the U2 pass fails, then ug becomes U1 and the
        /// match returns true. With recursion off only U2 is tried at S before moving to S's
        /// parent.
        /// </summary>
        private bool UsuarioTiemePermiso(long idFuncion, ISTEntity entidad, bool recursivoEnEstructuraEmpresa, bool recursivoEnUnidadDeGestion, List<PermisoFuncionUsuario> permisosUsuario, UnidadGestion unidadGestion = null)
        {
            while (entidad != null)
            {
                var enumEntidad = ConfiguracionCommonMgr.EstructuraToEntidad(entidad);

                var ug = unidadGestion;
                while (true)
                {
                    // -1 marks "no unit requested". With unit recursion on, the inner loop ends
                    // with one pass after ug has become null, and in that pass any unit on the
                    // permission matches.
                    long idUgconsultar = ug == null ? -1 : ug.IDUnidadGestion;
                    // A row matches on entity kind, entity ID and function ID. A row with no unit
                    // matches every request, and a request with no unit matches every row. The
                    // projection to IDEntidad compared with 0 is the found test.
                    if (permisosUsuario.Where(f => f.Entidad == enumEntidad && f.IDEntidad == entidad.ID && f.IDFuncion == idFuncion && (!f.IDUnidadGestion.HasValue || idUgconsultar == -1 || f.IDUnidadGestion == idUgconsultar)).Select(f => f.IDEntidad).FirstOrDefault() != 0)
                        return true;

                    if (recursivoEnUnidadDeGestion)
                    {
                        if (ug == null)
                            break;
                        else
                            ug = ug.UnidadGestionPadre;
                    }
                    else
                        break;
                }

                // Without structure recursion the loop runs once, for the given entity only.
                if (recursivoEnEstructuraEmpresa)
                    entidad = ConfiguracionCommonMgr.GetParentEstructura(entidad);
                else
                    entidad = null;
            }

            return false;
        }

        /// <summary>
        /// Loads the user with roles and their functions in one query, builds rows only for the
        /// requested function, then delegates to the list overload. That overload resolves the name
        /// again and does the type swap and hierarchy search. Single throws if the user ID does not
        /// exist.
        /// </summary>
        public bool UsuarioTienePermiso(string nombrePermiso, ISTEntity entidadFisica, bool recursivoEnEstructuraEmpresa, bool recursivoEnUnidadDeGestion, long idUsuario, UnidadGestion unidadGestion = null)
        {
            var usuario = Context.EmptyUsuarioSet.Include(x => x.PermisosSeguridad[0].Rol.Funciones).Single(x => x.IDUsuario == idUsuario);

            var idFunc = Context.FuncionSet.Where(x => x.Nombre == nombrePermiso).Select(x => x.IDFuncion).FirstOrDefault();
            // Same not-found rule as the list overload, but the message comes from the resource
            // Messages.Seguridad_FuncionNombreNotFound.
            if (idFunc == 0)
                throw new ErrorDeProgramacionException(string.Format(Messages.Seguridad_FuncionNombreNotFound, nombrePermiso));

            // One row per pair of security assignment and function of that assignment's role, kept
            // only when the function is the requested one; the unit ID is read from the
            // UnidadGestion navigation.
            var permisosUsuario = usuario.PermisosSeguridad
                                    .SelectMany(p => p.Rol.Funciones, (p, func) => new
                                    {
                                        p,
                                        func
                                    })
                                    .Where(a => a.func.IDFuncion == idFunc)
                                    .Select(a => new PermisoFuncionUsuario()
                                    {
                                        IDUsuario = usuario.IDUsuario,
                                        NombreFuncion = a.func.Nombre,
                                        IDFuncion = a.func.IDFuncion,
                                        Entidad = a.p.Entidad,
                                        IDEntidad = a.p.IDEntidad,
                                        IDUnidadGestion = a.p.UnidadGestion == null ? null : (long?)a.p.UnidadGestion.IDUnidadGestion
                                    })
                                    .ToList();

            return UsuarioTienePermiso(nombrePermiso, entidadFisica, recursivoEnEstructuraEmpresa, recursivoEnUnidadDeGestion, permisosUsuario, unidadGestion);
        }

        /// <summary>
        /// Returns one row per pair of security assignment and role function, with no filtering. A
        /// function granted through several assignments appears once per assignment, and the search
        /// treats each as a separate grant. The unit ID here comes from the IDUnidadGestion column.
        /// </summary>
        public List<PermisoFuncionUsuario> GetAllPermisosUsuario(long idUsuario)
        {
            var usuario = this.Context.EmptyUsuarioSet.Include(x => x.PermisosSeguridad[0].Rol.Funciones).Single(x => x.IDUsuario == idUsuario);

            var permisosUsuario = usuario.PermisosSeguridad
                                    .SelectMany(p => p.Rol.Funciones, (p, func) => new
                                    {
                                        p,
                                        func
                                    })
                                    .Select(a => new PermisoFuncionUsuario()
                                    {
                                        IDUsuario = usuario.IDUsuario,
                                        NombreFuncion = a.func.Nombre,
                                        IDFuncion = a.func.IDFuncion,
                                        Entidad = a.p.Entidad,
                                        IDEntidad = a.p.IDEntidad,
                                        IDUnidadGestion = a.p.IDUnidadGestion
                                    }).ToList();

            return permisosUsuario;
        }

        /// <summary>
        /// Single-role form of UsuarioTieneAlgunoDeLosRoles.
        /// </summary>
        internal bool UsuarioTieneRol(EntityID<Rol> rol, ISTEntity entidad, List<PermisoSeguridad> permisosSeguridadUsuario)
        {
            return UsuarioTieneAlgunoDeLosRoles(new List<EntityID<Rol>>() { rol }, entidad, permisosSeguridadUsuario);
        }

        /// <summary>
        /// Returns true as soon as any listed role is assigned on the entity or on any ancestor
        /// from GetParentEstructura. The climb always runs, management units are ignored, and the
        /// entity is not reloaded as in the permission checks. An empty role list is rejected like
        /// a null one.
        /// </summary>
        internal bool UsuarioTieneAlgunoDeLosRoles(List<EntityID<Rol>> roles, ISTEntity entidad, List<PermisoSeguridad> permisosSeguridadUsuario)
        {
            if (roles == null || !roles.Any())
                throw new ArgumentNullException("roles");

            if (entidad == null)
                throw new ArgumentNullException("entidad");

            do
            {
                var enumEntidad = ConfiguracionCommonMgr.EstructuraToEntidad(entidad);

                foreach (var rol in roles)
                {
                    var permSeg = permisosSeguridadUsuario.Where(f => f.Entidad == enumEntidad && f.IDEntidad == entidad.ID && f.IDRol == rol.ID)
                                        .FirstOrDefault();
                    if (permSeg != null)
                        return true;
                }

                entidad = ConfiguracionCommonMgr.GetParentEstructura(entidad);

            } while (entidad != null);

            return false;
        }

        /// <summary>
        /// Both inputs are trimmed, so null arguments throw. A user whose CodigoBarras equals the
        /// input is tried first. Only if none matches is NombreUsuario tried together with
        /// Password. Both queries go through FilterEmpresaAndBorrados for the current Empresa.
        /// </summary>
        public Usuario GetUsuario(string username, string password)
        {
            username = username.Trim();
            password = password.Trim();

            var user = Context.UsuarioSet.FilterEmpresaAndBorrados(Empresa)
                            .Where(u => u.CodigoBarras == username)
                            .FirstOrDefault();
            if (user == null)
            {
                user = Context.UsuarioSet.FilterEmpresaAndBorrados(Empresa)
                            .Where(u => u.NombreUsuario.Equals(username) && u.Password.Equals(password))
                            .FirstOrDefault();
            }
            return user;
        }

        /// <summary>
        /// Builds one composable query from the filters that are supplied, projects it to
        /// EmpleadoSelectionData ordered by NumeroEmpleado, and then fills document type names and,
        /// on request, photo thumbnails with one extra query each. Deleted employees are always
        /// excluded. The company filter applies only when filtrarPorEmpresa is set and an Empresa
        /// is present.
        /// </summary>
        public List<EmpleadoSelectionData> GetEmpleadosByFilter(string nombreUsuarioOrCodigoBarrasOrNumeroEmpleado, string nombre, string apellido, string documentoIdentidad, string user, long? idTipoEmpleado, bool? esVendedorMayorista, Zona zona, bool incluirFoto, bool soloHabilitados, bool filtrarPorEmpresa = false)
        {
            // Nombre and Apellido get a leading % before the starts-with helper, while the user
            // name is passed as given.
            var qEmpleado = Context.EmptyEmpleadoSet.PropertyStartsWithUsingLikeIgnoreCase("Nombre", "%" + nombre)
                                .PropertyStartsWithUsingLikeIgnoreCase("Apellido", "%" + apellido)
                                .PropertyStartsWithUsingLikeIgnoreCase("User.NombreUsuario", user)
                                .Where(e => e.Borrado == false);

            if (soloHabilitados)
                qEmpleado = qEmpleado.Where(x => x.EmpleadoHabilitado);

            if (Empresa != null && filtrarPorEmpresa)
                qEmpleado = qEmpleado.Where(x => x.IDEmpresa == Empresa.ID);

            if (!StringUtils.IsNullOrWhiteSpace(documentoIdentidad))
            {
                documentoIdentidad = documentoIdentidad.Replace("-", "");
                // Example: "1234567-8" becomes "12345678" after removing dashes, and docIdConGuion
                // becomes "1234567-8", so stored values in either form match. A one-character
                // value yields "-" followed by that character.
                var docIdConGuion = documentoIdentidad.Substring(0, documentoIdentidad.Length - 1) + "-" + documentoIdentidad.Substring(documentoIdentidad.Length - 1);
                qEmpleado = qEmpleado.Where(x => x.DocumentoIdentidad == documentoIdentidad || x.DocumentoIdentidad == docIdConGuion);
            }

            if (!StringUtils.IsNullOrWhiteSpace(nombreUsuarioOrCodigoBarrasOrNumeroEmpleado))
            {
                long nroEmpleado = 0;
                // Numeric input matches the barcode or the employee number; other input matches
                // the barcode or the user name. Numeric input is not compared with the user name
                // here.
                if (long.TryParse(nombreUsuarioOrCodigoBarrasOrNumeroEmpleado, out nroEmpleado))
                {
                    qEmpleado = qEmpleado.Where(x => x.User.CodigoBarras == nombreUsuarioOrCodigoBarrasOrNumeroEmpleado ||
                                                     x.NumeroEmpleado == nroEmpleado);
                }
                else
                {
                    qEmpleado = qEmpleado.Where(x => x.User.CodigoBarras == nombreUsuarioOrCodigoBarrasOrNumeroEmpleado ||
                                                     x.User.NombreUsuario == nombreUsuarioOrCodigoBarrasOrNumeroEmpleado);
                }
            }

            if (zona != null)
            {
                qEmpleado = qEmpleado.Where(x => x.Vendedor != null && x.Vendedor.IDZona == zona.ID);
            }

            // The employee-type filter is skipped when IDsHelper.IsNullOrMenos1 holds for
            // idTipoEmpleado.
            if (!(IDsHelper.IsNullOrMenos1(idTipoEmpleado)))
            {
                qEmpleado = qEmpleado.Where(x => x.IDTipoEmpleado == idTipoEmpleado);
            }

            if (esVendedorMayorista != null)
            {
                // true keeps employees that have a Vendedor, false keeps those without one.
                qEmpleado = qEmpleado.Where(x => (x.Vendedor != null) == esVendedorMayorista);
            }

            // Casts to ClienteRetail reach Apellido and document fields inside the projection,
            // which is translated into the database query. A missing Vendedor yields an empty zone
            // name, and a disabled category yields a null classification.
            var resps = qEmpleado.Select(e => new EmpleadoSelectionData()
            {
                ID = e.IDCliente,
                Nombre = e.Nombre,
                Apellido = ((ClienteRetail)e).Apellido,
                NumeroEmpleado = e.NumeroEmpleado,
                DocumentoIdentidad = ((ClienteRetail)e).DocumentoIdentidad,
                IDTipoDocumentoIdentidad = ((ClienteRetail)e).IDTipoDocIdentidad,
                User = e.User,
                TipoEmpleado = e.TipoEmpleado.Nombre,
                ClasificacionClienteRetail = e.CategoriaCliente == null || e.CategoriaCliente.Habilitado == false ? null : e.CategoriaCliente.Nombre,
                Vendedor = e.Vendedor,
                NombreZona = e.Vendedor == null ? "" : e.Vendedor.Zona.Nombre,
                Email = e.Email,
                Borrado = e.Borrado,
                EmpleadoHabilitado = e.EmpleadoHabilitado,
                IDFoto = e.User.IDFoto,
                FechaCreacion = e.FechaCreacion
            })
            .OrderBy(x => x.NumeroEmpleado).ToList();

            //obtengo los tipos de documentos identidad
            var tiposDocIdntidad = Context.EmptyTipoDocumentoIdentidadSet
                                    .ToDictionary(x => x.IDTipoDocumentoIdentidad);

            // Every document type is loaded into a dictionary once; rows whose type ID is not
            // found keep TipoDocumentoIdentidad unset.
            resps.ForEach(x =>
            {
                TipoDocumentoIdentidad doci = null;
                tiposDocIdntidad.TryGetValue(x.IDTipoDocumentoIdentidad, out doci);
                if (doci != null)
                {
                    x.TipoDocumentoIdentidad = doci.Nombre;
                }
            });

            // Only the ID and Thumbnail columns are read, in a single query over the distinct
            // photo IDs of the returned employees.
            if (incluirFoto)
            {
                //busco todas las imagenes de los empleados seleccionados
                var idsImagenes = resps.Where(x => x.IDFoto.HasValue)
                                        .Select(x => x.IDFoto)
                                        .Distinct();
                var imagenes = this.Context.EmptyImagenSet
                                .Where(x => idsImagenes.Contains(x.IDImagen))
                                .Select(x => new { x.IDImagen, x.Thumbnail })
                                .ToDictionary(x => x.IDImagen);

                resps.Where(x => x.IDFoto.HasValue)
                    .ToList()
                    .ForEach(x =>
                    {
                        x.Thumbnail = imagenes[x.IDFoto.Value].Thumbnail;
                    });
            }

            return resps;
        }

        /// <summary>
        /// Returns users of the current company whose employee matches the filters, with the user
        /// ID as ID. When nombreUsuario is given it must also match exactly after the starts-with
        /// filter.
        /// </summary>
        public List<VendedorSelectionData> GetVendedoresSucursalByFilter(string nombreUsuario, string nombreApellido, long? idTipoEmpleado, bool soloHabilitados)
        {
            var qUsuario = Context.UsuarioSet.FilterEmpresaAndBorrados(Empresa)
                                 .PropertiesWithORStartsWithUsingLikeIgnoreCase(nombreApellido, "Empleado.Nombre", "Empleado.Apellido")
                                 .PropertyStartsWithUsingLikeIgnoreCase("NombreUsuario",nombreUsuario)
                                 .Where(u => u.Empleado.IDEmpresa == Empresa.ID);

            if (!StringUtils.IsNullOrWhiteSpace(nombreUsuario))
            {
                qUsuario = qUsuario.Where(x => x.NombreUsuario == nombreUsuario);
            }

            if (!(IDsHelper.IsNullOrMenos1(idTipoEmpleado)))
            {
                qUsuario = qUsuario.Where(x => x.Empleado.IDTipoEmpleado == idTipoEmpleado);
            }

            if (soloHabilitados)
            {
                qUsuario = qUsuario.Where(x => x.Empleado.EmpleadoHabilitado == true);
            }

            return qUsuario.Select(u => new VendedorSelectionData()
            {
                ID = u.IDUsuario,
                NombreUsuario = u.NombreUsuario,
                Nombre = u.Empleado.Nombre,
                Apellido = ((ClienteRetail)u.Empleado).Apellido,
                TipoEmpleado = u.Empleado.TipoEmpleado.Nombre,
                NumeroEmpleado = u.Empleado.NumeroEmpleado
            })
            .ToList();
        }

        /// <summary>
        /// A non-null id ignores every other filter, soloHabilitados included. Otherwise numeric
        /// input matches barcode, employee number or user name, and other input matches barcode or
        /// user name. Nombre and apellido are exact comparisons.
        /// </summary>
        public List<UsuarioSelectionData> GetUsuariosByFilters(EntityID<Usuario> id, string nombreUsuarioOrNroEmpleadoOrCodigoBarras, string nombre, string apellido, bool soloHabilitados)
        {
            var qUsuario = Context.UsuarioSet.FilterEmpresaAndBorrados(Empresa)
                .Select(u => u);

            if (id != null)
            {
                qUsuario = qUsuario.Where(x => x.IDUsuario == id.ID);
            }
            else
            {

                if (!StringUtils.IsNullOrWhiteSpace(nombreUsuarioOrNroEmpleadoOrCodigoBarras))
                {
                    long nroEmpleado = 0;
                    if (long.TryParse(nombreUsuarioOrNroEmpleadoOrCodigoBarras, out nroEmpleado))
                    {
                        qUsuario = qUsuario.Where(x => x.CodigoBarras == nombreUsuarioOrNroEmpleadoOrCodigoBarras ||
                                                        x.Empleado.NumeroEmpleado == nroEmpleado || x.NombreUsuario == nombreUsuarioOrNroEmpleadoOrCodigoBarras);
                    }
                    else
                    {
                        qUsuario = qUsuario.Where(x => x.CodigoBarras == nombreUsuarioOrNroEmpleadoOrCodigoBarras ||
                                            x.NombreUsuario == nombreUsuarioOrNroEmpleadoOrCodigoBarras);
                    }
                }

                if (!StringUtils.IsNullOrWhiteSpace(nombre))
                {
                    qUsuario = qUsuario.Where(x => x.Empleado.Nombre == nombre);
                }

                if (!StringUtils.IsNullOrWhiteSpace(apellido))
                {
                    qUsuario = qUsuario.Where(x => x.Empleado.Apellido == apellido);
                }

                if (soloHabilitados)
                {
                    qUsuario = qUsuario.Where(x => x.Empleado.EmpleadoHabilitado == true);
                }
            }

            return qUsuario.Select(u => new UsuarioSelectionData()
            {
                ID = u.IDUsuario,
                NombreUsuario = u.NombreUsuario,
                Nombre = u.Empleado.Nombre,
                Apellido = ((ClienteRetail)u.Empleado).Apellido,
            })
            .ToList();
        }

        /// <summary>
        /// Rejects blank arguments, then accepts the old password if it equals the stored value in
        /// any of four forms: EncryptMD5 of the upper-cased text with either flag, the raw text, or
        /// the raw text compared without case. The new one is stored as EncryptMD5 of its
        /// upper-cased text with the flag true, so later changes accept it in any case.
        /// </summary>
        public void CambiarClaveUsr(string oldPassword, string newPassword)
        {
            if (StringUtils.IsNullOrWhiteSpace(oldPassword))
                throw new BusinessException(Messages.CambioClaveUsr_ClaveViejaVacia, ExceptionType.ERROR);
            if (StringUtils.IsNullOrWhiteSpace(newPassword))
                throw new BusinessException(Messages.CambioClaveUsr_ClaveNuevaVacia, ExceptionType.ERROR);

            var user = Context.EmptyUsuarioSet.Single(x => x.IDUsuario == CallerUser.ID);
            if ((StringUtils.EncryptMD5(oldPassword.ToUpper(), false) != user.Password &&
                    StringUtils.EncryptMD5(oldPassword.ToUpper(), true) != user.Password &&
                    oldPassword != user.Password) &&
                    oldPassword.ToUpper() != user.Password.ToUpper())
                throw new BusinessException(Messages.CambioClaveUsr_ClaveViejaIncorrecta, ExceptionType.ERROR);

            newPassword = StringUtils.EncryptMD5(newPassword.ToUpper(), true);

            // When the hash equals the stored value nothing is tracked or audited. Otherwise audit
            // data is added before the change is applied.
            if (user.Password != newPassword)
            {
                user.StartTracking();
                user.Password = newPassword;
                Context.AddAuditData(user);
                this.Context.ApplyChanges(user);
            }
        }

        /// <summary>
        /// Rejects a user name held by another user, compared without case, then updates the
        /// caller's name and photo. A null image removes the photo and returns the removed one. A
        /// new image is attached, and a different existing image has its fields copied onto the
        /// current photo row. In every other case null is returned.
        /// </summary>
        public Imagen CambiarUsuarioYFoto(string username, Imagen imagen)
        {
            if (Context.EmptyUsuarioSet.Where(x => x.NombreUsuario.ToUpper() == username.ToUpper() && x.IDUsuario != CallerUser.ID).FirstOrDefault() != null)
                throw new BusinessException(StringUtils.FormatString(Messages.Cambio_NombreUsuario, username), ExceptionType.ERROR);

            Usuario user = Context.EmptyUsuarioSet.Include(x => x.Foto).Single(x => x.IDUsuario == CallerUser.ID);
            Imagen fotoAnterior = null;
            user.StartTracking();

            if (user.NombreUsuario != username)
                user.NombreUsuario = username;

            if (imagen == null)
            {
                fotoAnterior = user.Foto;
                user.Foto = null;
            }
            else if (imagen.IsNewEntity())
            {
                user.Foto = imagen;
                Context.ApplyChanges(imagen);
            }
            else if (!imagen.Equals(user.Foto))
            {
                user.Foto.StartTracking();
                user.Foto.Nombre = imagen.Nombre;
                user.Foto.Descripcion = imagen.Descripcion;
                user.Foto.Formato = imagen.Formato;
                user.Foto.Img = imagen.Img;
                user.Foto.Thumbnail = imagen.Thumbnail;
            }

            Context.ApplyChanges(user);

            return fotoAnterior;
        }

        /// <summary>
        /// The latest record by Entrada for that user and branch, or null when there are none.
        /// </summary>
        public EntradaSalida GetUltimoRegistroEntradaSalida(EntityID<Usuario> usuario, EntityID<Sucursal> IDSucursal)
        {
            return GetUltimosRegistrosEntradaSalida(usuario,IDSucursal, 1).FirstOrDefault();
        }

        /// <summary>
        /// Both IDs are required. Records are ordered by Entrada descending, cut to
        /// cantidadRegistros, and loaded with TipoEmpleado.
        /// </summary>
        public List<EntradaSalida> GetUltimosRegistrosEntradaSalida(EntityID<Usuario> usuario, EntityID<Sucursal> IDSucursal, int cantidadRegistros)
        {
            if (usuario == null)
                throw new ArgumentNullException("usuario");
            if (IDSucursal == null)
                throw new ArgumentNullException("IDSucursal");

            var registrosEntradaSalida = this.Context.EntradaSalidaSet
                                                .Include(x => x.TipoEmpleado)
                                                .Where(x => x.IDUsuario == usuario.ID &&
                                                            x.IDSucursal == IDSucursal.ID)
                                                .OrderByDescending(x => x.Entrada)
                                                .Take(cantidadRegistros)
                                                .ToList();

            return registrosEntradaSalida;
        }

        /// <summary>
        /// A null branch or user becomes -1, which the query reads as "any". The date limits are
        /// inclusive and apply to Entrada. Afterwards, users whose Foto is not loaded get it from
        /// one dictionary query over the distinct photo IDs.
        /// </summary>
        public List<EntradaSalida> GetEntradasSalidas(EntityID<Sucursal> sucursal, EntityID<Usuario> usuario, DateTime? fechaDesde, DateTime? fechaHasta, bool soloActivas)
        {
            long idSucursal = sucursal.GetIDOrMenos1IfNull();
            long idUsuario = usuario.GetIDOrMenos1IfNull();

            var qryRegistros = Context.EntradaSalidaSet
                                                .Include(x => x.Usuario.Empleado)
                                                .Include(x => x.TipoEmpleado)
                                                .Where(x => (idSucursal == -1 || x.IDSucursal == idSucursal) &&
                                                            (idUsuario == -1 || x.IDUsuario == idUsuario));

            if (fechaDesde != null)
            {
                qryRegistros = qryRegistros.Where(x => x.Entrada >= fechaDesde);
            }

            if (fechaHasta != null)
            {
                qryRegistros = qryRegistros.Where(x => x.Entrada <= fechaHasta);
            }

            if (soloActivas)
            {
                qryRegistros = qryRegistros.Where(x => x.Salida == null);
            }

            var registrosEntradaSalida = qryRegistros.OrderByDescending(x => x.Entrada).ToList();

            var idsFotos = registrosEntradaSalida.Where(x => x.Usuario.IDFoto != null).Select(x => x.Usuario.IDFoto).Distinct().ToList();
            var fotos = Context.EmptyImagenSet.Where(x => idsFotos.Contains(x.IDImagen)).ToDictionary(x => x.IDImagen);

            registrosEntradaSalida.Where(x => x.Usuario.IDFoto != null).ToList().ForEach(x =>
            {
                if(x.Usuario.Foto == null) 
                    x.Usuario.Foto = fotos[x.Usuario.IDFoto.Value];
            });


            return registrosEntradaSalida;
        }

        /// <summary>
        /// Open records of a branch, for every user and every date.
        /// </summary>
        public List<EntradaSalida> GetEntradasSalidasActivas(EntityID<Sucursal> sucursal)
        {
            return GetEntradasSalidas(sucursal, null, null, null, true);
        }

        /// <summary>
        /// Returns the position of the record in force at fecha: entered at or before it and either
        /// still open or closed at or after it. Both bounds are inclusive, and with several matches
        /// the first returned by the query wins.
        /// </summary>
        public TipoEmpleado GetPuestoEmpleado(EntityID<Usuario> idUsuario, EntityID<Sucursal> IDSucursal, DateTime fecha)
        {
            if (idUsuario == null)
                throw new ArgumentNullException("idEmpleado");
            if (IDSucursal == null)
                throw new ArgumentNullException("IDSucursal");

            return Context.EntradaSalidaSet
                                    .Include(x => x.TipoEmpleado)
                                    .Where(x => x.IDUsuario == idUsuario.ID &&
                                                x.IDSucursal == IDSucursal.ID)
                                    .Where(x => x.Entrada <= fecha &&
                                                (x.Salida == null || fecha <= x.Salida))
                                    .Select(x => x.TipoEmpleado)
                                    .FirstOrDefault();
        }

        /// <summary>
        /// Inserts a clock record after the checks below. An absence is stretched to cover the
        /// whole day of its Entrada, and any salida argument is overwritten for it.
        /// </summary>
        public void SaveEntradaSalida(EntityID<Usuario> usuario, EntityID<Sucursal> sucursal, DateTime entrada, DateTime? salida, EntityID<TipoEmpleado> IDTipoEmpleado, string ComentariosRegistro, bool controlarRegistroAbierto = true)
        {
            if (controlarRegistroAbierto)
            {
                //No permito insertar el registro si el ultimo registro no esta cerrado
                var ultimoRegistro = GetUltimoRegistroEntradaSalida(usuario, sucursal);
                // A still-open last record blocks the insert. Otherwise, unless that record is an
                // absence, the new entry may not start before its Salida. Example: last record
                // 09:00–17:00, a 16:30 entry is rejected and a 17:00 entry is accepted.
                if (ultimoRegistro != null)
                {
                    if (ultimoRegistro.Salida == null)
                        throw new BusinessException(ExceptionsMsgs.EntradaSalida_RegistroPendiente, ExceptionType.ERROR);

                    if (!ultimoRegistro.EsRegistroFalta)
                        if (ultimoRegistro.Salida > entrada)
                        throw new BusinessException(ExceptionsMsgs.EntradaSalida_HoraInvalida, ExceptionType.ERROR);
                }
            }

            // No puede haber un registro de falta que contenga la hora de entrada.
            // Ej: registro de falta (11 a 18) , nuevo registro 15-23
            if (Context.EmptyEntradaSalidaSet.Any(x => x.IDTipoEmpleado == null && x.IDUsuario == usuario.ID && x.Entrada < entrada && entrada < x.Salida.Value))
                throw new BusinessException(ExceptionsMsgs.EntradaSalida_RegistroDeFaltaExistente, ExceptionType.ERROR);

            var registro = new EntradaSalida() { Entrada = entrada, Salida = salida, IDSucursal = sucursal.ID,
                IDUsuario = usuario.ID, ComentariosRegistro = ComentariosRegistro.TrimOrEmpty(), IDTipoEmpleado = IDTipoEmpleado.GetIDOrNull()
            };

            if (registro.EsRegistroFalta)
            {
                registro.Salida = registro.Entrada.GetDateCeiling(); //a las 23:59:59.Ej (25/5/2016 13:05) --> (25/5/2016 23:59:59)
                registro.Entrada = registro.Entrada.GetDateFloor(); // a las 00:00:00 Ej. (25/5/2016 13:05) --> (25/5/2016 00:00:00)
            }

            this.Context.ApplyChanges(registro);
        }

        /// <summary>
        /// Closes an open record. An already closed record or an exit earlier than the entry is
        /// rejected, and an exit equal to the entry is accepted. New comments are trimmed and
        /// appended, with " || " between old and new text only when both are non-blank. Example:
        /// "A" plus "B" gives "A || B".
        /// </summary>
        public void SaveSalida(EntityID<EntradaSalida> registroEntrada, DateTime horaSalida, string ComentariosRegistro)
        {
            if (registroEntrada == null)
                throw new ArgumentNullException("registroEntrada");

            //traigo el registro de la base
            var registroBase = Context.EmptyEntradaSalidaSet.Where(x => x.IDEntradaSalida == registroEntrada.ID)
                                            .FirstOrDefault();
            if (registroBase == null)
                throw new EntityNotFoundException(typeof(EntradaSalida), registroEntrada.ID);

            if (registroBase.Salida != null)
                throw new BusinessException(string.Format(ExceptionsMsgs.EntradaSalida_RegistroCerrado,registroBase.Salida), ExceptionType.ERROR);

            if (registroBase.Entrada > horaSalida)
                throw new BusinessException(ExceptionsMsgs.EntradaSalida_HoraInvalida, ExceptionType.ERROR);

            registroBase.Salida = horaSalida;
            if (registroBase.ComentariosRegistro != null && !StringUtils.IsNullOrWhiteSpace(registroBase.ComentariosRegistro) && !StringUtils.IsNullOrWhiteSpace(ComentariosRegistro))
                registroBase.ComentariosRegistro += " || ";
            if (!StringUtils.IsNullOrWhiteSpace(ComentariosRegistro))
                registroBase.ComentariosRegistro += ComentariosRegistro.Trim();

            this.Context.ApplyChanges(registroBase);
        }

        /// <summary>
        /// Deletes the record; a missing ID raises EntityNotFoundException.
        /// </summary>
        public void EliminarEntradaSalida(EntityID<EntradaSalida> registroEntrada)
        {
            if (registroEntrada == null)
                throw new ArgumentNullException("registroEntrada");

            //traigo el registro de la base
            var registroBase = Context.EmptyEntradaSalidaSet.Where(x => x.IDEntradaSalida == registroEntrada.ID)
                                            .FirstOrDefault();
            if (registroBase == null)
                throw new EntityNotFoundException(typeof(EntradaSalida), registroEntrada.ID);

            Context.DeleteObject(registroBase);
        }

        /// <summary>
        /// Reopens a record by clearing its Salida. This is allowed only for the latest record by
        /// Entrada of that user in that branch.
        /// </summary>
        public void EliminarSalida(EntityID<EntradaSalida> registroSalida)
        {
            if (registroSalida == null)
                throw new ArgumentNullException("registroSalida");

            //traigo el registro de la base
            var registroBase = Context.EmptyEntradaSalidaSet.Where(x => x.IDEntradaSalida == registroSalida.ID)
                                            .FirstOrDefault();
            if (registroBase == null)
                throw new EntityNotFoundException(typeof(EntradaSalida), registroSalida.ID);

            var ultimaSalida = GetUltimoRegistroEntradaSalida(new EntityID<Usuario>(registroBase.IDUsuario), new EntityID<Sucursal>(registroBase.IDSucursal));
            if (ultimaSalida != null && !ultimaSalida.Equals(registroBase))
                throw new BusinessException(ExceptionsMsgs.EntradaSalida_EliminarUltimaSalida, ExceptionType.ERROR);

            registroBase.Salida = null;
        }

        /// <summary>
        /// Returns the employee's position in a branch, which defaults to the manager's Sucursal. A
        /// temporary assignment in force now gives (var, null). Otherwise the result is (null,
        /// fixed assignment or null). Temporary validity bounds are strict, and an open
        /// VigenciaHasta never expires.
        /// </summary>
        internal Tuple<SucursalEmpleadosVar, SucursalEmpleadosFijos> GetPuestoEmpleadoPorDefectoOExcepcionEnSucursal(EntityID<Empleado> empleadoID, Sucursal sucursalOverride = null)
        {
            var now = DateTime.Now;
            if (Sucursal == null && sucursalOverride == null)
                throw new ArgumentNullException("Sucursal");
            if (empleadoID == null)
                throw new ArgumentNullException("empleadoID");

            if (sucursalOverride == null)
                sucursalOverride = Sucursal;

            // me fijo si existe la excepción en la Sucursal
            var empSucVar = Context.SucursalEmpleadosVarSet.Include(x => x.TipoEmpleado)
                                .Where(x => x.IDEmpleado == empleadoID.ID && x.IDSucursal == sucursalOverride.ID && x.VigenciaDesde < now && (x.VigenciaHasta == null || x.VigenciaHasta > now))
                                .FirstOrDefault();

            // si existe, lo traigo
            if (empSucVar != null)
                return new Tuple<SucursalEmpleadosVar, SucursalEmpleadosFijos>(empSucVar, null);

            //si no existe, obtengo el puesto para la Sucursal
            var empSucFijo = Context.SucursalEmpleadosFijosSet.Include(x => x.TipoEmpleado)
                                .Where(x => x.IDEmpleado == empleadoID.ID && x.IDSucursal == sucursalOverride.ID)
                                .FirstOrDefault();

            return new Tuple<SucursalEmpleadosVar, SucursalEmpleadosFijos>(empSucVar, empSucFijo);
        }

        /// <summary>
        /// Marks the authorization as audited by the calling user, storing the comments and the new
        /// state as its integer value.
        /// </summary>
        public void AuditarAutorizacion(EntityID<Autorizacion> autorizacionID, EstadoAuditoriaAutorizacion nuevoEstado, string comentarios)
        {
            var autorizacion = Context.EmptyAutorizacion.FirstOrDefault(x => x.IDAutorizacion == autorizacionID.ID);
            if (autorizacion == null)
                throw new EntityNotFoundException(typeof(Autorizacion), autorizacionID.ID);

            autorizacion.StartTracking();
            autorizacion.IDUsuarioAuditoria = CallerUser.ID;
            autorizacion.ComentariosAuditoria = comentarios;
            autorizacion.EstadoAuditoria = (int)nuevoEstado;

            Context.ApplyChanges(autorizacion);
        }

        #region Fingerprint

        /// <summary>
        /// First compares the template with every stored one, whoever owns it, and rejects it
        /// naming the matching user. Then it updates or creates the single row for this user and
        /// finger number, stored as Base64.
        /// </summary>
        public void SaveFingerPrint(EntityID<Usuario> usuario, byte[] registro, int finger)
        {
            var sameFingerPrintIDUsuario = GetUsuarioByMinutiae(this.Context, registro);
            if (sameFingerPrintIDUsuario != null)
                throw new BusinessException(string.Format(Messages.FingerPrint_YaRegistrada, sameFingerPrintIDUsuario.NombreUsuario), ExceptionType.ERROR);

            var minu = this.Context.UsuarioMinutiaeSet
                                .Where(x => x.IDUsuario == usuario.ID &&
                                            x.NroDedo == finger)
                                .FirstOrDefault();
            if (minu != null)
                minu.Valor = Convert.ToBase64String(registro);
            else
                minu = new UsuarioMinutiae()
                {
                    IDUsuario = usuario.ID,
                    Valor = Convert.ToBase64String(registro),
                    NroDedo = finger
                };


            this.Context.ApplyChanges(minu);
        }

        /// <summary>
        /// A missing row for that user and finger is a no-op.
        /// </summary>
        public void DeleteFingerPrint(EntityID<Usuario> usuario, int finger)
        {
            var minu = this.Context.UsuarioMinutiaeSet
                                .Where(x => x.IDUsuario == usuario.ID &&
                                            x.NroDedo == finger)
                                .FirstOrDefault();
            if (minu == null)
                return;

            this.Context.DeleteObject(minu);
        }

        /// <summary>
        /// Scans stored templates in pages of 25 ordered by IDUsuario and returns the owner of the
        /// first whose score is strictly above 80. The loop stops once a page holds fewer than 25
        /// rows. Example: 60 rows read as 25, 25 and 10, then stop; exactly 50 rows needs a third,
        /// empty page before returning null.
        /// </summary>
        public static Usuario GetUsuarioByMinutiae(MileLioEntities ctx, byte[] minutiae)
        {
            int skip = 0;
            const int take = 25;
            const int minFingerPrintPercentaje = 80;

            int cantidadLeida;
            do
            {
                var minutiaes =
                    ctx.EmptyUsuarioMinutiaeSet
                        .Select(x => new { x.IDUsuario, x.Valor })
                        .OrderBy(x => x.IDUsuario)
                        .Skip(skip)
                        .Take(take)
                        .ToList();

                skip += take;

                foreach (var minutiae2 in minutiaes)
                {
                    var minutiaeAComparar = minutiae2;
                    var minutiae1 = Convert.FromBase64String(minutiaeAComparar.Valor);

                    if (FingerReader.FingerPrintReader.CompareFingerPrints(minutiae, minutiae1) > minFingerPrintPercentaje)
                    {
                        //Si se encontró, traigo el usuario.

                        return ctx.UsuarioSet
                            .Where(u => u.IDUsuario == minutiaeAComparar.IDUsuario)
                            .FirstOrDefault();
                    }
                }

                cantidadLeida = minutiaes.Count();
            }
            while (cantidadLeida >= take);

            return null;
        }

        #endregion
    }
}

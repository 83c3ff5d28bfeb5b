/*
 * Builds search predicates and runs quick searches over retail clients, wholesale clients and
 * employees, and reads loyalty records, updates the email of a client and deletes a client. Each
 * quick-find method hands the generic QuickFind helper five things: the search text, the result
 * limit, an entity set taken from GetContext(qHelper), a filter builder that turns the text into a
 * predicate, and a projection followed by a mapping to a result type. The other methods each open
 * a fresh context with CreateNewContext, dispose it when they finish, and rethrow whatever
 * BLExceptionHandler.HandleException returns for any exception.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using MileLio.Common.BL.Utils;

using MileLio.Entities;
using MileLio.Entities.PresentationModelDefinitions;

using MileLio.Commons.Utils;
using System.Linq.Expressions;
using MileLio.Commons.Exceptions;

using Cliente = MileLio.Entities.Cliente;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Manages access to the common data types from the Common.EDM model.
    /// </summary>
    public partial class CommonFacade
    {
        #region ClientesRetail

        /// <summary>
        /// Strips spaces, hyphens and dots from the search text, then matches it as a prefix of
        /// names, email or company, or exactly against document, phone and tax number fields.
        /// searchText must not be null, since Replace is called on it directly.
        /// </summary>
        Expression<Func<ClienteFinalRetail, bool>> FilterClientesRetailBySearchText(string searchText)
        {
            searchText = searchText.Replace(" ", "").Replace("-", "").Replace(".", "");
            string searchDocumento = searchText;

            // An 8-character text also gets a hyphen before its last character, so "12345678"
            // becomes "1234567-8". Both forms are compared against the stored document with its
            // dots removed, which lets values stored with or without that hyphen match.
            if (searchText.Length == 8)
            {
                searchDocumento = searchText.Insert(7, "-");
            }

            // Name and surname are also tested joined without a space, so "AnaPerez" matches
            // Nombre "Ana" and Apellido "Perez". Stored phone values only lose their spaces, while
            // the search text has also lost its hyphens and dots.
            return x => x.Nombre.StartsWith(searchText) ||
                        x.Apellido.StartsWith(searchText) ||
                        (x.Nombre + x.Apellido).StartsWith(searchText) ||
                        x.Email.StartsWith(searchText) ||
                        x.EmpresaCliente.Replace(" ", "").StartsWith(searchText) ||
                        x.DocumentoIdentidad.Replace(".", "") == searchText ||
                         x.DocumentoIdentidad.Replace(".", "") == searchDocumento ||
                        x.Telefono1.Replace(" ", "") == searchText ||
                        x.Telefono2.Replace(" ", "") == searchText ||
                        x.Celular.Replace(" ", "") == searchText ||
                        x.Fax.Replace(" ", "") == searchText ||
                        x.NumeroRegistroImpositivo == searchText;
        }

        #endregion

        #region ClienteMayorista
        public List<QuickFindClientesMayoristasResult> QuickFindClientesMayoristas(string searchText,
                                                                          int maxResultsCount,
                                                                          QueryHelper qHelper = null)
        {
           

            // In the mapping, Telefono takes Telefono1 unless it is null or empty, and otherwise
            // Telefono2. Rut is filled from NumeroRegistroImpositivo and RazonSocial from
            // EmpresaCliente.
            List<QuickFindClientesMayoristasResult> result =
                QuickFind<ClienteMayorista, QuickFindClientesMayoristasResult>(
                    searchText,
                    maxResultsCount,
                    GetContext(qHelper).EmptyClienteMayoristaSet,
                    FilterClientesMayoristasBySearchText,
                    x => new { x.Codigo, x.Nombre, x.Email, x.Telefono1, x.Telefono2, x.NumeroRegistroImpositivo, x.EmpresaCliente }, // SelectExpression
                    x => new QuickFindClientesMayoristasResult                                       // SelectResult
                    {
                        Codigo = x.Codigo,
                        Nombre = x.Nombre,
                        Email = x.Email,
                        Telefono = !string.IsNullOrEmpty(x.Telefono1) ? x.Telefono1 : x.Telefono2,
                        Rut = x.NumeroRegistroImpositivo,
                        RazonSocial = x.EmpresaCliente,
                    }, qHelper
                );

            return result;
        }

        Expression<Func<ClienteMayorista, bool>> FilterClientesMayoristasBySearchText(string searchText)
        {
            // Only spaces are removed here, unlike the retail filter. Hyphens and dots in the text
            // must therefore match the stored Codigo and tax number exactly.
            searchText = searchText.Replace(" ", "");
          

            return x => x.Nombre.StartsWith(searchText) ||
                        x.Email.StartsWith(searchText) ||
                        x.EmpresaCliente.Replace(" ", "").StartsWith(searchText) ||
                        x.Codigo == searchText ||
                        x.Telefono1.Replace(" ", "") == searchText ||
                        x.Telefono2.Replace(" ", "") == searchText ||
                        x.NumeroRegistroImpositivo == searchText;
        }
        #endregion

        #region Empleados

        public List<QuickFindEmpleadosResult> QuickFindEmpleados(string searchText, int maxResultsCount, QueryHelper qHelper = null)
        {
            // The projection keeps x.User whole so the mapping can read NombreUsuario from it.
            // FullNombre joins name and surname with a single space.
            List<QuickFindEmpleadosResult> result =
                QuickFind<Empleado, QuickFindEmpleadosResult>(
                    searchText,
                    maxResultsCount,
                    GetContext(qHelper).EmptyEmpleadoSet,
                    FilterEmpleadosBySearchText,

                    x => new { x.Nombre, x.Apellido, x.User, x.NumeroEmpleado }, // SelectExpression

                    x => new QuickFindEmpleadosResult                                       // SelectResult
                    {
                        FullNombre = string.Format("{0} {1}", x.Nombre, x.Apellido),
                        NombreUsuario = x.User.NombreUsuario,
                        NumeroEmpleado = x.NumeroEmpleado
                    }, qHelper

                );
            return result;
        }

        Expression<Func<Empleado, bool>> FilterEmpleadosBySearchText(string searchText)
        {
            long searchNumber;
            searchText = searchText.Replace(" ", "");
            // The employee number is compared only when the whole text parses as a long; otherwise
            // isLong is false and that test drops out. For example, "1042" matches employee number
            // 1042 as well as names and user names starting with "1042".
            bool isLong = long.TryParse(searchText, out searchNumber);

            return x => x.Nombre.StartsWith(searchText) ||
                        x.Apellido.StartsWith(searchText) ||
                        (x.Nombre + x.Apellido).StartsWith(searchText) ||
                        x.User.NombreUsuario.StartsWith(searchText) ||
            (isLong && x.NumeroEmpleado == searchNumber);
        }
        #endregion

        #region Fidelizacion

        /// <exception cref="EntityNotFoundException">If cliente not found.</exception>
        /// <exception cref="UnexpectedErrorException"/>
        public List<FidelizacionCliente> GetFidelizacionesCliente(EntityID<Cliente> idCliente)
        {
            try
            {
                using (MileLioEntities _MileLioEntities = CreateNewContext())
                {
                    // The read is delegated to ClienteCommonMgr, built on the new context with the
                    // facade's CallerUser, Empresa and Sucursal. The result is returned from
                    // inside the using block, before the context is disposed.
                    var result = new ClienteCommonMgr(
                                            _MileLioEntities
                                            , CallerUser
                                            , Empresa
                                            , Sucursal)
                                        .GetFidelizacionesCliente(idCliente);
                    return result;
                }
            }
            catch (Exception exception)
            {
                throw BLExceptionHandler.HandleException(exception);
            }
        }
        #endregion

        public void UpdateMailCliente(EntityID<Cliente> idCliente, string email)
        {
            try
            {
                // The null check sits inside the try, so the ArgumentNullException also goes
                // through the exception handler.
                if(idCliente == null)
                {
                    throw new System.ArgumentNullException("idCliente");
                }
                using (MileLioEntities _MileLioEntities = CreateNewContext())
                {
                    // FirstOrDefault yields null when no client has this ID, and that case becomes
                    // an EntityNotFoundException.
                    Cliente cliente = _MileLioEntities._EmptyClienteSet.Where(x => x.IDCliente == idCliente.ID).FirstOrDefault();
                    if (cliente == null)
                    {
                        throw new EntityNotFoundException(typeof(Cliente), idCliente.ID);
                    }
                    // Tracking is started before Email is assigned so that the assignment is
                    // recorded as a change. ApplyChanges then attaches it to the context, and
                    // SaveChanges writes it.
                    cliente.StartTracking();
                    cliente.Email = email;
                    _MileLioEntities.ApplyChanges(cliente);
                    _MileLioEntities.SaveChanges();
                }
            }
            catch (Exception exception)
            {
                throw BLExceptionHandler.HandleException(exception, typeof(Orden).Name);
            }
        }

        #region CRUD

        /// <summary>
        /// Deletes the cliente.
        /// </summary>
        /// <param name="entityID">The entity identifier.</param>
        /// <exception cref="UnexpectedErrorException" />
        /// <exception cref="EntityNotFoundException" />
        public void DeleteCliente(EntityID<Cliente> entityID)
        {
            try
            {
                using (MileLioEntities _MileLioEntities = CreateNewContext())
                {
                    // Deletion is delegated to ClienteCommonMgr, built on the same context and
                    // facade identity. Changes it makes through that context are committed by the
                    // SaveChanges call that follows, before the context is disposed.
                    new ClienteCommonMgr(
                        _MileLioEntities
                        , CallerUser
                        , Empresa
                        , Sucursal)
                        .DeleteCliente(entityID);

                    _MileLioEntities.SaveChanges();
                }
            }
            catch (Exception exception)
            {
                throw BLExceptionHandler.HandleException(exception, typeof(Orden).Name);
            }
        }

        #endregion
        
        
    }
}

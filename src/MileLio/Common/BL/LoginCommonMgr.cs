/*
 * Checks login credentials and login permissions. ValidateUser returns the matching user when the
 * password fits and null otherwise. CheckSalesLogin and CheckManagerLogin each build a
 * SeguridadCommonMgr for the given user and throw a BusinessException when the needed permission
 * is missing. No state is kept between calls; the caller passes the context each time.
 */
using System;
using System.Linq;
using System.Data.Entity;
using MileLio.Entities;

namespace MileLio.Common.BL
{
   public class LoginCommonMgr
    {

       public Usuario ValidateUser(string usuario, string password, MileLioEntities Context)
       {
           // The login text may match either the barcode or the user name, and only users whose
           // employee is enabled are found; if several match, FirstOrDefault takes the first.
           Usuario loggedUser = (from u in Context.UsuarioSet.Include(x=>x.Empleado.Areas)
                                      where (u.CodigoBarras == usuario || u.NombreUsuario == usuario) && u.Empleado.EmpleadoHabilitado 
                                      select u).FirstOrDefault();

            if (loggedUser == null)
            {
                return null;
            }

            // A null password and a null stored password both become "", so a user without a
            // stored password accepts a null or empty input.
            if (password == null)
            {
                password = "";
            }
            string pwd = loggedUser.Password ?? "";


            // Because of the upper-cased comparison, case is ignored, e.g. stored "Abc" accepts
            // "ABC".
            if (pwd.Equals(password) || pwd.ToUpper().Equals(password.ToUpper()))
            {
                return loggedUser;
            }
            else
            {
                return null;
            }
       }

         public void CheckSalesLogin(Usuario usuario,Sucursal sucursal,MileLioEntities Context)
         {
             // The sucursal must not be null, since its Empresa is read here.
             SeguridadCommonMgr manager = new SeguridadCommonMgr(Context, usuario, sucursal.Empresa, sucursal);

             var res = manager.UsuarioTienePermiso(MileLio.Commons.Properties.FuncionesSeguridadCodes.LOGIN_SALES, sucursal);

             if (!res)
             {
                 throw new Commons.Exceptions.BusinessException(String.Format(MileLio.Commons.Properties.Messages.Facade_NoPermiso_EntrarSucursal, sucursal.Nombre), Commons.Exceptions.ExceptionType.ERROR);
             }

         }



         public void CheckManagerLogin(Usuario usuario, Sucursal sucursal, Empresa empresa, MileLioEntities Context)
         {
             SeguridadCommonMgr manager = new SeguridadCommonMgr(Context, usuario, empresa, sucursal);

             // The permission is checked against the sucursal, else the empresa, else the first
             // commercial group; First throws if that set is empty.
             Commons.Interfaces.ISTEntity sec = sucursal ?? empresa ?? Context.EmptyGrupoComercialSet.First() as Commons.Interfaces.ISTEntity;                          

             var res = manager.UsuarioTienePermiso(MileLio.Commons.Properties.FuncionesSeguridadCodes.LOGIN_MANAGER, sec);

             if (!res)
             {
                 // The error names the same scope the permission was checked against.
                 if (sucursal != null)
                 {
                     throw new Commons.Exceptions.BusinessException(String.Format(MileLio.Commons.Properties.Messages.Facade_NoPermiso_EntrarSucursal, sucursal.Nombre), Commons.Exceptions.ExceptionType.ERROR);
                 }
                 else if (empresa != null)
                 {
                     throw new Commons.Exceptions.BusinessException(String.Format(MileLio.Commons.Properties.Messages.Facade_NoPermiso_EntrarEmpresa, empresa.Nombre), Commons.Exceptions.ExceptionType.ERROR);
                 }
                 else
                 {
                     throw new Commons.Exceptions.BusinessException(String.Format(MileLio.Commons.Properties.Messages.Facade_NoPermiso_EntrarGrupoComercial, Context.EmptyGrupoComercialSet.First().Nombre), Commons.Exceptions.ExceptionType.ERROR);
                 }
             }


         }

    }

}

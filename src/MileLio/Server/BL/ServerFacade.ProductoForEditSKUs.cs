using MileLio.Common.BL;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Data.Entity;

namespace MileLio.Server.BL
{
    public partial class ServerFacade : CommonFacade
    {
        #region SKUs

        public ProductoEmpresa GetProductoForEditSKUs(long idProductoEmpresa, QueryHelper qHelper)
        {
            MileLioEntities entities = base.GetContext(qHelper, null, null);
            try
            {
                //Traigo los datos de la empresa para no acceder a la BD en cada consulta
                entities._EmptyCalidadSet.ToList();
                entities._EmptyTalleSet.ToList();
                entities.EmptyUnidadSet.ToList();

                // FirstOrDefault yields null when no row matches, which the check below turns into
                // a not-found error.
                ProductoEmpresa prod = entities.ProductoEmpresaSet.Include(x => x.Producto.UnidadGestion).Where(x => x.IDProductoEmpresa == idProductoEmpresa).FirstOrDefault();

                if (prod == null)
                    throw new EntityNotFoundException(typeof(ProductoEmpresa), idProductoEmpresa);

                //cargo talles del producto para que no dé null reference
                entities.TalleriaProductoSet.Where(x => x.IDTalleria == prod.Producto.IDTalleria).Include(x => x.Talles).ToList();

                entities.LoadProperty(prod, x => x.SKUsEmpresa);

                //la query abajo es para traer SKUsEmpesa y sus cosas así no le llego fijo (levanta el cache de ef)
                List<long> idsSKUs = prod.SKUsEmpresa.Select(x => x.IDSKU).ToList();
                List<long> idsSKUEmpresa = prod.SKUsEmpresa.Select(x => x.IDSKUEmpresa).ToList();
                // The result is discarded on purpose: materializing these rows into the same
                // context lets Entity Framework attach barcodes, cost and properties to each
                // SKUEmpresa already in prod.SKUsEmpresa.
                entities._SKUEmpresaSet.Include(x => x.CodigosBarras).Include(x => x.Costo).Include(x => x.Propiedades).Where(x => idsSKUEmpresa.Contains(x.IDSKUEmpresa)).ToList();

                //aseguro el cache de SKUEmpresa
                //el ToList al final en vez de en el entities de arriba es positivo porque ayuda a que traiga todos los
                //SKUs de todos los SKUEmpresa, y si lo hiciera en la query de arriba terminaría haciendo un join con SKUEmpresa repetiendo cosas
                entities._EmptySKUSet.Include(x => x.Valores).Where(x => idsSKUs.Contains(x.IDSKU)).ToList();

                // The null check is needed before reading .Value, because only supplier prices
                // tied to one of these SKUEmpresa ids are wanted.
                entities.PrecioProveedorSet.Include(x => x.Proveedor).Where(x => x.IDSKUEmpresa != null && idsSKUEmpresa.Contains(x.IDSKUEmpresa.Value)).ToList();
                entities.PrecioCompetenciaSet.Where(x => x.IDSKUEmpresa != null && idsSKUEmpresa.Contains(x.IDSKUEmpresa.Value)).ToList();

                // Components are matched by IDCompuesto, so each SKUEmpresa here is loaded as the
                // composite item.
                entities.EmptySKUComponenteSet.Include(x => x.Componente.CodigosBarras).Include(x => x.Componente.SKU.Producto).Where(x => idsSKUEmpresa.Contains(x.IDCompuesto)).ToList();

                return prod;
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                // Anything the caller reads from prod must be loaded before this point, since a
                // disposed context can no longer lazy-load it.
                DisposeIfNeeded(qHelper, entities);
            }
        }
        #endregion
    }
}

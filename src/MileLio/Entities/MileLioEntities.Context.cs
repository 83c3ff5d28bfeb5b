/*
 * Adds overridable query methods and thin wrappers over ObjectContext members to MileLioEntities.
 * Each Get method returns the cached query of the matching property as IQueryable. Because
 * ObjectQuery already implements IQueryable, AsQueryable hands back that same query object, and
 * nothing runs against the store until it is enumerated. The wrappers forward to the base context
 * or its connection. Because they are virtual, a subclass can replace them for calls made through
 * a MileLioEntities reference.
 */
namespace MileLio.Entities
{
    using System.Linq;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.EntityClient;
    
    public partial class MileLioEntities : ObjectContext
    {
    	#region Metodos de consulta
    
        public virtual IQueryable<OrdenWebLinea> GetEmptyOrdenWebLineaSet()
        {
            return this.EmptyOrdenWebLineaSet.AsQueryable();
        }
    
        public virtual IQueryable<OrdenWeb> GetEmptyOrdenWebSet()
        {
            return this.EmptyOrdenWebSet.AsQueryable();
        }
    
        public virtual IQueryable<SKUEmpresa> GetEmptySKUEmpresaSet()
        {
            return this.EmptySKUEmpresaSet.AsQueryable();
        }
    
        public virtual IQueryable<Remito> GetEmptyRemitoSet()
        {
            return this.EmptyRemitoSet.AsQueryable();
        }
    
        public virtual IQueryable<Deposito> GetEmptyDepositoSet()
        {
            return this.EmptyDepositoSet.AsQueryable();
        }
    
        /// <summary>
        /// Reads the _EmptyDepositoSet property rather than EmptyDepositoSet, so it returns
        /// whatever that separately cached query selects.
        /// </summary>
        public virtual IQueryable<Deposito> Get_EmptyDepositoSet()
        {
            return this._EmptyDepositoSet.AsQueryable();
        }
    
        public virtual IQueryable<Sucursal> GetEmptySucursalSet()
        {
            return this.EmptySucursalSet.AsQueryable();
        }
    
        public virtual IQueryable<DepositoUbicacion> GetEmptyDepositoUbicacionSet()
        {
            return this.EmptyDepositoUbicacionSet.AsQueryable();
        }
    
        public virtual IQueryable<TipoDocumento> GetEmptyTipoDocumentoSet()
        {
            return this.EmptyTipoDocumentoSet.AsQueryable();
        }
    
        public virtual IQueryable<RemitoLinea> GetEmptyRemitoLineaSet()
        {
            return this.EmptyRemitoLineaSet.AsQueryable();
        }
    
        public virtual IQueryable<Factura> GetEmptyFacturaSet()
        {
            return this.EmptyFacturaSet.AsQueryable();
        }
    
        public virtual IQueryable<FacturaLinea> GetEmptyFacturaLineaSet()
        {
            return this.EmptyFacturaLineaSet.AsQueryable();
        }
    
        public virtual IQueryable<SKUEmpresaUbicacion> GetEmptySKUEmpresaUbicacionSet()
        {
            return this.EmptySKUEmpresaUbicacionSet.AsQueryable();
        }
    
        public virtual IQueryable<Pedido> GetEmptyPedidoSet()
        {
            return this.EmptyPedidoSet.AsQueryable();
        }
    
        public virtual IQueryable<Notificacion> GetEmptyNotificacionSet()
        {
            return this.EmptyNotificacionSet.AsQueryable();
        }
    
        public virtual IQueryable<MovimientoStock> GetEmptyMovimientoStockSet()
        {
            return this.EmptyMovimientoStockSet.AsQueryable();
        }
    
        public virtual IQueryable<OrdenEntregaParcialSKU> GetEmptyOrdenEntregaParcialSKUSet()
        {
            return this.EmptyOrdenEntregaParcialSKUSet.AsQueryable();
        }
    
        public virtual IQueryable<OrdenSKU> GetEmptyOrdenSKUSet()
        {
            return this.EmptyOrdenSKUSet.AsQueryable();
        }
    
    	#endregion
    
    	#region Metodos de redefinidos
    
        /// <summary>
        /// Declared virtual without override, so this member hides the base member. A derived class
        /// can intercept only calls made through a MileLioEntities reference; calls through an
        /// ObjectContext reference reach the base directly.
        /// </summary>
        public virtual void DeleteObject(object entity)
        {
            base.DeleteObject(entity);
        }
    
        public virtual int SaveChanges()
        {
            // The base SaveChanges raises SavingChanges first, so the OnSavingChanges handler
            // attached in OnContextCreated runs before anything is written. The return value is
            // the number of state entries written.
            return base.SaveChanges();
        }
    
        public virtual System.Data.Common.DbConnection GetConnection()
        {
            // Returns the connection the context itself uses for its commands.
            return this.Connection;
        }

        public virtual System.Data.Common.DbTransaction BeginTransaction()
        {
            // The transaction is begun on the context's connection, which this method does not
            // open. The caller owns the returned transaction and must commit or roll it back.
            return this.Connection.BeginTransaction();
        }
    	#endregion
    }
}

/*
 * Builds the object context for the MileLio entity model. Three constructors choose the connection
 * source, and all of them run one setup routine that fixes the context options and attaches the
 * materialization and save hooks. A set of read-only properties then exposes one ObjectQuery per
 * entity set. Each property builds its query on first access with CreateObjectSet, optionally
 * adding Include paths for eager loading and an Entity SQL filter on Borrado, and keeps it in its
 * own private field for the life of the context. Several properties read the same entity set but
 * differ in filter and includes, so the caller picks the variant by choosing the property.
 */
namespace MileLio.Entities
{
    using System.Data;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Data.Entity.Core.EntityClient;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public partial class MileLioEntities : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new MileLioEntities object using the connection string found in the 'MileLioEntities' section of the application configuration file.
        /// </summary>
        public MileLioEntities() : base("name=MileLioEntities", "MileLioEntities")
        {
            // Every constructor ends in Initialize, so the options and event hooks are the same
            // whatever the connection source. "name=MileLioEntities" makes EF look up the
            // connection string of that name in the configuration file. The second base argument
            // sets the default container that entity set names such as "AreaSet" are resolved
            // against.
            this.Initialize();
        }
    
        /// <summary>
        /// Initialize a new MileLioEntities object.
        /// </summary>
        public MileLioEntities(string connectionString) : base(connectionString, "MileLioEntities")
        {
            // The string is passed to the base as given, so it may be a full entity connection
            // string or a "name=" reference. The default container stays MileLioEntities either
            // way, so the set names used below still resolve.
            this.Initialize();
        }
    
        /// <summary>
        /// Initialize a new MileLioEntities object.
        /// </summary>
        public MileLioEntities(EntityConnection connection) : base(connection, "MileLioEntities")
        {
            // With an existing EntityConnection, Initialize still runs, so this path gets the same
            // timeout, options and hooks as the other two constructors.
            this.Initialize();
        }
    
        /// <summary>
        /// Applies the settings and hooks in a fixed order before any query can run: options first,
        /// then the ObjectMaterialized subscription, then OnContextCreated. It runs once per
        /// constructor call, so each context instance subscribes each handler here once.
        /// </summary>
        private void Initialize()
        {
            // Entities are materialized as their own types rather than as runtime proxies.
            // HandleObjectMaterialized therefore receives the plain entity instance, which it
            // casts and registers.
            this.ContextOptions.ProxyCreationEnabled = false;
            // Lazy loading is still switched on. The Include paths in the set properties below
            // eager-load their listed navigations within the same query, whatever this flag says.
            this.ContextOptions.LazyLoadingEnabled = true;
    		// ObjectContext.CommandTimeout is in seconds, so a store command issued by this
    		// context may run for up to two minutes before timing out, in place of the provider
    		// default.
    		this.CommandTimeout = 120;
            // Subscribed before any query can run, so every entity this context materializes
            // passes through HandleObjectMaterialized, including entities brought in by Include
            // paths.
            this.ObjectMaterialized += HandleObjectMaterialized;
            // Runs last, after the options are set and the materialization hook is attached.
            this.OnContextCreated();
        }
    
        /// <summary>
        /// EF calls this for each entity it creates from query results. Every entity is first
        /// registered with this context through ContextExtensions.Register, whatever its type. Only
        /// entities implementing IObjectWithChangeTracker then go on to the tracker work and
        /// StoreReferenceKeyValues.
        /// </summary>
        private void HandleObjectMaterialized(object sender, ObjectMaterializedEventArgs e)
        {
            ContextExtensions.Register(e.Entity, this);
            // The as-cast yields null for entity types without the interface, and those entities
            // skip the rest of the handler after registration.
            IObjectWithChangeTracker entityWithChangeTracker = e.Entity as IObjectWithChangeTracker;
            if (entityWithChangeTracker != null)
            {
                // The current ChangeTrackingEnabled value is captured first. Whatever
                // MarkAsUnchanged does to the flag, the finally block puts back the value the
                // entity had when it arrived.
                bool originalValue = entityWithChangeTracker.ChangeTracker.ChangeTrackingEnabled;
                try
                {
                    // If this throws, the finally block still restores the flag, and the exception
                    // leaves the handler before StoreReferenceKeyValues runs.
                    entityWithChangeTracker.MarkAsUnchanged();
                }
                finally
                {
                    entityWithChangeTracker.ChangeTracker.ChangeTrackingEnabled = originalValue;
                }
                // Reached only when MarkAsUnchanged returned normally, and by then the entity's
                // change-tracking flag has been restored to its captured value.
                this.StoreReferenceKeyValues(entityWithChangeTracker);
            }
        }
    
        /// <summary>
        /// Called once from Initialize. The base SaveChanges raises the SavingChanges event, so the
        /// handler added here also runs when a caller goes through the SaveChanges wrapper in the
        /// other part of this class.
        /// </summary>
        private void OnContextCreated()
        {
            this.SavingChanges += this.OnSavingChanges;
    		this.EnablePlanCaching();
        }
    
        #endregion
        #region ObjectSet Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<AdelantoSueldo> EmptyAdelantoSueldoSet
        {
            // The field is null only until the first get. The query built then is stored, and the
            // same instance is returned on every later get on this context. This variant has no
            // Include and no filter.
            get
            {
                if ((_empty_adelantoSueldoSet == null))
                {
                    _empty_adelantoSueldoSet = CreateObjectSet<AdelantoSueldo>("AdelantoSueldoSet");
                }
                return _empty_adelantoSueldoSet;
            }
        }
        /// <summary>
        /// Backing cache for EmptyAdelantoSueldoSet. It is set once per context and never reset in
        /// this class.
        /// </summary>
        private ObjectQuery<AdelantoSueldo> _empty_adelantoSueldoSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<AdelantoSueldo> AdelantoSueldoSet
        {
            get
            {
                if ((_adelantoSueldoSet == null))
                {
                    // Include returns a new query, so the chain builds one query that eager-loads
                    // SucursalEmision and Usuario with each AdelantoSueldo. The result of the
                    // whole chain is what gets cached.
                    _adelantoSueldoSet = CreateObjectSet<AdelantoSueldo>("AdelantoSueldoSet").Include("SucursalEmision").Include("Usuario");
                }
                return _adelantoSueldoSet;
            }
        }
        private ObjectQuery<AdelantoSueldo> _adelantoSueldoSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Area> EmptyAreaSet
        {
            get
            {
                if ((_empty_areaSet == null))
                {
                    // Where returns a new query rather than changing the set, so the result has to
                    // be assigned back. Without the second assignment, the cached query would be
                    // the unfiltered set.
                    _empty_areaSet = CreateObjectSet<Area>("AreaSet");
    
                    // The predicate is Entity SQL over the alias it, so only Area rows with
                    // Borrado false come back. It is plain text, so the compiler does not check
                    // the property name.
                    _empty_areaSet = _empty_areaSet.Where("it.Borrado = false");
                }
                return _empty_areaSet;
            }
        }
        private ObjectQuery<Area> _empty_areaSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Area> AreaSet
        {
            get
            {
                if ((_areaSet == null))
                {
                    _areaSet = CreateObjectSet<Area>("AreaSet");
                    // AreaSet and EmptyAreaSet build the same filtered query with no Include. For
                    // example, with three Area rows of which one has Borrado true, both return two
                    // rows, while _AreaSet and _EmptyAreaSet return all three.
                    _areaSet = _areaSet.Where("it.Borrado = false");
                }
                return _areaSet;
            }
        }
        private ObjectQuery<Area> _areaSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Area> _AreaSet
        {
            get
            {
                if ((_areaSet1 == null))
                {
                    // Same entity set as AreaSet but without the Borrado filter, and cached in its
                    // own field. An Area read through both properties resolves to one tracked
                    // instance, because both queries run in this context and are matched by key.
                    _areaSet1 = CreateObjectSet<Area>("AreaSet");
                }
                return _areaSet1;
            }
        }
        /// <summary>
        /// Separate cache from _areaSet, so a change to one of the Area properties does not affect
        /// the others.
        /// </summary>
        private ObjectQuery<Area> _areaSet1;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Area> _EmptyAreaSet
        {
            get
            {
                if ((_areaSet2 == null))
                {
                    // Unfiltered and without includes, this builds the same query as _AreaSet,
                    // only under a different property and field.
                    _areaSet2 = CreateObjectSet<Area>("AreaSet");
                }
                return _areaSet2;
            }
        }
        private ObjectQuery<Area> _areaSet2;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ArqueoCaja> EmptyArqueoCajaSet
        {
            get
            {
                if ((_empty_arqueoCajaSet == null))
                {
                    // No Include and no filter: ArqueoCaja rows come back without their
                    // navigations loaded by this query.
                    _empty_arqueoCajaSet = CreateObjectSet<ArqueoCaja>("ArqueoCajaSet");
                }
                return _empty_arqueoCajaSet;
            }
        }
        private ObjectQuery<ArqueoCaja> _empty_arqueoCajaSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ArqueoCaja> ArqueoCajaSet
        {
            get
            {
                if ((_arqueoCajaSet == null))
                {
                    // Four navigations are loaded in one query: Caja, Usuario, AperturaCaja and
                    // UsuarioAuditoria. Each path must name a navigation property of ArqueoCaja,
                    // and the strings are not checked by the compiler.
                    _arqueoCajaSet = CreateObjectSet<ArqueoCaja>("ArqueoCajaSet").Include("Caja").Include("Usuario").Include("AperturaCaja").Include("UsuarioAuditoria");
                }
                return _arqueoCajaSet;
            }
        }
        private ObjectQuery<ArqueoCaja> _arqueoCajaSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ArqueoValorCaja> EmptyArqueoValorCajaSet
        {
            get
            {
                if ((_empty_arqueoValorCajaSet == null))
                {
                    // The plain counterpart of ArqueoValorCajaSet, reading the same rows without
                    // the six eager-loaded navigations.
                    _empty_arqueoValorCajaSet = CreateObjectSet<ArqueoValorCaja>("ArqueoValorCajaSet");
                }
                return _empty_arqueoValorCajaSet;
            }
        }
        private ObjectQuery<ArqueoValorCaja> _empty_arqueoValorCajaSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ArqueoValorCaja> ArqueoValorCajaSet
        {
            get
            {
                if ((_arqueoValorCajaSet == null))
                {
                    // Six Include paths load ArqueoCaja, TipoMedioPago, Moneda, PlanPagos,
                    // TipoMovCajaManual and TipoDocVale with each row. Each added path adds to the
                    // SQL generated for every query built on this property.
                    _arqueoValorCajaSet = CreateObjectSet<ArqueoValorCaja>("ArqueoValorCajaSet").Include("ArqueoCaja").Include("TipoMedioPago").Include("Moneda").Include("PlanPagos").Include("TipoMovCajaManual").Include("TipoDocVale");
                }
                return _arqueoValorCajaSet;
            }
        }
        private ObjectQuery<ArqueoValorCaja> _arqueoValorCajaSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<AsuntoCliente> EmptyAsuntoClienteSet
        {
            get
            {
                if ((_empty_asuntoClienteSet == null))
                {
                    // Reads AsuntoCliente rows with none of the eight navigations that
                    // AsuntoClienteSet loads.
                    _empty_asuntoClienteSet = CreateObjectSet<AsuntoCliente>("AsuntoClienteSet");
                }
                return _empty_asuntoClienteSet;
            }
        }
        private ObjectQuery<AsuntoCliente> _empty_asuntoClienteSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<AsuntoCliente> AsuntoClienteSet
        {
            get
            {
                if ((_asuntoClienteSet == null))
                {
                    // Eight Include paths, the most of any property in this part of the class.
                    // Every AsuntoCliente read through this property, and every query composed on
                    // top of it, arrives with all eight navigations loaded.
                    _asuntoClienteSet = CreateObjectSet<AsuntoCliente>("AsuntoClienteSet").Include("Area").Include("TipoAsuntoCliente").Include("UnidadFisica").Include("Cliente").Include("Factura").Include("SKUEmpresa").Include("Sucursal").Include("UsuarioResponsable");
                }
                return _asuntoClienteSet;
            }
        }
        private ObjectQuery<AsuntoCliente> _asuntoClienteSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<AsuntoClienteEvento> EmptyAsuntoClienteEventoSet
        {
            get
            {
                if ((_empty_asuntoClienteEventoSet == null))
                {
                    _empty_asuntoClienteEventoSet = CreateObjectSet<AsuntoClienteEvento>("AsuntoClienteEventoSet");
                }
                return _empty_asuntoClienteEventoSet;
            }
        }
        private ObjectQuery<AsuntoClienteEvento> _empty_asuntoClienteEventoSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<AsuntoClienteEvento> AsuntoClienteEventoSet
        {
            get
            {
                if ((_asuntoClienteEventoSet == null))
                {
                    // Loads the parent AsuntoCliente and the Usuario with each event. The parent's
                    // own eight navigations are not loaded, because these paths go one level deep.
                    _asuntoClienteEventoSet = CreateObjectSet<AsuntoClienteEvento>("AsuntoClienteEventoSet").Include("AsuntoCliente").Include("Usuario");
                }
                return _asuntoClienteEventoSet;
            }
        }
        private ObjectQuery<AsuntoClienteEvento> _asuntoClienteEventoSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Banco> EmptyBancoSet
        {
            get
            {
                if ((_empty_bancoSet == null))
                {
                    // Banco has four variants: EmptyBancoSet filters without Include, BancoSet
                    // filters and loads Pais, _BancoSet loads Pais without the filter, and
                    // _EmptyBancoSet has neither.
                    _empty_bancoSet = CreateObjectSet<Banco>("BancoSet");
    
                    _empty_bancoSet = _empty_bancoSet.Where("it.Borrado = false");
                }
                return _empty_bancoSet;
            }
        }
        private ObjectQuery<Banco> _empty_bancoSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Banco> BancoSet
        {
            get
            {
                if ((_bancoSet == null))
                {
                    // Include is applied before Where. The filtered query keeps the Pais span, so
                    // each Banco with Borrado false arrives with its Pais loaded.
                    _bancoSet = CreateObjectSet<Banco>("BancoSet").Include("Pais");
                    _bancoSet = _bancoSet.Where("it.Borrado = false");
                }
                return _bancoSet;
            }
        }
        private ObjectQuery<Banco> _bancoSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Banco> _BancoSet
        {
            get
            {
                if ((_bancoSet1 == null))
                {
                    // Loads Pais like BancoSet but keeps Banco rows whose Borrado is true.
                    _bancoSet1 = CreateObjectSet<Banco>("BancoSet").Include("Pais");
                }
                return _bancoSet1;
            }
        }
        private ObjectQuery<Banco> _bancoSet1;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Banco> _EmptyBancoSet
        {
            get
            {
                if ((_bancoSet2 == null))
                {
                    // The widest Banco query by rows and the narrowest by data: every Banco, with
                    // no navigation loaded.
                    _bancoSet2 = CreateObjectSet<Banco>("BancoSet");
                }
                return _bancoSet2;
            }
        }
        private ObjectQuery<Banco> _bancoSet2;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Caja> EmptyCajaSet
        {
            get
            {
                if ((_empty_cajaSet == null))
                {
                    // Filtered on Borrado but without the Sucursal and CajaADondeRemesa
                    // navigations that CajaSet loads.
                    _empty_cajaSet = CreateObjectSet<Caja>("CajaSet");
    
                    _empty_cajaSet = _empty_cajaSet.Where("it.Borrado = false");
                }
                return _empty_cajaSet;
            }
        }
        private ObjectQuery<Caja> _empty_cajaSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Caja> CajaSet
        {
            get
            {
                if ((_cajaSet == null))
                {
                    // The Borrado filter applies only to the root Caja rows. An included
                    // CajaADondeRemesa is loaded even when that related Caja itself has Borrado
                    // true.
                    _cajaSet = CreateObjectSet<Caja>("CajaSet").Include("Sucursal").Include("CajaADondeRemesa");
                    _cajaSet = _cajaSet.Where("it.Borrado = false");
                }
                return _cajaSet;
            }
        }
        private ObjectQuery<Caja> _cajaSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Caja> _CajaSet
        {
            get
            {
                if ((_cajaSet1 == null))
                {
                    // Same includes as CajaSet, but Caja rows with Borrado true are returned as
                    // well.
                    _cajaSet1 = CreateObjectSet<Caja>("CajaSet").Include("Sucursal").Include("CajaADondeRemesa");
                }
                return _cajaSet1;
            }
        }
        private ObjectQuery<Caja> _cajaSet1;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Caja> _EmptyCajaSet
        {
            get
            {
                if ((_cajaSet2 == null))
                {
                    // Every Caja row, with no navigations loaded.
                    _cajaSet2 = CreateObjectSet<Caja>("CajaSet");
                }
                return _cajaSet2;
            }
        }
        private ObjectQuery<Caja> _cajaSet2;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Calidad> EmptyCalidadSet
        {
            get
            {
                if ((_empty_calidadSet == null))
                {
                    // Calidad has no Include in any variant, so EmptyCalidadSet and CalidadSet
                    // build the same filtered query.
                    _empty_calidadSet = CreateObjectSet<Calidad>("CalidadSet");
    
                    _empty_calidadSet = _empty_calidadSet.Where("it.Borrado = false");
                }
                return _empty_calidadSet;
            }
        }
        private ObjectQuery<Calidad> _empty_calidadSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Calidad> CalidadSet
        {
            get
            {
                if ((_calidadSet == null))
                {
                    // Reassigned after Where for the same reason as in AreaSet. Dropping the
                    // second line would cache the unfiltered set.
                    _calidadSet = CreateObjectSet<Calidad>("CalidadSet");
                    _calidadSet = _calidadSet.Where("it.Borrado = false");
                }
                return _calidadSet;
            }
        }
        private ObjectQuery<Calidad> _calidadSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Calidad> _CalidadSet
        {
            get
            {
                if ((_calidadSet1 == null))
                {
                    // Unfiltered, so Calidad rows with Borrado true appear here. _EmptyCalidadSet
                    // builds the same query in its own field.
                    _calidadSet1 = CreateObjectSet<Calidad>("CalidadSet");
                }
                return _calidadSet1;
            }
        }
        private ObjectQuery<Calidad> _calidadSet1;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Calidad> _EmptyCalidadSet
        {
            get
            {
                if ((_calidadSet2 == null))
                {
                    // Identical query to _CalidadSet, cached separately.
                    _calidadSet2 = CreateObjectSet<Calidad>("CalidadSet");
                }
                return _calidadSet2;
            }
        }
        private ObjectQuery<Calidad> _calidadSet2;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CampanaPublicitaria> EmptyCampanaPublicitariaSet
        {
            get
            {
                if ((_empty_campanaPublicitariaSet == null))
                {
                    // Follows the Calidad pattern: filtered, with no Include, and the same as
                    // CampanaPublicitariaSet.
                    _empty_campanaPublicitariaSet = CreateObjectSet<CampanaPublicitaria>("CampanaPublicitariaSet");
    
                    _empty_campanaPublicitariaSet = _empty_campanaPublicitariaSet.Where("it.Borrado = false");
                }
                return _empty_campanaPublicitariaSet;
            }
        }
        private ObjectQuery<CampanaPublicitaria> _empty_campanaPublicitariaSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CampanaPublicitaria> CampanaPublicitariaSet
        {
            get
            {
                if ((_campanaPublicitariaSet == null))
                {
                    // The Where result replaces the field value before the getter returns, so the
                    // first caller already receives the filtered query.
                    _campanaPublicitariaSet = CreateObjectSet<CampanaPublicitaria>("CampanaPublicitariaSet");
                    _campanaPublicitariaSet = _campanaPublicitariaSet.Where("it.Borrado = false");
                }
                return _campanaPublicitariaSet;
            }
        }
        private ObjectQuery<CampanaPublicitaria> _campanaPublicitariaSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CampanaPublicitaria> _CampanaPublicitariaSet
        {
            get
            {
                if ((_campanaPublicitariaSet1 == null))
                {
                    // Returns CampanaPublicitaria rows whatever their Borrado value.
                    _campanaPublicitariaSet1 = CreateObjectSet<CampanaPublicitaria>("CampanaPublicitariaSet");
                }
                return _campanaPublicitariaSet1;
            }
        }
        private ObjectQuery<CampanaPublicitaria> _campanaPublicitariaSet1;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CampanaPublicitaria> _EmptyCampanaPublicitariaSet
        {
            get
            {
                if ((_campanaPublicitariaSet2 == null))
                {
                    // Same unfiltered query as _CampanaPublicitariaSet, held in a separate field.
                    _campanaPublicitariaSet2 = CreateObjectSet<CampanaPublicitaria>("CampanaPublicitariaSet");
                }
                return _campanaPublicitariaSet2;
            }
        }
        private ObjectQuery<CampanaPublicitaria> _campanaPublicitariaSet2;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Carton> EmptyCartonSet
        {
            get
            {
                if ((_empty_cartonSet == null))
                {
                    // Carton rows only. DepositoUbicacion, Remito and TipoCarton stay unloaded by
                    // this query.
                    _empty_cartonSet = CreateObjectSet<Carton>("CartonSet");
                }
                return _empty_cartonSet;
            }
        }
        private ObjectQuery<Carton> _empty_cartonSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Carton> CartonSet
        {
            get
            {
                if ((_cartonSet == null))
                {
                    // Loads the three navigations DepositoUbicacion, Remito and TipoCarton with
                    // each Carton. No Borrado filter exists for this set in either variant.
                    _cartonSet = CreateObjectSet<Carton>("CartonSet").Include("DepositoUbicacion").Include("Remito").Include("TipoCarton");
                }
                return _cartonSet;
            }
        }
        private ObjectQuery<Carton> _cartonSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CartonSKU> EmptyCartonSKUSet
        {
            get
            {
                if ((_empty_cartonSKUSet == null))
                {
                    // CartonSKU rows without their Carton or SKUEmpresa.
                    _empty_cartonSKUSet = CreateObjectSet<CartonSKU>("CartonSKUSet");
                }
                return _empty_cartonSKUSet;
            }
        }
        private ObjectQuery<CartonSKU> _empty_cartonSKUSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CartonSKU> CartonSKUSet
        {
            get
            {
                if ((_cartonSKUSet == null))
                {
                    // Loads the owning Carton and the SKUEmpresa with each CartonSKU row, but not
                    // the Carton's own navigations.
                    _cartonSKUSet = CreateObjectSet<CartonSKU>("CartonSKUSet").Include("Carton").Include("SKUEmpresa");
                }
                return _cartonSKUSet;
            }
        }
        private ObjectQuery<CartonSKU> _cartonSKUSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CartonSKUUF> EmptyCartonSKUUFSet
        {
            get
            {
                if ((_empty_cartonSKUUFSet == null))
                {
                    // CartonSKUUF rows without their CartonSKU or UnidadFisica.
                    _empty_cartonSKUUFSet = CreateObjectSet<CartonSKUUF>("CartonSKUUFSet");
                }
                return _empty_cartonSKUUFSet;
            }
        }
        private ObjectQuery<CartonSKUUF> _empty_cartonSKUUFSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CartonSKUUF> CartonSKUUFSet
        {
            get
            {
                if ((_cartonSKUUFSet == null))
                {
                    // The paths load one level only: CartonSKU and UnidadFisica come with each
                    // row, but the CartonSKU's own Carton would need the dotted path
                    // "CartonSKU.Carton".
                    _cartonSKUUFSet = CreateObjectSet<CartonSKUUF>("CartonSKUUFSet").Include("CartonSKU").Include("UnidadFisica");
                }
                return _cartonSKUUFSet;
            }
        }
        private ObjectQuery<CartonSKUUF> _cartonSKUUFSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CategoriaClienteRetail> EmptyCategoriaClienteRetailSet
        {
            get
            {
                if ((_empty_categoriaClienteRetailSet == null))
                {
                    // Filtered on Borrado without loading ListaPrecio.
                    _empty_categoriaClienteRetailSet = CreateObjectSet<CategoriaClienteRetail>("CategoriaClienteRetailSet");
    
                    _empty_categoriaClienteRetailSet = _empty_categoriaClienteRetailSet.Where("it.Borrado = false");
                }
                return _empty_categoriaClienteRetailSet;
            }
        }
        private ObjectQuery<CategoriaClienteRetail> _empty_categoriaClienteRetailSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CategoriaClienteRetail> CategoriaClienteRetailSet
        {
            get
            {
                if ((_categoriaClienteRetailSet == null))
                {
                    // ListaPrecio is included before the Borrado filter is composed, and the
                    // filter keeps that span.
                    _categoriaClienteRetailSet = CreateObjectSet<CategoriaClienteRetail>("CategoriaClienteRetailSet").Include("ListaPrecio");
                    _categoriaClienteRetailSet = _categoriaClienteRetailSet.Where("it.Borrado = false");
                }
                return _categoriaClienteRetailSet;
            }
        }
        private ObjectQuery<CategoriaClienteRetail> _categoriaClienteRetailSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CategoriaClienteRetail> _CategoriaClienteRetailSet
        {
            get
            {
                if ((_categoriaClienteRetailSet1 == null))
                {
                    // Same ListaPrecio include as CategoriaClienteRetailSet, without the Borrado
                    // filter.
                    _categoriaClienteRetailSet1 = CreateObjectSet<CategoriaClienteRetail>("CategoriaClienteRetailSet").Include("ListaPrecio");
                }
                return _categoriaClienteRetailSet1;
            }
        }
        private ObjectQuery<CategoriaClienteRetail> _categoriaClienteRetailSet1;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CategoriaClienteRetail> _EmptyCategoriaClienteRetailSet
        {
            get
            {
                if ((_categoriaClienteRetailSet2 == null))
                {
                    // All CategoriaClienteRetail rows, with no navigations loaded.
                    _categoriaClienteRetailSet2 = CreateObjectSet<CategoriaClienteRetail>("CategoriaClienteRetailSet");
                }
                return _categoriaClienteRetailSet2;
            }
        }
        private ObjectQuery<CategoriaClienteRetail> _categoriaClienteRetailSet2;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CategoriaProducto> EmptyCategoriaProductoSet
        {
            get
            {
                if ((_empty_categoriaProductoSet == null))
                {
                    // Filtered on Borrado without loading CategoriaPadre.
                    _empty_categoriaProductoSet = CreateObjectSet<CategoriaProducto>("CategoriaProductoSet");
    
                    _empty_categoriaProductoSet = _empty_categoriaProductoSet.Where("it.Borrado = false");
                }
                return _empty_categoriaProductoSet;
            }
        }
        private ObjectQuery<CategoriaProducto> _empty_categoriaProductoSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CategoriaProducto> CategoriaProductoSet
        {
            get
            {
                if ((_categoriaProductoSet == null))
                {
                    // CategoriaPadre is loaded one level up only. A grandparent needs a dotted
                    // path such as "CategoriaPadre.CategoriaPadre" or a separate load, and a
                    // parent is loaded even if its own Borrado is true.
                    _categoriaProductoSet = CreateObjectSet<CategoriaProducto>("CategoriaProductoSet").Include("CategoriaPadre");
                    _categoriaProductoSet = _categoriaProductoSet.Where("it.Borrado = false");
                }
                return _categoriaProductoSet;
            }
        }
        private ObjectQuery<CategoriaProducto> _categoriaProductoSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CategoriaProducto> _CategoriaProductoSet
        {
            get
            {
                if ((_categoriaProductoSet1 == null))
                {
                    // Loads CategoriaPadre but does not filter on Borrado, so categories with
                    // Borrado true are included.
                    _categoriaProductoSet1 = CreateObjectSet<CategoriaProducto>("CategoriaProductoSet").Include("CategoriaPadre");
                }
                return _categoriaProductoSet1;
            }
        }
        private ObjectQuery<CategoriaProducto> _categoriaProductoSet1;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CategoriaProducto> _EmptyCategoriaProductoSet
        {
            get
            {
                if ((_categoriaProductoSet2 == null))
                {
                    // All CategoriaProducto rows, with no parent loaded.
                    _categoriaProductoSet2 = CreateObjectSet<CategoriaProducto>("CategoriaProductoSet");
                }
                return _categoriaProductoSet2;
            }
        }
        private ObjectQuery<CategoriaProducto> _categoriaProductoSet2;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Cliente> EmptyClienteSet
        {
            get
            {
                if ((_empty_clienteSet == null))
                {
                    // Filtered on Borrado, without Empresa, CategoriaCliente or SucursalCreacion.
                    _empty_clienteSet = CreateObjectSet<Cliente>("ClienteSet");
    
                    _empty_clienteSet = _empty_clienteSet.Where("it.Borrado = false");
                }
                return _empty_clienteSet;
            }
        }
        private ObjectQuery<Cliente> _empty_clienteSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Cliente> ClienteSet
        {
            get
            {
                if ((_clienteSet == null))
                {
                    // Three navigations are loaded with each Cliente whose Borrado is false. The
                    // filter does not reach the related rows, so those are loaded as stored.
                    _clienteSet = CreateObjectSet<Cliente>("ClienteSet").Include("Empresa").Include("CategoriaCliente").Include("SucursalCreacion");
                    _clienteSet = _clienteSet.Where("it.Borrado = false");
                }
                return _clienteSet;
            }
        }
        private ObjectQuery<Cliente> _clienteSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Cliente> _ClienteSet
        {
            get
            {
                if ((_clienteSet1 == null))
                {
                    // Same three includes as ClienteSet, with Cliente rows whose Borrado is true
                    // kept.
                    _clienteSet1 = CreateObjectSet<Cliente>("ClienteSet").Include("Empresa").Include("CategoriaCliente").Include("SucursalCreacion");
                }
                return _clienteSet1;
            }
        }
        private ObjectQuery<Cliente> _clienteSet1;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Cliente> _EmptyClienteSet
        {
            get
            {
                if ((_clienteSet2 == null))
                {
                    // Every Cliente row, with no navigations loaded.
                    _clienteSet2 = CreateObjectSet<Cliente>("ClienteSet");
                }
                return _clienteSet2;
            }
        }
        private ObjectQuery<Cliente> _clienteSet2;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ClienteSuspenciones> EmptyClienteSuspencionesSet
        {
            get
            {
                if ((_empty_clienteSuspencionesSet == null))
                {
                    // Suspension rows with Borrado false, without their Cliente.
                    _empty_clienteSuspencionesSet = CreateObjectSet<ClienteSuspenciones>("ClienteSuspencionesSet");
    
                    _empty_clienteSuspencionesSet = _empty_clienteSuspencionesSet.Where("it.Borrado = false");
                }
                return _empty_clienteSuspencionesSet;
            }
        }
        private ObjectQuery<ClienteSuspenciones> _empty_clienteSuspencionesSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ClienteSuspenciones> ClienteSuspencionesSet
        {
            get
            {
                if ((_clienteSuspencionesSet == null))
                {
                    // The filter applies to the suspension rows. The included Cliente is loaded
                    // whatever that Cliente's own Borrado value is.
                    _clienteSuspencionesSet = CreateObjectSet<ClienteSuspenciones>("ClienteSuspencionesSet").Include("Cliente");
                    _clienteSuspencionesSet = _clienteSuspencionesSet.Where("it.Borrado = false");
                }
                return _clienteSuspencionesSet;
            }
        }
        private ObjectQuery<ClienteSuspenciones> _clienteSuspencionesSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ClienteSuspenciones> _ClienteSuspencionesSet
        {
            get
            {
                if ((_clienteSuspencionesSet1 == null))
                {
                    // Loads Cliente with every suspension row, including suspensions whose Borrado
                    // is true.
                    _clienteSuspencionesSet1 = CreateObjectSet<ClienteSuspenciones>("ClienteSuspencionesSet").Include("Cliente");
                }
                return _clienteSuspencionesSet1;
            }
        }
        private ObjectQuery<ClienteSuspenciones> _clienteSuspencionesSet1;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ClienteSuspenciones> _EmptyClienteSuspencionesSet
        {
            get
            {
                if ((_clienteSuspencionesSet2 == null))
                {
                    // Every ClienteSuspenciones row, with no navigation loaded.
                    _clienteSuspencionesSet2 = CreateObjectSet<ClienteSuspenciones>("ClienteSuspencionesSet");
                }
                return _clienteSuspencionesSet2;
            }
        }
        private ObjectQuery<ClienteSuspenciones> _clienteSuspencionesSet2;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CodigoBarra> EmptyCodigoBarraSet
        {
            get
            {
                if ((_empty_codigoBarraSet == null))
                {
                    // CodigoBarra rows without Proveedor or SKUEmpresa.
                    _empty_codigoBarraSet = CreateObjectSet<CodigoBarra>("CodigoBarraSet");
                }
                return _empty_codigoBarraSet;
            }
        }
        private ObjectQuery<CodigoBarra> _empty_codigoBarraSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CodigoBarra> CodigoBarraSet
        {
            get
            {
                if ((_codigoBarraSet == null))
                {
                    // Proveedor and SKUEmpresa are eager-loaded. No Borrado filter exists for this
                    // set in either variant.
                    _codigoBarraSet = CreateObjectSet<CodigoBarra>("CodigoBarraSet").Include("Proveedor").Include("SKUEmpresa");
                }
                return _codigoBarraSet;
            }
        }
        private ObjectQuery<CodigoBarra> _codigoBarraSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ConfiguracionCodBarras> EmptyConfiguracionCodBarrasSet
        {
            get
            {
                if ((_empty_configuracionCodBarrasSet == null))
                {
                    // ConfiguracionCodBarras rows without Empresa or UnidadGestion.
                    _empty_configuracionCodBarrasSet = CreateObjectSet<ConfiguracionCodBarras>("ConfiguracionCodBarrasSet");
                }
                return _empty_configuracionCodBarrasSet;
            }
        }
        private ObjectQuery<ConfiguracionCodBarras> _empty_configuracionCodBarrasSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ConfiguracionCodBarras> ConfiguracionCodBarrasSet
        {
            get
            {
                if ((_configuracionCodBarrasSet == null))
                {
                    // Loads Empresa and UnidadGestion with each configuration row.
                    _configuracionCodBarrasSet = CreateObjectSet<ConfiguracionCodBarras>("ConfiguracionCodBarrasSet").Include("Empresa").Include("UnidadGestion");
                }
                return _configuracionCodBarrasSet;
            }
        }
        private ObjectQuery<ConfiguracionCodBarras> _configuracionCodBarrasSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ConfiguracionCodBarrasItem> EmptyConfiguracionCodBarrasItemSet
        {
            get
            {
                if ((_empty_configuracionCodBarrasItemSet == null))
                {
                    // Item rows without their Categoria or parent configuration.
                    _empty_configuracionCodBarrasItemSet = CreateObjectSet<ConfiguracionCodBarrasItem>("ConfiguracionCodBarrasItemSet");
                }
                return _empty_configuracionCodBarrasItemSet;
            }
        }
        private ObjectQuery<ConfiguracionCodBarrasItem> _empty_configuracionCodBarrasItemSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ConfiguracionCodBarrasItem> ConfiguracionCodBarrasItemSet
        {
            get
            {
                if ((_configuracionCodBarrasItemSet == null))
                {
                    // Loads the parent ConfiguracionCodBarras and the Categoria with each item,
                    // but not the parent's own Empresa and UnidadGestion.
                    _configuracionCodBarrasItemSet = CreateObjectSet<ConfiguracionCodBarrasItem>("ConfiguracionCodBarrasItemSet").Include("Categoria").Include("ConfiguracionCodBarras");
                }
                return _configuracionCodBarrasItemSet;
            }
        }
        private ObjectQuery<ConfiguracionCodBarrasItem> _configuracionCodBarrasItemSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ConversionUnidad> EmptyConversionUnidadSet
        {
            get
            {
                if ((_empty_conversionUnidadSet == null))
                {
                    // ConversionUnidad rows without either unit navigation.
                    _empty_conversionUnidadSet = CreateObjectSet<ConversionUnidad>("ConversionUnidadSet");
                }
                return _empty_conversionUnidadSet;
            }
        }
        private ObjectQuery<ConversionUnidad> _empty_conversionUnidadSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<ConversionUnidad> ConversionUnidadSet
        {
            get
            {
                if ((_conversionUnidadSet == null))
                {
                    // UnidadDestino and UnidadOrigen are separate navigations. When both refer to
                    // the same key, the context resolves them to a single tracked instance.
                    _conversionUnidadSet = CreateObjectSet<ConversionUnidad>("ConversionUnidadSet").Include("UnidadDestino").Include("UnidadOrigen");
                }
                return _conversionUnidadSet;
            }
        }
        private ObjectQuery<ConversionUnidad> _conversionUnidadSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Costo> EmptyCostoSet
        {
            get
            {
                if ((_empty_costoSet == null))
                {
                    // Costo rows without Moneda, UltimaCompraDocumento or UltimaCompraMoneda.
                    _empty_costoSet = CreateObjectSet<Costo>("CostoSet");
                }
                return _empty_costoSet;
            }
        }
        private ObjectQuery<Costo> _empty_costoSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<Costo> CostoSet
        {
            get
            {
                if ((_costoSet == null))
                {
                    // Three navigations are loaded with each Costo. Moneda and UltimaCompraMoneda
                    // are separate paths even though they may lead to rows of the same set.
                    _costoSet = CreateObjectSet<Costo>("CostoSet").Include("Moneda").Include("UltimaCompraDocumento").Include("UltimaCompraMoneda");
                }
                return _costoSet;
            }
        }
        private ObjectQuery<Costo> _costoSet;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectQuery<CreditoGenerado> EmptyCreditoGeneradoSet
        {
            get
            {
                if ((_empty_creditoGeneradoSet == null))
                {
                    // Like the other filtered variants, the Where result must replace the field
                    // value, or this property would return every CreditoGenerado regardless of
                    // Borrado.
                    _empty_creditoGeneradoSet = CreateObjectSet<CreditoGenerado>("CreditoGeneradoSet");
    
                    _empty_creditoGeneradoSet = _empty_creditoGeneradoSet.Where("it.Borrado = false");
                }
                return _empty_creditoGeneradoSet;
            }
        }
        /// <summary>
        /// Cache for EmptyCreditoGeneradoSet, the last set property in this part of the class.
        /// </summary>
        private ObjectQuery<CreditoGenerado> _empty_creditoGeneradoSet;
    
        #endregion
    }
}

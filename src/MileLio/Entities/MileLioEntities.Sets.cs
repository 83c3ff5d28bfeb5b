/*
 * Lazily built, per-context ObjectQuery properties over the model's entity sets. On first read,
 * each getter calls CreateObjectSet, optionally narrows a base set with OfType, chains Include
 * paths and may add an Entity SQL Where on Borrado. It stores the result in its own private field
 * and returns that instance afterwards. What is cached is the query definition: each enumeration
 * still runs against the database. Several entities expose up to four variants that differ in
 * Includes and filter, each with a separate cache field.
 */
namespace MileLio.Entities
{
    using System.Data.Entity.Core.Objects;

    /// <summary>
    /// The entity sets read by the business layers, in the pattern of MileLioEntities.ConstructorsAndObjectSets.cs: the
    /// Empty set has no Include paths, the plain set includes the entity's references, the
    /// underscore sets skip the Borrado filter. A derived type is read from its base type's set.
    /// </summary>
    public partial class MileLioEntities
    {
        /// <summary>
        /// Bare AnulacionFormulario query with no Include and no Borrado filter: every row comes
        /// back, and no navigation is loaded by this query.
        /// </summary>
        public ObjectQuery<AnulacionFormulario> EmptyAnulacionFormularioSet
        {
            get
            {
                // The null test makes the build happen once per context instance; later reads hand
                // back the same query object, not cached rows.
                if ((_empty_anulacionFormularioSet == null))
                {
                    // CreateObjectSet resolves the set name against the container when this runs,
                    // so a name that isn't an entity set throws on the first read.
                    _empty_anulacionFormularioSet = CreateObjectSet<AnulacionFormulario>("AnulacionFormularioSet");
                }
                return _empty_anulacionFormularioSet;
            }
        }
        /// <summary>
        /// Cache for the property above; it stays null until that getter first runs.
        /// </summary>
        private ObjectQuery<AnulacionFormulario> _empty_anulacionFormularioSet;
    
        /// <summary>
        /// Unlike the bare pattern, this Empty set is filtered: a row whose Borrado is true is left
        /// out, and nothing is eager-loaded.
        /// </summary>
        public ObjectQuery<Archivo> EmptyArchivoSet
        {
            get
            {
                if ((_empty_archivoSet == null))
                {
                    _empty_archivoSet = CreateObjectSet<Archivo>("ArchivoSet");
                    // Where returns a new ObjectQuery, so the result is stored back; without the
                    // assignment the unfiltered set would be cached. In the predicate, it is the
                    // Entity SQL name for the current row.
                    _empty_archivoSet = _empty_archivoSet.Where("it.Borrado = false");
                }
                return _empty_archivoSet;
            }
        }
        private ObjectQuery<Archivo> _empty_archivoSet;
    
        /// <summary>
        /// Built exactly like EmptyArchivoSet, with the same filter and no Include, but cached in
        /// its own field, so the two properties return different objects with the same rows.
        /// </summary>
        public ObjectQuery<Archivo> ArchivoSet
        {
            get
            {
                if ((_archivoSet == null))
                {
                    _archivoSet = CreateObjectSet<Archivo>("ArchivoSet");
                    _archivoSet = _archivoSet.Where("it.Borrado = false");
                }
                return _archivoSet;
            }
        }
        private ObjectQuery<Archivo> _archivoSet;
    
        /// <summary>
        /// Bare CambioTipoEmpleado rows; neither CambioTipoEmpleado query applies a Borrado filter.
        /// </summary>
        public ObjectQuery<CambioTipoEmpleado> EmptyCambioTipoEmpleadoSet
        {
            get
            {
                if ((_empty_cambioTipoEmpleadoSet == null))
                {
                    _empty_cambioTipoEmpleadoSet = CreateObjectSet<CambioTipoEmpleado>("CambioTipoEmpleadoSet");
                }
                return _empty_cambioTipoEmpleadoSet;
            }
        }
        private ObjectQuery<CambioTipoEmpleado> _empty_cambioTipoEmpleadoSet;
    
        /// <summary>
        /// Eager-loads three references in the same query, so reading them afterwards needs no
        /// further round trip; every row is returned.
        /// </summary>
        public ObjectQuery<CambioTipoEmpleado> CambioTipoEmpleadoSet
        {
            get
            {
                if ((_cambioTipoEmpleadoSet == null))
                {
                    // Each Include returns a new query carrying one more path, and the chain's
                    // last result is what gets cached. A path names a navigation property, so
                    // renaming one in the model means changing its string here.
                    _cambioTipoEmpleadoSet = CreateObjectSet<CambioTipoEmpleado>("CambioTipoEmpleadoSet").Include("TipoEmpleadoDesde").Include("TipoEmpleadoHasta").Include("Sucursal");
                }
                return _cambioTipoEmpleadoSet;
            }
        }
        private ObjectQuery<CambioTipoEmpleado> _cambioTipoEmpleadoSet;
    
        /// <summary>
        /// CanalVenta read from a set named CanalesVentaSet; despite lacking the Empty prefix, it
        /// adds neither Include nor filter.
        /// </summary>
        public ObjectQuery<CanalVenta> CanalesVentaSet
        {
            get
            {
                if ((_canalesVentaSet == null))
                {
                    // The set name is plural while the entity type is singular; both must match
                    // the model for CreateObjectSet to succeed.
                    _canalesVentaSet = CreateObjectSet<CanalVenta>("CanalesVentaSet");
                }
                return _canalesVentaSet;
            }
        }
        private ObjectQuery<CanalVenta> _canalesVentaSet;
    
        /// <summary>
        /// This and CasoUsoGridViewSet are the same bare definition held in two fields.
        /// </summary>
        public ObjectQuery<CasoUsoGridView> EmptyCasoUsoGridViewSet
        {
            get
            {
                if ((_empty_casoUsoGridViewSet == null))
                {
                    _empty_casoUsoGridViewSet = CreateObjectSet<CasoUsoGridView>("CasoUsoGridViewSet");
                }
                return _empty_casoUsoGridViewSet;
            }
        }
        private ObjectQuery<CasoUsoGridView> _empty_casoUsoGridViewSet;
    
        /// <summary>
        /// Identical to EmptyCasoUsoGridViewSet. An Include a caller chains onto one doesn't change
        /// the other, because Include returns a new query instead of altering the cached one.
        /// </summary>
        public ObjectQuery<CasoUsoGridView> CasoUsoGridViewSet
        {
            get
            {
                if ((_casoUsoGridViewSet == null))
                {
                    _casoUsoGridViewSet = CreateObjectSet<CasoUsoGridView>("CasoUsoGridViewSet");
                }
                return _casoUsoGridViewSet;
            }
        }
        private ObjectQuery<CasoUsoGridView> _casoUsoGridViewSet;
    
        /// <summary>
        /// Active rows with three references loaded; no Empty or underscore variant is declared
        /// alongside it.
        /// </summary>
        public ObjectQuery<CategoriaClienteRetailSucursal> CategoriaClienteRetailSucursalSet
        {
            get
            {
                if ((_categoriaClienteRetailSucursalSet == null))
                {
                    _categoriaClienteRetailSucursalSet = CreateObjectSet<CategoriaClienteRetailSucursal>("CategoriaClienteRetailSucursalSet").Include("CategoriaClienteRetail").Include("ListaPrecio").Include("Sucursal");
                    // The predicate tests the root row alone, so the included
                    // CategoriaClienteRetail, ListaPrecio and Sucursal are loaded whatever their
                    // own Borrado values are.
                    _categoriaClienteRetailSucursalSet = _categoriaClienteRetailSucursalSet.Where("it.Borrado = false");
                }
                return _categoriaClienteRetailSucursalSet;
            }
        }
        private ObjectQuery<CategoriaClienteRetailSucursal> _categoriaClienteRetailSucursalSet;
    
        /// <summary>
        /// Bare ChequeEmitido rows, without the Proveedor that ChequeEmitidoSet loads.
        /// </summary>
        public ObjectQuery<ChequeEmitido> EmptyChequeEmitidoSet
        {
            get
            {
                if ((_empty_chequeEmitidoSet == null))
                {
                    _empty_chequeEmitidoSet = CreateObjectSet<ChequeEmitido>("ChequeEmitidoSet");
                }
                return _empty_chequeEmitidoSet;
            }
        }
        private ObjectQuery<ChequeEmitido> _empty_chequeEmitidoSet;
    
        /// <summary>
        /// Each ChequeEmitido arrives with its Proveedor from the same query; neither ChequeEmitido
        /// query applies a Borrado filter.
        /// </summary>
        public ObjectQuery<ChequeEmitido> ChequeEmitidoSet
        {
            get
            {
                if ((_chequeEmitidoSet == null))
                {
                    _chequeEmitidoSet = CreateObjectSet<ChequeEmitido>("ChequeEmitidoSet").Include("Proveedor");
                }
                return _chequeEmitidoSet;
            }
        }
        private ObjectQuery<ChequeEmitido> _chequeEmitidoSet;
    
        /// <summary>
        /// A plural set name with a singular type. Three navigations are eager-loaded and no filter
        /// is applied, and no bare variant is declared alongside it.
        /// </summary>
        public ObjectQuery<ChequeRecibido> ChequesRecibidosSet
        {
            get
            {
                if ((_chequesRecibidosSet == null))
                {
                    _chequesRecibidosSet = CreateObjectSet<ChequeRecibido>("ChequesRecibidosSet").Include("FacturaMedioPagoRecepcion").Include("MovimientoCajaDeposito").Include("ReciboMedioPagoRecepcion");
                }
                return _chequesRecibidosSet;
            }
        }
        private ObjectQuery<ChequeRecibido> _chequesRecibidosSet;
    
        /// <summary>
        /// ClienteFinalRetail is read through the Cliente set. OfType keeps rows of that type,
        /// including any type derived from it, and the Where then drops Borrado rows.
        /// </summary>
        public ObjectQuery<ClienteFinalRetail> EmptyClienteFinalRetailSet
        {
            get
            {
                if ((_empty_clienteFinalRetailSet == null))
                {
                    // OfType turns the ObjectSet of Cliente into an ObjectQuery of
                    // ClienteFinalRetail, the field's type; a Cliente of an unrelated subtype
                    // never reaches these results.
                    _empty_clienteFinalRetailSet = CreateObjectSet<Cliente>("ClienteSet").OfType<ClienteFinalRetail>();
                    _empty_clienteFinalRetailSet = _empty_clienteFinalRetailSet.Where("it.Borrado = false");
                }
                return _empty_clienteFinalRetailSet;
            }
        }
        private ObjectQuery<ClienteFinalRetail> _empty_clienteFinalRetailSet;
    
        /// <summary>
        /// Active ClienteMayorista rows from the Cliente set with no navigation loaded;
        /// ClienteMayoristaSet is the loaded counterpart.
        /// </summary>
        public ObjectQuery<ClienteMayorista> EmptyClienteMayoristaSet
        {
            get
            {
                if ((_empty_clienteMayoristaSet == null))
                {
                    _empty_clienteMayoristaSet = CreateObjectSet<Cliente>("ClienteSet").OfType<ClienteMayorista>();
                    _empty_clienteMayoristaSet = _empty_clienteMayoristaSet.Where("it.Borrado = false");
                }
                return _empty_clienteMayoristaSet;
            }
        }
        private ObjectQuery<ClienteMayorista> _empty_clienteMayoristaSet;
    
        /// <summary>
        /// Eight paths on the narrowed query, so each must be a navigation of ClienteMayorista or
        /// of a type it derives from; a path defined only on another Cliente subtype would not
        /// resolve.
        /// </summary>
        public ObjectQuery<ClienteMayorista> ClienteMayoristaSet
        {
            get
            {
                if ((_clienteMayoristaSet == null))
                {
                    _clienteMayoristaSet = CreateObjectSet<Cliente>("ClienteSet").OfType<ClienteMayorista>().Include("DatosEmpresa").Include("ListaPrecios").Include("TerminoPagoDefault").Include("Vendedor").Include("SucursalCreacion").Include("Empresa").Include("CategoriaClienteRetailListaPrecios").Include("CategoriaCliente");
                    // The filter is added after the Includes; as everywhere here, it tests the
                    // root row alone.
                    _clienteMayoristaSet = _clienteMayoristaSet.Where("it.Borrado = false");
                }
                return _clienteMayoristaSet;
            }
        }
        private ObjectQuery<ClienteMayorista> _clienteMayoristaSet;
    
        /// <summary>
        /// Active ClienteRetail rows from the Cliente set, bare.
        /// </summary>
        public ObjectQuery<ClienteRetail> EmptyClienteRetailSet
        {
            get
            {
                if ((_empty_clienteRetailSet == null))
                {
                    _empty_clienteRetailSet = CreateObjectSet<Cliente>("ClienteSet").OfType<ClienteRetail>();
                    _empty_clienteRetailSet = _empty_clienteRetailSet.Where("it.Borrado = false");
                }
                return _empty_clienteRetailSet;
            }
        }
        private ObjectQuery<ClienteRetail> _empty_clienteRetailSet;
    
        /// <summary>
        /// Six paths. Four of them (SucursalCreacion, Empresa, CategoriaClienteRetailListaPrecios,
        /// CategoriaCliente) are also in ClienteMayoristaSet, and all six recur, in the same order,
        /// at the end of EmpleadoSet's list.
        /// </summary>
        public ObjectQuery<ClienteRetail> ClienteRetailSet
        {
            get
            {
                if ((_clienteRetailSet == null))
                {
                    _clienteRetailSet = CreateObjectSet<Cliente>("ClienteSet").OfType<ClienteRetail>().Include("TipoDocIdentidad").Include("Direccion").Include("SucursalCreacion").Include("Empresa").Include("CategoriaClienteRetailListaPrecios").Include("CategoriaCliente");
                    _clienteRetailSet = _clienteRetailSet.Where("it.Borrado = false");
                }
                return _clienteRetailSet;
            }
        }
        private ObjectQuery<ClienteRetail> _clienteRetailSet;
    
        /// <summary>
        /// Every ConfContableEmpresaGen row with three references; there is no filter and no bare
        /// variant alongside it.
        /// </summary>
        public ObjectQuery<ConfContableEmpresaGen> ConfContableEmpresaGenSet
        {
            get
            {
                if ((_confContableEmpresaGenSet == null))
                {
                    _confContableEmpresaGenSet = CreateObjectSet<ConfContableEmpresaGen>("ConfContableEmpresaGenSet").Include("CuentaContable").Include("Empresa").Include("Moneda");
                }
                return _confContableEmpresaGenSet;
            }
        }
        private ObjectQuery<ConfContableEmpresaGen> _confContableEmpresaGenSet;
    
        /// <summary>
        /// A single Include, so each row arrives with its Empresa as a plain row, without the seven
        /// references EmpresaSet would add.
        /// </summary>
        public ObjectQuery<ConfiguracionContableEmpresa> ConfiguracionContableEmpresaSet
        {
            get
            {
                if ((_configuracionContableEmpresaSet == null))
                {
                    _configuracionContableEmpresaSet = CreateObjectSet<ConfiguracionContableEmpresa>("ConfiguracionContableEmpresaSet").Include("Empresa");
                }
                return _configuracionContableEmpresaSet;
            }
        }
        private ObjectQuery<ConfiguracionContableEmpresa> _configuracionContableEmpresaSet;
    
        /// <summary>
        /// Four references loaded per row and no filter. TarjetaCredito is loaded even when its own
        /// Borrado is true, unlike reads through EmptyTarjetaCreditoSet.
        /// </summary>
        public ObjectQuery<ConfiguracionContableTarjetaCredito> ConfiguracionContableTarjetaCreditoSet
        {
            get
            {
                if ((_configuracionContableTarjetaCreditoSet == null))
                {
                    _configuracionContableTarjetaCreditoSet = CreateObjectSet<ConfiguracionContableTarjetaCredito>("ConfiguracionContableTarjetaCreditoSet").Include("CuentaContable").Include("Empresa").Include("Moneda").Include("TarjetaCredito");
                }
                return _configuracionContableTarjetaCreditoSet;
            }
        }
        private ObjectQuery<ConfiguracionContableTarjetaCredito> _configuracionContableTarjetaCreditoSet;
    
        /// <summary>
        /// The widest configuration query here, with seven paths. UnidadGestion is loaded as a
        /// plain row, without the four references UnidadGestionSet adds to it.
        /// </summary>
        public ObjectQuery<ConfiguracionContableUnidadGestion> ConfiguracionContableUnidadGestionSet
        {
            get
            {
                if ((_configuracionContableUnidadGestionSet == null))
                {
                    _configuracionContableUnidadGestionSet = CreateObjectSet<ConfiguracionContableUnidadGestion>("ConfiguracionContableUnidadGestionSet").Include("Calidad").Include("CuentaContable").Include("CuentaContableCompras").Include("CuentaDescuentos").Include("CuentaDescuentosCompras").Include("ImpuestoIVA").Include("UnidadGestion");
                }
                return _configuracionContableUnidadGestionSet;
            }
        }
        private ObjectQuery<ConfiguracionContableUnidadGestion> _configuracionContableUnidadGestionSet;
    
        /// <summary>
        /// Six paths and no filter; the order of the Include calls doesn't change what is loaded,
        /// only the order they are listed in.
        /// </summary>
        public ObjectQuery<ConfiguracionContableVale> ConfiguracionContableValeSet
        {
            get
            {
                if ((_configuracionContableValeSet == null))
                {
                    _configuracionContableValeSet = CreateObjectSet<ConfiguracionContableVale>("ConfiguracionContableValeSet").Include("TipoDocumento").Include("CuentaCobro").Include("CuentaEmision").Include("Empresa").Include("Moneda").Include("CuentaDescuentos");
                }
                return _configuracionContableValeSet;
            }
        }
        private ObjectQuery<ConfiguracionContableVale> _configuracionContableValeSet;
    
        /// <summary>
        /// The POS include loads the POS row itself but none of the seven references that POSSet
        /// adds to it.
        /// </summary>
        public ObjectQuery<ConfiguracionMenuPOS> ConfiguracionMenuPOSSet
        {
            get
            {
                if ((_configuracionMenuPOSSet == null))
                {
                    _configuracionMenuPOSSet = CreateObjectSet<ConfiguracionMenuPOS>("ConfiguracionMenuPOSSet").Include("Moneda").Include("POS").Include("TipoDocumento");
                }
                return _configuracionMenuPOSSet;
            }
        }
        private ObjectQuery<ConfiguracionMenuPOS> _configuracionMenuPOSSet;
    
        /// <summary>
        /// Bare ConsultaSQL rows; ConsultaSQLSet below is the same definition held in a second
        /// field.
        /// </summary>
        public ObjectQuery<ConsultaSQL> EmptyConsultaSQLSet
        {
            get
            {
                if ((_empty_consultaSQLSet == null))
                {
                    _empty_consultaSQLSet = CreateObjectSet<ConsultaSQL>("ConsultaSQLSet");
                }
                return _empty_consultaSQLSet;
            }
        }
        private ObjectQuery<ConsultaSQL> _empty_consultaSQLSet;
    
        /// <summary>
        /// Same query as EmptyConsultaSQLSet, cached separately.
        /// </summary>
        public ObjectQuery<ConsultaSQL> ConsultaSQLSet
        {
            get
            {
                if ((_consultaSQLSet == null))
                {
                    _consultaSQLSet = CreateObjectSet<ConsultaSQL>("ConsultaSQLSet");
                }
                return _consultaSQLSet;
            }
        }
        private ObjectQuery<ConsultaSQL> _consultaSQLSet;
    
        /// <summary>
        /// Bare ConsultaSQLView rows, with no sibling variant declared alongside it.
        /// </summary>
        public ObjectQuery<ConsultaSQLView> EmptyConsultaSQLViewSet
        {
            get
            {
                if ((_empty_consultaSQLViewSet == null))
                {
                    _empty_consultaSQLViewSet = CreateObjectSet<ConsultaSQLView>("ConsultaSQLViewSet");
                }
                return _empty_consultaSQLViewSet;
            }
        }
        private ObjectQuery<ConsultaSQLView> _empty_consultaSQLViewSet;
    
        /// <summary>
        /// Bare CotizacionInterbancaria rows; with no predicate here, any narrowing is left to a
        /// Where the caller chains on.
        /// </summary>
        public ObjectQuery<CotizacionInterbancaria> EmptyCotizacionInterbancariaSet
        {
            get
            {
                if ((_empty_cotizacionInterbancariaSet == null))
                {
                    _empty_cotizacionInterbancariaSet = CreateObjectSet<CotizacionInterbancaria>("CotizacionInterbancariaSet");
                }
                return _empty_cotizacionInterbancariaSet;
            }
        }
        private ObjectQuery<CotizacionInterbancaria> _empty_cotizacionInterbancariaSet;
    
        /// <summary>
        /// Loads each CuentaCliente's SistemaExterno as a plain row, without the Empresa and Imagen
        /// that SistemaExternoSet adds.
        /// </summary>
        public ObjectQuery<CuentaCliente> CuentaClienteSet
        {
            get
            {
                if ((_cuentaClienteSet == null))
                {
                    _cuentaClienteSet = CreateObjectSet<CuentaCliente>("CuentaClienteSet").Include("SistemaExterno");
                }
                return _cuentaClienteSet;
            }
        }
        private ObjectQuery<CuentaCliente> _cuentaClienteSet;
    
        /// <summary>
        /// Active CuentaContable rows with nothing loaded.
        /// </summary>
        public ObjectQuery<CuentaContable> EmptyCuentaContableSet
        {
            get
            {
                if ((_empty_cuentaContableSet == null))
                {
                    _empty_cuentaContableSet = CreateObjectSet<CuentaContable>("CuentaContableSet");
                    _empty_cuentaContableSet = _empty_cuentaContableSet.Where("it.Borrado = false");
                }
                return _empty_cuentaContableSet;
            }
        }
        private ObjectQuery<CuentaContable> _empty_cuentaContableSet;
    
        /// <summary>
        /// Underscore variant without the filter: the same bare query, but rows with Borrado true
        /// are included. Its cache field is _cuentaContableSet2 rather than an _empty_ name.
        /// </summary>
        public ObjectQuery<CuentaContable> _EmptyCuentaContableSet
        {
            get
            {
                if ((_cuentaContableSet2 == null))
                {
                    _cuentaContableSet2 = CreateObjectSet<CuentaContable>("CuentaContableSet");
                }
                return _cuentaContableSet2;
            }
        }
        private ObjectQuery<CuentaContable> _cuentaContableSet2;
    
        /// <summary>
        /// Bare CuponesConciliacion rows; CuponesConciliacionSet adds three references.
        /// </summary>
        public ObjectQuery<CuponesConciliacion> EmptyCuponesConciliacionSet
        {
            get
            {
                if ((_empty_cuponesConciliacionSet == null))
                {
                    _empty_cuponesConciliacionSet = CreateObjectSet<CuponesConciliacion>("CuponesConciliacionSet");
                }
                return _empty_cuponesConciliacionSet;
            }
        }
        private ObjectQuery<CuponesConciliacion> _empty_cuponesConciliacionSet;
    
        /// <summary>
        /// Neither CuponesConciliacion query applies a Borrado filter, so every row comes back with
        /// its references.
        /// </summary>
        public ObjectQuery<CuponesConciliacion> CuponesConciliacionSet
        {
            get
            {
                if ((_cuponesConciliacionSet == null))
                {
                    _cuponesConciliacionSet = CreateObjectSet<CuponesConciliacion>("CuponesConciliacionSet").Include("ReciboMedioPago").Include("TarjetaCredito").Include("Moneda");
                }
                return _cuponesConciliacionSet;
            }
        }
        private ObjectQuery<CuponesConciliacion> _cuponesConciliacionSet;
    
        /// <summary>
        /// Bare CurvaTalles rows; ProductoSet reaches a Producto's curve through its own
        /// CurvaTalles include.
        /// </summary>
        public ObjectQuery<CurvaTalles> EmptyCurvaTallesSet
        {
            get
            {
                if ((_empty_curvaTallesSet == null))
                {
                    _empty_curvaTallesSet = CreateObjectSet<CurvaTalles>("CurvaTallesSet");
                }
                return _empty_curvaTallesSet;
            }
        }
        private ObjectQuery<CurvaTalles> _empty_curvaTallesSet;
    
        /// <summary>
        /// Both DataImportFormat properties build the same bare, unfiltered query.
        /// </summary>
        public ObjectQuery<DataImportFormat> EmptyDataImportFormatSet
        {
            get
            {
                if ((_empty_dataImportFormatSet == null))
                {
                    _empty_dataImportFormatSet = CreateObjectSet<DataImportFormat>("DataImportFormatSet");
                }
                return _empty_dataImportFormatSet;
            }
        }
        private ObjectQuery<DataImportFormat> _empty_dataImportFormatSet;
    
        /// <summary>
        /// Same definition as EmptyDataImportFormatSet, held in its own field.
        /// </summary>
        public ObjectQuery<DataImportFormat> DataImportFormatSet
        {
            get
            {
                if ((_dataImportFormatSet == null))
                {
                    _dataImportFormatSet = CreateObjectSet<DataImportFormat>("DataImportFormatSet");
                }
                return _dataImportFormatSet;
            }
        }
        private ObjectQuery<DataImportFormat> _dataImportFormatSet;
    
        /// <summary>
        /// Active Deposito rows, bare. Of the four Deposito queries, a row with Borrado true is
        /// returned by _DepositoSet and _EmptyDepositoSet and by neither of the others.
        /// </summary>
        public ObjectQuery<Deposito> EmptyDepositoSet
        {
            get
            {
                if ((_empty_depositoSet == null))
                {
                    _empty_depositoSet = CreateObjectSet<Deposito>("DepositoSet");
                    _empty_depositoSet = _empty_depositoSet.Where("it.Borrado = false");
                }
                return _empty_depositoSet;
            }
        }
        private ObjectQuery<Deposito> _empty_depositoSet;
    
        /// <summary>
        /// Active rows with Direccion, Sucursal and UbicacionDefault. _DepositoSet has the same
        /// three paths and differs by lacking the filter.
        /// </summary>
        public ObjectQuery<Deposito> DepositoSet
        {
            get
            {
                if ((_depositoSet == null))
                {
                    _depositoSet = CreateObjectSet<Deposito>("DepositoSet").Include("Direccion").Include("Sucursal").Include("UbicacionDefault");
                    _depositoSet = _depositoSet.Where("it.Borrado = false");
                }
                return _depositoSet;
            }
        }
        private ObjectQuery<Deposito> _depositoSet;
    
        /// <summary>
        /// Same three references as DepositoSet but with no Borrado filter, so Deposito rows marked
        /// Borrado are returned too.
        /// </summary>
        public ObjectQuery<Deposito> _DepositoSet
        {
            get
            {
                if ((_depositoSet1 == null))
                {
                    _depositoSet1 = CreateObjectSet<Deposito>("DepositoSet").Include("Direccion").Include("Sucursal").Include("UbicacionDefault");
                }
                return _depositoSet1;
            }
        }
        private ObjectQuery<Deposito> _depositoSet1;
    
        /// <summary>
        /// Every stored Deposito row, with neither Include nor filter.
        /// </summary>
        public ObjectQuery<Deposito> _EmptyDepositoSet
        {
            get
            {
                if ((_depositoSet2 == null))
                {
                    _depositoSet2 = CreateObjectSet<Deposito>("DepositoSet");
                }
                return _depositoSet2;
            }
        }
        private ObjectQuery<Deposito> _depositoSet2;
    
        /// <summary>
        /// Active DepositoUbicacion rows, bare.
        /// </summary>
        public ObjectQuery<DepositoUbicacion> EmptyDepositoUbicacionSet
        {
            get
            {
                if ((_empty_depositoUbicacionSet == null))
                {
                    _empty_depositoUbicacionSet = CreateObjectSet<DepositoUbicacion>("DepositoUbicacionSet");
                    _empty_depositoUbicacionSet = _empty_depositoUbicacionSet.Where("it.Borrado = false");
                }
                return _empty_depositoUbicacionSet;
            }
        }
        private ObjectQuery<DepositoUbicacion> _empty_depositoUbicacionSet;
    
        /// <summary>
        /// Four references loaded. The Deposito include brings that row alone, without the
        /// Direccion, Sucursal or UbicacionDefault that DepositoSet adds to it.
        /// </summary>
        public ObjectQuery<DepositoUbicacion> DepositoUbicacionSet
        {
            get
            {
                if ((_depositoUbicacionSet == null))
                {
                    _depositoUbicacionSet = CreateObjectSet<DepositoUbicacion>("DepositoUbicacionSet").Include("Deposito").Include("Estante").Include("Estanteria").Include("Pasillo");
                    // Filters the DepositoUbicacion rows; an included Deposito is returned even if
                    // its own Borrado is true.
                    _depositoUbicacionSet = _depositoUbicacionSet.Where("it.Borrado = false");
                }
                return _depositoUbicacionSet;
            }
        }
        private ObjectQuery<DepositoUbicacion> _depositoUbicacionSet;
    
        /// <summary>
        /// No Direccion query applies a Borrado filter, so this and _EmptyDireccionSet return the
        /// same rows.
        /// </summary>
        public ObjectQuery<Direccion> EmptyDireccionSet
        {
            get
            {
                if ((_empty_direccionSet == null))
                {
                    _empty_direccionSet = CreateObjectSet<Direccion>("DireccionSet");
                }
                return _empty_direccionSet;
            }
        }
        private ObjectQuery<Direccion> _empty_direccionSet;
    
        /// <summary>
        /// Same bare definition as EmptyDireccionSet, cached in _direccionSet2.
        /// </summary>
        public ObjectQuery<Direccion> _EmptyDireccionSet
        {
            get
            {
                if ((_direccionSet2 == null))
                {
                    _direccionSet2 = CreateObjectSet<Direccion>("DireccionSet");
                }
                return _direccionSet2;
            }
        }
        private ObjectQuery<Direccion> _direccionSet2;
    
        /// <summary>
        /// Active rows of every Documento type; the Factura, FacturaCompra, Pedido, Recibo, Remito
        /// and Vale queries below narrow this same DocumentoSet with OfType.
        /// </summary>
        public ObjectQuery<Documento> EmptyDocumentoSet
        {
            get
            {
                if ((_empty_documentoSet == null))
                {
                    _empty_documentoSet = CreateObjectSet<Documento>("DocumentoSet");
                    _empty_documentoSet = _empty_documentoSet.Where("it.Borrado = false");
                }
                return _empty_documentoSet;
            }
        }
        private ObjectQuery<Documento> _empty_documentoSet;
    
        /// <summary>
        /// Bare and unfiltered, so Documento rows with Borrado true are returned too, of every
        /// type.
        /// </summary>
        public ObjectQuery<Documento> _EmptyDocumentoSet
        {
            get
            {
                if ((_documentoSet2 == null))
                {
                    _documentoSet2 = CreateObjectSet<Documento>("DocumentoSet");
                }
                return _documentoSet2;
            }
        }
        private ObjectQuery<Documento> _documentoSet2;
    
        /// <summary>
        /// Bare DocumentoFormulario rows.
        /// </summary>
        public ObjectQuery<DocumentoFormulario> EmptyDocumentoFormularioSet
        {
            get
            {
                if ((_empty_documentoFormularioSet == null))
                {
                    _empty_documentoFormularioSet = CreateObjectSet<DocumentoFormulario>("DocumentoFormularioSet");
                }
                return _empty_documentoFormularioSet;
            }
        }
        private ObjectQuery<DocumentoFormulario> _empty_documentoFormularioSet;
    
        /// <summary>
        /// Empleado rows come from the Cliente set, narrowed by OfType and stripped of Borrado
        /// rows; nothing is loaded.
        /// </summary>
        public ObjectQuery<Empleado> EmptyEmpleadoSet
        {
            get
            {
                if ((_empty_empleadoSet == null))
                {
                    _empty_empleadoSet = CreateObjectSet<Cliente>("ClienteSet").OfType<Empleado>();
                    _empty_empleadoSet = _empty_empleadoSet.Where("it.Borrado = false");
                }
                return _empty_empleadoSet;
            }
        }
        private ObjectQuery<Empleado> _empty_empleadoSet;
    
        /// <summary>
        /// Nine paths: TipoEmpleado, User and Vendedor first, then the six that ClienteRetailSet
        /// also loads, in the same order.
        /// </summary>
        public ObjectQuery<Empleado> EmpleadoSet
        {
            get
            {
                if ((_empleadoSet == null))
                {
                    _empleadoSet = CreateObjectSet<Cliente>("ClienteSet").OfType<Empleado>().Include("TipoEmpleado").Include("User").Include("Vendedor").Include("TipoDocIdentidad").Include("Direccion").Include("SucursalCreacion").Include("Empresa").Include("CategoriaClienteRetailListaPrecios").Include("CategoriaCliente");
                    _empleadoSet = _empleadoSet.Where("it.Borrado = false");
                }
                return _empleadoSet;
            }
        }
        private ObjectQuery<Empleado> _empleadoSet;
    
        /// <summary>
        /// No Empresa query applies a Borrado filter; this and _EmptyEmpresaSet are the same bare
        /// definition.
        /// </summary>
        public ObjectQuery<Empresa> EmptyEmpresaSet
        {
            get
            {
                if ((_empty_empresaSet == null))
                {
                    _empty_empresaSet = CreateObjectSet<Empresa>("EmpresaSet");
                }
                return _empty_empresaSet;
            }
        }
        private ObjectQuery<Empresa> _empty_empresaSet;
    
        /// <summary>
        /// Seven references loaded per Empresa, among them Moneda and TerminoPagoDefault; every row
        /// is returned.
        /// </summary>
        public ObjectQuery<Empresa> EmpresaSet
        {
            get
            {
                if ((_empresaSet == null))
                {
                    _empresaSet = CreateObjectSet<Empresa>("EmpresaSet").Include("ConfiguracionContable").Include("GrupoComercial").Include("Imagen").Include("ImpuestoIVA").Include("ListaPrecioValuacionSaldos").Include("Moneda").Include("TerminoPagoDefault");
                }
                return _empresaSet;
            }
        }
        private ObjectQuery<Empresa> _empresaSet;
    
        /// <summary>
        /// Same bare query as EmptyEmpresaSet, held in _empresaSet2.
        /// </summary>
        public ObjectQuery<Empresa> _EmptyEmpresaSet
        {
            get
            {
                if ((_empresaSet2 == null))
                {
                    _empresaSet2 = CreateObjectSet<Empresa>("EmpresaSet");
                }
                return _empresaSet2;
            }
        }
        private ObjectQuery<Empresa> _empresaSet2;
    
        /// <summary>
        /// Bare EntidadArchivoAdjunto rows; the related Archivo is not loaded by this query.
        /// </summary>
        public ObjectQuery<EntidadArchivoAdjunto> EmptyEntidadArchivoAdjuntoSet
        {
            get
            {
                if ((_empty_entidadArchivoAdjuntoSet == null))
                {
                    _empty_entidadArchivoAdjuntoSet = CreateObjectSet<EntidadArchivoAdjunto>("EntidadArchivoAdjuntoSet");
                }
                return _empty_entidadArchivoAdjuntoSet;
            }
        }
        private ObjectQuery<EntidadArchivoAdjunto> _empty_entidadArchivoAdjuntoSet;
    
        /// <summary>
        /// Archivo comes in the same query and is loaded even when its Borrado is true, since the
        /// filter on ArchivoSet plays no part in an Include.
        /// </summary>
        public ObjectQuery<EntidadArchivoAdjunto> EntidadArchivoAdjuntoSet
        {
            get
            {
                if ((_entidadArchivoAdjuntoSet == null))
                {
                    _entidadArchivoAdjuntoSet = CreateObjectSet<EntidadArchivoAdjunto>("EntidadArchivoAdjuntoSet").Include("Archivo");
                }
                return _entidadArchivoAdjuntoSet;
            }
        }
        private ObjectQuery<EntidadArchivoAdjunto> _entidadArchivoAdjuntoSet;
    
        /// <summary>
        /// Bare EntradaSalida rows.
        /// </summary>
        public ObjectQuery<EntradaSalida> EmptyEntradaSalidaSet
        {
            get
            {
                if ((_empty_entradaSalidaSet == null))
                {
                    _empty_entradaSalidaSet = CreateObjectSet<EntradaSalida>("EntradaSalidaSet");
                }
                return _empty_entradaSalidaSet;
            }
        }
        private ObjectQuery<EntradaSalida> _empty_entradaSalidaSet;
    
        /// <summary>
        /// Loads Sucursal, Usuario and TipoEmpleado per row, unfiltered; Usuario arrives without
        /// the Empleado and Foto that UsuarioSet adds.
        /// </summary>
        public ObjectQuery<EntradaSalida> EntradaSalidaSet
        {
            get
            {
                if ((_entradaSalidaSet == null))
                {
                    _entradaSalidaSet = CreateObjectSet<EntradaSalida>("EntradaSalidaSet").Include("Sucursal").Include("Usuario").Include("TipoEmpleado");
                }
                return _entradaSalidaSet;
            }
        }
        private ObjectQuery<EntradaSalida> _entradaSalidaSet;
    
        /// <summary>
        /// Both Direccion navigations are loaded in one query; there is no bare variant and no
        /// filter.
        /// </summary>
        public ObjectQuery<EnvioVenta> EnvioVentaSet
        {
            get
            {
                if ((_envioVentaSet == null))
                {
                    _envioVentaSet = CreateObjectSet<EnvioVenta>("EnvioVentaSet").Include("DireccionFacturacion").Include("DireccionEnvio");
                }
                return _envioVentaSet;
            }
        }
        private ObjectQuery<EnvioVenta> _envioVentaSet;
    
        /// <summary>
        /// Bare EstructuraUnidadGestion rows.
        /// </summary>
        public ObjectQuery<EstructuraUnidadGestion> EmptyEstructuraUnidadGestionSet
        {
            get
            {
                if ((_empty_estructuraUnidadGestionSet == null))
                {
                    _empty_estructuraUnidadGestionSet = CreateObjectSet<EstructuraUnidadGestion>("EstructuraUnidadGestionSet");
                }
                return _empty_estructuraUnidadGestionSet;
            }
        }
        private ObjectQuery<EstructuraUnidadGestion> _empty_estructuraUnidadGestionSet;
    
        /// <summary>
        /// Loads Categoria, UnidadGestion and ValorDefecto per row, unfiltered.
        /// </summary>
        public ObjectQuery<EstructuraUnidadGestion> EstructuraUnidadGestionSet
        {
            get
            {
                if ((_estructuraUnidadGestionSet == null))
                {
                    _estructuraUnidadGestionSet = CreateObjectSet<EstructuraUnidadGestion>("EstructuraUnidadGestionSet").Include("Categoria").Include("UnidadGestion").Include("ValorDefecto");
                }
                return _estructuraUnidadGestionSet;
            }
        }
        private ObjectQuery<EstructuraUnidadGestion> _estructuraUnidadGestionSet;
    
        /// <summary>
        /// Active Factura rows narrowed from DocumentoSet, bare. A Factura with Borrado true is
        /// absent here but still returned by _EmptyDocumentoSet.
        /// </summary>
        public ObjectQuery<Factura> EmptyFacturaSet
        {
            get
            {
                if ((_empty_facturaSet == null))
                {
                    _empty_facturaSet = CreateObjectSet<Documento>("DocumentoSet").OfType<Factura>();
                    _empty_facturaSet = _empty_facturaSet.Where("it.Borrado = false");
                }
                return _empty_facturaSet;
            }
        }
        private ObjectQuery<Factura> _empty_facturaSet;
    
        /// <summary>
        /// Thirteen paths in one query. Cliente, ClienteMayorista and ClienteRetail are three
        /// distinct navigations and each is loaded, as are ValeAutoGenerado and ValeVendido.
        /// </summary>
        public ObjectQuery<Factura> FacturaSet
        {
            get
            {
                if ((_facturaSet == null))
                {
                    _facturaSet = CreateObjectSet<Documento>("DocumentoSet").OfType<Factura>().Include("Cajero").Include("Cliente").Include("ClienteMayorista").Include("ClienteRetail").Include("FacturaAnulacion").Include("ValeAutoGenerado").Include("ValeVendido").Include("Vendedor").Include("Empresa").Include("Moneda").Include("POS").Include("Sucursal").Include("TipoDocumento");
                    _facturaSet = _facturaSet.Where("it.Borrado = false");
                }
                return _facturaSet;
            }
        }
        private ObjectQuery<Factura> _facturaSet;
    
        /// <summary>
        /// Active FacturaCompra rows from DocumentoSet, bare.
        /// </summary>
        public ObjectQuery<FacturaCompra> EmptyFacturaCompraSet
        {
            get
            {
                if ((_empty_facturaCompraSet == null))
                {
                    _empty_facturaCompraSet = CreateObjectSet<Documento>("DocumentoSet").OfType<FacturaCompra>();
                    _empty_facturaCompraSet = _empty_facturaCompraSet.Where("it.Borrado = false");
                }
                return _empty_facturaCompraSet;
            }
        }
        private ObjectQuery<FacturaCompra> _empty_facturaCompraSet;
    
        /// <summary>
        /// Eleven paths, ten of which also appear in ReciboSet: Proveedor and the nine from Empresa
        /// through DatosSecundarios.
        /// </summary>
        public ObjectQuery<FacturaCompra> FacturaCompraSet
        {
            get
            {
                if ((_facturaCompraSet == null))
                {
                    _facturaCompraSet = CreateObjectSet<Documento>("DocumentoSet").OfType<FacturaCompra>().Include("Orden").Include("Proveedor").Include("Empresa").Include("ImpuestoIVA").Include("Moneda").Include("POS").Include("ProximaHoja").Include("Sucursal").Include("TipoDocumento").Include("CFEData").Include("DatosSecundarios");
                    _facturaCompraSet = _facturaCompraSet.Where("it.Borrado = false");
                }
                return _facturaCompraSet;
            }
        }
        private ObjectQuery<FacturaCompra> _facturaCompraSet;
    
        /// <summary>
        /// Bare FacturaCompraLinea rows, with no loaded or filtered variant alongside.
        /// </summary>
        public ObjectQuery<FacturaCompraLinea> EmptyFacturaCompraLineaSet
        {
            get
            {
                if ((_empty_facturaCompraLineaSet == null))
                {
                    _empty_facturaCompraLineaSet = CreateObjectSet<FacturaCompraLinea>("FacturaCompraLineaSet");
                }
                return _empty_facturaCompraLineaSet;
            }
        }
        private ObjectQuery<FacturaCompraLinea> _empty_facturaCompraLineaSet;
    
        /// <summary>
        /// Bare FacturaCompraMedioPago rows.
        /// </summary>
        public ObjectQuery<FacturaCompraMedioPago> EmptyFacturaCompraMedioPagoSet
        {
            get
            {
                if ((_empty_facturaCompraMedioPagoSet == null))
                {
                    _empty_facturaCompraMedioPagoSet = CreateObjectSet<FacturaCompraMedioPago>("FacturaCompraMedioPagoSet");
                }
                return _empty_facturaCompraMedioPagoSet;
            }
        }
        private ObjectQuery<FacturaCompraMedioPago> _empty_facturaCompraMedioPagoSet;
    
        /// <summary>
        /// Bare FacturaCompraVencimiento rows.
        /// </summary>
        public ObjectQuery<FacturaCompraVencimiento> EmptyFacturaCompraVencimientoSet
        {
            get
            {
                if ((_empty_facturaCompraVencimientoSet == null))
                {
                    _empty_facturaCompraVencimientoSet = CreateObjectSet<FacturaCompraVencimiento>("FacturaCompraVencimientoSet");
                }
                return _empty_facturaCompraVencimientoSet;
            }
        }
        private ObjectQuery<FacturaCompraVencimiento> _empty_facturaCompraVencimientoSet;
    
        /// <summary>
        /// Bare FacturaLinea rows; FacturaLineaSet loads four references.
        /// </summary>
        public ObjectQuery<FacturaLinea> EmptyFacturaLineaSet
        {
            get
            {
                if ((_empty_facturaLineaSet == null))
                {
                    _empty_facturaLineaSet = CreateObjectSet<FacturaLinea>("FacturaLineaSet");
                }
                return _empty_facturaLineaSet;
            }
        }
        private ObjectQuery<FacturaLinea> _empty_facturaLineaSet;
    
        /// <summary>
        /// The Factura include brings the parent as a plain row, without the thirteen references
        /// that FacturaSet loads.
        /// </summary>
        public ObjectQuery<FacturaLinea> FacturaLineaSet
        {
            get
            {
                if ((_facturaLineaSet == null))
                {
                    _facturaLineaSet = CreateObjectSet<FacturaLinea>("FacturaLineaSet").Include("Factura").Include("SKUEmpresa").Include("UnidadVenta").Include("ImpuestoIVA");
                }
                return _facturaLineaSet;
            }
        }
        private ObjectQuery<FacturaLinea> _facturaLineaSet;
    
        /// <summary>
        /// Bare FacturaMedioPago rows.
        /// </summary>
        public ObjectQuery<FacturaMedioPago> EmptyFacturaMedioPagoSet
        {
            get
            {
                if ((_empty_facturaMedioPagoSet == null))
                {
                    _empty_facturaMedioPagoSet = CreateObjectSet<FacturaMedioPago>("FacturaMedioPagoSet");
                }
                return _empty_facturaMedioPagoSet;
            }
        }
        private ObjectQuery<FacturaMedioPago> _empty_facturaMedioPagoSet;
    
        /// <summary>
        /// Bare FacturaTerminoPago rows.
        /// </summary>
        public ObjectQuery<FacturaTerminoPago> EmptyFacturaTerminoPagoSet
        {
            get
            {
                if ((_empty_facturaTerminoPagoSet == null))
                {
                    _empty_facturaTerminoPagoSet = CreateObjectSet<FacturaTerminoPago>("FacturaTerminoPagoSet");
                }
                return _empty_facturaTerminoPagoSet;
            }
        }
        private ObjectQuery<FacturaTerminoPago> _empty_facturaTerminoPagoSet;
    
        /// <summary>
        /// Bare FacturaVencimiento rows.
        /// </summary>
        public ObjectQuery<FacturaVencimiento> EmptyFacturaVencimientoSet
        {
            get
            {
                if ((_empty_facturaVencimientoSet == null))
                {
                    _empty_facturaVencimientoSet = CreateObjectSet<FacturaVencimiento>("FacturaVencimientoSet");
                }
                return _empty_facturaVencimientoSet;
            }
        }
        private ObjectQuery<FacturaVencimiento> _empty_facturaVencimientoSet;
    
        /// <summary>
        /// This and FallaMercaderiaSet build the same bare query.
        /// </summary>
        public ObjectQuery<FallaMercaderia> EmptyFallaMercaderiaSet
        {
            get
            {
                if ((_empty_fallaMercaderiaSet == null))
                {
                    _empty_fallaMercaderiaSet = CreateObjectSet<FallaMercaderia>("FallaMercaderiaSet");
                }
                return _empty_fallaMercaderiaSet;
            }
        }
        private ObjectQuery<FallaMercaderia> _empty_fallaMercaderiaSet;
    
        /// <summary>
        /// Same as EmptyFallaMercaderiaSet, cached separately.
        /// </summary>
        public ObjectQuery<FallaMercaderia> FallaMercaderiaSet
        {
            get
            {
                if ((_fallaMercaderiaSet == null))
                {
                    _fallaMercaderiaSet = CreateObjectSet<FallaMercaderia>("FallaMercaderiaSet");
                }
                return _fallaMercaderiaSet;
            }
        }
        private ObjectQuery<FallaMercaderia> _fallaMercaderiaSet;
    
        /// <summary>
        /// Active FidelizacionCliente rows, bare.
        /// </summary>
        public ObjectQuery<FidelizacionCliente> EmptyFidelizacionClienteSet
        {
            get
            {
                if ((_empty_fidelizacionClienteSet == null))
                {
                    _empty_fidelizacionClienteSet = CreateObjectSet<FidelizacionCliente>("FidelizacionClienteSet");
                    _empty_fidelizacionClienteSet = _empty_fidelizacionClienteSet.Where("it.Borrado = false");
                }
                return _empty_fidelizacionClienteSet;
            }
        }
        private ObjectQuery<FidelizacionCliente> _empty_fidelizacionClienteSet;
    
        /// <summary>
        /// Active rows with ClienteRetail and TarjetaFidelizacion. The ClienteRetail is loaded even
        /// if its own Borrado is true, because the filter tests the FidelizacionCliente row alone.
        /// </summary>
        public ObjectQuery<FidelizacionCliente> FidelizacionClienteSet
        {
            get
            {
                if ((_fidelizacionClienteSet == null))
                {
                    _fidelizacionClienteSet = CreateObjectSet<FidelizacionCliente>("FidelizacionClienteSet").Include("ClienteRetail").Include("TarjetaFidelizacion");
                    _fidelizacionClienteSet = _fidelizacionClienteSet.Where("it.Borrado = false");
                }
                return _fidelizacionClienteSet;
            }
        }
        private ObjectQuery<FidelizacionCliente> _fidelizacionClienteSet;
    
        /// <summary>
        /// Bare FormularioNumerador rows.
        /// </summary>
        public ObjectQuery<FormularioNumerador> EmptyFormularioNumeradorSet
        {
            get
            {
                if ((_empty_formularioNumeradorSet == null))
                {
                    _empty_formularioNumeradorSet = CreateObjectSet<FormularioNumerador>("FormularioNumeradorSet");
                }
                return _empty_formularioNumeradorSet;
            }
        }
        private ObjectQuery<FormularioNumerador> _empty_formularioNumeradorSet;
    
        /// <summary>
        /// Loads the Sucursal of each FormularioNumerador, unfiltered.
        /// </summary>
        public ObjectQuery<FormularioNumerador> FormularioNumeradorSet
        {
            get
            {
                if ((_formularioNumeradorSet == null))
                {
                    _formularioNumeradorSet = CreateObjectSet<FormularioNumerador>("FormularioNumeradorSet").Include("Sucursal");
                }
                return _formularioNumeradorSet;
            }
        }
        private ObjectQuery<FormularioNumerador> _formularioNumeradorSet;
    
        /// <summary>
        /// Loads each Funcion's FuncionAgrupador one level deep; that FuncionAgrupador's own parent
        /// stays unloaded.
        /// </summary>
        public ObjectQuery<Funcion> FuncionSet
        {
            get
            {
                if ((_funcionSet == null))
                {
                    _funcionSet = CreateObjectSet<Funcion>("FuncionSet").Include("FuncionAgrupador");
                }
                return _funcionSet;
            }
        }
        private ObjectQuery<Funcion> _funcionSet;
    
        /// <summary>
        /// Loads the direct FuncionAgrupadorPadre and no further; a grandparent would need a dotted
        /// path such as FuncionAgrupadorPadre.FuncionAgrupadorPadre, which Include also accepts.
        /// </summary>
        public ObjectQuery<FuncionAgrupador> FuncionAgrupadorSet
        {
            get
            {
                if ((_funcionAgrupadorSet == null))
                {
                    _funcionAgrupadorSet = CreateObjectSet<FuncionAgrupador>("FuncionAgrupadorSet").Include("FuncionAgrupadorPadre");
                }
                return _funcionAgrupadorSet;
            }
        }
        private ObjectQuery<FuncionAgrupador> _funcionAgrupadorSet;
    
        /// <summary>
        /// Bare GadgetUsuario rows.
        /// </summary>
        public ObjectQuery<GadgetUsuario> EmptyGadgetUsuarioSet
        {
            get
            {
                if ((_empty_gadgetUsuarioSet == null))
                {
                    _empty_gadgetUsuarioSet = CreateObjectSet<GadgetUsuario>("GadgetUsuarioSet");
                }
                return _empty_gadgetUsuarioSet;
            }
        }
        private ObjectQuery<GadgetUsuario> _empty_gadgetUsuarioSet;
    
        /// <summary>
        /// Loads GadgetWindow and Usuario per row, unfiltered.
        /// </summary>
        public ObjectQuery<GadgetUsuario> GadgetUsuarioSet
        {
            get
            {
                if ((_gadgetUsuarioSet == null))
                {
                    _gadgetUsuarioSet = CreateObjectSet<GadgetUsuario>("GadgetUsuarioSet").Include("GadgetWindow").Include("Usuario");
                }
                return _gadgetUsuarioSet;
            }
        }
        private ObjectQuery<GadgetUsuario> _gadgetUsuarioSet;
    
        /// <summary>
        /// Bare GadgetWindowUsuario rows.
        /// </summary>
        public ObjectQuery<GadgetWindowUsuario> EmptyGadgetWindowUsuarioSet
        {
            get
            {
                if ((_empty_gadgetWindowUsuarioSet == null))
                {
                    _empty_gadgetWindowUsuarioSet = CreateObjectSet<GadgetWindowUsuario>("GadgetWindowUsuarioSet");
                }
                return _empty_gadgetWindowUsuarioSet;
            }
        }
        private ObjectQuery<GadgetWindowUsuario> _empty_gadgetWindowUsuarioSet;
    
        /// <summary>
        /// Loads ImagenMenu and Usuario per row, unfiltered.
        /// </summary>
        public ObjectQuery<GadgetWindowUsuario> GadgetWindowUsuarioSet
        {
            get
            {
                if ((_gadgetWindowUsuarioSet == null))
                {
                    _gadgetWindowUsuarioSet = CreateObjectSet<GadgetWindowUsuario>("GadgetWindowUsuarioSet").Include("ImagenMenu").Include("Usuario");
                }
                return _gadgetWindowUsuarioSet;
            }
        }
        private ObjectQuery<GadgetWindowUsuario> _gadgetWindowUsuarioSet;
    
        /// <summary>
        /// GrupoComercial has two properties over the same bare, unfiltered query.
        /// </summary>
        public ObjectQuery<GrupoComercial> EmptyGrupoComercialSet
        {
            get
            {
                if ((_empty_grupoComercialSet == null))
                {
                    _empty_grupoComercialSet = CreateObjectSet<GrupoComercial>("GrupoComercialSet");
                }
                return _empty_grupoComercialSet;
            }
        }
        private ObjectQuery<GrupoComercial> _empty_grupoComercialSet;
    
        /// <summary>
        /// Same definition as EmptyGrupoComercialSet, in its own field.
        /// </summary>
        public ObjectQuery<GrupoComercial> GrupoComercialSet
        {
            get
            {
                if ((_grupoComercialSet == null))
                {
                    _grupoComercialSet = CreateObjectSet<GrupoComercial>("GrupoComercialSet");
                }
                return _grupoComercialSet;
            }
        }
        private ObjectQuery<GrupoComercial> _grupoComercialSet;
    
        /// <summary>
        /// GrupoSucursales likewise has two properties over one bare definition.
        /// </summary>
        public ObjectQuery<GrupoSucursales> EmptyGrupoSucursalesSet
        {
            get
            {
                if ((_empty_grupoSucursalesSet == null))
                {
                    _empty_grupoSucursalesSet = CreateObjectSet<GrupoSucursales>("GrupoSucursalesSet");
                }
                return _empty_grupoSucursalesSet;
            }
        }
        private ObjectQuery<GrupoSucursales> _empty_grupoSucursalesSet;
    
        /// <summary>
        /// Same definition as EmptyGrupoSucursalesSet.
        /// </summary>
        public ObjectQuery<GrupoSucursales> GrupoSucursalesSet
        {
            get
            {
                if ((_grupoSucursalesSet == null))
                {
                    _grupoSucursalesSet = CreateObjectSet<GrupoSucursales>("GrupoSucursalesSet");
                }
                return _grupoSucursalesSet;
            }
        }
        private ObjectQuery<GrupoSucursales> _grupoSucursalesSet;
    
        /// <summary>
        /// IdentificacionTarjetaBanco with Banco, Pais and TarjetaCredito; there is no filter and
        /// no bare variant alongside it.
        /// </summary>
        public ObjectQuery<IdentificacionTarjetaBanco> IdentificacionTarjetaBancoSet
        {
            get
            {
                if ((_identificacionTarjetaBancoSet == null))
                {
                    _identificacionTarjetaBancoSet = CreateObjectSet<IdentificacionTarjetaBanco>("IdentificacionTarjetaBancoSet").Include("Banco").Include("Pais").Include("TarjetaCredito");
                }
                return _identificacionTarjetaBancoSet;
            }
        }
        private ObjectQuery<IdentificacionTarjetaBanco> _identificacionTarjetaBancoSet;
    
        /// <summary>
        /// Both Imagen properties are the same bare, unfiltered query.
        /// </summary>
        public ObjectQuery<Imagen> EmptyImagenSet
        {
            get
            {
                if ((_empty_imagenSet == null))
                {
                    _empty_imagenSet = CreateObjectSet<Imagen>("ImagenSet");
                }
                return _empty_imagenSet;
            }
        }
        private ObjectQuery<Imagen> _empty_imagenSet;
    
        /// <summary>
        /// Same as EmptyImagenSet despite the plain name.
        /// </summary>
        public ObjectQuery<Imagen> ImagenSet
        {
            get
            {
                if ((_imagenSet == null))
                {
                    _imagenSet = CreateObjectSet<Imagen>("ImagenSet");
                }
                return _imagenSet;
            }
        }
        private ObjectQuery<Imagen> _imagenSet;
    
        /// <summary>
        /// Both Impuesto properties apply the Borrado filter with no Include, so they return the
        /// same rows from different cached objects.
        /// </summary>
        public ObjectQuery<Impuesto> EmptyImpuestoSet
        {
            get
            {
                if ((_empty_impuestoSet == null))
                {
                    _empty_impuestoSet = CreateObjectSet<Impuesto>("ImpuestoSet");
                    _empty_impuestoSet = _empty_impuestoSet.Where("it.Borrado = false");
                }
                return _empty_impuestoSet;
            }
        }
        private ObjectQuery<Impuesto> _empty_impuestoSet;
    
        /// <summary>
        /// Same filtered, bare definition as EmptyImpuestoSet.
        /// </summary>
        public ObjectQuery<Impuesto> ImpuestoSet
        {
            get
            {
                if ((_impuestoSet == null))
                {
                    _impuestoSet = CreateObjectSet<Impuesto>("ImpuestoSet");
                    _impuestoSet = _impuestoSet.Where("it.Borrado = false");
                }
                return _impuestoSet;
            }
        }
        private ObjectQuery<Impuesto> _impuestoSet;
    
        /// <summary>
        /// Five paths per ImpuestoEmpresa, including the Impuesto row itself. That Impuesto is
        /// loaded even if its Borrado is true, unlike reads through ImpuestoSet.
        /// </summary>
        public ObjectQuery<ImpuestoEmpresa> ImpuestoEmpresaSet
        {
            get
            {
                if ((_impuestoEmpresaSet == null))
                {
                    _impuestoEmpresaSet = CreateObjectSet<ImpuestoEmpresa>("ImpuestoEmpresaSet").Include("CuentaContable").Include("Empresa").Include("Impuesto").Include("Moneda").Include("CuentaContableCompras");
                }
                return _impuestoEmpresaSet;
            }
        }
        private ObjectQuery<ImpuestoEmpresa> _impuestoEmpresaSet;
    
        /// <summary>
        /// Bare Inventario rows.
        /// </summary>
        public ObjectQuery<Inventario> EmptyInventarioSet
        {
            get
            {
                if ((_empty_inventarioSet == null))
                {
                    _empty_inventarioSet = CreateObjectSet<Inventario>("InventarioSet");
                }
                return _empty_inventarioSet;
            }
        }
        private ObjectQuery<Inventario> _empty_inventarioSet;
    
        /// <summary>
        /// Four references loaded. DepositoUbicacion comes as a plain row, not with the references
        /// DepositoUbicacionSet adds.
        /// </summary>
        public ObjectQuery<Inventario> InventarioSet
        {
            get
            {
                if ((_inventarioSet == null))
                {
                    _inventarioSet = CreateObjectSet<Inventario>("InventarioSet").Include("Deposito").Include("DepositoUbicacion").Include("UnidadGestion").Include("UsuarioResponsable");
                }
                return _inventarioSet;
            }
        }
        private ObjectQuery<Inventario> _inventarioSet;
    
        /// <summary>
        /// Bare InventarioSKU rows.
        /// </summary>
        public ObjectQuery<InventarioSKU> EmptyInventarioSKUSet
        {
            get
            {
                if ((_empty_inventarioSKUSet == null))
                {
                    _empty_inventarioSKUSet = CreateObjectSet<InventarioSKU>("InventarioSKUSet");
                }
                return _empty_inventarioSKUSet;
            }
        }
        private ObjectQuery<InventarioSKU> _empty_inventarioSKUSet;
    
        /// <summary>
        /// Active ListaPrecio rows, bare. For a row with Borrado true, EmptyListaPrecioSet and
        /// ListaPrecioSet leave it out, while _ListaPrecioSet and _EmptyListaPrecioSet return it.
        /// </summary>
        public ObjectQuery<ListaPrecio> EmptyListaPrecioSet
        {
            get
            {
                if ((_empty_listaPrecioSet == null))
                {
                    _empty_listaPrecioSet = CreateObjectSet<ListaPrecio>("ListaPrecioSet");
                    _empty_listaPrecioSet = _empty_listaPrecioSet.Where("it.Borrado = false");
                }
                return _empty_listaPrecioSet;
            }
        }
        private ObjectQuery<ListaPrecio> _empty_listaPrecioSet;
    
        /// <summary>
        /// Active rows with four references. The filter doesn't reach the included ListaBase, so
        /// one marked Borrado can still appear through it.
        /// </summary>
        public ObjectQuery<ListaPrecio> ListaPrecioSet
        {
            get
            {
                if ((_listaPrecioSet == null))
                {
                    _listaPrecioSet = CreateObjectSet<ListaPrecio>("ListaPrecioSet").Include("Empresa").Include("ListaBase").Include("Moneda").Include("Temporada");
                    _listaPrecioSet = _listaPrecioSet.Where("it.Borrado = false");
                }
                return _listaPrecioSet;
            }
        }
        private ObjectQuery<ListaPrecio> _listaPrecioSet;
    
        /// <summary>
        /// Same four paths as ListaPrecioSet, without the filter.
        /// </summary>
        public ObjectQuery<ListaPrecio> _ListaPrecioSet
        {
            get
            {
                if ((_listaPrecioSet1 == null))
                {
                    _listaPrecioSet1 = CreateObjectSet<ListaPrecio>("ListaPrecioSet").Include("Empresa").Include("ListaBase").Include("Moneda").Include("Temporada");
                }
                return _listaPrecioSet1;
            }
        }
        private ObjectQuery<ListaPrecio> _listaPrecioSet1;
    
        /// <summary>
        /// Every ListaPrecio row as stored, with no Include.
        /// </summary>
        public ObjectQuery<ListaPrecio> _EmptyListaPrecioSet
        {
            get
            {
                if ((_listaPrecioSet2 == null))
                {
                    _listaPrecioSet2 = CreateObjectSet<ListaPrecio>("ListaPrecioSet");
                }
                return _listaPrecioSet2;
            }
        }
        private ObjectQuery<ListaPrecio> _listaPrecioSet2;
    
        /// <summary>
        /// Bare ListaPrecioBase rows.
        /// </summary>
        public ObjectQuery<ListaPrecioBase> EmptyListaPrecioBaseSet
        {
            get
            {
                if ((_empty_listaPrecioBaseSet == null))
                {
                    _empty_listaPrecioBaseSet = CreateObjectSet<ListaPrecioBase>("ListaPrecioBaseSet");
                }
                return _empty_listaPrecioBaseSet;
            }
        }
        private ObjectQuery<ListaPrecioBase> _empty_listaPrecioBaseSet;
    
        /// <summary>
        /// Bare ListaPrecioSucursal rows.
        /// </summary>
        public ObjectQuery<ListaPrecioSucursal> EmptyListaPrecioSucursalSet
        {
            get
            {
                if ((_empty_listaPrecioSucursalSet == null))
                {
                    _empty_listaPrecioSucursalSet = CreateObjectSet<ListaPrecioSucursal>("ListaPrecioSucursalSet");
                }
                return _empty_listaPrecioSucursalSet;
            }
        }
        private ObjectQuery<ListaPrecioSucursal> _empty_listaPrecioSucursalSet;
    
        /// <summary>
        /// Lote rows with no Include and no filter, even though the name has no Empty prefix.
        /// </summary>
        public ObjectQuery<Lote> LoteSet
        {
            get
            {
                if ((_loteSet == null))
                {
                    _loteSet = CreateObjectSet<Lote>("LoteSet");
                }
                return _loteSet;
            }
        }
        private ObjectQuery<Lote> _loteSet;
    
        /// <summary>
        /// Bare MapeoCodigosSistema rows; the SistemaExterno reference is not loaded by this query.
        /// </summary>
        public ObjectQuery<MapeoCodigosSistema> EmptyMapeoCodigosSistemaSet
        {
            get
            {
                if ((_empty_mapeoCodigosSistemaSet == null))
                {
                    _empty_mapeoCodigosSistemaSet = CreateObjectSet<MapeoCodigosSistema>("MapeoCodigosSistemaSet");
                }
                return _empty_mapeoCodigosSistemaSet;
            }
        }
        private ObjectQuery<MapeoCodigosSistema> _empty_mapeoCodigosSistemaSet;
    
        /// <summary>
        /// All three Moneda properties build the same bare, unfiltered query, each in its own
        /// field.
        /// </summary>
        public ObjectQuery<Moneda> EmptyMonedaSet
        {
            get
            {
                if ((_empty_monedaSet == null))
                {
                    _empty_monedaSet = CreateObjectSet<Moneda>("MonedaSet");
                }
                return _empty_monedaSet;
            }
        }
        private ObjectQuery<Moneda> _empty_monedaSet;
    
        /// <summary>
        /// Despite the plain name, it loads nothing and filters nothing.
        /// </summary>
        public ObjectQuery<Moneda> MonedaSet
        {
            get
            {
                if ((_monedaSet == null))
                {
                    _monedaSet = CreateObjectSet<Moneda>("MonedaSet");
                }
                return _monedaSet;
            }
        }
        private ObjectQuery<Moneda> _monedaSet;
    
        /// <summary>
        /// Third copy of the bare Moneda query, held in _monedaSet2.
        /// </summary>
        public ObjectQuery<Moneda> _EmptyMonedaSet
        {
            get
            {
                if ((_monedaSet2 == null))
                {
                    _monedaSet2 = CreateObjectSet<Moneda>("MonedaSet");
                }
                return _monedaSet2;
            }
        }
        private ObjectQuery<Moneda> _monedaSet2;
    
        /// <summary>
        /// Bare MonedaCotizacion rows.
        /// </summary>
        public ObjectQuery<MonedaCotizacion> EmptyMonedaCotizacionSet
        {
            get
            {
                if ((_empty_monedaCotizacionSet == null))
                {
                    _empty_monedaCotizacionSet = CreateObjectSet<MonedaCotizacion>("MonedaCotizacionSet");
                }
                return _empty_monedaCotizacionSet;
            }
        }
        private ObjectQuery<MonedaCotizacion> _empty_monedaCotizacionSet;
    
        /// <summary>
        /// Loads Moneda and Sucursal per row; the Sucursal is returned even when its Borrado is
        /// true.
        /// </summary>
        public ObjectQuery<MonedaCotizacion> MonedaCotizacionSet
        {
            get
            {
                if ((_monedaCotizacionSet == null))
                {
                    _monedaCotizacionSet = CreateObjectSet<MonedaCotizacion>("MonedaCotizacionSet").Include("Moneda").Include("Sucursal");
                }
                return _monedaCotizacionSet;
            }
        }
        private ObjectQuery<MonedaCotizacion> _monedaCotizacionSet;
    
        /// <summary>
        /// Both MotivoReimpresionDocumento properties are the same bare query.
        /// </summary>
        public ObjectQuery<MotivoReimpresionDocumento> EmptyMotivoReimpresionDocumentoSet
        {
            get
            {
                if ((_empty_motivoReimpresionDocumentoSet == null))
                {
                    _empty_motivoReimpresionDocumentoSet = CreateObjectSet<MotivoReimpresionDocumento>("MotivoReimpresionDocumentoSet");
                }
                return _empty_motivoReimpresionDocumentoSet;
            }
        }
        private ObjectQuery<MotivoReimpresionDocumento> _empty_motivoReimpresionDocumentoSet;
    
        /// <summary>
        /// Same as EmptyMotivoReimpresionDocumentoSet, cached separately.
        /// </summary>
        public ObjectQuery<MotivoReimpresionDocumento> MotivoReimpresionDocumentoSet
        {
            get
            {
                if ((_motivoReimpresionDocumentoSet == null))
                {
                    _motivoReimpresionDocumentoSet = CreateObjectSet<MotivoReimpresionDocumento>("MotivoReimpresionDocumentoSet");
                }
                return _motivoReimpresionDocumentoSet;
            }
        }
        private ObjectQuery<MotivoReimpresionDocumento> _motivoReimpresionDocumentoSet;
    
        /// <summary>
        /// Bare MovimientoCaja rows.
        /// </summary>
        public ObjectQuery<MovimientoCaja> EmptyMovimientoCajaSet
        {
            get
            {
                if ((_empty_movimientoCajaSet == null))
                {
                    _empty_movimientoCajaSet = CreateObjectSet<MovimientoCaja>("MovimientoCajaSet");
                }
                return _empty_movimientoCajaSet;
            }
        }
        private ObjectQuery<MovimientoCaja> _empty_movimientoCajaSet;
    
        /// <summary>
        /// Nine paths per row. The Documento include loads that row without the references
        /// FacturaSet or ReciboSet would add, and PlanPagos is loaded whatever its Borrado value.
        /// </summary>
        public ObjectQuery<MovimientoCaja> MovimientoCajaSet
        {
            get
            {
                if ((_movimientoCajaSet == null))
                {
                    _movimientoCajaSet = CreateObjectSet<MovimientoCaja>("MovimientoCajaSet").Include("Caja").Include("Documento").Include("Moneda").Include("TipoMovimientoCaja").Include("TipoMedioPago").Include("ArqueoApertura").Include("PlanPagos").Include("TipoDocVale").Include("FacturaMedioPago");
                }
                return _movimientoCajaSet;
            }
        }
        private ObjectQuery<MovimientoCaja> _movimientoCajaSet;
    
        /// <summary>
        /// Bare MovimientoFidelizacion rows.
        /// </summary>
        public ObjectQuery<MovimientoFidelizacion> EmptyMovimientoFidelizacionSet
        {
            get
            {
                if ((_empty_movimientoFidelizacionSet == null))
                {
                    _empty_movimientoFidelizacionSet = CreateObjectSet<MovimientoFidelizacion>("MovimientoFidelizacionSet");
                }
                return _empty_movimientoFidelizacionSet;
            }
        }
        private ObjectQuery<MovimientoFidelizacion> _empty_movimientoFidelizacionSet;
    
        /// <summary>
        /// Bare MovimientoStock rows.
        /// </summary>
        public ObjectQuery<MovimientoStock> EmptyMovimientoStockSet
        {
            get
            {
                if ((_empty_movimientoStockSet == null))
                {
                    _empty_movimientoStockSet = CreateObjectSet<MovimientoStock>("MovimientoStockSet");
                }
                return _empty_movimientoStockSet;
            }
        }
        private ObjectQuery<MovimientoStock> _empty_movimientoStockSet;
    
        /// <summary>
        /// Eight references loaded per row; SKUEmpresa arrives without the eight paths
        /// SKUEmpresaSet adds and without its Borrado filter.
        /// </summary>
        public ObjectQuery<MovimientoStock> MovimientoStockSet
        {
            get
            {
                if ((_movimientoStockSet == null))
                {
                    _movimientoStockSet = CreateObjectSet<MovimientoStock>("MovimientoStockSet").Include("Carton").Include("Ubicacion").Include("Documento").Include("RemitoLinea").Include("SKUEmpresa").Include("TipoMovimiento").Include("Usuario").Include("OrdenEntregaParcial");
                }
                return _movimientoStockSet;
            }
        }
        private ObjectQuery<MovimientoStock> _movimientoStockSet;
    
        /// <summary>
        /// Bare Notificacion rows.
        /// </summary>
        public ObjectQuery<Notificacion> EmptyNotificacionSet
        {
            get
            {
                if ((_empty_notificacionSet == null))
                {
                    _empty_notificacionSet = CreateObjectSet<Notificacion>("NotificacionSet");
                }
                return _empty_notificacionSet;
            }
        }
        private ObjectQuery<Notificacion> _empty_notificacionSet;
    
        /// <summary>
        /// Bare ObjetivoSucursal rows.
        /// </summary>
        public ObjectQuery<ObjetivoSucursal> EmptyObjetivoSucursalSet
        {
            get
            {
                if ((_empty_objetivoSucursalSet == null))
                {
                    _empty_objetivoSucursalSet = CreateObjectSet<ObjetivoSucursal>("ObjetivoSucursalSet");
                }
                return _empty_objetivoSucursalSet;
            }
        }
        private ObjectQuery<ObjetivoSucursal> _empty_objetivoSucursalSet;
    
        /// <summary>
        /// Bare Orden rows with no loaded variant alongside; FacturaCompraSet reaches an Orden
        /// through its own Orden include.
        /// </summary>
        public ObjectQuery<Orden> EmptyOrdenSet
        {
            get
            {
                if ((_empty_ordenSet == null))
                {
                    _empty_ordenSet = CreateObjectSet<Orden>("OrdenSet");
                }
                return _empty_ordenSet;
            }
        }
        private ObjectQuery<Orden> _empty_ordenSet;
    
        /// <summary>
        /// Bare OrdenEntregaParcial rows.
        /// </summary>
        public ObjectQuery<OrdenEntregaParcial> EmptyOrdenEntregaParcialSet
        {
            get
            {
                if ((_empty_ordenEntregaParcialSet == null))
                {
                    _empty_ordenEntregaParcialSet = CreateObjectSet<OrdenEntregaParcial>("OrdenEntregaParcialSet");
                }
                return _empty_ordenEntregaParcialSet;
            }
        }
        private ObjectQuery<OrdenEntregaParcial> _empty_ordenEntregaParcialSet;
    
        /// <summary>
        /// Bare OrdenEntregaParcialSKU rows.
        /// </summary>
        public ObjectQuery<OrdenEntregaParcialSKU> EmptyOrdenEntregaParcialSKUSet
        {
            get
            {
                if ((_empty_ordenEntregaParcialSKUSet == null))
                {
                    _empty_ordenEntregaParcialSKUSet = CreateObjectSet<OrdenEntregaParcialSKU>("OrdenEntregaParcialSKUSet");
                }
                return _empty_ordenEntregaParcialSKUSet;
            }
        }
        private ObjectQuery<OrdenEntregaParcialSKU> _empty_ordenEntregaParcialSKUSet;
    
        /// <summary>
        /// Bare OrdenSKU rows.
        /// </summary>
        public ObjectQuery<OrdenSKU> EmptyOrdenSKUSet
        {
            get
            {
                if ((_empty_ordenSKUSet == null))
                {
                    _empty_ordenSKUSet = CreateObjectSet<OrdenSKU>("OrdenSKUSet");
                }
                return _empty_ordenSKUSet;
            }
        }
        private ObjectQuery<OrdenSKU> _empty_ordenSKUSet;
    
        /// <summary>
        /// Bare OrdenWeb rows.
        /// </summary>
        public ObjectQuery<OrdenWeb> EmptyOrdenWebSet
        {
            get
            {
                if ((_empty_ordenWebSet == null))
                {
                    _empty_ordenWebSet = CreateObjectSet<OrdenWeb>("OrdenWebSet");
                }
                return _empty_ordenWebSet;
            }
        }
        private ObjectQuery<OrdenWeb> _empty_ordenWebSet;
    
        /// <summary>
        /// Loads Factura, SucursalFacturacion and SucursalRetiro; the Factura comes without
        /// FacturaSet's thirteen references.
        /// </summary>
        public ObjectQuery<OrdenWeb> OrdenWebSet
        {
            get
            {
                if ((_ordenWebSet == null))
                {
                    _ordenWebSet = CreateObjectSet<OrdenWeb>("OrdenWebSet").Include("Factura").Include("SucursalFacturacion").Include("SucursalRetiro");
                }
                return _ordenWebSet;
            }
        }
        private ObjectQuery<OrdenWeb> _ordenWebSet;
    
        /// <summary>
        /// Bare OrdenWebLinea rows.
        /// </summary>
        public ObjectQuery<OrdenWebLinea> EmptyOrdenWebLineaSet
        {
            get
            {
                if ((_empty_ordenWebLineaSet == null))
                {
                    _empty_ordenWebLineaSet = CreateObjectSet<OrdenWebLinea>("OrdenWebLineaSet");
                }
                return _empty_ordenWebLineaSet;
            }
        }
        private ObjectQuery<OrdenWebLinea> _empty_ordenWebLineaSet;
    
        /// <summary>
        /// Parametro rows, with no Include and no filter.
        /// </summary>
        public ObjectQuery<Parametro> ParametroSet
        {
            get
            {
                if ((_parametroSet == null))
                {
                    _parametroSet = CreateObjectSet<Parametro>("ParametroSet");
                }
                return _parametroSet;
            }
        }
        private ObjectQuery<Parametro> _parametroSet;
    
        /// <summary>
        /// Active Pedido rows narrowed from DocumentoSet; no loaded Pedido variant is declared
        /// alongside it.
        /// </summary>
        public ObjectQuery<Pedido> EmptyPedidoSet
        {
            get
            {
                if ((_empty_pedidoSet == null))
                {
                    _empty_pedidoSet = CreateObjectSet<Documento>("DocumentoSet").OfType<Pedido>();
                    _empty_pedidoSet = _empty_pedidoSet.Where("it.Borrado = false");
                }
                return _empty_pedidoSet;
            }
        }
        private ObjectQuery<Pedido> _empty_pedidoSet;
    
        /// <summary>
        /// Bare PedidoSKU rows.
        /// </summary>
        public ObjectQuery<PedidoSKU> EmptyPedidoSKUSet
        {
            get
            {
                if ((_empty_pedidoSKUSet == null))
                {
                    _empty_pedidoSKUSet = CreateObjectSet<PedidoSKU>("PedidoSKUSet");
                }
                return _empty_pedidoSKUSet;
            }
        }
        private ObjectQuery<PedidoSKU> _empty_pedidoSKUSet;
    
        /// <summary>
        /// Bare PermisoSeguridad rows.
        /// </summary>
        public ObjectQuery<PermisoSeguridad> EmptyPermisoSeguridadSet
        {
            get
            {
                if ((_empty_permisoSeguridadSet == null))
                {
                    _empty_permisoSeguridadSet = CreateObjectSet<PermisoSeguridad>("PermisoSeguridadSet");
                }
                return _empty_permisoSeguridadSet;
            }
        }
        private ObjectQuery<PermisoSeguridad> _empty_permisoSeguridadSet;
    
        /// <summary>
        /// Loads UnidadGestion, Rol and Usuario per PermisoSeguridad row, unfiltered.
        /// </summary>
        public ObjectQuery<PermisoSeguridad> PermisoSeguridadSet
        {
            get
            {
                if ((_permisoSeguridadSet == null))
                {
                    _permisoSeguridadSet = CreateObjectSet<PermisoSeguridad>("PermisoSeguridadSet").Include("UnidadGestion").Include("Rol").Include("Usuario");
                }
                return _permisoSeguridadSet;
            }
        }
        private ObjectQuery<PermisoSeguridad> _permisoSeguridadSet;
    
        /// <summary>
        /// Active PlanPagos rows, bare.
        /// </summary>
        public ObjectQuery<PlanPagos> EmptyPlanPagosSet
        {
            get
            {
                if ((_empty_planPagosSet == null))
                {
                    _empty_planPagosSet = CreateObjectSet<PlanPagos>("PlanPagosSet");
                    _empty_planPagosSet = _empty_planPagosSet.Where("it.Borrado = false");
                }
                return _empty_planPagosSet;
            }
        }
        private ObjectQuery<PlanPagos> _empty_planPagosSet;
    
        /// <summary>
        /// Active rows with three references; a TarjetaCredito with Borrado true still loads
        /// through this include, unlike reads through EmptyTarjetaCreditoSet.
        /// </summary>
        public ObjectQuery<PlanPagos> PlanPagosSet
        {
            get
            {
                if ((_planPagosSet == null))
                {
                    _planPagosSet = CreateObjectSet<PlanPagos>("PlanPagosSet").Include("Empresa").Include("ImpuestoIvaInteres").Include("TarjetaCredito");
                    _planPagosSet = _planPagosSet.Where("it.Borrado = false");
                }
                return _planPagosSet;
            }
        }
        private ObjectQuery<PlanPagos> _planPagosSet;
    
        /// <summary>
        /// Bare PlanVentaDiaria rows.
        /// </summary>
        public ObjectQuery<PlanVentaDiaria> EmptyPlanVentaDiariaSet
        {
            get
            {
                if ((_empty_planVentaDiariaSet == null))
                {
                    _empty_planVentaDiariaSet = CreateObjectSet<PlanVentaDiaria>("PlanVentaDiariaSet");
                }
                return _empty_planVentaDiariaSet;
            }
        }
        private ObjectQuery<PlanVentaDiaria> _empty_planVentaDiariaSet;
    
        /// <summary>
        /// The Include string keeps the underscore in Categoria_Producto and must match that
        /// navigation's name exactly.
        /// </summary>
        public ObjectQuery<PlanVentaDiariaConfig> PlanVentaDiariaConfigSet
        {
            get
            {
                if ((_planVentaDiariaConfigSet == null))
                {
                    _planVentaDiariaConfigSet = CreateObjectSet<PlanVentaDiariaConfig>("PlanVentaDiariaConfigSet").Include("Categoria_Producto");
                }
                return _planVentaDiariaConfigSet;
            }
        }
        private ObjectQuery<PlanVentaDiariaConfig> _planVentaDiariaConfigSet;
    
        /// <summary>
        /// Bare POS rows.
        /// </summary>
        public ObjectQuery<POS> EmptyPOSSet
        {
            get
            {
                if ((_empty_pOSSet == null))
                {
                    _empty_pOSSet = CreateObjectSet<POS>("POSSet");
                }
                return _empty_pOSSet;
            }
        }
        private ObjectQuery<POS> _empty_pOSSet;
    
        /// <summary>
        /// Seven paths per POS. TipoDocumentoFacturacionDefault is loaded as a plain row, without
        /// the five paths TipoDocumentoSet adds.
        /// </summary>
        public ObjectQuery<POS> POSSet
        {
            get
            {
                if ((_pOSSet == null))
                {
                    _pOSSet = CreateObjectSet<POS>("POSSet").Include("CajaAcumula").Include("ImpresoraFacturas").Include("ImpresoraRemitos").Include("MonedaFacturacionDefault").Include("Sucursal").Include("TipoDocumentoFacturacionDefault").Include("ImagenFondo");
                }
                return _pOSSet;
            }
        }
        private ObjectQuery<POS> _pOSSet;
    
        /// <summary>
        /// Three references and no filter, so SKUEmpresa or ProductoEmpresa rows marked Borrado can
        /// still load through the includes.
        /// </summary>
        public ObjectQuery<PrecioCompetencia> PrecioCompetenciaSet
        {
            get
            {
                if ((_precioCompetenciaSet == null))
                {
                    _precioCompetenciaSet = CreateObjectSet<PrecioCompetencia>("PrecioCompetenciaSet").Include("Moneda").Include("SKUEmpresa").Include("ProductoEmpresa");
                }
                return _precioCompetenciaSet;
            }
        }
        private ObjectQuery<PrecioCompetencia> _precioCompetenciaSet;
    
        /// <summary>
        /// Bare PrecioProveedor rows.
        /// </summary>
        public ObjectQuery<PrecioProveedor> EmptyPrecioProveedorSet
        {
            get
            {
                if ((_empty_precioProveedorSet == null))
                {
                    _empty_precioProveedorSet = CreateObjectSet<PrecioProveedor>("PrecioProveedorSet");
                }
                return _empty_precioProveedorSet;
            }
        }
        private ObjectQuery<PrecioProveedor> _empty_precioProveedorSet;
    
        /// <summary>
        /// Four references per row, unfiltered; the Proveedor is loaded whatever its Borrado value.
        /// </summary>
        public ObjectQuery<PrecioProveedor> PrecioProveedorSet
        {
            get
            {
                if ((_precioProveedorSet == null))
                {
                    _precioProveedorSet = CreateObjectSet<PrecioProveedor>("PrecioProveedorSet").Include("Moneda").Include("ProductoEmpresa").Include("Proveedor").Include("SKUEmpresa");
                }
                return _precioProveedorSet;
            }
        }
        private ObjectQuery<PrecioProveedor> _precioProveedorSet;
    
        /// <summary>
        /// Bare PrecioSKU rows.
        /// </summary>
        public ObjectQuery<PrecioSKU> EmptyPrecioSKUSet
        {
            get
            {
                if ((_empty_precioSKUSet == null))
                {
                    _empty_precioSKUSet = CreateObjectSet<PrecioSKU>("PrecioSKUSet");
                }
                return _empty_precioSKUSet;
            }
        }
        private ObjectQuery<PrecioSKU> _empty_precioSKUSet;
    
        /// <summary>
        /// Bare PrestamoMercaderia rows.
        /// </summary>
        public ObjectQuery<PrestamoMercaderia> EmptyPrestamoMercaderiaSet
        {
            get
            {
                if ((_empty_prestamoMercaderiaSet == null))
                {
                    _empty_prestamoMercaderiaSet = CreateObjectSet<PrestamoMercaderia>("PrestamoMercaderiaSet");
                }
                return _empty_prestamoMercaderiaSet;
            }
        }
        private ObjectQuery<PrestamoMercaderia> _empty_prestamoMercaderiaSet;
    
        /// <summary>
        /// Active Producto rows, bare. A Producto with Borrado true is returned by _ProductoSet and
        /// by neither EmptyProductoSet nor ProductoSet.
        /// </summary>
        public ObjectQuery<Producto> EmptyProductoSet
        {
            get
            {
                if ((_empty_productoSet == null))
                {
                    _empty_productoSet = CreateObjectSet<Producto>("ProductoSet");
                    _empty_productoSet = _empty_productoSet.Where("it.Borrado = false");
                }
                return _empty_productoSet;
            }
        }
        private ObjectQuery<Producto> _empty_productoSet;
    
        /// <summary>
        /// Active rows with five references; _ProductoSet has the same five paths without the
        /// filter.
        /// </summary>
        public ObjectQuery<Producto> ProductoSet
        {
            get
            {
                if ((_productoSet == null))
                {
                    _productoSet = CreateObjectSet<Producto>("ProductoSet").Include("CurvaTalles").Include("ImagenPrincipal").Include("Talleria").Include("Temporada").Include("UnidadGestion");
                    _productoSet = _productoSet.Where("it.Borrado = false");
                }
                return _productoSet;
            }
        }
        private ObjectQuery<Producto> _productoSet;
    
        /// <summary>
        /// Same paths as ProductoSet with no filter, so Producto rows marked Borrado are returned
        /// too.
        /// </summary>
        public ObjectQuery<Producto> _ProductoSet
        {
            get
            {
                if ((_productoSet1 == null))
                {
                    _productoSet1 = CreateObjectSet<Producto>("ProductoSet").Include("CurvaTalles").Include("ImagenPrincipal").Include("Talleria").Include("Temporada").Include("UnidadGestion");
                }
                return _productoSet1;
            }
        }
        private ObjectQuery<Producto> _productoSet1;
    
        /// <summary>
        /// Active ProductoEmpresa rows, bare; the first of four ProductoEmpresa variants that
        /// differ in Includes and filter.
        /// </summary>
        public ObjectQuery<ProductoEmpresa> EmptyProductoEmpresaSet
        {
            get
            {
                if ((_empty_productoEmpresaSet == null))
                {
                    _empty_productoEmpresaSet = CreateObjectSet<ProductoEmpresa>("ProductoEmpresaSet");
                    _empty_productoEmpresaSet = _empty_productoEmpresaSet.Where("it.Borrado = false");
                }
                return _empty_productoEmpresaSet;
            }
        }
        private ObjectQuery<ProductoEmpresa> _empty_productoEmpresaSet;
    
        /// <summary>
        /// Nine paths. The included Producto is loaded even if its own Borrado is true, since the
        /// filter tests the ProductoEmpresa row alone.
        /// </summary>
        public ObjectQuery<ProductoEmpresa> ProductoEmpresaSet
        {
            get
            {
                if ((_productoEmpresaSet == null))
                {
                    _productoEmpresaSet = CreateObjectSet<ProductoEmpresa>("ProductoEmpresaSet").Include("CuentaContableVentas").Include("CuentaContableStock").Include("Empresa").Include("Impuesto").Include("Producto").Include("Costo").Include("Proveedor").Include("CuentaContableDtoVentas").Include("ImpuestoInterno");
                    _productoEmpresaSet = _productoEmpresaSet.Where("it.Borrado = false");
                }
                return _productoEmpresaSet;
            }
        }
        private ObjectQuery<ProductoEmpresa> _productoEmpresaSet;
    
        /// <summary>
        /// Same nine paths as ProductoEmpresaSet, with no filter.
        /// </summary>
        public ObjectQuery<ProductoEmpresa> _ProductoEmpresaSet
        {
            get
            {
                if ((_productoEmpresaSet1 == null))
                {
                    _productoEmpresaSet1 = CreateObjectSet<ProductoEmpresa>("ProductoEmpresaSet").Include("CuentaContableVentas").Include("CuentaContableStock").Include("Empresa").Include("Impuesto").Include("Producto").Include("Costo").Include("Proveedor").Include("CuentaContableDtoVentas").Include("ImpuestoInterno");
                }
                return _productoEmpresaSet1;
            }
        }
        private ObjectQuery<ProductoEmpresa> _productoEmpresaSet1;
    
        /// <summary>
        /// Every ProductoEmpresa row, with no Include.
        /// </summary>
        public ObjectQuery<ProductoEmpresa> _EmptyProductoEmpresaSet
        {
            get
            {
                if ((_productoEmpresaSet2 == null))
                {
                    _productoEmpresaSet2 = CreateObjectSet<ProductoEmpresa>("ProductoEmpresaSet");
                }
                return _productoEmpresaSet2;
            }
        }
        private ObjectQuery<ProductoEmpresa> _productoEmpresaSet2;
    
        /// <summary>
        /// ProductoImagen from the set named ProductoImagenesSet, with three references and no
        /// filter.
        /// </summary>
        public ObjectQuery<ProductoImagen> ProductoImagenesSet
        {
            get
            {
                if ((_productoImagenesSet == null))
                {
                    _productoImagenesSet = CreateObjectSet<ProductoImagen>("ProductoImagenesSet").Include("Imagen").Include("Producto").Include("CategoriaVariante");
                }
                return _productoImagenesSet;
            }
        }
        private ObjectQuery<ProductoImagen> _productoImagenesSet;
    
        /// <summary>
        /// Bare Promocion rows.
        /// </summary>
        public ObjectQuery<Promocion> EmptyPromocionSet
        {
            get
            {
                if ((_empty_promocionSet == null))
                {
                    _empty_promocionSet = CreateObjectSet<Promocion>("PromocionSet");
                }
                return _empty_promocionSet;
            }
        }
        private ObjectQuery<Promocion> _empty_promocionSet;
    
        /// <summary>
        /// Loads Empresa and PromocionesEnGrupo per Promocion, with no filter.
        /// </summary>
        public ObjectQuery<Promocion> PromocionSet
        {
            get
            {
                if ((_promocionSet == null))
                {
                    _promocionSet = CreateObjectSet<Promocion>("PromocionSet").Include("Empresa").Include("PromocionesEnGrupo");
                }
                return _promocionSet;
            }
        }
        private ObjectQuery<Promocion> _promocionSet;
    
        /// <summary>
        /// Bare PromocionAplicada rows.
        /// </summary>
        public ObjectQuery<PromocionAplicada> EmptyPromocionAplicadaSet
        {
            get
            {
                if ((_empty_promocionAplicadaSet == null))
                {
                    _empty_promocionAplicadaSet = CreateObjectSet<PromocionAplicada>("PromocionAplicadaSet");
                }
                return _empty_promocionAplicadaSet;
            }
        }
        private ObjectQuery<PromocionAplicada> _empty_promocionAplicadaSet;
    
        /// <summary>
        /// Bare PromocionEnGrupo rows.
        /// </summary>
        public ObjectQuery<PromocionEnGrupo> EmptyPromocionEnGrupoSet
        {
            get
            {
                if ((_empty_promocionEnGrupoSet == null))
                {
                    _empty_promocionEnGrupoSet = CreateObjectSet<PromocionEnGrupo>("PromocionEnGrupoSet");
                }
                return _empty_promocionEnGrupoSet;
            }
        }
        private ObjectQuery<PromocionEnGrupo> _empty_promocionEnGrupoSet;
    
        /// <summary>
        /// Bare PromocionesGrupo rows.
        /// </summary>
        public ObjectQuery<PromocionesGrupo> EmptyPromocionesGrupoSet
        {
            get
            {
                if ((_empty_promocionesGrupoSet == null))
                {
                    _empty_promocionesGrupoSet = CreateObjectSet<PromocionesGrupo>("PromocionesGrupoSet");
                }
                return _empty_promocionesGrupoSet;
            }
        }
        private ObjectQuery<PromocionesGrupo> _empty_promocionesGrupoSet;
    
        /// <summary>
        /// Active PromocionFinanciera rows, bare.
        /// </summary>
        public ObjectQuery<PromocionFinanciera> EmptyPromocionFinancieraSet
        {
            get
            {
                if ((_empty_promocionFinancieraSet == null))
                {
                    _empty_promocionFinancieraSet = CreateObjectSet<PromocionFinanciera>("PromocionFinancieraSet");
                    _empty_promocionFinancieraSet = _empty_promocionFinancieraSet.Where("it.Borrado = false");
                }
                return _empty_promocionFinancieraSet;
            }
        }
        private ObjectQuery<PromocionFinanciera> _empty_promocionFinancieraSet;
    
        /// <summary>
        /// Active rows with Banco and PlanPagos; a PlanPagos with Borrado true is still loaded
        /// through the include.
        /// </summary>
        public ObjectQuery<PromocionFinanciera> PromocionFinancieraSet
        {
            get
            {
                if ((_promocionFinancieraSet == null))
                {
                    _promocionFinancieraSet = CreateObjectSet<PromocionFinanciera>("PromocionFinancieraSet").Include("Banco").Include("PlanPagos");
                    _promocionFinancieraSet = _promocionFinancieraSet.Where("it.Borrado = false");
                }
                return _promocionFinancieraSet;
            }
        }
        private ObjectQuery<PromocionFinanciera> _promocionFinancieraSet;
    
        /// <summary>
        /// Bare PropiedadProducto rows.
        /// </summary>
        public ObjectQuery<PropiedadProducto> EmptyPropiedadProductoSet
        {
            get
            {
                if ((_empty_propiedadProductoSet == null))
                {
                    _empty_propiedadProductoSet = CreateObjectSet<PropiedadProducto>("PropiedadProductoSet");
                }
                return _empty_propiedadProductoSet;
            }
        }
        private ObjectQuery<PropiedadProducto> _empty_propiedadProductoSet;
    
        /// <summary>
        /// Active Proveedor rows, bare.
        /// </summary>
        public ObjectQuery<Proveedor> EmptyProveedorSet
        {
            get
            {
                if ((_empty_proveedorSet == null))
                {
                    _empty_proveedorSet = CreateObjectSet<Proveedor>("ProveedorSet");
                    _empty_proveedorSet = _empty_proveedorSet.Where("it.Borrado = false");
                }
                return _empty_proveedorSet;
            }
        }
        private ObjectQuery<Proveedor> _empty_proveedorSet;
    
        /// <summary>
        /// Active rows with DatosEmpresa and Empresa. _EmptyProveedorSet is the unfiltered bare
        /// read, and no unfiltered loaded variant is declared.
        /// </summary>
        public ObjectQuery<Proveedor> ProveedorSet
        {
            get
            {
                if ((_proveedorSet == null))
                {
                    _proveedorSet = CreateObjectSet<Proveedor>("ProveedorSet").Include("DatosEmpresa").Include("Empresa");
                    _proveedorSet = _proveedorSet.Where("it.Borrado = false");
                }
                return _proveedorSet;
            }
        }
        private ObjectQuery<Proveedor> _proveedorSet;
    
        /// <summary>
        /// Every Proveedor row, Borrado or not, with nothing loaded.
        /// </summary>
        public ObjectQuery<Proveedor> _EmptyProveedorSet
        {
            get
            {
                if ((_proveedorSet2 == null))
                {
                    _proveedorSet2 = CreateObjectSet<Proveedor>("ProveedorSet");
                }
                return _proveedorSet2;
            }
        }
        private ObjectQuery<Proveedor> _proveedorSet2;
    
        /// <summary>
        /// Bare RecalculoComision rows.
        /// </summary>
        public ObjectQuery<RecalculoComision> EmptyRecalculoComisionSet
        {
            get
            {
                if ((_empty_recalculoComisionSet == null))
                {
                    _empty_recalculoComisionSet = CreateObjectSet<RecalculoComision>("RecalculoComisionSet");
                }
                return _empty_recalculoComisionSet;
            }
        }
        private ObjectQuery<RecalculoComision> _empty_recalculoComisionSet;
    
        /// <summary>
        /// Active Recibo rows narrowed from DocumentoSet, bare.
        /// </summary>
        public ObjectQuery<Recibo> EmptyReciboSet
        {
            get
            {
                if ((_empty_reciboSet == null))
                {
                    _empty_reciboSet = CreateObjectSet<Documento>("DocumentoSet").OfType<Recibo>();
                    _empty_reciboSet = _empty_reciboSet.Where("it.Borrado = false");
                }
                return _empty_reciboSet;
            }
        }
        private ObjectQuery<Recibo> _empty_reciboSet;
    
        /// <summary>
        /// Thirteen paths; both Cliente and Proveedor are loaded, along with ArqueoApertura and
        /// UsuarioCobrador.
        /// </summary>
        public ObjectQuery<Recibo> ReciboSet
        {
            get
            {
                if ((_reciboSet == null))
                {
                    _reciboSet = CreateObjectSet<Documento>("DocumentoSet").OfType<Recibo>().Include("ArqueoApertura").Include("Cliente").Include("UsuarioCobrador").Include("Proveedor").Include("Empresa").Include("ImpuestoIVA").Include("Moneda").Include("POS").Include("ProximaHoja").Include("Sucursal").Include("TipoDocumento").Include("CFEData").Include("DatosSecundarios");
                    _reciboSet = _reciboSet.Where("it.Borrado = false");
                }
                return _reciboSet;
            }
        }
        private ObjectQuery<Recibo> _reciboSet;
    
        /// <summary>
        /// Bare ReciboMedioPago rows.
        /// </summary>
        public ObjectQuery<ReciboMedioPago> EmptyReciboMedioPagoSet
        {
            get
            {
                if ((_empty_reciboMedioPagoSet == null))
                {
                    _empty_reciboMedioPagoSet = CreateObjectSet<ReciboMedioPago>("ReciboMedioPagoSet");
                }
                return _empty_reciboMedioPagoSet;
            }
        }
        private ObjectQuery<ReciboMedioPago> _empty_reciboMedioPagoSet;
    
        /// <summary>
        /// Bare ReimpresionDocumento rows.
        /// </summary>
        public ObjectQuery<ReimpresionDocumento> EmptyReimpresionDocumentoSet
        {
            get
            {
                if ((_empty_reimpresionDocumentoSet == null))
                {
                    _empty_reimpresionDocumentoSet = CreateObjectSet<ReimpresionDocumento>("ReimpresionDocumentoSet");
                }
                return _empty_reimpresionDocumentoSet;
            }
        }
        private ObjectQuery<ReimpresionDocumento> _empty_reimpresionDocumentoSet;
    
        /// <summary>
        /// Active Remito rows narrowed from DocumentoSet; no loaded Remito variant is declared
        /// alongside it.
        /// </summary>
        public ObjectQuery<Remito> EmptyRemitoSet
        {
            get
            {
                if ((_empty_remitoSet == null))
                {
                    _empty_remitoSet = CreateObjectSet<Documento>("DocumentoSet").OfType<Remito>();
                    _empty_remitoSet = _empty_remitoSet.Where("it.Borrado = false");
                }
                return _empty_remitoSet;
            }
        }
        private ObjectQuery<Remito> _empty_remitoSet;
    
        /// <summary>
        /// Bare RemitoLinea rows.
        /// </summary>
        public ObjectQuery<RemitoLinea> EmptyRemitoLineaSet
        {
            get
            {
                if ((_empty_remitoLineaSet == null))
                {
                    _empty_remitoLineaSet = CreateObjectSet<RemitoLinea>("RemitoLineaSet");
                }
                return _empty_remitoLineaSet;
            }
        }
        private ObjectQuery<RemitoLinea> _empty_remitoLineaSet;
    
        /// <summary>
        /// Bare ReporteLayout rows.
        /// </summary>
        public ObjectQuery<ReporteLayout> EmptyReporteLayoutSet
        {
            get
            {
                if ((_empty_reporteLayoutSet == null))
                {
                    _empty_reporteLayoutSet = CreateObjectSet<ReporteLayout>("ReporteLayoutSet");
                }
                return _empty_reporteLayoutSet;
            }
        }
        private ObjectQuery<ReporteLayout> _empty_reporteLayoutSet;
    
        /// <summary>
        /// Loads the Usuario of each ReporteLayout, unfiltered.
        /// </summary>
        public ObjectQuery<ReporteLayout> ReporteLayoutSet
        {
            get
            {
                if ((_reporteLayoutSet == null))
                {
                    _reporteLayoutSet = CreateObjectSet<ReporteLayout>("ReporteLayoutSet").Include("Usuario");
                }
                return _reporteLayoutSet;
            }
        }
        private ObjectQuery<ReporteLayout> _reporteLayoutSet;
    
        /// <summary>
        /// Bare ReservaMercaderia rows.
        /// </summary>
        public ObjectQuery<ReservaMercaderia> EmptyReservaMercaderiaSet
        {
            get
            {
                if ((_empty_reservaMercaderiaSet == null))
                {
                    _empty_reservaMercaderiaSet = CreateObjectSet<ReservaMercaderia>("ReservaMercaderiaSet");
                }
                return _empty_reservaMercaderiaSet;
            }
        }
        private ObjectQuery<ReservaMercaderia> _empty_reservaMercaderiaSet;
    
        /// <summary>
        /// Bare ResumenStockActual rows.
        /// </summary>
        public ObjectQuery<ResumenStockActual> EmptyResumenStockActualSet
        {
            get
            {
                if ((_empty_resumenStockActualSet == null))
                {
                    _empty_resumenStockActualSet = CreateObjectSet<ResumenStockActual>("ResumenStockActualSet");
                }
                return _empty_resumenStockActualSet;
            }
        }
        private ObjectQuery<ResumenStockActual> _empty_resumenStockActualSet;
    
        /// <summary>
        /// No filter; the included Cliente is loaded whatever its Borrado value, unlike reads
        /// through the Cliente-based queries above.
        /// </summary>
        public ObjectQuery<SaldosCalculado> SaldosCalculadosSet
        {
            get
            {
                if ((_saldosCalculadosSet == null))
                {
                    _saldosCalculadosSet = CreateObjectSet<SaldosCalculado>("SaldosCalculadosSet").Include("Cliente").Include("Empresa").Include("Moneda");
                }
                return _saldosCalculadosSet;
            }
        }
        private ObjectQuery<SaldosCalculado> _saldosCalculadosSet;
    
        /// <summary>
        /// Loads Empresa and Imagen per SistemaExterno; the MapeosCodigoSistema collection that
        /// MapeoCodigosSistema keeps in step on assignment is not loaded here.
        /// </summary>
        public ObjectQuery<SistemaExterno> SistemaExternoSet
        {
            get
            {
                if ((_sistemaExternoSet == null))
                {
                    _sistemaExternoSet = CreateObjectSet<SistemaExterno>("SistemaExternoSet").Include("Empresa").Include("Imagen");
                }
                return _sistemaExternoSet;
            }
        }
        private ObjectQuery<SistemaExterno> _sistemaExternoSet;
    
        /// <summary>
        /// Active SKU rows, bare.
        /// </summary>
        public ObjectQuery<SKU> EmptySKUSet
        {
            get
            {
                if ((_empty_sKUSet == null))
                {
                    _empty_sKUSet = CreateObjectSet<SKU>("SKUSet");
                    _empty_sKUSet = _empty_sKUSet.Where("it.Borrado = false");
                }
                return _empty_sKUSet;
            }
        }
        private ObjectQuery<SKU> _empty_sKUSet;
    
        /// <summary>
        /// Active SKU rows with three references; a Producto with Borrado true still loads through
        /// the include.
        /// </summary>
        public ObjectQuery<SKU> SKUSet
        {
            get
            {
                if ((_sKUSet == null))
                {
                    _sKUSet = CreateObjectSet<SKU>("SKUSet").Include("Producto").Include("Talle").Include("Temporada");
                    _sKUSet = _sKUSet.Where("it.Borrado = false");
                }
                return _sKUSet;
            }
        }
        private ObjectQuery<SKU> _sKUSet;
    
        /// <summary>
        /// Every SKU row, with no Include and no filter.
        /// </summary>
        public ObjectQuery<SKU> _EmptySKUSet
        {
            get
            {
                if ((_sKUSet2 == null))
                {
                    _sKUSet2 = CreateObjectSet<SKU>("SKUSet");
                }
                return _sKUSet2;
            }
        }
        private ObjectQuery<SKU> _sKUSet2;
    
        /// <summary>
        /// Bare SKUComponente rows.
        /// </summary>
        public ObjectQuery<SKUComponente> EmptySKUComponenteSet
        {
            get
            {
                if ((_empty_sKUComponenteSet == null))
                {
                    _empty_sKUComponenteSet = CreateObjectSet<SKUComponente>("SKUComponenteSet");
                }
                return _empty_sKUComponenteSet;
            }
        }
        private ObjectQuery<SKUComponente> _empty_sKUComponenteSet;
    
        /// <summary>
        /// Active SKUEmpresa rows, bare. A row with Borrado true is returned by _SKUEmpresaSet and
        /// _EmptySKUEmpresaSet and by neither this query nor SKUEmpresaSet.
        /// </summary>
        public ObjectQuery<SKUEmpresa> EmptySKUEmpresaSet
        {
            get
            {
                if ((_empty_sKUEmpresaSet == null))
                {
                    _empty_sKUEmpresaSet = CreateObjectSet<SKUEmpresa>("SKUEmpresaSet");
                    _empty_sKUEmpresaSet = _empty_sKUEmpresaSet.Where("it.Borrado = false");
                }
                return _empty_sKUEmpresaSet;
            }
        }
        private ObjectQuery<SKUEmpresa> _empty_sKUEmpresaSet;
    
        /// <summary>
        /// Eight paths on active rows; the ProductoEmpresa and SKU includes load plain rows,
        /// without the paths ProductoEmpresaSet and SKUSet add.
        /// </summary>
        public ObjectQuery<SKUEmpresa> SKUEmpresaSet
        {
            get
            {
                if ((_sKUEmpresaSet == null))
                {
                    _sKUEmpresaSet = CreateObjectSet<SKUEmpresa>("SKUEmpresaSet").Include("Calidad").Include("Costo").Include("Empresa").Include("Lote").Include("ProductoEmpresa").Include("SKU").Include("UnidadVentas").Include("RemitosLineas");
                    _sKUEmpresaSet = _sKUEmpresaSet.Where("it.Borrado = false");
                }
                return _sKUEmpresaSet;
            }
        }
        private ObjectQuery<SKUEmpresa> _sKUEmpresaSet;
    
        /// <summary>
        /// Same eight paths as SKUEmpresaSet, with no filter.
        /// </summary>
        public ObjectQuery<SKUEmpresa> _SKUEmpresaSet
        {
            get
            {
                if ((_sKUEmpresaSet1 == null))
                {
                    _sKUEmpresaSet1 = CreateObjectSet<SKUEmpresa>("SKUEmpresaSet").Include("Calidad").Include("Costo").Include("Empresa").Include("Lote").Include("ProductoEmpresa").Include("SKU").Include("UnidadVentas").Include("RemitosLineas");
                }
                return _sKUEmpresaSet1;
            }
        }
        private ObjectQuery<SKUEmpresa> _sKUEmpresaSet1;
    
        /// <summary>
        /// Every SKUEmpresa row, with nothing loaded.
        /// </summary>
        public ObjectQuery<SKUEmpresa> _EmptySKUEmpresaSet
        {
            get
            {
                if ((_sKUEmpresaSet2 == null))
                {
                    _sKUEmpresaSet2 = CreateObjectSet<SKUEmpresa>("SKUEmpresaSet");
                }
                return _sKUEmpresaSet2;
            }
        }
        private ObjectQuery<SKUEmpresa> _sKUEmpresaSet2;
    
        /// <summary>
        /// Bare SKUEmpresaUbicacion rows.
        /// </summary>
        public ObjectQuery<SKUEmpresaUbicacion> EmptySKUEmpresaUbicacionSet
        {
            get
            {
                if ((_empty_sKUEmpresaUbicacionSet == null))
                {
                    _empty_sKUEmpresaUbicacionSet = CreateObjectSet<SKUEmpresaUbicacion>("SKUEmpresaUbicacionSet");
                }
                return _empty_sKUEmpresaUbicacionSet;
            }
        }
        private ObjectQuery<SKUEmpresaUbicacion> _empty_sKUEmpresaUbicacionSet;
    
        /// <summary>
        /// Loads the Ubicacion of each row, unfiltered.
        /// </summary>
        public ObjectQuery<SKUEmpresaUbicacion> SKUEmpresaUbicacionSet
        {
            get
            {
                if ((_sKUEmpresaUbicacionSet == null))
                {
                    _sKUEmpresaUbicacionSet = CreateObjectSet<SKUEmpresaUbicacion>("SKUEmpresaUbicacionSet").Include("Ubicacion");
                }
                return _sKUEmpresaUbicacionSet;
            }
        }
        private ObjectQuery<SKUEmpresaUbicacion> _sKUEmpresaUbicacionSet;
    
        /// <summary>
        /// Bare SKUSucursal rows.
        /// </summary>
        public ObjectQuery<SKUSucursal> EmptySKUSucursalSet
        {
            get
            {
                if ((_empty_sKUSucursalSet == null))
                {
                    _empty_sKUSucursalSet = CreateObjectSet<SKUSucursal>("SKUSucursalSet");
                }
                return _empty_sKUSucursalSet;
            }
        }
        private ObjectQuery<SKUSucursal> _empty_sKUSucursalSet;
    
        /// <summary>
        /// StockCierre with its Deposito; that Deposito is loaded even if its Borrado is true,
        /// where DepositoSet would leave it out.
        /// </summary>
        public ObjectQuery<StockCierre> StockCierreSet
        {
            get
            {
                if ((_stockCierreSet == null))
                {
                    _stockCierreSet = CreateObjectSet<StockCierre>("StockCierreSet").Include("Deposito");
                }
                return _stockCierreSet;
            }
        }
        private ObjectQuery<StockCierre> _stockCierreSet;
    
        /// <summary>
        /// Loads Deposito, SucursalDestino and SucursalOrigen in one query, with no filter.
        /// </summary>
        public ObjectQuery<StockSucursalLimite> StockSucursalLimiteSet
        {
            get
            {
                if ((_stockSucursalLimiteSet == null))
                {
                    _stockSucursalLimiteSet = CreateObjectSet<StockSucursalLimite>("StockSucursalLimiteSet").Include("Deposito").Include("SucursalDestino").Include("SucursalOrigen");
                }
                return _stockSucursalLimiteSet;
            }
        }
        private ObjectQuery<StockSucursalLimite> _stockSucursalLimiteSet;
    
        /// <summary>
        /// Active Sucursal rows, bare; the first of four Sucursal variants that differ in Includes
        /// and filter.
        /// </summary>
        public ObjectQuery<Sucursal> EmptySucursalSet
        {
            get
            {
                if ((_empty_sucursalSet == null))
                {
                    _empty_sucursalSet = CreateObjectSet<Sucursal>("SucursalSet");
                    _empty_sucursalSet = _empty_sucursalSet.Where("it.Borrado = false");
                }
                return _empty_sucursalSet;
            }
        }
        private ObjectQuery<Sucursal> _empty_sucursalSet;
    
        /// <summary>
        /// Seven paths on active rows; DepositoTransferencias and DepositoVentas come as plain
        /// rows, without DepositoSet's paths or filter.
        /// </summary>
        public ObjectQuery<Sucursal> SucursalSet
        {
            get
            {
                if ((_sucursalSet == null))
                {
                    _sucursalSet = CreateObjectSet<Sucursal>("SucursalSet").Include("DepositoTransferencias").Include("DepositoVentas").Include("Direccion").Include("Empresa").Include("Imagen").Include("ImagenReportes").Include("Zona");
                    _sucursalSet = _sucursalSet.Where("it.Borrado = false");
                }
                return _sucursalSet;
            }
        }
        private ObjectQuery<Sucursal> _sucursalSet;
    
        /// <summary>
        /// Same seven paths as SucursalSet, with no filter.
        /// </summary>
        public ObjectQuery<Sucursal> _SucursalSet
        {
            get
            {
                if ((_sucursalSet1 == null))
                {
                    _sucursalSet1 = CreateObjectSet<Sucursal>("SucursalSet").Include("DepositoTransferencias").Include("DepositoVentas").Include("Direccion").Include("Empresa").Include("Imagen").Include("ImagenReportes").Include("Zona");
                }
                return _sucursalSet1;
            }
        }
        private ObjectQuery<Sucursal> _sucursalSet1;
    
        /// <summary>
        /// Every Sucursal row, with nothing loaded.
        /// </summary>
        public ObjectQuery<Sucursal> _EmptySucursalSet
        {
            get
            {
                if ((_sucursalSet2 == null))
                {
                    _sucursalSet2 = CreateObjectSet<Sucursal>("SucursalSet");
                }
                return _sucursalSet2;
            }
        }
        private ObjectQuery<Sucursal> _sucursalSet2;
    
        /// <summary>
        /// Loads Empleado, Sucursal and TipoEmpleado per row; the Empleado comes without
        /// EmpleadoSet's nine paths.
        /// </summary>
        public ObjectQuery<SucursalEmpleadosFijos> SucursalEmpleadosFijosSet
        {
            get
            {
                if ((_sucursalEmpleadosFijosSet == null))
                {
                    _sucursalEmpleadosFijosSet = CreateObjectSet<SucursalEmpleadosFijos>("SucursalEmpleadosFijosSet").Include("Empleado").Include("Sucursal").Include("TipoEmpleado");
                }
                return _sucursalEmpleadosFijosSet;
            }
        }
        private ObjectQuery<SucursalEmpleadosFijos> _sucursalEmpleadosFijosSet;
    
        /// <summary>
        /// Same three paths as SucursalEmpleadosFijosSet over the SucursalEmpleadosVar set.
        /// </summary>
        public ObjectQuery<SucursalEmpleadosVar> SucursalEmpleadosVarSet
        {
            get
            {
                if ((_sucursalEmpleadosVarSet == null))
                {
                    _sucursalEmpleadosVarSet = CreateObjectSet<SucursalEmpleadosVar>("SucursalEmpleadosVarSet").Include("Empleado").Include("Sucursal").Include("TipoEmpleado");
                }
                return _sucursalEmpleadosVarSet;
            }
        }
        private ObjectQuery<SucursalEmpleadosVar> _sucursalEmpleadosVarSet;
    
        /// <summary>
        /// Bare SucursalNumeradorDoc rows.
        /// </summary>
        public ObjectQuery<SucursalNumeradorDoc> EmptySucursalNumeradorDocSet
        {
            get
            {
                if ((_empty_sucursalNumeradorDocSet == null))
                {
                    _empty_sucursalNumeradorDocSet = CreateObjectSet<SucursalNumeradorDoc>("SucursalNumeradorDocSet");
                }
                return _empty_sucursalNumeradorDocSet;
            }
        }
        private ObjectQuery<SucursalNumeradorDoc> _empty_sucursalNumeradorDocSet;
    
        /// <summary>
        /// EmptyTalleSet and TalleSet are the same filtered, bare query; _EmptyTalleSet drops the
        /// filter.
        /// </summary>
        public ObjectQuery<Talle> EmptyTalleSet
        {
            get
            {
                if ((_empty_talleSet == null))
                {
                    _empty_talleSet = CreateObjectSet<Talle>("TalleSet");
                    _empty_talleSet = _empty_talleSet.Where("it.Borrado = false");
                }
                return _empty_talleSet;
            }
        }
        private ObjectQuery<Talle> _empty_talleSet;
    
        /// <summary>
        /// Same definition as EmptyTalleSet despite the plain name.
        /// </summary>
        public ObjectQuery<Talle> TalleSet
        {
            get
            {
                if ((_talleSet == null))
                {
                    _talleSet = CreateObjectSet<Talle>("TalleSet");
                    _talleSet = _talleSet.Where("it.Borrado = false");
                }
                return _talleSet;
            }
        }
        private ObjectQuery<Talle> _talleSet;
    
        /// <summary>
        /// Every Talle row, Borrado or not.
        /// </summary>
        public ObjectQuery<Talle> _EmptyTalleSet
        {
            get
            {
                if ((_talleSet2 == null))
                {
                    _talleSet2 = CreateObjectSet<Talle>("TalleSet");
                }
                return _talleSet2;
            }
        }
        private ObjectQuery<Talle> _talleSet2;
    
        /// <summary>
        /// TalleriaProducto rows, bare and unfiltered.
        /// </summary>
        public ObjectQuery<TalleriaProducto> TalleriaProductoSet
        {
            get
            {
                if ((_talleriaProductoSet == null))
                {
                    _talleriaProductoSet = CreateObjectSet<TalleriaProducto>("TalleriaProductoSet");
                }
                return _talleriaProductoSet;
            }
        }
        private ObjectQuery<TalleriaProducto> _talleriaProductoSet;
    
        /// <summary>
        /// Active TarjetaCredito rows, bare.
        /// </summary>
        public ObjectQuery<TarjetaCredito> EmptyTarjetaCreditoSet
        {
            get
            {
                if ((_empty_tarjetaCreditoSet == null))
                {
                    _empty_tarjetaCreditoSet = CreateObjectSet<TarjetaCredito>("TarjetaCreditoSet");
                    _empty_tarjetaCreditoSet = _empty_tarjetaCreditoSet.Where("it.Borrado = false");
                }
                return _empty_tarjetaCreditoSet;
            }
        }
        private ObjectQuery<TarjetaCredito> _empty_tarjetaCreditoSet;
    
        /// <summary>
        /// Every TarjetaCredito row, with no filter.
        /// </summary>
        public ObjectQuery<TarjetaCredito> _EmptyTarjetaCreditoSet
        {
            get
            {
                if ((_tarjetaCreditoSet2 == null))
                {
                    _tarjetaCreditoSet2 = CreateObjectSet<TarjetaCredito>("TarjetaCreditoSet");
                }
                return _tarjetaCreditoSet2;
            }
        }
        private ObjectQuery<TarjetaCredito> _tarjetaCreditoSet2;
    
        /// <summary>
        /// Both Temporada properties are the same bare, unfiltered query.
        /// </summary>
        public ObjectQuery<Temporada> EmptyTemporadaSet
        {
            get
            {
                if ((_empty_temporadaSet == null))
                {
                    _empty_temporadaSet = CreateObjectSet<Temporada>("TemporadaSet");
                }
                return _empty_temporadaSet;
            }
        }
        private ObjectQuery<Temporada> _empty_temporadaSet;
    
        /// <summary>
        /// Same as EmptyTemporadaSet, in its own field.
        /// </summary>
        public ObjectQuery<Temporada> TemporadaSet
        {
            get
            {
                if ((_temporadaSet == null))
                {
                    _temporadaSet = CreateObjectSet<Temporada>("TemporadaSet");
                }
                return _temporadaSet;
            }
        }
        private ObjectQuery<Temporada> _temporadaSet;
    
        /// <summary>
        /// Both TerminoPago properties are the same bare, unfiltered query.
        /// </summary>
        public ObjectQuery<TerminoPago> EmptyTerminoPagoSet
        {
            get
            {
                if ((_empty_terminoPagoSet == null))
                {
                    _empty_terminoPagoSet = CreateObjectSet<TerminoPago>("TerminoPagoSet");
                }
                return _empty_terminoPagoSet;
            }
        }
        private ObjectQuery<TerminoPago> _empty_terminoPagoSet;
    
        /// <summary>
        /// Same as EmptyTerminoPagoSet, in its own field.
        /// </summary>
        public ObjectQuery<TerminoPago> TerminoPagoSet
        {
            get
            {
                if ((_terminoPagoSet == null))
                {
                    _terminoPagoSet = CreateObjectSet<TerminoPago>("TerminoPagoSet");
                }
                return _terminoPagoSet;
            }
        }
        private ObjectQuery<TerminoPago> _terminoPagoSet;
    
        /// <summary>
        /// Bare TipoAsuntoCliente rows.
        /// </summary>
        public ObjectQuery<TipoAsuntoCliente> EmptyTipoAsuntoClienteSet
        {
            get
            {
                if ((_empty_tipoAsuntoClienteSet == null))
                {
                    _empty_tipoAsuntoClienteSet = CreateObjectSet<TipoAsuntoCliente>("TipoAsuntoClienteSet");
                }
                return _empty_tipoAsuntoClienteSet;
            }
        }
        private ObjectQuery<TipoAsuntoCliente> _empty_tipoAsuntoClienteSet;
    
        /// <summary>
        /// Active TipoDocumento rows, bare.
        /// </summary>
        public ObjectQuery<TipoDocumento> EmptyTipoDocumentoSet
        {
            get
            {
                if ((_empty_tipoDocumentoSet == null))
                {
                    _empty_tipoDocumentoSet = CreateObjectSet<TipoDocumento>("TipoDocumentoSet");
                    _empty_tipoDocumentoSet = _empty_tipoDocumentoSet.Where("it.Borrado = false");
                }
                return _empty_tipoDocumentoSet;
            }
        }
        private ObjectQuery<TipoDocumento> _empty_tipoDocumentoSet;
    
        /// <summary>
        /// Five paths on active rows; TipoMovimientoCaja is loaded as a plain row, without the
        /// RolAutoriza and UsuarioAutoriza that TipoMovimientoCajaSet adds.
        /// </summary>
        public ObjectQuery<TipoDocumento> TipoDocumentoSet
        {
            get
            {
                if ((_tipoDocumentoSet == null))
                {
                    _tipoDocumentoSet = CreateObjectSet<TipoDocumento>("TipoDocumentoSet").Include("ImagenMenu").Include("TipoDocContraDoc").Include("TipoMovimientoCaja").Include("TipoMovimientoStockEntrada").Include("TipoMovimientoStockSalida");
                    _tipoDocumentoSet = _tipoDocumentoSet.Where("it.Borrado = false");
                }
                return _tipoDocumentoSet;
            }
        }
        private ObjectQuery<TipoDocumento> _tipoDocumentoSet;
    
        /// <summary>
        /// Every TipoDocumento row, with nothing loaded.
        /// </summary>
        public ObjectQuery<TipoDocumento> _EmptyTipoDocumentoSet
        {
            get
            {
                if ((_tipoDocumentoSet2 == null))
                {
                    _tipoDocumentoSet2 = CreateObjectSet<TipoDocumento>("TipoDocumentoSet");
                }
                return _tipoDocumentoSet2;
            }
        }
        private ObjectQuery<TipoDocumento> _tipoDocumentoSet2;
    
        /// <summary>
        /// Bare TipoDocumentoIdentidad rows.
        /// </summary>
        public ObjectQuery<TipoDocumentoIdentidad> EmptyTipoDocumentoIdentidadSet
        {
            get
            {
                if ((_empty_tipoDocumentoIdentidadSet == null))
                {
                    _empty_tipoDocumentoIdentidadSet = CreateObjectSet<TipoDocumentoIdentidad>("TipoDocumentoIdentidadSet");
                }
                return _empty_tipoDocumentoIdentidadSet;
            }
        }
        private ObjectQuery<TipoDocumentoIdentidad> _empty_tipoDocumentoIdentidadSet;
    
        /// <summary>
        /// Both TipoEmpleado properties are filtered and load nothing, so they return the same
        /// rows.
        /// </summary>
        public ObjectQuery<TipoEmpleado> EmptyTipoEmpleadoSet
        {
            get
            {
                if ((_empty_tipoEmpleadoSet == null))
                {
                    _empty_tipoEmpleadoSet = CreateObjectSet<TipoEmpleado>("TipoEmpleadoSet");
                    _empty_tipoEmpleadoSet = _empty_tipoEmpleadoSet.Where("it.Borrado = false");
                }
                return _empty_tipoEmpleadoSet;
            }
        }
        private ObjectQuery<TipoEmpleado> _empty_tipoEmpleadoSet;
    
        /// <summary>
        /// Same definition as EmptyTipoEmpleadoSet.
        /// </summary>
        public ObjectQuery<TipoEmpleado> TipoEmpleadoSet
        {
            get
            {
                if ((_tipoEmpleadoSet == null))
                {
                    _tipoEmpleadoSet = CreateObjectSet<TipoEmpleado>("TipoEmpleadoSet");
                    _tipoEmpleadoSet = _tipoEmpleadoSet.Where("it.Borrado = false");
                }
                return _tipoEmpleadoSet;
            }
        }
        private ObjectQuery<TipoEmpleado> _tipoEmpleadoSet;
    
        /// <summary>
        /// Both TipoEntidad properties are the same bare, unfiltered query.
        /// </summary>
        public ObjectQuery<TipoEntidad> EmptyTipoEntidadSet
        {
            get
            {
                if ((_empty_tipoEntidadSet == null))
                {
                    _empty_tipoEntidadSet = CreateObjectSet<TipoEntidad>("TipoEntidadSet");
                }
                return _empty_tipoEntidadSet;
            }
        }
        private ObjectQuery<TipoEntidad> _empty_tipoEntidadSet;
    
        /// <summary>
        /// Same as EmptyTipoEntidadSet, in its own field.
        /// </summary>
        public ObjectQuery<TipoEntidad> TipoEntidadSet
        {
            get
            {
                if ((_tipoEntidadSet == null))
                {
                    _tipoEntidadSet = CreateObjectSet<TipoEntidad>("TipoEntidadSet");
                }
                return _tipoEntidadSet;
            }
        }
        private ObjectQuery<TipoEntidad> _tipoEntidadSet;
    
        /// <summary>
        /// Active TipoMedioPago rows, bare.
        /// </summary>
        public ObjectQuery<TipoMedioPago> EmptyTipoMedioPagoSet
        {
            get
            {
                if ((_empty_tipoMedioPagoSet == null))
                {
                    _empty_tipoMedioPagoSet = CreateObjectSet<TipoMedioPago>("TipoMedioPagoSet");
                    _empty_tipoMedioPagoSet = _empty_tipoMedioPagoSet.Where("it.Borrado = false");
                }
                return _empty_tipoMedioPagoSet;
            }
        }
        private ObjectQuery<TipoMedioPago> _empty_tipoMedioPagoSet;
    
        /// <summary>
        /// Active rows with TipoDeMedioDePagoAlRemesar; that navigation is loaded even when its
        /// target's Borrado is true.
        /// </summary>
        public ObjectQuery<TipoMedioPago> TipoMedioPagoSet
        {
            get
            {
                if ((_tipoMedioPagoSet == null))
                {
                    _tipoMedioPagoSet = CreateObjectSet<TipoMedioPago>("TipoMedioPagoSet").Include("TipoDeMedioDePagoAlRemesar");
                    _tipoMedioPagoSet = _tipoMedioPagoSet.Where("it.Borrado = false");
                }
                return _tipoMedioPagoSet;
            }
        }
        private ObjectQuery<TipoMedioPago> _tipoMedioPagoSet;
    
        /// <summary>
        /// Every TipoMedioPago row, with no filter.
        /// </summary>
        public ObjectQuery<TipoMedioPago> _EmptyTipoMedioPagoSet
        {
            get
            {
                if ((_tipoMedioPagoSet2 == null))
                {
                    _tipoMedioPagoSet2 = CreateObjectSet<TipoMedioPago>("TipoMedioPagoSet");
                }
                return _tipoMedioPagoSet2;
            }
        }
        private ObjectQuery<TipoMedioPago> _tipoMedioPagoSet2;
    
        /// <summary>
        /// Bare TipoMedioPagoEmpresa rows.
        /// </summary>
        public ObjectQuery<TipoMedioPagoEmpresa> EmptyTipoMedioPagoEmpresaSet
        {
            get
            {
                if ((_empty_tipoMedioPagoEmpresaSet == null))
                {
                    _empty_tipoMedioPagoEmpresaSet = CreateObjectSet<TipoMedioPagoEmpresa>("TipoMedioPagoEmpresaSet");
                }
                return _empty_tipoMedioPagoEmpresaSet;
            }
        }
        private ObjectQuery<TipoMedioPagoEmpresa> _empty_tipoMedioPagoEmpresaSet;
    
        /// <summary>
        /// Four references per row; TipoMedioPago comes without its own TipoDeMedioDePagoAlRemesar
        /// include.
        /// </summary>
        public ObjectQuery<TipoMedioPagoEmpresa> TipoMedioPagoEmpresaSet
        {
            get
            {
                if ((_tipoMedioPagoEmpresaSet == null))
                {
                    _tipoMedioPagoEmpresaSet = CreateObjectSet<TipoMedioPagoEmpresa>("TipoMedioPagoEmpresaSet").Include("CuentaContable").Include("Empresa").Include("Moneda").Include("TipoMedioPago");
                }
                return _tipoMedioPagoEmpresaSet;
            }
        }
        private ObjectQuery<TipoMedioPagoEmpresa> _tipoMedioPagoEmpresaSet;
    
        /// <summary>
        /// Active TipoMovimientoCaja rows, bare; the first of four variants.
        /// </summary>
        public ObjectQuery<TipoMovimientoCaja> EmptyTipoMovimientoCajaSet
        {
            get
            {
                if ((_empty_tipoMovimientoCajaSet == null))
                {
                    _empty_tipoMovimientoCajaSet = CreateObjectSet<TipoMovimientoCaja>("TipoMovimientoCajaSet");
                    _empty_tipoMovimientoCajaSet = _empty_tipoMovimientoCajaSet.Where("it.Borrado = false");
                }
                return _empty_tipoMovimientoCajaSet;
            }
        }
        private ObjectQuery<TipoMovimientoCaja> _empty_tipoMovimientoCajaSet;
    
        /// <summary>
        /// Active rows with RolAutoriza and UsuarioAutoriza; _TipoMovimientoCajaSet has the same
        /// two paths without the filter.
        /// </summary>
        public ObjectQuery<TipoMovimientoCaja> TipoMovimientoCajaSet
        {
            get
            {
                if ((_tipoMovimientoCajaSet == null))
                {
                    _tipoMovimientoCajaSet = CreateObjectSet<TipoMovimientoCaja>("TipoMovimientoCajaSet").Include("RolAutoriza").Include("UsuarioAutoriza");
                    _tipoMovimientoCajaSet = _tipoMovimientoCajaSet.Where("it.Borrado = false");
                }
                return _tipoMovimientoCajaSet;
            }
        }
        private ObjectQuery<TipoMovimientoCaja> _tipoMovimientoCajaSet;
    
        /// <summary>
        /// Same two paths as TipoMovimientoCajaSet, with no filter.
        /// </summary>
        public ObjectQuery<TipoMovimientoCaja> _TipoMovimientoCajaSet
        {
            get
            {
                if ((_tipoMovimientoCajaSet1 == null))
                {
                    _tipoMovimientoCajaSet1 = CreateObjectSet<TipoMovimientoCaja>("TipoMovimientoCajaSet").Include("RolAutoriza").Include("UsuarioAutoriza");
                }
                return _tipoMovimientoCajaSet1;
            }
        }
        private ObjectQuery<TipoMovimientoCaja> _tipoMovimientoCajaSet1;
    
        /// <summary>
        /// Every TipoMovimientoCaja row, with nothing loaded.
        /// </summary>
        public ObjectQuery<TipoMovimientoCaja> _EmptyTipoMovimientoCajaSet
        {
            get
            {
                if ((_tipoMovimientoCajaSet2 == null))
                {
                    _tipoMovimientoCajaSet2 = CreateObjectSet<TipoMovimientoCaja>("TipoMovimientoCajaSet");
                }
                return _tipoMovimientoCajaSet2;
            }
        }
        private ObjectQuery<TipoMovimientoCaja> _tipoMovimientoCajaSet2;
    
        /// <summary>
        /// Four references per TipoMovimientoCajaEmpresa, with no filter.
        /// </summary>
        public ObjectQuery<TipoMovimientoCajaEmpresa> TipoMovimientoCajaEmpresaSet
        {
            get
            {
                if ((_tipoMovimientoCajaEmpresaSet == null))
                {
                    _tipoMovimientoCajaEmpresaSet = CreateObjectSet<TipoMovimientoCajaEmpresa>("TipoMovimientoCajaEmpresaSet").Include("CuentaContable").Include("Empresa").Include("Moneda").Include("TipoMovimientoCaja");
                }
                return _tipoMovimientoCajaEmpresaSet;
            }
        }
        private ObjectQuery<TipoMovimientoCajaEmpresa> _tipoMovimientoCajaEmpresaSet;
    
        /// <summary>
        /// EmptyTipoMovimientoStockSet and TipoMovimientoStockSet are the same filtered, bare
        /// query.
        /// </summary>
        public ObjectQuery<TipoMovimientoStock> EmptyTipoMovimientoStockSet
        {
            get
            {
                if ((_empty_tipoMovimientoStockSet == null))
                {
                    _empty_tipoMovimientoStockSet = CreateObjectSet<TipoMovimientoStock>("TipoMovimientoStockSet");
                    _empty_tipoMovimientoStockSet = _empty_tipoMovimientoStockSet.Where("it.Borrado = false");
                }
                return _empty_tipoMovimientoStockSet;
            }
        }
        private ObjectQuery<TipoMovimientoStock> _empty_tipoMovimientoStockSet;
    
        /// <summary>
        /// Same definition as EmptyTipoMovimientoStockSet despite the plain name.
        /// </summary>
        public ObjectQuery<TipoMovimientoStock> TipoMovimientoStockSet
        {
            get
            {
                if ((_tipoMovimientoStockSet == null))
                {
                    _tipoMovimientoStockSet = CreateObjectSet<TipoMovimientoStock>("TipoMovimientoStockSet");
                    _tipoMovimientoStockSet = _tipoMovimientoStockSet.Where("it.Borrado = false");
                }
                return _tipoMovimientoStockSet;
            }
        }
        private ObjectQuery<TipoMovimientoStock> _tipoMovimientoStockSet;
    
        /// <summary>
        /// Every TipoMovimientoStock row, Borrado or not.
        /// </summary>
        public ObjectQuery<TipoMovimientoStock> _EmptyTipoMovimientoStockSet
        {
            get
            {
                if ((_tipoMovimientoStockSet2 == null))
                {
                    _tipoMovimientoStockSet2 = CreateObjectSet<TipoMovimientoStock>("TipoMovimientoStockSet");
                }
                return _tipoMovimientoStockSet2;
            }
        }
        private ObjectQuery<TipoMovimientoStock> _tipoMovimientoStockSet2;
    
        /// <summary>
        /// Bare TipoProducto rows.
        /// </summary>
        public ObjectQuery<TipoProducto> EmptyTipoProductoSet
        {
            get
            {
                if ((_empty_tipoProductoSet == null))
                {
                    _empty_tipoProductoSet = CreateObjectSet<TipoProducto>("TipoProductoSet");
                }
                return _empty_tipoProductoSet;
            }
        }
        private ObjectQuery<TipoProducto> _empty_tipoProductoSet;
    
        /// <summary>
        /// Both Unidad properties are the same bare, unfiltered query.
        /// </summary>
        public ObjectQuery<Unidad> EmptyUnidadSet
        {
            get
            {
                if ((_empty_unidadSet == null))
                {
                    _empty_unidadSet = CreateObjectSet<Unidad>("UnidadSet");
                }
                return _empty_unidadSet;
            }
        }
        private ObjectQuery<Unidad> _empty_unidadSet;
    
        /// <summary>
        /// Same as EmptyUnidadSet, in its own field.
        /// </summary>
        public ObjectQuery<Unidad> UnidadSet
        {
            get
            {
                if ((_unidadSet == null))
                {
                    _unidadSet = CreateObjectSet<Unidad>("UnidadSet");
                }
                return _unidadSet;
            }
        }
        private ObjectQuery<Unidad> _unidadSet;
    
        /// <summary>
        /// Bare UnidadGestion rows.
        /// </summary>
        public ObjectQuery<UnidadGestion> EmptyUnidadGestionSet
        {
            get
            {
                if ((_empty_unidadGestionSet == null))
                {
                    _empty_unidadGestionSet = CreateObjectSet<UnidadGestion>("UnidadGestionSet");
                }
                return _empty_unidadGestionSet;
            }
        }
        private ObjectQuery<UnidadGestion> _empty_unidadGestionSet;
    
        /// <summary>
        /// Four paths; UnidadGestionPadre is loaded one level up, so a grandparent needs a dotted
        /// path or another query.
        /// </summary>
        public ObjectQuery<UnidadGestion> UnidadGestionSet
        {
            get
            {
                if ((_unidadGestionSet == null))
                {
                    _unidadGestionSet = CreateObjectSet<UnidadGestion>("UnidadGestionSet").Include("TipoProductoDefault").Include("UnidadMedidaDefault").Include("UnidadGestionPadre").Include("ImpuestoDefault");
                }
                return _unidadGestionSet;
            }
        }
        private ObjectQuery<UnidadGestion> _unidadGestionSet;
    
        /// <summary>
        /// Bare Usuario rows.
        /// </summary>
        public ObjectQuery<Usuario> EmptyUsuarioSet
        {
            get
            {
                if ((_empty_usuarioSet == null))
                {
                    _empty_usuarioSet = CreateObjectSet<Usuario>("UsuarioSet");
                }
                return _empty_usuarioSet;
            }
        }
        private ObjectQuery<Usuario> _empty_usuarioSet;
    
        /// <summary>
        /// Loads Empleado and Foto; the Empleado comes without EmpleadoSet's nine paths and is
        /// loaded even if its Borrado is true.
        /// </summary>
        public ObjectQuery<Usuario> UsuarioSet
        {
            get
            {
                if ((_usuarioSet == null))
                {
                    _usuarioSet = CreateObjectSet<Usuario>("UsuarioSet").Include("Empleado").Include("Foto");
                }
                return _usuarioSet;
            }
        }
        private ObjectQuery<Usuario> _usuarioSet;
    
        /// <summary>
        /// Same bare query as EmptyUsuarioSet, in _usuarioSet2.
        /// </summary>
        public ObjectQuery<Usuario> _EmptyUsuarioSet
        {
            get
            {
                if ((_usuarioSet2 == null))
                {
                    _usuarioSet2 = CreateObjectSet<Usuario>("UsuarioSet");
                }
                return _usuarioSet2;
            }
        }
        private ObjectQuery<Usuario> _usuarioSet2;
    
        /// <summary>
        /// Both UsuarioMinutiae properties are the same bare, unfiltered query.
        /// </summary>
        public ObjectQuery<UsuarioMinutiae> EmptyUsuarioMinutiaeSet
        {
            get
            {
                if ((_empty_usuarioMinutiaeSet == null))
                {
                    _empty_usuarioMinutiaeSet = CreateObjectSet<UsuarioMinutiae>("UsuarioMinutiaeSet");
                }
                return _empty_usuarioMinutiaeSet;
            }
        }
        private ObjectQuery<UsuarioMinutiae> _empty_usuarioMinutiaeSet;
    
        /// <summary>
        /// Same as EmptyUsuarioMinutiaeSet, in its own field.
        /// </summary>
        public ObjectQuery<UsuarioMinutiae> UsuarioMinutiaeSet
        {
            get
            {
                if ((_usuarioMinutiaeSet == null))
                {
                    _usuarioMinutiaeSet = CreateObjectSet<UsuarioMinutiae>("UsuarioMinutiaeSet");
                }
                return _usuarioMinutiaeSet;
            }
        }
        private ObjectQuery<UsuarioMinutiae> _usuarioMinutiaeSet;
    
        /// <summary>
        /// Active Vale rows narrowed from DocumentoSet; no loaded Vale variant is declared
        /// alongside it.
        /// </summary>
        public ObjectQuery<Vale> EmptyValeSet
        {
            get
            {
                if ((_empty_valeSet == null))
                {
                    _empty_valeSet = CreateObjectSet<Documento>("DocumentoSet").OfType<Vale>();
                    _empty_valeSet = _empty_valeSet.Where("it.Borrado = false");
                }
                return _empty_valeSet;
            }
        }
        private ObjectQuery<Vale> _empty_valeSet;
    
        /// <summary>
        /// Active ValorCategoria rows, bare. No filtered query with Includes exists for it:
        /// _ValorCategoriaSet loads Categoria and ValorPadre but also returns Borrado rows.
        /// </summary>
        public ObjectQuery<ValorCategoria> EmptyValorCategoriaSet
        {
            get
            {
                if ((_empty_valorCategoriaSet == null))
                {
                    _empty_valorCategoriaSet = CreateObjectSet<ValorCategoria>("ValorCategoriaSet");
                    _empty_valorCategoriaSet = _empty_valorCategoriaSet.Where("it.Borrado = false");
                }
                return _empty_valorCategoriaSet;
            }
        }
        private ObjectQuery<ValorCategoria> _empty_valorCategoriaSet;
    
        /// <summary>
        /// ValorPadre is loaded one level up and no further.
        /// </summary>
        public ObjectQuery<ValorCategoria> _ValorCategoriaSet
        {
            get
            {
                if ((_valorCategoriaSet1 == null))
                {
                    _valorCategoriaSet1 = CreateObjectSet<ValorCategoria>("ValorCategoriaSet").Include("Categoria").Include("ValorPadre");
                }
                return _valorCategoriaSet1;
            }
        }
        private ObjectQuery<ValorCategoria> _valorCategoriaSet1;
    
        /// <summary>
        /// Every ValorCategoria row, with nothing loaded.
        /// </summary>
        public ObjectQuery<ValorCategoria> _EmptyValorCategoriaSet
        {
            get
            {
                if ((_valorCategoriaSet2 == null))
                {
                    _valorCategoriaSet2 = CreateObjectSet<ValorCategoria>("ValorCategoriaSet");
                }
                return _valorCategoriaSet2;
            }
        }
        private ObjectQuery<ValorCategoria> _valorCategoriaSet2;
    
        /// <summary>
        /// Active VariableNegocio rows, bare.
        /// </summary>
        public ObjectQuery<VariableNegocio> EmptyVariableNegocioSet
        {
            get
            {
                if ((_empty_variableNegocioSet == null))
                {
                    _empty_variableNegocioSet = CreateObjectSet<VariableNegocio>("VariableNegocioSet");
                    _empty_variableNegocioSet = _empty_variableNegocioSet.Where("it.Borrado = false");
                }
                return _empty_variableNegocioSet;
            }
        }
        private ObjectQuery<VariableNegocio> _empty_variableNegocioSet;
    
        /// <summary>
        /// Active VariableNegocio rows with their Empresa.
        /// </summary>
        public ObjectQuery<VariableNegocio> VariableNegocioSet
        {
            get
            {
                if ((_variableNegocioSet == null))
                {
                    _variableNegocioSet = CreateObjectSet<VariableNegocio>("VariableNegocioSet").Include("Empresa");
                    _variableNegocioSet = _variableNegocioSet.Where("it.Borrado = false");
                }
                return _variableNegocioSet;
            }
        }
        private ObjectQuery<VariableNegocio> _variableNegocioSet;
    
        /// <summary>
        /// VWControlFormularios rows, bare and unfiltered.
        /// </summary>
        public ObjectQuery<VWControlFormularios> VWControlFormulariosSet
        {
            get
            {
                if ((_vWControlFormulariosSet == null))
                {
                    _vWControlFormulariosSet = CreateObjectSet<VWControlFormularios>("VWControlFormulariosSet");
                }
                return _vWControlFormulariosSet;
            }
        }
        private ObjectQuery<VWControlFormularios> _vWControlFormulariosSet;
    }
}

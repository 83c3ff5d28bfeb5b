/*
 * Holds the per-company settings of one product as a self-tracking entity whose setters keep its
 * change tracker and its related entities in step. Scalar setters hand the old value to
 * ObjectChangeTracker and call OnPropertyChanged, which moves an Unchanged entity to Modified.
 * Foreign-key setters also drop a loaded reference whose key no longer matches. Reference setters
 * call a Fixup method that moves this entity between the related entities' collections, copies the
 * related key back through the foreign-key setter and records the old reference. Collection
 * properties are created lazily with a CollectionChanged handler that points each added child back
 * here and records additions and removals. IsDeserializing, set by the serialization callbacks,
 * suspends all of this while a graph is read, and a switch to Deleted clears every link.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity.Core;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Commons;

namespace MileLio.Entities
{
    #region Entity Class
    /// <summary>
    /// Company-specific setup of one product, kept as a self-tracking entity. IsReference keeps
    /// shared and cyclic references intact when serialized, which the two-way links below create
    /// (this entity sits in its related entities' collections and they point back). The KnownType
    /// list names every related type that can appear in the graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(CuentaContable))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(Impuesto))]
    [KnownType(typeof(PrecioProveedor))]
    [KnownType(typeof(Producto))]
    [KnownType(typeof(PropiedadProducto))]
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(Costo))]
    [KnownType(typeof(PrecioCompetencia))]
    [KnownType(typeof(Proveedor))]
    public class ProductoEmpresa : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias for IDProductoEmpresa, used by GetHashCode.
        /// </summary>
        [DataMember]
        public long ID
        {
            // Reads the key field directly instead of going through IDProductoEmpresa, so it
            // always equals that property. A new instance reports 0 until a key is assigned, and
            // GetHashCode treats 0 as no key.
            get { return _iDProductoEmpresa; }
        }
        
        /// <summary>
        /// Must match the name of the key property below. The static and instance versions return
        /// the same text.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            // A literal, not derived from the property itself, so renaming IDProductoEmpresa
            // without editing this text leaves the two out of step.
            get { return "IDProductoEmpresa"; }
        }
        
        /// <summary>
        /// Instance counterpart of StaticIDPropertyName; both literals have to be edited together.
        /// </summary>
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDProductoEmpresa"; }
        }
        
        /// <summary>
        /// True because the key is the single property IDProductoEmpresa rather than a combination
        /// of columns.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return true; }
        }
        
        /// <summary>
        /// Instance counterpart of StaticHasOnePropertyID; the two must agree.
        /// </summary>
        [DataMember]
        public bool HasOnePropertyID
        {
            get { return true; }
        }

        /// <summary>
        /// Primary key. The ID property and GetHashCode read the same field, so a change here also
        /// changes both of them.
        /// </summary>
        [DataMember]
        public long IDProductoEmpresa
        {
            get { return _iDProductoEmpresa; }
            set
            {
                // An equal value skips everything, so writing back the current key is allowed even
                // while the entity is tracked and Unchanged. Only a different value can reach the
                // exception.
                if (_iDProductoEmpresa != value)
                {
                    // The key can be changed only while tracking is off or the entity is still
                    // Added. Key changes never record an original value.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "IDProductoEmpresa" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Reached when tracking is off or the entity is Added. Example: a new entity
                    // with key 0 may be given key 42 before it is saved, and GetHashCode then
                    // switches from the reference hash to 42.
                    _iDProductoEmpresa = value;
                    // OnPropertyChanged leaves an Added entity Added. It does not look at
                    // ChangeTrackingEnabled, so an Unchanged entity whose key is changed here
                    // while tracking is off is still asked to become Modified.
                    OnPropertyChanged("IDProductoEmpresa");
                }
            }
        }
        private long _iDProductoEmpresa;
    
        /// <summary>
        /// Each plain scalar setter below does three things in this order: hand the old value to
        /// the tracker, store the new one, then call OnPropertyChanged, which is the step that can
        /// mark the entity Modified. An equal value does none of them.
        /// </summary>
        [DataMember]
        public bool ALiquidar
        {
            get { return _aLiquidar; }
            set
            {
                if (_aLiquidar != value)
                {
                    // The old value is recorded before it is overwritten, so the tracker holds the
                    // value from before the first change.
                    ChangeTracker.RecordOriginalValue("ALiquidar", _aLiquidar);
                    _aLiquidar = value;
                    OnPropertyChanged("ALiquidar");
                }
            }
        }
        private bool _aLiquidar;
    
        /// <summary>
        /// Any int is stored as given, including negatives. Neither this setter nor Validate checks
        /// a range, and the constructor's 0 is a no-op because it equals the field default.
        /// </summary>
        [DataMember]
        public int EdadRequeridaVTA
        {
            get { return _edadRequeridaVTA; }
            set
            {
                if (_edadRequeridaVTA != value)
                {
                    ChangeTracker.RecordOriginalValue("EdadRequeridaVTA", _edadRequeridaVTA);
                    _edadRequeridaVTA = value;
                    OnPropertyChanged("EdadRequeridaVTA");
                }
            }
        }
        private int _edadRequeridaVTA;
    
        /// <summary>
        /// The constructor sets this to true through the setter, so a new instance reads true
        /// although the field starts false.
        /// </summary>
        [DataMember]
        public bool SaldoNivelProducto
        {
            get { return _saldoNivelProducto; }
            set
            {
                if (_saldoNivelProducto != value)
                {
                    ChangeTracker.RecordOriginalValue("SaldoNivelProducto", _saldoNivelProducto);
                    _saldoNivelProducto = value;
                    OnPropertyChanged("SaldoNivelProducto");
                }
            }
        }
        private bool _saldoNivelProducto;
    
        /// <summary>
        /// Also true by default through the constructor. The assignment there differs from the
        /// field's false, so it raises PropertyChanged on a fresh instance.
        /// </summary>
        [DataMember]
        public bool HabilitadoVenta
        {
            get { return _habilitadoVenta; }
            set
            {
                if (_habilitadoVenta != value)
                {
                    ChangeTracker.RecordOriginalValue("HabilitadoVenta", _habilitadoVenta);
                    _habilitadoVenta = value;
                    OnPropertyChanged("HabilitadoVenta");
                }
            }
        }
        private bool _habilitadoVenta;
    
        /// <summary>
        /// The constructor's false equals the field default, so that assignment changes nothing and
        /// raises no event.
        /// </summary>
        [DataMember]
        public bool Importado
        {
            get { return _importado; }
            set
            {
                if (_importado != value)
                {
                    ChangeTracker.RecordOriginalValue("Importado", _importado);
                    _importado = value;
                    OnPropertyChanged("Importado");
                }
            }
        }
        private bool _importado;
    
        /// <summary>
        /// Accepts any text, including null and very long strings. No trimming or length check is
        /// done here.
        /// </summary>
        [DataMember]
        public string NotaVendedor
        {
            get { return _notaVendedor; }
            set
            {
                // Strings compare by value. Null and an empty string count as different, so
                // switching between them records a change.
                if (_notaVendedor != value)
                {
                    ChangeTracker.RecordOriginalValue("NotaVendedor", _notaVendedor);
                    _notaVendedor = value;
                    OnPropertyChanged("NotaVendedor");
                }
            }
        }
        private string _notaVendedor;
    
        /// <summary>
        /// The string == operator is ordinal and case-sensitive, so changing only the case, as from
        /// "a" to "A", counts as a change and is recorded.
        /// </summary>
        [DataMember]
        public string NotaCliente
        {
            get { return _notaCliente; }
            set
            {
                if (_notaCliente != value)
                {
                    ChangeTracker.RecordOriginalValue("NotaCliente", _notaCliente);
                    _notaCliente = value;
                    OnPropertyChanged("NotaCliente");
                }
            }
        }
        private string _notaCliente;
    
        /// <summary>
        /// Set to true by the constructor, like SaldoNivelProducto and
        /// PrecioCompetenciaNivelProducto.
        /// </summary>
        [DataMember]
        public bool CostoNivelProducto
        {
            get { return _costoNivelProducto; }
            set
            {
                if (_costoNivelProducto != value)
                {
                    ChangeTracker.RecordOriginalValue("CostoNivelProducto", _costoNivelProducto);
                    _costoNivelProducto = value;
                    OnPropertyChanged("CostoNivelProducto");
                }
            }
        }
        private bool _costoNivelProducto;
    
        /// <summary>
        /// True by default through the constructor.
        /// </summary>
        [DataMember]
        public bool PrecioCompetenciaNivelProducto
        {
            get { return _precioCompetenciaNivelProducto; }
            set
            {
                if (_precioCompetenciaNivelProducto != value)
                {
                    ChangeTracker.RecordOriginalValue("PrecioCompetenciaNivelProducto", _precioCompetenciaNivelProducto);
                    _precioCompetenciaNivelProducto = value;
                    OnPropertyChanged("PrecioCompetenciaNivelProducto");
                }
            }
        }
        private bool _precioCompetenciaNivelProducto;
    
        /// <summary>
        /// Unlike the three sibling NivelProducto flags, this one is not set by the constructor, so
        /// a new instance starts false.
        /// </summary>
        [DataMember]
        public bool PrecioProveedorNivelProducto
        {
            get { return _precioProveedorNivelProducto; }
            set
            {
                if (_precioProveedorNivelProducto != value)
                {
                    ChangeTracker.RecordOriginalValue("PrecioProveedorNivelProducto", _precioProveedorNivelProducto);
                    _precioProveedorNivelProducto = value;
                    OnPropertyChanged("PrecioProveedorNivelProducto");
                }
            }
        }
        private bool _precioProveedorNivelProducto;
    
        /// <summary>
        /// No range check is made, so a negative number of days is stored as given. The
        /// constructor's 0 matches the field default and does nothing.
        /// </summary>
        [DataMember]
        public int GarantiaDias
        {
            get { return _garantiaDias; }
            set
            {
                if (_garantiaDias != value)
                {
                    ChangeTracker.RecordOriginalValue("GarantiaDias", _garantiaDias);
                    _garantiaDias = value;
                    OnPropertyChanged("GarantiaDias");
                }
            }
        }
        private int _garantiaDias;
    
        /// <summary>
        /// Non-nullable link to Producto. Validate treats 0 as missing unless a Producto reference
        /// is loaded, and FixupProducto writes the product's key here through this setter.
        /// </summary>
        [DataMember]
        public long IDProducto
        {
            get { return _iDProducto; }
            set
            {
                if (_iDProducto != value)
                {
                    // The old key goes to the tracker before any reference is touched, so the
                    // recorded value is the key as it stood when this call began.
                    ChangeTracker.RecordOriginalValue("IDProducto", _iDProducto);
                    // While deserializing, keys and references are both read from the stream, so
                    // the reference is not cleared here and no fixup runs.
                    if (!IsDeserializing)
                    {
                        // A loaded product whose key differs is dropped so that the reference and
                        // the key never disagree. FixupProducto has no branch for a null
                        // reference, so the key keeps its old value until the assignment below.
                        if (Producto != null && Producto.IDProducto != value)
                        {
                            Producto = null;
                        }
                    }
                    // Example: key 3 with product 3 loaded, set to 7. The product is dropped
                    // first, then the key becomes 7, and no product stays attached until one with
                    // key 7 is assigned.
                    _iDProducto = value;
                    OnPropertyChanged("IDProducto");
                }
            }
        }
        private long _iDProducto;
    
        /// <summary>
        /// Nullable link to the stock account. FixupCuentaContableStock writes it back through this
        /// setter whenever the account reference changes.
        /// </summary>
        [DataMember]
        public Nullable<long> IDCuentaContableStock
        {
            get { return _iDCuentaContableStock; }
            set
            {
                if (_iDCuentaContableStock != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCuentaContableStock", _iDCuentaContableStock);
                    if (!IsDeserializing)
                    {
                        // Clearing the mismatched account runs FixupCuentaContableStock. That
                        // fixup writes null into this key through this same setter, and the
                        // assignment below then overwrites that null with the requested value.
                        // Example: key 5 with account 5 loaded, set to 8; the key passes through
                        // null and ends at 8 with no account attached.
                        if (CuentaContableStock != null && CuentaContableStock.IDCuentaContable != value)
                        {
                            CuentaContableStock = null;
                        }
                    }
                    _iDCuentaContableStock = value;
                    OnPropertyChanged("IDCuentaContableStock");
                }
            }
        }
        private Nullable<long> _iDCuentaContableStock;
    
        /// <summary>
        /// Nullable link to the sales account, kept in step with CuentaContableVentas by
        /// FixupCuentaContableVentas.
        /// </summary>
        [DataMember]
        public Nullable<long> IDCuentaContableVentas
        {
            get { return _iDCuentaContableVentas; }
            set
            {
                if (_iDCuentaContableVentas != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCuentaContableVentas", _iDCuentaContableVentas);
                    if (!IsDeserializing)
                    {
                        // The same null round trip happens here through FixupCuentaContableVentas;
                        // the final key is the value assigned below. When value is null, the
                        // lifted comparison is true whenever an account is loaded, so assigning
                        // null also drops the reference.
                        if (CuentaContableVentas != null && CuentaContableVentas.IDCuentaContable != value)
                        {
                            CuentaContableVentas = null;
                        }
                    }
                    _iDCuentaContableVentas = value;
                    OnPropertyChanged("IDCuentaContableVentas");
                }
            }
        }
        private Nullable<long> _iDCuentaContableVentas;
    
        /// <summary>
        /// Non-nullable link to the company. Validate treats 0 as missing unless Empresa is loaded,
        /// and GetUniqueKeyProperties pairs the company with the product.
        /// </summary>
        [DataMember]
        public long IDEmpresa
        {
            get { return _iDEmpresa; }
            set
            {
                if (_iDEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
                    if (!IsDeserializing)
                    {
                        // Same rule for the company. FixupEmpresa never writes the key when the
                        // reference becomes null, so only the assignment below changes it.
                        if (Empresa != null && Empresa.IDEmpresa != value)
                        {
                            Empresa = null;
                        }
                    }
                    _iDEmpresa = value;
                    OnPropertyChanged("IDEmpresa");
                }
            }
        }
        private long _iDEmpresa;
    
        /// <summary>
        /// Non-nullable link to the main tax. Validate does not check it, so a value of 0 passes
        /// validation.
        /// </summary>
        [DataMember]
        public long IDImpuesto
        {
            get { return _iDImpuesto; }
            set
            {
                if (_iDImpuesto != value)
                {
                    ChangeTracker.RecordOriginalValue("IDImpuesto", _iDImpuesto);
                    if (!IsDeserializing)
                    {
                        // Same rule for the tax. FixupImpuesto never writes the key when the
                        // reference becomes null.
                        if (Impuesto != null && Impuesto.IDImpuesto != value)
                        {
                            Impuesto = null;
                        }
                    }
                    _iDImpuesto = value;
                    OnPropertyChanged("IDImpuesto");
                }
            }
        }
        private long _iDImpuesto;
    
        /// <summary>
        /// DateTime equality compares ticks only, not Kind, so assigning the same tick count marked
        /// as UTC over a local value counts as no change. No check keeps this date before
        /// FechaFinalPedidos.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> FechaInicialPedidos
        {
            get { return _fechaInicialPedidos; }
            set
            {
                if (_fechaInicialPedidos != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaInicialPedidos", _fechaInicialPedidos);
                    _fechaInicialPedidos = value;
                    OnPropertyChanged("FechaInicialPedidos");
                }
            }
        }
        private Nullable<System.DateTime> _fechaInicialPedidos;
    
        /// <summary>
        /// Independent of FechaInicialPedidos; an end before the start is stored as given.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> FechaFinalPedidos
        {
            get { return _fechaFinalPedidos; }
            set
            {
                if (_fechaFinalPedidos != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaFinalPedidos", _fechaFinalPedidos);
                    _fechaFinalPedidos = value;
                    OnPropertyChanged("FechaFinalPedidos");
                }
            }
        }
        private Nullable<System.DateTime> _fechaFinalPedidos;
    
        /// <summary>
        /// Neither the constructor nor any method here sets it, so a new instance holds 0 until a
        /// caller fills it in.
        /// </summary>
        [DataMember]
        public long UsrCreacion
        {
            get { return _usrCreacion; }
            set
            {
                if (_usrCreacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion);
                    _usrCreacion = value;
                    OnPropertyChanged("UsrCreacion");
                }
            }
        }
        private long _usrCreacion;
    
        /// <summary>
        /// Non-nullable, so a new instance holds DateTime.MinValue until assigned. Nothing here
        /// sets it automatically.
        /// </summary>
        [DataMember]
        public System.DateTime FechaCreacion
        {
            get { return _fechaCreacion; }
            set
            {
                if (_fechaCreacion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion);
                    _fechaCreacion = value;
                    OnPropertyChanged("FechaCreacion");
                }
            }
        }
        private System.DateTime _fechaCreacion;
    
        /// <summary>
        /// Null means no modifying user is stored. Null over a number, or a number over null,
        /// counts as a change.
        /// </summary>
        [DataMember]
        public Nullable<long> UsrModificacion
        {
            get { return _usrModificacion; }
            set
            {
                if (_usrModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }
        private Nullable<long> _usrModificacion;
    
        /// <summary>
        /// Not refreshed by the other setters; changing any other property leaves this value as it
        /// was.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> FechaModificacion
        {
            get { return _fechaModificacion; }
            set
            {
                if (_fechaModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion);
                    _fechaModificacion = value;
                    OnPropertyChanged("FechaModificacion");
                }
            }
        }
        private Nullable<System.DateTime> _fechaModificacion;
    
        /// <summary>
        /// Null and a number compare unequal, so setting 0 over null is a change even though both
        /// could be read as empty.
        /// </summary>
        [DataMember]
        public Nullable<double> Dato1
        {
            get { return _dato1; }
            set
            {
                // This is a lifted double comparison. NaN never equals NaN, so assigning NaN over
                // NaN still counts as a change.
                if (_dato1 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato1", _dato1);
                    _dato1 = value;
                    OnPropertyChanged("Dato1");
                }
            }
        }
        private Nullable<double> _dato1;
    
        /// <summary>
        /// Doubles compare exactly. Example: assigning 0.1 + 0.2 over 0.3 counts as a change,
        /// because the sum is 0.30000000000000004.
        /// </summary>
        [DataMember]
        public Nullable<double> Dato2
        {
            get { return _dato2; }
            set
            {
                if (_dato2 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato2", _dato2);
                    _dato2 = value;
                    OnPropertyChanged("Dato2");
                }
            }
        }
        private Nullable<double> _dato2;
    
        /// <summary>
        /// Same exact nullable-double comparison as Dato1 and Dato2.
        /// </summary>
        [DataMember]
        public Nullable<double> Dato3
        {
            get { return _dato3; }
            set
            {
                if (_dato3 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato3", _dato3);
                    _dato3 = value;
                    OnPropertyChanged("Dato3");
                }
            }
        }
        private Nullable<double> _dato3;
    
        /// <summary>
        /// Plain string slot with the same ordinal, case-sensitive comparison as the notes.
        /// </summary>
        [DataMember]
        public string Dato4
        {
            get { return _dato4; }
            set
            {
                if (_dato4 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato4", _dato4);
                    _dato4 = value;
                    OnPropertyChanged("Dato4");
                }
            }
        }
        private string _dato4;
    
        /// <summary>
        /// Same string pattern, in which null and empty text are distinct values.
        /// </summary>
        [DataMember]
        public string Dato5
        {
            get { return _dato5; }
            set
            {
                if (_dato5 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato5", _dato5);
                    _dato5 = value;
                    OnPropertyChanged("Dato5");
                }
            }
        }
        private string _dato5;
    
        /// <summary>
        /// Same string pattern as Dato4 and Dato5.
        /// </summary>
        [DataMember]
        public string Dato6
        {
            get { return _dato6; }
            set
            {
                if (_dato6 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato6", _dato6);
                    _dato6 = value;
                    OnPropertyChanged("Dato6");
                }
            }
        }
        private string _dato6;
    
        /// <summary>
        /// Changing bytes inside the current array does not go through this setter, so nothing is
        /// recorded and no event is raised.
        /// </summary>
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Arrays compare by reference. Assigning a new array with identical bytes still
                // records an original value and marks the entity modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private byte[] _rowVersion;
    
        /// <summary>
        /// Only a stored flag. Setting it calls OnPropertyChanged, which can mark the entity
        /// Modified, but it never sets the Deleted state or clears links; that happens only when
        /// the tracker moves to Deleted.
        /// </summary>
        [DataMember]
        public bool Borrado
        {
            get { return _borrado; }
            set
            {
                if (_borrado != value)
                {
                    ChangeTracker.RecordOriginalValue("Borrado", _borrado);
                    _borrado = value;
                    OnPropertyChanged("Borrado");
                }
            }
        }
        private bool _borrado;
    
        /// <summary>
        /// Nullable link to the cost. FixupCosto writes it back through this setter when the Costo
        /// reference changes.
        /// </summary>
        [DataMember]
        public Nullable<long> IDCosto
        {
            get { return _iDCosto; }
            set
            {
                if (_iDCosto != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCosto", _iDCosto);
                    if (!IsDeserializing)
                    {
                        // The same null round trip happens here through FixupCosto; the final key
                        // is the value assigned below.
                        if (Costo != null && Costo.IDCosto != value)
                        {
                            Costo = null;
                        }
                    }
                    _iDCosto = value;
                    OnPropertyChanged("IDCosto");
                }
            }
        }
        private Nullable<long> _iDCosto;
    
        /// <summary>
        /// The constructor sets this to true, so a new instance reads true although the field
        /// starts false.
        /// </summary>
        [DataMember]
        public bool Activo
        {
            get { return _activo; }
            set
            {
                if (_activo != value)
                {
                    ChangeTracker.RecordOriginalValue("Activo", _activo);
                    _activo = value;
                    OnPropertyChanged("Activo");
                }
            }
        }
        private bool _activo;
        /// <summary>
        /// Starts as true before any setter runs.
        /// </summary>
        private bool _activeForReplication = true;
    
        /// <summary>
        /// The field is declared just above with an initializer, so it holds true before the
        /// constructor body runs.
        /// </summary>
        [DataMember]
        public bool ActiveForReplication
        {
            get { return _activeForReplication; }
            set
            {
                if (_activeForReplication != value)
                {
                    ChangeTracker.RecordOriginalValue("ActiveForReplication", _activeForReplication);
                    _activeForReplication = value;
                    OnPropertyChanged("ActiveForReplication");
                }
            }
        }
    

        /// <summary>
        /// Plain flag that the constructor leaves alone, so a new instance starts false.
        /// </summary>
        [DataMember]
        public bool TagOn
        {
            get { return _tagOn; }
            set
            {
                if (_tagOn != value)
                {
                    ChangeTracker.RecordOriginalValue("TagOn", _tagOn);
                    _tagOn = value;
                    OnPropertyChanged("TagOn");
                }
            }
        }
        private bool _tagOn;
    
        /// <summary>
        /// No range check is made, so negative and zero values are stored as given.
        /// </summary>
        [DataMember]
        public Nullable<double> MarkupObjetivo
        {
            get { return _markupObjetivo; }
            set
            {
                if (_markupObjetivo != value)
                {
                    ChangeTracker.RecordOriginalValue("MarkupObjetivo", _markupObjetivo);
                    _markupObjetivo = value;
                    OnPropertyChanged("MarkupObjetivo");
                }
            }
        }
        private Nullable<double> _markupObjetivo;
    
        /// <summary>
        /// Separate from SaldoNivelProducto. The constructor sets that flag to true but leaves this
        /// one false.
        /// </summary>
        [DataMember]
        public bool EsSaldo
        {
            get { return _esSaldo; }
            set
            {
                if (_esSaldo != value)
                {
                    ChangeTracker.RecordOriginalValue("EsSaldo", _esSaldo);
                    _esSaldo = value;
                    OnPropertyChanged("EsSaldo");
                }
            }
        }
        private bool _esSaldo;
    
        /// <summary>
        /// Nullable link to the supplier, kept in step with Proveedor by FixupProveedor.
        /// </summary>
        [DataMember]
        public Nullable<long> IDProveedor
        {
            get { return _iDProveedor; }
            set
            {
                if (_iDProveedor != value)
                {
                    ChangeTracker.RecordOriginalValue("IDProveedor", _iDProveedor);
                    if (!IsDeserializing)
                    {
                        // The same null round trip happens here through FixupProveedor; the final
                        // key is the value assigned below.
                        if (Proveedor != null && Proveedor.IDProveedor != value)
                        {
                            Proveedor = null;
                        }
                    }
                    _iDProveedor = value;
                    OnPropertyChanged("IDProveedor");
                }
            }
        }
        private Nullable<long> _iDProveedor;
    
        /// <summary>
        /// Same ticks-only DateTime comparison as the order dates, and no ordering against them is
        /// checked.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> FechaInicioVenta
        {
            get { return _fechaInicioVenta; }
            set
            {
                if (_fechaInicioVenta != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaInicioVenta", _fechaInicioVenta);
                    _fechaInicioVenta = value;
                    OnPropertyChanged("FechaInicioVenta");
                }
            }
        }
        private Nullable<System.DateTime> _fechaInicioVenta;
    
        /// <summary>
        /// Nullable link to a third account, kept in step with CuentaContableDtoVentas by its
        /// fixup.
        /// </summary>
        [DataMember]
        public Nullable<long> IDCuentaContableDtoVentas
        {
            get { return _iDCuentaContableDtoVentas; }
            set
            {
                if (_iDCuentaContableDtoVentas != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCuentaContableDtoVentas", _iDCuentaContableDtoVentas);
                    if (!IsDeserializing)
                    {
                        // The same null round trip happens here through
                        // FixupCuentaContableDtoVentas; the final key is the value assigned below.
                        if (CuentaContableDtoVentas != null && CuentaContableDtoVentas.IDCuentaContable != value)
                        {
                            CuentaContableDtoVentas = null;
                        }
                    }
                    _iDCuentaContableDtoVentas = value;
                    OnPropertyChanged("IDCuentaContableDtoVentas");
                }
            }
        }
        private Nullable<long> _iDCuentaContableDtoVentas;
    
        /// <summary>
        /// decimal equality ignores scale, so setting 5.00 over 5.0 is no change and nothing is
        /// recorded. Negative values are accepted.
        /// </summary>
        [DataMember]
        public Nullable<decimal> StockMinimo
        {
            get { return _stockMinimo; }
            set
            {
                if (_stockMinimo != value)
                {
                    ChangeTracker.RecordOriginalValue("StockMinimo", _stockMinimo);
                    _stockMinimo = value;
                    OnPropertyChanged("StockMinimo");
                }
            }
        }
        private Nullable<decimal> _stockMinimo;
    
        /// <summary>
        /// Nullable link to a second tax, separate from IDImpuesto, though both point at Impuesto
        /// rows.
        /// </summary>
        [DataMember]
        public Nullable<long> IDImpuestoInterno
        {
            get { return _iDImpuestoInterno; }
            set
            {
                if (_iDImpuestoInterno != value)
                {
                    ChangeTracker.RecordOriginalValue("IDImpuestoInterno", _iDImpuestoInterno);
                    if (!IsDeserializing)
                    {
                        // The same null round trip happens here through FixupImpuestoInterno. The
                        // comparison is against the tax's IDImpuesto, the same key property used
                        // for the main Impuesto.
                        if (ImpuestoInterno != null && ImpuestoInterno.IDImpuesto != value)
                        {
                            ImpuestoInterno = null;
                        }
                    }
                    _iDImpuestoInterno = value;
                    OnPropertyChanged("IDImpuestoInterno");
                }
            }
        }
        private Nullable<long> _iDImpuestoInterno;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The setter keeps the old value, stores the new one, runs the fixup, then notifies. The
        /// fixup reads this property, so the field must already hold the new account when it runs.
        /// </summary>
        [DataMember]
        public CuentaContable CuentaContableVentas
        {
            get { return _cuentaContableVentas; }
            set
            {
                // ReferenceEquals, not Equals, is used, so another instance with the same key
                // counts as a different account and runs the full fixup. Assigning the same
                // instance again does nothing.
                if (!ReferenceEquals(_cuentaContableVentas, value))
                {
                    CuentaContable previousValue = null;
                    // During a manual set only the field is stored. No fixup, key copy or
                    // notification runs, and the previous value is not kept.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _cuentaContableVentas;
                    }
                    _cuentaContableVentas = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCuentaContableVentas(previousValue);
                        OnNavigationPropertyChanged("CuentaContableVentas");
                    }
                }
            }
        }
        private CuentaContable _cuentaContableVentas;
    
        /// <summary>
        /// Same pattern as CuentaContableVentas, but the account side keeps this entity in
        /// ProductosEmpresaCuentaStock.
        /// </summary>
        [DataMember]
        public CuentaContable CuentaContableStock
        {
            get { return _cuentaContableStock; }
            set
            {
                if (!ReferenceEquals(_cuentaContableStock, value))
                {
                    CuentaContable previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _cuentaContableStock;
                    }
                    _cuentaContableStock = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCuentaContableStock(previousValue);
                        OnNavigationPropertyChanged("CuentaContableStock");
                    }
                }
            }
        }
        private CuentaContable _cuentaContableStock;
    
        /// <summary>
        /// Assigning null unlinks the company from this entity but, through FixupEmpresa, keeps
        /// IDEmpresa, so Validate still passes if that key is nonzero.
        /// </summary>
        [DataMember]
        public Empresa Empresa
        {
            get { return _empresa; }
            set
            {
                if (!ReferenceEquals(_empresa, value))
                {
                    Empresa previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _empresa;
                    }
                    _empresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupEmpresa(previousValue);
                        OnNavigationPropertyChanged("Empresa");
                    }
                }
            }
        }
        private Empresa _empresa;
    
        /// <summary>
        /// Assigning null unlinks the tax but keeps IDImpuesto, because FixupImpuesto copies a key
        /// only from a tax that is present.
        /// </summary>
        [DataMember]
        public Impuesto Impuesto
        {
            get { return _impuesto; }
            set
            {
                if (!ReferenceEquals(_impuesto, value))
                {
                    Impuesto previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _impuesto;
                    }
                    _impuesto = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupImpuesto(previousValue);
                        OnNavigationPropertyChanged("Impuesto");
                    }
                }
            }
        }
        private Impuesto _impuesto;
    
        /// <summary>
        /// One-to-many children. FixupPreciosProveedores points each added price back here.
        /// </summary>
        [DataMember]
        public TrackableCollection<PrecioProveedor> PreciosProveedores
        {
            get
            {
                // Created on first read with its fixup handler attached, so an empty collection is
                // never null. Adding to it goes through FixupPreciosProveedores.
                if (_preciosProveedores == null)
                {
                    // The handler is attached at creation, so the first Add through the getter
                    // already runs the fixup.
                    _preciosProveedores = new TrackableCollection<PrecioProveedor>();
                    _preciosProveedores.CollectionChanged += FixupPreciosProveedores;
                }
                return _preciosProveedores;
            }
            set	
            {
                // ReferenceEquals skips the whole swap, and its exception, when the same
                // collection is assigned again.
                if (!ReferenceEquals(_preciosProveedores, value))
                {
                    // The collection may only be swapped while tracking is off or during a manual
                    // set; otherwise additions and removals would bypass the tracker.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is detached from the old collection and attached to the new one,
                    // so only the current collection drives fixups. Items already in an assigned
                    // collection raise no change event and get no fixup.
                    if (_preciosProveedores != null)
                    {
                        _preciosProveedores.CollectionChanged -= FixupPreciosProveedores;
                    }
                    _preciosProveedores = value;
                    if (_preciosProveedores != null)
                    {
                        _preciosProveedores.CollectionChanged += FixupPreciosProveedores;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Only the notification depends on ManualPropertySet. The handler swap
                        // above happens whenever the check before it passes.
                        OnNavigationPropertyChanged("PreciosProveedores");
                    }
                }
            }
        }
        private TrackableCollection<PrecioProveedor> _preciosProveedores;
    
        /// <summary>
        /// Assigning null detaches the product but keeps IDProducto, because FixupProducto copies a
        /// key only from a product that is present.
        /// </summary>
        [DataMember]
        public Producto Producto
        {
            get { return _producto; }
            set
            {
                if (!ReferenceEquals(_producto, value))
                {
                    Producto previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _producto;
                    }
                    _producto = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupProducto(previousValue);
                        OnNavigationPropertyChanged("Producto");
                    }
                }
            }
        }
        private Producto _producto;
    
        /// <summary>
        /// Many-to-many link. The property side keeps this entity in its own ProductosEmpresa
        /// collection, and no foreign-key property is involved.
        /// </summary>
        [DataMember]
        public TrackableCollection<PropiedadProducto> Propiedades
        {
            get
            {
                if (_propiedades == null)
                {
                    _propiedades = new TrackableCollection<PropiedadProducto>();
                    _propiedades.CollectionChanged += FixupPropiedades;
                }
                return _propiedades;
            }
            set
            {
                if (!ReferenceEquals(_propiedades, value))
                {
                    // Same rule as for PreciosProveedores: the collection can only be replaced
                    // while tracking is off or during a manual set.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_propiedades != null)
                    {
                        _propiedades.CollectionChanged -= FixupPropiedades;
                    }
                    _propiedades = value;
                    if (_propiedades != null)
                    {
                        _propiedades.CollectionChanged += FixupPropiedades;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Propiedades");
                    }
                }
            }
        }
        private TrackableCollection<PropiedadProducto> _propiedades;
    
        /// <summary>
        /// One-to-many children. FixupSKUsEmpresa points each added SKU back here.
        /// </summary>
        [DataMember]
        public TrackableCollection<SKUEmpresa> SKUsEmpresa
        {
            get
            {
                if (_sKUsEmpresa == null)
                {
                    _sKUsEmpresa = new TrackableCollection<SKUEmpresa>();
                    _sKUsEmpresa.CollectionChanged += FixupSKUsEmpresa;
                }
                return _sKUsEmpresa;
            }
            set	
            {
                if (!ReferenceEquals(_sKUsEmpresa, value))
                {
                    // Same rule as for PreciosProveedores: the collection can only be replaced
                    // while tracking is off or during a manual set.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_sKUsEmpresa != null)
                    {
                        _sKUsEmpresa.CollectionChanged -= FixupSKUsEmpresa;
                    }
                    _sKUsEmpresa = value;
                    if (_sKUsEmpresa != null)
                    {
                        _sKUsEmpresa.CollectionChanged += FixupSKUsEmpresa;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SKUsEmpresa");
                    }
                }
            }
        }
        private TrackableCollection<SKUEmpresa> _sKUsEmpresa;
    
        /// <summary>
        /// Unlike Empresa and Producto, clearing this also clears IDCosto through FixupCosto,
        /// because that key is nullable.
        /// </summary>
        [DataMember]
        public Costo Costo
        {
            get { return _costo; }
            set
            {
                if (!ReferenceEquals(_costo, value))
                {
                    Costo previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _costo;
                    }
                    _costo = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCosto(previousValue);
                        OnNavigationPropertyChanged("Costo");
                    }
                }
            }
        }
        private Costo _costo;
    
        /// <summary>
        /// One-to-many children. FixupPreciosCompetencia points each added competitor price back
        /// here.
        /// </summary>
        [DataMember]
        public TrackableCollection<PrecioCompetencia> PreciosCompetencia
        {
            get
            {
                if (_preciosCompetencia == null)
                {
                    _preciosCompetencia = new TrackableCollection<PrecioCompetencia>();
                    _preciosCompetencia.CollectionChanged += FixupPreciosCompetencia;
                }
                return _preciosCompetencia;
            }
            set	
            {
                if (!ReferenceEquals(_preciosCompetencia, value))
                {
                    // Same rule as for PreciosProveedores: the collection can only be replaced
                    // while tracking is off or during a manual set.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_preciosCompetencia != null)
                    {
                        _preciosCompetencia.CollectionChanged -= FixupPreciosCompetencia;
                    }
                    _preciosCompetencia = value;
                    if (_preciosCompetencia != null)
                    {
                        _preciosCompetencia.CollectionChanged += FixupPreciosCompetencia;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PreciosCompetencia");
                    }
                }
            }
        }
        private TrackableCollection<PrecioCompetencia> _preciosCompetencia;
    
        /// <summary>
        /// Clearing this also clears IDProveedor through FixupProveedor.
        /// </summary>
        [DataMember]
        public Proveedor Proveedor
        {
            get { return _proveedor; }
            set
            {
                if (!ReferenceEquals(_proveedor, value))
                {
                    Proveedor previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _proveedor;
                    }
                    _proveedor = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupProveedor(previousValue);
                        OnNavigationPropertyChanged("Proveedor");
                    }
                }
            }
        }
        private Proveedor _proveedor;
    
        /// <summary>
        /// Third account link. One CuentaContable instance can sit in all three links at once,
        /// because each link uses its own collection on the account side.
        /// </summary>
        [DataMember]
        public CuentaContable CuentaContableDtoVentas
        {
            get { return _cuentaContableDtoVentas; }
            set
            {
                if (!ReferenceEquals(_cuentaContableDtoVentas, value))
                {
                    CuentaContable previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _cuentaContableDtoVentas;
                    }
                    _cuentaContableDtoVentas = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCuentaContableDtoVentas(previousValue);
                        OnNavigationPropertyChanged("CuentaContableDtoVentas");
                    }
                }
            }
        }
        private CuentaContable _cuentaContableDtoVentas;
    
        /// <summary>
        /// Second tax link. It uses ProductosEmpresaImpuestoInterno on the tax side, so the same
        /// Impuesto may be both the main and the internal tax without the two links clashing.
        /// </summary>
        [DataMember]
        public Impuesto ImpuestoInterno
        {
            get { return _impuestoInterno; }
            set
            {
                if (!ReferenceEquals(_impuestoInterno, value))
                {
                    Impuesto previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _impuestoInterno;
                    }
                    _impuestoInterno = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupImpuestoInterno(previousValue);
                        OnNavigationPropertyChanged("ImpuestoInterno");
                    }
                }
            }
        }
        private Impuesto _impuestoInterno;

        #endregion
        #region ChangeTracking
    
        #region INotifyPropertyChanged
        /// <summary>
        /// Every scalar setter calls this with a literal property name. It does not check
        /// ChangeTrackingEnabled, so an Unchanged entity is asked to become Modified even with
        /// tracking off.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Scalar changes move an entity to Modified but never out of Added or Deleted. A new
            // entity stays Added and a deleted one stays Deleted.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // Subscribers run synchronously inside the setter, after the new value is stored, so
            // they already read the new value.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Navigation changes never alter the state here. The matching key setter, run from the
        /// fixup, is what marks the entity Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            // Raises the same event as scalar changes, so subscribers can tell a reference change
            // from a scalar one only by the name.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            // The event is implemented explicitly, so subscribers must go through
            // INotifyPropertyChanged.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// Backing delegate. It is null until the first subscriber, which is why both raise methods
        /// check it.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        #endregion
        
        #region IObjectWithChangeTracker
        /// <summary>
        /// Serialized with the entity, so its state and recorded originals travel with it.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // Created on first access, and many setters read it. Any scalar set on a fresh
            // instance, including those in the constructor, creates the tracker.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    // The state handler is attached when the tracker is created, so even a lazily
                    // created tracker can clear links on Deleted.
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moves the state-change handler to the new tracker so that a replaced tracker can
                // no longer clear this entity's links.
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                // Assigning null is allowed. The next read of ChangeTracker then builds a fresh
                // tracker and attaches the handler to it.
                _changeTracker = value;
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Runs for every state change of this entity's own tracker. Only Deleted triggers any
        /// work; Unchanged, Added and Modified pass through.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Marking the entity Deleted unlinks it from every related entity and empties its
            // child collections, so no other object keeps pointing at it.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a move to Deleted cascades. The sender is not examined, so every tracker this
            // handler is attached to can trigger it.
            if (e.NewState == ObjectState.Deleted)
            {
                // If MarkAsDeleted moves this entity's own tracker to Deleted,
                // HandleObjectStateChanging then clears this entity's links as well.
                this.MarkAsDeleted();
            }
        }
        #endregion
        #region Association Fixup

        /// <summary>
        /// The setter is private, so only the two serialization callbacks below change it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is read. Every setter and fixup checks this flag so that
            // half-built links are not fixed up while the graph is still arriving.
            IsDeserializing = true;
        }

        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // From here on, setters run their fixups again. Tracking is switched on for every
            // deserialized instance, so later edits are recorded.
            IsDeserializing = false;
            // Example: an entity serialized while its tracking was off arrives with tracking on.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Outside a manual set, each reference that is not already null runs its fixup when set to
        /// null, which removes this entity from the related side's collection. The nullable keys
        /// are cleared along with them, while IDEmpresa, IDImpuesto and IDProducto keep their
        /// values. Reading each collection creates it first if it is still null.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            CuentaContableVentas = null;
            CuentaContableStock = null;
            Empresa = null;
            Impuesto = null;
            // Emptying the child collections runs through their fixup handlers, which detach each
            // child from this entity.
            PreciosProveedores.Clear();
            Producto = null;
            Propiedades.Clear();
            SKUsEmpresa.Clear();
            Costo = null;
            PreciosCompetencia.Clear();
            Proveedor = null;
            CuentaContableDtoVentas = null;
            ImpuestoInterno = null;
        }

        /// <summary>
        /// Keeps the account side, the key and the tracker in step after the reference changes. The
        /// order is: leave the old account's collection, join the new one, copy the key, then
        /// record the change.
        /// </summary>
        private void FixupCuentaContableVentas(CuentaContable previousValue, bool skipKeys = false)
        {
            // OnDeserializedMethod resets the flag but does not rerun any fixup, so links read
            // from the stream stay as they were read.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains guards stop the two sides from adding or removing each other twice when
            // each side's handler calls back into the other.
            if (previousValue != null && previousValue.ProductosEmpresaCuentaVenta.Contains(this))
            {
                // Removing fires that collection's own change handlers on the account side, which
                // may call back into this entity. The Contains guards keep that from looping.
                previousValue.ProductosEmpresaCuentaVenta.Remove(this);
            }
    
            if (CuentaContableVentas != null)
            {
                if (!CuentaContableVentas.ProductosEmpresaCuentaVenta.Contains(this))
                {
                    CuentaContableVentas.ProductosEmpresaCuentaVenta.Add(this);
                }
                // The key is copied from the account. If the account is new and its key is still
                // 0, that 0 is copied.
                IDCuentaContableVentas = CuentaContableVentas.IDCuentaContable;
            }
            else if (!skipKeys)
            {
                // Reached only when the account is cleared, and the nullable key goes back to
                // null.
                IDCuentaContableVentas = null;
            }
    
            // With tracking off, links and keys are still updated above, but no original reference
            // is recorded and the account's tracking is left alone.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to the recorded original removes the entry, so a
                // change and its undo leave nothing recorded. Any other change records the
                // previous reference.
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaContableVentas")
                    && ChangeTracker.OriginalValues["CuentaContableVentas"] == CuentaContableVentas)
                {
                    ChangeTracker.OriginalValues.Remove("CuentaContableVentas");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CuentaContableVentas", previousValue);
                }
                // A newly linked account starts tracking too, so edits made to it through this
                // entity are recorded.
                if (CuentaContableVentas != null && !CuentaContableVentas.ChangeTracker.ChangeTrackingEnabled)
                {
                    // Called only when the account is not tracking yet, so an account that already
                    // tracks is left as it is.
                    CuentaContableVentas.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupCuentaContableVentas, using the stock account's collection and key.
        /// </summary>
        private void FixupCuentaContableStock(CuentaContable previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ProductosEmpresaCuentaStock.Contains(this))
            {
                previousValue.ProductosEmpresaCuentaStock.Remove(this);
            }
    
            if (CuentaContableStock != null)
            {
                if (!CuentaContableStock.ProductosEmpresaCuentaStock.Contains(this))
                {
                    CuentaContableStock.ProductosEmpresaCuentaStock.Add(this);
                }
                // Example: account 9 is assigned. The key setter sees that CuentaContableStock
                // already has key 9, so it keeps the reference and only stores 9.
                IDCuentaContableStock = CuentaContableStock.IDCuentaContable;
            }
            else if (!skipKeys)
            {
                IDCuentaContableStock = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // OriginalValues holds objects, so == is reference equality here, and a different
                // instance with the same key is treated as a new change.
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaContableStock")
                    && ChangeTracker.OriginalValues["CuentaContableStock"] == CuentaContableStock)
                {
                    ChangeTracker.OriginalValues.Remove("CuentaContableStock");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CuentaContableStock", previousValue);
                }
                if (CuentaContableStock != null && !CuentaContableStock.ChangeTracker.ChangeTrackingEnabled)
                {
                    CuentaContableStock.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as the account fixups, but with no skipKeys parameter and no branch for a
        /// null company, since IDEmpresa cannot be null.
        /// </summary>
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ProductosEmpresa.Contains(this))
            {
                previousValue.ProductosEmpresa.Remove(this);
            }
    
            if (Empresa != null)
            {
                if (!Empresa.ProductosEmpresa.Contains(this))
                {
                    Empresa.ProductosEmpresa.Add(this);
                }
                // There is no else branch here. Setting Empresa to null leaves IDEmpresa
                // unchanged, because the key is not nullable.
                IDEmpresa = Empresa.IDEmpresa;
            }
    
            // With tracking off, the company's collection and the key are still updated above, but
            // no original is recorded.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && ChangeTracker.OriginalValues["Empresa"] == Empresa)
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }

        /// <summary>
        /// The main tax is linked through the tax's ProductosEmpresa collection, not the one
        /// ImpuestoInterno uses.
        /// </summary>
        private void FixupImpuesto(Impuesto previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ProductosEmpresa.Contains(this))
            {
                previousValue.ProductosEmpresa.Remove(this);
            }
    
            if (Impuesto != null)
            {
                if (!Impuesto.ProductosEmpresa.Contains(this))
                {
                    Impuesto.ProductosEmpresa.Add(this);
                }
                // There is no else branch here. Setting Impuesto to null leaves IDImpuesto
                // unchanged.
                IDImpuesto = Impuesto.IDImpuesto;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Impuesto")
                    && ChangeTracker.OriginalValues["Impuesto"] == Impuesto)
                {
                    ChangeTracker.OriginalValues.Remove("Impuesto");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Impuesto", previousValue);
                }
                if (Impuesto != null && !Impuesto.ChangeTracker.ChangeTrackingEnabled)
                {
                    Impuesto.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupEmpresa for the product, which keeps this entity in its
        /// ProductosEmpresa collection.
        /// </summary>
        private void FixupProducto(Producto previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ProductosEmpresa.Contains(this))
            {
                previousValue.ProductosEmpresa.Remove(this);
            }
    
            if (Producto != null)
            {
                if (!Producto.ProductosEmpresa.Contains(this))
                {
                    Producto.ProductosEmpresa.Add(this);
                }
                // There is no else branch here. Setting Producto to null leaves IDProducto
                // unchanged.
                IDProducto = Producto.IDProducto;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Producto")
                    && ChangeTracker.OriginalValues["Producto"] == Producto)
                {
                    ChangeTracker.OriginalValues.Remove("Producto");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Producto", previousValue);
                }
                if (Producto != null && !Producto.ChangeTracker.ChangeTrackingEnabled)
                {
                    Producto.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as the account fixups for the cost. Its key is nullable, so clearing the cost
        /// also clears IDCosto.
        /// </summary>
        private void FixupCosto(Costo previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ProductosEmpresa.Contains(this))
            {
                previousValue.ProductosEmpresa.Remove(this);
            }
    
            if (Costo != null)
            {
                if (!Costo.ProductosEmpresa.Contains(this))
                {
                    Costo.ProductosEmpresa.Add(this);
                }
                // Example: cost 12 is assigned, so IDCosto becomes 12 and the key setter keeps the
                // matching reference.
                IDCosto = Costo.IDCosto;
            }
            else if (!skipKeys)
            {
                IDCosto = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Costo")
                    && ChangeTracker.OriginalValues["Costo"] == Costo)
                {
                    ChangeTracker.OriginalValues.Remove("Costo");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Costo", previousValue);
                }
                if (Costo != null && !Costo.ChangeTracker.ChangeTrackingEnabled)
                {
                    Costo.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps for the supplier, and the nullable IDProveedor is cleared when the supplier
        /// is.
        /// </summary>
        private void FixupProveedor(Proveedor previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ProductosEmpresa.Contains(this))
            {
                previousValue.ProductosEmpresa.Remove(this);
            }
    
            if (Proveedor != null)
            {
                if (!Proveedor.ProductosEmpresa.Contains(this))
                {
                    Proveedor.ProductosEmpresa.Add(this);
                }
                IDProveedor = Proveedor.IDProveedor;
            }
            else if (!skipKeys)
            {
                IDProveedor = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Proveedor")
                    && ChangeTracker.OriginalValues["Proveedor"] == Proveedor)
                {
                    ChangeTracker.OriginalValues.Remove("Proveedor");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Proveedor", previousValue);
                }
                if (Proveedor != null && !Proveedor.ChangeTracker.ChangeTrackingEnabled)
                {
                    Proveedor.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps for the discount account, using the account's ProductosEmpresaCuentaDtoVenta
        /// collection.
        /// </summary>
        private void FixupCuentaContableDtoVentas(CuentaContable previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ProductosEmpresaCuentaDtoVenta.Contains(this))
            {
                previousValue.ProductosEmpresaCuentaDtoVenta.Remove(this);
            }
    
            if (CuentaContableDtoVentas != null)
            {
                if (!CuentaContableDtoVentas.ProductosEmpresaCuentaDtoVenta.Contains(this))
                {
                    CuentaContableDtoVentas.ProductosEmpresaCuentaDtoVenta.Add(this);
                }
                IDCuentaContableDtoVentas = CuentaContableDtoVentas.IDCuentaContable;
            }
            else if (!skipKeys)
            {
                IDCuentaContableDtoVentas = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaContableDtoVentas")
                    && ChangeTracker.OriginalValues["CuentaContableDtoVentas"] == CuentaContableDtoVentas)
                {
                    ChangeTracker.OriginalValues.Remove("CuentaContableDtoVentas");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CuentaContableDtoVentas", previousValue);
                }
                if (CuentaContableDtoVentas != null && !CuentaContableDtoVentas.ChangeTracker.ChangeTrackingEnabled)
                {
                    CuentaContableDtoVentas.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps for the internal tax, whose nullable key is cleared with the reference.
        /// </summary>
        private void FixupImpuestoInterno(Impuesto previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ProductosEmpresaImpuestoInterno.Contains(this))
            {
                previousValue.ProductosEmpresaImpuestoInterno.Remove(this);
            }
    
            if (ImpuestoInterno != null)
            {
                if (!ImpuestoInterno.ProductosEmpresaImpuestoInterno.Contains(this))
                {
                    ImpuestoInterno.ProductosEmpresaImpuestoInterno.Add(this);
                }
                // The internal tax is linked through its own collection,
                // ProductosEmpresaImpuestoInterno, which is separate from the one the main
                // Impuesto uses.
                IDImpuestoInterno = ImpuestoInterno.IDImpuesto;
            }
            else if (!skipKeys)
            {
                IDImpuestoInterno = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ImpuestoInterno")
                    && ChangeTracker.OriginalValues["ImpuestoInterno"] == ImpuestoInterno)
                {
                    ChangeTracker.OriginalValues.Remove("ImpuestoInterno");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ImpuestoInterno", previousValue);
                }
                if (ImpuestoInterno != null && !ImpuestoInterno.ChangeTracker.ChangeTrackingEnabled)
                {
                    ImpuestoInterno.StartTracking();
                }
            }
        }

        /// <summary>
        /// Handles every change to PreciosProveedores. New items are handled before old ones, so on
        /// a Replace the new price is linked first and the old one is detached after.
        /// </summary>
        private void FixupPreciosProveedores(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (PrecioProveedor item in e.NewItems)
                {
                    // An added price is pointed at this entity; tracking is started on it and the
                    // addition is recorded.
                    item.ProductoEmpresa = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The item's tracking starts before the addition is recorded, so its own
                        // later edits are captured too.
                        ChangeTracker.RecordAdditionToCollectionProperties("PreciosProveedores", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (PrecioProveedor item in e.OldItems)
                {
                    // A removed price is only detached if it still points here. A price already
                    // moved to another entity keeps its new owner.
                    if (ReferenceEquals(item.ProductoEmpresa, this))
                    {
                        item.ProductoEmpresa = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // The removal is recorded even when the item already points to another
                        // entity.
                        ChangeTracker.RecordRemovalFromCollectionProperties("PreciosProveedores", item);
                    }
                }
            }
        }

        /// <summary>
        /// Many-to-many link: each property keeps this entity in its own ProductosEmpresa
        /// collection. The Contains checks keep the two handlers from adding or removing the pair
        /// repeatedly.
        /// </summary>
        private void FixupPropiedades(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (PropiedadProducto item in e.NewItems)
                {
                    if (!item.ProductosEmpresa.Contains(this))
                    {
                        item.ProductosEmpresa.Add(this);
                    }
                    // Additions are recorded only while this entity tracks. With tracking off, the
                    // two collections are still linked above.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Propiedades", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (PropiedadProducto item in e.OldItems)
                {
                    // This removes only this entity from the property's side; the property itself
                    // is not deleted.
                    if (item.ProductosEmpresa.Contains(this))
                    {
                        item.ProductosEmpresa.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Propiedades", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as FixupPreciosProveedores, applied to SKUs.
        /// </summary>
        private void FixupSKUsEmpresa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (SKUEmpresa item in e.NewItems)
                {
                    // An added SKU is pointed at this entity; tracking is started on it and the
                    // addition is recorded.
                    item.ProductoEmpresa = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded under the name SKUsEmpresa, which must match the property name.
                        ChangeTracker.RecordAdditionToCollectionProperties("SKUsEmpresa", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (SKUEmpresa item in e.OldItems)
                {
                    // A removed SKU is only detached if it still points here.
                    if (ReferenceEquals(item.ProductoEmpresa, this))
                    {
                        item.ProductoEmpresa = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUsEmpresa", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as FixupPreciosProveedores, applied to competitor prices.
        /// </summary>
        private void FixupPreciosCompetencia(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (PrecioCompetencia item in e.NewItems)
                {
                    // An added competitor price is pointed at this entity; tracking is started on
                    // it and the addition is recorded.
                    item.ProductoEmpresa = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PreciosCompetencia", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (PrecioCompetencia item in e.OldItems)
                {
                    // A removed competitor price is only detached if it still points here.
                    if (ReferenceEquals(item.ProductoEmpresa, this))
                    {
                        item.ProductoEmpresa = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Recorded even when the item has been moved to another entity.
                        ChangeTracker.RecordRemovalFromCollectionProperties("PreciosCompetencia", item);
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Additional Code
        public override int GetHashCode()
        {
            // Only keys above zero are used; 0 and negative keys fall back to the reference hash.
            // The cast keeps the low 32 bits, so ID 4294967297 hashes like ID 1. The hash changes
            // once a key is assigned, so an instance put into a hashed collection before that is
            // not found there afterwards.
            if (ID > 0)
                return (int)ID;

            return base.GetHashCode();
        }



        /// <summary>
        /// Builds a new list on each call. The lambdas select the Producto and Empresa references,
        /// not the IDProducto and IDEmpresa keys.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // A given product may have only one row per company.
            List<UniqueConstraint> constraints = new List<UniqueConstraint>();

            //combinación producto/empresa
            constraints.Add(new UniqueConstraint<ProductoEmpresa>(null,
                            x => x.Producto,
                            x => x.Empresa));

            return constraints;
        }

        /// <summary>
        /// Example: IDProducto 0 with a loaded Producto passes. With IDProducto 0 and no Producto,
        /// the product check throws first, so a missing company is not reported in the same call.
        /// </summary>
        public void Validate()
        {
            // Either the key or the reference is enough. Validation fails only when both are
            // missing, and it does not check that they agree.
            if (IDProducto == 0 && Producto == null)
                throw new InvalidPropertyValueException(this, "Producto");
            
            if (IDEmpresa == 0 && Empresa == null)
                throw new InvalidPropertyValueException(this, "Empresa");
        }

        /// <summary>
        /// Delegates to IsEntityEqual. Whatever that compares has to stay consistent with
        /// GetHashCode above, since equal objects must hash alike.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        public override string ToString()
        {
            // Missing parts become empty text. With no product and no company loaded, the result
            // is " : ".
            return Producto?.ToString() + " : " + Empresa?.ToString();
        }

        /// <summary>
        /// entity constructor
        /// </summary>
        public ProductoEmpresa()
        {
            // Defaults go through the setters, so they pass through change tracking. Those equal
            // to the field defaults (false, 0) change nothing; the true values record an original
            // and raise PropertyChanged.
            ALiquidar = false;
            EdadRequeridaVTA = 0;
            GarantiaDias = 0;
            // ALiquidar, EdadRequeridaVTA and GarantiaDias above equal their field defaults and
            // never reach ChangeTracker. This is the first assignment that does, so the tracker
            // and its state handler are created here.
            HabilitadoVenta = true;
            Importado = false;
            // Each default touches only its own field, so the order of these assignments does not
            // change the result.
            PrecioCompetenciaNivelProducto = true;
            SaldoNivelProducto = true;
            CostoNivelProducto = true;
            Activo = true;
            // The field initializer already sets true, so this line changes nothing.
            ActiveForReplication = true;
        }
        #endregion
    }
    #endregion
}

/*
 * Represents one merchandise loan as a self-tracking entity that is serialized with DataContract
 * and that records its own changes in an ObjectChangeTracker. Each scalar setter does three things
 * when the value really changes: it saves the old value in the tracker, stores the new one, and
 * calls OnPropertyChanged, which moves the tracker state to Modified. Each foreign key is kept in
 * step with its navigation property. Assigning a related object runs a Fixup method that updates
 * the inverse collection on that object, copies its key and records the original reference. While
 * deserialization runs, IsDeserializing turns these fixups off, and change tracking is switched on
 * once the object graph is complete.
 */
using System;using System.Data;using System.Collections.Generic;using System.Collections;using System.Collections.ObjectModel;using System.Linq;using System.Runtime.Serialization;using System.ComponentModel;using System.Reflection;using System.Xml;using System.Text.RegularExpressions;using MileLio.Entities;using MileLio.Commons.Exceptions.Validation;using MileLio.Commons.Utils;using MileLio.Commons.Interfaces;
namespace MileLio.Entities
{
    /// <summary>
    /// The KnownType list lets the DataContract serializer handle every related entity type
    /// reachable from the navigation properties. IsReference=true keeps object identity, so a cycle
    /// such as a Cliente whose PrestamosMercaderia collection points back to this loan serializes
    /// as shared references.
    /// </summary>
    [KnownType(typeof(Cliente))]
    [KnownType(typeof(Deposito))]
    [KnownType(typeof(Usuario))]
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(UnidadFisica))]
    [KnownType(typeof(Moneda))]
    [DataContract(IsReference=true)]
    public class PrestamoMercaderia : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region ID

        /// <summary>
        /// Generic key accessor that returns the same backing field as IDPrestamoMercaderia, so
        /// callers can read the key without knowing its property name.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDPrestamoMercaderia; }
        }

        /// <summary>
        /// The static and instance name and single-key members return fixed values, so helper code
        /// can locate the key property by name with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDPrestamoMercaderia"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDPrestamoMercaderia"; }
        }

        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return true; }
        }

        [DataMember]
        public bool HasOnePropertyID
        {
            get { return true; }
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// Primary key. Once tracking is on, it can be changed only while the entity is still in
        /// the Added state.
        /// </summary>
        [DataMember]
        public long IDPrestamoMercaderia
        {
            get { return _iDPrestamoMercaderia; }
            set
            {
                if (_iDPrestamoMercaderia != value)
                {
                    // Changing the key of an entity that is tracked and already persisted, or
                    // marked for deletion, is refused. When tracking is disabled the new value is
                    // accepted in any state.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDPrestamoMercaderia' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDPrestamoMercaderia = value;
                    OnPropertyChanged("IDPrestamoMercaderia");
                }
            }
        }
        private long _iDPrestamoMercaderia;
    
        [DataMember]
        public string Comentarios
        {
            get { return _comentarios; }
            set
            {
                // Strings compare by value, so assigning equal text records nothing and raises no
                // notification.
                if (_comentarios != value)
                {
                    ChangeTracker.RecordOriginalValue("Comentarios", _comentarios);
                    _comentarios = value;
                    OnPropertyChanged("Comentarios");
                }
            }
        }
        private string _comentarios;
    
        [DataMember]
        public System.DateTime Fecha
        {
            get { return _fecha; }
            set
            {
                if (_fecha != value)
                {
                    ChangeTracker.RecordOriginalValue("Fecha", _fecha);
                    _fecha = value;
                    OnPropertyChanged("Fecha");
                }
            }
        }
        private System.DateTime _fecha;
    
        [DataMember]
        public Nullable<System.DateTime> FechaDevolucion
        {
            get { return _fechaDevolucion; }
            set
            {
                // Lifted nullable comparison: null against null counts as equal, and null against
                // a date counts as a change, which records the old value.
                if (_fechaDevolucion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaDevolucion", _fechaDevolucion);
                    _fechaDevolucion = value;
                    OnPropertyChanged("FechaDevolucion");
                }
            }
        }
        private Nullable<System.DateTime> _fechaDevolucion;
    
        /// <summary>
        /// Foreign key to Cliente. Setting it to a key that differs from the attached Cliente's key
        /// detaches that Cliente, so the key and the reference never disagree.
        /// </summary>
        [DataMember]
        public long IDCliente
        {
            get { return _iDCliente; }
            set
            {
                if (_iDCliente != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente);
                    // Example: a Cliente with IDCliente 7 is attached and IDCliente is set to 9.
                    // The Cliente setter then runs with null, FixupCliente removes this loan from
                    // that client's PrestamosMercaderia, and the key becomes 9. The check is
                    // skipped during deserialization, so member order in the payload does not
                    // matter.
                    if (!IsDeserializing && Cliente != null && Cliente.IDCliente != value)
                    {
                        Cliente = null;
                    }
                    _iDCliente = value;
                    OnPropertyChanged("IDCliente");
                }
            }
        }
        private long _iDCliente;
    
        [DataMember]
        public long IDDepositoOrigen
        {
            get { return _iDDepositoOrigen; }
            set
            {
                if (_iDDepositoOrigen != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDepositoOrigen", _iDDepositoOrigen);
                    if (!IsDeserializing && DepositoOrigen != null && DepositoOrigen.IDDeposito != value)
                    {
                        DepositoOrigen = null;
                    }
                    _iDDepositoOrigen = value;
                    OnPropertyChanged("IDDepositoOrigen");
                }
            }
        }
        private long _iDDepositoOrigen;
    
        [DataMember]
        public long IDUsuarioResponsable
        {
            get { return _iDUsuarioResponsable; }
            set
            {
                if (_iDUsuarioResponsable != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuarioResponsable", _iDUsuarioResponsable);
                    if (!IsDeserializing && UsuarioResponsable != null && UsuarioResponsable.IDUsuario != value)
                    {
                        UsuarioResponsable = null;
                    }
                    _iDUsuarioResponsable = value;
                    OnPropertyChanged("IDUsuarioResponsable");
                }
            }
        }
        private long _iDUsuarioResponsable;
    
        /// <summary>
        /// Raw storage of the loan state. Its setter is internal, so code outside the assembly
        /// changes the state through EstadoPrestamo.
        /// </summary>
        [DataMember]
        public int tEstado
        {
            get { return _tEstado; }
            internal set
            {
                if (_tEstado != value)
                {
                    ChangeTracker.RecordOriginalValue("tEstado", _tEstado);
                    _tEstado = value;
                    OnPropertyChanged("tEstado");
                }
            }
        }
        private int _tEstado;
    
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
    
        [DataMember]
        public Nullable<double> Dato1
        {
            get { return _dato1; }
            set
            {
                if (_dato1 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato1", _dato1);
                    _dato1 = value;
                    OnPropertyChanged("Dato1");
                }
            }
        }
        private Nullable<double> _dato1;
    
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
    
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Arrays compare by reference here, so assigning a new array with identical bytes
                // still counts as a change and is recorded.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private byte[] _rowVersion;
    
        [DataMember]
        public long IDSKUEmpresa
        {
            get { return _iDSKUEmpresa; }
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
                    if (!IsDeserializing && SKUEmpresa != null && SKUEmpresa.IDSKUEmpresa != value)
                    {
                        SKUEmpresa = null;
                    }
                    _iDSKUEmpresa = value;
                    OnPropertyChanged("IDSKUEmpresa");
                }
            }
        }
        private long _iDSKUEmpresa;
    
        /// <summary>
        /// Nullable foreign key to UnidadFisica. A null key still detaches an attached
        /// UnidadFisica, because its non-null key differs from null.
        /// </summary>
        [DataMember]
        public Nullable<long> IDUnidadFisica
        {
            get { return _iDUnidadFisica; }
            set
            {
                if (_iDUnidadFisica != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUnidadFisica", _iDUnidadFisica);
                    if (!IsDeserializing && UnidadFisica != null && UnidadFisica.IDUnidadFisica != value)
                    {
                        UnidadFisica = null;
                    }
                    _iDUnidadFisica = value;
                    OnPropertyChanged("IDUnidadFisica");
                }
            }
        }
        private Nullable<long> _iDUnidadFisica;
    
        /// <summary>
        /// Plain nullable key with no navigation property in this class, so only the value is
        /// tracked and nothing is detached.
        /// </summary>
        [DataMember]
        public Nullable<long> IDDocumentoPrestamo
        {
            get { return _iDDocumentoPrestamo; }
            set
            {
                if (_iDDocumentoPrestamo != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDocumentoPrestamo", _iDDocumentoPrestamo);
                    _iDDocumentoPrestamo = value;
                    OnPropertyChanged("IDDocumentoPrestamo");
                }
            }
        }
        private Nullable<long> _iDDocumentoPrestamo;
    
        [DataMember]
        public Nullable<long> IDDocumentoResolucion
        {
            get { return _iDDocumentoResolucion; }
            set
            {
                if (_iDDocumentoResolucion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDocumentoResolucion", _iDDocumentoResolucion);
                    _iDDocumentoResolucion = value;
                    OnPropertyChanged("IDDocumentoResolucion");
                }
            }
        }
        private Nullable<long> _iDDocumentoResolucion;
    
        [DataMember]
        public Nullable<decimal> PrecioUnitario
        {
            get { return _precioUnitario; }
            set
            {
                if (_precioUnitario != value)
                {
                    ChangeTracker.RecordOriginalValue("PrecioUnitario", _precioUnitario);
                    _precioUnitario = value;
                    OnPropertyChanged("PrecioUnitario");
                }
            }
        }
        private Nullable<decimal> _precioUnitario;
    
        [DataMember]
        public long IDMoneda
        {
            get { return _iDMoneda; }
            set
            {
                if (_iDMoneda != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
                    if (!IsDeserializing && Moneda != null && Moneda.IDMoneda != value)
                    {
                        Moneda = null;
                    }
                    _iDMoneda = value;
                    OnPropertyChanged("IDMoneda");
                }
            }
        }
        private long _iDMoneda;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Navigation to the owning client. Assigning a different instance, compared by reference
        /// and not by Equals, runs FixupCliente and then raises a notification.
        /// </summary>
        [DataMember]
        public Cliente Cliente
        {
            get { return _cliente; }
            set
            {
                if (!ReferenceEquals(_cliente, value))
                {
                    Cliente previousValue = null;
                    // When the tracker reports ManualPropertySet, only the field is stored. The
                    // previous value is not captured, and no fixup or notification runs, so
                    // inverse collections and the IDCliente key stay as they were.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _cliente;
                    }
                    _cliente = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCliente(previousValue);
                        OnNavigationPropertyChanged("Cliente");
                    }
                }
            }
        }
        private Cliente _cliente;
    
        [DataMember]
        public Deposito DepositoOrigen
        {
            get { return _depositoOrigen; }
            set
            {
                if (!ReferenceEquals(_depositoOrigen, value))
                {
                    Deposito previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _depositoOrigen;
                    }
                    _depositoOrigen = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupDepositoOrigen(previousValue);
                        OnNavigationPropertyChanged("DepositoOrigen");
                    }
                }
            }
        }
        private Deposito _depositoOrigen;
    
        [DataMember]
        public Usuario UsuarioResponsable
        {
            get { return _usuarioResponsable; }
            set
            {
                if (!ReferenceEquals(_usuarioResponsable, value))
                {
                    Usuario previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _usuarioResponsable;
                    }
                    _usuarioResponsable = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuarioResponsable(previousValue);
                        OnNavigationPropertyChanged("UsuarioResponsable");
                    }
                }
            }
        }
        private Usuario _usuarioResponsable;
    
        [DataMember]
        public SKUEmpresa SKUEmpresa
        {
            get { return _sKUEmpresa; }
            set
            {
                if (!ReferenceEquals(_sKUEmpresa, value))
                {
                    SKUEmpresa previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sKUEmpresa;
                    }
                    _sKUEmpresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSKUEmpresa(previousValue);
                        OnNavigationPropertyChanged("SKUEmpresa");
                    }
                }
            }
        }
        private SKUEmpresa _sKUEmpresa;
    
        [DataMember]
        public UnidadFisica UnidadFisica
        {
            get { return _unidadFisica; }
            set
            {
                if (!ReferenceEquals(_unidadFisica, value))
                {
                    UnidadFisica previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _unidadFisica;
                    }
                    _unidadFisica = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUnidadFisica(previousValue);
                        OnNavigationPropertyChanged("UnidadFisica");
                    }
                }
            }
        }
        private UnidadFisica _unidadFisica;
    
        [DataMember]
        public Moneda Moneda
        {
            get { return _moneda; }
            set
            {
                if (!ReferenceEquals(_moneda, value))
                {
                    Moneda previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _moneda;
                    }
                    _moneda = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupMoneda(previousValue);
                        OnNavigationPropertyChanged("Moneda");
                    }
                }
            }
        }
        private Moneda _moneda;

        #endregion
        #region Change Tracking
    
        /// <summary>
        /// Central change hook used by every scalar setter. It updates the tracker state first and
        /// only then raises PropertyChanged.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Example: an entity in the Unchanged state becomes Modified. An Added entity stays
            // Added, so it will still be inserted. A Deleted entity stays Deleted.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Navigation changes only notify listeners and do not set Modified. Their tracking is done
        /// by the Fixup methods through OriginalValues.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Explicit interface implementation: listeners subscribe through INotifyPropertyChanged,
        /// and all of them end up on the private _propertyChanged event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion
        #region ChangeTracking Members
    	
        /// <summary>
        /// Created lazily on first access, so every setter can use ChangeTracker without a null
        /// check. A tracker may also come in through serialization.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    // The subscription is what lets the entity react when its own state moves to
                    // Deleted.
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;

                }
                return _changeTracker;
            }
            // Unhooking the old tracker before hooking the new one keeps HandleObjectStateChanging
            // attached only to the current tracker, once. Assigning null leaves the entity
            // unhooked until the getter creates a fresh tracker.
            set 
            {
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// When this entity is about to become Deleted, all references are cleared. Each Fixup then
        /// removes the loan from the related objects' collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if(e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup

        /// <summary>
        /// Handler meant to be subscribed to another entity's ObjectStateChanging event. When that
        /// entity moves to Deleted, this loan is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. During that window
        /// the Fixup methods return early and the foreign-key setters do not detach navigations, so
        /// the graph is rebuilt exactly as it was serialized.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Runs after this object's members are filled in. Tracking starts here, so values set
        /// during deserialization are not recorded as edits.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment goes through its public setter. Unless ManualPropertySet is on, the
        /// matching Fixup runs and takes this loan out of each related collection. The foreign-key
        /// values are left unchanged, except IDUnidadFisica, which FixupUnidadFisica resets to
        /// null.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Cliente = null;
            DepositoOrigen = null;
            UsuarioResponsable = null;
            SKUEmpresa = null;
            UnidadFisica = null;
            Moneda = null;
        }
    
        /// <summary>
        /// Keeps both sides of the Cliente association and the IDCliente key consistent after the
        /// Cliente reference changes, then updates the tracker's record of the original reference.
        /// </summary>
        private void FixupCliente(Cliente previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks make the fixup idempotent: running it twice neither removes a
            // missing item nor adds a duplicate.
            if (previousValue != null && previousValue.PrestamosMercaderia.Contains(this))
            {
                previousValue.PrestamosMercaderia.Remove(this);
            }
    
            if (Cliente != null)
            {
                if (!Cliente.PrestamosMercaderia.Contains(this))
                {
                    Cliente.PrestamosMercaderia.Add(this);
                }
                // Copying the key goes through the IDCliente setter. There the attached Cliente's
                // key equals the new value, so the reference is not cleared again.
                IDCliente = Cliente.IDCliente;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference returns to the value recorded as original (compared by
                // reference), the entry is dropped because nothing remains changed. Otherwise the
                // previous reference is recorded. Example: A is replaced by B and then set back to
                // A, which leaves no Cliente entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Cliente")
                    && ChangeTracker.OriginalValues["Cliente"] == Cliente)
                {
                    ChangeTracker.OriginalValues.Remove("Cliente");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Cliente", previousValue);
                }
                // A newly attached client that is not yet tracked starts tracking, so changes made
                // through the graph are recorded on it as well.
                if (Cliente != null && !Cliente.ChangeTracker.ChangeTrackingEnabled)
                {
                    Cliente.StartTracking();
                }
            }
        }
    
        private void FixupDepositoOrigen(Deposito previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PrestamosMercaderia.Contains(this))
            {
                previousValue.PrestamosMercaderia.Remove(this);
            }
    
            if (DepositoOrigen != null)
            {
                if (!DepositoOrigen.PrestamosMercaderia.Contains(this))
                {
                    DepositoOrigen.PrestamosMercaderia.Add(this);
                }
                IDDepositoOrigen = DepositoOrigen.IDDeposito;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("DepositoOrigen")
                    && ChangeTracker.OriginalValues["DepositoOrigen"] == DepositoOrigen)
                {
                    ChangeTracker.OriginalValues.Remove("DepositoOrigen");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("DepositoOrigen", previousValue);
                }
                if (DepositoOrigen != null && !DepositoOrigen.ChangeTracker.ChangeTrackingEnabled)
                {
                    DepositoOrigen.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same pattern as the other fixups, but with no inverse collection to update. Only the
        /// IDUsuarioResponsable key is copied and the original reference tracked.
        /// </summary>
        private void FixupUsuarioResponsable(Usuario previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (UsuarioResponsable != null)
            {
                IDUsuarioResponsable = UsuarioResponsable.IDUsuario;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioResponsable")
                    && ChangeTracker.OriginalValues["UsuarioResponsable"] == UsuarioResponsable)
                {
                    ChangeTracker.OriginalValues.Remove("UsuarioResponsable");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UsuarioResponsable", previousValue);
                }
                if (UsuarioResponsable != null && !UsuarioResponsable.ChangeTracker.ChangeTrackingEnabled)
                {
                    UsuarioResponsable.StartTracking();
                }
            }
        }
    
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PrestamosMercaderia.Contains(this))
            {
                previousValue.PrestamosMercaderia.Remove(this);
            }
    
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.PrestamosMercaderia.Contains(this))
                {
                    SKUEmpresa.PrestamosMercaderia.Add(this);
                }
                IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa")
                    && ChangeTracker.OriginalValues["SKUEmpresa"] == SKUEmpresa)
                {
                    ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                }
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    SKUEmpresa.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The UnidadFisica side uses the collection Prestamo_Mercaderia. When skipKeys is false,
        /// clearing the reference also clears the nullable key.
        /// </summary>
        private void FixupUnidadFisica(UnidadFisica previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Prestamo_Mercaderia.Contains(this))
            {
                previousValue.Prestamo_Mercaderia.Remove(this);
            }
    
            if (UnidadFisica != null)
            {
                if (!UnidadFisica.Prestamo_Mercaderia.Contains(this))
                {
                    UnidadFisica.Prestamo_Mercaderia.Add(this);
                }
                IDUnidadFisica = UnidadFisica.IDUnidadFisica;
            }
            else if (!skipKeys)
            {
                // Only this association resets its key when the reference becomes null. The other
                // fixups leave their key holding the last related ID.
                IDUnidadFisica = default(Nullable<long>);
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadFisica")
                    && ChangeTracker.OriginalValues["UnidadFisica"] == UnidadFisica)
                {
                    ChangeTracker.OriginalValues.Remove("UnidadFisica");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UnidadFisica", previousValue);
                }
                if (UnidadFisica != null && !UnidadFisica.ChangeTracker.ChangeTrackingEnabled)
                {
                    UnidadFisica.StartTracking();
                }
            }
        }
    
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Prestamo_Mercaderia.Contains(this))
            {
                previousValue.Prestamo_Mercaderia.Remove(this);
            }
    
            if (Moneda != null)
            {
                if (!Moneda.Prestamo_Mercaderia.Contains(this))
                {
                    Moneda.Prestamo_Mercaderia.Add(this);
                }
                // Copying IDMoneda from the attached Moneda leaves the reference in place, because
                // the IDMoneda setter sees a matching key.
                IDMoneda = Moneda.IDMoneda;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
                    && ChangeTracker.OriginalValues["Moneda"] == Moneda)
                {
                    ChangeTracker.OriginalValues.Remove("Moneda");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                }
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled)
                {
                    Moneda.StartTracking();
                }
            }
        }

        #endregion
        #region IHashCodeImplementor

        /// <summary>
        /// A saved entity with a positive key hashes by its key. Example: ID 42 gives 42. An
        /// unsaved entity with ID 0 falls back to the object's identity hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0) return (int)ID;
            return base.GetHashCode();
        }

        #endregion
        #endregion

        /// <summary>
        /// Typed view of tEstado. Reading casts the stored int to EstadoPrestamo without a range
        /// check, and writing goes through tEstado, so the change is tracked.
        /// </summary>
        public EstadoPrestamo EstadoPrestamo
        {
            get
            {
                return (EstadoPrestamo)this.tEstado;
            }
            set
            {
                this.tEstado = (int)value;
            }
        }

        /// <summary>
        /// Equality is decided by STEntityExtensions.IsEntityEqual. GetHashCode above is defined
        /// separately.
        /// </summary>
        public override bool Equals(object o)
        {
            return STEntityExtensions.IsEntityEqual((ISTEntity)this, o);
        }

        /// <summary>
        /// Throws InvalidPropertyValueException, naming the navigation property, for the first
        /// required association that has neither a non-zero key nor an attached object. Cliente and
        /// Moneda are not checked here.
        /// </summary>
        void ISTEntity.Validate()
        {
            DateTime temp;

            temp = Fecha;

            // Example: IDDepositoOrigen 0 with an attached Deposito passes. IDDepositoOrigen 0
            // with no Deposito throws for "DepositoOrigen". Any non-zero key passes without an
            // object.
            if (IDDepositoOrigen == 0 && DepositoOrigen == null)
            {
                throw new InvalidPropertyValueException(this, "DepositoOrigen");
            }
            if (IDUsuarioResponsable == 0 && UsuarioResponsable == null)
            {
                throw new InvalidPropertyValueException(this, "UsuarioResponsable");
            }
            if (IDSKUEmpresa == 0 && SKUEmpresa == null)
            {
                throw new InvalidPropertyValueException(this, "SKUEmpresa");
            }
        }

        /// <summary>
        /// Returns null, so this entity declares no unique-key constraints to its callers.
        /// </summary>
        List<MileLio.Commons.Utils.UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            return null;
        }
    }
}

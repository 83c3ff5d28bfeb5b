/*
 * Represents an external system record as a self-tracking entity that carries its own change state
 * across serialization. Each scalar setter ignores unchanged values, hands the old value to
 * ChangeTracker.RecordOriginalValue, stores the new one and calls OnPropertyChanged, which moves
 * the tracker to Modified. Each reference setter (Empresa, Imagen) and each collection's
 * CollectionChanged handler runs a Fixup method that keeps both ends of the relationship and the
 * foreign-key value in step. While deserializing, the fixups and the key-driven reference clearing
 * are suspended, and tracking is switched on once deserialization ends. A move to the Deleted
 * state detaches the entity from all related objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Core;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;
namespace MileLio.Entities
{
    /// <summary>
    /// IsReference makes the data contract serializer preserve object identity, which the graph
    /// needs because Empresa and Imagen hold this entity back in their SistemasExternos
    /// collections, creating cycles; the KnownType entries list the related entity types that can
    /// appear in that graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(CuentaCliente))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(Imagen))]
    [KnownType(typeof(MapeoCodigosSistema))]
    public class SistemaExterno : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of the key backing field, so generic code can reach the key without
        /// knowing its column name; GetHashCode relies on it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDSistemaExterno; }
        }
    
        /// <summary>
        /// Static and instance forms return the same key property name, so callers can ask with or
        /// without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDSistemaExterno"; } }
    
        [DataMember]
        public string IDPropertyName { get { return "IDSistemaExterno"; } }
    
        /// <summary>
        /// Reports a single-column key, in both static and instance forms.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
    
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }


        /// <summary>
        /// Primary key; unlike the other scalars it records no original value, and it refuses
        /// changes once the entity is tracked, unless it is still in the Added state.
        /// </summary>
        [DataMember]
        public long IDSistemaExterno
        {
            get { return _iDSistemaExterno; }
            set
            {
                if (_iDSistemaExterno != value)
                {
                    // Example: a tracked entity loaded as Unchanged with key 12 throws when set to
                    // 13, while a new entity in Added state accepts the change; with tracking
                    // disabled any change is accepted.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "IDSistemaExterno" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDSistemaExterno = value;
                    // For an Added entity OnPropertyChanged leaves the state as Added, so changing
                    // the key of a new row never marks it Modified.
                    OnPropertyChanged("IDSistemaExterno");
                }
            }
        }
        private long _iDSistemaExterno;
    
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                if (_nombre != value)
                {
                    // The old value is handed to the tracker before the field is overwritten; it
                    // is the same pattern in every scalar setter below.
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _nombre;
    
        [DataMember]
        public Nullable<long> IDEmpresa
        {
            get { return _iDEmpresa; }
            set
            {
                // Foreign key to Empresa; changing it can also drop a loaded Empresa reference
                // that no longer matches.
                if (_iDEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
                    // The consistency check is skipped while deserializing, so the key and
                    // reference arrive exactly as serialized and are not cleared halfway through.
                    if (!IsDeserializing)
                    {
                        // Example: Empresa has IDEmpresa 5 and this key is set to 7. Setting
                        // Empresa to null runs FixupEmpresa, which removes this entity from the
                        // old Empresa's collection and re-enters this setter with null. The
                        // following assignment then overwrites that null, so the final key is 7
                        // and the reference is null.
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
        private Nullable<long> _iDEmpresa;
    
        [DataMember]
        public Nullable<long> IDImagen
        {
            get { return _iDImagen; }
            set
            {
                // Same pattern as IDEmpresa: a key that differs from the loaded Imagen's IDImagen
                // clears the Imagen reference, whose fixup briefly writes null here before the new
                // value is stored.
                if (_iDImagen != value)
                {
                    ChangeTracker.RecordOriginalValue("IDImagen", _iDImagen);
                    if (!IsDeserializing)
                    {
                        if (Imagen != null && Imagen.IDImagen != value)
                        {
                            Imagen = null;
                        }
                    }
                    _iDImagen = value;
                    OnPropertyChanged("IDImagen");
                }
            }
        }
        private Nullable<long> _iDImagen;
    
        [DataMember]
        public string Conexion
        {
            get { return _conexion; }
            set
            {
                if (_conexion != value)
                {
                    ChangeTracker.RecordOriginalValue("Conexion", _conexion);
                    _conexion = value;
                    OnPropertyChanged("Conexion");
                }
            }
        }
        private string _conexion;
    
        [DataMember]
        public string ConexionDatos
        {
            get { return _conexionDatos; }
            set
            {
                if (_conexionDatos != value)
                {
                    ChangeTracker.RecordOriginalValue("ConexionDatos", _conexionDatos);
                    _conexionDatos = value;
                    OnPropertyChanged("ConexionDatos");
                }
            }
        }
        private string _conexionDatos;
    
        [DataMember]
        public string Implementacion
        {
            get { return _implementacion; }
            set
            {
                if (_implementacion != value)
                {
                    ChangeTracker.RecordOriginalValue("Implementacion", _implementacion);
                    _implementacion = value;
                    OnPropertyChanged("Implementacion");
                }
            }
        }
        private string _implementacion;
    
        [DataMember]
        public Nullable<long> IDGrupo
        {
            get { return _iDGrupo; }
            set
            {
                if (_iDGrupo != value)
                {
                    ChangeTracker.RecordOriginalValue("IDGrupo", _iDGrupo);
                    _iDGrupo = value;
                    OnPropertyChanged("IDGrupo");
                }
            }
        }
        private Nullable<long> _iDGrupo;
    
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
        public DateTime FechaCreacion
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
        private DateTime _fechaCreacion;
    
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
        public Nullable<DateTime> FechaModificacion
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
        private Nullable<DateTime> _fechaModificacion;
    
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
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private byte[] _rowVersion;
    
        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// One-to-many collection of CuentaCliente, created on first read and wired to
        /// FixupCuentasClientes so every add or remove updates the item's SistemaExterno back
        /// reference.
        /// </summary>
        [DataMember]
        public TrackableCollection<CuentaCliente> CuentasClientes
        {
            get
            {
                if (_cuentasClientes == null)
                {
                    _cuentasClientes = new TrackableCollection<CuentaCliente>();
                    _cuentasClientes.CollectionChanged += FixupCuentasClientes;
                }
                return _cuentasClientes;
            }
            set
            {
                if (!ReferenceEquals(_cuentasClientes, value))
                {
                    // Whole-collection replacement is refused while tracking is on, unless the
                    // tracker is in manual property-set mode; swapping the instance runs no fixup
                    // on its items, so item changes would go unrecorded.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Unhooking from the old collection before hooking the new one keeps the fixup
                    // handler attached to at most the current collection.
                    if (_cuentasClientes != null)
                    {
                        _cuentasClientes.CollectionChanged -= FixupCuentasClientes;
                    }
                    _cuentasClientes = value;
                    if (_cuentasClientes != null)
                    {
                        _cuentasClientes.CollectionChanged += FixupCuentasClientes;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("CuentasClientes");
                    }
                }
            }
        }
        private TrackableCollection<CuentaCliente> _cuentasClientes;
    
        [DataMember]
        public Empresa Empresa
        {
            get { return _empresa; }
            set
            {
                if (!ReferenceEquals(_empresa, value))
                {
                    // The previous value is kept only when fixup will run, since it is used only
                    // to unlink this entity from the old Empresa's collection.
                    var previousValue = ChangeTracker.ManualPropertySet == false ? _empresa : null;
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
    
        [DataMember]
        public Imagen Imagen
        {
            get { return _imagen; }
            set
            {
                if (!ReferenceEquals(_imagen, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet == false ? _imagen : null;
                    _imagen = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupImagen(previousValue);
                        OnNavigationPropertyChanged("Imagen");
                    }
                }
            }
        }
        private Imagen _imagen;
    
        /// <summary>
        /// One-to-many collection of MapeoCodigosSistema with the same lazy creation, replacement
        /// rule and fixup wiring as CuentasClientes.
        /// </summary>
        [DataMember]
        public TrackableCollection<MapeoCodigosSistema> MapeosCodigoSistema
        {
            get
            {
                if (_mapeosCodigoSistema == null)
                {
                    _mapeosCodigoSistema = new TrackableCollection<MapeoCodigosSistema>();
                    _mapeosCodigoSistema.CollectionChanged += FixupMapeosCodigoSistema;
                }
                return _mapeosCodigoSistema;
            }
            set
            {
                if (!ReferenceEquals(_mapeosCodigoSistema, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_mapeosCodigoSistema != null)
                    {
                        _mapeosCodigoSistema.CollectionChanged -= FixupMapeosCodigoSistema;
                    }
                    _mapeosCodigoSistema = value;
                    if (_mapeosCodigoSistema != null)
                    {
                        _mapeosCodigoSistema.CollectionChanged += FixupMapeosCodigoSistema;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("MapeosCodigoSistema");
                    }
                }
            }
        }
        private TrackableCollection<MapeoCodigosSistema> _mapeosCodigoSistema;
    
        #endregion
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // State transition for scalar edits: Unchanged or Modified becomes Modified, while
            // Added and Deleted are kept, so a new row stays an insert and a deleted row stays a
            // delete.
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
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit interface implementation, so handlers can subscribe only through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Tracker created on first read; being a data member, it can be replaced during
        /// deserialization, and the setter moves the state-changing handler onto the new instance.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Detaching from the old tracker keeps a replaced tracker from still triggering
                // ClearNavigationProperties on this entity.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Handles the object state changing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ObjectStateChangingEventArgs"/> instance containing the event data.</param>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a transition to Deleted reacts: the entity is detached from its Empresa, Imagen
            // and both collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        /// <summary>
        /// Handles the cascade delete.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ObjectStateChangingEventArgs"/> instance containing the event data.</param>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Marks this entity as deleted whenever the sender reports a new state of Deleted;
            // nothing in this class subscribes it, so it acts only where another object hooks it
            // up.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        #endregion
        #region Serialization
    
        /// <summary>
        /// Gets a value indicating whether this instance is deserializing.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is deserializing; otherwise, <c>false</c>.
        /// </value>
        protected bool IsDeserializing { get;private set; }
    
        /// <summary>
        /// Raised before the object is deserialized.
        /// </summary>
        /// <param name="context">Additional context data.</param>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is read, so setters and fixups see the flag for the whole
            // deserialization pass.
            IsDeserializing = true;
        }
        /// <summary>
        /// Raised after the object is descerialized.
        /// </summary>
        /// <param name="context">Additional context data.</param>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Clearing the flag restores fixup, and tracking is enabled here so edits made after
            // deserialization are recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        #endregion
        #region Helpers methods
    
        /// <summary>
        /// Clears the navigation properties.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Setting Empresa and Imagen to null goes through their setters, so outside manual
            // mode the fixups also remove this entity from their collections and reset IDEmpresa
            // and IDImagen to null.
            CuentasClientes.Clear();
            this.Empresa = null;
            this.Imagen = null;
            MapeosCodigoSistema.Clear();
        }
    
        #endregion
        #region Fixup Methods
    
        /// <summary>
        /// Fixups the empresa.
        /// </summary>
        /// <param name="previousValue">The previous value.</param>
        /// <param name="skipKeys">if set to <c>true</c> [skip keys].</param>
        private void FixupEmpresa(Empresa previousValue, bool skipKeys = false)
        {
            // During deserialization both ends of the relationship come from the stream, so no
            // collection or key is adjusted.
            if (IsDeserializing)
            {
                return;
            }
    
            // Unlinks this entity from the Empresa it was attached to before the change.
            if (previousValue != null && previousValue.SistemasExternos.Contains(this))
            {
                previousValue.SistemasExternos.Remove(this);
            }
    
            if (Empresa != null)
            {
                // The Contains check keeps this entity from appearing twice in the Empresa's
                // collection.
                if (!Empresa.SistemasExternos.Contains(this))
                {
                    Empresa.SistemasExternos.Add(this);
                }
                // Example: Empresa.IDEmpresa is 9 and IDEmpresa is null, so IDEmpresa becomes 9;
                // inside that setter the reference matches 9 and is kept.
                if ((!IDEmpresa.HasValue || IDEmpresa.Value != Empresa.IDEmpresa))
                {
                    IDEmpresa = Empresa.IDEmpresa;
                }
            }
            else if (!skipKeys)
            {
                IDEmpresa = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: the original recorded value is Empresa A. Moving to B records A as the
                // previous value, while moving back to A finds the stored value equal to the
                // current one and drops the entry, so the relationship no longer counts as
                // changed.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa") && ChangeTracker.OriginalValues["Empresa"] == Empresa)
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                // A newly attached Empresa that is not yet tracked starts tracking so its own
                // edits are recorded too.
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }
        /// <summary>
        /// Fixups the imagen.
        /// </summary>
        /// <param name="previousValue">The previous value.</param>
        /// <param name="skipKeys">if set to <c>true</c> [skip keys].</param>
        private void FixupImagen(Imagen previousValue, bool skipKeys = false)
        {
            // Mirror of FixupEmpresa for the Imagen reference and the IDImagen key, with the same
            // skipKeys rule and original-value bookkeeping.
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.SistemasExternos.Contains(this))
            {
                previousValue.SistemasExternos.Remove(this);
            }
    
            if (Imagen != null)
            {
                if (!Imagen.SistemasExternos.Contains(this))
                {
                    Imagen.SistemasExternos.Add(this);
                }
                // Example: Imagen.IDImagen is 4 and IDImagen holds 3, so IDImagen is rewritten to
                // 4.
                if ((!IDImagen.HasValue || IDImagen.Value != Imagen.IDImagen))
                {
                    IDImagen = Imagen.IDImagen;
                }
            }
            else if (!skipKeys)
            {
                IDImagen = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Imagen") && ChangeTracker.OriginalValues["Imagen"] == Imagen)
                {
                    ChangeTracker.OriginalValues.Remove("Imagen");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Imagen", previousValue);
                }
                if (Imagen != null && !Imagen.ChangeTracker.ChangeTrackingEnabled)
                {
                    Imagen.StartTracking();
                }
            }
        }
        /// <summary>
        /// Fixups the cuentas clientes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void FixupCuentasClientes(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Keeps each CuentaCliente's SistemaExterno reference consistent with membership in
            // this collection and records additions and removals for the tracker.
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (CuentaCliente item in e.NewItems)
                {
                    // Each added item points back to this entity, whatever parent it had before.
                    item.SistemaExterno = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Items that are not yet tracked start tracking before the addition is
                        // recorded, so their later edits are captured as well.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("CuentasClientes", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (CuentaCliente item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here, so an item that
                    // has already moved to another SistemaExterno keeps its new parent.
                    if (ReferenceEquals(item.SistemaExterno, this))
                    {
                        item.SistemaExterno = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CuentasClientes", item);
                    }
                }
            }
        }
        /// <summary>
        /// Fixups the mapeos codigo sistema.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void FixupMapeosCodigoSistema(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same logic as FixupCuentasClientes, applied to MapeoCodigosSistema items and
            // recorded under the MapeosCodigoSistema property name.
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (MapeoCodigosSistema item in e.NewItems)
                {
                    item.SistemaExterno = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MapeosCodigoSistema", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (MapeoCodigosSistema item in e.OldItems)
                {
                    if (ReferenceEquals(item.SistemaExterno, this))
                    {
                        item.SistemaExterno = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MapeosCodigoSistema", item);
                    }
                }
            }
        }

        #endregion

        #region ISTEntity
        /// <summary>
        /// Normalises Nombre through StringUtils.TrimOrEmpty and writes it back through the setter,
        /// so a value that changes during trimming is recorded as an edit and can mark the entity
        /// Modified; a null or empty result throws InvalidPropertyValueException naming Nombre.
        /// </summary>
        public virtual void Validate()
        {

            Nombre = StringUtils.TrimOrEmpty(Nombre);
            if (string.IsNullOrEmpty(Nombre))
               throw new InvalidPropertyValueException(this, "Nombre");
        }

        /// <summary>
        /// Declares one uniqueness rule, over Nombre alone, with the first constructor argument
        /// passed as null.
        /// </summary>
        public virtual List<UniqueConstraint> GetUniqueKeyProperties() {

            var unique = new List<UniqueConstraint>();

            unique.Add(new UniqueConstraint<SistemaExterno>(null, x => x.Nombre));

            return unique;
        }
        #endregion
        #region IEquals

        /// <summary>
        /// Determines whether the specified <see cref="System.Object">System.Object</see> is equal to this instance.
        /// </summary>
        /// <param name="o">The <see cref="System.Object">System.Object</see> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object">System.Object</see> is equal to this instance;
        /// 	otherwise, <c>false</c>.
        /// </returns>
        public override Boolean Equals(object o)
        {
            // Equality is delegated to STEntityExtensions.IsEntityEqual, shared with the other
            // entities.
            return STEntityExtensions.IsEntityEqual(this, o);
        }

        public override Int32 GetHashCode()
        {
            // Positive keys hash as their value cast to Int32, so keys beyond Int32.MaxValue wrap
            // under the default unchecked cast; for example 4294967297 hashes to 1.
            if (ID > 0)
            {
                return (Int32)ID;
            }
            // Entities with no key yet use the reference hash, so an instance's hash changes once
            // a positive ID is assigned.
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Returns Nombre as is, which can be null or untrimmed before Validate runs.
            return Nombre;
        }


        #endregion
    }
}

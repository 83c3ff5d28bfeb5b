/*
 * Holds a wholesale seller (VendedorMayorista) entity that tracks its own changes through an
 * ObjectChangeTracker and keeps its relationships to Zona, Empleado, Cuotas and Pedidos consistent
 * from both sides. Each scalar setter records the first original value, stores the new value and
 * raises OnPropertyChanged, which also moves the tracker from Unchanged to Modified. Navigation
 * setters and collection events go through Fixup methods that set back-references, keep IDZona in
 * step with Zona, and log additions, removals and original references in the tracker. A Deleted
 * state change clears every navigation property and cascades deletion to attached Cuotas items.
 * While a deserialization is running, the fixups are skipped, and change tracking is switched on
 * once it ends.
 */
using System.Collections.Generic;
using System;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions.Validation;
using System.Data.Entity;
using System.Collections.Specialized;
using MileLio.Commons.Utils;
using System.Runtime.Serialization;
namespace MileLio.Entities {

    /// <summary>
    /// The KnownType attributes let the data contract serializer accept the related entity types
    /// reached through the navigation properties; IsReference keeps shared or circular references
    /// in the graph as references rather than copies.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MileLio.Entities.CuotaVendedorMayorista))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MileLio.Entities.Empleado))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MileLio.Entities.Pedido))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MileLio.Entities.Zona))]
    public class VendedorMayorista : ISTEntity , IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged , MileLio.Commons.Interfaces.ISTAuditableEntity
    {
        #region Primitive Properties
        
        /// <summary>
        /// Throws InvalidPropertyValueException naming the first failed rule; it returns normally
        /// when the entity is valid.
        /// </summary>
        public void Validate()
        {
          // A zone counts as present if either the foreign key or the navigation reference is set,
          // so IDZona 0 with a Zona object attached passes, while IDZona 0 with Zona null fails.
          if (IDZona == 0 && this.Zona == null)
          {
            throw new InvalidPropertyValueException(this, "Zona");
          } 
          if (this.Empleado == null)
          {
            throw new InvalidPropertyValueException(this, "Empleado");
          }          
        }
        
        /// <summary>
        /// Returns null rather than an empty list, so callers see no unique constraints for this
        /// entity.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
              return null;
        }
        
        /// <summary>
        /// Shows the linked employee's text, or an empty string when no Empleado is attached.
        /// </summary>
        public override string ToString()
        {
        	  if (this.Empleado != null) return this.Empleado.ToString(); else return ""; 
        }

        /// <summary>
        /// Equality comes entirely from STEntityExtensions.IsEntityEqual; GetHashCode below is
        /// based on ID, so the two have to stay consistent with each other.
        /// </summary>
        public override bool Equals(object o)
        {
          bool result = STEntityExtensions.IsEntityEqual(this, o) ;        
          return result;
        }
        
        #endregion

        /// <summary>
        /// Read-only view of the key; it has no setter, so changes to the key go through
        /// IDVendedorMayorista.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long ID
        {
            get { return _iDVendedorMayorista; }
        }
        
        /// <summary>
        /// Gives the key property's name as a string, so code can find the key without an instance;
        /// IDPropertyName returns the same value per instance.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public static string StaticIDPropertyName
        {
           get{ return "IDVendedorMayorista"; }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IDPropertyName
        {
           get{ return "IDVendedorMayorista"; }
        }
        
        
        /// <summary>
        /// True because the key is the single column IDVendedorMayorista.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public static bool StaticHasOnePropertyID
        {
           get{ return true; }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasOnePropertyID 
        {
           get{ return true; }
        }
        
    
        #region Scalar Properties
    
        private long _iDVendedorMayorista;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long IDVendedorMayorista
        {
            get
            {
                return _iDVendedorMayorista;
            }
            set
            {
                if (_iDVendedorMayorista != value)
                {
                    // A key may be changed only while tracking is off or the entity is still
                    // Added. For that reason OnPropertyChanged below never moves the state to
                    // Modified for a key change: the tracker ignores state writes while tracking
                    // is off, and Added is left as it is.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDVendedorMayorista' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDVendedorMayorista = value;
                    OnPropertyChanged("IDVendedorMayorista");
                }
            }
        }
    
        private bool _aplicarCuota;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AplicarCuota
        {
            get
            {
                return _aplicarCuota;
            }
            set
            {
                if (_aplicarCuota != value)
                {
                    // The old value is saved before the assignment. RecordOriginalValue keeps only
                    // the first value per property, and only when tracking is on and the state is
                    // not Added, so after true→false→true the original stays true. The other
                    // scalar setters follow the same order.
                    ChangeTracker.RecordOriginalValue("AplicarCuota", _aplicarCuota);
                    _aplicarCuota = value;
                    OnPropertyChanged("AplicarCuota");
                }
            }
        }
    
        private DateTime? _fechaLiberacioncuota;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime? FechaLiberacioncuota
        {
            get
            {
                return _fechaLiberacioncuota;
            }
            set
            {
                // Comparison of nullable values is lifted, so going from null to a date, or from a
                // date to null, counts as a change.
                if (_fechaLiberacioncuota != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaLiberacioncuota", _fechaLiberacioncuota);
                    _fechaLiberacioncuota = value;
                    OnPropertyChanged("FechaLiberacioncuota");
                }
            }
        }
    
        private long _iDZona;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long IDZona
        {
            get
            {
                return _iDZona;
            }
            set
            {
                // Changing the foreign key detaches a loaded Zona whose own IDZona no longer
                // matches, so the reference and the key cannot disagree.
                if (_iDZona != value)
                {
                    ChangeTracker.RecordOriginalValue("IDZona", _iDZona);
                    // During deserialization Zona may arrive before or after IDZona, so the
                    // reference is left alone until the graph is complete.
                    if (!IsDeserializing)
                    {
                        if (this.Zona != null && this.Zona.IDZona != value)
                        {
                            // Setting Zona to null runs FixupZona with the old zone, which removes
                            // this seller from that zone's VendedoresMayoristas and records the
                            // original Zona reference.
                            this.Zona = null;
                        }
                    }
                    _iDZona = value;
                    OnPropertyChanged("IDZona");
                }
            }
        }
    
        private long _usrCreacion;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long UsrCreacion
        {
            get
            {
                return _usrCreacion;
            }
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
    
        private DateTime _fechaCreacion;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime FechaCreacion
        {
            get
            {
                return _fechaCreacion;
            }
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
    
        private long? _usrModificacion;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long? UsrModificacion
        {
            get
            {
                return _usrModificacion;
            }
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
    
        private DateTime? _fechaModificacion;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime? FechaModificacion
        {
            get
            {
                return _fechaModificacion;
            }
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
    
        private double? _dato1;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double? Dato1
        {
            get
            {
                return _dato1;
            }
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
    
        private double? _dato2;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double? Dato2
        {
            get
            {
                return _dato2;
            }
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
    
        private double? _dato3;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double? Dato3
        {
            get
            {
                return _dato3;
            }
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
    
        private string _dato4;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Dato4
        {
            get
            {
                return _dato4;
            }
            set
            {
                // String != compares contents, so assigning an equal string held in another
                // instance records nothing and raises no event.
                if (_dato4 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato4", _dato4);
                    _dato4 = value;
                    OnPropertyChanged("Dato4");
                }
            }
        }
    
        private string _dato5;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Dato5
        {
            get
            {
                return _dato5;
            }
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
    
        private string _dato6;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Dato6
        {
            get
            {
                return _dato6;
            }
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
    
        private byte[] _rowVersion;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Arrays are compared by reference, so assigning a new byte[] with identical
                // contents still counts as a change and records the old array.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
    
        private bool _borrado;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Borrado
        {
            get
            {
                return _borrado;
            }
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

        #endregion
    
        #region Navigation Properties
    
        /// <summary>
        /// Created lazily, so the getter never returns null; the FixupCuotas subscription is
        /// attached whenever the backing collection is created or replaced.
        /// </summary>
        private TrackableCollection<CuotaVendedorMayorista> _cuotas;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<CuotaVendedorMayorista> Cuotas
        {
            get
            {
                if (_cuotas == null)
                {
                    _cuotas = new TrackableCollection<CuotaVendedorMayorista>();
                    _cuotas.CollectionChanged += FixupCuotas;
                }
                return _cuotas;
            }
            set
            {
                if (!ReferenceEquals(_cuotas, value))
                {
                    // Swapping the whole collection while tracking is on is refused, because the
                    // swap would bypass the per-item addition and removal log; ManualPropertySet
                    // lets a caller replace it anyway.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The old collection's event and its items' cascade-delete handlers are
                    // detached first; otherwise deleting this seller would still cascade to cuotas
                    // that no longer belong to it.
                    if (_cuotas != null)
                    {
                        _cuotas.CollectionChanged -= FixupCuotas;
                        foreach (CuotaVendedorMayorista item in _cuotas)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _cuotas = value;
                    if (_cuotas != null)
                    {
                        _cuotas.CollectionChanged += FixupCuotas;
                        // Items already in the new collection get no FixupCuotas call, so their
                        // cascade-delete handlers are attached here directly.
                        foreach (CuotaVendedorMayorista item in _cuotas)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // Navigation changes raise PropertyChanged through
                    // OnNavigationPropertyChanged, which, unlike OnPropertyChanged, leaves the
                    // tracker state alone.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Cuotas");
                    }
                }
            }
        }
    
        private Empleado _empleado;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Empleado Empleado
        {
            get
            {
                return _empleado;
            }
            set
            {
                if (!ReferenceEquals(_empleado, value))
                {
                    // With ManualPropertySet on, the reference is only stored: no back-reference
                    // fixup, no original value and no notification take place.
                    Empleado previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _empleado;
                    }
                    _empleado = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupEmpleado(previousValue);
                        OnNavigationPropertyChanged("Empleado");
                    }
                }
            }
        }
    
        /// <summary>
        /// Works like Cuotas, except that pedidos get no cascade-delete subscription, so deleting
        /// this seller does not mark its pedidos deleted.
        /// </summary>
        private TrackableCollection<Pedido> _pedidos;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<Pedido> Pedidos
        {
            get
            {
                if (_pedidos == null)
                {
                    _pedidos = new TrackableCollection<Pedido>();
                    _pedidos.CollectionChanged += FixupPedidos;
                }
                return _pedidos;
            }
            set
            {
                if (!ReferenceEquals(_pedidos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_pedidos != null)
                    {
                        _pedidos.CollectionChanged -= FixupPedidos;
                    }
                    _pedidos = value;
                    if (_pedidos != null)
                    {
                        _pedidos.CollectionChanged += FixupPedidos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Pedidos");
                    }
                }
            }
        }
    
        private Zona _zona;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Zona Zona
        {
            get
            {
                return _zona;
            }
            set
            {
                // Same flow as Empleado; FixupZona also copies the zone's IDZona into the foreign
                // key.
                if (!ReferenceEquals(_zona, value))
                {
                    Zona previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _zona;
                    }
                    _zona = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupZona(previousValue);
                        OnNavigationPropertyChanged("Zona");
                    }
                }
            }
        }

        #endregion
    
        #region ChangeTracking
    
        #region INotifyPropertyChanged
        /// <summary>
        /// Any scalar change on an Unchanged or Modified entity makes it Modified; Added and
        /// Deleted are kept. The tracker applies the new state only while tracking is enabled.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// The interface event is implemented explicitly and forwards to a private event, so
        /// listeners subscribe through INotifyPropertyChanged, and OnPropertyChanged and
        /// OnNavigationPropertyChanged raise that private event.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        #endregion
    
        /// <summary>
        /// Created on first access with this entity's Deleted handler attached. The setter moves
        /// that subscription to a newly assigned tracker, so a tracker assigned during
        /// deserialization still clears navigation properties on delete.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        /// Runs before the tracker stores the new state, because the tracker raises
        /// ObjectStateChanging first; a change to Deleted therefore detaches every relationship
        /// while the state still shows its old value.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Meant to be attached to another entity's ObjectStateChanging; when that entity goes to
        /// Deleted, this entity is marked Deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                // MarkAsDeleted switches tracking on before setting the state, so the cascade
                // still works on an entity that was never tracked, and it fires this entity's own
                // HandleObjectStateChanging in turn.
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// Set and cleared by the serializer callbacks below; the Fixup methods and the IDZona
        /// setter check it to avoid rewriting a graph that is still half-built.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
      [System.Runtime.Serialization.OnDeserialized]
      public void OnDeserializedMethod(StreamingContext context)
      {
          IsDeserializing = false;
          // Tracking starts once deserialization is complete, so changes made afterwards are
          // recorded, while the values that arrived are not counted as changes.
          ChangeTracker.ChangeTrackingEnabled = true;
      }
    
        /// <summary>
        /// The order matters: each step goes through the setters or collection events, so
        /// back-references, the addition and removal log and original references are all updated as
        /// each relationship is removed.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Cuotas.Clear();
            Empleado = null;
            // Called explicitly because Empleado = null does nothing when Empleado is already
            // null, and a stored Empleado.IDCliente key would then never be recorded or removed.
            FixupEmpleadoKeys();
            Pedidos.Clear();
            Zona = null;
        }
    
        /// <summary>
        /// Keeps the one-to-one link consistent: the old employee loses its Vendedor back-reference
        /// and the new one points to this seller. Under tracking, it also records or cancels the
        /// original reference.
        /// </summary>
        private void FixupEmpleado(Empleado previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The old employee's back-reference is cleared only while it still points to this
            // seller, so a link the employee has since made to another seller is left intact.
            if (previousValue != null && ReferenceEquals(previousValue.Vendedor, this))
            {
                previousValue.Vendedor = null;
            }
    
            if (Empleado != null)
            {
                Empleado.Vendedor = this;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Assigning back the reference that was first recorded cancels the change: with A
                // as the original, A→B records A, and a later B→A removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Empleado")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Empleado"], Empleado))
                {
                    ChangeTracker.OriginalValues.Remove("Empleado");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empleado", previousValue);
                }
                // A newly linked employee starts tracking too, so later edits to it are recorded
                // as well.
                if (Empleado != null && !Empleado.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empleado.StartTracking();
                }
                FixupEmpleadoKeys();
            }
        }
        
        /// <summary>
        /// ExtendedProperties can hold the employee's key under "Empleado.IDCliente" when only the
        /// key is known. If the current Empleado is null or has a different IDCliente, the stored
        /// key is kept as an original value; in every case the entry is then removed, so this runs
        /// only once per stored key.
        /// </summary>
        private void FixupEmpleadoKeys()
        {
            if (ChangeTracker.ExtendedProperties.ContainsKey("Empleado.IDCliente"))
            {
                // Equals(object, object) compares by value, so a boxed key 5 equals
                // Empleado.IDCliente 5 and nothing is recorded for it.
                if (Empleado == null || !Equals(ChangeTracker.ExtendedProperties["Empleado.IDCliente"], Empleado.IDCliente))
                {
                    ChangeTracker.RecordOriginalValue("Empleado.IDCliente", ChangeTracker.ExtendedProperties["Empleado.IDCliente"]);
                }
                ChangeTracker.ExtendedProperties.Remove("Empleado.IDCliente");
            }
        }
    
        /// <summary>
        /// Keeps the one-to-many link consistent: the seller leaves the old zone's
        /// VendedoresMayoristas, joins the new zone's list without duplicates, and takes the new
        /// zone's IDZona.
        /// </summary>
        private void FixupZona(Zona previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks stop repeated entries and endless re-entry when the zone's own
            // collection fixup sets Zona back on this seller.
            if (previousValue != null && previousValue.VendedoresMayoristas.Contains(this))
            {
                previousValue.VendedoresMayoristas.Remove(this);
            }
    
            if (Zona != null)
            {
                if (!Zona.VendedoresMayoristas.Contains(this))
                {
                    Zona.VendedoresMayoristas.Add(this);
                }
                // Going through the IDZona setter records the original key and marks the entity
                // Modified; it does not clear Zona, because the IDs now match.
                IDZona = Zona.IDZona;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same cancel-or-record rule as for Empleado, keyed by "Zona".
                if (ChangeTracker.OriginalValues.ContainsKey("Zona")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Zona"], Zona))
                {
                    ChangeTracker.OriginalValues.Remove("Zona");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Zona", previousValue);
                }
                if (Zona != null && !Zona.ChangeTracker.ChangeTrackingEnabled)
                {
                    Zona.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs for each change to Cuotas. Added items get their back-reference and cascade-delete
        /// handler and are logged as additions; removed items lose the back-reference and handler
        /// and are logged as removals. An add followed by a remove of the same item cancels out in
        /// the tracker.
        /// </summary>
        private void FixupCuotas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (CuotaVendedorMayorista item in e.NewItems)
                {
                    // Setting the item's parent keeps both sides consistent, whichever side the
                    // caller changed.
                    item.VendedorMayorista = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Cuotas", item);
                    }
                    // Subscribed even while tracking is off, so a later delete of this seller
                    // still cascades to this cuota.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (CuotaVendedorMayorista item in e.OldItems)
                {
                    // The back-reference is cleared only if the item still points here; an item
                    // moved to another seller keeps its new parent.
                    if (ReferenceEquals(item.VendedorMayorista, this))
                    {
                        item.VendedorMayorista = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Cuotas", item);
                    }
                    // The cascade handler is detached, so a cuota that has left the collection is
                    // not deleted together with this seller.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupCuotas under the "Pedidos" key, with no cascade-delete subscription.
        /// </summary>
        private void FixupPedidos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (Pedido item in e.NewItems)
                {
                    item.VendedorMayorista = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Pedidos", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Pedido item in e.OldItems)
                {
                    if (ReferenceEquals(item.VendedorMayorista, this))
                    {
                        item.VendedorMayorista = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Pedidos", item);
                    }
                }
            }
        }
    
        #endregion
    
        #region Methods

        /// <summary>
        /// Entities with a positive ID hash by that ID; unsaved ones (ID 0 or less) use the
        /// object-based default hash, so the hash changes once a key is assigned.
        /// </summary>
        public override int GetHashCode()
        {
            // The cast keeps the low 32 bits of the long in the default unchecked context, so IDs
            // 1 and 4294967297 give the same hash 1.
            return (ID > 0 ? (int)this.ID : base.GetHashCode());
        }     
        #endregion
    }
}

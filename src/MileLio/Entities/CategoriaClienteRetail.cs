/*
 * Defines a self-tracking retail customer category entity. It holds scalar properties that pass
 * their old value to a change tracker and raise PropertyChanged, a ListaPrecio reference, and
 * Clientes and Sucursales collections, with fixup handlers that keep both sides of each relation
 * and the IDListaPrecio key in step. Setting a scalar moves the tracker to Modified unless the
 * object is Added or Deleted. Setting a navigation reference or changing a collection runs the
 * matching Fixup method instead, which records original values or collection changes only while
 * tracking is enabled. Deserialization hooks suspend every fixup until the graph is read, then
 * switch tracking on.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System.Runtime.Serialization;
namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the data contract serializer keep shared references, so the cycle
    /// between this entity, its ListaPrecio and that list's CategoriasClientesRetail is written
    /// once rather than looping. The KnownType entries declare the related entity types that can
    /// appear in the graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(ListaPrecio))]
    [KnownType(typeof(Cliente))]
    [KnownType(typeof(CategoriaClienteRetailSucursal))]
    public class CategoriaClienteRetail: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only view of the same field as IDCategoriaClienteRetail. To change the key, go
        /// through that setter, which applies the tracking guard.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDCategoriaClienteRetail; }
        }
    
        /// <summary>
        /// Static so callers can get the key property name without an instance. It must stay equal
        /// to IDPropertyName.
        /// </summary>
        [DataMember]
        public static String StaticIDPropertyName
        {
            get { return "IDCategoriaClienteRetail"; }
        }
        
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDCategoriaClienteRetail"; }
        }
        
        /// <summary>
        /// The key is the single column IDCategoriaClienteRetail; the instance HasOnePropertyID
        /// gives the same answer.
        /// </summary>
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
        
        [DataMember]
        public long IDCategoriaClienteRetail
        {
            get { return _iDCategoriaClienteRetail; }
            set
            {
                if (_iDCategoriaClienteRetail != value)
                {
                    // The key may change only while tracking is off or the entity is still Added.
                    // For example, with tracking enabled and state Modified, assigning 7 over 5
                    // throws before anything is stored.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDCategoriaClienteRetail' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Unlike the other scalars, the key is not passed to RecordOriginalValue
                    // before it is overwritten.
                    _iDCategoriaClienteRetail = value;
                    OnPropertyChanged("IDCategoriaClienteRetail");
                }
            }
        }
        private long _iDCategoriaClienteRetail;
    
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                // String inequality compares content, so assigning an equal string records nothing
                // and raises no event.
                if (_nombre != value)
                {
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _nombre;
    
        [DataMember]
        public decimal? CreditoMaximo
        {
            get { return _creditoMaximo; }
            set
            {
                // Lifted comparison: going from null to 0 counts as a change and is recorded,
                // while null to null does not.
                if (_creditoMaximo != value)
                {
                    ChangeTracker.RecordOriginalValue("CreditoMaximo", _creditoMaximo);
                    _creditoMaximo = value;
                    OnPropertyChanged("CreditoMaximo");
                }
            }
        }
        private decimal? _creditoMaximo;
    
        [DataMember]
        public string Descripcion
        {
            get { return _descripcion; }
            set
            {
                if (_descripcion != value)
                {
                    ChangeTracker.RecordOriginalValue("Descripcion", _descripcion);
                    _descripcion = value;
                    OnPropertyChanged("Descripcion");
                }
            }
        }
        private string _descripcion;
    
        [DataMember]
        public double Descuento
        {
            // Validate accepts only values from 0 through 100, inclusive.
            get { return _descuento; }
            set
            {
                if (_descuento != value)
                {
                    ChangeTracker.RecordOriginalValue("Descuento", _descuento);
                    _descuento = value;
                    OnPropertyChanged("Descuento");
                }
            }
        }
        private double _descuento;
    
        [DataMember]
        public bool Habilitado
        {
            get { return _habilitado; }
            set
            {
                if (_habilitado != value)
                {
                    ChangeTracker.RecordOriginalValue("Habilitado", _habilitado);
                    _habilitado = value;
                    OnPropertyChanged("Habilitado");
                }
            }
        }
        private bool _habilitado;
    
        [DataMember]
        public decimal LimiteCompraMonto
        {
            // Validate rejects negative amounts; zero is accepted.
            get { return _limiteCompraMonto; }
            set
            {
                if (_limiteCompraMonto != value)
                {
                    ChangeTracker.RecordOriginalValue("LimiteCompraMonto", _limiteCompraMonto);
                    _limiteCompraMonto = value;
                    OnPropertyChanged("LimiteCompraMonto");
                }
            }
        }
        private decimal _limiteCompraMonto;
    
        [DataMember]
        public int LimiteCompraUnidades
        {
            // Validate rejects negative counts; zero is accepted.
            get { return _limiteCompraUnidades; }
            set
            {
                if (_limiteCompraUnidades != value)
                {
                    ChangeTracker.RecordOriginalValue("LimiteCompraUnidades", _limiteCompraUnidades);
                    _limiteCompraUnidades = value;
                    OnPropertyChanged("LimiteCompraUnidades");
                }
            }
        }
        private int _limiteCompraUnidades;
    
        [DataMember]
        public long? IDListaPrecio
        {
            get { return _iDListaPrecio; }
            set
            {
                if (_iDListaPrecio != value)
                {
                    ChangeTracker.RecordOriginalValue("IDListaPrecio", _iDListaPrecio);
                    // While deserializing, the key and the reference arrive separately, so no
                    // attempt is made to reconcile them.
                    if (!IsDeserializing)
                    {
                        // A key that no longer matches the attached ListaPrecio detaches it. Trace
                        // with old key 5 and new value 7: ListaPrecio = null runs
                        // FixupListaPrecio, which sets IDListaPrecio to null through this setter.
                        // Control then returns here, and the field ends as 7, with the old value
                        // having been recorded twice, 5 and then null. When ManualPropertySet is
                        // true, the reference is cleared without that nested fixup.
                        if (ListaPrecio != null && ListaPrecio.IDListaPrecio != value)
                        {
                            ListaPrecio = null;
                        }
                    }
                    _iDListaPrecio = value;
                    OnPropertyChanged("IDListaPrecio");
                }
            }
        }
        private Nullable<long> _iDListaPrecio;
    
        /// <summary>
        /// No member of this class assigns the audit fields UsrCreacion, FechaCreacion,
        /// UsrModificacion or FechaModificacion; they hold whatever callers set, tracked like any
        /// other scalar.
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
        public long? UsrModificacion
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
        public System.DateTime? FechaModificacion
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
        /// Dato1 to Dato6 are generic tracked scalars with no rule in Validate.
        /// </summary>
        [DataMember]
        public double? Dato1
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
        public double? Dato2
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
        public double? Dato3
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
                // Arrays compare by reference here, so assigning a new array with the same bytes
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

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public ListaPrecio ListaPrecio
        {
            get { return _listaPrecio; }
            set
            {
                // A reference check stops re-entry: when fixup code on the other side assigns the
                // same ListaPrecio back, nothing happens.
                if (!ReferenceEquals(_listaPrecio, value))
                {
                    ListaPrecio previousValue = null;
                    // With ManualPropertySet, only the field is stored. There is no fixup of the
                    // other side, no key copy, no original value and no notification.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _listaPrecio;
                    }
                    _listaPrecio = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs after the field is stored, because it reads the new
                        // ListaPrecio to copy its key and add this entity to its collection.
                        FixupListaPrecio(previousValue);
                        OnNavigationPropertyChanged("ListaPrecio");
                    }
                }
            }
        }
        private ListaPrecio _listaPrecio;
    
        [DataMember]
        public TrackableCollection<Cliente> Clientes
        {
            get
            {
                // The collection is created lazily and wired to FixupClientes here, so every add
                // or remove through it keeps the Cliente back-reference and the tracker in step.
                if (_clientes == null)
                {
                    _clientes = new TrackableCollection<Cliente>();
                    _clientes.CollectionChanged += FixupClientes;
                }
                return _clientes;
            }
            set
            {
                if (!ReferenceEquals(_clientes, value))
                {
                    // Replacing the whole collection while tracking is on would bypass the
                    // per-item records, so it is allowed only when tracking is off or
                    // ManualPropertySet is true.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_clientes != null)
                    {
                        // The handler is moved from the old collection to the new one; otherwise
                        // changes to a detached collection would still rewrite back-references to
                        // this entity.
                        _clientes.CollectionChanged -= FixupClientes;
                    }
                    _clientes = value;
                    if (_clientes != null)
                    {
                        _clientes.CollectionChanged += FixupClientes;
                    }
                    // A navigation notification does not change the tracker state, unlike
                    // OnPropertyChanged.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Clientes");
                    }
                }
            }
        }
        private TrackableCollection<Cliente> _clientes;
    
        /// <summary>
        /// Same lazy creation and replacement rules as Clientes, wired to FixupSucursales.
        /// </summary>
        [DataMember]
        public TrackableCollection<CategoriaClienteRetailSucursal> Sucursales
        {
            get
            {
                if (_sucursales == null)
                {
                    _sucursales = new TrackableCollection<CategoriaClienteRetailSucursal>();
                    _sucursales.CollectionChanged += FixupSucursales;
                }
                return _sucursales;
            }
            set
            {
                if (!ReferenceEquals(_sucursales, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_sucursales != null)
                    {
                        _sucursales.CollectionChanged -= FixupSucursales;
                    }
                    _sucursales = value;
                    if (_sucursales != null)
                    {
                        _sucursales.CollectionChanged += FixupSucursales;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Sucursales");
                    }
                }
            }
        }
        private TrackableCollection<CategoriaClienteRetailSucursal> _sucursales;

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept as they are, so an edited new entity is still treated as
            // new and a deleted one stays deleted. Any other state becomes Modified.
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
        /// Raises the event without touching the tracker state, since reference and collection
        /// changes are recorded through OriginalValues and the collection records instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so subscribers must go through INotifyPropertyChanged; both
        /// raise methods check the private event for null before calling it.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first use, so every setter can call ChangeTracker even on a fresh
                // object; the state-changing handler is attached at the same time.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Replacing the tracker moves the Deleted handler to the new one. Setting null
                // leaves none, and the next read creates a fresh tracker.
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // On a move to Deleted, the entity detaches from its ListaPrecio and empties both
            // collections, which through their fixups also clears the items' back-references.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Has the ObjectStateChanging signature: attached to another entity's tracker, that
        /// entity's move to Deleted calls MarkAsDeleted on this one.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; every fixup method
        /// returns early while it is set.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Entities read through serialization come back with tracking enabled, so later key
            // changes fall under the guard in the IDCategoriaClienteRetail setter.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected virtual void ClearNavigationProperties()
        {
            // Going through the setter runs FixupListaPrecio, which also resets IDListaPrecio to
            // null unless ManualPropertySet is true.
            ListaPrecio = null;
            Clientes.Clear();
            Sucursales.Clear();
        }

        #endregion
        #region Association Fixup
    
        private void FixupListaPrecio(ListaPrecio previousValue, bool skipKeys = false)
        {
            // During deserialization, both ends of the relation are filled by the serializer, so
            // fixing them here would add duplicates or record spurious changes.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks keep this entity from being removed twice or added twice to a
            // list's CategoriasClientesRetail.
            if (previousValue != null && previousValue.CategoriasClientesRetail.Contains(this))
            {
                previousValue.CategoriasClientesRetail.Remove(this);
            }
    
            if (ListaPrecio != null)
            {
                if (!ListaPrecio.CategoriasClientesRetail.Contains(this))
                {
                    ListaPrecio.CategoriasClientesRetail.Add(this);
                }
                // The foreign key is copied from the attached list, so IDListaPrecio always
                // follows the reference after a non-manual assignment.
                IDListaPrecio = ListaPrecio.IDListaPrecio;
            }
            else if (!skipKeys)
            {
                // skipKeys keeps the existing IDListaPrecio when the reference is cleared. With
                // the default false, clearing the reference also clears the key.
                IDListaPrecio = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is set back to the recorded original, the entry is dropped
                // because there is no net change. Otherwise the previous reference is recorded,
                // and RecordOriginalValue decides what to keep when an original is already stored.
                if (ChangeTracker.OriginalValues.ContainsKey("ListaPrecio")
                    && ReferenceEquals(ChangeTracker.OriginalValues["ListaPrecio"], ListaPrecio))
                {
                    ChangeTracker.OriginalValues.Remove("ListaPrecio");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ListaPrecio", previousValue);
                }
                // A newly attached, untracked ListaPrecio starts tracking too, so changes on
                // either end of the relation are recorded.
                if (ListaPrecio != null && !ListaPrecio.ChangeTracker.ChangeTrackingEnabled)
                {
                    ListaPrecio.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs for every CollectionChanged event on Clientes, handling new and old items in one
        /// event; either list may be null.
        /// </summary>
        private void FixupClientes(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Cliente item in e.NewItems)
                {
                    // Each added Cliente is pointed back at this category. An added item that is
                    // not yet tracked starts tracking before its addition is recorded.
                    item.CategoriaCliente = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Clientes", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Cliente item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item
                    // already moved to another category is not detached from it.
                    if (ReferenceEquals(item.CategoriaCliente, this))
                    {
                        item.CategoriaCliente = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Clientes", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupClientes for Sucursales, using the item's CategoriaClienteRetail
        /// back-reference.
        /// </summary>
        private void FixupSucursales(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (CategoriaClienteRetailSucursal item in e.NewItems)
                {
                    item.CategoriaClienteRetail = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Sucursales", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (CategoriaClienteRetailSucursal item in e.OldItems)
                {
                    if (ReferenceEquals(item.CategoriaClienteRetail, this))
                    {
                        item.CategoriaClienteRetail = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Sucursales", item);
                    }
                }
            }
        }

        #endregion
        public override int GetHashCode()
        {
            // For positive keys the hash is the key cast to int, for example ID 42 gives 42; keys
            // above int.MaxValue wrap under the default unchecked cast. Zero or negative keys use
            // the reference hash, so the hash changes once a key is assigned, and an entity should
            // not sit in a hash-based collection across that change.
            if (ID > 0) 
            {
                return (int)ID;
            }
            return base.GetHashCode();
        }

        public CategoriaClienteRetail()
        {
            // This goes through the setter: Habilitado moves from false to true, so it is recorded
            // and OnPropertyChanged runs.
            this.Habilitado = true;
            // Equals the field's default of 0, so the setter sees no change and does nothing.
            this.Descuento = 0.0;
        }

        public void Validate()
        {
            // Nombre is normalized through StringUtils.TrimOrEmpty and written back, so a changed
            // value goes through the setter and is tracked before it is checked.
            Nombre = StringUtils.TrimOrEmpty(Nombre);
            if (string.IsNullOrEmpty(Nombre)) throw new InvalidPropertyValueException(this, "Nombre");
            // Both bounds are inclusive, so 0 and 100 pass while -1 or 100.5 throw. The exception
            // carries the property name, the value and the allowed range text.
            if (Descuento < 0 || Descuento > 100) throw new InvalidPropertyValueException(this, "Descuento"
                , Descuento, "[0..100]");
            // A null CreditoMaximo is allowed; only a present negative value throws.
            if (CreditoMaximo != null && CreditoMaximo < 0) throw new InvalidPropertyValueException(this, "CreditoMaximo"
                , CreditoMaximo, "[0..]");
            if (LimiteCompraMonto < 0) throw new InvalidPropertyValueException(this, "LimiteCompraMonto"
                , LimiteCompraMonto, "[0..]");
            if (LimiteCompraUnidades < 0) throw new InvalidPropertyValueException(this, "LimiteCompraUnidades"
                , LimiteCompraUnidades, "[0..]");
        }

        /// <summary>
        /// Returns one UniqueConstraint, on Nombre alone, for callers that enforce uniqueness
        /// outside the class.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> list = new List<UniqueConstraint>();
            list.Add(new UniqueConstraint<CategoriaClienteRetail>(null, x => x.Nombre));
            return list;
        }

        public override bool Equals(object o)
        {
            // Equality is delegated to IsEntityEqual, so any change to it should stay consistent
            // with GetHashCode above.
            return this.IsEntityEqual(o);
        }

        public override string ToString()
        {
            // Returns Nombre as it stands, which may be null before Validate has run.
            return Nombre;
        }
    }
}

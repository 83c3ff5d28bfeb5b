/*
 * Defines a serializable, self-tracking entity for a "Liquidacion" record with name, dates, a
 * company link, a link to a previous Liquidacion and generic data slots. Every scalar setter hands
 * the old value to the shared ObjectChangeTracker before assigning, then raises PropertyChanged,
 * which also marks the object Modified. Navigation setters and the two collection-change handlers
 * run the Fixup methods, which keep both ends of each association and the matching foreign-key
 * property in step. Fixup is skipped while the DataContract serializer is filling the object, and
 * tracking is switched on once deserialization ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the DataContract serializer write shared objects once and refer
    /// back to them, which the cycles here need (Empresa to Liquidacion and back, and a Liquidacion
    /// to its previous and following ones).
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(LiquidacionProducto))]
    [KnownType(typeof(Liquidacion))]
    public class Liquidacion : IObjectWithChangeTracker, INotifyPropertyChanged,ISTAuditableEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias for the key, returning the same field as IDLiquidacion, so generic code
        /// can read the key without knowing its property name.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDLiquidacion; }
        }

        /// <summary>
        /// The static and instance members here both return the key property's name and report a
        /// single-column key, so callers can ask with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDLiquidacion"; } }
        [DataMember]
        public string IDPropertyName { get { return "IDLiquidacion"; } }
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }

        /// <summary>
        /// Primary key; setting it raises PropertyChanged but does not pass an original value to
        /// the tracker, unlike the other scalar properties.
        /// </summary>
        [DataMember]
        public long IDLiquidacion
        {
            get { return _iDLiquidacion; }
            set
            {
                if (_iDLiquidacion != value)
                {
                    // A key may change only while tracking is off or the object is still Added;
                    // for example, an Unchanged tracked row given a new ID throws here and keeps
                    // its old key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDLiquidacion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDLiquidacion = value;
                    OnPropertyChanged("IDLiquidacion");
                }
            }
        }
        private long _iDLiquidacion;
    
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                // Strings compare by value, so assigning an equal string records nothing and
                // raises no event.
                if (_nombre != value)
                {
                    // The old value must be recorded before the field is overwritten, or the
                    // tracker would receive the new value as the original.
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _nombre;
    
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
        public System.DateTime FechaComienzo
        {
            get { return _fechaComienzo; }
            set
            {
                // Assigning the same DateTime is a no-op, so re-binding unchanged form values
                // leaves the state Unchanged.
                if (_fechaComienzo != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaComienzo", _fechaComienzo);
                    _fechaComienzo = value;
                    OnPropertyChanged("FechaComienzo");
                }
            }
        }
        private System.DateTime _fechaComienzo;
    
        [DataMember]
        public Nullable<System.DateTime> FechaFin
        {
            get { return _fechaFin; }
            set
            {
                // Lifted Nullable comparison: null to a date or a date to null counts as a change,
                // while null to null does not.
                if (_fechaFin != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaFin", _fechaFin);
                    _fechaFin = value;
                    OnPropertyChanged("FechaFin");
                }
            }
        }
        private Nullable<System.DateTime> _fechaFin;
    
        /// <summary>
        /// Foreign key to Empresa, kept consistent with the Empresa navigation property by the code
        /// below and by FixupEmpresa.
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
                    // While deserializing, the key and the navigation object can arrive in either
                    // order, so the navigation is left alone until the graph is complete.
                    if (!IsDeserializing)
                    {
                        // If the loaded Empresa has IDEmpresa 3 and this key is set to 7, the
                        // stale reference is dropped (running FixupEmpresa) so object and key
                        // never disagree.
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
    
        [DataMember]
        public Nullable<long> IDLiquidacionAnterior
        {
            get { return _iDLiquidacionAnterior; }
            set
            {
                if (_iDLiquidacionAnterior != value)
                {
                    ChangeTracker.RecordOriginalValue("IDLiquidacionAnterior", _iDLiquidacionAnterior);
                    if (!IsDeserializing)
                    {
                        // Same rule as for IDEmpresa: a key that no longer matches the loaded
                        // previous Liquidacion detaches that object, and a null key detaches any
                        // loaded one.
                        if (LiquidacionAnterior != null && LiquidacionAnterior.IDLiquidacion != value)
                        {
                            LiquidacionAnterior = null;
                        }
                    }
                    _iDLiquidacionAnterior = value;
                    OnPropertyChanged("IDLiquidacionAnterior");
                }
            }
        }
        private Nullable<long> _iDLiquidacionAnterior;
    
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
    
        /// <summary>
        /// Arrays compare by reference here, so assigning a new array with identical bytes still
        /// counts as a change and is recorded.
        /// </summary>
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
        /// Reference to the owning company; assigning it updates the company's Liquidaciones
        /// collection and IDEmpresa through FixupEmpresa.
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
                    // With ManualPropertySet on, only the field is assigned: no fixup of the other
                    // end, no original value and no event.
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
        /// Created on first read and hooked to FixupProductos, so adding or removing a product
        /// through this collection always updates the product's back-reference and the tracker.
        /// </summary>
        [DataMember]
        public TrackableCollection<LiquidacionProducto> Productos
        {
            get
            {
                if (_productos == null)
                {
                    _productos = new TrackableCollection<LiquidacionProducto>();
                    _productos.CollectionChanged += FixupProductos;
                }
                return _productos;
            }
            set
            {
                if (!ReferenceEquals(_productos, value))
                {
                    // Replacing the whole collection is allowed only when tracking is off or
                    // ManualPropertySet is on, since a swap would bypass the per-item add and
                    // remove records.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    // The handler is moved from the old collection to the new one, so edits to a
                    // replaced collection no longer touch this entity.
                    if (_productos != null)
                    {
                        _productos.CollectionChanged -= FixupProductos;
                    }
                    _productos = value;
                    if (_productos != null)
                    {
                        _productos.CollectionChanged += FixupProductos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Productos");
                    }
                }
            }
        }
        private TrackableCollection<LiquidacionProducto> _productos;
    
        /// <summary>
        /// Liquidaciones whose previous Liquidacion is this one; the inverse of
        /// LiquidacionAnterior, kept in step by FixupLiquidacionesSiguientes.
        /// </summary>
        [DataMember]
        public TrackableCollection<Liquidacion> LiquidacionesSiguientes
        {
            get
            {
                if (_liquidacionesSiguientes == null)
                {
                    _liquidacionesSiguientes = new TrackableCollection<Liquidacion>();
                    _liquidacionesSiguientes.CollectionChanged += FixupLiquidacionesSiguientes;
                }
                return _liquidacionesSiguientes;
            }
            set
            {
                if (!ReferenceEquals(_liquidacionesSiguientes, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    if (_liquidacionesSiguientes != null)
                    {
                        _liquidacionesSiguientes.CollectionChanged -= FixupLiquidacionesSiguientes;
                    }
                    _liquidacionesSiguientes = value;
                    if (_liquidacionesSiguientes != null)
                    {
                        _liquidacionesSiguientes.CollectionChanged += FixupLiquidacionesSiguientes;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("LiquidacionesSiguientes");
                    }
                }
            }
        }
        private TrackableCollection<Liquidacion> _liquidacionesSiguientes;
    
        /// <summary>
        /// Link to the previous Liquidacion in a chain; assigning it adds this object to the
        /// other's LiquidacionesSiguientes and sets IDLiquidacionAnterior.
        /// </summary>
        [DataMember]
        public Liquidacion LiquidacionAnterior
        {
            get { return _liquidacionAnterior; }
            set
            {
                if (!ReferenceEquals(_liquidacionAnterior, value))
                {
                    Liquidacion previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _liquidacionAnterior;
                    }
                    _liquidacionAnterior = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupLiquidacionAnterior(previousValue);
                        OnNavigationPropertyChanged("LiquidacionAnterior");
                    }
                }
            }
        }
        private Liquidacion _liquidacionAnterior;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// State rule: Unchanged or Modified becomes Modified, while Added and Deleted stay as they
        /// are, so a new row is still inserted and a deleted one still removed.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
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
        /// Navigation changes only notify listeners; they do not mark the object Modified, because
        /// the foreign-key setter they trigger already does so.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit implementation so the event is reached only through INotifyPropertyChanged,
        /// while the class raises the private delegate directly.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Created lazily on first access, so every getter and setter above can use it without a
        /// null check; the setter moves the state-change handler to the new tracker.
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
    
        /// <summary>
        /// When the tracker moves to Deleted, all links are cleared so the deleted object leaves
        /// the collections and references of its neighbours.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity type is the dependent end in at least one association that performs cascading deletes. 
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Subscribed by a principal entity elsewhere; when that principal is deleted, this
            // dependent is marked deleted too.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; the Fixup methods
        /// and key setters check it to avoid rebuilding links from a half-filled graph.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// After deserialization, tracking is turned on, so later edits on the receiving side are
        /// recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each step goes through the normal setters and collection events, so every removal also
        /// updates the other end through the Fixup methods.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Empresa = null;
            Productos.Clear(); 
            LiquidacionesSiguientes.Clear(); 
            LiquidacionAnterior = null;
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps both ends of the Empresa association and the IDEmpresa key consistent after
        /// Empresa is assigned; previousValue is the company it replaced.
        /// </summary>
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Remove this object from the old company's collection first, so it is never listed
            // under two companies.
            if (previousValue != null && previousValue.Liquidaciones.Contains(this))
            {
                previousValue.Liquidaciones.Remove(this);
            }
    
            if (Empresa != null)
            {
                if (!Empresa.Liquidaciones.Contains(this))
                {
                    Empresa.Liquidaciones.Add(this);
                }
                // Copying the key through the property setter also records its original value and
                // raises PropertyChanged.
                if (IDEmpresa != Empresa.IDEmpresa)
                {
                    IDEmpresa = Empresa.IDEmpresa;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the stored original, the change is undone and the
                // entry is dropped; for example, A to B records A, and then B back to A removes
                // the record.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && (ChangeTracker.OriginalValues["Empresa"] == Empresa))
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                // A newly linked company is brought under tracking, so its own later changes are
                // also recorded.
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same fixup as FixupEmpresa for the previous-Liquidacion link; with skipKeys true, a null
        /// reference leaves IDLiquidacionAnterior unchanged.
        /// </summary>
        private void FixupLiquidacionAnterior(Liquidacion previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Unlink from the old predecessor's list before linking to the new one.
            if (previousValue != null && previousValue.LiquidacionesSiguientes.Contains(this))
            {
                previousValue.LiquidacionesSiguientes.Remove(this);
            }
    
            if (LiquidacionAnterior != null)
            {
                // The Contains check stops a loop: adding here runs FixupLiquidacionesSiguientes
                // on the other object, which sets LiquidacionAnterior back to this, and that call
                // then finds this already present.
                if (!LiquidacionAnterior.LiquidacionesSiguientes.Contains(this))
                {
                    LiquidacionAnterior.LiquidacionesSiguientes.Add(this);
                }
                if (IDLiquidacionAnterior != LiquidacionAnterior.IDLiquidacion)
                {
                    IDLiquidacionAnterior = LiquidacionAnterior.IDLiquidacion;
                }
            }
            else if (!skipKeys)
            {
                // The key is nullable, so clearing the reference also clears the key; the Empresa
                // fixup has no such branch because IDEmpresa cannot be null.
                IDLiquidacionAnterior = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // As in FixupEmpresa, returning to the stored original reference cancels the
                // recorded change instead of recording another one.
                if (ChangeTracker.OriginalValues.ContainsKey("LiquidacionAnterior")
                    && (ChangeTracker.OriginalValues["LiquidacionAnterior"] == LiquidacionAnterior))
                {
                    ChangeTracker.OriginalValues.Remove("LiquidacionAnterior");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("LiquidacionAnterior", previousValue);
                }
                if (LiquidacionAnterior != null && !LiquidacionAnterior.ChangeTracker.ChangeTrackingEnabled)
                {
                    LiquidacionAnterior.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs on every change to Productos; added items get this as their Liquidacion and removed
        /// items lose it, and each change is reported to the tracker when tracking is on.
        /// </summary>
        private void FixupProductos(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (LiquidacionProducto item in e.NewItems)
                {
                    item.Liquidacion = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Items joining a tracked graph start tracking too, so their later edits
                        // are recorded.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Productos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (LiquidacionProducto item in e.OldItems)
                {
                    // Only clear the back-reference if it still points here, since the item may
                    // already have been moved to another Liquidacion.
                    if (ReferenceEquals(item.Liquidacion, this))
                    {
                        item.Liquidacion = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Productos", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same pattern as FixupProductos for the following Liquidaciones: each added item gets
        /// this as its predecessor, and each removed one is detached.
        /// </summary>
        private void FixupLiquidacionesSiguientes(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Liquidacion item in e.NewItems)
                {
                    // This assignment runs FixupLiquidacionAnterior on the item, which also sets
                    // its IDLiquidacionAnterior to this object's key.
                    item.LiquidacionAnterior = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("LiquidacionesSiguientes", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Liquidacion item in e.OldItems)
                {
                    // A removed item that was already given another predecessor keeps it; only a
                    // link still pointing here is cleared.
                    if (ReferenceEquals(item.LiquidacionAnterior, this))
                    {
                        item.LiquidacionAnterior = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("LiquidacionesSiguientes", item);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Saved rows hash by key, cast to int with overflow discarded (ID 42 gives 42, and ID
        /// 5000000000 gives 705032704); rows with ID 0 or less use the reference-based hash, so the
        /// hash changes once a key is assigned.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
                return (int) ID;
            return base.GetHashCode();
        }

    }
}

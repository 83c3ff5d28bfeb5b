/*
 * Defines a serializable stock-movement-type entity that tracks its own changes, holding a code, a
 * name, a sign, audit fields, spare data fields and three child collections. Each scalar setter
 * acts only on a real change: it records the old value in the ObjectChangeTracker, then calls
 * OnPropertyChanged, which marks the entity Modified and raises PropertyChanged. Each collection
 * is wired to a fixup handler that sets or clears the child's back reference and records the
 * addition or removal while tracking is on. The tracker is created lazily; a switch to Deleted
 * empties all collections through those same handlers. During deserialization the fixups are
 * skipped, and tracking is switched on when it ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the serializer keep object identity, so the two-way links between
    /// this type and its MovimientoStock and TipoDocumento children survive a round trip without
    /// endless recursion. The KnownType entries let those child types appear in the serialized
    /// graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(MovimientoStock))]
    [KnownType(typeof(TipoDocumento))]
    public class TipoMovimientoStock: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of the key field. Reading or exposing it raises no notification and
        /// records nothing in the tracker.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDTipoMovimientoStock; }
        }
        /// <summary>
        /// The static and instance forms return the same key property name, so callers can get it
        /// with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDTipoMovimientoStock"; }
        }
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDTipoMovimientoStock"; }
        }
        /// <summary>
        /// The key is a single property, so both forms return a constant true.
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
    
        /// <summary>
        /// Key property. Unlike the other setters it records no original value, because a key may
        /// only change before the row exists.
        /// </summary>
        [DataMember]
        public long IDTipoMovimientoStock
        {
            get
            {
                return _iDTipoMovimientoStock;
            }
            set
            {
                if (_iDTipoMovimientoStock != value)
                {
                    // A change to the key is allowed only while tracking is off or the entity is
                    // still Added. For example, setting 7 on an entity in Modified state with
                    // tracking on throws, while the same call on an Added entity stores 7 and
                    // notifies.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'IDTipoMovimientoStock' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _iDTipoMovimientoStock = value;
                    OnPropertyChanged("IDTipoMovimientoStock");
                }
            }
        }
        private long _iDTipoMovimientoStock;
    
        [DataMember]
        public string Codigo
        {
            get
            {
                return _codigo;
            }
            set
            {
                if (_codigo != value)
                {
                    // The old value must be recorded before the field is overwritten, or the
                    // tracker would store the new value as the original. Every other scalar setter
                    // below uses the same record-then-assign-then-notify order.
                    ChangeTracker.RecordOriginalValue("Codigo", _codigo);
                    _codigo = value;
                    OnPropertyChanged("Codigo");
                }
            }
        }
        private string _codigo;
    
        [DataMember]
        public string Nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                if (_nombre != value)
                {
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _nombre;
    
        /// <summary>
        /// The setter is internal, so code outside this assembly changes the sign through the Signo
        /// property further down. It stores the raw integer behind that enum.
        /// </summary>
        [DataMember]
        public int tSigno
        {
            get
            {
                return _tSigno;
            }
            internal set
            {
                if (_tSigno != value)
                {
                    ChangeTracker.RecordOriginalValue("tSigno", _tSigno);
                    _tSigno = value;
                    OnPropertyChanged("tSigno");
                }
            }
        }
        private int _tSigno;
    
        [DataMember]
        public bool InternoSistema
        {
            get
            {
                return _internoSistema;
            }
            set
            {
                if (_internoSistema != value)
                {
                    ChangeTracker.RecordOriginalValue("InternoSistema", _internoSistema);
                    _internoSistema = value;
                    OnPropertyChanged("InternoSistema");
                }
            }
        }
        private bool _internoSistema;
    
        [DataMember]
        public bool RequiereDocumento
        {
            get
            {
                return _requiereDocumento;
            }
            set
            {
                if (_requiereDocumento != value)
                {
                    ChangeTracker.RecordOriginalValue("RequiereDocumento", _requiereDocumento);
                    _requiereDocumento = value;
                    OnPropertyChanged("RequiereDocumento");
                }
            }
        }
        private bool _requiereDocumento;
    
        [DataMember]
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
        private long _usrCreacion;
    
        [DataMember]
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
        private DateTime _fechaCreacion;
    
        /// <summary>
        /// The lifted != operator treats two nulls as equal, so assigning null over null records
        /// nothing, while null to 5 or 5 to null counts as a change.
        /// </summary>
        [DataMember]
        public Nullable<long> UsrModificacion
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
        private Nullable<long> _usrModificacion;
    
        [DataMember]
        public Nullable<System.DateTime> FechaModificacion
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
        private Nullable<System.DateTime> _fechaModificacion;
    
        [DataMember]
        public Nullable<double> Dato1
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
        private Nullable<double> _dato1;
    
        [DataMember]
        public Nullable<double> Dato2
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
        private Nullable<double> _dato2;
    
        [DataMember]
        public Nullable<double> Dato3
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
        private Nullable<double> _dato3;
    
        [DataMember]
        public string Dato4
        {
            get
            {
                return _dato4;
            }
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
        private string _dato5;
    
        [DataMember]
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
        private string _dato6;
    
        /// <summary>
        /// Arrays are compared by reference here, so assigning a new array with the same bytes
        /// still records an original value and marks the entity Modified.
        /// </summary>
        [DataMember]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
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
    
        [DataMember]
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
        private bool _borrado;
        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The getter creates an empty collection on first access and subscribes the fixup handler,
        /// so callers never see null and added items are always linked back to this entity.
        /// </summary>
        [DataMember]
        public TrackableCollection<MovimientoStock> MovimientosStock
        {
            get
            {
                if (_movimientosStock == null)
                {
                    _movimientosStock = new TrackableCollection<MovimientoStock>();
                    _movimientosStock.CollectionChanged += FixupMovimientosStock;
                }
                return _movimientosStock;
            }
            set
            {
                if (!ReferenceEquals(_movimientosStock, value))
                {
                    // The whole collection can be replaced only while tracking is off or during a
                    // manual property set. With tracking on, replacement would bypass the per-item
                    // addition and removal records.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is detached from the old collection so that later edits to it no
                    // longer change this entity's children or tracker records.
                    if (_movimientosStock != null)
                    {
                        _movimientosStock.CollectionChanged -= FixupMovimientosStock;
                    }
                    _movimientosStock = value;
                    if (_movimientosStock != null)
                    {
                        _movimientosStock.CollectionChanged += FixupMovimientosStock;
                    }
                    // No PropertyChanged is raised during a manual property set. Navigation
                    // changes never alter the entity's own Modified state.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("MovimientosStock");
                    }
                }
            }
        }
        private TrackableCollection<MovimientoStock> _movimientosStock;
    
        /// <summary>
        /// Same lazy-create and guarded-replace pattern as MovimientosStock, but for document types
        /// that point back through TipoMovimientoStockSalida.
        /// </summary>
        [DataMember]
        public TrackableCollection<TipoDocumento> TiposDocumentosSalida
        {
            get
            {
                if (_tiposDocumentosSalida == null)
                {
                    _tiposDocumentosSalida = new TrackableCollection<TipoDocumento>();
                    _tiposDocumentosSalida.CollectionChanged += FixupTiposDocumentosSalida;
                }
                return _tiposDocumentosSalida;
            }
            set
            {
                if (!ReferenceEquals(_tiposDocumentosSalida, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_tiposDocumentosSalida != null)
                    {
                        _tiposDocumentosSalida.CollectionChanged -= FixupTiposDocumentosSalida;
                    }
                    _tiposDocumentosSalida = value;
                    if (_tiposDocumentosSalida != null)
                    {
                        _tiposDocumentosSalida.CollectionChanged += FixupTiposDocumentosSalida;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("TiposDocumentosSalida");
                    }
                }
            }
        }
        private TrackableCollection<TipoDocumento> _tiposDocumentosSalida;
    
        /// <summary>
        /// Same pattern again for document types whose TipoMovimientoStockEntrada points back to
        /// this entity.
        /// </summary>
        [DataMember]
        public TrackableCollection<TipoDocumento> TiposDocumentosEntrada
        {
            get
            {
                if (_tiposDocumentosEntrada == null)
                {
                    _tiposDocumentosEntrada = new TrackableCollection<TipoDocumento>();
                    _tiposDocumentosEntrada.CollectionChanged += FixupTiposDocumentosEntrada;
                }
                return _tiposDocumentosEntrada;
            }
            set
            {
                if (!ReferenceEquals(_tiposDocumentosEntrada, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_tiposDocumentosEntrada != null)
                    {
                        _tiposDocumentosEntrada.CollectionChanged -= FixupTiposDocumentosEntrada;
                    }
                    _tiposDocumentosEntrada = value;
                    if (_tiposDocumentosEntrada != null)
                    {
                        _tiposDocumentosEntrada.CollectionChanged += FixupTiposDocumentosEntrada;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("TiposDocumentosEntrada");
                    }
                }
            }
        }
        private TrackableCollection<TipoDocumento> _tiposDocumentosEntrada;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Every scalar setter calls this. An Added entity stays Added, so it is still inserted
        /// rather than updated. A Deleted entity stays Deleted. Any other state becomes Modified
        /// before listeners are notified.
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
        /// Raises the event without touching the tracker state, because collection replacement is
        /// recorded through the fixup handlers, not as a scalar edit.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The interface event is implemented explicitly over a private backing event, so
        /// subscribers reach it only through an INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// The getter creates a tracker on first use and subscribes to its state changes. The
        /// setter moves that subscription from the old tracker to the new one. If null is assigned,
        /// the next read creates a fresh tracker.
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

        /// <summary>
        /// When the tracker is about to enter Deleted, the collections are emptied. Through the
        /// fixup handlers this clears each child's back reference to this entity and, while
        /// tracking is on, records each removal.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Has the ObjectStateChanging handler signature so it can be attached to another object's
        /// tracker. When that object moves to Deleted, this entity is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// While true, the three fixup handlers return at once. This lets the serializer fill
        /// collections without rewriting back references or recording additions.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Turning tracking on here, after the graph is complete, means values set by the
        /// serializer are not recorded as user changes.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Uses the getters, so a collection that was never created is created and then emptied,
        /// raising no items.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            MovimientosStock.Clear();
            TiposDocumentosSalida.Clear();
            TiposDocumentosEntrada.Clear();
        }
        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Keeps MovimientosStock and each item's TipoMovimiento in step. New items are pointed at
        /// this entity and, while tracking is on, put under tracking and recorded as additions.
        /// Removed items are recorded as removals.
        /// </summary>
        private void FixupMovimientosStock(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (MovimientoStock item in e.NewItems)
                {
                    item.TipoMovimiento = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // An untracked child gets its tracking started before the addition is
                        // recorded, so its own later edits are tracked as well.
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MovimientosStock", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (MovimientoStock item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here. A movement
                    // already reassigned to another type keeps its new owner when it leaves this
                    // collection.
                    if (ReferenceEquals(item.TipoMovimiento, this))
                    {
                        item.TipoMovimiento = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MovimientosStock", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same fixup for outgoing document types, using TipoMovimientoStockSalida as the back
        /// reference and recording under the TiposDocumentosSalida name.
        /// </summary>
        private void FixupTiposDocumentosSalida(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (TipoDocumento item in e.NewItems)
                {
                    item.TipoMovimientoStockSalida = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TiposDocumentosSalida", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TipoDocumento item in e.OldItems)
                {
                    // The reference check keeps a document type that has moved to another outgoing
                    // movement type from being detached from it.
                    if (ReferenceEquals(item.TipoMovimientoStockSalida, this))
                    {
                        item.TipoMovimientoStockSalida = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TiposDocumentosSalida", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same fixup for incoming document types through TipoMovimientoStockEntrada. A
        /// TipoDocumento can sit in this collection and in TiposDocumentosSalida at once, because
        /// the two use separate back references.
        /// </summary>
        private void FixupTiposDocumentosEntrada(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (TipoDocumento item in e.NewItems)
                {
                    item.TipoMovimientoStockEntrada = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TiposDocumentosEntrada", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TipoDocumento item in e.OldItems)
                {
                    if (ReferenceEquals(item.TipoMovimientoStockEntrada, this))
                    {
                        item.TipoMovimientoStockEntrada = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TiposDocumentosEntrada", item);
                    }
                }
            }
        }
    
        #endregion

        #region Utils

        /// <summary>
        /// A positive ID is truncated to int and used as the hash; for example, ID 42 gives 42.
        /// Otherwise the hash is based on object identity. The hash therefore changes when a key is
        /// first assigned, so an unsaved entity should not be kept in a hash-based set across that
        /// assignment.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
                return (int)this.ID;
            else
                return base.GetHashCode();
        }

        #endregion

        #region Extensions

        /// <summary>
        /// Typed view over tSigno. Reading casts the stored integer to Signo, and writing goes
        /// through the internal tSigno setter, so it is tracked and notified like any scalar.
        /// </summary>
        public Signo Signo
        {
            get { return (Signo)tSigno; }
            set { tSigno = (int)value; }
        }

        #endregion

        #region Entity Extension

        /// <summary>
        /// InternoSistema already defaults to false, so that assignment changes nothing.
        /// RequiereDocumento switching to true runs its setter, which creates the tracker, records
        /// false as the original and goes through OnPropertyChanged.
        /// </summary>
        public TipoMovimientoStock()
        {
            InternoSistema = false;
            RequiereDocumento = true;
        }

        /// <summary>
        /// Valida una entidad y emite una excepcion en caso de tener un valor no valido.
        /// </summary>
        public void Validate()
        {
            // The trimmed values are written back through the setters, so trimming that changes a
            // value is tracked and notified. Nombre is checked first, so when both are blank the
            // exception names Nombre.
            this.Nombre = this.Nombre.TrimOrEmpty();
            this.Codigo = this.Codigo.TrimOrEmpty();

            if (String.IsNullOrEmpty(this.Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");
            if (String.IsNullOrEmpty(this.Codigo))
                throw new InvalidPropertyValueException(this, "Codigo");
        }

        /// <summary>
        /// Devuelve la lista de combinacion de columnas que definen valores unicos.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // Two separate single-column constraints: Codigo must be unique on its own and Nombre
            // on its own, not as a combined pair.
            var result = new List<UniqueConstraint>();
            result.Add(new UniqueConstraint<TipoMovimientoStock>(
                null, x => x.Codigo));
            result.Add(new UniqueConstraint<TipoMovimientoStock>(
                null, x => x.Nombre));
            return result;
        }

        /// <summary>
        /// Equality is delegated to the shared entity comparison, while GetHashCode above uses the
        /// ID.
        /// </summary>
        public override bool Equals(object o)
        {
            return STEntityExtensions.IsEntityEqual(this, o);
        }

        /// <summary>
        /// Null parts concatenate as empty text; for example, Codigo "A1" with Nombre "Ajuste"
        /// gives "A1 - Ajuste", and a null Codigo gives " - Ajuste".
        /// </summary>
        public override string ToString()
        {
            return Codigo + " - " + Nombre;
        }

        #endregion
    }
}

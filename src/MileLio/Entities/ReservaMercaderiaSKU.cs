/*
 * Holds a quantity row that links by foreign keys to a ReservaMercaderia and a SKUEmpresa, and
 * optionally to a UnidadFisica and a RemitoLinea, and tracks its own edits. Every scalar setter
 * records the old value in the ObjectChangeTracker and then calls OnPropertyChanged, which moves
 * any state other than Added or Deleted to Modified. Navigation setters call a Fixup method. It
 * moves this object between the related entities' collections, copies the related key into the
 * foreign key and records the previous reference as an original value. Foreign-key setters work
 * the other way: they drop a navigation reference whose key no longer matches. While data contract
 * deserialization runs, IsDeserializing turns off both kinds of fixup, so the graph is rebuilt
 * exactly as it was serialized.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using MileLio.Commons.Interfaces;
namespace MileLio.Entities
{
    [KnownType(typeof(RemitoLinea))]
    [KnownType(typeof(ReservaMercaderia))]
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(UnidadFisica))]
    [DataContract(IsReference = true)]
    public class ReservaMercaderiaSKU : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Primitive Properties

        /// <summary>
        /// ID reads the same field as IDReservaMercaderiaSKU but has no setter, so the key can only
        /// change through IDReservaMercaderiaSKU and its tracking check.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDReservaMercaderiaSKU; }
        }

        /// <summary>
        /// This static property and the instance one below return the same key name. Both must
        /// match the actual key property name, IDReservaMercaderiaSKU.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDReservaMercaderiaSKU"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDReservaMercaderiaSKU"; }
        }

        /// <summary>
        /// Both this and the instance version return true, which matches the single long key column
        /// declared below.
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
        public long IDReservaMercaderiaSKU
        {
            get { return _iDReservaMercaderiaSKU; }
            set
            {
                // The setter acts only on a real change, so assigning the current key again never
                // throws, even on a tracked entity.
                if (_iDReservaMercaderiaSKU != value)
                {
                    // Key edits are allowed only before tracking is enabled or while the entity is
                    // Added. For example, changing the key of a tracked Unchanged row throws
                    // before the field is touched.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDReservaMercaderiaSKU' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDReservaMercaderiaSKU = value;
                    OnPropertyChanged("IDReservaMercaderiaSKU");
                }
            }
        }
        private long _iDReservaMercaderiaSKU;

        [DataMember]
        public long IDReservaMercaderia
        {
            get { return _iDReservaMercaderia; }
            set
            {
                if (_iDReservaMercaderia != value)
                {
                    // The old value is recorded first, so the tracker keeps the pre-change key
                    // before the nulling below can run further setters.
                    ChangeTracker.RecordOriginalValue("IDReservaMercaderia", _iDReservaMercaderia);
                    // During deserialization the navigation field may hold a partly built object,
                    // so its key is not compared then.
                    if (!IsDeserializing)
                    {
                        // A ReservaMercaderia with a different key is dropped. Its fixup removes
                        // this row from that entity's SKUs but leaves the foreign key alone, and
                        // the assignment below stores the new key.
                        if (ReservaMercaderia != null && ReservaMercaderia.IDReservaMercaderia != value)
                        {
                            ReservaMercaderia = null;
                        }
                    }
                    _iDReservaMercaderia = value;
                    OnPropertyChanged("IDReservaMercaderia");
                }
            }
        }
        private long _iDReservaMercaderia;

        [DataMember]
        public double Cantidad
        {
            get { return _cantidad; }
            set
            {
                // The comparison is exact: 2.0 to 2.0 does nothing, while 2.0 to 2.0000001 records
                // the old value and marks the entity Modified.
                if (_cantidad != value)
                {
                    ChangeTracker.RecordOriginalValue("Cantidad", _cantidad);
                    _cantidad = value;
                    OnPropertyChanged("Cantidad");
                }
            }
        }
        private double _cantidad;

        [DataMember]
        public long IDSKUEmpresa
        {
            get { return _iDSKUEmpresa; }
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
                    if (!IsDeserializing)
                    {
                        // This works the same way as IDReservaMercaderia: a SKUEmpresa whose key
                        // no longer matches is detached, and its fixup leaves the foreign key for
                        // the assignment below.
                        if (SKUEmpresa != null && SKUEmpresa.IDSKUEmpresa != value)
                        {
                            SKUEmpresa = null;
                        }
                    }
                    _iDSKUEmpresa = value;
                    OnPropertyChanged("IDSKUEmpresa");
                }
            }
        }
        private long _iDSKUEmpresa;

        [DataMember]
        public Nullable<long> IDUnidadFisica
        {
            get { return _iDUnidadFisica; }
            set
            {
                // With nullable values, null to 7 and 7 to null both count as changes; null to
                // null does not.
                if (_iDUnidadFisica != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUnidadFisica", _iDUnidadFisica);
                    if (!IsDeserializing)
                    {
                        // Nulling UnidadFisica runs FixupUnidadFisica without skipKeys, and that
                        // sets IDUnidadFisica to null through a nested call to this setter. The
                        // assignment that follows then stores the requested value.
                        if (UnidadFisica != null && UnidadFisica.IDUnidadFisica != value)
                        {
                            UnidadFisica = null;
                        }
                    }
                    _iDUnidadFisica = value;
                    OnPropertyChanged("IDUnidadFisica");
                }
            }
        }
        private Nullable<long> _iDUnidadFisica;

        [DataMember]
        public Nullable<long> IDRemitoLinea
        {
            get { return _iDRemitoLinea; }
            set
            {
                if (_iDRemitoLinea != value)
                {
                    ChangeTracker.RecordOriginalValue("IDRemitoLinea", _iDRemitoLinea);
                    if (!IsDeserializing)
                    {
                        // Trace: IDRemitoLinea goes from 3 to 5 while RemitoLinea has key 3. The
                        // value 3 is recorded, RemitoLinea becomes null, FixupRemitoLinea sets the
                        // key to null through a nested call, and the outer assignment finally
                        // leaves it at 5.
                        if (RemitoLinea != null && RemitoLinea.IDRemitoLinea != value)
                        {
                            RemitoLinea = null;
                        }
                    }
                    _iDRemitoLinea = value;
                    OnPropertyChanged("IDRemitoLinea");
                }
            }
        }
        private Nullable<long> _iDRemitoLinea;

        /// <summary>
        /// The audit values use the same record-then-notify pattern as the other scalars. Nothing
        /// in this class fills them in.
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

        /// <summary>
        /// Dato1 through Dato6 have no logic beyond the shared record-and-notify setter.
        /// </summary>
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
        public String Dato4
        {
            get { return _dato4; }
            set
            {
                // String inequality compares contents, so assigning an equal string held in a
                // different instance is not a change.
                if (_dato4 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato4", _dato4);
                    _dato4 = value;
                    OnPropertyChanged("Dato4");
                }
            }
        }
        private String _dato4;

        [DataMember]
        public String Dato5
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
        private String _dato5;

        [DataMember]
        public String Dato6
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
        private String _dato6;

        [DataMember]
        public Byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Byte arrays compare by reference here, so a new array with identical bytes still
                // records the old array and marks the entity Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private Byte[] _rowVersion;

        #endregion
    
        #region Navigation Properties

        [DataMember]
        public RemitoLinea RemitoLinea
        {
            get { return _remitoLinea; }
            set
            {
                // The comparison is by reference, so replacing the related object with another
                // instance that has the same key still counts as a change and runs the fixup.
                if (!ReferenceEquals(_remitoLinea, value))
                {
                    // With ManualPropertySet on, only the field changes. No previous value is
                    // kept, the fixup and notification are skipped, and neither the collections
                    // nor the foreign key are updated.
                    var previousValue = !ChangeTracker.ManualPropertySet
                        ? _remitoLinea
                        : null;
                    _remitoLinea = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupRemitoLinea(previousValue);
                        OnNavigationPropertyChanged("RemitoLinea");
                    }
                }
            }
        }
        private RemitoLinea _remitoLinea;
    
        [DataMember]
        public ReservaMercaderia ReservaMercaderia
        {
            get { return _reservaMercaderia; }
            set
            {
                if (!ReferenceEquals(_reservaMercaderia, value))
                {
                    var previousValue = !ChangeTracker.ManualPropertySet
                        ? _reservaMercaderia
                        : null;
                    _reservaMercaderia = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupReservaMercaderia(previousValue);
                        OnNavigationPropertyChanged("ReservaMercaderia");
                    }
                }
            }
        }
        private ReservaMercaderia _reservaMercaderia;
    
        [DataMember]
        public SKUEmpresa SKUEmpresa
        {
            get { return _sKUEmpresa; }
            set
            {
                if (!ReferenceEquals(_sKUEmpresa, value))
                {
                    var previousValue = !ChangeTracker.ManualPropertySet
                        ? _sKUEmpresa
                        : null;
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
                    var previousValue = !ChangeTracker.ManualPropertySet
                        ? _unidadFisica
                        : null;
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

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted keep their state, so a scalar edit never turns a new or deleted row
        /// into a merely modified one.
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
        /// This method only notifies. Any state change from a navigation edit comes from the
        /// foreign-key setter that the fixup calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Listeners subscribe through the interface, and OnPropertyChanged raises the private
        /// event behind it.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created and subscribed on first access, so setters that read
            // ChangeTracker always have one to record into.
            get
            {
                if(_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler moves from the old tracker to the new one, so a replaced tracker no
                // longer clears this entity's navigation properties.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Entering Deleted clears all four references, which removes this row from every
            // related entity's collection.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Only the principal's move to Deleted has an effect; its other state changes are
            // ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        
        /// <summary>
        /// This is set only by the two serialization callbacks. While it is true, the foreign-key
        /// setters keep their navigation references and every Fixup method returns at once.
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
            // Tracking is switched on after each deserialization, so later edits are recorded even
            // if the serialized tracker had it off.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Each assignment runs its setter and fixup. IDRemitoLinea and IDUnidadFisica are nulled,
        /// while IDReservaMercaderia and IDSKUEmpresa keep their values because those fixups never
        /// clear keys.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            RemitoLinea = null;
            ReservaMercaderia = null;
            SKUEmpresa = null;
            UnidadFisica = null;
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// skipKeys matters only when the new reference is null: if it is true, IDRemitoLinea keeps
        /// its current value.
        /// </summary>
        private void FixupRemitoLinea(RemitoLinea previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            // The row is removed from the old RemitoLinea first, so it never sits in two
            // ReservasMercaderiaSKUs collections at once.
            if (previousValue != null && previousValue.ReservasMercaderiaSKUs.Contains(this))
            {
                previousValue.ReservasMercaderiaSKUs.Remove(this);
            }

            if (RemitoLinea != null)
            {
                // The Contains check prevents a duplicate entry when the other side has already
                // added this row.
                if (!RemitoLinea.ReservasMercaderiaSKUs.Contains(this))
                {
                    RemitoLinea.ReservasMercaderiaSKUs.Add(this);
                }
                // The key is set through IDRemitoLinea. Its navigation check passes because the
                // keys now match, so the reference just assigned is kept.
                IDRemitoLinea = RemitoLinea.IDRemitoLinea;
            }
            else if (!skipKeys)
            {
                IDRemitoLinea = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to its recorded original removes the entry; any other
                // change records the previous reference. For example, A to B records A, and B back
                // to A removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("RemitoLinea")
                    && (ChangeTracker.OriginalValues["RemitoLinea"] == RemitoLinea))
                {
                    ChangeTracker.OriginalValues.Remove("RemitoLinea");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("RemitoLinea", previousValue);
                }
                // A newly linked entity that is not tracking yet is started, so edits made through
                // the graph are recorded on it too.
                if (RemitoLinea != null && !RemitoLinea.ChangeTracker.ChangeTrackingEnabled)
                {
                    RemitoLinea.StartTracking();
                }
            }
        }
    
        private void FixupReservaMercaderia(ReservaMercaderia previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.SKUs.Contains(this))
            {
                previousValue.SKUs.Remove(this);
            }

            // Unlike the optional links, clearing ReservaMercaderia leaves IDReservaMercaderia at
            // its last value, because that key is a non-nullable long.
            if (ReservaMercaderia != null)
            {
                if (!ReservaMercaderia.SKUs.Contains(this))
                {
                    ReservaMercaderia.SKUs.Add(this);
                }
                IDReservaMercaderia = ReservaMercaderia.IDReservaMercaderia;
            } 

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ReservaMercaderia")
                    && (ChangeTracker.OriginalValues["ReservaMercaderia"] == ReservaMercaderia))
                {
                    ChangeTracker.OriginalValues.Remove("ReservaMercaderia");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ReservaMercaderia", previousValue);
                }
                if (ReservaMercaderia != null && !ReservaMercaderia.ChangeTracker.ChangeTrackingEnabled)
                {
                    ReservaMercaderia.StartTracking();
                }
            }
        }
    
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.ReservasMercaderia.Contains(this))
            {
                previousValue.ReservasMercaderia.Remove(this);
            }

            // As with ReservaMercaderia, a null SKUEmpresa only detaches the row, and IDSKUEmpresa
            // keeps its last value.
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.ReservasMercaderia.Contains(this))
                {
                    SKUEmpresa.ReservasMercaderia.Add(this);
                }
                IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
            } 

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa")
                    && (ChangeTracker.OriginalValues["SKUEmpresa"] == SKUEmpresa))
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
        /// This mirrors FixupRemitoLinea. A null UnidadFisica nulls IDUnidadFisica unless skipKeys
        /// is true.
        /// </summary>
        private void FixupUnidadFisica(UnidadFisica previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.ReservasMercaderiasSKUs.Contains(this))
            {
                previousValue.ReservasMercaderiasSKUs.Remove(this);
            }

            if (UnidadFisica != null)
            {
                if (!UnidadFisica.ReservasMercaderiasSKUs.Contains(this))
                {
                    UnidadFisica.ReservasMercaderiasSKUs.Add(this);
                }
                IDUnidadFisica = UnidadFisica.IDUnidadFisica;
            }
            else if (!skipKeys)
            {
                IDUnidadFisica = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadFisica")
                    && (ChangeTracker.OriginalValues["UnidadFisica"] == UnidadFisica))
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

        #endregion
        public override int GetHashCode()
        {
            #region SharpLite.CodeGen
            // A positive ID gives the ID itself: 42 gives 42. The cast keeps only the low 32 bits,
            // so 4294967338 also gives 42.
            if (ID>0) // Handle transient objects that don't have an ID yet
            {
                return (int)ID;
            }
            // An ID of zero or less falls back to the reference-based hash, so the result depends
            // on whether the key has been assigned yet.
            return base.GetHashCode();
            #endregion
        }
    }
}

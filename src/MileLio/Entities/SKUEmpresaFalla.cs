/*
 * Joins one FallaMercaderia to one SKUEmpresa under a composite key (IDFallaMercaderia,
 * IDSKUEmpresa), with a quantity, audit fields, six free data values and a row version, and tracks
 * its own changes in an ObjectChangeTracker. Scalar setters compare old and new values, pass the
 * old one to ChangeTracker.RecordOriginalValue, and call OnPropertyChanged, which marks the entity
 * Modified unless it is Added or Deleted. The navigation setters call the Fixup methods, which
 * keep the parents' inverse collections (FallasSKUsEmpresa, Fallas) and this entity's key fields
 * in step and record the previous reference. While deserializing, IsDeserializing suppresses
 * fixups and reference clearing, and tracking is switched on once deserialization ends. Equality
 * and hashing use only the two key values.
 */
namespace MileLio.Entities {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using MileLio.Commons.Exceptions;
    using MileLio.Commons.Interfaces;


    /// <summary>
    /// IsReference=true makes the data-contract serializer preserve object identity, which lets the
    /// cycle between this entity and its parents' collections serialize. The KnownType entries let
    /// it accept the two related entity types.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [KnownType(typeof(FallaMercaderia))]
    [KnownType(typeof(SKUEmpresa))]
    public class SKUEmpresaFalla : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity {

        #region Primitive Properties
    
        /// <summary>
        /// Reading this property always throws because the key is composite. It is kept out of
        /// serialization, because a serializer reading it would hit that exception.
        /// </summary>
        [IgnoreDataMemberAttribute()]
        public global::System.Int64 ID {
            get {
                throw new ErrorDeProgramacionException("La entidad 'SKUEmpresaFalla' tiene una clave compuesta, y por lo tanto no se puede llamar a la propiedad 'ID'");
            }
        }
        /// <summary>
        /// Both flags always return false, so callers can learn that the key is composite without
        /// touching ID or IDPropertyName, which throw.
        /// </summary>
        [DataMemberAttribute()]
        public static bool StaticHasOnePropertyID { get { return false; } }
        public bool HasOnePropertyID { get { return false; } }
        public string IDPropertyName { get { throw new ErrorDeProgramacionException("La entidad 'SKUEmpresaFalla' tiene una clave compuesta, y por lo tanto no se puede llamar a 'IDPropertyName'"); } }

    
        [DataMemberAttribute()]
        public global::System.Double Cantidad
        {
            get
            {
                return _cantidad;
            }
            set
            {
                // Values are compared first, so assigning an equal value neither records an
                // original value nor marks the entity Modified. A NaN never equals itself, so
                // assigning NaN again still counts as a change.
                if (_cantidad != value)
                {
                    ChangeTracker.RecordOriginalValue("Cantidad", _cantidad);
                    _cantidad = value;
                    OnPropertyChanged("Cantidad");
                }
            }
        }
        private global::System.Double _cantidad;
    
        [DataMemberAttribute()]
        public global::System.Int64 IDFallaMercaderia
        {
            get
            {
                return _iDFallaMercaderia;
            }
            set
            {
                if (_iDFallaMercaderia != value)
                {
                    // Key values can change only while tracking is off or the entity is Added.
                    // Otherwise the setter throws before storing anything. Unlike non-key scalars,
                    // no original value is recorded here.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDFallaMercaderia' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // If the loaded parent's IDFallaSKU no longer matches the new key, the
                    // reference is set to null, whose setter removes this entity from that
                    // parent's collection. During deserialization this step is skipped, so
                    // restoring members in any order cannot drop a reference that the stream
                    // supplies.
                    if (!IsDeserializing && this.FallaMercaderia != null && this.FallaMercaderia.IDFallaSKU != value)
                    {
                        this.FallaMercaderia = null;
                    }
                    _iDFallaMercaderia = value;
                    OnPropertyChanged("IDFallaMercaderia");
                }
            }
        }
        private global::System.Int64 _iDFallaMercaderia;
    
        [DataMemberAttribute()]
        public global::System.Int64 IDSKUEmpresa
        {
            get
            {
                return _iDSKUEmpresa;
            }
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDSKUEmpresa' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Same rule as IDFallaMercaderia. A loaded SKUEmpresa whose IDSKUEmpresa
                    // differs from the new value is detached through the navigation setter.
                    if (!IsDeserializing && this.SKUEmpresa != null && this.SKUEmpresa.IDSKUEmpresa != value)
                    {
                        this.SKUEmpresa = null;
                    }
                    _iDSKUEmpresa = value;
                    OnPropertyChanged("IDSKUEmpresa");
                }
            }
        }
        private global::System.Int64 _iDSKUEmpresa;
    
        [DataMemberAttribute()]
        public global::System.Int64 UsrCreacion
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
        private global::System.Int64 _usrCreacion;
    
        [DataMemberAttribute()]
        public global::System.DateTime FechaCreacion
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
        private global::System.DateTime _fechaCreacion;
    
        /// <summary>
        /// Nullable comparisons are lifted: null to null is no change, while null to a value, or a
        /// value to null, is recorded and marks the entity Modified.
        /// </summary>
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int64> UsrModificacion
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
        private Nullable<global::System.Int64> _usrModificacion;
    
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> FechaModificacion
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
        private Nullable<global::System.DateTime> _fechaModificacion;
    
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Double> Dato1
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
        private Nullable<global::System.Double> _dato1;
    
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Double> Dato2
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
        private Nullable<global::System.Double> _dato2;
    
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Double> Dato3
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
        private Nullable<global::System.Double> _dato3;
    
        [DataMemberAttribute()]
        public global::System.String Dato4
        {
            get
            {
                return _dato4;
            }
            set
            {
                // String inequality compares contents, so assigning a different string instance
                // with the same text is not treated as a change.
                if (_dato4 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato4", _dato4);
                    _dato4 = value;
                    OnPropertyChanged("Dato4");
                }
            }
        }
        private global::System.String _dato4;
    
        [DataMemberAttribute()]
        public global::System.String Dato5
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
        private global::System.String _dato5;
    
        [DataMemberAttribute()]
        public global::System.String Dato6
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
        private global::System.String _dato6;
    
        [DataMemberAttribute()]
        public global::System.Byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Array inequality compares references, so assigning a new byte array with
                // identical contents still records the old array and marks the entity Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private global::System.Byte[] _rowVersion;

        #endregion

        #region Navigation Properties
    
        [DataMemberAttribute()]
        public FallaMercaderia FallaMercaderia
        {
            get
            {
                return _fallaMercaderia;
            }
            set
            {
                // Only a different instance triggers any work. Reassigning the same parent object
                // does nothing, even if its key has changed.
                if (!ReferenceEquals(_fallaMercaderia, value))
                {
                    // Once tracked and not Added, the entity may take a new non-null parent only
                    // if the parent's IDFallaSKU already equals IDFallaMercaderia. Assigning null
                    // is always allowed. When ManualPropertySet is true, this check is skipped.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && this.IDFallaMercaderia != value.IDFallaSKU)
                        throw new System.InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");

                    // With ManualPropertySet true, only the field is stored: no inverse collection
                    // update, no key copy, no original value and no notification.
                    FallaMercaderia previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                        previousValue = _fallaMercaderia;

                    _fallaMercaderia = value;

                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs before the notification, so PropertyChanged handlers already
                        // see the updated key and parent collection.
                        FixupFallaMercaderia(previousValue);
                        OnNavigationPropertyChanged("FallaMercaderia");
                    }
                }
            }
        }
        private FallaMercaderia _fallaMercaderia;


        [DataMemberAttribute()]
        public SKUEmpresa SKUEmpresa
        {
            get
            {
                return _sKUEmpresa;
            }
            set
            {
                if (!ReferenceEquals(_sKUEmpresa, value))
                {
                    // Same identifying-relationship rule as FallaMercaderia, checked against the
                    // new SKUEmpresa's IDSKUEmpresa.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && this.IDSKUEmpresa != value.IDSKUEmpresa)
                        throw new System.InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");

                    SKUEmpresa previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                        previousValue = _sKUEmpresa;

                    _sKUEmpresa = value;

                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs before the notification, as in FallaMercaderia.
                        FixupSKUEmpresa(previousValue);
                        OnNavigationPropertyChanged("SKUEmpresa");
                    }
                }
            }
        }
        private SKUEmpresa _sKUEmpresa;

        #endregion
        /// <summary>
        /// Added and Deleted states are left untouched, so a pending insert or delete is not turned
        /// into an update. For example, editing Cantidad on an Unchanged entity makes it Modified,
        /// but on an Added one it stays Added.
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
        /// Navigation changes do not set Modified. They are captured as original values by the
        /// Fixup methods instead.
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
        /// The event is implemented explicitly, so subscribers must go through the
        /// INotifyPropertyChanged interface to attach.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion
        #region Change Tracking
    
        /// <summary>
        /// The ChangeTracker contains all of the data and logic used
        /// to track changes to this object.
        /// </summary>
        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // A tracker is created lazily on first access, so any setter call creates one and
                // hooks HandleObjectStateChanging.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Detaching from the old tracker and attaching to the new one means only the
                // current tracker's state changes reach HandleObjectStateChanging. A tracker
                // assigned by the serializer also gets the handler.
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
        /// Handle the object state changing notification sent by the ChangeTracker
        /// property. Clears the navigation properties when this object is deleted.
        /// </summary>
        /// <param name="sender">The sender of the notification</param>
        /// <param name="e">Event args used to send the EntityState</param>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // On a move to Deleted, both references are nulled. Through the Fixup methods this
            // also removes the entity from both parents' collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Marks this object as deleted when the notified state is Deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // When attached to another object's ObjectStateChanging event, this carries that
            // object's move to Deleted over to this entity.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. The Fixup methods
        /// and the key setters read it to skip relationship work while members are being restored.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [global::System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        [global::System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is enabled once the object is complete, so edits after deserialization are
            // recorded and not the restoration itself.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        /// <summary>
        /// Clear all non-primitive properties (unidirectional reference properties and collection properties)
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Each assignment goes through its setter, so the identifying-relationship check
            // passes (the value is null) and each Fixup detaches this entity from its former
            // parent.
            this.FallaMercaderia = null;
            this.SKUEmpresa = null;
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Fixup order is: remove from the old parent, add to the new parent, copy the parent's
        /// key, then reconcile the original value.
        /// </summary>
        private void FixupFallaMercaderia(FallaMercaderia previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Removing from the old parent's collection keeps it from still listing this entity
            // after the reference has moved.
            if (previousValue != null && previousValue.FallasSKUsEmpresa.Contains(this))
            {
                previousValue.FallasSKUsEmpresa.Remove(this);
            }
    
            if (FallaMercaderia != null)
            {
                if (!FallaMercaderia.FallasSKUsEmpresa.Contains(this))
                {
                    FallaMercaderia.FallasSKUsEmpresa.Add(this);
                }
                // Copying the key goes through the IDFallaMercaderia setter. For a tracked,
                // non-Added entity, the navigation setter has already required the keys to match,
                // so this assignment is a no-op and cannot throw.
                IDFallaMercaderia = FallaMercaderia.IDFallaSKU;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference is the one first recorded as original, the change has been
                // undone and the entry is dropped. For example, A to B records A, and going back
                // from B to A finds A and removes the record.
                if (ChangeTracker.OriginalValues.ContainsKey("FallaMercaderia")
                    && ChangeTracker.OriginalValues["FallaMercaderia"] == FallaMercaderia)
                {
                    ChangeTracker.OriginalValues.Remove("FallaMercaderia");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FallaMercaderia", previousValue);
                }
                // A newly attached parent that is not yet tracked starts tracking, so its own
                // later edits are recorded too.
                if (FallaMercaderia != null && !FallaMercaderia.ChangeTracker.ChangeTrackingEnabled)
                {
                    FallaMercaderia.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupFallaMercaderia, using SKUEmpresa.Fallas and IDSKUEmpresa.
        /// </summary>
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fallas.Contains(this))
            {
                previousValue.Fallas.Remove(this);
            }
    
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.Fallas.Contains(this))
                {
                    SKUEmpresa.Fallas.Add(this);
                }
                // The IDSKUEmpresa setter is a no-op here for tracked, non-Added entities, for the
                // same reason as in FixupFallaMercaderia.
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

        public override int GetHashCode()
        {
            // XOR of both keys agrees with Equals: equal keys give equal hashes. Different pairs
            // may collide, such as (3,5) and (5,3), which Equals still tells apart.
            return IDSKUEmpresa.GetHashCode() ^ IDFallaMercaderia.GetHashCode();
        }

        #endregion
    
        #region Verificaciones de integridad
    
        void ISTEntity.Validate()
        {
            // A zero key passes if the parent object is set, because Fixup copies the key from it.
            // Only a zero key with no parent fails. The FallaMercaderia check runs first, so when
            // both are missing, that property is the one reported.
            if (IDFallaMercaderia == 0 && FallaMercaderia == null)
            {
                throw new MileLio.Commons.Exceptions.Validation.InvalidPropertyValueException(this, "FallaMercaderia");
            }
            if (IDSKUEmpresa == 0 && SKUEmpresa == null)
            {
                throw new MileLio.Commons.Exceptions.Validation.InvalidPropertyValueException(this, "SKUEmpresa");
            }
        }
    
        List<global::MileLio.Commons.Utils.UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            // Returns null rather than an empty list, so callers receive no unique-key constraints
            // for this entity.
            return null;
        }

        #endregion
        public override bool Equals(object o)
        {
            SKUEmpresaFalla falla = o as SKUEmpresaFalla;
            if (falla == null)
                return false;
            // Only the two keys are compared. Quantity, audit fields and data values do not affect
            // equality, and two unsaved instances with both keys still 0 compare equal.
            return this.IDSKUEmpresa == falla.IDSKUEmpresa && this.IDFallaMercaderia == falla.IDFallaMercaderia;
        }
        public override string ToString()
        {
            // When FallaMercaderia, SKUEmpresa or its CodigoInterno is not loaded, the ID is shown instead.
            string falla = this.FallaMercaderia != null ? this.FallaMercaderia.Falla + "" : this.IDFallaMercaderia.ToString();
            // Appending an empty string turns a null Falla or CodigoBarras into an empty string
            // instead of throwing. With nothing loaded, keys 12 and 40 give "12 - 40".
            string sku = this.SKUEmpresa != null && this.SKUEmpresa.CodigoInterno != null ? this.SKUEmpresa.CodigoInterno.CodigoBarras + "" : this.IDSKUEmpresa.ToString();
            return falla + " - " + sku;
        }
    }

}

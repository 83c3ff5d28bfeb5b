/*
 * Stock summary entity keyed by the pair IDSKUEmpresa and IDSucursal; the single-key members ID
 * and IDPropertyName throw instead of returning a value. Both key properties belong to identifying
 * relationships. While tracked and not Added, neither the keys nor the principal references may
 * change to a different key, and each navigation setter checks this before its fixup. Each Fixup
 * method keeps the principal's ResumenesStockActual collection, the key and the recorded original
 * reference consistent. IsDeserializing suppresses that work during deserialization, after which
 * tracking is switched on. CantActual is the only non-key value and the only change that moves the
 * entity to Modified.
 */
namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using MileLio.Commons;
    using MileLio.Commons.Exceptions;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;
    
    [DataContract(IsReference=true)]
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(Sucursal))]
    public partial class ResumenStockActual : IObjectWithChangeTracker, INotifyPropertyChanged, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Excluded from serialization because reading it always throws. Callers must check
        /// HasOnePropertyID first.
        /// </summary>
        [IgnoreDataMember]
        public long ID
        {
            get
            {
                throw new ErrorDeProgramacionException("La entidad 'ResumenStockActual' tiene una clave compuesta, y por lo tanto no se puede llamar a la propiedad 'ID'");
            }
        }
    
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// False signals callers to use the composite key instead of ID or IDPropertyName.
        /// </summary>
        public bool HasOnePropertyID
        {
            get
            {
                return false;
            }
        }
        public string IDPropertyName
        { 
            get
            {
                throw new ErrorDeProgramacionException("La entidad 'ResumenStockActual' tiene una clave compuesta, y por lo tanto no se puede llamar a 'IDPropertyName'");
            }
        }
    
        [DataMember]
        public long IDSKUEmpresa
        {
            get
            {
                return _iDSKUEmpresa;
            }
            // Key setter: it records no original value and refuses any change while tracked
            // outside the Added state.
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDSKUEmpresa' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // During deserialization the navigation reference is not cleared, so a
                    // principal read earlier survives the key arriving.
                    if (!IsDeserializing)
                    {
                        // A loaded principal with a different key is detached. Example: SKUEmpresa
                        // with key 4, then IDSKUEmpresa = 9 on an Added entity, so SKUEmpresa
                        // becomes null and this entity leaves SKU 4's ResumenesStockActual.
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
        public double CantActual
        {
            get
            {
                return _cantActual;
            }
            set
            {
                // Changes here move an Unchanged summary to Modified, and the previous quantity is
                // kept in the tracker.
                if (_cantActual != value)
                {
                    ChangeTracker.RecordOriginalValue("CantActual", _cantActual);
                    _cantActual = value;
                    OnPropertyChanged("CantActual");
                }
            }
        }
        private double _cantActual;
    
        [DataMember]
        public long IDSucursal
        {
            get
            {
                return _iDSucursal;
            }
            set
            {
                if (_iDSucursal != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDSucursal' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    if (!IsDeserializing)
                    {
                        if (Sucursal != null && Sucursal.IDSucursal != value)
                        {
                            Sucursal = null;
                        }
                    }
                    _iDSucursal = value;
                    OnPropertyChanged("IDSucursal");
                }
            }
        }
        private long _iDSucursal;

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public SKUEmpresa SKUEmpresa
        {
            get
            {
                return _sKUEmpresa;
            }
            // Compares by reference, so reassigning the same instance does nothing.
            set
            {
                if (!ReferenceEquals(_sKUEmpresa, value))
                {
                    // Identifying relationship: a tracked, non-Added summary may only be given a
                    // principal with its current key. Example: Unchanged with IDSKUEmpresa 5:
                    // assigning SKU 5 passes, assigning SKU 7 throws. Null always passes, which
                    // lets ClearNavigationProperties run on delete. The check also ensures that
                    // the key sync in the fixup can never reach the throwing path of the key
                    // setter.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && IDSKUEmpresa != value.IDSKUEmpresa)
                    {
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    // With ManualPropertySet the check is skipped and only the field is written:
                    // no fixup, no notification and no original-value record.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _sKUEmpresa;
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
        public Sucursal Sucursal
        {
            get
            {
                return _sucursal;
            }
            set
            {
                if (!ReferenceEquals(_sucursal, value))
                {
                    // Same identifying rule for the branch. Example: Unchanged with IDSucursal 2:
                    // assigning branch 2 is allowed, branch 3 throws.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && IDSucursal != value.IDSucursal)
                    {
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _sucursal;
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
        private Sucursal _sucursal;

        #endregion
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Added and Deleted are preserved; any other state becomes Modified. Raised by the scalar
        /// setters, including key changes made while Added.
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
        /// Leaves State untouched; a reference change alters state only if the fixup has to rewrite
        /// a key.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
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
        private event PropertyChangedEventHandler _propertyChanged;
        #endregion
    
        #region ChangeTracking
    
        #region ChangeTrackingMembers
        /// <summary>
        /// Created lazily and subscribed to its own state changes, so a move to Deleted clears both
        /// references.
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
            // Unsubscribes from the replaced tracker before attaching to the new one, so only the
            // current tracker calls back into this entity.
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
    
        #endregion
        #region ChangeTrackingMethods
    
        /// <summary>
        /// Clearing both references on delete takes the summary out of both principals' collections
        /// and records them as original values.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// For subscribing to a principal's tracker: when that principal becomes Deleted, this
        /// summary is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Set only between the deserializing and deserialized callbacks. Fixup methods return at
        /// once and key setters leave the references untouched.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is lowered before tracking starts, so later edits get full fixup and
            // recording.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Both go through their setters; null passes the identifying check, so this also works on
        /// tracked, non-Added entities.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            SKUEmpresa = null;
            Sucursal = null;
        }

        #endregion

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Runs after the SKUEmpresa field has changed. It moves this entity between principal
        /// collections, syncs the key and updates the tracker.
        /// </summary>
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Removal from the old principal comes first, so the summary is never listed under two
            // SKUs.
            if (previousValue != null && previousValue.ResumenesStockActual.Contains(this))
            {
                previousValue.ResumenesStockActual.Remove(this);
            }
    
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.ResumenesStockActual.Contains(this))
                {
                    SKUEmpresa.ResumenesStockActual.Add(this);
                }
                // Runs through the key setter. Outside Added the setter's check already guaranteed
                // equal keys, so this assignment happens only when it is permitted.
                if (IDSKUEmpresa != SKUEmpresa.IDSKUEmpresa)
                {
                    IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // An assignment back to the recorded original cancels the pending change;
                // otherwise the previous reference becomes the original.
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa")
                    && (ChangeTracker.OriginalValues["SKUEmpresa"] == (object)SKUEmpresa))
                {
                    ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                }
                // A principal attached while not tracking is started, so its later changes are
                // recorded too.
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    SKUEmpresa.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirror of FixupSKUEmpresa for the branch side: it updates ResumenesStockActual,
        /// IDSucursal and the "Sucursal" original value in the same order.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.ResumenesStockActual.Contains(this))
            {
                previousValue.ResumenesStockActual.Remove(this);
            }
    
            if (Sucursal != null)
            {
                if (!Sucursal.ResumenesStockActual.Contains(this))
                {
                    Sucursal.ResumenesStockActual.Add(this);
                }
                // Reached with differing keys only in the Added state or untracked, because the
                // setter's identifying check rejects it otherwise.
                if (IDSucursal != Sucursal.IDSucursal)
                {
                    IDSucursal = Sucursal.IDSucursal;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && (ChangeTracker.OriginalValues["Sucursal"] == (object)Sucursal))
                {
                    ChangeTracker.OriginalValues.Remove("Sucursal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
                }
                // The newly attached branch is put under tracking if it was not already.
                if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sucursal.StartTracking();
                }
            }
        }

        #endregion
    }
}

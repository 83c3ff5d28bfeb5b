/*
 * A serializable link entity that ties one Empresa to one TerminoPago through their long ids and
 * keeps itself change-tracked. Setting a scalar id records its old value in the
 * ObjectChangeTracker and marks the entity Modified. If a loaded reference disagrees with the new
 * id, that reference is dropped. Setting a navigation reference runs a Fixup method that keeps the
 * other side's collection in step, copies that side's id into the foreign key and records the
 * original reference. Fixups are skipped while deserializing, tracking is switched on once
 * deserialization ends, and moving to Deleted clears both references.
 */
using MileLio.Commons;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
namespace MileLio.Entities
{
	[DataContract(IsReference = true)]
	[KnownType(typeof(Empresa))]
	[KnownType(typeof(TerminoPago))]
	public class TerminoPagoEmpresa: ISTEntity, IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
		, ISTAuditableEntity
	{
		/// <summary>
		/// Single backing field for the key, read by both ID and ID_Termino_Pago_Empresa.
		/// </summary>
		private long _iD_Termino_Pago_Empresa;
		private long _iDTerminoPago;
		private long _iDEmpresa;	
		private Empresa _empresa;
		private TerminoPago _terminoPago;

		void ISTEntity.Validate()
		{
			if (this.Empresa == null) {
				long iDEmpresa = IDEmpresa;

				_ = IDEmpresa!=0;
			}

			if (this.TerminoPago == null) {
				long iDTerminoPago = IDTerminoPago;

				_ = IDTerminoPago!=0;
			}

		}

		List<UniqueConstraint> ISTEntity.GetUniqueKeyProperties ()
		{
			return null;
		}
		/// <summary>
		/// Equality is delegated to STEntityExtensions.IsEntityEqual, and GetHashCode is overridden
		/// further down alongside it.
		/// </summary>
		public override bool Equals(Object o) {
			return STEntityExtensions.IsEntityEqual(this, o);
		}
		/// <summary>
		/// A missing reference contributes an empty string through ?. and concatenation, so with
		/// both unset the result is " - ".
		/// </summary>
		public override string ToString() {
			return this.TerminoPago?.ToString() + " - " + this.Empresa?.ToString();
		}

		public byte[] RowVersion { get;  set; }
		public long UsrCreacion { get;  set; }
		public long? UsrModificacion { get;  set; }
		public DateTime FechaCreacion { get;  set; }
		public DateTime? FechaModificacion { get;  set; }
		/// <summary>
		/// Read-only alias of the key; writes go through ID_Termino_Pago_Empresa.
		/// </summary>
		[DataMember]
		public long ID
		{
			get { return _iD_Termino_Pago_Empresa; }
		}

			/// <summary>
			/// The static and instance forms return the same key property name and both report a
			/// single-property key.
			/// </summary>
			[DataMember]
			public static string StaticIDPropertyName {
			    get { return "ID_Termino_Pago_Empresa"; }
			}

			[DataMember]
			public string IDPropertyName {
			    get { return "ID_Termino_Pago_Empresa"; }
			}

			[DataMember]
			public static bool StaticHasOnePropertyID {
			    get { return true; }
			}
			[DataMember]
			public bool HasOnePropertyID  {
			    get { return true; }
			}
        [DataMember]
        public long ID_Termino_Pago_Empresa
        {
            get
            { return _iD_Termino_Pago_Empresa; }
            set
            {
                // Assigning the current value never throws. A different value is accepted only
                // when tracking is off or the entity is still Added.
                if (_iD_Termino_Pago_Empresa != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ID_Termino_Pago_Empresa' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    
                    _iD_Termino_Pago_Empresa = value;
                    OnPropertyChanged("ID_Termino_Pago_Empresa");
                }
            }
        }
        [DataMember]
        public long IDTerminoPago
        {
            get
            { return _iDTerminoPago; }
            set
            {
                if (_iDTerminoPago != value)
                {
                    // The old id is recorded before being overwritten. If a loaded TerminoPago
                    // carries a different id, it is cleared so the reference and the foreign key
                    // cannot disagree. Clearing it runs FixupTerminoPago, which removes this
                    // entity from that TerminoPago's Empresas.
                    ChangeTracker.RecordOriginalValue("IDTerminoPago", _iDTerminoPago);
                    // Skipped during deserialization, so a reference already read is kept whatever
                    // order the members arrive in.
                    if (!IsDeserializing)
                    {
                        if (TerminoPago != null && TerminoPago.IDTerminoPago != value)
                        {
                            TerminoPago = null;
                        }
                    }
                    _iDTerminoPago = value;
                    OnPropertyChanged("IDTerminoPago");
                }
            }
        }
        [DataMember]
        public long IDEmpresa
        {
            get
            { return _iDEmpresa; }
            set
            {
                if (_iDEmpresa != value)
                {
                    // Same rule as IDTerminoPago: record the old id, then drop a loaded Empresa
                    // whose IDEmpresa differs from the new value.
                    ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
                    if (!IsDeserializing)
                    {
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
        [DataMember]
        public Empresa Empresa
        {
            get { return _empresa; }
            set
            {
                // Reassigning the same instance does nothing. With ManualPropertySet on, only the
                // field changes, with no fixup, original-value record or notification.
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
        [DataMember]
        public TerminoPago TerminoPago
        {
            get { return _terminoPago; }
            set
            {
                // Mirrors the Empresa setter, with FixupTerminoPago keeping TerminoPago.Empresas
                // in step.
                if (!ReferenceEquals(_terminoPago, value))
                {
                    TerminoPago previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _terminoPago;
                    }
                    _terminoPago = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTerminoPago(previousValue);
                        OnNavigationPropertyChanged("TerminoPago");
                    }
                }
            }
        }

    
        #region Change Tracking
    
        /// <summary>
        /// Added and Deleted states are left alone, and any other state becomes Modified before the
        /// event fires.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            _propertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Raises the event without touching state; the fixups record reference changes instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            _propertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Explicit implementation, so handlers are attached through the INotifyPropertyChanged
        /// interface.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // Created lazily on first access and hooked to HandleObjectStateChanging, so a move to
            // Deleted clears the navigation references.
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
                // The old tracker's handler is removed first so it no longer drives this entity.
                // Assigning null is allowed, and the getter then builds a fresh tracker.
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
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Not subscribed in this class. When attached to another object's state event, it calls
        /// MarkAsDeleted on this entity once that object becomes Deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking is enabled only after all members are read, so populating fields during
            // deserialization is not tracked.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
            
    
        /// <summary>
        /// Assigning null goes through the setters, so unless ManualPropertySet is on, each fixup
        /// removes this entity from the related collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Empresa = null;
            TerminoPago = null;
        }
    
        #endregion Change Tracking
    
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Example: moving from Empresa A to B removes this from A.TerminosPagos, adds it to
            // B.TerminosPagos and sets IDEmpresa to B.IDEmpresa. The Contains checks stop
            // duplicate entries.
            if (previousValue != null && previousValue.TerminosPagos.Contains(this))
            {
                previousValue.TerminosPagos.Remove(this);
            }
    
            if (Empresa != null)
            {
                if (!Empresa.TerminosPagos.Contains(this))
                {
                    Empresa.TerminosPagos.Add(this);
                }
    
                // Empresa already holds the new reference here, so the IDEmpresa setter sees
                // matching ids and does not clear it.
                IDEmpresa = Empresa.IDEmpresa;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reverting to the recorded original drops the entry, as if nothing changed.
                // Example: A to B records A, then B back to A finds A stored and removes it.
                // Otherwise the previous reference is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && (ChangeTracker.OriginalValues["Empresa"] == Empresa))
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                // A newly attached related entity is started tracking so its own changes are
                // recorded too.
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Same steps as FixupEmpresa, using TerminoPago.Empresas and IDTerminoPago.
        /// </summary>
        private void FixupTerminoPago(TerminoPago previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Empresas.Contains(this))
            {
                previousValue.Empresas.Remove(this);
            }
    
            if (TerminoPago != null)
            {
                if (!TerminoPago.Empresas.Contains(this))
                {
                    TerminoPago.Empresas.Add(this);
                }
    
                IDTerminoPago = TerminoPago.IDTerminoPago;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TerminoPago")
                    && (ChangeTracker.OriginalValues["TerminoPago"] == TerminoPago))
                {
                    ChangeTracker.OriginalValues.Remove("TerminoPago");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TerminoPago", previousValue);
                }
                if (TerminoPago != null && !TerminoPago.ChangeTracker.ChangeTrackingEnabled)
                {
                    TerminoPago.StartTracking();
                }
            }
        }
        public override int GetHashCode()
        {
            // A positive ID is used directly, e.g. ID 42 gives 42. Unsaved entities with ID 0 fall
            // back to the reference-based hash.
            if (ID > 0)
            {
                return (int)ID;
            }
            return base.GetHashCode();
        }
     }
}

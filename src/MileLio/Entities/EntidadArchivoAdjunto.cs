/*
 * Links a file to an entity of a given type through a composite key of IDArchivo, IDEntidad and
 * IDTipoEntidad, and keeps that key in step with the Archivo and TipoEntidad references. Setting a
 * reference copies the principal's key and records the old reference in ChangeTracker. For
 * Archivo, it also moves the link between files' AdjuntoEnEntidades collections. Changing a key
 * part so it no longer matches the attached reference drops that reference. HandleCascadeDelete is
 * subscribed to the trackers of both principals, so deleting either one marks the link deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    [DataContract(IsReference=true)]
    [KnownType(typeof(Archivo))]
    [KnownType(typeof(TipoEntidad))]
    public partial class EntidadArchivoAdjunto : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged 
    {
        #region Primitive Properties
        /// <summary>
        /// Callers must check HasOnePropertyID first: ID and IDPropertyName throw
        /// ErrorDeProgramacionException for this composite-key entity instead of returning a value.
        /// </summary>
        [IgnoreDataMember]
        public long ID
        {
            get { throw new ErrorDeProgramacionException("La entidad 'EntidadArchivoAdjunto' tiene una clave compuesta, y por lo tanto no se puede llamar a la propiedad 'ID'"); }
        }
    
        [DataMember]
        public static bool StaticHasOnePropertyID {
            get { return false; }
        }
    
        public bool HasOnePropertyID {
            get { return false; }
        }
    
        public string IDPropertyName {
            get { throw new ErrorDeProgramacionException("La entidad 'EntidadArchivoAdjunto' tiene una clave compuesta, y por lo tanto no se puede llamar a 'IDPropertyName'"); }
        }
        #endregion
        
        #region Primitive Properties

        /// <summary>
        /// Uses the same Added-state guard as the other key parts, plus reference cleanup. Outside
        /// deserialization, an attached Archivo whose IDArchivo differs is dropped first: with
        /// Archivo 7 attached, setting IDArchivo to 9 leaves Archivo null. Dropping goes through
        /// the Archivo setter, whose guard never rejects null, and its fixup removes this link from
        /// the old file's collection.
        /// </summary>
        [DataMember]
        public long IDArchivo
        {
            get { return _iDArchivo; }
            set
            {
                if (_iDArchivo != value)
                {
                    // This the dependent and is in an add state so it can't be mutable
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDArchivo' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    if (!IsDeserializing)
                    {
                        if (this.Archivo != null && this.Archivo.IDArchivo != value)
                        {
                            this.Archivo = null;
                        }
                    }
                    _iDArchivo = value;
                    OnPropertyChanged("IDArchivo");
                }
            }
        }
        private long _iDArchivo;

        /// <summary>
        /// IDEntidad has no navigation property, so only the Added-state guard applies.
        /// </summary>
        [DataMember]
        public long IDEntidad
        {
            get { return _iDEntidad; }
            set
            {
                if (_iDEntidad != value)
                {
                    // This the dependent and is in an add state so it can't be mutable
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDEntidad' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    
                    _iDEntidad = value;
                    OnPropertyChanged("IDEntidad");
                }
            }
        }
        private long _iDEntidad;

        /// <summary>
        /// Follows the same pattern as IDArchivo, applied to the TipoEntidad reference.
        /// </summary>
        [DataMember]
        public long IDTipoEntidad
        {
            get { return _iDTipoEntidad; }
            set
            {
                if (_iDTipoEntidad != value)
                {
                    // This the dependent and is in an add state so it can't be mutable
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDTipoEntidad' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    if (!IsDeserializing)
                    {
                        if (this.TipoEntidad != null && this.TipoEntidad.IDTipoEntidad != value)
                        {
                            this.TipoEntidad = null;
                        }
                    }
                    _iDTipoEntidad = value;
                    OnPropertyChanged("IDTipoEntidad");
                }
            }
        }
        private long _iDTipoEntidad;

        #endregion
		#region Navigation Properties
		
        /// <summary>
        /// The principal of this identifying link can change while tracked and not Added only to a
        /// file with the same IDArchivo. An Unchanged link with IDArchivo 3 accepts another
        /// instance with IDArchivo 3 but throws for 4, and null always passes. The field is stored
        /// before FixupArchivo runs, so when the file's collection sets Archivo back to the same
        /// instance, the reference check ends the round trip.
        /// </summary>
        [DataMember]
        public Archivo Archivo
        {
            get { return _archivo; }
            set
            {
                if (!ReferenceEquals(_archivo, value))
                {
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added &&
                        value != null && IDArchivo != value.IDArchivo)
                    {
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    var previousValue = _archivo;
                    _archivo = value;
                    // With ManualPropertySet the reference is stored without fixup or
                    // notification.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupArchivo(previousValue);
                        OnNavigationPropertyChanged("Archivo");
                    }
                }
            }
        }
        private Archivo _archivo;
    
        /// <summary>
        /// Uses the same guard and order as Archivo, for TipoEntidad and IDTipoEntidad.
        /// </summary>
        [DataMember]
        public TipoEntidad TipoEntidad
        {
            get { return _tipoEntidad; }
            set
            {
                if (!ReferenceEquals(_tipoEntidad, value))
                {
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added &&
                        value != null && IDTipoEntidad != value.IDTipoEntidad)
                    {
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    var previousValue = _tipoEntidad;
                    _tipoEntidad = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoEntidad(previousValue);
                        OnNavigationPropertyChanged("TipoEntidad");
                    }
                }
            }
        }
        private TipoEntidad _tipoEntidad;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Scalar and key changes promote the link to Modified unless it is Added or Deleted.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {

            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                 ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this,  new PropertyChangedEventArgs(propertyName));
            }
        }
    
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Created on first read and kept subscribed to HandleObjectStateChanging across
        /// replacement.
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
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// When this link itself moves to Deleted, both references are cleared. That takes it out
        /// of the file's collection and unsubscribes it from the TipoEntidad tracker.
        /// </summary>
        private void HandleObjectStateChanging(Object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(Object sender, ObjectStateChangingEventArgs e)
        {
            // Receives state changes from both principals' trackers; only a move to Deleted marks
            // this link deleted.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// While this is true, the key setters skip reference cleanup and the fixups skip
        /// collection and key work, so keys and references filled by the serializer are not checked
        /// against each other.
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
            IsDeserializing = false;
            // Tracking is switched on after deserialization whatever its earlier setting.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            this.Archivo = null;
            this.TipoEntidad = null;
        }

        /// <summary>
        /// Detaches from the previous file, attaches to the new one and copies its key, then
        /// updates tracking. The Contains checks keep a collection from holding this link twice and
        /// stop the collection fixup from looping back in.
        /// </summary>
        private void FixupArchivo(Archivo previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.AdjuntoEnEntidades.Contains(this))
            {
                previousValue.AdjuntoEnEntidades.Remove(this);
            }
    
            if (this.Archivo != null)
            {
                if (!this.Archivo.AdjuntoEnEntidades.Contains(this))
                {
                    this.Archivo.AdjuntoEnEntidades.Add(this);
                }
                this.IDArchivo = this.Archivo.IDArchivo;
            } 
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the file recorded as the original is assigned again, the entry is removed
                // because the reference is back where it started; otherwise the previous file is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Archivo")
                    && ChangeTracker.OriginalValues["Archivo"] == this.Archivo)
                {
                    ChangeTracker.OriginalValues.Remove("Archivo");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Archivo", previousValue);
                }
                // A newly attached file is started, so later changes on it are recorded too.
                if (this.Archivo != null && !this.Archivo.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Archivo.StartTracking();
                }
            }
        }

        /// <summary>
        /// Unlike FixupArchivo, this moves the cascade subscription before the deserialization
        /// check, so a link read from the serializer is already wired to its TipoEntidad's tracker.
        /// </summary>
        private void FixupTipoEntidad(TipoEntidad previousValue)
        {
            if (previousValue != null)
            {
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
            }
    
            if (this.TipoEntidad != null)
            {
                this.TipoEntidad.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
            }
            if (IsDeserializing)
            {
                return;
            }
    
            if (this.TipoEntidad != null)
            {
                this.IDTipoEntidad = this.TipoEntidad.IDTipoEntidad;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Follows the same original-value bookkeeping as FixupArchivo.
                if (ChangeTracker.OriginalValues.ContainsKey("TipoEntidad")
                    && ChangeTracker.OriginalValues["TipoEntidad"] == this.TipoEntidad)
                {
                    ChangeTracker.OriginalValues.Remove("TipoEntidad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoEntidad", previousValue);
                    // Re-pointing or clearing TipoEntidad on a link that is not Added marks the
                    // link deleted, because the type is part of its key; an Added link just takes
                    // the new type.
                    if (previousValue != null && ChangeTracker.State != ObjectState.Added)
                    {
                        this.MarkAsDeleted();
                    }
                }
                if (this.TipoEntidad != null && !this.TipoEntidad.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.TipoEntidad.StartTracking();
                }
            }
        }

        #endregion
        /// <summary>
        /// Returns the base hash, so it does not follow the composite key.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}




namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class EntidadArchivoAdjunto
    {
        #region Constructores
    
        public EntidadArchivoAdjunto()
        {
        }
        
        /// <summary>
        /// Sets the three key parts through their setters, with idDoc becoming IDEntidad. Archivo
        /// and TipoEntidad stay null until assigned.
        /// </summary>
        public EntidadArchivoAdjunto(long idArch, long idDoc, long idTipoEntidad)
        {
            IDArchivo = idArch;
            IDEntidad = idDoc;
            IDTipoEntidad = idTipoEntidad;
        }
        #endregion
        #region Metodos
        
        /// <summary>
        /// A link with neither reference gives "@", and one with only a file named a.pdf gives
        /// "a.pdf@".
        /// </summary>
        public override string ToString()
        {
            return this.Archivo?.Nombre + "@" + this.TipoEntidad?.NombreEntidad;
        }
        
        public void Validate()
        {
        }
        
    	/// <summary>
    	/// Returns a new empty list on each call; no unique constraints are declared.
    	/// </summary>
    	public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return new List<UniqueConstraint>
            {
                
            };
        }
        #endregion
    }
}

/*
 * Holds one objective record tied to a branch, with change tracking built into every setter.
 * Scalar setters do nothing when the value is unchanged; otherwise they record the old value on
 * the ObjectChangeTracker, store the new one and call OnPropertyChanged, which moves the state to
 * Modified unless it is Added or Deleted. The Sucursal reference, the IDSucursal key and the
 * branch's Objetivos collection are kept in step by FixupSucursal and the IDSucursal setter. While
 * deserializing, that fixup is skipped, and tracking is switched on once deserialization ends. The
 * tracker is created on first use and clears the branch reference when the entity moves to
 * Deleted.
 */
namespace MileLio.Entities
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;

    #endregion
    
    public partial class ObjetivoSucursal : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of the key field, giving the same value as IDObjetivoSucursal;
        /// GetHashCode depends on it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDObjetivoSucursal; }
        }
        
        /// <summary>
        /// Static form of the key property name, usable without an instance; it must match the
        /// IDObjetivoSucursal property name exactly.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDObjetivoSucursal"; }
        }
        
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDObjetivoSucursal"; }
        }
        
        /// <summary>
        /// Reports that the key is a single property, IDObjetivoSucursal.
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
        public long IDObjetivoSucursal
        {
            get { return _iDObjetivoSucursal; }
            set
            {
                // Setting the same value is a no-op. Unlike the other setters, this one records no
                // original value.
                if (_iDObjetivoSucursal != value)
                {
                    // A change is refused once tracking is on, unless the entity is Added; for
                    // example, a tracked Unchanged entity throws here, while an untracked one
                    // accepts the new key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDObjetivoSucursal' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDObjetivoSucursal = value;
                    OnPropertyChanged("IDObjetivoSucursal");
                }
            }
        }
        private long _iDObjetivoSucursal;
    
        [DataMember]
        public string Descripcion
        {
            get { return _descripcion; }
            set
            {
                // String == compares contents, so assigning an equal but separate string causes no
                // change.
                if (_descripcion != value)
                {
                    // The value held before assignment is handed to the tracker, so this must run
                    // before the field is overwritten.
                    ChangeTracker.RecordOriginalValue("Descripcion", _descripcion);
                    _descripcion = value;
                    OnPropertyChanged("Descripcion");
                }
            }
        }
        private string _descripcion;
    
        [DataMember]
        public decimal? ObjetivoMonto
        {
            get { return _objetivoMonto; }
            set
            {
                // Nullable comparison: null against 5 counts as different, so clearing or setting
                // a value both take this path.
                if (_objetivoMonto != value)
                {
                    ChangeTracker.RecordOriginalValue("ObjetivoMonto", _objetivoMonto);
                    _objetivoMonto = value;
                    OnPropertyChanged("ObjetivoMonto");
                }
            }
        }
        private decimal? _objetivoMonto;
    
        [DataMember]
        public decimal? ObjetivoUnidades
        {
            get { return _objetivoUnidades; }
            set
            {
                if (_objetivoUnidades != value)
                {
                    ChangeTracker.RecordOriginalValue("ObjetivoUnidades", _objetivoUnidades);
                    _objetivoUnidades = value;
                    OnPropertyChanged("ObjetivoUnidades");
                }
            }
        }
        private decimal? _objetivoUnidades;
    
        [DataMember]
        public DateTime VigenciaDesde
        {
            get { return _vigenciaDesde; }
            set
            {
                if (_vigenciaDesde != value)
                {
                    ChangeTracker.RecordOriginalValue("VigenciaDesde", _vigenciaDesde);
                    _vigenciaDesde = value;
                    OnPropertyChanged("VigenciaDesde");
                }
            }
        }
        private DateTime _vigenciaDesde;
    
        [DataMember]
        public DateTime? VigenciaHasta
        {
            get { return _vigenciaHasta; }
            set
            {
                if (_vigenciaHasta != value)
                {
                    ChangeTracker.RecordOriginalValue("VigenciaHasta", _vigenciaHasta);
                    _vigenciaHasta = value;
                    OnPropertyChanged("VigenciaHasta");
                }
            }
        }
        private DateTime? _vigenciaHasta;
    
        [DataMember]
        public long IDSucursal
        {
            get { return _iDSucursal; }
            set
            {
                // A new branch key that differs from the attached Sucursal's key drops the
                // reference, so key and reference never disagree.
                if (_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    // While deserializing, the attached branch is left untouched, so a value read
                    // from the stream is not discarded.
                    if (!IsDeserializing)
                    {
                        // Example: the attached Sucursal has IDSucursal 3 and the value set is 5,
                        // so Sucursal becomes null. That triggers FixupSucursal, which removes
                        // this object from that branch's Objetivos before the field takes 5.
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
    
        [DataMember]
        public string Codigo
        {
            get { return _codigo; }
            set
            {
                if (_codigo != value)
                {
                    ChangeTracker.RecordOriginalValue("Codigo", _codigo);
                    _codigo = value;
                    OnPropertyChanged("Codigo");
                }
            }
        }
        private string _codigo;
    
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
        private long? _usrModificacion;
    
        [DataMember]
        public DateTime? FechaModificacion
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
        private DateTime? _fechaModificacion;
    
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
        private double? _dato1;
    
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
        private double? _dato2;
    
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
        private double? _dato3;
    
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
                // Arrays are compared by reference, so a new array with identical bytes still
                // counts as a change.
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
        public int tTipo
        {
            get { return _tTipo; }
            set
            {
                // Raw integer behind the Tipo property; Tipo converts to and from it.
                if (_tTipo != value)
                {
                    ChangeTracker.RecordOriginalValue("tTipo", _tTipo);
                    _tTipo = value;
                    OnPropertyChanged("tTipo");
                }
            }
        }
        private int _tTipo;
    
        [DataMember]
        public int CantidadDiasVenta
        {
            get { return _cantidadDiasVenta; }
            set
            {
                if (_cantidadDiasVenta != value)
                {
                    ChangeTracker.RecordOriginalValue("CantidadDiasVenta", _cantidadDiasVenta);
                    _cantidadDiasVenta = value;
                    OnPropertyChanged("CantidadDiasVenta");
                }
            }
        }
        private int _cantidadDiasVenta;
    
        #endregion
        #region Navigation Properties
    
        [DataMember]
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                // Only a different instance counts as a change; assigning the same object does
                // nothing.
                if (!ReferenceEquals(_sucursal, value))
                {
                    Sucursal previousValue = null;
                    // With ManualPropertySet on, only the field is assigned, with no fixup and no
                    // notification.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sucursal;
                    }
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // The previous branch is passed in so this object can be removed from its
                        // collection.
                        FixupSucursal(previousValue);
                        // Unlike OnPropertyChanged, this notifies listeners without touching the
                        // tracker state.
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
        private Sucursal _sucursal;

        #endregion

        #region Change Tracking
    
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted are kept as they are; Unchanged or Modified becomes Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit interface implementation, so handlers attach only through an
        /// INotifyPropertyChanged reference and are stored on the private event.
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
                // Created on first access and subscribed right away, so deletion clearing runs
                // even when no tracker was ever assigned.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The old tracker is unhooked before the swap so it stops calling back into this
                // entity. Assigning null is allowed; the next get creates a fresh tracker.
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
            // Clearing Sucursal on delete runs FixupSucursal, which removes this object from the
            // branch's Objetivos.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Reacts to the sender's state change: when that becomes Deleted, this entity is
            // marked deleted too.
            if (e.NewState == ObjectState.Deleted)
            {
               this.MarkAsDeleted();
            }
        }

        #endregion
        #region Association Fixup

        /// <summary>
        /// Set only by the serialization callbacks below. While it is true, the IDSucursal setter
        /// and FixupSucursal skip their fixup.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Runs before members are read, so setters invoked during deserialization skip
            // association fixup.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // After all members are read, fixup is allowed again and tracking is enabled, so later
            // edits are recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            Sucursal = null;
        }
    
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Detaches this object from the branch it left, if that branch still lists it.
            if (previousValue != null && previousValue.Objetivos.Contains(this))
            {
                previousValue.Objetivos.Remove(this);
            }
    
            if (Sucursal != null)
            {
                // The Contains check keeps this object from being added twice.
                if (!Sucursal.Objetivos.Contains(this))
                {
                    Sucursal.Objetivos.Add(this);
                }
                // Copies the branch key; because it now equals Sucursal.IDSucursal, the IDSucursal
                // setter keeps the reference.
                IDSucursal = Sucursal.IDSucursal;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference returns to its recorded original, the entry is dropped;
                // otherwise the prior branch is recorded. Example: moving from A to B records A,
                // and moving back to A removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && ChangeTracker.OriginalValues["Sucursal"] == Sucursal)
                {
                    ChangeTracker.OriginalValues.Remove("Sucursal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
                }
                // Starts tracking the attached branch when it is not tracked yet, so both ends
                // record changes.
                if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sucursal.StartTracking();
                }
            }
        }
        #endregion

        public override int GetHashCode()
        {
            // A positive key is cast to int for the hash; outside a checked context, keys beyond
            // int range wrap. A key of zero or below uses the default reference-based hash.
            if (ID > 0) //unsaved objects should rely on default (ref equality)
                return (int)ID;

            return base.GetHashCode();
        }
        
    }
}

/*
 * Holds one calendar row keyed by IDCalendarioComercial: a year (Ano), a month (Mes) and the
 * PrimerLunesMes date, plus audit fields, a row version and six generic Dato slots, exchanged as a
 * data contract with reference preservation. Each setter skips equal assignments, passes the old
 * value to the ChangeTracker and calls OnPropertyChanged, which marks the entity Modified unless
 * it is Added or Deleted. The class has no navigation properties, so no fixup runs and
 * ClearNavigationProperties is empty. OnDeserializedMethod turns tracking on, and after that the
 * key can change only while the entity is Added.
 */
using System;
using System.ComponentModel;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// No Metadata documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    public class CalendarioComercial : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Fields

        /// <summary>
        /// Backs both ID and IDCalendarioComercial; only the key setter writes it.
        /// </summary>
        private long _iDCalendarioComercial;
        private short _ano;
        private short _mes;
        private DateTime _primerLunesMes;
        private long _usrCreacion;
        private DateTime _fechaCreacion;
        private long? _usrModificacion;
        private DateTime? _fechaModificacion;
        private byte[] _rowVersion;
        private double? _dato1;
        private double? _dato2;
        private double? _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// Read-only view of the key, used by GetHashCode.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long ID
        {
            get
            {
                return _iDCalendarioComercial;
            }
        }

    
        /// <summary>
        /// The static and instance forms return the same key property name.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public static string StaticIDPropertyName
        {
            get
            {
                return "IDCalendarioComercial";
            }
        }

    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string IDPropertyName
        {
            get
            {
                return "IDCalendarioComercial";
            }
        }
        /// <summary>
        /// Returns true here because the key is a single property.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public static bool StaticHasOnePropertyID
        {
            get
            {
                return true;
            }
        }
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasOnePropertyID
        {
            get
            {
                return true;
            }
        }
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long IDCalendarioComercial
        {
            get
            {
                return _iDCalendarioComercial;
            }
            set
            {
                if (_iDCalendarioComercial != value)
                {
                    // Once tracking is on, a different key throws unless the state is Added. A
                    // fresh object whose tracking is still off can take any key, and no original
                    // value is kept for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDCalendarioComercial' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDCalendarioComercial = value;
                    OnPropertyChanged("IDCalendarioComercial");
                }
            }
        }
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public short Ano
        {
            get
            {
                return _ano;
            }
            set
            {
                // Ano and Mes are stored as given with no range check, so a value such as Mes = 13
                // is accepted here.
                if (_ano != value)
                {
                    ChangeTracker.RecordOriginalValue("Ano", _ano);
                    _ano = value;
                    OnPropertyChanged("Ano");
                }
            }
        }
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public short Mes
        {
            get
            {
                return _mes;
            }
            set
            {
                if (_mes != value)
                {
                    ChangeTracker.RecordOriginalValue("Mes", _mes);
                    _mes = value;
                    OnPropertyChanged("Mes");
                }
            }
        }
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime PrimerLunesMes
        {
            get
            {
                return _primerLunesMes;
            }
            set
            {
                // DateTime != compares ticks only, so a value that differs only in Kind counts as
                // equal and is not recorded.
                if (_primerLunesMes != value)
                {
                    ChangeTracker.RecordOriginalValue("PrimerLunesMes", _primerLunesMes);
                    _primerLunesMes = value;
                    OnPropertyChanged("PrimerLunesMes");
                }
            }
        }
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long? UsrModificacion
        {
            get
            {
                return _usrModificacion;
            }
            set
            {
                // Lifted comparison: a change from null to a value, or from a value back to null,
                // counts as a change.
                if (_usrModificacion != value)
                {
                    ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                    _usrModificacion = value;
                    OnPropertyChanged("UsrModificacion");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Compares array references, so a new array with the same bytes still marks the
                // entity Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double? Dato1
        {
            get
            {
                return _dato1;
            }
            set
            {
                // NaN != NaN is true, so assigning NaN over NaN records and notifies again.
                if (_dato1 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato1", _dato1);
                    _dato1 = value;
                    OnPropertyChanged("Dato1");
                }
            }
        }

    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Dato4
        {
            get
            {
                return _dato4;
            }
            set
            {
                // Strings compare by content, so an equal string that is a different instance is
                // ignored.
                if (_dato4 != value)
                {
                    ChangeTracker.RecordOriginalValue("Dato4", _dato4);
                    _dato4 = value;
                    OnPropertyChanged("Dato4");
                }
            }
        }

    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Any scalar edit outside the Added and Deleted states moves the entity to Modified.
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
        /// Raises PropertyChanged without touching the tracker state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit implementation; handlers are kept in the private _propertyChanged event and are
        /// reached only through INotifyPropertyChanged.
        /// </summary>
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
        private ObjectChangeTracker _changeTracker;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first read, so setters never see null, and HandleObjectStateChanging
                // is attached at that moment.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unhooks the old tracker before hooking the new one, so a replaced tracker no
                // longer triggers ClearNavigationProperties; assigning null defers to the getter's
                // lazy creation.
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
            // On a move to Deleted this calls ClearNavigationProperties, which is empty here, so
            // nothing changes unless a subclass overrides it.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Marks this entity deleted when the sender reports Deleted and ignores other
            // transitions.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Runs before any member is set, so setters see IsDeserializing as true while the
        /// serializer fills the object.
        /// </summary>
        [global::System.Runtime.Serialization.OnDeserializing()]
        public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }

        [global::System.Runtime.Serialization.OnDeserialized()]
        public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            // Tracking is enabled after each deserialization, so a later key change throws unless
            // the entity is Added.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Empty because this entity has no references to release when it is deleted.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
        }

        #endregion

        #region ST costumization


        /// <summary>
        /// Calcula el hashcode del objeto. si la entidad no ha sido almacenada aun en el origen de datos debe
        /// sobre escribir este método para que funcione con sus heredados.
        /// </summary>
        /// <returns>hashcode del objeto.</returns>
        public override int GetHashCode()
        {
            // A positive key hashes to the key cast to int (the low 32 bits when unchecked, so
            // 4294967298 gives 2). ID 0 or below falls back to object identity, so the hash
            // changes when a key is first assigned.
            return ID > 0 ? (int)ID : base.GetHashCode();
        }

        #endregion
    }
}

/*
 * Defines a business variable that belongs to one Empresa and can be serialized with data
 * contracts while tracking its own changes. It holds a name, a validity window, a value stored in
 * a date, number or text slot, several spare Dato fields and audit columns. Every scalar setter
 * except the key's records the old value in ChangeTracker, then calls OnPropertyChanged, which
 * marks the entity Modified unless it is Added or Deleted. The Empresa reference and the IDEmpresa
 * foreign key are kept in step by the Empresa setter through FixupEmpresa and by the IDEmpresa
 * setter. Both hold back while IsDeserializing is true.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System.Collections.Generic;
using MileLio.Commons.Exceptions.Validation;
using Brilania.PromocionesCommons.Interfaces;

namespace MileLio.Entities
{
	/// <summary>
	/// Variable de Negocio
	/// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Empresa))]
    public class VariableNegocio : IBusinessVariable, ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Primitive Properties

        /// <summary>
        /// Read-only alias for the key field, so code working through the interfaces can read the
        /// ID without knowing the IDVariableNegocio name.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDVariableNegocio; }
        }

        /// <summary>
        /// Returns the same key property name as IDPropertyName, but can be used without an
        /// instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDVariableNegocio"; } }
        [DataMember]
        public string IDPropertyName { get { return "IDVariableNegocio"; } }

        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }

        /// <summary>
        /// Primary key. Unlike the other scalars, its setter records no original value, because key
        /// changes are only allowed before tracking matters.
        /// </summary>
        [DataMember]
        public long IDVariableNegocio
        {
            get { return _iDVariableNegocio; }
            set
            {
                if (_iDVariableNegocio != value)
                {
                    // A tracked entity may change its key only while in the Added state. Once it
                    // is Unchanged, Modified or Deleted, any new value throws, even if tracking
                    // could otherwise record it.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDVariableNegocio' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDVariableNegocio = value;
                    OnPropertyChanged("IDVariableNegocio");
                }
            }
        }
        private long _iDVariableNegocio;

        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                // Setting the same string again is a no-op, so no original value is recorded and
                // the state is left as it is.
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
        public string ValorStr
        {
            get { return _valorStr; }
            set
            {
                if (_valorStr != value)
                {
                    ChangeTracker.RecordOriginalValue("ValorStr", _valorStr);
                    _valorStr = value;
                    OnPropertyChanged("ValorStr");
                }
            }
        }
        private string _valorStr;

        /// <summary>
        /// Numeric slot of the value; Value returns it only when ValorFecha is null.
        /// </summary>
        [DataMember]
        public decimal? ValorNum
        {
            get { return _valorNum; }
            set
            {
                if (_valorNum != value)
                {
                    ChangeTracker.RecordOriginalValue("ValorNum", _valorNum);
                    _valorNum = value;
                    OnPropertyChanged("ValorNum");
                }
            }
        }
        private decimal? _valorNum;

        [DataMember]
        public DateTime ValidoDesde
        {
            get { return _validoDesde; }
            set
            {
                if (_validoDesde != value)
                {
                    ChangeTracker.RecordOriginalValue("ValidoDesde", _validoDesde);
                    _validoDesde = value;
                    OnPropertyChanged("ValidoDesde");
                }
            }
        }
        private DateTime _validoDesde;

        /// <summary>
        /// Null leaves the validity window open-ended.
        /// </summary>
        [DataMember]
        public DateTime? ValidoHasta
        {
            get { return _validoHasta; }
            set
            {
                if (_validoHasta != value)
                {
                    ChangeTracker.RecordOriginalValue("ValidoHasta", _validoHasta);
                    _validoHasta = value;
                    OnPropertyChanged("ValidoHasta");
                }
            }
        }
        private DateTime? _validoHasta;

        [DataMember]
        public DateTime? UltimoUso
        {
            get { return _ultimoUso; }
            set
            {
                if (_ultimoUso != value)
                {
                    ChangeTracker.RecordOriginalValue("UltimoUso", _ultimoUso);
                    _ultimoUso = value;
                    OnPropertyChanged("UltimoUso");
                }
            }
        }
        private DateTime? _ultimoUso;

        [DataMember]
        public long IDEmpresa
        {
            get { return _iDEmpresa; }
            set
            {
                if (_iDEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
                    // During deserialization, members arrive in no guaranteed relation to each
                    // other, so a mismatch with Empresa is left for the serializer to settle.
                    if (!IsDeserializing)
                    {
                        // If the loaded Empresa has a different IDEmpresa from the new value, the
                        // reference is dropped so the key and the reference never disagree. For
                        // example, with Empresa.IDEmpresa 3, setting IDEmpresa to 5 sets Empresa
                        // to null. When FixupEmpresa writes IDEmpresa from Empresa itself, the IDs
                        // match and the reference is kept.
                        if (this.Empresa != null && this.Empresa.IDEmpresa != value)
                        {
                            this.Empresa = null;
                        }
                    }
                    _iDEmpresa = value;
                    OnPropertyChanged("IDEmpresa");
                }
            }
        }
        private long _iDEmpresa;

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

        /// <summary>
        /// The != check compares array references, so assigning a new array with identical bytes
        /// still counts as a change and is recorded.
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

        /// <summary>
        /// Deletion flag that is stored and tracked like any other column. It is separate from the
        /// tracker's Deleted state.
        /// </summary>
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

        /// <summary>
        /// Date slot of the value; when set, Value returns it ahead of ValorNum and ValorStr.
        /// </summary>
        [DataMember]
        public DateTime? ValorFecha
        {
            get { return _valorFecha; }
            set
            {
                if (_valorFecha != value)
                {
                    ChangeTracker.RecordOriginalValue("ValorFecha", _valorFecha);
                    _valorFecha = value;
                    OnPropertyChanged("ValorFecha");
                }
            }
        }
        private DateTime? _valorFecha;
        [DataMember]
        public Empresa Empresa
        {
            get { return _empresa; }
            set
            {
                // Reference comparison: assigning a different Empresa instance with the same ID
                // still runs fixup.
                if (!ReferenceEquals(_empresa, value))
                {
                    Empresa previousValue = null;
                    // When ManualPropertySet is on, only the field is replaced: there is no
                    // collection fixup, no original-value recording and no notification.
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

        #endregion

        #region ChangeTracking

        #region INotifyPropertyChanged

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept as they are, so editing a new or deleted entity does not
            // turn it into an update. Any other state becomes Modified.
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
        /// Unlike OnPropertyChanged, this does not change the tracker state. A reference change
        /// marks the entity Modified only through the IDEmpresa setter it triggers.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Implemented explicitly over a private event, so subscribers must go through the
        /// INotifyPropertyChanged interface.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        #endregion

        #region IObjectWithChangeTracker

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // Created lazily, so every entity has a tracker, wired to HandleObjectStateChanging,
            // on first access.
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
                // Replacing the tracker moves the state-change subscription from the old instance
                // to the new one, so only the current tracker can trigger navigation clearing.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Entering Deleted clears Empresa, which runs FixupEmpresa and removes this entity
            // from the company's VariablesNegocio collection.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// Meant to be attached to another entity's ObjectStateChanging event. When that entity
        /// becomes Deleted, this one is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. While true, it
        /// suppresses the foreign-key and collection fixup.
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
            // Tracking is switched on after every deserialization, so later edits to a received
            // entity are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            Empresa = null;
        }

        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            // Detaches from the previous company's collection first, so the entity is never listed
            // under two companies.
            if (previousValue != null && previousValue.VariablesNegocio.Contains(this))
            {
                previousValue.VariablesNegocio.Remove(this);
            }
            if (Empresa != null)
            {
                if (!Empresa.VariablesNegocio.Contains(this))
                {
                    Empresa.VariablesNegocio.Add(this);
                }
                // Copies the company's key into IDEmpresa. Because the IDs now match, that setter
                // keeps the reference it would otherwise clear.
                if (IDEmpresa != Empresa.IDEmpresa)
                {
                    IDEmpresa = Empresa.IDEmpresa;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the one recorded as original, the change has been
                // undone and the entry is removed. Otherwise, previousValue is recorded as the
                // original.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && (ChangeTracker.OriginalValues["Empresa"] == Empresa))
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                // Starts tracking on a newly attached Empresa so that changes on both ends of the
                // association are recorded.
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }

        #endregion

        #endregion

        #region Metodos Usuario

        public void Validate()
        {
            // Nombre is normalized with TrimOrEmpty before the check, and the normalized value is
            // written back through the tracked setter.
            this.Nombre = this.Nombre.TrimOrEmpty();
            // A name that is empty or only whitespace fails validation, with the exception naming
            // the Nombre property.
            if (this.Nombre.IsNullOrWhiteSpace())
            {
                throw new InvalidPropertyValueException(this, "Nombre");
            }
        }
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> cons = new List<UniqueConstraint>();
            // Declares Nombre together with ValidoDesde as unique: the same name may repeat only
            // with a different start date.
            cons.Add(new UniqueConstraint<VariableNegocio>(null, x => x.Nombre, x => x.ValidoDesde));
            return cons;
        }

        public object Value
        {
            get
            {
                // Date, then number, then text. For example, with ValorFecha null, ValorNum 21 and
                // ValorStr "x", Value returns the boxed decimal 21. If all three are null, it
                // returns null.
                if (this.ValorFecha.HasValue)
                    return this.ValorFecha;
                else if (this.ValorNum.HasValue)
                    return this.ValorNum;
                else
                    return this.ValorStr;
            }
        }

        public string Name
        {
            get
            {
                return this.Nombre;
            }
        }

        /// <summary>
        /// Equality is delegated to IsEntityEqual instead of using reference identity.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }
        public override int GetHashCode()
        {
            // A saved entity with a positive ID hashes by its ID cast to int. An entity whose ID
            // is zero or negative falls back to the reference-based hash.
            if (this.ID > 0)
                return (int)this.ID;
            else
                return base.GetHashCode();
        }

        public override string ToString()
        {
            // Produces the name, the chosen Value, and the validity start and end in a
            // day/month/year pattern, formatted through StringUtils.FormatString.
            return StringUtils.FormatString("{0} - {1} ({2:dd/MM/yyyy} - {3:dd/MM/yyyy})", this.Nombre, this.Value, this.ValidoDesde,
                this.ValidoHasta);
        }

        #endregion
    }
}

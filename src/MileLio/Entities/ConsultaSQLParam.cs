/*
 * A self-tracking entity that describes one named parameter of a ConsultaSQL: its type code,
 * default value text, optional entity name, audit fields, free data slots and order. Every scalar
 * setter hands the old value to the ObjectChangeTracker before assigning and then calls
 * OnPropertyChanged, which moves the entity to Modified unless it is Added or Deleted. The
 * ConsultaSQL navigation property and FixupConsultaSQL keep both sides in step: this instance is
 * moved between the parents' Parametros collections and the parent key is copied into
 * IDConsultaSQL. Data-contract deserialization sets IsDeserializing to suppress that fixup and
 * switches tracking on when it ends. Validate normalizes Nombre and enforces the name, parent and
 * Entidad rules, while ValorDefectoObj converts the stored default text to and from a typed value
 * chosen by Tipo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System.Linq;

namespace MileLio.Entities
{
    /// <summary>
    /// KnownType lets the data contract serializer accept the referenced ConsultaSQL, and
    /// IsReference=true keeps object identity, so the cycle between this parameter and its parent's
    /// Parametros is written once per object instead of recursing.
    /// </summary>
    [KnownType(typeof(ConsultaSQL))]
    [DataContract(IsReference=true)]
    public class ConsultaSQLParam : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only view of the same key field that IDConsultaSQLParam sets, used by GetHashCode.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDConsultaSQLParam; }
        }
    
        /// <summary>
        /// Static and instance key names return the same text and must match the real key property
        /// IDConsultaSQLParam.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDConsultaSQLParam"; } }
    
        [DataMember]
        public string IDPropertyName
        {
             get { return "IDConsultaSQLParam"; }
        }
    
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
        /// The key can change only while tracking is off or the entity is still Added; any other
        /// tracked state throws. Unlike the other scalars it records no original value.
        /// </summary>
        [DataMember]
        public long IDConsultaSQLParam
        {
            get { return _iDConsultaSQLParam; }
            set
            {
                if (_iDConsultaSQLParam != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDConsultaSQLParam' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDConsultaSQLParam = value;
                    OnPropertyChanged("IDConsultaSQLParam");
                }
            }
        }
        private long _iDConsultaSQLParam;
    
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                if (_nombre != value)
                {
                    // RecordOriginalValue runs before the assignment so it receives the old value;
                    // each scalar setter below follows the same record, assign, notify order.
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _nombre;
    
        /// <summary>
        /// Raw integer storage behind the Tipo property; Tipo casts to and from it.
        /// </summary>
        [DataMember]
        public int tTipo
        {
            get { return _tTipo; }
            set
            {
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
        public string ValorDefecto
        {
            get { return _valorDefecto; }
            set
            {
                if (_valorDefecto != value)
                {
                    ChangeTracker.RecordOriginalValue("ValorDefecto", _valorDefecto);
                    _valorDefecto = value;
                    OnPropertyChanged("ValorDefecto");
                }
            }
        }
        private string _valorDefecto;
    
        [DataMember]
        public string Entidad
        {
            get { return _entidad; }
            set
            {
                if (_entidad != value)
                {
                    ChangeTracker.RecordOriginalValue("Entidad", _entidad);
                    _entidad = value;
                    OnPropertyChanged("Entidad");
                }
            }
        }
        private string _entidad;
    
        /// <summary>
        /// Foreign key to the parent ConsultaSQL, kept consistent with the ConsultaSQL navigation
        /// property.
        /// </summary>
        [DataMember]
        public long IDConsultaSQL
        {
            get { return _iDConsultaSQL; }
            set
            {
                if (_iDConsultaSQL != value)
                {
                    ChangeTracker.RecordOriginalValue("IDConsultaSQL", _iDConsultaSQL);
                    // Skipped while deserializing, when fixup is also suppressed. Otherwise a key
                    // that disagrees with the attached parent detaches it: with a parent whose
                    // IDConsultaSQL is 5, setting 7 clears ConsultaSQL, while setting 5 keeps it.
                    if (!IsDeserializing)
                    {
                        if (ConsultaSQL != null && ConsultaSQL.IDConsultaSQL != value)
                        {
                            // Goes through the navigation setter, so FixupConsultaSQL removes this
                            // instance from the old parent's Parametros and records the old parent
                            // as an original value.
                            ConsultaSQL = null;
                        }
                    }
                    _iDConsultaSQL = value;
                    OnPropertyChanged("IDConsultaSQL");
                }
            }
        }
        private long _iDConsultaSQL;
    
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
        /// byte[] is compared by reference here, so assigning a new array holding the same bytes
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
    
        [DataMember]
        public bool IsNulleable
        {
            get { return _isNulleable; }
            set
            {
                if (_isNulleable != value)
                {
                    ChangeTracker.RecordOriginalValue("IsNulleable", _isNulleable);
                    _isNulleable = value;
                    OnPropertyChanged("IsNulleable");
                }
            }
        }
        private bool _isNulleable;
    
        [DataMember]
        public int Orden
        {
            get { return _orden; }
            set
            {
                if (_orden != value)
                {
                    ChangeTracker.RecordOriginalValue("Orden", _orden);
                    _orden = value;
                    OnPropertyChanged("Orden");
                }
            }
        }
        private int _orden;
    
        #endregion
    
        #region Navigation Properties
    
        /// <summary>
        /// Compared with ReferenceEquals, so only a different instance triggers work. When
        /// ManualPropertySet is true only the field is stored, with no fixup and no notification.
        /// </summary>
        [DataMember]
        public ConsultaSQL ConsultaSQL
        {
            get { return _consultaSQL; }
            set
            {
                if (!ReferenceEquals(_consultaSQL, value))
                {
                    ConsultaSQL previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _consultaSQL;
                    }
                    _consultaSQL = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupConsultaSQL(previousValue);
                        OnNavigationPropertyChanged("ConsultaSQL");
                    }
                }
            }
        }
        private ConsultaSQL _consultaSQL;

        #endregion

    
        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted are left untouched so a pending insert or delete is not turned into an
        /// update; every other state becomes Modified.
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
        /// Navigation changes only notify and leave the state alone; the foreign key change made
        /// during fixup is what marks the entity Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit interface implementation: listeners subscribe through an INotifyPropertyChanged
        /// reference, and both notification helpers raise the private event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// The getter creates a tracker on first use, so it never returns null. The setter moves
        /// the ObjectStateChanging subscription so a replaced tracker no longer clears this
        /// entity's navigation; after setting null the next read creates a fresh tracker.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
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
        /// Moving to Deleted clears ConsultaSQL, which through fixup removes this instance from its
        /// parent's Parametros.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// When subscribed to another object's ObjectStateChanging, a change of that object to
        /// Deleted marks this entity deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; the IDConsultaSQL
        /// setter and FixupConsultaSQL check it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Clearing the flag before enabling tracking means each deserialized instance starts
        /// tracked with fixup active again.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Going through the property setter, not the field, so fixup unlinks this instance from
        /// the parent's collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ConsultaSQL = null;
        }

        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Keeps the parent's Parametros, the foreign key and the original-value record consistent
        /// after ConsultaSQL changes; it does nothing while deserializing.
        /// </summary>
        private void FixupConsultaSQL(ConsultaSQL previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Contains is checked first so removal happens only when this instance is actually in
            // the old parent's list.
            if (previousValue != null && previousValue.Parametros.Contains(this))
            {
                previousValue.Parametros.Remove(this);
            }
    
            if (ConsultaSQL != null)
            {
                if (!ConsultaSQL.Parametros.Contains(this))
                {
                    ConsultaSQL.Parametros.Add(this);
                }
                // The key now equals the parent's, so the IDConsultaSQL setter sees no mismatch
                // and does not clear ConsultaSQL again; there is no loop.
                IDConsultaSQL = ConsultaSQL.IDConsultaSQL;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the parent back to its recorded original value drops that entry, which
                // undoes the pending change; any other change records previousValue.
                if (ChangeTracker.OriginalValues.ContainsKey("ConsultaSQL")
                    && (ChangeTracker.OriginalValues["ConsultaSQL"] == ConsultaSQL))
                {
                    ChangeTracker.OriginalValues.Remove("ConsultaSQL");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ConsultaSQL", previousValue);
                }
                // The new parent is switched to tracking so both ends of the association are
                // tracked together.
                if (ConsultaSQL != null && !ConsultaSQL.ChangeTracker.ChangeTrackingEnabled)
                {
                    ConsultaSQL.StartTracking();
                }
            }
        }

        #endregion

        /// <summary>
        /// The cast keeps only the low 32 bits of ID: an ID of 4294967297 hashes as 1. Non-positive
        /// IDs fall back to the object's default hash.
        /// </summary>
        public override int GetHashCode()
        {
            // since ID is redundant primary key, it is better use it for hashing instead of reflection based hashing
            if (ID > 0)
                return (int)ID;
            else
                return base.GetHashCode();
        }

        /// <summary>
        /// Any stored integer casts without a check; a value outside the enum reaches the default
        /// branch of ValorDefectoObj and yields null.
        /// </summary>
        public TipoParametroConsultaSQL Tipo
        {
            get { return (TipoParametroConsultaSQL)tTipo; }
            set { tTipo = (int)value; }
        }

        /// <summary>
        /// Throws InvalidPropertyValueException on the first rule that fails, so the order of the
        /// checks decides which property is reported.
        /// </summary>
        public void Validate()
        {
            // Nombre is rewritten before the emptiness check, so Validate itself can change the
            // entity and mark it Modified when the value differs.
            Nombre = Nombre.TrimOrEmpty();

            if (string.IsNullOrEmpty(Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");

            // A parent is accepted either as the navigation object or as a non-zero foreign key
            // alone.
            if (ConsultaSQL == null && IDConsultaSQL == 0)
            {
                throw new InvalidPropertyValueException(this, "ConsultaSQL");
            }
            // The three Entidad checks combine: SELECCION_ENTIDAD needs a non-blank allowed name,
            // and any other type needs Entidad blank. For example, TEXTO with an allowed Entidad
            // passes the second check and fails the third, which reports "NULL" as the expected
            // value.
            if(Tipo == TipoParametroConsultaSQL.SELECCION_ENTIDAD && Entidad.IsNullOrWhiteSpace())
            {
                throw new InvalidPropertyValueException(this, "Entidad");
            }
            if(!Entidad.IsNullOrWhiteSpace() && !EntidadInAllowedValues())
            {
                // The message lists every allowed value joined with commas.
                throw new InvalidPropertyValueException(this, "Entidad", Entidad, StringUtils.Flatten(EntidadParametroConsultaSQLLabelConverter.Values, ","));
            }
            if(Tipo != TipoParametroConsultaSQL.SELECCION_ENTIDAD && !Entidad.IsNullOrWhiteSpace())
            {
                throw new InvalidPropertyValueException(this, "Entidad", Entidad, "NULL");
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison of Entidad with the ToString of each allowed value.
        /// </summary>
        private bool EntidadInAllowedValues()
        {
            return EntidadParametroConsultaSQLLabelConverter.Values.Any(x => x.ToString().Equals(Entidad));
        }

        /// <summary>
        /// One uniqueness rule: Nombre must be unique among parameters of the same ConsultaSQL.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var res = new List<UniqueConstraint>();
            res.Add(new UniqueConstraint<ConsultaSQLParam>(null,
                x => x.Nombre,
                x => x.ConsultaSQL
                ));
            return res; 
        }

        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// Returns Nombre as stored, which can be null before Validate runs.
        /// </summary>
        public override string ToString() { return Nombre; }

        /// <summary>
        /// Plain auto-property with no DataMember and no change tracking, so it is not serialized
        /// by the data contract serializer and never marks the entity Modified.
        /// </summary>
        public string ValorDefectoToShow { get; set; }

        /// <summary>
        /// Blank text yields null before the switch. For the numeric and SI_NO types the parse
        /// calls throw on text they cannot read, and the decimal, int and long parses use the
        /// current culture.
        /// </summary>
        public object ValorDefectoObj { get

            {
                if (ValorDefecto.IsNullOrWhiteSpace())
                    return null;

                switch (Tipo)
                {
                    case TipoParametroConsultaSQL.NUMERO_DECIMAL:
                        return decimal.Parse(ValorDefecto);
                    case TipoParametroConsultaSQL.SELECCION_ENTIDAD:
                        if (ValorDefecto.IsNullOrWhiteSpace())
                            return null;
                        else
                        {
                            try
                            {
                                // Takes the second ';'-separated segment and removes "SHOW=":
                                // "a;SHOW=b" gives "b". Text without a second segment throws, and
                                // the catch returns null.
                                return ValorDefecto.Split(';')[1].Replace("SHOW=", "");
                            }
                            catch { return null; }
                        }
                    case TipoParametroConsultaSQL.FECHA:
                    case TipoParametroConsultaSQL.FECHA_HORA:
                        // FECHA and FECHA_HORA both read a single day/month/year value, matching
                        // the "dd/MM/yyyy" form the setter writes for DateTime values.
                        return DateTimeUtil.ParseDayMonthYear(ValorDefecto);
                    case TipoParametroConsultaSQL.NUMERO_ENTERO:
                        return int.Parse(ValorDefecto);
                    case TipoParametroConsultaSQL.NUMERO_GRANDE:
                        return long.Parse(ValorDefecto);
                    case TipoParametroConsultaSQL.TEXTO:
                        return ValorDefecto;
                    case TipoParametroConsultaSQL.SELECCION_TEXTO_NO_CONFIGURABLE:
                        return ValorDefecto;
                    case TipoParametroConsultaSQL.FECHA_CON_FORMATO:
                        return ValorDefecto;
                    // bool.Parse accepts only "True" or "False", ignoring case and surrounding
                    // whitespace.
                    case TipoParametroConsultaSQL.SI_NO:
                        return bool.Parse(ValorDefecto);
                    default:                        
                        return null;

                }
            }

            // DateTime values keep only the date, so a FECHA_HORA time is lost. In the format the
            // '/' is replaced by the current culture's date separator. Any other value is stored
            // through ToStringOrEmpty.
            set
            {
                if (value is DateTime)
                    ValorDefecto = ((DateTime)value).ToString("dd/MM/yyyy");
                else                
                    ValorDefecto = value.ToStringOrEmpty();
            }            
        }
    }
}

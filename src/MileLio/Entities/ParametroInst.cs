/*
 * Holds one parameter value attached to the record named by tEntidad and IDEntidadSistema, as a
 * self-tracking entity. Each scalar setter records the old value in ChangeTracker and calls
 * OnPropertyChanged, which marks the object Modified unless it is Added or Deleted. The Parametro
 * and Valor navigation setters run Fixup methods that keep the related Instanciaciones collections
 * and the foreign keys IDParametro and IDValor in step. The value is stored either as text in
 * ValorPrimitivo or, for LOV parameters, as the Valor reference, chosen by
 * Parametro.TipoParametro. ValorGenerico, ValorObj and the typed Get methods read that storage
 * back, so Parametro must be set before any of them is used.
 */
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the serializer keep shared references and cycles, such as a
    /// Parametro whose Instanciaciones lists this object back; the KnownType attributes declare the
    /// two navigation types.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Parametro))]
    [KnownType(typeof(ParametroValor))]
    public class ParametroInst : IObjectWithChangeTracker
    , INotifyPropertyChanged, Commons.Interfaces.ISTAuditableEntity
        , Commons.Interfaces.ISTEntity  // Generación alternativa de get Id()
    {


        #region Primitive Properties


        /// <summary>
        /// Read-only alias of the key for generic ISTEntity code; it reads the same backing field
        /// as IDParametroInst.
        /// </summary>
        [DataMember]  // <-- si es campo simple (int, string...)
        public long ID { get{ return _iDParametroInst; } }
        /// <summary>
        /// The key property name is given both statically and per instance, so generic code can
        /// reach it with or without an object; both forms return the same text.
        /// </summary>
        [DataMember]  // <-- si es campo simple (int, string...)
        public static string StaticIDPropertyName{ get { return "IDParametroInst"; } }
        [DataMember]  // <-- si es campo simple (int, string...)
        public string IDPropertyName{ get { return "IDParametroInst"; } }
        /// <summary>
        /// Both forms report true, because the key is the single property IDParametroInst.
        /// </summary>
        [DataMember]  // <-- si es campo simple (int, string...)
        public static bool StaticHasOnePropertyID{ get { return true; } }
        [DataMember]  // <-- si es campo simple (int, string...)
        public bool HasOnePropertyID{ get { return true; } }


        [DataMember]  // <-- si es campo simple (int, string...)
        public long IDParametroInst
        {
            get
            {
                return _iDParametroInst;
            }
            set
            {
                if (_iDParametroInst != value)
                {
                    // Once tracking is on, the key may change only while the object is Added; for
                    // example, a tracked object in another state set from 5 to 6 throws before the
                    // assignment and keeps 5.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDParametroInst' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDParametroInst = value;
                    OnPropertyChanged("IDParametroInst");
                }
            }
        }
        private long _iDParametroInst;
        /// <summary>
        /// Foreign key to Parametro; FixupParametro writes it whenever a Parametro is attached.
        /// </summary>
        [DataMember]  // <-- si es campo simple (int, string...)
        public long IDParametro
        {
            get
            {
                return _iDParametro;
            }
            set
            {
                if (_iDParametro != value)
                {
                    ChangeTracker.RecordOriginalValue("IDParametro", _iDParametro);
                    // During deserialization the navigation may not be loaded yet, so the
                    // cross-check is skipped. Otherwise a key that no longer matches the attached
                    // Parametro drops the reference. FixupParametro assigns exactly
                    // Parametro.IDParametro, so attaching a Parametro never clears itself here.
                    if (!IsDeserializing)
                    {
                        if (Parametro != null && Parametro.IDParametro != value)
                        {
                            Parametro = null;
                        }
                    }
                    _iDParametro = value;
                    OnPropertyChanged("IDParametro");
                }
            }
        }
        private long _iDParametro;
        /// <summary>
        /// Stored as int; the Entidad property below converts it to and from the enum. The setter
        /// is internal, so code outside the assembly changes it through Entidad.
        /// </summary>
        [DataMember]  // <-- si es campo simple (int, string...)
        
        /// <remarks>
        /// No se puede usar un enum, o se pierde la posibilidad de usarla desde los formularios xaml. Se puede hacer cast entre Entidad y Int32
        /// </remarks> 
        public int tEntidad
        {
            get
            {
                return _tEntidad;
            }
            internal set
            {
                if (_tEntidad != value)
                {
                    ChangeTracker.RecordOriginalValue("tEntidad", _tEntidad);
                    _tEntidad = value;
                    OnPropertyChanged("tEntidad");
                }
            }
        }
        private int _tEntidad;
        [DataMember]  // <-- si es campo simple (int, string...)
        public long IDEntidadSistema
        {
            get
            {
                return _iDEntidadSistema;
            }
            set
            {
                if (_iDEntidadSistema != value)
                {
                    ChangeTracker.RecordOriginalValue("IDEntidadSistema", _iDEntidadSistema);
                    _iDEntidadSistema = value;
                    OnPropertyChanged("IDEntidadSistema");
                }
            }
        }
        private long _iDEntidadSistema;
        [DataMember]  // <-- si es campo simple (int, string...)
        public Nullable<long> IDValor
        {
            get
            {
                return _iDValor;
            }
            set
            {
                // The comparison is lifted over Nullable, so null and a value count as different
                // and trigger the change recording below.
                if (_iDValor != value)
                {
                    ChangeTracker.RecordOriginalValue("IDValor", _iDValor);
                    if (!IsDeserializing)
                    {
                        // The lifted != returns true when value is null, so setting IDValor to
                        // null while a Valor is attached also clears Valor.
                        if (Valor != null && Valor.IDParametroValor != value)
                        {
                            Valor = null;
                        }
                    }
                    _iDValor = value;
                    OnPropertyChanged("IDValor");
                }
            }
        }
        private Nullable<long> _iDValor;
        /// <summary>
        /// Text form of the value for every type except LOV; ValorObj parses Booleano, Entero,
        /// Decimal, IDEntidad and Fecha back from it.
        /// </summary>
        [DataMember]  // <-- si es campo simple (int, string...)
        public string ValorPrimitivo
        {
            get
            {
                return _valorPrimitivo;
            }
            set
            {
                if (_valorPrimitivo != value)
                {
                    ChangeTracker.RecordOriginalValue("ValorPrimitivo", _valorPrimitivo);
                    _valorPrimitivo = value;
                    OnPropertyChanged("ValorPrimitivo");
                }
            }
        }
        private string _valorPrimitivo;
        /// <summary>
        /// UsrCreacion, FechaCreacion, UsrModificacion and FechaModificacion are audit fields;
        /// their setters only track changes and fill in nothing themselves.
        /// </summary>
        [DataMember]  // <-- si es campo simple (int, string...)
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
        [DataMember]  // <-- si es campo simple (int, string...)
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
        [DataMember]  // <-- si es campo simple (int, string...)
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
        [DataMember]  // <-- si es campo simple (int, string...)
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
        [DataMember]  // <-- si es campo simple (int, string...)
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Arrays are compared by reference, so assigning a new array with identical bytes
                // still records an original value and marks the object Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private byte[] _rowVersion;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Parent parameter definition; its TipoParametro decides how every value accessor below
        /// reads and writes the value.
        /// </summary>
        [DataMember]  // <-- Si es navegador de un lado u otro (también valido para colecciones)
        
        public Parametro Parametro
        {
            get
            {
                return _parametro;
            }
            set
            {
                if (!ReferenceEquals(_parametro, value))
                {
                    // With ManualPropertySet only the field is replaced: no fixup, no original
                    // value and no notification, and the previous reference is not kept.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _parametro;
                    _parametro = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupParametro(previousValue);
                        OnNavigationPropertyChanged("Parametro");
                    }
                }
            }
        }
        private Parametro _parametro;
        /// <summary>
        /// Selected entry for LOV parameters; FixupValor mirrors it into IDValor.
        /// </summary>
        [DataMember]  // <-- Si es navegador de un lado u otro (también valido para colecciones)
        
        public ParametroValor Valor
        {
            get
            {
                return _valor;
            }
            set
            {
                if (!ReferenceEquals(_valor, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _valor;
                    _valor = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupValor(previousValue);
                        OnNavigationPropertyChanged("Valor");
                    }
                }
            }
        }
        private ParametroValor _valor;

        #endregion
    
        #region ChangeTracking

        /// <summary>
        /// Any state other than Added or Deleted becomes Modified on a scalar change, so a new
        /// object stays an insert and a deleted one stays a delete.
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
        /// Navigation changes only notify listeners; the state moves to Modified through the
        /// foreign-key setter that the fixup calls, and only when the key value actually changes.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit interface implementation, so subscribers must go through
        /// INotifyPropertyChanged; handlers are stored in the private _propertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;



        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Created lazily on first access, so it is never null through this getter. Each new
        /// tracker is wired to HandleObjectStateChanging.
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
                // Moves the state-change subscription from the old tracker to the new one, so only
                // the current tracker can clear the navigations.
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
        /// On a move to Deleted, both navigation references are set to null. That runs both fixups,
        /// removes this object from the related Instanciaciones collections and clears IDValor.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Follows a related object's state: when the sender reports a change to Deleted, this
        /// object is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {            
                this.MarkAsDeleted();         
            }
        }

        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.    
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Set before the serializer fills any member. While it is true, the key setters skip their
        /// navigation checks and both Fixup methods return at once, so members arriving in any
        /// order do not clear one another.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Once all members are loaded, fixups run again for later changes and change tracking
            // is switched on.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Virtual, so a subclass can clear more references; each assignment here goes through the
        /// normal setter and its fixup.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Parametro = null;
            Valor = null;
        }
        /// <summary>
        /// Keeps both ends of the association consistent after Parametro is replaced. It detaches
        /// this object from the old parent, attaches it to the new one, copies the key and records
        /// the original reference.
        /// </summary>
        private void FixupParametro(Parametro previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Guarded by Contains, so a previous parent that never listed this object is left
            // untouched.
            if (previousValue != null && previousValue.Instanciaciones.Contains(this))
            {
                previousValue.Instanciaciones.Remove(this);
            }
    
            if (Parametro != null)
            {
                if (!Parametro.Instanciaciones.Contains(this))
                {
                    Parametro.Instanciaciones.Add(this);
                }
    
                // Nothing clears IDParametro when Parametro becomes null, because the key is a
                // non-nullable long and keeps its last value.
                IDParametro = Parametro.IDParametro;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original equals the new reference, the change was undone (for
                // example A to B, then back to A), so the entry is removed. Otherwise the previous
                // reference is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Parametro")
                    && (ChangeTracker.OriginalValues["Parametro"] == Parametro))
                {
                    ChangeTracker.OriginalValues.Remove("Parametro");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Parametro", previousValue);
                }
                // A newly attached Parametro that is not yet tracked starts tracking too, so
                // changes made to it through this object are recorded.
                if (Parametro != null && !Parametro.ChangeTracker.ChangeTrackingEnabled)
                {
                    Parametro.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupParametro, but for Valor and the nullable IDValor. skipKeys leaves
        /// IDValor as it is when Valor becomes null; the only call here uses the default false.
        /// </summary>
        private void FixupValor(ParametroValor previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Instanciaciones.Contains(this))
            {
                previousValue.Instanciaciones.Remove(this);
            }
    
            if (Valor != null)
            {
                if (!Valor.Instanciaciones.Contains(this))
                {
                    Valor.Instanciaciones.Add(this);
                }
    
                IDValor = Valor.IDParametroValor;
            }
            else if (!skipKeys)
            {
                // Removing Valor also clears its key, which the IDValor setter tracks and reports
                // as a property change.
                IDValor = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Valor")
                    && (ChangeTracker.OriginalValues["Valor"] == Valor))
                {
                    ChangeTracker.OriginalValues.Remove("Valor");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Valor", previousValue);
                }
                if (Valor != null && !Valor.ChangeTracker.ChangeTrackingEnabled)
                {
                    Valor.StartTracking();
                }
            }
        }

        #endregion
    
        #region GetHashCode

        /// <summary>
        /// An object with a key hashes by that key, truncated to int by the cast in an unchecked
        /// context, so ID 4294967297 hashes as 1. An object with ID 0 or less falls back to the
        /// reference hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
            {
                return (int) this.ID;
            }
            return base.GetHashCode();
        }

        /// <summary>
        /// Leaves every field at its default and chooses no value, since no Parametro is known yet.
        /// </summary>
        public ParametroInst()
        {                
        }

        /// <summary>
        /// Parametro is assigned before the null check. With null, the setter sees no change from
        /// the empty field, so nothing is tracked or fixed up before the ArgumentNullException.
        /// </summary>
        public ParametroInst(Entidad TipoEntidad, long IDEntidadSistema, Parametro Parametro)
        {
            this.Entidad = TipoEntidad;
            this.IDEntidadSistema = IDEntidadSistema;
            this.Parametro = Parametro;
            if (Parametro == null)
            {
                throw new ArgumentNullException("Parametro");
            }

            // Each type gets a starting value: the first possible value for LOV, empty text for
            // Texto and IDEntidad, "False" for Booleano and "0" for both numeric types. Fecha gets
            // null through ValorGenerico, which clears ValorPrimitivo and Valor. Any type not
            // listed keeps the defaults.
            switch (Parametro.TipoParametro)
            {
                case TipoParametro.LOV:
                    // LINQ First throws InvalidOperationException when ValoresPosibles is empty.
                    ValorGenerico = Parametro.ValoresPosibles.First(); // Valor por defecto
                    break;
                case TipoParametro.Texto:
                    ValorPrimitivo = ""; // Valor por defecto
                    break;
                case TipoParametro.Booleano:
                    ValorPrimitivo = false.ToString(); // Valor por defecto
                    break;
                case TipoParametro.Entero:
                case TipoParametro.Decimal:
                    ValorPrimitivo = "0"; // Valor por defecto
                    break;
                case TipoParametro.IDEntidad:
                    ValorPrimitivo = "";
                    break;
                case TipoParametro.Fecha:
                    ValorGenerico = null;
                    break;
            }

        }
        #endregion

        /// <summary>
        /// No se puede usar un enum, o se pierde la posibilidad de usarla desde los formularios xaml. Se puede hacer cast entre Entidad y Int32
        /// </summary>
        public Entidad Entidad 
        {
            // Both directions are plain casts, so any int round-trips even if it names no Entidad
            // member.
            get { return (Entidad)tEntidad; } 
            set { tEntidad = (int)value; } 
        }

        public void Validate()
        {
        }


        /// <summary>
        /// One constraint: no two instances may share the same Parametro, IDEntidadSistema and
        /// tEntidad, meaning one value per parameter per record.
        /// </summary>
        public List<Commons.Utils.UniqueConstraint> GetUniqueKeyProperties()
        {
            List<Commons.Utils.UniqueConstraint> lista = new List<Commons.Utils.UniqueConstraint>();
            lista.Add (new UniqueConstraint<ParametroInst>(null,x=>x.Parametro, x => x.IDEntidadSistema, x => x.tEntidad));
            return lista;
        }

      ///<remarks>No lo dejo en ParametroObj</remarks>
      ///<summary>
      ///<para>Se usa en las transacciones cuando se pretende comparar dos objetos, determinar su igualdad.</para>
      ///</summary>


        public override bool Equals(object o)
        {
            // Equality is delegated entirely to IsEntityEqual, while the hash comes from ID alone.
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// Shows the display value, so a Booleano shows the converter's text, not the stored text;
        /// it returns null when there is no value.
        /// </summary>
        public override string ToString()
        {
            if (ValorGenerico == null) return null;
            return ValorGenerico.ToString(); // Herencia del la propiedad base.
        }

        public object ValorGenerico
        {
            get
            {
                // LOV values live only in the Valor reference; ValorPrimitivo is not consulted for
                // them.
                if (Parametro.TipoParametro == TipoParametro.LOV)
                {
                    return Valor;
                }
                if (Parametro.TipoParametro == TipoParametro.Booleano)
                {
                    bool b;
                    // bool.TryParse accepts "True" or "False" in any casing, and "1" or "0" are
                    // accepted as a fallback. Any other text, including null, makes the getter
                    // return null. For example, "1" gives true, and "yes" gives null.
                    if (!bool.TryParse(ValorPrimitivo, out b))
                    {
                        if (ValorPrimitivo == "1")
                        {
                            b = true;
                        }
                        else if (ValorPrimitivo == "0")
                        {
                            b = false;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    // The parsed bool goes through BooleanoConverter asking for a String. The
                    // result comes back only if it is a string, otherwise null.
                    return (new BooleanoConverter()
                        .Convert(b, typeof(String), null, null)) as String;
                }
                // Texto, Entero, Decimal, IDEntidad and Fecha all return the stored text
                // unchanged.
                return ValorPrimitivo;
            }
            set
            {
                // Null clears both storages, whatever the type, and clearing Valor also clears
                // IDValor through FixupValor.
                if (value == null)
                {
                    ValorPrimitivo = null;
                    Valor = null;
                }
                else if (Parametro.TipoParametro == TipoParametro.LOV)
                {
                    // The as cast turns any object that is not a ParametroValor into null, which
                    // detaches the current Valor.
                    Valor = value as ParametroValor;
                }
                else if (Parametro.TipoParametro == TipoParametro.Fecha)
                {
                    // The cast throws InvalidCastException if the object is not a DateTime. The
                    // "/" in a custom format is the current culture's date separator.
                    ValorPrimitivo = ((DateTime)value).ToString("dd/MM/yy");
                }
                else
                {
                    // Other types are stored as ToString text, so a bool true becomes "True",
                    // which the Booleano readers accept.
                    ValorPrimitivo = value.ToString() ?? "";
                }
            }
        }

        /// <summary>
        /// Typed value parsed from storage: bool, decimal, int, long, the Valor entry, the text, or
        /// a date. Text that does not parse gives null instead of throwing.
        /// </summary>
        public object ValorObj
        {
            get
            {
                switch (Parametro.TipoParametro)
                {
                    case TipoParametro.Booleano:
                        {
                            bool bool1;
                            if (!bool.TryParse(ValorPrimitivo, out bool1))
                            {
                                if (ValorPrimitivo == "1")
                                {
                                    return true ;
                                }
                                else if (ValorPrimitivo == "0")
                                {
                                    return false;
                                }
                                else
                                {
                                    return null;
                                }
                            }
                            return bool1;
                        }
                    case TipoParametro.Decimal:
                        {
                            decimal dec;
                            // Decimal.TryParse follows the current culture, so the same text can
                            // parse differently under a culture that uses a comma as the decimal
                            // separator.
                            if (!Decimal.TryParse(ValorPrimitivo, out dec)) { return null; }
                            return dec;
                        }
                    case TipoParametro.Entero:
                        {
                            int entero;
                            // Values outside the Int32 range fail to parse; for example,
                            // "3000000000" yields null.
                            if (!Int32.TryParse(ValorPrimitivo, out entero)) { return null; }
                            return entero;
                        }
                    case TipoParametro.IDEntidad:
                        {
                            long entero;
                            if (!Int64.TryParse(ValorPrimitivo, out entero)) { return null; }
                            return entero;
                        }
                    case TipoParametro.LOV:
                        {
                            return Valor;
                        }
                    case TipoParametro.Texto:
                        {
                            return ValorPrimitivo;
                        }
                    case TipoParametro.Fecha:
                        {
                            return DateTimeUtil.ParseDayMonthYear(ValorPrimitivo);
                        }
                    // Any TipoParametro without a case above throws, naming the parameter Codigo.
                    default:
                        throw new Commons.Exceptions.ErrorDeProgramacionException("Falta el case en el switch de TipoParametro " + Parametro.Codigo);

                }
            }
        }

        /// <summary>
        /// Each typed getter first checks TipoParametro, then casts ValorObj. Here an unparsable
        /// value makes ValorObj null, and unboxing null to bool throws NullReferenceException.
        /// </summary>
        public bool GetBoolean()
        {
            if (Parametro.TipoParametro != TipoParametro.Booleano)
            {
                throw new Commons.Exceptions.ErrorDeProgramacionException("El Parametro no es de tipo booleano " + Parametro.Codigo);
            }
            return (bool)ValorObj;
        }

        /// <summary>
        /// Accepts Entero as well as Decimal. An int is widened through text; for example, 42
        /// becomes "42" and then 42m. An unparsable value is null, matches neither branch and
        /// throws ErrorDeProgramacionException.
        /// </summary>
        public decimal GetDecimal()
        {
            if (Parametro.TipoParametro != TipoParametro.Decimal && Parametro.TipoParametro != TipoParametro.Entero)
            {
                throw new Commons.Exceptions.ErrorDeProgramacionException("El Parametro no es de tipo decimal " + Parametro.Codigo);
            }
            var obj = ValorObj;
            if (obj is decimal) { return (decimal) ValorObj; }
            else if (obj is Int32)
            {
                return Decimal.Parse(obj + "");
            }
            else
            {
                throw new Commons.Exceptions.ErrorDeProgramacionException("Error en tipos en parámetro " + Parametro.Codigo);
            }
        }

        /// <summary>
        /// Only Entero qualifies; an unparsable value makes the unboxing cast throw
        /// NullReferenceException.
        /// </summary>
        public int GetInt()
        {
            if (Parametro.TipoParametro != TipoParametro.Entero)
            {
                throw new Commons.Exceptions.ErrorDeProgramacionException("El Parametro no es de tipo entero " + Parametro.Codigo);
            }
            return (int)ValorObj;
        }

        /// <summary>
        /// Checks for null before casting, so a missing or unparsable entity id returns null
        /// instead of throwing.
        /// </summary>
        public long? GetIDEntidad()
        {
            if (Parametro.TipoParametro != TipoParametro.IDEntidad)
            {
                throw new Commons.Exceptions.ErrorDeProgramacionException("El Parametro no es de tipo entidad " + Parametro.Codigo);
            }
            if (ValorObj == null) { return null; }
            return (long)ValorObj;
        }

        /// <summary>
        /// Returns the Valor reference; the cast passes null through when no entry is selected.
        /// </summary>
        public ParametroValor GetLOV()
        {
            if (Parametro.TipoParametro != TipoParametro.LOV)
            {
                throw new Commons.Exceptions.ErrorDeProgramacionException("El Parametro no es de tipo LOV " + Parametro.Codigo);
            }
            return (ParametroValor)ValorObj;
        }

        /// <summary>
        /// The string cast passes null through, so a cleared value returns null.
        /// </summary>
        public string GetString()
        {
            if (Parametro.TipoParametro != TipoParametro.Texto)
            {
                throw new Commons.Exceptions.ErrorDeProgramacionException("El Parametro no es de tipo texto " + Parametro.Codigo);
            }
            return (string)ValorObj;
        }

        /// <summary>
        /// The nullable cast passes a null ValorObj through, so a missing date comes back as null.
        /// </summary>
        public DateTime? GetDate()
        {
            if (Parametro.TipoParametro != TipoParametro.Fecha)
            {
                throw new Commons.Exceptions.ErrorDeProgramacionException("El Parametro no es de tipo Fecha " + Parametro.Codigo);
            }
            return (DateTime?)ValorObj;
        }
    }
}

/*
 * Represents a fixed-fund record that ties an amount (Monto) to a Caja and a Moneda, with audit
 * fields, six generic Dato slots, a row version and a Borrado flag, exchanged as a data contract
 * with reference preservation. Each scalar setter ignores equal assignments, passes the old value
 * to the ChangeTracker and then calls OnPropertyChanged, which moves the entity to Modified unless
 * it is Added or Deleted. The Fixup methods keep the Caja and Moneda references in step with
 * IDCaja, IDMoneda and each principal's FondosFijos collection, and they do nothing while
 * IsDeserializing is true. A move to Deleted clears both references, and the ISTEntity members
 * validate the two links and declare the Moneda and Caja pair as a unique key.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace MileLio.Entities
{
    /// <summary>
    /// No Metadata documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    [global::System.Runtime.Serialization.KnownType(typeof(Caja))]
    [global::System.Runtime.Serialization.KnownType(typeof(Moneda))]
    public class CajaFondoFijo : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Fields

        /// <summary>
        /// Single backing store for the key: both ID and IDCajaFondoFijo read it, and only the
        /// IDCajaFondoFijo setter writes it.
        /// </summary>
        private long _iDCajaFondoFijo;
        private decimal _monto;
        private long _iDCaja;
        private long _iDMoneda;
        private long _usrCreacion;
        private DateTime _fechaCreacion;
        private long? _usrModificacion;
        private DateTime? _fechaModificacion;
        private double? _dato1;
        private double? _dato2;
        private double? _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;
        private byte[] _rowVersion;
        private bool _borrado;

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of IDCajaFondoFijo; GetHashCode reads the key through it.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long ID
        {
            get
            {
                return _iDCajaFondoFijo;
            }
        }

        /// <summary>
        /// Returns the same key property name as the instance IDPropertyName, so code that has no
        /// instance can still look up the key by name.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public static string StaticIDPropertyName
        {
            get
            {
                return "IDCajaFondoFijo";
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string IDPropertyName
        {
            get
            {
                return "IDCajaFondoFijo";
            }
        }
        /// <summary>
        /// This property and HasOnePropertyID both return true because the key is the single
        /// IDCajaFondoFijo property.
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
        public long IDCajaFondoFijo
        {
            get
            {
                return _iDCajaFondoFijo;
            }
            set
            {
                if (_iDCajaFondoFijo != value)
                {
                    // Key changes are refused once tracking is on, unless the entity is still
                    // Added. For example, a new object whose tracker is not enabled may take any
                    // key, but OnDeserializedMethod enables tracking, so changing the key of a
                    // deserialized object throws unless its state is Added.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDCajaFondoFijo' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Unlike the other scalar setters, this one records no original value before
                    // the key is overwritten.
                    _iDCajaFondoFijo = value;
                    OnPropertyChanged("IDCajaFondoFijo");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Monto
        {
            get
            {
                return _monto;
            }
            set
            {
                // Assigning the current amount again does nothing: no original value is recorded
                // and the state stays as it is.
                if (_monto != value)
                {
                    ChangeTracker.RecordOriginalValue("Monto", _monto);
                    _monto = value;
                    OnPropertyChanged("Monto");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long IDCaja
        {
            get
            {
                return _iDCaja;
            }
            set
            {
                if (_iDCaja != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCaja", _iDCaja);
                    // While the serializer is populating the object, only the key is stored, and
                    // any Caja reference that arrives with it is left untouched.
                    if (!IsDeserializing)
                    {
                        // A loaded Caja whose own IDCaja differs from the new key is dropped, so
                        // the reference and the key never disagree. Setting Caja to null runs
                        // FixupCaja, which removes this object from that Caja's FondosFijos. When
                        // FixupCaja itself writes IDCaja = Caja.IDCaja the ids match, so the
                        // reference is kept.
                        if (this.Caja != null && this.Caja.IDCaja != value)
                        {
                            this.Caja = null;
                        }
                    }
                    _iDCaja = value;
                    OnPropertyChanged("IDCaja");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long IDMoneda
        {
            get
            {
                return _iDMoneda;
            }
            set
            {
                if (_iDMoneda != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
                    if (!IsDeserializing)
                    {
                        // Same rule as for IDCaja: a Moneda with a different IDMoneda is released,
                        // and FixupMoneda removes this object from its FondosFijos.
                        if (this.Moneda != null && this.Moneda.IDMoneda != value)
                        {
                            this.Moneda = null;
                        }
                    }
                    _iDMoneda = value;
                    OnPropertyChanged("IDMoneda");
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
        public double? Dato1
        {
            get
            {
                return _dato1;
            }
            set
            {
                // The lifted != on double? is true when exactly one side is null, and also when
                // both sides are NaN, so assigning NaN over NaN still records an original value
                // and raises PropertyChanged.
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
                if (_dato4 != value)
                {
                    // string != compares contents, so assigning an equal string that is a
                    // different instance counts as no change.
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // byte[] != compares references, so assigning a new array with identical bytes
                // still counts as a change and marks the entity Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Borrado
        {
            get
            {
                return _borrado;
            }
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
        #endregion
        #region Navigation Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Caja Caja
        {
            get
            {
                return _caja;
            }
            set
            {
                // The work below runs only for a different instance; assigning the same Caja
                // object again does nothing.
                if (!ReferenceEquals(_caja, value))
                {
                    // With ManualPropertySet on, the reference is stored without fixup or
                    // notification, so the caller must keep FondosFijos and IDCaja consistent.
                    var previousValue = !ChangeTracker.ManualPropertySet ? _caja : null;
                    _caja = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs after _caja holds the new value because FixupCaja reads the
                        // Caja property to decide what to add and which key to copy.
                        FixupCaja(previousValue);
                        // Any state change comes from FixupCaja writing IDCaja; this call only
                        // raises PropertyChanged.
                        OnNavigationPropertyChanged("Caja");
                    }
                }
            }
        }
        private Caja _caja;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Moneda Moneda
        {
            get
            {
                return _moneda;
            }
            set
            {
                // Mirrors the Caja setter for the Moneda reference, with FixupMoneda keeping
                // IDMoneda and Moneda.FondosFijos in step.
                if (!ReferenceEquals(_moneda, value))
                {
                    var previousValue = !ChangeTracker.ManualPropertySet ? _moneda : null;
                    _moneda = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupMoneda(previousValue);
                        OnNavigationPropertyChanged("Moneda");
                    }
                }
            }
        }
        private Moneda _moneda;
        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // A scalar edit moves the entity to Modified from any state other than Added or
            // Deleted, so a new entity stays Added and a deleted one stays Deleted.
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
        /// Raises the event only and, unlike OnPropertyChanged, leaves the tracker state alone.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Implemented explicitly, so subscribers must go through the INotifyPropertyChanged
        /// interface; their handlers are stored in the private _propertyChanged event.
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
                // Created on first access, so every setter can use ChangeTracker without a null
                // check; the state-changing handler is attached once, when the tracker is created.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Detaching from the outgoing tracker before attaching to the incoming one stops a
                // replaced tracker from clearing this entity's references later. Assigning null
                // leaves no tracker until the getter creates a fresh one.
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
            // A move to Deleted clears Caja and Moneda through their setters, which removes this
            // object from both principals' FondosFijos collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Any other state transition of the sender is ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; the foreign-key
        /// setters and the Fixup methods check it so they do not react to a partly populated
        /// object.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [global::System.Runtime.Serialization.OnDeserializing()]
        public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }

        [global::System.Runtime.Serialization.OnDeserialized()]
        public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on after each deserialization, and from then on IDCajaFondoFijo
            // can change only while the state is Added.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Clears through the property setters rather than the fields, so fixup and
            // notification run for each cleared reference.
            Caja = null;
            Moneda = null;
        }

        #endregion
    
        #region Association Fixup
        private void FixupCaja(Caja previousValue)
        {
            if (IsDeserializing)
            {
                // Deserialization is in progress, don't do any fixup.
                return;
            }
    
            // The Contains checks keep FondosFijos free of duplicates and avoid removing an entry
            // that is not there.
            if (previousValue != null && previousValue.FondosFijos.Contains(this))
            {
                previousValue.FondosFijos.Remove(this);
            }
    
            if (Caja != null)
            {
                if (!Caja.FondosFijos.Contains(this))
                {
                    Caja.FondosFijos.Add(this);
                }
                // Copies the principal's key; the IDCaja setter does nothing if the value already
                // matches. Clearing Caja to null leaves IDCaja at its old value.
                IDCaja = Caja.IDCaja;
            }
    
            if(ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new Caja equals (by ==) the value stored under "Caja", that entry is
                // removed instead of recording previousValue, so assigning back the stored
                // reference drops the record.
                if (ChangeTracker.OriginalValues.ContainsKey("Caja") && ChangeTracker.OriginalValues["Caja"] == Caja)
                {
                    ChangeTracker.OriginalValues.Remove("Caja");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Caja", previousValue);
                }
                // StartTracking is called on a newly attached Caja whose tracking is off, so both
                // ends of the association are tracked.
                if (Caja != null && !Caja.ChangeTracker.ChangeTrackingEnabled)
                {
                    Caja.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupCaja, applied to Moneda, IDMoneda and the "Moneda" entry in
        /// OriginalValues.
        /// </summary>
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing)
            {
                // Deserialization is in progress, don't do any fixup.
                return;
            }
    
            if (previousValue != null && previousValue.FondosFijos.Contains(this))
            {
                previousValue.FondosFijos.Remove(this);
            }
    
            if (Moneda != null)
            {
                if (!Moneda.FondosFijos.Contains(this))
                {
                    Moneda.FondosFijos.Add(this);
                }
                IDMoneda = Moneda.IDMoneda;
            }
    
            if(ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda") && ChangeTracker.OriginalValues["Moneda"] == Moneda)
                {
                    ChangeTracker.OriginalValues.Remove("Moneda");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                }
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled)
                {
                    Moneda.StartTracking();
                }
            }
        }

        #endregion

        #region ST costumization


        /// <summary>
        /// Calcula el hashcode del objeto.
        /// </summary>
        /// <returns>hashcode del objeto.</returns>
        public override int GetHashCode()
        {
            // A saved entity hashes by its key, while an unsaved one (ID 0 or below) uses the
            // object-identity hash, so its hash changes once it gets a positive key. In an
            // unchecked context the (int) cast keeps the low 32 bits, so ID 4294967297 hashes to
            // 1.
            return ID > 0 ? (int)ID : base.GetHashCode();
        }

        #endregion

        #region ISTEntity miembros

        /// <summary>
        /// Valida los datos.
        /// </summary>
        void ISTEntity.Validate()
        {
            // A link counts as present if either the key or the reference is set, so a new entity
            // that holds only a Caja object passes before IDCaja is filled. Caja is checked first,
            // so when both links are missing only the Caja failure is reported.
            if (IDCaja == 0 && this.Caja == null)
            {
                throw new InvalidPropertyValueException(this, "Caja");
            }

            if (IDMoneda == 0 && this.Moneda == null)
            {
                throw new InvalidPropertyValueException(this, "Moneda");
            }
        }

        /// <summary>
        /// Regresa las restricciones de llave única de la entidad.
        /// </summary>
        List<UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            List<UniqueConstraint> constraints = new List<UniqueConstraint>();
            // Each call builds a new list with one constraint that names Moneda and Caja as the
            // properties that must be unique together.
            constraints.Add(new UniqueConstraint<CajaFondoFijo>(null, x => x.Moneda, x => x.Caja));
            return constraints;
        }

        #endregion

        #region Métodos de objeto

        /// <summary>
        /// Evalua la igualdad de dos objetos.
        /// </summary>
        /// <param name="o">Objeto a comparar.</param>
        /// <returns>Falso si los obejtos no son iguales o Verdadero si lo son.</returns>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// Regresa la representación en cadena de un objeto.
        /// </summary>
        /// <returns>Cadena de caracteres.</returns>
        public override string ToString()
        {
            // A null Moneda or Caja adds an empty string, so Moneda null, Caja text "C1" and Monto
            // 150.50 give " - C1 - 150.50", with the amount formatted in the current culture.
            return this.Moneda?.ToString() + " - " + this.Caja?.ToString() + " - " + Monto.ToString();
        }

        #endregion
    }
}

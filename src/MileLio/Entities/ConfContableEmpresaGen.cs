/*
 * Holds one company's general accounting configuration entry, which links a company, a currency
 * and an accounting account under an integer account type, as a self-tracking entity. Each scalar
 * setter hands the old value to ChangeTracker.RecordOriginalValue and then calls
 * OnPropertyChanged, which moves the tracker to Modified. Foreign-key setters drop a loaded
 * reference whose ID no longer matches. Navigation setters run a Fixup method that keeps the
 * related entity's Conf_Contable_Empresa_Gen collection, the foreign key and the recorded original
 * reference in step. The IsDeserializing flag, set and cleared by the serialization callbacks,
 * turns that fixup off while a stream is read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so this entity
    /// and the related entities whose collections point back to it can be serialized as one graph.
    /// The KnownType attributes register the three related types it can reach.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(CuentaContable))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(Moneda))]
    public class ConfContableEmpresaGen : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties

        /// <summary>
        /// ID mirrors IDConfContableEmpresaGen, and GetHashCode relies on it.
        /// </summary>
        [DataMember]
        public long ID => IDConfContableEmpresaGen;

        /// <summary>
        /// The static and instance members return the same key property name, so callers can read
        /// it with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName => "IDConfContableEmpresaGen";

        [DataMember]
        public string IDPropertyName => "IDConfContableEmpresaGen";

        /// <summary>
        /// Both HasOnePropertyID members return true, meaning the key is this single long property.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID => true;

        [DataMember]
        public bool HasOnePropertyID => true;

        /// <summary>
        /// Primary key. Unlike the other scalar properties, its setter does not call
        /// RecordOriginalValue.
        /// </summary>
        [DataMember]
        public long IDConfContableEmpresaGen
        {
            get
            {
                return _iDConfContableEmpresaGen;
            }
            set
            {
                // Assigning the current value does nothing, so it neither throws nor marks the
                // entity Modified.
                if (_iDConfContableEmpresaGen != value)
                {
                    // The key can be changed only while tracking is off or the entity is in the
                    // Added state; a tracked entity in any other state throws here.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDConfContableEmpresaGen' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDConfContableEmpresaGen = value;
                    // OnPropertyChanged moves a tracked entity to Modified unless it is Added or
                    // Deleted, and then raises PropertyChanged.
                    OnPropertyChanged("IDConfContableEmpresaGen");
                }
            }
        }
        private long _iDConfContableEmpresaGen;

        /// <summary>
        /// Foreign key that pairs with the Empresa navigation property. FixupEmpresa keeps the two
        /// equal when the reference is set.
        /// </summary>
        [DataMember]
        public long IDEmpresa
        {
            get
            {
                return _iDEmpresa;
            }
            set
            {
                if (_iDEmpresa != value)
                {
                    // The old value is recorded before the field is overwritten, so the tracker
                    // receives the pre-change value.
                    ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
                    // While deserializing, the reference is left alone so a key and a reference
                    // read from the stream both survive, whatever their order.
                    if (!IsDeserializing)
                    {
                        // Example: Empresa is loaded with IDEmpresa 5, and IDEmpresa is then set
                        // to 7. The reference is set to null through its setter, which removes
                        // this entity from the old Empresa's collection, and the field then stores
                        // 7. With Empresa null, FixupEmpresa does not touch the key.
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
        private long _iDEmpresa;

        /// <summary>
        /// Raw integer behind the TipoCuenta enum property. It is also the first member of the
        /// unique constraint returned by GetUniqueKeyProperties.
        /// </summary>
        [DataMember]
        public int tTipoCuenta
        {
            get
            {
                return _tTipoCuenta;
            }
            set
            {
                if (_tTipoCuenta != value)
                {
                    ChangeTracker.RecordOriginalValue("tTipoCuenta", _tTipoCuenta);
                    _tTipoCuenta = value;
                    OnPropertyChanged("tTipoCuenta");
                }
            }
        }
        private int _tTipoCuenta;

        /// <summary>
        /// Foreign key for Moneda. It follows the same pattern as IDEmpresa: record, clear a
        /// mismatched reference unless deserializing, store, notify.
        /// </summary>
        [DataMember]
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
                        if (Moneda != null && Moneda.IDMoneda != value)
                        {
                            Moneda = null;
                        }
                    }
                    _iDMoneda = value;
                    OnPropertyChanged("IDMoneda");
                }
            }
        }
        private long _iDMoneda;

        /// <summary>
        /// Foreign key for CuentaContable, with the same record, clear, store and notify steps as
        /// IDEmpresa.
        /// </summary>
        [DataMember]
        public long IDCuentaContable
        {
            get
            {
                return _iDCuentaContable;
            }
            set
            {
                if (_iDCuentaContable != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCuentaContable", _iDCuentaContable);
                    if (!IsDeserializing)
                    {
                        if (CuentaContable != null && CuentaContable.IDCuentaContable != value)
                        {
                            CuentaContable = null;
                        }
                    }
                    _iDCuentaContable = value;
                    OnPropertyChanged("IDCuentaContable");
                }
            }
        }
        private long _iDCuentaContable;

        /// <summary>
        /// The creation and modification members are ordinary tracked scalars, and nothing in this
        /// class assigns them.
        /// </summary>
        [DataMember]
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

        [DataMember]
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

        /// <summary>
        /// For nullable values, != is the lifted comparison, so going from null to a value, or from
        /// a value to null, counts as a change.
        /// </summary>
        [DataMember]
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
        private long? _usrModificacion;

        [DataMember]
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
        private DateTime? _fechaModificacion;

        /// <summary>
        /// For byte[], != compares references, so assigning a new array with identical bytes still
        /// records an original value and marks the entity Modified.
        /// </summary>
        [DataMember]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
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
        /// Dato1 to Dato3 are optional doubles, and Dato4 to Dato6 are strings. Each one follows
        /// the plain record-then-notify pattern and has no link to other members.
        /// </summary>
        [DataMember]
        public double? Dato1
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
        private double? _dato1;

        [DataMember]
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
        private double? _dato2;

        [DataMember]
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
        private double? _dato3;

        /// <summary>
        /// String != compares contents, so assigning an equal string held in a different instance
        /// is not a change.
        /// </summary>
        [DataMember]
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
        private string _dato5;

        [DataMember]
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
        private string _dato6;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Reference to the account. Its setter and FixupCuentaContable keep IDCuentaContable and
        /// the account's Conf_Contable_Empresa_Gen collection consistent with it.
        /// </summary>
        [DataMember]
        public CuentaContable CuentaContable
        {
            get
            {
                return _cuentaContable;
            }
            set
            {
                // The test is reference identity, so a different instance with the same ID still
                // counts as a new value.
                if (!ReferenceEquals(_cuentaContable, value))
                {
                    // When ChangeTracker.ManualPropertySet is true, only the field is assigned: no
                    // previous value is captured, and neither fixup nor notification runs.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _cuentaContable;
                    _cuentaContable = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs before the notification, so PropertyChanged listeners already
                        // see the synced key and collections.
                        FixupCuentaContable(previousValue);
                        OnNavigationPropertyChanged("CuentaContable");
                    }
                }
            }
        }
        private CuentaContable _cuentaContable;

        /// <summary>
        /// Company reference, kept in sync with IDEmpresa by FixupEmpresa.
        /// </summary>
        [DataMember]
        public Empresa Empresa
        {
            get
            {
                return _empresa;
            }
            set
            {
                if (!ReferenceEquals(_empresa, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _empresa;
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

        /// <summary>
        /// Currency reference, kept in sync with IDMoneda by FixupMoneda.
        /// </summary>
        [DataMember]
        public Moneda Moneda
        {
            get
            {
                return _moneda;
            }
            set
            {
                if (!ReferenceEquals(_moneda, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _moneda;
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

        /// <summary>
        /// Added and Deleted are kept as they are because they already imply persistence work. Any
        /// other state, including Unchanged, becomes Modified.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A navigation change does not change state by itself. The state changes only if the fixup
        /// writes a different foreign key, which then goes through OnPropertyChanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The event is implemented explicitly, so subscribers must go through
        /// INotifyPropertyChanged.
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

        /// <summary>
        /// The getter creates a tracker on first access and subscribes HandleObjectStateChanging,
        /// so ChangeTracker never returns null. The setter moves that subscription from the old
        /// tracker to the new one. Assigning null is allowed, and the next read creates a fresh
        /// tracker.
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

        #endregion

        #region Association Fixup

        /// <summary>
        /// When this entity's own tracker moves to Deleted, all three references are cleared.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        // This entity type is the dependent end in at least one association that performs cascading deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Transitions of the principal to any state other than Deleted are ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is read from the stream, so key setters keep their references
            // and the Fixup methods return at once.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // After deserialization completes, tracking is switched on, so changes made to an
            // entity received over the wire are tracked.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each assignment goes through its setter, so each Fixup removes this entity from the
        /// related entity's collection. The method is virtual so derived types can clear more
        /// references.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            CuentaContable = null;
            Empresa = null;
            Moneda = null;
        }

        /// <summary>
        /// Keeps the inverse collection, the foreign key and the original-value record consistent
        /// after CuentaContable changes.
        /// </summary>
        private void FixupCuentaContable(CuentaContable previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // The Contains check keeps Remove from running when the old account no longer lists
            // this entity.
            if (previousValue != null && previousValue.Conf_Contable_Empresa_Gen.Contains(this))
            {
                previousValue.Conf_Contable_Empresa_Gen.Remove(this);
            }

            // The new account gets this entity in its collection once, and the key is copied from
            // it. The key setter then sees a matching reference and leaves it in place.
            if (CuentaContable != null)
            {
                if (!CuentaContable.Conf_Contable_Empresa_Gen.Contains(this))
                {
                    CuentaContable.Conf_Contable_Empresa_Gen.Add(this);
                }
                if (IDCuentaContable != CuentaContable.IDCuentaContable)
                {
                    IDCuentaContable = CuentaContable.IDCuentaContable;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: a reference goes from account A to B, so A is recorded as the original.
                // If it later goes back to A, the stored original matches the current reference
                // and the entry is removed rather than recording B.
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaContable")
                    && ReferenceEquals(ChangeTracker.OriginalValues["CuentaContable"], CuentaContable))
                {
                    ChangeTracker.OriginalValues.Remove("CuentaContable");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CuentaContable", previousValue);
                }
                // A newly linked account whose tracking is off has tracking started, so changes
                // made through the graph are recorded on both ends.
                if (CuentaContable != null && !CuentaContable.ChangeTracker.ChangeTrackingEnabled)
                {
                    CuentaContable.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupCuentaContable, applied to Empresa, its collection and IDEmpresa.
        /// </summary>
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.Conf_Contable_Empresa_Gen.Contains(this))
            {
                previousValue.Conf_Contable_Empresa_Gen.Remove(this);
            }

            if (Empresa != null)
            {
                if (!Empresa.Conf_Contable_Empresa_Gen.Contains(this))
                {
                    Empresa.Conf_Contable_Empresa_Gen.Add(this);
                }
                if (IDEmpresa != Empresa.IDEmpresa)
                {
                    IDEmpresa = Empresa.IDEmpresa;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Empresa"], Empresa))
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupCuentaContable, applied to Moneda, its collection and IDMoneda.
        /// </summary>
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.Conf_Contable_Empresa_Gen.Contains(this))
            {
                previousValue.Conf_Contable_Empresa_Gen.Remove(this);
            }

            if (Moneda != null)
            {
                if (!Moneda.Conf_Contable_Empresa_Gen.Contains(this))
                {
                    Moneda.Conf_Contable_Empresa_Gen.Add(this);
                }
                if (IDMoneda != Moneda.IDMoneda)
                {
                    IDMoneda = Moneda.IDMoneda;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Moneda"], Moneda))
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

        /// <summary>
        /// A positive key is cast from long to int and used as the hash. An ID of 0 or less falls
        /// back to the reference-based hash, so the hash code changes when a saved ID is assigned.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
                return (int)ID;
            else
                return base.GetHashCode();
        }

        /// <summary>
        /// Checks the three required references in the order Moneda, Empresa, CuentaContable. It
        /// throws InvalidPropertyValueException naming the first one for which
        /// IDsHelper.ReferenceNulleableID yields no value.
        /// </summary>
        public void Validate()
        {
            if (!IDsHelper.ReferenceNulleableID<ConfContableEmpresaGen, Moneda>(this, x => x.Moneda).HasValue)
                throw new InvalidPropertyValueException(this, "Moneda");
            if (!IDsHelper.ReferenceNulleableID<ConfContableEmpresaGen, Empresa>(this, x => x.Empresa).HasValue)
                throw new InvalidPropertyValueException(this, "Empresa");
            if (!IDsHelper.ReferenceNulleableID<ConfContableEmpresaGen, CuentaContable>(this, x => x.CuentaContable).HasValue)
                throw new InvalidPropertyValueException(this, "CuentaContable");
        }

        /// <summary>
        /// Returns one constraint saying the combination of tTipoCuenta, Moneda and Empresa must be
        /// unique. The first argument passed to the constraint is null.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var unique = new List<UniqueConstraint>();
            unique.Add(new UniqueConstraint<ConfContableEmpresaGen>(
                    null,
                    x => x.tTipoCuenta,
                    x => x.Moneda,
                    x => x.Empresa
                ));
            return unique;
        }

        /// <summary>
        /// Enum view over tTipoCuenta. Neither cast checks the range, so any stored int reads back
        /// as an enum value. Writes go through the tTipoCuenta setter, so they are tracked.
        /// </summary>
        public Commons.Utils.TipoCuentaContableGeneral TipoCuenta
        {
            get => (Commons.Utils.TipoCuentaContableGeneral)tTipoCuenta;
            set => tTipoCuenta = (int)value;
        }

        /// <summary>
        /// Equality is delegated to IsEntityEqual, and GetHashCode is overridden alongside it.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }
    }
}

/*
 * Holds one loyalty-card record: a name, a company key, two decimal conversion rates, audit
 * fields, six spare data slots, a row version and a flag named Borrado. It is a serializable data
 * contract that keeps an object change tracker in step with every edit. Scalar setters record the
 * old value with the tracker and then call OnPropertyChanged, which marks the object Modified and
 * raises PropertyChanged. Setting Empresa or changing FidelizacionesClientes runs fixup code that
 * keeps both ends of each link consistent. Fixups are skipped while the serializer fills the
 * object, and tracking is switched on once it finishes.
 */
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Linq.Expressions;
namespace MileLio.Entities
{
    /// <summary>
    /// IsReference keeps shared objects as references when serialized, so the cycle between this
    /// card, its Empresa and the FidelizacionCliente items serializes once instead of looping; the
    /// KnownType entries let the serializer accept those related types in the graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(FidelizacionCliente))]
    public class TarjetaFidelizacion : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties

        /// <summary>
        /// Read-only alias that returns the same backing field as IDTarjetaFidelizacion;
        /// GetHashCode relies on it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDTarjetaFidelizacion; }
        }

        /// <summary>
        /// The returned text matches the name of the key property, so callers can find the key by
        /// name without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDTarjetaFidelizacion"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDTarjetaFidelizacion"; }
        }

        /// <summary>
        /// Reports that the key is one property, the same answer as the instance HasOnePropertyID.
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
        public long IDTarjetaFidelizacion
        {
            get { return _iDTarjetaFidelizacion; }
            set
            {
                if (_iDTarjetaFidelizacion != value)
                {
                    // A key may change only while tracking is off or the object is Added. For
                    // example, a tracked Unchanged card with key 5 throws when set to 6, but
                    // setting it to 5 again does nothing because of the equality check above.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDTarjetaFidelizacion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDTarjetaFidelizacion = value;
                    OnPropertyChanged("IDTarjetaFidelizacion");
                }
            }
        }
        private long _iDTarjetaFidelizacion;

        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                // For strings this comparison is by value, so assigning equal text records nothing
                // and raises no event.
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
        public long IDEmpresa
        {
            get { return _iDEmpresa; }
            set
            {
                if (_iDEmpresa != value)
                {
                    // The old key is recorded before the navigation check, so the tracker still
                    // holds the earlier company key.
                    ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
                    // During deserialization the link is left as the serializer delivers it;
                    // otherwise a loaded Empresa whose own key differs is dropped. Setting it to
                    // null runs FixupEmpresa, which removes this card from that company's
                    // collection, so the key and the reference never point at different companies.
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
        private long _iDEmpresa;

        /// <summary>
        /// Validate rejects negative values for this rate and for TasaConversionPuntosML; zero is
        /// accepted.
        /// </summary>
        [DataMember]
        public decimal TasaConversionMLPuntos
        {
            get { return _tasaConversionMLPuntos; }
            set
            {
                if (_tasaConversionMLPuntos != value)
                {
                    ChangeTracker.RecordOriginalValue("TasaConversionMLPuntos", _tasaConversionMLPuntos);
                    _tasaConversionMLPuntos = value;
                    OnPropertyChanged("TasaConversionMLPuntos");
                }
            }
        }
        private decimal _tasaConversionMLPuntos;

        [DataMember]
        public decimal TasaConversionPuntosML
        {
            get { return _tasaConversionPuntosML; }
            set
            {
                if (_tasaConversionPuntosML != value)
                {
                    ChangeTracker.RecordOriginalValue("TasaConversionPuntosML", _tasaConversionPuntosML);
                    _tasaConversionPuntosML = value;
                    OnPropertyChanged("TasaConversionPuntosML");
                }
            }
        }
        private decimal _tasaConversionPuntosML;

        /// <summary>
        /// Audit fields follow the same pattern as the other scalars. Creation values are required
        /// types, while the modification pair is nullable, so an unmodified record can hold nulls
        /// there.
        /// </summary>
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

        /// <summary>
        /// Dato1 to Dato6 are free slots: three nullable doubles and three strings, tracked like
        /// every other scalar and never checked by Validate.
        /// </summary>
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
                // Arrays are compared by reference here, so assigning a new array with the same
                // bytes still counts as a change and marks the object Modified.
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
        /// Ordinary tracked flag; nothing in this class reads it.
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
        /// When ManualPropertySet is on, only the field is replaced: previousValue stays null, and
        /// neither the fixup nor the notification runs.
        /// </summary>
        [DataMember]
        public Empresa Empresa
        {
            get { return _empresa; }
            set
            {
                // Reference comparison, so assigning another Empresa object with the same key
                // still counts as a change.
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
        private Empresa _empresa;

        /// <summary>
        /// The collection is created on first read and hooked to FixupFidelizacionesClientes, so
        /// every add or remove sets or clears the item's back-reference.
        /// </summary>
        [DataMember]
        public TrackableCollection<FidelizacionCliente> FidelizacionesClientes
        {
            get
            {
                if (_fidelizacionesClientes == null)
                {
                    _fidelizacionesClientes = new TrackableCollection<FidelizacionCliente>();
                    _fidelizacionesClientes.CollectionChanged += FixupFidelizacionesClientes;
                }
                return _fidelizacionesClientes;
            }
            set
            {
                if (!ReferenceEquals(_fidelizacionesClientes, value))
                {
                    // A whole collection may be swapped only when tracking is off or
                    // ManualPropertySet is on. The old collection is unhooked first so it can no
                    // longer drive fixups for this card.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_fidelizacionesClientes != null)
                    {
                        _fidelizacionesClientes.CollectionChanged -= FixupFidelizacionesClientes;
                    }
                    _fidelizacionesClientes = value;
                    if (_fidelizacionesClientes != null)
                    {
                        _fidelizacionesClientes.CollectionChanged += FixupFidelizacionesClientes;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("FidelizacionesClientes");
                    }
                }
            }
        }
        private TrackableCollection<FidelizacionCliente> _fidelizacionesClientes;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted states are kept; any other state, for example Unchanged, becomes
        /// Modified. Changing the key of an Added object therefore leaves it Added.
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
        /// Unlike OnPropertyChanged, this does not touch the state; reference changes are tracked
        /// through OriginalValues in FixupEmpresa instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit implementation, so listeners must subscribe through the INotifyPropertyChanged
        /// interface; the private event behind it is raised by both notification methods.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // Created lazily and hooked to HandleObjectStateChanging, so every access path gets a
            // tracker that reacts to deletion.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // A tracker assigned from outside, such as by the serializer through DataMember, is
            // rewired so the handler follows the current tracker and not the old one.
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
        /// Only a move to Deleted matters here: the card leaves its company and drops its client
        /// links before the state changes.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Other state changes of the principal are ignored; only Deleted cascades to this
            // card.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between the two serializer callbacks below; the IDEmpresa setter and both
        /// fixups read it to skip relationship repair.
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
            // Tracking starts only after the whole object is filled, so the values set by the
            // serializer are not recorded as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Setting Empresa to null goes through the setter and FixupEmpresa, which removes this
            // card from the company's TarjetasFidelizacion; clearing the collection goes through
            // the collection's own change handling.
            Empresa = null;
            FidelizacionesClientes.Clear();
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps both sides of the company link in step. For example, moving a card from company A
        /// (key 3) to B (key 7) removes it from A's TarjetasFidelizacion, adds it to B's, and sets
        /// IDEmpresa to 7 through its setter, which records 3 as the original value.
        /// </summary>
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.TarjetasFidelizacion.Contains(this))
            {
                previousValue.TarjetasFidelizacion.Remove(this);
            }

            if (Empresa != null)
            {
                if (!Empresa.TarjetasFidelizacion.Contains(this))
                {
                    Empresa.TarjetasFidelizacion.Add(this);
                }
                if (IDEmpresa != Empresa.IDEmpresa)
                {
                    IDEmpresa = Empresa.IDEmpresa;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the recorded original, for example A to B and back
                // to A, the entry is dropped because the link is unchanged. Otherwise the previous
                // company is kept as the original.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && ChangeTracker.OriginalValues["Empresa"] == Empresa)
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                // A newly linked company that is not yet tracking is started, so its later edits
                // are recorded too.
                if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empresa.StartTracking();
                }
            }
        }
    
        private void FixupFidelizacionesClientes(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Each added item gets this card as its back-reference. When this card is tracking,
            // the item starts tracking and the addition is logged against the collection name.
            if (e.NewItems != null)
            {
                foreach (FidelizacionCliente item in e.NewItems)
                {
                    item.TarjetaFidelizacion = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FidelizacionesClientes", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (FidelizacionCliente item in e.OldItems)
                {
                    // An item's back-reference is cleared only if it still points here; an item
                    // already moved to another card keeps its new owner. The removal is still
                    // logged.
                    if (ReferenceEquals(item.TarjetaFidelizacion, this))
                    {
                        item.TarjetaFidelizacion = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FidelizacionesClientes", item);
                    }
                }
            }
        }


        #endregion
        public override int GetHashCode()
        {
            // A positive ID is cast to int, and in the default unchecked context the high bits are
            // dropped; for example 4294967297 hashes to 1. IDs of zero or below fall back to the
            // object's reference hash.
            if (this.ID > 0)
                return (int)this.ID;

            return base.GetHashCode();
        }

        public void Validate()
        {
            // Nombre is rewritten through its setter, so a trimmed value is tracked like any other
            // edit.
            Nombre = Nombre.TrimOrEmpty();

            // Checks run in a fixed order: company, then name, then the two rates. The first
            // failure throws, so one call reports one problem. A company counts as present if
            // either the key is nonzero or the object is loaded.
            if (IDEmpresa == 0 && Empresa == null)
            {
                throw new InvalidPropertyValueException(this, "Empresa");
            }

            //requerido
            if (String.IsNullOrEmpty(Nombre))
            {
                throw new InvalidPropertyValueException(this, "Nombre");
            }
            //rango
            if (TasaConversionMLPuntos < 0)
            {
                throw new InvalidPropertyValueException(this, "TasaConversionMLPuntos", TasaConversionMLPuntos, "[0..]");
            }
            //rango
            if (TasaConversionPuntosML < 0)
            {
                throw new InvalidPropertyValueException(this, "TasaConversionPuntosML", TasaConversionPuntosML, "[0..]");
            }
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // A new list is built on each call; it holds one constraint, over Nombre.
            var ret = new List<UniqueConstraint>();

            ret.Add(new UniqueConstraint<TarjetaFidelizacion>(null, x => x.Nombre));
            return ret;
        }

        public override bool Equals(object o)
        {
            // Equality is decided by IsEntityEqual, not by reference, so Equals and GetHashCode
            // should be changed together.
            return this.IsEntityEqual(o);
        }
    }
}

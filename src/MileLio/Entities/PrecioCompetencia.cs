/*
 * Holds one price record as a self-tracking entity. It carries a company text, an amount and a
 * currency, a required product and an optional SKU, plus audit fields and generic Dato slots.
 * Scalar setters record the old value in the ChangeTracker, move the entity to Modified and raise
 * PropertyChanged. Navigation setters run a Fixup method that keeps the related entity's
 * PreciosCompetencia collection and the matching foreign key in step, and records the previous
 * reference. The tracker's ObjectStateChanging event clears every navigation when the entity
 * becomes Deleted. DataContract deserialization hooks suspend that fixup until all members are
 * restored, then switch tracking on.
 */
namespace MileLio.Entities
{
    using System;
    using System.ComponentModel;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using MileLio.Commons.Exceptions.Validation;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;
    
    /// <summary>
    /// IsReference = true makes the DataContract serializer keep object identity. The graph needs
    /// this because this entity sits in its related entities' collections while also pointing back
    /// to them. The KnownType entries let those related types travel through the navigation
    /// properties.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof (Moneda))]
    [KnownType(typeof (SKUEmpresa))]
    [KnownType(typeof (ProductoEmpresa))]
    public class PrecioCompetencia : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of the key field behind IDPrecioCompetencia. GetHashCode relies on it,
        /// so it reads 0 until a key has been assigned.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDPrecioCompetencia; }
        }
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDPrecioCompetencia";}
        }
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDPrecioCompetencia";}
        }
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return true;}
        }
        [DataMember]
        public bool HasOnePropertyID
        {
            get { return true;}
        }
        [DataMember]
        public long IDPrecioCompetencia
        {
            get { return _iDPrecioCompetencia; }
            set
            {
                if (_iDPrecioCompetencia != value)
                {
                    // The key may change only while tracking is off or the entity is Added. For
                    // example, a tracked Unchanged entity whose key moves from 5 to 6 throws
                    // before the field is touched, so the key a tracked row was loaded with stays
                    // fixed.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDPrecioCompetencia' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDPrecioCompetencia = value;
                    OnPropertyChanged("IDPrecioCompetencia");
                }
            }
        }
        private long _iDPrecioCompetencia;
    
        [DataMember]
        public string Empresa
        {
            get { return _empresa; }
            set
            {
                if (_empresa != value)
                {
                    // The old value is recorded before the field is overwritten, so the tracker
                    // keeps what was there before the edit. Assigning an equal value skips both
                    // the recording and the Modified transition in OnPropertyChanged.
                    ChangeTracker.RecordOriginalValue("Empresa", _empresa);
                    _empresa = value;
                    OnPropertyChanged("Empresa");
                }
            }
        }
        private string _empresa;
    
        [DataMember]
        public decimal Precio
        {
            get { return _precio; }
            set
            {
                if (_precio != value)
                {
                    ChangeTracker.RecordOriginalValue("Precio", _precio);
                    _precio = value;
                    OnPropertyChanged("Precio");
                }
            }
        }
        private decimal _precio;
    
        [DataMember]
        public Nullable<long> IDSKUEmpresa
        {
            get { return _iDSKUEmpresa; }
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
                    // During deserialization the loaded SKUEmpresa is left alone. Otherwise a
                    // mismatching reference is dropped. For example, with SKUEmpresa.IDSKUEmpresa
                    // = 7, setting 9 clears SKUEmpresa. Its fixup then re-enters this setter and
                    // briefly sets the key to null, after which this call stores 9.
                    if (!IsDeserializing)
                    {
                        if (SKUEmpresa != null && SKUEmpresa.IDSKUEmpresa != value)
                        {
                            SKUEmpresa = null;
                        }
                    }
                    _iDSKUEmpresa = value;
                    OnPropertyChanged("IDSKUEmpresa");
                }
            }
        }
        private Nullable<long> _iDSKUEmpresa;
    
        [DataMember]
        public Nullable<System.DateTime> FechaRelevado
        {
            get { return _fechaRelevado; }
            set
            {
                if (_fechaRelevado != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaRelevado", _fechaRelevado);
                    _fechaRelevado = value;
                    OnPropertyChanged("FechaRelevado");
                }
            }
        }
        private Nullable<System.DateTime> _fechaRelevado;
    
        [DataMember]
        public long IDMoneda
        {
            get { return _iDMoneda; }
            set
            {
                if (_iDMoneda != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
                    // Clearing a Moneda whose IDMoneda no longer matches runs FixupMoneda with a
                    // null Moneda. That path never touches IDMoneda, so the new value is then
                    // stored as given.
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
    
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Byte arrays are compared by reference here. A new array with identical contents
                // still counts as a change, recording the old array and marking the entity
                // Modified.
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
        public long IDProductoEmpresa
        {
            get { return _iDProductoEmpresa; }
            set
            {
                if (_iDProductoEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDProductoEmpresa", _iDProductoEmpresa);
                    // Like IDMoneda, clearing a mismatching ProductoEmpresa leaves this key
                    // untouched in FixupProductoEmpresa, so the new value is stored afterwards.
                    if (!IsDeserializing)
                    {
                        if (ProductoEmpresa != null && ProductoEmpresa.IDProductoEmpresa != value)
                        {
                            ProductoEmpresa = null;
                        }
                    }
                    _iDProductoEmpresa = value;
                    OnPropertyChanged("IDProductoEmpresa");
                }
            }
        }
        private long _iDProductoEmpresa;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Moneda Moneda
        {
            get { return _moneda; }
            set
            {
                // Only a different object reference counts as a change; reassigning the same
                // instance does nothing.
                if (!ReferenceEquals(_moneda, value))
                {
                    var previousValue = _moneda;
                    // The field is replaced before the fixup runs, because the fixup reads the new
                    // reference through the property. When it copies the related ID into IDMoneda,
                    // the ID already matches, so the key setter does not clear Moneda again.
                    _moneda = value;
                    // With ManualPropertySet on, only the field changes. The inverse collection,
                    // the foreign key, the original-value bookkeeping and the notification are all
                    // skipped.
                    if(!ChangeTracker.ManualPropertySet)
                    {
                        FixupMoneda(previousValue);
                        OnNavigationPropertyChanged("Moneda");
                    }
                }
            }
        }
        private Moneda _moneda;
    
        [DataMember]
        public SKUEmpresa SKUEmpresa
        {
            get { return _sKUEmpresa; }
            set
            {
                if (!ReferenceEquals(_sKUEmpresa, value))
                {
                    var previousValue = _sKUEmpresa;
                    _sKUEmpresa = value;
                    if(!ChangeTracker.ManualPropertySet)
                    {
                        FixupSKUEmpresa(previousValue);
                        OnNavigationPropertyChanged("SKUEmpresa");
                    }
                }
            }
        }
        private SKUEmpresa _sKUEmpresa;
    
        [DataMember]
        public ProductoEmpresa ProductoEmpresa
        {
            get { return _productoEmpresa; }
            set
            {
                if (!ReferenceEquals(_productoEmpresa, value))
                {
                    var previousValue = _productoEmpresa;
                    _productoEmpresa = value;
                    if(!ChangeTracker.ManualPropertySet)
                    {
                        FixupProductoEmpresa(previousValue);
                        OnNavigationPropertyChanged("ProductoEmpresa");
                    }
                }
            }
        }
        private ProductoEmpresa _productoEmpresa;

        #endregion

        #region Change Tracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Unchanged becomes Modified on any scalar edit. Added and Deleted are kept, so a new
            // row is still inserted and a deleted row still removed rather than updated.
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
        /// Unlike OnPropertyChanged, this leaves the tracker state alone. A navigation change
        /// alters the state only through the key setters its fixup calls.
        /// </summary>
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
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first access and subscribed immediately. Any read of
                // ChangeTracker, including those inside setters, therefore never sees null.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The old tracker is unsubscribed first, so its later state changes cannot clear
                // this entity's navigations. A null assignment leaves no subscription, and the
                // next read creates a fresh tracker.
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
            // Clearing the navigations on deletion runs each fixup, which removes this entity from
            // the related collections so the deleted row is no longer reachable from them.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a principal's move to Deleted propagates; every other state change of the
            // principal is ignored here.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks. While it is set, key
        /// setters keep the incoming navigations and every Fixup method returns at once, so members
        /// restored in any order do not clear each other or edit related collections.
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
            // Tracking is enabled only after every member has been restored, so the deserialized
            // values are not recorded as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Each assignment goes through its setter and fixup. Clearing SKUEmpresa also nulls
            // IDSKUEmpresa, while IDMoneda and IDProductoEmpresa keep their last values.
            Moneda = null;
            SKUEmpresa = null;
            ProductoEmpresa = null;
        }

        #endregion

        #region Association Fixup
    
        private void FixupMoneda(Moneda previousValue)
        {
            // Skipped during deserialization, because the serializer with IsReference already
            // restores both sides of each link.
            if (IsDeserializing)
            {
                return;
            }
    
            // Detaches this entity from the currency it was previously linked to, so it appears in
            // at most one Moneda collection.
            if (previousValue != null && previousValue.PreciosCompetenciaSKUs.Contains(this))
            {
                previousValue.PreciosCompetenciaSKUs.Remove(this);
            }
    
            if (Moneda != null)
            {
                if (!Moneda.PreciosCompetenciaSKUs.Contains(this))
                {
                    // The Contains check prevents a duplicate entry when the collection already
                    // holds this entity, for example when the link was made from the collection
                    // side.
                    Moneda.PreciosCompetenciaSKUs.Add(this);
                }
                // Copies the currency key so the scalar foreign key matches the reference. For
                // example, linking a Moneda with IDMoneda 3 sets IDMoneda to 3.
                IDMoneda = Moneda.IDMoneda;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The values are compared by object reference. Changing the currency from A to B
                // records A. Changing it back from B to A finds A as the original and removes the
                // entry, so a round trip leaves no recorded change.
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
                    && (ChangeTracker.OriginalValues["Moneda"] == Moneda))
                {
                    ChangeTracker.OriginalValues.Remove("Moneda");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                }
                // A newly linked currency that is not yet tracked is started, so edits made
                // through the graph on that currency are recorded too.
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled)
                {
                    Moneda.StartTracking();
                }
            }
        }
    
        private void FixupSKUEmpresa(SKUEmpresa previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PreciosCompetencia.Contains(this))
            {
                previousValue.PreciosCompetencia.Remove(this);
            }
    
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.PreciosCompetencia.Contains(this))
                {
                    SKUEmpresa.PreciosCompetencia.Add(this);
                }
                IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
            }
            else if (!skipKeys)
            {
                // The navigation setter passes the default skipKeys = false, so clearing
                // SKUEmpresa also sets IDSKUEmpresa to null. Passing true keeps the existing key.
                IDSKUEmpresa = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same round-trip rule as for Moneda: going back to the originally recorded SKU
                // removes the entry, and any other change records the previous reference.
                if (ChangeTracker.OriginalValues.ContainsKey("SKUEmpresa")
                    && (ChangeTracker.OriginalValues["SKUEmpresa"] == SKUEmpresa))
                {
                    ChangeTracker.OriginalValues.Remove("SKUEmpresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SKUEmpresa", previousValue);
                }
                if (SKUEmpresa != null && !SKUEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    SKUEmpresa.StartTracking();
                }
            }
        }
    
        private void FixupProductoEmpresa(ProductoEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PreciosCompetencia.Contains(this))
            {
                previousValue.PreciosCompetencia.Remove(this);
            }
    
            if (ProductoEmpresa != null)
            {
                if (!ProductoEmpresa.PreciosCompetencia.Contains(this))
                {
                    ProductoEmpresa.PreciosCompetencia.Add(this);
                }
                // The product key is non-nullable and is copied only when a product is linked.
                // With ProductoEmpresa set to null, IDProductoEmpresa keeps its last value.
                IDProductoEmpresa = ProductoEmpresa.IDProductoEmpresa;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ProductoEmpresa")
                    && (ChangeTracker.OriginalValues["ProductoEmpresa"] == ProductoEmpresa))
                {
                    ChangeTracker.OriginalValues.Remove("ProductoEmpresa");
                }
                else
                {
                    // Records the product that was linked before this change, so the tracker keeps
                    // the previous reference once the link is replaced.
                    ChangeTracker.RecordOriginalValue("ProductoEmpresa", previousValue);
                }
                if (ProductoEmpresa != null && !ProductoEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    ProductoEmpresa.StartTracking();
                }
            }
        }

        #endregion

        /// <summary>
        /// The method overrided for compare two objects of the same type
        /// </summary>
        /// <returns>Returns a hash code for a specified object.</returns>
        public override int GetHashCode()
        {
            // A positive key is cast to int and used as the hash; for example, ID 42 hashes to 42.
            // An unsaved entity with ID 0 falls back to the object's default hash.
            return ID > 0 ? (int) ID : base.GetHashCode();
        }

        /// <summary>
        /// Returns the unique key constraints of the entity.
        /// </summary>
        public System.Collections.Generic.List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // Returns null instead of a list, so this entity supplies no unique-key constraints of
            // its own.
            return null;
        }

        /// <summary>
        /// The method overrided for propery validations
        /// </summary>
        public void Validate()
        {
            // The result of TrimOrEmpty is written back through the Empresa setter. If that
            // changes the text, the old value is recorded and the entity may move to Modified as a
            // side effect of validating.
            Empresa = Empresa.TrimOrEmpty();
            if (string.IsNullOrEmpty(Empresa))
                throw new InvalidPropertyValueException(this, "Empresa");

            // Only an exact zero is rejected; a negative price passes this check.
            if (Precio == decimal.Zero)
                throw new InvalidPropertyValueException(this, "Precio");

            // A currency passes if either the key or the reference is set. For example, IDMoneda 0
            // with a linked Moneda is accepted, because the fixup will copy the key later.
            if (IDMoneda == 0 && Moneda == null)
                throw new InvalidPropertyValueException(this, "Moneda");
            
        }

        /// <summary>
        /// The method overrided for determine if one object it's equal another.
        /// </summary>
        public override bool Equals(object o)
        {
            // Equality is delegated to IsEntityEqual, while GetHashCode uses the key alone.
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// The method overrided returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // With no currency linked the text starts with a space; for example, Precio 12.50
            // yields " 12.50". The decimal is formatted with the current culture.
            return (Moneda != null ? Moneda.Simbolo : string.Empty) + " " + Precio.ToString();
        }

    }
}

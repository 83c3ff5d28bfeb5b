/*
 * Links a company data record to an address under the composite key IDDatosEmpresa plus
 * IDDireccion, so the single-ID members throw instead of answering. Scalar setters log original
 * values and raise PropertyChanged. Key setters refuse changes on tracked, non-Added objects and
 * drop any navigation reference whose key no longer matches. Setting DatosEmpresa or Direccion
 * runs a fixup that moves this object between the principals' collections, copies the principal's
 * key and records or cancels the original reference. Equality uses the key pair once
 * IDDatosEmpresa is positive, and the address type is stored as an int behind the TipoDireccion
 * enum property.
 */
namespace MileLio.Entities
{
using System;
using System.Collections.Generic;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions;
using System.Runtime.Serialization;
using System.ComponentModel;

    /// <summary>
    /// IsReference and the two KnownType entries let the serializer rebuild the DatosEmpresa and
    /// Direccion references as shared objects inside one graph.
    /// </summary>
    [KnownType(typeof(DatosEmpresa))]
    [KnownType(typeof(Direccion))]
    [DataContract(IsReference=true)]
    public class DatosEmpresaDireccion : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity, ICloneable
    {
        #region Primitive Properties
    
        /// <summary>
        /// IgnoreDataMember keeps the serializer from reading this getter. The getter always
        /// throws, because the key is the pair IDDireccion and IDDatosEmpresa rather than a single
        /// value.
        /// </summary>
        [IgnoreDataMember]
        public long ID
        {
            get { throw new ErrorDeProgramacionException("La entidad 'DatosEmpresaDireccion' tiene una clave compuesta, y por lo tanto no se puede llamar a la propiedad 'ID'"); }
        }
    	
    	/// <summary>
        /// Verdadero si la entidad tiene una sola propiedad que es su id.
        /// Si es verdadero, la propiedad ID apunta a esa propiedad unica
        /// </summary>
       	[DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return false; }
        }

        /// <summary>
        /// Verdadero si la entidad tiene una sola propiedad que es su id.
        /// Si es verdadero, la propiedad ID apunta a esa propiedad unica
        /// </summary>
        public bool HasOnePropertyID
        {
            get { return false; }
        }

        /// <summary>
        /// Nombre de la propiedad ID en caso de que haya
        /// </summary>
        public string IDPropertyName
        {
            // This getter carries no data-contract attribute, so under the opt-in DataContract it
            // is never serialized, and only direct callers reach its throw. Callers should check
            // HasOnePropertyID before using it.
            get { throw new ErrorDeProgramacionException("La entidad 'DatosEmpresaDireccion' tiene una clave compuesta, y por lo tanto no se puede llamar a 'IDPropertyName'"); }
        }

    
        [DataMember]
        public long IDDireccion
        {
            get
            {
                return _iDDireccion;
            }
            set
            {
                // The key rule matches the contact's key: a change on a tracked, non-Added object
                // throws before anything else happens.
                if (_iDDireccion != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDDireccion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Outside deserialization, a Direccion whose IDDireccion differs from the new
                    // value is detached first; through FixupDireccion, this also removes the
                    // object from that address's collection. Example: with Direccion.IDDireccion
                    // 3, setting 5 nulls Direccion and stores 5, while setting 3 is a no-op.
                    // During deserialization the reference is left as the serializer set it.
                    if (!IsDeserializing)
                    {
                        if (Direccion != null && Direccion.IDDireccion != value)
                        {
                            Direccion = null;
                        }
                    }
                    _iDDireccion = value;
                    OnPropertyChanged("IDDireccion");
                }
            }
        }
        private long _iDDireccion;
    
        [DataMember]
        public long IDDatosEmpresa
        {
            get
            {
                return _iDDatosEmpresa;
            }
            set
            {
                if (_iDDatosEmpresa != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDDatosEmpresa' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Mirrors the IDDireccion check on the company side: a DatosEmpresa with a
                    // different IDDatosEmpresa is detached before the new key is stored.
                    if (!IsDeserializing)
                    {
                        if (DatosEmpresa != null && DatosEmpresa.IDDatosEmpresa != value)
                        {
                            DatosEmpresa = null;
                        }
                    }
                    _iDDatosEmpresa = value;
                    OnPropertyChanged("IDDatosEmpresa");
                }
            }
        }
        private long _iDDatosEmpresa;
    
        /// <summary>
        /// Raw storage for TipoDireccion, serialized as an int. The setter is internal, so code
        /// outside this assembly changes the type only through the enum property.
        /// </summary>
        [DataMember]
        public int tTipo
        {
            get
            {
                return _tTipo;
            }
            internal set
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
    
        /// <summary>
        /// The scalar properties below share one pattern. An equal value does nothing; otherwise
        /// the previous value is logged with RecordOriginalValue, the field is overwritten and
        /// OnPropertyChanged updates the state and notifies listeners.
        /// </summary>
        [DataMember]
        public string NombreSucursal
        {
            get
            {
                return _nombreSucursal;
            }
            set
            {
                if (_nombreSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("NombreSucursal", _nombreSucursal);
                    _nombreSucursal = value;
                    OnPropertyChanged("NombreSucursal");
                }
            }
        }
        private string _nombreSucursal;
    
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
        public System.DateTime FechaCreacion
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
        private System.DateTime _fechaCreacion;
    
        [DataMember]
        public Nullable<long> UsrModificacion
        {
            get
            {
                return _usrModificacion;
            }
            set
            {
                // Nullable comparison treats null to null as equal, while null to a value, or a
                // value to null, counts as a change.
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
    
        [DataMember]
        public Nullable<double> Dato1
        {
            get
            {
                return _dato1;
            }
            set
            {
                // Lifted double comparison treats NaN as unequal to itself, so storing NaN over
                // NaN still logs a change.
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
        private Nullable<double> _dato2;
    
        [DataMember]
        public Nullable<double> Dato3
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
        private Nullable<double> _dato3;
    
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
    
        [DataMember]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Arrays compare by reference, so a new array holding the same bytes still marks
                // the object Modified.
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
    
        [DataMember]
        public DatosEmpresa DatosEmpresa
        {
            get
            {
                return _datosEmpresa;
            }
            set
            {
                if (!ReferenceEquals(_datosEmpresa, value))
                {
                    // The company is part of this object's key, so a tracked, non-Added link may
                    // not point at a company with a different IDDatosEmpresa. Null is always
                    // accepted, which is how ClearNavigationProperties detaches it. Example: a
                    // tracked, Unchanged link with IDDatosEmpresa 7 accepts any company whose
                    // IDDatosEmpresa is 7 and throws for 8.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && IDDatosEmpresa != value.IDDatosEmpresa)
                    {
                        throw new System.InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    DatosEmpresa previousValue = null;
                    // With ManualPropertySet on, only the field is written: there is no fixup, no
                    // collection update, no key copy and no notification. previousValue stays null
                    // in that case.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _datosEmpresa;
                    }
                    _datosEmpresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupDatosEmpresa(previousValue);
                        OnNavigationPropertyChanged("DatosEmpresa");
                    }
                }
            }
        }
        private DatosEmpresa _datosEmpresa;
    
        [DataMember]
        public Direccion Direccion
        {
            get
            {
                return _direccion;
            }
            set
            {
                if (!ReferenceEquals(_direccion, value))
                {
                    // Same rule as DatosEmpresa, applied to IDDireccion: a tracked, non-Added link
                    // may not take an address with another key.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && IDDireccion != value.IDDireccion)
                    {
                        throw new System.InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    Direccion previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _direccion;
                    }
                    _direccion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupDireccion(previousValue);
                        OnNavigationPropertyChanged("Direccion");
                    }
                }
            }
        }
        private Direccion _direccion;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted states are kept; any other state becomes Modified before listeners
            // are called.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted){
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Reference changes notify listeners without touching the object state; the fixups log
        /// them as original values instead.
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
    
        /// <summary>
        /// Created lazily, so the constructor's TipoDireccion assignment already creates it through
        /// the tTipo setter. The setter moves the ObjectStateChanging subscription to the
        /// replacement tracker.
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // On a move to Deleted both references are set to null. Unless ManualPropertySet is
            // on, this runs both fixups and removes the link from the company's Direcciones and
            // the address's DatosEmpresasDirecciones.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// Set only between the deserialization callbacks; the key setters and both fixups check it
        /// so that references arriving from the wire are not rewired or logged.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking is turned on after every deserialization, so later edits to a received
            // object are recorded.
            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            DatosEmpresa = null;
            Direccion = null;
        }

        private void FixupDatosEmpresa(DatosEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // The Contains checks keep the link from being removed from, or added to, a collection
            // twice.
            if (previousValue != null && previousValue.Direcciones.Contains(this))
            {
                previousValue.Direcciones.Remove(this);
            }

            if (DatosEmpresa != null)
            {
                if (!DatosEmpresa.Direcciones.Contains(this))
                {
                    DatosEmpresa.Direcciones.Add(this);
                }        
                // The key is copied after the collection update. By this point the setter has
                // already refused a different key on a tracked, non-Added object, and the new
                // value equals DatosEmpresa's own key, so the key setter does not clear
                // DatosEmpresa again.
                IDDatosEmpresa = DatosEmpresa.IDDatosEmpresa;
            }            

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original equals the reference just assigned, the relationship is
                // back where it started, so the entry is dropped. Otherwise previousValue is
                // logged. Example: moving from company A to B logs A; moving back to A finds A
                // stored and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("DatosEmpresa")
                    && (ChangeTracker.OriginalValues["DatosEmpresa"] == DatosEmpresa))
                {
                    ChangeTracker.OriginalValues.Remove("DatosEmpresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("DatosEmpresa", previousValue);
                }
                // A newly attached company that is not tracked yet is started, so the principal's
                // later changes are recorded too.
                if (DatosEmpresa != null && !DatosEmpresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    DatosEmpresa.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupDatosEmpresa, applied to the address, its DatosEmpresasDirecciones
        /// collection, the IDDireccion key and the "Direccion" original-value entry.
        /// </summary>
        private void FixupDireccion(Direccion previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.DatosEmpresasDirecciones.Contains(this))
            {
                previousValue.DatosEmpresasDirecciones.Remove(this);
            }

            if (Direccion != null)
            {
                if (!Direccion.DatosEmpresasDirecciones.Contains(this))
                {
                    Direccion.DatosEmpresasDirecciones.Add(this);
                }        
                IDDireccion = Direccion.IDDireccion;
            }            

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Direccion")
                    && (ChangeTracker.OriginalValues["Direccion"] == Direccion))
                {
                    ChangeTracker.OriginalValues.Remove("Direccion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Direccion", previousValue);
                }
                if (Direccion != null && !Direccion.ChangeTracker.ChangeTrackingEnabled)
                {
                    Direccion.StartTracking();
                }
            }
        }

        #endregion

#region Custom Code
        /// <summary>
        /// Uses the reference-based hash regardless of the key values.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Each new link starts as FACTURACION. Because the assignment goes through the tTipo
        /// setter, it also creates the ChangeTracker and raises PropertyChanged when the value
        /// differs from the int default.
        /// </summary>
        public DatosEmpresaDireccion()
        {
            TipoDireccion = TipoDireccion.FACTURACION;
        }

        /// <summary>
        /// Enum view over tTipo. It has no DataMember, so only the int is serialized, and the casts
        /// map each enum member to and from its underlying int.
        /// </summary>
        public TipoDireccion TipoDireccion
        {
            get 
            { 
                return (TipoDireccion)tTipo; 
            }
            set 
            { 
                tTipo = (int)value; 
            }
        }
        
        /// <summary>
        /// Valida la entidad
        /// </summary>
        public void Validate()
        {

        }

        /// <summary>
        /// Returns null rather than an empty list, which declares no unique constraints; callers
        /// have to accept null.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        public override bool Equals(object o)
        {
            DatosEmpresaDireccion other = o as DatosEmpresaDireccion;
            
            if (other == null)
                return false;

            // A link whose IDDatosEmpresa is 0 or below is unsaved and equals only itself, because
            // == on this class compares references. Saved links compare by the key pair; for
            // example, two instances with IDDatosEmpresa 7 and IDDireccion 3 are equal, while 7
            // and 4 are not.
            if (this.IDDatosEmpresa <= 0)
                return (other == this);

            return (this.IDDatosEmpresa == other.IDDatosEmpresa && this.IDDireccion == other.IDDireccion);
        }

        /// <summary>
        /// Shows the address text, or an empty string when no address is attached.
        /// </summary>
        public override string ToString()
        {
            if (this.Direccion != null)
                return this.Direccion.ToString();
            else
                return "";
        }

        /// <summary>
        /// Requires Direccion to be set, since Clone is called on it directly. Only a cloned
        /// address, the type and NombreSucursal are copied; keys, audit fields, the Dato fields,
        /// RowVersion and DatosEmpresa are not. Assigning Direccion in the initializer runs
        /// FixupDireccion, which adds the copy to the cloned address's DatosEmpresasDirecciones and
        /// copies its IDDireccion. TipoDireccion then replaces the constructor's default.
        /// </summary>
        public object Clone()
        {
            return new
            DatosEmpresaDireccion
            {
                Direccion = this.Direccion.Clone() as Direccion,
                TipoDireccion = this.TipoDireccion,
                NombreSucursal = this.NombreSucursal
            };
        }
#endregion
    }
}

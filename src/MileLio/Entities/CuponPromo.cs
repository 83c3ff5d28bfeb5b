/*
 * Holds one promotional coupon as a serializable, self-tracking entity: its scalar and audit
 * fields, plus references to a customer, currency, branch and user. Each scalar setter records the
 * old value in ChangeTracker and then calls OnPropertyChanged, which marks the entity Modified.
 * Each reference setter runs a Fixup method that copies the related object's key into the matching
 * foreign-key field and records the previous reference. Deserialization callbacks turn fixups off
 * while data arrives and turn tracking on once it is complete. Static helpers turn a numeric ID
 * into a letter code and back; ToString and CodigoEncriptado return that code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the serializer keep object identity, so a graph where this coupon is
    /// in its Cliente's CUPON_PROMO collection and also points back to that Cliente can round-trip.
    /// KnownType lists the related entity types the serializer may meet through the navigation
    /// properties.
    /// </summary>
    [DataContractAttribute(IsReference=true), KnownTypeAttribute(typeof(Cliente)), KnownTypeAttribute(typeof(Moneda)), KnownTypeAttribute(typeof(Sucursal)), KnownTypeAttribute(typeof(Usuario))]
    public class CuponPromo :  IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias of IDCuponPromo, used by GetHashCode and by the code returned from
        /// CodigoEncriptado.
        /// </summary>
        [DataMemberAttribute()]
        public long ID
        {
            get { return IDCuponPromo; }
        }
    
        /// <summary>
        /// Static form of IDPropertyName, so the key column name can be read without an instance;
        /// both return the same text.
        /// </summary>
        [DataMemberAttribute()]
        public static string StaticIDPropertyName {
            get { return "IDCuponPromo"; }
        }
    
        [DataMemberAttribute()]
        public string IDPropertyName {
            get { return "IDCuponPromo"; }
        }
    
        /// <summary>
        /// True because the key is the single IDCuponPromo property; HasOnePropertyID gives the
        /// same answer per instance.
        /// </summary>
        [DataMemberAttribute()]
        public static bool StaticHasOnePropertyID {
            get { return true; }    
        }
    
        [DataMemberAttribute()]
        public bool HasOnePropertyID {
            get { return true; }    
        }
    
    
        /// <summary>
        /// Primary key. Once the entity is tracked and not in the Added state, the setter refuses
        /// any change to it.
        /// </summary>
        private long _iDCuponPromo;
        [DataMemberAttribute()]
        public long IDCuponPromo
        {
            get { return _iDCuponPromo; }
            set
            {
                if (_iDCuponPromo != value)
                {
                    // Changing a key is allowed while tracking is off (for example during
                    // deserialization) or while the entity is still new. In any other state the
                    // setter throws and the field stays unchanged.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDCuponPromo' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDCuponPromo = value;
                    OnPropertyChanged("IDCuponPromo");
                }
            }
        }
    
        private string _mailEnviado;
        [DataMemberAttribute()]
        public string MailEnviado
        {
            get { return _mailEnviado; }
            set
            {
                if (_mailEnviado != value)
                {
                    // The old value must be recorded before the field is overwritten, because
                    // afterwards it is gone. The same order is used in every scalar setter below.
                    ChangeTracker.RecordOriginalValue("MailEnviado", _mailEnviado);
                    _mailEnviado = value;
                    OnPropertyChanged("MailEnviado");
                }
            }
        }
    
        private Nullable<long> _iDCliente;
        [DataMemberAttribute()]
        public Nullable<long> IDCliente
        {
            get { return _iDCliente; }
            set
            {
                if (_iDCliente != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente);
                    // Skipped during deserialization, so a key and a reference that arrive
                    // separately do not undo each other.
                    if (!IsDeserializing)
                    {
                        // A new key that no longer matches the loaded Cliente drops the reference.
                        // When FixupCliente itself sets this key from Cliente.IDCliente, the
                        // values match and the reference stays.
                        if (this.Cliente != null && this.Cliente.IDCliente != value)
                        {
                            this.Cliente = null;
                        }
                    }
                    _iDCliente = value;
                    OnPropertyChanged("IDCliente");
                }
            }
        }
    
        private Nullable<System.DateTime> _vencimiento;
        [DataMemberAttribute()]
        public Nullable<System.DateTime> Vencimiento
        {
            get { return _vencimiento; }
            set
            {
                if (_vencimiento != value)
                {
                    ChangeTracker.RecordOriginalValue("Vencimiento", _vencimiento);
                    _vencimiento = value;
                    OnPropertyChanged("Vencimiento");
                }
            }
        }
    
        private Nullable<System.DateTime> _fechaUso;
        [DataMemberAttribute()]
        public Nullable<System.DateTime> FechaUso
        {
            get { return _fechaUso; }
            set
            {
                if (_fechaUso != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaUso", _fechaUso);
                    _fechaUso = value;
                    OnPropertyChanged("FechaUso");
                }
            }
        }
    
        private Nullable<decimal> _valorImporte;
        [DataMemberAttribute()]
        public Nullable<decimal> ValorImporte
        {
            get { return _valorImporte; }
            set
            {
                if (_valorImporte != value)
                {
                    ChangeTracker.RecordOriginalValue("ValorImporte", _valorImporte);
                    _valorImporte = value;
                    OnPropertyChanged("ValorImporte");
                }
            }
        }
    
        private Nullable<long> _iDMonedaImporte;
        [DataMemberAttribute()]
        public Nullable<long> IDMonedaImporte
        {
            get { return _iDMonedaImporte; }
            set
            {
                if (_iDMonedaImporte != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMonedaImporte", _iDMonedaImporte);
                    // Same rule as IDCliente: a currency key that differs from the loaded Moneda
                    // clears Moneda. Skipped while deserializing.
                    if (!IsDeserializing)
                    {
                        if (this.Moneda != null && this.Moneda.IDMoneda != value)
                        {
                            this.Moneda = null;
                        }
                    }
                    _iDMonedaImporte = value;
                    OnPropertyChanged("IDMonedaImporte");
                }
            }
        }
    
        private Nullable<double> _valorDto;
        [DataMemberAttribute()]
        public Nullable<double> ValorDto
        {
            get { return _valorDto; }
            set
            {
                if (_valorDto != value)
                {
                    ChangeTracker.RecordOriginalValue("ValorDto", _valorDto);
                    _valorDto = value;
                    OnPropertyChanged("ValorDto");
                }
            }
        }
    
        private Nullable<long> _iDSucursalEmision;
        [DataMemberAttribute()]
        public Nullable<long> IDSucursalEmision
        {
            get { return _iDSucursalEmision; }
            set
            {
                if (_iDSucursalEmision != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursalEmision", _iDSucursalEmision);
                    // Same rule for the issuing branch. A new IDSucursalEmision that differs from
                    // Sucursal.IDSucursal drops the Sucursal reference.
                    if (!IsDeserializing)
                    {
                        if (this.Sucursal != null && this.Sucursal.IDSucursal != value)
                        {
                            this.Sucursal = null;
                        }
                    }
                    _iDSucursalEmision = value;
                    OnPropertyChanged("IDSucursalEmision");
                }
            }
        }
    
        /// <summary>
        /// Starts true. The constructor sets it to true again, but that finds no difference, so
        /// nothing is recorded and the entity is not marked Modified.
        /// </summary>
        private bool _activeForReplication = true;
        [DataMemberAttribute()]
        public bool ActiveForReplication
        {
            get { return _activeForReplication; }
            set
            {
                if (_activeForReplication != value)
                {
                    ChangeTracker.RecordOriginalValue("ActiveForReplication", _activeForReplication);
                    _activeForReplication = value;
                    OnPropertyChanged("ActiveForReplication");
                }
            }
        }
    
        private Nullable<long> _iDReporteLayout;
        [DataMemberAttribute()]
        public Nullable<long> IDReporteLayout
        {
            get { return _iDReporteLayout; }
            set
            {
                if (_iDReporteLayout != value)
                {
                    ChangeTracker.RecordOriginalValue("IDReporteLayout", _iDReporteLayout);
                    _iDReporteLayout = value;
                    OnPropertyChanged("IDReporteLayout");
                }
            }
        }
    
        private Nullable<long> _iDDocumentoUso;
        [DataMemberAttribute()]
        public Nullable<long> IDDocumentoUso
        {
            get { return _iDDocumentoUso; }
            set
            {
                if (_iDDocumentoUso != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDocumentoUso", _iDDocumentoUso);
                    _iDDocumentoUso = value;
                    OnPropertyChanged("IDDocumentoUso");
                }
            }
        }
    
        private Nullable<long> _iDUsuarioGeneracion;
        [DataMemberAttribute()]
        public Nullable<long> IDUsuarioGeneracion
        {
            get { return _iDUsuarioGeneracion; }
            set
            {
                if (_iDUsuarioGeneracion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuarioGeneracion", _iDUsuarioGeneracion);
                    // Same rule for the generating user. A key that differs from Usuario.IDUsuario
                    // clears Usuario, except during deserialization.
                    if (!IsDeserializing)
                    {
                        if (this.Usuario != null && this.Usuario.IDUsuario != value)
                        {
                            this.Usuario = null;
                        }
                    }
                    _iDUsuarioGeneracion = value;
                    OnPropertyChanged("IDUsuarioGeneracion");
                }
            }
        }
    
        private string _textoCupon;
        [DataMemberAttribute()]
        public string TextoCupon
        {
            get { return _textoCupon; }
            set
            {
                if (_textoCupon != value)
                {
                    ChangeTracker.RecordOriginalValue("TextoCupon", _textoCupon);
                    _textoCupon = value;
                    OnPropertyChanged("TextoCupon");
                }
            }
        }
    
        private long _usrCreacion;
        [DataMemberAttribute()]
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
    
        private System.DateTime _fechaCreacion;
        [DataMemberAttribute()]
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
    
        private Nullable<long> _usrModificacion;
        [DataMemberAttribute()]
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
    
        private Nullable<System.DateTime> _fechaModificacion;
        [DataMemberAttribute()]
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
    
        private byte[] _rowVersion;
        [DataMemberAttribute()]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Arrays are compared by reference here, so assigning a new array with the same
                // bytes still counts as a change, records the old array and marks the entity
                // Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
    
        private Nullable<double> _dato1;
        [DataMemberAttribute()]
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
    
        private Nullable<double> _dato2;
        [DataMemberAttribute()]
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
    
        private Nullable<double> _dato3;
        [DataMemberAttribute()]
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
    
        private string _dato4;
        [DataMemberAttribute()]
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
    
        private string _dato5;
        [DataMemberAttribute()]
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
    
        private string _dato6;
        [DataMemberAttribute()]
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
    
        private Nullable<System.DateTime> _fechaEnviado;
        [DataMemberAttribute()]
        public Nullable<System.DateTime> FechaEnviado
        {
            get { return _fechaEnviado; }
            set
            {
                if (_fechaEnviado != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaEnviado", _fechaEnviado);
                    _fechaEnviado = value;
                    OnPropertyChanged("FechaEnviado");
                }
            }
        }
    
        private string _propiedadPromo;
        [DataMemberAttribute()]
        public string PropiedadPromo
        {
            get { return _propiedadPromo; }
            set
            {
                if (_propiedadPromo != value)
                {
                    ChangeTracker.RecordOriginalValue("PropiedadPromo", _propiedadPromo);
                    _propiedadPromo = value;
                    OnPropertyChanged("PropiedadPromo");
                }
            }
        }

        #endregion
        #region Navigation Properties
    
        private Cliente _cliente;
        [DataMemberAttribute()]
        public Cliente Cliente
        {
            get { return _cliente; }
            set
            {
                // Only a different object instance counts as a change. Setting the same reference
                // again does no fixup and raises no event.
                if (!ReferenceEquals(_cliente, value))
                {
                    var previousValue = _cliente;
                    _cliente = value;
                    // When the tracker's ManualPropertySet flag is on, only the field is assigned.
                    // No foreign key is copied, the inverse collection is not updated, no original
                    // value is recorded and no event is raised.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCliente(previousValue);
                        OnNavigationPropertyChanged("Cliente");
                    }
                }
            }
        }
    
        private Moneda _moneda;
        [DataMemberAttribute()]
        public Moneda Moneda
        {
            get { return _moneda; }
            set
            {
                if (!ReferenceEquals(_moneda, value))
                {
                    var previousValue = _moneda;
                    _moneda = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupMoneda(previousValue);
                        OnNavigationPropertyChanged("Moneda");
                    }
                }
            }
        }
    
        private Sucursal _sucursal;
        [DataMemberAttribute()]
        public Sucursal Sucursal
        {
            get { return _sucursal; }
            set
            {
                if (!ReferenceEquals(_sucursal, value))
                {
                    var previousValue = _sucursal;
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
    
        private Usuario _usuario;
        [DataMemberAttribute()]
        public Usuario Usuario
        {
            get { return _usuario; }
            set
            {
                if (!ReferenceEquals(_usuario, value))
                {
                    var previousValue = _usuario;
                    _usuario = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuario(previousValue);
                        OnNavigationPropertyChanged("Usuario");
                    }
                }
            }
        }

        #endregion

        #region ChangeTracking
    
        #region Change Tracking Methods
        
        /// <summary>
        /// Called by every scalar setter. An Unchanged or Modified entity becomes Modified. Added
        /// and Deleted are kept, so a new entity still gets inserted and a deleted one still gets
        /// removed.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if(ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }        
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Raises the event but leaves the state alone. A reference change reaches the state
        /// through the foreign-key setter that the fixup calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        #endregion
        
        #region INotifyPropertyChanged
        /// <summary>
        /// NonSerialized keeps UI or other subscribers out of the serialized graph. The event is
        /// exposed only through the explicit INotifyPropertyChanged implementation below.
        /// </summary>
        [field: NonSerialized]
        private event PropertyChangedEventHandler _propertyChanged;
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        #endregion
        
        #region IObjectWithChangeTracker
        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            // Created lazily on first access. HandleObjectStateChanging is attached at the same
            // moment, so a tracker made here always reacts to deletion.
            get { if (_changeTracker == null)
			   {
				  _changeTracker = new ObjectChangeTracker();
				  _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
			   }
		  return _changeTracker; }
	   // Replacing the tracker moves the state-changing handler from the old instance to the new
	   // one. The old tracker then stops clearing this entity's references.
	   set { if(_changeTracker != null)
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
        
         /// <summary>
         /// When the entity is about to become Deleted, all four references are cleared. Through
         /// the fixups this takes the coupon out of its Cliente's CUPON_PROMO collection and sets
         /// the foreign keys to null.
         /// </summary>
         private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
	     {
         if (e.NewState == ObjectState.Deleted) 
         {
            ClearNavigationProperties();
         }
	     }
        #endregion
        
        #region ChangeTracking Methods

        /// <summary>
        /// Meant to be attached to another object's state-changing event. When that object moves to
        /// Deleted, this coupon is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(Object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted) 
            {  
                this.MarkAsDeleted();
            }
        }
        
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. It makes the
        /// foreign-key setters and every Fixup method skip their graph work.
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
            // Tracking is turned on only after every member has been read. Assignments made during
            // deserialization therefore record no original values and do not change the state.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Assigns null through the public setters rather than the fields, so each assignment still
        /// runs its fixup and records its original value.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Cliente = null;
            this.Moneda = null;
            this.Sucursal = null;
            this.Usuario = null;
        }
        #endregion

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps both sides of the Cliente link in step: the coupon leaves the old customer's
        /// CUPON_PROMO collection, joins the new one's, and takes on its key. skipKeys=true leaves
        /// IDCliente unchanged when the reference becomes null.
        /// </summary>
        private void FixupCliente(Cliente previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains check keeps the inverse collection free of duplicates and avoids
            // removing a coupon that is not there.
            if (previousValue != null && previousValue.CUPON_PROMO.Contains(this))
            {
                previousValue.CUPON_PROMO.Remove(this);
            }
        
            if (Cliente != null)
            {
                if (!Cliente.CUPON_PROMO.Contains(this))
                {
                    Cliente.CUPON_PROMO.Add(this);
                }
                // Goes through the IDCliente setter, so the key change is recorded and the entity
                // marked Modified. The setter's mismatch test passes, so Cliente is not cleared
                // again.
                IDCliente = Cliente.IDCliente;
            }
            else if (!skipKeys)
            {
                IDCliente = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference has returned to the object first recorded, the entry is
                // removed, so the entity no longer reports that link as changed. Otherwise the
                // previous object is recorded; RecordOriginalValue is handed it on every change,
                // including a second change before saving.
                if (ChangeTracker.OriginalValues.ContainsKey("Cliente") && ChangeTracker.OriginalValues["Cliente"] == Cliente)
                {
                    ChangeTracker.OriginalValues.Remove("Cliente");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Cliente", previousValue);
                }
                // A related object reached through this reference starts tracking too, so later
                // edits to it are recorded as well.
                if (Cliente != null && !Cliente.ChangeTracker.ChangeTrackingEnabled)
                {
                    Cliente.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same key and original-value handling as FixupCliente, but Moneda has no inverse
        /// collection to update here; only IDMonedaImporte follows the reference.
        /// </summary>
        private void FixupMoneda(Moneda previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Moneda != null)
            {
                IDMonedaImporte = Moneda.IDMoneda;
            }
            else if (!skipKeys)
            {
                IDMonedaImporte = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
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
    
        /// <summary>
        /// Copies Sucursal.IDSucursal into IDSucursalEmision, or sets it to null when the reference
        /// is cleared, unless skipKeys is true. Original values and tracking are handled as for
        /// Cliente.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Sucursal != null)
            {
                IDSucursalEmision = Sucursal.IDSucursal;
            }
            else if (!skipKeys)
            {
                IDSucursalEmision = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal") && ChangeTracker.OriginalValues["Sucursal"] == Sucursal)
                {
                    ChangeTracker.OriginalValues.Remove("Sucursal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
                }
                if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled)
                {
                    Sucursal.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Copies Usuario.IDUsuario into IDUsuarioGeneracion, or clears it, and records the
        /// previous Usuario. No inverse collection is maintained.
        /// </summary>
        private void FixupUsuario(Usuario previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Usuario != null)
            {
                IDUsuarioGeneracion = Usuario.IDUsuario;
            }
            else if (!skipKeys)
            {
                IDUsuarioGeneracion = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Usuario") && ChangeTracker.OriginalValues["Usuario"] == Usuario)
                {
                    ChangeTracker.OriginalValues.Remove("Usuario");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Usuario", previousValue);
                }
                if (Usuario != null && !Usuario.ChangeTracker.ChangeTrackingEnabled)
                {
                    Usuario.StartTracking();
                }
            }
        }
    
    #endregion

    #region Methods

    /// <summary>
    /// A saved coupon hashes by its key, cast to int, so two instances with the same ID hash alike.
    /// A new coupon with ID 0 falls back to the object hash, so its hash changes once a key is
    /// assigned.
    /// </summary>
    public override int GetHashCode()
    {
        if (ID > 0)
            return (int) ID;

        return base.GetHashCode();
    }

    public CuponPromo()
    {
       this.ActiveForReplication=true;
    }
    /// <summary>
    /// Returns null rather than an empty list; this entity declares no unique-key definitions of
    /// its own.
    /// </summary>
    public List<MileLio.Commons.Utils.UniqueConstraint> GetUniqueKeyProperties()
    {
       return null;
    }
    
    
    /// <summary>
    /// Throws InvalidPropertyValueException naming the first failing property. Vencimiento is
    /// checked first, then the branch.
    /// </summary>
    public void Validate()
    {
        if(Vencimiento == null)
           throw new InvalidPropertyValueException(this ,"Vencimiento");
        // The branch fails only when the key is 0 and no Sucursal object is attached. An attached
        // Sucursal passes even before FixupSucursal has copied its key.
        if(IDSucursalEmision == 0 && Sucursal == null)
            throw new InvalidPropertyValueException(this ,"Sucursal");
    }

    /// <summary>
    /// Equality is decided by STEntityExtensions.IsEntityEqual, while GetHashCode above uses the
    /// ID.
    /// </summary>
    public override bool Equals(object o)
    {
        return STEntityExtensions.IsEntityEqual(this,o);
    }

    /// <summary>
    /// Shows the coupon as its letter code. For example, ID 12 gives "AFLH", as traced under
    /// GetCodigo.
    /// </summary>
    public override string ToString()
    {
        return CodigoEncriptado;
    }

    /// <summary>
    /// A new dictionary is built on each call. Keys are digit strings and values contain only
    /// letters other than A and H, so the A/H padding added by GetCodigo never clashes with a
    /// converted digit.
    /// </summary>
    private static Dictionary<string, string> GetListaConversion()
    {
        var listaConversion = new Dictionary<string, string>
        {
            { "0000","XX" },
            { "1","F" },
            { "2","L" },
            { "3","R" },
            { "4","X" },
            { "5","D" },
            { "6","J" },
            { "7","P" },
            { "8","V" },
            { "9","B" }
        };
        return listaConversion;
    }

    /// <summary>
    /// Turns the decimal digits of numero into letters. Example: 12 becomes "12", "1" is replaced
    /// by "F" giving "F2", "2" by "L" giving "FL", and the length 2 is under 3, so the result is
    /// "AFLH". A single 0 digit has no entry and stays as "0"; 10 gives "AF0H".
    /// </summary>
    public static string GetCodigo(long numero)
    {
        var numeroString = numero.ToString() ?? "";

        var listaConversion = GetListaConversion();

        // Every replacement writes only letters and every key is made of digits, so a later
        // replacement never rewrites the output of an earlier one. Each run of four zeros is
        // replaced before any single digit would be, because the single-digit keys never match
        // "0".
        foreach (var conversion in listaConversion)
        {
            numeroString = numeroString.Replace(conversion.Key, conversion.Value);
        }

        // Short results get "A" in front and "H" behind, so every code has at least three
        // characters.
        if (numeroString.Length < 3)
        {
            numeroString = "A" + numeroString + "H";
        }
        return numeroString.ToUpper();
    }

    /// <summary>
    /// Reverses GetCodigo: it upper-cases the code, strips A and H, maps letters back to digits and
    /// parses the result. Example: "aflh" becomes "AFLH", then "FL", then "12", then 12. Any text
    /// that does not parse as a long returns 0. The argument must not be null, because ToUpper is
    /// called on it directly.
    /// </summary>
    public static long GetIDFromCodigo(string codigoEncriptado)
    {
        var listaConversion = GetListaConversion();
        codigoEncriptado = codigoEncriptado.ToUpper();
        // Removes every A and H, not just the padding at the ends. This works because no mapped
        // letter is A or H.
        codigoEncriptado = codigoEncriptado.Replace("A", "").Replace("H","");
        // Here replacement goes from values back to keys, so letter strings turn into digit
        // strings. The order in which the dictionary yields its entries decides how "XX" and "X"
        // are matched.
        foreach (var conversion in listaConversion)
        {
            codigoEncriptado = codigoEncriptado.Replace(conversion.Value, conversion.Key);
        }
        long id;
        // Parsing fails on any character left unmapped, or on an empty string such as the one from
        // "AH", and then 0 is returned.
        if (Int64.TryParse(codigoEncriptado, out id))
            return id;
        return 0;
    }

    /// <summary>
    /// Worked out again from ID on every read and never stored, so it changes whenever IDCuponPromo
    /// does. A new coupon with ID 0 gives "A0H".
    /// </summary>
    public string CodigoEncriptado 
    { 
        get { return GetCodigo(ID);}   
    }

    /// <summary>
    /// Returns null when no amount is set. Otherwise the text comes from the FromDecimalToText
    /// extension applied to the decimal value.
    /// </summary>
    public string MontoAsText
    {
        get
        {
            if (ValorImporte == null)
                return null;
            return ValorImporte.Value.FromDecimalToText();            
        }
    }
    #endregion
    }
}

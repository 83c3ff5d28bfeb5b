/*
 * Holds one configuration record as a self-tracking entity that links a document type, a company,
 * a currency and three accounting accounts (issue, collection and an optional discounts account).
 * Each link is stored twice: once as a foreign-key id and once as a navigation reference. The id
 * setters drop a reference whose id no longer matches. The navigation setters run a Fixup method
 * that moves this object between the parents' back-collections, copies the parent's id and records
 * original values in the shared ObjectChangeTracker. While data-contract deserialization runs,
 * IsDeserializing suspends all of this, so members can arrive in any order. The second partial
 * adds id-based hashing, required-reference validation and a uniqueness rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Utils;

using MileLio.Commons;
using MileLio.Entities;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(TipoDocumento))]
    [KnownType(typeof(CuentaContable))]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(Moneda))]
    public partial class ConfiguracionContableVale : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        /// <summary>
        /// Backing field for the key; both ID and IDConfiguracionContableVale read it, so they
        /// always agree.
        /// </summary>
        private long _iDConfiguracionContableVale;
        private long _iDTipoDocumento;
        private long _iDCuentaEmision;
        private long _iDCuentaCobro;
        private long _iDEmpresa;
        private long _iDMoneda;
        private long _usrCreacion;
        private DateTime _fechaCreacion;
        private long? _usrModificacion;
        private DateTime? _fechaModificacion;
        /// <summary>
        /// The Dato fields have no behaviour beyond tracked get/set; nothing in this class reads
        /// them.
        /// </summary>
        private double? _dato1;
        private double? _dato2;
        private double? _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;
        /// <summary>
        /// Compared by reference in its setter, not by content.
        /// </summary>
        private byte[] _rowVersion;
        /// <summary>
        /// The only nullable foreign key; its Fixup clears it when the reference is cleared, unlike
        /// the required ids.
        /// </summary>
        private long? _iDCuentaDescuentos;
        /// <summary>
        /// Navigation references, kept consistent with the id fields above by the setters and the
        /// Fixup methods.
        /// </summary>
        private TipoDocumento _tipoDocumento;
        private CuentaContable _cuentaCobro;
        private CuentaContable _cuentaEmision;
        private Empresa _empresa;
        private Moneda _moneda;
        private CuentaContable _cuentaDescuentos;

        /// <summary>
        /// Read-only alias of the key; GetHashCode and the equality helper rely on it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDConfiguracionContableVale; }
        }

        /// <summary>
        /// Key column name exposed statically so callers can get it without an instance; the
        /// instance property below returns the same string.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDConfiguracionContableVale"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDConfiguracionContableVale"; }
        }

        /// <summary>
        /// True because the key is the single IDConfiguracionContableVale column.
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

        #region Propiedades primitivas
        /// <summary>
        /// Key setter: once tracking is on, the key can only change while the object is still in
        /// the Added state.
        /// </summary>
        [DataMember]
        public long IDConfiguracionContableVale
        {
            get { return _iDConfiguracionContableVale; }
            set
            {
                // Because of this equality check, assigning the current value never throws, even
                // on a tracked, Unchanged object.
                if (_iDConfiguracionContableVale != value)
                {
                    // Example: a tracked object loaded with key 12 in state Unchanged throws when
                    // set to 13. A new Added object, or one whose tracking is off, accepts the
                    // change.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDConfiguracionContableVale' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDConfiguracionContableVale = value;
                    OnPropertyChanged("IDConfiguracionContableVale");
                }
            }
        }

        /// <summary>
        /// Foreign-key setter pattern, repeated for each reference: record the old id, drop a
        /// navigation reference that points to a different id, then store the id and notify.
        /// </summary>
        [DataMember]
        public long IDTipoDocumento
        {
            get { return _iDTipoDocumento; }
            set
            {
                if (_iDTipoDocumento != value)
                {
                    // The original is recorded before the field is overwritten, so the tracker
                    // sees the value from before this change.
                    ChangeTracker.RecordOriginalValue("IDTipoDocumento", _iDTipoDocumento);
                    // During deserialization the reference and the id can arrive in either order,
                    // so a reference set first must not be cleared by the id that follows.
                    if (!IsDeserializing)
                    {
                        // Example: TipoDocumento has id 5 and 7 is assigned. The reference is set
                        // to null, and FixupTipoDocumento removes this object from the old
                        // parent's collection. The null branch there leaves the id alone, so the
                        // field then becomes 7.
                        if (this.TipoDocumento != null && this.TipoDocumento.IDTipoDocumento != value)
                        {
                            this.TipoDocumento = null;
                        }
                    }
                    _iDTipoDocumento = value;
                    OnPropertyChanged("IDTipoDocumento");
                }
            }
        }

        [DataMember]
        public long IDCuentaEmision
        {
            get { return _iDCuentaEmision; }
            set
            {
                if (_iDCuentaEmision != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCuentaEmision", _iDCuentaEmision);
                    if (!IsDeserializing)
                    {
                        // CuentaEmision, CuentaCobro and CuentaDescuentos are all CuentaContable,
                        // matched here on IDCuentaContable.
                        if (CuentaEmision != null && CuentaEmision.IDCuentaContable != value)
                        {
                            CuentaEmision = null;
                        }
                    }
                    _iDCuentaEmision = value;
                    OnPropertyChanged("IDCuentaEmision");
                }
            }
        }

        [DataMember]
        public long IDCuentaCobro
        {
            get { return _iDCuentaCobro; }
            set
            {
                if (_iDCuentaCobro != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCuentaCobro", _iDCuentaCobro);
                    if (!IsDeserializing)
                    {
                        if (CuentaCobro != null && CuentaCobro.IDCuentaContable != value)
                        {
                            CuentaCobro = null;
                        }
                    }
                    _iDCuentaCobro = value;
                    OnPropertyChanged("IDCuentaCobro");
                }
            }
        }

        [DataMember]
        public long IDEmpresa
        {
            get { return _iDEmpresa; }
            set
            {
                if (_iDEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
                    if (!IsDeserializing)
                    {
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

        [DataMember]
        public long IDMoneda
        {
            get { return _iDMoneda; }
            set
            {
                if (_iDMoneda != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
                    if (!IsDeserializing)
                    {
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

        /// <summary>
        /// Audit and data properties have no navigation partner; they only record the original
        /// value and mark the entity Modified through OnPropertyChanged.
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

        /// <summary>
        /// Lifted != on double? treats null and null as equal, so assigning null again raises no
        /// notification.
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

        /// <summary>
        /// String != compares contents, so an equal but distinct string instance is not a change.
        /// </summary>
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

        /// <summary>
        /// Array != compares references, so a new array holding identical bytes is still recorded
        /// as a change.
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

        /// <summary>
        /// Nullable variant of the foreign-key pattern; null is a valid value meaning no discounts
        /// account.
        /// </summary>
        [DataMember]
        public long? IDCuentaDescuentos
        {
            get { return _iDCuentaDescuentos; }
            set
            {
                if (_iDCuentaDescuentos != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCuentaDescuentos", _iDCuentaDescuentos);
                    if (!IsDeserializing)
                    {
                        // Clearing the reference runs FixupCuentaDescuentos with skipKeys false,
                        // which sets IDCuentaDescuentos to null in a nested call. Example: the
                        // reference has id 4 and 9 is assigned. The nested setter records and
                        // notifies for null, then this outer setter stores 9 and notifies again.
                        if (CuentaDescuentos != null)
                        {
                            if (CuentaDescuentos.IDCuentaContable != value)
                            {
                                CuentaDescuentos = null;
                            }
                        }
                    }
                    _iDCuentaDescuentos = value;
                    OnPropertyChanged("IDCuentaDescuentos");
                }
            }
        }
        #endregion

        #region Propiedades de Navegación
        /// <summary>
        /// Navigation setter pattern, repeated for each reference. It compares by reference
        /// identity. When ManualPropertySet is on, it only stores the reference and skips the fixup
        /// and the notification, with no previous value passed. Otherwise the Fixup syncs the
        /// collections and the id, then PropertyChanged is raised.
        /// </summary>
        [DataMember]
        public TipoDocumento TipoDocumento
        {
            get { return _tipoDocumento; }
            set
            {
                if (!ReferenceEquals(_tipoDocumento, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet
                        ? null
                        : _tipoDocumento;
                    _tipoDocumento = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // The Fixup runs after the field is assigned because it reads the new
                        // reference through the property getter.
                        FixupTipoDocumento(previousValue);
                        // Navigation notification does not mark the entity Modified by itself. The
                        // id copy inside the Fixup does, through OnPropertyChanged, when the id
                        // actually changes.
                        OnNavigationPropertyChanged("TipoDocumento");
                    }
                }
            }
        }

        /// <summary>
        /// Collection and issue references both point to CuentaContable but use different
        /// back-collections (Conf_Contable_Vale and Conf_Contable_Vale1), which keeps the two roles
        /// apart on the account.
        /// </summary>
        [DataMember]
        public CuentaContable CuentaCobro
        {
            get { return _cuentaCobro; }
            set
            {
                if (!ReferenceEquals(_cuentaCobro, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet
                        ? null
                        : _cuentaCobro;
                    _cuentaCobro = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCuentaCobro(previousValue);
                        OnNavigationPropertyChanged("CuentaCobro");
                    }
                }
            }
        }

        [DataMember]
        public CuentaContable CuentaEmision
        {
            get { return _cuentaEmision; }
            set
            {
                if (!ReferenceEquals(_cuentaEmision, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet
                        ? null
                        : _cuentaEmision;
                    _cuentaEmision = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCuentaEmision(previousValue);
                        OnNavigationPropertyChanged("CuentaEmision");
                    }
                }
            }
        }

        [DataMember]
        public Empresa Empresa
        {
            get { return _empresa; }
            set
            {
                if (!ReferenceEquals(_empresa, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet
                        ? null
                        : _empresa;
                    _empresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupEmpresa(previousValue);
                        OnNavigationPropertyChanged("Empresa");
                    }
                }
            }
        }

        [DataMember]
        public Moneda Moneda
        {
            get { return _moneda; }
            set
            {
                if (!ReferenceEquals(_moneda, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet
                        ? null
                        : _moneda;
                    _moneda = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupMoneda(previousValue);
                        OnNavigationPropertyChanged("Moneda");
                    }
                }
            }
        }

        /// <summary>
        /// The discounts reference uses a third back-collection on CuentaContable,
        /// Conf_Contable_Vale11.
        /// </summary>
        [DataMember]
        public CuentaContable CuentaDescuentos
        {
            get { return _cuentaDescuentos; }
            set
            {
                if (!ReferenceEquals(_cuentaDescuentos, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet
                        ? null
                        : _cuentaDescuentos;
                    _cuentaDescuentos = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCuentaDescuentos(previousValue);
                        OnNavigationPropertyChanged("CuentaDescuentos");
                    }
                }
            }
        }
        #endregion

        #region ChangeTracking

        /// <summary>
        /// Raised for scalar changes. Unchanged or Modified becomes Modified, while Added and
        /// Deleted are kept so a new or deleted entity keeps its pending operation.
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
        /// Used for navigation changes; it notifies but leaves the object state as it is.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit interface implementation: subscribers attach through an INotifyPropertyChanged
        /// reference, and the handlers are stored on the private event below.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Created on first read and subscribed at once, so each code path that touches
        /// ChangeTracker works without explicit setup.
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
            // Moves the state-change subscription to the new tracker, so only the current
            // tracker's transitions reach HandleObjectStateChanging; assigning null unsubscribes
            // without resubscribing.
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

        /// <summary>
        /// On a transition to Deleted, all references are cleared, and each Fixup then removes this
        /// object from its parent's back-collection.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Handler for another object's state-change event: when that object moves to Deleted, this
        /// entity is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks. During that window the
        /// foreign-key setters skip reference clearing and every Fixup returns at once.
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
            // Tracking is switched on after deserialization, so an entity received through a data
            // contract starts recording changes immediately.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each assignment goes through the navigation setter and its Fixup. Of the ids, only
        /// IDCuentaDescuentos is reset to null; the required ids keep their last values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.TipoDocumento = null;
            this.CuentaCobro = null;
            this.CuentaEmision = null;
            this.Empresa = null;
            this.Moneda = null;
            this.CuentaDescuentos = null;
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// Keeps one reference consistent: leave the old parent's collection, join the new one and
        /// copy its id, then update the original-value entry and start tracking on the new parent.
        /// </summary>
        private void FixupTipoDocumento(TipoDocumento previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Contains is checked first so a Remove on a collection that doesn't hold this object
            // is never attempted.
            if (previousValue != null 
                && previousValue.Conf_Contable_Vale.Contains(this))
            {
                previousValue.Conf_Contable_Vale.Remove(this);
            }

            if (TipoDocumento != null)
            {
                // The Contains check prevents duplicates when both sides of the association are
                // set.
                if (!TipoDocumento.Conf_Contable_Vale.Contains(this))
                {
                    TipoDocumento.Conf_Contable_Vale.Add(this);
                }
                // The id copy goes through the IDTipoDocumento setter, which records the old id
                // and marks Modified. Because the reference already carries that id, the setter
                // does not clear it.
                if (IDTipoDocumento != TipoDocumento.IDTipoDocumento)
                {
                    IDTipoDocumento = TipoDocumento.IDTipoDocumento;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The == on object operands compares references. Example: original A, changed to
                // B, so A is passed to RecordOriginalValue. Changed back to A, the stored entry
                // equals the current value and is removed, so the reference no longer counts as
                // changed.
                if (ChangeTracker.OriginalValues.ContainsKey("TipoDocumento")
                    && (ChangeTracker.OriginalValues["TipoDocumento"] == TipoDocumento))
                {
                    ChangeTracker.OriginalValues.Remove("TipoDocumento");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoDocumento", previousValue);
                }
                // A parent attached to a tracked entity gets tracking turned on too, so later
                // edits to it are recorded.
                if (TipoDocumento != null && !TipoDocumento.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoDocumento.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same sequence as FixupTipoDocumento, using the account's Conf_Contable_Vale collection
        /// and its IDCuentaContable.
        /// </summary>
        private void FixupCuentaCobro(CuentaContable previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null 
                && previousValue.Conf_Contable_Vale.Contains(this))
            {
                previousValue.Conf_Contable_Vale.Remove(this);
            }

            if (CuentaCobro != null)
            {
                if (!CuentaCobro.Conf_Contable_Vale.Contains(this))
                {
                    CuentaCobro.Conf_Contable_Vale.Add(this);
                }
                if (IDCuentaCobro != CuentaCobro.IDCuentaContable)
                {
                    IDCuentaCobro = CuentaCobro.IDCuentaContable;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaCobro")
                    && ChangeTracker.OriginalValues["CuentaCobro"] == CuentaCobro)
                {
                    ChangeTracker.OriginalValues.Remove("CuentaCobro");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CuentaCobro", previousValue);
                }
                if (CuentaCobro != null && !CuentaCobro.ChangeTracker.ChangeTrackingEnabled)
                {
                    CuentaCobro.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same sequence, but through Conf_Contable_Vale1, so an account used for issue is listed
        /// apart from one used for collection.
        /// </summary>
        private void FixupCuentaEmision(CuentaContable previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null 
                && previousValue.Conf_Contable_Vale1.Contains(this))
            {
                previousValue.Conf_Contable_Vale1.Remove(this);
            }

            if (CuentaEmision != null)
            {
                if (!CuentaEmision.Conf_Contable_Vale1.Contains(this))
                {
                    CuentaEmision.Conf_Contable_Vale1.Add(this);
                }
                if (IDCuentaEmision != CuentaEmision.IDCuentaContable)
                {
                    IDCuentaEmision = CuentaEmision.IDCuentaContable;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaEmision")
                    && ChangeTracker.OriginalValues["CuentaEmision"] == CuentaEmision)
                {
                    ChangeTracker.OriginalValues.Remove("CuentaEmision");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CuentaEmision", previousValue);
                }
                if (CuentaEmision != null && !CuentaEmision.ChangeTracker.ChangeTrackingEnabled)
                {
                    CuentaEmision.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same sequence for the company reference and IDEmpresa.
        /// </summary>
        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null 
                && previousValue.Conf_Contable_Vale.Contains(this))
            {
                previousValue.Conf_Contable_Vale.Remove(this);
            }

            if (Empresa != null)
            {
                if (!Empresa.Conf_Contable_Vale.Contains(this))
                {
                    Empresa.Conf_Contable_Vale.Add(this);
                }
                if (IDEmpresa != Empresa.IDEmpresa)
                {
                    IDEmpresa = Empresa.IDEmpresa;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && (ChangeTracker.OriginalValues["Empresa"] == Empresa))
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
        /// Same sequence for the currency reference and IDMoneda.
        /// </summary>
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null 
                && previousValue.Conf_Contable_Vale.Contains(this))
            {
                previousValue.Conf_Contable_Vale.Remove(this);
            }

            if (Moneda != null)
            {
                if (!Moneda.Conf_Contable_Vale.Contains(this))
                {
                    Moneda.Conf_Contable_Vale.Add(this);
                }
                if (IDMoneda != Moneda.IDMoneda)
                {
                    IDMoneda = Moneda.IDMoneda;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
                    && (ChangeTracker.OriginalValues["Moneda"] == Moneda))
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
        /// When skipKeys is true, clearing the reference leaves IDCuentaDescuentos untouched. The
        /// navigation setter passes the default false, so a null reference there also nulls the id.
        /// </summary>
        private void FixupCuentaDescuentos(CuentaContable previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null 
                && previousValue.Conf_Contable_Vale11.Contains(this))
            {
                previousValue.Conf_Contable_Vale11.Remove(this);
            }

            if (CuentaDescuentos != null)
            {
                if (!CuentaDescuentos.Conf_Contable_Vale11.Contains(this))
                {
                    CuentaDescuentos.Conf_Contable_Vale11.Add(this);
                }
                if (IDCuentaDescuentos != CuentaDescuentos.IDCuentaContable)
                {
                    IDCuentaDescuentos = CuentaDescuentos.IDCuentaContable;
                }
            }
            else if (!skipKeys)
            {
                // Only this Fixup writes the id on a null reference, because only this id is
                // nullable; required ids keep their value when their reference is cleared.
                IDCuentaDescuentos = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CuentaDescuentos")
                    && (ChangeTracker.OriginalValues["CuentaDescuentos"] == CuentaDescuentos))
                {
                    ChangeTracker.OriginalValues.Remove("CuentaDescuentos");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CuentaDescuentos", previousValue);
                }
                if (CuentaDescuentos != null && !CuentaDescuentos.ChangeTracker.ChangeTrackingEnabled)
                {
                    CuentaDescuentos.StartTracking();
                }
            }
        }

        #endregion
    }

    public partial class ConfiguracionContableVale
    {
        /// <summary>
        /// A persisted key gives a stable hash: ID 42 hashes to 42. A key of zero or below (not yet
        /// assigned) falls back to the identity hash. The hash therefore changes once a positive ID
        /// is set, and the int cast wraps large keys, so 4294967297 hashes to 1.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
            {
                return (int)this.ID;
            }
            else
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Checks the required references in a fixed order and throws for the first one for which
        /// the helper returns no id. CuentaDescuentos is not checked, matching its nullable id.
        /// </summary>
        public void Validate()
        {
            if (!IDsHelper.ReferenceNulleableID<ConfiguracionContableVale, TipoDocumento>(this, x => x.TipoDocumento).HasValue)
            {
                throw new InvalidPropertyValueException(this, "TipoDocumento");
            }
            if (!IDsHelper.ReferenceNulleableID<ConfiguracionContableVale, Moneda>(this, x => x.Moneda).HasValue)
            {
                throw new InvalidPropertyValueException(this, "Moneda");
            }
            if (!IDsHelper.ReferenceNulleableID<ConfiguracionContableVale, Empresa>(this, x => x.Empresa).HasValue)
            {
                throw new InvalidPropertyValueException(this, "Empresa");
            }
            if (!IDsHelper.ReferenceNulleableID<ConfiguracionContableVale, CuentaContable>(this, x => x.CuentaCobro).HasValue)
            {
                throw new InvalidPropertyValueException(this, "CuentaCobro");
            }
            if (!IDsHelper.ReferenceNulleableID<ConfiguracionContableVale, CuentaContable>(this, x => x.CuentaEmision).HasValue)
            {
                throw new InvalidPropertyValueException(this, "CuentaEmision");
            }
        }

        /// <summary>
        /// Returns a single composite constraint over the document-type, currency and company
        /// references, with null as the first constructor argument. The three accounts are not part
        /// of it.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> uniques = new List<UniqueConstraint>();
            uniques.Add(new UniqueConstraint<ConfiguracionContableVale>(
                null,
                    x => x.TipoDocumento,
                    x => x.Moneda,
                    x => x.Empresa
                    ));
            return uniques;
        }

    }
}

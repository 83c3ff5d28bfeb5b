/*
 * Holds one applied-promotion record: a discount, a points factor, a third-party percentage, audit
 * fields and six generic data slots. It is a self-tracking entity that can travel through
 * data-contract serialization. Each scalar setter records the old value in an ObjectChangeTracker
 * and raises a change notice, which moves an unchanged entity to Modified. Each of the five
 * related objects is paired with a foreign-key ID. Setting the object runs a fixup that puts this
 * entity in the other side's PromocionesAplicadas and copies that side's key, and setting the key
 * to a different value drops a mismatched object. Fixups are suspended while deserializing, and
 * tracking is switched on once deserialization ends.
 */
using MileLio.Commons;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace MileLio.Entities
{  
    /// <summary>
    /// IsReference = true makes the serializer keep object identity, so the cycle between this
    /// entity and the parent collections that hold it (each parent's PromocionesAplicadas)
    /// serializes without endless recursion. The KnownType list names the related types that its
    /// navigation properties can carry.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Factura))]
    [KnownType(typeof(FacturaLinea))]
    [KnownType(typeof(Promocion))]
    [KnownType(typeof(PromocionesGrupo))]
    [KnownType(typeof(TipoEmpleado))]
    public class PromocionAplicada : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties

        /// <summary>
        /// Read-only alias of IDPromocionAplicada, backed by the same field, so the two always
        /// agree. GetHashCode relies on it.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDPromocionAplicada; }
        }
        /// <summary>
        /// Reports the key property's name as a string, both statically and per instance, so
        /// callers can address the key by name. HasOnePropertyID says the key is that single
        /// column.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDPromocionAplicada"; }
        }
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDPromocionAplicada"; }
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
        /// Primary key. The setter refuses changes once tracking is on, unless the entity is still
        /// Added. A new, not yet saved row can get its key assigned, but a loaded and tracked row
        /// cannot.
        /// </summary>
        [DataMember]
        public long IDPromocionAplicada
        {
            get { return _iDPromocionAplicada; }
            set
            {
                if (_iDPromocionAplicada != value)
                {
                    // Outside tracking (for example before StartTracking or while the tracker is
                    // disabled), any new key value is accepted.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "IDPromocionAplicada" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDPromocionAplicada = value;
                    OnPropertyChanged("IDPromocionAplicada");
                }
            }
        }
        /// <summary>
        /// Backing field shared by ID and IDPromocionAplicada.
        /// </summary>
        private long _iDPromocionAplicada;
    
        [DataMember]
        public double DescuentoAplicado
        {
            get
            {
                return _descuentoAplicado;
            }
            set
            {
                if (_descuentoAplicado != value)
                {
                    // The previous value is recorded before the field changes, so the tracker
                    // holds the value as it was before this edit.
                    ChangeTracker.RecordOriginalValue("DescuentoAplicado", _descuentoAplicado);
                    _descuentoAplicado = value;
                    OnPropertyChanged("DescuentoAplicado");
                }
            }
        }
        private double _descuentoAplicado;
    
        [DataMember]
        public long IDPromocionesGrupo
        {
            get
            {
                return _iDPromocionesGrupo;
            }
            set
            {
                if (_iDPromocionesGrupo != value)
                {
                    ChangeTracker.RecordOriginalValue("IDPromocionesGrupo", _iDPromocionesGrupo);
                    // While deserializing, keys and navigation objects arrive in no set order, so
                    // the consistency check is skipped. Otherwise a key read after its object
                    // could wipe that object out.
                    if (!IsDeserializing)
                    {
                        // Keeps key and reference in step. If a PromocionesGrupo with ID 5 is
                        // loaded and the key is set to 7, the loaded object no longer matches and
                        // is dropped. Its fixup then removes this entity from the old group's
                        // collection, and the key stays 7.
                        if (this.PromocionesGrupo != null && this.PromocionesGrupo.IDPromocionesGrupo != value)
                        {
                            this.PromocionesGrupo = null;
                        }
                    }
                    _iDPromocionesGrupo = value;
                    OnPropertyChanged("IDPromocionesGrupo");
                }
            }
        }
        private long _iDPromocionesGrupo;
    
        [DataMember]
        public long IDPromocion
        {
            get
            {
                return _iDPromocion;
            }
            set
            {
                if (_iDPromocion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDPromocion", _iDPromocion);
                    if (!IsDeserializing)
                    {
                        // Same rule as for the group: a loaded promotion whose IDPromocion differs
                        // from the new key is detached. FixupPromocion has no branch that clears
                        // the key, so the new value survives.
                        if (this.Promocion != null && this.Promocion.IDPromocion != value)
                        {
                            this.Promocion = null;
                        }
                    }
                    _iDPromocion = value;
                    OnPropertyChanged("IDPromocion");
                }
            }
        }
        private long _iDPromocion;
    
        [DataMember]
        public Nullable<long> IDFactura
        {
            get
            {
                return _iDFactura;
            }
            set
            {
                if (_iDFactura != value)
                {
                    ChangeTracker.RecordOriginalValue("IDFactura", _iDFactura);
                    if (!IsDeserializing)
                    {
                        // The comparison is lifted over the nullable key, so setting IDFactura to
                        // null also detaches a loaded invoice.
                        if (this.Factura != null && this.Factura.IDDocumento != value)
                        {
                            // Re-entrant path: Factura = null runs FixupFactura, and with skipKeys
                            // false that sets IDFactura = null through this same setter. For
                            // example, with an invoice of IDDocumento 5 and a new value of 7, the
                            // inner call sets the field to null and notifies. The outer call then
                            // continues below and stores 7, so the final value is 7 after two
                            // change notices.
                            this.Factura = null;
                        }
                    }
                    // Stored after the detach so that the inner null assignment made during fixup
                    // is overwritten by the requested value.
                    _iDFactura = value;
                    OnPropertyChanged("IDFactura");
                }
            }
        }
        private Nullable<long> _iDFactura;
    
        [DataMember]
        public Nullable<long> IDFacturaLinea
        {
            get
            {
                return _iDFacturaLinea;
            }
            set
            {
                if (_iDFacturaLinea != value)
                {
                    ChangeTracker.RecordOriginalValue("IDFacturaLinea", _iDFacturaLinea);
                    if (!IsDeserializing)
                    {
                        // Same detach-and-reassign sequence as IDFactura, against the loaded
                        // line's IDFacturaLinea.
                        if (this.FacturaLinea != null && this.FacturaLinea.IDFacturaLinea != value)
                        {
                            this.FacturaLinea = null;
                        }
                    }
                    _iDFacturaLinea = value;
                    OnPropertyChanged("IDFacturaLinea");
                }
            }
        }
        private Nullable<long> _iDFacturaLinea;
    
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
    
        /// <summary>
        /// Compared by reference, not by content. Assigning a new array with identical bytes still
        /// counts as a change and marks the entity Modified.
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
    
        [DataMember]
        public double FactorPuntosGenerados
        {
            get
            {
                return _factorPuntosGenerados;
            }
            set
            {
                if (_factorPuntosGenerados != value)
                {
                    ChangeTracker.RecordOriginalValue("FactorPuntosGenerados", _factorPuntosGenerados);
                    _factorPuntosGenerados = value;
                    OnPropertyChanged("FactorPuntosGenerados");
                }
            }
        }
        private double _factorPuntosGenerados;
    
        [DataMember]
        public double PtajePagaTercero
        {
            get
            {
                return _ptajePagaTercero;
            }
            set
            {
                if (_ptajePagaTercero != value)
                {
                    ChangeTracker.RecordOriginalValue("PtajePagaTercero", _ptajePagaTercero);
                    _ptajePagaTercero = value;
                    OnPropertyChanged("PtajePagaTercero");
                }
            }
        }
        private double _ptajePagaTercero;
    
        [DataMember]
        public Nullable<long> IDTipoEmpleado
        {
            get
            {
                return _iDTipoEmpleado;
            }
            set
            {
                if (_iDTipoEmpleado != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoEmpleado", _iDTipoEmpleado);
                    if (!IsDeserializing)
                    {
                        // Same detach-and-reassign sequence as IDFactura: the fixup's null
                        // assignment runs first and the requested value is written after it.
                        if (this.TipoEmpleado != null && this.TipoEmpleado.IDTipoEmpleado != value)
                        {
                            this.TipoEmpleado = null;
                        }
                    }
                    _iDTipoEmpleado = value;
                    OnPropertyChanged("IDTipoEmpleado");
                }
            }
        }
        private Nullable<long> _iDTipoEmpleado;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Navigation to the invoice. Assigning it runs FixupFactura, which moves this entity
        /// between invoices' PromocionesAplicadas and copies the invoice's IDDocumento into
        /// IDFactura.
        /// </summary>
        [DataMember]
        public Factura Factura
        {
            get
            {
                return _factura;
            }
            set
            {
                // Reference equality: assigning the same instance again does nothing, so no fixup
                // runs and no original value is recorded.
                if (!ReferenceEquals(_factura, value))
                {
                    var previousValue = _factura;
                    _factura = value;
                    // With ManualPropertySet on, only the field changes. No collection fixup, key
                    // copy or notice happens, so the tracker's caller must keep both sides
                    // consistent itself.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupFactura(previousValue);
                        // Navigation notices do not mark the entity Modified on their own. If the
                        // fixup changed the key, the key setter has already done so through
                        // OnPropertyChanged.
                        OnNavigationPropertyChanged("Factura");
                    }
                }
            }
        }
        private Factura _factura;
    
        [DataMember]
        public FacturaLinea FacturaLinea
        {
            get
            {
                return _facturaLinea;
            }
            set
            {
                if (!ReferenceEquals(_facturaLinea, value))
                {
                    var previousValue = _facturaLinea;
                    _facturaLinea = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupFacturaLinea(previousValue);
                        OnNavigationPropertyChanged("FacturaLinea");
                    }
                }
            }
        }
        private FacturaLinea _facturaLinea;
    
        [DataMember]
        public Promocion Promocion
        {
            get
            {
                return _promocion;
            }
            set
            {
                if (!ReferenceEquals(_promocion, value))
                {
                    var previousValue = _promocion;
                    _promocion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupPromocion(previousValue);
                        OnNavigationPropertyChanged("Promocion");
                    }
                }
            }
        }
        private Promocion _promocion;
    
        [DataMember]
        public PromocionesGrupo PromocionesGrupo
        {
            get
            {
                return _promocionesGrupo;
            }
            set
            {
                if (!ReferenceEquals(_promocionesGrupo, value))
                {
                    var previousValue = _promocionesGrupo;
                    _promocionesGrupo = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupPromocionesGrupo(previousValue);
                        OnNavigationPropertyChanged("PromocionesGrupo");
                    }
                }
            }
        }
        private PromocionesGrupo _promocionesGrupo;
    
        [DataMember]
        public TipoEmpleado TipoEmpleado
        {
            get
            {
                return _tipoEmpleado;
            }
            set
            {
                if (!ReferenceEquals(_tipoEmpleado, value))
                {
                    var previousValue = _tipoEmpleado;
                    _tipoEmpleado = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoEmpleado(previousValue);
                        OnNavigationPropertyChanged("TipoEmpleado");
                    }
                }
            }
        }
        private TipoEmpleado _tipoEmpleado;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Any scalar change moves Unchanged (or any state other than Added and Deleted) to
        /// Modified. Added and Deleted are kept, so a new row still inserts and a deleted row still
        /// deletes. Subscribers are then told which property changed.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if(ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Unlike OnPropertyChanged, this leaves ChangeTracker.State untouched and only raises the
        /// event.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit interface implementation: consumers subscribe through INotifyPropertyChanged,
        /// while the class raises events through the private _propertyChanged field.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Created lazily on first access, so the setters and fixups that read ChangeTracker never
        /// see null, even for instances built by the serializer or by the object initializer in
        /// Clone.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    // Subscribing here means a move to Deleted clears navigation properties
                    // through HandleObjectStateChanging.
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Replacing the tracker unhooks the old one first, so events from a discarded tracker
            // no longer reach this entity. The handler is then attached to the new one. Assigning
            // null leaves the field null until the getter lazily creates a fresh tracker.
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
        /// On deletion, every reference is cleared. Each fixup removes this entity from its
        /// parent's PromocionesAplicadas. The nullable keys IDFactura, IDFacturaLinea and
        /// IDTipoEmpleado become null, while IDPromocion and IDPromocionesGrupo keep their values
        /// because their fixups have no clearing branch.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Signature matches ObjectStateChanging, so it can be attached to another entity's
        /// tracker. When that tracker's new state is Deleted, this entity is marked deleted as
        /// well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. The key setters and
        /// every Fixup method read it to stand aside while fields are being filled.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Tracking is enabled once all members are read back, so edits made after deserialization
        /// are recorded from then on.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment goes through the navigation setter, so each runs its fixup unless
        /// ManualPropertySet is on.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Factura = null;
            this.FacturaLinea = null;
            this.Promocion = null;
            this.PromocionesGrupo = null;
            this.TipoEmpleado = null;
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Pairs the Factura reference with its key and with the invoice side's collection.
        /// skipKeys, when true, keeps IDFactura unchanged after the reference is cleared. The
        /// navigation setter always passes false.
        /// </summary>
        private void FixupFactura(Factura previousValue, bool skipKeys = false)
        {
            // During deserialization the collections and keys are filled directly by the
            // serializer, so running the fixup would add duplicates or overwrite keys.
            if (IsDeserializing)
            {
                return;
            }
    
            // Removes this entity from the old invoice first, so it never sits in two invoices'
            // collections at once.
            if (previousValue != null && previousValue.PromocionesAplicadas.Contains(this))
            {
                previousValue.PromocionesAplicadas.Remove(this);
            }
    
            if (Factura != null)
            {
                // The Contains check stops a double add, for example when the invoice's own
                // collection fixup has already inserted this entity.
                if (!Factura.PromocionesAplicadas.Contains(this))
                {
                    Factura.PromocionesAplicadas.Add(this);
                }
                // Copying the key goes through the IDFactura setter, so it records the old key and
                // marks the entity Modified when the value actually changes.
                IDFactura = Factura.IDDocumento;
            }
            else if (!skipKeys)
            {
                IDFactura = null;
            }
    
            // Original-value bookkeeping. If the reference is set back to the instance stored as
            // its original, the entry is dropped, since nothing is changed any more. Otherwise the
            // previous reference is recorded.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Factura") && ChangeTracker.OriginalValues["Factura"] == Factura)
                {
                    ChangeTracker.OriginalValues.Remove("Factura");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Factura", previousValue);
                }
                // A newly attached invoice that is not yet tracked starts tracking, so later edits
                // to it are recorded too.
                if (Factura != null && !Factura.ChangeTracker.ChangeTrackingEnabled)
                {
                    Factura.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupFactura, for the invoice line, its collection and IDFacturaLinea.
        /// </summary>
        private void FixupFacturaLinea(FacturaLinea previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PromocionesAplicadas.Contains(this))
            {
                previousValue.PromocionesAplicadas.Remove(this);
            }
    
            if (FacturaLinea != null)
            {
                if (!FacturaLinea.PromocionesAplicadas.Contains(this))
                {
                    FacturaLinea.PromocionesAplicadas.Add(this);
                }
                IDFacturaLinea = FacturaLinea.IDFacturaLinea;
            }
            else if (!skipKeys)
            {
                IDFacturaLinea = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("FacturaLinea") && ChangeTracker.OriginalValues["FacturaLinea"] == FacturaLinea)
                {
                    ChangeTracker.OriginalValues.Remove("FacturaLinea");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FacturaLinea", previousValue);
                }
                if (FacturaLinea != null && !FacturaLinea.ChangeTracker.ChangeTrackingEnabled)
                {
                    FacturaLinea.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupFactura, except that IDPromocion is not nullable. Clearing the
        /// reference leaves the key as it was, and there is no skipKeys option.
        /// </summary>
        private void FixupPromocion(Promocion previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PromocionesAplicadas.Contains(this))
            {
                previousValue.PromocionesAplicadas.Remove(this);
            }
    
            if (Promocion != null)
            {
                if (!Promocion.PromocionesAplicadas.Contains(this))
                {
                    Promocion.PromocionesAplicadas.Add(this);
                }
                IDPromocion = Promocion.IDPromocion;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Promocion") && ChangeTracker.OriginalValues["Promocion"] == Promocion)
                {
                    ChangeTracker.OriginalValues.Remove("Promocion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Promocion", previousValue);
                }
                if (Promocion != null && !Promocion.ChangeTracker.ChangeTrackingEnabled)
                {
                    Promocion.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupPromocion, for the promotion group. A null reference leaves
        /// IDPromocionesGrupo untouched.
        /// </summary>
        private void FixupPromocionesGrupo(PromocionesGrupo previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PromocionesAplicadas.Contains(this))
            {
                previousValue.PromocionesAplicadas.Remove(this);
            }
    
            if (PromocionesGrupo != null)
            {
                if (!PromocionesGrupo.PromocionesAplicadas.Contains(this))
                {
                    PromocionesGrupo.PromocionesAplicadas.Add(this);
                }
                IDPromocionesGrupo = PromocionesGrupo.IDPromocionesGrupo;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("PromocionesGrupo") && ChangeTracker.OriginalValues["PromocionesGrupo"] == PromocionesGrupo)
                {
                    ChangeTracker.OriginalValues.Remove("PromocionesGrupo");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("PromocionesGrupo", previousValue);
                }
                if (PromocionesGrupo != null && !PromocionesGrupo.ChangeTracker.ChangeTrackingEnabled)
                {
                    PromocionesGrupo.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupFactura, for the employee type. Clearing the reference also clears
        /// IDTipoEmpleado unless skipKeys is true.
        /// </summary>
        private void FixupTipoEmpleado(TipoEmpleado previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PromocionesAplicadas.Contains(this))
            {
                previousValue.PromocionesAplicadas.Remove(this);
            }
    
            if (TipoEmpleado != null)
            {
                if (!TipoEmpleado.PromocionesAplicadas.Contains(this))
                {
                    TipoEmpleado.PromocionesAplicadas.Add(this);
                }
                IDTipoEmpleado = TipoEmpleado.IDTipoEmpleado;
            }
            else if (!skipKeys)
            {
                IDTipoEmpleado = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoEmpleado") && ChangeTracker.OriginalValues["TipoEmpleado"] == TipoEmpleado)
                {
                    ChangeTracker.OriginalValues.Remove("TipoEmpleado");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoEmpleado", previousValue);
                }
                if (TipoEmpleado != null && !TipoEmpleado.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoEmpleado.StartTracking();
                }
            }
        }

        #endregion

        /// <summary>
        /// A saved row hashes by key; for example, ID 42 gives 42. An unsaved row (ID 0) falls back
        /// to the reference hash. The cast keeps only the low 32 bits, so IDs above Int32.MaxValue
        /// hash to wrapped values.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return (this.ID > 0) ? (Int32)this.ID : base.GetHashCode();
        }
        /// <summary>
        /// Returns null, not an empty list, so callers get no unique-constraint definitions for
        /// this entity.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        /// <summary>
        /// A row needs both a promotion group and a promotion. Each is satisfied by either a
        /// nonzero key or a loaded object, so an unsaved parent with key 0 still passes. The group
        /// is checked first, so with both missing the error names PromocionesGrupo.
        /// </summary>
        public void Validate()
        {
            if (this.IDPromocionesGrupo == 0 && this.PromocionesGrupo == null)
            {
                throw new InvalidPropertyValueException(this, "PromocionesGrupo");
            }
            if (this.IDPromocion == 0 && this.Promocion == null)
            {
                throw new InvalidPropertyValueException(this, "Promocion");
            }
        }

        /// <summary>
        /// Equality is delegated to the IsEntityEqual extension, while GetHashCode above is
        /// key-based.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// The null-conditional calls turn a missing group or promotion into an empty string. With
        /// both unloaded and a discount of 10, the result is " - : 10". The number is formatted
        /// with the current culture.
        /// </summary>
        public override string ToString()
        {
            return this.PromocionesGrupo?.ToString() + " - " + this.Promocion?.ToString()+": "+this.DescuentoAplicado.ToString();
        }

        /// <summary>
        /// Builds a new, unsaved copy. The key, IDFactura, IDFacturaLinea, RowVersion and
        /// PtajePagaTercero are not copied, so the clone keeps their defaults.
        /// </summary>
        public PromocionAplicada Clone(bool cloneWithNavigations = false)
        {
            // The initializer goes through the public setters, so the clone's tracker is created
            // lazily and records these assignments as changes.
            PromocionAplicada _PromocionAplicada = new PromocionAplicada
            {
                Dato1 = this.Dato1,
                Dato2 = this.Dato2,
                Dato3 = this.Dato3,
                Dato4 = this.Dato4,
                Dato5 = this.Dato5,
                Dato6 = this.Dato6,
                DescuentoAplicado = this.DescuentoAplicado,
                FactorPuntosGenerados = this.FactorPuntosGenerados,
                FechaCreacion = this.FechaCreacion,
                FechaModificacion = this.FechaModificacion,
                IDPromocion = this.IDPromocion,
                IDPromocionesGrupo = this.IDPromocionesGrupo,
                IDTipoEmpleado = this.IDTipoEmpleado,
                UsrCreacion = this.UsrCreacion,
                UsrModificacion = this.UsrModificacion
            };
            // The clone shares the same Promocion and PromocionesGrupo instances rather than
            // copies. Their fixups add the clone to those objects' PromocionesAplicadas, so the
            // shared parents then list both the original and the clone.
            if (cloneWithNavigations)
            {
                _PromocionAplicada.Promocion = this.Promocion;
            }
            if (cloneWithNavigations)
            {
                _PromocionAplicada.PromocionesGrupo = this.PromocionesGrupo;
            }
            return _PromocionAplicada;
        }

        /// <summary>
        /// Not marked DataMember, so the data-contract serializer leaves it out. Its setter records
        /// nothing in the change tracker and raises no notice.
        /// </summary>
        public PromocionEnGrupo PromocionEnGrupoAux { get; set; }

        public TipoPromocionComision GetTipoPromocionComision()
        {
            // A loaded promotion decides the commission type. Otherwise, having an employee type
            // reference (object or ID) makes it ComisionAlVendedor. With neither, the type is Ventas. An
            // unloaded promotion is never looked up by IDPromocion.
            if (this.Promocion != null)
            {
                return this.Promocion.TipoPromocionComision;
            }
            else if (IDsHelper.ReferenceNulleableID<PromocionAplicada, TipoEmpleado>(this, x => x.TipoEmpleado).HasValue)
            {
                return TipoPromocionComision.ComisionAlVendedor;
            }
            else
            {
                return TipoPromocionComision.Ventas;
            }
        }
    }
}

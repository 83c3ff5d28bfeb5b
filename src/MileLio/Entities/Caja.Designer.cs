namespace MileLio.Entities
{
    using System;
    using System.Collections.Specialized;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    [KnownType(typeof(ArqueoCaja))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(MovimientoCaja))]
    [KnownType(typeof(POS))]
    [KnownType(typeof(CajaFondoFijo))]
    [KnownType(typeof(Caja))]
    public partial class Caja: IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        #region Primitive Properties
    
        [DataMember()]
        public long ID
        {
            get
            {
                return _iDCaja;
            }
        }

        [DataMember()]
        public static string StaticIDPropertyName { get { return "IDCaja"; } }
    
        [DataMember()]
        public string IDPropertyName { get { return "IDCaja"; } }
    
        [DataMember()]
        public static bool StaticHasOnePropertyID { get { return true; } }
    
        [DataMember()]
        public bool HasOnePropertyID { get { return true; } }

        private long _iDCaja;
    
        [DataMember()]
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
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDCaja' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDCaja = value;
                    OnPropertyChanged("IDCaja");
                }
            }
        }
        private string _nombreCaja;
    
        [DataMember()]
        public string NombreCaja
        {
            get
            {
                return _nombreCaja;
            }
            set
            {
                if (_nombreCaja != value)
                {
                    ChangeTracker.RecordOriginalValue("NombreCaja", _nombreCaja);
                    _nombreCaja = value;
                    OnPropertyChanged("NombreCaja");
                }
            }
        }
        private long _iDSucursal;
    
        [DataMember()]
        public long IDSucursal
        {
            get
            {
                return _iDSucursal;
            }
            set
            {
                if (_iDSucursal != value)
                {
                	ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    if (!IsDeserializing)
                    {
                        if (this.Sucursal != null && this.Sucursal.IDSucursal != value)
                        {
                            this.Sucursal = null;
                        }
                    }
                    _iDSucursal = value;
           	        OnPropertyChanged("IDSucursal");
                }
            }
        }
        private Nullable<decimal> _montoTotal;
    
        [DataMember()]
        public Nullable<decimal> MontoTotal
        {
            get
            {
                return _montoTotal;
            }
            set
            {
                if (_montoTotal != value)
                {
                    ChangeTracker.RecordOriginalValue("MontoTotal", _montoTotal);
                    _montoTotal = value;
                    OnPropertyChanged("MontoTotal");
                }
            }
        }
        private long _usrCreacion;
    
        [DataMember()]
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
        private System.DateTime _fechaCreacion;
    
        [DataMember()]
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
        private Nullable<long> _usrModificacion;
    
        [DataMember()]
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
        private Nullable<System.DateTime> _fechaModificacion;
    
        [DataMember()]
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
        private Nullable<double> _dato1;
    
        [DataMember()]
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
        private Nullable<double> _dato2;
    
        [DataMember()]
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
        private Nullable<double> _dato3;
    
        [DataMember()]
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
        private string _dato4;
    
        [DataMember()]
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
        private string _dato5;
    
        [DataMember()]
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
        private string _dato6;
    
        [DataMember()]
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
        private byte[] _rowVersion;
    
        [DataMember()]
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
        private bool _borrado;
    
        [DataMember()]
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
        private bool _generarAsientoResumido;
    
        [DataMember()]
        public bool GenerarAsientoResumido
        {
            get
            {
                return _generarAsientoResumido;
            }
            set
            {
                if (_generarAsientoResumido != value)
                {
                    ChangeTracker.RecordOriginalValue("GenerarAsientoResumido", _generarAsientoResumido);
                    _generarAsientoResumido = value;
                    OnPropertyChanged("GenerarAsientoResumido");
                }
            }
        }
        private Nullable<long> _iDCajaRemesa;
    
        [DataMember()]
        public Nullable<long> IDCajaRemesa
        {
            get
            {
                return _iDCajaRemesa;
            }
            set
            {
                if (_iDCajaRemesa != value)
                {
                	ChangeTracker.RecordOriginalValue("IDCajaRemesa", _iDCajaRemesa);
                    if (!IsDeserializing)
                    {
                        if (this.CajaADondeRemesa != null && this.CajaADondeRemesa.IDCaja != value)
                        {
                            this.CajaADondeRemesa = null;
                        }
                    }
                    _iDCajaRemesa = value;
           	        OnPropertyChanged("IDCajaRemesa");
                }
            }
        }
        #endregion
        #region Navigation Properties
        
        private TrackableCollection<ArqueoCaja> _arqueosCaja;
        [DataMember()]
        public TrackableCollection<ArqueoCaja> ArqueosCaja
        {
            get
            {
                if (_arqueosCaja == null)
                {
                    _arqueosCaja = new TrackableCollection<ArqueoCaja>();
                    _arqueosCaja.CollectionChanged += FixupArqueosCaja;
                }
                return _arqueosCaja;
            }
            set
            {
                if (!ReferenceEquals(_arqueosCaja, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_arqueosCaja != null)
                    {
                        _arqueosCaja.CollectionChanged -= FixupArqueosCaja;
                    }
                    _arqueosCaja = value;
                    if (_arqueosCaja != null)
                    {
                        _arqueosCaja.CollectionChanged += FixupArqueosCaja;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ArqueosCaja");
                    }
                }
            }
        }
        private Sucursal _sucursal;
        [DataMember()]
        public Sucursal Sucursal
        {
            get
            {
                return _sucursal;
            }
            set
            {
                if (!ReferenceEquals(_sucursal, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _sucursal;
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
        
        private TrackableCollection<MovimientoCaja> _movimientosCaja;
        [DataMember()]
        public TrackableCollection<MovimientoCaja> MovimientosCaja
        {
            get
            {
                if (_movimientosCaja == null)
                {
                    _movimientosCaja = new TrackableCollection<MovimientoCaja>();
                    _movimientosCaja.CollectionChanged += FixupMovimientosCaja;
                }
                return _movimientosCaja;
            }
            set
            {
                if (!ReferenceEquals(_movimientosCaja, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_movimientosCaja != null)
                    {
                        _movimientosCaja.CollectionChanged -= FixupMovimientosCaja;
                    }
                    _movimientosCaja = value;
                    if (_movimientosCaja != null)
                    {
                        _movimientosCaja.CollectionChanged += FixupMovimientosCaja;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("MovimientosCaja");
                    }
                }
            }
        }
        
        private TrackableCollection<POS> _pOSs;
        [DataMember()]
        public TrackableCollection<POS> POSs
        {
            get
            {
                if (_pOSs == null)
                {
                    _pOSs = new TrackableCollection<POS>();
                    _pOSs.CollectionChanged += FixupPOSs;
                }
                return _pOSs;
            }
            set
            {
                if (!ReferenceEquals(_pOSs, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_pOSs != null)
                    {
                        _pOSs.CollectionChanged -= FixupPOSs;
                    }
                    _pOSs = value;
                    if (_pOSs != null)
                    {
                        _pOSs.CollectionChanged += FixupPOSs;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("POSs");
                    }
                }
            }
        }
        
        private TrackableCollection<CajaFondoFijo> _fondosFijos;
        [DataMember()]
        public TrackableCollection<CajaFondoFijo> FondosFijos
        {
            get
            {
                if (_fondosFijos == null)
                {
                    _fondosFijos = new TrackableCollection<CajaFondoFijo>();
                    _fondosFijos.CollectionChanged += FixupFondosFijos;
                }
                return _fondosFijos;
            }
            set
            {
                if (!ReferenceEquals(_fondosFijos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_fondosFijos != null)
                    {
                        _fondosFijos.CollectionChanged -= FixupFondosFijos;
                    }
                    _fondosFijos = value;
                    if (_fondosFijos != null)
                    {
                        _fondosFijos.CollectionChanged += FixupFondosFijos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("FondosFijos");
                    }
                }
            }
        }
        
        private TrackableCollection<Caja> _cajasQueRemesanAMi;
        [DataMember()]
        public TrackableCollection<Caja> CajasQueRemesanAMi
        {
            get
            {
                if (_cajasQueRemesanAMi == null)
                {
                    _cajasQueRemesanAMi = new TrackableCollection<Caja>();
                    _cajasQueRemesanAMi.CollectionChanged += FixupCajasQueRemesanAMi;
                }
                return _cajasQueRemesanAMi;
            }
            set
            {
                if (!ReferenceEquals(_cajasQueRemesanAMi, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_cajasQueRemesanAMi != null)
                    {
                        _cajasQueRemesanAMi.CollectionChanged -= FixupCajasQueRemesanAMi;
                    }
                    _cajasQueRemesanAMi = value;
                    if (_cajasQueRemesanAMi != null)
                    {
                        _cajasQueRemesanAMi.CollectionChanged += FixupCajasQueRemesanAMi;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("CajasQueRemesanAMi");
                    }
                }
            }
        }
        private Caja _cajaADondeRemesa;
        [DataMember()]
        public Caja CajaADondeRemesa
        {
            get
            {
                return _cajaADondeRemesa;
            }
            set
            {
                if (!ReferenceEquals(_cajaADondeRemesa, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _cajaADondeRemesa;
                    _cajaADondeRemesa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCajaADondeRemesa(previousValue);
                        OnNavigationPropertyChanged("CajaADondeRemesa");
                    }
                }
            }
        }
        #endregion
        #region Change Tracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
        [DataMember()]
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
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        internal void HandleCascadeDelete(Object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            ArqueosCaja.Clear();
            this.Sucursal = null;
            MovimientosCaja.Clear();
            POSs.Clear();
            FondosFijos.Clear();
            CajasQueRemesanAMi.Clear();
            this.CajaADondeRemesa = null;
        }
        #endregion

        #region Association Fixup
    
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.Cajas.Contains(this))
            {
                previousValue.Cajas.Remove(this);
            }
    
            if (Sucursal != null)
            {
                if (!Sucursal.Cajas.Contains(this))
                {
                    Sucursal.Cajas.Add(this);
                }
                if (IDSucursal != Sucursal.IDSucursal)
                {
                    IDSucursal = Sucursal.IDSucursal;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && (ChangeTracker.OriginalValues["Sucursal"] == Sucursal))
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
    
        private void FixupCajaADondeRemesa(Caja previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.CajasQueRemesanAMi.Contains(this))
            {
                previousValue.CajasQueRemesanAMi.Remove(this);
            }
    
            if (CajaADondeRemesa != null)
            {
                if (!CajaADondeRemesa.CajasQueRemesanAMi.Contains(this))
                {
                    CajaADondeRemesa.CajasQueRemesanAMi.Add(this);
                }
                if (IDCajaRemesa != CajaADondeRemesa.IDCaja)
                {
                    IDCajaRemesa = CajaADondeRemesa.IDCaja;
                }
            }
            else if (!skipKeys)
            {
                IDCajaRemesa = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CajaADondeRemesa")
                    && (ChangeTracker.OriginalValues["CajaADondeRemesa"] == CajaADondeRemesa))
                {
                    ChangeTracker.OriginalValues.Remove("CajaADondeRemesa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CajaADondeRemesa", previousValue);
                }
                if (CajaADondeRemesa != null && !CajaADondeRemesa.ChangeTracker.ChangeTrackingEnabled)
                {
                    CajaADondeRemesa.StartTracking();
                }
            }
        }
    
        private void FixupArqueosCaja(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ArqueoCaja item in e.NewItems)
                {
                    item.Caja = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ArqueosCaja", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ArqueoCaja item in e.OldItems)
                {
                    if (ReferenceEquals(item.Caja, this))
                    {
                        item.Caja = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ArqueosCaja", item);
                    }
                }
            }
        }
    
        private void FixupMovimientosCaja(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (MovimientoCaja item in e.NewItems)
                {
                    item.Caja = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MovimientosCaja", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (MovimientoCaja item in e.OldItems)
                {
                    if (ReferenceEquals(item.Caja, this))
                    {
                        item.Caja = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MovimientosCaja", item);
                    }
                }
            }
        }
    
        private void FixupPOSs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (POS item in e.NewItems)
                {
                    item.CajaAcumula = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("POSs", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (POS item in e.OldItems)
                {
                    if (ReferenceEquals(item.CajaAcumula, this))
                    {
                        item.CajaAcumula = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("POSs", item);
                    }
                }
            }
        }
    
        private void FixupFondosFijos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (CajaFondoFijo item in e.NewItems)
                {
                    item.Caja = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FondosFijos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (CajaFondoFijo item in e.OldItems)
                {
                    if (ReferenceEquals(item.Caja, this))
                    {
                        item.Caja = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FondosFijos", item);
                    }
                }
            }
        }
    
        private void FixupCajasQueRemesanAMi(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Caja item in e.NewItems)
                {
                    item.CajaADondeRemesa = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("CajasQueRemesanAMi", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Caja item in e.OldItems)
                {
                    if (ReferenceEquals(item.CajaADondeRemesa, this))
                    {
                        item.CajaADondeRemesa = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CajasQueRemesanAMi", item);
                    }
                }
            }
        }

        #endregion
        public override int GetHashCode()
        {
        	if (ID > 0)
                return (int)ID;
    
            return base.GetHashCode();
        }
        
        #region Constructors
        public Caja()
        {
            this.GenerarAsientoResumido = true;
        }
        #endregion
    }
    
}

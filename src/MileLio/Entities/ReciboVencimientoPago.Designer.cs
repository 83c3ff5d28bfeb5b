using System;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq.Expressions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;


namespace MileLio.Entities
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public partial class ReciboVencimientoPago: ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Primitive Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDReciboVencimientoPago; }
        }
    
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDReciboVencimientoPago"; } }
    
        [DataMember]
        public string IDPropertyName { get { return "IDReciboVencimientoPago"; } }
    
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
    
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }

        [DataMember]
        public long IDReciboVencimientoPago
        {
            get
            {
                return _iDReciboVencimientoPago;
            }
            set
            {
                if (_iDReciboVencimientoPago != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDReciboVencimientoPago' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDReciboVencimientoPago = value;
                    OnPropertyChanged("IDReciboVencimientoPago");
                }
            }
        }
        private long _iDReciboVencimientoPago;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public long IDRecibo
        {
            get
            {
                return _iDRecibo;
            }
            set
            {
                if (_iDRecibo != value)
                {
                    ChangeTracker.RecordOriginalValue("IDRecibo", _iDRecibo);
                    if (!IsDeserializing)
                    {
                        if (this.Recibo != null && this.Recibo.IDDocumento != value)
                        {
                            this.Recibo = null;
                        }
                    }
                    _iDRecibo = value;
                    OnPropertyChanged("IDRecibo");
                }
            }
        }
        private long _iDRecibo;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public Nullable<long> IDVencimiento
        {
            get
            {
                return _iDVencimiento;
            }
            set
            {
                if (_iDVencimiento != value)
                {
                    ChangeTracker.RecordOriginalValue("IDVencimiento", _iDVencimiento);
                    if (!IsDeserializing)
                    {
                        if (Vencimiento != null && Vencimiento.IDFacturaVencimiento != value)
                        {
                            Vencimiento = null;
                        }
                    }
                    _iDVencimiento = value;
                    OnPropertyChanged("IDVencimiento");
                }
            }
        }
        private Nullable<long> _iDVencimiento;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public decimal MontoPago
        {
            get
            {
                return _montoPago;
            }
            set
            {
                if (_montoPago != value)
                {
                    ChangeTracker.RecordOriginalValue("MontoPago", _montoPago);
                    _montoPago = value;
                    OnPropertyChanged("MontoPago");
                }
            }
        }
        private decimal _montoPago;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public decimal ImporteDescuento
        {
            get
            {
                return _importeDescuento;
            }
            set
            {
                if (_importeDescuento != value)
                {
                    ChangeTracker.RecordOriginalValue("ImporteDescuento", _importeDescuento);
                    _importeDescuento = value;
                    OnPropertyChanged("ImporteDescuento");
                }
            }
        }
        private decimal _importeDescuento;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public decimal ValorCotizacion
        {
            get
            {
                return _valorCotizacion;
            }
            set
            {
                if (_valorCotizacion != value)
                {
                    ChangeTracker.RecordOriginalValue("ValorCotizacion", _valorCotizacion);
                    _valorCotizacion = value;
                    OnPropertyChanged("ValorCotizacion");
                }
            }
        }
        private decimal _valorCotizacion;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public long IDSucursalEmision
        {
            get
            {
                return _iDSucursalEmision;
            }
            set
            {
                if (_iDSucursalEmision != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursalEmision", _iDSucursalEmision);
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
        private long _iDSucursalEmision;

        /// <summary>
        /// No Metadata Documentation available.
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

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public global::System.DateTime FechaCreacion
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
        private global::System.DateTime _fechaCreacion;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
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

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public Nullable<global::System.DateTime> FechaModificacion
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
        private Nullable<global::System.DateTime> _fechaModificacion;

        /// <summary>
        /// No Metadata Documentation available.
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
        /// No Metadata Documentation available.
        /// </summary>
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

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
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

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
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

        /// <summary>
        /// No Metadata Documentation available.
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

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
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

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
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

        private bool _activeForReplication = true;

        [DataMember]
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

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public Nullable<long> IDVencimientoCompra
        {
            get
            {
                return _iDVencimientoCompra;
            }
            set
            {
                if (_iDVencimientoCompra != value)
                {
                    ChangeTracker.RecordOriginalValue("IDVencimientoCompra", _iDVencimientoCompra);
                    if (!IsDeserializing)
                    {
                        if (VencimientoCompra != null && VencimientoCompra.IDFacturaCompraVencimiento != value)
                        {
                            VencimientoCompra = null;
                        }
                    }
                    _iDVencimientoCompra = value;
                    OnPropertyChanged("IDVencimientoCompra");
                }
            }
        }
        private Nullable<long> _iDVencimientoCompra;

        #endregion
        #region Navigation Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public FacturaVencimiento Vencimiento
        {
            get
            {
                return _vencimiento;
            }
            set
            {
                if (!ReferenceEquals(_vencimiento, value))
                {
                    FacturaVencimiento previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _vencimiento;
                    }
                    _vencimiento = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupVencimiento(previousValue);
                        OnNavigationPropertyChanged("Vencimiento");
                    }
                }
            }
        }
        private FacturaVencimiento _vencimiento;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public Recibo Recibo
        {
            get
            {
                return _recibo;
            }
            set
            {
                if (!ReferenceEquals(_recibo, value))
                {
                    Recibo previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _recibo;
                    }
                    _recibo = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupRecibo(previousValue);
                        OnNavigationPropertyChanged("Recibo");
                    }
                }
            }
        }
        private Recibo _recibo;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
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
                    Sucursal previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _sucursal;
                    }
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
        private Sucursal _sucursal;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public FacturaCompraVencimiento VencimientoCompra
        {
            get
            {
                return _vencimientoCompra;
            }
            set
            {
                if (!ReferenceEquals(_vencimientoCompra, value))
                {
                    FacturaCompraVencimiento previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _vencimientoCompra;
                    }
                    _vencimientoCompra = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupVencimientoCompra(previousValue);
                        OnNavigationPropertyChanged("VencimientoCompra");
                    }
                }
            }
        }
        private FacturaCompraVencimiento _vencimientoCompra;

        #endregion

        #region ChangeTracking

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


        #region ChangeTracking Methods and Constructor

        /// <summary>
        /// This is the Change Tracking class that contains the current state of the object and
        /// the original values of any properities that have changed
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
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// This method is called when the Change Tracking State State is changing for the 
        /// object.
        /// </summary>
        /// <param name="sender">Change Tracking class</param>
        /// <param name="e">Current State and the proposed New State of the object</param>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// This method handles resetting the state if is an item is marked as deleted then re-added.
        /// </summary>
        /// <param name="sender">The Change Track class</param>
        /// <param name="e">Current and Proposed state of the object</param>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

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
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// This method sets all navigation properties to null and
        /// by calling all of the "cleanup" methods.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Vencimiento = null;
            Recibo = null;
            Sucursal = null;
            VencimientoCompra = null;
        }
    
    #endregion

        #endregion
        #region Association Fixup
    
        private void FixupVencimiento(FacturaVencimiento previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PagoEnRecibo.Contains(this))
            {
                previousValue.PagoEnRecibo.Remove(this);
            }
    
            if (Vencimiento != null)
            {
                if (!Vencimiento.PagoEnRecibo.Contains(this))
                {
                    Vencimiento.PagoEnRecibo.Add(this);
                }

                IDVencimiento = Vencimiento.IDFacturaVencimiento;
            }
            else if (!skipKeys)
            {
                IDVencimiento = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Vencimiento")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["Vencimiento"], Vencimiento)))
                {
                    ChangeTracker.OriginalValues.Remove("Vencimiento");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Vencimiento", previousValue);
                }
                if (Vencimiento != null && !Vencimiento.ChangeTracker.ChangeTrackingEnabled)
                {
                    Vencimiento.StartTracking();
                }
            }
        }
    
        private void FixupRecibo(Recibo previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.VencimientosPagos.Contains(this))
            {
                previousValue.VencimientosPagos.Remove(this);
            }
    
            if (Recibo != null)
            {
                if (!Recibo.VencimientosPagos.Contains(this))
                {
                    Recibo.VencimientosPagos.Add(this);
                }

                IDRecibo = Recibo.IDDocumento;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Recibo")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["Recibo"], Recibo)))
                {
                    ChangeTracker.OriginalValues.Remove("Recibo");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Recibo", previousValue);
                }
                if (Recibo != null && !Recibo.ChangeTracker.ChangeTrackingEnabled)
                {
                    Recibo.StartTracking();
                }
            }
        }
    
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (Sucursal != null)
            {
                IDSucursalEmision = Sucursal.IDSucursal;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["Sucursal"], Sucursal)))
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
    
        private void FixupVencimientoCompra(FacturaCompraVencimiento previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.RECIBO_VENCIMIENTO_PAGO.Contains(this))
            {
                previousValue.RECIBO_VENCIMIENTO_PAGO.Remove(this);
            }
    
            if (VencimientoCompra != null)
            {
                if (!VencimientoCompra.RECIBO_VENCIMIENTO_PAGO.Contains(this))
                {
                    VencimientoCompra.RECIBO_VENCIMIENTO_PAGO.Add(this);
                }

                IDVencimientoCompra = VencimientoCompra.IDFacturaCompraVencimiento;
            }
            else if (!skipKeys)
            {
                IDVencimientoCompra = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("VencimientoCompra")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["VencimientoCompra"], VencimientoCompra)))
                {
                    ChangeTracker.OriginalValues.Remove("VencimientoCompra");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("VencimientoCompra", previousValue);
                }
                if (VencimientoCompra != null && !VencimientoCompra.ChangeTracker.ChangeTrackingEnabled)
                {
                    VencimientoCompra.StartTracking();
                }
            }
        }

        #endregion

        #region Equals & GetHashCode Overrides

        public override int GetHashCode()
        {
            if(ID > 0)
                return (int)ID;
            return base.GetHashCode();
        }

        #endregion
    }
}

namespace MileLio.Entities
{
    using System;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Linq;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using MileLio.Commons;
    using MileLio.Commons.Exceptions;
    using MileLio.Commons.Exceptions.Validation;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;
    
    //NConInheritance Implementation
    [DataContract(IsReference = true)]
    //NConInheritance Implementation
    [KnownType(typeof(CategoriaClienteRetail))]
    //NConInheritance Implementation
    [KnownType(typeof(ListaPrecio))]
    //NConInheritance Implementation
    [KnownType(typeof(Sucursal))]
    public partial class CategoriaClienteRetailSucursal : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region [ NConID ]
        //NConID Implementation 
        
        [DataMember]
        public long ID
        {
            get { return _iDCategoriaClienteRetailSucursal; }
        }
        
        #region [ Static Methods ]
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDCategoriaClienteRetailSucursal"; }
        }
        
        
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return true; }
        }
        #endregion
        
        #region [ Public Methods ]
        
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDCategoriaClienteRetailSucursal"; }
        }
        
        [DataMember]
        public bool HasOnePropertyID
        {
            get { return true; }
        }
        
        #endregion
        
        #endregion

        #region Properties
        [DataMemberAttribute()]
        public long IDCategoriaClienteRetailSucursal
        {
            get
            {
                return _iDCategoriaClienteRetailSucursal;
            }
            set
            {
                if (_iDCategoriaClienteRetailSucursal != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDCategoriaClienteRetailSucursal' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDCategoriaClienteRetailSucursal = value;
                    OnPropertyChanged("IDCategoriaClienteRetailSucursal");
                }
            }
        }
        private long _iDCategoriaClienteRetailSucursal;
        
        [DataMemberAttribute()]
        public long IDCategoriaClienteRetail
        {
            get
            {
                return _iDCategoriaClienteRetail;
            }
            set
            {
                if (_iDCategoriaClienteRetail != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCategoriaClienteRetail", _iDCategoriaClienteRetail);
                    if (!IsDeserializing)
                    {
                        if (this.CategoriaClienteRetail != null && this.CategoriaClienteRetail.IDCategoriaClienteRetail != value)
                        {
                            this.CategoriaClienteRetail = null;
                        }
                    }
                    _iDCategoriaClienteRetail = value;
                    OnPropertyChanged("IDCategoriaClienteRetail");
                }
            }
        }
        private long _iDCategoriaClienteRetail;
        
        [DataMemberAttribute()]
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
        private long _iDSucursal;
        
        [DataMemberAttribute()]
        public Nullable<decimal> CreditoMaximo
        {
            get
            {
                return _creditoMaximo;
            }
            set
            {
                if (_creditoMaximo != value)
                {
                    ChangeTracker.RecordOriginalValue("CreditoMaximo", _creditoMaximo);
                    _creditoMaximo = value;
                    OnPropertyChanged("CreditoMaximo");
                }
            }
        }
        private Nullable<decimal> _creditoMaximo;
        
        [DataMemberAttribute()]
        public double Descuento
        {
            get
            {
                return _descuento;
            }
            set
            {
                if (_descuento != value)
                {
                    ChangeTracker.RecordOriginalValue("Descuento", _descuento);
                    _descuento = value;
                    OnPropertyChanged("Descuento");
                }
            }
        }
        private double _descuento;
        
        [DataMemberAttribute()]
        public decimal LimiteCompraMonto
        {
            get
            {
                return _limiteCompraMonto;
            }
            set
            {
                if (_limiteCompraMonto != value)
                {
                    ChangeTracker.RecordOriginalValue("LimiteCompraMonto", _limiteCompraMonto);
                    _limiteCompraMonto = value;
                    OnPropertyChanged("LimiteCompraMonto");
                }
            }
        }
        private decimal _limiteCompraMonto;
        
        [DataMemberAttribute()]
        public int LimiteCompraUnidades
        {
            get
            {
                return _limiteCompraUnidades;
            }
            set
            {
                if (_limiteCompraUnidades != value)
                {
                    ChangeTracker.RecordOriginalValue("LimiteCompraUnidades", _limiteCompraUnidades);
                    _limiteCompraUnidades = value;
                    OnPropertyChanged("LimiteCompraUnidades");
                }
            }
        }
        private int _limiteCompraUnidades;
        
        [DataMemberAttribute()]
        public Nullable<long> IDListaPrecio
        {
            get
            {
                return _iDListaPrecio;
            }
            set
            {
                if (_iDListaPrecio != value)
                {
                    ChangeTracker.RecordOriginalValue("IDListaPrecio", _iDListaPrecio);
                    if (!IsDeserializing)
                    {
                        if (this.ListaPrecio != null && this.ListaPrecio.IDListaPrecio != value)
                        {
                            this.ListaPrecio = null;
                        }
                    }
                    _iDListaPrecio = value;
                    OnPropertyChanged("IDListaPrecio");
                }
            }
        }
        private Nullable<long> _iDListaPrecio;
        
        [DataMemberAttribute()]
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
        
        [DataMemberAttribute()]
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
        
        [DataMemberAttribute()]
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
        
        [DataMemberAttribute()]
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
        
        [DataMemberAttribute()]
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
        
        [DataMemberAttribute()]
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
        
        [DataMemberAttribute()]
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
        
        [DataMemberAttribute()]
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
        
        [DataMemberAttribute()]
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
        
        [DataMemberAttribute()]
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
        
        [DataMemberAttribute()]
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
        
        [DataMemberAttribute()]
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
        private bool _borrado;
        #endregion

        #region Navigation Properties
        
        [DataMemberAttribute()]
        public CategoriaClienteRetail CategoriaClienteRetail
        {
            get
            {
                return _categoriaClienteRetail;
            }
            set
            {
                if (!ReferenceEquals(_categoriaClienteRetail, value))
                {
                    var previousValue = _categoriaClienteRetail;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        _categoriaClienteRetail = value;
                        FixupCategoriaClienteRetail(previousValue);
                        OnNavigationPropertyChanged("CategoriaClienteRetail");
                    }
                    else
                    {
                        _categoriaClienteRetail = value;
                    }
                }
            }
        }
        private CategoriaClienteRetail _categoriaClienteRetail;
        
        [DataMemberAttribute()]
        public ListaPrecio ListaPrecio
        {
            get
            {
                return _listaPrecio;
            }
            set
            {
                if (!ReferenceEquals(_listaPrecio, value))
                {
                    var previousValue = _listaPrecio;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        _listaPrecio = value;
                        FixupListaPrecio(previousValue);
                        OnNavigationPropertyChanged("ListaPrecio");
                    }
                    else
                    {
                        _listaPrecio = value;
                    }
                }
            }
        }
        private ListaPrecio _listaPrecio;
        
        [DataMemberAttribute()]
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
                    var previousValue = _sucursal;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        _sucursal = value;
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                    else
                    {
                        _sucursal = value;
                    }
                }
            }
        }
        private Sucursal _sucursal;
        #endregion
        
        #region ChangeTracking

        protected virtual void OnPropertyChanged(string propertyName)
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

        protected virtual void OnNavigationPropertyChanged(string propertyName)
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
    	
        [DataMemberAttribute()]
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
                this.ClearNavigationProperties();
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

        #endregion

        #region Association Fixup

        /// <summary>
        /// Gets a value indicating whether this instance is deserializing.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is deserializing; otherwise, <c>false</c>.
        /// </value>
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

        protected virtual void ClearNavigationProperties()
        {
            this.CategoriaClienteRetail = null;
            this.ListaPrecio = null;
            this.Sucursal = null;
        }

        private void FixupCategoriaClienteRetail(CategoriaClienteRetail previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    	
            if (previousValue != null && previousValue.Sucursales.Contains(this))
            {
                previousValue.Sucursales.Remove(this);
            }
    	
            if (CategoriaClienteRetail != null)
            {
                if (!CategoriaClienteRetail.Sucursales.Contains(this))
                {
                    CategoriaClienteRetail.Sucursales.Add(this);
                }
                if (IDCategoriaClienteRetail != CategoriaClienteRetail.IDCategoriaClienteRetail)
                {
                    IDCategoriaClienteRetail = CategoriaClienteRetail.IDCategoriaClienteRetail;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CategoriaClienteRetail") 
                        && (ChangeTracker.OriginalValues["CategoriaClienteRetail"] == CategoriaClienteRetail))
                {
                    ChangeTracker.OriginalValues.Remove("CategoriaClienteRetail");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CategoriaClienteRetail", previousValue);
                }
                if (CategoriaClienteRetail != null && !CategoriaClienteRetail.ChangeTracker.ChangeTrackingEnabled)
                {
                    CategoriaClienteRetail.StartTracking();
                }
            }
        }

        private void FixupListaPrecio(ListaPrecio previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    	
            if (previousValue != null && previousValue.CategoriasClienteRetailSucursales.Contains(this))
            {
                previousValue.CategoriasClienteRetailSucursales.Remove(this);
            }
    	
            if (ListaPrecio != null)
            {
                if (!ListaPrecio.CategoriasClienteRetailSucursales.Contains(this))
                {
                    ListaPrecio.CategoriasClienteRetailSucursales.Add(this);
                }
                if (IDListaPrecio != ListaPrecio.IDListaPrecio)
                {
                    IDListaPrecio = ListaPrecio.IDListaPrecio;
                }
            }
            else if (!skipKeys)
            {
                IDListaPrecio = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ListaPrecio") 
                        && (ChangeTracker.OriginalValues["ListaPrecio"] == ListaPrecio))
                {
                    ChangeTracker.OriginalValues.Remove("ListaPrecio");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ListaPrecio", previousValue);
                }
                if (ListaPrecio != null && !ListaPrecio.ChangeTracker.ChangeTrackingEnabled)
                {
                    ListaPrecio.StartTracking();
                }
            }
        }

        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    	
            if (previousValue != null && previousValue.CategoriasClienteRetailSucursales.Contains(this))
            {
                previousValue.CategoriasClienteRetailSucursales.Remove(this);
            }
    	
            if (Sucursal != null)
            {
                if (!Sucursal.CategoriasClienteRetailSucursales.Contains(this))
                {
                    Sucursal.CategoriasClienteRetailSucursales.Add(this);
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

        #endregion
    }
}

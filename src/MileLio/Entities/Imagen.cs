namespace MileLio.Entities
{
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Collections.Specialized;
using System.Linq;
using System.Collections.Generic;
using MileLio.Commons.Interfaces;

    [DataContract(IsReference=true)]
    [KnownType(typeof(Empresa))]
    [KnownType(typeof(GadgetWindowUsuario))]
    [KnownType(typeof(Producto))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(TarjetaCredito))]
    [KnownType(typeof(TipoDocumento))]
    [KnownType(typeof(Usuario))]
    [KnownType(typeof(SKU))]
    [KnownType(typeof(POS))]
    [KnownType(typeof(SistemaExterno))]
    [KnownType(typeof(ProductoImagen))]
    public class Imagen: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        private long _iDImagen;
        private string _nombre;
        private string _descripcion;
        private byte[] _img;
        private int _tFormato;
        private byte[] _thumbnail;
        private long _usrCreacion;
        private DateTime _fechaCreacion;
        private long? _usrModificacion;
        private DateTime? _fechaModificacion;
        private double? _dato1;
        private double? _dato2;
        private double? _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;
        private byte[] _rowVersion;
        private string _imagen_URL;
        private TrackableCollection<Empresa> _empresas;
        private TrackableCollection<GadgetWindowUsuario> _gadgetWindowsUsuarios;
        private TrackableCollection<Producto> _productosImagenPrincipal;
        private TrackableCollection<Sucursal> _sucursales;
        private TrackableCollection<TarjetaCredito> _tarjetasCredito;
        private TrackableCollection<TipoDocumento> _tiposDocumento;
        private TrackableCollection<Usuario> _usuarios;
        private TrackableCollection<SKU> _sKUs;
        private TrackableCollection<POS> _pOSsImgFondo;
        private TrackableCollection<SistemaExterno> _sistemasExternos;
        private TrackableCollection<Sucursal> _sucursal1;
        private TrackableCollection<ProductoImagen> _productoImagenes;
        [DataMember]
        public long ID
        {
            get { return _iDImagen;}
        }
    
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDImagen";}}
        
        [DataMember]
        public string IDPropertyName { get { return "IDImagen";}}
        
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true;}}
        
        [DataMember]
        public bool HasOnePropertyID { get { return true;}}
        
        [DataMember]
        public long IDImagen
        {
            get { return _iDImagen; }
            set
            {
                if (_iDImagen != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDImagen' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDImagen = value;
                    OnPropertyChanged("IDImagen");
                }
            }
        }
    
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                if (_nombre != value)
                {
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
    
        [DataMember]
        public string Descripcion
        {
            get { return _descripcion; }
            set
            {
                if (_descripcion != value)
                {
                    ChangeTracker.RecordOriginalValue("Descripcion", _descripcion);
                    _descripcion = value;
                    OnPropertyChanged("Descripcion");
                }
            }
        }
    
        [DataMember]
        public byte[] Img
        {
            get { return _img; }
            set
            {
                if (_img != value)
                {
                    ChangeTracker.RecordOriginalValue("Img", _img);
                    _img = value;
                    OnPropertyChanged("Img");
                }
            }
        }
    
        [DataMember]
        public int tFormato
        {
            get { return _tFormato; }
            internal set
            {
                if (_tFormato != value)
                {
                    ChangeTracker.RecordOriginalValue("tFormato", _tFormato);
                    _tFormato = value;
                    OnPropertyChanged("tFormato");
                }
            }
        }
    
        [DataMember]
        public byte[] Thumbnail
        {
            get { return _thumbnail; }
            set
            {
                if (_thumbnail != value)
                {
                    ChangeTracker.RecordOriginalValue("Thumbnail", _thumbnail);
                    _thumbnail = value;
                    OnPropertyChanged("Thumbnail");
                }
            }
        }
    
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
    
        [DataMember]
        public string Imagen_URL
        {
            get { return _imagen_URL; }
            set
            {
                if (_imagen_URL != value)
                {
                    ChangeTracker.RecordOriginalValue("Imagen_URL", _imagen_URL);
                    _imagen_URL = value;
                    OnPropertyChanged("Imagen_URL");
                }
            }
        }	
    
        [DataMember]
        public TrackableCollection<Empresa> Empresas
        {
            get
            {
                if (_empresas == null)
                {
                    _empresas = new TrackableCollection<Empresa>();
                    _empresas.CollectionChanged += FixupEmpresas;
                }
                return _empresas;
            }
            set
            {
                if (!ReferenceEquals(_empresas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_empresas != null)
                    {
                        _empresas.CollectionChanged -= FixupEmpresas;
                    }
                    _empresas = value;
                    if (_empresas != null)
                    {
                        _empresas.CollectionChanged += FixupEmpresas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Empresas");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<GadgetWindowUsuario> GadgetWindowsUsuarios
        {
            get
            {
                if (_gadgetWindowsUsuarios == null)
                {
                    _gadgetWindowsUsuarios = new TrackableCollection<GadgetWindowUsuario>();
                    _gadgetWindowsUsuarios.CollectionChanged += FixupGadgetWindowsUsuarios;
                }
                return _gadgetWindowsUsuarios;
            }
            set
            {
                if (!ReferenceEquals(_gadgetWindowsUsuarios, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_gadgetWindowsUsuarios != null)
                    {
                        _gadgetWindowsUsuarios.CollectionChanged -= FixupGadgetWindowsUsuarios;
                    }
                    _gadgetWindowsUsuarios = value;
                    if (_gadgetWindowsUsuarios != null)
                    {
                        _gadgetWindowsUsuarios.CollectionChanged += FixupGadgetWindowsUsuarios;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("GadgetWindowsUsuarios");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<Producto> ProductosImagenPrincipal
        {
            get
            {
                if (_productosImagenPrincipal == null)
                {
                    _productosImagenPrincipal = new TrackableCollection<Producto>();
                    _productosImagenPrincipal.CollectionChanged += FixupProductosImagenPrincipal;
                }
                return _productosImagenPrincipal;
            }
            set
            {
                if (!ReferenceEquals(_productosImagenPrincipal, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_productosImagenPrincipal != null)
                    {
                        _productosImagenPrincipal.CollectionChanged -= FixupProductosImagenPrincipal;
                    }
                    _productosImagenPrincipal = value;
                    if (_productosImagenPrincipal != null)
                    {
                        _productosImagenPrincipal.CollectionChanged += FixupProductosImagenPrincipal;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ProductosImagenPrincipal");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<Sucursal> Sucursales
        {
            get
            {
                if (_sucursales == null)
                {
                    _sucursales = new TrackableCollection<Sucursal>();
                    _sucursales.CollectionChanged += FixupSucursales;
                }
                return _sucursales;
            }
            set
            {
                if (!ReferenceEquals(_sucursales, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_sucursales != null)
                    {
                        _sucursales.CollectionChanged -= FixupSucursales;
                    }
                    _sucursales = value;
                    if (_sucursales != null)
                    {
                        _sucursales.CollectionChanged += FixupSucursales;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Sucursales");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<TarjetaCredito> TarjetasCredito
        {
            get
            {
                if (_tarjetasCredito == null)
                {
                    _tarjetasCredito = new TrackableCollection<TarjetaCredito>();
                    _tarjetasCredito.CollectionChanged += FixupTarjetasCredito;
                }
                return _tarjetasCredito;
            }
            set
            {
                if (!ReferenceEquals(_tarjetasCredito, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_tarjetasCredito != null)
                    {
                        _tarjetasCredito.CollectionChanged -= FixupTarjetasCredito;
                    }
                    _tarjetasCredito = value;
                    if (_tarjetasCredito != null)
                    {
                        _tarjetasCredito.CollectionChanged += FixupTarjetasCredito;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("TarjetasCredito");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<TipoDocumento> TiposDocumento
        {
            get
            {
                if (_tiposDocumento == null)
                {
                    _tiposDocumento = new TrackableCollection<TipoDocumento>();
                    _tiposDocumento.CollectionChanged += FixupTiposDocumento;
                }
                return _tiposDocumento;
            }
            set
            {
                if (!ReferenceEquals(_tiposDocumento, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_tiposDocumento != null)
                    {
                        _tiposDocumento.CollectionChanged -= FixupTiposDocumento;
                    }
                    _tiposDocumento = value;
                    if (_tiposDocumento != null)
                    {
                        _tiposDocumento.CollectionChanged += FixupTiposDocumento;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("TiposDocumento");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<Usuario> Usuarios
        {
            get
            {
                if (_usuarios == null)
                {
                    _usuarios = new TrackableCollection<Usuario>();
                    _usuarios.CollectionChanged += FixupUsuarios;
                }
                return _usuarios;
            }
            set
            {
                if (!ReferenceEquals(_usuarios, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_usuarios != null)
                    {
                        _usuarios.CollectionChanged -= FixupUsuarios;
                    }
                    _usuarios = value;
                    if (_usuarios != null)
                    {
                        _usuarios.CollectionChanged += FixupUsuarios;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Usuarios");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<SKU> SKUs
        {
            get
            {
                if (_sKUs == null)
                {
                    _sKUs = new TrackableCollection<SKU>();
                    _sKUs.CollectionChanged += FixupSKUs;
                }
                return _sKUs;
            }
            set
            {
                if (!ReferenceEquals(_sKUs, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged -= FixupSKUs;
                    }
                    _sKUs = value;
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged += FixupSKUs;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SKUs");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<POS> POSsImgFondo
        {
            get
            {
                if (_pOSsImgFondo == null)
                {
                    _pOSsImgFondo = new TrackableCollection<POS>();
                    _pOSsImgFondo.CollectionChanged += FixupPOSsImgFondo;
                }
                return _pOSsImgFondo;
            }
            set
            {
                if (!ReferenceEquals(_pOSsImgFondo, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_pOSsImgFondo != null)
                    {
                        _pOSsImgFondo.CollectionChanged -= FixupPOSsImgFondo;
                    }
                    _pOSsImgFondo = value;
                    if (_pOSsImgFondo != null)
                    {
                        _pOSsImgFondo.CollectionChanged += FixupPOSsImgFondo;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("POSsImgFondo");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<SistemaExterno> SistemasExternos
        {
            get
            {
                if (_sistemasExternos == null)
                {
                    _sistemasExternos = new TrackableCollection<SistemaExterno>();
                    _sistemasExternos.CollectionChanged += FixupSistemasExternos;
                }
                return _sistemasExternos;
            }
            set
            {
                if (!ReferenceEquals(_sistemasExternos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_sistemasExternos != null)
                    {
                        _sistemasExternos.CollectionChanged -= FixupSistemasExternos;
                    }
                    _sistemasExternos = value;
                    if (_sistemasExternos != null)
                    {
                        _sistemasExternos.CollectionChanged += FixupSistemasExternos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("SistemasExternos");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<Sucursal> Sucursal1
        {
            get
            {
                if (_sucursal1 == null)
                {
                    _sucursal1 = new TrackableCollection<Sucursal>();
                    _sucursal1.CollectionChanged += FixupSucursal1;
                }
                return _sucursal1;
            }
            set
            {
                if (!ReferenceEquals(_sucursal1, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_sucursal1 != null)
                    {
                        _sucursal1.CollectionChanged -= FixupSucursal1;
                    }
                    _sucursal1 = value;
                    if (_sucursal1 != null)
                    {
                        _sucursal1.CollectionChanged += FixupSucursal1;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Sucursal1");
                    }
                }
            }
        }
    
        [DataMember]
        public TrackableCollection<ProductoImagen> ProductoImagenes
        {
            get
            {
                if (_productoImagenes == null)
                {
                    _productoImagenes = new TrackableCollection<ProductoImagen>();
                    _productoImagenes.CollectionChanged += FixupProductoImagenes;
                }
                return _productoImagenes;
            }
            set
            {
                if (!ReferenceEquals(_productoImagenes, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_productoImagenes != null)
                    {
                        _productoImagenes.CollectionChanged -= FixupProductoImagenes;
                        foreach (var item in _productoImagenes)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _productoImagenes = value;
                    if (_productoImagenes != null)
                    {
                        _productoImagenes.CollectionChanged += FixupProductoImagenes;
                        foreach (var item in _productoImagenes)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ProductoImagenes");
                    }
                }
            }
        }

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
        private ObjectChangeTracker _changeTracker;
    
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
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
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
    
        protected virtual void ClearNavigationProperties()
        {
            Empresas.Clear();
            GadgetWindowsUsuarios.Clear();
            ProductosImagenPrincipal.Clear();
            Sucursales.Clear();
            TarjetasCredito.Clear();
            TiposDocumento.Clear();
            Usuarios.Clear();
            SKUs.Clear();
            POSsImgFondo.Clear();
            SistemasExternos.Clear();
            Sucursal1.Clear();
            ProductoImagenes.Clear();
        }

        private void FixupEmpresas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Empresa item in e.NewItems)
                {
                    item.Imagen = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Empresas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Empresa item in e.OldItems)
                {
                    if (ReferenceEquals(item.Imagen, this))
                    {
                        item.Imagen = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Empresas", item);
                    }
                }
            }
        }
    
        private void FixupGadgetWindowsUsuarios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (GadgetWindowUsuario item in e.NewItems)
                {
                    item.ImagenMenu = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("GadgetWindowsUsuarios", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (GadgetWindowUsuario item in e.OldItems)
                {
                    if (ReferenceEquals(item.ImagenMenu, this))
                    {
                        item.ImagenMenu = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("GadgetWindowsUsuarios", item);
                    }
                }
            }
        }
    
        private void FixupProductosImagenPrincipal(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Producto item in e.NewItems)
                {
                    item.ImagenPrincipal = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ProductosImagenPrincipal", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Producto item in e.OldItems)
                {
                    if (ReferenceEquals(item.ImagenPrincipal, this))
                    {
                        item.ImagenPrincipal = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ProductosImagenPrincipal", item);
                    }
                }
            }
        }
    
        private void FixupSucursales(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Sucursal item in e.NewItems)
                {
                    item.Imagen = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Sucursales", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Sucursal item in e.OldItems)
                {
                    if (ReferenceEquals(item.Imagen, this))
                    {
                        item.Imagen = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Sucursales", item);
                    }
                }
            }
        }
    
        private void FixupTarjetasCredito(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (TarjetaCredito item in e.NewItems)
                {
                    item.Imagen = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TarjetasCredito", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TarjetaCredito item in e.OldItems)
                {
                    if (ReferenceEquals(item.Imagen, this))
                    {
                        item.Imagen = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TarjetasCredito", item);
                    }
                }
            }
        }
    
        private void FixupTiposDocumento(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (TipoDocumento item in e.NewItems)
                {
                    item.ImagenMenu = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TiposDocumento", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TipoDocumento item in e.OldItems)
                {
                    if (ReferenceEquals(item.ImagenMenu, this))
                    {
                        item.ImagenMenu = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TiposDocumento", item);
                    }
                }
            }
        }
    
        private void FixupUsuarios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Usuario item in e.NewItems)
                {
                    item.Foto = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Usuarios", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Usuario item in e.OldItems)
                {
                    if (ReferenceEquals(item.Foto, this))
                    {
                        item.Foto = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Usuarios", item);
                    }
                }
            }
        }
    
        private void FixupSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (SKU item in e.NewItems)
                {
                    if (!item.Imagenes.Contains(this))
                    {
                        item.Imagenes.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SKUs", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (SKU item in e.OldItems)
                {
                    if (item.Imagenes.Contains(this))
                    {
                        item.Imagenes.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUs", item);
                    }
                }
            }
        }

        private void FixupPOSsImgFondo(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (POS item in e.NewItems)
                {
                    item.ImagenFondo = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("POSsImgFondo", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (POS item in e.OldItems)
                {
                    if (ReferenceEquals(item.ImagenFondo, this))
                    {
                        item.ImagenFondo = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("POSsImgFondo", item);
                    }
                }
            }
        }
    
        private void FixupSistemasExternos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (SistemaExterno item in e.NewItems)
                {
                    item.Imagen = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SistemasExternos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (SistemaExterno item in e.OldItems)
                {
                    if (ReferenceEquals(item.Imagen, this))
                    {
                        item.Imagen = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SistemasExternos", item);
                    }
                }
            }
        }
    
        private void FixupSucursal1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Sucursal item in e.NewItems)
                {
                    item.ImagenReportes = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Sucursal1", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Sucursal item in e.OldItems)
                {
                    if (ReferenceEquals(item.ImagenReportes, this))
                    {
                        item.ImagenReportes = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Sucursal1", item);
                    }
                }
            }
        }
    
        private void FixupProductoImagenes(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ProductoImagen item in e.NewItems)
                {
                    item.Imagen = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ProductoImagenes", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ProductoImagen item in e.OldItems)
                {
                    if (ReferenceEquals(item.Imagen, this))
                    {
                        item.Imagen = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ProductoImagenes", item);
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        public override int GetHashCode()
        {
            if (ID > 0)
            {
                return (int)ID;
            }
            return base.GetHashCode();
        }
    
        bool _activeForReplication = true; 

        /// <summary>
        /// Initializes a new instance of the <see cref="Imagen"/> class.
        /// </summary>
        public Imagen()
        {
            ActiveForReplication = true;
        }
    
        /// <summary>
        /// Validates data mandatory, constraint etc.
        /// </summary>
        public void Validate()
        {
            Nombre = MileLio.Commons.Utils.StringUtils.TrimOrEmpty(Nombre);
            if (String.IsNullOrEmpty(Nombre))
            {
                throw new MileLio.Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Nombre");
            }
            if (Img == null || Img.Length == 0)
            {
                throw new MileLio.Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Img");
            }
            if (this.IsNewEntity())
            {
                ActiveForReplication = true;
            }
        }

        public List<MileLio.Commons.Utils.UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        #region Propiedades no mapeadas
        public string ImageURL {get;set;}
        #endregion

        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        public override string ToString()
        {
            return Nombre;
        }

        public MileLio.Commons.Utils.FormatoImagen Formato
        {
            get { return (MileLio.Commons.Utils.FormatoImagen)tFormato; }
            set { tFormato = (int)value; }
        }
    }
}

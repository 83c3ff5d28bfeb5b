namespace MileLio.Entities
{
    using System;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;
    using System.Linq.Expressions;
    using MileLio.Commons.Exceptions.Validation;

    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so an entity
    /// reachable twice is written once and referenced afterwards. Cycles such as this POS appearing
    /// in its Sucursal's POSs collection depend on this. The KnownType list names the types held by
    /// the navigation properties below, so a new navigation type must also be added here before it
    /// can be serialized.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Caja))]
    [KnownType(typeof(Documento))]
    [KnownType(typeof(FormularioNumerador))]
    [KnownType(typeof(Moneda))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(TipoDocumento))]
    [KnownType(typeof(ConfiguracionMenuPOS))]
    [KnownType(typeof(Imagen))]
    [KnownType(typeof(AnulacionFormulario))]
    [KnownType(typeof(ReimpresionDocumento))]
    [KnownType(typeof(Autorizacion))]
    [KnownType(typeof(DocumentoFormularioOtros))]
    public class POS : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity, IPOS
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only alias for IDPOS. GetHashCode reads the key through this property.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return IDPOS; }
        }
    
        /// <summary>
        /// Both this static property and the instance IDPropertyName return the literal name of the
        /// key property. If IDPOS is renamed, these strings must change with it, or any lookup by
        /// this name will miss the key.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDPOS"; }
        }
    
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDPOS"; }
        }
    
        /// <summary>
        /// True because the key is the single column IDPOS. The static and instance forms return
        /// the same value, so code can use either one with or without an instance.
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
    
        /// <summary>
        /// Primary key. Unlike the other setters it does not record an original value, because a
        /// key change is only allowed before the entity exists in the store.
        /// </summary>
        [DataMember]
        public global::System.Int64 IDPOS
        {
            get { return _iDPOS; }
            set
            {
                if (_iDPOS != value)
                {
                    // The key is frozen once tracking is on, unless the state is Added. For
                    // example, a loaded entity that is tracked and Unchanged throws here when
                    // given a new ID, while one just marked Added, or one with tracking off,
                    // accepts it.
                    if (ChangeTracker.ChangeTrackingEnabled
                        && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDPOS' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDPOS = value;
                    // Raising the change after the field is written means that listeners reading
                    // IDPOS, or ID, see the new value.
                    OnPropertyChanged("IDPOS");
                }
            }
        }
        private global::System.Int64 _iDPOS;
    
        /// <summary>
        /// Numero is part of the unique combination declared in GetUniqueKeyProperties together
        /// with Sucursal. Changing it can therefore clash with another POS of the same Sucursal.
        /// </summary>
        [DataMember]
        public global::System.Int32 Numero
        {
            get { return _numero; }
            set
            {
                // The equality guard keeps a repeated assignment of the same number from marking
                // the entity Modified or raising an event.
                if (_numero != value)
                {
                    // The old value is handed to the tracker before the field is overwritten.
                    // Reversing these two lines would record the new value as the original.
                    ChangeTracker.RecordOriginalValue("Numero", _numero);
                    _numero = value;
                    OnPropertyChanged("Numero");
                }
            }
        }
        private global::System.Int32 _numero;
    
        /// <summary>
        /// For strings, != compares contents, so assigning an equal but distinct string is not a
        /// change. Nombre and DescripcionConSucursal both read this value.
        /// </summary>
        [DataMember]
        public global::System.String Descripcion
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
        private global::System.String _descripcion;
    
        /// <summary>
        /// Plain flag with the standard record-then-notify setter. Nothing else in this class reads
        /// it.
        /// </summary>
        [DataMember]
        public global::System.Boolean EsFijo
        {
            get { return _esFijo; }
            set
            {
                if (_esFijo != value)
                {
                    ChangeTracker.RecordOriginalValue("EsFijo", _esFijo);
                    _esFijo = value;
                    OnPropertyChanged("EsFijo");
                }
            }
        }
        private global::System.Boolean _esFijo;
    
        /// <summary>
        /// Foreign key to Sucursal. Validate accepts a POS only when this key is non-zero or the
        /// Sucursal reference is set.
        /// </summary>
        [DataMember]
        public global::System.Int64 IDSucursal
        {
            get { return _iDSucursal; }
            set
            {
                if (_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    // During deserialization, keys and references arrive as separate members in an
                    // order this class does not control. Clearing the reference here would undo a
                    // Sucursal that was already read.
                    if (!IsDeserializing)
                    {
                        // Example: Sucursal is loaded with IDSucursal 5 and this key is set to 7,
                        // so the reference is dropped, which takes this POS out of that Sucursal's
                        // POSs, and then 7 is stored. If the reference is null or already has ID
                        // 7, the reference is left as it is.
                        if (Sucursal != null && Sucursal.IDSucursal != value)
                        {
                            Sucursal = null;
                        }
                    }
                    _iDSucursal = value;
                    OnPropertyChanged("IDSucursal");
                }
            }
        }
        private global::System.Int64 _iDSucursal;
    
        /// <summary>
        /// Optional foreign key to a Caja. Null means no Caja is linked. Dropping a mismatched
        /// CajaAcumula below runs FixupCajaAcumula before the new key is stored.
        /// </summary>
        [DataMember]
        public Nullable<global::System.Int64> IDCajaAcumula
        {
            get { return _iDCajaAcumula; }
            set
            {
                if (_iDCajaAcumula != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCajaAcumula", _iDCajaAcumula);
                    if (!IsDeserializing)
                    {
                        // Comparing a long with a long? is lifted. A null value never equals a
                        // loaded Caja's IDCaja, so setting this key to null always drops a loaded
                        // CajaAcumula.
                        if (CajaAcumula != null && CajaAcumula.IDCaja != value)
                        {
                            CajaAcumula = null;
                        }
                    }
                    _iDCajaAcumula = value;
                    OnPropertyChanged("IDCajaAcumula");
                }
            }
        }
        private Nullable<global::System.Int64> _iDCajaAcumula;
    
        /// <summary>
        /// Optional foreign key to the FormularioNumerador held in ImpresoraFacturas, matched
        /// against that object's IDImpresora.
        /// </summary>
        [DataMember]
        public Nullable<global::System.Int64> IDImpresoraFacturas
        {
            get { return _iDImpresoraFacturas; }
            set
            {
                if (_iDImpresoraFacturas != value)
                {
                    ChangeTracker.RecordOriginalValue("IDImpresoraFacturas", _iDImpresoraFacturas);
                    if (!IsDeserializing)
                    {
                        if (ImpresoraFacturas != null && ImpresoraFacturas.IDImpresora != value)
                        {
                            ImpresoraFacturas = null;
                        }
                    }
                    _iDImpresoraFacturas = value;
                    OnPropertyChanged("IDImpresoraFacturas");
                }
            }
        }
        private Nullable<global::System.Int64> _iDImpresoraFacturas;
    
        /// <summary>
        /// Optional foreign key to the FormularioNumerador held in ImpresoraRemitos. It works the
        /// same way as IDImpresoraFacturas, but against the POSsRemitos side of the relationship.
        /// </summary>
        [DataMember]
        public Nullable<global::System.Int64> IDImpresoraRemitos
        {
            get { return _iDImpresoraRemitos; }
            set
            {
                if (_iDImpresoraRemitos != value)
                {
                    ChangeTracker.RecordOriginalValue("IDImpresoraRemitos", _iDImpresoraRemitos);
                    if (!IsDeserializing)
                    {
                        if (ImpresoraRemitos != null && ImpresoraRemitos.IDImpresora != value)
                        {
                            ImpresoraRemitos = null;
                        }
                    }
                    _iDImpresoraRemitos = value;
                    OnPropertyChanged("IDImpresoraRemitos");
                }
            }
        }
        private Nullable<global::System.Int64> _iDImpresoraRemitos;
    
        /// <summary>
        /// Plain flag with no link to any reference. Only the tracker and PropertyChanged listeners
        /// see changes to it.
        /// </summary>
        [DataMember]
        public global::System.Boolean PuedeCerrarVta
        {
            get { return _puedeCerrarVta; }
            set
            {
                if (_puedeCerrarVta != value)
                {
                    ChangeTracker.RecordOriginalValue("PuedeCerrarVta", _puedeCerrarVta);
                    _puedeCerrarVta = value;
                    OnPropertyChanged("PuedeCerrarVta");
                }
            }
        }
        private global::System.Boolean _puedeCerrarVta;
    
        /// <summary>
        /// Required foreign key to Moneda. Because it is not nullable,
        /// FixupMonedaFacturacionDefault never clears it when the reference is removed.
        /// </summary>
        [DataMember]
        public global::System.Int64 IDMonedaFacturacionDefault
        {
            get { return _iDMonedaFacturacionDefault; }
            set
            {
                if (_iDMonedaFacturacionDefault != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMonedaFacturacionDefault", _iDMonedaFacturacionDefault);
                    if (!IsDeserializing)
                    {
                        // Same mismatch rule as IDSucursal. A loaded Moneda with a different
                        // IDMoneda is dropped before the new key is stored.
                        if (MonedaFacturacionDefault != null && MonedaFacturacionDefault.IDMoneda != value)
                        {
                            MonedaFacturacionDefault = null;
                        }
                    }
                    _iDMonedaFacturacionDefault = value;
                    OnPropertyChanged("IDMonedaFacturacionDefault");
                }
            }
        }
        private global::System.Int64 _iDMonedaFacturacionDefault;
    
        /// <summary>
        /// Required foreign key to TipoDocumento. It keeps its value when
        /// TipoDocumentoFacturacionDefault is set to null, because that fixup only writes the key
        /// when a reference is present.
        /// </summary>
        [DataMember]
        public global::System.Int64 IDTipoDocumentoFacturacionDefault
        {
            get { return _iDTipoDocumentoFacturacionDefault; }
            set
            {
                if (_iDTipoDocumentoFacturacionDefault != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoDocumentoFacturacionDefault", _iDTipoDocumentoFacturacionDefault);
                    if (!IsDeserializing)
                    {
                        if (TipoDocumentoFacturacionDefault != null && TipoDocumentoFacturacionDefault.IDTipoDocumento != value)
                        {
                            TipoDocumentoFacturacionDefault = null;
                        }
                    }
                    _iDTipoDocumentoFacturacionDefault = value;
                    OnPropertyChanged("IDTipoDocumentoFacturacionDefault");
                }
            }
        }
        private global::System.Int64 _iDTipoDocumentoFacturacionDefault;
    
        /// <summary>
        /// Audit columns go through the same tracked setters as business data, so setting any of
        /// them also marks an Unchanged entity Modified.
        /// </summary>
        [DataMember]
        public global::System.Int64 UsrCreacion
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
        private global::System.Int64 _usrCreacion;
    
        [DataMember]
        public global::System.DateTime FechaCreacion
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
        private global::System.DateTime _fechaCreacion;
    
        /// <summary>
        /// Nullable audit columns. Null means the value has not been set.
        /// </summary>
        [DataMember]
        public Nullable<global::System.Int64> UsrModificacion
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
        private Nullable<global::System.Int64> _usrModificacion;
    
        [DataMember]
        public Nullable<global::System.DateTime> FechaModificacion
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
        private Nullable<global::System.DateTime> _fechaModificacion;
    
        /// <summary>
        /// Generic nullable number columns that take part in change tracking like any other
        /// property. Nothing in this class interprets them.
        /// </summary>
        [DataMember]
        public Nullable<global::System.Double> Dato1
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
        private Nullable<global::System.Double> _dato1;
    
        [DataMember]
        public Nullable<global::System.Double> Dato2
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
        private Nullable<global::System.Double> _dato2;
    
        [DataMember]
        public Nullable<global::System.Double> Dato3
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
        private Nullable<global::System.Double> _dato3;
    
        /// <summary>
        /// Generic string columns. Like Descripcion, they are compared by content.
        /// </summary>
        [DataMember]
        public global::System.String Dato4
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
        private global::System.String _dato4;
    
        [DataMember]
        public global::System.String Dato5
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
        private global::System.String _dato5;
    
        [DataMember]
        public global::System.String Dato6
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
        private global::System.String _dato6;
    
        /// <summary>
        /// Byte arrays are compared with != by reference. Assigning a new array with the same bytes
        /// therefore still records an original value and marks the entity Modified.
        /// </summary>
        [DataMember]
        public global::System.Byte[] RowVersion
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
        private global::System.Byte[] _rowVersion;
    
        /// <summary>
        /// Stored flag only. Nothing in this class skips or filters entities on it, and
        /// ClearNavigationProperties does not consult it.
        /// </summary>
        [DataMember]
        public global::System.Boolean Borrado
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
        private global::System.Boolean _borrado;
    
        /// <summary>
        /// Plain tracked string with no rules applied in this class.
        /// </summary>
        [DataMember]
        public global::System.String CodigoValidacionTC
        {
            get { return _codigoValidacionTC; }
            set
            {
                if (_codigoValidacionTC != value)
                {
                    ChangeTracker.RecordOriginalValue("CodigoValidacionTC", _codigoValidacionTC);
                    _codigoValidacionTC = value;
                    OnPropertyChanged("CodigoValidacionTC");
                }
            }
        }
        private global::System.String _codigoValidacionTC;
    
        /// <summary>
        /// Optional foreign key to Imagen, matched against the loaded ImagenFondo's IDImagen. A
        /// mismatch drops the reference, which takes this POS out of that image's POSsImgFondo.
        /// </summary>
        [DataMember]
        public Nullable<global::System.Int64> IDImagenFondo
        {
            get { return _iDImagenFondo; }
            set
            {
                if (_iDImagenFondo != value)
                {
                    ChangeTracker.RecordOriginalValue("IDImagenFondo", _iDImagenFondo);
                    if (!IsDeserializing)
                    {
                        if (ImagenFondo != null && ImagenFondo.IDImagen != value)
                        {
                            ImagenFondo = null;
                        }
                    }
                    _iDImagenFondo = value;
                    OnPropertyChanged("IDImagenFondo");
                }
            }
        }
        private Nullable<global::System.Int64> _iDImagenFondo;
    
        /// <summary>
        /// Read by EsPosConSyncrinonizacion. Null, zero and negative values all count as no
        /// synchronization there.
        /// </summary>
        [DataMember]
        public Nullable<global::System.Int32> IntervaloSync
        {
            get { return _intervaloSync; }
            set
            {
                if (_intervaloSync != value)
                {
                    ChangeTracker.RecordOriginalValue("IntervaloSync", _intervaloSync);
                    _intervaloSync = value;
                    OnPropertyChanged("IntervaloSync");
                }
            }
        }
        private Nullable<global::System.Int32> _intervaloSync;
    
        /// <summary>
        /// Plain tracked flag.
        /// </summary>
        [DataMember]
        public global::System.Boolean AdmiteFacturarEmpleados
        {
            get { return _admiteFacturarEmpleados; }
            set
            {
                if (_admiteFacturarEmpleados != value)
                {
                    ChangeTracker.RecordOriginalValue("AdmiteFacturarEmpleados", _admiteFacturarEmpleados);
                    _admiteFacturarEmpleados = value;
                    OnPropertyChanged("AdmiteFacturarEmpleados");
                }
            }
        }
        private global::System.Boolean _admiteFacturarEmpleados;
    
        /// <summary>
        /// Nullable number columns with the standard tracked setter. This class applies no range
        /// check to them.
        /// </summary>
        [DataMember]
        public Nullable<global::System.Int32> NumeroFiscal
        {
            get { return _numeroFiscal; }
            set
            {
                if (_numeroFiscal != value)
                {
                    ChangeTracker.RecordOriginalValue("NumeroFiscal", _numeroFiscal);
                    _numeroFiscal = value;
                    OnPropertyChanged("NumeroFiscal");
                }
            }
        }
        private Nullable<global::System.Int32> _numeroFiscal;
    
        [DataMember]
        public Nullable<global::System.Int32> MemoriaFiscalDisponible
        {
            get { return _memoriaFiscalDisponible; }
            set
            {
                if (_memoriaFiscalDisponible != value)
                {
                    ChangeTracker.RecordOriginalValue("MemoriaFiscalDisponible", _memoriaFiscalDisponible);
                    _memoriaFiscalDisponible = value;
                    OnPropertyChanged("MemoriaFiscalDisponible");
                }
            }
        }
        private Nullable<global::System.Int32> _memoriaFiscalDisponible;
    
        /// <summary>
        /// Plain tracked flag.
        /// </summary>
        [DataMember]
        public global::System.Boolean CajaTipoSupermercado
        {
            get { return _cajaTipoSupermercado; }
            set
            {
                if (_cajaTipoSupermercado != value)
                {
                    ChangeTracker.RecordOriginalValue("CajaTipoSupermercado", _cajaTipoSupermercado);
                    _cajaTipoSupermercado = value;
                    OnPropertyChanged("CajaTipoSupermercado");
                }
            }
        }
        private global::System.Boolean _cajaTipoSupermercado;
    
        /// <summary>
        /// Nullable identifiers with the standard tracked setter. They are not linked to any
        /// navigation property here.
        /// </summary>
        [DataMember]
        public Nullable<global::System.Int32> CAEPosID
        {
            get { return _cAEPosID; }
            set
            {
                if (_cAEPosID != value)
                {
                    ChangeTracker.RecordOriginalValue("CAEPosID", _cAEPosID);
                    _cAEPosID = value;
                    OnPropertyChanged("CAEPosID");
                }
            }
        }
        private Nullable<global::System.Int32> _cAEPosID;
    
        [DataMember]
        public Nullable<global::System.Int32> CAEAPosID
        {
            get { return _cAEAPosID; }
            set
            {
                if (_cAEAPosID != value)
                {
                    ChangeTracker.RecordOriginalValue("CAEAPosID", _cAEAPosID);
                    _cAEAPosID = value;
                    OnPropertyChanged("CAEAPosID");
                }
            }
        }
        private Nullable<global::System.Int32> _cAEAPosID;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The check uses ReferenceEquals rather than the overridden Equals. A different instance
        /// that represents the same Caja still counts as a change and goes through the fixup.
        /// </summary>
        [DataMember]
        public Caja CajaAcumula
        {
            get { return _cajaAcumula; }
            set
            {
                if (!ReferenceEquals(_cajaAcumula, value))
                {
                    var previousValue = _cajaAcumula;
                    _cajaAcumula = value;
                    // With ManualPropertySet on, only the field changes. The back-collection, the
                    // foreign key, the original-value record and the PropertyChanged event are all
                    // left untouched.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCajaAcumula(previousValue);
                        OnNavigationPropertyChanged("CajaAcumula");
                    }
                }
            }
        }
        private Caja _cajaAcumula;
    
        /// <summary>
        /// The getter never returns null, because a missing collection is created and hooked to
        /// FixupDocumentos on first read.
        /// </summary>
        [DataMember]
        public TrackableCollection<Documento> Documentos
        {
            get
            {
                if (_documentos == null)
                {
                    _documentos = new TrackableCollection<Documento>();
                    _documentos.CollectionChanged += FixupDocumentos;
                }
                return _documentos;
            }
            set
            {
                if (!ReferenceEquals(_documentos, value))
                {
                    // Replacing the whole collection is only allowed while tracking is off or
                    // ManualPropertySet is on.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is moved from the old collection to the new one, so later
                    // changes to the discarded collection no longer touch this POS. Items already
                    // inside the assigned collection raise no CollectionChanged, so their POS is
                    // not set by this assignment.
                    if (_documentos != null)
                    {
                        _documentos.CollectionChanged -= FixupDocumentos;
                    }
                    _documentos = value;
                    if (_documentos != null)
                    {
                        _documentos.CollectionChanged += FixupDocumentos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Documentos");
                    }
                }
            }
        }
        private TrackableCollection<Documento> _documentos;
    
        /// <summary>
        /// Reference whose key is copied into IDImpresoraFacturas. This POS is listed in the
        /// target's POSsFacturas collection, not in a collection named POSs.
        /// </summary>
        [DataMember]
        public FormularioNumerador ImpresoraFacturas
        {
            get { return _impresoraFacturas; }
            set
            {
                if (!ReferenceEquals(_impresoraFacturas, value))
                {
                    var previousValue = _impresoraFacturas;
                    _impresoraFacturas = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupImpresoraFacturas(previousValue);
                        OnNavigationPropertyChanged("ImpresoraFacturas");
                    }
                }
            }
        }
        private FormularioNumerador _impresoraFacturas;
    
        /// <summary>
        /// Same pattern as ImpresoraFacturas, but kept in the target's POSsRemitos collection and
        /// the IDImpresoraRemitos key.
        /// </summary>
        [DataMember]
        public FormularioNumerador ImpresoraRemitos
        {
            get { return _impresoraRemitos; }
            set
            {
                if (!ReferenceEquals(_impresoraRemitos, value))
                {
                    var previousValue = _impresoraRemitos;
                    _impresoraRemitos = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupImpresoraRemitos(previousValue);
                        OnNavigationPropertyChanged("ImpresoraRemitos");
                    }
                }
            }
        }
        private FormularioNumerador _impresoraRemitos;
    
        /// <summary>
        /// Assigning a Moneda copies its IDMoneda into IDMonedaFacturacionDefault through the
        /// fixup. Assigning null leaves the key unchanged.
        /// </summary>
        [DataMember]
        public Moneda MonedaFacturacionDefault
        {
            get { return _monedaFacturacionDefault; }
            set
            {
                if (!ReferenceEquals(_monedaFacturacionDefault, value))
                {
                    var previousValue = _monedaFacturacionDefault;
                    _monedaFacturacionDefault = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupMonedaFacturacionDefault(previousValue);
                        OnNavigationPropertyChanged("MonedaFacturacionDefault");
                    }
                }
            }
        }
        private Moneda _monedaFacturacionDefault;
    
        /// <summary>
        /// Assigning a Sucursal copies its IDSucursal into the key and lists this POS in
        /// Sucursal.POSs. Assigning null only removes it from the old Sucursal's list.
        /// </summary>
        [DataMember]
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
        private Sucursal _sucursal;
    
        /// <summary>
        /// Same behaviour as Sucursal, using IDTipoDocumento and the target's POSs collection.
        /// </summary>
        [DataMember]
        public TipoDocumento TipoDocumentoFacturacionDefault
        {
            get { return _tipoDocumentoFacturacionDefault; }
            set
            {
                if (!ReferenceEquals(_tipoDocumentoFacturacionDefault, value))
                {
                    var previousValue = _tipoDocumentoFacturacionDefault;
                    _tipoDocumentoFacturacionDefault = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoDocumentoFacturacionDefault(previousValue);
                        OnNavigationPropertyChanged("TipoDocumentoFacturacionDefault");
                    }
                }
            }
        }
        private TipoDocumento _tipoDocumentoFacturacionDefault;
    
        /// <summary>
        /// Lazily created child collection hooked to FixupTiposDocumentoUsuarios. Its setter
        /// follows the same rules as the Documentos setter.
        /// </summary>
        [DataMember]
        public TrackableCollection<ConfiguracionMenuPOS> TiposDocumentoUsuarios
        {
            get
            {
                if (_tiposDocumentoUsuarios == null)
                {
                    _tiposDocumentoUsuarios = new TrackableCollection<ConfiguracionMenuPOS>();
                    _tiposDocumentoUsuarios.CollectionChanged += FixupTiposDocumentoUsuarios;
                }
                return _tiposDocumentoUsuarios;
            }
            set
            {
                if (!ReferenceEquals(_tiposDocumentoUsuarios, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_tiposDocumentoUsuarios != null)
                    {
                        _tiposDocumentoUsuarios.CollectionChanged -= FixupTiposDocumentoUsuarios;
                    }
                    _tiposDocumentoUsuarios = value;
                    if (_tiposDocumentoUsuarios != null)
                    {
                        _tiposDocumentoUsuarios.CollectionChanged += FixupTiposDocumentoUsuarios;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("TiposDocumentoUsuarios");
                    }
                }
            }
        }
        private TrackableCollection<ConfiguracionMenuPOS> _tiposDocumentoUsuarios;
    
        /// <summary>
        /// Optional reference. Assigning null through the normal path clears IDImagenFondo as well.
        /// </summary>
        [DataMember]
        public Imagen ImagenFondo
        {
            get { return _imagenFondo; }
            set
            {
                if (!ReferenceEquals(_imagenFondo, value))
                {
                    var previousValue = _imagenFondo;
                    _imagenFondo = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupImagenFondo(previousValue);
                        OnNavigationPropertyChanged("ImagenFondo");
                    }
                }
            }
        }
        private Imagen _imagenFondo;
    
        /// <summary>
        /// Lazily created child collection whose items get their POS set by
        /// FixupAnulacionesFormularios.
        /// </summary>
        [DataMember]
        public TrackableCollection<AnulacionFormulario> AnulacionesFormularios
        {
            get
            {
                if (_anulacionesFormularios == null)
                {
                    _anulacionesFormularios = new TrackableCollection<AnulacionFormulario>();
                    _anulacionesFormularios.CollectionChanged += FixupAnulacionesFormularios;
                }
                return _anulacionesFormularios;
            }
            set
            {
                if (!ReferenceEquals(_anulacionesFormularios, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_anulacionesFormularios != null)
                    {
                        _anulacionesFormularios.CollectionChanged -= FixupAnulacionesFormularios;
                    }
                    _anulacionesFormularios = value;
                    if (_anulacionesFormularios != null)
                    {
                        _anulacionesFormularios.CollectionChanged += FixupAnulacionesFormularios;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("AnulacionesFormularios");
                    }
                }
            }
        }
        private TrackableCollection<AnulacionFormulario> _anulacionesFormularios;
    
        /// <summary>
        /// Lazily created child collection handled by FixupReimpresionesDocumentos.
        /// </summary>
        [DataMember]
        public TrackableCollection<ReimpresionDocumento> ReimpresionesDocumentos
        {
            get
            {
                if (_reimpresionesDocumentos == null)
                {
                    _reimpresionesDocumentos = new TrackableCollection<ReimpresionDocumento>();
                    _reimpresionesDocumentos.CollectionChanged += FixupReimpresionesDocumentos;
                }
                return _reimpresionesDocumentos;
            }
            set
            {
                if (!ReferenceEquals(_reimpresionesDocumentos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_reimpresionesDocumentos != null)
                    {
                        _reimpresionesDocumentos.CollectionChanged -= FixupReimpresionesDocumentos;
                    }
                    _reimpresionesDocumentos = value;
                    if (_reimpresionesDocumentos != null)
                    {
                        _reimpresionesDocumentos.CollectionChanged += FixupReimpresionesDocumentos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("ReimpresionesDocumentos");
                    }
                }
            }
        }
        private TrackableCollection<ReimpresionDocumento> _reimpresionesDocumentos;
    
        /// <summary>
        /// Lazily created child collection handled by FixupAutorizacions.
        /// </summary>
        [DataMember]
        public TrackableCollection<Autorizacion> Autorizacions
        {
            get
            {
                if (_autorizacions == null)
                {
                    _autorizacions = new TrackableCollection<Autorizacion>();
                    _autorizacions.CollectionChanged += FixupAutorizacions;
                }
                return _autorizacions;
            }
            set
            {
                if (!ReferenceEquals(_autorizacions, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_autorizacions != null)
                    {
                        _autorizacions.CollectionChanged -= FixupAutorizacions;
                    }
                    _autorizacions = value;
                    if (_autorizacions != null)
                    {
                        _autorizacions.CollectionChanged += FixupAutorizacions;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Autorizacions");
                    }
                }
            }
        }
        private TrackableCollection<Autorizacion> _autorizacions;
    
        /// <summary>
        /// Lazily created child collection handled by FixupDOCUMENTO_FORMULARIO_OTROS. The name is
        /// used as it stands in every tracker key and event.
        /// </summary>
        [DataMember]
        public TrackableCollection<DocumentoFormularioOtros> DOCUMENTO_FORMULARIO_OTROS
        {
            get
            {
                if (_dOCUMENTO_FORMULARIO_OTROS == null)
                {
                    _dOCUMENTO_FORMULARIO_OTROS = new TrackableCollection<DocumentoFormularioOtros>();
                    _dOCUMENTO_FORMULARIO_OTROS.CollectionChanged += FixupDOCUMENTO_FORMULARIO_OTROS;
                }
                return _dOCUMENTO_FORMULARIO_OTROS;
            }
            set
            {
                if (!ReferenceEquals(_dOCUMENTO_FORMULARIO_OTROS, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_dOCUMENTO_FORMULARIO_OTROS != null)
                    {
                        _dOCUMENTO_FORMULARIO_OTROS.CollectionChanged -= FixupDOCUMENTO_FORMULARIO_OTROS;
                    }
                    _dOCUMENTO_FORMULARIO_OTROS = value;
                    if (_dOCUMENTO_FORMULARIO_OTROS != null)
                    {
                        _dOCUMENTO_FORMULARIO_OTROS.CollectionChanged += FixupDOCUMENTO_FORMULARIO_OTROS;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("DOCUMENTO_FORMULARIO_OTROS");
                    }
                }
            }
        }
        private TrackableCollection<DocumentoFormularioOtros> _dOCUMENTO_FORMULARIO_OTROS;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Used only by scalar setters. Unchanged or Modified becomes Modified, while Added stays
        /// Added so the row is still inserted, and Deleted stays Deleted. Navigation changes reach
        /// the state only through the foreign-key setter that their fixup calls.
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
        /// Raises the event without touching the state, so swapping a reference alone does not mark
        /// the entity Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit interface implementation. Subscribers must go through an INotifyPropertyChanged
        /// reference, because the event is not visible on a plain POS variable.
        /// </summary>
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

        /// <summary>
        /// Created on first read and subscribed to HandleObjectStateChanging, so reading
        /// ChangeTracker never gives null. Setting it moves that subscription to the new tracker.
        /// If it is set to null, the next read creates a fresh tracker.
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
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// When the tracker moves to Deleted, every relationship is cut, so a deleted POS no longer
        /// appears in any partner's collection and no child still points at it.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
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
            // Nothing in this class subscribes this handler. It reacts only once attached to a
            // principal's ObjectStateChanging, and then calls MarkAsDeleted on this entity when
            // that principal is deleted.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True only between the two serialization callbacks below. Every guard in this class that
        /// checks it skips relationship work during that window.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Runs before any member is read, so setters called by the serializer store raw values
            // without clearing references or running fixups.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts only after the whole object graph has been read. From then on, IDPOS
            // is frozen unless the state is Added, and the collection setters reject replacement.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each null assignment runs its fixup unless ManualPropertySet is on. For CajaAcumula, the
        /// two printers and ImagenFondo, that also nulls the foreign key. IDSucursal,
        /// IDMonedaFacturacionDefault and IDTipoDocumentoFacturacionDefault keep their values
        /// because their fixups have no null branch.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            CajaAcumula = null;
            Documentos.Clear();
            ImpresoraFacturas = null;
            ImpresoraRemitos = null;
            MonedaFacturacionDefault = null;
            Sucursal = null;
            TipoDocumentoFacturacionDefault = null;
            TiposDocumentoUsuarios.Clear();
            ImagenFondo = null;
            AnulacionesFormularios.Clear();
            ReimpresionesDocumentos.Clear();
            Autorizacions.Clear();
            DOCUMENTO_FORMULARIO_OTROS.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps the Caja side, the foreign key and the tracker in step after CajaAcumula changes.
        /// No call shown here passes skipKeys as true, so clearing the reference also nulls
        /// IDCajaAcumula.
        /// </summary>
        private void FixupCajaAcumula(Caja previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Example: the POS moves from caja A to caja B with IDCaja 9. It is first removed from
            // A.POSs, then added to B.POSs, and IDCajaAcumula becomes 9.
            if (previousValue != null && previousValue.POSs.Contains(this))
            {
                previousValue.POSs.Remove(this);
            }
    
            if (CajaAcumula != null)
            {
                // The Contains check keeps the POS from being listed twice when it is already in
                // the new Caja's collection.
                if (!CajaAcumula.POSs.Contains(this))
                {
                    CajaAcumula.POSs.Add(this);
                }
                IDCajaAcumula = CajaAcumula.IDCaja;
            }
            else if (!skipKeys)
            {
                IDCajaAcumula = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is set back to the object recorded as original, that entry is
                // removed so the tracker no longer reports a change. Otherwise, the previous
                // reference is passed to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("CajaAcumula")
                    && ChangeTracker.OriginalValues["CajaAcumula"] == CajaAcumula)
                {
                    ChangeTracker.OriginalValues.Remove("CajaAcumula");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CajaAcumula", previousValue);
                }
                // A partner that is not yet tracked starts tracking here, so changes made to it
                // through this relationship are recorded too.
                if (CajaAcumula != null && !CajaAcumula.ChangeTracker.ChangeTrackingEnabled)
                {
                    CajaAcumula.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same three steps as FixupCajaAcumula: move between POSsFacturas collections, copy
        /// IDImpresora into IDImpresoraFacturas or null it, then record the original reference.
        /// </summary>
        private void FixupImpresoraFacturas(FormularioNumerador previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.POSsFacturas.Contains(this))
            {
                previousValue.POSsFacturas.Remove(this);
            }
    
            if (ImpresoraFacturas != null)
            {
                if (!ImpresoraFacturas.POSsFacturas.Contains(this))
                {
                    ImpresoraFacturas.POSsFacturas.Add(this);
                }
                IDImpresoraFacturas = ImpresoraFacturas.IDImpresora;
            }
            else if (!skipKeys)
            {
                IDImpresoraFacturas = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ImpresoraFacturas")
                    && ChangeTracker.OriginalValues["ImpresoraFacturas"] == ImpresoraFacturas)
                {
                    ChangeTracker.OriginalValues.Remove("ImpresoraFacturas");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ImpresoraFacturas", previousValue);
                }
                if (ImpresoraFacturas != null && !ImpresoraFacturas.ChangeTracker.ChangeTrackingEnabled)
                {
                    ImpresoraFacturas.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirror of FixupImpresoraFacturas for the POSsRemitos collection and the
        /// IDImpresoraRemitos key.
        /// </summary>
        private void FixupImpresoraRemitos(FormularioNumerador previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.POSsRemitos.Contains(this))
            {
                previousValue.POSsRemitos.Remove(this);
            }
    
            if (ImpresoraRemitos != null)
            {
                if (!ImpresoraRemitos.POSsRemitos.Contains(this))
                {
                    ImpresoraRemitos.POSsRemitos.Add(this);
                }
                IDImpresoraRemitos = ImpresoraRemitos.IDImpresora;
            }
            else if (!skipKeys)
            {
                IDImpresoraRemitos = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ImpresoraRemitos")
                    && ChangeTracker.OriginalValues["ImpresoraRemitos"] == ImpresoraRemitos)
                {
                    ChangeTracker.OriginalValues.Remove("ImpresoraRemitos");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ImpresoraRemitos", previousValue);
                }
                if (ImpresoraRemitos != null && !ImpresoraRemitos.ChangeTracker.ChangeTrackingEnabled)
                {
                    ImpresoraRemitos.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// There is no skipKeys parameter and no else branch, because the key is a non-nullable
        /// long. Example: setting MonedaFacturacionDefault from a Moneda with ID 3 to null leaves
        /// IDMonedaFacturacionDefault at 3.
        /// </summary>
        private void FixupMonedaFacturacionDefault(Moneda previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.POSs.Contains(this))
            {
                previousValue.POSs.Remove(this);
            }
    
            if (MonedaFacturacionDefault != null)
            {
                if (!MonedaFacturacionDefault.POSs.Contains(this))
                {
                    MonedaFacturacionDefault.POSs.Add(this);
                }
                IDMonedaFacturacionDefault = MonedaFacturacionDefault.IDMoneda;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("MonedaFacturacionDefault")
                    && ChangeTracker.OriginalValues["MonedaFacturacionDefault"] == MonedaFacturacionDefault)
                {
                    ChangeTracker.OriginalValues.Remove("MonedaFacturacionDefault");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("MonedaFacturacionDefault", previousValue);
                }
                if (MonedaFacturacionDefault != null && !MonedaFacturacionDefault.ChangeTracker.ChangeTrackingEnabled)
                {
                    MonedaFacturacionDefault.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Works like FixupMonedaFacturacionDefault. Clearing Sucursal leaves IDSucursal untouched,
        /// so Validate can still pass through the key.
        /// </summary>
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.POSs.Contains(this))
            {
                previousValue.POSs.Remove(this);
            }
    
            if (Sucursal != null)
            {
                if (!Sucursal.POSs.Contains(this))
                {
                    Sucursal.POSs.Add(this);
                }
                IDSucursal = Sucursal.IDSucursal;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
                    && ChangeTracker.OriginalValues["Sucursal"] == Sucursal)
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
        /// Same pattern, keeping IDTipoDocumentoFacturacionDefault when the reference becomes null.
        /// </summary>
        private void FixupTipoDocumentoFacturacionDefault(TipoDocumento previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.POSs.Contains(this))
            {
                previousValue.POSs.Remove(this);
            }
    
            if (TipoDocumentoFacturacionDefault != null)
            {
                if (!TipoDocumentoFacturacionDefault.POSs.Contains(this))
                {
                    TipoDocumentoFacturacionDefault.POSs.Add(this);
                }
                IDTipoDocumentoFacturacionDefault = TipoDocumentoFacturacionDefault.IDTipoDocumento;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoDocumentoFacturacionDefault")
                    && ChangeTracker.OriginalValues["TipoDocumentoFacturacionDefault"] == TipoDocumentoFacturacionDefault)
                {
                    ChangeTracker.OriginalValues.Remove("TipoDocumentoFacturacionDefault");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoDocumentoFacturacionDefault", previousValue);
                }
                if (TipoDocumentoFacturacionDefault != null && !TipoDocumentoFacturacionDefault.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoDocumentoFacturacionDefault.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Nullable key, so when the image is removed the key is nulled unless skipKeys is true.
        /// </summary>
        private void FixupImagenFondo(Imagen previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.POSsImgFondo.Contains(this))
            {
                previousValue.POSsImgFondo.Remove(this);
            }
    
            if (ImagenFondo != null)
            {
                if (!ImagenFondo.POSsImgFondo.Contains(this))
                {
                    ImagenFondo.POSsImgFondo.Add(this);
                }
                IDImagenFondo = ImagenFondo.IDImagen;
            }
            else if (!skipKeys)
            {
                IDImagenFondo = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ImagenFondo")
                    && ChangeTracker.OriginalValues["ImagenFondo"] == ImagenFondo)
                {
                    ChangeTracker.OriginalValues.Remove("ImagenFondo");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ImagenFondo", previousValue);
                }
                if (ImagenFondo != null && !ImagenFondo.ChangeTracker.ChangeTrackingEnabled)
                {
                    ImagenFondo.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs on every change to Documentos. Each added Documento gets this POS as its parent,
        /// and when tracking is on, the child starts tracking and the addition is recorded under
        /// "Documentos".
        /// </summary>
        private void FixupDocumentos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Documento item in e.NewItems)
                {
                    item.POS = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Documentos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Documento item in e.OldItems)
                {
                    // A removed child's POS is cleared only if it still points here. A Documento
                    // already moved to another POS keeps its new parent.
                    if (ReferenceEquals(item.POS, this))
                    {
                        item.POS = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // The removal is recorded even when the child's POS already pointed
                        // elsewhere, so the tracker sees this collection lose the item.
                        ChangeTracker.RecordRemovalFromCollectionProperties("Documentos", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same add and remove handling as FixupDocumentos, recorded under
        /// "TiposDocumentoUsuarios".
        /// </summary>
        private void FixupTiposDocumentoUsuarios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ConfiguracionMenuPOS item in e.NewItems)
                {
                    item.POS = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TiposDocumentoUsuarios", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ConfiguracionMenuPOS item in e.OldItems)
                {
                    if (ReferenceEquals(item.POS, this))
                    {
                        item.POS = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TiposDocumentoUsuarios", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling for AnulacionFormulario children, recorded under "AnulacionesFormularios".
        /// </summary>
        private void FixupAnulacionesFormularios(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (AnulacionFormulario item in e.NewItems)
                {
                    item.POS = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("AnulacionesFormularios", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (AnulacionFormulario item in e.OldItems)
                {
                    if (ReferenceEquals(item.POS, this))
                    {
                        item.POS = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("AnulacionesFormularios", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling for ReimpresionDocumento children, recorded under
        /// "ReimpresionesDocumentos".
        /// </summary>
        private void FixupReimpresionesDocumentos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ReimpresionDocumento item in e.NewItems)
                {
                    item.POS = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ReimpresionesDocumentos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ReimpresionDocumento item in e.OldItems)
                {
                    if (ReferenceEquals(item.POS, this))
                    {
                        item.POS = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ReimpresionesDocumentos", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling for Autorizacion children, recorded under "Autorizacions".
        /// </summary>
        private void FixupAutorizacions(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Autorizacion item in e.NewItems)
                {
                    item.POS = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Autorizacions", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Autorizacion item in e.OldItems)
                {
                    if (ReferenceEquals(item.POS, this))
                    {
                        item.POS = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Autorizacions", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling for DocumentoFormularioOtros children, recorded under the collection's own
        /// name.
        /// </summary>
        private void FixupDOCUMENTO_FORMULARIO_OTROS(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (DocumentoFormularioOtros item in e.NewItems)
                {
                    item.POS = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("DOCUMENTO_FORMULARIO_OTROS", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (DocumentoFormularioOtros item in e.OldItems)
                {
                    if (ReferenceEquals(item.POS, this))
                    {
                        item.POS = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DOCUMENTO_FORMULARIO_OTROS", item);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// A positive ID is cast to int, so in the default unchecked context an ID of 4294967297
        /// hashes to 1. Before an ID is assigned, it falls back to the reference hash. An entity
        /// placed in a hash set while its ID is 0 therefore changes hash once it receives an ID,
        /// and that set will no longer find it.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
            {
                return (int)ID;
            }
            return base.GetHashCode();
        }

        /// <summary>
        /// Either the key or the loaded reference is enough. A new POS linked to an unsaved
        /// Sucursal with IDSucursal 0 passes, while one with neither set throws
        /// InvalidPropertyValueException naming "Sucursal".
        /// </summary>
        public void Validate()
        {
            if (this.IDSucursal == 0 && Sucursal == null)
                throw new InvalidPropertyValueException(this, "Sucursal");
        }

        public POS()
        {
        }

        /// <summary>
        /// IDPOS is set through its setter, so the key guard applies. It throws only if this new
        /// instance's tracker already has tracking enabled and is not in the Added state.
        /// </summary>
        public POS(string descripcion, long idPos)
            : this()
        {
            Descripcion = descripcion;
            IDPOS = idPos;
        }

        /// <summary>
        /// Returns a new list on every call, holding one UniqueConstraint over the Sucursal
        /// reference and Numero.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> lst = new List<UniqueConstraint>();
            lst.Add(new UniqueConstraint<POS>(null, x => x.Sucursal, x => x.Numero));

            return lst;
        }

        /// <summary>
        /// Equality is delegated to IsEntityEqual, while hashing uses ID. Any change to how
        /// entities are compared must keep the two consistent, or hashed collections will
        /// misbehave.
        /// </summary>
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// Example: IntervaloSync null gives false, 0 gives false, and 30 gives true.
        /// </summary>
        public bool EsPosConSyncrinonizacion
        {
            get
            {
                return this.IntervaloSync.HasValue && this.IntervaloSync.Value > 0;
            }
        }

        /// <summary>
        /// Requires Sucursal to be loaded, not just IDSucursal. With the reference null, reading
        /// this throws NullReferenceException. Example: Nombre "Centro" and Descripcion "Caja 2"
        /// give "Centro - Caja 2".
        /// </summary>
        public string DescripcionConSucursal
        {
            get { return Sucursal.Nombre + " - " + Descripcion; }
        }

        #region IPOS Members

        
        /// <summary>
        /// Read-only IPOS member that returns Descripcion. Renaming the POS means setting
        /// Descripcion.
        /// </summary>
        public string Nombre
        {
            get
            {
                return this.Descripcion;
            }
        }

        #endregion
    }
}

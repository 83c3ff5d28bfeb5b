/*
 * Holds one invoice line as a self-tracking, serializable entity that keeps its own change history
 * and keeps its links to the invoice, SKU, unit, tax, physical units and applied promotions
 * consistent on both sides. Every scalar setter records the previous value in ChangeTracker and
 * calls OnPropertyChanged, which moves the object to Modified. Every navigation setter runs a
 * Fixup method that updates the related object's inverse collection, copies that object's key into
 * the matching foreign-key property and records the replaced reference. While deserialization is
 * in progress, these reconciliation steps are skipped, and tracking is switched on once it ends.
 * On top of the stored fields the class adds computed price, tax and discount amounts, validation
 * before saving, a text encoding for lots, and a property dictionary filled from SKU categories
 * and properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;
using Brilania.PromocionesCommons.Interfaces;
using MileLio.Commons.Exceptions;
using MileLio.Entities.PresentationModelDefinitions;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the serializer preserve object identity, so the cycle between this
    /// line and its invoice's Lineas collection is written once, not followed endlessly. The
    /// KnownType list lets the serializer handle the related entity types that can appear in the
    /// navigation properties.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Factura))]
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(Unidad))]
    [KnownType(typeof(UnidadFisica))]
    [KnownType(typeof(Impuesto))]
    [KnownType(typeof(PromocionAplicada))]
    public class FacturaLinea : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged, ISTAuditableEntity, ISTEntity, IFacturaLinea, IInvoiceArticle, IRuleBusinessObject, IFacturaLineaUI
    {
        /// <summary>
        /// Reads the IDFacturaLinea backing field directly; GetHashCode uses it to tell saved lines
        /// from unsaved ones.
        /// </summary>
        [DataMember]
        public long ID { get { return _iDFacturaLinea; } }
        /// <summary>
        /// Gives the key's property name as text, the same for static and instance access, so code
        /// can find the key by name without reflection over attributes.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDFacturaLinea"; } }
        [DataMember]
        public string IDPropertyName { get { return "IDFacturaLinea"; } }
        /// <summary>
        /// The key is one column, IDFacturaLinea, not a composite key.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }
        #region Primitive Properties
    
        /// <summary>
        /// The primary key. Unlike the other scalar properties it records no original value,
        /// because key changes are allowed only before the object is tracked or while it is still
        /// Added.
        /// </summary>
        [DataMember]
        public long IDFacturaLinea
        {
            get { return _iDFacturaLinea; }
            set
            {
                if (_iDFacturaLinea != value)
                {
                    // For example, a line loaded from the database with tracking on and state
                    // Unchanged throws here on any new key value. A line built in code with
                    // tracking still off accepts any value.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDFacturaLinea' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDFacturaLinea = value;
                    OnPropertyChanged("IDFacturaLinea");
                }
            }
        }
        private long _iDFacturaLinea;
    
        /// <summary>
        /// Foreign key to the invoice. The setter records the old value before anything else so
        /// that the tracker keeps the value as it was before this change.
        /// </summary>
        [DataMember]
        public long IDFacura
        {
            get { return _iDFacura; }
            set
            {
                if (_iDFacura != value)
                {
                    ChangeTracker.RecordOriginalValue("IDFacura", _iDFacura);
                    // During deserialization the key and the Factura reference can arrive in
                    // either order, so they are not checked against each other until it has
                    // finished.
                    if (!IsDeserializing)
                    {
                        // A loaded Factura whose IDDocumento no longer matches the new key is
                        // dropped, so the reference and the key never disagree. Clearing it runs
                        // FixupFactura, which takes this line out of that invoice's Lineas;
                        // because Factura is then null, the fixup leaves the key alone and the new
                        // value is stored next.
                        if (Factura != null && Factura.IDDocumento != value)
                        {
                            Factura = null;
                        }
                    }
                    _iDFacura = value;
                    OnPropertyChanged("IDFacura");
                }
            }
        }
        private long _iDFacura;
    
        /// <summary>
        /// Nullable reference to another invoice; no navigation property is kept in step with it,
        /// so the setter only records and notifies.
        /// </summary>
        [DataMember]
        public Nullable<long> IDFacturaOrigenVenta
        {
            get { return _iDFacturaOrigenVenta; }
            set
            {
                if (_iDFacturaOrigenVenta != value)
                {
                    ChangeTracker.RecordOriginalValue("IDFacturaOrigenVenta", _iDFacturaOrigenVenta);
                    _iDFacturaOrigenVenta = value;
                    OnPropertyChanged("IDFacturaOrigenVenta");
                }
            }
        }
        private Nullable<long> _iDFacturaOrigenVenta;
    
        /// <summary>
        /// Foreign key to SKUEmpresa, kept in step with the SKUEmpresa reference the same way
        /// IDFacura is kept in step with Factura.
        /// </summary>
        [DataMember]
        public long IDSKUEmpresa
        {
            get { return _iDSKUEmpresa; }
            set
            {
                if (_iDSKUEmpresa != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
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
        private long _iDSKUEmpresa;
    
        /// <summary>
        /// Quantity as a double. A negative value marks a return line (IsReturnItem). Validate
        /// rejects zero, and the price amounts cast it to decimal before multiplying.
        /// </summary>
        [DataMember]
        public double Cantidad
        {
            get { return _cantidad; }
            set
            {
                if (_cantidad != value)
                {
                    ChangeTracker.RecordOriginalValue("Cantidad", _cantidad);
                    _cantidad = value;
                    OnPropertyChanged("Cantidad");
                }
            }
        }
        private double _cantidad;
    
        /// <summary>
        /// Line discount as a percentage. Validate accepts 0 to 100 inclusive. It is applied by
        /// PrecioUnitarioMasDescuentos and combined with DescuentoPromoReglas in
        /// DescuentoUsuarioYPromoReglas.
        /// </summary>
        [DataMember]
        public decimal Descuento
        {
            get { return _descuento; }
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
        private decimal _descuento;
    
        /// <summary>
        /// Unit price before tax. PrecioUnitarioImpuestoInc adds the tax on top, and
        /// SetPrecioUnitario decides whether a new list price overwrites it.
        /// </summary>
        [DataMember]
        public decimal PrecioUnitario
        {
            get { return _precioUnitario; }
            set
            {
                if (_precioUnitario != value)
                {
                    ChangeTracker.RecordOriginalValue("PrecioUnitario", _precioUnitario);
                    _precioUnitario = value;
                    OnPropertyChanged("PrecioUnitario");
                }
            }
        }
        private decimal _precioUnitario;
    
        /// <summary>
        /// Tax rate as a percentage, not an amount: every computed property divides it by 100, so
        /// 22 means 22 percent.
        /// </summary>
        [DataMember]
        public decimal Impuesto
        {
            get { return _impuesto; }
            set
            {
                if (_impuesto != value)
                {
                    ChangeTracker.RecordOriginalValue("Impuesto", _impuesto);
                    _impuesto = value;
                    OnPropertyChanged("Impuesto");
                }
            }
        }
        private decimal _impuesto;
    
        [DataMember]
        public string Comentario
        {
            get { return _comentario; }
            set
            {
                if (_comentario != value)
                {
                    ChangeTracker.RecordOriginalValue("Comentario", _comentario);
                    _comentario = value;
                    OnPropertyChanged("Comentario");
                }
            }
        }
        private string _comentario;
    
        [DataMember]
        public string TextoLinea
        {
            get { return _textoLinea; }
            set
            {
                if (_textoLinea != value)
                {
                    ChangeTracker.RecordOriginalValue("TextoLinea", _textoLinea);
                    _textoLinea = value;
                    OnPropertyChanged("TextoLinea");
                }
            }
        }
        private string _textoLinea;
    
        /// <summary>
        /// Stored line total. TotalImpuesto treats it as tax-inclusive when it extracts the tax
        /// part.
        /// </summary>
        [DataMember]
        public decimal TotalLinea
        {
            get { return _totalLinea; }
            set
            {
                if (_totalLinea != value)
                {
                    ChangeTracker.RecordOriginalValue("TotalLinea", _totalLinea);
                    _totalLinea = value;
                    OnPropertyChanged("TotalLinea");
                }
            }
        }
        private decimal _totalLinea;
    
        /// <summary>
        /// Foreign key to the sale unit, cleared the same way as the other keys when the loaded
        /// UnidadVenta has a different IDUnidad.
        /// </summary>
        [DataMember]
        public long IDUnidadVenta
        {
            get { return _iDUnidadVenta; }
            set
            {
                if (_iDUnidadVenta != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUnidadVenta", _iDUnidadVenta);
                    if (!IsDeserializing)
                    {
                        if (UnidadVenta != null && UnidadVenta.IDUnidad != value)
                        {
                            UnidadVenta = null;
                        }
                    }
                    _iDUnidadVenta = value;
                    OnPropertyChanged("IDUnidadVenta");
                }
            }
        }
        private long _iDUnidadVenta;
    
        /// <summary>
        /// When true, SetPrecioUnitario updates only PrecioUnitarioLista and leaves PrecioUnitario
        /// as set by hand, unless the caller forces the change.
        /// </summary>
        [DataMember]
        public bool PrecioManual
        {
            get { return _precioManual; }
            set
            {
                if (_precioManual != value)
                {
                    ChangeTracker.RecordOriginalValue("PrecioManual", _precioManual);
                    _precioManual = value;
                    OnPropertyChanged("PrecioManual");
                }
            }
        }
        private bool _precioManual;
    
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
    
        /// <summary>
        /// The byte array is compared by reference, so assigning a new array with the same bytes
        /// still counts as a change and marks the line Modified.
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
        private byte[] _rowVersion;
    
        [DataMember]
        public bool EsSaldo
        {
            get { return _esSaldo; }
            set
            {
                if (_esSaldo != value)
                {
                    ChangeTracker.RecordOriginalValue("EsSaldo", _esSaldo);
                    _esSaldo = value;
                    OnPropertyChanged("EsSaldo");
                }
            }
        }
        private bool _esSaldo;
    
        [DataMember]
        public Nullable<decimal> CostoSKU
        {
            get { return _costoSKU; }
            set
            {
                if (_costoSKU != value)
                {
                    ChangeTracker.RecordOriginalValue("CostoSKU", _costoSKU);
                    _costoSKU = value;
                    OnPropertyChanged("CostoSKU");
                }
            }
        }
        private Nullable<decimal> _costoSKU;
    
        [DataMember]
        public decimal PrecioUnitarioLista
        {
            get { return _precioUnitarioLista; }
            set
            {
                if (_precioUnitarioLista != value)
                {
                    ChangeTracker.RecordOriginalValue("PrecioUnitarioLista", _precioUnitarioLista);
                    _precioUnitarioLista = value;
                    OnPropertyChanged("PrecioUnitarioLista");
                }
            }
        }
        private decimal _precioUnitarioLista;
    
        /// <summary>
        /// Nullable foreign key to the VAT tax. Unlike the non-nullable keys, FixupImpuestoIVA sets
        /// it to null when the ImpuestoIVA reference is cleared.
        /// </summary>
        [DataMember]
        public Nullable<long> IDImpuestoIVA
        {
            get { return _iDImpuestoIVA; }
            set
            {
                if (_iDImpuestoIVA != value)
                {
                    ChangeTracker.RecordOriginalValue("IDImpuestoIVA", _iDImpuestoIVA);
                    if (!IsDeserializing)
                    {
                        if (ImpuestoIVA != null && ImpuestoIVA.IDImpuesto != value)
                        {
                            ImpuestoIVA = null;
                        }
                    }
                    _iDImpuestoIVA = value;
                    OnPropertyChanged("IDImpuestoIVA");
                }
            }
        }
        private Nullable<long> _iDImpuestoIVA;
    
        /// <summary>
        /// Promotion-rule discount percentage, stored as a double. Factura.MultipicarDescuentos
        /// combines it with Descuento, and any value above zero makes IsPromocion true.
        /// </summary>
        [DataMember]
        public double DescuentoPromoReglas
        {
            get { return _descuentoPromoReglas; }
            set
            {
                if (_descuentoPromoReglas != value)
                {
                    ChangeTracker.RecordOriginalValue("DescuentoPromoReglas", _descuentoPromoReglas);
                    _descuentoPromoReglas = value;
                    OnPropertyChanged("DescuentoPromoReglas");
                }
            }
        }
        private double _descuentoPromoReglas;
    
        /// <summary>
        /// Points multiplier from promotions. The constructor starts it at 1, and only values above
        /// 1 count toward IsPromocion.
        /// </summary>
        [DataMember]
        public double FactorPuntosGeneradosPromociones
        {
            get { return _factorPuntosGeneradosPromociones; }
            set
            {
                if (_factorPuntosGeneradosPromociones != value)
                {
                    ChangeTracker.RecordOriginalValue("FactorPuntosGeneradosPromociones", _factorPuntosGeneradosPromociones);
                    _factorPuntosGeneradosPromociones = value;
                    OnPropertyChanged("FactorPuntosGeneradosPromociones");
                }
            }
        }
        private double _factorPuntosGeneradosPromociones;
    
        [DataMember]
        public string ProductoPropiedades
        {
            get { return _productoPropiedades; }
            set
            {
                if (_productoPropiedades != value)
                {
                    ChangeTracker.RecordOriginalValue("ProductoPropiedades", _productoPropiedades);
                    _productoPropiedades = value;
                    OnPropertyChanged("ProductoPropiedades");
                }
            }
        }
        private string _productoPropiedades;
    
        [DataMember]
        public Nullable<double> StockActual
        {
            get { return _stockActual; }
            set
            {
                if (_stockActual != value)
                {
                    ChangeTracker.RecordOriginalValue("StockActual", _stockActual);
                    _stockActual = value;
                    OnPropertyChanged("StockActual");
                }
            }
        }
        private Nullable<double> _stockActual;
    
        /// <summary>
        /// Lot text in the form written by GetTextoLoteFromListAsString and read back by
        /// GetTextoLoteAsList.
        /// </summary>
        [DataMember]
        public string TextoLote
        {
            get { return _textoLote; }
            set
            {
                if (_textoLote != value)
                {
                    ChangeTracker.RecordOriginalValue("TextoLote", _textoLote);
                    _textoLote = value;
                    OnPropertyChanged("TextoLote");
                }
            }
        }
        private string _textoLote;
    
        [DataMember]
        public string CodigoEscaneado
        {
            get { return _codigoEscaneado; }
            set
            {
                if (_codigoEscaneado != value)
                {
                    ChangeTracker.RecordOriginalValue("CodigoEscaneado", _codigoEscaneado);
                    _codigoEscaneado = value;
                    OnPropertyChanged("CodigoEscaneado");
                }
            }
        }
        private string _codigoEscaneado;
    
        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Reference to the owning invoice. Reference equality decides whether anything changed, so
        /// assigning another instance with the same key still runs the fixup.
        /// </summary>
        [DataMember]
        public Factura Factura
        {
            get { return _factura; }
            set
            {
                if (!ReferenceEquals(_factura, value))
                {
                    var previousValue = _factura;
                    _factura = value;
                    // When the tracker's ManualPropertySet flag is on, only the field is replaced:
                    // no fixup, no original-value recording and no notification.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupFactura(previousValue);
                        OnNavigationPropertyChanged("Factura");
                    }
                }
            }
        }
        private Factura _factura;
    
        /// <summary>
        /// Reference to the SKU. FixupSKUEmpresa keeps SKUEmpresa.FacturasLineas and IDSKUEmpresa
        /// in step with it.
        /// </summary>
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
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSKUEmpresa(previousValue);
                        OnNavigationPropertyChanged("SKUEmpresa");
                    }
                }
            }
        }
        private SKUEmpresa _sKUEmpresa;
    
        /// <summary>
        /// Reference to the sale unit. FixupUnidadVenta copies its key but updates no collection on
        /// the unit.
        /// </summary>
        [DataMember]
        public Unidad UnidadVenta
        {
            get { return _unidadVenta; }
            set
            {
                if (!ReferenceEquals(_unidadVenta, value))
                {
                    var previousValue = _unidadVenta;
                    _unidadVenta = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUnidadVenta(previousValue);
                        OnNavigationPropertyChanged("UnidadVenta");
                    }
                }
            }
        }
        private Unidad _unidadVenta;
    
        /// <summary>
        /// Many-to-many link to physical units. The getter creates the collection on first use and
        /// attaches FixupUnidadesFisicas, so items added to it are reconciled even if no one ever
        /// assigns the property.
        /// </summary>
        [DataMember]
        public TrackableCollection<UnidadFisica> UnidadesFisicas
        {
            get
            {
                if (_unidadesFisicas == null)
                {
                    _unidadesFisicas = new TrackableCollection<UnidadFisica>();
                    _unidadesFisicas.CollectionChanged += FixupUnidadesFisicas;
                }
                return _unidadesFisicas;
            }
            set
            {
                if (!ReferenceEquals(_unidadesFisicas, value))
                {
                    // The collection can be replaced only while tracking is off or
                    // ManualPropertySet is on. Replacing it otherwise would bypass the per-item
                    // bookkeeping that FixupUnidadesFisicas does on Add and Remove.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler moves from the old collection to the new one, so later edits to
                    // the discarded collection no longer affect this line.
                    if (_unidadesFisicas != null)
                    {
                        _unidadesFisicas.CollectionChanged -= FixupUnidadesFisicas;
                    }
                    _unidadesFisicas = value;
                    if (_unidadesFisicas != null)
                    {
                        _unidadesFisicas.CollectionChanged += FixupUnidadesFisicas;
                    }
                    if (!ChangeTracker.ManualPropertySet) 
                        OnNavigationPropertyChanged("UnidadesFisicas");
                }
            }
        }
        private TrackableCollection<UnidadFisica> _unidadesFisicas;
    
        /// <summary>
        /// Reference to the VAT tax. FixupImpuestoIVA keeps Impuesto.FacturasLineas and
        /// IDImpuestoIVA in step with it.
        /// </summary>
        [DataMember]
        public Impuesto ImpuestoIVA
        {
            get { return _impuestoIVA; }
            set
            {
                if (!ReferenceEquals(_impuestoIVA, value))
                {
                    var previousValue = _impuestoIVA;
                    _impuestoIVA = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupImpuestoIVA(previousValue);
                        OnNavigationPropertyChanged("ImpuestoIVA");
                    }
                }
            }
        }
        private Impuesto _impuestoIVA;
    
        /// <summary>
        /// One-to-many link to applied promotions. Each item's HandleCascadeDelete is subscribed to
        /// this line's tracker, so deleting the line deletes its promotions.
        /// </summary>
        [DataMember]
        public TrackableCollection<PromocionAplicada> PromocionesAplicadas
        {
            get
            {
                if (_promocionesAplicadas == null)
                {
                    _promocionesAplicadas = new TrackableCollection<PromocionAplicada>();
                    _promocionesAplicadas.CollectionChanged += FixupPromocionesAplicadas;
                }
                return _promocionesAplicadas;
            }
            set
            {
                if (!ReferenceEquals(_promocionesAplicadas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_promocionesAplicadas != null)
                    {
                        _promocionesAplicadas.CollectionChanged -= FixupPromocionesAplicadas;
                        // Items in the discarded collection are unsubscribed from this line's
                        // state changes, so they are no longer deleted together with this line.
                        foreach (var item in _promocionesAplicadas)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _promocionesAplicadas = value;
                    if (_promocionesAplicadas != null)
                    {
                        _promocionesAplicadas.CollectionChanged += FixupPromocionesAplicadas;
                        // Items already in the incoming collection are subscribed here because
                        // they were added before FixupPromocionesAplicadas was attached, so no Add
                        // event ran for them.
                        foreach (var item in _promocionesAplicadas)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet) 
                        OnNavigationPropertyChanged("PromocionesAplicadas");
                }
            }
        }
        private TrackableCollection<PromocionAplicada> _promocionesAplicadas;

        #endregion

        #region INotifyPropertyChanged

        #region Events

        /// <summary>
        /// Implemented explicitly, so handlers can only be attached through an
        /// INotifyPropertyChanged reference, which is how binding code sees the object.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        #endregion

        #region Handlers

        /// <summary>
        /// Raised by every scalar setter. Added and Deleted objects keep their state; any other
        /// state becomes Modified, even when ChangeTrackingEnabled is off.
        /// </summary>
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

        /// <summary>
        /// Notifies binding code about a navigation change without touching ObjectState, since the
        /// related foreign-key setter already does that when the key changes.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #endregion

        #region ObjectState

        /// <summary>
        /// This class allows the tracking of changes made to the object. 
        /// It also stores and keeps track of the original values for a mutable object.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first access. HandleObjectStateChanging is attached at
            // once, so deleting the object always clears its navigation properties.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Replacing the tracker moves the state-change subscription to the new instance, so a
            // dropped tracker no longer drives this object's cleanup.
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
        /// On a move to Deleted, every navigation is cleared, which through the fixups takes this
        /// line out of the invoice, SKU, tax and physical-unit collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// When subscribed to another object's tracker, marks this line deleted as soon as that
        /// object moves to Deleted, so the deletion cascades down to the line.
        /// </summary>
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
        /// True only between OnDeserializingMethod and OnDeserializedMethod. While it is true,
        /// foreign-key setters do not clear mismatched references and every Fixup method returns at
        /// once.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Runs before any member is read from the stream, so the setters called by the serializer
        /// skip their reconciliation logic.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after all members are set: reconciliation is switched back on and tracking is
        /// enabled, so edits made after loading are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment and Clear goes through the property's normal path, so the inverse
        /// collections and keys are updated the same way as for a change made by hand.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Factura = null;
            SKUEmpresa = null;
            UnidadVenta = null;
            UnidadesFisicas.Clear();
            ImpuestoIVA = null;
            PromocionesAplicadas.Clear();
        }

        /// <summary>
        /// Moves this line from the previous invoice's Lineas to the new one's, copies the new
        /// invoice's IDDocumento into IDFacura, and records the change of reference.
        /// </summary>
        private void FixupFactura(Factura previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks make the inverse update idempotent, so the line is not added
            // twice or removed when absent, whichever side started the change.
            if (previousValue != null && previousValue.Lineas.Contains(this))
            {
                previousValue.Lineas.Remove(this);
            }
    
            if (Factura != null)
            {
                if (!Factura.Lineas.Contains(this))
                {
                    Factura.Lineas.Add(this);
                }
                // The key is copied from the invoice even when IDDocumento is still 0 for an
                // unsaved invoice; Validate accepts that because the Factura reference is set.
                IDFacura = Factura.IDDocumento;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference returns to the recorded original, the entry is dropped so the
                // tracker no longer reports a change. Example: A to B records A, then B to A
                // removes that record.
                if (ChangeTracker.OriginalValues.ContainsKey("Factura")
                    && (ChangeTracker.OriginalValues["Factura"] == Factura))
                {
                    ChangeTracker.OriginalValues.Remove("Factura");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Factura", previousValue);
                }
                // An untracked invoice attached to a tracked line starts tracking too, so changes
                // made through the whole graph are captured.
                if (Factura != null && !Factura.ChangeTracker.ChangeTrackingEnabled)
                {
                    Factura.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupFactura, using SKUEmpresa.FacturasLineas as the inverse collection
        /// and IDSKUEmpresa as the key.
        /// </summary>
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.FacturasLineas.Contains(this))
            {
                previousValue.FacturasLineas.Remove(this);
            }
    
            if (SKUEmpresa != null)
            {
                if (!SKUEmpresa.FacturasLineas.Contains(this))
                {
                    SKUEmpresa.FacturasLineas.Add(this);
                }
                IDSKUEmpresa = SKUEmpresa.IDSKUEmpresa;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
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

        /// <summary>
        /// The unit keeps no collection of lines here, so only the key is copied and the original
        /// reference recorded. Clearing the reference leaves IDUnidadVenta unchanged.
        /// </summary>
        private void FixupUnidadVenta(Unidad previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (UnidadVenta != null)
            {
                IDUnidadVenta = UnidadVenta.IDUnidad;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnidadVenta")
                    && (ChangeTracker.OriginalValues["UnidadVenta"] == UnidadVenta))
                {
                    ChangeTracker.OriginalValues.Remove("UnidadVenta");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UnidadVenta", previousValue);
                }
                if (UnidadVenta != null && !UnidadVenta.ChangeTracker.ChangeTrackingEnabled)
                {
                    UnidadVenta.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupFactura for the VAT tax. Because the key is nullable, clearing the
        /// reference also sets IDImpuestoIVA to null unless skipKeys is true; the only call in this
        /// class uses the default false.
        /// </summary>
        private void FixupImpuestoIVA(Impuesto previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.FacturasLineas.Contains(this))
            {
                previousValue.FacturasLineas.Remove(this);
            }
    
            if (ImpuestoIVA != null)
            {
                if (!ImpuestoIVA.FacturasLineas.Contains(this))
                {
                    ImpuestoIVA.FacturasLineas.Add(this);
                }
                IDImpuestoIVA = ImpuestoIVA.IDImpuesto;
            }
            else if (!skipKeys)
            {
                IDImpuestoIVA = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ImpuestoIVA")
                    && (ChangeTracker.OriginalValues["ImpuestoIVA"] == ImpuestoIVA))
                {
                    ChangeTracker.OriginalValues.Remove("ImpuestoIVA");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ImpuestoIVA", previousValue);
                }
                if (ImpuestoIVA != null && !ImpuestoIVA.ChangeTracker.ChangeTrackingEnabled)
                {
                    ImpuestoIVA.StartTracking();
                }
            }
        }

        /// <summary>
        /// Keeps the inverse side of the many-to-many link in step. Each added unit gets this line
        /// in its FacturasLineas and starts tracking, and each removed unit loses it. Additions and
        /// removals are recorded in the tracker by item, not as a new collection.
        /// </summary>
        private void FixupUnidadesFisicas(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (UnidadFisica item in e.NewItems)
                {
                    // Checking Contains first keeps the update idempotent if the unit's own
                    // collection handler adds this line back while this runs.
                    if (!item.FacturasLineas.Contains(this))
                    {
                        item.FacturasLineas.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("UnidadesFisicas", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (UnidadFisica item in e.OldItems)
                {
                    if (item.FacturasLineas.Contains(this))
                    {
                        item.FacturasLineas.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("UnidadesFisicas", item);
                    }
                }
            }
        }

        /// <summary>
        /// Each added promotion has this line set as its FacturaLinea and is subscribed for cascade
        /// delete. The subscription happens whether or not tracking is on, so deletion always
        /// cascades to promotions in the collection.
        /// </summary>
        private void FixupPromocionesAplicadas(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (PromocionAplicada item in e.NewItems)
                {
                    item.FacturaLinea = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PromocionesAplicadas", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (PromocionAplicada item in e.OldItems)
                {
                    // A removed promotion that already points at another line is left alone, so
                    // moving it to a new line is not undone by its removal from this one.
                    if (ReferenceEquals(item.FacturaLinea, this))
                    {
                        item.FacturaLinea = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesAplicadas", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion

        /// <summary>
        /// A saved line hashes to its key (ID 5 gives 5), and a line with no positive key uses the
        /// reference hash, so an unsaved line's hash differs from the one it gets once
        /// IDFacturaLinea is set.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
                return (int)ID;
            else
                return base.GetHashCode();
        }

        /// <summary>
        /// Valida la instancia, si no cumple con algún criterio de validación tira una excepción.
        /// </summary>
        public void Validate()
        {
            // The texts are normalised through their setters, so whenever trimming changes a value
            // the change is recorded and the line can become Modified during validation.
            this.Comentario = StringUtils.TrimOrEmpty(this.Comentario);
            this.TextoLinea = StringUtils.TrimOrEmpty(this.TextoLinea);

            // Each required relation passes with either a non-zero key or a loaded reference, so a
            // line pointing at a new, unsaved invoice is valid before that invoice has a key.
            if (this.IDFacura == 0 && this.Factura == null)
                throw new InvalidPropertyValueException(this, "Factura");

            if (this.IDSKUEmpresa == 0 && this.SKUEmpresa == null)
                throw new InvalidPropertyValueException(this, "SKUEmpresa");

            if (this.IDUnidadVenta == 0 && this.UnidadVenta == null)
                throw new InvalidPropertyValueException(this, "UnidadVenta");

            // Only zero is rejected; negative quantities are allowed because they represent return
            // lines.
            if (this.Cantidad == 0)
                throw new InvalidPropertyValueException(this, "Cantidad", this.Cantidad, "[!=0]");

            if (this.Descuento < 0 || this.Descuento > 100)
                throw new InvalidPropertyValueException(this, "Descuento", this.Descuento, "[0..100]");

            // Checked after trimming, so text made only of whitespace fails here.
            if ( String.IsNullOrEmpty(this.TextoLinea))
                throw new InvalidPropertyValueException(this, "TextoLinea");
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }
        
        /// <summary>
        /// <see cref="ISTEntity.IsEntityEqual"/>
        /// </summary>
        public override bool Equals(object obj)
        {
            // Equality is delegated to the IsEntityEqual extension, and GetHashCode separately
            // keys on ID.
            return this.IsEntityEqual(obj);
        }

        public override string ToString()
        {
            // The text shows Cantidad, the line text, the tax-inclusive unit price rounded to four
            // decimals, and a " (n % )" suffix only when Descuento is positive; numbers use the
            // current culture's format.
            return this.Cantidad.ToString() + " x " + this.TextoLinea + "@" + Math.Round(this.PrecioUnitarioImpuestoInc, 4) +
                (this.Descuento > 0 ? " (" + this.Descuento + " % )" : "");
        }

        public decimal ImporteLineaDescIncludios
        {
            get
            {
                // Net line amount after the combined user and promotion discount. Example:
                // ImporteLinea 100 with a combined discount of 10 gives 100 × 0.9 = 90. It needs a
                // non-null Factura, because DescuentoUsuarioYPromoReglas calls into it.
                return ImporteLinea * (1 - DescuentoUsuarioYPromoReglas / 100);
            }
        }
        /// <summary>
        /// Retorna el <see cref="PrecioUnitarioLista"/> mas los impuestos
        /// </summary>
        public decimal PrecioUnitarioListaImpuestoInc
        {
            // Example: a list price of 100 with Impuesto 22 gives 100 × 1.22 = 122.
            get { return PrecioUnitarioLista * (1 + Impuesto / 100); }
        }
        /// <summary>
        /// Retorna el <see cref="PrecioUnitario"/> mas los impuestos
        /// </summary>
        public decimal PrecioUnitarioImpuestoInc
        {
            // The getter adds the tax amount, and the setter divides the tax back out. Example:
            // setting 122 with Impuesto 22 stores PrecioUnitario 122 / 1.22 = 100. Changing
            // Impuesto afterwards changes what the getter returns, because only the pre-tax price
            // is stored.
            get { return (PrecioUnitario + MontoImpuestoUnitario); }
            set { PrecioUnitario = value / (1 + Impuesto / 100); }
        }

        /// <summary>
        /// Retorna el <see cref="PrecioUnitario"/> menos los descuentos del artículo y la factura
        /// </summary>
        public decimal PrecioUnitarioMasDescuentos
        {
            get
            {
                // The line discount and the invoice discount are applied one after the other, not
                // added. Example: 100 with a 10 percent line discount and a 5 percent invoice
                // discount gives 100 × 0.9 × 0.95 = 85.5. It needs a non-null Factura.
                return PrecioUnitario * (1 - Descuento / 100) * (1 - (decimal)Factura.Descuento / 100);
            }
        }

        
        /// <summary>
        /// Retorna el monto del impuesto sobre el <see cref="PrecioUnitario"/>
        /// </summary>
        private decimal MontoImpuestoUnitario
        {
            // Tax on one unit. Example: a PrecioUnitario of 100 with Impuesto 22 gives 22.
            get { return PrecioUnitario * (this.Impuesto / 100); }
        }

        public decimal PrecioLineaImpuestoInc
        {
            // Tax-inclusive amount for the whole quantity, before discounts. Example: 122 per unit
            // × 2 gives 244; a negative Cantidad gives a negative amount.
            get { return (PrecioUnitario + MontoImpuestoUnitario) * (decimal)Cantidad; }
        }
        public decimal ImporteLinea
        {
            // Pre-tax, pre-discount amount: PrecioUnitario times Cantidad, converted from double
            // to decimal.
            get { return (PrecioUnitario) * (decimal)Cantidad; }
        }

        
        #region IInvoiceItem Members

        /// <summary>
        /// Retorna false
        /// </summary>
        public bool IsVale
        {
            // Siempre retorna false dado que los artículos tipo vale son generados automáticamente
            get { return false; }
        }

        /// <summary>
        /// Retorna false
        /// </summary>
        public bool IsValeMedioPago
        {
            // Siempre retorna false dado que los artículos tipo vale son generados automáticamente
            get { return false; }
        }

        /// <summary>
        /// Like the other properties without DataMember in this class, this value is not serialized
        /// and is lost when the line is sent across a service boundary.
        /// </summary>
        public string CodigoGTIN { get; set; }
        /// <summary>
        /// Retorna false
        /// </summary>
        public bool IsValeAutoGenerado
        {
            // Siempre retorna false dado que los artículos tipo vale son generados automáticamente
            get { return false; }
        }

        /// <summary>
        /// Retorna true o false a partir del producto <see cref="Producto.CambiarPrecio"/>
        /// </summary>
        public bool CambiarPrecio
        {
            // Goes through Producto, which returns null when the SKU or its ProductoEmpresa is
            // missing, so a line without a product cannot have its price changed.
            get { return Producto != null && Producto.CambiarPrecio; }
        }

        /// <summary>
        /// Retorna true o false a partir del producto <see cref="Producto.CambiarDescripcion"/>
        /// </summary>
        public bool CambiarDescripcion
        {
            // Walks the same SKU, ProductoEmpresa, Producto chain with a null check at each step,
            // so it returns false whenever any link is missing.
            get { return SKUEmpresa != null && SKUEmpresa.ProductoEmpresa != null && SKUEmpresa.ProductoEmpresa.Producto != null && SKUEmpresa.ProductoEmpresa.Producto.CambiarDescripcion; }
        }

        /// <summary>
        /// Obtiene el Talle del SKU
        /// </summary>
        public string Talle
        {
            // No null checks here: SKUEmpresa and its SKU must be loaded before this is read.
            get { return SKUEmpresa.SKU.Talle.ToStringOrEmpty(); }
        }

        /// <summary>
        /// Símbolo de la moneda de la Factura
        /// </summary>
        public string MonedaSimbolo
        {
            get 
            {
                // Returns an empty string when the invoice or its currency is not loaded, so
                // display code never gets null.
                if (Factura != null && Factura.Moneda != null)
                    return Factura.Moneda.Simbolo;
                else
                    return "";
            }
        }
        /// <summary>
        /// Obtiene el código de barras del Código Interno del SKUEmpresa
        /// </summary>
        public string CodigoSKU
        {
            // The barcode of the SKU's internal code, or an empty string when either is missing;
            // ArticleCode returns this value.
            get { return SKUEmpresa != null && SKUEmpresa.CodigoInterno != null ? SKUEmpresa.CodigoInterno.CodigoBarras : ""; }
        }

        /// <summary>
        /// Nombre del Producto en la tabla productoEmpresa
        /// </summary>
        public string NombreProducto
        {
            get { return SKUEmpresa != null && SKUEmpresa.ProductoEmpresa != null && SKUEmpresa.ProductoEmpresa.Producto != null ? SKUEmpresa.ProductoEmpresa.Producto.Nombre : ""; }
        }

        /// <summary>
        /// Calcula el Impuesto del Total de la Linea
        /// </summary>
        public decimal TotalImpuesto
        {
            // Treats TotalLinea as tax-inclusive and extracts the tax from it. Example: TotalLinea
            // 122 with Impuesto 22 gives 122 − 122 / 1.22 = 22.
            get { return TotalLinea - TotalLinea / (1 + Impuesto / 100); }
        }

        /// <summary>
        /// Combinación del <see cref="Descuento"/> y el <see cref="DescuentoPromoReglas"/>
        /// </summary>
        public decimal DescuentoUsuarioYPromoReglas
        {
            get
            {
                // How the two percentages combine is decided by Factura.MultipicarDescuentos,
                // which makes a loaded Factura a precondition. DescuentoPromoReglas is cast from
                // double to decimal first.
                return Factura.MultipicarDescuentos(Descuento, (decimal)DescuentoPromoReglas);
            }
        }
        #endregion IInvoiceItem member variables

        #region IInvoiceArticle

        /// <summary>
        /// Not serialized and not set anywhere in this class; callers that need it must assign it
        /// themselves.
        /// </summary>
        public string InvoiceArticleID { get; set; }
        public decimal ItemUnitPrice
        {
            // Articles are priced tax-inclusive, so this is PrecioUnitarioImpuestoInc.
            get { return PrecioUnitarioImpuestoInc; }
        }

        public string ArticleCode
        {
            get { return CodigoSKU; }
        }

       
        public string CodigoProducto
        {
            // Returns the product's internal code through the same null-checked chain as
            // NombreProducto, with an empty string when any link is missing.
            get 
            {
                if (SKUEmpresa != null && SKUEmpresa.ProductoEmpresa != null && SKUEmpresa.ProductoEmpresa.Producto != null)
                    return SKUEmpresa.ProductoEmpresa.Producto.CodigoInterno;
                else
                    return "";
            }
        }

        public string CodigoRubroShopping
        {
            // Producto is not checked for null here, so the SKU and its ProductoEmpresa must be
            // loaded; only a null RubroInterfazShopping is turned into an empty string.
            get { return Producto.RubroInterfazShopping == null ? "" : Producto.RubroInterfazShopping.ToString(); }
        }


        public string GetCodigoBarrasAdicionales(int numero)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IRuleBusinessObject Members
        /// <summary>
        /// Name-to-value dictionary built by the two methods below. It is created lazily, is not
        /// serialized, and both methods add to it instead of replacing it.
        /// </summary>
        public Dictionary<string, object> Properties { get; set; }

        /// <summary>
        /// Adds two entries per category, keyed on the category name without spaces. Example: a
        /// category whose NombreWithoutSpaces is "Color" produces "Color_Codigo" and "Color_Valor",
        /// both empty strings when the SKU has no value for it. The indexer overwrites, so calling
        /// again for the same category refreshes the values.
        /// </summary>
        public void SetValorCategoriaPropertiesForRules(CategoriaProducto cat)
        {
            if (Properties == null)
                Properties = new Dictionary<string, object>(10);

            // A null category still leaves Properties created, so callers can rely on a non-null
            // dictionary after any call.
            if (cat == null)
                return;

            if (SKUEmpresa == null)
                throw new ErrorDeProgramacionException("SKUEmpresa = null");

            // With a category given, a missing SKU is treated as a programming error rather than
            // skipped, unlike AddPropiedadesProductoPropertiesForRules.
            var val = SKUEmpresa.GetValorCategoria(cat);
            Properties[cat.NombreWithoutSpaces + "_Codigo"] = val != null ? val.Codigo : "";
            Properties[cat.NombreWithoutSpaces + "_Valor"] = val != null ? val.Valor : "";
        }

        /// <summary>
        /// SKU properties are added before product properties, and an existing key is never
        /// overwritten. A SKU-level value therefore wins over a product-level value whose name
        /// normalises the same, and category entries added earlier stay as they were.
        /// </summary>
        public void AddPropiedadesProductoPropertiesForRules()
        {
            if (SKUEmpresa == null)
                return;
            if (Properties == null)
                Properties = new Dictionary<string, object>(10);
            foreach (var item in SKUEmpresa.Propiedades)
            {
                if (!Properties.ContainsKey(item.Nombre.QuitSpaces_Dots_Dash())) // Las reglas en DB siempre están sin espacios
                    Properties.Add(item.Nombre.QuitSpaces_Dots_Dash(), item.Valor);
            }
            // When SKUEmpresa is present, its ProductoEmpresa must be loaded as well, because it
            // is not checked for null.
            foreach (var item in SKUEmpresa.ProductoEmpresa.Propiedades)
            {
                if (!Properties.ContainsKey(item.Nombre.QuitSpaces_Dots_Dash())) // Las reglas en DB siempre están sin espacios
                    Properties.Add(item.Nombre.QuitSpaces_Dots_Dash(), item.Valor);
            }
        }
        #endregion


        /// <summary>
        /// Retorna true si el valor <see cref="FacturaLinea.TextoLinea"/> ha sido modificado con respecto al valor <see cref="FacturaLinea.TextoLineaOriginal"/>
        /// </summary>
        public bool DescripcionModificada
        {
            // Comparison ignores case and surrounding whitespace, so "Mesa " against "mesa" counts
            // as unmodified. TextoLineaOriginal is a plain property that is not serialized, so
            // whoever loads the line must set it for this to mean anything.
            get { return !StringUtils.EqualsIgnoreCaseTrimmed(TextoLinea, TextoLineaOriginal); }
        }

        public string TextoLineaOriginal { get; set; }

        /// <summary>
        /// Retorna el texto de lotes a partir de una lista de <see cref="LoteCantidad"/>
        /// </summary>
        public static string GetTextoLoteFromListAsString(List<LoteCantidad> LoteCantidad)
        {
            // Each lot becomes "cantidad L: lote | ", and the last two characters are then cut
            // off. Example: lots (3, "A1") and (2, "B") give "3 L: A1 | 2 L: B " with one trailing
            // space. A null or empty list gives an empty string.
            string textolote = "";
            if (LoteCantidad != null && LoteCantidad.Count > 0)
            {
                foreach (var item in LoteCantidad)
                {
                    textolote += string.Format("{0} L: {1} | ", item.Cantidad, item.Lote.Trim());
                }
                if (!textolote.IsNullOrWhiteSpace())
                    textolote = textolote.Remove(textolote.Count() - 2);
            }
            return textolote;
        }

        /// <summary>
        /// Actualiza el valor <see cref="TextoLote"/> con la información de la lista de lotes
        /// </summary>
        public void SetTextoLoteFromList(List<LoteCantidad> LoteCantidad)
        {
            // The setter already notifies when the text changes; the extra call raises the
            // notification and marks the line Modified even when the text is the same.
            TextoLote = GetTextoLoteFromListAsString(LoteCantidad);
            OnPropertyChanged("TextoLote");
        }

        public string TextoLote_LoteCantidad { get { return null; } }

        /// <summary>
        /// The null-conditional operators cover only ProductoEmpresa and its Impuesto, giving null
        /// when either is missing; SKUEmpresa itself must be loaded.
        /// </summary>
        public string CodigoImpuesto { get { return this.SKUEmpresa.ProductoEmpresa?.Impuesto?.Codigo; } }

        /// <summary>
        /// Retorna una lista de <see cref="LoteCantidad"/> a partir del string TextoLote
        /// </summary>
        public static List<LoteCantidad> GetTextoLoteAsList(string TextoLote)
        {
            // Reverses GetTextoLoteFromListAsString. Example: "3 L: A1 | 2 L: B" gives (3, "A1")
            // and (2, "B"). Blank input returns null. Pieces that do not split into exactly two
            // parts are skipped. Any parse failure, such as a fractional quantity, makes the whole
            // result null through the catch.
            try
            {
                List<LoteCantidad> lst = null;
                if (TextoLote.IsNullOrWhiteSpace())
                    return lst;
                var lotes = TextoLote.Split(new string[] { " | " }, StringSplitOptions.None);
                // Split always returns at least one element, so for any non-blank input the list
                // is created and an empty list means no piece matched the format.
                if (lotes != null && lotes.Count() > 0)
                    lst = new List<LoteCantidad>();
                for (int i = 0; i < lotes.Count(); i++)
                {
                    LoteCantidad lc = new LoteCantidad();
                    var partes = lotes[i].Split(new string[] { " L: " }, StringSplitOptions.None);
                    if (partes != null && partes.Count() == 2)
                    {
                        lc.Cantidad = int.Parse(partes[0]);
                        lc.Lote = partes[1];
                        lst.Add(lc);
                    }
                }
                return lst;
            }
            catch { return null; }
        }

        /// <summary>
        /// Elimina todas las promociones del tipo <see cref="TipoPromocionComision"/>
        /// </summary>
        /// <param name="tipoPromocionComision"></param>
        public void RemoveAllPromociones(TipoPromocionComision tipoPromocionComision)
        {
            // The matches are copied with ToList before removal, because removing while
            // enumerating the live collection would invalidate the enumerator. Each Remove runs
            // FixupPromocionesAplicadas, which detaches the promotion, records the removal and
            // ends its cascade-delete subscription.
            foreach (var item in PromocionesAplicadas.Where(x => x.GetTipoPromocionComision() == tipoPromocionComision).ToList())
            {
                PromocionesAplicadas.Remove(item);
            }
        }

        public int Index { get; set; }

        #region IFacturaLinea

        /// <summary>
        /// Returns the same instance, so code holding the line through an interface can get the
        /// concrete entity.
        /// </summary>
        public FacturaLinea Self { get { return this; } }
        /// <summary>
        /// Updated only when SetPrecioUnitario actually changes PrecioUnitario, so it holds the
        /// last price applied automatically or by force.
        /// </summary>
        public decimal PrecioOriginalTemp { get; set; }
        /// <summary>
        /// Establece el <see cref="PrecioUnitario"/> se hace la distincion entre si la linea tiene <see cref="PrecioManual"/>
        /// </summary>
        /// <param name="precio">Precio</param>
        /// <param name="changeIfPrecioManual">Flag para cambiar el <see cref="PrecioUnitario"/> en caso de ser <see cref="PrecioManual"/></param>
        public void SetPrecioUnitario(decimal precio, bool changeIfPrecioManual = false)
        {
            // The list price is always updated. The selling price follows it only for lines not
            // priced by hand, or when the caller forces it. Example: with PrecioManual true and
            // the default flag, a new price of 120 changes PrecioUnitarioLista to 120 and leaves
            // PrecioUnitario as it was.
            this.PrecioUnitarioLista = precio;
            if (changeIfPrecioManual || !this.PrecioManual)
            {
                this.PrecioUnitario = precio;
                PrecioOriginalTemp = precio;
            }
        }

        #endregion IFacturaLinea

        /// <summary>
        /// Constructor.
        /// </summary>
        public FacturaLinea()
        {
            // Assigned through the setter, so the tracker is created and the original value
            // recorded during construction. A value of 1 is neutral, which keeps IsPromocion false
            // until a promotion raises it.
            FactorPuntosGeneradosPromociones = 1;
            // DataContractSerializer does not run constructors, so on a deserialized line this
            // list exists only if something else assigns it.
            AutorizacionesPendientes = new List<Autorizacion>();
        }


        public List<Autorizacion> AutorizacionesPendientes { get; set; }
        public decimal DescuentoAutorizado { get; set; }

        public bool IsPromocion
        {
            // Example: DescuentoPromoReglas 0 with FactorPuntosGeneradosPromociones 2 counts as a
            // promotion; 0 and 1 do not.
            get { return this.DescuentoPromoReglas > 0 || this.FactorPuntosGeneradosPromociones > 1; }
        }
        /// <summary>
        /// Flag que indica si la linea ha sido spliteada manualmente
        /// </summary>
        public bool ManuallySplitted { get; set; }
        /// <summary>
        /// Retorna true si la cantidad es menor a cero
        /// </summary>
        public bool IsReturnItem { get { return this.Cantidad < 0; } }
        /// <summary>
        /// Propiedad usada por el binding del grid de la linea, cambia <see cref="Cantidad"/> entre 1 y -1
        /// </summary>
        public bool ReturnItemAux { get { return this.IsReturnItem; } set { if (value) { this.Cantidad = -1; } else { this.Cantidad = 1; } } }
        /// <summary>
        /// Cantidad de lineas internas que conforman este articulo, por defecto lleva 1
        /// </summary>
        public int CantLineasInternas { get { return 1; } }
        /// <summary>
        /// Url de la imagen del producto
        /// </summary>
        public string ImgURL { get; set; }
        /// <summary>
        /// La imagen principal del producto
        /// </summary>

        public Imagen ImagenPrincipal { get; set; }
        /// <summary>
        /// Retorna el <see cref="Producto"/> a través de <see cref="SKUEmpresa.ProductoEmpresa.Producto"/>
        /// </summary>
        public Producto Producto
        {
            get
            {
                // Returns null instead of throwing when the SKU or its ProductoEmpresa is not
                // loaded; CambiarPrecio depends on this, while CodigoRubroShopping uses the result
                // without checking it.
                return SKUEmpresa == null || SKUEmpresa.ProductoEmpresa == null ? null : SKUEmpresa.ProductoEmpresa.Producto;
            }
        }
    }
}

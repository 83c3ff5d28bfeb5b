/*
 * Models one line of a FacturaCompra document as a self-tracking entity: quantity, three
 * discounts, prices, text and audit fields, plus links to its FacturaCompra, SKUEmpresa and Unidad
 * held both as foreign-key IDs and as navigation references. Each scalar setter ignores equal
 * values, records the old value in the ObjectChangeTracker and raises PropertyChanged, which turns
 * an Unchanged entity into Modified. Assigning a navigation reference runs a fixup that copies the
 * related key into the matching ID and, for the invoice, keeps its Lineas collection in step.
 * Assigning an ID that no longer matches the loaded reference drops that reference instead. While
 * deserializing, these fixups are suspended; afterwards change tracking is switched on, and
 * Validate normalizes text and the combined discount before enforcing required links and value
 * ranges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using Brilania.PromocionesCommons.Interfaces;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the serializer keep object identity, so the line ↔ FacturaCompra
    /// cycle (the line sits in the invoice's Lineas and points back to it) round-trips without
    /// infinite recursion. The KnownType entries let DataContractSerializer accept the three
    /// navigation types.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(FacturaCompra))]
    [KnownType(typeof(SKUEmpresa))]
    [KnownType(typeof(Unidad))]
    public class FacturaCompraLinea: ISTEntity, IInvoiceArticle, IFacturaLinea, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        /// <summary>
        /// Normalizes first, then throws InvalidPropertyValueException at the first rule that
        /// fails. The normalizing assignments go through the tracked setters, so if they change a
        /// value, an Unchanged line becomes Modified just by being validated.
        /// </summary>
        public void Validate()
        {
            Comentario = StringUtils.TrimOrEmpty(Comentario);
            TextoLinea = StringUtils.TrimOrEmpty(TextoLinea);
            // The combined percentage is recomputed from the three discounts before those are
            // range-checked, so PtajeTotalDto is overwritten even when a later check throws. The
            // explicit double-to-decimal casts throw OverflowException for NaN, infinity or values
            // beyond decimal's range.
            PtajeTotalDto = (Double) Factura.MultipicarDescuentos((decimal) Descuento1,
                                                                  (decimal) Descuento2,
                                                                  (decimal) Descuento3);

            // A link counts as present when either the ID is nonzero or the navigation object is
            // set. This lets a new line point at an unsaved invoice whose key is still 0.
            if (IDFacturaCompra == 0 && FacturaCompra == null)
            {
                throw new InvalidPropertyValueException(this, "Factura");
            }

            if (IDSKUEmpresa == 0 && SKUEmpresa == null)
            {
                throw new InvalidPropertyValueException(this, "SKUEmpresa");
            }

            if (IDUnidadVenta == 0 && Unidad == null)
            {
                throw new InvalidPropertyValueException(this, "UnidadVenta");
            }

            // Only exactly zero is rejected. Negative quantities pass, and IsReturnItem reports
            // them as returns.
            if (Cantidad == 0)
            {
                throw new InvalidPropertyValueException(this, "Cantidad", Cantidad, "[!=0]");
            }

            // Each discount must lie in 0..100 inclusive. All three report under the name
            // "Descuento" together with the offending value, e.g. Descuento2 = 120 fails here
            // carrying 120.
            if (Descuento1 < 0 || Descuento1 > 100)
            {
                throw new InvalidPropertyValueException(this, "Descuento", Descuento1, "[0..100]");
            }
            if (Descuento2 < 0 || Descuento2 > 100)
            {
                throw new InvalidPropertyValueException(this, "Descuento", Descuento2, "[0..100]");
            }
            if (Descuento3 < 0 || Descuento3 > 100)
            {
                throw new InvalidPropertyValueException(this, "Descuento", Descuento3, "[0..100]");
            }

            // Runs after TextoLinea was normalized at the top, so the value tested is the
            // normalized one, not what the caller assigned.
            if (string.IsNullOrEmpty(TextoLinea))
            {
                throw new InvalidPropertyValueException(this, "TextoLinea");
            }
        }

        /// <summary>
        /// Declares no unique keys by returning null rather than an empty list, so callers must
        /// handle null.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        /// <summary>
        /// Dereferences FacturaCompra with no null check. The invoice navigation must be loaded; a
        /// line that only has IDFacturaCompra set throws NullReferenceException here.
        /// </summary>
        public string MonedaSimbolo
        {
            get
            {
                return FacturaCompra.MonedaSimbolo;
            }
        }
        #region IInvoiceArticle
        /// <summary>
        /// Plain auto-property without DataMember, so it is neither serialized nor change-tracked;
        /// the same holds for CodigoGTIN and IDSKUProductoTMP.
        /// </summary>
        public string InvoiceArticleID { get; set; }

        /// <summary>
        /// Exposes the SKU key as the article code, e.g. IDSKUEmpresa 1234 yields "1234".
        /// </summary>
        public string ArticleCode
        {
            get
            {
                return IDSKUEmpresa.ToString();
            }
        }
        public decimal ItemUnitPrice
        {
            get { return PrecioUnitario; }
        }

        /// <summary>
        /// A negative quantity marks a return, e.g. Cantidad -2 gives true; Validate never lets 0
        /// through.
        /// </summary>
        public bool IsReturnItem
        {
            get { return Cantidad < 0; }
        }

        public decimal PrecioUnitarioImpuestoInc
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public decimal Descuento
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public double DescuentoPromoReglas
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public decimal DescuentoUsuarioYPromoReglas
        {
            get { throw new NotImplementedException(); }
        }

        public decimal PrecioLineaImpuestoInc
        {
            get { throw new NotImplementedException(); }
        }

        public decimal ImporteLinea
        {
            get { throw new NotImplementedException(); }
        }


        public decimal ImporteLineaDescIncludios
        {
            get { throw new NotImplementedException(); }
        }

        public decimal TotalImpuesto
        {
            get { throw new NotImplementedException(); }
        }

        public long? IDFacturaOrigenVenta
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public int Index
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string CodigoSKU
        {
            get { throw new NotImplementedException(); }
        }

        public string CodigoProducto
        {
            get { throw new NotImplementedException(); }
        }

        public string CodigoGTIN { get; set; }

        public string NombreProducto
        {
            get { throw new NotImplementedException(); }
        }

        public string Talle
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// This and the next two properties are constant false for every purchase line.
        /// </summary>
        public bool IsVale
        {
            get { return false; }
        }

        public bool IsValeAutoGenerado
        {
            get { return false; }
        }

        public bool IsValeMedioPago
        {
            get { return false; }
        }

        public bool CambiarPrecio
        {
            get { throw new NotImplementedException(); }
        }

        public bool CambiarDescripcion
        {
            get { throw new NotImplementedException(); }
        }

        public double FactorPuntosGeneradosPromociones
        {
            get
            {
                throw new NotImplementedException();
            }
        }
        public long IDSKUProductoTMP { get; set; }

        public string CodigoImpuesto
        {
            get { throw new NotImplementedException(); }
        }

        public string CodigoRubroShopping
        {
            get { throw new NotImplementedException(); }
        }

        public string GetCodigoBarrasAdicionales(int numero)
        {
            throw new NotImplementedException();
        }


        #endregion

        #region Identity

        /// <summary>
        /// Read-only view of the key field, used by the generic identity members below.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDFacturaCompraLinea; }
        }

        /// <summary>
        /// Both this and IDPropertyName return the key property's name, letting generic code reach
        /// the key by name either statically or through an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDFacturaCompraLinea"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDFacturaCompraLinea"; }
        }

        /// <summary>
        /// True in both forms: the key is the single column IDFacturaCompraLinea.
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

        #endregion

        #region Primitive Properties

        /// <summary>
        /// The key setter keeps the key stable once the entity is tracked and persisted.
        /// </summary>
        [DataMember]
        public long IDFacturaCompraLinea
        {
            get { return _iDFacturaCompraLinea; }
            set
            {
                // Assigning the same key returns before the guard below, so it never throws.
                if (_iDFacturaCompraLinea == value)
                {
                    return;
                }
                // A key change is allowed only while tracking is off or the entity is still Added;
                // otherwise InvalidOperationException. Unlike the other setters, no original value
                // is recorded.
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                {
                    throw new InvalidOperationException("The property 'IDFacturaCompraLinea' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                }
                _iDFacturaCompraLinea = value;
                OnPropertyChanged("IDFacturaCompraLinea");
            }
        }
        private long _iDFacturaCompraLinea;

        /// <summary>
        /// Keeps the ID and the FacturaCompra reference consistent.
        /// </summary>
        [DataMember]
        public long IDFacturaCompra
        {
            get { return _iDFacturaCompra; }
            set
            {
                if (_iDFacturaCompra == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("IDFacturaCompra", _iDFacturaCompra);
                // If the loaded invoice's IDDocumento differs from the new ID, the reference is
                // cleared, and its fixup removes this line from that invoice's Lineas. This is
                // skipped during deserialization because members can arrive in any order, and a
                // temporary mismatch there must not discard the reference.
                if (!IsDeserializing && FacturaCompra != null && FacturaCompra.IDDocumento != value)
                {
                    FacturaCompra = null;
                }
                _iDFacturaCompra = value;
                OnPropertyChanged("IDFacturaCompra");
            }
        }
        private long _iDFacturaCompra;

        /// <summary>
        /// Same consistency rule as IDFacturaCompra, comparing against SKUEmpresa.IDSKUEmpresa.
        /// </summary>
        [DataMember]
        public long IDSKUEmpresa
        {
            get { return _iDSKUEmpresa; }
            set
            {
                if (_iDSKUEmpresa == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("IDSKUEmpresa", _iDSKUEmpresa);
                if (!IsDeserializing && SKUEmpresa != null && SKUEmpresa.IDSKUEmpresa != value)
                {
                    SKUEmpresa = null;
                }
                _iDSKUEmpresa = value;
                OnPropertyChanged("IDSKUEmpresa");
            }
        }
        private long _iDSKUEmpresa;

        /// <summary>
        /// Compared with exact double equality; any difference, however small, is recorded as a
        /// change.
        /// </summary>
        [DataMember]
        public double Cantidad
        {
            get { return _cantidad; }
            set
            {
                if (_cantidad == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("Cantidad", _cantidad);
                _cantidad = value;
                OnPropertyChanged("Cantidad");
            }
        }
        private double _cantidad;

        [DataMember]
        public double Descuento1
        {
            get { return _descuento1; }
            set
            {
                if (_descuento1 == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("Descuento1", _descuento1);
                _descuento1 = value;
                OnPropertyChanged("Descuento1");
            }
        }
        private double _descuento1;

        [DataMember]
        public double Descuento2
        {
            get { return _descuento2; }
            set
            {
                if (_descuento2 == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("Descuento2", _descuento2);
                _descuento2 = value;
                OnPropertyChanged("Descuento2");
            }
        }
        private double _descuento2;

        [DataMember]
        public double Descuento3
        {
            get { return _descuento3; }
            set
            {
                if (_descuento3 == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("Descuento3", _descuento3);
                _descuento3 = value;
                OnPropertyChanged("Descuento3");
            }
        }
        private double _descuento3;

        /// <summary>
        /// Validate overwrites this from Descuento1–3, so a value assigned directly lasts only
        /// until the next validation.
        /// </summary>
        [DataMember]
        public double PtajeTotalDto
        {
            get { return _ptajeTotalDto; }
            set
            {
                if (_ptajeTotalDto == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("PtajeTotalDto", _ptajeTotalDto);
                _ptajeTotalDto = value;
                OnPropertyChanged("PtajeTotalDto");
            }
        }
        private double _ptajeTotalDto;

        [DataMember]
        public decimal PrecioUnitarioLista
        {
            get { return _precioUnitarioLista; }
            set
            {
                if (_precioUnitarioLista == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("PrecioUnitarioLista", _precioUnitarioLista);
                _precioUnitarioLista = value;
                OnPropertyChanged("PrecioUnitarioLista");
            }
        }
        private decimal _precioUnitarioLista;

        [DataMember]
        public decimal PrecioUnitario
        {
            get { return _precioUnitario; }
            set
            {
                if (_precioUnitario == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("PrecioUnitario", _precioUnitario);
                _precioUnitario = value;
                OnPropertyChanged("PrecioUnitario");
            }
        }
        private decimal _precioUnitario;

        [DataMember]
        public decimal Impuesto
        {
            get { return _impuesto; }
            set
            {
                if (_impuesto == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("Impuesto", _impuesto);
                _impuesto = value;
                OnPropertyChanged("Impuesto");
            }
        }
        private decimal _impuesto;

        /// <summary>
        /// String == compares content, so re-assigning equal text neither records an original value
        /// nor marks the entity Modified.
        /// </summary>
        [DataMember]
        public string Comentario
        {
            get { return _comentario; }
            set
            {
                if (_comentario == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("Comentario", _comentario);
                _comentario = value;
                OnPropertyChanged("Comentario");
            }
        }
        private string _comentario;

        [DataMember]
        public string TextoLinea
        {
            get { return _textoLinea; }
            set
            {
                if (_textoLinea == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("TextoLinea", _textoLinea);
                _textoLinea = value;
                OnPropertyChanged("TextoLinea");
            }
        }
        private string _textoLinea;

        [DataMember]
        public string CodigoEscaneado
        {
            get { return _codigoEscaneado; }
            set
            {
                if (_codigoEscaneado == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("CodigoEscaneado", _codigoEscaneado);
                _codigoEscaneado = value;
                OnPropertyChanged("CodigoEscaneado");
            }
        }
        private string _codigoEscaneado;

        [DataMember]
        public decimal TotalLinea
        {
            get { return _totalLinea; }
            set
            {
                if (_totalLinea == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("TotalLinea", _totalLinea);
                _totalLinea = value;
                OnPropertyChanged("TotalLinea");
            }
        }
        private decimal _totalLinea;

        /// <summary>
        /// Clears Unidad when its IDUnidad no longer matches, mirroring the other foreign-key
        /// setters.
        /// </summary>
        [DataMember]
        public long IDUnidadVenta
        {
            get { return _iDUnidadVenta; }
            set
            {
                if (_iDUnidadVenta == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("IDUnidadVenta", _iDUnidadVenta);
                if (!IsDeserializing && Unidad != null && Unidad.IDUnidad != value)
                {
                    Unidad = null;
                }
                _iDUnidadVenta = value;
                OnPropertyChanged("IDUnidadVenta");
            }
        }
        private long _iDUnidadVenta;

        [DataMember]
        public bool PrecioManual
        {
            get { return _precioManual; }
            set
            {
                if (_precioManual == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("PrecioManual", _precioManual);
                _precioManual = value;
                OnPropertyChanged("PrecioManual");
            }
        }
        private bool _precioManual;

        [DataMember]
        public string TextoLote
        {
            get { return _textoLote; }
            set
            {
                if (_textoLote == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("TextoLote", _textoLote);
                _textoLote = value;
                OnPropertyChanged("TextoLote");
            }
        }
        private string _textoLote;

        [DataMember]
        public string NroOrdenCompra
        {
            get { return _nroOrdenCompra; }
            set
            {
                if (_nroOrdenCompra == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("NroOrdenCompra", _nroOrdenCompra);
                _nroOrdenCompra = value;
                OnPropertyChanged("NroOrdenCompra");
            }
        }
        private string _nroOrdenCompra;

        /// <summary>
        /// Lifted nullable equality treats null == null as equal, so assigning null twice is a
        /// no-op.
        /// </summary>
        [DataMember]
        public bool? AlertaPrecioEnviada
        {
            get { return _alertaPrecioEnviada; }
            set
            {
                if (_alertaPrecioEnviada == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("AlertaPrecioEnviada", _alertaPrecioEnviada);
                _alertaPrecioEnviada = value;
                OnPropertyChanged("AlertaPrecioEnviada");
            }
        }
        private bool? _alertaPrecioEnviada;

        [DataMember]
        public long UsrCreacion
        {
            get { return _usrCreacion; }
            set
            {
                if (_usrCreacion == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion);
                _usrCreacion = value;
                OnPropertyChanged("UsrCreacion");
            }
        }
        private long _usrCreacion;

        [DataMember]
        public DateTime FechaCreacion
        {
            get { return _fechaCreacion; }
            set
            {
                if (_fechaCreacion == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion);
                _fechaCreacion = value;
                OnPropertyChanged("FechaCreacion");
            }
        }
        private DateTime _fechaCreacion;

        [DataMember]
        public long? UsrModificacion
        {
            get { return _usrModificacion; }
            set
            {
                if (_usrModificacion == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
                _usrModificacion = value;
                OnPropertyChanged("UsrModificacion");
            }
        }
        private long? _usrModificacion;

        [DataMember]
        public DateTime? FechaModificacion
        {
            get { return _fechaModificacion; }
            set
            {
                if (_fechaModificacion == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion);
                _fechaModificacion = value;
                OnPropertyChanged("FechaModificacion");
            }
        }
        private DateTime? _fechaModificacion;

        /// <summary>
        /// Arrays are compared by reference: a new array with identical bytes still records an
        /// original value and marks the entity Modified.
        /// </summary>
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                if (_rowVersion == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                _rowVersion = value;
                OnPropertyChanged("RowVersion");
            }
        }
        private byte[] _rowVersion;

        /// <summary>
        /// Nullable comparison as in AlertaPrecioEnviada; Dato1–Dato6 follow the same pattern as
        /// the other scalars.
        /// </summary>
        [DataMember]
        public double? Dato1
        {
            get { return _dato1; }
            set
            {
                if (_dato1 == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("Dato1", _dato1);
                _dato1 = value;
                OnPropertyChanged("Dato1");
            }
        }
        private double? _dato1;

        [DataMember]
        public double? Dato2
        {
            get { return _dato2; }
            set
            {
                if (_dato2 == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("Dato2", _dato2);
                _dato2 = value;
                OnPropertyChanged("Dato2");
            }
        }
        private double? _dato2;

        [DataMember]
        public double? Dato3
        {
            get { return _dato3; }
            set
            {
                if (_dato3 == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("Dato3", _dato3);
                _dato3 = value;
                OnPropertyChanged("Dato3");
            }
        }
        private double? _dato3;

        [DataMember]
        public string Dato4
        {
            get { return _dato4; }
            set
            {
                if (_dato4 == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("Dato4", _dato4);
                _dato4 = value;
                OnPropertyChanged("Dato4");
            }
        }
        private string _dato4;

        [DataMember]
        public string Dato5
        {
            get { return _dato5; }
            set
            {
                if (_dato5 == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("Dato5", _dato5);
                _dato5 = value;
                OnPropertyChanged("Dato5");
            }
        }
        private string _dato5;

        [DataMember]
        public string Dato6
        {
            get { return _dato6; }
            set
            {
                if (_dato6 == value)
                {
                    return;
                }
                ChangeTracker.RecordOriginalValue("Dato6", _dato6);
                _dato6 = value;
                OnPropertyChanged("Dato6");
            }
        }
        private string _dato6;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Navigation setters compare by reference identity.
        /// </summary>
        [DataMember]
        public FacturaCompra FacturaCompra
        {
            get { return _facturaCompra; }
            set
            {
                if (ReferenceEquals(_facturaCompra, value))
                {
                    return;
                }
                // With ManualPropertySet on, only the field is stored: no previous value is
                // captured, there is no key copy or Lineas sync, and no event is raised.
                bool fixup = !ChangeTracker.ManualPropertySet;
                FacturaCompra previousValue = fixup ? _facturaCompra : null;
                _facturaCompra = value;
                if (fixup)
                {
                    FixupFacturaCompra(previousValue);
                    OnNavigationPropertyChanged("FacturaCompra");
                }
            }
        }
        private FacturaCompra _facturaCompra;

        [DataMember]
        public SKUEmpresa SKUEmpresa
        {
            get { return _sKUEmpresa; }
            set
            {
                if (ReferenceEquals(_sKUEmpresa, value))
                {
                    return;
                }
                bool fixup = !ChangeTracker.ManualPropertySet;
                SKUEmpresa previousValue = fixup ? _sKUEmpresa : null;
                _sKUEmpresa = value;
                if (fixup)
                {
                    FixupSKUEmpresa(previousValue);
                    OnNavigationPropertyChanged("SKUEmpresa");
                }
            }
        }
        private SKUEmpresa _sKUEmpresa;

        [DataMember]
        public Unidad Unidad
        {
            get { return _unidad; }
            set
            {
                if (ReferenceEquals(_unidad, value))
                {
                    return;
                }
                bool fixup = !ChangeTracker.ManualPropertySet;
                Unidad previousValue = fixup ? _unidad : null;
                _unidad = value;
                if (fixup)
                {
                    FixupUnidad(previousValue);
                    OnNavigationPropertyChanged("Unidad");
                }
            }
        }
        private Unidad _unidad;

        #endregion

        #region ChangeTracking

        /// <summary>
        /// Unchanged becomes Modified. Added and Deleted are left alone, so a new line is still
        /// inserted and a deleted one still deleted. Only scalar setters call this.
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
        /// Navigation changes only notify listeners. The state change comes from the foreign-key
        /// setter the fixup calls, and only when the key actually differs.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit interface implementation: subscribers must go through INotifyPropertyChanged to
        /// attach.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Created lazily on first access. Since every setter reads it, any assignment creates a
        /// tracker and hooks HandleObjectStateChanging.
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
            // Moves the state-change subscription from the old tracker to the new one, so only the
            // current tracker can trigger ClearNavigationProperties.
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
        /// On transition to Deleted, drops all references. The invoice fixup then removes this line
        /// from its FacturaCompra's Lineas.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// When attached to another entity's ObjectStateChanging, that entity moving to Deleted
        /// marks this line deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True between OnDeserializing and OnDeserialized; suspends fixups and the reference
        /// clearing in the ID setters.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Tracking is enabled for every deserialized line. From then on, key changes are refused
        /// unless the state is Added.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each assignment runs its fixup. The scalar IDs keep their values, because fixups copy
        /// IDs only from non-null references.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            FacturaCompra = null;
            SKUEmpresa = null;
            Unidad = null;
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// Keeps both sides of the invoice relation and the change tracker consistent after
        /// FacturaCompra changes.
        /// </summary>
        private void FixupFacturaCompra(FacturaCompra previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Removing from the old invoice before adding to the new one moves the line across: it
            // ends up in the new Lineas and out of the old one.
            if (previousValue != null && previousValue.Lineas.Contains(this))
            {
                previousValue.Lineas.Remove(this);
            }

            if (FacturaCompra != null)
            {
                // The Contains check prevents the same line appearing twice in Lineas when the
                // reference is set again.
                if (!FacturaCompra.Lineas.Contains(this))
                {
                    FacturaCompra.Lineas.Add(this);
                }

                // Copies the invoice key. The ID setter then sees a matching reference, so it does
                // not clear FacturaCompra and the fixup does not recurse.
                IDFacturaCompra = FacturaCompra.IDDocumento;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the originally recorded invoice removes the entry, so the relation
                // no longer counts as changed; otherwise the previous value is recorded. Example:
                // A→B records A; B→A finds A and removes it. The == here is reference comparison
                // on object.
                if (ChangeTracker.OriginalValues.ContainsKey("FacturaCompra")
                    && (ChangeTracker.OriginalValues["FacturaCompra"] == FacturaCompra))
                {
                    ChangeTracker.OriginalValues.Remove("FacturaCompra");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FacturaCompra", previousValue);
                }
                // Starts tracking on the related invoice so its own later changes are recorded as
                // well.
                if (FacturaCompra != null && !FacturaCompra.ChangeTracker.ChangeTrackingEnabled)
                {
                    FacturaCompra.StartTracking();
                }
            }
        }

        /// <summary>
        /// Unlike the invoice fixup, no collection on the SKUEmpresa side is updated. Setting null
        /// leaves IDSKUEmpresa unchanged.
        /// </summary>
        private void FixupSKUEmpresa(SKUEmpresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (SKUEmpresa != null)
            {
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
        /// Copies Unidad.IDUnidad into IDUnidadVenta; original-value bookkeeping matches the
        /// invoice fixup.
        /// </summary>
        private void FixupUnidad(Unidad previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Unidad != null)
            {
                IDUnidadVenta = Unidad.IDUnidad;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Unidad")
                    && (ChangeTracker.OriginalValues["Unidad"] == Unidad))
                {
                    ChangeTracker.OriginalValues.Remove("Unidad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Unidad", previousValue);
                }
                if (Unidad != null && !Unidad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Unidad.StartTracking();
                }
            }
        }

        #endregion

        /// <summary>
        /// Persisted lines (ID &gt; 0) hash by key, so separate instances with the same ID share a
        /// hash code. Unsaved lines with ID 0 fall back to the reference-based hash.
        /// </summary>
        public override int GetHashCode()
        {
            return ID > 0 ? (int) ID : base.GetHashCode();
        }
    }
}

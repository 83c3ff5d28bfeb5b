/*
 * Models one installment of a purchase invoice as a self-tracking entity. It holds the installment
 * number and total, amount, amount paid, due and settled dates, an imputation branch, audit
 * fields, a row version, six generic data slots, and the payment receipts linked to it. Every
 * scalar setter records its previous value in the ObjectChangeTracker and raises PropertyChanged,
 * which also moves the entity to Modified. Navigation setters call fixup methods that keep foreign
 * keys, the parent invoice's Vencimientos collection and the receipts' back references in step.
 * During DataContract deserialization all fixups are skipped, and tracking is switched on once
 * deserialization ends. Validate checks the installment before saving and may set FechaSaldado as
 * a side effect.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true keeps object identity across the invoice–installment–receipt graph, so
    /// shared and cyclic references serialize once instead of looping or duplicating.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(FacturaCompra))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(ReciboVencimientoPago))]
    public class FacturaCompraVencimiento: ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
		/// <summary>
		/// Throws InvalidPropertyValueException on the first broken rule, in this order: invoice,
		/// installment number, paid amount too high, paid amount negative. If every check passes,
		/// it may set FechaSaldado, so a call can change the entity and mark it Modified.
		/// </summary>
		public void Validate()
		{
			// Either the foreign key or the navigation object is enough, so a new installment
			// attached to an unsaved invoice (IDFacturaCompra still 0) passes.
			if ( this.IDFacturaCompra == 0 && this.FacturaCompra == null )
			{
				throw new InvalidPropertyValueException( this, "Factura" );
			}
			// Equal values pass: Cuota 3 of TotalCuotas 3 is valid, while Cuota 4 of 3 throws.
			// Neither value is checked for zero or negatives.
			if ( this.Cuota > this.TotalCuotas )
			{
				throw new InvalidPropertyValueException( this , "Cuota", this.Cuota, StringUtils.FormatString("< Total Cuotas: {0}", this.TotalCuotas) );
			}
			// With Monto 1000 and MontoPago 1000.01 this throws. The expected-value text is
			// formatted as currency.
			if ( this.MontoPago > this.Monto )
			{
				throw new InvalidPropertyValueException( this , "MontoPago", this.MontoPago, StringUtils.FormatString( "<= Monto: {0:C2}", this.Monto) );
			}
			if ( this.MontoPago < 0 )
			{
				throw new InvalidPropertyValueException( this , "MontoPago", this.MontoPago, ">= 0" );
			}
			// Fully paid with no settled date gets today's date, e.g. Monto 500 and MontoPago 500.
			// An existing FechaSaldado is kept, and the method never clears it when the
			// installment is later only partly paid.
			if( this.MontoPago == this.Monto && !this.FechaSaldado.HasValue )
			{
				this.FechaSaldado = DateTime.Today;
			}
		}

		/// <summary>
		/// Returns an empty list, so no unique constraints beyond the key are reported for this
		/// entity.
		/// </summary>
		public List<UniqueConstraint> GetUniqueKeyProperties()
		{
			return GetUniqueKeyPropertiesImpl();
		}

		private List<UniqueConstraint> GetUniqueKeyPropertiesImpl()
		{
			List<UniqueConstraint> l = new List<UniqueConstraint>();
			return l;
		}

		/// <summary>
		/// Remaining balance, derived from Monto and MontoPago and not stored. With Monto 1000 and
		/// MontoPago 250 it reads 750. Setting it to 100 writes MontoPago = 900 through the
		/// MontoPago setter, so tracking and notification still happen. Nothing bounds the value
		/// here; a negative or too large balance is only caught by Validate.
		/// </summary>
		public decimal ImportePendiente
		{
			get { return this.Monto - this.MontoPago; }
			set { this.MontoPago = this.Monto - value; }
		}

		#region ISTEntity
		
		[DataMember]
		public Int64 ID
		{
			// Reads the backing field directly, so ID always equals IDFacturaCompraVencimiento.
			get { return _iDFacturaCompraVencimiento; }
		}

		[DataMember]
		public static string StaticIDPropertyName
		{
			// Must match the key property's name exactly, since it is returned as a string.
			get { return "IDFacturaCompraVencimiento"; }
		}

		[DataMember]
		public string IDPropertyName
		{
			get { return "IDFacturaCompraVencimiento"; }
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

		#endregion ISTEntity

        #region Primitive Properties
        /// <summary>
        /// The key can change only while tracking is off or the entity is Added. It is not passed
        /// to RecordOriginalValue, unlike the other scalars.
        /// </summary>
        [DataMember]
        public global::System.Int64 IDFacturaCompraVencimiento
        {
            get
            {
                return _iDFacturaCompraVencimiento;
            }
            set
            {
                if (_iDFacturaCompraVencimiento != value)
                {
                    // Once an entity is tracked as Unchanged, Modified or Deleted, changing its
                    // key would break its identity, so this throws instead of assigning.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDFacturaCompraVencimiento' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDFacturaCompraVencimiento = value;
                    OnPropertyChanged("IDFacturaCompraVencimiento");
                }
            }
        }
        private global::System.Int64 _iDFacturaCompraVencimiento;

        /// <summary>
        /// Foreign key to the parent invoice, compared against FacturaCompra.IDDocumento.
        /// </summary>
        [DataMember]
        public global::System.Int64 IDFacturaCompra
        {
            get
            {
                return _iDFacturaCompra;
            }
            set
            {
                if (_iDFacturaCompra != value)
                {
                    // The old key is recorded before assignment so the tracker keeps the value it
                    // had before the change.
                    ChangeTracker.RecordOriginalValue("IDFacturaCompra", _iDFacturaCompra);
                    // While deserializing, the navigation property may not be filled in yet, so
                    // the key and the reference are not checked against each other.
                    if (!IsDeserializing)
                    {
                        // If the loaded invoice has a different IDDocumento, the reference is
                        // dropped so key and navigation cannot disagree. Setting FacturaCompra to
                        // null runs FixupFacturaCompra, which removes this installment from that
                        // invoice's Vencimientos.
                        if (FacturaCompra != null && FacturaCompra.IDDocumento != value)
                        {
                            FacturaCompra = null;
                        }
                    }
                    _iDFacturaCompra = value;
                    OnPropertyChanged("IDFacturaCompra");
                }
            }
        }
        private global::System.Int64 _iDFacturaCompra;

        /// <summary>
        /// This and the following scalar setters share one order: return early when the value is
        /// equal, record the old value, assign, then call OnPropertyChanged. The early return keeps
        /// reassigning the same value from marking the entity Modified.
        /// </summary>
        [DataMember]
        public global::System.Int32 Cuota
        {
            get
            {
                return _cuota;
            }
            set
            {
                if (_cuota != value)
                {
                    ChangeTracker.RecordOriginalValue("Cuota", _cuota);
                    _cuota = value;
                    OnPropertyChanged("Cuota");
                }
            }
        }
        private global::System.Int32 _cuota;

        [DataMember]
        public global::System.Int32 TotalCuotas
        {
            get
            {
                return _totalCuotas;
            }
            set
            {
                if (_totalCuotas != value)
                {
                    ChangeTracker.RecordOriginalValue("TotalCuotas", _totalCuotas);
                    _totalCuotas = value;
                    OnPropertyChanged("TotalCuotas");
                }
            }
        }
        private global::System.Int32 _totalCuotas;

        [DataMember]
        public global::System.Decimal Monto
        {
            get
            {
                return _monto;
            }
            set
            {
                if (_monto != value)
                {
                    ChangeTracker.RecordOriginalValue("Monto", _monto);
                    _monto = value;
                    OnPropertyChanged("Monto");
                }
            }
        }
        private global::System.Decimal _monto;

        [DataMember]
        public global::System.Decimal MontoPago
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
        private global::System.Decimal _montoPago;

        [DataMember]
        public global::System.DateTime FechaVencimiento
        {
            get
            {
                return _fechaVencimiento;
            }
            set
            {
                if (_fechaVencimiento != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaVencimiento", _fechaVencimiento);
                    _fechaVencimiento = value;
                    OnPropertyChanged("FechaVencimiento");
                }
            }
        }
        private global::System.DateTime _fechaVencimiento;

        /// <summary>
        /// Nullable; Validate fills it with today's date when the installment becomes fully paid.
        /// </summary>
        [DataMember]
        public Nullable<global::System.DateTime> FechaSaldado
        {
            get
            {
                return _fechaSaldado;
            }
            set
            {
                if (_fechaSaldado != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaSaldado", _fechaSaldado);
                    _fechaSaldado = value;
                    OnPropertyChanged("FechaSaldado");
                }
            }
        }
        private Nullable<global::System.DateTime> _fechaSaldado;

        /// <summary>
        /// Foreign key to the imputation branch, compared against SucursalImputacion.IDSucursal.
        /// </summary>
        [DataMember]
        public global::System.Int64 IDSucursalImputacion
        {
            get
            {
                return _iDSucursalImputacion;
            }
            set
            {
                if (_iDSucursalImputacion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursalImputacion", _iDSucursalImputacion);
                    // Same rule as IDFacturaCompra: outside deserialization, a branch object with
                    // another IDSucursal is dropped so it cannot contradict the new key.
                    if (!IsDeserializing)
                    {
                        if (SucursalImputacion != null && SucursalImputacion.IDSucursal != value)
                        {
                            SucursalImputacion = null;
                        }
                    }
                    _iDSucursalImputacion = value;
                    OnPropertyChanged("IDSucursalImputacion");
                }
            }
        }
        private global::System.Int64 _iDSucursalImputacion;

        [DataMember]
        public global::System.Boolean ActiveForReplication
        {
            get
            {
                return _activeForReplication;
            }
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
        private global::System.Boolean _activeForReplication;

        [DataMember]
        public global::System.Int64 UsrCreacion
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
        private global::System.Int64 _usrCreacion;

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

        [DataMember]
        public Nullable<global::System.Int64> UsrModificacion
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
        private Nullable<global::System.Int64> _usrModificacion;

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
        /// The != test on a byte array compares references, so assigning a new array with the same
        /// bytes still counts as a change and is recorded.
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

        #endregion

        #region Property Changed notification
        /// <summary>
        /// Any scalar change moves the entity to Modified, except when it is Added or Deleted. An
        /// Added entity must stay Added to be inserted, and a Deleted one must stay Deleted.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // The state is changed even when tracking is disabled, because only the state is
            // tested here.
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
        /// Navigation changes only notify listeners and leave the state alone. Their changes are
        /// recorded as original values by the fixup methods instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Explicit implementation: handlers can only be attached through an INotifyPropertyChanged
        /// reference, and they are stored in the private _propertyChanged event.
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
        #endregion
        #region Primitive Properties

        /// <summary>
        /// Dato1 to Dato6 are generic nullable slots, three doubles and three strings, tracked like
        /// every other scalar.
        /// </summary>
        [DataMember]
        public global::System.Double? Dato1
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
        private global::System.Double? _dato1;

        [DataMember]
        public global::System.Double? Dato2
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
        private global::System.Double? _dato2;

        [DataMember]
        public global::System.Double? Dato3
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
        private global::System.Double? _dato3;

        /// <summary>
        /// String != compares by value, so assigning an equal string does not count as a change.
        /// </summary>
        [DataMember]
        public global::System.String Dato4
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
        private global::System.String _dato4;

        [DataMember]
        public global::System.String Dato5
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
        private global::System.String _dato5;

        [DataMember]
        public global::System.String Dato6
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
        private global::System.String _dato6;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Reference to the parent invoice. The change is detected by reference identity, not by
        /// key.
        /// </summary>
        [DataMember]
        public FacturaCompra FacturaCompra
        {
            get
            {
                return _facturaCompra;
            }
            set
            {
                if (!ReferenceEquals(_facturaCompra, value))
                {
                    var previousValue = _facturaCompra;
                    _facturaCompra = value;
                    // ManualPropertySet lets the tracker restore a reference without running fixup
                    // or raising notifications, which would otherwise record a new original value
                    // and rewrite the foreign key.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs after the field is set because it reads FacturaCompra as the
                        // new value and gets only the old value as a parameter.
                        FixupFacturaCompra(previousValue);
                        OnNavigationPropertyChanged("FacturaCompra");
                    }
                }
            }
        }
        private FacturaCompra _facturaCompra;

        /// <summary>
        /// Reference to the imputation branch. It follows the same pattern as FacturaCompra, but
        /// its fixup only syncs the foreign key.
        /// </summary>
        [DataMember]
        public Sucursal SucursalImputacion
        {
            get
            {
                return _sucursalImputacion;
            }
            set
            {
                if (!ReferenceEquals(_sucursalImputacion, value))
                {
                    var previousValue = _sucursalImputacion;
                    _sucursalImputacion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursalImputacion(previousValue);
                        OnNavigationPropertyChanged("SucursalImputacion");
                    }
                }
            }
        }
        private Sucursal _sucursalImputacion;
    
        /// <summary>
        /// Receipts pointing at this installment. The getter creates the collection on first read
        /// and hooks FixupRECIBO_VENCIMIENTO_PAGO, so reading it never returns null.
        /// </summary>
        [DataMember]
        public TrackableCollection<ReciboVencimientoPago> RECIBO_VENCIMIENTO_PAGO
        {
            get
            {
                if (_rECIBO_VENCIMIENTO_PAGO == null)
                {
                    _rECIBO_VENCIMIENTO_PAGO = new TrackableCollection<ReciboVencimientoPago>();
                    _rECIBO_VENCIMIENTO_PAGO.CollectionChanged += FixupRECIBO_VENCIMIENTO_PAGO;
                }
                return _rECIBO_VENCIMIENTO_PAGO;
            }
            set
            {
                if (!ReferenceEquals(_rECIBO_VENCIMIENTO_PAGO, value))
                {
                    // Replacing the whole collection is only allowed while tracking is off or the
                    // tracker is setting the value itself. Otherwise additions and removals would
                    // bypass RecordAdditionToCollectionProperties.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                }

                    // The handler moves from the old collection to the new one, so edits to a
                    // discarded collection no longer affect this entity.
                    if (_rECIBO_VENCIMIENTO_PAGO != null)
                    {
                        _rECIBO_VENCIMIENTO_PAGO.CollectionChanged -= FixupRECIBO_VENCIMIENTO_PAGO;
                    }
                    _rECIBO_VENCIMIENTO_PAGO = value;
                    if (_rECIBO_VENCIMIENTO_PAGO != null)
                    {
                        _rECIBO_VENCIMIENTO_PAGO.CollectionChanged += FixupRECIBO_VENCIMIENTO_PAGO;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("RECIBO_VENCIMIENTO_PAGO");
                }
            }
        }
        private TrackableCollection<ReciboVencimientoPago> _rECIBO_VENCIMIENTO_PAGO;
        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// The tracker is created lazily and the state-change handler is attached in both the
        /// getter and the setter, so a deserialized or swapped tracker still triggers
        /// ClearNavigationProperties on delete.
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Going to Deleted detaches this installment from its invoice, branch and receipts
            // through the normal navigation setters and fixups.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Has the ObjectStateChanging signature, so it can be attached to another object's
        /// tracker. When that object moves to Deleted, this installment is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
            this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. Setters and fixups
        /// test it to avoid cross-updating partly built objects.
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
            // Tracking starts only after the whole graph is deserialized, so values assigned
            // during deserialization are not recorded as changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// The order matters for the fixups. Nulling FacturaCompra removes this installment from
        /// the invoice's Vencimientos. Clearing the receipt collection raises a Reset-style change
        /// whose item lists may be empty, so receipt back references are not necessarily cleared
        /// here.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            FacturaCompra = null;
            SucursalImputacion = null;
            RECIBO_VENCIMIENTO_PAGO.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps both sides of the invoice association consistent after FacturaCompra changes. The
        /// installment is moved out of the old invoice's Vencimientos and into the new one, and the
        /// foreign key is copied. Tracking of the change is then updated.
        /// </summary>
        private void FixupFacturaCompra(FacturaCompra previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // The Contains checks keep the two-way update from looping or adding duplicates, since
            // editing Vencimientos can call back into this setter.
            if (previousValue != null && previousValue.Vencimientos.Contains(this))
            {
                previousValue.Vencimientos.Remove(this);
            }
    
            if (FacturaCompra != null)
            {
                if (!FacturaCompra.Vencimientos.Contains(this))
                {
                    FacturaCompra.Vencimientos.Add(this);
                }
                // Copying IDDocumento goes through the IDFacturaCompra setter. Because
                // FacturaCompra already holds the new invoice with the same ID, that setter keeps
                // the reference.
                if (IDFacturaCompra != FacturaCompra.IDDocumento)
                {
                    IDFacturaCompra = FacturaCompra.IDDocumento;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the original reference removes the entry instead of recording it.
                // For example, changing A to B records A, then changing B back to A finds A stored
                // and removes it, so the association no longer looks changed.
                if (ChangeTracker.OriginalValues.ContainsKey("FacturaCompra")
                    && (ChangeTracker.OriginalValues["FacturaCompra"] == FacturaCompra))
                {
                    ChangeTracker.OriginalValues.Remove("FacturaCompra");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FacturaCompra", previousValue);
                }
                // A newly attached parent that is not yet tracked starts tracking, so the whole
                // graph is tracked together.
                if (FacturaCompra != null && !FacturaCompra.ChangeTracker.ChangeTrackingEnabled)
                {
                    FacturaCompra.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same pattern as FixupFacturaCompra, but there is no inverse collection to update; only
        /// IDSucursalImputacion is synced and the original value recorded.
        /// </summary>
        private void FixupSucursalImputacion(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (SucursalImputacion != null)
            {
                if (IDSucursalImputacion != SucursalImputacion.IDSucursal)
                {
                    IDSucursalImputacion = SucursalImputacion.IDSucursal;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("SucursalImputacion")
                    && (ChangeTracker.OriginalValues["SucursalImputacion"] == SucursalImputacion))
                {
                    ChangeTracker.OriginalValues.Remove("SucursalImputacion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("SucursalImputacion", previousValue);
                }
                if (SucursalImputacion != null && !SucursalImputacion.ChangeTracker.ChangeTrackingEnabled)
                {
                    SucursalImputacion.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs on every change to RECIBO_VENCIMIENTO_PAGO. Added receipts point back to this
        /// installment and are recorded as additions. Removed receipts are recorded as removals.
        /// </summary>
        private void FixupRECIBO_VENCIMIENTO_PAGO(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ReciboVencimientoPago item in e.NewItems)
                {
                    // Setting the back reference ties the receipt to this installment no matter
                    // how it was added to the collection.
                    item.VencimientoCompra = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Untracked receipts start tracking before the addition is recorded,
                            // so their own later changes are captured too.
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("RECIBO_VENCIMIENTO_PAGO", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ReciboVencimientoPago item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here. A receipt
                    // already moved to another installment keeps its new owner.
                    if (ReferenceEquals(item.VencimientoCompra, this))
                    {
                        item.VencimientoCompra = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("RECIBO_VENCIMIENTO_PAGO", item);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Saved entities hash by ID cast to int, e.g. ID 42 gives 42. Entities with ID 0 or less
        /// use the reference-based hash from the base object.
        /// </summary>
        public override int GetHashCode()
		{
			return ( this.ID > 0 ? (int)this.ID : base.GetHashCode() );
		}
	}
}

/*
 * Holds one payment line's data and reports every edit. Each scalar setter records the previous
 * value in a ChangeTracker that is created on first use, marks the entity Modified unless it is
 * Added or Deleted, and raises PropertyChanged. Assigning a related object runs a matching Fixup
 * method. It moves this object out of the old parent's back-collection and into the new one's,
 * copies the parent's key into the foreign-key property, and records or cancels the original
 * reference. Foreign-key setters in turn drop a loaded reference whose key no longer matches. The
 * deserialization hooks suspend all of this until the object graph is complete, then turn tracking
 * on.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions.Validation;




namespace MileLio.Entities
{
	public partial class ReciboMedioPago : ISTEntity, IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged, ISTAuditableEntity
	{
	
		/// <summary>
		/// Every scalar setter calls this after storing its field. An Added entity stays Added so
		/// it is still inserted, and a Deleted one stays Deleted so a late edit cannot bring it
		/// back. Any other state, Unchanged included, becomes Modified. The state changes before
		/// listeners are told, so a PropertyChanged handler already sees Modified.
		/// </summary>
		protected virtual void OnPropertyChanged(String propertyName)
		{

			if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
			{
				ChangeTracker.State = ObjectState.Modified;
			}
			
			// Listeners can attach only through the explicit interface event, which feeds this
			// private delegate; with none attached the delegate is null and nothing is raised.
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Reference and collection setters call this instead of OnPropertyChanged, so swapping a
		/// related object does not mark this entity Modified here. The Fixup methods record the
		/// reference in OriginalValues and, where a key exists, assign it through the key setter,
		/// which marks the entity only when the key value actually changes.
		/// </summary>
		protected virtual void OnNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#region INotifyPropertyChanged Members

		/// <summary>
		/// The event is implemented explicitly, so a caller must hold the entity as
		/// INotifyPropertyChanged to subscribe; add and remove just combine handlers into
		/// _propertyChanged.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
		    add { _propertyChanged += value; }
		    remove { _propertyChanged -= value; }
		}

        /// <summary>
        /// Backing delegate for the explicit event; both notify methods invoke it directly, after
        /// the null check.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        #endregion
	
	
		#region Change Tracking
		
		/// <summary>
		/// The tracker is created on first read and subscribed to HandleObjectStateChanging at that
		/// moment, so clearing on delete works even if no caller ever assigned a tracker. Because
		/// the property is a DataMember, a serialized entity carries its tracker state with it.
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
            // Replacing the tracker moves the HandleObjectStateChanging subscription. The old
            // tracker is detached first, so its later state changes can no longer clear this
            // entity's references. Null is accepted, and the next read then builds a fresh
            // tracker.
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
		/// Read this only through ChangeTracker, whose getter makes sure it is non-null and
		/// subscribed before returning it.
		/// </summary>
		private ObjectChangeTracker _changeTracker;
		
        /// <summary>
        /// Runs when this entity moves to Deleted. Each null assignment goes through the reference
        /// setter, so unless ManualPropertySet is on, the matching Fixup removes this object from
        /// the parent's back-collection and nulls the nullable foreign key. IDRecibo keeps its
        /// value because FixupRecibo has no branch that clears it. Clearing the two collections
        /// lets their CollectionChanged handlers detach the children, as far as the raised event
        /// lists the removed items.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
           TarjetaCreditoBanco = null;
           ChequeBanco = null;
           TarjetaFidFidelizacionCliente = null;
           Moneda = null;
           TarjetaCreditoPlanPagos = null;
           TarjetaCreditoPromocionFinanciera = null;
           Recibo = null;
           TipoMedioPago = null;
           Vale = null;
           DocDevolucionIVAPromo = null;
           CuponesConciliacion.Clear();
           Cheque_Recibido.Clear();

        }

		
		// This entity type is the dependent end in at least one association that performs cascade deletes. 
		// This event handler will process notifications that occur when the state of this entity changes to deleted. 
		void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
			// Only a change into Deleted matters here; a move to Added, Modified or Unchanged
			// leaves every reference in place.
			if (e.NewState == ObjectState.Deleted)
			{
				ClearNavigationProperties();
			}
		}
		
		// This entity type is the dependent end in at least one association that performs cascade deletes. 
		// This event handler method will be called to process notifications that occur when the state of 
		// either this entity (the dependent) or a principal (state entity) changes. This method ensures the state of this 
		// entity (the dependent) is set accordingly to reflect the mandatory association with the state 
		// entity being deleted.
		internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
		{
			// Only the new state is read, not the sender, so the same handler can be attached to
			// any principal's state event. Any state other than Deleted is ignored.
			if (e.NewState == ObjectState.Deleted)
			{
				this.MarkAsDeleted();
			}
		}

		#endregion
		
		#region Primitive Properties
		
		/// <summary>
		/// Read-only alias that returns the same field as IDReciboMedioPago; GetHashCode is based
		/// on it.
		/// </summary>
		[DataMember]
		public long ID
		{
			get { return _iDReciboMedioPago; }
		}

		/// <summary>
		/// The key column name is exposed both statically and per instance with the same literal.
		/// If the key property is renamed, both literals must change with it.
		/// </summary>
		[DataMember]
		public static string StaticIDPropertyName { get { return "IDReciboMedioPago"; } }
    
		[DataMember]
		public string IDPropertyName { get { return "IDReciboMedioPago"; } }

		/// <summary>
		/// Both flags report a single-column key, matching the one key property IDReciboMedioPago.
		/// </summary>
		[DataMember]
		public static bool StaticHasOnePropertyID { get { return true; } }

		[DataMember]
		public bool HasOnePropertyID { get { return true; } }

		/// <summary>
		/// The key setter differs from the other scalars: it records no original value, and once
		/// the entity is tracked it refuses changes unless the entity is still Added.
		/// </summary>
		[DataMember]
		public long IDReciboMedioPago
		{
			get { return _iDReciboMedioPago; }
			set
			{
				if (_iDReciboMedioPago != value)
				{
				    // Example: with tracking on and the state Unchanged, setting 7 over 5 throws.
				    // The same entity while Added, or with tracking off, takes 7 and goes through
				    // OnPropertyChanged, where Added stays Added. Setting 5 over 5 never reaches
				    // this check.
				    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
				    {
				        throw new InvalidOperationException("The property 'IDReciboMedioPago' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
				    }
				
				    _iDReciboMedioPago = value;
					OnPropertyChanged("IDReciboMedioPago");
				}
			}
		}
		private long _iDReciboMedioPago;
	
		/// <summary>
		/// Shows the pattern every plain scalar below follows: skip if equal, hand the old value to
		/// the tracker under the property's own name, store, then notify. An equal assignment
		/// therefore neither records anything nor moves the state to Modified.
		/// </summary>
		[DataMember]
		public decimal Monto
		{
			get { return _monto; }
			set
			{
				if (_monto != value)
				{
				    // OriginalValues is looked up by these same strings, as the Fixup methods do
				    // with reference names, so the literal must match the property name exactly.
				    ChangeTracker.RecordOriginalValue("Monto", _monto);
					_monto = value;
                    OnPropertyChanged("Monto");
				}
			}
		}
		private decimal _monto;

		/// <summary>
		/// Foreign key of the owning receipt, matched against Recibo.IDDocumento. It is a
		/// non-nullable long, so it cannot be cleared when the reference goes away.
		/// </summary>
		[DataMember]
		public long IDRecibo
		{
			get { return _iDRecibo; }
			set
			{
				if (_iDRecibo != value)
				{
				    // The old key is recorded before the reference check, so it is kept even when
				    // the reference is dropped below.
				    ChangeTracker.RecordOriginalValue("IDRecibo", _iDRecibo);
				    // While deserializing, the check is skipped: the key and the reference arrive
				    // in stream order, and each must be kept as it was received.
				    if (!IsDeserializing)
				    {
				        // Example: with Recibo loaded with IDDocumento 10, setting IDRecibo to 12
				        // nulls Recibo, whose FixupRecibo takes this line out of that receipt's
				        // MediosPago, and then stores 12. Setting it to 10 instead keeps the
				        // reference.
				        if (Recibo != null && Recibo.IDDocumento != value)
				        {
				            Recibo = null;
				        }
				    }
				    _iDRecibo = value;
					OnPropertyChanged("IDRecibo");
				}
			}
		}
		private long _iDRecibo;

		/// <summary>
		/// Nullable foreign key. The comparisons are lifted, so null equals null and differs from
		/// any number.
		/// </summary>
		[DataMember]
		public Nullable<long> IDMoneda
		{
			get { return _iDMoneda; }
			set
			{
				if (_iDMoneda != value)
				{
				    ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
				    if (!IsDeserializing)
				    {
				        // Setting the key to null drops a loaded Moneda whose key has a value,
				        // because that key cannot equal null.
				        if (Moneda != null && Moneda.IDMoneda != value)
				        {
				            Moneda = null;
				        }
				    }
				    _iDMoneda = value;
					OnPropertyChanged("IDMoneda");
				}
			}
		}
		private Nullable<long> _iDMoneda;

		/// <summary>
		/// Validate rejects 0 here whenever a TipoMedioPago reference is loaded, whatever the
		/// payment type.
		/// </summary>
		[DataMember]
		public decimal ValorCotizacion
		{
			get { return _valorCotizacion; }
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
		/// Foreign key of the payment type, matched against TipoMedioPago.IDTipoMedioPago.
		/// </summary>
		[DataMember]
		public Nullable<long> IDTipoMedioPago
		{
			get { return _iDTipoMedioPago; }
			set
			{
				if (_iDTipoMedioPago != value)
				{
				    ChangeTracker.RecordOriginalValue("IDTipoMedioPago", _iDTipoMedioPago);
				    if (!IsDeserializing)
				    {
				        // Dropping TipoMedioPago affects only this side, because
				        // FixupTipoMedioPago keeps no back-collection on the type.
				        if (TipoMedioPago != null && TipoMedioPago.IDTipoMedioPago != value)
				        {
				            TipoMedioPago = null;
				        }
				    }
				    _iDTipoMedioPago = value;
					OnPropertyChanged("IDTipoMedioPago");
				}
			}
		}
		private Nullable<long> _iDTipoMedioPago;

		/// <summary>
		/// String properties use string equality, so assigning a different instance with the same
		/// text records nothing and raises nothing.
		/// </summary>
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
		private string _descripcion;

		[DataMember]
		public string ChequeTitular
		{
			get { return _chequeTitular; }
			set
			{
				if (_chequeTitular != value)
				{
				    ChangeTracker.RecordOriginalValue("ChequeTitular", _chequeTitular);
					_chequeTitular = value;
                    OnPropertyChanged("ChequeTitular");
				}
			}
		}
		private string _chequeTitular;

		/// <summary>
		/// Validate requires both this value and ChequeSerie to be non-blank for both cheque
		/// payment types.
		/// </summary>
		[DataMember]
		public string ChequeNumero
		{
			get { return _chequeNumero; }
			set
			{
				if (_chequeNumero != value)
				{
				    ChangeTracker.RecordOriginalValue("ChequeNumero", _chequeNumero);
					_chequeNumero = value;
                    OnPropertyChanged("ChequeNumero");
				}
			}
		}
		private string _chequeNumero;

		[DataMember]
		public string ChequeSerie
		{
			get { return _chequeSerie; }
			set
			{
				if (_chequeSerie != value)
				{
				    ChangeTracker.RecordOriginalValue("ChequeSerie", _chequeSerie);
					_chequeSerie = value;
                    OnPropertyChanged("ChequeSerie");
				}
			}
		}
		private string _chequeSerie;

		/// <summary>
		/// ChequeBanco and TarjetaCreditoBanco are both Banco references compared on IDBanco. They
		/// stay apart because their Fixup methods use different back-collections on Banco:
		/// Recibo_Medio_Pago1 for this one and Recibo_Medio_Pago for the card bank.
		/// </summary>
		[DataMember]
		public Nullable<long> IDChequeBanco
		{
			get { return _iDChequeBanco; }
			set
			{
				if (_iDChequeBanco != value)
				{
				    ChangeTracker.RecordOriginalValue("IDChequeBanco", _iDChequeBanco);
				    if (!IsDeserializing)
				    {
				        if (ChequeBanco != null && ChequeBanco.IDBanco != value)
				        {
				            ChequeBanco = null;
				        }
				    }
				    _iDChequeBanco = value;
					OnPropertyChanged("IDChequeBanco");
				}
			}
		}
		private Nullable<long> _iDChequeBanco;

		/// <summary>
		/// Nullable DateTime: going from null to a date, or back, counts as a change and is
		/// recorded.
		/// </summary>
		[DataMember]
		public Nullable<System.DateTime> ChequeFecha
		{
			get { return _chequeFecha; }
			set
			{
				if (_chequeFecha != value)
				{
				    ChangeTracker.RecordOriginalValue("ChequeFecha", _chequeFecha);
					_chequeFecha = value;
                    OnPropertyChanged("ChequeFecha");
				}
			}
		}
		private Nullable<System.DateTime> _chequeFecha;

		[DataMember]
		public string ChequeCodigoAutorizacion
		{
			get { return _chequeCodigoAutorizacion; }
			set
			{
				if (_chequeCodigoAutorizacion != value)
				{
				    ChangeTracker.RecordOriginalValue("ChequeCodigoAutorizacion", _chequeCodigoAutorizacion);
					_chequeCodigoAutorizacion = value;
                    OnPropertyChanged("ChequeCodigoAutorizacion");
				}
			}
		}
		private string _chequeCodigoAutorizacion;

		[DataMember]
		public string EfectivoComentarios
		{
			get { return _efectivoComentarios; }
			set
			{
				if (_efectivoComentarios != value)
				{
				    ChangeTracker.RecordOriginalValue("EfectivoComentarios", _efectivoComentarios);
					_efectivoComentarios = value;
                    OnPropertyChanged("EfectivoComentarios");
				}
			}
		}
		private string _efectivoComentarios;

		[DataMember]
		public string ExternoNumero
		{
			get { return _externoNumero; }
			set
			{
				if (_externoNumero != value)
				{
				    ChangeTracker.RecordOriginalValue("ExternoNumero", _externoNumero);
					_externoNumero = value;
                    OnPropertyChanged("ExternoNumero");
				}
			}
		}
		private string _externoNumero;

		[DataMember]
		public Nullable<System.DateTime> ExternoVencimiento
		{
			get { return _externoVencimiento; }
			set
			{
				if (_externoVencimiento != value)
				{
				    ChangeTracker.RecordOriginalValue("ExternoVencimiento", _externoVencimiento);
					_externoVencimiento = value;
                    OnPropertyChanged("ExternoVencimiento");
				}
			}
		}
		private Nullable<System.DateTime> _externoVencimiento;

		[DataMember]
		public string ExternoComentarios
		{
			get { return _externoComentarios; }
			set
			{
				if (_externoComentarios != value)
				{
				    ChangeTracker.RecordOriginalValue("ExternoComentarios", _externoComentarios);
					_externoComentarios = value;
                    OnPropertyChanged("ExternoComentarios");
				}
			}
		}
		private string _externoComentarios;

		/// <summary>
		/// Foreign key of the card payment plan, matched against
		/// TarjetaCreditoPlanPagos.IDPlanPagos.
		/// </summary>
		[DataMember]
		public Nullable<long> TarjetaCreditoIDPlanPagos
		{
			get { return _tarjetaCreditoIDPlanPagos; }
			set
			{
				if (_tarjetaCreditoIDPlanPagos != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoIDPlanPagos", _tarjetaCreditoIDPlanPagos);
				    if (!IsDeserializing)
				    {
				        // Dropping the plan also affects the card views in the other part of the
				        // class, which read TarjetaCreditoPlanPagos and its TarjetaCredito.
				        if (TarjetaCreditoPlanPagos != null && TarjetaCreditoPlanPagos.IDPlanPagos != value)
				        {
				            TarjetaCreditoPlanPagos = null;
				        }
				    }
				    _tarjetaCreditoIDPlanPagos = value;
					OnPropertyChanged("TarjetaCreditoIDPlanPagos");
				}
			}
		}
		private Nullable<long> _tarjetaCreditoIDPlanPagos;

		/// <summary>
		/// Key of the card bank. FixupTarjetaCreditoBanco overwrites it whenever a Banco is
		/// assigned, and nulls it when the reference is cleared with the default skipKeys.
		/// </summary>
		[DataMember]
		public Nullable<long> TarjetaCreditoIDBanco
		{
			get { return _tarjetaCreditoIDBanco; }
			set
			{
				if (_tarjetaCreditoIDBanco != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoIDBanco", _tarjetaCreditoIDBanco);
				    if (!IsDeserializing)
				    {
				        if (TarjetaCreditoBanco != null && TarjetaCreditoBanco.IDBanco != value)
				        {
				            TarjetaCreditoBanco = null;
				        }
				    }
				    _tarjetaCreditoIDBanco = value;
					OnPropertyChanged("TarjetaCreditoIDBanco");
				}
			}
		}
		private Nullable<long> _tarjetaCreditoIDBanco;

		[DataMember]
		public string TarjetaCreditoAutorizacion
		{
			get { return _tarjetaCreditoAutorizacion; }
			set
			{
				if (_tarjetaCreditoAutorizacion != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoAutorizacion", _tarjetaCreditoAutorizacion);
					_tarjetaCreditoAutorizacion = value;
                    OnPropertyChanged("TarjetaCreditoAutorizacion");
				}
			}
		}
		private string _tarjetaCreditoAutorizacion;

		/// <summary>
		/// Read together with TarjetaCreditoAutorizacionManual by EsVoucherManual and
		/// GetTipoVoucherTC, where null and false lead to different results.
		/// </summary>
		[DataMember]
		public Nullable<bool> TarjetaCreditoAutorizacionExterna
		{
			get { return _tarjetaCreditoAutorizacionExterna; }
			set
			{
				if (_tarjetaCreditoAutorizacionExterna != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoAutorizacionExterna", _tarjetaCreditoAutorizacionExterna);
					_tarjetaCreditoAutorizacionExterna = value;
                    OnPropertyChanged("TarjetaCreditoAutorizacionExterna");
				}
			}
		}
		private Nullable<bool> _tarjetaCreditoAutorizacionExterna;

		[DataMember]
		public Nullable<System.DateTime> TarjetaCreditoFechaCobro
		{
			get { return _tarjetaCreditoFechaCobro; }
			set
			{
				if (_tarjetaCreditoFechaCobro != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoFechaCobro", _tarjetaCreditoFechaCobro);
					_tarjetaCreditoFechaCobro = value;
                    OnPropertyChanged("TarjetaCreditoFechaCobro");
				}
			}
		}
		private Nullable<System.DateTime> _tarjetaCreditoFechaCobro;

		/// <summary>
		/// Validate rejects negative numbers, while null passes. NroTarjetaCreditoCompleto
		/// left-pads the value to at least four digits.
		/// </summary>
		[DataMember]
		public Nullable<long> TarjetaCreditoNumero
		{
			get { return _tarjetaCreditoNumero; }
			set
			{
				if (_tarjetaCreditoNumero != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoNumero", _tarjetaCreditoNumero);
					_tarjetaCreditoNumero = value;
                    OnPropertyChanged("TarjetaCreditoNumero");
				}
			}
		}
		private Nullable<long> _tarjetaCreditoNumero;

		/// <summary>
		/// NroTarjetaCreditoCompleto left-pads this with zeros to six characters; a longer value is
		/// kept whole.
		/// </summary>
		[DataMember]
		public string TarjetaCreditoBIN
		{
			get { return _tarjetaCreditoBIN; }
			set
			{
				if (_tarjetaCreditoBIN != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoBIN", _tarjetaCreditoBIN);
					_tarjetaCreditoBIN = value;
                    OnPropertyChanged("TarjetaCreditoBIN");
				}
			}
		}
		private string _tarjetaCreditoBIN;

		/// <summary>
		/// Foreign key of the financing promotion, matched against IDPromocionFinanciera.
		/// </summary>
		[DataMember]
		public Nullable<long> TarjetaCreditoIDPromocion
		{
			get { return _tarjetaCreditoIDPromocion; }
			set
			{
				if (_tarjetaCreditoIDPromocion != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoIDPromocion", _tarjetaCreditoIDPromocion);
				    if (!IsDeserializing)
				    {
				        // The factory in the other part fills this key from the source promotion's
				        // ID when one is loaded, so normally the check here keeps the reference.
				        if (TarjetaCreditoPromocionFinanciera != null && TarjetaCreditoPromocionFinanciera.IDPromocionFinanciera != value)
				        {
				            TarjetaCreditoPromocionFinanciera = null;
				        }
				    }
				    _tarjetaCreditoIDPromocion = value;
					OnPropertyChanged("TarjetaCreditoIDPromocion");
				}
			}
		}
		private Nullable<long> _tarjetaCreditoIDPromocion;

		[DataMember]
		public Nullable<decimal> TarjetaCreditoMontoInteres
		{
			get { return _tarjetaCreditoMontoInteres; }
			set
			{
				if (_tarjetaCreditoMontoInteres != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoInteres", _tarjetaCreditoMontoInteres);
					_tarjetaCreditoMontoInteres = value;
                    OnPropertyChanged("TarjetaCreditoMontoInteres");
				}
			}
		}
		private Nullable<decimal> _tarjetaCreditoMontoInteres;

		[DataMember]
		public Nullable<decimal> TarjetaCreditoMontoAbsInteresEmpresa
		{
			get { return _tarjetaCreditoMontoAbsInteresEmpresa; }
			set
			{
				if (_tarjetaCreditoMontoAbsInteresEmpresa != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoAbsInteresEmpresa", _tarjetaCreditoMontoAbsInteresEmpresa);
					_tarjetaCreditoMontoAbsInteresEmpresa = value;
                    OnPropertyChanged("TarjetaCreditoMontoAbsInteresEmpresa");
				}
			}
		}
		private Nullable<decimal> _tarjetaCreditoMontoAbsInteresEmpresa;

		[DataMember]
		public Nullable<decimal> TarjetaCreditoMontoAbsInteresBanco
		{
			get { return _tarjetaCreditoMontoAbsInteresBanco; }
			set
			{
				if (_tarjetaCreditoMontoAbsInteresBanco != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoAbsInteresBanco", _tarjetaCreditoMontoAbsInteresBanco);
					_tarjetaCreditoMontoAbsInteresBanco = value;
                    OnPropertyChanged("TarjetaCreditoMontoAbsInteresBanco");
				}
			}
		}
		private Nullable<decimal> _tarjetaCreditoMontoAbsInteresBanco;

		[DataMember]
		public Nullable<decimal> TarjetaCreditoMontoDtoFactura
		{
			get { return _tarjetaCreditoMontoDtoFactura; }
			set
			{
				if (_tarjetaCreditoMontoDtoFactura != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoDtoFactura", _tarjetaCreditoMontoDtoFactura);
					_tarjetaCreditoMontoDtoFactura = value;
                    OnPropertyChanged("TarjetaCreditoMontoDtoFactura");
				}
			}
		}
		private Nullable<decimal> _tarjetaCreditoMontoDtoFactura;

		[DataMember]
		public Nullable<decimal> TarjetaCreditoMontoDtoEstadoCta
		{
			get { return _tarjetaCreditoMontoDtoEstadoCta; }
			set
			{
				if (_tarjetaCreditoMontoDtoEstadoCta != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoDtoEstadoCta", _tarjetaCreditoMontoDtoEstadoCta);
					_tarjetaCreditoMontoDtoEstadoCta = value;
                    OnPropertyChanged("TarjetaCreditoMontoDtoEstadoCta");
				}
			}
		}
		private Nullable<decimal> _tarjetaCreditoMontoDtoEstadoCta;

		[DataMember]
		public Nullable<decimal> TarjetaCreditoMontoArancel
		{
			get { return _tarjetaCreditoMontoArancel; }
			set
			{
				if (_tarjetaCreditoMontoArancel != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoArancel", _tarjetaCreditoMontoArancel);
					_tarjetaCreditoMontoArancel = value;
                    OnPropertyChanged("TarjetaCreditoMontoArancel");
				}
			}
		}
		private Nullable<decimal> _tarjetaCreditoMontoArancel;

		/// <summary>
		/// Shown as text by Lote; a null lot reads as an empty string there.
		/// </summary>
		[DataMember]
		public Nullable<int> TarjetaCreditoLote
		{
			get { return _tarjetaCreditoLote; }
			set
			{
				if (_tarjetaCreditoLote != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoLote", _tarjetaCreditoLote);
					_tarjetaCreditoLote = value;
                    OnPropertyChanged("TarjetaCreditoLote");
				}
			}
		}
		private Nullable<int> _tarjetaCreditoLote;

		[DataMember]
		public string TarjetaCreditoTitular
		{
			get { return _tarjetaCreditoTitular; }
			set
			{
				if (_tarjetaCreditoTitular != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoTitular", _tarjetaCreditoTitular);
					_tarjetaCreditoTitular = value;
                    OnPropertyChanged("TarjetaCreditoTitular");
				}
			}
		}
		private string _tarjetaCreditoTitular;

		[DataMember]
		public string TarjetaCreditoDocIdentidad
		{
			get { return _tarjetaCreditoDocIdentidad; }
			set
			{
				if (_tarjetaCreditoDocIdentidad != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoDocIdentidad", _tarjetaCreditoDocIdentidad);
					_tarjetaCreditoDocIdentidad = value;
                    OnPropertyChanged("TarjetaCreditoDocIdentidad");
				}
			}
		}
		private string _tarjetaCreditoDocIdentidad;

		[DataMember]
		public string TarjetaCreditoNroTicket
		{
			get { return _tarjetaCreditoNroTicket; }
			set
			{
				if (_tarjetaCreditoNroTicket != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoNroTicket", _tarjetaCreditoNroTicket);
					_tarjetaCreditoNroTicket = value;
                    OnPropertyChanged("TarjetaCreditoNroTicket");
				}
			}
		}
		private string _tarjetaCreditoNroTicket;

		[DataMember]
		public Nullable<System.DateTime> TarjetaCreditoFechaDevuelto
		{
			get { return _tarjetaCreditoFechaDevuelto; }
			set
			{
				if (_tarjetaCreditoFechaDevuelto != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoFechaDevuelto", _tarjetaCreditoFechaDevuelto);
					_tarjetaCreditoFechaDevuelto = value;
                    OnPropertyChanged("TarjetaCreditoFechaDevuelto");
				}
			}
		}
		private Nullable<System.DateTime> _tarjetaCreditoFechaDevuelto;

		/// <summary>
		/// Raw integer storage behind TarjetaCreditoTipoTarjeta in the other part, which casts to
		/// and from TipoTarjeta. A null value reads as the enum's zero value.
		/// </summary>
		[DataMember]
		public Nullable<int> tTarjetaCreditoTipoTarjeta
		{
			get { return _tTarjetaCreditoTipoTarjeta; }
			set
			{
				if (_tTarjetaCreditoTipoTarjeta != value)
				{
				    ChangeTracker.RecordOriginalValue("tTarjetaCreditoTipoTarjeta", _tTarjetaCreditoTipoTarjeta);
					_tTarjetaCreditoTipoTarjeta = value;
                    OnPropertyChanged("tTarjetaCreditoTipoTarjeta");
				}
			}
		}
		private Nullable<int> _tTarjetaCreditoTipoTarjeta;

		/// <summary>
		/// With TarjetaCreditoAutorizacionExterna, this flag decides EsVoucherManual, which needs
		/// both to be true.
		/// </summary>
		[DataMember]
		public Nullable<bool> TarjetaCreditoAutorizacionManual
		{
			get { return _tarjetaCreditoAutorizacionManual; }
			set
			{
				if (_tarjetaCreditoAutorizacionManual != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoAutorizacionManual", _tarjetaCreditoAutorizacionManual);
					_tarjetaCreditoAutorizacionManual = value;
                    OnPropertyChanged("TarjetaCreditoAutorizacionManual");
				}
			}
		}
		private Nullable<bool> _tarjetaCreditoAutorizacionManual;

		[DataMember]
		public Nullable<bool> TarjetaCreditoLecturaManual
		{
			get { return _tarjetaCreditoLecturaManual; }
			set
			{
				if (_tarjetaCreditoLecturaManual != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoLecturaManual", _tarjetaCreditoLecturaManual);
					_tarjetaCreditoLecturaManual = value;
                    OnPropertyChanged("TarjetaCreditoLecturaManual");
				}
			}
		}
		private Nullable<bool> _tarjetaCreditoLecturaManual;

		[DataMember]
		public string TarjetaCreditoVencimiento
		{
			get { return _tarjetaCreditoVencimiento; }
			set
			{
				if (_tarjetaCreditoVencimiento != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoVencimiento", _tarjetaCreditoVencimiento);
					_tarjetaCreditoVencimiento = value;
                    OnPropertyChanged("TarjetaCreditoVencimiento");
				}
			}
		}
		private string _tarjetaCreditoVencimiento;

		[DataMember]
		public string TarjetaCreditoIDTerminal
		{
			get { return _tarjetaCreditoIDTerminal; }
			set
			{
				if (_tarjetaCreditoIDTerminal != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoIDTerminal", _tarjetaCreditoIDTerminal);
					_tarjetaCreditoIDTerminal = value;
                    OnPropertyChanged("TarjetaCreditoIDTerminal");
				}
			}
		}
		private string _tarjetaCreditoIDTerminal;

		[DataMember]
		public Nullable<bool> TarjetaCreditoEsDevolucion
		{
			get { return _tarjetaCreditoEsDevolucion; }
			set
			{
				if (_tarjetaCreditoEsDevolucion != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoEsDevolucion", _tarjetaCreditoEsDevolucion);
					_tarjetaCreditoEsDevolucion = value;
                    OnPropertyChanged("TarjetaCreditoEsDevolucion");
				}
			}
		}
		private Nullable<bool> _tarjetaCreditoEsDevolucion;

		[DataMember]
		public string TarjetaCreditoCodComercio
		{
			get { return _tarjetaCreditoCodComercio; }
			set
			{
				if (_tarjetaCreditoCodComercio != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoCodComercio", _tarjetaCreditoCodComercio);
					_tarjetaCreditoCodComercio = value;
                    OnPropertyChanged("TarjetaCreditoCodComercio");
				}
			}
		}
		private string _tarjetaCreditoCodComercio;

		[DataMember]
		public string TarjetaCreditoDocTransact
		{
			get { return _tarjetaCreditoDocTransact; }
			set
			{
				if (_tarjetaCreditoDocTransact != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoDocTransact", _tarjetaCreditoDocTransact);
					_tarjetaCreditoDocTransact = value;
                    OnPropertyChanged("TarjetaCreditoDocTransact");
				}
			}
		}
		private string _tarjetaCreditoDocTransact;

		/// <summary>
		/// Foreign key of the related Factura, matched against its IDDocumento.
		/// </summary>
		[DataMember]
		public Nullable<long> TarjetaCreditoIDDocDevolucionIVAPromo
		{
			get { return _tarjetaCreditoIDDocDevolucionIVAPromo; }
			set
			{
				if (_tarjetaCreditoIDDocDevolucionIVAPromo != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoIDDocDevolucionIVAPromo", _tarjetaCreditoIDDocDevolucionIVAPromo);
				    if (!IsDeserializing)
				    {
				        // Dropping the Factura reference runs FixupDocDevolucionIVAPromo, which
				        // takes this line out of that document's RecibosMedioPagoDevIVA.
				        if (DocDevolucionIVAPromo != null && DocDevolucionIVAPromo.IDDocumento != value)
				        {
				            DocDevolucionIVAPromo = null;
				        }
				    }
				    _tarjetaCreditoIDDocDevolucionIVAPromo = value;
					OnPropertyChanged("TarjetaCreditoIDDocDevolucionIVAPromo");
				}
			}
		}
		private Nullable<long> _tarjetaCreditoIDDocDevolucionIVAPromo;

		[DataMember]
		public Nullable<decimal> TarjetaCreditoMontoReintegroImp
		{
			get { return _tarjetaCreditoMontoReintegroImp; }
			set
			{
				if (_tarjetaCreditoMontoReintegroImp != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoMontoReintegroImp", _tarjetaCreditoMontoReintegroImp);
					_tarjetaCreditoMontoReintegroImp = value;
                    OnPropertyChanged("TarjetaCreditoMontoReintegroImp");
				}
			}
		}
		private Nullable<decimal> _tarjetaCreditoMontoReintegroImp;

		[DataMember]
		public string TarjetaCreditoTextoReintegroImp
		{
			get { return _tarjetaCreditoTextoReintegroImp; }
			set
			{
				if (_tarjetaCreditoTextoReintegroImp != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoTextoReintegroImp", _tarjetaCreditoTextoReintegroImp);
					_tarjetaCreditoTextoReintegroImp = value;
                    OnPropertyChanged("TarjetaCreditoTextoReintegroImp");
				}
			}
		}
		private string _tarjetaCreditoTextoReintegroImp;

		[DataMember]
		public string TarjetaCreditoDevIVATexto
		{
			get { return _tarjetaCreditoDevIVATexto; }
			set
			{
				if (_tarjetaCreditoDevIVATexto != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoDevIVATexto", _tarjetaCreditoDevIVATexto);
					_tarjetaCreditoDevIVATexto = value;
                    OnPropertyChanged("TarjetaCreditoDevIVATexto");
				}
			}
		}
		private string _tarjetaCreditoDevIVATexto;

		[DataMember]
		public string TarjetaCreditoTipoCuenta
		{
			get { return _tarjetaCreditoTipoCuenta; }
			set
			{
				if (_tarjetaCreditoTipoCuenta != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaCreditoTipoCuenta", _tarjetaCreditoTipoCuenta);
					_tarjetaCreditoTipoCuenta = value;
                    OnPropertyChanged("TarjetaCreditoTipoCuenta");
				}
			}
		}
		private string _tarjetaCreditoTipoCuenta;

		/// <summary>
		/// Foreign key of the loyalty client, matched against IDFidelizacionCliente.
		/// </summary>
		[DataMember]
		public Nullable<long> TarjetaFidIDFidelizacionCliente
		{
			get { return _tarjetaFidIDFidelizacionCliente; }
			set
			{
				if (_tarjetaFidIDFidelizacionCliente != value)
				{
				    ChangeTracker.RecordOriginalValue("TarjetaFidIDFidelizacionCliente", _tarjetaFidIDFidelizacionCliente);
				    if (!IsDeserializing)
				    {
				        // Validate accepts a loyalty card payment when either this key is non-zero
				        // or the reference is loaded. Here a mismatching key only drops the
				        // reference.
				        if (TarjetaFidFidelizacionCliente != null && TarjetaFidFidelizacionCliente.IDFidelizacionCliente != value)
				        {
				            TarjetaFidFidelizacionCliente = null;
				        }
				    }
				    _tarjetaFidIDFidelizacionCliente = value;
					OnPropertyChanged("TarjetaFidIDFidelizacionCliente");
				}
			}
		}
		private Nullable<long> _tarjetaFidIDFidelizacionCliente;

		/// <summary>
		/// Key of the voucher document, matched against Vale.IDDocumento. The factory sets it
		/// directly for an existing voucher.
		/// </summary>
		[DataMember]
		public Nullable<long> ValeIDDocumento
		{
			get { return _valeIDDocumento; }
			set
			{
				if (_valeIDDocumento != value)
				{
				    ChangeTracker.RecordOriginalValue("ValeIDDocumento", _valeIDDocumento);
				    if (!IsDeserializing)
				    {
				        // Example: with Vale loaded with IDDocumento 3, setting ValeIDDocumento to
				        // null or to 4 nulls Vale, and its Fixup removes this line from the
				        // voucher's Recibo_Medio_Pago.
				        if (Vale != null && Vale.IDDocumento != value)
				        {
				            Vale = null;
				        }
				    }
				    _valeIDDocumento = value;
					OnPropertyChanged("ValeIDDocumento");
				}
			}
		}
		private Nullable<long> _valeIDDocumento;

		/// <summary>
		/// The audit fields go through the same tracked setters. Nothing in this class fills them;
		/// the factory copies them from the source line.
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

		/// <summary>
		/// The byte arrays are compared by reference, so assigning a new array with equal contents
		/// still records the old array, marks the entity Modified and notifies.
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

		/// <summary>
		/// Dato1 through Dato6 are copied unchanged by the factory. A double NaN never equals
		/// itself, so assigning NaN over NaN records and notifies each time.
		/// </summary>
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

	
		#endregion
	
	
		#region Navigation Properties
	
	    /// <summary>
	    /// Reference setters compare with ReferenceEquals, not the overridden Equals, so switching
	    /// to a different instance of an equal entity still runs the Fixup and moves this line
	    /// between collections.
	    /// </summary>
	    [DataMember]
	    public Banco TarjetaCreditoBanco
	    {
	        get { return _tarjetaCreditoBanco; }
	        set
	        {
	            if (!ReferenceEquals(_tarjetaCreditoBanco, value))
	            {
	                // The previous parent is kept so the Fixup can remove this line from its
	                // back-collection and record it as the original value.
	                var previousValue = _tarjetaCreditoBanco;
	                _tarjetaCreditoBanco = value;
	                // With ManualPropertySet on, only the field changes. No back-collection
	                // update, key copy, original-value record or notification happens, so the
	                // caller must keep key and reference consistent.
	                if (!ChangeTracker.ManualPropertySet)
	                {
	                    FixupTarjetaCreditoBanco(previousValue);
	                    OnNavigationPropertyChanged("TarjetaCreditoBanco");
	                }
	            }
	        }
	    }
		private Banco _tarjetaCreditoBanco;
	
	    [DataMember]
	    public Banco ChequeBanco
	    {
	        get { return _chequeBanco; }
	        set
	        {
	            if (!ReferenceEquals(_chequeBanco, value))
	            {
	                var previousValue = _chequeBanco;
	                _chequeBanco = value;
	                if (!ChangeTracker.ManualPropertySet)
	                {
	                    FixupChequeBanco(previousValue);
	                    OnNavigationPropertyChanged("ChequeBanco");
	                }
	            }
	        }
	    }
		private Banco _chequeBanco;
	
	    [DataMember]
	    public FidelizacionCliente TarjetaFidFidelizacionCliente
	    {
	        get { return _tarjetaFidFidelizacionCliente; }
	        set
	        {
	            if (!ReferenceEquals(_tarjetaFidFidelizacionCliente, value))
	            {
	                var previousValue = _tarjetaFidFidelizacionCliente;
	                _tarjetaFidFidelizacionCliente = value;
	                if (!ChangeTracker.ManualPropertySet)
	                {
	                    FixupTarjetaFidFidelizacionCliente(previousValue);
	                    OnNavigationPropertyChanged("TarjetaFidFidelizacionCliente");
	                }
	            }
	        }
	    }
		private FidelizacionCliente _tarjetaFidFidelizacionCliente;
	
	    /// <summary>
	    /// Setting the currency copies Moneda.IDMoneda into IDMoneda through FixupMoneda; clearing
	    /// it nulls IDMoneda.
	    /// </summary>
	    [DataMember]
	    public Moneda Moneda
	    {
	        get { return _moneda; }
	        set
	        {
	            if (!ReferenceEquals(_moneda, value))
	            {
	                var previousValue = _moneda;
	                _moneda = value;
	                if (!ChangeTracker.ManualPropertySet)
	                {
	                    FixupMoneda(previousValue);
	                    OnNavigationPropertyChanged("Moneda");
	                }
	            }
	        }
	    }
		private Moneda _moneda;
	
	    [DataMember]
	    public PlanPagos TarjetaCreditoPlanPagos
	    {
	        get { return _tarjetaCreditoPlanPagos; }
	        set
	        {
	            if (!ReferenceEquals(_tarjetaCreditoPlanPagos, value))
	            {
	                var previousValue = _tarjetaCreditoPlanPagos;
	                _tarjetaCreditoPlanPagos = value;
	                if (!ChangeTracker.ManualPropertySet)
	                {
	                    FixupTarjetaCreditoPlanPagos(previousValue);
	                    OnNavigationPropertyChanged("TarjetaCreditoPlanPagos");
	                }
	            }
	        }
	    }
		private PlanPagos _tarjetaCreditoPlanPagos;
	
	    [DataMember]
	    public PromocionFinanciera TarjetaCreditoPromocionFinanciera
	    {
	        get { return _tarjetaCreditoPromocionFinanciera; }
	        set
	        {
	            if (!ReferenceEquals(_tarjetaCreditoPromocionFinanciera, value))
	            {
	                var previousValue = _tarjetaCreditoPromocionFinanciera;
	                _tarjetaCreditoPromocionFinanciera = value;
	                if (!ChangeTracker.ManualPropertySet)
	                {
	                    FixupTarjetaCreditoPromocionFinanciera(previousValue);
	                    OnNavigationPropertyChanged("TarjetaCreditoPromocionFinanciera");
	                }
	            }
	        }
	    }
		private PromocionFinanciera _tarjetaCreditoPromocionFinanciera;
	
	    /// <summary>
	    /// The owning receipt. Its Fixup keeps Recibo.MediosPago in step, copies IDDocumento into
	    /// IDRecibo, and leaves the key alone when the reference is cleared.
	    /// </summary>
	    [DataMember]
	    public Recibo Recibo
	    {
	        get { return _recibo; }
	        set
	        {
	            if (!ReferenceEquals(_recibo, value))
	            {
	                var previousValue = _recibo;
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
	    /// The payment type. Validate, ToString and the views in the other part read it, and many
	    /// of them need it loaded.
	    /// </summary>
	    [DataMember]
	    public TipoMedioPago TipoMedioPago
	    {
	        get { return _tipoMedioPago; }
	        set
	        {
	            if (!ReferenceEquals(_tipoMedioPago, value))
	            {
	                var previousValue = _tipoMedioPago;
	                _tipoMedioPago = value;
	                if (!ChangeTracker.ManualPropertySet)
	                {
	                    FixupTipoMedioPago(previousValue);
	                    OnNavigationPropertyChanged("TipoMedioPago");
	                }
	            }
	        }
	    }
		private TipoMedioPago _tipoMedioPago;
	
	    [DataMember]
	    public Vale Vale
	    {
	        get { return _vale; }
	        set
	        {
	            if (!ReferenceEquals(_vale, value))
	            {
	                var previousValue = _vale;
	                _vale = value;
	                if (!ChangeTracker.ManualPropertySet)
	                {
	                    FixupVale(previousValue);
	                    OnNavigationPropertyChanged("Vale");
	                }
	            }
	        }
	    }
		private Vale _vale;
	
	    /// <summary>
	    /// A Factura reference whose key is TarjetaCreditoIDDocDevolucionIVAPromo; its Fixup keeps
	    /// the document's RecibosMedioPagoDevIVA in step.
	    /// </summary>
	    [DataMember]
	    public Factura DocDevolucionIVAPromo
	    {
	        get { return _docDevolucionIVAPromo; }
	        set
	        {
	            if (!ReferenceEquals(_docDevolucionIVAPromo, value))
	            {
	                var previousValue = _docDevolucionIVAPromo;
	                _docDevolucionIVAPromo = value;
	                if (!ChangeTracker.ManualPropertySet)
	                {
	                    FixupDocDevolucionIVAPromo(previousValue);
	                    OnNavigationPropertyChanged("DocDevolucionIVAPromo");
	                }
	            }
	        }
	    }
		private Factura _docDevolucionIVAPromo;
	
	    /// <summary>
	    /// The collection is created on first read and subscribed to FixupCuponesConciliacion at
	    /// once, so every later Add or Remove updates the child's back-reference.
	    /// </summary>
	    [DataMember]
	    public TrackableCollection<CuponesConciliacion> CuponesConciliacion
	    {
	        get
	        {
	            if (_cuponesConciliacion == null)
	            {
	                _cuponesConciliacion = new TrackableCollection<CuponesConciliacion>();
					_cuponesConciliacion.CollectionChanged += FixupCuponesConciliacion;
	            }
	            return _cuponesConciliacion;
	        }
	        set
	        {
	            if (!ReferenceEquals(_cuponesConciliacion, value))
	            {
	                // While tracking is on, the whole collection may be replaced only under
	                // ManualPropertySet, because a swap raises no per-item events and the tracker
	                // would miss the additions and removals.
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
	                {
	                    throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
	                }
	                // The handler is moved from the old collection to the new one, so edits to the
	                // discarded collection no longer touch this entity. Items already in the new
	                // collection are not processed, since only CollectionChanged triggers the
	                // Fixup.
	                if (_cuponesConciliacion != null)
	                {
	                    _cuponesConciliacion.CollectionChanged -= FixupCuponesConciliacion;
	                }
	                _cuponesConciliacion = value;
	                if (_cuponesConciliacion != null)
	                {
	                    _cuponesConciliacion.CollectionChanged += FixupCuponesConciliacion;
	                }
	                if (!ChangeTracker.ManualPropertySet)
	                {
	                    OnNavigationPropertyChanged("CuponesConciliacion");
	                }
	            }
	        }
	    }
		private TrackableCollection<CuponesConciliacion> _cuponesConciliacion;
	
	    /// <summary>
	    /// Same lifecycle as CuponesConciliacion. Here the children's back-reference is
	    /// ReciboMedioPagoRecepcion.
	    /// </summary>
	    [DataMember]
	    public TrackableCollection<ChequeRecibido> Cheque_Recibido
	    {
	        get
	        {
	            if (_cheque_Recibido == null)
	            {
	                _cheque_Recibido = new TrackableCollection<ChequeRecibido>();
					_cheque_Recibido.CollectionChanged += FixupCheque_Recibido;
	            }
	            return _cheque_Recibido;
	        }
	        // Replacing this collection follows the same rules: it is refused under active
	        // tracking without ManualPropertySet, and the handler moves with it.
	        set
	        {
	            if (!ReferenceEquals(_cheque_Recibido, value))
	            {
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
	                {
	                    throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
	                }
	                if (_cheque_Recibido != null)
	                {
	                    _cheque_Recibido.CollectionChanged -= FixupCheque_Recibido;
	                }
	                _cheque_Recibido = value;
	                if (_cheque_Recibido != null)
	                {
	                    _cheque_Recibido.CollectionChanged += FixupCheque_Recibido;
	                }
	                if (!ChangeTracker.ManualPropertySet)
	                {
	                    OnNavigationPropertyChanged("Cheque_Recibido");
	                }
	            }
	        }
	    }
		private TrackableCollection<ChequeRecibido> _cheque_Recibido;

		#endregion
		
		#region Association Fixup
		
		/// <summary>
		/// Keeps both ends and the key consistent after TarjetaCreditoBanco is set. Example: moving
		/// from bank A to bank B with IDBanco 5 removes this line from A.Recibo_Medio_Pago, adds it
		/// to B's if absent, and sets TarjetaCreditoIDBanco to 5. The key setter then finds B's
		/// IDBanco equal, so it keeps B. skipKeys lets a caller clear the reference but keep the
		/// key; every call in this class passes the default false.
		/// </summary>
		private void FixupTarjetaCreditoBanco(Banco previousValue, bool skipKeys = false)
		{
		    // While deserializing, the collections and keys come from the stream as they are, so
		    // adjusting them here would duplicate or clear data.
		    if (IsDeserializing)
		    {
		        return;
		    }
		
		    if (previousValue != null && previousValue.Recibo_Medio_Pago.Contains(this))
		    {
		        previousValue.Recibo_Medio_Pago.Remove(this);
		    }

		    if (TarjetaCreditoBanco != null)
		    {
		        // The Contains check stops this line from being added twice when the new parent
		        // already lists it.
		        if (!TarjetaCreditoBanco.Recibo_Medio_Pago.Contains(this))
		        {
		            TarjetaCreditoBanco.Recibo_Medio_Pago.Add(this);
		        }
		        // The key is copied only after the field holds the new reference, so the key
		        // setter's mismatch check sees a matching reference and does not null it.
		        TarjetaCreditoIDBanco = TarjetaCreditoBanco.IDBanco;
		    }
		    else if(!skipKeys)
		    {
		        TarjetaCreditoIDBanco = null;
		    }

		    if (ChangeTracker.ChangeTrackingEnabled)
		    {
		        // This cancels a round trip. With original A, setting B finds no entry equal to B
		        // and records A; setting A again finds the entry equal to the current reference
		        // and removes it, so the net change disappears.
		        if (ChangeTracker.OriginalValues.ContainsKey("TarjetaCreditoBanco")
		            && ChangeTracker.OriginalValues["TarjetaCreditoBanco"] == TarjetaCreditoBanco)
		        {
		            ChangeTracker.OriginalValues.Remove("TarjetaCreditoBanco");
		        }
		        else
		        {
		            ChangeTracker.RecordOriginalValue("TarjetaCreditoBanco", previousValue);
		        }
		        // A newly attached parent that is not tracking is started, so its own later edits
		        // are recorded too.
		        if (TarjetaCreditoBanco != null && !TarjetaCreditoBanco.ChangeTracker.ChangeTrackingEnabled)
		        {
		            TarjetaCreditoBanco.StartTracking();
		        }
		    }
		}
		
		/// <summary>
		/// Same steps as FixupTarjetaCreditoBanco, but on Banco.Recibo_Medio_Pago1 and
		/// IDChequeBanco. That keeps a bank used both as card bank and as cheque bank listing this
		/// line in two separate collections.
		/// </summary>
		private void FixupChequeBanco(Banco previousValue, bool skipKeys = false)
		{
		    if (IsDeserializing)
		    {
		        return;
		    }
		
		    if (previousValue != null && previousValue.Recibo_Medio_Pago1.Contains(this))
		    {
		        previousValue.Recibo_Medio_Pago1.Remove(this);
		    }

		    if (ChequeBanco != null)
		    {
		        if (!ChequeBanco.Recibo_Medio_Pago1.Contains(this))
		        {
		            ChequeBanco.Recibo_Medio_Pago1.Add(this);
		        }
		        IDChequeBanco = ChequeBanco.IDBanco;
		    }
		    else if(!skipKeys)
		    {
		        IDChequeBanco = null;
		    }

		    if (ChangeTracker.ChangeTrackingEnabled)
		    {
		        if (ChangeTracker.OriginalValues.ContainsKey("ChequeBanco")
		            && ChangeTracker.OriginalValues["ChequeBanco"] == ChequeBanco)
		        {
		            ChangeTracker.OriginalValues.Remove("ChequeBanco");
		        }
		        else
		        {
		            ChangeTracker.RecordOriginalValue("ChequeBanco", previousValue);
		        }
		        if (ChequeBanco != null && !ChequeBanco.ChangeTracker.ChangeTrackingEnabled)
		        {
		            ChequeBanco.StartTracking();
		        }
		    }
		}
		
		/// <summary>
		/// Same steps for the loyalty client: keeps Recibo_Medio_Pago on FidelizacionCliente and
		/// TarjetaFidIDFidelizacionCliente in step with the reference.
		/// </summary>
		private void FixupTarjetaFidFidelizacionCliente(FidelizacionCliente previousValue, bool skipKeys = false)
		{
		    if (IsDeserializing)
		    {
		        return;
		    }
		
		    if (previousValue != null && previousValue.Recibo_Medio_Pago.Contains(this))
		    {
		        previousValue.Recibo_Medio_Pago.Remove(this);
		    }

		    if (TarjetaFidFidelizacionCliente != null)
		    {
		        if (!TarjetaFidFidelizacionCliente.Recibo_Medio_Pago.Contains(this))
		        {
		            TarjetaFidFidelizacionCliente.Recibo_Medio_Pago.Add(this);
		        }
		        TarjetaFidIDFidelizacionCliente = TarjetaFidFidelizacionCliente.IDFidelizacionCliente;
		    }
		    else if(!skipKeys)
		    {
		        TarjetaFidIDFidelizacionCliente = null;
		    }

		    if (ChangeTracker.ChangeTrackingEnabled)
		    {
		        if (ChangeTracker.OriginalValues.ContainsKey("TarjetaFidFidelizacionCliente")
		            && ChangeTracker.OriginalValues["TarjetaFidFidelizacionCliente"] == TarjetaFidFidelizacionCliente)
		        {
		            ChangeTracker.OriginalValues.Remove("TarjetaFidFidelizacionCliente");
		        }
		        else
		        {
		            ChangeTracker.RecordOriginalValue("TarjetaFidFidelizacionCliente", previousValue);
		        }
		        if (TarjetaFidFidelizacionCliente != null && !TarjetaFidFidelizacionCliente.ChangeTracker.ChangeTrackingEnabled)
		        {
		            TarjetaFidFidelizacionCliente.StartTracking();
		        }
		    }
		}
		
		/// <summary>
		/// Same steps for the currency: keeps Moneda.Recibo_Medio_Pago and IDMoneda in step, and
		/// records or cancels the original Moneda.
		/// </summary>
		private void FixupMoneda(Moneda previousValue, bool skipKeys = false)
		{
		    if (IsDeserializing)
		    {
		        return;
		    }
		
		    if (previousValue != null && previousValue.Recibo_Medio_Pago.Contains(this))
		    {
		        previousValue.Recibo_Medio_Pago.Remove(this);
		    }

		    if (Moneda != null)
		    {
		        if (!Moneda.Recibo_Medio_Pago.Contains(this))
		        {
		            Moneda.Recibo_Medio_Pago.Add(this);
		        }
		        IDMoneda = Moneda.IDMoneda;
		    }
		    else if(!skipKeys)
		    {
		        IDMoneda = null;
		    }

		    if (ChangeTracker.ChangeTrackingEnabled)
		    {
		        if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
		            && ChangeTracker.OriginalValues["Moneda"] == Moneda)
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
		/// Same steps for the card plan, using PlanPagos.Recibo_Medio_Pago and
		/// TarjetaCreditoIDPlanPagos.
		/// </summary>
		private void FixupTarjetaCreditoPlanPagos(PlanPagos previousValue, bool skipKeys = false)
		{
		    if (IsDeserializing)
		    {
		        return;
		    }
		
		    if (previousValue != null && previousValue.Recibo_Medio_Pago.Contains(this))
		    {
		        previousValue.Recibo_Medio_Pago.Remove(this);
		    }

		    if (TarjetaCreditoPlanPagos != null)
		    {
		        if (!TarjetaCreditoPlanPagos.Recibo_Medio_Pago.Contains(this))
		        {
		            TarjetaCreditoPlanPagos.Recibo_Medio_Pago.Add(this);
		        }
		        TarjetaCreditoIDPlanPagos = TarjetaCreditoPlanPagos.IDPlanPagos;
		    }
		    else if(!skipKeys)
		    {
		        TarjetaCreditoIDPlanPagos = null;
		    }

		    if (ChangeTracker.ChangeTrackingEnabled)
		    {
		        if (ChangeTracker.OriginalValues.ContainsKey("TarjetaCreditoPlanPagos")
		            && ChangeTracker.OriginalValues["TarjetaCreditoPlanPagos"] == TarjetaCreditoPlanPagos)
		        {
		            ChangeTracker.OriginalValues.Remove("TarjetaCreditoPlanPagos");
		        }
		        else
		        {
		            ChangeTracker.RecordOriginalValue("TarjetaCreditoPlanPagos", previousValue);
		        }
		        if (TarjetaCreditoPlanPagos != null && !TarjetaCreditoPlanPagos.ChangeTracker.ChangeTrackingEnabled)
		        {
		            TarjetaCreditoPlanPagos.StartTracking();
		        }
		    }
		}
		
		/// <summary>
		/// Same steps for the promotion, using PromocionFinanciera.Recibo_Medio_Pago and
		/// TarjetaCreditoIDPromocion.
		/// </summary>
		private void FixupTarjetaCreditoPromocionFinanciera(PromocionFinanciera previousValue, bool skipKeys = false)
		{
		    if (IsDeserializing)
		    {
		        return;
		    }
		
		    if (previousValue != null && previousValue.Recibo_Medio_Pago.Contains(this))
		    {
		        previousValue.Recibo_Medio_Pago.Remove(this);
		    }

		    if (TarjetaCreditoPromocionFinanciera != null)
		    {
		        if (!TarjetaCreditoPromocionFinanciera.Recibo_Medio_Pago.Contains(this))
		        {
		            TarjetaCreditoPromocionFinanciera.Recibo_Medio_Pago.Add(this);
		        }
		        TarjetaCreditoIDPromocion = TarjetaCreditoPromocionFinanciera.IDPromocionFinanciera;
		    }
		    else if(!skipKeys)
		    {
		        TarjetaCreditoIDPromocion = null;
		    }

		    if (ChangeTracker.ChangeTrackingEnabled)
		    {
		        if (ChangeTracker.OriginalValues.ContainsKey("TarjetaCreditoPromocionFinanciera")
		            && ChangeTracker.OriginalValues["TarjetaCreditoPromocionFinanciera"] == TarjetaCreditoPromocionFinanciera)
		        {
		            ChangeTracker.OriginalValues.Remove("TarjetaCreditoPromocionFinanciera");
		        }
		        else
		        {
		            ChangeTracker.RecordOriginalValue("TarjetaCreditoPromocionFinanciera", previousValue);
		        }
		        if (TarjetaCreditoPromocionFinanciera != null && !TarjetaCreditoPromocionFinanciera.ChangeTracker.ChangeTrackingEnabled)
		        {
		            TarjetaCreditoPromocionFinanciera.StartTracking();
		        }
		    }
		}
		
		/// <summary>
		/// Unlike the others, this has no skipKeys and no clearing branch, because IDRecibo is a
		/// non-nullable long. Clearing Recibo leaves the last key in place while taking this line
		/// out of the old receipt's MediosPago.
		/// </summary>
		private void FixupRecibo(Recibo previousValue)
		{
		    if (IsDeserializing)
		    {
		        return;
		    }
		
		    if (previousValue != null && previousValue.MediosPago.Contains(this))
		    {
		        previousValue.MediosPago.Remove(this);
		    }

		    if (Recibo != null)
		    {
		        if (!Recibo.MediosPago.Contains(this))
		        {
		            Recibo.MediosPago.Add(this);
		        }
		        // Example: assigning a receipt with IDDocumento 42 sets IDRecibo to 42, which
		        // records the previous key and marks the entity Modified if the key differed.
		        IDRecibo = Recibo.IDDocumento;
		    }

		    if (ChangeTracker.ChangeTrackingEnabled)
		    {
		        if (ChangeTracker.OriginalValues.ContainsKey("Recibo")
		            && ChangeTracker.OriginalValues["Recibo"] == Recibo)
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
		
		/// <summary>
		/// The payment type keeps no back-collection here, so only the key and the original-value
		/// bookkeeping are updated.
		/// </summary>
		private void FixupTipoMedioPago(TipoMedioPago previousValue, bool skipKeys = false)
		{
		    if (IsDeserializing)
		    {
		        return;
		    }

		    if (TipoMedioPago != null)
		    {
		        IDTipoMedioPago = TipoMedioPago.IDTipoMedioPago;
		    }
		    else if(!skipKeys)
		    {
		        IDTipoMedioPago = null;
		    }

		    if (ChangeTracker.ChangeTrackingEnabled)
		    {
		        if (ChangeTracker.OriginalValues.ContainsKey("TipoMedioPago")
		            && ChangeTracker.OriginalValues["TipoMedioPago"] == TipoMedioPago)
		        {
		            ChangeTracker.OriginalValues.Remove("TipoMedioPago");
		        }
		        else
		        {
		            ChangeTracker.RecordOriginalValue("TipoMedioPago", previousValue);
		        }
		        if (TipoMedioPago != null && !TipoMedioPago.ChangeTracker.ChangeTrackingEnabled)
		        {
		            TipoMedioPago.StartTracking();
		        }
		    }
		}
		
		/// <summary>
		/// Same steps for the voucher, using Vale.Recibo_Medio_Pago and ValeIDDocumento.
		/// </summary>
		private void FixupVale(Vale previousValue, bool skipKeys = false)
		{
		    if (IsDeserializing)
		    {
		        return;
		    }
		
		    if (previousValue != null && previousValue.Recibo_Medio_Pago.Contains(this))
		    {
		        previousValue.Recibo_Medio_Pago.Remove(this);
		    }

		    if (Vale != null)
		    {
		        if (!Vale.Recibo_Medio_Pago.Contains(this))
		        {
		            Vale.Recibo_Medio_Pago.Add(this);
		        }
		        ValeIDDocumento = Vale.IDDocumento;
		    }
		    else if(!skipKeys)
		    {
		        ValeIDDocumento = null;
		    }

		    if (ChangeTracker.ChangeTrackingEnabled)
		    {
		        if (ChangeTracker.OriginalValues.ContainsKey("Vale")
		            && ChangeTracker.OriginalValues["Vale"] == Vale)
		        {
		            ChangeTracker.OriginalValues.Remove("Vale");
		        }
		        else
		        {
		            ChangeTracker.RecordOriginalValue("Vale", previousValue);
		        }
		        if (Vale != null && !Vale.ChangeTracker.ChangeTrackingEnabled)
		        {
		            Vale.StartTracking();
		        }
		    }
		}
		
		/// <summary>
		/// Same steps for the related Factura, using RecibosMedioPagoDevIVA and
		/// TarjetaCreditoIDDocDevolucionIVAPromo.
		/// </summary>
		private void FixupDocDevolucionIVAPromo(Factura previousValue, bool skipKeys = false)
		{
		    if (IsDeserializing)
		    {
		        return;
		    }
		
		    if (previousValue != null && previousValue.RecibosMedioPagoDevIVA.Contains(this))
		    {
		        previousValue.RecibosMedioPagoDevIVA.Remove(this);
		    }

		    if (DocDevolucionIVAPromo != null)
		    {
		        if (!DocDevolucionIVAPromo.RecibosMedioPagoDevIVA.Contains(this))
		        {
		            DocDevolucionIVAPromo.RecibosMedioPagoDevIVA.Add(this);
		        }
		        TarjetaCreditoIDDocDevolucionIVAPromo = DocDevolucionIVAPromo.IDDocumento;
		    }
		    else if(!skipKeys)
		    {
		        TarjetaCreditoIDDocDevolucionIVAPromo = null;
		    }

		    if (ChangeTracker.ChangeTrackingEnabled)
		    {
		        if (ChangeTracker.OriginalValues.ContainsKey("DocDevolucionIVAPromo")
		            && ChangeTracker.OriginalValues["DocDevolucionIVAPromo"] == DocDevolucionIVAPromo)
		        {
		            ChangeTracker.OriginalValues.Remove("DocDevolucionIVAPromo");
		        }
		        else
		        {
		            ChangeTracker.RecordOriginalValue("DocDevolucionIVAPromo", previousValue);
		        }
		        if (DocDevolucionIVAPromo != null && !DocDevolucionIVAPromo.ChangeTracker.ChangeTrackingEnabled)
		        {
		            DocDevolucionIVAPromo.StartTracking();
		        }
		    }
		}
		
		/// <summary>
		/// Keeps each CuponesConciliacion's ReciboMedioPago pointing at this line as items enter or
		/// leave the collection. When tracking is on, it also starts tracking each new item and
		/// records the additions and removals. A Reset event carries neither NewItems nor OldItems,
		/// so nothing is done for it here.
		/// </summary>
		private void FixupCuponesConciliacion(object sender, NotifyCollectionChangedEventArgs e)
		{
		    if (IsDeserializing)
		    {
		        return;
		    }
		
		    if (e.NewItems != null)
		    {
		        foreach (CuponesConciliacion item in e.NewItems)
		        {
		            // Every added item is pointed at this line, even if it belonged to another one
		            // before.
		            item.ReciboMedioPago = this;
		            if (ChangeTracker.ChangeTrackingEnabled)
		            {
		                if (!item.ChangeTracker.ChangeTrackingEnabled)
		                {
		                    item.StartTracking();
		                }
		
		                // The addition is recorded under the collection's name only while this
		                // entity is tracking; untracked edits leave no trace in the tracker.
		                ChangeTracker.RecordAdditionToCollectionProperties("CuponesConciliacion", item);
		            }
		        }
		    }
		
		    if (e.OldItems != null)
		    {
		        foreach (CuponesConciliacion item in e.OldItems)
		        {
		            // The back-reference is cleared only if it still points here. An item already
		            // moved to another line keeps its new parent when this collection reports the
		            // removal later.
		            if (ReferenceEquals(item.ReciboMedioPago, this))
		            {
		                item.ReciboMedioPago = null;
		            }
		            if (ChangeTracker.ChangeTrackingEnabled)
		            {
		                ChangeTracker.RecordRemovalFromCollectionProperties("CuponesConciliacion", item);
		            }
		        }
		    }
		}
		
		/// <summary>
		/// Same handling as FixupCuponesConciliacion for ChequeRecibido children, through their
		/// ReciboMedioPagoRecepcion reference, and recorded under the name Cheque_Recibido.
		/// </summary>
		private void FixupCheque_Recibido(object sender, NotifyCollectionChangedEventArgs e)
		{
		    if (IsDeserializing)
		    {
		        return;
		    }
		
		    if (e.NewItems != null)
		    {
		        foreach (ChequeRecibido item in e.NewItems)
		        {
		            item.ReciboMedioPagoRecepcion = this;
		            if (ChangeTracker.ChangeTrackingEnabled)
		            {
		                if (!item.ChangeTracker.ChangeTrackingEnabled)
		                {
		                    item.StartTracking();
		                }
		
		                ChangeTracker.RecordAdditionToCollectionProperties("Cheque_Recibido", item);
		            }
		        }
		    }
		
		    if (e.OldItems != null)
		    {
		        foreach (ChequeRecibido item in e.OldItems)
		        {
		            // As with the coupons, an item already attached to another line keeps that
		            // line.
		            if (ReferenceEquals(item.ReciboMedioPagoRecepcion, this))
		            {
		                item.ReciboMedioPagoRecepcion = null;
		            }
		            if (ChangeTracker.ChangeTrackingEnabled)
		            {
		                ChangeTracker.RecordRemovalFromCollectionProperties("Cheque_Recibido", item);
		            }
		        }
		    }
		}

		#endregion
		
		#region Deserialization Methods
		
		/// <summary>
		/// This method is called during the object graph's deserialization process.
		/// </summary>
		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
		    // Set before any member is read, so every IsDeserializing check in the setters and all
		    // Fixup methods stand aside while the serializer fills fields and collections.
		    IsDeserializing = true;
		}
		
		/// <summary>
		/// This method is called after the object graph has been deserialized and is ready for use.
		/// </summary>
		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
		    // Runs once the graph is complete. Fixups stay off for the values already loaded, and
		    // from here on each setter behaves normally.
		    IsDeserializing = false;
		    // Tracking is switched on for every deserialized instance, whatever it was when
		    // serialized, so later edits are recorded.
		    ChangeTracker.ChangeTrackingEnabled = true;
		}
		
		/// <summary>
		/// Only the two deserialization hooks change this flag; derived classes can read it.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

        #endregion
	
		#region Equals
		/// <summary>
		/// A positive ID gives a hash taken from the ID, so ID 42 hashes to 42. A line with ID 0 or
		/// less uses the default object hash instead.
		/// </summary>
		public override int GetHashCode()
		{
			if (ID > 0)
				return (Int32)ID;
			
			return base.GetHashCode();
		}

		#endregion
	}
}

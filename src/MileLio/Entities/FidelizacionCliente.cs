/*
 * Holds one record that ties a ClienteRetail to a TarjetaFidelizacion and carries a Numero, a
 * decimal Puntos balance, audit fields and an optional Vencimiento date, while keeping itself and
 * its related objects consistent for change tracking and data-contract serialization. Scalar
 * setters ignore unchanged values, hand the old value to the ChangeTracker and then call
 * OnPropertyChanged, which moves an entity that is neither Added nor Deleted to Modified and
 * raises PropertyChanged. Reference setters run a Fixup method that moves this object between the
 * old and new parent's collection and copies the parent's key into the matching ID field.
 * Collection properties are created on first read and wired to Fixup handlers that set or clear
 * each child's back reference. While IsDeserializing is true that fixup is skipped, and tracking
 * is switched on once the object has been read.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;


namespace MileLio.Entities
{
	/// <summary>
	/// The KnownType list names the types the data-contract serializer must accept in this object's
	/// graph, and IsReference=true writes shared objects once and refers back to them, so the
	/// two-way links between this object and its parents and children round-trip without endless
	/// recursion.
	/// </summary>
	[KnownType(typeof(ClienteRetail))]
	[KnownType(typeof(Factura))]
	[KnownType(typeof(TarjetaFidelizacion))]
	[KnownType(typeof(FacturaMedioPago))]
	[KnownType(typeof(ReciboMedioPago))]
	[KnownType(typeof(MovimientoFidelizacion))]
	[DataContract(IsReference=true)]
	public class FidelizacionCliente : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
	{
		/// <summary>
		/// Backing field for both ID and IDFidelizacionCliente.
		/// </summary>
		private long _iDFidelizacionCliente;
		private long _numero;
		private decimal _puntos;
		private long _iDClienteRetail;
		private long _iDTarjetaFidelizacion;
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
		private bool _borrado;
		private DateTime? _vencimiento;
		private ClienteRetail _clienteRetail;
		/// <summary>
		/// All four collection fields stay null until their property is first read; the getter then
		/// creates the collection and subscribes its Fixup handler.
		/// </summary>
		private TrackableCollection<Factura> _facturas;
		private TarjetaFidelizacion _tarjetaFidelizacion;
		private TrackableCollection<FacturaMedioPago> _facturasMedioPago;
		private TrackableCollection<ReciboMedioPago> _recibo_Medio_Pago;
		private TrackableCollection<MovimientoFidelizacion> _mOVIMIENTO_FIDELIZACION;
		/// <summary>
		/// Created on first read of ChangeTracker; every setter goes through that property, so the
		/// first write always creates it.
		/// </summary>
		private ObjectChangeTracker _changeTracker;

		#region Primitive Properties
		
		/// <summary>
		/// Read-only alias of the key with no tracking or notification; GetHashCode relies on it.
		/// </summary>
		[DataMember]
		public long ID
		{
			get { return _iDFidelizacionCliente; }
		}

		/// <summary>
		/// The static and instance members return the same key property name, so callers can get it
		/// with or without an instance.
		/// </summary>
		[DataMember]
		public static string StaticIDPropertyName
		{
			get { return "IDFidelizacionCliente"; }
		}
		
		[DataMember]
		public string IDPropertyName
		{
			get { return "IDFidelizacionCliente"; }
		}
		
		/// <summary>
		/// True because the key is the single property IDFidelizacionCliente.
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

		[DataMember]
		public long IDFidelizacionCliente
		{
			get { return _iDFidelizacionCliente; }
			set
			{
				// Comparing first lets the same key be reassigned even on a tracked object without
				// throwing.
				if (_iDFidelizacionCliente != value)
				{
					// A key may change only while tracking is off or the object is Added; for
					// example, a tracked Unchanged object whose key goes from 5 to 6 throws here.
					// Unlike the other scalars, no original value is recorded for the key.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
						throw new InvalidOperationException("The property 'IDFidelizacionCliente' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					_iDFidelizacionCliente = value;
					OnPropertyChanged("IDFidelizacionCliente");
				}
			}
		}

		[DataMember]
		public long Numero
		{
			get { return _numero; }
			set
			{
				if (_numero != value)
				{
					// The old value is handed over before the field is overwritten, because
					// afterwards it is gone.
					ChangeTracker.RecordOriginalValue("Numero", _numero);
					_numero = value;
					OnPropertyChanged("Numero");
				}
			}
		}

		[DataMember]
		public decimal Puntos
		{
			get { return _puntos; }
			set
			{
				if (_puntos != value)
				{
					ChangeTracker.RecordOriginalValue("Puntos", _puntos);
					_puntos = value;
					OnPropertyChanged("Puntos");
				}
			}
		}

		[DataMember]
		public long IDClienteRetail
		{
			get { return _iDClienteRetail; }
			set
			{
				if (_iDClienteRetail != value)
				{
					ChangeTracker.RecordOriginalValue("IDClienteRetail", _iDClienteRetail);
					// While the serializer fills the object, the key and the reference are each
					// taken as read and are not checked against each other.
					if (!IsDeserializing)
					{
						// If the attached client's IDCliente disagrees with the new key, the
						// reference is dropped so the two cannot contradict each other. For
						// example, with ClienteRetail.IDCliente 7, setting 9 nulls ClienteRetail,
						// whose fixup removes this from that client's Fidelizaciones, and the
						// field then becomes 9.
						if (ClienteRetail != null && ClienteRetail.IDCliente != value)
						{
							ClienteRetail = null;
						}
					}
					_iDClienteRetail = value;
					OnPropertyChanged("IDClienteRetail");
				}
			}
		}

		[DataMember]
		public long IDTarjetaFidelizacion
		{
			get { return _iDTarjetaFidelizacion; }
			set
			{
				if (_iDTarjetaFidelizacion != value)
				{
					ChangeTracker.RecordOriginalValue("IDTarjetaFidelizacion", _iDTarjetaFidelizacion);
					if (!IsDeserializing)
					{
						// Same rule as IDClienteRetail: a card whose IDTarjetaFidelizacion differs
						// from the new key is detached first.
						if (TarjetaFidelizacion != null && TarjetaFidelizacion.IDTarjetaFidelizacion != value)
						{
							TarjetaFidelizacion = null;
						}
					}
					_iDTarjetaFidelizacion = value;
					OnPropertyChanged("IDTarjetaFidelizacion");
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
				// Lifted comparison on a nullable: null to null is no change, while null to a
				// value and back are both changes.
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
				// String != compares contents, so assigning an equal string is ignored, but null
				// and the empty string count as different.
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
				// Arrays are compared by reference, so assigning a new array with the same bytes
				// still counts as a change and is recorded.
				if (_rowVersion != value)
				{
					ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
					_rowVersion = value;
					OnPropertyChanged("RowVersion");
				}
			}
		}

		[DataMember]
		public bool Borrado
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

		[DataMember]
		public DateTime? Vencimiento
		{
			get { return _vencimiento; }
			set
			{
				// Read by DiasRestanteVencimiento to work out the remaining days.
				if (_vencimiento != value)
				{
					ChangeTracker.RecordOriginalValue("Vencimiento", _vencimiento);
					_vencimiento = value;
					OnPropertyChanged("Vencimiento");
				}
			}
		}

		#endregion
		#region Navigation Properties
		
		/// <summary>
		/// With ManualPropertySet the reference is only stored, without fixup or notification.
		/// Otherwise the field must be assigned before FixupClienteRetail runs, because the fixup
		/// reads the new value through the property and takes the old one as its argument.
		/// </summary>
		[DataMember]
		public ClienteRetail ClienteRetail
		{
			get { return _clienteRetail; }
			set
			{
				if (!ReferenceEquals(_clienteRetail, value))
				{
					ClienteRetail previousValue = null;
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _clienteRetail;
					}
					_clienteRetail = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupClienteRetail(previousValue);
						OnNavigationPropertyChanged("ClienteRetail");
					}
				}
			}
		}
		
		[DataMember]
		public TrackableCollection<Factura> Facturas
		{
			get
			{
				// Lazy creation with the handler attached means that items added through this
				// getter always get their back reference set.
				if (_facturas == null)
				{
					_facturas = new TrackableCollection<Factura>();
					_facturas.CollectionChanged += FixupFacturas;
				}
				return _facturas;
			}
			set
			{
				if (!ReferenceEquals(_facturas, value))
				{
					// With tracking on, a caller must change the contents instead of assigning a
					// new collection, unless ManualPropertySet is set.
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{ 
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
					// The handler moves from the old collection to the new one. Items already in
					// the new collection raise no event, so no fixup runs for them.
					if (_facturas != null)
					{ 
						_facturas.CollectionChanged -= FixupFacturas;
					}
					_facturas = value;
					if (_facturas != null)
					{ 
						_facturas.CollectionChanged += FixupFacturas;
					}
					if (!ChangeTracker.ManualPropertySet)
					{
						OnNavigationPropertyChanged("Facturas");
					}
				}
			}
		}

		[DataMember]
		public TarjetaFidelizacion TarjetaFidelizacion
		{
			get { return _tarjetaFidelizacion; }
			set
			{
				if (!ReferenceEquals(_tarjetaFidelizacion, value))
				{
					TarjetaFidelizacion previousValue = null;
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _tarjetaFidelizacion;
					}
					_tarjetaFidelizacion = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupTarjetaFidelizacion(previousValue);
						OnNavigationPropertyChanged("TarjetaFidelizacion");
					}
				}
			}
		}
		
		[DataMember]
		public TrackableCollection<FacturaMedioPago> FacturasMedioPago
		{
			get
			{
				if (_facturasMedioPago == null)
				{
					_facturasMedioPago = new TrackableCollection<FacturaMedioPago>();
					_facturasMedioPago.CollectionChanged += FixupFacturasMedioPago;
				}
				return _facturasMedioPago;
			}
			set
			{
				if (!ReferenceEquals(_facturasMedioPago, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{ 
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
					if (_facturasMedioPago != null)
					{ 
						_facturasMedioPago.CollectionChanged -= FixupFacturasMedioPago;
					}
					_facturasMedioPago = value;
					if (_facturasMedioPago != null)
					{ 
						_facturasMedioPago.CollectionChanged += FixupFacturasMedioPago;
					}
					if (!ChangeTracker.ManualPropertySet)
					{
						OnNavigationPropertyChanged("FacturasMedioPago");
					}
				}
			}
		}
		
		[DataMember]
		public TrackableCollection<ReciboMedioPago> Recibo_Medio_Pago
		{
			get
			{
				if (_recibo_Medio_Pago == null)
				{
					_recibo_Medio_Pago = new TrackableCollection<ReciboMedioPago>();
					_recibo_Medio_Pago.CollectionChanged += FixupRecibo_Medio_Pago;
				}
				return _recibo_Medio_Pago;
			}
			set
			{
				if (!ReferenceEquals(_recibo_Medio_Pago, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{ 
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
					if (_recibo_Medio_Pago != null)
					{ 
						_recibo_Medio_Pago.CollectionChanged -= FixupRecibo_Medio_Pago;
					}
					_recibo_Medio_Pago = value;
					if (_recibo_Medio_Pago != null)
					{ 
						_recibo_Medio_Pago.CollectionChanged += FixupRecibo_Medio_Pago;
					}
					if (!ChangeTracker.ManualPropertySet)
					{
						OnNavigationPropertyChanged("Recibo_Medio_Pago");
					}
				}
			}
		}
		
		[DataMember]
		public TrackableCollection<MovimientoFidelizacion> MOVIMIENTO_FIDELIZACION
		{
			get
			{
				if (_mOVIMIENTO_FIDELIZACION == null)
				{
					_mOVIMIENTO_FIDELIZACION = new TrackableCollection<MovimientoFidelizacion>();
					_mOVIMIENTO_FIDELIZACION.CollectionChanged += FixupMOVIMIENTO_FIDELIZACION;
				}
				return _mOVIMIENTO_FIDELIZACION;
			}
			set
			{
				if (!ReferenceEquals(_mOVIMIENTO_FIDELIZACION, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{ 
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
					if (_mOVIMIENTO_FIDELIZACION != null)
					{ 
						_mOVIMIENTO_FIDELIZACION.CollectionChanged -= FixupMOVIMIENTO_FIDELIZACION;
					}
					_mOVIMIENTO_FIDELIZACION = value;
					if (_mOVIMIENTO_FIDELIZACION != null)
					{ 
						_mOVIMIENTO_FIDELIZACION.CollectionChanged += FixupMOVIMIENTO_FIDELIZACION;
					}
					if (!ChangeTracker.ManualPropertySet)
					{
						OnNavigationPropertyChanged("MOVIMIENTO_FIDELIZACION");
					}
				}
			}
		}
		#endregion
		#region ChangeTracking
		
		/// <summary>
		/// Added stays Added and Deleted stays Deleted, so an insert is not turned into an update
		/// and a delete is not undone; an Unchanged object becomes Modified. Listeners are notified
		/// after the state change.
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
		/// Raises the event without touching State; changes to references and collections are
		/// recorded by the Fixup methods instead.
		/// </summary>
		protected virtual void OnNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Explicit implementation, so subscribers must go through the INotifyPropertyChanged
		/// interface; the handlers are stored on the private event below.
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
		/// Assigning a tracker moves the HandleObjectStateChanging subscription from the old
		/// tracker to the new one, so only the current tracker can trigger
		/// ClearNavigationProperties.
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
		
		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
			// Only the move to Deleted matters: clearing the navigation properties detaches this
			// object from its parents and children.
			if (e.NewState == ObjectState.Deleted)
			{
				ClearNavigationProperties();
			}
		}
		
		// This entity type is the dependent end in at least one association that performs cascade deletes.
		// This event handler will process notifications that occur when the principal end is deleted.
		internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
		{
			// Follows only the principal's change to Deleted; any other state change of the
			// principal is ignored.
			if (e.NewState == ObjectState.Deleted)
			{
				this.MarkAsDeleted();
			}
		}
		/// <summary>
		/// True only between the OnDeserializing and OnDeserialized callbacks; the key setters and
		/// every Fixup method check it.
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
			// Tracking is switched on only after all members have been read, so the values written
			// by the serializer are not recorded as changes.
			ChangeTracker.ChangeTrackingEnabled = true;
		}
		
		/// <summary>
		/// Setting the references to null runs their Fixup methods, which remove this object from
		/// the previous parents' collections. Each collection is read through its getter, so one
		/// never touched is created and subscribed just to be cleared.
		/// </summary>
		protected virtual void ClearNavigationProperties()
		{
			ClienteRetail = null;
			Facturas.Clear();
			TarjetaFidelizacion = null;
			FacturasMedioPago.Clear();
			Recibo_Medio_Pago.Clear();
			MOVIMIENTO_FIDELIZACION.Clear();
		}
		
		private void FixupClienteRetail(ClienteRetail previousValue)
		{
			// Skipped during deserialization, when both ends of the link are restored from the
			// stream.
			if (IsDeserializing)
			{
				return;
			}
			
			// The Contains checks stop this object from being removed twice or added twice when
			// the parent's collection has already been updated.
			if (previousValue != null && previousValue.Fidelizaciones.Contains(this))
			{
				previousValue.Fidelizaciones.Remove(this);
			}
			
			if (ClienteRetail != null)
			{
				if (!ClienteRetail.Fidelizaciones.Contains(this))
				{
					ClienteRetail.Fidelizaciones.Add(this);
				}
				// Goes through the IDClienteRetail setter; the IDs now match, so that setter keeps
				// the reference. For example, a new client with IDCliente 12 sets IDClienteRetail
				// to 12.
				IDClienteRetail = ClienteRetail.IDCliente;
			}
			
			if (ChangeTracker.ChangeTrackingEnabled)
			{
				// If the recorded original is the object now assigned, the change has been undone
				// and the entry is removed. For example, going from A to B records A, and going
				// back to A deletes that entry; otherwise the previous value is recorded.
				if (ChangeTracker.OriginalValues.ContainsKey("ClienteRetail") && ReferenceEquals(ChangeTracker.OriginalValues["ClienteRetail"], ClienteRetail))
				{
					ChangeTracker.OriginalValues.Remove("ClienteRetail");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("ClienteRetail", previousValue);
				}
				// A newly attached client that is not yet tracked starts tracking, so its own
				// later changes are recorded.
				if (ClienteRetail != null && !ClienteRetail.ChangeTracker.ChangeTrackingEnabled)
				{
					ClienteRetail.StartTracking();
				}
			}
		}
		
		/// <summary>
		/// Mirror of FixupClienteRetail for the card: it moves this object between the cards'
		/// FidelizacionesClientes collections, copies IDTarjetaFidelizacion and records the
		/// original reference.
		/// </summary>
		private void FixupTarjetaFidelizacion(TarjetaFidelizacion previousValue)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (previousValue != null && previousValue.FidelizacionesClientes.Contains(this))
			{
				previousValue.FidelizacionesClientes.Remove(this);
			}
			
			if (TarjetaFidelizacion != null)
			{
				if (!TarjetaFidelizacion.FidelizacionesClientes.Contains(this))
				{
					TarjetaFidelizacion.FidelizacionesClientes.Add(this);
				}
				IDTarjetaFidelizacion = TarjetaFidelizacion.IDTarjetaFidelizacion;
			}
			
			if (ChangeTracker.ChangeTrackingEnabled)
			{
				if (ChangeTracker.OriginalValues.ContainsKey("TarjetaFidelizacion") && ReferenceEquals(ChangeTracker.OriginalValues["TarjetaFidelizacion"], TarjetaFidelizacion))
				{
					ChangeTracker.OriginalValues.Remove("TarjetaFidelizacion");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("TarjetaFidelizacion", previousValue);
				}
				if (TarjetaFidelizacion != null && !TarjetaFidelizacion.ChangeTracker.ChangeTrackingEnabled)
				{
					TarjetaFidelizacion.StartTracking();
				}
			}
		}
		
		private void FixupFacturas(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (e.NewItems != null)
			{
				// Each added child points back to this object; when tracking is on, the child
				// starts tracking and the addition is recorded under the "Facturas" name.
				foreach (Factura item in e.NewItems)
				{
					item.FidelizacionCliente = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("Facturas", item);
					}
				}
			}
			
			if (e.OldItems != null)
			{
				foreach (Factura item in e.OldItems)
				{
					// The back reference is cleared only if it still points here, so a child that
					// has already moved to another record stays attached to that record.
					if (ReferenceEquals(item.FidelizacionCliente, this))
					{
						item.FidelizacionCliente = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("Facturas", item);
					}
				}
			}
		}
		
		private void FixupFacturasMedioPago(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (e.NewItems != null)
			{
				foreach (FacturaMedioPago item in e.NewItems)
				{
					// Same pattern as FixupFacturas, but the back reference on these children is
					// TarjetaFidFidelizacionCliente.
					item.TarjetaFidFidelizacionCliente = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("FacturasMedioPago", item);
					}
				}
			}
			
			if (e.OldItems != null)
			{
				foreach (FacturaMedioPago item in e.OldItems)
				{
					if (ReferenceEquals(item.TarjetaFidFidelizacionCliente, this))
					{
						item.TarjetaFidFidelizacionCliente = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("FacturasMedioPago", item);
					}
				}
			}
		}
		
		private void FixupRecibo_Medio_Pago(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (e.NewItems != null)
			{
				foreach (ReciboMedioPago item in e.NewItems)
				{
					// Also sets TarjetaFidFidelizacionCliente as the back reference, and records
					// changes under "Recibo_Medio_Pago".
					item.TarjetaFidFidelizacionCliente = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("Recibo_Medio_Pago", item);
					}
				}
			}
			
			if (e.OldItems != null)
			{
				foreach (ReciboMedioPago item in e.OldItems)
				{
					if (ReferenceEquals(item.TarjetaFidFidelizacionCliente, this))
					{
						item.TarjetaFidFidelizacionCliente = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("Recibo_Medio_Pago", item);
					}
				}
			}
		}
		
		private void FixupMOVIMIENTO_FIDELIZACION(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (e.NewItems != null)
			{
				foreach (MovimientoFidelizacion item in e.NewItems)
				{
					// Movements use FidelizacionCliente as their back reference, and changes are
					// recorded under "MOVIMIENTO_FIDELIZACION".
					item.FidelizacionCliente = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("MOVIMIENTO_FIDELIZACION", item);
					}
				}
			}
			
			if (e.OldItems != null)
			{
				foreach (MovimientoFidelizacion item in e.OldItems)
				{
					if (ReferenceEquals(item.FidelizacionCliente, this))
					{
						item.FidelizacionCliente = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("MOVIMIENTO_FIDELIZACION", item);
					}
				}
			}
		}
		#endregion

		#region MileLioEntityExtensions

		public virtual void Validate()
		{
			// Each parent may be given either by key or by an attached object, because a new
			// parent can still have ID 0. For example, IDClienteRetail 0 with a ClienteRetail set
			// passes. The checks run in order, so only the first failing property is reported.
			if (IDClienteRetail == 0 && ClienteRetail == null)
			{
				throw new InvalidPropertyValueException(this, "ClienteRetail");
			}
	
			// Numero must be positive, so 0 or -3 throws; Puntos and Vencimiento are not checked.
			if (Numero <= 0)
			{
				throw new InvalidPropertyValueException(this, "Numero");
			}
	
			if (IDTarjetaFidelizacion == 0 && TarjetaFidelizacion == null)
			{
				throw new InvalidPropertyValueException(this, "TarjetaFidelizacion");
			}
		}

		public virtual List<UniqueConstraint> GetUniqueKeyProperties()
		{
			var constraints = new List<UniqueConstraint>();
			// Declares one constraint over the TarjetaFidelizacion and the Numero taken together.
			constraints.Add(
				new UniqueConstraint<FidelizacionCliente>(null, 
						x => x.TarjetaFidelizacion,
						x => x.Numero));
			return constraints;
		}

		public int? DiasRestanteVencimiento
		{
			get
			{
				if (this.Vencimiento != null)
				{
					// Whole days from local midnight today, truncated toward zero. A Vencimiento
					// 10 days ahead at 00:00 gives 10, today at 18:00 gives 0, and yesterday gives
					// -1; with no date the result is null.
					return (this.Vencimiento.Value - DateTime.Today).Days;
				}
				
				return null;
			}
		}
		
		public override bool Equals(Object o)
		{
			return this.IsEntityEqual(o);
		}

		public override string ToString()
		{
			// "#,#0.##" adds group separators, keeps at least one integer digit and shows up to
			// two decimals, using the current culture; in en-US, 1234.5 gives "1,234.5". A null
			// card leaves an empty part before the " - ".
			return $"{TarjetaFidelizacion} - { String.Format("{0:#,#0.##}", Puntos) }";
		}

		public override int GetHashCode()
		{
			// An object with a positive ID hashes by that ID cast to int, so for example
			// 4294967297 becomes 1. Without a key it falls back to the reference hash, so the hash
			// taken before the key is assigned differs from the one taken after.
			if (this.ID > 0)
			{
				return (int) this.ID;
			}
			else
			{
				return base.GetHashCode();
			}
		}

		#endregion
	}
}

/*
 * Holds one stored balance record, keyed by IDSaldoCalculado and linked by three foreign keys to a
 * client, a company and a currency, together with audit fields, a row version and six free data
 * fields. Every scalar setter records the old value in the ChangeTracker before it assigns the new
 * one and raises PropertyChanged, which also marks the entity Modified. Navigation setters run a
 * Fixup method that keeps each parent's SALDOS_CALCULADOS collection and the matching foreign key
 * in step. While data contract deserialization is running, Fixup and foreign key clearing are
 * skipped, and change tracking is switched on once it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Entities;

namespace MileLio.Entities
{
#region SaldosCalculados

	[DataContract(IsReference=true)]
	[KnownType(typeof(Cliente))]
	[KnownType(typeof(Empresa))]
	[KnownType(typeof(Moneda))]
	public class SaldosCalculado: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
	{
	    #region Primitive Properties
	    /// <summary>
	    /// Read-only alias over the same backing field as IDSaldoCalculado, so ID and
	    /// IDSaldoCalculado always return the same value.
	    /// </summary>
	    [DataMember]
		public long ID
		{
			get { return _iDSaldoCalculado; }
		}

		/// <summary>
		/// Names the key property as a string and reports a single-column key, both as static and
		/// as instance values.
		/// </summary>
		[DataMember]
		public static string StaticIDPropertyName{get { return "IDSaldoCalculado"; } }
		[DataMember]
		public string IDPropertyName{get { return "IDSaldoCalculado"; } }
		[DataMember]
		public static bool StaticHasOnePropertyID{get { return true; } }
		[DataMember]
		public bool HasOnePropertyID{get { return true; } }

		[DataMember]
		public long IDSaldoCalculado
		{
			get { return _iDSaldoCalculado; }
			set
			{
				if (_iDSaldoCalculado != value)
				{
					// Once tracking is on, the key can change only while the entity is Added; for
					// example, a tracked entity in the Unchanged state throws here.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
						throw new InvalidOperationException("The property '" + "IDSaldoCalculado" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
		
					_iDSaldoCalculado = value;
					OnPropertyChanged("IDSaldoCalculado");
				}
			}
		}
		private long _iDSaldoCalculado;


		[DataMember]
		public long IDCliente
		{
			get { return _iDCliente; }
			set
			{
				if (_iDCliente != value)
				{
					// The old value is recorded before the field is overwritten, so the tracker
					// receives the previous IDCliente rather than the new one.
					ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente);
					// During deserialization the key and the Cliente reference can arrive in
					// either order, so a Cliente already read is not cleared here.
					if (!IsDeserializing)
					{
						// A loaded Cliente with a different key is dropped. For example, with
						// Cliente.IDCliente 5 and a new value of 7, Cliente becomes null, and
						// FixupCliente removes this entity from that client's collection.
						if (this.Cliente != null && this.Cliente.IDCliente != value)
						{
							this.Cliente = null;
						}
					}
					_iDCliente = value;
					OnPropertyChanged("IDCliente");
				}
			}
		}
		private long _iDCliente;

		[DataMember]
		public long IDMoneda
		{
			get { return _iDMoneda; }
			set
			{
				if (_iDMoneda != value)
				{
					// Same pattern as IDCliente: record the old value, drop a mismatched Moneda
					// unless deserializing, then assign.
					ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
					if (!IsDeserializing)
					{
						if (this.Moneda != null && this.Moneda.IDMoneda != value)
						{
							this.Moneda = null;
						}
					}
					_iDMoneda = value;
					OnPropertyChanged("IDMoneda");
				}
			}
		}
		private long _iDMoneda;

		[DataMember]
		public long IDEmpresa
		{
			get { return _iDEmpresa; }
			set
			{
				if (_iDEmpresa != value)
				{
					// Same pattern as IDCliente, applied to the Empresa reference.
					ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
					if (!IsDeserializing)
					{
						if (this.Empresa != null && this.Empresa.IDEmpresa != value)
						{
							this.Empresa = null;
						}
					}
					_iDEmpresa = value;
					OnPropertyChanged("IDEmpresa");
				}
			}
		}
		private long _iDEmpresa;

		[DataMember]
		public System.DateTime FechaCalculo
		{
			get { return _fechaCalculo; }
			set
			{
				if (_fechaCalculo != value)
				{
					ChangeTracker.RecordOriginalValue("FechaCalculo", _fechaCalculo);
					_fechaCalculo = value;
					OnPropertyChanged("FechaCalculo");
				}
			}
		}
		private System.DateTime _fechaCalculo;

		[DataMember]
		public Nullable<decimal> DEUDA
		{
			get { return _dEUDA; }
			set
			{
				// The lifted nullable comparison counts null to 5 as a change and null to null as
				// no change.
				if (_dEUDA != value)
				{
					ChangeTracker.RecordOriginalValue("DEUDA", _dEUDA);
					_dEUDA = value;
					OnPropertyChanged("DEUDA");
				}
			}
		}
		private Nullable<decimal> _dEUDA;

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
		public byte[] RowVersion
		{
			get { return _rowVersion; }
			set
			{
				// Arrays are compared by reference, so assigning a new array with identical bytes
				// still records an original value and marks the entity Modified.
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
				// String inequality compares contents, so an equal string held in a different
				// instance is not treated as a change.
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

		[DataMember]
		public Cliente Cliente
		{
			get { return _cliente; }
			set
			{
				// Reference comparison means that assigning an equal but distinct Cliente instance
				// still runs the fixup.
				if (!ReferenceEquals(_cliente, value))
				{
					var previousValue = _cliente;
					_cliente = value;
					// When ManualPropertySet is true, only the field is assigned: there is no
					// fixup, no original value and no PropertyChanged event.
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupCliente(previousValue);
						OnNavigationPropertyChanged("Cliente");
					}
				}
			}
		}
		private Cliente _cliente;


		[DataMember]
		public Empresa Empresa
		{
			get { return _empresa; }
			set
			{
				if (!ReferenceEquals(_empresa, value))
				{
					var previousValue = _empresa;
					_empresa = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupEmpresa(previousValue);
						OnNavigationPropertyChanged("Empresa");
					}
				}
			}
		}
		private Empresa _empresa;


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

	    #endregion

	    #region ChangeTracking
		
		#region INotifyPropertyChanged Members
	
		/// <summary>
		/// Unchanged or Modified entities become Modified, while Added and Deleted entities keep
		/// their state. Subscribers are notified after the state is updated.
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
		/// Unlike OnPropertyChanged, this raises the event without touching the tracker state; any
		/// state change for references comes from the Fixup methods.
		/// </summary>
		protected virtual void OnNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// The event is implemented explicitly, so subscribers must go through the
		/// INotifyPropertyChanged interface.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}
		private event PropertyChangedEventHandler _propertyChanged;
		#endregion
		
		
		#region IObjectWithChangeTracker Members
		[DataMember]
		public ObjectChangeTracker ChangeTracker
		{
		    get 
		    {
                // The tracker is created on first read, so the getter never returns null, even
                // after the setter has assigned null.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker; 
		    }
		    set
		    {
                // The handler is unhooked from the old tracker first, so a replaced tracker no
                // longer clears this entity's references when it is deleted.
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

	    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
	    {
	        // Moving to Deleted clears all three references. Each assignment passes through its
	        // setter, which removes this entity from the parent collections.
	        if(e.NewState == ObjectState.Deleted)
	        {
	            ClearNavigationProperties();
	        }
	    }
		#endregion
		#region TrackableCollection Event handlers
		/// <summary>
		/// Handler for a related object's state change: when the observed object becomes Deleted,
		/// this entity is marked deleted too.
		/// </summary>
		internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
		{
			if (e.NewState == ObjectState.Deleted)
			{
				this.MarkAsDeleted();
			}
		}
		#endregion
		

		protected bool IsDeserializing { get; private set; }

		/// <summary>
		/// The serializer sets this flag before it fills any member, so setters and Fixup methods
		/// leave relationships alone while data is arriving.
		/// </summary>
		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			IsDeserializing = true;
		}
		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			IsDeserializing = false;
			// Tracking is enabled only after all members have been read, so the values loaded from
			// the stream are not recorded as changes.
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		protected virtual void ClearNavigationProperties()
		{
			this.Cliente = null;
			this.Empresa = null;
			this.Moneda = null;
		}
	    #endregion

	    #region Association Fixup
		

		/// <summary>
		/// Called by the Cliente setter after the field has changed, with the reference it
		/// replaced.
		/// </summary>
		private void FixupCliente(Cliente previousValue)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			// The Contains check skips the removal when the old client's collection no longer
			// holds this entity.
			if (previousValue != null && previousValue.SALDOS_CALCULADOS.Contains(this))
			{
				previousValue.SALDOS_CALCULADOS.Remove(this);
			}
	
			if (Cliente != null)
			{
				// The Contains check keeps this entity from being added to the new client's
				// collection twice.
				if (!Cliente.SALDOS_CALCULADOS.Contains(this))
				{
					Cliente.SALDOS_CALCULADOS.Add(this);
				}
				// Copies the client's key through the IDCliente setter. For example, attaching a
				// client with IDCliente 9 to an entity holding 7 records 7 as the original value
				// and sets 9; Cliente already matches 9, so it is not cleared.
				if (IDCliente != Cliente.IDCliente )
				{
					IDCliente = Cliente.IDCliente;
				}
			}

			if (ChangeTracker.ChangeTrackingEnabled)
			{
				// If the current Cliente equals the recorded original, the reference has been set
				// back, so the entry is removed rather than kept as a change.
				if (ChangeTracker.OriginalValues.ContainsKey("Cliente")
					&& (ChangeTracker.OriginalValues["Cliente"] == Cliente))
				{
					ChangeTracker.OriginalValues.Remove("Cliente");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("Cliente", previousValue);
				}
				// A newly attached client that is not yet being tracked has its tracking started,
				// so later changes on it are recorded.
				if (Cliente != null && !Cliente.ChangeTracker.ChangeTrackingEnabled)
				{
				    Cliente.StartTracking();
				}
			}
		}


		/// <summary>
		/// Same steps as FixupCliente: leave the old company's collection, join the new one, copy
		/// IDEmpresa, then update the recorded original reference.
		/// </summary>
		private void FixupEmpresa(Empresa previousValue)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (previousValue != null && previousValue.SALDOS_CALCULADOS.Contains(this))
			{
				previousValue.SALDOS_CALCULADOS.Remove(this);
			}
	
			if (Empresa != null)
			{
				if (!Empresa.SALDOS_CALCULADOS.Contains(this))
				{
					Empresa.SALDOS_CALCULADOS.Add(this);
				}
				if (IDEmpresa != Empresa.IDEmpresa )
				{
					IDEmpresa = Empresa.IDEmpresa;
				}
			}

			if (ChangeTracker.ChangeTrackingEnabled)
			{
				if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
					&& (ChangeTracker.OriginalValues["Empresa"] == Empresa))
				{
					ChangeTracker.OriginalValues.Remove("Empresa");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("Empresa", previousValue);
				}
				if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
				{
				    Empresa.StartTracking();
				}
			}
		}


		/// <summary>
		/// Same steps as FixupCliente, applied to the currency reference and IDMoneda.
		/// </summary>
		private void FixupMoneda(Moneda previousValue)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (previousValue != null && previousValue.SALDOS_CALCULADOS.Contains(this))
			{
				previousValue.SALDOS_CALCULADOS.Remove(this);
			}
	
			if (Moneda != null)
			{
				if (!Moneda.SALDOS_CALCULADOS.Contains(this))
				{
					Moneda.SALDOS_CALCULADOS.Add(this);
				}
				if (IDMoneda != Moneda.IDMoneda )
				{
					IDMoneda = Moneda.IDMoneda;
				}
			}

			if (ChangeTracker.ChangeTrackingEnabled)
			{
				if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
					&& (ChangeTracker.OriginalValues["Moneda"] == Moneda))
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

		#endregion

		#region Private
		#endregion

		#region Extension Methods
        /// <summary>
		/// HashCode computing optimisation. So that entities are not traversed every time.
		/// </summary>
		/// <remarks>
		/// Is based on: http://stackoverflow.com/questions/371328/why-is-it-important-to-override-gethashcode-when-equals-method-is-overridden
		/// </remarks>
        public override int GetHashCode()
        {
			// Hashes by key once a positive key is assigned, and otherwise falls back to the
			// object's default hash. Because the hash changes when the key goes from 0 to a
			// positive value, an entity held in a hash-based collection before it gets its key
			// will hash differently afterwards.
			if (this.ID > 0)
			{
				// In an unchecked context the cast keeps the low 32 bits, so a key of 4294967297
				// hashes to 1.
				return (int)this.ID;
			}
			else
			{
				return base.GetHashCode();
			}
        }
		#endregion
	}
	#endregion
}

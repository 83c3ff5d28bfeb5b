/*
 * Self-tracking entity for a stock limit that links an origin Sucursal, a destination Sucursal and
 * an optional Deposito, with a quantity limit and a percentage limit. Scalar setters record the
 * old value in ChangeTracker and then call OnPropertyChanged, which moves an Unchanged entity to
 * Modified. Navigation setters run a Fixup method that keeps the related object's inverse
 * collection and this entity's foreign key in step. While IsDeserializing is set, fixups and
 * foreign-key reconciliation are skipped. A change to the Deleted state clears all three
 * navigation properties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Linq;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;


namespace MileLio.Entities 
 {
	/// <summary>
	/// IsReference preserves object identity during serialization, which the graph needs because
	/// Sucursal and Deposito hold collections pointing back here; KnownType lets the serializer
	/// resolve those related types.
	/// </summary>
	[DataContract(IsReference = true)]
	[KnownType(typeof(Deposito))]
	[KnownType(typeof(Sucursal))]
	public class StockSucursalLimite : IObjectWithChangeTracker, INotifyPropertyChanged, global::MileLio.Commons.Interfaces.ISTAuditableEntity, global::MileLio.Commons.Interfaces.ISTEntity		
	{
		
		
		#region Scalar Properties
		
		/// <summary>
		/// Backs both ID and IDStockSucursalLimite, so the two always read the same value.
		/// </summary>
		private long _iDStockSucursalLimite;
		private long _iDSucursalOrigen;
		private long _iDSucursalDestino;
		private long? _iDDepositoDetino;
		private int? _limiteCantidad;
		private double _limitePtaje;
		private long _usrCreacion;
		private DateTime _fechaCreacion;
		private long? _usrModificacion;
		private DateTime? _fechaModificacion;
		private byte[] _rowVersion;
		private double? _dato1;
		private double? _dato2;
		private double? _dato3;
		private string _dato4;
		private string _dato5;
		private string _dato6;
		
		   
	/// <summary>
	/// Read-only alias of the key, used by GetHashCode.
	/// </summary>
	[DataMember]
	public long ID
	{
		get { return _iDStockSucursalLimite; }
	}
	
	/// <summary>
	/// Must match the key property's name; this and IDPropertyName return the same string and both
	/// need updating if the key is renamed.
	/// </summary>
	[DataMember]		
	public static string StaticIDPropertyName
	{ get { return "IDStockSucursalLimite"; } }
		
	[DataMember]
	public string IDPropertyName
	{ get { return "IDStockSucursalLimite"; } }
		
	[DataMember]		
	public static bool StaticHasOnePropertyID
	{ get { return true; } }
	
	[DataMember]
	public bool HasOnePropertyID
	{ get { return true; } }
	
	[DataMember]
	public long IDStockSucursalLimite
	{
		get { return _iDStockSucursalLimite; }
		set
		{
			if (_iDStockSucursalLimite != value)
			{
				// The key may change only while tracking is off or the entity is still Added; e.g.
				// on a tracked Unchanged entity, changing 5 to 6 throws.
				if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
				{
					throw new InvalidOperationException("The property '" + "IDStockSucursalLimite" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
				}
							
				_iDStockSucursalLimite = value;
				OnPropertyChanged("IDStockSucursalLimite");
			}
	 	}
	}	
	
	[DataMember]
	public long IDSucursalOrigen
	{
		get { return _iDSucursalOrigen; }
		set
		{
			if (_iDSucursalOrigen != value)
			{
				// The old value is recorded before the assignment so the tracker keeps what was
				// loaded.
				ChangeTracker.RecordOriginalValue("IDSucursalOrigen", _iDSucursalOrigen);
				if (!IsDeserializing)
				{
					// A loaded SucursalOrigen whose IDSucursal differs from the new key is dropped
					// so the reference and the key cannot disagree. Its fixup runs with a null
					// reference and leaves this key alone, so there is no re-entry. The check is
					// skipped during deserialization because references and keys may arrive in any
					// order.
					if (SucursalOrigen != null && SucursalOrigen.IDSucursal != value)
					{
						SucursalOrigen = null;
					}
				}
				_iDSucursalOrigen = value;
				OnPropertyChanged("IDSucursalOrigen");
			}
	 	}
	}
	[DataMember]
	public long IDSucursalDestino
	{
		get { return _iDSucursalDestino; }
		set
		{
			if (_iDSucursalDestino != value)
			{
				ChangeTracker.RecordOriginalValue("IDSucursalDestino", _iDSucursalDestino);
				if (!IsDeserializing)
				{
					// Same reconciliation as for the origin, against SucursalDestino.
					if (SucursalDestino != null && SucursalDestino.IDSucursal != value)
					{
						SucursalDestino = null;
					}
				}
				_iDSucursalDestino = value;
				OnPropertyChanged("IDSucursalDestino");
			}
	 	}
	}
	[DataMember]
	public long? IDDepositoDetino
	{
		get { return _iDDepositoDetino; }
		set
		{
			if (_iDDepositoDetino != value)
			{
				ChangeTracker.RecordOriginalValue("IDDepositoDetino", _iDDepositoDetino);
				if (!IsDeserializing)
				{
					// Nulling Deposito here runs FixupDeposito, which sets IDDepositoDetino to
					// null through this same setter before the outer assignment stores the
					// requested value. E.g. Deposito with IDDeposito 5, set to 7: the reference is
					// dropped, the key is briefly null and then ends as 7.
					if (Deposito != null && Deposito.IDDeposito != value)
					{
						Deposito = null;
					}
				}
				_iDDepositoDetino = value;
				OnPropertyChanged("IDDepositoDetino");
			}
	 	}
	}
	[DataMember]
	public int? LimiteCantidad
	{
		get { return _limiteCantidad; }
		set
		{
			if (_limiteCantidad != value)
			{
				ChangeTracker.RecordOriginalValue("LimiteCantidad", _limiteCantidad);
							
				_limiteCantidad = value;
				OnPropertyChanged("LimiteCantidad");
			}
	 	}
	}
	/// <summary>
	/// The setter accepts any value; the 0..100 range is enforced only by Validate.
	/// </summary>
	[DataMember]
	public double LimitePtaje
	{
		get { return _limitePtaje; }
		set
		{
			if (_limitePtaje != value)
			{
				ChangeTracker.RecordOriginalValue("LimitePtaje", _limitePtaje);
							
				_limitePtaje = value;
				OnPropertyChanged("LimitePtaje");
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
	public byte[] RowVersion
	{
		get { return _rowVersion; }
		set
		{
			// Arrays are compared by reference, so assigning a new array with equal contents still
			// counts as a change and marks the entity Modified.
			if (_rowVersion != value)
			{
				ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
							
				_rowVersion = value;
				OnPropertyChanged("RowVersion");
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

		#endregion
		
		
		
		#region Navigation Properties
		
		private Deposito _deposito;
		private Sucursal _sucursalDestino;
		private Sucursal _sucursalOrigen;
		
	/// <summary>
	/// With ManualPropertySet on, only the field is replaced: no fixup, no original-value record
	/// and no notification.
	/// </summary>
	[DataMember]
	public Deposito Deposito
	{
		get { return _deposito; }
		set
		{
			if (!ReferenceEquals(_deposito, value))
			{
				Deposito previousValue = null;
				if (!this.ChangeTracker.ManualPropertySet)
				{
					previousValue =this._deposito;
				}
				
				this._deposito = value;
				
				if (!this.ChangeTracker.ManualPropertySet)
				{
					FixupDeposito(previousValue);
					OnNavigationPropertyChanged("Deposito");
				}
			}
	 	}
	}
	
	[DataMember]
	public Sucursal SucursalDestino
	{
		get { return _sucursalDestino; }
		set
		{
			if (!ReferenceEquals(_sucursalDestino, value))
			{
				Sucursal previousValue = null;
				if (!this.ChangeTracker.ManualPropertySet)
				{
					previousValue =this._sucursalDestino;
				}
				
				this._sucursalDestino = value;
				
				if (!this.ChangeTracker.ManualPropertySet)
				{
					FixupSucursalDestino(previousValue);
					OnNavigationPropertyChanged("SucursalDestino");
				}
			}
	 	}
	}
	
	[DataMember]
	public Sucursal SucursalOrigen
	{
		get { return _sucursalOrigen; }
		set
		{
			if (!ReferenceEquals(_sucursalOrigen, value))
			{
				Sucursal previousValue = null;
				if (!this.ChangeTracker.ManualPropertySet)
				{
					previousValue =this._sucursalOrigen;
				}
				
				this._sucursalOrigen = value;
				
				if (!this.ChangeTracker.ManualPropertySet)
				{
					FixupSucursalOrigen(previousValue);
					OnNavigationPropertyChanged("SucursalOrigen");
				}
			}
	 	}
	}

		#endregion
		
		#region ChangeTracking
		
	#region INotifyPropertyChanged Members
	
	/// <summary>
	/// Added and Deleted states are kept as they are; any other state becomes Modified. Navigation
	/// changes use OnNavigationPropertyChanged, which leaves the state alone; their key changes go
	/// through the scalar setters instead.
	/// </summary>
	protected virtual void OnPropertyChanged(String propertyName)
	{
		if (ChangeTracker.State != ObjectState.Added && 
			ChangeTracker.State != ObjectState.Deleted)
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
	
	/// <summary>
	/// Implemented explicitly, so subscribers must go through an INotifyPropertyChanged reference.
	/// </summary>
	event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
	{
		add { _propertyChanged += value; }
		remove { _propertyChanged -= value; }
	}

	private event PropertyChangedEventHandler _propertyChanged;
	#endregion
	
	#region IObjectWithChangeTracker Members
	
	private ObjectChangeTracker _changeTracker;
	
	/// <summary>
	/// Created lazily on first access. The setter moves the ObjectStateChanging handler from the
	/// old tracker to the new one, so the clear-on-delete behaviour survives when a tracker is
	/// assigned, for example by deserialization.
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
		if (e.NewState == ObjectState.Deleted)
		{
			// Each null assignment runs its fixup and removes this entity from the related
			// collection. Deposito's fixup also nulls IDDepositoDetino, while the two Sucursal
			// keys keep their values.
			ClearNavigationProperties();
		}
	}
	
	// This entity supports cascading deletes and is being deleted. Ensure the related entities are marked as deleted.
	internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
	{
		if (e.NewState == ObjectState.Deleted)
		{
			// Runs when the object raising the event moves to Deleted, so this entity is marked
			// deleted along with it.
			ObjectWithChangeTrackerExtensions.MarkAsDeleted(this as StockSucursalLimite);
		}
	}
		
	#endregion
		
	#region Deserialization Methods

	
	/// <summary>
	/// This method is called during descrialization of an object.
	/// </summary>
	protected bool IsDeserializing { get; private set; }
	
	[OnDeserializing]
	public void OnDeserializingMethod(StreamingContext context)
	{
		// Stays true until OnDeserializedMethod, which makes every Fixup method and each
		// foreign-key setter's reference check return early or skip.
		IsDeserializing = true;
	}
	
	[OnDeserialized]
	public void OnDeserializedMethod(StreamingContext context)
	{
		IsDeserializing = false;
		// Tracking is switched on only after the whole graph is in place, so deserialization
		// itself records no changes.
		ChangeTracker.ChangeTrackingEnabled = true;
	}	
	#endregion
	
		
	protected virtual void ClearNavigationProperties()
	{
		Deposito = null;
		SucursalDestino = null;
		SucursalOrigen = null;
	}

	#endregion
	
	#region Association Fixup
	
	/// <summary>
	/// Order matters: leave the previous Deposito's collection, join the new one, copy its key,
	/// then update the original-value log. skipKeys keeps IDDepositoDetino when the reference
	/// becomes null. If the current reference equals the logged original (set A, then B, then back
	/// to A), the log entry is removed so the reference no longer shows as changed.
	/// </summary>
	private void FixupDeposito(Deposito previousValue, bool skipKeys = false)
	{
		if (IsDeserializing)
		{
			// Deserialization of the object graph is not yet complete. Fixup will occur when the graph is fully deserialized.
			return;
		}
	
		if (previousValue != null && previousValue.STOCK_SUCURSAL_LIMITE.Contains(this))
		{
			previousValue.STOCK_SUCURSAL_LIMITE.Remove(this);
		}

		if (Deposito != null)
		{
			if (!Deposito.STOCK_SUCURSAL_LIMITE.Contains(this))
			{
				Deposito.STOCK_SUCURSAL_LIMITE.Add(this);
			}

			IDDepositoDetino = Deposito.IDDeposito;
		}
		else if (!skipKeys)
		{
			IDDepositoDetino = null;
		}

		if (ChangeTracker.ChangeTrackingEnabled)
		{
			if (ChangeTracker.OriginalValues.ContainsKey("Deposito")
				&& (ChangeTracker.OriginalValues["Deposito"] == Deposito))
			{
				ChangeTracker.OriginalValues.Remove("Deposito");
			}
			else
			{
				ChangeTracker.RecordOriginalValue("Deposito", previousValue);
			}
			if (Deposito != null && !Deposito.ChangeTracker.ChangeTrackingEnabled)
			{
				// A related object that is not yet tracked is started so its own changes are
				// recorded too.
				Deposito.StartTracking();
			}
		}
	}
	
	/// <summary>
	/// Unlike FixupDeposito, a null reference leaves IDSucursalDestino untouched, because the key
	/// is not nullable.
	/// </summary>
	private void FixupSucursalDestino(Sucursal previousValue)
	{
		if (IsDeserializing)
		{
			// Deserialization of the object graph is not yet complete. Fixup will occur when the graph is fully deserialized.
			return;
		}
	
		if (previousValue != null && previousValue.LimitesStockDestino.Contains(this))
		{
			previousValue.LimitesStockDestino.Remove(this);
		}

		if (SucursalDestino != null)
		{
			if (!SucursalDestino.LimitesStockDestino.Contains(this))
			{
				SucursalDestino.LimitesStockDestino.Add(this);
			}

			IDSucursalDestino = SucursalDestino.IDSucursal;
		}

		if (ChangeTracker.ChangeTrackingEnabled)
		{
			if (ChangeTracker.OriginalValues.ContainsKey("SucursalDestino")
				&& (ChangeTracker.OriginalValues["SucursalDestino"] == SucursalDestino))
			{
				ChangeTracker.OriginalValues.Remove("SucursalDestino");
			}
			else
			{
				ChangeTracker.RecordOriginalValue("SucursalDestino", previousValue);
			}
			if (SucursalDestino != null && !SucursalDestino.ChangeTracker.ChangeTrackingEnabled)
			{
				SucursalDestino.StartTracking();
			}
		}
	}
	
	/// <summary>
	/// Same steps as FixupSucursalDestino, applied to LimitesStockOrigen and IDSucursalOrigen.
	/// </summary>
	private void FixupSucursalOrigen(Sucursal previousValue)
	{
		if (IsDeserializing)
		{
			// Deserialization of the object graph is not yet complete. Fixup will occur when the graph is fully deserialized.
			return;
		}
	
		if (previousValue != null && previousValue.LimitesStockOrigen.Contains(this))
		{
			previousValue.LimitesStockOrigen.Remove(this);
		}

		if (SucursalOrigen != null)
		{
			if (!SucursalOrigen.LimitesStockOrigen.Contains(this))
			{
				SucursalOrigen.LimitesStockOrigen.Add(this);
			}

			IDSucursalOrigen = SucursalOrigen.IDSucursal;
		}

		if (ChangeTracker.ChangeTrackingEnabled)
		{
			if (ChangeTracker.OriginalValues.ContainsKey("SucursalOrigen")
				&& (ChangeTracker.OriginalValues["SucursalOrigen"] == SucursalOrigen))
			{
				ChangeTracker.OriginalValues.Remove("SucursalOrigen");
			}
			else
			{
				ChangeTracker.RecordOriginalValue("SucursalOrigen", previousValue);
			}
			if (SucursalOrigen != null && !SucursalOrigen.ChangeTracker.ChangeTrackingEnabled)
			{
				SucursalOrigen.StartTracking();
			}
		}
	}

	#endregion
	
	
	public override int GetHashCode()
	{
		// Unsaved entities (ID 0 or below) fall back to the reference hash, so the hash changes
		// once a key is assigned; e.g. ID 42 hashes to 42.
		if (ID > 0)
			return (int)ID;
		return base.GetHashCode();
	}


	public void Validate()
	{
		// Inclusive bounds: 100 passes and 100.5 throws, as does -0.1.
		if (this.LimitePtaje > 100 || this.LimitePtaje < 0)
		{
			throw new InvalidPropertyValueException(this, "LimitePtaje", "[0..100]");
		}
				
		// A null LimiteCantidad passes, because a lifted comparison with null is false.
		if (this.LimiteCantidad < 0)
		{
			throw new InvalidPropertyValueException(this, "LimiteCantidad", ">=0");
		}
	}
	
	public List<UniqueConstraint> GetUniqueKeyProperties()
	{
		var lUniqueConstraints = new List<UniqueConstraint>();

		// One constraint: the origin and destination pair must be unique across
		// StockSucursalLimite rows.
		lUniqueConstraints.Add(new UniqueConstraint<StockSucursalLimite>(null, x => x.SucursalOrigen, x => x.SucursalDestino));

		return lUniqueConstraints;
	}
	
	
	#region Clone
	
		public override bool Equals(object o)
		{
			// Equality is delegated to IsEntityEqual, while GetHashCode uses the key, so the two
			// must stay consistent.
			return this.IsEntityEqual(o);
		}


		public override string ToString()
		{
			// A null Sucursal or a null LimiteCantidad contributes an empty string, and no
			// separator is placed before the quantity. E.g. origin text "X", destination "Y", 10
			// and 25 give "X -->  Y10u 25%"; the percentage is formatted with the current culture.
			return SucursalOrigen?.ToString() + " -->  " + SucursalDestino?.ToString() + LimiteCantidad.ToString() + "u " + LimitePtaje.ToString() + "%";
		}
	#endregion

	}
		
}

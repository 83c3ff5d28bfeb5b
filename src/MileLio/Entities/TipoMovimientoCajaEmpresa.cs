/*
 * Defines a self-tracking entity that ties a cash movement type to a company, a currency and a
 * ledger account, each held both as a scalar key and as a navigation reference. Scalar setters
 * record the old value in the ChangeTracker and raise PropertyChanged, which also moves the entity
 * to Modified unless it is Added or Deleted. Navigation setters call a Fixup method that moves
 * this entity between the related entities' inverse collections and copies the related key into
 * the scalar ID. A scalar ID setter drops a loaded reference whose key no longer matches. While
 * deserializing, fixups and reference clearing are skipped, and OnDeserialized then turns tracking
 * on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions.Validation;
using System.Linq.Expressions;
using MileLio.Commons.Utils;
namespace MileLio.Entities
{
	[DataContract(IsReference = true)]
	[KnownType(typeof(CuentaContable))]
	[KnownType(typeof(Empresa))]
	[KnownType(typeof(Moneda))]
	[KnownType(typeof(TipoMovimientoCaja))]
	public partial class TipoMovimientoCajaEmpresa : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
	{
		/// <summary>
		/// Backs both the read-only ID property and the settable IDTipoMovimientoCajaEmpresa key.
		/// </summary>
		private long _iDTipoMovimientoCajaEmpresa;
		private long _iDTipoMovimientoCaja;
		private long _iDEmpresa;
		private long _iDMoneda;
		private long _iDCuentaContable;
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
		/// <summary>
		/// The four reference fields below are paired with the scalar keys above; the Fixup methods
		/// keep each pair in agreement.
		/// </summary>
		private CuentaContable _cuentaContable;
		private Empresa _empresa;
		private Moneda _moneda;
		private TipoMovimientoCaja _tipoMovimientoCaja;
		partial void OnIDTipoMovimientoCajaEmpresaChanging(long value);
		partial void OnIDTipoMovimientoCajaEmpresaChanged();
		partial void OnIDTipoMovimientoCajaChanging(long value);
		partial void OnIDTipoMovimientoCajaChanged();
		partial void OnIDEmpresaChanging(long value);
		partial void OnIDEmpresaChanged();
		partial void OnIDMonedaChanging(long value);
		partial void OnIDMonedaChanged();
		partial void OnIDCuentaContableChanging(long value);
		partial void OnIDCuentaContableChanged();
		partial void OnUsrCreacionChanging(long value);
		partial void OnUsrCreacionChanged();
		partial void OnFechaCreacionChanging(DateTime value);
		partial void OnFechaCreacionChanged();
		partial void OnUsrModificacionChanging(long? value);
		partial void OnUsrModificacionChanged();
		partial void OnFechaModificacionChanging(DateTime? value);
		partial void OnFechaModificacionChanged();
		partial void OnDato1Changing(double? value);
		partial void OnDato1Changed();
		partial void OnDato2Changing(double? value);
		partial void OnDato2Changed();
		partial void OnDato3Changing(double? value);
		partial void OnDato3Changed();
		partial void OnDato4Changing(string value);
		partial void OnDato4Changed();
		partial void OnDato5Changing(string value);
		partial void OnDato5Changed();
		partial void OnDato6Changing(string value);
		partial void OnDato6Changed();
		partial void OnRowVersionChanging(byte[] value);
		partial void OnRowVersionChanged();
		partial void OnCuentaContableChanging(CuentaContable value);
		partial void OnCuentaContableChanged();
		partial void OnEmpresaChanging(Empresa value);
		partial void OnEmpresaChanged();
		partial void OnMonedaChanging(Moneda value);
		partial void OnMonedaChanged();
		partial void OnTipoMovimientoCajaChanging(TipoMovimientoCaja value);
		partial void OnTipoMovimientoCajaChanged();
		/// <summary>
		/// Throws InvalidPropertyValueException for the first reference, in the order
		/// TipoMovimientoCaja, Moneda, Empresa, CuentaContable, for which ReferenceNulleableID
		/// yields no value, so only one missing reference is reported per call.
		/// </summary>
		public void Validate()
		{
			if(!this.ReferenceNulleableID<TipoMovimientoCajaEmpresa,TipoMovimientoCaja>(x => x.TipoMovimientoCaja).HasValue)
				throw new InvalidPropertyValueException(this, "TipoMovimientoCaja");
			if(!this.ReferenceNulleableID<TipoMovimientoCajaEmpresa, Moneda>(x => x.Moneda).HasValue)
				throw new InvalidPropertyValueException(this, "Moneda");
			if(!this.ReferenceNulleableID<TipoMovimientoCajaEmpresa, Empresa>(x => x.Empresa).HasValue)
				throw new InvalidPropertyValueException(this, "Empresa");
			if(!this.ReferenceNulleableID<TipoMovimientoCajaEmpresa, CuentaContable>(x => x.CuentaContable).HasValue)
				throw new InvalidPropertyValueException(this, "CuentaContable");
		}
		/// <summary>
		/// Declares one unique constraint over TipoMovimientoCaja, Moneda and Empresa;
		/// CuentaContable is required by Validate but is not part of this key, so two rows
		/// differing only in account share the same key.
		/// </summary>
		public List<UniqueConstraint> GetUniqueKeyProperties()
		{
			var res = new List<UniqueConstraint>();
			res.Add(new UniqueConstraint<TipoMovimientoCajaEmpresa>(null, x => x.TipoMovimientoCaja, x => x.Moneda, x => x.Empresa));
			return res;
		}
		/// <summary>
		/// Equality is delegated to IsEntityEqual, while navigation setters below compare with
		/// ReferenceEquals, so an equal but distinct instance still counts as a change there.
		/// </summary>
		public override bool Equals(object o)
		{
			return this.IsEntityEqual(o);
		}
		
		[DataMember]
		public long ID { get { return _iDTipoMovimientoCajaEmpresa; } }
		/// <summary>
		/// The static and instance members return the same name, so callers can get the key name
		/// without an instance.
		/// </summary>
		[DataMember]
		public static string StaticIDPropertyName { get { return "IDTipoMovimientoCajaEmpresa"; } }
		[DataMember]
		public string IDPropertyName { get { return "IDTipoMovimientoCajaEmpresa"; } }
		[DataMember]
		public static bool StaticHasOnePropertyID { get { return true; } }
		[DataMember]
		public bool HasOnePropertyID { get { return true; } }
		[DataMember]
		public long IDTipoMovimientoCajaEmpresa
		{
			get { return _iDTipoMovimientoCajaEmpresa; }
			set
			{
				if (_iDTipoMovimientoCajaEmpresa != value)
				{
					// Once tracking is on, the key can change only in the Added state; for
					// example, changing the key of an Unchanged or Modified tracked entity throws
					// instead of assigning.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
						throw new InvalidOperationException("The property 'IDTipoMovimientoCajaEmpresa' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					OnIDTipoMovimientoCajaEmpresaChanging(value);
					_iDTipoMovimientoCajaEmpresa = value;
					OnPropertyChanged("IDTipoMovimientoCajaEmpresa");
					OnIDTipoMovimientoCajaEmpresaChanged();
				}
			}
		}
		[DataMember]
		public long IDTipoMovimientoCaja
		{
			get { return _iDTipoMovimientoCaja; }
			set
			{
				if (_iDTipoMovimientoCaja != value)
				{
					OnIDTipoMovimientoCajaChanging(value);
					// The old value is recorded before the field is overwritten so the tracker
					// keeps the value that was there before the edit.
					ChangeTracker.RecordOriginalValue("IDTipoMovimientoCaja", _iDTipoMovimientoCaja);
					// Skipped during deserialization so a key read from the stream does not
					// discard a reference already read.
					if (!IsDeserializing)
					{
						// A loaded reference with a different key is cleared, which runs
						// FixupTipoMovimientoCaja and removes this entity from that object's
						// collection; when the keys already match, as after a fixup copies the
						// key, nothing is cleared.
						if (TipoMovimientoCaja != null && TipoMovimientoCaja.IDTipoMovimientoCaja != value)
						{
							TipoMovimientoCaja = null;
						}
					}
					_iDTipoMovimientoCaja = value;
					OnPropertyChanged("IDTipoMovimientoCaja");
					OnIDTipoMovimientoCajaChanged();
				}
			}
		}
		[DataMember]
		public long IDEmpresa
		{
			get { return _iDEmpresa; }
			set
			{
				if (_iDEmpresa != value)
				{
					OnIDEmpresaChanging(value);
					ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
					if (!IsDeserializing)
					{
						// Same pattern as IDTipoMovimientoCaja: a loaded Empresa whose IDEmpresa
						// differs from the new value is set to null, which removes this entity
						// from its collection.
						if (Empresa != null && Empresa.IDEmpresa != value)
						{
							Empresa = null;
						}
					}
					_iDEmpresa = value;
					OnPropertyChanged("IDEmpresa");
					OnIDEmpresaChanged();
				}
			}
		}
		[DataMember]
		public long IDMoneda
		{
			get { return _iDMoneda; }
			set
			{
				if (_iDMoneda != value)
				{
					OnIDMonedaChanging(value);
					ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
					if (!IsDeserializing)
					{
						// A Moneda whose key disagrees with the new IDMoneda is dropped the same
						// way.
						if (Moneda != null && Moneda.IDMoneda != value)
						{
							Moneda = null;
						}
					}
					_iDMoneda = value;
					OnPropertyChanged("IDMoneda");
					OnIDMonedaChanged();
				}
			}
		}
		[DataMember]
		public long IDCuentaContable
		{
			get { return _iDCuentaContable; }
			set
			{
				if (_iDCuentaContable != value)
				{
					OnIDCuentaContableChanging(value);
					ChangeTracker.RecordOriginalValue("IDCuentaContable", _iDCuentaContable);
					if (!IsDeserializing)
					{
						// A CuentaContable whose key disagrees with the new IDCuentaContable is
						// dropped the same way.
						if (CuentaContable != null && CuentaContable.IDCuentaContable != value)
						{
							CuentaContable = null;
						}
					}
					_iDCuentaContable = value;
					OnPropertyChanged("IDCuentaContable");
					OnIDCuentaContableChanged();
				}
			}
		}
		/// <summary>
		/// The audit fields only record the original value and raise change notification; nothing
		/// here fills them in.
		/// </summary>
		[DataMember]
		public long UsrCreacion
		{
			get { return _usrCreacion; }
			set
			{
				if (_usrCreacion != value)
				{
					OnUsrCreacionChanging(value);
					ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion);
					_usrCreacion = value;
					OnPropertyChanged("UsrCreacion");
					OnUsrCreacionChanged();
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
					OnFechaCreacionChanging(value);
					ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion);
					_fechaCreacion = value;
					OnPropertyChanged("FechaCreacion");
					OnFechaCreacionChanged();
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
					OnUsrModificacionChanging(value);
					ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
					_usrModificacion = value;
					OnPropertyChanged("UsrModificacion");
					OnUsrModificacionChanged();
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
					OnFechaModificacionChanging(value);
					ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion);
					_fechaModificacion = value;
					OnPropertyChanged("FechaModificacion");
					OnFechaModificacionChanged();
				}
			}
		}
		[DataMember]
		public double? Dato1
		{
			get { return _dato1; }
			set
			{
				// The lifted != on double? treats two nulls as equal, but NaN differs from NaN, so
				// assigning NaN over NaN still records a change and marks the entity Modified.
				if (_dato1 != value)
				{
					OnDato1Changing(value);
					ChangeTracker.RecordOriginalValue("Dato1", _dato1);
					_dato1 = value;
					OnPropertyChanged("Dato1");
					OnDato1Changed();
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
					OnDato2Changing(value);
					ChangeTracker.RecordOriginalValue("Dato2", _dato2);
					_dato2 = value;
					OnPropertyChanged("Dato2");
					OnDato2Changed();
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
					OnDato3Changing(value);
					ChangeTracker.RecordOriginalValue("Dato3", _dato3);
					_dato3 = value;
					OnPropertyChanged("Dato3");
					OnDato3Changed();
				}
			}
		}
		[DataMember]
		public string Dato4
		{
			get { return _dato4; }
			set
			{
				// String != compares contents, so assigning an equal string held in a different
				// instance is not a change.
				if (_dato4 != value)
				{
					OnDato4Changing(value);
					ChangeTracker.RecordOriginalValue("Dato4", _dato4);
					_dato4 = value;
					OnPropertyChanged("Dato4");
					OnDato4Changed();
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
					OnDato5Changing(value);
					ChangeTracker.RecordOriginalValue("Dato5", _dato5);
					_dato5 = value;
					OnPropertyChanged("Dato5");
					OnDato5Changed();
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
					OnDato6Changing(value);
					ChangeTracker.RecordOriginalValue("Dato6", _dato6);
					_dato6 = value;
					OnPropertyChanged("Dato6");
					OnDato6Changed();
				}
			}
		}
		[DataMember]
		public byte[] RowVersion
		{
			get { return _rowVersion; }
			set
			{
				// Array != compares references, so a new array with the same bytes is treated as a
				// change and recorded.
				if (_rowVersion != value)
				{
					OnRowVersionChanging(value);
					ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
					_rowVersion = value;
					OnPropertyChanged("RowVersion");
					OnRowVersionChanged();
				}
			}
		}

		[DataMember]
		public CuentaContable CuentaContable
		{
			get { return _cuentaContable; }
			set
			{
				// When ManualPropertySet is on, previousValue is null, the fixup and notification
				// are skipped, and only the field and the partial hooks run.
				if (!ReferenceEquals(_cuentaContable, value))
				{
					var previousValue = ChangeTracker.ManualPropertySet ? null : _cuentaContable;
					OnCuentaContableChanging(value);
					_cuentaContable = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupCuentaContable(previousValue);
						OnNavigationPropertyChanged("CuentaContable");
					}
					OnCuentaContableChanged();
				}
			}
		}

		[DataMember]
		public Empresa Empresa
		{
			get { return _empresa; }
			set
			{
				if (!ReferenceEquals(_empresa, value))
				{
					var previousValue = ChangeTracker.ManualPropertySet ? null : _empresa;
					OnEmpresaChanging(value);
					_empresa = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupEmpresa(previousValue);
						OnNavigationPropertyChanged("Empresa");
					}
					OnEmpresaChanged();
				}
			}
		}

		[DataMember]
		public Moneda Moneda
		{
			get { return _moneda; }
			set
			{
				if (!ReferenceEquals(_moneda, value))
				{
					var previousValue = ChangeTracker.ManualPropertySet ? null : _moneda;
					OnMonedaChanging(value);
					_moneda = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupMoneda(previousValue);
						OnNavigationPropertyChanged("Moneda");
					}
					OnMonedaChanged();
				}
			}
		}

		[DataMember]
		public TipoMovimientoCaja TipoMovimientoCaja
		{
			get { return _tipoMovimientoCaja; }
			set
			{
				if (!ReferenceEquals(_tipoMovimientoCaja, value))
				{
					var previousValue = ChangeTracker.ManualPropertySet ? null : _tipoMovimientoCaja;
					OnTipoMovimientoCajaChanging(value);
					_tipoMovimientoCaja = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupTipoMovimientoCaja(previousValue);
						OnNavigationPropertyChanged("TipoMovimientoCaja");
					}
					OnTipoMovimientoCajaChanged();
				}
			}
		}


		/// <summary>
		/// Any scalar change turns Unchanged into Modified; Added and Deleted are kept, so an edit
		/// before saving a new row does not turn it into an update.
		/// </summary>
		protected virtual void OnPropertyChanged(String propertyName)
		{
			if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
				ChangeTracker.State = ObjectState.Modified;
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Navigation changes only notify listeners; state changes for them come from the scalar
		/// key set inside the fixup.
		/// </summary>
		protected virtual void OnNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Explicit interface implementation, so handlers can subscribe only through an
		/// INotifyPropertyChanged reference.
		/// </summary>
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
				// The tracker is created on first access, so reading ChangeTracker never returns
				// null unless it was set to null.
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker();
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			}
			set
			{
				// Unhooks the old tracker before swapping, so a replaced tracker no longer
				// triggers ClearNavigationProperties on this entity.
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
			// Clearing references on delete runs each fixup, removing this entity from the four
			// related collections.
			if (e.NewState == ObjectState.Deleted)
			{
				ClearNavigationProperties();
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

		/// <summary>
		/// Set only by the serialization callbacks below; the Fixup methods and scalar setters read
		/// it to skip reference clearing and fixups.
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
			// From here on key changes throw unless the entity is Added, and fixups record
			// original values.
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		/// <summary>
		/// Each assignment goes through its setter, so with ManualPropertySet off every related
		/// collection drops this entity.
		/// </summary>
		protected virtual void ClearNavigationProperties()
		{
            CuentaContable = null;
            Empresa = null;
            Moneda = null;
            TipoMovimientoCaja = null;
		}

		private void FixupCuentaContable(CuentaContable previousValue)
		{
			if (IsDeserializing)
			{
				return;
			}
		
			// The entity is removed from the old account's collection before joining the new one,
			// so it is never listed under both.
			if (previousValue != null && previousValue.TiposMovimientoCajaEmpresa.Contains(this))
			{
				previousValue.TiposMovimientoCajaEmpresa.Remove(this);
			}
		
			if (CuentaContable != null)
			{
				if (!CuentaContable.TiposMovimientoCajaEmpresa.Contains(this))
				{
					CuentaContable.TiposMovimientoCajaEmpresa.Add(this);
				}
				// Copying the key runs IDCuentaContable's setter; since the keys now match, that
				// setter does not clear the reference again.
				IDCuentaContable = CuentaContable.IDCuentaContable;
			}
		
			if (ChangeTracker.ChangeTrackingEnabled)
			{
				// If the reference returns to its recorded original, the entry is removed; for
				// example, changing A to B records A, and setting A again deletes the entry.
				if (ChangeTracker.OriginalValues.ContainsKey("CuentaContable")
					&& (ChangeTracker.OriginalValues["CuentaContable"] == CuentaContable))
				{
					ChangeTracker.OriginalValues.Remove("CuentaContable");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("CuentaContable", previousValue);
				}
				// A related entity that is not yet tracking is started here, so entities attached
				// through this reference are tracked too.
				if (CuentaContable != null && !CuentaContable.ChangeTracker.ChangeTrackingEnabled)
				{
					CuentaContable.StartTracking();
				}
			}
		}

		private void FixupEmpresa(Empresa previousValue)
		{
			if (IsDeserializing)
			{
				return;
			}
		
			// Same fixup sequence for Empresa: leave the old collection, join the new one, copy
			// IDEmpresa, then update the recorded original.
			if (previousValue != null && previousValue.TiposMovimientoCajaEmpresa.Contains(this))
			{
				previousValue.TiposMovimientoCajaEmpresa.Remove(this);
			}
		
			if (Empresa != null)
			{
				if (!Empresa.TiposMovimientoCajaEmpresa.Contains(this))
				{
					Empresa.TiposMovimientoCajaEmpresa.Add(this);
				}
				IDEmpresa = Empresa.IDEmpresa;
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

		private void FixupMoneda(Moneda previousValue)
		{
			if (IsDeserializing)
			{
				return;
			}
		
			// The Moneda side uses its TiposMovimientosCajaEmpresa collection; otherwise the steps
			// match FixupCuentaContable.
			if (previousValue != null && previousValue.TiposMovimientosCajaEmpresa.Contains(this))
			{
				previousValue.TiposMovimientosCajaEmpresa.Remove(this);
			}
		
			if (Moneda != null)
			{
				if (!Moneda.TiposMovimientosCajaEmpresa.Contains(this))
				{
					Moneda.TiposMovimientosCajaEmpresa.Add(this);
				}
				IDMoneda = Moneda.IDMoneda;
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

		private void FixupTipoMovimientoCaja(TipoMovimientoCaja previousValue)
		{
			if (IsDeserializing)
			{
				return;
			}
		
			// Same steps for TipoMovimientoCaja; the key copy at the end runs
			// IDTipoMovimientoCaja's setter, which leaves the reference in place because the keys
			// now match.
			if (previousValue != null && previousValue.TiposMovimientosCajaEmpresa.Contains(this))
			{
				previousValue.TiposMovimientosCajaEmpresa.Remove(this);
			}
		
			if (TipoMovimientoCaja != null)
			{
				if (!TipoMovimientoCaja.TiposMovimientosCajaEmpresa.Contains(this))
				{
					TipoMovimientoCaja.TiposMovimientosCajaEmpresa.Add(this);
				}
				IDTipoMovimientoCaja = TipoMovimientoCaja.IDTipoMovimientoCaja;
			}
		
			if (ChangeTracker.ChangeTrackingEnabled)
			{
				if (ChangeTracker.OriginalValues.ContainsKey("TipoMovimientoCaja")
					&& (ChangeTracker.OriginalValues["TipoMovimientoCaja"] == TipoMovimientoCaja))
				{
					ChangeTracker.OriginalValues.Remove("TipoMovimientoCaja");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("TipoMovimientoCaja", previousValue);
				}
				if (TipoMovimientoCaja != null && !TipoMovimientoCaja.ChangeTracker.ChangeTrackingEnabled)
				{
					TipoMovimientoCaja.StartTracking();
				}
			}
		}

		/// <summary>
		/// Saved entities hash by key; in the default unchecked context an ID above int.MaxValue
		/// wraps, e.g. 4294967297 becomes 1. Unsaved entities with ID 0 use the reference hash, so
		/// the hash changes once a key is assigned.
		/// </summary>
		public override int GetHashCode()
		{
			if (ID > 0)
				return (int)ID;
			return base.GetHashCode();
		}
	}
}

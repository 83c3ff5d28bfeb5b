/*
 * Represents a self-tracking saved view of a SQL query: its name, view type, layout, audit fields,
 * three numeric and three text data slots, a row version and a link to its owning ConsultaSQL.
 * Each scalar setter hands the old value to the ObjectChangeTracker, stores the new one, then
 * calls OnPropertyChanged, which marks the entity Modified unless it is Added or Deleted and
 * raises PropertyChanged. Setting ConsultaSQL runs FixupConsultaSQL, which keeps the parent's
 * Views collection, IDConsultaSQL and the tracker's original values in step. While data-contract
 * deserialization runs, IsDeserializing suppresses fixup, and tracking is switched on when it
 * finishes.
 */
namespace MileLio.Entities
{
	using System;
	using System.Collections.Generic;
	using System.Data.Common;
	using System.Data.Entity.Core.EntityClient;
	using System.Data.Entity.Core.Objects;
	using System.Data.Entity.Core.Objects.DataClasses;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;

	using MileLio.Commons.Exceptions.Validation;
	using MileLio.Commons.Interfaces;
	using MileLio.Commons.Utils;
	
	

	/// <summary>
	/// IsReference = true makes the data-contract serializer keep object identity, so the cycle
	/// between this view and its parent's Views collection is written once rather than duplicated.
	/// </summary>
	[DataContract(IsReference = true)]
	[KnownType(typeof(ConsultaSQL))]
	public class ConsultaSQLView
		: MileLio.Commons.Interfaces.ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity, IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
	{
		#region Primitive Properties
	
		[DataMember]
		public long ID
		{
			get{ return _iDConsultaSQLView; }
		}
	
		/// <summary>
		/// Gives the key property's name as text, both statically and per instance; it must match
		/// the IDConsultaSQLView property.
		/// </summary>
		[DataMember]
		public static string StaticIDPropertyName { get { return "IDConsultaSQLView"; } }
	
		[DataMember]
		public string IDPropertyName { get { return "IDConsultaSQLView"; } }
	
		[DataMember]
		public static bool StaticHasOnePropertyID { get { return true; } }
	
		[DataMember]
		public bool HasOnePropertyID { get { return true; } }		
	
		[DataMember]
		public long IDConsultaSQLView
		{
			get
			{
				return _iDConsultaSQLView;
			}
			set
			{
				// Once tracking is on, the key may change only in the Added state; an entity in
				// any other state throws when given a different ID, while assigning the same ID
				// does nothing. Unlike the other setters, no original value is recorded for the
				// key.
				if (_iDConsultaSQLView != value)
				{
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (ChangeTracker.State != ObjectState.Added)
						{
							throw new InvalidOperationException("The property '" + "IDConsultaSQLView" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
						}
					}
					_iDConsultaSQLView = value;
					OnPropertyChanged("IDConsultaSQLView");
				}
			}
		}
		private long _iDConsultaSQLView;
	
		[DataMember]
		public string Nombre
		{
			get
			{
				return _nombre;
			}
			set
			{
				if (_nombre != value)
				{
					// The old value is handed to the tracker before the field is overwritten, so
					// the tracker sees the pre-change value.
					ChangeTracker.RecordOriginalValue("Nombre", _nombre);
					_nombre = value;
					OnPropertyChanged("Nombre");
				}
			}
		}
		private string _nombre;
	
		[DataMember]
		public int tTipoVista
		{
			get
			{
				return _tTipoVista;
			}
			set
			{
				if (_tTipoVista != value)
				{
					ChangeTracker.RecordOriginalValue("tTipoVista", _tTipoVista);
					_tTipoVista = value;
					OnPropertyChanged("tTipoVista");
				}
			}
		}
		private int _tTipoVista;
	
		/// <summary>
		/// Casts tTipoVista to and from the enum without range checks, so an int with no matching
		/// member is returned as is; it carries no DataMember, so only tTipoVista is serialized,
		/// and setting it still goes through tTipoVista's tracking.
		/// </summary>
		public global::MileLio.Commons.Utils.TipoViewConsultaSQL TipoView
		{
			get { return (global::MileLio.Commons.Utils.TipoViewConsultaSQL) tTipoVista; }
			set { tTipoVista = (int) value; }
		}
	
		[DataMember]
		public string Layout
		{
			get
			{
				return _layout;
			}
			set
			{
				if (_layout != value)
				{
					ChangeTracker.RecordOriginalValue("Layout", _layout);
					_layout = value;
					OnPropertyChanged("Layout");
				}
			}
		}
		private string _layout;
	
		[DataMember]
		public long IDConsultaSQL
		{
			get
			{
				return _iDConsultaSQL;
			}
			set
			{
				if (_iDConsultaSQL != value)
				{
					ChangeTracker.RecordOriginalValue("IDConsultaSQL", _iDConsultaSQL);
					// Outside deserialization, a parent whose key differs is detached: with a
					// parent keyed 5 and a new value of 7, ConsultaSQL becomes null and fixup
					// removes this view from that parent's Views. During deserialization the
					// navigation value is left alone so a freshly read parent is not dropped.
					if (!IsDeserializing)
					{
						if (this.ConsultaSQL != null && this.ConsultaSQL.IDConsultaSQL != value)
						{
							this.ConsultaSQL = null;
						}
					}
					_iDConsultaSQL = value;
					OnPropertyChanged("IDConsultaSQL");
				}
			}
		}
		private long _iDConsultaSQL;
	
		[DataMember]
		public long UsrCreacion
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
		private long _usrCreacion;
	
		[DataMember]
		public System.DateTime FechaCreacion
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
		private System.DateTime _fechaCreacion;
	
		[DataMember]
		public Nullable<long> UsrModificacion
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
		private Nullable<long> _usrModificacion;
	
		[DataMember]
		public Nullable<System.DateTime> FechaModificacion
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
		private Nullable<System.DateTime> _fechaModificacion;
	
		[DataMember]
		public Nullable<double> Dato1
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
		private Nullable<double> _dato1;
	
		[DataMember]
		public Nullable<double> Dato2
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
		private Nullable<double> _dato2;
	
		[DataMember]
		public Nullable<double> Dato3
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
		private Nullable<double> _dato3;
	
		[DataMember]
		public string Dato4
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
		private string _dato4;
	
		[DataMember]
		public string Dato5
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
		private string _dato5;
	
		[DataMember]
		public string Dato6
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
		private string _dato6;
	
		[DataMember]
		public byte[] RowVersion
		{
			get
			{
				return _rowVersion;
			}
			set
			{
				// Compares array references, not contents, so assigning an equal but separate
				// array still counts as a change.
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
		public Nullable<int> IDInternoR2B
		{
			get
			{
				return _iDInternoR2B;
			}
			set
			{
				if (_iDInternoR2B != value)
				{
					ChangeTracker.RecordOriginalValue("IDInternoR2B", _iDInternoR2B);
					_iDInternoR2B = value;
					OnPropertyChanged("IDInternoR2B");
				}
			}
		}
		private Nullable<int> _iDInternoR2B;

		#endregion
		#region Navigation Properties
	
		[DataMember]
		public ConsultaSQL ConsultaSQL
		{
			get
			{
				return _consultaSQL;
			}
			set
			{
				// With ManualPropertySet on, only the field is assigned: no fixup, no original
				// value and no notification.
				if (!ReferenceEquals(_consultaSQL, value))
				{
					var previousValue = _consultaSQL;
					_consultaSQL = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupConsultaSQL(previousValue);
						OnNavigationPropertyChanged("ConsultaSQL");
					}
				}
			}
		}
		private ConsultaSQL _consultaSQL;

		#endregion
		#region ChangeTracking
		#region INotifyPropertyChanged Members
	
		protected virtual void OnPropertyChanged(String propertyName)
		{
			// Unchanged or Modified becomes Modified; Added and Deleted are kept. Navigation
			// changes use OnNavigationPropertyChanged instead and leave the state as it is.
			if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
			{
				ChangeTracker.State = ObjectState.Modified;
			}
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		protected virtual void OnNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	
		/// <summary>
		/// Implemented explicitly, so subscribers must go through the INotifyPropertyChanged
		/// interface; handlers live in the private _propertyChanged event.
		/// </summary>
		event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
		private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
		#endregion
		
		[DataMember]
		public ObjectChangeTracker ChangeTracker
		{
			// Created lazily on first access and subscribed to state changes; the setter moves the
			// subscription so only the current tracker reaches HandleObjectStateChanging.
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
	
		/// <summary>
		/// Moving to Deleted clears ConsultaSQL, and the resulting fixup removes this view from the
		/// parent's Views.
		/// </summary>
		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
			if (e.NewState == ObjectState.Deleted)
			{
				ClearNavigationProperties();
			}
		}
		#endregion
	
		#region Association Fixup
	
		/// <summary>
		/// When subscribed to another object's state changes, it calls MarkAsDeleted on this view
		/// once that object turns Deleted.
		/// </summary>
		internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
		{
			if(e.NewState == ObjectState.Deleted)
			{
				this.MarkAsDeleted();
			}
		}
		protected bool IsDeserializing { get; private set; }
	
		[System.Runtime.Serialization.OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			IsDeserializing = true;
		}
	
		[System.Runtime.Serialization.OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// Tracking starts only after all members are read, so values set during
			// deserialization record no original values and change no state.
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}
	
		protected virtual void ClearNavigationProperties()
		{
			ConsultaSQL = null;
		}
		
		private void FixupConsultaSQL(ConsultaSQL previousValue)
		{
			if(IsDeserializing)
			{
				return;
			}
		
			// The Contains check keeps the removal from running twice when the previous parent no
			// longer lists this view.
			if(previousValue != null && previousValue.Views.Contains(this))
			{
				previousValue.Views.Remove(this);
			}

			if(ConsultaSQL != null)
			{
				if(!ConsultaSQL.Views.Contains(this))
				{
					ConsultaSQL.Views.Add(this);
				}
				// Goes through the IDConsultaSQL setter; since the parent already holds that ID,
				// the setter does not clear ConsultaSQL again.
				IDConsultaSQL = ConsultaSQL.IDConsultaSQL;
			} 
			if(ChangeTracker.ChangeTrackingEnabled)
			{
				// Reverting to the recorded parent drops the entry instead of recording it: A to B
				// records A, then B back to A removes the entry. The == is a reference comparison.
				if(ChangeTracker.OriginalValues.ContainsKey("ConsultaSQL")
					&& (ChangeTracker.OriginalValues["ConsultaSQL"] == ConsultaSQL))
				{
					ChangeTracker.OriginalValues.Remove("ConsultaSQL");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("ConsultaSQL", previousValue);
				}
				// A newly attached parent that is not yet tracked starts tracking so later changes
				// to it are recorded too.
				if(ConsultaSQL != null && !ConsultaSQL.ChangeTracker.ChangeTrackingEnabled)
				{
					ConsultaSQL.StartTracking();
				}
			}
		}

		#endregion

		public override int GetHashCode()
		{
			// A positive ID becomes the hash by an unchecked cast to int, e.g. ID 42 gives 42; a
			// larger ID keeps only its low 32 bits. ID 0 or below falls back to the default object
			// hash.
			if (this.ID > 0)
			{
				return (int)this.ID;
			}
			return base.GetHashCode();
		}

		public void Validate()
		{
			// Writing the trimmed name back goes through the Nombre setter, so a name that changes
			// on trimming is tracked and can mark the entity Modified.
			Nombre = StringUtils.TrimOrEmpty(Nombre);
			if (string.IsNullOrEmpty(Nombre)) { throw new InvalidPropertyValueException(this, "Nombre"); }
			// A parent counts as present through either the navigation object or a nonzero
			// IDConsultaSQL.
			if ((ConsultaSQL == null) && (IDConsultaSQL == 0)) { throw new InvalidPropertyValueException(this, "ConsultaSQL"); }
		}
	
		public List<UniqueConstraint> GetUniqueKeyProperties()
		{
			var constraints = new List<UniqueConstraint>();
			// Declares a single constraint combining Nombre with ConsultaSQL.
			constraints.Add(new UniqueConstraint<ConsultaSQLView>(null, x => x.Nombre, x => x.ConsultaSQL));
			return constraints;
		}
	
		public override bool Equals(object o)
		{
			return this.IsEntityEqual(o);
		}
	
		public override string ToString()
		{
			// Returns Nombre as stored, which may be null before Validate runs.
			return Nombre;
		}
	}
}

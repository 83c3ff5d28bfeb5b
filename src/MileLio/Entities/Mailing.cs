/*
 * Mailing is a self-tracking entity that serializes with DataContract and reports its own edits.
 * Each scalar setter hands the old value to ChangeTracker.RecordOriginalValue and calls
 * OnPropertyChanged, which moves the tracker state to Modified. The reference and collection
 * setters run fixup methods, which keep the inverse Mailings collection on CampanaPublicitaria,
 * Empresa, Cliente and Producto in step and copy the foreign keys. While data contract
 * deserialization runs, IsDeserializing turns all fixup off, and OnDeserializedMethod then turns
 * tracking on. When the tracker reports a move to Deleted, every navigation property is cleared.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities{

	/// <summary>
	/// IsReference=true makes the serializer keep object identity, so the two-way links (this
	/// Mailing inside Empresa.Mailings and back) serialize as references instead of recursing
	/// without end. The KnownType attributes list the related types that appear in the graph.
	/// </summary>
	[DataContract(IsReference=true)]
	[KnownType(typeof(CampanaPublicitaria))]
	[KnownType(typeof(Empresa))]
	[KnownType(typeof(Cliente))]
	[KnownType(typeof(Producto))]
	public class Mailing: IObjectWithChangeTracker, INotifyPropertyChanged , MileLio.Commons.Interfaces.ISTAuditableEntity
	{
		#region Primitive Properties
	
		/// <summary>
		/// Read-only alias of the IDMailing key; GetHashCode reads it.
		/// </summary>
		[DataMember]
		public long ID
		{
			get { return _iDMailing; }
		}

    	/// <summary>
    	/// The static and instance versions both return the same fixed key name, so callers can get
    	/// it with or without an instance.
    	/// </summary>
    	[DataMember]
	    public static string StaticIDPropertyName { get { return "IDMailing"; } }
    
    	[DataMember]
	    public string IDPropertyName { get { return "IDMailing"; } }
	
	    /// <summary>
	    /// True because the key is the single IDMailing property.
	    /// </summary>
	    [DataMember]
	    public static bool StaticHasOnePropertyID { get { return true; } }

	    [DataMember]
	    public bool HasOnePropertyID { get { return true; } }
	
		[DataMember]
		public long IDMailing
		{
			get { return _iDMailing; }
			set
			{
				if (_iDMailing != value)
				{
                    // A key change is refused only while tracking is on and the entity is not
                    // Added. For example, a new Added entity can still receive its key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
				        throw new InvalidOperationException("The property 'IDMailing' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
				    }

					// Unlike the other scalars, the key passes no original value to the tracker.
					_iDMailing = value;
					OnPropertyChanged("IDMailing");
				}
			}
		}
		private long _iDMailing;
	
		[DataMember]
		public string Nombre
		{
			get { return _nombre; }
			set
			{
				// String != compares text, so assigning equal text raises no notification and
				// records nothing.
				if (_nombre != value)
				{
					// The old value is handed over before the field is overwritten; after the
					// assignment it would be lost.
					ChangeTracker.RecordOriginalValue("Nombre", _nombre);
					_nombre = value;
					OnPropertyChanged("Nombre");
				}
			}
		}
		private string _nombre;
	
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
		public string DestinatariosAdicionales
		{
			get { return _destinatariosAdicionales; }
			set
			{
				if (_destinatariosAdicionales != value)
				{
					ChangeTracker.RecordOriginalValue("DestinatariosAdicionales", _destinatariosAdicionales);
					_destinatariosAdicionales = value;
					OnPropertyChanged("DestinatariosAdicionales");
				}
			}
		}
		private string _destinatariosAdicionales;
	
		[DataMember]
		public DateTime Fecha
		{
			get { return _fecha; }
			set
			{
				if (_fecha != value)
				{
					ChangeTracker.RecordOriginalValue("Fecha", _fecha);
					_fecha = value;
					OnPropertyChanged("Fecha");
				}
			}
		}
		private DateTime _fecha;
	
		[DataMember]
		public string MailBody
		{
			get { return _mailBody; }
			set
			{
				if (_mailBody != value)
				{
					ChangeTracker.RecordOriginalValue("MailBody", _mailBody);
					_mailBody = value;
					OnPropertyChanged("MailBody");
				}
			}
		}
		private string _mailBody;
	
		[DataMember]
		public Nullable<long> IDCampanaPublicitaria
		{
			get { return _iDCampanaPublicitaria; }
			set
			{
				// The lifted != treats null and null as equal and null and 5 as different.
				if (_iDCampanaPublicitaria != value)
				{
					ChangeTracker.RecordOriginalValue("IDCampanaPublicitaria", _iDCampanaPublicitaria);
					// Outside deserialization, a loaded reference whose key disagrees with the new
					// value is dropped. Trace from 5 to 7: nulling the reference runs the fixup,
					// which sets this key to null through a nested call; the outer setter then
					// stores 7, leaving key 7 and no reference.
					if (!IsDeserializing)
					{
						if (CampanaPublicitaria != null && CampanaPublicitaria.IDCampanaPublicitaria != value)
						{
							CampanaPublicitaria = null;
						}
					}
					_iDCampanaPublicitaria = value;
					OnPropertyChanged("IDCampanaPublicitaria");
				}
			}
		}
		private Nullable<long> _iDCampanaPublicitaria;
	
		[DataMember]
		public long IDEmpresa
		{
			get { return _iDEmpresa; }
			set
			{
				if (_iDEmpresa != value)
				{
					ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
					// During deserialization the reference may already be in place, so it is not
					// compared against the incoming key.
					if (!IsDeserializing)
					{
						if (Empresa != null && Empresa.IDEmpresa != value)
						{
							// FixupEmpresa leaves IDEmpresa alone when Empresa is null, so the new
							// key value stored next is kept.
							Empresa = null;
						}
					}
					_iDEmpresa = value;
					OnPropertyChanged("IDEmpresa");
				}
			}
		}
		private long _iDEmpresa;
	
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
		private DateTime _fechaCreacion;
	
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
		public Nullable<DateTime> FechaModificacion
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
		private Nullable<DateTime> _fechaModificacion;
	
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
	
		[DataMember]
		public byte[] RowVersion
		{
			get { return _rowVersion; }
			set
			{
				// Arrays compare by reference, so a new array with the same bytes still counts as
				// a change.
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
		#region Navigation Properties
	
		[DataMember]
		public CampanaPublicitaria CampanaPublicitaria
		{
			get { return _campanaPublicitaria; }
			set
			{
				// Only a different instance counts; reassigning the same object does nothing.
				if (!ReferenceEquals(_campanaPublicitaria, value))
				{
					CampanaPublicitaria previousValue = null;
					// With ManualPropertySet on, the field is stored with no fixup, no recorded
					// original and no notification.
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _campanaPublicitaria;
					}
					_campanaPublicitaria = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						// Fixup runs after the field is assigned, because it reads the new
						// reference through the property.
						FixupCampanaPublicitaria(previousValue);
						OnNavigationPropertyChanged("CampanaPublicitaria");
					}
				}
			}
		}
		private CampanaPublicitaria _campanaPublicitaria;
	
		[DataMember]
		public Empresa Empresa
		{
			get { return _empresa; }
			set
			{
				if (!ReferenceEquals(_empresa, value))
				{
					Empresa previousValue = null;
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _empresa;
					}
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
		public TrackableCollection<Cliente> Clientes
		{
			get
			{
				// Creates the collection lazily and subscribes FixupClientes, so adding or
				// removing a Cliente through the collection updates the other side.
				if (_clientes == null)
				{
					_clientes = new TrackableCollection<Cliente>();
					_clientes.CollectionChanged += FixupClientes;
				}
				return _clientes;
			}
			set
			{
				if (!ReferenceEquals(_clientes, value))
				{
					// Swapping the whole collection is refused while tracking is on, unless
					// ManualPropertySet is set.
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
	
					// The handler moves from the old collection to the new one, so later edits to
					// the old one no longer drive fixup here.
					if (_clientes != null)
					{
						_clientes.CollectionChanged -= FixupClientes;
					}
					_clientes = value;
					if (_clientes != null)
					{
						_clientes.CollectionChanged += FixupClientes;
					}
					if (!ChangeTracker.ManualPropertySet)
					{
						OnNavigationPropertyChanged("Clientes");
					}
				}
			}
		}
		private TrackableCollection<Cliente> _clientes;
	
		[DataMember]
		public TrackableCollection<Producto> Productos
		{
			get
			{
				if (_productos == null)
				{
					_productos = new TrackableCollection<Producto>();
					_productos.CollectionChanged += FixupProductos;
				}
				return _productos;
			}
			set
			{
				if (!ReferenceEquals(_productos, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
	
					if (_productos != null)
					{
						_productos.CollectionChanged -= FixupProductos;
					}
					_productos = value;
					if (_productos != null)
					{
						_productos.CollectionChanged += FixupProductos;
					}
					if (!ChangeTracker.ManualPropertySet)
					{
						OnNavigationPropertyChanged("Productos");
					}
				}
			}
		}
		private TrackableCollection<Producto> _productos;

		#endregion

		#region ChangeTracking
	
		/// <summary>
		/// Added and Deleted entities keep their state; any other state becomes Modified.
		/// Navigation changes go through OnNavigationPropertyChanged and leave the state unchanged.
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

		protected virtual void OnNavigationPropertyChanged(String propertyName)
		{
	        if (_propertyChanged != null)
	        {
	           _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
	        }
		}
		#region INotifyPropertyChanged Members

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
		    // Explicit interface implementation: subscribers must reach the event through an
		    // INotifyPropertyChanged reference.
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
		#endregion INotifyPropertyChanged Members

	    [DataMember]
	    public ObjectChangeTracker ChangeTracker
	    {
	        get 
	        {	            
	            // Created lazily, with the delete handler subscribed, so a tracker is always
	            // present for the setters that use it.
	            if (_changeTracker == null)
	            {	                
	                _changeTracker = new ObjectChangeTracker();
	                _changeTracker.ObjectStateChanging += HandleObjectStateChanging;                
	            }
	            return _changeTracker; 
	        }
	        set 
	        {
	            // The handler is detached from the outgoing tracker so that tracker's state
	            // changes no longer clear this entity; it is attached again only to a non-null
	            // replacement.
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
            // Clearing goes through the navigation setters and collections, so fixup also removes
            // this Mailing from the related objects' collections.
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
	    /// True between the OnDeserializing and OnDeserialized callbacks. Setters and fixups skip
	    /// their cross-linking then, because members arrive in serializer order and a partly built
	    /// graph would be rewired.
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
	        // Tracking starts only once the object is fully deserialized, so loading values is not
	        // recorded as edits.
	        ChangeTracker.ChangeTrackingEnabled = true;
	    }
	
	    protected virtual void ClearNavigationProperties()
	    {
	        // The references are cleared first and the collections after, all through members that
	        // run fixup.
	        CampanaPublicitaria = null;
	        Empresa = null;
	        Clientes.Clear();
	        Productos.Clear();
	    }

		#endregion

		#region Association Fixup
	
		private void FixupCampanaPublicitaria(CampanaPublicitaria previousValue, bool skipKeys = false)
		{
	        if (IsDeserializing)
	        {
	            return;
	        }
	
			// The Contains checks stop the inverse side from adding or removing twice when its own
			// fixup calls back here.
			if (previousValue != null && previousValue.Mailings.Contains(this))
			{
				previousValue.Mailings.Remove(this);
			}

			if (CampanaPublicitaria != null)
			{
				if (!CampanaPublicitaria.Mailings.Contains(this))
				{
					CampanaPublicitaria.Mailings.Add(this);
				}

	            // Copies the key from the object; that setter then finds matching keys and keeps
	            // the reference.
	            IDCampanaPublicitaria = CampanaPublicitaria.IDCampanaPublicitaria;
			}
			else if (!skipKeys)
			{
				IDCampanaPublicitaria = null;
			}

			if (ChangeTracker.ChangeTrackingEnabled)
			{
				// If the reference returns to the value recorded as original, that entry is
				// removed, so going back to the start no longer counts as a change. Otherwise the
				// previous reference is recorded. Here == compares references.
				if (ChangeTracker.OriginalValues.ContainsKey("CampanaPublicitaria")
					&& (ChangeTracker.OriginalValues["CampanaPublicitaria"] == CampanaPublicitaria))
				{
					ChangeTracker.OriginalValues.Remove("CampanaPublicitaria");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("CampanaPublicitaria", previousValue);
				}
				// A newly linked object that is not yet tracked starts tracking, so its changes
				// are recorded together with this one.
				if (CampanaPublicitaria != null && !CampanaPublicitaria.ChangeTracker.ChangeTrackingEnabled)
				{
					CampanaPublicitaria.StartTracking();
				}
			}
		}
	
		private void FixupEmpresa(Empresa previousValue)
		{
	        if (IsDeserializing)
	        {
	            return;
	        }
	
			if (previousValue != null && previousValue.Mailings.Contains(this))
			{
				previousValue.Mailings.Remove(this);
			}

			if (Empresa != null)
			{
				if (!Empresa.Mailings.Contains(this))
				{
					Empresa.Mailings.Add(this);
				}

	            // There is no else branch: IDEmpresa is not nullable, so clearing Empresa leaves
	            // the key unchanged.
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
	
		private void FixupClientes(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)

		{
	        if (IsDeserializing)
	        {
	            return;
	        }
	
			if (e.NewItems != null)
			{
				// Each added Cliente gets this Mailing in its inverse collection. While tracking
				// is on, the item also starts tracking and the addition is recorded under
				// "Clientes".
				foreach (Cliente item in e.NewItems)
				{
					if (!item.Mailings.Contains(this))
					{
						item.Mailings.Add(this);
					}

					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}

						ChangeTracker.RecordAdditionToCollectionProperties("Clientes", item);
					}
				}
			}

			// Each removed Cliente loses this Mailing from its inverse collection, and the removal
			// is recorded only while tracking is on.
			if (e.OldItems != null)
			{
				foreach (Cliente item in e.OldItems)
				{
					if (item.Mailings.Contains(this))
					{
						item.Mailings.Remove(this);
					}

					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("Clientes", item);
					}
				}
			}
		}
	
		private void FixupProductos(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)

		{
	        if (IsDeserializing)
	        {
	            return;
	        }
	
			if (e.NewItems != null)
			{
				// Same pattern as FixupClientes, applied to Producto and recorded under
				// "Productos".
				foreach (Producto item in e.NewItems)
				{
					if (!item.Mailings.Contains(this))
					{
						item.Mailings.Add(this);
					}

					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}

						ChangeTracker.RecordAdditionToCollectionProperties("Productos", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (Producto item in e.OldItems)
				{
					if (item.Mailings.Contains(this))
					{
						item.Mailings.Remove(this);
					}

					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("Productos", item);
					}
				}
			}
		}

		#endregion

		#region Equality

		public override int GetHashCode()
		{
			// A positive ID is used as the hash; for example, ID 42 gives 42, while an unsaved
			// entity with ID 0 falls back to the identity hash. The hash therefore changes once a
			// key is assigned, so the key should not change while the entity sits in a hashed
			// collection. Under default unchecked arithmetic, IDs above int.MaxValue wrap when
			// cast.
			return ID > 0 ? (int)ID :base.GetHashCode();
		}
		#endregion
	}
}

/*
 * Holds one user's gadget window as an entity that tracks its own changes and carries a name,
 * number, layout, owning user, optional menu image, audit fields and a row version. Each scalar
 * setter records the old value in the shared ObjectChangeTracker and, through OnPropertyChanged,
 * moves an unchanged entity to Modified. The Usuario and ImagenMenu references and the
 * GadgetsUsuario collection are kept in step with their key fields and with the inverse
 * collections on the other side by the Fixup methods. While deserialization is running, fixups are
 * skipped; afterwards tracking is switched on. Validate normalizes text before saving, and CopyTo
 * copies scalar values onto another instance.
 */
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace MileLio.Entities
{
    //CÓDIGO GENERADO AUTOMÁTICAMENTE - NO MODIFICAR
    [DataContract(IsReference = true)]
    [KnownType(typeof(GadgetUsuario))]
    [KnownType(typeof(Imagen))]
    [KnownType(typeof(Usuario))]
    public class GadgetWindowUsuario : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
    	#region Primitive Properties
    	/// <summary>
    	/// Read-only view of the key, so generic code and GetHashCode can reach it without knowing
    	/// the key's name.
    	/// </summary>
    	[DataMember]
    	public long ID
    	{
    		 get
    		 {
    		 	return IDGadgetWindowUsuario;
    		 }
    	}
    	
    	/// <summary>
    	/// Gives the key property's name as text; the static and instance versions return the same
    	/// string.
    	/// </summary>
    	[DataMember]
    	public static string StaticIDPropertyName { get { return "IDGadgetWindowUsuario"; } }
    	
    	[DataMember]
    	public string IDPropertyName { get { return "IDGadgetWindowUsuario"; } }
    	
    	[DataMember]
    	public static bool StaticHasOnePropertyID { get { return true; } }
    	
    	[DataMember]
    	public bool HasOnePropertyID { get { return true; } }
    	
    	/// <summary>
    	/// Key property; once the entity is tracked, it can only change while the entity is still
    	/// in the Added state.
    	/// </summary>
    	[DataMember]
        public long IDGadgetWindowUsuario
        {
            get { return _iDGadgetWindowUsuario; }
            set
            {
                // Assigning the value already held does nothing, so no original value is recorded
                // and the state is not flipped to Modified.
                if (_iDGadgetWindowUsuario != value)
                {
                    // Example: a tracked entity loaded as Unchanged whose key is set from 5 to 6
                    // throws here; the same assignment before tracking starts, or on a new Added
                    // entity, succeeds.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDGadgetWindowUsuario' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDGadgetWindowUsuario = value;
                    OnPropertyChanged("IDGadgetWindowUsuario");
                }
            }
        }
        private long _iDGadgetWindowUsuario;
    
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                if (_nombre != value)
                {
                    // The old value is recorded before the field is overwritten; swapping these
                    // two lines would store the new value as the original.
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }
        private string _nombre;
    
        [DataMember]
        public int Numero
        {
            get { return _numero; }
            set
            {
                if (_numero != value)
                {
                    ChangeTracker.RecordOriginalValue("Numero", _numero);
                    _numero = value;
                    OnPropertyChanged("Numero");
                }
            }
        }
        private int _numero;
    	public const int HOME_GADGET_WINDOW_NUMBER = -1111;
    
        [DataMember]
        public string Layout
        {
            get { return _layout; }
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
        public long IDUsuario
        {
            get { return _iDUsuario; }
            set
            {
                if (_iDUsuario != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuario", _iDUsuario);
                    // During deserialization the key and the Usuario reference both arrive from
                    // the stream and may not agree yet, so the reference is left alone until
                    // deserialization ends.
                    if (!IsDeserializing)
                    {
                        // A key that disagrees with the attached user detaches that user. Example:
                        // Usuario.IDUsuario is 5 and the value is 7, so Usuario becomes null and
                        // FixupUsuario removes this window from the user's GadgetWindows;
                        // IDUsuario itself is not reset there.
                        if (Usuario != null && Usuario.IDUsuario != value)
                        {
                            Usuario = null;
                        }
                    }
                    _iDUsuario = value;
                    OnPropertyChanged("IDUsuario");
                }
            }
        }
        private long _iDUsuario;
    
        [DataMember]
        public Nullable<long> IDImagenMenu
        {
            get { return _iDImagenMenu; }
            set
            {
                if (_iDImagenMenu != value)
                {
                    ChangeTracker.RecordOriginalValue("IDImagenMenu", _iDImagenMenu);
                    if (!IsDeserializing)
                    {
                        // Comparison is on nullable longs, so assigning null while an image with
                        // an ID is attached counts as a mismatch and clears ImagenMenu.
                        if (ImagenMenu != null && ImagenMenu.IDImagen != value)
                        {
                            // Clearing the image runs FixupImagenMenu, which sets IDImagenMenu to
                            // null through this same setter; the assignment below runs afterwards,
                            // so the value passed in is what remains.
                            ImagenMenu = null;
                        }
                    }
                    _iDImagenMenu = value;
                    OnPropertyChanged("IDImagenMenu");
                }
            }
        }
        private Nullable<long> _iDImagenMenu;
    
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
        /// Arrays are compared by reference, so assigning a new array with the same bytes still
        /// counts as a change and is recorded.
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
        #endregion
        #region Navigation Properties
        /// <summary>
        /// Created on first read with the fixup handler attached, so this getter never returns
        /// null.
        /// </summary>
        [DataMember]
        public TrackableCollection<GadgetUsuario> GadgetsUsuario
        {
            get
            {
                if (_gadgetsUsuario == null)
                {
                    _gadgetsUsuario = new TrackableCollection<GadgetUsuario>();
                    _gadgetsUsuario.CollectionChanged += FixupGadgetsUsuario;
                }
                return _gadgetsUsuario;
            }
            set
            {
                if (!ReferenceEquals(_gadgetsUsuario, value))
                {
                    // Swapping the whole collection is only allowed when tracking is off or the
                    // tracker is in ManualPropertySet mode; otherwise items must be added or
                    // removed one at a time.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Cascade-delete subscriptions move from the old items to the new ones, so
                    // deleting this window marks each GadgetUsuario in the current collection as
                    // deleted.
                    if (_gadgetsUsuario != null)
                    {
                        _gadgetsUsuario.CollectionChanged -= FixupGadgetsUsuario;
                        foreach (GadgetUsuario item in _gadgetsUsuario)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _gadgetsUsuario = value;
                    if (_gadgetsUsuario != null)
                    {
                        _gadgetsUsuario.CollectionChanged += FixupGadgetsUsuario;
                        foreach (GadgetUsuario item in _gadgetsUsuario)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // In ManualPropertySet mode the collection is replaced without raising a
                    // change notification.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("GadgetsUsuario");
                    }
                }
            }
        }
        private TrackableCollection<GadgetUsuario> _gadgetsUsuario;
    
        [DataMember]
        public Imagen ImagenMenu
        {
            get { return _imagenMenu; }
            set
            {
                if (!ReferenceEquals(_imagenMenu, value))
                {
                    // In ManualPropertySet mode the reference is assigned raw: no previous value
                    // is kept, no fixup runs and no notification is raised, so the key and inverse
                    // collections are left untouched.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _imagenMenu;
                    _imagenMenu = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupImagenMenu(previousValue);
                        OnNavigationPropertyChanged("ImagenMenu");
                    }
                }
            }
        }
        private Imagen _imagenMenu;
    
        [DataMember]
        public Usuario Usuario
        {
            get { return _usuario; }
            set
            {
                if (!ReferenceEquals(_usuario, value))
                {
                    // Same pattern as ImagenMenu: the previous user is passed to FixupUsuario so
                    // this window can be removed from that user's GadgetWindows.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _usuario;
                    _usuario = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuario(previousValue);
                        OnNavigationPropertyChanged("Usuario");
                    }
                }
            }
        }
        private Usuario _usuario;
    
        /// <summary>
        /// Only scalar setters call this. Unchanged becomes Modified, while Added and Deleted keep
        /// their state, so editing a new entity still leaves it to be inserted.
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
        /// Navigation changes only notify listeners; they leave the tracker state alone, and
        /// FixupUsuario and FixupImagenMenu record the reference change instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Implemented explicitly, so subscribers must go through an INotifyPropertyChanged
        /// reference to attach.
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
        #region ChangeTracking
        
        /// <summary>
        /// Created on first read; the setter moves the HandleObjectStateChanging subscription to
        /// the new tracker. Setting null makes the next read create a fresh tracker.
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
    
        /// <summary>
        /// When this entity moves to Deleted, its links are cleared so that other objects stop
        /// referring to it.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        /// <summary>
        /// Attached to another entity's tracker event; when that entity moves to Deleted, this
        /// window is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// Set only between the OnDeserializing and OnDeserialized callbacks; setters and fixups
        /// check it so that partly built object graphs are not rewired.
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
            // Tracking is switched on after every deserialization, whatever its state was when the
            // object was serialized.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
             
        /// <summary>
        /// The collection is cleared first, then each reference is set to null. Each assignment
        /// runs its fixup, so this window leaves the image's and user's collections and
        /// IDImagenMenu becomes null, while IDUsuario keeps its value.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            GadgetsUsuario.Clear();
            ImagenMenu = null;
            Usuario = null;
        }
        /// <summary>
        /// Removes this window from the old image's collection, adds it to the new one and copies
        /// the image's ID into IDImagenMenu. A null image clears the key unless skipKeys is true;
        /// no call here passes true.
        /// </summary>
        private void FixupImagenMenu(Imagen previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.GadgetWindowsUsuarios.Contains(this))
            {
                previousValue.GadgetWindowsUsuarios.Remove(this);
            }
            if (ImagenMenu != null)
            {
                if (!ImagenMenu.GadgetWindowsUsuarios.Contains(this))
                {
                    ImagenMenu.GadgetWindowsUsuarios.Add(this);
                }
                if (IDImagenMenu != ImagenMenu.IDImagen)
                {
                    IDImagenMenu = ImagenMenu.IDImagen;
                }
            }
            else if (!skipKeys)
            {
                IDImagenMenu = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Object comparison here is by reference. Example: changing the image from A to B
                // records A; changing it back to A finds A stored, removes the entry, and the
                // reference no longer shows as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("ImagenMenu") 
                    && ChangeTracker.OriginalValues["ImagenMenu"] == ImagenMenu)
                {
                    ChangeTracker.OriginalValues.Remove("ImagenMenu");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ImagenMenu", previousValue);
                }
                // A newly attached image starts tracking too, so its changes are recorded
                // alongside this one's.
                if (ImagenMenu != null && !ImagenMenu.ChangeTracker.ChangeTrackingEnabled)
                {
                    ImagenMenu.StartTracking();
                }
            }
        }
        /// <summary>
        /// Mirrors FixupImagenMenu for the owning user, except that a null user never resets
        /// IDUsuario, because that key is not nullable.
        /// </summary>
        private void FixupUsuario(Usuario previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.GadgetWindows.Contains(this))
            {
                previousValue.GadgetWindows.Remove(this);
            }
            if (Usuario != null)
            {
                if (!Usuario.GadgetWindows.Contains(this))
                {
                    Usuario.GadgetWindows.Add(this);
                }
                if (IDUsuario != Usuario.IDUsuario)
                {
                    IDUsuario = Usuario.IDUsuario;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Usuario") 
                    && ChangeTracker.OriginalValues["Usuario"] == Usuario)
                {
                    ChangeTracker.OriginalValues.Remove("Usuario");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Usuario", previousValue);
                }
                if (Usuario != null && !Usuario.ChangeTracker.ChangeTrackingEnabled)
                {
                    Usuario.StartTracking();
                }
            }
        }
        /// <summary>
        /// Handles edits to GadgetsUsuario. Added items get this window as their GadgetWindow,
        /// start tracking, are recorded as additions and subscribe to cascade delete. Removed items
        /// have that work undone.
        /// </summary>
        private void FixupGadgetsUsuario(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (GadgetUsuario item in e.NewItems)
                {
                    item.GadgetWindow = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("GadgetsUsuario", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (GadgetUsuario item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item
                    // already moved to another window keeps its new owner.
                    if (ReferenceEquals(item.GadgetWindow, this))
                    {
                        item.GadgetWindow = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("GadgetsUsuario", item);
                    }
                    
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
       
        #endregion
	        #region Object methods
	        /// <summary>
	        /// Regla de <see cref="GetHashCode"/> para <see cref="GadgetWindowUsuario"/>.
	        /// Retorna la versión base, pero forzando la coherencia con las igualdades
	        /// de acuerdo a la interface <see cref="ISTEntity"/>.
	        /// </summary>
	        public override int GetHashCode()
	        {
			// A saved entity with a positive ID hashes by its key, so two instances loaded with ID
			// 42 both give 42. An unsaved entity with ID 0 falls back to the object's own hash.
			if (ID > 0)
				return (int) ID;
			return base.GetHashCode();
	        }
	        #endregion

			#region Validacion
			/// <summary>
			/// Normaliza las propiedades de texto y verifica que las propiedades
			/// obligatorias tengan valor.
			/// </summary>
			public void Validate()
			{
				#region Inicializar variables string
				// Runs before the checks, so a name made only of spaces ends up empty and is
				// rejected below; a null Layout is stored as an empty string.
				Nombre = Nombre.TrimOrEmpty();
				Layout = Layout??"";
				#endregion
				#region No Nulos
				if(String.IsNullOrEmpty(Nombre))
					throw new InvalidPropertyValueException(this, "Nombre");
				// The user may be given by key or by reference. Example: IDUsuario 0 with a new
				// Usuario attached passes, while IDUsuario 0 and no Usuario throws.
				if(IDUsuario == 0 && Usuario == null)
					throw new InvalidPropertyValueException(this, "Usuario");
				#endregion

			}
			
			/// <summary>
			/// Colección de Valores de propiedades que son únicas para la entidad.
			/// La forma en que se prueban las reglas de unicidad por este método es a través
			/// de un select que depende del estado de la entidad.
			/// </summary>
			/// <returns></returns>
			public List<UniqueConstraint> GetUniqueKeyProperties()
			{
				// This entity declares no unique constraints, and callers receive null rather than
				// an empty list.
				return null;
		    }
			#endregion
			#region Propiedades
			#region CopyTo
        /// <summary>
        /// Copies only scalar values; references, the collection and the tracker are not copied.
        /// Each assignment goes through the destination's setters, so its own tracking rules apply.
        /// </summary>
        public void CopyTo(GadgetWindowUsuario destino)
        {
			destino.FechaCreacion = FechaCreacion;
			destino.FechaModificacion = FechaModificacion;
			// On a tracked destination that is not in the Added state, a different key throws
			// here.
			destino.IDGadgetWindowUsuario = IDGadgetWindowUsuario;
			destino.IDImagenMenu = IDImagenMenu;
			// If the destination has a Usuario attached with a different ID, this assignment
			// detaches it.
			destino.IDUsuario = IDUsuario;
			destino.Layout = Layout;
			destino.Nombre = Nombre;
			destino.Numero = Numero;
			destino.RowVersion = RowVersion;
			destino.UsrCreacion = UsrCreacion;
			destino.UsrModificacion = UsrModificacion;


        }
		#endregion
		#endregion

    }
}

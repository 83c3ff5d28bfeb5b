/*
 * Declares the data-contract shape of GadgetUsuario: its key, foreign keys, layout and audit
 * fields and two navigation references, all routed through the change tracker. Each primitive
 * setter ignores a write of the current value. Otherwise it records the old value in
 * ChangeTracker, stores the new one, and calls OnPropertyChanged, which marks an Unchanged entity
 * as Modified and raises PropertyChanged. Foreign-key setters drop a loaded reference whose key no
 * longer matches, and navigation setters call the fixup methods so collections and keys follow the
 * reference. IsReference on the contract lets shared and cyclic object graphs serialize.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using MileLio.Commons;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]    [KnownType(typeof(GadgetWindowUsuario))]
    [KnownType(typeof(Usuario))]
    public partial class GadgetUsuario: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// A read-only alias of IDGadgetUsuario, used by GetHashCode.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDGadgetUsuario; }
        }

        /// <summary>
        /// The static and instance forms both return the key property's name as a string, so they
        /// must be edited together with the key property's name.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDGadgetUsuario"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDGadgetUsuario"; }
        }

        /// <summary>
        /// Fixed at true because the key is the single column IDGadgetUsuario.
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
        public long IDGadgetUsuario
        {
            get { return _iDGadgetUsuario; }
            set
            {
                if (_iDGadgetUsuario != value)
                {
                    // The key may change only while tracking is off or the entity is Added. For
                    // example, on a tracked Unchanged entity with key 5, setting 6 throws.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDGadgetUsuario' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDGadgetUsuario = value;
                    OnPropertyChanged("IDGadgetUsuario");
                }
            }
        }
        private long _iDGadgetUsuario;
    
        [DataMember]
        public Nullable<long> IDGadgetWindow
        {
            get { return _iDGadgetWindow; }
            set
            {
                if (_iDGadgetWindow != value)
                {
                    ChangeTracker.RecordOriginalValue("IDGadgetWindow", _iDGadgetWindow);
                    // While deserializing, the reference check is skipped so a key arriving before
                    // or after its reference does not clear it.
                    if (!IsDeserializing)
                    {
                        // Consider a window with key 3 when the key is set to 8. Because 3 is not
                        // 8, the reference is cleared, and its fixup writes IDGadgetWindow as
                        // null. The write that follows then stores 8 over it.
                        if (GadgetWindow != null && GadgetWindow.IDGadgetWindowUsuario != value)
                        {
                            GadgetWindow = null;
                        }
                    }
                    _iDGadgetWindow = value;
                    OnPropertyChanged("IDGadgetWindow");
                }
            }
        }
        private Nullable<long> _iDGadgetWindow;
    
        [DataMember]
        public int PosicionX
        {
            get { return _posicionX; }
            set
            {
                if (_posicionX != value)
                {
                    ChangeTracker.RecordOriginalValue("PosicionX", _posicionX);
                    _posicionX = value;
                    OnPropertyChanged("PosicionX");
                }
            }
        }
        private int _posicionX;
    
        [DataMember]
        public int PosicionY
        {
            get { return _posicionY; }
            set
            {
                if (_posicionY != value)
                {
                    ChangeTracker.RecordOriginalValue("PosicionY", _posicionY);
                    _posicionY = value;
                    OnPropertyChanged("PosicionY");
                }
            }
        }
        private int _posicionY;
    
        [DataMember]
        public long IDUsuario
        {
            get { return _iDUsuario; }
            set
            {
                if (_iDUsuario != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuario", _iDUsuario);
                    if (!IsDeserializing)
                    {
                        // Unlike the window case, clearing Usuario leaves IDUsuario untouched in
                        // fixup, so no nested key write happens here.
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
        public long ImplGadget
        {
            get { return _implGadget; }
            set
            {
                if (_implGadget != value)
                {
                    ChangeTracker.RecordOriginalValue("ImplGadget", _implGadget);
                    _implGadget = value;
                    OnPropertyChanged("ImplGadget");
                }
            }
        }
        private long _implGadget;
    
        [DataMember]
        public double Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    ChangeTracker.RecordOriginalValue("Width", _width);
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }
        }
        private double _width;
    
        [DataMember]
        public double Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    ChangeTracker.RecordOriginalValue("Height", _height);
                    _height = value;
                    OnPropertyChanged("Height");
                }
            }
        }
        private double _height;
    
        [DataMember]
        public string Settings
        {
            get { return _settings; }
            set
            {
                // String != compares contents, so assigning equal text records nothing.
                if (_settings != value)
                {
                    ChangeTracker.RecordOriginalValue("Settings", _settings);
                    _settings = value;
                    OnPropertyChanged("Settings");
                }
            }
        }
        private string _settings;
    
        [DataMember]
        public int tGadgetType
        {
            get { return _tGadgetType; }
            // Internal only. Outside the assembly, the value is set through GadgetType.
            internal set
            {
                if (_tGadgetType != value)
                {
                    ChangeTracker.RecordOriginalValue("tGadgetType", _tGadgetType);
                    _tGadgetType = value;
                    OnPropertyChanged("tGadgetType");
                }
            }
        }
        private int _tGadgetType;
    
        [DataMember]
        public int Pagina
        {
            get { return _pagina; }
            set
            {
                if (_pagina != value)
                {
                    ChangeTracker.RecordOriginalValue("Pagina", _pagina);
                    _pagina = value;
                    OnPropertyChanged("Pagina");
                }
            }
        }
        private int _pagina;
    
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
                // For arrays != compares references, so a new array with identical bytes still
                // counts as a change.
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
        public GadgetWindowUsuario GadgetWindow
        {
            get { return _gadgetWindow; }
            set
            {
                // Uses identity, not the Equals override, so a different instance of an equal
                // entity still triggers fixup.
                if (!ReferenceEquals(_gadgetWindow, value))
                {
                    GadgetWindowUsuario previousValue = null;
                    // When ManualPropertySet is true, only the field is assigned: no previous
                    // value is kept, no fixup runs and no notification is raised.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _gadgetWindow;
                    }
                    _gadgetWindow = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupGadgetWindow(previousValue);
                        OnNavigationPropertyChanged("GadgetWindow");
                    }
                }
            }
        }
        private GadgetWindowUsuario _gadgetWindow;
    
        [DataMember]
        public Usuario Usuario
        {
            get { return _usuario; }
            set
            {
                if (!ReferenceEquals(_usuario, value))
                {
                    Usuario previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _usuario;
                    }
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

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged Members

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept, because a new or removed entity must keep that state.
            // Any other state becomes Modified.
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
        /// Unlike OnPropertyChanged, it leaves the state alone. Reference changes are recorded
        /// through OriginalValues in the fixup methods instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit interface implementation, so subscribers must go through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion

        #endregion
    }
}

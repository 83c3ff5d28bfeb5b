/*
 * A stored import format is an entity that tracks its own changes. Each scalar setter does nothing
 * when the value is equal. Otherwise it hands the previous value to the ObjectChangeTracker,
 * stores the new one and calls OnPropertyChanged, which updates the tracker state and raises
 * PropertyChanged. GetImportData turns the stored tType into a reader object by finding a
 * DataImportFormatType subclass by name and building it with the product categories. The tracker
 * is created on first read. Its ObjectStateChanging handler moves with it when it is replaced, and
 * deserialization switches tracking on once it ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Entities.Utils.DataImportFormatTypes;
using MileLio.Commons.Exceptions;

namespace MileLio.Entities
{
    /// <summary>A stored file import format: its name, the kind of data it imports, its ordered comma-separated Fields and the FieldSeparator between values.</summary>
    [DataContract(IsReference = true)]
    public partial class DataImportFormat : ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        // ID is the key read through ISTEntity; the Static* members are read by reflection on the root class.
        public long ID { get { return _iDDataImportFormat; } }
        public static string StaticIDPropertyName { get { return "IDDataImportFormat"; } }
        public string IDPropertyName { get { return "IDDataImportFormat"; } }
        public static bool StaticHasOnePropertyID { get { return true; } }
        public bool HasOnePropertyID { get { return true; } }

        private long _iDDataImportFormat;
        /// <summary>
        /// The key setter records no original value. While tracking is on, it throws for any state
        /// but Added, so a tracked entity can only get a new key before it is first saved.
        /// </summary>
        [DataMember] public long IDDataImportFormat { get { return _iDDataImportFormat; } set { if (_iDDataImportFormat != value) { if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) throw new InvalidOperationException("The property 'IDDataImportFormat' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); _iDDataImportFormat = value; OnPropertyChanged("IDDataImportFormat"); } } }
        private string _name;
        /// <summary>
        /// The previous value is recorded before the field is overwritten. Assigning the value
        /// already held skips the tracker and the event, so the entity's state does not move.
        /// </summary>
        [DataMember] public string Name { get { return _name; } set { if (_name != value) { ChangeTracker.RecordOriginalValue("Name", _name); _name = value; OnPropertyChanged("Name"); } } }
        private int _tType;
        /// <summary>
        /// The DataImportType is stored as its int value; Type below reads and writes it as the
        /// enum.
        /// </summary>
        [DataMember] public int tType { get { return _tType; } set { if (_tType != value) { ChangeTracker.RecordOriginalValue("tType", _tType); _tType = value; OnPropertyChanged("tType"); } } }
        private string _fields;
        [DataMember] public string Fields { get { return _fields; } set { if (_fields != value) { ChangeTracker.RecordOriginalValue("Fields", _fields); _fields = value; OnPropertyChanged("Fields"); } } }
        private string _fieldSeparator;
        [DataMember] public string FieldSeparator { get { return _fieldSeparator; } set { if (_fieldSeparator != value) { ChangeTracker.RecordOriginalValue("FieldSeparator", _fieldSeparator); _fieldSeparator = value; OnPropertyChanged("FieldSeparator"); } } }
        private long _usrCreacion;
        [DataMember] public long UsrCreacion { get { return _usrCreacion; } set { if (_usrCreacion != value) { ChangeTracker.RecordOriginalValue("UsrCreacion", _usrCreacion); _usrCreacion = value; OnPropertyChanged("UsrCreacion"); } } }
        private DateTime _fechaCreacion;
        [DataMember] public DateTime FechaCreacion { get { return _fechaCreacion; } set { if (_fechaCreacion != value) { ChangeTracker.RecordOriginalValue("FechaCreacion", _fechaCreacion); _fechaCreacion = value; OnPropertyChanged("FechaCreacion"); } } }
        private long? _usrModificacion;
        [DataMember] public long? UsrModificacion { get { return _usrModificacion; } set { if (_usrModificacion != value) { ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion); _usrModificacion = value; OnPropertyChanged("UsrModificacion"); } } }
        private DateTime? _fechaModificacion;
        [DataMember] public DateTime? FechaModificacion { get { return _fechaModificacion; } set { if (_fechaModificacion != value) { ChangeTracker.RecordOriginalValue("FechaModificacion", _fechaModificacion); _fechaModificacion = value; OnPropertyChanged("FechaModificacion"); } } }
        /// <summary>
        /// The cast accepts any int. For a value with no named member, ToString yields the digits
        /// (for example "7"). GetImportData then finds no class named after it and throws.
        /// </summary>
        public DataImportType Type { get { return (DataImportType)tType; } set { tType = (int)value; } }
        // The reader is the DataImportFormatType subclass named after the DataImportType value (e.g. "Inventario" -> InventarioDataImportFormatType).
        public DataImportFormatType GetImportData(List<CategoriaProducto> categorias)
        {
        string name = Type.ToString();
        // Looked up by name: the assembly's other types need WPF, which may not load.
        System.Type t = new[] { "DataImportFormatType", "DataImportFormat", "ImportFormatType" }
            .Select(x => typeof(DataImportFormatType).Assembly.GetType(typeof(DataImportFormatType).Namespace + "." + name + x))
            .FirstOrDefault(x => x != null && x.IsSubclassOf(typeof(DataImportFormatType)) && !x.IsAbstract);
        // The three suffixes are tried in order, and the first one naming a concrete
        // DataImportFormatType subclass wins. When none does, the error names both the format's
        // Name and the type.
        if (t == null) throw new BusinessException(string.Format("El formato de importación '{0}' no tiene lector para el tipo {1}.", Name, name));
        // The chosen class needs a public constructor taking the category list; without one,
        // Activator.CreateInstance throws instead of the BusinessException above.
        DataImportFormatType reader = (DataImportFormatType)Activator.CreateInstance(t, categorias);
        // The DataImportType is set only after construction, so the reader's constructor cannot
        // rely on it.
        reader.DataImportType = Type;
        return reader;
        }

        #region ChangeTracking
        /// <summary>
        /// The event is exposed only through the interface, so subscribers must cast to
        /// INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        // A scalar change moves an Unchanged entity to Modified; Added and Deleted are kept.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            // The event is raised after the state update, so handlers already see Modified.
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// A navigation change raises the event but leaves the tracker state untouched.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) { if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        private ObjectChangeTracker _changeTracker;
        [DataMember] public ObjectChangeTracker ChangeTracker
        {
            // Every setter reads ChangeTracker, so the first change creates the tracker and
            // subscribes the delete handler.
            get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; }
            // The handler is detached from the old tracker first, so that tracker no longer clears
            // this entity's navigations. After setting null, the next read creates a fresh
            // tracker.
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }
        // A deleted entity lets go of its navigations.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing] public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }
        /// <summary>
        /// This runs after the tracker has been deserialized, or creates one if none came. Either
        /// way, tracking is enabled for changes made after deserialization.
        /// </summary>
        [OnDeserialized] public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }
        /// <summary>
        /// The base is empty, so moving to Deleted clears nothing here.
        /// </summary>
        protected virtual void ClearNavigationProperties() {  }
        #endregion

        public void Validate() { }
        /// <summary>
        /// A new empty list is returned on each call, so no uniqueness is checked for this entity.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return new List<UniqueConstraint>(); }
        public override bool Equals(object o) { return this.IsEntityEqual(o); }
        // A stored entity hashes by its ID, a new one by reference.
        public override int GetHashCode() { return ID > 0 ? (int)ID : base.GetHashCode(); }
    }
}

/*
 * Links one product category to a management unit and says which of the category's values that
 * unit offers and which one is its default, while tracking every change for later persistence.
 * Scalar setters record the old value in the ObjectChangeTracker, then raise OnPropertyChanged,
 * which moves an unchanged entity to Modified. Foreign-key setters drop a loaded reference whose
 * key no longer matches. Navigation setters call the Fixup methods, which keep the other side's
 * collections, the key fields and the tracker's original values in step. An IsDeserializing flag
 * pauses this wiring until deserialization ends, and the helper region works out the values in
 * effect from this unit, its category and its ancestor units.
 */
namespace MileLio.Entities{using MileLio.Commons.Exceptions; using MileLio.Commons.Exceptions.Validation; using MileLio.Commons.Interfaces; using MileLio.Commons.Utils; using System; using System.Collections.Generic; using System.Collections.ObjectModel; using System.Collections.Specialized; using System.ComponentModel; using System.Linq; using System.Runtime.Serialization; using System.Runtime.Serialization.Json;[DataContract(IsReference=true)]
[KnownType(typeof(CategoriaProducto))]
[KnownType(typeof(UnidadGestion))]
[KnownType(typeof(ValorCategoria))]
public class EstructuraUnidadGestion: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
{
    /// <summary>
    /// Primary key backing field, read through both ID and IDEstructuraUnidadGestion and used by
    /// GetHashCode.
    /// </summary>
    private long _iDEstructuraUnidadGestion;
    private bool _defineSKU;
    /// <summary>
    /// When true, ValoresReales takes every value of Categoria instead of only the ones in Valores.
    /// </summary>
    private bool _todosValores;
    private int _ordenDespliegue;
    private long _iDCategoria;
    /// <summary>
    /// Nullable because a structure may have no default value; FixupValorDefecto resets it to null
    /// when ValorDefecto is cleared.
    /// </summary>
    private Nullable<long> _iDValorDefecto;
    private long _iDUnidadGestion;
    private long _usrCreacion;
    private DateTime _fechaCreacion;
    private Nullable<long> _usrModificacion;
    private Nullable<System.DateTime> _fechaModificacion;
    private Nullable<double> _dato1;
    private Nullable<double> _dato2;
    private Nullable<double> _dato3;
    private string _dato4;
    private string _dato5;
    private string _dato6;
    /// <summary>
    /// The setter compares this array by reference, so assigning a different array with the same
    /// bytes still counts as a change.
    /// </summary>
    private byte[] _rowVersion;
    private bool _requerido;
    private CategoriaProducto _categoria;
    private UnidadGestion _unidadGestion;
    private ValorCategoria _valorDefecto;
    /// <summary>
    /// Stays null until the Valores getter first runs, and that getter attaches FixupValores when
    /// it creates the collection.
    /// </summary>
    private TrackableCollection<ValorCategoria> _valores;

    [DataMember]
    public long ID { get { return _iDEstructuraUnidadGestion; } }

    [DataMember]
    public static string StaticIDPropertyName { get { return "IDEstructuraUnidadGestion"; } }

    [DataMember]
    public string IDPropertyName { get { return "IDEstructuraUnidadGestion"; } }

    [DataMember]
    public static bool StaticHasOnePropertyID { get { return true; } }

    [DataMember]
    public bool HasOnePropertyID { get { return true; } }
    [DataMember]
    public long IDEstructuraUnidadGestion
    {
        get { return _iDEstructuraUnidadGestion; }
        set
        {
            if (_iDEstructuraUnidadGestion != value)
            {
                // The key may change only while tracking is off or the entity is still Added; any
                // other state throws. The old key is not stored as an original value.
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                {
                    throw new InvalidOperationException("The property 'IDEstructuraUnidadGestion' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                }
                _iDEstructuraUnidadGestion = value;
                OnPropertyChanged("IDEstructuraUnidadGestion");
            }
        }
    }
    [DataMember]
    public bool DefineSKU
    {
        get { return _defineSKU; }
        set
        {
            if (_defineSKU != value)
            {
                // The old value is recorded before the field is overwritten, so the tracker keeps
                // the value from before the change; the same order holds in every scalar setter
                // below.
                ChangeTracker.RecordOriginalValue("DefineSKU", _defineSKU);
                _defineSKU = value;
                OnPropertyChanged("DefineSKU");
            }
        }
    }
    [DataMember]
    public bool TodosValores
    {
        get { return _todosValores; }
        set
        {
            if (_todosValores != value)
            {
                ChangeTracker.RecordOriginalValue("TodosValores", _todosValores);
                _todosValores = value;
                OnPropertyChanged("TodosValores");
            }
        }
    }
    [DataMember]
    public int OrdenDespliegue
    {
        get { return _ordenDespliegue; }
        set
        {
            if (_ordenDespliegue != value)
            {
                ChangeTracker.RecordOriginalValue("OrdenDespliegue", _ordenDespliegue);
                _ordenDespliegue = value;
                OnPropertyChanged("OrdenDespliegue");
            }
        }
    }
    [DataMember]
    public long IDCategoria
    {
        get { return _iDCategoria; }
        set
        {
            if (_iDCategoria != value)
            {
                ChangeTracker.RecordOriginalValue("IDCategoria", _iDCategoria);
                // Outside deserialization, a loaded Categoria whose key differs from the new ID is
                // dropped. Example: Categoria has IDCategoriaProducto 5 and IDCategoria is set to
                // 7, so Categoria becomes null and FixupCategoria removes this entity from
                // category 5's collection before the field takes 7.
                if (!IsDeserializing)
                {
                    if (Categoria != null && Categoria.IDCategoriaProducto != value)
                    {
                        // Clearing Categoria leaves IDCategoria untouched, because FixupCategoria
                        // only copies the key when a category is present, so the assignment below
                        // still applies.
                        Categoria = null;
                    }
                }
                _iDCategoria = value;
                OnPropertyChanged("IDCategoria");
            }
        }
    }
    [DataMember]
    public Nullable<long> IDValorDefecto
    {
        get { return _iDValorDefecto; }
        set
        {
            // The lifted nullable comparison treats null and any number as different, so a change
            // from null to 3 or from 3 to null is recorded.
            if (_iDValorDefecto != value)
            {
                ChangeTracker.RecordOriginalValue("IDValorDefecto", _iDValorDefecto);
                if (!IsDeserializing)
                {
                    if (ValorDefecto != null && ValorDefecto.IDValorCategoria != value)
                    {
                        // Clearing ValorDefecto runs FixupValorDefecto, which sets this property
                        // to null through a nested call. Example: the old key is 4 and the new one
                        // is 9, so the nested call records 4 and stores null, and then the line
                        // below stores 9.
                        ValorDefecto = null;
                    }
                }
                _iDValorDefecto = value;
                OnPropertyChanged("IDValorDefecto");
            }
        }
    }
    [DataMember]
    public long IDUnidadGestion
    {
        get { return _iDUnidadGestion; }
        set
        {
            if (_iDUnidadGestion != value)
            {
                ChangeTracker.RecordOriginalValue("IDUnidadGestion", _iDUnidadGestion);
                if (!IsDeserializing)
                {
                    if (UnidadGestion != null && UnidadGestion.IDUnidadGestion != value)
                    {
                        UnidadGestion = null;
                    }
                }
                _iDUnidadGestion = value;
                OnPropertyChanged("IDUnidadGestion");
            }
        }
    }
    /// <summary>
    /// The audit fields follow the same record-then-notify pattern and have no side effects on
    /// references.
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
    /// <summary>
    /// Dato1 to Dato6 have no rules beyond the shared record-then-notify pattern.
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
    [DataMember]
    public byte[] RowVersion
    {
        get { return _rowVersion; }
        set
        {
            // Reference comparison: this is the array identity check described on the field.
            if (_rowVersion != value)
            {
                ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                _rowVersion = value;
                OnPropertyChanged("RowVersion");
            }
        }
    }
    [DataMember]
    public bool Requerido
    {
        get { return _requerido; }
        set
        {
            if (_requerido != value)
            {
                ChangeTracker.RecordOriginalValue("Requerido", _requerido);
                _requerido = value;
                OnPropertyChanged("Requerido");
            }
        }
    }


    [DataMember]
    public CategoriaProducto Categoria
    {
        get { return _categoria; }
        set
        {
            // ReferenceEquals is used, not the overridden Equals, so only assigning a different
            // instance counts; assigning the same object again does nothing.
            if (!ReferenceEquals(_categoria, value))
            {
                // With ManualPropertySet on, only the field is swapped: no fixup runs and no event
                // is raised, so the previous value is not needed.
                var previousValue = ChangeTracker.ManualPropertySet ? null : _categoria;
                _categoria = value;
                if (!ChangeTracker.ManualPropertySet)
                {
                    // The fixup runs before the notification, so listeners already see IDCategoria
                    // and the category's EstructurasUnidadGestion updated.
                    FixupCategoria(previousValue);
                    OnNavigationPropertyChanged("Categoria");
                }
            }
        }
    }
    [DataMember]
    public UnidadGestion UnidadGestion
    {
        get { return _unidadGestion; }
        set
        {
            if (!ReferenceEquals(_unidadGestion, value))
            {
                var previousValue = ChangeTracker.ManualPropertySet ? null : _unidadGestion;
                _unidadGestion = value;
                if (!ChangeTracker.ManualPropertySet)
                {
                    FixupUnidadGestion(previousValue);
                    OnNavigationPropertyChanged("UnidadGestion");
                }
            }
        }
    }
    [DataMember]
    public ValorCategoria ValorDefecto
    {
        get { return _valorDefecto; }
        set
        {
            if (!ReferenceEquals(_valorDefecto, value))
            {
                var previousValue = ChangeTracker.ManualPropertySet ? null : _valorDefecto;
                _valorDefecto = value;
                if (!ChangeTracker.ManualPropertySet)
                {
                    FixupValorDefecto(previousValue);
                    OnNavigationPropertyChanged("ValorDefecto");
                }
            }
        }
    }
    [DataMember]
    public TrackableCollection<ValorCategoria> Valores
    {
        get
        {
            // Lazy creation ensures the getter never returns null and that FixupValores is
            // attached to any collection it creates.
            if (_valores == null)
            {
                _valores = new TrackableCollection<ValorCategoria>();
                _valores.CollectionChanged += FixupValores;
            }
            return _valores;
        }
        set
        {
            if (!ReferenceEquals(_valores, value))
            {
                // Replacing the whole collection is refused while tracking is on, unless
                // ManualPropertySet is set; additions must go through the existing collection so
                // that FixupValores records them.
                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                // The handler is moved from the old collection to the new one, so only the current
                // collection drives the fixup.
                if (_valores != null)
                {
                    _valores.CollectionChanged -= FixupValores;
                }
                _valores = value;
                if (_valores != null)
                {
                    _valores.CollectionChanged += FixupValores;
                }
                if (!ChangeTracker.ManualPropertySet)
                    OnNavigationPropertyChanged("Valores");
            }
        }
    }

    protected virtual void OnPropertyChanged(String propertyName)
    {
        // A scalar change turns an unchanged entity into Modified, but Added and Deleted are kept
        // so that an insert or a delete is not downgraded to an update.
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
    /// Navigation changes only raise the event; their tracking is done by the Fixup methods through
    /// original values, not by a change of state.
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
    /// Explicit interface implementation: subscribers must go through INotifyPropertyChanged to
    /// reach the private event.
    /// </summary>
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
        add { _propertyChanged += value; }
        remove { _propertyChanged -= value; }
    }
    private event PropertyChangedEventHandler _propertyChanged;
    #endregion
    [DataMember]
    public ObjectChangeTracker ChangeTracker
    {
        get
        {
            // The tracker is created on first access with HandleObjectStateChanging attached, so
            // every path that reads ChangeTracker gets that subscription.
            if (_changeTracker == null)
            {
                _changeTracker = new ObjectChangeTracker();
                _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
            return _changeTracker;
        }
        set
        {
            // The setter moves the subscription to the new tracker; assigning null leaves none
            // until the getter makes a fresh one.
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

    void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
        // On the move to Deleted, every reference is cleared, and each assignment runs its fixup,
        // which detaches this entity from its category, unit, default value and listed values.
        if (e.NewState == ObjectState.Deleted)
        {
            ClearNavigationProperties();
        }
    }

    /// <summary>
    /// Handler for another object's state change: when that object goes to Deleted, this entity is
    /// marked deleted too through MarkAsDeleted.
    /// </summary>
    internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
    {
        if (e.NewState == ObjectState.Deleted)
        {
            this.MarkAsDeleted();
        }
    }
    /// <summary>
    /// True only between the OnDeserializing and OnDeserialized callbacks; foreign-key setters and
    /// all Fixup methods check it and skip their wiring while it is set.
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
        // Tracking is turned on only after every member has been read, so the values written by
        // the serializer are not recorded as changes.
        ChangeTracker.ChangeTrackingEnabled = true;
    }

    protected virtual void ClearNavigationProperties()
    {
        // Each assignment goes through its setter and fixup, and the Clear goes through the
        // collection's change event.
        Categoria = null;
        UnidadGestion = null;
        ValorDefecto = null;
        Valores.Clear();
    }

    /// <summary>
    /// Removes this entity from the old category's collection, adds it to the new one, copies the
    /// key and then updates the tracker's original values.
    /// </summary>
    private void FixupCategoria(CategoriaProducto previousValue)
    {
        if (IsDeserializing)
        {
            return;
        }

        // The Contains checks keep each link in the collection once, even when the other side has
        // already added or removed it.
        if (previousValue != null && previousValue.EstructurasUnidadGestion.Contains(this))
        {
            previousValue.EstructurasUnidadGestion.Remove(this);
        }

        if (Categoria != null)
        {
            if (!Categoria.EstructurasUnidadGestion.Contains(this))
            {
                Categoria.EstructurasUnidadGestion.Add(this);
            }
            // The key is copied through the IDCategoria setter; since Categoria already carries
            // that key, the setter keeps the reference.
            IDCategoria = Categoria.IDCategoriaProducto;
        }

        if (ChangeTracker.ChangeTrackingEnabled)
        {
            // Setting the reference back to its recorded original removes the entry. Example: A is
            // changed to B, so A is recorded; later B is changed back to A, which equals the
            // stored value, so the entry is removed and no change remains.
            if (ChangeTracker.OriginalValues.ContainsKey("Categoria")
                && ChangeTracker.OriginalValues["Categoria"] == Categoria)
            {
                ChangeTracker.OriginalValues.Remove("Categoria");
            }
            else
            {
                ChangeTracker.RecordOriginalValue("Categoria", previousValue);
            }
            // A newly linked category gets StartTracking called on it, so its changes are tracked
            // along with this entity's.
            if (Categoria != null && !Categoria.ChangeTracker.ChangeTrackingEnabled)
            {
                Categoria.StartTracking();
            }
        }
    }

    private void FixupUnidadGestion(UnidadGestion previousValue)
    {
        if (IsDeserializing)
        {
            return;
        }

        if (previousValue != null && previousValue.EstructurasUnidadesGestion.Contains(this))
        {
            previousValue.EstructurasUnidadesGestion.Remove(this);
        }

        if (UnidadGestion != null)
        {
            if (!UnidadGestion.EstructurasUnidadesGestion.Contains(this))
            {
                UnidadGestion.EstructurasUnidadesGestion.Add(this);
            }
            IDUnidadGestion = UnidadGestion.IDUnidadGestion;
        }

        if (ChangeTracker.ChangeTrackingEnabled)
        {
            if (ChangeTracker.OriginalValues.ContainsKey("UnidadGestion")
                && ChangeTracker.OriginalValues["UnidadGestion"] == UnidadGestion)
            {
                ChangeTracker.OriginalValues.Remove("UnidadGestion");
            }
            else
            {
                ChangeTracker.RecordOriginalValue("UnidadGestion", previousValue);
            }
            if (UnidadGestion != null && !UnidadGestion.ChangeTracker.ChangeTrackingEnabled)
            {
                UnidadGestion.StartTracking();
            }
        }
    }

    /// <summary>
    /// skipKeys lets a caller clear ValorDefecto without nulling IDValorDefecto; the only call
    /// shown uses the default of false.
    /// </summary>
    private void FixupValorDefecto(ValorCategoria previousValue, bool skipKeys = false)
    {
        if (IsDeserializing)
        {
            return;
        }

        if (previousValue != null && previousValue.EstructurasUnidadesGestionDefecto.Contains(this))
        {
            previousValue.EstructurasUnidadesGestionDefecto.Remove(this);
        }

        if (ValorDefecto != null)
        {
            if (!ValorDefecto.EstructurasUnidadesGestionDefecto.Contains(this))
            {
                ValorDefecto.EstructurasUnidadesGestionDefecto.Add(this);
            }
            // Unlike FixupCategoria and FixupUnidadGestion, clearing the reference here also
            // clears the key unless skipKeys is true.
            IDValorDefecto = ValorDefecto.IDValorCategoria;
		}
		else if (!skipKeys)
		{
			IDValorDefecto = null;
		}

        if (ChangeTracker.ChangeTrackingEnabled)
        {
            if (ChangeTracker.OriginalValues.ContainsKey("ValorDefecto")
                && ChangeTracker.OriginalValues["ValorDefecto"] == ValorDefecto)
            {
                ChangeTracker.OriginalValues.Remove("ValorDefecto");
            }
            else
            {
                ChangeTracker.RecordOriginalValue("ValorDefecto", previousValue);
            }
            if (ValorDefecto != null && !ValorDefecto.ChangeTracker.ChangeTrackingEnabled)
            {
                ValorDefecto.StartTracking();
            }
        }
    }

    /// <summary>
    /// Handles CollectionChanged of Valores and mirrors it in each value's
    /// EstructuraesUnidadesGestion. A single event can carry both NewItems and OldItems, and then
    /// both loops run.
    /// </summary>
    private void FixupValores(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (IsDeserializing)
        {
            return;
        }

        if (e.NewItems != null)
        {
            foreach (ValorCategoria item in e.NewItems)
            {
                if (!item.EstructuraesUnidadesGestion.Contains(this))
                {
                    item.EstructuraesUnidadesGestion.Add(this);
                }
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    // An added value that is not yet tracked starts tracking before the addition
                    // is recorded against Valores.
                    if (!item.ChangeTracker.ChangeTrackingEnabled)
                    {
                        item.StartTracking();
                    }
                    ChangeTracker.RecordAdditionToCollectionProperties("Valores", item);
                }
            }
        }

        if (e.OldItems != null)
        {
            foreach (ValorCategoria item in e.OldItems)
            {
                if (item.EstructuraesUnidadesGestion.Contains(this))
                {
                    item.EstructuraesUnidadesGestion.Remove(this);
                }
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    // Removals are recorded against Valores only while tracking is on; the
                    // back-link is removed either way.
                    ChangeTracker.RecordRemovalFromCollectionProperties("Valores", item);
                }
            }
        }
    }

    public override int GetHashCode()
    {
        // A positive key is cast unchecked to int. Example: ID 4294967297 gives hash 1. An entity
        // with key 0 or less uses the base hash, so its hash changes once it gets a positive key.
        if (ID > 0)
        {
            return unchecked((int)ID);
        }
        return base.GetHashCode();
    }

    #region Helpers
    /// <summary>
    /// Returns the structure's own ValorDefecto if set. Otherwise it returns the first default
    /// value among the unit's EstructurasUnidadesGestionHeredadasRepetidas entries with an equal
    /// category, or null if none has one.
    /// </summary>
    public ValorCategoria ValorDefectoReal
    {
        get
        {
            if (ValorDefecto != null)
            {
                return ValorDefecto;
            }
            else
            {
                foreach (EstructuraUnidadGestion euGDD in UnidadGestion.EstructurasUnidadesGestionHeredadasRepetidas)
                {
                    if (euGDD.Categoria.Equals(Categoria) && euGDD.ValorDefecto != null)
                    {
                        return euGDD.ValorDefecto;
                    }
                }
            }
            return null;
        }

    }

    private List<ValorCategoria> valoresHeredados;
    /// <summary>
    /// Rebuilt on every read: it walks up from the unit's parent, so the unit itself is excluded.
    /// From each ancestor it takes the first structure whose category is equal and collects its
    /// Valores, then drops Borrado values and sorts by Valor. A value set through the setter is
    /// overwritten on the next read.
    /// </summary>
    public List<ValorCategoria> ValoresHeredados
    {
        get
        {
            valoresHeredados = new List<ValorCategoria>();
            if (UnidadGestion != null)
            {
                for (UnidadGestion unidadGestionPadre = UnidadGestion.UnidadGestionPadre; unidadGestionPadre != null; unidadGestionPadre = unidadGestionPadre.UnidadGestionPadre)
                {
                    // Only the first structure with an equal category counts for each ancestor.
                    EstructuraUnidadGestion euGestion = unidadGestionPadre.EstructurasUnidadesGestion.Where(x => x.Categoria.Equals(this.Categoria)).FirstOrDefault();
                    if(euGestion != null )
                    {
                        valoresHeredados.AddRange(euGestion.Valores);
                    }
                }
            }
            valoresHeredados = valoresHeredados.Where(x => !x.Borrado).ToList();
            valoresHeredados = valoresHeredados.OrderBy(x=>x.Valor).ToList();
            return valoresHeredados; 
        }
        set
        {
            valoresHeredados = value;
        }
    }

    private ObservableCollection<ValorCategoria> valoresReales;
    public ObservableCollection<ValorCategoria> ValoresReales
    {
        get
        {
            if (this.Categoria == null)
            {
                throw new ErrorDeProgramacionException("No se cargo la Categoria");
            }
            // The same ObservableCollection instance is cleared and refilled on every read, so a
            // caller holding an earlier result sees its contents replaced.
            if (valoresReales == null)
            {
                valoresReales = new ObservableCollection<ValorCategoria>();
            }
            else
            {
                valoresReales.Clear();
            }

            List<ValorCategoria> valores = null;
            if (this.TodosValores)
            {
                // The values are copied into a new list, so the filtering and sorting below do not
                // touch Categoria.Valores or Valores.
                valores = new List<ValorCategoria>(this.Categoria.Valores.ToList());
            }
            else
            {
                valores = new List<ValorCategoria>(this.Valores.ToList());
            }



            valores = valores.Where(x=> !x.Borrado).OrderBy(x=>x.Valor).ToList();

            valores.ForEach((x) => {
                valoresReales.Add(x);
            });

            return valoresReales;
        }
    }

    public List<ValorCategoria> ValoresRealesHeredados
    {
        get
        {
            List<ValorCategoria> todosValores = new List<ValorCategoria>();
            todosValores.AddRange(this.ValoresHeredados);
            todosValores.AddRange(this.ValoresReales);
            // Joins the inherited values and the unit's own values, removes duplicates with a
            // HashSet based on ValorCategoria equality, and sorts by Valor. Example: inherited {a,
            // b} and own {b, c} give {a, b, c}.
            return new HashSet<ValorCategoria>(todosValores.ToList()).ToList().OrderBy(x => x.Valor).ToList();
        }
    }

    public bool HasValores
    {
        get
        {
            // Returns true when ValoresReales is empty; reading it also refills ValoresReales and
            // throws if Categoria is null.
            return !this.ValoresReales.Any();
        }
    }

    public EstructuraUnidadGestion()
    {
        // Goes through the tracked setter, so constructing an entity creates its ChangeTracker and
        // records the old value false.
        this.Requerido = true;
    }


    #endregion

    #region IUnique

    public List<UniqueConstraint> GetUniqueKeyProperties()
    {
        // No unique key properties are declared; callers receive null, not an empty list.
        return null;
    }

    #endregion

    #region Validation
    public void Validate()
    {
        // Passes when either the key or the reference is set. Example: IDCategoria 0 with
        // Categoria loaded is accepted, while both missing throws for "Categoria".
        if (this.IDCategoria == 0 && this.Categoria == null)
        {
            throw new InvalidPropertyValueException(this, "Categoria");
        }
    }
    #endregion

    #region Equals And ToString
    public override bool Equals(object o)
    {
        // Equality is delegated to IsEntityEqual, and GetHashCode above is overridden alongside
        // it.
        return this.IsEntityEqual(o);
    }

    public override string ToString()
    {
        // Gives the category's Nombre, or null when no category is loaded.
        return Categoria == null ? null : Categoria.Nombre;
    }
    #endregion
}
}

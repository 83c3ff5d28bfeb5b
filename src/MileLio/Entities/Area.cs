/*
 * Area is a self-tracking entity: its property setters record original values and raise change
 * notifications, its three child collections keep both ends of each link in step, and a second
 * partial part adds identity, validation and display rules. Each non-key setter first hands the
 * old value to ChangeTracker.RecordOriginalValue, then calls OnPropertyChanged, which moves an
 * Unchanged entity to Modified. Each collection is created when first read and hooked to a fixup
 * handler. That handler sets the child's back-reference, starts tracking the child and records the
 * addition or removal. During deserialization the IsDeserializing flag silences the fixup
 * handlers, and tracking is switched on once deserialization finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
  [DataContract(IsReference = true)]
  [KnownType(typeof(AsuntoCliente))]
  [KnownType(typeof(Notificacion))]
  [KnownType(typeof(Empleado))]
  public partial class Area : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
  {
    #region Primitive Properties

    /// <summary>
    /// Reads the same backing field as IDArea, so ID and IDArea always agree; a write through ID
    /// changes nothing.
    /// </summary>
    [DataMember]
    public long ID {
      get { return _iDArea; }
      // Present only so the serializer accepts the member; the key itself is restored through IDArea.
      private set { }
    }

    /// <summary>
    /// Returns the same key name as the instance IDPropertyName below, so callers that have only
    /// the type can still find the key property.
    /// </summary>
    [DataMember]
    public static string StaticIDPropertyName {
      get { return "IDArea"; }
    }

    [DataMember]
    public string IDPropertyName {
      get { return "IDArea"; }
      private set { }
    }

    [DataMember]
    public static bool StaticHasOnePropertyID {
      get { return true; }
    }

    [DataMember]
    public bool HasOnePropertyID {
      get { return true; }
      private set { }
    }

    /// <summary>
    /// Unlike the other setters, this one records no original value: the key may change only while
    /// tracking is off or the entity is Added, and any other change throws.
    /// </summary>
    [DataMember]
    public long IDArea
    {
      get
      {
        return _iDArea;
      }
      set
      {
        // The equality check comes first, so assigning the current key to a tracked, Unchanged
        // entity is a no-op rather than an exception.
        if (_iDArea != value)
        {
          if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
          {
            throw new InvalidOperationException("The property 'IDArea' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
          }
          _iDArea = value;
          OnPropertyChanged("IDArea");
        }
      }
    }
    private long _iDArea;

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
          // The old value is recorded before the field is overwritten, so the tracker can still
          // see what was loaded; OnPropertyChanged then flips the state.
          ChangeTracker.RecordOriginalValue("Nombre", _nombre);
          _nombre = value;
          OnPropertyChanged("Nombre");
        }
      }
    }
    private string _nombre;

    [DataMember]
    public string Codigo
    {
      get
      {
        return _codigo;
      }
      set
      {
        if (_codigo != value)
        {
          ChangeTracker.RecordOriginalValue("Codigo", _codigo);
          _codigo = value;
          OnPropertyChanged("Codigo");
        }
      }
    }
    private string _codigo;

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
    public global::System.DateTime FechaCreacion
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
    private global::System.DateTime _fechaCreacion;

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
    public Nullable<global::System.DateTime> FechaModificacion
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
    private Nullable<global::System.DateTime> _fechaModificacion;

    [DataMember]
    public Nullable<double> Dato1
    {
      get
      {
        return _dato1;
      }
      set
      {
        // Nullable comparison treats NaN as unequal to itself, so assigning double.NaN when the
        // field already holds NaN still records a value and raises the event.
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
        // Arrays are compared by reference, so a new array with the same bytes as the current one
        // still counts as a change.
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
    public bool Borrado
    {
      get
      {
        return _borrado;
      }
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
    private bool _borrado;

    #endregion
    #region Navigation Properties

    /// <summary>
    /// The getter never returns null: it creates an empty collection on first read and attaches
    /// FixupAsuntosClientes, so items added later get their Area set.
    /// </summary>
    [DataMember]
    public TrackableCollection<AsuntoCliente> AsuntosClientes
    {
      get
      {
        if (_asuntosClientes == null)
        {
          _asuntosClientes = new TrackableCollection<AsuntoCliente>();
          _asuntosClientes.CollectionChanged += FixupAsuntosClientes;
        }
        return _asuntosClientes;
      }
      set
      {
        // Assigning the same instance does nothing. Replacing the collection throws while tracking
        // is on, unless ManualPropertySet is true.
        if (!ReferenceEquals(_asuntosClientes, value))
        {
          if (ChangeTracker.ChangeTrackingEnabled && !(ChangeTracker.ManualPropertySet))
          {
            throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
          }
          // The handler is moved from the old collection to the new one; otherwise edits to a
          // discarded collection would still touch this entity's tracker.
          if (_asuntosClientes != null)
          {
            _asuntosClientes.CollectionChanged -= FixupAsuntosClientes;
          }
          _asuntosClientes = value;
          if (_asuntosClientes != null)
          {
            _asuntosClientes.CollectionChanged += FixupAsuntosClientes;
          }
          // Notification goes through OnNavigationPropertyChanged, which leaves the entity state
          // alone, so swapping a collection does not by itself mark the Area Modified.
          if (!(ChangeTracker.ManualPropertySet))
          {
            OnNavigationPropertyChanged("AsuntosClientes");
          }
        }
      }
    }
    private TrackableCollection<AsuntoCliente> _asuntosClientes;

    [DataMember]
    public TrackableCollection<Notificacion> Notificaciones
    {
      get
      {
        if (_notificaciones == null)
        {
          _notificaciones = new TrackableCollection<Notificacion>();
          _notificaciones.CollectionChanged += FixupNotificaciones;
        }
        return _notificaciones;
      }
      set
      {
        if (!ReferenceEquals(_notificaciones, value))
        {
          if (ChangeTracker.ChangeTrackingEnabled && !(ChangeTracker.ManualPropertySet))
          {
            throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
          }
          if (_notificaciones != null)
          {
            _notificaciones.CollectionChanged -= FixupNotificaciones;
          }
          _notificaciones = value;
          if (_notificaciones != null)
          {
            _notificaciones.CollectionChanged += FixupNotificaciones;
          }
          if (!(ChangeTracker.ManualPropertySet))
          {
            OnNavigationPropertyChanged("Notificaciones");
          }
        }
      }
    }
    private TrackableCollection<Notificacion> _notificaciones;

    /// <summary>
    /// Works like AsuntosClientes, but the other end is a collection (Empleado.Areas), not a single
    /// reference.
    /// </summary>
    [DataMember]
    public TrackableCollection<Empleado> Empleados
    {
      get
      {
        if (_empleados == null)
        {
          _empleados = new TrackableCollection<Empleado>();
          _empleados.CollectionChanged += FixupEmpleados;
        }
        return _empleados;
      }
      set
      {
        if (!ReferenceEquals(_empleados, value))
        {
          if (ChangeTracker.ChangeTrackingEnabled && !(ChangeTracker.ManualPropertySet))
          {
            throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
          }
          if (_empleados != null)
          {
            _empleados.CollectionChanged -= FixupEmpleados;
          }
          _empleados = value;
          if (_empleados != null)
          {
            _empleados.CollectionChanged += FixupEmpleados;
          }
          if (!(ChangeTracker.ManualPropertySet))
          {
            OnNavigationPropertyChanged("Empleados");
          }
        }
      }
    }
    private TrackableCollection<Empleado> _empleados;

    #endregion
    #region ChangeTracking

    /// <summary>
    /// An Added entity stays Added and a Deleted one stays Deleted; only other states become
    /// Modified. The state is set before subscribers are called, so handlers already see Modified.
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
    /// Raises only the event; navigation changes are recorded by the fixup handlers, not through
    /// the entity state.
    /// </summary>
    protected virtual void OnNavigationPropertyChanged(String propertyName)
    {
      if (_propertyChanged != null)
      {
        _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Explicit interface implementation, so subscribers must hold an INotifyPropertyChanged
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

    /// <summary>
    /// Created on first read with HandleObjectStateChanging attached, so a missing tracker never
    /// has to be checked for. The setter moves that subscription to the new tracker, and after null
    /// is assigned the next read creates a fresh tracker.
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

    #endregion
    #region ComplexTypes
    #endregion
    #region Association Fixup

    /// <summary>
    /// When this Area itself moves to Deleted, all three collections are cleared so it keeps no
    /// links to children.
    /// </summary>
    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
      if (e.NewState == ObjectState.Deleted)
      {
        ClearNavigationProperties();
      }
    }

    // This entity type is the dependent end in at least one association that performs cascade deletes.
    // This event handler will process notifications that occur when the principal end is deleted.
    internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
    {
      // Passes the principal's deletion on by calling MarkAsDeleted on this entity; other state
      // changes are ignored.
      if (e.NewState == ObjectState.Deleted)
      {
        this.MarkAsDeleted();
      }
    }

    /// <summary>
    /// True only between the OnDeserializing and OnDeserialized callbacks; the fixup handlers check
    /// it so the serializer can fill collections without setting back-references or recording
    /// changes.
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
      // Tracking is switched on after every deserialization, so edits to a received Area are
      // recorded even if its tracker had tracking off when it was sent.
      ChangeTracker.ChangeTrackingEnabled = true;
    }

    protected virtual void ClearNavigationProperties()
    {
      AsuntosClientes.Clear();
      Notificaciones.Clear();
      Empleados.Clear();
    }

    #endregion
    #region Association Fixup

    private void FixupAsuntosClientes(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Skipped while deserializing because the serialized tracker already holds the recorded
      // additions, and back-references arrive through the serialized graph.
      if (IsDeserializing)
      {
        return;
      }

      if (e.NewItems != null)
      {
        foreach (AsuntoCliente item in e.NewItems)
        {
          // Sets the child's single Area reference, which ties the child to this Area.
          item.Area = this;
          if (ChangeTracker.ChangeTrackingEnabled)
          {
            // A child added to a tracked Area starts tracking too, so its own edits are recorded
            // before the addition is recorded here.
            if (!item.ChangeTracker.ChangeTrackingEnabled)
            {
              item.StartTracking();
            }

            ChangeTracker.RecordAdditionToCollectionProperties("AsuntosClientes", item);
          }
        }
      }

      if (e.OldItems != null)
      {
        foreach (AsuntoCliente item in e.OldItems)
        {
          // The reference is cleared only if it still points here; if an item has already been
          // moved to another Area, that new link is kept.
          if (ReferenceEquals(item.Area, this))
          {
            item.Area = null;
          }
          if (ChangeTracker.ChangeTrackingEnabled)
          {
            ChangeTracker.RecordRemovalFromCollectionProperties("AsuntosClientes", item);
          }
        }
      }
    }

    private void FixupNotificaciones(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (IsDeserializing)
      {
        return;
      }

      if (e.NewItems != null)
      {
        foreach (Notificacion item in e.NewItems)
        {
          item.Area = this;
          if (ChangeTracker.ChangeTrackingEnabled)
          {
            if (!item.ChangeTracker.ChangeTrackingEnabled)
            {
              item.StartTracking();
            }

            ChangeTracker.RecordAdditionToCollectionProperties("Notificaciones", item);
          }
        }
      }

      if (e.OldItems != null)
      {
        foreach (Notificacion item in e.OldItems)
        {
          if (ReferenceEquals(item.Area, this))
          {
            item.Area = null;
          }
          if (ChangeTracker.ChangeTrackingEnabled)
          {
            ChangeTracker.RecordRemovalFromCollectionProperties("Notificaciones", item);
          }
        }
      }
    }

    /// <summary>
    /// Empleados is many-to-many, so the fixup edits the employee's Areas collection instead of
    /// assigning a single reference.
    /// </summary>
    private void FixupEmpleados(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (IsDeserializing)
      {
        return;
      }

      if (e.NewItems != null)
      {
        foreach (Empleado item in e.NewItems)
        {
          // The Contains check keeps this Area from appearing twice in an employee's Areas when
          // that side already holds it.
          if (!item.Areas.Contains(this))
          {
            item.Areas.Add(this);
          }
          if (ChangeTracker.ChangeTrackingEnabled)
          {
            if (!item.ChangeTracker.ChangeTrackingEnabled)
            {
              item.StartTracking();
            }

            ChangeTracker.RecordAdditionToCollectionProperties("Empleados", item);
          }
        }
      }

      if (e.OldItems != null)
      {
        foreach (Empleado item in e.OldItems)
        {
          // Removal is guarded the same way, so removing an employee who no longer lists this Area
          // does nothing on that side.
          if (item.Areas.Contains(this))
          {
            item.Areas.Remove(this);
          }
          if (ChangeTracker.ChangeTrackingEnabled)
          {
            ChangeTracker.RecordRemovalFromCollectionProperties("Empleados", item);
          }
        }
      }
    }
    #endregion
}
public partial class Area
{
#region Identity

/// <summary>
/// A saved entity hashes to its key, so ID 42 gives 42. With ID 0 or less the reference hash is
/// used, so the hash changes once a key is assigned.
/// </summary>
public override int GetHashCode()
{
    if (ID > 0)
        return (int)ID;

    return base.GetHashCode();
}
#region Validation
/// <summary>
/// Validates the current object.
/// Throws <see cref="InvalidPropertyValueException"/> when a property is not valid.
/// </summary>
public void Validate()
{
    // The trimmed results are written back through the setters, so on a tracked entity a trim that
    // changes the text records the old value and marks the entity Modified.
    Nombre = StringUtils.TrimOrEmpty(Nombre);
    Codigo = StringUtils.TrimOrEmpty(Codigo);

    // Nombre is checked before Codigo, so when both are empty the exception names Nombre.
    if (String.IsNullOrEmpty(Nombre))
    {
        throw new InvalidPropertyValueException(this, "Nombre");
    }

    if (String.IsNullOrEmpty(Codigo))
    {
        throw new InvalidPropertyValueException(this, "Codigo");
    }
}
#endregion
#region ToString

public override string ToString()
{
    // A null part is concatenated as empty text, so Codigo "A1" with Nombre null gives "A1 - ".
    return Codigo + " - " + Nombre;
}
#endregion
#region Unique constraints and equality

/// <summary>
/// Get all db unique constraints for this entity type
/// </summary>
/// <returns></returns>
public List<UniqueConstraint> GetUniqueKeyProperties()
{
    // Two separate single-property constraints: Codigo must be unique on its own and Nombre on its
    // own, not only as a pair.
    List<UniqueConstraint> properties = new List<UniqueConstraint>();
    properties.Add(new UniqueConstraint<Area>(null, x => x.Codigo));
    properties.Add(new UniqueConstraint<Area>(null, x => x.Nombre));

    return properties;
}

/// <summary>
/// Gets a value that indicates if the specified object is equal to the current object
/// </summary>
/// <param name="o">The object to validate</param>
/// <returns></returns>
public override bool Equals(object o)
{
    // Equality is left to IsEntityEqual; any change to it must stay consistent with GetHashCode
    // above, since equal entities need equal hashes.
    return this.IsEntityEqual(o);
}
#endregion
#endregion
}
}

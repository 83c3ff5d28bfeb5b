/*
 * Holds one entity record with names, a validity window, audit and spare fields, a commission
 * mode, and links to three related collections and one Empresa, keeping those links consistent on
 * both sides while logging changes in an ObjectChangeTracker. Each scalar setter ignores equal
 * values, passes the old value to RecordOriginalValue, then raises PropertyChanged, which also
 * moves the state to Modified unless it is Added or Deleted. Collections are created lazily and
 * hooked to Fixup handlers that set the inverse side of each added or removed item and register
 * the change. While data contract deserialization runs, IsDeserializing suppresses every fixup,
 * and tracking is switched on once it finishes. Validate trims and checks the record before it is
 * stored.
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
    /// <summary>
    /// IsReference = true makes DataContractSerializer keep object identity, so the two-way links
    /// (Empresa back to this group, Sucursal back to its groups) serialize as references instead of
    /// looping; the KnownType list covers the related types reached through navigations.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(PromocionAplicada))]
    [KnownType(typeof(PromocionEnGrupo))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(Empresa))]
    public class PromocionesGrupo : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        /// <summary>
        /// Backing field of the key; ID, IDPromocionesGrupo and GetHashCode all read it.
        /// </summary>
        private long _iDPromocionesGrupo;
        private string _nombre;
        private string _descripcion;
        private DateTime _vigenciaDesde;
        private DateTime? _vigenciaHasta;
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
        private long _iDEmpresa;
        /// <summary>
        /// Holds the commission mode as a plain int; the typed TipoPromocionComision property near
        /// the end of the class casts to and from it.
        /// </summary>
        private int _tTipoPromocionComision;
        private TrackableCollection<PromocionAplicada> _promocionesAplicadas;
        private TrackableCollection<PromocionEnGrupo> _promocionesEnGrupo;
        private TrackableCollection<Sucursal> _sucursales;
        private Empresa _empresa;
        /// <summary>
        /// Created on first access through ChangeTracker, so code can read tracking state on a
        /// fresh instance without setting this first.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public long ID => _iDPromocionesGrupo;
        [DataMember]
        public static string StaticIDPropertyName => "IDPromocionesGrupo";
        [DataMember]
        public string IDPropertyName => "IDPromocionesGrupo";
        [DataMember]
        public static bool StaticHasOnePropertyID => true;
        [DataMember]
        public bool HasOnePropertyID => true;

        [DataMember]
        public long IDPromocionesGrupo
        {
            get { return _iDPromocionesGrupo; }
            set
            {
                if (_iDPromocionesGrupo != value)
                {
                    // The key may change only while tracking is off or the object is still Added,
                    // because a changed key on a tracked existing row could no longer be matched
                    // to what was loaded. The new value is not passed to RecordOriginalValue.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDPromocionesGrupo' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDPromocionesGrupo = value;
                    OnPropertyChanged("IDPromocionesGrupo");
                }
            }
        }

        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                if (_nombre != value)
                {
                    // The old value is recorded before the assignment; reversing this order would
                    // record the new value as the original.
                    ChangeTracker.RecordOriginalValue("Nombre", _nombre);
                    _nombre = value;
                    OnPropertyChanged("Nombre");
                }
            }
        }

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

        [DataMember]
        public DateTime VigenciaDesde
        {
            get { return _vigenciaDesde; }
            set
            {
                if (_vigenciaDesde != value)
                {
                    ChangeTracker.RecordOriginalValue("VigenciaDesde", _vigenciaDesde);
                    _vigenciaDesde = value;
                    OnPropertyChanged("VigenciaDesde");
                }
            }
        }

        [DataMember]
        public DateTime? VigenciaHasta
        {
            get { return _vigenciaHasta; }
            set
            {
                // Nullable comparison: going from null to a date, or back to null, counts as a
                // change and is recorded.
                if (_vigenciaHasta != value)
                {
                    ChangeTracker.RecordOriginalValue("VigenciaHasta", _vigenciaHasta);
                    _vigenciaHasta = value;
                    OnPropertyChanged("VigenciaHasta");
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

        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // Compares array references, not contents, so assigning a new array with the same
                // bytes still records a change and marks the object Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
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
                    ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
                    // Keeps the key and the loaded Empresa in agreement: if a different IDEmpresa
                    // is assigned while an Empresa with another ID is attached, the navigation is
                    // cleared first. Clearing goes through the Empresa setter and FixupEmpresa,
                    // which removes this group from that Empresa's GruposPromociones. Skipped
                    // during deserialization, where the two may arrive in either order.
                    if (!IsDeserializing && this.Empresa != null && this.Empresa.IDEmpresa != value)
                    {
                        this.Empresa = null;
                    }
                    _iDEmpresa = value;
                    OnPropertyChanged("IDEmpresa");
                }
            }
        }

        [DataMember]
        public int tTipoPromocionComision
        {
            get { return _tTipoPromocionComision; }
            set
            {
                if (_tTipoPromocionComision != value)
                {
                    ChangeTracker.RecordOriginalValue("tTipoPromocionComision", _tTipoPromocionComision);
                    _tTipoPromocionComision = value;
                    OnPropertyChanged("tTipoPromocionComision");
                }
            }
        }

        [DataMember]
        public TrackableCollection<PromocionAplicada> PromocionesAplicadas
        {
            get
            {
                // Lazy creation: the collection and its fixup hook exist from the first read, so
                // adding items to a fresh object still runs FixupPromocionesAplicadas.
                if (_promocionesAplicadas == null)
                {
                    _promocionesAplicadas = new TrackableCollection<PromocionAplicada>();
                    _promocionesAplicadas.CollectionChanged += FixupPromocionesAplicadas;
                }
                return _promocionesAplicadas;
            }
            set
            {
                if (!ReferenceEquals(_promocionesAplicadas, value))
                {
                    // Replacing the whole collection is refused while tracking is on, unless
                    // ManualPropertySet is raised, because items in a swapped-in collection would
                    // skip the fixup and change recording.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Unhooks the old collection before switching, so later edits to a detached
                    // collection no longer touch this object.
                    if (_promocionesAplicadas != null)
                    {
                        _promocionesAplicadas.CollectionChanged -= FixupPromocionesAplicadas;
                    }
                    _promocionesAplicadas = value;
                    if (_promocionesAplicadas != null)
                    {
                        _promocionesAplicadas.CollectionChanged += FixupPromocionesAplicadas;
                    }
                    // Uses OnNavigationPropertyChanged, which notifies without moving the state to
                    // Modified; a navigation swap alone does not dirty the scalar row.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PromocionesAplicadas");
                    }
                }
            }
        }

        [DataMember]
        public TrackableCollection<PromocionEnGrupo> PromocionesEnGrupo
        {
            get
            {
                if (_promocionesEnGrupo == null)
                {
                    _promocionesEnGrupo = new TrackableCollection<PromocionEnGrupo>();
                    _promocionesEnGrupo.CollectionChanged += FixupPromocionesEnGrupo;
                }
                return _promocionesEnGrupo;
            }
            set
            {
                // Same swap rules as PromocionesAplicadas: reference comparison, refusal while
                // tracking unless ManualPropertySet, rehooking FixupPromocionesEnGrupo.
                if (!ReferenceEquals(_promocionesEnGrupo, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_promocionesEnGrupo != null)
                    {
                        _promocionesEnGrupo.CollectionChanged -= FixupPromocionesEnGrupo;
                    }
                    _promocionesEnGrupo = value;
                    if (_promocionesEnGrupo != null)
                    {
                        _promocionesEnGrupo.CollectionChanged += FixupPromocionesEnGrupo;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PromocionesEnGrupo");
                    }
                }
            }
        }

        [DataMember]
        public TrackableCollection<Sucursal> Sucursales
        {
            get
            {
                if (_sucursales == null)
                {
                    _sucursales = new TrackableCollection<Sucursal>();
                    _sucursales.CollectionChanged += FixupSucursales;
                }
                return _sucursales;
            }
            set
            {
                // Same swap rules again, here rehooking FixupSucursales, whose items keep their
                // own list of groups.
                if (!ReferenceEquals(_sucursales, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_sucursales != null)
                    {
                        _sucursales.CollectionChanged -= FixupSucursales;
                    }
                    _sucursales = value;
                    if (_sucursales != null)
                    {
                        _sucursales.CollectionChanged += FixupSucursales;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Sucursales");
                    }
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
                    // With ManualPropertySet raised, only the field is assigned: no fixup of
                    // either side, no original value and no notification.
                    Empresa previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _empresa;
                    }
                    _empresa = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // FixupEmpresa runs after the field is assigned because it reads
                        // this.Empresa as the new value and gets the old one as an argument.
                        FixupEmpresa(previousValue);
                        OnNavigationPropertyChanged("Empresa");
                    }
                }
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted are kept as they are, so editing a new object leaves it Added and
            // editing a deleted one does not revive it; any other state becomes Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit interface event backed by the private _propertyChanged, so subscribers attach
        /// through INotifyPropertyChanged while the raise methods call the delegate directly.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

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
                // Moves the state-change handler from the old tracker to the new one, so only the
                // current tracker can trigger ClearNavigationProperties.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // When this object is marked Deleted, all its links are dropped so related objects no
            // longer point to it.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Internal handler that related objects can attach to their own tracker, so their deletion
        /// cascades to this group through MarkAsDeleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Raised before members are filled, so setters and fixups called by the serializer do
            // not rewire links or reset IDEmpresa.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts only after the whole graph is rebuilt, so values written by the
            // serializer are not recorded as user changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Each Clear goes through the collection's change event, and the Empresa assignment
            // goes through its setter, so the inverse sides are updated by the same fixups used
            // for normal edits.
            PromocionesAplicadas.Clear();
            PromocionesEnGrupo.Clear();
            Sucursales.Clear();
            this.Empresa = null;
        }

        private void FixupEmpresa(Empresa previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Detaches from the previous Empresa first; the Contains checks stop the two sides
            // from adding or removing each other again when the Empresa side runs its own fixup.
            if (previousValue != null && previousValue.GruposPromociones.Contains(this))
            {
                previousValue.GruposPromociones.Remove(this);
            }

            if (this.Empresa != null)
            {
                if (!this.Empresa.GruposPromociones.Contains(this))
                {
                    this.Empresa.GruposPromociones.Add(this);
                }

                // Copies the key from the attached Empresa, which keeps IDEmpresa matching the
                // navigation; on null the old IDEmpresa is left unchanged.
                IDEmpresa = this.Empresa.IDEmpresa;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is set back to the value stored in OriginalValues, that entry
                // is removed so the link no longer counts as changed. Example: original A, set to
                // B records A; setting A again finds the stored A equal to the current A and
                // removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
                    && (ChangeTracker.OriginalValues["Empresa"] == this.Empresa))
                {
                    ChangeTracker.OriginalValues.Remove("Empresa");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empresa", previousValue);
                }
                // A newly attached Empresa that is not yet tracked starts tracking here, so
                // changes made to it afterwards are also recorded.
                if (this.Empresa != null && !this.Empresa.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Empresa.StartTracking();
                }
            }
        }

        private void FixupPromocionesAplicadas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (PromocionAplicada item in e.NewItems)
                {
                    // Sets the item's back reference to this group; the item's own setter is
                    // expected to keep the collection side consistent.
                    item.PromocionesGrupo = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Items joining a tracked group start tracking too, and the addition is
                        // recorded under the collection's name.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PromocionesAplicadas", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (PromocionAplicada item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here, so an item
                    // already moved to another group is not detached from it.
                    if (ReferenceEquals(item.PromocionesGrupo, this))
                    {
                        item.PromocionesGrupo = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesAplicadas", item);
                    }
                }
            }
        }

        private void FixupPromocionesEnGrupo(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (PromocionEnGrupo item in e.NewItems)
                {
                    // Same rules as FixupPromocionesAplicadas, for PromocionesEnGrupo items.
                    item.PromocionesGrupo = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PromocionesEnGrupo", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (PromocionEnGrupo item in e.OldItems)
                {
                    // The back reference is cleared only if it is still this group.
                    if (ReferenceEquals(item.PromocionesGrupo, this))
                    {
                        item.PromocionesGrupo = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PromocionesEnGrupo", item);
                    }
                }
            }
        }

        private void FixupSucursales(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Sucursal item in e.NewItems)
                {
                    // Both sides hold a list here, so this group is added to the Sucursal's
                    // PromocionesGrupos; the Contains check ends the back and forth when that
                    // list's fixup adds the Sucursal to Sucursales again.
                    if (!item.PromocionesGrupos.Contains(this))
                    {
                        item.PromocionesGrupos.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Sucursales", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Sucursal item in e.OldItems)
                {
                    // Removal mirrors addition: the group leaves the Sucursal's list only if
                    // present, which also stops recursion.
                    if (item.PromocionesGrupos.Contains(this))
                    {
                        item.PromocionesGrupos.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Sucursales", item);
                    }
                }
            }
        }

        public override int GetHashCode()
        {
            // A saved record hashes by its key, truncated to 32 bits by the unchecked cast (ID
            // 4294967297 gives 1); an unsaved one with ID 0 uses the reference hash, so the hash
            // depends on whether ID has been assigned.
            if (ID > 0) return unchecked((int) ID);

            return base.GetHashCode();
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // Declares one unique constraint over Nombre, VigenciaDesde and tTipoPromocionComision
            // together; the null first argument is cast to string to choose the overload that
            // takes a name.
            return new List<UniqueConstraint>
            {
                new UniqueConstraint<PromocionesGrupo>((string) null, x => x.Nombre, x => x.VigenciaDesde, x => x.tTipoPromocionComision)
            };
        }

        public void Validate()
        {
            // Trimming goes through the setters, so a value that changes on trim is recorded and
            // can mark the object Modified.
            Nombre = Nombre.TrimOrEmpty();
            Descripcion = Descripcion.TrimOrEmpty();
            // Descripcion is checked before Nombre, so when both are empty the error names
            // Descripcion.
            if (string.IsNullOrEmpty(Descripcion))
            {
                throw new InvalidPropertyValueException(this, "Descripcion");
            }
            if (string.IsNullOrEmpty(Nombre))
            {
                throw new InvalidPropertyValueException(this, "Nombre");
            }

            // With VigenciaHasta null the lifted comparison is false, so an open-ended window
            // always passes; only a set end date earlier than the start fails.
            if (VigenciaDesde > VigenciaHasta)
            {
                throw new InvalidPropertyValueException(this, "Vigencia");
            }

            // Grouped rules are checked only in the ByRuleAndEmployee mode; other modes accept any
            // PromocionesEnGrupo contents.
            if (TipoPromocionComision == TipoPromocionComision.ByRuleAndEmployee)
            {
                ValidateGrupoComisiones();
            }
        }

        private void ValidateGrupoComisiones()
        {
            // Two entries with the same Promocion ID and IDTipoEmpleado form a group with count 2
            // and fail; for example promotion 5 with employee type 2 listed twice. Each entry must
            // have Promocion set, since its ID is read.
            if (PromocionesEnGrupo
                .GroupBy(x => new {x.Promocion.ID, x.IDTipoEmpleado})
                .Select(x => x.Count())
                .Where(x => x > 1)
                .Any())
            {
                throw new InvalidPropertyValueException(this, "PromocionesEnGrupo", "Repetidos", "Reglas no Repetidas");
            }

            // Every grouped rule needs a positive Comision; zero and negative values both fail.
            if (PromocionesEnGrupo.Where(x => x.Comision <= 0).Any())
            {
                throw new InvalidPropertyValueException(this, "PromocionesEnGrupo", "0", "Distinto de 0");
            }
        } 
         
        public override bool Equals(object o)
        {
            // Equality is delegated to the shared IsEntityEqual extension so all entities compare
            // the same way.
            return this.IsEntityEqual(o);
        }

        public override string ToString()
        {
            // Returns Nombre as stored, which can be null before Validate trims it to empty.
            return Nombre;
        }

        /// <summary>
        /// Builds a new list on each read, keeping only entries whose Promocion is both Habilitada
        /// and IsVigente; changes to the list do not reach PromocionesEnGrupo.
        /// </summary>
        public List<PromocionEnGrupo> PromocionesEnGrupoHabilitadas => PromocionesEnGrupo.Where(x => x.Promocion.Habilitada && x.Promocion.IsVigente).ToList();
        /// <summary>
        /// Casts the stored int without a range check, and the setter goes through
        /// tTipoPromocionComision, so changes are recorded and notified there.
        /// </summary>
        public TipoPromocionComision TipoPromocionComision { get => (TipoPromocionComision)tTipoPromocionComision; set => tTipoPromocionComision = (int) value; }
        public bool IsVigente
        {
            get
            {
                // Both bounds are inclusive and an empty VigenciaHasta means no end; DateTime.Now
                // is read separately for each bound.
                var vigenciaDesde = this.VigenciaDesde <= DateTime.Now;
                var vigenciaHasta = this.VigenciaHasta.HasValue ? this.VigenciaHasta.Value >= DateTime.Now : true;

                // The non-short-circuit & evaluates both checks; the result is true only when the
                // start has passed and the end, if any, has not.
                return vigenciaDesde & vigenciaHasta;
            }
        }
        public bool IsVigenteAFuturo
        {
            get
            {
                // Ignores VigenciaDesde, so a window that starts later still counts; the end check
                // is strict, so when VigenciaHasta equals now IsVigente is true but this is false.
                return this.VigenciaHasta.HasValue ? this.VigenciaHasta > DateTime.Now : true;
            }
        }
    }
}

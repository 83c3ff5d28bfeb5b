/*
 * Models one positioned segment of a parent configuration as a self-tracking entity, holding its
 * kind, position, start digit, digit count, padding settings, audit fields and two references: an
 * optional category and the owning configuration. Each scalar setter records the old value in the
 * ObjectChangeTracker and calls OnPropertyChanged, which moves the entity to Modified unless it is
 * Added or Deleted. The navigation setters run fixup methods that keep the parent collections and
 * foreign keys in step, and deserialization holds that fixup back until OnDeserializedMethod turns
 * tracking on. Validate checks the segment against MaxLargo, a length limit chosen by the
 * segment's kind.
 */
#pragma warning disable 1591

namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using MileLio.Commons.Utils;
    using System.Linq;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Exceptions.Validation;
    using MileLio.Commons.Properties;

    /// <summary>
    /// IsReference makes the serializer keep object identity, so the two-way links between this
    /// item and its parents' collections survive a round trip without duplicating objects; the
    /// KnownType entries let those related types be read back.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(CategoriaProducto))]
    [KnownType(typeof(ConfiguracionCodBarras))]
    public class ConfiguracionCodBarrasItem : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// Read-only mirror of the key field; GetHashCode reads it to decide between the key and
        /// the base hash.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDConfigCodBarrasItem; }
        }
    
        /// <summary>
        /// Key column name returned as text, identical to the instance IDPropertyName, for code
        /// that has a type but no instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDConfigCodBarrasItem"; }
        }
    
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDConfigCodBarrasItem"; }
        }
    
        /// <summary>
        /// Reports that the key is this single column; the instance HasOnePropertyID returns the
        /// same answer.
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
        public long IDConfigCodBarrasItem
        {
            get { return _iDConfigCodBarrasItem; }
            set
            {
                if (_iDConfigCodBarrasItem != value)
                {
                    // Once tracking is on, the key may change only while the entity is Added; in
                    // any other tracked state the setter throws and the stored key stays as it
                    // was.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDConfigCodBarrasItem' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDConfigCodBarrasItem = value;
                    OnPropertyChanged("IDConfigCodBarrasItem");
                }
            }
        }
        private long _iDConfigCodBarrasItem;
    
        [DataMember]
        public long IDConfigCodBarras
        {
            get { return _iDConfigCodBarras; }
            set
            {
                if (_iDConfigCodBarras != value)
                {
                    // The old key is recorded before anything else so the tracker can restore or
                    // compare it even if the reference is dropped below.
                    ChangeTracker.RecordOriginalValue("IDConfigCodBarras", _iDConfigCodBarras);
                    if (!IsDeserializing)
                    {
                        // A loaded parent whose own key differs from the new value is detached, so
                        // the reference and the key never disagree; the check is skipped while
                        // IsDeserializing is true so restoring fields in serializer order does not
                        // clear the reference.
                        if (ConfiguracionCodBarras != null && ConfiguracionCodBarras.IDConfigCodBarras != value)
                        {
                            ConfiguracionCodBarras = null;
                        }
                    }
                    _iDConfigCodBarras = value;
                    OnPropertyChanged("IDConfigCodBarras");
                }
            }
        }
        private long _iDConfigCodBarras;
    
        /// <summary>
        /// Validate requires a value of 1 or more; no check here against other segments with the
        /// same position.
        /// </summary>
        [DataMember]
        public int Posicion
        {
            get { return _posicion; }
            set
            {
                if (_posicion != value)
                {
                    ChangeTracker.RecordOriginalValue("Posicion", _posicion);
                    _posicion = value;
                    OnPropertyChanged("Posicion");
                }
            }
        }
        private int _posicion;
    
        /// <summary>
        /// Digit count of the segment; Validate bounds it together with DigitosDesde so the segment
        /// ends within MaxLargo.
        /// </summary>
        [DataMember]
        public int Digitos
        {
            get { return _digitos; }
            set
            {
                if (_digitos != value)
                {
                    ChangeTracker.RecordOriginalValue("Digitos", _digitos);
                    _digitos = value;
                    OnPropertyChanged("Digitos");
                }
            }
        }
        private int _digitos;
    
        /// <summary>
        /// Raw integer behind TipoItemCodigo; the setter is internal, so outside the assembly the
        /// kind is changed through the enum property, which writes here.
        /// </summary>
        [DataMember]
        public int tTipoItemCodigo
        {
            get { return _tTipoItemCodigo; }
            internal set
            {
                if (_tTipoItemCodigo != value)
                {
                    ChangeTracker.RecordOriginalValue("tTipoItemCodigo", _tTipoItemCodigo);
                    _tTipoItemCodigo = value;
                    OnPropertyChanged("tTipoItemCodigo");
                }
            }
        }
        private int _tTipoItemCodigo;
    
        [DataMember]
        public long? IDCategoriaProducto
        {
            get { return _iDCategoriaProducto; }
            set
            {
                if (_iDCategoriaProducto != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCategoriaProducto", _iDCategoriaProducto);
                    if (!IsDeserializing)
                    {
                        // Clearing Categoria runs FixupCategoria, which itself sets this property
                        // to null before the outer call stores the new value. Example: key 5 with
                        // category 5 loaded, set to 7: the category is dropped, the key passes
                        // through null, and it ends as 7.
                        if (Categoria != null && Categoria.IDCategoriaProducto != value)
                        {
                            Categoria = null;
                        }
                    }
                    _iDCategoriaProducto = value;
                    OnPropertyChanged("IDCategoriaProducto");
                }
            }
        }
        private Nullable<long> _iDCategoriaProducto;
    
        /// <summary>
        /// Creation and modification audit fields are tracked like the other scalars, but Validate
        /// does not check them.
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
        private Nullable<long> _usrModificacion;
    
        [DataMember]
        public System.DateTime? FechaModificacion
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
        /// Dato1 to Dato6 carry no logic here; they are only change tracked and notified.
        /// </summary>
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
        private Nullable<double> _dato1;
    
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
        private Nullable<double> _dato2;
    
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
    
        /// <summary>
        /// Arrays are compared by reference, so assigning a new array with the same bytes still
        /// records an original value and raises a change.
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

        #region Primitive Properties (Generated from templates)

        /// <summary>
        /// Padding text for the segment; Validate allows at most one character, and the constructor
        /// starts it as a single space.
        /// </summary>
        [DataMember]
        public string CaracterRelleno
        {
            get { return _caracterRelleno; }
            set
            {
                if (_caracterRelleno != value)
                {
                    ChangeTracker.RecordOriginalValue("CaracterRelleno", _caracterRelleno);
                    _caracterRelleno = value;
                    OnPropertyChanged("CaracterRelleno");
                }
            }
        }
        private string _caracterRelleno;
    
        /// <summary>
        /// Raw integer behind the TipoRelleno enum property.
        /// </summary>
        [DataMember]
        public int tTipoRelleno
        {
            get { return _tTipoRelleno; }
            set
            {
                if (_tTipoRelleno != value)
                {
                    ChangeTracker.RecordOriginalValue("tTipoRelleno", _tTipoRelleno);
                    _tTipoRelleno = value;
                    OnPropertyChanged("tTipoRelleno");
                }
            }
        }
        private int _tTipoRelleno;
    
        /// <summary>
        /// Starting digit, counted from 1; the constructor sets 1 so a fresh item passes the
        /// DigitosDesde check in Validate.
        /// </summary>
        [DataMember]
        public int DigitosDesde
        {
            get { return _digitosDesde; }
            set
            {
                if (_digitosDesde != value)
                {
                    ChangeTracker.RecordOriginalValue("DigitosDesde", _digitosDesde);
                    _digitosDesde = value;
                    OnPropertyChanged("DigitosDesde");
                }
            }
        }
        private int _digitosDesde;
    
        #endregion

        #region Navigation Properties
    
        [DataMember]
        public CategoriaProducto Categoria
        {
            get { return _categoria; }
            set
            {
                if (!ReferenceEquals(_categoria, value))
                {
                    CategoriaProducto previousValue = null;
                    // With ManualPropertySet on, only the field changes: no previous value is
                    // captured, no fixup runs and no change event is raised.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _categoria;
                    }
                    _categoria = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs before the notification so listeners already see the updated
                        // collections and foreign key.
                        FixupCategoria(previousValue);
                        OnNavigationPropertyChanged("Categoria");
                    }
                }
            }
        }
        private CategoriaProducto _categoria;
    
        [DataMember]
        public ConfiguracionCodBarras ConfiguracionCodBarras
        {
            get { return _configuracionCodBarras; }
            set
            {
                if (!ReferenceEquals(_configuracionCodBarras, value))
                {
                    ConfiguracionCodBarras previousValue = null;
                    // Same pattern as Categoria: ManualPropertySet stores the reference alone,
                    // otherwise FixupConfiguracionCodBarras relinks the parent's Items and the key
                    // first.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _configuracionCodBarras;
                    }
                    _configuracionCodBarras = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupConfiguracionCodBarras(previousValue);
                        OnNavigationPropertyChanged("ConfiguracionCodBarras");
                    }
                }
            }
        }
        private ConfiguracionCodBarras _configuracionCodBarras;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted are left alone so a new item is still inserted and a deleted one stays
        /// deleted; any other state becomes Modified on the first scalar change.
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
        /// Does not touch the state itself; the state changes only when the fixup's foreign key
        /// assignment goes through OnPropertyChanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so subscribers must go through the INotifyPropertyChanged
        /// interface to attach.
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
            // Created on first read and hooked to HandleObjectStateChanging, so every setter can
            // use ChangeTracker without a null check.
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
                // Replacing the tracker moves the state handler from the old instance to the new
                // one, so deletion still clears references and the old tracker no longer calls
                // back.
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
        private ObjectChangeTracker _changeTracker;
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Moving to Deleted clears both references through their setters, which removes this
            // item from the parents' collections and sets IDCategoriaProducto to null.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        internal void HandleCascadeDelete(Object sender, ObjectStateChangingEventArgs e)
        {
            // When the observed state change goes to Deleted, this item is marked deleted too, so
            // deleting the source takes the item with it.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; key setters and fixups
        /// check it to skip relinking while fields are restored.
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
            // Tracking is switched on only after every field is restored, so the restore itself
            // records no original values.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Both go through the public setters rather than the fields so the fixup methods run
            // and parent collections drop this item.
            Categoria = null;
            ConfiguracionCodBarras = null;
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps both ends of the category link consistent; skipKeys keeps IDCategoriaProducto when
        /// the reference is cleared, and the setter passes the default false.
        /// </summary>
        private void FixupCategoria(CategoriaProducto previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                // This method will be called again once deserialization is complete
                return;
            }
    
            // Detaches from the old category's collection first, so moving between categories
            // never leaves the item listed twice.
            if (previousValue != null && previousValue.ConfiguracionesCodBarrasItems.Contains(this))
            {
                previousValue.ConfiguracionesCodBarrasItems.Remove(this);
            }
    
            if (Categoria != null)
            {
                if (!Categoria.ConfiguracionesCodBarrasItems.Contains(this))
                {
                    Categoria.ConfiguracionesCodBarrasItems.Add(this);
                }
                // Copies the category's key so the foreign key always matches an attached
                // category.
                IDCategoriaProducto = Categoria.IDCategoriaProducto;
            }
            else if (!skipKeys)
            {
                IDCategoriaProducto = null;
            }
    
            // If the reference returns to its recorded original, the entry is dropped so the link
            // no longer counts as changed. Example: A to B records A; B back to A finds A equal to
            // the current value and removes the entry.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Categoria")
                    && (ChangeTracker.OriginalValues["Categoria"] == Categoria))
                {
                    ChangeTracker.OriginalValues.Remove("Categoria");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Categoria", previousValue);
                }
                // A newly attached category that is not yet tracking is started, so its later
                // changes are recorded as well.
                if (Categoria != null && !Categoria.ChangeTracker.ChangeTrackingEnabled)
                {
                    Categoria.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupCategoria for the owning configuration, but when the reference is cleared
        /// IDConfigCodBarras is left unchanged.
        /// </summary>
        private void FixupConfiguracionCodBarras(ConfiguracionCodBarras previousValue)
        {
            if (IsDeserializing)
            {
                // This method will be called again once deserialization is complete
                return;
            }
    
            if (previousValue != null && previousValue.Items.Contains(this))
            {
                previousValue.Items.Remove(this);
            }
    
            if (ConfiguracionCodBarras != null)
            {
                if (!ConfiguracionCodBarras.Items.Contains(this))
                {
                    ConfiguracionCodBarras.Items.Add(this);
                }
                // Copies the parent's key so the foreign key matches the attached configuration.
                IDConfigCodBarras = ConfiguracionCodBarras.IDConfigCodBarras;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ConfiguracionCodBarras")
                    && (ChangeTracker.OriginalValues["ConfiguracionCodBarras"] == ConfiguracionCodBarras))
                {
                    ChangeTracker.OriginalValues.Remove("ConfiguracionCodBarras");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ConfiguracionCodBarras", previousValue);
                }
                if (ConfiguracionCodBarras != null && !ConfiguracionCodBarras.ChangeTracker.ChangeTrackingEnabled)
                {
                    ConfiguracionCodBarras.StartTracking();
                }
            }
        }

        #endregion

        public override int GetHashCode()
        {
            // A stored key is used directly as the hash. Example: ID 42 gives 42; an unsaved item
            // with ID 0 falls back to the object's base hash.
            if (ID > 0)
                return (int)ID;
            
            return base.GetHashCode();
        }

        /// <summary>
        /// Casts the raw integer both ways; an integer with no matching enum member is passed
        /// through as is.
        /// </summary>
        public ConfigCodBarraTipoRelleno TipoRelleno
        {
            get { return (ConfigCodBarraTipoRelleno)tTipoRelleno; }
            set { tTipoRelleno = (int)value; }
        }

        /// <summary>
        /// Writes through the internal tTipoItemCodigo setter, so the change is tracked. A value
        /// outside the listed kinds makes MaxLargo return 0 and StringValue return an empty string.
        /// </summary>
        public TipoItemCodigo TipoItemCodigo
        {
            get { return (TipoItemCodigo)tTipoItemCodigo; }
            set { tTipoItemCodigo = (int)value; }
        }

        /// <summary>
        /// Defaults go through the setters, so they are recorded and notified like any other
        /// assignment.
        /// </summary>
        public ConfiguracionCodBarrasItem()
        {
            CaracterRelleno = " ";

            DigitosDesde = 1;
        }

        #region ISTEntity
        /// <summary>
        /// Throws InvalidPropertyValueException on the first rule broken, in this order: category
        /// for Categoria segments, Posicion, DigitosDesde, Digitos against MaxLargo, then padding
        /// length.
        /// </summary>
        public void Validate()
        {
            // The category check treats a Categoria-type segment with a null or 0
            // IDCategoriaProducto and no Categoria as missing its category.
            if (TipoItemCodigo == TipoItemCodigo.Categoria && 
                (IDCategoriaProducto == null || IDCategoriaProducto == 0) && 
                Categoria == null)
            {
                throw new InvalidPropertyValueException(this, "Categoria");
            }

            // The expected range text "[1..n]" is passed along with the rejected value.
            if (Posicion <= 0)
            {
                throw new InvalidPropertyValueException(this, "Posicion", Posicion, "[1..n]");
            }

            if (DigitosDesde < 1)
            {
                throw new InvalidPropertyValueException(this, "DigitosDesde", DigitosDesde, "[1.." + MaxLargo + "]");
            }

            // The segment must end within MaxLargo: DigitosDesde + Digitos - 1 <= MaxLargo.
            // Example: MaxLargo 6 and DigitosDesde 3 allow Digitos 1 to 4; Digitos 5 gives 8 > 7
            // and reports "[1..4]". With MaxLargo 0 every Digitos fails, since the sum is at least
            // 2.
            if (Digitos < 1 || DigitosDesde + Digitos > MaxLargo + 1)
            {
                throw new InvalidPropertyValueException(this, "Digitos", Digitos, "[1.." + (MaxLargo + 1 - DigitosDesde) + "]");
            }

            // Only the length is checked; an empty string passes.
            if (CaracterRelleno.Length > 1)
            {
                throw new InvalidPropertyValueException(this, "CaracterRelleno", CaracterRelleno.Length, 1);
            }

        }

        /// <summary>
        /// Returns null, declaring no unique property sets for this entity.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        public override string ToString()
        {
            // Example: StringValue "Talle", Posicion 2, DigitosDesde 1, Digitos 4 gives "Talle [2]
            // (1,4)".
            return StringValue + " [" + Posicion + "] (" + DigitosDesde + "," + Digitos + ")";
        }

        public override bool Equals(object obj)
        {
            // Equality is decided by STEntityExtensions.IsEntityEqual, while GetHashCode uses the
            // key when it is positive.
            return STEntityExtensions.IsEntityEqual(this, obj);
        }
        #endregion

        public int MaxLargo
        {
            get 
            {
                // A category segment takes its limit from the category's CantidadDigitos; the
                // other listed kinds read a per-kind maximum from the owning configuration's
                // UnidadGestion; any other kind gives 0.
                switch (TipoItemCodigo)
                {
                    case TipoItemCodigo.Categoria:
                        return Categoria.CantidadDigitos;
                    case TipoItemCodigo.Talle:
                        return ConfiguracionCodBarras.UnidadGestion.LargoMaxTalle;
                    case TipoItemCodigo.Calidad:
                        return ConfiguracionCodBarras.UnidadGestion.LargoMaxCalidad;
                    case TipoItemCodigo.CodigoProducto:
                        return ConfiguracionCodBarras.UnidadGestion.LargoMaxCodProd;
                    case TipoItemCodigo.Temporada:
                        return ConfiguracionCodBarras.UnidadGestion.LargoMaxCodTemporada;

                    default:
                        return 0;
                }
            }
        }

        public string StringValue
        {
            get 
            {
                // Label used by ToString: the category's name, or a fixed placeholder when no
                // category is loaded; the other kinds use resource strings from EntitiesFields.
                switch (TipoItemCodigo)
                {
                    case TipoItemCodigo.Categoria:
                        return Categoria != null ? Categoria.Nombre : "-CATEGORIA-";
                    case TipoItemCodigo.Talle:
                        return EntitiesFields.Property_Talle;
                    case TipoItemCodigo.Calidad:
                        return EntitiesFields.Property_Calidad;
                    case TipoItemCodigo.CodigoProducto:
                        return EntitiesFields.Property_CodigoProducto;
                    case TipoItemCodigo.Temporada:
                        return EntitiesFields.Entity_Temporada;

                    default:
                        return "";
                }
            }
        }
    }
}
#pragma warning restore 1591

/*
 * Holds one record's scalar fields, a shipping and a billing Direccion, and a collection of
 * Factura, and keeps them consistent in memory while recording changes in an ObjectChangeTracker.
 * Every scalar setter records the old value, assigns, then calls OnPropertyChanged, which marks
 * the entity Modified and raises PropertyChanged. The navigation setters and the Facturas
 * collection handler call Fixup methods that update the back-collections or back-references on the
 * other side, copy keys and record original references. While DataContract deserialization runs,
 * IsDeserializing suspends this syncing, and tracking is switched on once it ends. Moving to
 * Deleted clears all navigation properties.
 */
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the serializer keep object identity, which the back-references from
    /// Direccion and Factura to this entity need. The KnownType entries let those types be
    /// serialized through the navigation members.
    /// </summary>
    [DataContract(IsReference = true), KnownType(typeof(Direccion)), KnownType(typeof(Factura))]
    public class EnvioVenta : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        /// <summary>
        /// Key backing field, read by both ID and IDEnvio.
        /// </summary>
        private long _iDEnvio;

        /// <summary>
        /// Raw integer state, exposed as an enum through EstadoEnvioVenta.
        /// </summary>
        private int _tEstado;

        private System.DateTime _estimadoEntrega;

        private System.DateTime _fecha;

        private string _notas;

        /// <summary>
        /// Foreign key kept in step with DireccionEnvio by the IDDireccionEnvio setter and by
        /// FixupDireccionEnvio.
        /// </summary>
        private long _iDDireccionEnvio;

        /// <summary>
        /// Nullable, so FixupDireccionFacturacion can set it to null when the billing reference is
        /// cleared.
        /// </summary>
        private System.Nullable<long> _iDDireccionFacturacion;

        private long _usrCreacion;

        private System.DateTime _fechaCreacion;

        private System.Nullable<long> _usrModificacion;

        private System.Nullable<System.DateTime> _fechaModificacion;

        private System.Nullable<double> _dato1;

        private System.Nullable<double> _dato2;

        private System.Nullable<double> _dato3;

        private string _dato4;

        private string _dato5;

        private string _dato6;

        private byte[] _rowVersion;


        /// <summary>
        /// Read-only alias of the same key as IDEnvio. GetHashCode uses it.
        /// </summary>
        [DataMember()]
        public long ID
        {
            get { return _iDEnvio; }
        }


        /// <summary>
        /// The static and instance members return the same literal, so code with or without an
        /// instance gets the key property's name.
        /// </summary>
        [DataMember()]
        public static string StaticIDPropertyName
        {
            get { return "IDEnvio"; }
        }


        [DataMember()]
        public string IDPropertyName
        {
            get { return "IDEnvio"; }
        }


        /// <summary>
        /// Both report a key made of a single property.
        /// </summary>
        [DataMember()]
        public static bool StaticHasOnePropertyID
        {
            get { return true; }
        }


        [DataMember()]
        public bool HasOnePropertyID
        {
            get { return true; }
        }


        [DataMember()]
        public long IDEnvio
        {
            get
            {
                return _iDEnvio;
            }
            set
            {
                if (_iDEnvio != value)
                {
                    // Once tracking is enabled, any state other than Added makes a key change
                    // throw. Assigning the current value never reaches this check, because of the
                    // equality test above. Unlike the other setters, no original value is recorded
                    // for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'IDEnvio' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    _iDEnvio = value;
                    OnPropertyChanged("IDEnvio");
                }
            }
        }


        [DataMember()]
        public int tEstado
        {
            get
            {
                return _tEstado;
            }
            // The setter is internal, so code outside the assembly changes the state through
            // EstadoEnvioVenta, which calls this setter.
            internal set
            {
                if (_tEstado != value)
                {
                    // The old value must be recorded before the field is overwritten, or it is
                    // lost. Every scalar setter below follows the same record, assign, notify
                    // order.
                    ChangeTracker.RecordOriginalValue("tEstado", _tEstado);
                    _tEstado = value;
                    OnPropertyChanged("tEstado");
                }
            }
        }


        [DataMember()]
        public System.DateTime EstimadoEntrega
        {
            get
            {
                return _estimadoEntrega;
            }
            set
            {
                if (_estimadoEntrega != value)
                {
                    ChangeTracker.RecordOriginalValue("EstimadoEntrega", _estimadoEntrega);
                    _estimadoEntrega = value;
                    OnPropertyChanged("EstimadoEntrega");
                }
            }
        }


        [DataMember()]
        public System.DateTime Fecha
        {
            get
            {
                return _fecha;
            }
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


        [DataMember()]
        public string Notas
        {
            get
            {
                return _notas;
            }
            set
            {
                // String != compares contents, so assigning equal text does not record anything or
                // mark the entity Modified.
                if (_notas != value)
                {
                    ChangeTracker.RecordOriginalValue("Notas", _notas);
                    _notas = value;
                    OnPropertyChanged("Notas");
                }
            }
        }


        [DataMember()]
        public long IDDireccionEnvio
        {
            get
            {
                return _iDDireccionEnvio;
            }
            set
            {
                if (_iDDireccionEnvio != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDireccionEnvio", _iDDireccionEnvio);
                    // During deserialization members arrive one by one, so the reference is left
                    // alone. Otherwise, a key that no longer matches the loaded address drops the
                    // reference. For example, with DireccionEnvio.IDDireccion 5, setting the key
                    // to 7 clears the reference (FixupDireccionEnvio removes this entity from the
                    // old address's EnviosVentas and leaves the key untouched), and the key then
                    // becomes 7.
                    if (!IsDeserializing)
                    {
                        if (this.DireccionEnvio != null && this.DireccionEnvio.IDDireccion != value)
                        {
                            this.DireccionEnvio = null;
                        }
                    }
                    _iDDireccionEnvio = value;
                    OnPropertyChanged("IDDireccionEnvio");
                }
            }
        }


        [DataMember()]
        public System.Nullable<long> IDDireccionFacturacion
        {
            get
            {
                return _iDDireccionFacturacion;
            }
            set
            {
                if (_iDDireccionFacturacion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDireccionFacturacion", _iDDireccionFacturacion);
                    // Nullable<long> compared with the long IDDireccion is true when value is
                    // null, so setting the key to null also clears the reference. Clearing the
                    // reference runs FixupDireccionFacturacion, which sets this property to null
                    // in a nested call. This outer call then assigns value on the line below, so a
                    // key of 7 still ends as 7.
                    if (!IsDeserializing)
                    {
                        if (this.DireccionFacturacion != null && this.DireccionFacturacion.IDDireccion != value)
                        {
                            this.DireccionFacturacion = null;
                        }
                    }
                    _iDDireccionFacturacion = value;
                    OnPropertyChanged("IDDireccionFacturacion");
                }
            }
        }


        [DataMember()]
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


        [DataMember()]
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


        [DataMember()]
        public System.Nullable<long> UsrModificacion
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


        [DataMember()]
        public System.Nullable<System.DateTime> FechaModificacion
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


        [DataMember()]
        public System.Nullable<double> Dato1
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


        [DataMember()]
        public System.Nullable<double> Dato2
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


        [DataMember()]
        public System.Nullable<double> Dato3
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


        [DataMember()]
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


        [DataMember()]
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


        [DataMember()]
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


        [DataMember()]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Byte arrays are compared by reference, so a new array with the same bytes still
                // counts as a change.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

        private Direccion _direccionFacturacion;

        [DataMember()]
        public Direccion DireccionFacturacion
        {
            get
            {
                return _direccionFacturacion;
            }
            set
            {
                if (!ReferenceEquals(_direccionFacturacion, value))
                {
                    // With ManualPropertySet, only the field changes: no previous value is kept,
                    // no fixup runs and no event is raised. Otherwise the previous reference is
                    // passed to the fixup so it can be unlinked.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _direccionFacturacion;
                    _direccionFacturacion = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupDireccionFacturacion(previousValue);
                        OnNavigationPropertyChanged("DireccionFacturacion");
                    }
                }
            }
        }

        private Direccion _direccionEnvio;

        [DataMember()]
        public Direccion DireccionEnvio
        {
            get
            {
                return _direccionEnvio;
            }
            set
            {
                if (!ReferenceEquals(_direccionEnvio, value))
                {
                    // Same pattern as DireccionFacturacion, using FixupDireccionEnvio.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _direccionEnvio;
                    _direccionEnvio = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupDireccionEnvio(previousValue);
                        OnNavigationPropertyChanged("DireccionEnvio");
                    }
                }
            }
        }

        private TrackableCollection<Factura> _facturas;

        [DataMember()]
        public TrackableCollection<Factura> Facturas
        {
            get
            {
                // Created lazily with the fixup handler attached, so the getter never returns
                // null.
                if (_facturas == null)
                {
                    _facturas = new TrackableCollection<Factura>();
                    _facturas.CollectionChanged += FixupFacturas;
                }
                return _facturas;
            }
            set
            {
                if (!ReferenceEquals(_facturas, value))
                {
                    // While tracking is enabled, the collection can only be replaced under
                    // ManualPropertySet. The handler is moved from the old collection to the new
                    // one, so only the current collection drives fixup. If the collection is set
                    // to null, the next get creates an empty one.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new System.InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    if (_facturas != null)
                    {
                        _facturas.CollectionChanged -= FixupFacturas;
                    }
                    _facturas = value;
                    if (_facturas != null)
                    {
                        _facturas.CollectionChanged += FixupFacturas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("Facturas");
                }
            }
        }

        protected virtual void OnPropertyChanged( string propertyName )
        {
            // Added and Deleted are kept so that new rows stay inserts and deleted rows stay
            // deletes. Any other state becomes Modified. This happens whether or not
            // ChangeTrackingEnabled is set.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Navigation changes raise the event but leave State alone. Relationship changes are
        /// recorded by the fixups in OriginalValues and in the collection records instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged( string propertyName )
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit implementation, so handlers can only subscribe through an
        /// INotifyPropertyChanged reference.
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

        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            // Created lazily, with HandleObjectStateChanging attached. The setter moves the
            // handler to the new tracker, so only the current tracker triggers the clearing on
            // delete. After setting null, the next get creates a fresh tracker.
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

        private void HandleObjectStateChanging( object sender, ObjectStateChangingEventArgs e )
        {
            // Moving to Deleted unlinks this entity from both addresses and from its invoices.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        internal void HandleCascadeDelete( object sender, ObjectStateChangingEventArgs e )
        {
            // Once subscribed to another object's ObjectStateChanging, a move of that object to
            // Deleted marks this entity deleted too.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// True between OnDeserializingMethod and OnDeserializedMethod. The key setters and all
        /// three fixups check it, so members deserialized in any order do not clear or resync
        /// references.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod( StreamingContext context )
        {
            IsDeserializing = true;
        }

        [OnDeserialized()]
        public void OnDeserializedMethod( StreamingContext context )
        {
            IsDeserializing = false;
            // Deserialized instances start tracking at once, so later edits are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Setting each reference to null runs its fixup, which removes this entity from that
            // address's back-collection and records the change. Facturas.Clear goes through the
            // collection's change handler.
            DireccionFacturacion = null;
            DireccionEnvio = null;
            Facturas.Clear();
        }

        private void FixupDireccionFacturacion( Direccion previousValue, bool skipKeys = false )
        {
            // The skipKeys parameter defaults to false, and the property setter calls without it,
            // so clearing the reference there also nulls IDDireccionFacturacion.
            if (IsDeserializing)
            {
                return;
            }

            // The old address's back-collection loses this entity. The new one gains it only if it
            // is not already there, so it is never added twice.
            if (previousValue != null && previousValue.EnviosVentasFacturacion.Contains(this))
            {
                previousValue.EnviosVentasFacturacion.Remove(this);
            }

            if (DireccionFacturacion != null)
            {
                if (!DireccionFacturacion.EnviosVentasFacturacion.Contains(this))
                {
                    DireccionFacturacion.EnviosVentasFacturacion.Add(this);
                }

                // Assigning the key goes through its setter, which records the original and marks
                // the entity Modified.
                IDDireccionFacturacion = DireccionFacturacion.IDDireccion;
            }
            else if (!skipKeys)
            {
                IDDireccionFacturacion = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is back to the recorded original object, the stored original is
                // removed so the relationship no longer shows as changed. Otherwise the previous
                // reference is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("DireccionFacturacion")
                    && ReferenceEquals(ChangeTracker.OriginalValues["DireccionFacturacion"], DireccionFacturacion))
                {
                    // Restore the original value since we're back to the original.
                    ChangeTracker.OriginalValues.Remove("DireccionFacturacion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("DireccionFacturacion", previousValue);
                }
                // A newly linked address that is not yet tracked starts tracking here.
                if (DireccionFacturacion != null && !DireccionFacturacion.ChangeTracker.ChangeTrackingEnabled)
                {
                    DireccionFacturacion.StartTracking();
                }
            }
        }

        private void FixupDireccionEnvio( Direccion previousValue )
        {
            if (IsDeserializing)
            {
                return;
            }

            // Same unlink and link steps as the billing fixup, using the EnviosVentas
            // back-collection.
            if (previousValue != null && previousValue.EnviosVentas.Contains(this))
            {
                previousValue.EnviosVentas.Remove(this);
            }

            if (DireccionEnvio != null)
            {
                if (!DireccionEnvio.EnviosVentas.Contains(this))
                {
                    DireccionEnvio.EnviosVentas.Add(this);
                }

                // There is no else branch, so clearing DireccionEnvio keeps the last
                // IDDireccionEnvio. The key is a non-nullable long.
                IDDireccionEnvio = DireccionEnvio.IDDireccion;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("DireccionEnvio")
                    && ReferenceEquals(ChangeTracker.OriginalValues["DireccionEnvio"], DireccionEnvio))
                {
                    // Restore the original value since we're back to the original.
                    ChangeTracker.OriginalValues.Remove("DireccionEnvio");
                }
                else
                {
                    // Same original-value handling as the billing fixup, under the key
                    // "DireccionEnvio".
                    ChangeTracker.RecordOriginalValue("DireccionEnvio", previousValue);
                }
                if (DireccionEnvio != null && !DireccionEnvio.ChangeTracker.ChangeTrackingEnabled)
                {
                    DireccionEnvio.StartTracking();
                }
            }
        }

        private void FixupFacturas( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
        {
            if (IsDeserializing)
            {
                return;
            }

            // Each added invoice points back to this entity, starts tracking if needed, and is
            // recorded as an addition when tracking is enabled.
            if (e.NewItems != null)
            {
                foreach (Factura item in e.NewItems)
                {
                    item.EnvioVenta = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }

                        ChangeTracker.RecordAdditionToCollectionProperties("Facturas", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Factura item in e.OldItems)
                {
                    // A removed invoice's back-reference is cleared only if it still points here.
                    // It may already have been reassigned to another EnvioVenta. The removal is
                    // still recorded.
                    if (ReferenceEquals(item.EnvioVenta, this))
                    {
                        item.EnvioVenta = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Facturas", item);
                    }
                }
            }
        }


        public override int GetHashCode()
        {
            // A positive key is used as the hash, so ID 42 gives 42. The cast keeps the low 32
            // bits of the long. Unsaved instances (ID 0 or below) fall back to the object's
            // default hash.
            if (ID > 0)
                return (int)ID;
            return base.GetHashCode();
        }

        /// <summary>
        /// Not a DataMember, so it is not serialized. Both directions cast the integer, and the
        /// setter goes through tEstado, so an enum change is recorded and marks the entity
        /// Modified.
        /// </summary>
        public EstadoEnvioVenta EstadoEnvioVenta
        {
            get
            {
                return (EstadoEnvioVenta)this.tEstado;
            }
            set
            {
                this.tEstado = (int)value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnvioVenta"/> class.
        /// </summary>
        public EnvioVenta()
        {
            // Set through the property, so the tracker is created here and the normal record and
            // notify path runs. DateTime.Now gives local time.
            Fecha = DateTime.Now;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="o">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object o)
        {
            // Delegates entirely to IsEntityEqual.
            return this.IsEntityEqual(o);
        }

        void ISTEntity.Validate()
        {
            // Validation passes if either the key is non-zero or a reference is set. For example,
            // an unsaved address with IDDireccion 0 copies 0 into the key through the fixup, and
            // it still passes because DireccionEnvio is not null.
            if (IDDireccionEnvio == 0 && DireccionEnvio == null)
                throw new InvalidPropertyValueException(this, "DireccionEnvio");
        }

        List<UniqueConstraint> ISTEntity.GetUniqueKeyProperties()
        {
            // Returns null rather than an empty list, so no unique constraints are declared.
            return null;
        }
    }
}

/*
 * Self-tracking entity for a credit card. Each scalar setter skips equal values, records the old
 * value in the ChangeTracker and calls OnPropertyChanged, which moves the state to Modified.
 * Reference navigation setters run Fixup methods that keep the parent's inverse collection and the
 * foreign key in step. Foreign-key setters drop a loaded reference that no longer matches. Child
 * collections are created lazily, and their CollectionChanged handlers set each child's back
 * reference and record additions and removals. During deserialization IsDeserializing makes all
 * fixups return early, and tracking is switched on afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(Financiera))]
    [KnownType(typeof(Imagen))]
    [KnownType(typeof(PlanPagos))]
    [KnownType(typeof(ConfiguracionContableTarjetaCredito))]
    [KnownType(typeof(IdentificacionTarjetaBanco))]
    [KnownType(typeof(CuponesConciliacion))]
    [KnownType(typeof(ClienteMayorista))]
    public partial class TarjetaCredito : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties

        /// <summary>
        /// Read-only alias of the key field, also used by GetHashCode.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDTarjetaCredito; }
        }

        /// <summary>
        /// The static and instance versions report the same key column name and the same
        /// single-column flag, so callers can ask with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDTarjetaCredito"; }
        }

        [DataMember]
        public string IDPropertyName
        {
            get { return "IDTarjetaCredito"; }
        }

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
        public long IDTarjetaCredito
        {
            get { return _iDTarjetaCredito; }
            set
            {
                if (_iDTarjetaCredito != value)
                {
                    // The key may change only while tracking is off or the entity is Added. For
                    // example, a tracked Unchanged card throws when given a new id.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDTarjetaCredito' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Unlike the other scalar setters, no original value is recorded for the key.
                    _iDTarjetaCredito = value;
                    OnPropertyChanged("IDTarjetaCredito");
                }
            }
        }
        private long _iDTarjetaCredito;

        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                // Assigning an equal value does nothing, so no original value is recorded and the
                // state stays as it was. For strings, != compares contents.
                if (_nombre != value)
                {
                    // The old value is passed before the field is overwritten, so the tracker
                    // receives the value that was there before the change.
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
            get { return _codigo; }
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
        public long IDFinanciera
        {
            get { return _iDFinanciera; }
            set
            {
                if (_iDFinanciera != value)
                {
                    ChangeTracker.RecordOriginalValue("IDFinanciera", _iDFinanciera);
                    // While deserializing, the key and the reference arrive independently and are
                    // left as they come.
                    if (!IsDeserializing)
                    {
                        // Example: Financiera has IDFinanciera 5 and 7 is assigned. The reference
                        // is set to null, FixupFinanciera removes this card from that Financiera's
                        // TarjetasCredito, and the field then becomes 7.
                        if (Financiera != null && Financiera.IDFinanciera != value)
                        {
                            Financiera = null;
                        }
                    }
                    // This runs after the reference is cleared, so the new value is the one kept.
                    _iDFinanciera = value;
                    OnPropertyChanged("IDFinanciera");
                }
            }
        }
        private long _iDFinanciera;

        [DataMember]
        public Nullable<long> IDImagen
        {
            get { return _iDImagen; }
            set
            {
                if (_iDImagen != value)
                {
                    ChangeTracker.RecordOriginalValue("IDImagen", _iDImagen);
                    if (!IsDeserializing)
                    {
                        // The long is lifted to a nullable comparison, so a null value also clears
                        // a loaded Imagen.
                        if (Imagen != null && Imagen.IDImagen != value)
                        {
                            // Clearing Imagen runs FixupImagen, which assigns IDImagen = null and
                            // re-enters this setter. The assignment after this block then writes
                            // the new value over that null.
                            Imagen = null;
                        }
                    }
                    _iDImagen = value;
                    OnPropertyChanged("IDImagen");
                }
            }
        }
        private Nullable<long> _iDImagen;

        /// <summary>
        /// The setter is internal, and code outside the assembly changes the type through
        /// TipoTarjeta.
        /// </summary>
        [DataMember]
        public int tTipo
        {
            get { return _tTipo; }
            internal set
            {
                if (_tTipo != value)
                {
                    ChangeTracker.RecordOriginalValue("tTipo", _tTipo);
                    _tTipo = value;
                    OnPropertyChanged("tTipo");
                }
            }
        }
        private int _tTipo;

        [DataMember]
        public double CostoTransaccion
        {
            get { return _costoTransaccion; }
            set
            {
                if (_costoTransaccion != value)
                {
                    ChangeTracker.RecordOriginalValue("CostoTransaccion", _costoTransaccion);
                    _costoTransaccion = value;
                    OnPropertyChanged("CostoTransaccion");
                }
            }
        }
        private double _costoTransaccion;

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
                // This compares array references, so a new array with identical bytes still counts
                // as a change.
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
            get { return _borrado; }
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

        [DataMember]
        public Nullable<long> IDCliente
        {
            get { return _iDCliente; }
            set
            {
                if (_iDCliente != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente);
                    if (!IsDeserializing)
                    {
                        // Same rule as IDFinanciera. A ClienteMayorista whose IDCliente differs
                        // from the new value is detached before the key is stored.
                        if (ClienteMayorista != null && ClienteMayorista.IDCliente != value)
                        {
                            ClienteMayorista = null;
                        }
                    }
                    _iDCliente = value;
                    OnPropertyChanged("IDCliente");
                }
            }
        }
        private Nullable<long> _iDCliente;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Financiera Financiera
        {
            get { return _financiera; }
            set
            {
                // Only a different instance counts as a change. An equal but distinct object still
                // triggers the fixup.
                if (!ReferenceEquals(_financiera, value))
                {
                    // With ManualPropertySet the field is written without fixup or notification,
                    // and previousValue is not needed.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _financiera;
                    _financiera = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // The fixup runs before listeners are notified, so handlers already see
                        // the inverse collection and IDFinanciera updated.
                        FixupFinanciera(previousValue);
                        OnNavigationPropertyChanged("Financiera");
                    }
                }
            }
        }
        private Financiera _financiera;

        [DataMember]
        public Imagen Imagen
        {
            get { return _imagen; }
            set
            {
                if (!ReferenceEquals(_imagen, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _imagen;
                    _imagen = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupImagen(previousValue);
                        OnNavigationPropertyChanged("Imagen");
                    }
                }
            }
        }
        private Imagen _imagen;

        [DataMember]
        public TrackableCollection<PlanPagos> PlanesPagos
        {
            get
            {
                // Created on first read and hooked to FixupPlanesPagos, so the getter never
                // returns null and every item added through it gets fixed up.
                if (_planesPagos == null)
                {
                    _planesPagos = new TrackableCollection<PlanPagos>();
                    _planesPagos.CollectionChanged += FixupPlanesPagos;
                }
                return _planesPagos;
            }
            set
            {
                if (!ReferenceEquals(_planesPagos, value))
                {
                    // Replacing the whole collection is allowed only while tracking is off or
                    // ManualPropertySet is on.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The old collection's handler and its items' cascade-delete subscriptions are
                    // removed, and those of the new collection are added. Items already in the new
                    // collection raise no CollectionChanged, so their back references are not set
                    // here.
                    if (_planesPagos != null)
                    {
                        _planesPagos.CollectionChanged -= FixupPlanesPagos;
                        foreach (PlanPagos item in _planesPagos)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _planesPagos = value;
                    if (_planesPagos != null)
                    {
                        _planesPagos.CollectionChanged += FixupPlanesPagos;
                        foreach (PlanPagos item in _planesPagos)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("PlanesPagos");
                    }
                }
            }
        }
        private TrackableCollection<PlanPagos> _planesPagos;

        [DataMember]
        public TrackableCollection<ConfiguracionContableTarjetaCredito> Conf_Contable_TC
        {
            get
            {
                if (_conf_Contable_TC == null)
                {
                    _conf_Contable_TC = new TrackableCollection<ConfiguracionContableTarjetaCredito>();
                    _conf_Contable_TC.CollectionChanged += FixupConf_Contable_TC;
                }
                return _conf_Contable_TC;
            }
            set
            {
                if (!ReferenceEquals(_conf_Contable_TC, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Unlike PlanesPagos, no cascade-delete subscriptions are moved for these
                    // items.
                    if (_conf_Contable_TC != null)
                    {
                        _conf_Contable_TC.CollectionChanged -= FixupConf_Contable_TC;
                    }
                    _conf_Contable_TC = value;
                    if (_conf_Contable_TC != null)
                    {
                        _conf_Contable_TC.CollectionChanged += FixupConf_Contable_TC;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("Conf_Contable_TC");
                    }
                }
            }
        }
        private TrackableCollection<ConfiguracionContableTarjetaCredito> _conf_Contable_TC;

        [DataMember]
        public TrackableCollection<IdentificacionTarjetaBanco> IdentificacionesTarjetaBanco
        {
            get
            {
                if (_identificacionesTarjetaBanco == null)
                {
                    _identificacionesTarjetaBanco = new TrackableCollection<IdentificacionTarjetaBanco>();
                    _identificacionesTarjetaBanco.CollectionChanged += FixupIdentificacionesTarjetaBanco;
                }
                return _identificacionesTarjetaBanco;
            }
            set
            {
                if (!ReferenceEquals(_identificacionesTarjetaBanco, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_identificacionesTarjetaBanco != null)
                    {
                        _identificacionesTarjetaBanco.CollectionChanged -= FixupIdentificacionesTarjetaBanco;
                    }
                    _identificacionesTarjetaBanco = value;
                    if (_identificacionesTarjetaBanco != null)
                    {
                        _identificacionesTarjetaBanco.CollectionChanged += FixupIdentificacionesTarjetaBanco;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("IdentificacionesTarjetaBanco");
                    }
                }
            }
        }
        private TrackableCollection<IdentificacionTarjetaBanco> _identificacionesTarjetaBanco;

        [DataMember]
        public TrackableCollection<CuponesConciliacion> CuponesConciliacion
        {
            get
            {
                if (_cuponesConciliacion == null)
                {
                    _cuponesConciliacion = new TrackableCollection<CuponesConciliacion>();
                    _cuponesConciliacion.CollectionChanged += FixupCuponesConciliacion;
                }
                return _cuponesConciliacion;
            }
            set
            {
                if (!ReferenceEquals(_cuponesConciliacion, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_cuponesConciliacion != null)
                    {
                        _cuponesConciliacion.CollectionChanged -= FixupCuponesConciliacion;
                    }
                    _cuponesConciliacion = value;
                    if (_cuponesConciliacion != null)
                    {
                        _cuponesConciliacion.CollectionChanged += FixupCuponesConciliacion;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("CuponesConciliacion");
                    }
                }
            }
        }
        private TrackableCollection<CuponesConciliacion> _cuponesConciliacion;

        [DataMember]
        public ClienteMayorista ClienteMayorista
        {
            get { return _clienteMayorista; }
            set
            {
                if (!ReferenceEquals(_clienteMayorista, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _clienteMayorista;
                    _clienteMayorista = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupClienteMayorista(previousValue);
                        OnNavigationPropertyChanged("ClienteMayorista");
                    }
                }
            }
        }
        private ClienteMayorista _clienteMayorista;

        #endregion

        #region ChangeTracking

        /// <summary>
        /// Any scalar change moves Unchanged or Modified to Modified. Added and Deleted stay as
        /// they are, whether or not tracking is enabled.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Example: an Added card edited before saving stays Added, so it is still inserted
            // rather than updated.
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
        /// Navigation changes only notify listeners and leave the state alone. The key assignments
        /// made by the fixups go through OnPropertyChanged and mark the state instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Declared explicitly, so subscribers must reach it through an INotifyPropertyChanged
        /// reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created lazily with HandleObjectStateChanging attached. The setter moves that
                // subscription, so the current tracker is the one that has it.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // When this card moves to Deleted, its references and collections are emptied, so it
            // no longer appears in related entities' collections.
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
        /// Set only by the serialization callbacks below, and read by the foreign-key setters and
        /// every fixup.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Suppresses fixups while the serializer writes fields in arbitrary order.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Any deserialized card comes out with tracking enabled, whatever its state was
            // before.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Each null assignment runs its fixup, removing this card from the parent's
            // collection. Imagen and ClienteMayorista also null their keys, but IDFinanciera keeps
            // its value.
            Financiera = null;
            Imagen = null;
            // The collections are cleared in place rather than replaced, because the setters throw
            // while tracking is enabled.
            PlanesPagos.Clear();
            Conf_Contable_TC.Clear();
            IdentificacionesTarjetaBanco.Clear();
            CuponesConciliacion.Clear();
            ClienteMayorista = null;
        }

        #endregion

        #region Association Fixup

        private void FixupFinanciera(Financiera previousValue)
        {
            // Returning early keeps the deserialized graph exactly as received.
            if (IsDeserializing)
            {
                return;
            }

            // The Contains checks make removal and addition idempotent, so repeated fixups leave
            // at most one entry for this card.
            if (previousValue != null && previousValue.TarjetasCredito.Contains(this))
            {
                previousValue.TarjetasCredito.Remove(this);
            }

            if (Financiera != null)
            {
                if (!Financiera.TarjetasCredito.Contains(this))
                {
                    Financiera.TarjetasCredito.Add(this);
                }

                // This goes through the IDFinanciera setter. The reference already matches the
                // key, so it is not cleared again, and the state becomes Modified. A null
                // Financiera leaves the non-nullable key unchanged.
                IDFinanciera = Financiera.IDFinanciera;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Object == is reference equality. Example: changing A to B records A, and
                // changing back to A removes the entry, so the reference no longer counts as
                // changed.
                if (ChangeTracker.OriginalValues.ContainsKey("Financiera")
                    && (ChangeTracker.OriginalValues["Financiera"] == Financiera))
                {
                    ChangeTracker.OriginalValues.Remove("Financiera");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Financiera", previousValue);
                }
                if (Financiera != null && !Financiera.ChangeTracker.ChangeTrackingEnabled)
                {
                    // A newly attached parent starts tracking, so its own later changes are
                    // recorded too.
                    Financiera.StartTracking();
                }
            }
        }

        /// <summary>
        /// When skipKeys is true, a null reference leaves IDImagen as it is. The default false
        /// nulls the key.
        /// </summary>
        private void FixupImagen(Imagen previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.TarjetasCredito.Contains(this))
            {
                previousValue.TarjetasCredito.Remove(this);
            }

            if (Imagen != null)
            {
                if (!Imagen.TarjetasCredito.Contains(this))
                {
                    Imagen.TarjetasCredito.Add(this);
                }

                IDImagen = Imagen.IDImagen;
            }
            else if (!skipKeys)
            {
                IDImagen = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Imagen")
                    && (ChangeTracker.OriginalValues["Imagen"] == Imagen))
                {
                    ChangeTracker.OriginalValues.Remove("Imagen");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Imagen", previousValue);
                }
                if (Imagen != null && !Imagen.ChangeTracker.ChangeTrackingEnabled)
                {
                    Imagen.StartTracking();
                }
            }
        }

        private void FixupClienteMayorista(ClienteMayorista previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            // For this parent the inverse collection is TarjetasCreditoDevIVA.
            if (previousValue != null && previousValue.TarjetasCreditoDevIVA.Contains(this))
            {
                previousValue.TarjetasCreditoDevIVA.Remove(this);
            }

            if (ClienteMayorista != null)
            {
                if (!ClienteMayorista.TarjetasCreditoDevIVA.Contains(this))
                {
                    ClienteMayorista.TarjetasCreditoDevIVA.Add(this);
                }

                IDCliente = ClienteMayorista.IDCliente;
            }
            else if (!skipKeys)
            {
                // Example: with IDCliente 3, setting ClienteMayorista to null also sets IDCliente
                // to null and records 3 as its original value.
                IDCliente = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ClienteMayorista")
                    && (ChangeTracker.OriginalValues["ClienteMayorista"] == ClienteMayorista))
                {
                    ChangeTracker.OriginalValues.Remove("ClienteMayorista");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ClienteMayorista", previousValue);
                }
                if (ClienteMayorista != null && !ClienteMayorista.ChangeTracker.ChangeTrackingEnabled)
                {
                    ClienteMayorista.StartTracking();
                }
            }
        }

        private void FixupPlanesPagos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (PlanPagos item in e.NewItems)
                {
                    // The back reference is set on every added child, whether or not tracking is
                    // enabled.
                    item.TarjetaCredito = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Additions are recorded only while tracking is enabled, but the cascade
                        // subscription below is made in every case.
                        ChangeTracker.RecordAdditionToCollectionProperties("PlanesPagos", item);
                    }
                    // This is the principal end in an association that performs cascade deletes.
                    // Update the event listener to refer to the new dependent.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (PlanPagos item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here. A child moved to
                    // another card has already been reassigned and keeps its new owner.
                    if (ReferenceEquals(item.TarjetaCredito, this))
                    {
                        item.TarjetaCredito = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Removals are recorded under the same collection name as additions, so
                        // the tracker can pair them.
                        ChangeTracker.RecordRemovalFromCollectionProperties("PlanesPagos", item);
                    }
                    // Remove the previous dependent from the event listener.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        private void FixupConf_Contable_TC(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (ConfiguracionContableTarjetaCredito item in e.NewItems)
                {
                    // Same pattern as PlanesPagos, but without any cascade-delete subscription.
                    item.TarjetaCredito = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_TC", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (ConfiguracionContableTarjetaCredito item in e.OldItems)
                {
                    if (ReferenceEquals(item.TarjetaCredito, this))
                    {
                        item.TarjetaCredito = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_TC", item);
                    }
                }
            }
        }

        private void FixupIdentificacionesTarjetaBanco(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (IdentificacionTarjetaBanco item in e.NewItems)
                {
                    // Same pattern as PlanesPagos, but without any cascade-delete subscription.
                    item.TarjetaCredito = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("IdentificacionesTarjetaBanco", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (IdentificacionTarjetaBanco item in e.OldItems)
                {
                    if (ReferenceEquals(item.TarjetaCredito, this))
                    {
                        item.TarjetaCredito = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("IdentificacionesTarjetaBanco", item);
                    }
                }
            }
        }

        private void FixupCuponesConciliacion(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (CuponesConciliacion item in e.NewItems)
                {
                    // Same pattern as PlanesPagos, but without any cascade-delete subscription.
                    item.TarjetaCredito = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("CuponesConciliacion", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (CuponesConciliacion item in e.OldItems)
                {
                    if (ReferenceEquals(item.TarjetaCredito, this))
                    {
                        item.TarjetaCredito = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CuponesConciliacion", item);
                    }
                }
            }
        }

        #endregion

        public override int GetHashCode()
        {
            // A saved card hashes by its key. In an unchecked context the cast keeps the low 32
            // bits, so 4294967297 hashes to 1.
            if (ID > 0)
                return (int)ID;

            // An unsaved card (ID 0) uses the reference hash, so its hash changes once a key is
            // assigned.
            return base.GetHashCode();
        }
    }
}

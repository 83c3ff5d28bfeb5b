/*
 * Stores electronic-document data linked one-to-one to a Documento, using that document's
 * IDDocumento as its own key, and tracks its own changes. Each scalar setter ignores an unchanged
 * value, records the old value with ChangeTracker, then calls OnPropertyChanged, which marks the
 * entity Modified and raises PropertyChanged. The Documento reference and FixupDocumento keep both
 * ends pointing at each other and copy the key across. Serialization callbacks turn fixup off
 * while deserializing and switch tracking on afterwards. Validate enforces the required fields,
 * and ConvertTipoCFECodToDesc maps numeric type codes to display text.
 */
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Runtime.Serialization;
namespace MileLio.Entities
{
    /// <summary>
    /// IsReference keeps object identity during serialization, so the two-way link between this
    /// entity and its Documento is written once instead of looping. KnownType lets the serializer
    /// recognise the Documento instances reachable through the navigation property.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Documento))]
    public class CFEData : IObjectWithChangeTracker, INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        [DataMember]
        public long ID
        {
            // Reads the same backing field as IDDocumento, so ID and IDDocumento always return the
            // same value.
            get { return _iDDocumento; }
        }

        #region Primitive Properties

        /// <summary>
        /// The static and instance forms return the same key name, so callers get it whether or not
        /// they hold an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDDocumento"; } }

        [DataMember]
        public string IDPropertyName { get { return "IDDocumento"; } }

        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }

        [DataMember]
        public bool HasOnePropertyID { get { return true; } }
        [DataMember]
        public long IDDocumento
        {
            get { return _iDDocumento; }
            set
            {
                if (_iDDocumento != value)
                {
                    // A key change is allowed only when tracking is off or the entity is still
                    // Added. Otherwise the key already stored for this row would no longer match.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDDocumento' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                                    
                    // During deserialization the Documento reference may arrive before or after
                    // the key, so the mismatch check is skipped then.
                    if (!IsDeserializing)
                    {
                        if (Documento != null && Documento.IDDocumento != value)
                        {
                            // Clearing the reference runs the Documento setter and FixupDocumento.
                            // That detaches the old document's back-reference and records it as an
                            // original value before the new key is stored.
                            Documento = null;
                        }
                    }
                    // The key is assigned only after the stale reference is cleared. Unlike the
                    // other setters, no original value is recorded here, because the entity can
                    // only be Added or untracked at this point.
                    _iDDocumento = value;
                    OnPropertyChanged("IDDocumento");
                }
            }
        }
        private long _iDDocumento;
    
        [DataMember]
        public string CodSeguridad
        {
            get { return _codSeguridad; }
            set
            {
                if (_codSeguridad != value)
                {
                    // The old value is handed to the tracker before the field is overwritten.
                    // Swapping these two lines would record the new value as the original.
                    ChangeTracker.RecordOriginalValue("CodSeguridad", _codSeguridad);
                    _codSeguridad = value;
                    OnPropertyChanged("CodSeguridad");
                }
            }
        }
        private string _codSeguridad;
    
        [DataMember]
        public Nullable<long> AutorizacionCAE
        {
            get { return _autorizacionCAE; }
            set
            {
                if (_autorizacionCAE != value)
                {
                    ChangeTracker.RecordOriginalValue("AutorizacionCAE", _autorizacionCAE);
                    _autorizacionCAE = value;
                    OnPropertyChanged("AutorizacionCAE");
                }
            }
        }
        private Nullable<long> _autorizacionCAE;
    
        [DataMember]
        public Nullable<System.DateTime> VencimientoCAE
        {
            get { return _vencimientoCAE; }
            set
            {
                // For nullable values, going from null to a date, or from a date to null, counts
                // as a change. Two nulls count as equal.
                if (_vencimientoCAE != value)
                {
                    ChangeTracker.RecordOriginalValue("VencimientoCAE", _vencimientoCAE);
                    _vencimientoCAE = value;
                    OnPropertyChanged("VencimientoCAE");
                }
            }
        }
        private Nullable<System.DateTime> _vencimientoCAE;
    
        [DataMember]
        public Nullable<long> InicioCAE
        {
            get { return _inicioCAE; }
            set
            {
                if (_inicioCAE != value)
                {
                    ChangeTracker.RecordOriginalValue("InicioCAE", _inicioCAE);
                    _inicioCAE = value;
                    OnPropertyChanged("InicioCAE");
                }
            }
        }
        private Nullable<long> _inicioCAE;
    
        [DataMember]
        public Nullable<long> FinCAE
        {
            get { return _finCAE; }
            set
            {
                if (_finCAE != value)
                {
                    ChangeTracker.RecordOriginalValue("FinCAE", _finCAE);
                    _finCAE = value;
                    OnPropertyChanged("FinCAE");
                }
            }
        }
        private Nullable<long> _finCAE;
    
        [DataMember]
        public Nullable<System.DateTime> HoraFirmado
        {
            get { return _horaFirmado; }
            set
            {
                if (_horaFirmado != value)
                {
                    ChangeTracker.RecordOriginalValue("HoraFirmado", _horaFirmado);
                    _horaFirmado = value;
                    OnPropertyChanged("HoraFirmado");
                }
            }
        }
        private Nullable<System.DateTime> _horaFirmado;
    
        [DataMember]
        public string URLVerifTexto
        {
            get { return _uRLVerifTexto; }
            set
            {
                if (_uRLVerifTexto != value)
                {
                    ChangeTracker.RecordOriginalValue("URLVerifTexto", _uRLVerifTexto);
                    _uRLVerifTexto = value;
                    OnPropertyChanged("URLVerifTexto");
                }
            }
        }
        private string _uRLVerifTexto;
    
        [DataMember]
        public string URLQR
        {
            get { return _uRLQR; }
            set
            {
                if (_uRLQR != value)
                {
                    ChangeTracker.RecordOriginalValue("URLQR", _uRLQR);
                    _uRLQR = value;
                    OnPropertyChanged("URLQR");
                }
            }
        }
        private string _uRLQR;
    
        [DataMember]
        public string XMLGenerado
        {
            get { return _xMLGenerado; }
            set
            {
                if (_xMLGenerado != value)
                {
                    // The stored XML is compared as a string value, so assigning identical text
                    // does not mark the entity Modified.
                    ChangeTracker.RecordOriginalValue("XMLGenerado", _xMLGenerado);
                    _xMLGenerado = value;
                    OnPropertyChanged("XMLGenerado");
                }
            }
        }
        private string _xMLGenerado;
    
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
                // Arrays are compared by reference. Assigning a new array with the same bytes
                // still records an original value and marks the entity Modified.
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
        public string XmlAdenda
        {
            get { return _xmlAdenda; }
            set
            {
                if (_xmlAdenda != value)
                {
                    ChangeTracker.RecordOriginalValue("XmlAdenda", _xmlAdenda);
                    _xmlAdenda = value;
                    OnPropertyChanged("XmlAdenda");
                }
            }
        }
        private string _xmlAdenda;
    
        [DataMember]
        public int TipoCFE
        {
            get { return _tipoCFE; }
            set
            {
                if (_tipoCFE != value)
                {
                    ChangeTracker.RecordOriginalValue("TipoCFE", _tipoCFE);
                    _tipoCFE = value;
                    OnPropertyChanged("TipoCFE");
                }
            }
        }
        private int _tipoCFE;
    
        /// <summary>
        /// Holds the raw integer behind the Estado property below. Writing Estado lands here, so it
        /// gets the same tracking and notification.
        /// </summary>
        [DataMember]
        public int tEstado
        {
            get { return _tEstado; }
            set
            {
                if (_tEstado != value)
                {
                    ChangeTracker.RecordOriginalValue("tEstado", _tEstado);
                    _tEstado = value;
                    OnPropertyChanged("tEstado");
                }
            }
        }
        private int _tEstado;

        /// <summary>
        /// Starts as true. The constructor assigns true again, so the setter's equality check
        /// skips, and no original value or state change is produced for a new entity.
        /// </summary>
        private bool _activeForReplication = true;
        [DataMember]
        public bool ActiveForReplication
        {
            get { return _activeForReplication; }
            set
            {
                if (_activeForReplication != value)
                {
                    ChangeTracker.RecordOriginalValue("ActiveForReplication", _activeForReplication);
                    _activeForReplication = value;
                    OnPropertyChanged("ActiveForReplication");
                }
            }
        }

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Validate rejects both null and 0 here, so a usable value must be non-zero.
        /// </summary>
        [DataMember]
        public Nullable<long> IDSucursal
        {
            get { return _iDSucursal; }
            set
            {
                if (_iDSucursal != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                    _iDSucursal = value;
                    OnPropertyChanged("IDSucursal");
                }
            }
        }
        private Nullable<long> _iDSucursal;
    
        [DataMember]
        public Documento Documento
        {
            get { return _documento; }
            set
            {
                // Only a different instance counts as a change. Reassigning the same Documento
                // object does nothing.
                if (!ReferenceEquals(_documento, value))
                {
                    // Once tracked and past Added, the entity may only be pointed at a document
                    // with the same key. Null is still accepted, which is how deletion clears the
                    // link.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        if (value != null && IDDocumento != value.IDDocumento)
                        {
                            throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                
                    // With ManualPropertySet the previous value is treated as null and fixup is
                    // skipped. Only the field is replaced, leaving back-references and original
                    // values to whoever set the flag.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _documento;
                    _documento = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs before the notification, so listeners already see the
                        // back-reference and the copied key.
                        FixupDocumento(previousValue);
                        OnNavigationPropertyChanged("Documento");
                    }
                }
            }
        }
        private Documento _documento;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted are kept as they are, because an insert or a delete must not turn into
        /// an update. Every other state becomes Modified, and this method does not check
        /// ChangeTrackingEnabled.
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
        /// Navigation changes raise the event but leave the state alone. Their original value is
        /// recorded in FixupDocumento instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// PropertyChanged is implemented explicitly, so subscribers must reach it through
        /// INotifyPropertyChanged. It forwards to the private event that both notification methods
        /// raise.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Serialized with the entity, so deserialization can replace the tracker through the
        /// setter. That setter moves the state-change subscription onto the new instance.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access, so every setter may call ChangeTracker without a null
                // check. The deletion handler is wired at the same moment.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribing from the old tracker stops a discarded tracker from still clearing
                // this entity's navigation properties.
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Entering Deleted clears Documento. Through FixupDocumento this also removes the
            // document's back-reference to this entity.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Subscribed elsewhere to another object's state changes: when that object becomes
        /// Deleted, this entity is marked deleted too. The handler attaches nothing itself.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// Set only by the two serialization callbacks below. The IDDocumento setter and
        /// FixupDocumento read it so they skip linking work on partially built objects.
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
            // Tracking is enabled only after every member has been read back, so filling fields
            // during deserialization records no changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Overridable so a subclass can clear more references. Setting through the property,
        /// rather than the field, makes fixup and notification run.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Documento = null;
        }

        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Keeps both ends of the one-to-one link consistent after Documento changes. It is called
        /// with the value replaced, or with null under ManualPropertySet.
        /// </summary>
        private void FixupDocumento(Documento previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The old document is detached only if it still points here, so a document already
            // re-linked to another entity keeps that link.
            if (previousValue != null && ReferenceEquals(previousValue.CFEData, this))
            {
                previousValue.CFEData = null;
            }
    
            if (Documento != null)
            {
                // Copies the document's key. The Documento setter has already rejected a different
                // key on tracked, non-Added entities, so this assignment either changes nothing or
                // happens while the key may still change.
                Documento.CFEData = this;
                IDDocumento = Documento.IDDocumento;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Switching back to the recorded original undoes the change, so the entry is
                // removed. For example, A to B records A, and B back to A finds A and removes the
                // entry. Any other change records the replaced document.
                if (ChangeTracker.OriginalValues.ContainsKey("Documento") && ChangeTracker.OriginalValues["Documento"] == Documento)
                {
                    ChangeTracker.OriginalValues.Remove("Documento");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Documento", previousValue);
                }
                // A newly linked document that is not yet tracked is started, so changes made
                // through it are recorded as well.
                if (Documento != null && !Documento.ChangeTracker.ChangeTrackingEnabled)
                {
                    Documento.StartTracking();
                }
            }
        }
        #endregion
    
        public override int GetHashCode()
        {
            // A positive key becomes the hash, for example ID 42 gives 42. The long-to-int cast
            // keeps only the low 32 bits. Unsaved entities with ID 0 fall back to the per-instance
            // hash, so the hash of an entity changes once a key is assigned.
            if (ID > 0)
            {
                return (int)ID;
            }
    
            return base.GetHashCode();
        }

        public CFEData()
        {
            ActiveForReplication = true;
        }

        public override bool Equals(object o)
        {
            // Equality is delegated to IsEntityEqual. GetHashCode above must stay consistent with
            // whatever that compares.
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// The checks run in order and the first failure is thrown. The document may be given
        /// either by key or by reference. A blank CodSeguridad, and an IDSucursal that is null or
        /// 0, are reported under "CodSeguridad" and "Sucursal".
        /// </summary>
        void MileLio.Commons.Interfaces.ISTEntity.Validate()
        {
            if (IDDocumento == 0 && Documento == null)
            {
                throw new InvalidPropertyValueException(this, "Documento");
            }

            if (CodSeguridad.IsNullOrWhiteSpace())
            {
                throw new InvalidPropertyValueException(this, nameof(CodSeguridad));
            }
            if (IDSucursal == null || IDSucursal == 0)
            {
                throw new InvalidPropertyValueException(this, "Sucursal");
            }

        }
        /// <summary>
        /// Not a data member, so it is not serialized. It is recomputed from TipoCFE on every read.
        /// </summary>
        public string TipoCFEDescripcion
        {
            get
            {
                return ConvertTipoCFECodToDesc(TipoCFE);
            }
        }
        List<UniqueConstraint> MileLio.Commons.Interfaces.ISTEntity.GetUniqueKeyProperties()
        {
            // No unique constraints are declared. Callers get null rather than an empty list.
            return null;
        }

        /// <summary>
        /// Codes are grouped by hundreds, with parallel 1xx and 2xx families plus a separate 5000
        /// range. For example, 112 returns "N/C e-Factura" and 0 returns "-SIN DATOS-".
        /// </summary>
        public static string ConvertTipoCFECodToDesc(int tipoCfe)
        {
            switch (tipoCfe)
            {
                case 0: return "-SIN DATOS-";
                case 101: return "e-Ticket";
                case 102: return "N/C e-Ticket";
                case 103: return "Nota de Débito de e-Ticket";
                
                case 111: return "e-Factura";
                case 112: return "N/C e-Factura";
                case 113: return "Nota de Débito de e-Factura";

                case 181: return "e-Remito";
                case 182: return "e-Resguardo";

                case 121: return "e-Factura Exportación";
                case 122: return "N/C e-Factura Exportación";
                case 123: return "Nota de Débito de e-Factura Exportación";

                case 124: return "e-Remito de Exportación";

                case 131: return "e-Ticket Venta por Cuenta Ajena";
                case 132: return "N/C e-Ticket Venta por Cuenta Ajena";
                case 133: return "Nota de Débito de e-Ticket Venta por Cuenta Ajena";

                case 141: return "e-Factura Venta por Cuenta Ajena";
                case 142: return "N/C e-Factura Venta por Cuenta Ajena";
                case 143: return "Nota de Débito de e-Factura Venta por Cuenta Ajena";


                case 201: return "e-Ticket Contingencia";
                case 202: return "N/C e-Ticket Contingencia";
                case 203: return "Nota de Débito de e-Ticket Contingencia";

                case 211: return "e-Factura Contingencia";
                case 212: return "N/C e-Factura Contingencia";
                case 213: return "Nota de Débito de e-Factura Contingencia";

                case 281: return "e-Remito Contingencia";
                case 282: return "e-Resguardo Contingencia";

                case 221: return "e-Factura Exportación Contingencia";
                case 222: return "N/C e-Factura Exportación Contingencia";
                case 223: return "Nota de Débito de e-Factura Exportación Contingencia";

                case 224: return "e-Remito de Exportación Contingencia";

                case 231: return "e-Ticket Venta por Cuenta Ajena Contingencia";
                case 232: return "N/C e-Ticket Venta por Cuenta Ajena Contingencia";
                case 233: return "Nota de Débito de e-Ticket Venta por Cuenta Ajena Contingencia";

                case 241: return "e-Factura Venta por Cuenta Ajena Contingencia";
                case 242: return "N/C e-Factura Venta por Cuenta Ajena Contingencia";
                case 243: return "Nota de Débito de e-Factura Venta por Cuenta Ajena Contingencia";

                case 5001: return "FA CAE";
                case 5101: return "FA CAEA";

                case 5006: return "FB CAE";
                case 5106: return "FB CAEA";

                case 5003: return "NCA CAE";
                case 5103: return "NCA CAEA";

                case 5008: return "NCB CAE";
                case 5108: return "NCB CAEA";


                // An unlisted code comes back as its own digits. For example, 999 returns "999",
                // so the result is never null.
                default: return tipoCfe.ToString() ?? "";

            }
        }
        public override string ToString()
        {
            // For example, IDDocumento 42 and CodSeguridad "X1" give "Documento 42. Cod Seguridad:
            // X1".
            return $"Documento {IDDocumento}. Cod Seguridad: {CodSeguridad}";
        }

        /// <summary>
        /// Not a data member. Only tEstado is serialized, and this property casts it back and
        /// forth, so any integer read becomes an EstadoCFE value even if no member is defined for
        /// it.
        /// </summary>
        public EstadoCFE Estado
        {
            get { return (EstadoCFE) tEstado; }
            // Writing through tEstado records the original value and marks the entity Modified, as
            // for any other scalar.
            set { tEstado = (int) value; }
        }

    }
}

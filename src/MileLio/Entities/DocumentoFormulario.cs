/*
 * An entity with change tracking and DataContract serialization, keyed by its own
 * IDDocumentoFormulario and linked many-to-one to a Documento and, optionally, to a
 * FormularioNumerador. Scalar setters act only on a real change: they record the old value with
 * the ChangeTracker and call OnPropertyChanged, which sets Modified unless the state is Added or
 * Deleted. FixupDocumento and FixupFormulario keep the navigations, the foreign keys IDDocumento
 * and IDFormulario, and the Formularios and DocumentosFormularios collections on the other side in
 * step. The deserialization callbacks suspend these fixups and then enable tracking. Deleting the
 * entity clears both navigations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

using System.ComponentModel.DataAnnotations;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true lets the serializer write the cycles through Documento.Formularios and
    /// Formulario.DocumentosFormularios once, and refer back to them after that.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Documento))]
    [KnownType(typeof(FormularioNumerador))]
    public class DocumentoFormulario : IObjectWithChangeTracker
        , System.ComponentModel.INotifyPropertyChanged
        , MileLio.Commons.Interfaces.ISTAuditableEntity
        , MileLio.Commons.Interfaces.ISTEntity
    {
        #region Primitive Properties
    
        /// <summary>
        /// ID is a read-only view of the same field as IDDocumentoFormulario. GetHashCode reads it.
        /// </summary>
        private long _iDDocumentoFormulario;
        [DataMember]
        public long ID
        {
            get { return _iDDocumentoFormulario; }
        }

        /// <summary>
        /// The name of the single key property, returned by both the static and instance accessors.
        /// </summary>
        private const string _nameOfIDProperty = "IDDocumentoFormulario";
        [DataMember]
        public static string StaticIDPropertyName
        {
            get { return _nameOfIDProperty; }
        }
        [DataMember]
        public string IDPropertyName
        {
            get { return _nameOfIDProperty; }
        }

        private const bool _hasOnePropertyID = true;
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return _hasOnePropertyID; }
        }
        [DataMember]
        public bool HasOnePropertyID
        {
            get { return _hasOnePropertyID; }
        }

        [DataMember]
        public long IDDocumentoFormulario
        {
            get
            {
                return _iDDocumentoFormulario;
            }
            set
            {
                if (_iDDocumentoFormulario != value)
                {
                    // The key may change only while tracking is off or the entity is Added. A
                    // tracked Unchanged or Modified entity throws here.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDDocumentoFormulario' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDDocumentoFormulario = value;
                    this.OnPropertyChanged("IDDocumentoFormulario");
                }
            }
        }
        private long _iDDocumento;
        [DataMember]
        public long IDDocumento
        {
            get
            {
                return _iDDocumento;
            }
            set
            {
                // IDDocumento is a plain foreign key, not part of the key. Unlike
                // IDDocumentoFormulario, it may change in any state and it records its original
                // value.
                if (_iDDocumento != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDocumento", _iDDocumento);
                    // This is skipped during deserialization so the key and the navigation filled
                    // in by the serializer do not clear each other.
                    if (!IsDeserializing)
                    {
                        // When the key no longer matches, the Documento link is dropped, and the
                        // fixup removes this entity from that Documento's Formularios. When
                        // FixupDocumento itself copies the key, the values already match and
                        // nothing is cleared.
                        if (this.Documento != null && this.Documento.IDDocumento != value)
                        {
                            this.Documento = null;
                        }
                    }
                    _iDDocumento = value;
                    this.OnPropertyChanged("IDDocumento");
                }
            }
        }
        private int _nroVia;
        [DataMember]
        public int NroVia
        {
            get
            {
                return _nroVia;
            }
            set
            {
                if (_nroVia != value)
                {
                    ChangeTracker.RecordOriginalValue("NroVia", _nroVia);
                    _nroVia = value;
                    this.OnPropertyChanged("NroVia");
                }
            }
        }
        private int _nroHoja;
        [DataMember]
        public int NroHoja
        {
            get
            {
                return _nroHoja;
            }
            set
            {
                if (_nroHoja != value)
                {
                    ChangeTracker.RecordOriginalValue("NroHoja", _nroHoja);
                    _nroHoja = value;
                    this.OnPropertyChanged("NroHoja");
                }
            }
        }
        private decimal? _totalMonto;
        [DataMember]
        public decimal? TotalMonto
        {
            get
            {
                return _totalMonto;
            }
            set
            {
                // Nullable decimals compare with lifted equality, so null to 0 counts as a change,
                // and so does 0 to null.
                if (_totalMonto != value)
                {
                    ChangeTracker.RecordOriginalValue("TotalMonto", _totalMonto);
                    _totalMonto = value;
                    this.OnPropertyChanged("TotalMonto");
                }
            }
        }
        private string _seriePreImp;
        [DataMember]
        public string SeriePreImp
        {
            get
            {
                return _seriePreImp;
            }
            set
            {
                // Strings compare by value. Note that Validate rejects only a null SeriePreImp,
                // not an empty one.
                if (_seriePreImp != value)
                {
                    ChangeTracker.RecordOriginalValue("SeriePreImp", _seriePreImp);
                    _seriePreImp = value;
                    this.OnPropertyChanged("SeriePreImp");
                }
            }
        }
        private long _numeroPreImp;
        [DataMember]
        public long NumeroPreImp
        {
            get
            {
                return _numeroPreImp;
            }
            set
            {
                if (_numeroPreImp != value)
                {
                    ChangeTracker.RecordOriginalValue("NumeroPreImp", _numeroPreImp);
                    _numeroPreImp = value;
                    this.OnPropertyChanged("NumeroPreImp");
                }
            }
        }
        private long _usrCreacion;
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
                    this.OnPropertyChanged("UsrCreacion");
                }
            }
        }
        private DateTime _fechaCreacion;
        [DataMember]
        public DateTime FechaCreacion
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
                    this.OnPropertyChanged("FechaCreacion");
                }
            }
        }
        private long? _usrModificacion;
        [DataMember]
        public long? UsrModificacion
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
                    this.OnPropertyChanged("UsrModificacion");
                }
            }
        }
        private DateTime? _fechaModificacion;
        [DataMember]
        public DateTime? FechaModificacion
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
                    this.OnPropertyChanged("FechaModificacion");
                }
            }
        }
        private double? _dato1;
        [DataMember]
        public double? Dato1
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
                    this.OnPropertyChanged("Dato1");
                }
            }
        }
        private double? _dato2;
        [DataMember]
        public double? Dato2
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
                    this.OnPropertyChanged("Dato2");
                }
            }
        }
        private double? _dato3;
        [DataMember]
        public double? Dato3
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
                    this.OnPropertyChanged("Dato3");
                }
            }
        }
        private string _dato4;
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
                    this.OnPropertyChanged("Dato4");
                }
            }
        }
        private string _dato5;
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
                    this.OnPropertyChanged("Dato5");
                }
            }
        }
        private string _dato6;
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
                    this.OnPropertyChanged("Dato6");
                }
            }
        }
        private byte[] _rowVersion;
        [DataMember]
        public byte[] RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                // Arrays compare by reference, so a new array with identical bytes still records
                // an original value and marks the entity Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    this.OnPropertyChanged("RowVersion");
                }
            }
        }
        private long? _iDFormulario;
        [DataMember]
        public long? IDFormulario
        {
            get
            {
                return _iDFormulario;
            }
            set
            {
                // IDFormulario is the nullable foreign key for Formulario, and it mirrors the
                // Formulario's IDImpresora.
                if (_iDFormulario != value)
                {
                    ChangeTracker.RecordOriginalValue("IDFormulario", _iDFormulario);
                    if (!IsDeserializing)
                    {
                        // A mismatch with the linked Formulario's IDImpresora drops the link. When
                        // FixupFormulario copies IDImpresora in here, the values already match, so
                        // the Formulario stays.
                        if (this.Formulario != null && this.Formulario.IDImpresora != value)
                        {
                            this.Formulario = null;
                        }
                    }
                    _iDFormulario = value;
                    this.OnPropertyChanged("IDFormulario");
                }
            }
        }
        private bool _renumerando;
        [DataMember]
        public bool Renumerando
        {
            get
            {
                return _renumerando;
            }
            set
            {
                if (_renumerando != value)
                {
                    ChangeTracker.RecordOriginalValue("Renumerando", _renumerando);
                    _renumerando = value;
                    this.OnPropertyChanged("Renumerando");
                }
            }
        }

        #endregion
        #region Navigation Properties
    
        private Documento _documento;
        [DataMember]
        public Documento Documento
        {
            get
            {
                return _documento;
            }
            set
            {
                // There is no identifying-relationship guard here, so Documento may be reassigned
                // in any state. The fixup moves this entity between the two Documentos'
                // Formularios collections.
                if (!ReferenceEquals(_documento, value))
                {
                    var previousValue = this._documento;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _documento;
                    }
                    _documento = value;
                    // When ManualPropertySet is on, only the field is set. There is no collection
                    // update, key copy, original value or event.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                    FixupDocumento(previousValue);
                    OnNavigationPropertyChanged("Documento");
                    }
                }
            }
        }
    
        private FormularioNumerador _formulario;
        [DataMember]
        public FormularioNumerador Formulario
        {
            get
            {
                return _formulario;
            }
            set
            {
                // The comparison is by reference. A different instance with the same IDImpresora
                // still goes through the fixup.
                if (!ReferenceEquals(_formulario, value))
                {
                    var previousValue = this._formulario;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _formulario;
                    }
                    _formulario = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                    FixupFormulario(previousValue);
                    OnNavigationPropertyChanged("Formulario");
                    }
                }
            }
        }

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are preserved. For example, setting NroHoja on a new entity leaves
            // it Added, while doing so on an Unchanged one makes it Modified.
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
        /// Navigation changes only raise PropertyChanged. Their original values are handled by the
        /// fixup methods.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is implemented explicitly, so handlers subscribe through an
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
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily, so ChangeTracker never returns null, and the
                // deletion handler is attached as soon as the tracker exists.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The subscription moves from the old tracker to the new one, so deletion notices
                // come only from the current tracker.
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
            // Moving to Deleted clears both navigations. Their fixups take this entity out of
            // Documento.Formularios and Formulario.DocumentosFormularios and set IDFormulario to
            // null.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a Deleted notification from the sender marks this entity as deleted. Every
            // other state change is ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        // This property is used to prevent wiping out navigation properties when the object is being deserialized.
        // If it has already been set it is left alone
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// This flag stays true while the serializer fills the object. It makes both fixups return
        /// early and stops the key setters from clearing navigations.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // After deserialization, tracking is on, so the IDDocumentoFormulario key guard and
            // the fixups' original-value handling apply to later edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }	
    
        /// <summary>
        /// Each navigation goes through its setter, so the matching fixup runs for each one.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Documento = null;
            this.Formulario = null;
        }
    
        private void FixupDocumento(Documento previousValue)
        {
            // While deserializing, the collections, the key and the original values are left as
            // the serializer sets them.
            if (IsDeserializing) return;
    
            // The Contains checks keep the collections free of duplicates. Removing from the old
            // Documento and adding to the new one moves this entity without listing it twice.
            if (previousValue != null && previousValue.Formularios.Contains(this))
            {
                previousValue.Formularios.Remove(this);
            }
            if (this.Documento != null)
            {
                if (!this.Documento.Formularios.Contains(this))
                {
                    this.Documento.Formularios.Add(this);
                }
                // The key is copied only when a Documento is present. Because IDDocumento is not
                // nullable, clearing Documento leaves the last key in place.
                this.IDDocumento = this.Documento.IDDocumento;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original equals the new current reference, the change has been
                // undone and the entry is removed. Otherwise the previous Documento is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Documento")
                    && (ChangeTracker.OriginalValues["Documento"] == this.Documento))
                {
                    ChangeTracker.OriginalValues.Remove("Documento");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Documento", previousValue);
                }
                // A linked Documento that is not being tracked yet is started, so its edits are
                // tracked too.
                if (this.Documento != null && !this.Documento.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Documento.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The only caller passes no second argument, so skipKeys is false and clearing Formulario
        /// also clears IDFormulario.
        /// </summary>
        private void FixupFormulario(FormularioNumerador previousValue, bool skipKeys = false)
        {
            if (IsDeserializing) return;
    
            if (previousValue != null && previousValue.DocumentosFormularios.Contains(this))
            {
                previousValue.DocumentosFormularios.Remove(this);
            }
            if (this.Formulario != null)
            {
                if (!this.Formulario.DocumentosFormularios.Contains(this))
                {
                    this.Formulario.DocumentosFormularios.Add(this);
                }
                // Setting IDFormulario to the IDImpresora of the current Formulario does not clear
                // the link, because the setter finds that the values match.
                this.IDFormulario = this.Formulario.IDImpresora;
            }
            else if (!skipKeys)
            {
                // Setting Formulario to null leads here. The IDFormulario setter records the old
                // key and sees a null Formulario, so it does not re-enter this method.
                this.IDFormulario = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // This works the same way as the Documento case. Undoing the change removes the
                // recorded original, and any other change records the previous Formulario.
                if (ChangeTracker.OriginalValues.ContainsKey("Formulario")
                    && (ChangeTracker.OriginalValues["Formulario"] == this.Formulario))
                {
                    ChangeTracker.OriginalValues.Remove("Formulario");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Formulario", previousValue);
                }
                // A newly linked FormularioNumerador that is not being tracked yet has tracking
                // started on it.
                if (this.Formulario != null && !this.Formulario.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Formulario.StartTracking();
                }
            }
        }

        #endregion
        /// <summary>
        /// A positive ID is cast to int in an unchecked context, which keeps the low 32 bits. For
        /// example, 7 gives 7. An ID of zero or less, as on an unsaved entity, falls back to the
        /// hash of the reference.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID>0)
                return ((int)this.ID);
            else
            return base.GetHashCode();            
        }

        #region Miembros de ISTEntity

        public virtual void Validate()
        {
            // A Documento reference is enough even when IDDocumento is still 0, as it is before
            // the key is copied. The entity is rejected only when both are missing.
            if (this.IDDocumento == 0 && (this.Documento == null))
                throw new InvalidPropertyValueException(this, "Documento");

            // NroHoja must be nonzero, so negative values pass. SeriePreImp must be non-null, so
            // an empty string passes. Each failure names the rejected property in an
            // InvalidPropertyValueException.
            if (this.NroHoja == 0) throw new InvalidPropertyValueException(this, "NroHoja");
            if (this.SeriePreImp == null) throw new InvalidPropertyValueException(this, "SeriePreImp");
        }


        /// <summary>
        /// Returns null, not an empty list, so callers must handle null.
        /// </summary>
        public virtual List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        #endregion

        #region Miembros de ISTEntity

        /// <summary>
        /// Equality is left to the IsEntityEqual extension.
        /// </summary>
        public override bool Equals(object o)
        {
            bool ret = this.IsEntityEqual(o);
            return ret;
        }

        #endregion

        public string SerieYNroPreimpreso
        {
            get
            {
                // A series "A" with number 123 gives "A-123". A null or empty series gives an
                // empty string, whatever the number is.
                if (!String.IsNullOrEmpty(this.SeriePreImp))
                {
                    return String.Format("{0}-{1}", this.SeriePreImp, this.NumeroPreImp);
                }

                return "";
            }
        }

        public override string ToString()
        {
            // For series "A", number 123 and NroVia 2, this gives "A-123 (2)". With no series it
            // gives " (2)".
            return SerieYNroPreimpreso + " (" + NroVia + ")";
        }

    }
}

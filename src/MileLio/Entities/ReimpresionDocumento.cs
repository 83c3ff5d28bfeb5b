/*
 * Holds one reprint record that ties a Documento, a MotivoReimpresionDocumento and a POS together
 * with audit fields, six generic data slots, a row version and a comment, and keeps itself in step
 * with a self-tracking ObjectChangeTracker. Scalar setters hand the old value to
 * ChangeTracker.RecordOriginalValue and then call OnPropertyChanged, which moves an Unchanged or
 * Modified entity to Modified. Foreign-key setters drop a navigation reference whose key no longer
 * matches. Navigation setters run a Fixup method that updates the related entity's collection,
 * copies its key into the foreign key and records the original reference. Deserialization
 * callbacks suspend both behaviours and switch tracking on once the graph is complete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference makes DataContractSerializer keep object identity, so the cycle formed by this
    /// entity sitting in its Documento's, Motivo's and POS's collections serializes as references.
    /// The KnownType entries let those related types appear in the graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Documento))]
    [KnownType(typeof(MotivoReimpresionDocumento))]
    [KnownType(typeof(POS))]
    public class ReimpresionDocumento : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
        /// <summary>
        /// Read-only view of the key field, used by GetHashCode to tell saved from unsaved
        /// instances.
        /// </summary>
        [DataMember]
        public long ID => _iDReimpresionDocumento;

        /// <summary>
        /// The static and instance name properties both return the key property's name.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName => "IDReimpresionDocumento";

        [DataMember]
        public string IDPropertyName => "IDReimpresionDocumento";

        [DataMember]
        public static bool StaticHasOnePropertyID => true;

        [DataMember]
        public bool HasOnePropertyID => true;

        [DataMember]
        public long IDReimpresionDocumento
        {
            get { return _iDReimpresionDocumento; }
            set
            {
                if (_iDReimpresionDocumento != value)
                {
                    // A key may change only while tracking is off or the entity is still Added;
                    // any other state throws. Unlike the other setters, no original value is
                    // recorded here.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDReimpresionDocumento' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDReimpresionDocumento = value;
                    OnPropertyChanged("IDReimpresionDocumento");
                }
            }
        }
        private long _iDReimpresionDocumento;

        [DataMember]
        public System.DateTime FechaHora
        {
            get { return _fechaHora; }
            set
            {
                if (_fechaHora != value)
                {
                    // The old value is passed before the field is overwritten; swapping these two
                    // lines would hand the tracker the new value instead.
                    ChangeTracker.RecordOriginalValue("FechaHora", _fechaHora);
                    _fechaHora = value;
                    OnPropertyChanged("FechaHora");
                }
            }
        }
        private System.DateTime _fechaHora;

        [DataMember]
        public string SeriePreImpOriginal
        {
            get { return _seriePreImpOriginal; }
            set
            {
                if (_seriePreImpOriginal != value)
                {
                    ChangeTracker.RecordOriginalValue("SeriePreImpOriginal", _seriePreImpOriginal);
                    _seriePreImpOriginal = value;
                    OnPropertyChanged("SeriePreImpOriginal");
                }
            }
        }
        private string _seriePreImpOriginal;

        [DataMember]
        public long NumeroPreImpOriginal
        {
            get { return _numeroPreImpOriginal; }
            set
            {
                if (_numeroPreImpOriginal != value)
                {
                    ChangeTracker.RecordOriginalValue("NumeroPreImpOriginal", _numeroPreImpOriginal);
                    _numeroPreImpOriginal = value;
                    OnPropertyChanged("NumeroPreImpOriginal");
                }
            }
        }
        private long _numeroPreImpOriginal;

        [DataMember]
        public long IDMotivo
        {
            get { return _iDMotivo; }
            set
            {
                if (_iDMotivo != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMotivo", _iDMotivo);
                    // While deserializing, members arrive one at a time, so a Motivo that is
                    // already set must not be compared against a key that has not arrived yet and
                    // then cleared.
                    if (!IsDeserializing)
                    {
                        // Example: Motivo has IDMotivoReimpDoc 5; setting IDMotivo to 7 sets
                        // Motivo to null, and FixupMotivo removes this record from the old
                        // motive's collection. Setting 5 leaves Motivo alone.
                        if (Motivo != null && Motivo.IDMotivoReimpDoc != value)
                        {
                            Motivo = null;
                        }
                    }
                    _iDMotivo = value;
                    OnPropertyChanged("IDMotivo");
                }
            }
        }
        private long _iDMotivo;

        [DataMember]
        public long IDDocumento
        {
            get { return _iDDocumento; }
            set
            {
                if (_iDDocumento != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDocumento", _iDDocumento);
                    if (!IsDeserializing)
                    {
                        // Same rule for the document: a Documento whose IDDocumento differs from
                        // the new key is detached before the key is stored.
                        if (Documento != null && Documento.IDDocumento != value)
                        {
                            Documento = null;
                        }
                    }
                    _iDDocumento = value;
                    OnPropertyChanged("IDDocumento");
                }
            }
        }
        private long _iDDocumento;

        /// <summary>
        /// Creation audit fields are non-nullable, while the modification pair below is nullable.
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

        /// <summary>
        /// Dato1 to Dato3 are nullable doubles and Dato4 to Dato6 strings; all follow the same
        /// record-then-notify pattern.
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
                // Arrays compare by reference here, so assigning a new array with the same bytes
                // still counts as a change and is recorded.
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
        public string Comentario
        {
            get { return _comentario; }
            set
            {
                // String inequality compares by value, so setting an equal string is ignored and
                // the state is left alone.
                if (_comentario != value)
                {
                    ChangeTracker.RecordOriginalValue("Comentario", _comentario);
                    _comentario = value;
                    OnPropertyChanged("Comentario");
                }
            }
        }
        private string _comentario;

        /// <summary>
        /// Via is part of the unique key together with SeriePreImpOriginal and
        /// NumeroPreImpOriginal.
        /// </summary>
        [DataMember]
        public int Via
        {
            get { return _via; }
            set
            {
                if (_via != value)
                {
                    ChangeTracker.RecordOriginalValue("Via", _via);
                    _via = value;
                    OnPropertyChanged("Via");
                }
            }
        }
        private int _via;

        [DataMember]
        public long IDPos
        {
            get { return _iDPos; }
            set
            {
                if (_iDPos != value)
                {
                    ChangeTracker.RecordOriginalValue("IDPos", _iDPos);
                    if (!IsDeserializing)
                    {
                        // A POS whose IDPOS differs from the new IDPos is detached, the same way
                        // Motivo and Documento are.
                        if (POS != null && POS.IDPOS != value)
                        {
                            POS = null;
                        }
                    }
                    _iDPos = value;
                    OnPropertyChanged("IDPos");
                }
            }
        }
        private long _iDPos;

        [DataMember]
        public Documento Documento
        {
            get { return _documento; }
            set
            {
                // Reference equality is used instead of the overridden Equals, so a different
                // instance that represents the same entity still counts as a change and runs
                // fixup.
                if (!ReferenceEquals(_documento, value))
                {
                    // With ManualPropertySet on, only the field is assigned: no fixup and no
                    // notification run, and previousValue is not used.
                    var previousValue = ChangeTracker.ManualPropertySet ? default(Documento) : _documento;
                    _documento = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs before the event, so listeners see the collection and
                        // IDDocumento already updated.
                        FixupDocumento(previousValue);
                        OnNavigationPropertyChanged("Documento");
                    }
                }
            }
        }
        private Documento _documento;

        [DataMember]
        public MotivoReimpresionDocumento Motivo
        {
            get { return _motivo; }
            set
            {
                if (!ReferenceEquals(_motivo, value))
                {
                    var previousValue = ChangeTracker.ManualPropertySet ? default(MotivoReimpresionDocumento) : _motivo;
                    _motivo = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupMotivo(previousValue);
                        OnNavigationPropertyChanged("Motivo");
                    }
                }
            }
        }
        private MotivoReimpresionDocumento _motivo;

        [DataMember]
        public POS POS
        {
            get { return _pOS; }
            set
            {
                if (!ReferenceEquals(_pOS, value))
                {
                    // POS follows the same pattern as Documento and Motivo, using FixupPOS.
                    var previousValue = ChangeTracker.ManualPropertySet ? default(POS) : _pOS;
                    _pOS = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupPOS(previousValue);
                        OnNavigationPropertyChanged("POS");
                    }
                }
            }
        }
        private POS _pOS;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted states are kept as they are; Unchanged or Modified becomes
            // Modified. Navigation changes do not pass through here; their state change comes from
            // the foreign-key setter called inside fixup.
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
        /// Raises the event only and leaves the state untouched, so a navigation change that does
        /// not alter the foreign key does not mark the entity Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit interface implementation: subscribers must go through an INotifyPropertyChanged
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

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created lazily on first access. Every setter reads ChangeTracker, so the first
                // assignment creates one and subscribes the delete handler.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The old tracker is unsubscribed so its later state changes no longer clear this
                // entity's navigation properties. A null tracker is accepted, and the getter
                // replaces it on its next read.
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
            // Moving to Deleted clears all three references, and their fixup removes this record
            // from the related entities' collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// When attached to another tracker's ObjectStateChanging event, a transition there to
        /// Deleted calls MarkAsDeleted on this record.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; setters and fixups
        /// check it to skip cross-entity work.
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
            // Tracking is switched on only after the whole object has been read, so values set
            // during deserialization are not treated as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Goes through the public setters, not the fields, so each fixup runs and the related
        /// collections are updated.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Documento = null;
            Motivo = null;
            POS = null;
        }

        /// <summary>
        /// Keeps both sides of the Documento link consistent. Example: moving from document A to B
        /// removes this from A.ReimpresionesDocumentos, adds it to B's, copies B.IDDocumento into
        /// IDDocumento, then updates the recorded original reference.
        /// </summary>
        private void FixupDocumento(Documento previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Removal is attempted only when the old document actually holds this record.
            if (previousValue != null && previousValue.ReimpresionesDocumentos.Contains(this))
            {
                previousValue.ReimpresionesDocumentos.Remove(this);
            }
    
            if (Documento != null)
            {
                // The Contains check keeps the record from being added twice when the other side
                // has already added it.
                if (!Documento.ReimpresionesDocumentos.Contains(this))
                {
                    Documento.ReimpresionesDocumentos.Add(this);
                }
                // The IDDocumento setter sees that Documento already carries the same key, so it
                // does not null the reference it was called from.
                IDDocumento = Documento.IDDocumento;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original is this same reference again, the link has returned to
                // its starting value and the entry is dropped; otherwise the previous reference is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Documento")
                    && (ChangeTracker.OriginalValues["Documento"] == Documento))
                {
                    ChangeTracker.OriginalValues.Remove("Documento");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Documento", previousValue);
                }
                // The newly linked document is put under tracking too, so its own changes are
                // recorded.
                if (Documento != null && !Documento.ChangeTracker.ChangeTrackingEnabled)
                {
                    Documento.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupDocumento, but it uses the ReimpresionesDocumento collection and
        /// copies IDMotivoReimpDoc into IDMotivo.
        /// </summary>
        private void FixupMotivo(MotivoReimpresionDocumento previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.ReimpresionesDocumento.Contains(this))
            {
                previousValue.ReimpresionesDocumento.Remove(this);
            }

            if (Motivo != null)
            {
                if (!Motivo.ReimpresionesDocumento.Contains(this))
                {
                    Motivo.ReimpresionesDocumento.Add(this);
                }
                // The IDMotivo setter finds Motivo's key already equal, so the reference just
                // assigned survives.
                IDMotivo = Motivo.IDMotivoReimpDoc;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Motivo")
                    && (ChangeTracker.OriginalValues["Motivo"] == Motivo))
                {
                    ChangeTracker.OriginalValues.Remove("Motivo");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Motivo", previousValue);
                }
                if (Motivo != null && !Motivo.ChangeTracker.ChangeTrackingEnabled)
                {
                    Motivo.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupDocumento, using POS.ReimpresionesDocumentos and copying IDPOS into
        /// IDPos.
        /// </summary>
        private void FixupPOS(POS previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ReimpresionesDocumentos.Contains(this))
            {
                previousValue.ReimpresionesDocumentos.Remove(this);
            }
    
            if (POS != null)
            {
                if (!POS.ReimpresionesDocumentos.Contains(this))
                {
                    POS.ReimpresionesDocumentos.Add(this);
                }
                IDPos = POS.IDPOS;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("POS")
                    && (ChangeTracker.OriginalValues["POS"] == POS))
                {
                    ChangeTracker.OriginalValues.Remove("POS");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("POS", previousValue);
                }
                // A POS that is not yet tracked starts tracking once linked, as Documento and
                // Motivo do.
                if (POS != null && !POS.ChangeTracker.ChangeTrackingEnabled)
                {
                    POS.StartTracking();
                }
            }
        }

        /// <summary>
        /// A saved entity hashes by its key, converted to int. In an unchecked context a key above
        /// int.MaxValue wraps: 4294967301 becomes 5. Unsaved entities (ID 0 or less) use the
        /// default reference hash, so one instance hashes differently before and after it gets a
        /// key.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0) return (int) ID;
            return base.GetHashCode();
        }

        /// <summary>
        /// Validate assigns Comentario through its setter, so trimming a tracked entity's comment
        /// can mark it Modified. Motivo and Documento each pass if either the key is nonzero or the
        /// object is set; a new Motivo with ID 0 is accepted. POS is not checked.
        /// </summary>
        public void Validate()
        {
            Comentario = Comentario.TrimOrEmpty();

            if (IDMotivo == 0 && Motivo == null)
            {
                throw new InvalidPropertyValueException(this, "Motivo");
            }

            if (IDDocumento == 0 && Documento == null)
            {
                throw new InvalidPropertyValueException(this, "Documento");
            }
        }

        /// <summary>
        /// Declares one unique constraint over SeriePreImpOriginal, NumeroPreImpOriginal and Via;
        /// the first argument passed is null.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var uniqueConstraints = new List<UniqueConstraint>();

            uniqueConstraints.Add(
                new UniqueConstraint<ReimpresionDocumento>(null, x => x.SeriePreImpOriginal, x => x.NumeroPreImpOriginal, x => x.Via));

            return uniqueConstraints;
        }

        public override bool Equals(object o)
        {
            // Equality is delegated to the IsEntityEqual extension, which GetHashCode must stay
            // consistent with.
            return this.IsEntityEqual(o);
        }

        public override string ToString()
        {
            // Without a Documento, the text is " @ " followed by FechaHora in the current
            // culture's default format; otherwise it is the document's SerieYNroInterno.
            if (Documento == null)
                return " @ " + FechaHora.ToString();
            return Documento.SerieYNroInterno;
        }
    }
}

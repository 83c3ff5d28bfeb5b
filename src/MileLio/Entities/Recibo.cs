/*
 * Models a receipt document that records its own edits for change tracking. Each scalar setter
 * stores the old value in ChangeTracker and raises PropertyChanged, and each reference or
 * collection setter goes through a private Fixup method. Those Fixup methods keep both sides of a
 * relationship consistent: they copy the related entity's ID into the foreign-key property, add or
 * remove this receipt in the related entity's inverse collection, start tracking on newly attached
 * entities and record original values. Key setters work the other way, dropping a loaded reference
 * whose ID no longer matches, and all of this is skipped while IsDeserializing is true. Validate
 * normalizes text and throws on the first broken amount or reference rule.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using MileLio.Entities;
using MileLio.Entities.Attributes;
using MileLio.Commons;
using MileLio.Commons.Interfaces;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, which the
    /// two-way links built by the Fixup methods need, since a receipt and its Cliente, ArqueoCaja
    /// or items point back at each other; the KnownType list names the related types that may
    /// appear in the serialized graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(ArqueoCaja))]
    [KnownType(typeof(Cliente))]
    [KnownType(typeof(ReciboDocumentoPago))]
    [KnownType(typeof(Usuario))]
    [KnownType(typeof(ReciboMedioPago))]
    [KnownType(typeof(ReciboVencimientoPago))]
    [KnownType(typeof(Proveedor))]

    public class Recibo : Documento, ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        /// <summary>
        /// Keys and amounts are plain backing fields, and every write goes through the matching
        /// property so the change tracker sees it. The nullable keys use null for no relationship,
        /// while the non-nullable ones use 0, which Validate treats as unset.
        /// </summary>
        private long? _iDCliente;
        private long _iDArqueoApertura;
        private decimal _montoTotal;
        private decimal _montoPendienteAsignar;
        private decimal _importeDescuentoTotal;
        private string _observaciones;
        private long? _iDUsuarioCobrador;
        private long _iDSucursalRecibo;
        private long? _iDProveedor;
        private ArqueoCaja _arqueoApertura;
        private Cliente _cliente;
        /// <summary>
        /// Collection fields stay null until first read; the getters create them and attach the
        /// Fixup handler, so code in this class should read the properties rather than these
        /// fields.
        /// </summary>
        private TrackableCollection<ReciboDocumentoPago> _documentosPagos;
        private Usuario _usuarioCobrador;
        private TrackableCollection<ReciboMedioPago> _mediosPago;
        private TrackableCollection<ReciboVencimientoPago> _vencimientosPagos;
        private Proveedor _proveedor;
        private bool _activeForReplication = true;

        /// <summary>
        /// The field already starts true, so this assignment meets an equal value and the setter
        /// records no original value and raises no event.
        /// </summary>
        public Recibo()
        {
            this.ActiveForReplication = true;
        }

        /// <summary>
        /// Runs the base checks first, then trims Observaciones, then throws
        /// InvalidPropertyValueException on the first rule that fails, so later rules only see data
        /// that passed earlier ones. A reference counts as present if either its key is non-zero or
        /// its navigation object is set, which lets related entities whose ID is still 0 pass.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            // Trimming happens before any rule can throw, so even a failed validation leaves
            // Observaciones normalized, with null turned into an empty string per TrimOrEmpty.
            this.Observaciones = StringUtils.TrimOrEmpty(this.Observaciones);

            // Currency counts as set when IDMoneda is non-zero or Moneda is loaded.
            if ((this.IDMoneda == 0) && (this.Moneda == null))
            {
                throw new InvalidPropertyValueException(this, "Moneda");
            }

            // At least one party is required: the receipt passes with a Proveedor, a Cliente or
            // both, and fails only when both keys are null or 0 and both references are null.
            if (((this.IDProveedor ?? 0) == 0) && (this.Proveedor == null) && ((this.IDCliente ?? 0) == 0) && (this.Cliente == null))
            {
                throw new InvalidPropertyValueException(this, "Cliente", "Proveedor o Cliente != NUll");
            }

            if ((this.IDArqueoApertura == 0) && (this.ArqueoApertura == null))
            {
                throw new InvalidPropertyValueException(this, "ArqueoApertura");
            }

            // Only negative values are rejected here, so a MontoTotal or MontoPendienteAsignar of
            // exactly 0 passes.
            if (this.MontoTotal < 0)
            {
                throw new InvalidPropertyValueException(this, "MontoTotal", this.MontoTotal, "> 0");
            }

            if (this.MontoPendienteAsignar < 0)
            {
                throw new InvalidPropertyValueException(this, "MontoPendienteAsignar", this.MontoPendienteAsignar, "> 0 ");
            }

            // Assigned payments plus the unassigned remainder may not exceed the total. Example:
            // MontoTotal 100 with DocumentosPagos summing 70 allows MontoPendienteAsignar up to
            // 30; a remainder of 40 gives 110 > 100 and throws. With no documents the sum is 0, so
            // the rule reduces to remainder <= total.
            if ((this.MontoPendienteAsignar + (this.DocumentosPagos.Sum(x => x.MontoPago))) > this.MontoTotal)
            {
                throw new InvalidPropertyValueException(this, "MontoPendienteAsignar", this.MontoPendienteAsignar, "<=" + this.MontoTotal.ToString());
            }

            // The discount may equal the total but not exceed it; no lower bound is checked for
            // it.
            if (this.ImporteDescuentoTotal > this.MontoTotal)
            {
                throw new InvalidPropertyValueException(this, "ImporteDescuentoTotal", this.ImporteDescuentoTotal, "<=" + this.MontoTotal.ToString());
            }

            // A zero branch ID is filled from the Sucursal reference via IDsHelper.ReferenceID.
            // The next check repeats the same lookup, so the two can only differ when a non-zero
            // value was already stored.
            if (this.IDSucursalRecibo == 0)
                this.IDSucursalRecibo = IDsHelper.ReferenceID<Recibo, Sucursal>(this, x => x.Sucursal);

            // A stored IDSucursalRecibo that disagrees with the document's Sucursal is reported as
            // ErrorDeProgramacionException rather than as a property validation failure.
            if (this.IDSucursalRecibo != IDsHelper.ReferenceID<Recibo, Sucursal>(this, x => x.Sucursal))
                    throw new ErrorDeProgramacionException("El IDSucursalRecibo es distinto a la Sucursal real del Documento");
        }

        /// <summary>
        /// Lines are counted from DocumentosPagos only; reading it creates an empty collection when
        /// none exists, so a new receipt reports 0.
        /// </summary>
        public override int CantLineas { get { return this.DocumentosPagos.Count(); } }

        /// <summary>
        /// Signed total: when TipoDocumento.EsDevolucion is true the sign flips, so MontoTotal 250
        /// yields -250, otherwise 250. It reads TipoDocumento directly, so TipoDocumento must be
        /// set.
        /// </summary>
        public decimal MontoTotalConSigno
        {
            get { return this.MontoTotal * (this.TipoDocumento.EsDevolucion ? -1 : 1); }
        }

        [DataMember]
        public long? IDCliente
        {
            get { return _iDCliente; }
            set
            {
                // Only a real change is recorded. Outside deserialization, a loaded Cliente whose
                // IDCliente no longer matches is dropped so key and reference cannot disagree,
                // while a Cliente already matching the new value is kept.
                if (_iDCliente != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente);
                    if (!IsDeserializing)
                    {
                        if (this.Cliente != null && this.Cliente.IDCliente != value)
                        {
                            // Clearing Cliente runs FixupCliente, which writes IDCliente = null
                            // through this same setter before the outer assignment below stores
                            // the new value. Example: with Cliente 5 loaded, setting 7 nulls
                            // Cliente, briefly sets the key to null, then ends at 7.
                            this.Cliente = null;
                        }
                    }
                    _iDCliente = value;
                    OnPropertyChanged("IDCliente");
                }
            }
        }

        /// <summary>
        /// Same key-versus-reference rule as IDCliente. Here clearing ArqueoApertura does not
        /// re-enter this setter, because FixupArqueoApertura leaves the key unchanged when the
        /// reference becomes null.
        /// </summary>
        [DataMember]
        public long IDArqueoApertura
        {
            get { return _iDArqueoApertura; }
            set
            {
                if (_iDArqueoApertura != value)
                {
                    ChangeTracker.RecordOriginalValue("IDArqueoApertura", _iDArqueoApertura);
                    if (!IsDeserializing)
                    {
                        if (this.ArqueoApertura != null && this.ArqueoApertura.IDArqueoCaja != value)
                        {
                            this.ArqueoApertura = null;
                        }
                    }
                    _iDArqueoApertura = value;
                    OnPropertyChanged("IDArqueoApertura");
                }
            }
        }

        /// <summary>
        /// Scalar setters share one pattern: skip equal values, record the old value under the
        /// property name, store, then notify. Range rules for the amounts live in Validate, not
        /// here, so any value is accepted at assignment time.
        /// </summary>
        [DataMember]
        public decimal MontoTotal
        {
            get { return _montoTotal; }
            set
            {
                if (_montoTotal != value)
                {
                    ChangeTracker.RecordOriginalValue("MontoTotal", _montoTotal);
                    _montoTotal = value;
                    OnPropertyChanged("MontoTotal");
                }
            }
        }

        [DataMember]
        public decimal MontoPendienteAsignar
        {
            get { return _montoPendienteAsignar; }
            set
            {
                if (_montoPendienteAsignar != value)
                {
                    ChangeTracker.RecordOriginalValue("MontoPendienteAsignar", _montoPendienteAsignar);
                    _montoPendienteAsignar = value;
                    OnPropertyChanged("MontoPendienteAsignar");
                }
            }
        }

        [DataMember]
        public decimal ImporteDescuentoTotal
        {
            get { return _importeDescuentoTotal; }
            set
            {
                if (_importeDescuentoTotal != value)
                {
                    ChangeTracker.RecordOriginalValue("ImporteDescuentoTotal", _importeDescuentoTotal);
                    _importeDescuentoTotal = value;
                    OnPropertyChanged("ImporteDescuentoTotal");
                }
            }
        }

        [DataMember]
        public string Observaciones
        {
            get { return _observaciones; }
            set
            {
                if (_observaciones != value)
                {
                    ChangeTracker.RecordOriginalValue("Observaciones", _observaciones);
                    _observaciones = value;
                    OnPropertyChanged("Observaciones");
                }
            }
        }

        /// <summary>
        /// Like IDCliente: a mismatching UsuarioCobrador is dropped, and FixupUsuarioCobrador then
        /// writes null through this setter before the new value is stored.
        /// </summary>
        [DataMember]
        public long? IDUsuarioCobrador
        {
            get { return _iDUsuarioCobrador; }
            set
            {
                if (_iDUsuarioCobrador != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuarioCobrador", _iDUsuarioCobrador);
                    if (!IsDeserializing)
                    {
                        if (this.UsuarioCobrador != null && this.UsuarioCobrador.IDUsuario != value)
                        {
                            this.UsuarioCobrador = null;
                        }
                    }
                    _iDUsuarioCobrador = value;
                    OnPropertyChanged("IDUsuarioCobrador");
                }
            }
        }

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

        /// <summary>
        /// Validate fills this from the Sucursal reference when it is still 0 and throws on any
        /// other mismatch.
        /// </summary>
        [DataMember]
        public long IDSucursalRecibo
        {
            get { return _iDSucursalRecibo; }
            set
            {
                if (_iDSucursalRecibo != value)
                {
                    ChangeTracker.RecordOriginalValue("IDSucursalRecibo", _iDSucursalRecibo);
                    _iDSucursalRecibo = value;
                    OnPropertyChanged("IDSucursalRecibo");
                }
            }
        }

        /// <summary>
        /// Same pattern as IDCliente; a loaded Proveedor whose IDProveedor differs from the new
        /// value is dropped.
        /// </summary>
        [DataMember]
        public long? IDProveedor
        {
            get { return _iDProveedor; }
            set
            {
                if (_iDProveedor != value)
                {
                    ChangeTracker.RecordOriginalValue("IDProveedor", _iDProveedor);
                    if (!IsDeserializing)
                    {
                        if (this.Proveedor != null && this.Proveedor.IDProveedor != value)
                        {
                            this.Proveedor = null;
                        }
                    }
                    _iDProveedor = value;
                    OnPropertyChanged("IDProveedor");
                }
            }
        }

        /// <summary>
        /// Reference setters compare by identity, not Equals. With ManualPropertySet on, only the
        /// field is stored: no fixup, no inverse-collection update and no navigation notification.
        /// Otherwise the previous value is captured so the fixup can detach this receipt from it
        /// and record it as original.
        /// </summary>
        [DataMember]
        public ArqueoCaja ArqueoApertura
        {
            get { return _arqueoApertura; }
            set
            {
                if (!ReferenceEquals(_arqueoApertura, value))
                {
                    ArqueoCaja previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _arqueoApertura;
                    }
                    _arqueoApertura = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupArqueoApertura(previousValue);
                        OnNavigationPropertyChanged("ArqueoApertura");
                    }
                }
            }
        }

        /// <summary>
        /// Assigning a Cliente moves this receipt from the old Cliente's Recibos to the new one's
        /// and copies its IDCliente; assigning null also nulls IDCliente.
        /// </summary>
        [DataMember]
        public Cliente Cliente
        {
            get { return _cliente; }
            set
            {
                if (!ReferenceEquals(_cliente, value))
                {
                    Cliente previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _cliente;
                    }
                    _cliente = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCliente(previousValue);
                        OnNavigationPropertyChanged("Cliente");
                    }
                }
            }
        }

        /// <summary>
        /// Replacing the collection throws while tracking is enabled unless the tracker is setting
        /// it manually, so normal code adds and removes items in place and FixupDocumentosPagos
        /// sees each change.
        /// </summary>
        [DataMember]
        public TrackableCollection<ReciboDocumentoPago> DocumentosPagos
        {
            get
            {
                if (_documentosPagos == null)
                {
                    _documentosPagos = new TrackableCollection<ReciboDocumentoPago>();
                    _documentosPagos.CollectionChanged += FixupDocumentosPagos;
                }
                return _documentosPagos;
            }
            // Only the CollectionChanged handler moves from the old collection to the new one;
            // items already inside the new collection get no back-reference or tracking fixup
            // here.
            set
            {
                if (!ReferenceEquals(_documentosPagos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_documentosPagos != null)
                    {
                        _documentosPagos.CollectionChanged -= FixupDocumentosPagos;
                    }
                    _documentosPagos = value;
                    if (_documentosPagos != null)
                    {
                        _documentosPagos.CollectionChanged += FixupDocumentosPagos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("DocumentosPagos");
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as Cliente, but FixupUsuarioCobrador touches no collection on the Usuario;
        /// only IDUsuarioCobrador and the tracking state are updated.
        /// </summary>
        [DataMember]
        public Usuario UsuarioCobrador
        {
            get { return _usuarioCobrador; }
            set
            {
                if (!ReferenceEquals(_usuarioCobrador, value))
                {
                    Usuario previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _usuarioCobrador;
                    }
                    _usuarioCobrador = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuarioCobrador(previousValue);
                        OnNavigationPropertyChanged("UsuarioCobrador");
                    }
                }
            }
        }

        /// <summary>
        /// Besides moving the CollectionChanged handler, replacement moves cascade-delete wiring:
        /// each item of the old collection stops listening to this receipt's ObjectStateChanging
        /// and each item of the new one starts, matching what FixupMediosPago does for single adds
        /// and removes.
        /// </summary>
        [DataMember]
        public TrackableCollection<ReciboMedioPago> MediosPago
        {
            get
            {
                if (_mediosPago == null)
                {
                    _mediosPago = new TrackableCollection<ReciboMedioPago>();
                    _mediosPago.CollectionChanged += FixupMediosPago;
                }
                return _mediosPago;
            }
            set
            {
                if (!ReferenceEquals(_mediosPago, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The old items must be unsubscribed before the field is overwritten, because
                    // afterwards this object no longer holds the old collection to walk.
                    if (_mediosPago != null)
                    {
                        _mediosPago.CollectionChanged -= FixupMediosPago;
                        foreach (ReciboMedioPago item in _mediosPago)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _mediosPago = value;
                    if (_mediosPago != null)
                    {
                        _mediosPago.CollectionChanged += FixupMediosPago;
                        foreach (ReciboMedioPago item in _mediosPago)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("MediosPago");
                    }
                }
            }
        }

        /// <summary>
        /// Same wiring as MediosPago, applied to ReciboVencimientoPago items and
        /// FixupVencimientosPagos.
        /// </summary>
        [DataMember]
        public TrackableCollection<ReciboVencimientoPago> VencimientosPagos
        {
            get
            {
                if (_vencimientosPagos == null)
                {
                    _vencimientosPagos = new TrackableCollection<ReciboVencimientoPago>();
                    _vencimientosPagos.CollectionChanged += FixupVencimientosPagos;
                }
                return _vencimientosPagos;
            }
            set
            {
                if (!ReferenceEquals(_vencimientosPagos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_vencimientosPagos != null)
                    {
                        _vencimientosPagos.CollectionChanged -= FixupVencimientosPagos;
                        foreach (ReciboVencimientoPago item in _vencimientosPagos)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _vencimientosPagos = value;
                    if (_vencimientosPagos != null)
                    {
                        _vencimientosPagos.CollectionChanged += FixupVencimientosPagos;
                        foreach (ReciboVencimientoPago item in _vencimientosPagos)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        OnNavigationPropertyChanged("VencimientosPagos");
                    }
                }
            }
        }

        /// <summary>
        /// Same as Cliente, with the inverse collection named RECIBO on Proveedor and IDProveedor
        /// as the key.
        /// </summary>
        [DataMember]
        public Proveedor Proveedor
        {
            get { return _proveedor; }
            set
            {
                if (!ReferenceEquals(_proveedor, value))
                {
                    Proveedor previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _proveedor;
                    }
                    _proveedor = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupProveedor(previousValue);
                        OnNavigationPropertyChanged("Proveedor");
                    }
                }
            }
        }

        /// <summary>
        /// Detaches every relationship after the base class clears its own. References are set
        /// through the properties so each fixup updates the other side, and collections are emptied
        /// with Clear rather than replaced, since replacing them throws while tracking is enabled.
        /// </summary>
        protected override void ClearNavigationProperties()
        {
            base.ClearNavigationProperties();
            this.ArqueoApertura = null;
            this.Cliente = null;
            this.DocumentosPagos.Clear();
            this.UsuarioCobrador = null;
            this.MediosPago.Clear();
            this.VencimientosPagos.Clear();
            this.Proveedor = null;
        }

        /// <summary>
        /// Keeps the ArqueoCaja side and the key in step with ArqueoApertura. The Contains checks
        /// before Remove and Add leave an already-updated Recibos untouched and prevent duplicate
        /// entries. When the reference becomes null, IDArqueoApertura keeps its last value.
        /// </summary>
        private void FixupArqueoApertura(ArqueoCaja previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.Recibos.Contains(this))
            {
                previousValue.Recibos.Remove(this);
            }

            if (this.ArqueoApertura != null)
            {
                if (!this.ArqueoApertura.Recibos.Contains(this))
                {
                    this.ArqueoApertura.Recibos.Add(this);
                }
                this.IDArqueoApertura = this.ArqueoApertura.IDArqueoCaja;
            }

            // If the reference returns to the value stored as original, the entry is removed so
            // the property no longer counts as changed; otherwise the previous value is recorded.
            // Example: A to B records A; later B back to A finds original A equal to the current A
            // and removes the entry.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ArqueoApertura")
                    && (ChangeTracker.OriginalValues["ArqueoApertura"] == this.ArqueoApertura))
                {
                    ChangeTracker.OriginalValues.Remove("ArqueoApertura");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ArqueoApertura", previousValue);
                }
                // A newly attached entity that is not tracking yet is started, so its own later
                // edits are recorded as well.
                if (this.ArqueoApertura != null && !this.ArqueoApertura.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.ArqueoApertura.StartTracking();
                }
            }
        }

        /// <summary>
        /// skipKeys lets a caller detach the Cliente while keeping IDCliente; the only call in this
        /// class passes just previousValue, so clearing Cliente also nulls the key.
        /// </summary>
        private void FixupCliente(Cliente previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.Recibos.Contains(this))
            {
                previousValue.Recibos.Remove(this);
            }

            if (this.Cliente != null)
            {
                if (!this.Cliente.Recibos.Contains(this))
                {
                    this.Cliente.Recibos.Add(this);
                }
                // The key written here matches the reference's own ID, so the IDCliente setter
                // keeps Cliente in place instead of clearing it.
                this.IDCliente = this.Cliente.IDCliente;
            }
            else if (!skipKeys)
            {
                this.IDCliente = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Cliente")
                    && (ChangeTracker.OriginalValues["Cliente"] == this.Cliente))
                {
                    ChangeTracker.OriginalValues.Remove("Cliente");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Cliente", previousValue);
                }
                if (this.Cliente != null && !this.Cliente.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Cliente.StartTracking();
                }
            }
        }

        /// <summary>
        /// Unlike the Cliente and Proveedor fixups, it updates no collection on the Usuario; it
        /// only syncs IDUsuarioCobrador and the original-value and tracking state.
        /// </summary>
        private void FixupUsuarioCobrador(Usuario previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (this.UsuarioCobrador != null)
            {
                this.IDUsuarioCobrador = this.UsuarioCobrador.IDUsuario;
            }
            else if (!skipKeys)
            {
                this.IDUsuarioCobrador = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioCobrador")
                    && (ChangeTracker.OriginalValues["UsuarioCobrador"] == this.UsuarioCobrador))
                {
                    ChangeTracker.OriginalValues.Remove("UsuarioCobrador");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UsuarioCobrador", previousValue);
                }
                if (this.UsuarioCobrador != null && !this.UsuarioCobrador.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.UsuarioCobrador.StartTracking();
                }
            }
        }

        /// <summary>
        /// Mirrors FixupCliente, using Proveedor.RECIBO as the inverse collection and IDProveedor
        /// as the key.
        /// </summary>
        private void FixupProveedor(Proveedor previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.RECIBO.Contains(this))
            {
                previousValue.RECIBO.Remove(this);
            }

            if (this.Proveedor != null)
            {
                if (!this.Proveedor.RECIBO.Contains(this))
                {
                    this.Proveedor.RECIBO.Add(this);
                }
                this.IDProveedor = this.Proveedor.IDProveedor;
            }
            else if (!skipKeys)
            {
                this.IDProveedor = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Proveedor")
                    && (ChangeTracker.OriginalValues["Proveedor"] == this.Proveedor))
                {
                    ChangeTracker.OriginalValues.Remove("Proveedor");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Proveedor", previousValue);
                }
                if (this.Proveedor != null && !this.Proveedor.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Proveedor.StartTracking();
                }
            }
        }

        /// <summary>
        /// Runs on each CollectionChanged of DocumentosPagos. New items get their Recibo pointed at
        /// this receipt and, when tracking is on, start tracking and are logged as additions;
        /// removed items are logged as removals.
        /// </summary>
        private void FixupDocumentosPagos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (ReciboDocumentoPago item in e.NewItems)
                {
                    item.Recibo = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("DocumentosPagos", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (ReciboDocumentoPago item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item
                    // already moved to another Recibo keeps its new owner.
                    if (ReferenceEquals(item.Recibo, this))
                    {
                        item.Recibo = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DocumentosPagos", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same as FixupDocumentosPagos, plus each added item's HandleCascadeDelete is subscribed
        /// to this receipt's ObjectStateChanging and each removed item's is unsubscribed, whether
        /// or not tracking is enabled.
        /// </summary>
        private void FixupMediosPago(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (ReciboMedioPago item in e.NewItems)
                {
                    item.Recibo = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MediosPago", item);
                    }
                    // This per-item subscription lets a state change of this receipt reach the
                    // HandleCascadeDelete of each item added through this handler.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (ReciboMedioPago item in e.OldItems)
                {
                    if (ReferenceEquals(item.Recibo, this))
                    {
                        item.Recibo = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MediosPago", item);
                    }
                    // Unsubscribing on removal stops a detached item from reacting to later state
                    // changes of this receipt.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        /// <summary>
        /// Identical in flow to FixupMediosPago, applied to VencimientosPagos and
        /// ReciboVencimientoPago items.
        /// </summary>
        private void FixupVencimientosPagos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (ReciboVencimientoPago item in e.NewItems)
                {
                    item.Recibo = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("VencimientosPagos", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (ReciboVencimientoPago item in e.OldItems)
                {
                    if (ReferenceEquals(item.Recibo, this))
                    {
                        item.Recibo = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("VencimientosPagos", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        /// <summary>
        /// Once ID is positive the hash is the ID cast to int, so ID 42 hashes to 42; for an ID of
        /// 0 or less it falls back to base.GetHashCode().
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
            {
                return (int)this.ID;
            }
            return base.GetHashCode();
        }
    }
}

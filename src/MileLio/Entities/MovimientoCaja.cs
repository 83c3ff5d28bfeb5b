/*
 * Defines a cash movement entity that can be serialized with data contracts, tracks its own
 * changes, and keeps its foreign-key IDs, its navigation references and the inverse collections on
 * related entities in step. Setting a scalar records its original value and marks the entity
 * Modified through OnPropertyChanged. Setting a foreign key drops a loaded navigation whose key no
 * longer matches. Setting a navigation runs a matching Fixup method that moves this entity between
 * the related entities' collections, copies the key back, and records the original reference on
 * the ChangeTracker. While deserializing, all of this syncing is suspended, and change tracking is
 * switched on once deserialization ends. Validate, Clone, MontoConSigno and the equality members
 * sit on top of that state.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so the cycles
    /// created by the fixups (this movement in Caja.MovimientosCaja and Caja back on this movement)
    /// can be serialized. The KnownType list names every type reachable through the navigation
    /// properties.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof (Caja))]
    [KnownType(typeof (Documento))]
    [KnownType(typeof (Moneda))]
    [KnownType(typeof (TipoMovimientoCaja))]
    [KnownType(typeof (TipoMedioPago))]
    [KnownType(typeof (ArqueoCaja))]
    [KnownType(typeof (PlanPagos))]
    [KnownType(typeof (TipoDocumento))]
    [KnownType(typeof (FacturaMedioPago))]
    [KnownType(typeof (ChequeRecibido))]
    public class MovimientoCaja : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {

        #region Primitive Properties

        /// <summary>
        /// Read-only alias for the key, used by the generic entity code and by GetHashCode below;
        /// it reads the same field as IDMovimientoCaja.
        /// </summary>
        [DataMember]
        public long ID
        {
            get { return _iDMovimientoCaja; }
        }
        /// <summary>
        /// Both the static and the instance variant return the key property's name, so code can get
        /// it with or without an instance.
        /// </summary>
        [DataMember]
        public static string StaticIDPropertyName { get { return "IDMovimientoCaja"; } }
        [DataMember]
        public string IDPropertyName { get { return "IDMovimientoCaja"; } }

        /// <summary>
        /// Reports a single-column key, IDMovimientoCaja.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
        [DataMember]
        public bool HasOnePropertyID { get { return true; } }

        /// <summary>
        /// Primary key. Unlike the other scalars, it records no original value, because a tracked
        /// entity may not change its key at all.
        /// </summary>
        [DataMember]
        public long IDMovimientoCaja
        {
            get { return _iDMovimientoCaja; }
            set
            {
                if (_iDMovimientoCaja != value)
                {
                    // A key change is allowed only when tracking is off or the entity is still
                    // Added, for example when a new row gets its generated ID. A tracked Unchanged
                    // or Modified entity throws instead of silently changing identity.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IDMovimientoCaja' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iDMovimientoCaja = value;
                    OnPropertyChanged("IDMovimientoCaja");
                }
            }
        }
        private long _iDMovimientoCaja;

        /// <summary>
        /// Every scalar setter here follows the same order: it skips equal values, so no spurious
        /// Modified state arises, then calls RecordOriginalValue with the old value before
        /// assigning, then calls OnPropertyChanged. Validate replaces a null Descripcion with an
        /// empty string and also normalizes it through TrimOrEmpty.
        /// </summary>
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
        private string _descripcion;

        /// <summary>
        /// The movement's own timestamp, kept apart from the FechaCreacion and FechaModificacion
        /// audit fields.
        /// </summary>
        [DataMember]
        public DateTime FechaHora
        {
            get { return _fechaHora; }
            set
            {
                if (_fechaHora != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaHora", _fechaHora);
                    _fechaHora = value;
                    OnPropertyChanged("FechaHora");
                }
            }
        }
        private DateTime _fechaHora;

        /// <summary>
        /// Stored unsigned in every case. MontoConSigno applies the sign taken from
        /// TipoMovimientoCaja.Signo.
        /// </summary>
        [DataMember]
        public decimal Monto
        {
            get { return _monto; }
            set
            {
                if (_monto != value)
                {
                    ChangeTracker.RecordOriginalValue("Monto", _monto);
                    _monto = value;
                    OnPropertyChanged("Monto");
                }
            }
        }
        private decimal _monto;

        /// <summary>
        /// Foreign-key setters also keep the navigation consistent. If a loaded Caja has a
        /// different key, the navigation is set to null before the new key is stored.
        /// </summary>
        [DataMember]
        public long IDCaja
        {
            get { return _iDCaja; }
            set
            {
                if (_iDCaja != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCaja", _iDCaja);
                    // During deserialization keys and navigations arrive in no fixed order, so a
                    // loaded navigation must not be dropped just because its key has not been
                    // assigned yet.
                    if (!IsDeserializing)
                    {
                        // Example: Caja is loaded with IDCaja 4 and IDCaja is set to 9. Caja
                        // becomes null, which runs FixupCaja and removes this movement from the
                        // old Caja.MovimientosCaja. Because the key is not nullable, FixupCaja
                        // leaves _iDCaja at 4, and the next line then stores 9.
                        if (Caja != null && Caja.IDCaja != value)
                        {
                            Caja = null;
                        }
                    }
                    _iDCaja = value;
                    OnPropertyChanged("IDCaja");
                }
            }
        }
        private long _iDCaja;

        /// <summary>
        /// Same key-versus-navigation rule as IDCaja, checked against
        /// TipoMovimientoCaja.IDTipoMovimientoCaja.
        /// </summary>
        [DataMember]
        public long IDTipoMovimientoCaja
        {
            get { return _iDTipoMovimientoCaja; }
            set
            {
                if (_iDTipoMovimientoCaja != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoMovimientoCaja", _iDTipoMovimientoCaja);
                    if (!IsDeserializing)
                    {
                        if (TipoMovimientoCaja != null && TipoMovimientoCaja.IDTipoMovimientoCaja != value)
                        {
                            TipoMovimientoCaja = null;
                        }
                    }
                    _iDTipoMovimientoCaja = value;
                    OnPropertyChanged("IDTipoMovimientoCaja");
                }
            }
        }
        private long _iDTipoMovimientoCaja;

        /// <summary>
        /// Same rule against TipoMedioPago.IDTipoMedioPago. FixupTipoMedioPago only syncs this key
        /// back and touches no collection on TipoMedioPago.
        /// </summary>
        [DataMember]
        public long IDTipoMedioPago
        {
            get { return _iDTipoMedioPago; }
            set
            {
                if (_iDTipoMedioPago != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoMedioPago", _iDTipoMedioPago);
                    if (!IsDeserializing)
                    {
                        if (TipoMedioPago != null && TipoMedioPago.IDTipoMedioPago != value)
                        {
                            TipoMedioPago = null;
                        }
                    }
                    _iDTipoMedioPago = value;
                    OnPropertyChanged("IDTipoMedioPago");
                }
            }
        }
        private long _iDTipoMedioPago;

        /// <summary>
        /// Same rule against Moneda.IDMoneda. Validate needs either this key to be non-zero or
        /// Moneda to be set.
        /// </summary>
        [DataMember]
        public long IDMoneda
        {
            get { return _iDMoneda; }
            set
            {
                if (_iDMoneda != value)
                {
                    ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
                    if (!IsDeserializing)
                    {
                        if (Moneda != null && Moneda.IDMoneda != value)
                        {
                            Moneda = null;
                        }
                    }
                    _iDMoneda = value;
                    OnPropertyChanged("IDMoneda");
                }
            }
        }
        private long _iDMoneda;

        /// <summary>
        /// Nullable key, so clearing the navigation re-enters this setter. Example: IDDocumento is
        /// 5 with Documento 5 loaded, and it is set to 7. Documento = null runs FixupDocumento,
        /// which sets IDDocumento to null through this setter. Control then returns here and 7 is
        /// stored, so 7 is the final value.
        /// </summary>
        [DataMember]
        public long? IDDocumento
        {
            get { return _iDDocumento; }
            set
            {
                if (_iDDocumento != value)
                {
                    ChangeTracker.RecordOriginalValue("IDDocumento", _iDDocumento);
                    if (!IsDeserializing)
                    {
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
        /// <summary>
        /// Backing field for IDDocumento; null means the movement has no Documento.
        /// </summary>
        private Nullable<long> _iDDocumento;

        /// <summary>
        /// Audit fields, part of the ISTAuditableEntity contract. They are ordinary tracked scalars
        /// with no checks inside this class.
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

        /// <summary>
        /// Nullable because a row that has never been modified has no modifying user.
        /// FechaModificacion below follows the same rule.
        /// </summary>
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
        private Nullable<DateTime> _fechaModificacion;

        /// <summary>
        /// Dato1 to Dato3 are free nullable doubles and Dato4 to Dato6 are free strings. All six
        /// are plain tracked scalars that nothing in this class reads, and Clone copies all of
        /// them.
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
        /// The != test compares array references, not contents. Assigning a new array with the same
        /// bytes therefore still records an original value and marks the entity Modified.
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

        /// <summary>
        /// Plain tracked flag; no logic in this class reads it.
        /// </summary>
        [DataMember]
        public bool Manual
        {
            get { return _manual; }
            set
            {
                if (_manual != value)
                {
                    ChangeTracker.RecordOriginalValue("Manual", _manual);
                    _manual = value;
                    OnPropertyChanged("Manual");
                }
            }
        }
        private bool _manual;

        /// <summary>
        /// Read by Validate: a movement with Extornado set does not trigger the debugger check for
        /// a Documento without a FacturaMedioPago.
        /// </summary>
        [DataMember]
        public bool Extornado
        {
            get { return _extornado; }
            set
            {
                if (_extornado != value)
                {
                    ChangeTracker.RecordOriginalValue("Extornado", _extornado);
                    _extornado = value;
                    OnPropertyChanged("Extornado");
                }
            }
        }
        private bool _extornado;

        /// <summary>
        /// Validate rejects a Cotizacion of 0, so a new movement must get a non-zero value before
        /// validation; 0 is the default for decimal.
        /// </summary>
        [DataMember]
        public decimal Cotizacion
        {
            get { return _cotizacion; }
            set
            {
                if (_cotizacion != value)
                {
                    ChangeTracker.RecordOriginalValue("Cotizacion", _cotizacion);
                    _cotizacion = value;
                    OnPropertyChanged("Cotizacion");
                }
            }
        }
        private decimal _cotizacion;

        /// <summary>
        /// Nullable key for the ArqueoApertura navigation, compared with ArqueoCaja.IDArqueoCaja.
        /// Clearing the navigation also clears this key.
        /// </summary>
        [DataMember]
        public Nullable<long> IDArqueoApertura
        {
            get { return _iDArqueoApertura; }
            set
            {
                if (_iDArqueoApertura != value)
                {
                    ChangeTracker.RecordOriginalValue("IDArqueoApertura", _iDArqueoApertura);
                    if (!IsDeserializing)
                    {
                        if (ArqueoApertura != null && ArqueoApertura.IDArqueoCaja != value)
                        {
                            ArqueoApertura = null;
                        }
                    }
                    _iDArqueoApertura = value;
                    OnPropertyChanged("IDArqueoApertura");
                }
            }
        }
        private Nullable<long> _iDArqueoApertura;

        /// <summary>
        /// When TipoMedioPago is TarjetaCredito, Validate requires either this key to be non-zero
        /// or PlanPagos to be set.
        /// </summary>
        [DataMember]
        public Nullable<long> IDPlanPagos
        {
            get { return _iDPlanPagos; }
            set
            {
                if (_iDPlanPagos != value)
                {
                    ChangeTracker.RecordOriginalValue("IDPlanPagos", _iDPlanPagos);
                    if (!IsDeserializing)
                    {
                        if (PlanPagos != null && PlanPagos.IDPlanPagos != value)
                        {
                            PlanPagos = null;
                        }
                    }
                    _iDPlanPagos = value;
                    OnPropertyChanged("IDPlanPagos");
                }
            }
        }
        private Nullable<long> _iDPlanPagos;

        /// <summary>
        /// Key for the TipoDocVale navigation, matched against TipoDocumento.IDTipoDocumento rather
        /// than a property with the same name.
        /// </summary>
        [DataMember]
        public Nullable<long> IDTipoDocVale
        {
            get { return _iDTipoDocVale; }
            set
            {
                if (_iDTipoDocVale != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTipoDocVale", _iDTipoDocVale);
                    if (!IsDeserializing)
                    {
                        if (TipoDocVale != null && TipoDocVale.IDTipoDocumento != value)
                        {
                            TipoDocVale = null;
                        }
                    }
                    _iDTipoDocVale = value;
                    OnPropertyChanged("IDTipoDocVale");
                }
            }
        }
        private Nullable<long> _iDTipoDocVale;

        /// <summary>
        /// Plain tracked string; no logic in this class reads it.
        /// </summary>
        [DataMember]
        public string BatchID
        {
            get { return _batchID; }
            set
            {
                if (_batchID != value)
                {
                    ChangeTracker.RecordOriginalValue("BatchID", _batchID);
                    _batchID = value;
                    OnPropertyChanged("BatchID");
                }
            }
        }
        private string _batchID;

        /// <summary>
        /// Compared with FacturaMedioPago.IDFacturaMediopago, a property spelled differently from
        /// this one. Validate requires a Documento or IDDocumento whenever this key or the
        /// navigation is set.
        /// </summary>
        [DataMember]
        public Nullable<long> IDFacturaMedioPago
        {
            get { return _iDFacturaMedioPago; }
            set
            {
                if (_iDFacturaMedioPago != value)
                {
                    ChangeTracker.RecordOriginalValue("IDFacturaMedioPago", _iDFacturaMedioPago);
                    if (!IsDeserializing)
                    {
                        if (FacturaMedioPago != null && FacturaMedioPago.IDFacturaMediopago != value)
                        {
                            FacturaMedioPago = null;
                        }
                    }
                    _iDFacturaMedioPago = value;
                    OnPropertyChanged("IDFacturaMedioPago");
                }
            }
        }
        private Nullable<long> _iDFacturaMedioPago;

        /// <summary>
        /// Plain tracked string copied by Clone.
        /// </summary>
        [DataMember]
        public string NroComprobante
        {
            get { return _nroComprobante; }
            set
            {
                if (_nroComprobante != value)
                {
                    ChangeTracker.RecordOriginalValue("NroComprobante", _nroComprobante);
                    _nroComprobante = value;
                    OnPropertyChanged("NroComprobante");
                }
            }
        }
        private string _nroComprobante;
        #endregion

        #region Navigation Properties

        /// <summary>
        /// Navigation setters compare by reference, store the new value, and then, unless
        /// ManualPropertySet is on, run the Fixup to sync the inverse collection, the key and the
        /// original values before raising the notification.
        /// </summary>
        [DataMember]
        public Caja Caja
        {
            get { return _caja; }
            set
            {
                if (!ReferenceEquals(_caja, value))
                {
                    var previousValue = _caja;
                    _caja = value;
                    // With ManualPropertySet on, the reference is stored with no fixup and no
                    // notification. The caller is then responsible for keeping the key and the
                    // inverse collection consistent.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCaja(previousValue);
                        OnNavigationPropertyChanged("Caja");
                    }
                }
            }
        }
        private Caja _caja;

        /// <summary>
        /// Fixup order: removal from the previous Documento.MovimientosCaja, addition to the new
        /// one, then the IDDocumento sync.
        /// </summary>
        [DataMember]
        public Documento Documento
        {
            get { return _documento; }
            set
            {
                if (!ReferenceEquals(_documento, value))
                {
                    var previousValue = _documento;
                    _documento = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupDocumento(previousValue);
                        OnNavigationPropertyChanged("Documento");
                    }
                }
            }
        }
        private Documento _documento;

        /// <summary>
        /// FixupMoneda keeps Moneda.MovimientosCaja and IDMoneda in step.
        /// </summary>
        [DataMember]
        public Moneda Moneda
        {
            get { return _moneda; }
            set
            {
                if (!ReferenceEquals(_moneda, value))
                {
                    var previousValue = _moneda;
                    _moneda = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupMoneda(previousValue);
                        OnNavigationPropertyChanged("Moneda");
                    }
                }
            }
        }
        private Moneda _moneda;

        /// <summary>
        /// MontoConSigno reads Signo from this navigation, and Validate reads RequiereDescripcion
        /// from it, so both need it loaded.
        /// </summary>
        [DataMember]
        public TipoMovimientoCaja TipoMovimientoCaja
        {
            get { return _tipoMovimientoCaja; }
            set
            {
                if (!ReferenceEquals(_tipoMovimientoCaja, value))
                {
                    var previousValue = _tipoMovimientoCaja;
                    _tipoMovimientoCaja = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoMovimientoCaja(previousValue);
                        OnNavigationPropertyChanged("TipoMovimientoCaja");
                    }
                }
            }
        }
        private TipoMovimientoCaja _tipoMovimientoCaja;

        /// <summary>
        /// One-way navigation: FixupTipoMedioPago copies IDTipoMedioPago and tracks the original
        /// reference, but adds nothing to TipoMedioPago.
        /// </summary>
        [DataMember]
        public TipoMedioPago TipoMedioPago
        {
            get { return _tipoMedioPago; }
            set
            {
                if (!ReferenceEquals(_tipoMedioPago, value))
                {
                    var previousValue = _tipoMedioPago;
                    _tipoMedioPago = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoMedioPago(previousValue);
                        OnNavigationPropertyChanged("TipoMedioPago");
                    }
                }
            }
        }
        private TipoMedioPago _tipoMedioPago;

        /// <summary>
        /// The inverse collection here is ArqueoCaja.MovimientosApertura, not a MovimientosCaja
        /// collection.
        /// </summary>
        [DataMember]
        public ArqueoCaja ArqueoApertura
        {
            get { return _arqueoApertura; }
            set
            {
                if (!ReferenceEquals(_arqueoApertura, value))
                {
                    var previousValue = _arqueoApertura;
                    _arqueoApertura = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupArqueoApertura(previousValue);
                        OnNavigationPropertyChanged("ArqueoApertura");
                    }
                }
            }
        }
        private ArqueoCaja _arqueoApertura;

        /// <summary>
        /// Inverse collection is PlanPagos.MovimientosCaja.
        /// </summary>
        [DataMember]
        public PlanPagos PlanPagos
        {
            get { return _planPagos; }
            set
            {
                if (!ReferenceEquals(_planPagos, value))
                {
                    var previousValue = _planPagos;
                    _planPagos = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupPlanPagos(previousValue);
                        OnNavigationPropertyChanged("PlanPagos");
                    }
                }
            }
        }
        private PlanPagos _planPagos;

        /// <summary>
        /// Inverse collection is TipoDocumento.Movimiento_Caja.
        /// </summary>
        [DataMember]
        public TipoDocumento TipoDocVale
        {
            get { return _tipoDocVale; }
            set
            {
                if (!ReferenceEquals(_tipoDocVale, value))
                {
                    var previousValue = _tipoDocVale;
                    _tipoDocVale = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoDocVale(previousValue);
                        OnNavigationPropertyChanged("TipoDocVale");
                    }
                }
            }
        }
        private TipoDocumento _tipoDocVale;

        /// <summary>
        /// Inverse collection is FacturaMedioPago.MovimientoCaja.
        /// </summary>
        [DataMember]
        public FacturaMedioPago FacturaMedioPago
        {
            get { return _facturaMedioPago; }
            set
            {
                if (!ReferenceEquals(_facturaMedioPago, value))
                {
                    var previousValue = _facturaMedioPago;
                    _facturaMedioPago = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupFacturaMedioPago(previousValue);
                        OnNavigationPropertyChanged("FacturaMedioPago");
                    }
                }
            }
        }
        private FacturaMedioPago _facturaMedioPago;

        /// <summary>
        /// Created on first read with FixupCheque_Recibido attached, so adding a cheque through
        /// this property always wires its MovimientoCajaDeposito back to this movement.
        /// </summary>
        [DataMember]
        public TrackableCollection<ChequeRecibido> Cheque_Recibido
        {
            get
            {
                if (_cheque_Recibido == null)
                {
                    _cheque_Recibido = new TrackableCollection<ChequeRecibido>();
                    _cheque_Recibido.CollectionChanged += FixupCheque_Recibido;
                }
                return _cheque_Recibido;
            }
            set
            {
                if (!ReferenceEquals(_cheque_Recibido, value))
                {
                    // Replacing the whole collection while tracking is on would lose the recorded
                    // additions and removals, so it is allowed only with tracking off or inside a
                    // ManualPropertySet section.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is moved from the old collection to the new one, so the dropped
                    // collection no longer updates this entity.
                    if (_cheque_Recibido != null)
                    {
                        _cheque_Recibido.CollectionChanged -= FixupCheque_Recibido;
                    }
                    _cheque_Recibido = value;
                    if (_cheque_Recibido != null)
                    {
                        _cheque_Recibido.CollectionChanged += FixupCheque_Recibido;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("Cheque_Recibido");
                }
            }
        }
        /// <summary>
        /// Backing field for Cheque_Recibido; it stays null until the getter or setter first
        /// assigns it.
        /// </summary>
        private TrackableCollection<ChequeRecibido> _cheque_Recibido;
        #endregion

        #region ChangeTracking

        /// <summary>
        /// A scalar change moves an Unchanged entity to Modified. Added and Deleted are kept, so
        /// editing a new row does not turn it into an update, and a deleted row stays deleted.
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
        /// Navigation changes only notify. The state change comes from the key assignment inside
        /// the Fixup methods, which goes through OnPropertyChanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Implemented explicitly, so listeners subscribe through the INotifyPropertyChanged
        /// interface. Both notification methods raise the private _propertyChanged event
        /// underneath.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Created lazily by the ChangeTracker getter. Whichever instance is current is the one
        /// subscribed to HandleObjectStateChanging.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Serialized with the entity, so the state and original values travel with it. The setter
        /// moves the state-changing subscription, so only the current tracker can trigger
        /// ClearNavigationProperties.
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

        /// <summary>
        /// When the entity moves to Deleted, every navigation is cleared. This detaches it from the
        /// related entities' collections and nulls the nullable keys through the Fixup methods.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Handler for another entity's ObjectStateChanging event: when the sender moves to
        /// Deleted, this movement is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. The foreign-key
        /// setters and every Fixup read it to suspend syncing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Called by the serializer before members are filled, which turns off key and navigation
        /// syncing during population.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Sync is switched back on first, and then tracking is enabled, so every deserialized
        /// entity starts tracking changes from its received state.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each assignment goes through its setter, so with ManualPropertySet off the matching
        /// Fixup runs. The Clear call goes through the collection handler instead.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Caja = null;
            Documento = null;
            Moneda = null;
            TipoMovimientoCaja = null;
            TipoMedioPago = null;
            ArqueoApertura = null;
            PlanPagos = null;
            TipoDocVale = null;
            FacturaMedioPago = null;
            Cheque_Recibido.Clear();
        }

        /// <summary>
        /// Keeps the Caja side in step. It removes this movement from the previous Caja's list,
        /// adds it to the new one, copies IDCaja, and records the original reference. IDCaja is
        /// never cleared here because it is not nullable.
        /// </summary>
        private void FixupCaja(Caja previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // The Contains checks make this fixup idempotent, so a re-entrant call from the other
            // side of the relationship cannot add this movement twice.
            if (previousValue != null && previousValue.MovimientosCaja.Contains(this))
            {
                previousValue.MovimientosCaja.Remove(this);
            }

            if (Caja != null)
            {
                if (!Caja.MovimientosCaja.Contains(this))
                {
                    Caja.MovimientosCaja.Add(this);
                }
                // Assigning through the IDCaja setter rather than the field gives the key its
                // original-value record and Modified state. It does not loop, because the new
                // Caja's key matches and the setter leaves the navigation alone.
                if (IDCaja != Caja.IDCaja)
                {
                    IDCaja = Caja.IDCaja;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Restores the unchanged state on a revert. Example: Caja goes from A to B, so A
                // is recorded as the original. Going back from B to A finds A already stored as
                // the original, which equals the current value, so the entry is removed and no
                // change to Caja remains.
                if (ChangeTracker.OriginalValues.ContainsKey("Caja")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Caja"], Caja))
                {
                    ChangeTracker.OriginalValues.Remove("Caja");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Caja", previousValue);
                }
                // A newly attached Caja that is not tracked yet is made to track, so changes made
                // through the graph are recorded on both ends.
                if (Caja != null && !Caja.ChangeTracker.ChangeTrackingEnabled)
                {
                    Caja.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupCaja, but IDDocumento is nullable, so detaching clears it. skipKeys
        /// is a default-false parameter, and the Documento setter never passes it.
        /// </summary>
        private void FixupDocumento(Documento previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.MovimientosCaja.Contains(this))
            {
                previousValue.MovimientosCaja.Remove(this);
            }

            if (Documento != null)
            {
                if (!Documento.MovimientosCaja.Contains(this))
                {
                    Documento.MovimientosCaja.Add(this);
                }
                if (IDDocumento != Documento.IDDocumento)
                {
                    IDDocumento = Documento.IDDocumento;
                }
            }
            else if (!skipKeys)
            {
                // Clearing the nullable key makes the key match the detached state; in the
                // IDDocumento setter, the outer assignment then overwrites it with the new value.
                IDDocumento = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Documento")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Documento"], Documento))
                {
                    ChangeTracker.OriginalValues.Remove("Documento");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Documento", previousValue);
                }
                if (Documento != null && !Documento.ChangeTracker.ChangeTrackingEnabled)
                {
                    Documento.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupCaja for Moneda.MovimientosCaja and IDMoneda; since the key is not
        /// nullable, it is kept on detach.
        /// </summary>
        private void FixupMoneda(Moneda previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.MovimientosCaja.Contains(this))
            {
                previousValue.MovimientosCaja.Remove(this);
            }

            if (Moneda != null)
            {
                if (!Moneda.MovimientosCaja.Contains(this))
                {
                    Moneda.MovimientosCaja.Add(this);
                }
                if (IDMoneda != Moneda.IDMoneda)
                {
                    IDMoneda = Moneda.IDMoneda;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Moneda"], Moneda))
                {
                    ChangeTracker.OriginalValues.Remove("Moneda");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Moneda", previousValue);
                }
                if (Moneda != null && !Moneda.ChangeTracker.ChangeTrackingEnabled)
                {
                    Moneda.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps for TipoMovimientoCaja.MovimientosCaja and IDTipoMovimientoCaja; the key is
        /// kept on detach.
        /// </summary>
        private void FixupTipoMovimientoCaja(TipoMovimientoCaja previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.MovimientosCaja.Contains(this))
            {
                previousValue.MovimientosCaja.Remove(this);
            }

            if (TipoMovimientoCaja != null)
            {
                if (!TipoMovimientoCaja.MovimientosCaja.Contains(this))
                {
                    TipoMovimientoCaja.MovimientosCaja.Add(this);
                }
                if (IDTipoMovimientoCaja != TipoMovimientoCaja.IDTipoMovimientoCaja)
                {
                    IDTipoMovimientoCaja = TipoMovimientoCaja.IDTipoMovimientoCaja;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoMovimientoCaja")
                    && ReferenceEquals(ChangeTracker.OriginalValues["TipoMovimientoCaja"], TipoMovimientoCaja))
                {
                    ChangeTracker.OriginalValues.Remove("TipoMovimientoCaja");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoMovimientoCaja", previousValue);
                }
                if (TipoMovimientoCaja != null && !TipoMovimientoCaja.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoMovimientoCaja.StartTracking();
                }
            }
        }

        /// <summary>
        /// Only copies the key and tracks the original reference; there is no inverse collection to
        /// maintain. Setting TipoMedioPago to null leaves IDTipoMedioPago unchanged.
        /// </summary>
        private void FixupTipoMedioPago(TipoMedioPago previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (TipoMedioPago != null)
            {
                if (IDTipoMedioPago != TipoMedioPago.IDTipoMedioPago)
                {
                    IDTipoMedioPago = TipoMedioPago.IDTipoMedioPago;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoMedioPago")
                    && ReferenceEquals(ChangeTracker.OriginalValues["TipoMedioPago"], TipoMedioPago))
                {
                    ChangeTracker.OriginalValues.Remove("TipoMedioPago");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoMedioPago", previousValue);
                }
                if (TipoMedioPago != null && !TipoMedioPago.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoMedioPago.StartTracking();
                }
            }
        }

        /// <summary>
        /// Nullable-key fixup for ArqueoApertura. It updates the MovimientosApertura collection on
        /// the old and new ArqueoCaja and clears IDArqueoApertura when detached, unless skipKeys is
        /// true.
        /// </summary>
        private void FixupArqueoApertura(ArqueoCaja previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.MovimientosApertura.Contains(this))
            {
                previousValue.MovimientosApertura.Remove(this);
            }

            if (ArqueoApertura != null)
            {
                if (!ArqueoApertura.MovimientosApertura.Contains(this))
                {
                    ArqueoApertura.MovimientosApertura.Add(this);
                }
                if (IDArqueoApertura != ArqueoApertura.IDArqueoCaja)
                {
                    IDArqueoApertura = ArqueoApertura.IDArqueoCaja;
                }
            }
            else if (!skipKeys)
            {
                IDArqueoApertura = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ArqueoApertura")
                    && ReferenceEquals(ChangeTracker.OriginalValues["ArqueoApertura"], ArqueoApertura))
                {
                    ChangeTracker.OriginalValues.Remove("ArqueoApertura");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ArqueoApertura", previousValue);
                }
                if (ArqueoApertura != null && !ArqueoApertura.ChangeTracker.ChangeTrackingEnabled)
                {
                    ArqueoApertura.StartTracking();
                }
            }
        }

        /// <summary>
        /// Nullable-key fixup for PlanPagos. Detaching clears IDPlanPagos, which can make Validate
        /// fail for a TarjetaCredito movement.
        /// </summary>
        private void FixupPlanPagos(PlanPagos previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.MovimientosCaja.Contains(this))
            {
                previousValue.MovimientosCaja.Remove(this);
            }

            if (PlanPagos != null)
            {
                if (!PlanPagos.MovimientosCaja.Contains(this))
                {
                    PlanPagos.MovimientosCaja.Add(this);
                }
                if (IDPlanPagos != PlanPagos.IDPlanPagos)
                {
                    IDPlanPagos = PlanPagos.IDPlanPagos;
                }
            }
            else if (!skipKeys)
            {
                IDPlanPagos = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("PlanPagos")
                    && ReferenceEquals(ChangeTracker.OriginalValues["PlanPagos"], PlanPagos))
                {
                    ChangeTracker.OriginalValues.Remove("PlanPagos");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("PlanPagos", previousValue);
                }
                if (PlanPagos != null && !PlanPagos.ChangeTracker.ChangeTrackingEnabled)
                {
                    PlanPagos.StartTracking();
                }
            }
        }

        /// <summary>
        /// Nullable-key fixup for TipoDocVale, kept in step with TipoDocumento.Movimiento_Caja and
        /// IDTipoDocumento.
        /// </summary>
        private void FixupTipoDocVale(TipoDocumento previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.Movimiento_Caja.Contains(this))
            {
                previousValue.Movimiento_Caja.Remove(this);
            }

            if (TipoDocVale != null)
            {
                if (!TipoDocVale.Movimiento_Caja.Contains(this))
                {
                    TipoDocVale.Movimiento_Caja.Add(this);
                }
                if (IDTipoDocVale != TipoDocVale.IDTipoDocumento)
                {
                    IDTipoDocVale = TipoDocVale.IDTipoDocumento;
                }
            }
            else if (!skipKeys)
            {
                IDTipoDocVale = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoDocVale")
                    && ReferenceEquals(ChangeTracker.OriginalValues["TipoDocVale"], TipoDocVale))
                {
                    ChangeTracker.OriginalValues.Remove("TipoDocVale");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoDocVale", previousValue);
                }
                if (TipoDocVale != null && !TipoDocVale.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoDocVale.StartTracking();
                }
            }
        }

        /// <summary>
        /// Nullable-key fixup for FacturaMedioPago, kept in step with
        /// FacturaMedioPago.MovimientoCaja and IDFacturaMediopago.
        /// </summary>
        private void FixupFacturaMedioPago(FacturaMedioPago previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.MovimientoCaja.Contains(this))
            {
                previousValue.MovimientoCaja.Remove(this);
            }

            if (FacturaMedioPago != null)
            {
                if (!FacturaMedioPago.MovimientoCaja.Contains(this))
                {
                    FacturaMedioPago.MovimientoCaja.Add(this);
                }
                if (IDFacturaMedioPago != FacturaMedioPago.IDFacturaMediopago)
                {
                    IDFacturaMedioPago = FacturaMedioPago.IDFacturaMediopago;
                }
            }
            else if (!skipKeys)
            {
                IDFacturaMedioPago = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("FacturaMedioPago")
                    && ReferenceEquals(ChangeTracker.OriginalValues["FacturaMedioPago"], FacturaMedioPago))
                {
                    ChangeTracker.OriginalValues.Remove("FacturaMedioPago");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FacturaMedioPago", previousValue);
                }
                if (FacturaMedioPago != null && !FacturaMedioPago.ChangeTracker.ChangeTrackingEnabled)
                {
                    FacturaMedioPago.StartTracking();
                }
            }
        }

        /// <summary>
        /// Collection handler for Cheque_Recibido. It sets or clears each cheque's
        /// MovimientoCajaDeposito back-reference and records the additions and removals on this
        /// entity's tracker.
        /// </summary>
        private void FixupCheque_Recibido(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (ChequeRecibido item in e.NewItems)
                {
                    // Setting the cheque's back-reference is what links it to this movement, and
                    // it may in turn run the cheque's own fixups.
                    item.MovimientoCajaDeposito = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // An added cheque starts tracking before the addition is recorded, so
                        // later edits to the cheque are tracked too.
                        ChangeTracker.RecordAdditionToCollectionProperties("Cheque_Recibido", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (ChequeRecibido item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. A cheque already
                    // moved to another movement keeps its new deposit movement.
                    if (ReferenceEquals(item.MovimientoCajaDeposito, this))
                    {
                        item.MovimientoCajaDeposito = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Cheque_Recibido", item);
                    }
                }
            }
        }

        #endregion

        #region Extension Methods

        /// <summary>
        /// A saved entity hashes by its key (ID 42 gives 42). An entity with no positive ID falls
        /// back to the object hash, so its hash changes once it gets an ID; an unsaved instance
        /// should not sit in a hashed collection across a save.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
                return (int) this.ID;

            return base.GetHashCode();
        }

        /// <summary>
        /// Checks a movement before it is persisted and throws on the first broken rule. It also
        /// normalizes Descripcion, which can itself record a change: a null Descripcion becomes "",
        /// which differs from null and so marks an Unchanged entity Modified.
        /// </summary>
        public void Validate()
        {
            Descripcion = Descripcion ?? "";
            Descripcion = Descripcion.TrimOrEmpty();
            // A required relation counts as present when either the key is non-zero or the
            // navigation is set. A brand-new related object with ID 0 therefore passes through its
            // navigation.
            if (IDMoneda == 0 && Moneda == null)
                throw new InvalidPropertyValueException((this), "Moneda");
            if (IDTipoMovimientoCaja == 0 && TipoMovimientoCaja == null)
                throw new InvalidPropertyValueException((this), "TipoMovimientoCaja");
            if (IDTipoMedioPago == 0 && TipoMedioPago == null)
                throw new InvalidPropertyValueException((this), "TipoMedioPago");
            if (IDCaja == 0 && Caja == null)
                throw new InvalidPropertyValueException((this), "Caja");
            // The description rule is checked only when TipoMovimientoCaja is loaded. With only
            // IDTipoMovimientoCaja set, a blank Descripcion is not rejected.
            if(TipoMovimientoCaja != null && TipoMovimientoCaja.RequiereDescripcion && (string.IsNullOrWhiteSpace(Descripcion)))
                throw new InvalidPropertyValueException((this), "Descripcion");
            // Zero is the only Cotizacion rejected; the exception carries the value and the
            // expected rule "[!=0]".
            if (Cotizacion == 0)
                throw new InvalidPropertyValueException((this), "Cotizacion", Cotizacion,"[!=0]");

            // A card movement needs a payment plan, given either as the PlanPagos object or as an
            // IDPlanPagos that IDsHelper.CeroIfNull does not turn into 0. It is checked only when
            // TipoMedioPago is loaded.
            if (TipoMedioPago != null && TipoMedioPago.TipoMPago == TipoMPago.TarjetaCredito && this.PlanPagos == null && IDsHelper.CeroIfNull(IDPlanPagos) == 0)
                throw new ErrorDeProgramacionException("Plan de Pagos en NULL con un movimiento de tipo tarjeta");

            if (((Documento != null) || (IDDocumento != null)) &&
                        (FacturaMedioPago == null) && (IDFacturaMedioPago == null) && 
                        (Monto>0) && !(Documento is Recibo) && !(Documento is FacturaCompra) && !Extornado)
            {
                WindowExtensions.BreakIntoDebugger();
            }
            // A FacturaMedioPago, by object or by key, requires a Documento by object or by key;
            // otherwise an ErrorDeProgramacionException is thrown.
            if( ((FacturaMedioPago != null) || (IDFacturaMedioPago != null)) && (Documento==null) && ( IDDocumento == null))
            {
                throw new ErrorDeProgramacionException("No se puede crear un movimiento de Caja de un Documento sin Factura Medio de Pago");
            }
        }

        /// <summary>
        /// Returns null rather than an empty list, so callers get no unique-key constraints for
        /// this entity.
        /// </summary>
        public List<Commons.Utils.UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        /// <summary>
        /// Equality is delegated to STEntityExtensions.IsEntityEqual, and GetHashCode above uses
        /// the key when it is positive.
        /// </summary>
        public override bool Equals(object o)
        {
            return STEntityExtensions.IsEntityEqual(this, o);
        }

        /// <summary>
        /// Example: Monto 150 with TipoMovimientoCaja.Signo NEGATIVO gives -150, and any other
        /// Signo gives 150. TipoMovimientoCaja must be loaded, because a null navigation throws
        /// when it is read.
        /// </summary>
        public decimal MontoConSigno
        {
            get
            {
                if (TipoMovimientoCaja.Signo == Signo.NEGATIVO)
                    return -Monto;
                else
                    return Monto;
            }
        }

        /// <summary>
        /// Builds a new MovimientoCaja with the same scalar values and keys, copied through the
        /// setters. With cloneWithNavigations set, it also shares the same related objects, not
        /// copies of them. The Cheque_Recibido collection is never copied.
        /// </summary>
        public MovimientoCaja Clone(bool cloneWithNavigations = false)
        {
            var result = new MovimientoCaja();
            result.IDMovimientoCaja = IDMovimientoCaja;
            result.Manual = Manual;
            result.Cotizacion = Cotizacion;
            result.Descripcion = Descripcion;
            result.Dato1 = Dato1;
            result.Dato2 = Dato2;
            result.Dato3 = Dato3;
            result.Dato4 = Dato4;
            result.Dato5 = Dato5;
            result.Dato6 = Dato6;
            result.FechaCreacion = FechaCreacion;
            result.UsrCreacion = UsrCreacion;
            result.FechaModificacion = FechaModificacion;
            result.UsrModificacion = UsrModificacion;
            result.FechaHora = FechaHora;
            result.Monto = Monto;
            result.RowVersion = RowVersion;
            // Keys are copied while the clone has no navigations, so the foreign-key setters have
            // nothing to clear.
            result.IDCaja = IDCaja;
            result.IDDocumento = IDDocumento;
            result.IDFacturaMedioPago = IDFacturaMedioPago;
            result.IDMoneda = IDMoneda;
            result.IDPlanPagos = IDPlanPagos;
            result.IDTipoMedioPago = IDTipoMedioPago;
            result.IDTipoMovimientoCaja = IDTipoMovimientoCaja;
            result.IDArqueoApertura = IDArqueoApertura;
            result.IDTipoDocVale = IDTipoDocVale;
            result.NroComprobante = NroComprobante;
            // The references are assigned through the navigation setters. Unless the clone's
            // tracker has ManualPropertySet on, the fixups therefore also add the clone to
            // collections such as Caja.MovimientosCaja, next to the original.
            if (cloneWithNavigations)
            {
                result.Caja = this.Caja;
                result.Documento = this.Documento;
                result.Moneda = this.Moneda;
                result.TipoMedioPago = TipoMedioPago;
                result.TipoMovimientoCaja = TipoMovimientoCaja;
                result.ArqueoApertura = ArqueoApertura;
                result.PlanPagos = PlanPagos;
                result.TipoDocVale = TipoDocVale;
                result.FacturaMedioPago = this.FacturaMedioPago;
            }
            return result;
        }
        #endregion
    }
}

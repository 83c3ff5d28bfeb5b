/*
 * Models a retail customer with personal details as a self-tracking serializable entity, following
 * the same pattern as the wholesale customer. Scalar setters record originals, and foreign-key
 * setters drop a mismatched loaded navigation. Navigation setters run Fixup methods that sync the
 * key and the tracker, and collection handlers start tracking added items. Only Fidelizaciones
 * items get a back-reference. Direccion and Direcciones are held apart, and GetDireccion prefers
 * the single address over the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(TipoDocumentoIdentidad))]
    [KnownType(typeof(Direccion))]
    [KnownType(typeof(ClienteFinalRetail))]
    public partial class ClienteRetail : Cliente
    {
        private string _apellido;
        [DataMember] public string Apellido { get { return _apellido; } set { if (_apellido != value) { ChangeTracker.RecordOriginalValue("Apellido", _apellido); _apellido = value; OnPropertyChanged("Apellido"); } } }
        private string _celular;
        [DataMember] public string Celular { get { return _celular; } set { if (_celular != value) { ChangeTracker.RecordOriginalValue("Celular", _celular); _celular = value; OnPropertyChanged("Celular"); } } }
        private string _documentoIdentidad;
        [DataMember] public string DocumentoIdentidad { get { return _documentoIdentidad; } set { if (_documentoIdentidad != value) { ChangeTracker.RecordOriginalValue("DocumentoIdentidad", _documentoIdentidad); _documentoIdentidad = value; OnPropertyChanged("DocumentoIdentidad"); } } }
        private DateTime? _fechaNacimiento;
        [DataMember] public DateTime? FechaNacimiento { get { return _fechaNacimiento; } set { if (_fechaNacimiento != value) { ChangeTracker.RecordOriginalValue("FechaNacimiento", _fechaNacimiento); _fechaNacimiento = value; OnPropertyChanged("FechaNacimiento"); } } }
        private TrackableCollection<FidelizacionCliente> _fidelizaciones;
        [DataMember] public TrackableCollection<FidelizacionCliente> Fidelizaciones
        {
            get { if (_fidelizaciones == null) { _fidelizaciones = new TrackableCollection<FidelizacionCliente>(); _fidelizaciones.CollectionChanged += FixupFidelizaciones; } return _fidelizaciones; }
            set { if (!ReferenceEquals(_fidelizaciones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_fidelizaciones != null) _fidelizaciones.CollectionChanged -= FixupFidelizaciones; _fidelizaciones = value; if (_fidelizaciones != null) _fidelizaciones.CollectionChanged += FixupFidelizaciones; OnNavigationPropertyChanged("Fidelizaciones"); } }
        }
        private long _iDTipoDocIdentidad;
        /// <summary>
        /// Clearing a mismatched TipoDocIdentidad does not touch this key again, since
        /// FixupTipoDocIdentidad never writes the key when the type is null; the value is stored
        /// once.
        /// </summary>
        [DataMember] public long IDTipoDocIdentidad { get { return _iDTipoDocIdentidad; } set { if (_iDTipoDocIdentidad != value) { ChangeTracker.RecordOriginalValue("IDTipoDocIdentidad", _iDTipoDocIdentidad); if (!IsDeserializing && TipoDocIdentidad != null && TipoDocIdentidad.IDTipoDocumentoIdentidad != value) TipoDocIdentidad = null; _iDTipoDocIdentidad = value; OnPropertyChanged("IDTipoDocIdentidad"); } } }
        private int _tSexo;
        /// <summary>
        /// The raw number behind Sexo. Only this field is serialized and tracked; Sexo is a cast
        /// over it.
        /// </summary>
        [DataMember] public int tSexo { get { return _tSexo; } set { if (_tSexo != value) { ChangeTracker.RecordOriginalValue("tSexo", _tSexo); _tSexo = value; OnPropertyChanged("tSexo"); } } }
        private string _nombreApellido;
        [DataMember] public string NombreApellido { get { return _nombreApellido; } set { if (_nombreApellido != value) { ChangeTracker.RecordOriginalValue("NombreApellido", _nombreApellido); _nombreApellido = value; OnPropertyChanged("NombreApellido"); } } }
        private long? _iDDireccion;
        /// <summary>
        /// Dropping a mismatched Direccion runs FixupDireccion, which nulls this key through the
        /// same setter before the new value is stored: 3 to 8 goes 3, null, 8.
        /// </summary>
        [DataMember] public long? IDDireccion { get { return _iDDireccion; } set { if (_iDDireccion != value) { ChangeTracker.RecordOriginalValue("IDDireccion", _iDDireccion); if (!IsDeserializing && Direccion != null && Direccion.IDDireccion != value) Direccion = null; _iDDireccion = value; OnPropertyChanged("IDDireccion"); } } }
        private TipoDocumentoIdentidad _tipoDocIdentidad;
        [DataMember] public TipoDocumentoIdentidad TipoDocIdentidad { get { return _tipoDocIdentidad; } set { if (!ReferenceEquals(_tipoDocIdentidad, value)) { var previousValue = _tipoDocIdentidad; _tipoDocIdentidad = value; if (!ChangeTracker.ManualPropertySet) { FixupTipoDocIdentidad(previousValue); OnNavigationPropertyChanged("TipoDocIdentidad"); } } } }
        private Direccion _direccion;
        /// <summary>
        /// A single reference held separately from Direcciones; nothing here requires it to be one
        /// of the collection's items.
        /// </summary>
        [DataMember] public Direccion Direccion { get { return _direccion; } set { if (!ReferenceEquals(_direccion, value)) { var previousValue = _direccion; _direccion = value; if (!ChangeTracker.ManualPropertySet) { FixupDireccion(previousValue); OnNavigationPropertyChanged("Direccion"); } } } }
        private TrackableCollection<Direccion> _direcciones;
        [DataMember] public TrackableCollection<Direccion> Direcciones
        {
            // Created on first read with FixupDirecciones attached, so even GetDireccion can
            // create an empty collection.
            get { if (_direcciones == null) { _direcciones = new TrackableCollection<Direccion>(); _direcciones.CollectionChanged += FixupDirecciones; } return _direcciones; }
            set { if (!ReferenceEquals(_direcciones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_direcciones != null) _direcciones.CollectionChanged -= FixupDirecciones; _direcciones = value; if (_direcciones != null) _direcciones.CollectionChanged += FixupDirecciones; OnNavigationPropertyChanged("Direcciones"); } }
        }
        /// <summary>
        /// The cast does no range check: tSexo 9 reads back as (Sexo)9 even if no member has that
        /// value. Setting Sexo writes through tSexo, so tracking and notification happen there.
        /// </summary>
        public Sexo Sexo { get { return (Sexo)tSexo; } set { tSexo = (int)value; } }
        /// <summary>
        /// Returns null when Direccion is null and the collection is empty.
        /// </summary>
        public override Direccion GetDireccion() { return Direccion ?? Direcciones.FirstOrDefault(); }

        #region ChangeTracking
        /// <summary>
        /// Base navigations are cleared first. Nulling TipoDocIdentidad leaves IDTipoDocIdentidad
        /// set, while nulling Direccion also nulls IDDireccion.
        /// </summary>
        protected override void ClearNavigationProperties() { base.ClearNavigationProperties(); Fidelizaciones.Clear(); TipoDocIdentidad = null; Direccion = null; Direcciones.Clear(); }
        private void FixupFidelizaciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Added memberships point back through ClienteRetail, set regardless of tracking.
            // Removed ones are unlinked only if they still point here.
            if (e.NewItems != null) foreach (FidelizacionCliente item in e.NewItems) { item.ClienteRetail = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Fidelizaciones", item); } }
            if (e.OldItems != null) foreach (FidelizacionCliente item in e.OldItems) { if (ReferenceEquals(item.ClienteRetail, this)) item.ClienteRetail = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Fidelizaciones", item); }
        }
        /// <summary>
        /// The document type keeps no inverse collection, so only the key copy and the
        /// original-value bookkeeping run. Reassigning the recorded original reference removes the
        /// entry instead of recording again.
        /// </summary>
        private void FixupTipoDocIdentidad(TipoDocumentoIdentidad previousValue)
        {
            if (IsDeserializing) return;
            if (TipoDocIdentidad != null) { IDTipoDocIdentidad = TipoDocIdentidad.IDTipoDocumentoIdentidad; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoDocIdentidad") && ReferenceEquals(ChangeTracker.OriginalValues["TipoDocIdentidad"], TipoDocIdentidad)) ChangeTracker.OriginalValues.Remove("TipoDocIdentidad");
                else ChangeTracker.RecordOriginalValue("TipoDocIdentidad", previousValue);
                if (TipoDocIdentidad != null && !TipoDocIdentidad.ChangeTracker.ChangeTrackingEnabled) TipoDocIdentidad.StartTracking();
            }
        }
        /// <summary>
        /// The key follows the reference and becomes null when it is cleared; no inverse collection
        /// is maintained on the address.
        /// </summary>
        private void FixupDireccion(Direccion previousValue)
        {
            if (IsDeserializing) return;
            if (Direccion != null) { IDDireccion = Direccion.IDDireccion; }
            else if (!ChangeTracker.ManualPropertySet) IDDireccion = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Direccion") && ReferenceEquals(ChangeTracker.OriginalValues["Direccion"], Direccion)) ChangeTracker.OriginalValues.Remove("Direccion");
                else ChangeTracker.RecordOriginalValue("Direccion", previousValue);
                if (Direccion != null && !Direccion.ChangeTracker.ChangeTrackingEnabled) Direccion.StartTracking();
            }
        }
        /// <summary>
        /// Addresses get no back-reference. The handler only starts tracking each added address and
        /// records additions and removals, and does nothing at all while tracking is off.
        /// </summary>
        private void FixupDirecciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (Direccion item in e.NewItems) { if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("Direcciones", item); } }
            if (e.OldItems != null) foreach (Direccion item in e.OldItems) { if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("Direcciones", item); }
        }
        #endregion

        /// <summary>
        /// Adds no rules beyond the base Cliente validation.
        /// </summary>
        public override void Validate() { base.Validate(); }
    }
}

/*
 * Models a wholesale customer as a self-tracking serializable entity. Scalar setters record the
 * old value in the change tracker before assigning, and foreign-key setters drop a loaded
 * navigation whose key no longer matches. Navigation setters run a Fixup method that copies the
 * key, keeps the other side's inverse collection in step where one exists, and records or cancels
 * the original reference. The two collection properties hook handlers that set each item's
 * ClienteMayorista back-reference. Every Fixup method returns at once while IsDeserializing is
 * set, and ManualPropertySet keeps navigation setters from calling them.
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
    [KnownType(typeof(DatosEmpresa))]
    [KnownType(typeof(ListaPrecio))]
    [KnownType(typeof(ProductoRestriccion))]
    [KnownType(typeof(TarjetaCredito))]
    [KnownType(typeof(TerminoPago))]
    [KnownType(typeof(Empleado))]
    public partial class ClienteMayorista : Cliente
    {
        private string _codigo;
        /// <summary>
        /// Equal values are skipped, so assigning the same string again records nothing and raises
        /// no change. Otherwise the old value goes to ChangeTracker.RecordOriginalValue before the
        /// field is overwritten.
        /// </summary>
        [DataMember] public string Codigo { get { return _codigo; } set { if (_codigo != value) { ChangeTracker.RecordOriginalValue("Codigo", _codigo); _codigo = value; OnPropertyChanged("Codigo"); } } }
        private string _datosEnvio;
        [DataMember] public string DatosEnvio { get { return _datosEnvio; } set { if (_datosEnvio != value) { ChangeTracker.RecordOriginalValue("DatosEnvio", _datosEnvio); _datosEnvio = value; OnPropertyChanged("DatosEnvio"); } } }
        // First billing address of the company data, null if none.
        public Direccion FirstDireccionFacturacion { get { if (DatosEmpresa == null) return null; var d = DatosEmpresa.Direcciones.FirstOrDefault(x => x.TipoDireccion == TipoDireccion.FACTURACION); return d != null ? d.Direccion : null; } }
        private long? _iDTipoDoc_RemitoDefault;
        [DataMember] public long? IDTipoDoc_RemitoDefault { get { return _iDTipoDoc_RemitoDefault; } set { if (_iDTipoDoc_RemitoDefault != value) { ChangeTracker.RecordOriginalValue("IDTipoDoc_RemitoDefault", _iDTipoDoc_RemitoDefault); _iDTipoDoc_RemitoDefault = value; OnPropertyChanged("IDTipoDoc_RemitoDefault"); } } }
        private string _nroClienteContabilidad;
        [DataMember] public string NroClienteContabilidad { get { return _nroClienteContabilidad; } set { if (_nroClienteContabilidad != value) { ChangeTracker.RecordOriginalValue("NroClienteContabilidad", _nroClienteContabilidad); _nroClienteContabilidad = value; OnPropertyChanged("NroClienteContabilidad"); } } }
        private int? _prioridadEntrega;
        [DataMember] public int? PrioridadEntrega { get { return _prioridadEntrega; } set { if (_prioridadEntrega != value) { ChangeTracker.RecordOriginalValue("PrioridadEntrega", _prioridadEntrega); _prioridadEntrega = value; OnPropertyChanged("PrioridadEntrega"); } } }
        private long? _iDDatosEmpresa;
        /// <summary>
        /// Changing the key while a DatosEmpresa with another ID is loaded drops that reference
        /// first. Nulling it runs FixupDatosEmpresa, which sets this key to null through this same
        /// setter before the outer call stores the new value: old 5, new 7 goes 5, null, 7, with
        /// two RecordOriginalValue calls. The drop is skipped while deserializing, so a key read
        /// before or after the reference does not discard it.
        /// </summary>
        [DataMember] public long? IDDatosEmpresa { get { return _iDDatosEmpresa; } set { if (_iDDatosEmpresa != value) { ChangeTracker.RecordOriginalValue("IDDatosEmpresa", _iDDatosEmpresa); if (!IsDeserializing && DatosEmpresa != null && DatosEmpresa.IDDatosEmpresa != value) DatosEmpresa = null; _iDDatosEmpresa = value; OnPropertyChanged("IDDatosEmpresa"); } } }
        private long _iDListaPrecios;
        /// <summary>
        /// Dropping a mismatched ListaPrecios removes this customer from that list's
        /// ClientesMayoristas. FixupListaPrecios has no branch for a null list, so the key is
        /// written only once, here.
        /// </summary>
        [DataMember] public long IDListaPrecios { get { return _iDListaPrecios; } set { if (_iDListaPrecios != value) { ChangeTracker.RecordOriginalValue("IDListaPrecios", _iDListaPrecios); if (!IsDeserializing && ListaPrecios != null && ListaPrecios.IDListaPrecio != value) ListaPrecios = null; _iDListaPrecios = value; OnPropertyChanged("IDListaPrecios"); } } }
        private long? _iDTerminoPagoDefault;
        [DataMember] public long? IDTerminoPagoDefault { get { return _iDTerminoPagoDefault; } set { if (_iDTerminoPagoDefault != value) { ChangeTracker.RecordOriginalValue("IDTerminoPagoDefault", _iDTerminoPagoDefault); if (!IsDeserializing && TerminoPagoDefault != null && TerminoPagoDefault.IDTerminoPago != value) TerminoPagoDefault = null; _iDTerminoPagoDefault = value; OnPropertyChanged("IDTerminoPagoDefault"); } } }
        private long _iDVendedor;
        /// <summary>
        /// The loaded Vendedor is matched on its IDCliente, the same value FixupVendedor copies
        /// into this key.
        /// </summary>
        [DataMember] public long IDVendedor { get { return _iDVendedor; } set { if (_iDVendedor != value) { ChangeTracker.RecordOriginalValue("IDVendedor", _iDVendedor); if (!IsDeserializing && Vendedor != null && Vendedor.IDCliente != value) Vendedor = null; _iDVendedor = value; OnPropertyChanged("IDVendedor"); } } }
        private DatosEmpresa _datosEmpresa;
        /// <summary>
        /// Reference identity, not Equals, decides whether anything changed. With
        /// ChangeTracker.ManualPropertySet on, only the field is replaced: no key copy, no
        /// original-value record and no notification.
        /// </summary>
        [DataMember] public DatosEmpresa DatosEmpresa { get { return _datosEmpresa; } set { if (!ReferenceEquals(_datosEmpresa, value)) { var previousValue = _datosEmpresa; _datosEmpresa = value; if (!ChangeTracker.ManualPropertySet) { FixupDatosEmpresa(previousValue); OnNavigationPropertyChanged("DatosEmpresa"); } } } }
        private ListaPrecio _listaPrecios;
        [DataMember] public ListaPrecio ListaPrecios { get { return _listaPrecios; } set { if (!ReferenceEquals(_listaPrecios, value)) { var previousValue = _listaPrecios; _listaPrecios = value; if (!ChangeTracker.ManualPropertySet) { FixupListaPrecios(previousValue); OnNavigationPropertyChanged("ListaPrecios"); } } } }
        private TrackableCollection<ProductoRestriccion> _productosRestricciones;
        [DataMember] public TrackableCollection<ProductoRestriccion> ProductosRestricciones
        {
            // Created on first read and wired to FixupProductosRestricciones, so items added
            // through this getter get their back-reference. ClearNavigationProperties reads it
            // too, which can create an empty collection just to clear it.
            get { if (_productosRestricciones == null) { _productosRestricciones = new TrackableCollection<ProductoRestriccion>(); _productosRestricciones.CollectionChanged += FixupProductosRestricciones; } return _productosRestricciones; }
            // Replacing the whole collection is refused while tracking is on unless
            // ManualPropertySet is set. The handler moves from the old collection to the new one,
            // but items already in the new collection raise no CollectionChanged, so nothing sets
            // their ClienteMayorista or records them as additions.
            set { if (!ReferenceEquals(_productosRestricciones, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_productosRestricciones != null) _productosRestricciones.CollectionChanged -= FixupProductosRestricciones; _productosRestricciones = value; if (_productosRestricciones != null) _productosRestricciones.CollectionChanged += FixupProductosRestricciones; OnNavigationPropertyChanged("ProductosRestricciones"); } }
        }
        private TrackableCollection<TarjetaCredito> _tarjetasCreditoDevIVA;
        [DataMember] public TrackableCollection<TarjetaCredito> TarjetasCreditoDevIVA
        {
            get { if (_tarjetasCreditoDevIVA == null) { _tarjetasCreditoDevIVA = new TrackableCollection<TarjetaCredito>(); _tarjetasCreditoDevIVA.CollectionChanged += FixupTarjetasCreditoDevIVA; } return _tarjetasCreditoDevIVA; }
            // Same replacement rules as ProductosRestricciones; its items point back through
            // TarjetaCredito.ClienteMayorista.
            set { if (!ReferenceEquals(_tarjetasCreditoDevIVA, value)) { if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet) throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled"); if (_tarjetasCreditoDevIVA != null) _tarjetasCreditoDevIVA.CollectionChanged -= FixupTarjetasCreditoDevIVA; _tarjetasCreditoDevIVA = value; if (_tarjetasCreditoDevIVA != null) _tarjetasCreditoDevIVA.CollectionChanged += FixupTarjetasCreditoDevIVA; OnNavigationPropertyChanged("TarjetasCreditoDevIVA"); } }
        }
        private TerminoPago _terminoPagoDefault;
        [DataMember] public TerminoPago TerminoPagoDefault { get { return _terminoPagoDefault; } set { if (!ReferenceEquals(_terminoPagoDefault, value)) { var previousValue = _terminoPagoDefault; _terminoPagoDefault = value; if (!ChangeTracker.ManualPropertySet) { FixupTerminoPagoDefault(previousValue); OnNavigationPropertyChanged("TerminoPagoDefault"); } } } }
        private Empleado _vendedor;
        [DataMember] public Empleado Vendedor { get { return _vendedor; } set { if (!ReferenceEquals(_vendedor, value)) { var previousValue = _vendedor; _vendedor = value; if (!ChangeTracker.ManualPropertySet) { FixupVendedor(previousValue); OnNavigationPropertyChanged("Vendedor"); } } } }
        // The billing address of the company data first, else its first address.
        public override Direccion GetDireccion() { if (DatosEmpresa == null) return null; var d = DatosEmpresa.Direcciones.FirstOrDefault(x => x.TipoDireccion == TipoDireccion.FACTURACION) ?? DatosEmpresa.Direcciones.FirstOrDefault(); return d != null ? d.Direccion : null; }

        #region ChangeTracking
        /// <summary>
        /// Base navigations are cleared first. Each reference here is then nulled through its
        /// setter, so its Fixup method runs: this customer leaves the price list's, payment term's
        /// and employee's inverse collections, and IDDatosEmpresa becomes null. Both collections
        /// are emptied through Clear.
        /// </summary>
        protected override void ClearNavigationProperties() { base.ClearNavigationProperties(); DatosEmpresa = null; ListaPrecios = null; ProductosRestricciones.Clear(); TarjetasCreditoDevIVA.Clear(); TerminoPagoDefault = null; Vendedor = null; }
        /// <summary>
        /// DatosEmpresa keeps no inverse collection, so only the key and the tracking state are
        /// maintained. The key follows the reference, including becoming null when the reference is
        /// cleared.
        /// </summary>
        private void FixupDatosEmpresa(DatosEmpresa previousValue)
        {
            if (IsDeserializing) return;
            if (DatosEmpresa != null) { IDDatosEmpresa = DatosEmpresa.IDDatosEmpresa; }
            else if (!ChangeTracker.ManualPropertySet) IDDatosEmpresa = null;
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the tracker already holds an original reference and the current one is that
                // same object, the change has been undone, so the entry is removed. Otherwise the
                // previous reference is passed to RecordOriginalValue. Example: A to B passes A;
                // if A was stored, going back from B to A finds it and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("DatosEmpresa") && ReferenceEquals(ChangeTracker.OriginalValues["DatosEmpresa"], DatosEmpresa)) ChangeTracker.OriginalValues.Remove("DatosEmpresa");
                else ChangeTracker.RecordOriginalValue("DatosEmpresa", previousValue);
                // A company record attached to a tracked customer gets tracking switched on if it
                // was off.
                if (DatosEmpresa != null && !DatosEmpresa.ChangeTracker.ChangeTrackingEnabled) DatosEmpresa.StartTracking();
            }
        }
        private void FixupListaPrecios(ListaPrecio previousValue)
        {
            if (IsDeserializing) return;
            // The customer leaves the previous price list's ClientesMayoristas before joining the
            // new one. The Contains checks keep the add from duplicating and the remove from
            // running when the entry is already gone, so repeated calls leave a single entry.
            if (previousValue != null && previousValue.ClientesMayoristas.Contains(this)) previousValue.ClientesMayoristas.Remove(this);
            // There is no else branch here: clearing ListaPrecios leaves the non-nullable
            // IDListaPrecios at its last value.
            if (ListaPrecios != null) { if (!ListaPrecios.ClientesMayoristas.Contains(this)) ListaPrecios.ClientesMayoristas.Add(this); IDListaPrecios = ListaPrecios.IDListaPrecio; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ListaPrecios") && ReferenceEquals(ChangeTracker.OriginalValues["ListaPrecios"], ListaPrecios)) ChangeTracker.OriginalValues.Remove("ListaPrecios");
                else ChangeTracker.RecordOriginalValue("ListaPrecios", previousValue);
                if (ListaPrecios != null && !ListaPrecios.ChangeTracker.ChangeTrackingEnabled) ListaPrecios.StartTracking();
            }
        }
        /// <summary>
        /// Added items get this customer as ClienteMayorista whether or not tracking is on;
        /// tracking only adds the item's StartTracking and the addition record. Removed items are
        /// detached only while they still point here, so an item already moved to another customer
        /// keeps its new owner.
        /// </summary>
        private void FixupProductosRestricciones(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            if (e.NewItems != null) foreach (ProductoRestriccion item in e.NewItems) { item.ClienteMayorista = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("ProductosRestricciones", item); } }
            if (e.OldItems != null) foreach (ProductoRestriccion item in e.OldItems) { if (ReferenceEquals(item.ClienteMayorista, this)) item.ClienteMayorista = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("ProductosRestricciones", item); }
        }
        private void FixupTarjetasCreditoDevIVA(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
            // Same rules as FixupProductosRestricciones, applied to credit cards and their
            // ClienteMayorista back-reference.
            if (e.NewItems != null) foreach (TarjetaCredito item in e.NewItems) { item.ClienteMayorista = this; if (ChangeTracker.ChangeTrackingEnabled) { if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking(); ChangeTracker.RecordAdditionToCollectionProperties("TarjetasCreditoDevIVA", item); } }
            if (e.OldItems != null) foreach (TarjetaCredito item in e.OldItems) { if (ReferenceEquals(item.ClienteMayorista, this)) item.ClienteMayorista = null; if (ChangeTracker.ChangeTrackingEnabled) ChangeTracker.RecordRemovalFromCollectionProperties("TarjetasCreditoDevIVA", item); }
        }
        private void FixupTerminoPagoDefault(TerminoPago previousValue)
        {
            if (IsDeserializing) return;
            // The inverse side here is TerminoPago.ClientesMayoristasDefault, a different
            // collection from the ClientesMayoristas lists on price lists and employees. The key
            // keeps its value when the term is cleared.
            if (previousValue != null && previousValue.ClientesMayoristasDefault.Contains(this)) previousValue.ClientesMayoristasDefault.Remove(this);
            if (TerminoPagoDefault != null) { if (!TerminoPagoDefault.ClientesMayoristasDefault.Contains(this)) TerminoPagoDefault.ClientesMayoristasDefault.Add(this); IDTerminoPagoDefault = TerminoPagoDefault.IDTerminoPago; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TerminoPagoDefault") && ReferenceEquals(ChangeTracker.OriginalValues["TerminoPagoDefault"], TerminoPagoDefault)) ChangeTracker.OriginalValues.Remove("TerminoPagoDefault");
                else ChangeTracker.RecordOriginalValue("TerminoPagoDefault", previousValue);
                if (TerminoPagoDefault != null && !TerminoPagoDefault.ChangeTracker.ChangeTrackingEnabled) TerminoPagoDefault.StartTracking();
            }
        }
        private void FixupVendedor(Empleado previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.ClientesMayoristas.Contains(this)) previousValue.ClientesMayoristas.Remove(this);
            // The employee's ClientesMayoristas holds this customer while it is the assigned
            // seller. IDVendedor keeps its last value when the seller is cleared.
            if (Vendedor != null) { if (!Vendedor.ClientesMayoristas.Contains(this)) Vendedor.ClientesMayoristas.Add(this); IDVendedor = Vendedor.IDCliente; }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Vendedor") && ReferenceEquals(ChangeTracker.OriginalValues["Vendedor"], Vendedor)) ChangeTracker.OriginalValues.Remove("Vendedor");
                else ChangeTracker.RecordOriginalValue("Vendedor", previousValue);
                if (Vendedor != null && !Vendedor.ChangeTracker.ChangeTrackingEnabled) Vendedor.StartTracking();
            }
        }
        #endregion

        /// <summary>
        /// Adds no rules beyond the base Cliente validation.
        /// </summary>
        public override void Validate() { base.Validate(); }
    }
}

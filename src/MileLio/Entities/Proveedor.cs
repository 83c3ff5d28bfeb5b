/*
 * Holds one supplier row as a serializable self-tracking entity. Scalar setters pass the old value
 * to ChangeTracker.RecordOriginalValue and then call OnPropertyChanged, which moves the tracker to
 * Modified unless it is Added or Deleted. Reference and collection navigation setters go through
 * Fixup methods. Those methods keep the inverse side (DatosEmpresa.Proveedores, Empresa.Proveedor,
 * each child's Proveedor) and the foreign keys in step, and log the change with the tracker. While
 * the data-contract serializer fills the object, IsDeserializing turns that fixup off, and
 * tracking is switched on once it finishes. Validate and GetUniqueKeyProperties supply
 * required-field and uniqueness rules.
 */
using MileLio.Commons.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Utils;
using System.Linq.Expressions;

namespace MileLio.Entities
{
	/// <summary>
	/// IsReference=true makes the data-contract serializer keep object identity, so the two-way
	/// links between a Proveedor and its parents and children can be written without endless
	/// recursion. The KnownType list names each related entity type that may appear in those
	/// graphs.
	/// </summary>
	[DataContract(IsReference=true)]
	[KnownType(typeof(CodigoBarra))]
	[KnownType(typeof(DatosEmpresa))]
	[KnownType(typeof(Orden))]
	[KnownType(typeof(OrdenEntregaParcial))]
	[KnownType(typeof(Pedido))]
	[KnownType(typeof(PrecioProveedor))]
	[KnownType(typeof(Remito))]
	[KnownType(typeof(Transporte))]
	[KnownType(typeof(UnidadFisica))]
	[KnownType(typeof(ProductoEmpresa))]
	[KnownType(typeof(ChequeEmitido))]
	[KnownType(typeof(FacturaCompra))]
	[KnownType(typeof(Recibo))]
	[KnownType(typeof(Empresa))]
	public class Proveedor: ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged,ISTAuditableEntity
	{
		#region Primitive Properties


		/// <summary>
		/// Read-only alias of IDProveedor over the same backing field. It cannot change the key,
		/// and it never passes through the key guard or the tracker.
		/// </summary>
		[DataMember]
		public long ID
		{
			get { return _iDProveedor; }
		}

		/// <summary>
		/// The static and instance forms both return the key property's name as a literal. The
		/// compiler does not check that literal, so both must stay equal to each other and to the
		/// real key property's name.
		/// </summary>
		[DataMember]
		public static string StaticIDPropertyName { get { return "IDProveedor"; } }

		[DataMember]
		public string IDPropertyName { get { return "IDProveedor"; } }

		/// <summary>
		/// Always true here, because the key is the single IDProveedor column.
		/// </summary>
		[DataMember]
		public static bool StaticHasOnePropertyID { get { return true; } }

		[DataMember]
		public bool HasOnePropertyID { get { return true; } }

		/// <summary>
		/// Primary key. Unlike every other scalar setter, it records no original value. A key
		/// change is accepted only while tracking is off or the entity is in the Added state;
		/// otherwise the setter throws before touching the field.
		/// </summary>
		[DataMember]
		public long IDProveedor
		{
			get { return _iDProveedor; }
			set
			{
				if (_iDProveedor != value)
				{
					// Example: with tracking on and State Modified, assigning 10 over 7 throws.
					// With State Added, or with tracking off, 10 is stored and OnPropertyChanged
					// fires.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
						throw new InvalidOperationException("The property 'IDProveedor' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					_iDProveedor = value;
					OnPropertyChanged("IDProveedor");
				}
			}
		}
		private long _iDProveedor;

		/// <summary>
		/// The scalar setters below share one pattern: compare, record the old value under the
		/// property's name, store, notify. Because of the comparison, assigning an equal value
		/// records nothing and does not mark the entity Modified.
		/// </summary>
		[DataMember]
		public string Nombre
		{
			get { return _nombre; }
			set
			{
				if (_nombre != value)
				{
					// The string handed to the tracker must match the property name exactly,
					// because it is the only thing that ties the recorded value to this property.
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
		public string NumRegImpositivo
		{
			get { return _numRegImpositivo; }
			set
			{
				if (_numRegImpositivo != value)
				{
					ChangeTracker.RecordOriginalValue("NumRegImpositivo", _numRegImpositivo);
					_numRegImpositivo = value;
					OnPropertyChanged("NumRegImpositivo");
				}
			}
		}
		private string _numRegImpositivo;

		/// <summary>
		/// Foreign key to DatosEmpresa. Being a non-nullable long, it can only show "not set" as 0,
		/// and Validate accepts 0 only when the DatosEmpresa reference is present.
		/// </summary>
		[DataMember]
		public long IDDatosEmpresa
		{
			get { return _iDDatosEmpresa; }
			set
			{
				if (_iDDatosEmpresa != value)
				{
					ChangeTracker.RecordOriginalValue("IDDatosEmpresa", _iDDatosEmpresa);
					// During deserialization the reference may already be set when the key
					// arrives. Skipping the mismatch check keeps that deserialized DatosEmpresa
					// from being dropped.
					if (!IsDeserializing)
					{
					// A loaded reference whose key differs from the new value is dropped. That
					// runs FixupDatosEmpresa, which removes this supplier from the old
					// DatosEmpresa.Proveedores. FixupDatosEmpresa writes the key only when the
					// reference is non-null, so the value stored next is not overwritten. Example:
					// key 3 with DatosEmpresa 3 loaded, then set to 4: the reference becomes null
					// and the key ends as 4.
					if (DatosEmpresa != null && DatosEmpresa.IDDatosEmpresa != value)
					{
						DatosEmpresa = null;
					}
					}
					_iDDatosEmpresa = value;
					OnPropertyChanged("IDDatosEmpresa");
				}
			}
		}
		private long _iDDatosEmpresa;

		/// <summary>
		/// Audit fields. Creator and creation time are non-nullable values, while UsrModificacion
		/// and FechaModificacion are nullable and hold null until assigned.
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

		[DataMember]
		public System.Nullable<long> UsrModificacion
		{
			get { return _usrModificacion; }
			set
			{
				// Nullable comparison: null against a value counts as a change, while null against
				// null does not, so clearing an already empty field does nothing.
				if (_usrModificacion != value)
				{
					ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
					_usrModificacion = value;
					OnPropertyChanged("UsrModificacion");
				}
			}
		}
		private System.Nullable<long> _usrModificacion;

		[DataMember]
		public System.Nullable<DateTime> FechaModificacion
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
		private System.Nullable<DateTime> _fechaModificacion;

		/// <summary>
		/// Dato1 to Dato6 are extra columns, three nullable doubles and three strings. They carry
		/// no rule in this class and are tracked like any other scalar.
		/// </summary>
		[DataMember]
		public System.Nullable<double> Dato1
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
		private System.Nullable<double> _dato1;

		[DataMember]
		public System.Nullable<double> Dato2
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
		private System.Nullable<double> _dato2;

		[DataMember]
		public System.Nullable<double> Dato3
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
		private System.Nullable<double> _dato3;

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
		/// RowVersion is compared by array reference, not by content. A new array with the same
		/// bytes still counts as a change and is recorded, while bytes changed inside the existing
		/// array are not seen at all.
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
		/// Borrado is an ordinary tracked flag. Setting it does not put the tracker in the Deleted
		/// state; through OnPropertyChanged it can only move the state to Modified.
		/// </summary>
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
		public string Email
		{
			get { return _email; }
			set
			{
				if (_email != value)
				{
					ChangeTracker.RecordOriginalValue("Email", _email);
					_email = value;
					OnPropertyChanged("Email");
				}
			}
		}
		private string _email;

		[DataMember]
		public string Notas
		{
			get { return _notas; }
			set
			{
				if (_notas != value)
				{
					ChangeTracker.RecordOriginalValue("Notas", _notas);
					_notas = value;
					OnPropertyChanged("Notas");
				}
			}
		}
		private string _notas;

		[DataMember]
		public string RazonSocial
		{
			get { return _razonSocial; }
			set
			{
				if (_razonSocial != value)
				{
					ChangeTracker.RecordOriginalValue("RazonSocial", _razonSocial);
					_razonSocial = value;
					OnPropertyChanged("RazonSocial");
				}
			}
		}
		private string _razonSocial;

		[DataMember]
		public string Telefono1
		{
			get { return _telefono1; }
			set
			{
				if (_telefono1 != value)
				{
					ChangeTracker.RecordOriginalValue("Telefono1", _telefono1);
					_telefono1 = value;
					OnPropertyChanged("Telefono1");
				}
			}
		}
		private string _telefono1;

		[DataMember]
		public string Telefono2
		{
			get { return _telefono2; }
			set
			{
				if (_telefono2 != value)
				{
					ChangeTracker.RecordOriginalValue("Telefono2", _telefono2);
					_telefono2 = value;
					OnPropertyChanged("Telefono2");
				}
			}
		}
		private string _telefono2;

		[DataMember]
		public string Fax
		{
			get { return _fax; }
			set
			{
				if (_fax != value)
				{
					ChangeTracker.RecordOriginalValue("Fax", _fax);
					_fax = value;
					OnPropertyChanged("Fax");
				}
			}
		}
		private string _fax;

		[DataMember]
		public string NroContabilidad
		{
			get { return _nroContabilidad; }
			set
			{
				if (_nroContabilidad != value)
				{
					ChangeTracker.RecordOriginalValue("NroContabilidad", _nroContabilidad);
					_nroContabilidad = value;
					OnPropertyChanged("NroContabilidad");
				}
			}
		}
		private string _nroContabilidad;

		[DataMember]
		public bool EsProveedorPlaza
		{
			get { return _esProveedorPlaza; }
			set
			{
				if (_esProveedorPlaza != value)
				{
					ChangeTracker.RecordOriginalValue("EsProveedorPlaza", _esProveedorPlaza);
					_esProveedorPlaza = value;
					OnPropertyChanged("EsProveedorPlaza");
				}
			}
		}
		private bool _esProveedorPlaza;

		/// <summary>
		/// Optional foreign key to Empresa, where null means no Empresa.
		/// </summary>
		[DataMember]
		public System.Nullable<long> IDEmpresa
		{
			get { return _iDEmpresa; }
			set
			{
				if (_iDEmpresa != value)
				{
					ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
					if (!IsDeserializing)
					{
					// Same mismatch drop as in IDDatosEmpresa, but FixupEmpresa clears IDEmpresa
					// when the reference goes null, so this setter re-enters itself. Example:
					// IDEmpresa 5 with Empresa 5 loaded, then set to 7. Empresa becomes null, and
					// FixupEmpresa sets IDEmpresa to null, recording 5 and notifying. The outer
					// call then stores 7 and notifies again.
					if (Empresa != null && Empresa.IDEmpresa != value)
					{
						Empresa = null;
					}
					}
					_iDEmpresa = value;
					OnPropertyChanged("IDEmpresa");
				}
			}
		}
		private System.Nullable<long> _iDEmpresa;

		#endregion
		#region Navigation Properties

		/// <summary>
		/// Each collection navigation works the same way. On first read the getter creates an empty
		/// TrackableCollection and subscribes its Fixup handler, so reading never returns null and
		/// anything added through it is linked back to this supplier.
		/// </summary>
		[DataMember]
		public TrackableCollection<CodigoBarra> CodigosBarras
		{
			get
			{
				if (_codigosBarras == null)
				{
					_codigosBarras = new TrackableCollection<CodigoBarra>();
					_codigosBarras.CollectionChanged += FixupCodigosBarras;
				}
	            return _codigosBarras;
			}
            set
            {
                // Replacing the whole collection is allowed only while tracking is off or
                // ManualPropertySet is set; otherwise it throws. The old collection is
                // unsubscribed before the swap, so its later changes stop touching this entity.
                // Items already inside the new collection get no fixup here; only later adds and
                // removes reach the handler.
                if (!ReferenceEquals(_codigosBarras, value))
                {
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_codigosBarras != null)
                    {
                        _codigosBarras.CollectionChanged -= FixupCodigosBarras;
                    }
                    _codigosBarras = value;
               	    // A null value is accepted and stored. The next read of the getter then
               	    // replaces it with a fresh, subscribed empty collection.
               	    if (_codigosBarras != null)
                    {
                        _codigosBarras.CollectionChanged += FixupCodigosBarras;
                    }
                    // With ManualPropertySet set, the notification is skipped as well as the
                    // guard.
                    if (!ChangeTracker.ManualPropertySet)
                    {
		                OnNavigationPropertyChanged("CodigosBarras");
                    }
                }
            }
		}
		private TrackableCollection<CodigoBarra> _codigosBarras;

		/// <summary>
		/// Many-to-one reference to DatosEmpresa. When ManualPropertySet is false, setting it runs
		/// FixupDatosEmpresa with the old value and then raises a notification that leaves the
		/// tracker state alone. When it is true, only the field changes, and both the inverse
		/// collection and IDDatosEmpresa stay untouched.
		/// </summary>
		[DataMember]
		public DatosEmpresa DatosEmpresa
		{
			get { return _datosEmpresa; }
			set
			{
				if (!ReferenceEquals(_datosEmpresa, value))
				{
					// previousValue stays null under ManualPropertySet, because the only code that
					// reads it is the fixup skipped in that case.
					DatosEmpresa previousValue = null;
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _datosEmpresa;
					}
					_datosEmpresa = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupDatosEmpresa(previousValue);
						OnNavigationPropertyChanged("DatosEmpresa");
					}
				}
			}
		}
		private DatosEmpresa _datosEmpresa;

		/// <summary>
		/// Orders of this supplier. FixupOrdenes points each added Orden.Proveedor here and logs
		/// the change under "Ordenes".
		/// </summary>
		[DataMember]
		public TrackableCollection<Orden> Ordenes
		{
			get
			{
				if (_ordenes == null)
				{
					_ordenes = new TrackableCollection<Orden>();
					_ordenes.CollectionChanged += FixupOrdenes;
				}
	            return _ordenes;
			}
            set
            {
                if (!ReferenceEquals(_ordenes, value))
                {
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_ordenes != null)
                    {
                        _ordenes.CollectionChanged -= FixupOrdenes;
                    }
                    _ordenes = value;
               	    if (_ordenes != null)
                    {
                        _ordenes.CollectionChanged += FixupOrdenes;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
		                OnNavigationPropertyChanged("Ordenes");
                    }
                }
            }
		}
		private TrackableCollection<Orden> _ordenes;

		/// <summary>
		/// Partial deliveries of this supplier. Their back-reference is kept by
		/// FixupEntregasParcialesOrden.
		/// </summary>
		[DataMember]
		public TrackableCollection<OrdenEntregaParcial> EntregasParcialesOrden
		{
			get
			{
				if (_entregasParcialesOrden == null)
				{
					_entregasParcialesOrden = new TrackableCollection<OrdenEntregaParcial>();
					_entregasParcialesOrden.CollectionChanged += FixupEntregasParcialesOrden;
				}
	            return _entregasParcialesOrden;
			}
            set
            {
                if (!ReferenceEquals(_entregasParcialesOrden, value))
                {
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_entregasParcialesOrden != null)
                    {
                        _entregasParcialesOrden.CollectionChanged -= FixupEntregasParcialesOrden;
                    }
                    _entregasParcialesOrden = value;
               	    if (_entregasParcialesOrden != null)
                    {
                        _entregasParcialesOrden.CollectionChanged += FixupEntregasParcialesOrden;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
		                OnNavigationPropertyChanged("EntregasParcialesOrden");
                    }
                }
            }
		}
		private TrackableCollection<OrdenEntregaParcial> _entregasParcialesOrden;

		/// <summary>
		/// Pedido entries of this supplier. Their back-reference is kept by FixupPedidos.
		/// </summary>
		[DataMember]
		public TrackableCollection<Pedido> Pedidos
		{
			get
			{
				if (_pedidos == null)
				{
					_pedidos = new TrackableCollection<Pedido>();
					_pedidos.CollectionChanged += FixupPedidos;
				}
	            return _pedidos;
			}
            set
            {
                if (!ReferenceEquals(_pedidos, value))
                {
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_pedidos != null)
                    {
                        _pedidos.CollectionChanged -= FixupPedidos;
                    }
                    _pedidos = value;
               	    if (_pedidos != null)
                    {
                        _pedidos.CollectionChanged += FixupPedidos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
		                OnNavigationPropertyChanged("Pedidos");
                    }
                }
            }
		}
		private TrackableCollection<Pedido> _pedidos;

		/// <summary>
		/// Supplier prices. FixupPreciosProveedoresSKUs keeps each PrecioProveedor.Proveedor
		/// pointing here.
		/// </summary>
		[DataMember]
		public TrackableCollection<PrecioProveedor> PreciosProveedoresSKUs
		{
			get
			{
				if (_preciosProveedoresSKUs == null)
				{
					_preciosProveedoresSKUs = new TrackableCollection<PrecioProveedor>();
					_preciosProveedoresSKUs.CollectionChanged += FixupPreciosProveedoresSKUs;
				}
	            return _preciosProveedoresSKUs;
			}
            set
            {
                if (!ReferenceEquals(_preciosProveedoresSKUs, value))
                {
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_preciosProveedoresSKUs != null)
                    {
                        _preciosProveedoresSKUs.CollectionChanged -= FixupPreciosProveedoresSKUs;
                    }
                    _preciosProveedoresSKUs = value;
               	    if (_preciosProveedoresSKUs != null)
                    {
                        _preciosProveedoresSKUs.CollectionChanged += FixupPreciosProveedoresSKUs;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
		                OnNavigationPropertyChanged("PreciosProveedoresSKUs");
                    }
                }
            }
		}
		private TrackableCollection<PrecioProveedor> _preciosProveedoresSKUs;

		/// <summary>
		/// Remito entries of this supplier. Their back-reference is kept by FixupRemitos.
		/// </summary>
		[DataMember]
		public TrackableCollection<Remito> Remitos
		{
			get
			{
				if (_remitos == null)
				{
					_remitos = new TrackableCollection<Remito>();
					_remitos.CollectionChanged += FixupRemitos;
				}
	            return _remitos;
			}
            set
            {
                if (!ReferenceEquals(_remitos, value))
                {
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_remitos != null)
                    {
                        _remitos.CollectionChanged -= FixupRemitos;
                    }
                    _remitos = value;
               	    if (_remitos != null)
                    {
                        _remitos.CollectionChanged += FixupRemitos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
		                OnNavigationPropertyChanged("Remitos");
                    }
                }
            }
		}
		private TrackableCollection<Remito> _remitos;

		/// <summary>
		/// Transporte entries of this supplier. Their back-reference is kept by FixupTransportes.
		/// </summary>
		[DataMember]
		public TrackableCollection<Transporte> Transportes
		{
			get
			{
				if (_transportes == null)
				{
					_transportes = new TrackableCollection<Transporte>();
					_transportes.CollectionChanged += FixupTransportes;
				}
	            return _transportes;
			}
            set
            {
                if (!ReferenceEquals(_transportes, value))
                {
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_transportes != null)
                    {
                        _transportes.CollectionChanged -= FixupTransportes;
                    }
                    _transportes = value;
               	    if (_transportes != null)
                    {
                        _transportes.CollectionChanged += FixupTransportes;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
		                OnNavigationPropertyChanged("Transportes");
                    }
                }
            }
		}
		private TrackableCollection<Transporte> _transportes;

		/// <summary>
		/// UnidadFisica entries of this supplier. Their back-reference is kept by
		/// FixupUnidadesFisicas.
		/// </summary>
		[DataMember]
		public TrackableCollection<UnidadFisica> UnidadesFisicas
		{
			get
			{
				if (_unidadesFisicas == null)
				{
					_unidadesFisicas = new TrackableCollection<UnidadFisica>();
					_unidadesFisicas.CollectionChanged += FixupUnidadesFisicas;
				}
	            return _unidadesFisicas;
			}
            set
            {
                if (!ReferenceEquals(_unidadesFisicas, value))
                {
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_unidadesFisicas != null)
                    {
                        _unidadesFisicas.CollectionChanged -= FixupUnidadesFisicas;
                    }
                    _unidadesFisicas = value;
               	    if (_unidadesFisicas != null)
                    {
                        _unidadesFisicas.CollectionChanged += FixupUnidadesFisicas;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
		                OnNavigationPropertyChanged("UnidadesFisicas");
                    }
                }
            }
		}
		private TrackableCollection<UnidadFisica> _unidadesFisicas;

		/// <summary>
		/// ProductoEmpresa entries of this supplier. Their back-reference is kept by
		/// FixupProductosEmpresa.
		/// </summary>
		[DataMember]
		public TrackableCollection<ProductoEmpresa> ProductosEmpresa
		{
			get
			{
				if (_productosEmpresa == null)
				{
					_productosEmpresa = new TrackableCollection<ProductoEmpresa>();
					_productosEmpresa.CollectionChanged += FixupProductosEmpresa;
				}
	            return _productosEmpresa;
			}
            set
            {
                if (!ReferenceEquals(_productosEmpresa, value))
                {
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_productosEmpresa != null)
                    {
                        _productosEmpresa.CollectionChanged -= FixupProductosEmpresa;
                    }
                    _productosEmpresa = value;
               	    if (_productosEmpresa != null)
                    {
                        _productosEmpresa.CollectionChanged += FixupProductosEmpresa;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
		                OnNavigationPropertyChanged("ProductosEmpresa");
                    }
                }
            }
		}
		private TrackableCollection<ProductoEmpresa> _productosEmpresa;

		/// <summary>
		/// Issued cheques of this supplier. Their back-reference is kept by FixupChequesEmitidos.
		/// </summary>
		[DataMember]
		public TrackableCollection<ChequeEmitido> ChequesEmitidos
		{
			get
			{
				if (_chequesEmitidos == null)
				{
					_chequesEmitidos = new TrackableCollection<ChequeEmitido>();
					_chequesEmitidos.CollectionChanged += FixupChequesEmitidos;
				}
	            return _chequesEmitidos;
			}
            set
            {
                if (!ReferenceEquals(_chequesEmitidos, value))
                {
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_chequesEmitidos != null)
                    {
                        _chequesEmitidos.CollectionChanged -= FixupChequesEmitidos;
                    }
                    _chequesEmitidos = value;
               	    if (_chequesEmitidos != null)
                    {
                        _chequesEmitidos.CollectionChanged += FixupChequesEmitidos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
		                OnNavigationPropertyChanged("ChequesEmitidos");
                    }
                }
            }
		}
		private TrackableCollection<ChequeEmitido> _chequesEmitidos;

		/// <summary>
		/// Purchase invoices of this supplier. Their back-reference is kept by FixupFacturasCompra.
		/// </summary>
		[DataMember]
		public TrackableCollection<FacturaCompra> FacturasCompra
		{
			get
			{
				if (_facturasCompra == null)
				{
					_facturasCompra = new TrackableCollection<FacturaCompra>();
					_facturasCompra.CollectionChanged += FixupFacturasCompra;
				}
	            return _facturasCompra;
			}
            set
            {
                if (!ReferenceEquals(_facturasCompra, value))
                {
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_facturasCompra != null)
                    {
                        _facturasCompra.CollectionChanged -= FixupFacturasCompra;
                    }
                    _facturasCompra = value;
               	    if (_facturasCompra != null)
                    {
                        _facturasCompra.CollectionChanged += FixupFacturasCompra;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
		                OnNavigationPropertyChanged("FacturasCompra");
                    }
                }
            }
		}
		private TrackableCollection<FacturaCompra> _facturasCompra;

		/// <summary>
		/// The upper-case name RECIBO is also the string used in notifications and tracker records,
		/// so renaming the property means changing those literals too.
		/// </summary>
		[DataMember]
		public TrackableCollection<Recibo> RECIBO
		{
			get
			{
				if (_rECIBO == null)
				{
					_rECIBO = new TrackableCollection<Recibo>();
					_rECIBO.CollectionChanged += FixupRECIBO;
				}
	            return _rECIBO;
			}
            set
            {
                if (!ReferenceEquals(_rECIBO, value))
                {
	                if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_rECIBO != null)
                    {
                        _rECIBO.CollectionChanged -= FixupRECIBO;
                    }
                    _rECIBO = value;
               	    if (_rECIBO != null)
                    {
                        _rECIBO.CollectionChanged += FixupRECIBO;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                    {
		                OnNavigationPropertyChanged("RECIBO");
                    }
                }
            }
		}
		private TrackableCollection<Recibo> _rECIBO;

		/// <summary>
		/// Optional reference to Empresa. Its fixup uses Empresa.Proveedor (singular) as the
		/// inverse collection. Unlike DatosEmpresa, it also clears the foreign key when set to
		/// null.
		/// </summary>
		[DataMember]
		public Empresa Empresa
		{
			get { return _empresa; }
			set
			{
				if (!ReferenceEquals(_empresa, value))
				{
					Empresa previousValue = null;
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _empresa;
					}
					_empresa = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupEmpresa(previousValue);
						OnNavigationPropertyChanged("Empresa");
					}
				}
			}
		}
		private Empresa _empresa;

		#endregion
		#region ChangeTracking
	
		#region INotifyPropertyChanged
		/// <summary>
		/// Backing delegate for the explicitly implemented PropertyChanged event. The event is not
		/// public on the class, so subscribers must go through an INotifyPropertyChanged reference.
		/// </summary>
		private event PropertyChangedEventHandler _propertyChanged;
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}

		/// <summary>
		/// Called by every scalar setter, including the key setter. Added and Deleted are left as
		/// they are, and any other state becomes Modified. The check reads only State, not
		/// ChangeTrackingEnabled, so the state moves even while tracking is off.
		/// </summary>
		protected virtual void OnPropertyChanged(String propertyName)
		{
			// If the object is being tracked for changes and we are actually changing state,
			// then mark this object as modified.
			if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
			{
				ChangeTracker.State = ObjectState.Modified;
			}

			// Listeners run after the state update, so a handler already sees State Modified.
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Navigation changes only notify and leave the tracker state as it is. The change is
		/// logged by the Fixup methods instead.
		/// </summary>
		protected virtual void OnNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		#region IObjectWithChangeTracker

		/// <summary>
		/// Created lazily on first access, which any setter triggers, so reading it never yields
		/// null. The setter moves the ObjectStateChanging subscription from the old tracker to the
		/// new one. Only the current tracker can then trigger ClearNavigationProperties. Assigning
		/// null is allowed, and the next read creates a fresh tracker.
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
		private ObjectChangeTracker _changeTracker;

		#endregion
		#region Private ChangeTokenIgnored

		/// <summary>
		/// Reacts only when this entity's own tracker moves to Deleted, cutting every navigation
		/// link through ClearNavigationProperties.
		/// </summary>
		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
			if (e.NewState == ObjectState.Deleted)
			{
				ClearNavigationProperties();
			}
		}

		/// <summary>
		/// Handler for another object's ObjectStateChanging event: when that object goes to
		/// Deleted, this supplier is marked deleted through MarkAsDeleted. Being internal, it can
		/// be subscribed only from within this assembly.
		/// </summary>
		internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
		{
			if (e.NewState == ObjectState.Deleted)
			{
				this.MarkAsDeleted();
			}
		}

		/// <summary>
		/// True only between OnDeserializing and OnDeserialized. While it is set, the foreign-key
		/// setters skip their mismatch checks and every Fixup method returns at once, so links are
		/// taken exactly as serialized.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

		/// <summary>
		/// The serializer calls this before setting any member, so every setter run by
		/// deserialization already sees IsDeserializing true.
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
			// Tracking is switched on after each deserialization, whatever its earlier setting, so
			// the first edit on a received copy is already recorded.
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		/// <summary>
		/// Each step fires its own fixup. The collection handlers act only on the OldItems a Clear
		/// reports, nulling a child's Proveedor only if it still points here. Setting the two
		/// references to null removes this supplier from their inverse collections, and for Empresa
		/// it also clears IDEmpresa. IDDatosEmpresa keeps its value, because FixupDatosEmpresa
		/// never clears it.
		/// </summary>
		protected virtual void ClearNavigationProperties()
		{
			CodigosBarras.Clear();
			DatosEmpresa = null;
			Ordenes.Clear();
			EntregasParcialesOrden.Clear();
			Pedidos.Clear();
			PreciosProveedoresSKUs.Clear();
			Remitos.Clear();
			Transportes.Clear();
			UnidadesFisicas.Clear();
			ProductosEmpresa.Clear();
			ChequesEmitidos.Clear();
			FacturasCompra.Clear();
			RECIBO.Clear();
			Empresa = null;
		}

		/// <summary>
		/// Fixes up the DatosEmpresa navigation property.
		/// </summary>
		private void FixupDatosEmpresa(DatosEmpresa previousValue)
		{
			// Nothing is linked or recorded while the serializer is still filling the graph.
			if (IsDeserializing)
			{
				return;
			}
	
			// The Contains checks avoid duplicates. The supplier is removed only if it is actually
			// in the old collection, and it is not added again if the new one already holds it.
			if (previousValue != null && previousValue.Proveedores.Contains(this))
			{
				previousValue.Proveedores.Remove(this);
			}
	
			if (DatosEmpresa != null)
			{
				if (!DatosEmpresa.Proveedores.Contains(this))
				{
					DatosEmpresa.Proveedores.Add(this);
				}
				// Copying the key runs the IDDatosEmpresa setter, whose mismatch check finds equal
				// keys and keeps the reference. Example: a new DatosEmpresa with key 0 sets
				// IDDatosEmpresa to 0, which Validate still accepts because the reference is
				// present.
				IDDatosEmpresa = DatosEmpresa.IDDatosEmpresa;
			}

			if (ChangeTracker.ChangeTrackingEnabled)
			{
				// Original-value bookkeeping. If the stored original equals (by ==) the new
				// current value, the change has been undone and the entry is dropped; otherwise
				// the previous value goes to the tracker. Example: A to B records A, then B back
				// to A finds A stored and removes the entry.
				if (ChangeTracker.OriginalValues.ContainsKey("DatosEmpresa")
					&& (ChangeTracker.OriginalValues["DatosEmpresa"] == DatosEmpresa))
				{
					ChangeTracker.OriginalValues.Remove("DatosEmpresa");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("DatosEmpresa", previousValue);
				}
				// A newly attached DatosEmpresa that is not yet tracked is started, so later edits
				// to it are recorded too.
				if (DatosEmpresa != null && !DatosEmpresa.ChangeTracker.ChangeTrackingEnabled)
				{
					DatosEmpresa.StartTracking();
				}
			}
		}

		/// <summary>
		/// Fixes up the Empresa navigation property.
		/// </summary>
		private void FixupEmpresa(Empresa previousValue, bool skipKeys=false)
		{
			// skipKeys defaults to false, and the only call here, in the Empresa setter, uses the
			// default. Clearing the reference therefore always clears IDEmpresa too.
			if (IsDeserializing)
			{
				return;
			}
	
			if (previousValue != null && previousValue.Proveedor.Contains(this))
			{
				previousValue.Proveedor.Remove(this);
			}
	
			if (Empresa != null)
			{
				if (!Empresa.Proveedor.Contains(this))
				{
					Empresa.Proveedor.Add(this);
				}
				IDEmpresa = Empresa.IDEmpresa;
			}
			else if (!skipKeys)
			{
				// This runs the IDEmpresa setter, which records the old key and can move the state
				// to Modified.
				IDEmpresa = null;
			}

			if (ChangeTracker.ChangeTrackingEnabled)
			{
				if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
					&& (ChangeTracker.OriginalValues["Empresa"] == Empresa))
				{
					ChangeTracker.OriginalValues.Remove("Empresa");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("Empresa", previousValue);
				}
				if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
				{
					Empresa.StartTracking();
				}
			}
		}

		/// <summary>
		/// Fixes up the CodigosBarras navigation property.
		/// </summary>
		private void FixupCodigosBarras(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Runs on each change of CodigosBarras. New items are pointed at this supplier and,
			// while this entity is tracked, are tracked themselves and logged as additions.
			// Removed items lose their back-reference only if it still points here, and are then
			// logged as removals. An event carrying both lists, such as a replace, goes through
			// both passes.
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (CodigoBarra item in e.NewItems)
				{
					// Assigned before any tracking check, so the link is made even while tracking
					// is off.
					item.Proveedor = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("CodigosBarras", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (CodigoBarra item in e.OldItems)
				{
					// The ReferenceEquals guard leaves alone an item that has already been given
					// another Proveedor, so removing it here does not undo that move.
					if (ReferenceEquals(item.Proveedor, this))
					{
						item.Proveedor = null;
					}
					// Removals are logged only while tracking is on. With tracking off, the
					// collection change leaves no trace in the tracker.
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("CodigosBarras", item);
					}
				}
			}
		}
	
		/// <summary>
		/// Fixes up the Ordenes navigation property.
		/// </summary>
		private void FixupOrdenes(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Same steps as FixupCodigosBarras for Orden items, logged under "Ordenes".
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (Orden item in e.NewItems)
				{
					item.Proveedor = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("Ordenes", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (Orden item in e.OldItems)
				{
					if (ReferenceEquals(item.Proveedor, this))
					{
						item.Proveedor = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("Ordenes", item);
					}
				}
			}
		}
	
		/// <summary>
		/// Fixes up the EntregasParcialesOrden navigation property.
		/// </summary>
		private void FixupEntregasParcialesOrden(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Same steps for OrdenEntregaParcial items, logged under "EntregasParcialesOrden".
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (OrdenEntregaParcial item in e.NewItems)
				{
					item.Proveedor = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("EntregasParcialesOrden", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (OrdenEntregaParcial item in e.OldItems)
				{
					if (ReferenceEquals(item.Proveedor, this))
					{
						item.Proveedor = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("EntregasParcialesOrden", item);
					}
				}
			}
		}
	
		/// <summary>
		/// Fixes up the Pedidos navigation property.
		/// </summary>
		private void FixupPedidos(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Same steps for Pedido items, logged under "Pedidos".
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (Pedido item in e.NewItems)
				{
					item.Proveedor = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("Pedidos", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (Pedido item in e.OldItems)
				{
					if (ReferenceEquals(item.Proveedor, this))
					{
						item.Proveedor = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("Pedidos", item);
					}
				}
			}
		}
	
		/// <summary>
		/// Fixes up the PreciosProveedoresSKUs navigation property.
		/// </summary>
		private void FixupPreciosProveedoresSKUs(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Same steps for PrecioProveedor items, logged under "PreciosProveedoresSKUs".
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (PrecioProveedor item in e.NewItems)
				{
					item.Proveedor = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("PreciosProveedoresSKUs", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (PrecioProveedor item in e.OldItems)
				{
					if (ReferenceEquals(item.Proveedor, this))
					{
						item.Proveedor = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("PreciosProveedoresSKUs", item);
					}
				}
			}
		}
	
		/// <summary>
		/// Fixes up the Remitos navigation property.
		/// </summary>
		private void FixupRemitos(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Same steps for Remito items, logged under "Remitos".
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (Remito item in e.NewItems)
				{
					item.Proveedor = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("Remitos", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (Remito item in e.OldItems)
				{
					if (ReferenceEquals(item.Proveedor, this))
					{
						item.Proveedor = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("Remitos", item);
					}
				}
			}
		}
	
		/// <summary>
		/// Fixes up the Transportes navigation property.
		/// </summary>
		private void FixupTransportes(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Same steps for Transporte items, logged under "Transportes".
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (Transporte item in e.NewItems)
				{
					item.Proveedor = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("Transportes", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (Transporte item in e.OldItems)
				{
					if (ReferenceEquals(item.Proveedor, this))
					{
						item.Proveedor = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("Transportes", item);
					}
				}
			}
		}
	
		/// <summary>
		/// Fixes up the UnidadesFisicas navigation property.
		/// </summary>
		private void FixupUnidadesFisicas(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Same steps for UnidadFisica items, logged under "UnidadesFisicas".
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (UnidadFisica item in e.NewItems)
				{
					item.Proveedor = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("UnidadesFisicas", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (UnidadFisica item in e.OldItems)
				{
					if (ReferenceEquals(item.Proveedor, this))
					{
						item.Proveedor = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("UnidadesFisicas", item);
					}
				}
			}
		}
	
		/// <summary>
		/// Fixes up the ProductosEmpresa navigation property.
		/// </summary>
		private void FixupProductosEmpresa(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Same steps for ProductoEmpresa items, logged under "ProductosEmpresa".
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (ProductoEmpresa item in e.NewItems)
				{
					item.Proveedor = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("ProductosEmpresa", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (ProductoEmpresa item in e.OldItems)
				{
					if (ReferenceEquals(item.Proveedor, this))
					{
						item.Proveedor = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("ProductosEmpresa", item);
					}
				}
			}
		}
	
		/// <summary>
		/// Fixes up the ChequesEmitidos navigation property.
		/// </summary>
		private void FixupChequesEmitidos(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Same steps for ChequeEmitido items, logged under "ChequesEmitidos".
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (ChequeEmitido item in e.NewItems)
				{
					item.Proveedor = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("ChequesEmitidos", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (ChequeEmitido item in e.OldItems)
				{
					if (ReferenceEquals(item.Proveedor, this))
					{
						item.Proveedor = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("ChequesEmitidos", item);
					}
				}
			}
		}
	
		/// <summary>
		/// Fixes up the FacturasCompra navigation property.
		/// </summary>
		private void FixupFacturasCompra(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Same steps for FacturaCompra items, logged under "FacturasCompra".
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (FacturaCompra item in e.NewItems)
				{
					item.Proveedor = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("FacturasCompra", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (FacturaCompra item in e.OldItems)
				{
					if (ReferenceEquals(item.Proveedor, this))
					{
						item.Proveedor = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("FacturasCompra", item);
					}
				}
			}
		}
	
		/// <summary>
		/// Fixes up the RECIBO navigation property.
		/// </summary>
		private void FixupRECIBO(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Same steps for Recibo items, logged under the upper-case key "RECIBO".
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (Recibo item in e.NewItems)
				{
					item.Proveedor = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("RECIBO", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (Recibo item in e.OldItems)
				{
					if (ReferenceEquals(item.Proveedor, this))
					{
						item.Proveedor = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("RECIBO", item);
					}
				}
			}
		}

		#endregion

		#region Equals and GetHashCode supoort
		/// <summary>
		/// Equality is delegated to the IsEntityEqual extension, so GetHashCode below has to agree
		/// with whatever that compares.
		/// </summary>
		public override bool Equals(object o)
		{
			return this.IsEntityEqual(o);
		}

		/// <summary>
		/// Example: Codigo "P01" and Nombre "Norte" give "P01 - Norte". A null part becomes an
		/// empty string, so a blank supplier prints " - ".
		/// </summary>
		public override string ToString()
		{
			return Codigo + " - " + Nombre;
		}

		/// <summary>
		/// A positive ID hashes to the ID itself, so 42 gives 42. For larger values the cast to int
		/// keeps only the low 32 bits. An ID of 0 or less falls back to the object's default hash.
		/// </summary>
		public override int GetHashCode()
		{
			if (ID > 0)
				return (int) ID;
			return base.GetHashCode();
		}
		#endregion

		/// <summary>
		/// Normalizes and checks required data, throwing InvalidPropertyValueException with the
		/// failing property's name at the first problem. The checks run in the order Nombre,
		/// Codigo, DatosEmpresa. Because it writes through the setters, trimming that changes a
		/// value records an original and can mark the entity Modified.
		/// </summary>
		public void Validate()
		{
			Nombre = Nombre.TrimOrEmpty();
			Codigo = Codigo.TrimOrEmpty();

			if (string.IsNullOrEmpty(Nombre))
				throw new Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Nombre");

			if (string.IsNullOrEmpty(Codigo))
				throw new Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Codigo");

			// Either link is enough: a key other than 0, or an attached DatosEmpresa object.
			// Example: IDDatosEmpresa 0 with DatosEmpresa null fails, while 0 with a new
			// DatosEmpresa attached passes.
			if (IDDatosEmpresa == 0 && DatosEmpresa==null)
				throw new Commons.Exceptions.Validation.InvalidPropertyValueException(this, "DatosEmpresa");


		}

		/// <summary>
		/// Builds a new list on each call holding two separate constraints, one on Codigo and one
		/// on Nombre, rather than one combined Codigo and Nombre constraint.
		/// </summary>
		public List<UniqueConstraint> GetUniqueKeyProperties()
		{
			List<UniqueConstraint> mustBeUnique = new List<UniqueConstraint>();
			mustBeUnique.Add(new UniqueConstraint<Proveedor>(
													null,
													x => x.Codigo
													));
			mustBeUnique.Add(new UniqueConstraint<Proveedor>(
													null,
													x => x.Nombre
													));

			return mustBeUnique;
		}
#endregion



	}
}

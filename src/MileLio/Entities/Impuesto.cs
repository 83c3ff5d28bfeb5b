/*
 * Holds one tax record with tracked scalar fields, a key, and nine child collections, serialized
 * as a data contract that preserves object references. Every scalar setter follows one pattern:
 * skip an unchanged value, hand the old value to the change tracker, store the new one, then call
 * OnPropertyChanged, which raises PropertyChanged and moves the tracker to Modified unless it is
 * Added or Deleted. Each collection getter creates its collection lazily and attaches a fixup
 * handler. The handler points every added child back at this tax, clears that link on removal, and
 * records both with the tracker. Deserialization suspends those handlers and switches tracking on
 * when it finishes, while Validate and GetUniqueKeyProperties supply the checks applied before
 * saving.
 */
namespace MileLio.Entities
{
    using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Linq.Expressions;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	using MileLio.Commons.Exceptions.Validation;
	using MileLio.Commons.Interfaces;
	using MileLio.Commons.Utils;
    
    /// <summary>
    /// IsReference=true lets the serializer write each shared object once and refer back to it
    /// afterwards. That matters here because every child placed in a collection gets a property
    /// pointing back at this same tax, which forms cycles. The KnownType list names the child types
    /// found in those collections.
    /// </summary>
    [DataContract(IsReference=true)]
	[KnownType(typeof(Documento))]
	[KnownType(typeof(Empresa))]
	[KnownType(typeof(PlanPagos))]
	[KnownType(typeof(ProductoEmpresa))]
	[KnownType(typeof(ImpuestoEmpresa))]
	[KnownType(typeof(FacturaLinea))]
	[KnownType(typeof(ConfiguracionContableUnidadGestion))]
	[KnownType(typeof(UnidadGestion))]
	public class Impuesto : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
    {
		#region Primitive Properties
		/// <summary>
		/// Read-only alias over the same field as IDImpuesto, so after IDImpuesto is set to 7 this
		/// returns 7; GetHashCode relies on it.
		/// </summary>
		[DataMember]
		public long ID
		{
			get { return _iDImpuesto; }
		}

		/// <summary>
		/// Name of the static ID property
		/// </summary>
		[DataMember]
		public static string StaticIDPropertyName { get { return "IDImpuesto"; } }

		/// <summary>
		/// Name of the instance ID property
		/// </summary>
		[DataMember]
		public string IDPropertyName { get { return "IDImpuesto"; } }

		/// <summary>
		/// Does this type use one property as id
		/// </summary>
		[DataMember]
		public static bool StaticHasOnePropertyID { get { return true; } }

		/// <summary>
		/// Does this type use one property as id
		/// </summary>
		[DataMember]
		public bool HasOnePropertyID { get { return true; } }
	
		/// <summary>
		/// There are no comments for IDImpuesto in the schema.
		/// </summary>
		[DataMember]
		public long IDImpuesto
		{
			get
			{
				return _iDImpuesto;
			}
			set
			{
				// Assigning the current key again does nothing, so the tracker check below is
				// reached only on a real change.
				if (_iDImpuesto != value)
				{
					// A key change is allowed only while tracking is off or the entity is still
					// Added. For example, a tracked entity in the Modified state throws here
					// instead of changing its key.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
						throw new InvalidOperationException("The property '" + "IDImpuesto" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					
					// Unlike the other setters, the key does not record an original value, so the
					// tracker keeps no earlier key.
					_iDImpuesto = value;
					OnPropertyChanged("IDImpuesto");
				}
			}
		}
		private long _iDImpuesto;
	
		/// <summary>
		/// There are no comments for Codigo in the schema.
		/// </summary>
		[DataMember]
		public string Codigo
		{
			get
			{
				return _codigo;
			}
			set
			{
				// String != compares contents, so assigning an equal string from another source
				// records nothing and raises no event.
				if (_codigo != value)
				{
					// The old value must be recorded before the field is overwritten; if the order
					// were swapped, the new value would be stored as the original.
					ChangeTracker.RecordOriginalValue("Codigo", _codigo);
					_codigo = value;
					OnPropertyChanged("Codigo");
				}
			}
		}
		private string _codigo;
	
		/// <summary>
		/// There are no comments for Nombre in the schema.
		/// </summary>
		[DataMember]
		public string Nombre
		{
			get
			{
				return _nombre;
			}
			set
			{
				if (_nombre != value)
				{
					ChangeTracker.RecordOriginalValue("Nombre", _nombre);
					_nombre = value;
					OnPropertyChanged("Nombre");
				}
			}
		}
		private string _nombre;
	
		/// <summary>
		/// There are no comments for Tasa in the schema.
		/// </summary>
		[DataMember]
		public double Tasa
		{
			get
			{
				return _tasa;
			}
			set
			{
				// Validate later accepts only values from 0 to 100 inclusive; this setter itself
				// takes any double.
				if (_tasa != value)
				{
					ChangeTracker.RecordOriginalValue("Tasa", _tasa);
					_tasa = value;
					OnPropertyChanged("Tasa");
				}
			}
		}
		private double _tasa;
	
		/// <summary>
		/// There are no comments for Tipo in the schema.
		/// </summary>
		[DataMember]
		public string Tipo
		{
			get
			{
				return _tipo;
			}
			set
			{
				if (_tipo != value)
				{
					ChangeTracker.RecordOriginalValue("Tipo", _tipo);
					_tipo = value;
					OnPropertyChanged("Tipo");
				}
			}
		}
		private string _tipo;
	
		/// <summary>
		/// There are no comments for IDImpuestoImplementacion in the schema.
		/// </summary>
		[DataMember]
		public long IDImpuestoImplementacion
		{
			get
			{
				return _iDImpuestoImplementacion;
			}
			set
			{
				if (_iDImpuestoImplementacion != value)
				{
					ChangeTracker.RecordOriginalValue("IDImpuestoImplementacion", _iDImpuestoImplementacion);
					_iDImpuestoImplementacion = value;
					OnPropertyChanged("IDImpuestoImplementacion");
				}
			}
		}
		private long _iDImpuestoImplementacion;
	
		/// <summary>
		/// There are no comments for UsrCreacion in the schema.
		/// </summary>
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
					OnPropertyChanged("UsrCreacion");
				}
			}
		}
		private long _usrCreacion;
	
		/// <summary>
		/// There are no comments for FechaCreacion in the schema.
		/// </summary>
		[DataMember]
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
		private System.DateTime _fechaCreacion;
	
		/// <summary>
		/// There are no comments for UsrModificacion in the schema.
		/// </summary>
		[DataMember]
		public Nullable<long> UsrModificacion
		{
			get
			{
				return _usrModificacion;
			}
			set
			{
				// The lifted != on Nullable treats null and null as equal, while null against 5
				// counts as a change, so clearing a set user records the old number.
				if (_usrModificacion != value)
				{
					ChangeTracker.RecordOriginalValue("UsrModificacion", _usrModificacion);
					_usrModificacion = value;
					OnPropertyChanged("UsrModificacion");
				}
			}
		}
		private Nullable<long> _usrModificacion;
	
		/// <summary>
		/// There are no comments for FechaModificacion in the schema.
		/// </summary>
		[DataMember]
		public Nullable<System.DateTime> FechaModificacion
		{
			get
			{
				return _fechaModificacion;
			}
			set
			{
				// Same lifted comparison as above: setting null over a date records the date as
				// the original value.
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
		/// There are no comments for Dato1 in the schema.
		/// </summary>
		[DataMember]
		public Nullable<double > Dato1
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
		private Nullable<double > _dato1;
	
		/// <summary>
		/// There are no comments for Dato2 in the schema.
		/// </summary>
		[DataMember]
		public Nullable<double > Dato2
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
		private Nullable<double > _dato2;
	
		/// <summary>
		/// There are no comments for Dato3 in the schema.
		/// </summary>
		[DataMember]
		public Nullable<double > Dato3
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
		private Nullable<double > _dato3;
	
		/// <summary>
		/// There are no comments for Dato4 in the schema.
		/// </summary>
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
					OnPropertyChanged("Dato4");
				}
			}
		}
		private string _dato4;
	
		/// <summary>
		/// There are no comments for Dato5 in the schema.
		/// </summary>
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
					OnPropertyChanged("Dato5");
				}
			}
		}
		private string _dato5;
	
		/// <summary>
		/// There are no comments for Dato6 in the schema.
		/// </summary>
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
					OnPropertyChanged("Dato6");
				}
			}
		}
		private string _dato6;
	
		/// <summary>
		/// There are no comments for RowVersion in the schema.
		/// </summary>
		[DataMember]
		public byte[] RowVersion
		{
			get
			{
				return _rowVersion;
			}
			set
			{
				// Arrays are compared by reference here, so a new array holding identical bytes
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
	
		/// <summary>
		/// There are no comments for Borrado in the schema.
		/// </summary>
		[DataMember]
		public bool Borrado
		{
			get
			{
				return _borrado;
			}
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
		#endregion

		#region Navigation Properties
		
		[DataMember]
		public TrackableCollection<Documento> Documentos
		{
			// Lazy creation means this property never returns null, and the fixup handler is
			// attached exactly once, when the collection is first built.
			get
			{
				if (_documentos == null)
				{
					_documentos = new TrackableCollection<Documento>();
					_documentos.CollectionChanged += FixupDocumentos;
				}
				return _documentos;
			}
			set
			{
				// Reassigning the same instance is ignored, so its handler is not detached and
				// attached again.
				if (!ReferenceEquals(_documentos, value))
				{
					// Replacing the whole collection is refused while tracking is on, unless the
					// tracker marks the assignment as manual; members should otherwise be changed
					// through Add or Remove so the fixup runs.
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
					// The handler moves from the old collection to the new one, so changes to a
					// discarded collection no longer change children or tracker records.
					if (_documentos != null)
					{
						_documentos.CollectionChanged -= FixupDocumentos;
					}
					_documentos = value;
					if (_documentos != null)
					{
						_documentos.CollectionChanged += FixupDocumentos;
					}
					// The event goes through OnNavigationPropertyChanged, which does not mark the
					// entity Modified; a manual set raises no event at all.
					if (!ChangeTracker.ManualPropertySet)
						OnNavigationPropertyChanged("Documentos");
				}
			}
		}
		private TrackableCollection<Documento> _documentos;
		
		[DataMember]
		public TrackableCollection<Empresa> Empresas
		{
			get
			{
				if (_empresas == null)
				{
					_empresas = new TrackableCollection<Empresa>();
					_empresas.CollectionChanged += FixupEmpresas;
				}
				return _empresas;
			}
			set
			{
				if (!ReferenceEquals(_empresas, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
					if (_empresas != null)
					{
						_empresas.CollectionChanged -= FixupEmpresas;
					}
					_empresas = value;
					if (_empresas != null)
					{
						_empresas.CollectionChanged += FixupEmpresas;
					}
					if (!ChangeTracker.ManualPropertySet)
						OnNavigationPropertyChanged("Empresas");
				}
			}
		}
		private TrackableCollection<Empresa> _empresas;
		
		[DataMember]
		public TrackableCollection<PlanPagos> PlanesPagos
		{
			// Same lazy pattern; the fixup for this collection sets ImpuestoIvaInteres on each
			// plan instead of ImpuestoIVA.
			get
			{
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
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
					if (_planesPagos != null)
					{
						_planesPagos.CollectionChanged -= FixupPlanesPagos;
					}
					_planesPagos = value;
					if (_planesPagos != null)
					{
						_planesPagos.CollectionChanged += FixupPlanesPagos;
					}
					if (!ChangeTracker.ManualPropertySet)
						OnNavigationPropertyChanged("PlanesPagos");
				}
			}
		}
		private TrackableCollection<PlanPagos> _planesPagos;
		
		[DataMember]
		public TrackableCollection<ProductoEmpresa> ProductosEmpresa
		{
			// Lazy collection whose fixup sets the product's Impuesto link; the same product type
			// also appears in ProductosEmpresaImpuestoInterno through a different link.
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
						OnNavigationPropertyChanged("ProductosEmpresa");
				}
			}
		}
		private TrackableCollection<ProductoEmpresa> _productosEmpresa;
		
		[DataMember]
		public TrackableCollection<ImpuestoEmpresa> ImpuestosEmpresa
		{
			get
			{
				if (_impuestosEmpresa == null)
				{
					_impuestosEmpresa = new TrackableCollection<ImpuestoEmpresa>();
					_impuestosEmpresa.CollectionChanged += FixupImpuestosEmpresa;
				}
				return _impuestosEmpresa;
			}
			set
			{
				if (!ReferenceEquals(_impuestosEmpresa, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
					if (_impuestosEmpresa != null)
					{
						_impuestosEmpresa.CollectionChanged -= FixupImpuestosEmpresa;
					}
					_impuestosEmpresa = value;
					if (_impuestosEmpresa != null)
					{
						_impuestosEmpresa.CollectionChanged += FixupImpuestosEmpresa;
					}
					if (!ChangeTracker.ManualPropertySet)
						OnNavigationPropertyChanged("ImpuestosEmpresa");
				}
			}
		}
		private TrackableCollection<ImpuestoEmpresa> _impuestosEmpresa;
		
		[DataMember]
		public TrackableCollection<FacturaLinea> FacturasLineas
		{
			get
			{
				if (_facturasLineas == null)
				{
					_facturasLineas = new TrackableCollection<FacturaLinea>();
					_facturasLineas.CollectionChanged += FixupFacturasLineas;
				}
				return _facturasLineas;
			}
			set
			{
				if (!ReferenceEquals(_facturasLineas, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
					if (_facturasLineas != null)
					{
						_facturasLineas.CollectionChanged -= FixupFacturasLineas;
					}
					_facturasLineas = value;
					if (_facturasLineas != null)
					{
						_facturasLineas.CollectionChanged += FixupFacturasLineas;
					}
					if (!ChangeTracker.ManualPropertySet)
						OnNavigationPropertyChanged("FacturasLineas");
				}
			}
		}
		private TrackableCollection<FacturaLinea> _facturasLineas;
		
		[DataMember]
		public TrackableCollection<ConfiguracionContableUnidadGestion> Conf_Contable_UG
		{
			get
			{
				if (_conf_Contable_UG == null)
				{
					_conf_Contable_UG = new TrackableCollection<ConfiguracionContableUnidadGestion>();
					_conf_Contable_UG.CollectionChanged += FixupConf_Contable_UG;
				}
				return _conf_Contable_UG;
			}
			set
			{
				if (!ReferenceEquals(_conf_Contable_UG, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
					if (_conf_Contable_UG != null)
					{
						_conf_Contable_UG.CollectionChanged -= FixupConf_Contable_UG;
					}
					_conf_Contable_UG = value;
					if (_conf_Contable_UG != null)
					{
						_conf_Contable_UG.CollectionChanged += FixupConf_Contable_UG;
					}
					if (!ChangeTracker.ManualPropertySet)
						OnNavigationPropertyChanged("Conf_Contable_UG");
				}
			}
		}
		private TrackableCollection<ConfiguracionContableUnidadGestion> _conf_Contable_UG;
		
		[DataMember]
		public TrackableCollection<UnidadGestion> Unidad_Gestion
		{
			// Lazy collection whose fixup sets each unit's ImpuestoDefault link.
			get
			{
				if (_unidad_Gestion == null)
				{
					_unidad_Gestion = new TrackableCollection<UnidadGestion>();
					_unidad_Gestion.CollectionChanged += FixupUnidad_Gestion;
				}
				return _unidad_Gestion;
			}
			set
			{
				if (!ReferenceEquals(_unidad_Gestion, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
					if (_unidad_Gestion != null)
					{
						_unidad_Gestion.CollectionChanged -= FixupUnidad_Gestion;
					}
					_unidad_Gestion = value;
					if (_unidad_Gestion != null)
					{
						_unidad_Gestion.CollectionChanged += FixupUnidad_Gestion;
					}
					if (!ChangeTracker.ManualPropertySet)
						OnNavigationPropertyChanged("Unidad_Gestion");
				}
			}
		}
		private TrackableCollection<UnidadGestion> _unidad_Gestion;
		
		[DataMember]
		public TrackableCollection<ProductoEmpresa> ProductosEmpresaImpuestoInterno
		{
			// Second collection of ProductoEmpresa; its fixup sets ImpuestoInterno, so one product
			// can sit in both collections through two separate links.
			get
			{
				if (_productosEmpresaImpuestoInterno == null)
				{
					_productosEmpresaImpuestoInterno = new TrackableCollection<ProductoEmpresa>();
					_productosEmpresaImpuestoInterno.CollectionChanged += FixupProductosEmpresaImpuestoInterno;
				}
				return _productosEmpresaImpuestoInterno;
			}
			set
			{
				if (!ReferenceEquals(_productosEmpresaImpuestoInterno, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
					{
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
					}
					if (_productosEmpresaImpuestoInterno != null)
					{
						_productosEmpresaImpuestoInterno.CollectionChanged -= FixupProductosEmpresaImpuestoInterno;
					}
					_productosEmpresaImpuestoInterno = value;
					if (_productosEmpresaImpuestoInterno != null)
					{
						_productosEmpresaImpuestoInterno.CollectionChanged += FixupProductosEmpresaImpuestoInterno;
					}
					if (!ChangeTracker.ManualPropertySet)
						OnNavigationPropertyChanged("ProductosEmpresaImpuestoInterno");
				}
			}
		}
		private TrackableCollection<ProductoEmpresa> _productosEmpresaImpuestoInterno;

		#endregion
		#region ChangeTracking
	
		/// <summary>
		/// Used by scalar setters only. Besides raising the event, it moves the tracker to
		/// Modified.
		/// </summary>
		protected virtual void OnPropertyChanged(String propertyName)
		{
			// Added and Deleted are left alone, so editing a new entity keeps it Added and editing
			// a deleted one keeps it Deleted; any other state becomes Modified.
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
		/// Raises the event without touching the tracker state, because collection swaps are
		/// recorded elsewhere.
		/// </summary>
		protected virtual void OnNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	
		/// <summary>
		/// Implemented explicitly, so subscribers must go through the INotifyPropertyChanged
		/// interface; the handlers are stored in the private _propertyChanged event.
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
		private ObjectChangeTracker _changeTracker;

		[DataMember]
		public ObjectChangeTracker ChangeTracker
		{
			// Created on first access with the state-change handler attached, so every setter that
			// reaches ChangeTracker always has a tracker to use.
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
				// The handler is detached from the old tracker before the swap and attached to the
				// new one, so only the current tracker can trigger clearing of navigation
				// collections. Assigning null is accepted, and the next read then creates a fresh
				// tracker.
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
			// Only a move into Deleted clears the collections; other state changes pass through
			// untouched.
			if (e.NewState == ObjectState.Deleted)
			{
				ClearNavigationProperties();
			}
		}

		/// <summary>
		/// Mirrors another object's deletion onto this tax: when the sender's new state is Deleted,
		/// this entity is marked deleted too.
		/// </summary>
		internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
		{
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

		/// <summary>
		/// True only between the serializer's deserializing and deserialized callbacks; every fixup
		/// handler checks it first.
		/// </summary>
		protected bool IsDeserializing { get; private set; }
		
		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			// Set before members are filled, so children added by the serializer are not re-linked
			// or recorded as new additions.
			IsDeserializing = true;
		}
		
		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			IsDeserializing = false;
			// Tracking is switched on once deserialization completes, so later edits on the
			// receiving side are recorded without an explicit start call.
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		/// <summary>
		/// Empties all nine collections in a fixed order. Going through the getters means a
		/// collection that was never created is built empty first, so none of these calls meets
		/// null.
		/// </summary>
		protected virtual void ClearNavigationProperties()
		{
			Documentos.Clear();
			Empresas.Clear();
			PlanesPagos.Clear();
			ProductosEmpresa.Clear();
			ImpuestosEmpresa.Clear();
			FacturasLineas.Clear();
			Conf_Contable_UG.Clear();
			Unidad_Gestion.Clear();
			ProductosEmpresaImpuestoInterno.Clear();
		}
	
		#endregion
		#region Association Fixup
		
		/// <summary>
		/// Runs for every change to Documentos. Added items are handled before removed ones, and a
		/// replace event can carry both.
		/// </summary>
		private void FixupDocumentos(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Returning early leaves the serializer's back-references and tracker records exactly
			// as they arrived.
			if (IsDeserializing)
			{
				return;
			}
			
			if (e.NewItems != null)
			{
				foreach (Documento item in e.NewItems)
				{
					// Sets the inverse link on the document so both sides agree, even if it
					// pointed at another tax before.
					item.ImpuestoIVA = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						// A child joining a tracked parent starts tracking too, so its later edits
						// are recorded. The addition itself is recorded only when this entity's
						// tracking is on.
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("Documentos", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (Documento item in e.OldItems)
				{
					// The link is cleared only if it still points here. For example, a document
					// already moved to tax B keeps B when it is removed from this collection.
					if (ReferenceEquals(item.ImpuestoIVA, this))
					{
						item.ImpuestoIVA = null;
					}
					// Removals are recorded only while tracking is on; an untracked entity changes
					// the collection silently.
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("Documentos", item);
					}
				}
			}
		}
		
		/// <summary>
		/// Same fixup as Documentos for companies, through their ImpuestoIVA link and the
		/// "Empresas" record key.
		/// </summary>
		private void FixupEmpresas(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (e.NewItems != null)
			{
				foreach (Empresa item in e.NewItems)
				{
					item.ImpuestoIVA = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("Empresas", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (Empresa item in e.OldItems)
				{
					if (ReferenceEquals(item.ImpuestoIVA, this))
					{
						item.ImpuestoIVA = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("Empresas", item);
					}
				}
			}
		}
		
		/// <summary>
		/// Same fixup for payment plans, but through the ImpuestoIvaInteres link.
		/// </summary>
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
					item.ImpuestoIvaInteres = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("PlanesPagos", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (PlanPagos item in e.OldItems)
				{
					if (ReferenceEquals(item.ImpuestoIvaInteres, this))
					{
						item.ImpuestoIvaInteres = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("PlanesPagos", item);
					}
				}
			}
		}
		
		/// <summary>
		/// Same fixup for products through their Impuesto link, recorded under "ProductosEmpresa".
		/// </summary>
		private void FixupProductosEmpresa(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (e.NewItems != null)
			{
				foreach (ProductoEmpresa item in e.NewItems)
				{
					item.Impuesto = this;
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
					if (ReferenceEquals(item.Impuesto, this))
					{
						item.Impuesto = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("ProductosEmpresa", item);
					}
				}
			}
		}
		
		/// <summary>
		/// Same fixup for ImpuestoEmpresa children through their Impuesto link.
		/// </summary>
		private void FixupImpuestosEmpresa(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (e.NewItems != null)
			{
				foreach (ImpuestoEmpresa item in e.NewItems)
				{
					item.Impuesto = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("ImpuestosEmpresa", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (ImpuestoEmpresa item in e.OldItems)
				{
					if (ReferenceEquals(item.Impuesto, this))
					{
						item.Impuesto = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("ImpuestosEmpresa", item);
					}
				}
			}
		}
		
		/// <summary>
		/// Same fixup for invoice lines through the ImpuestoIVA link.
		/// </summary>
		private void FixupFacturasLineas(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (e.NewItems != null)
			{
				foreach (FacturaLinea item in e.NewItems)
				{
					item.ImpuestoIVA = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("FacturasLineas", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (FacturaLinea item in e.OldItems)
				{
					if (ReferenceEquals(item.ImpuestoIVA, this))
					{
						item.ImpuestoIVA = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("FacturasLineas", item);
					}
				}
			}
		}
		
		/// <summary>
		/// Same fixup for ConfiguracionContableUnidadGestion children through their ImpuestoIVA
		/// link.
		/// </summary>
		private void FixupConf_Contable_UG(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (e.NewItems != null)
			{
				foreach (ConfiguracionContableUnidadGestion item in e.NewItems)
				{
					item.ImpuestoIVA = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("Conf_Contable_UG", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (ConfiguracionContableUnidadGestion item in e.OldItems)
				{
					if (ReferenceEquals(item.ImpuestoIVA, this))
					{
						item.ImpuestoIVA = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("Conf_Contable_UG", item);
					}
				}
			}
		}
		
		/// <summary>
		/// Same fixup for UnidadGestion children, but through ImpuestoDefault.
		/// </summary>
		private void FixupUnidad_Gestion(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (e.NewItems != null)
			{
				foreach (UnidadGestion item in e.NewItems)
				{
					item.ImpuestoDefault = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("Unidad_Gestion", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (UnidadGestion item in e.OldItems)
				{
					if (ReferenceEquals(item.ImpuestoDefault, this))
					{
						item.ImpuestoDefault = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("Unidad_Gestion", item);
					}
				}
			}
		}
		
		/// <summary>
		/// Same fixup for products through ImpuestoInterno, recorded under a separate key so these
		/// entries stay apart from ProductosEmpresa.
		/// </summary>
		private void FixupProductosEmpresaImpuestoInterno(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
			
			if (e.NewItems != null)
			{
				foreach (ProductoEmpresa item in e.NewItems)
				{
					item.ImpuestoInterno = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("ProductosEmpresaImpuestoInterno", item);
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (ProductoEmpresa item in e.OldItems)
				{
					if (ReferenceEquals(item.ImpuestoInterno, this))
					{
						item.ImpuestoInterno = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("ProductosEmpresaImpuestoInterno", item);
					}
				}
			}
		}
		
		#endregion

        public override int GetHashCode()
        {
            // A positive key is used as the hash; for example, ID 42 hashes to 42. ID 0 or below,
            // as on a new entity, falls back to the object's default hash.
            if (this.ID > 0)
            {
                // The cast is unchecked by default, so a key above int.MaxValue keeps only its low
                // 32 bits.
                return (int)ID;
            }

            return base.GetHashCode();
        }


        /// <summary>
        /// Normalizes the three text fields first, then throws InvalidPropertyValueException on the
        /// first failing rule, in the order Nombre, Codigo, Tipo, Tasa.
        /// </summary>
        public void Validate()
        {
            // The results go back through the setters, so a change from normalizing records an
            // original value and can mark a tracked entity Modified before any check fails.
            Nombre = StringUtils.TrimOrEmpty(Nombre);
            Codigo = StringUtils.TrimOrEmpty(Codigo);
            Tipo = StringUtils.TrimOrEmpty(Tipo);

            // Checked after normalizing, so a value that normalizing turns empty fails here.
            if (string.IsNullOrEmpty(Nombre))
                throw new InvalidPropertyValueException(this, "Nombre");

            if (string.IsNullOrEmpty(Codigo))
                throw new InvalidPropertyValueException(this, "Codigo");

            if (string.IsNullOrEmpty(Tipo))
                throw new InvalidPropertyValueException(this, "Tipo");

            // Both bounds are inclusive: 0 and 100 pass, while -1 or 150 throw with the value and
            // the allowed range "[0..100]".
            if (Tasa < 0 || Tasa > 100)
                throw new InvalidPropertyValueException(this, "Tasa", Tasa, "[0..100]");
        }

        /// <summary>
        /// Returns a new list with two separate constraints, one on Codigo and one on Nombre, so
        /// each field is checked for uniqueness on its own rather than as a pair.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var res = new List<UniqueConstraint>();

            res.Add(new UniqueConstraint<Impuesto>(null, x => x.Codigo));
            res.Add(new UniqueConstraint<Impuesto>(null, x => x.Nombre));

            return res;
        }

        public override string ToString()
        {
            // For example, Codigo "IVA" and Nombre "General" give "IVA - General"; a null part
            // concatenates as empty, so a null Codigo gives " - General".
            return this.Codigo + " - " + Nombre;
        }

        public override bool Equals(object o)
        {
            // Equality is delegated to IsEntityEqual, while GetHashCode above uses the key when it
            // is positive.
            return this.IsEntityEqual(o);
        }
    }
}

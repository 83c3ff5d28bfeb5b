/*
 * Defines a document entity that serializes through DataContract and tracks its own changes.
 * Scalar setters log the old value in ChangeTracker and mark the object Modified unless it is
 * Added or Deleted. Navigation setters and collection-change handlers keep both ends of each
 * relationship and the matching foreign-key field in step. Foreign-key setters drop a loaded
 * reference whose key no longer matches. Dependents in Formularios, CFEData and DatosSecundarios
 * hook onto this object's state changes, so a move to Deleted reaches them. IsDeserializing pauses
 * fixup work while the serializer fills members, and validation, display naming and a static
 * numbering counter sit on top.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
	/// <summary>
	/// KnownType tells the DataContract serializer which concrete types may appear where a declared
	/// type is expected, such as the document subclasses and the related entities. IsReference =
	/// true writes a shared object once and refers back to it afterwards, which lets cycles such as
	/// ProximaHoja/HojasAnteriores and CFEData.Documento survive a round trip.
	/// </summary>
	[KnownType(typeof(Factura))]
	[KnownType(typeof(Remito))]
	[KnownType(typeof(Pedido))]
	[KnownType(typeof(Vale))]
	[KnownType(typeof(HojaRuta))]
	[KnownType(typeof(Recibo))]
	[KnownType(typeof(FacturaCompra))]
	[KnownType(typeof(Empresa))]
	[KnownType(typeof(DocumentoFormulario))]
	[KnownType(typeof(Impuesto))]
	[KnownType(typeof(Moneda))]
	[KnownType(typeof(POS))]
	[KnownType(typeof(Documento))]
	[KnownType(typeof(Sucursal))]
	[KnownType(typeof(TipoDocumento))]
	[KnownType(typeof(MovimientoCaja))]
	[KnownType(typeof(MovimientoStock))]
	[KnownType(typeof(ReimpresionDocumento))]
	[KnownType(typeof(ReciboDocumentoPago))]
	[KnownType(typeof(CFEData))]
	[KnownType(typeof(DocumentoDatosSecundarios))]
	[DataContract(IsReference = true)]
	public class Documento: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
	{
		#region Primitive Properties
	
		/// <summary>
		/// Read-only alias of IDDocumento: both read the same backing field, so ID changes whenever
		/// IDDocumento is set.
		/// </summary>
		[DataMember]
		public long ID
		{
			get { return _iDDocumento; }
		}
			
		/// <summary>
		/// The static and instance pairs below return the same constants, naming IDDocumento as the
		/// single key property; the static forms can be read without an instance.
		/// </summary>
		[DataMember]
		public static string StaticIDPropertyName { get { return "IDDocumento"; } }
		[DataMember]
		public string IDPropertyName { get { return "IDDocumento"; } }
		[DataMember]
		public static bool StaticHasOnePropertyID { get { return true; } }
		[DataMember]
		public bool HasOnePropertyID { get { return true; } }
		
		/// <summary>
		/// Primary key. Once tracking is on, it may change only while the state is Added. An equal
		/// value returns before that check, so assigning the same ID again never throws. Unlike the
		/// other scalars, it logs no original value.
		/// </summary>
		[DataMember]
		public long IDDocumento
		{
			get { return _iDDocumento; }
			set
			{
				if (_iDDocumento != value)
				{
					// ChangeTracker is created on first access, so this check never sees a null
					// tracker.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
						throw new InvalidOperationException("The property 'IDDocumento' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					_iDDocumento = value;
					OnPropertyChanged("IDDocumento");
				}
			}
		}
		private long _iDDocumento;
	
		/// <summary>
		/// Scalar setters from here on share one pattern. An equal value is ignored. Otherwise the
		/// old value goes to RecordOriginalValue before the field changes, and OnPropertyChanged
		/// then updates State and raises PropertyChanged.
		/// </summary>
		[DataMember]
		public System.DateTime FechaDocumento
		{
			get { return _fechaDocumento; }
			set
			{
				if (_fechaDocumento != value)
				{
					ChangeTracker.RecordOriginalValue("FechaDocumento", _fechaDocumento);
					_fechaDocumento = value;
					OnPropertyChanged("FechaDocumento");
				}
			}
		}
		private System.DateTime _fechaDocumento;
	
		[DataMember]
		public Nullable<System.DateTime> UltimaReimpresion
		{
			get { return _ultimaReimpresion; }
			set
			{
				if (_ultimaReimpresion != value)
				{
					ChangeTracker.RecordOriginalValue("UltimaReimpresion", _ultimaReimpresion);
					_ultimaReimpresion = value;
					OnPropertyChanged("UltimaReimpresion");
				}
			}
		}
		private Nullable<System.DateTime> _ultimaReimpresion;
	
		/// <summary>
		/// Foreign key to TipoDocumento. When a different key is set while a TipoDocumento with
		/// another ID is loaded, the reference is dropped so the key and the object never disagree.
		/// During deserialization the reference is left untouched.
		/// </summary>
		[DataMember]
		public long IDTipoDocumento
		{
			get { return _iDTipoDocumento; }
			set
			{
				if (_iDTipoDocumento != value)
				{
					ChangeTracker.RecordOriginalValue("IDTipoDocumento", _iDTipoDocumento);
					// Clearing TipoDocumento runs FixupTipoDocumento, which removes this document
					// from the old type's Documentos. Since the reference is then null, that fixup
					// does not touch IDTipoDocumento, and the assignment below stores the new key.
					if (!IsDeserializing && TipoDocumento != null && TipoDocumento.IDTipoDocumento != value)
					{
						TipoDocumento = null;
					}
					_iDTipoDocumento = value;
					OnPropertyChanged("IDTipoDocumento");
				}
			}
		}
		private long _iDTipoDocumento;
	
		[DataMember]
		public long IDEmpresa
		{
			get { return _iDEmpresa; }
			set
			{
				if (_iDEmpresa != value)
				{
					ChangeTracker.RecordOriginalValue("IDEmpresa", _iDEmpresa);
					if (!IsDeserializing && Empresa != null && Empresa.IDEmpresa != value)
					{
						Empresa = null;
					}
					_iDEmpresa = value;
					OnPropertyChanged("IDEmpresa");
				}
			}
		}
		private long _iDEmpresa;
	
		/// <summary>
		/// Nullable key, where null means no currency link. When value is null and a Moneda with a
		/// non-null key is loaded, the comparison differs and the Moneda is cleared.
		/// </summary>
		[DataMember]
		public Nullable<long> IDMoneda
		{
			get { return _iDMoneda; }
			set
			{
				if (_iDMoneda != value)
				{
					ChangeTracker.RecordOriginalValue("IDMoneda", _iDMoneda);
					// Clearing Moneda calls FixupMoneda with skipKeys false, and because Moneda is
					// now null it sets IDMoneda to null through this same setter. The outer
					// assignment below then overwrites that. Example: changing the key from 3 to 5
					// with Moneda 3 loaded ends with IDMoneda 5 and Moneda null.
					if (!IsDeserializing && Moneda != null && Moneda.IDMoneda != value)
					{
						Moneda = null;
					}
					_iDMoneda = value;
					OnPropertyChanged("IDMoneda");
				}
			}
		}
		private Nullable<long> _iDMoneda;
	
		[DataMember]
		public long IDSucursal
		{
			get { return _iDSucursal; }
			set
			{
				if (_iDSucursal != value)
				{
					ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
					if (!IsDeserializing && Sucursal != null && Sucursal.IDSucursal != value)
					{
						Sucursal = null;
					}
					_iDSucursal = value;
					OnPropertyChanged("IDSucursal");
				}
			}
		}
		private long _iDSucursal;
	
		[DataMember]
		public Nullable<long> IDProximaHoja
		{
			get { return _iDProximaHoja; }
			set
			{
				if (_iDProximaHoja != value)
				{
					ChangeTracker.RecordOriginalValue("IDProximaHoja", _iDProximaHoja);
					// The linked next sheet is matched on its IDDocumento. Clearing it also
					// removes this document from that sheet's HojasAnteriores through
					// FixupProximaHoja.
					if (!IsDeserializing && ProximaHoja != null && ProximaHoja.IDDocumento != value)
					{
						ProximaHoja = null;
					}
					_iDProximaHoja = value;
					OnPropertyChanged("IDProximaHoja");
				}
			}
		}
		private Nullable<long> _iDProximaHoja;
	
		[DataMember]
		public Nullable<long> IDImpuestoIVA
		{
			get { return _iDImpuestoIVA; }
			set
			{
				if (_iDImpuestoIVA != value)
				{
					ChangeTracker.RecordOriginalValue("IDImpuestoIVA", _iDImpuestoIVA);
					// Same nested effect as IDMoneda: FixupImpuestoIVA briefly sets the key to
					// null, and the assignment that follows restores the requested value.
					if (!IsDeserializing && ImpuestoIVA != null && ImpuestoIVA.IDImpuesto != value)
					{
						ImpuestoIVA = null;
					}
					_iDImpuestoIVA = value;
					OnPropertyChanged("IDImpuestoIVA");
				}
			}
		}
		private Nullable<long> _iDImpuestoIVA;
	
		[DataMember]
		public Nullable<long> IDPOS
		{
			get { return _iDPOS; }
			set
			{
				if (_iDPOS != value)
				{
					ChangeTracker.RecordOriginalValue("IDPOS", _iDPOS);
					if (!IsDeserializing && POS != null && POS.IDPOS != value)
					{
						POS = null;
					}
					_iDPOS = value;
					OnPropertyChanged("IDPOS");
				}
			}
		}
		private Nullable<long> _iDPOS;
	
		[DataMember]
		public string SerieInterna
		{
			get { return _serieInterna; }
			set
			{
				if (_serieInterna != value)
				{
					ChangeTracker.RecordOriginalValue("SerieInterna", _serieInterna);
					_serieInterna = value;
					OnPropertyChanged("SerieInterna");
				}
			}
		}
		private string _serieInterna;
	
		[DataMember]
		public long NumeroInterno
		{
			get { return _numeroInterno; }
			set
			{
				if (_numeroInterno != value)
				{
					ChangeTracker.RecordOriginalValue("NumeroInterno", _numeroInterno);
					_numeroInterno = value;
					OnPropertyChanged("NumeroInterno");
				}
			}
		}
		private long _numeroInterno;
	
		[DataMember]
		public Nullable<System.DateTime> FechaImpresion
		{
			get { return _fechaImpresion; }
			set
			{
				if (_fechaImpresion != value)
				{
					ChangeTracker.RecordOriginalValue("FechaImpresion", _fechaImpresion);
					_fechaImpresion = value;
					OnPropertyChanged("FechaImpresion");
				}
			}
		}
		private Nullable<System.DateTime> _fechaImpresion;
	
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
	
		/// <summary>
		/// The inequality compares array references. A new array with the same bytes therefore
		/// still logs the old array and raises a change.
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
		public string VersionApp
		{
			get { return _versionApp; }
			set
			{
				if (_versionApp != value)
				{
					ChangeTracker.RecordOriginalValue("VersionApp", _versionApp);
					_versionApp = value;
					OnPropertyChanged("VersionApp");
				}
			}
		}
		private string _versionApp;
	
		[DataMember]
		public bool Renumerando
		{
			get { return _renumerando; }
			set
			{
				if (_renumerando != value)
				{
					ChangeTracker.RecordOriginalValue("Renumerando", _renumerando);
					_renumerando = value;
					OnPropertyChanged("Renumerando");
				}
			}
		}
		private bool _renumerando;
	
		[DataMember]
		public string OrdenCompraCliente
		{
			get { return _ordenCompraCliente; }
			set
			{
				if (_ordenCompraCliente != value)
				{
					ChangeTracker.RecordOriginalValue("OrdenCompraCliente", _ordenCompraCliente);
					_ordenCompraCliente = value;
					OnPropertyChanged("OrdenCompraCliente");
				}
			}
		}
		private string _ordenCompraCliente;
	
		[DataMember]
		public bool ACTIVE_FOR_REPLICATION
		{
			get { return _aCTIVE_FOR_REPLICATION; }
			set
			{
				if (_aCTIVE_FOR_REPLICATION != value)
				{
					ChangeTracker.RecordOriginalValue("ACTIVE_FOR_REPLICATION", _aCTIVE_FOR_REPLICATION);
					_aCTIVE_FOR_REPLICATION = value;
					OnPropertyChanged("ACTIVE_FOR_REPLICATION");
				}
			}
		}
		private bool _aCTIVE_FOR_REPLICATION;

		#endregion
		#region Navigation Properties
	
		/// <summary>
		/// Navigation setters share this pattern. With ManualPropertySet on, only the field is
		/// assigned: no previous value is kept, no fixup runs and no event is raised. Otherwise the
		/// old reference goes to the matching Fixup method, which updates the inverse side, the key
		/// and the original-value log.
		/// </summary>
		[DataMember]
		public Empresa Empresa
		{
			get { return _empresa; }
			set
			{
				// Reference equality, so a different instance carrying the same data still counts
				// as a change.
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
	
		/// <summary>
		/// The getter builds an empty collection on first read with FixupFormularios attached, so
		/// it never returns null.
		/// </summary>
		[DataMember]
		public TrackableCollection<DocumentoFormulario> Formularios
		{
			get
			{
				if (_formularios == null)
				{
					_formularios = new TrackableCollection<DocumentoFormulario>();
					_formularios.CollectionChanged += FixupFormularios;
				}
				return _formularios;
			}
			set
			{
				if (!ReferenceEquals(_formularios, value))
				{
					// Replacing the whole collection is refused while tracking is on, unless
					// ManualPropertySet is set. Adding and removing items goes through
					// FixupFormularios instead.
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
	
					// The old collection's handler and its items' cascade-delete hooks on this
					// tracker are removed, then attached for the new collection's items. Items
					// arriving this way do not pass through FixupFormularios, so their Documento
					// is not set here.
					if (_formularios != null)
					{
						_formularios.CollectionChanged -= FixupFormularios;
						foreach (var item in _formularios)
							ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
					}
					_formularios = value;
					if (_formularios != null)
					{
						_formularios.CollectionChanged += FixupFormularios;
						foreach (var item in _formularios)
							ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
					}
					if (!ChangeTracker.ManualPropertySet)
					{
						OnNavigationPropertyChanged("Formularios");
					}
				}
			}
		}
		private TrackableCollection<DocumentoFormulario> _formularios;
	
		[DataMember]
		public Impuesto ImpuestoIVA
		{
			get { return _impuestoIVA; }
			set
			{
				if (!ReferenceEquals(_impuestoIVA, value))
				{
					Impuesto previousValue = null;
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _impuestoIVA;
					}
					_impuestoIVA = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupImpuestoIVA(previousValue);
						OnNavigationPropertyChanged("ImpuestoIVA");
					}
				}
			}
		}
		private Impuesto _impuestoIVA;
	
		[DataMember]
		public Moneda Moneda
		{
			get { return _moneda; }
			set
			{
				if (!ReferenceEquals(_moneda, value))
				{
					Moneda previousValue = null;
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _moneda;
					}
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
	
		[DataMember]
		public POS POS
		{
			get { return _pOS; }
			set
			{
				if (!ReferenceEquals(_pOS, value))
				{
					POS previousValue = null;
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _pOS;
					}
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
	
		/// <summary>
		/// Inverse of ProximaHoja: the documents whose ProximaHoja is this one. Unlike Formularios,
		/// its items get no cascade-delete hook on this tracker.
		/// </summary>
		[DataMember]
		public TrackableCollection<Documento> HojasAnteriores
		{
			get
			{
				if (_hojasAnteriores == null)
				{
					_hojasAnteriores = new TrackableCollection<Documento>();
					_hojasAnteriores.CollectionChanged += FixupHojasAnteriores;
				}
				return _hojasAnteriores;
			}
			set
			{
				if (!ReferenceEquals(_hojasAnteriores, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
	
					if (_hojasAnteriores != null)
					{
						_hojasAnteriores.CollectionChanged -= FixupHojasAnteriores;
					}
					_hojasAnteriores = value;
					if (_hojasAnteriores != null)
					{
						_hojasAnteriores.CollectionChanged += FixupHojasAnteriores;
					}
					if (!ChangeTracker.ManualPropertySet)
					{
						OnNavigationPropertyChanged("HojasAnteriores");
					}
				}
			}
		}
		private TrackableCollection<Documento> _hojasAnteriores;
	
		/// <summary>
		/// Self-reference to another Documento. FixupProximaHoja keeps this document in that
		/// sheet's HojasAnteriores.
		/// </summary>
		[DataMember]
		public Documento ProximaHoja
		{
			get { return _proximaHoja; }
			set
			{
				if (!ReferenceEquals(_proximaHoja, value))
				{
					Documento previousValue = null;
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _proximaHoja;
					}
					_proximaHoja = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupProximaHoja(previousValue);
						OnNavigationPropertyChanged("ProximaHoja");
					}
				}
			}
		}
		private Documento _proximaHoja;
	
		/// <summary>
		/// FixupSucursal copies only the key and logs the change; no collection on the Sucursal
		/// side is updated from here.
		/// </summary>
		[DataMember]
		public Sucursal Sucursal
		{
			get { return _sucursal; }
			set
			{
				if (!ReferenceEquals(_sucursal, value))
				{
					Sucursal previousValue = null;
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _sucursal;
					}
					_sucursal = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupSucursal(previousValue);
						OnNavigationPropertyChanged("Sucursal");
					}
				}
			}
		}
		private Sucursal _sucursal;
	
		[DataMember]
		public TipoDocumento TipoDocumento
		{
			get { return _tipoDocumento; }
			set
			{
				if (!ReferenceEquals(_tipoDocumento, value))
				{
					TipoDocumento previousValue = null;
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _tipoDocumento;
					}
					_tipoDocumento = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupTipoDocumento(previousValue);
						OnNavigationPropertyChanged("TipoDocumento");
					}
				}
			}
		}
		private TipoDocumento _tipoDocumento;
	
		/// <summary>
		/// MovimientosCaja, MovimientosStock, ReimpresionesDocumentos and PagoEnRecibos follow the
		/// HojasAnteriores pattern: lazy creation, a refused swap while tracking, and a
		/// CollectionChanged handler rewired on replacement.
		/// </summary>
		[DataMember]
		public TrackableCollection<MovimientoCaja> MovimientosCaja
		{
			get
			{
				if (_movimientosCaja == null)
				{
					_movimientosCaja = new TrackableCollection<MovimientoCaja>();
					_movimientosCaja.CollectionChanged += FixupMovimientosCaja;
				}
				return _movimientosCaja;
			}
			set
			{
				if (!ReferenceEquals(_movimientosCaja, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
	
					if (_movimientosCaja != null)
					{
						_movimientosCaja.CollectionChanged -= FixupMovimientosCaja;
					}
					_movimientosCaja = value;
					if (_movimientosCaja != null)
					{
						_movimientosCaja.CollectionChanged += FixupMovimientosCaja;
					}
					if (!ChangeTracker.ManualPropertySet)
					{
						OnNavigationPropertyChanged("MovimientosCaja");
					}
				}
			}
		}
		private TrackableCollection<MovimientoCaja> _movimientosCaja;
	
		[DataMember]
		public TrackableCollection<MovimientoStock> MovimientosStock
		{
			get
			{
				if (_movimientosStock == null)
				{
					_movimientosStock = new TrackableCollection<MovimientoStock>();
					_movimientosStock.CollectionChanged += FixupMovimientosStock;
				}
				return _movimientosStock;
			}
			set
			{
				if (!ReferenceEquals(_movimientosStock, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
	
					if (_movimientosStock != null)
					{
						_movimientosStock.CollectionChanged -= FixupMovimientosStock;
					}
					_movimientosStock = value;
					if (_movimientosStock != null)
					{
						_movimientosStock.CollectionChanged += FixupMovimientosStock;
					}
					if (!ChangeTracker.ManualPropertySet)
					{
						OnNavigationPropertyChanged("MovimientosStock");
					}
				}
			}
		}
		private TrackableCollection<MovimientoStock> _movimientosStock;
	
		[DataMember]
		public TrackableCollection<ReimpresionDocumento> ReimpresionesDocumentos
		{
			get
			{
				if (_reimpresionesDocumentos == null)
				{
					_reimpresionesDocumentos = new TrackableCollection<ReimpresionDocumento>();
					_reimpresionesDocumentos.CollectionChanged += FixupReimpresionesDocumentos;
				}
				return _reimpresionesDocumentos;
			}
			set
			{
				if (!ReferenceEquals(_reimpresionesDocumentos, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
	
					if (_reimpresionesDocumentos != null)
					{
						_reimpresionesDocumentos.CollectionChanged -= FixupReimpresionesDocumentos;
					}
					_reimpresionesDocumentos = value;
					if (_reimpresionesDocumentos != null)
					{
						_reimpresionesDocumentos.CollectionChanged += FixupReimpresionesDocumentos;
					}
					if (!ChangeTracker.ManualPropertySet)
					{
						OnNavigationPropertyChanged("ReimpresionesDocumentos");
					}
				}
			}
		}
		private TrackableCollection<ReimpresionDocumento> _reimpresionesDocumentos;
	
		/// <summary>
		/// Items here point back through their DocumentoPago property, not Documento.
		/// </summary>
		[DataMember]
		public TrackableCollection<ReciboDocumentoPago> PagoEnRecibos
		{
			get
			{
				if (_pagoEnRecibos == null)
				{
					_pagoEnRecibos = new TrackableCollection<ReciboDocumentoPago>();
					_pagoEnRecibos.CollectionChanged += FixupPagoEnRecibos;
				}
				return _pagoEnRecibos;
			}
			set
			{
				if (!ReferenceEquals(_pagoEnRecibos, value))
				{
					if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
						throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
	
					if (_pagoEnRecibos != null)
					{
						_pagoEnRecibos.CollectionChanged -= FixupPagoEnRecibos;
					}
					_pagoEnRecibos = value;
					if (_pagoEnRecibos != null)
					{
						_pagoEnRecibos.CollectionChanged += FixupPagoEnRecibos;
					}
					if (!ChangeTracker.ManualPropertySet)
					{
						OnNavigationPropertyChanged("PagoEnRecibos");
					}
				}
			}
		}
		private TrackableCollection<ReciboDocumentoPago> _pagoEnRecibos;
	
		/// <summary>
		/// One-to-one dependent. FixupCFEData moves the cascade-delete hook to the new value and
		/// may mark a replaced CFEData as deleted.
		/// </summary>
		[DataMember]
		public CFEData CFEData
		{
			get { return _cFEData; }
			set
			{
				if (!ReferenceEquals(_cFEData, value))
				{
					CFEData previousValue = null;
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _cFEData;
					}
					_cFEData = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupCFEData(previousValue);
						OnNavigationPropertyChanged("CFEData");
					}
				}
			}
		}
		private CFEData _cFEData;
	
		/// <summary>
		/// Handled like CFEData by FixupDatosSecundarios, including the cascade-delete hook and
		/// deletion of a replaced value.
		/// </summary>
		[DataMember]
		public DocumentoDatosSecundarios DatosSecundarios
		{
			get { return _datosSecundarios; }
			set
			{
				if (!ReferenceEquals(_datosSecundarios, value))
				{
					DocumentoDatosSecundarios previousValue = null;
					if (!ChangeTracker.ManualPropertySet)
					{
						previousValue = _datosSecundarios;
					}
					_datosSecundarios = value;
					if (!ChangeTracker.ManualPropertySet)
					{
						FixupDatosSecundarios(previousValue);
						OnNavigationPropertyChanged("DatosSecundarios");
					}
				}
			}
		}
		private DocumentoDatosSecundarios _datosSecundarios;

		#endregion
		#region ChangeTracking
	
		/// <summary>
		/// Used by scalar setters only. An Added or Deleted state is left as is, and any other
		/// state becomes Modified. Example: an Unchanged document whose FechaDocumento is set ends
		/// up Modified.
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
		/// Navigation changes only notify and leave State alone; the reference change itself is
		/// logged through OriginalValues or the collection records in the Fixup methods.
		/// </summary>
		protected virtual void OnNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	
		/// <summary>
		/// Explicit implementation: handlers attach only through an INotifyPropertyChanged
		/// reference and are stored in the private _propertyChanged event.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add	{ _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}
		private event PropertyChangedEventHandler _propertyChanged;
		private ObjectChangeTracker _changeTracker;
	
		/// <summary>
		/// The getter creates the tracker lazily and hooks HandleObjectStateChanging. The
		/// constructor's property assignments already read it, so a constructed instance has one.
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
				// Swapping trackers unhooks this object's handler from the old one and hooks it to
				// the new one. Setting null leaves nothing hooked, and the next read of the getter
				// creates a fresh tracker.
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
		
		/// <summary>
		/// Runs when this object's own tracker is about to change state. On Deleted it clears every
		/// navigation property, and the setters and Fixup methods then detach this document from
		/// each related entity.
		/// </summary>
		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
			if (e.NewState == ObjectState.Deleted)
			{
				ClearNavigationProperties();
			}
		}
	
		/// <summary>
		/// Meant to be attached to a principal's ObjectStateChanging. When that principal moves to
		/// Deleted, this document is marked deleted too.
		/// </summary>
		internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
		{
			if (e.NewState == ObjectState.Deleted)
			{
				this.MarkAsDeleted();
			}
		}
		/// <summary>
		/// True from OnDeserializing until OnDeserialized. Setters and Fixup methods check it so
		/// they do not reshape links while the serializer assigns members one at a time.
		/// </summary>
		protected bool IsDeserializing { get; private set; }
		
		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			IsDeserializing = true;
		}

		/// <summary>
		/// Once deserialization finishes, tracking is switched on. Later edits are logged from then
		/// on, and IDDocumento becomes locked unless the state is Added.
		/// </summary>
		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		/// <summary>
		/// Each reference is set to null and each collection emptied through its property, so the
		/// usual fixup paths run for every link. It is virtual, so subclasses can extend it.
		/// </summary>
		protected virtual void ClearNavigationProperties()
		{
			Empresa = null;
			Formularios.Clear();
			ImpuestoIVA = null;
			Moneda = null;
			POS = null;
			HojasAnteriores.Clear();
			ProximaHoja = null;
			Sucursal = null;
			TipoDocumento = null;
			MovimientosCaja.Clear();
			MovimientosStock.Clear();
			ReimpresionesDocumentos.Clear();
			PagoEnRecibos.Clear();
			CFEData = null;
			DatosSecundarios = null;
		}

		/// <summary>
		/// Keeps Empresa.Documentos and IDEmpresa in line with the new reference, then logs the
		/// change. IDEmpresa is not nullable, so clearing Empresa leaves the key as it was.
		/// </summary>
		private void FixupEmpresa(Empresa previousValue)
		{
			// During deserialization both ends arrive from the stream, so no inverse update, key
			// copy or logging happens.
			if (IsDeserializing)
			{
				return;
			}
	
			// The Contains checks keep this document from being added twice, and stop a remove
			// when it is already absent.
			if (previousValue != null && previousValue.Documentos.Contains(this))
			{
				previousValue.Documentos.Remove(this);
			}
	
			if (Empresa != null)
			{
				if (!Empresa.Documentos.Contains(this))
				{
					Empresa.Documentos.Add(this);
				}
				// The key is copied through the IDEmpresa setter, which logs it as a scalar
				// change. Empresa now carries that same ID, so the setter does not clear the
				// reference.
				IDEmpresa = Empresa.IDEmpresa;
			}
	
			if (ChangeTracker.ChangeTrackingEnabled)
			{
				// If the reference is set back to the logged original, the entry is dropped
				// because nothing differs any more. Otherwise previousValue is recorded. Example:
				// Empresa A replaced by B logs A, and setting A again removes the entry.
				if (ChangeTracker.OriginalValues.ContainsKey("Empresa")
					&& (ChangeTracker.OriginalValues["Empresa"] == Empresa))
				{
					ChangeTracker.OriginalValues.Remove("Empresa");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("Empresa", previousValue);
				}
				// A newly linked Empresa that is not tracking yet is started, so later edits to it
				// are logged too.
				if (Empresa != null && !Empresa.ChangeTracker.ChangeTrackingEnabled)
				{
					Empresa.StartTracking();
				}
			}
		}

		/// <summary>
		/// skipKeys lets a caller clear the reference without nulling IDImpuestoIVA; the
		/// ImpuestoIVA setter uses the default false.
		/// </summary>
		private void FixupImpuestoIVA(Impuesto previousValue, bool skipKeys = false)
		{
			if (IsDeserializing)
			{
				return;
			}
	
			if (previousValue != null && previousValue.Documentos.Contains(this))
			{
				previousValue.Documentos.Remove(this);
			}
	
			if (ImpuestoIVA != null)
			{
				if (!ImpuestoIVA.Documentos.Contains(this))
				{
					ImpuestoIVA.Documentos.Add(this);
				}
				IDImpuestoIVA = ImpuestoIVA.IDImpuesto;
			}
			else if (!skipKeys)
			{
				// With no reference and skipKeys false, the nullable key is cleared too, so
				// dropping ImpuestoIVA also drops the stored link.
				IDImpuestoIVA = null;
			}
	
			if (ChangeTracker.ChangeTrackingEnabled)
			{
				if (ChangeTracker.OriginalValues.ContainsKey("ImpuestoIVA")
					&& (ChangeTracker.OriginalValues["ImpuestoIVA"] == ImpuestoIVA))
				{
					ChangeTracker.OriginalValues.Remove("ImpuestoIVA");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("ImpuestoIVA", previousValue);
				}
				if (ImpuestoIVA != null && !ImpuestoIVA.ChangeTracker.ChangeTrackingEnabled)
				{
					ImpuestoIVA.StartTracking();
				}
			}
		}

		/// <summary>
		/// Same steps as FixupImpuestoIVA for the Moneda link and the nullable IDMoneda.
		/// </summary>
		private void FixupMoneda(Moneda previousValue, bool skipKeys = false)
		{
			if (IsDeserializing)
			{
				return;
			}
	
			if (previousValue != null && previousValue.Documentos.Contains(this))
			{
				previousValue.Documentos.Remove(this);
			}
	
			if (Moneda != null)
			{
				if (!Moneda.Documentos.Contains(this))
				{
					Moneda.Documentos.Add(this);
				}
				IDMoneda = Moneda.IDMoneda;
			}
			else if (!skipKeys)
			{
				IDMoneda = null;
			}
	
			if (ChangeTracker.ChangeTrackingEnabled)
			{
				if (ChangeTracker.OriginalValues.ContainsKey("Moneda")
					&& (ChangeTracker.OriginalValues["Moneda"] == Moneda))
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
		/// Same steps as FixupImpuestoIVA for the POS link and the nullable IDPOS.
		/// </summary>
		private void FixupPOS(POS previousValue, bool skipKeys = false)
		{
			if (IsDeserializing)
			{
				return;
			}
	
			if (previousValue != null && previousValue.Documentos.Contains(this))
			{
				previousValue.Documentos.Remove(this);
			}
	
			if (POS != null)
			{
				if (!POS.Documentos.Contains(this))
				{
					POS.Documentos.Add(this);
				}
				IDPOS = POS.IDPOS;
			}
			else if (!skipKeys)
			{
				IDPOS = null;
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
				if (POS != null && !POS.ChangeTracker.ChangeTrackingEnabled)
				{
					POS.StartTracking();
				}
			}
		}

		/// <summary>
		/// Self-referencing variant: this document is kept in the next sheet's HojasAnteriores, and
		/// its key is copied from ProximaHoja.IDDocumento.
		/// </summary>
		private void FixupProximaHoja(Documento previousValue, bool skipKeys = false)
		{
			if (IsDeserializing)
			{
				return;
			}
	
			// The old next sheet loses this document from its HojasAnteriores, whose own handler
			// then finds that this ProximaHoja no longer points there and leaves it alone.
			if (previousValue != null && previousValue.HojasAnteriores.Contains(this))
			{
				previousValue.HojasAnteriores.Remove(this);
			}
	
			if (ProximaHoja != null)
			{
				if (!ProximaHoja.HojasAnteriores.Contains(this))
				{
					ProximaHoja.HojasAnteriores.Add(this);
				}
				// A next sheet whose IDDocumento was never set passes its current value, 0 by
				// default, into IDProximaHoja.
				IDProximaHoja = ProximaHoja.IDDocumento;
			}
			else if (!skipKeys)
			{
				IDProximaHoja = null;
			}
	
			if (ChangeTracker.ChangeTrackingEnabled)
			{
				if (ChangeTracker.OriginalValues.ContainsKey("ProximaHoja")
					&& (ChangeTracker.OriginalValues["ProximaHoja"] == ProximaHoja))
				{
					ChangeTracker.OriginalValues.Remove("ProximaHoja");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("ProximaHoja", previousValue);
				}
				if (ProximaHoja != null && !ProximaHoja.ChangeTracker.ChangeTrackingEnabled)
				{
					ProximaHoja.StartTracking();
				}
			}
		}

		/// <summary>
		/// Only the key and the tracking log are updated. Clearing Sucursal leaves IDSucursal
		/// unchanged, because that key is not nullable.
		/// </summary>
		private void FixupSucursal(Sucursal previousValue)
		{
			if (IsDeserializing)
			{
				return;
			}
	
			if (Sucursal != null)
			{
				IDSucursal = Sucursal.IDSucursal;
			}
	
			if (ChangeTracker.ChangeTrackingEnabled)
			{
				if (ChangeTracker.OriginalValues.ContainsKey("Sucursal")
					&& (ChangeTracker.OriginalValues["Sucursal"] == Sucursal))
				{
					ChangeTracker.OriginalValues.Remove("Sucursal");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("Sucursal", previousValue);
				}
				if (Sucursal != null && !Sucursal.ChangeTracker.ChangeTrackingEnabled)
				{
					Sucursal.StartTracking();
				}
			}
		}

		/// <summary>
		/// Same steps as FixupEmpresa for TipoDocumento.Documentos and the non-nullable
		/// IDTipoDocumento.
		/// </summary>
		private void FixupTipoDocumento(TipoDocumento previousValue)
		{
			if (IsDeserializing)
			{
				return;
			}
	
			if (previousValue != null && previousValue.Documentos.Contains(this))
			{
				previousValue.Documentos.Remove(this);
			}
	
			if (TipoDocumento != null)
			{
				if (!TipoDocumento.Documentos.Contains(this))
				{
					TipoDocumento.Documentos.Add(this);
				}
				IDTipoDocumento = TipoDocumento.IDTipoDocumento;
			}
	
			if (ChangeTracker.ChangeTrackingEnabled)
			{
				if (ChangeTracker.OriginalValues.ContainsKey("TipoDocumento")
					&& (ChangeTracker.OriginalValues["TipoDocumento"] == TipoDocumento))
				{
					ChangeTracker.OriginalValues.Remove("TipoDocumento");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("TipoDocumento", previousValue);
				}
				if (TipoDocumento != null && !TipoDocumento.ChangeTracker.ChangeTrackingEnabled)
				{
					TipoDocumento.StartTracking();
				}
			}
		}

		/// <summary>
		/// Unlike the reference fixups above, it moves the cascade-delete hook before the
		/// IsDeserializing check. A CFEData assigned by the serializer is therefore still hooked to
		/// this tracker.
		/// </summary>
		private void FixupCFEData(CFEData previousValue)
		{
			if (previousValue != null)
			{
				ChangeTracker.ObjectStateChanging -= previousValue.HandleCascadeDelete;
			}
	
			if (CFEData != null)
			{
				ChangeTracker.ObjectStateChanging += CFEData.HandleCascadeDelete;
			}
	
			if (IsDeserializing)
			{
				return;
			}
	
			// The old CFEData is detached only if it still points here, so one that was moved to
			// another document keeps its new owner.
			if (previousValue != null && ReferenceEquals(previousValue.Documento, this))
			{
				previousValue.Documento = null;
			}
	
			// Assigning CFEData.Documento runs that entity's own setter and makes the one-to-one
			// link two-way.
			if (CFEData != null)
			{
				CFEData.Documento = this;
			}
	
			if (ChangeTracker.ChangeTrackingEnabled)
			{
				if (ChangeTracker.OriginalValues.ContainsKey("CFEData")
					&& (ChangeTracker.OriginalValues["CFEData"] == CFEData))
				{
					ChangeTracker.OriginalValues.Remove("CFEData");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("CFEData", previousValue);
					// When the change is not a revert to the logged original, a replaced CFEData
					// in any state but Added is marked deleted. One still in Added is simply
					// dropped from the link.
					if (previousValue != null && previousValue.ChangeTracker.State != ObjectState.Added)
					{
						previousValue.MarkAsDeleted();
					}
				}
				if (CFEData != null && !CFEData.ChangeTracker.ChangeTrackingEnabled)
				{
					CFEData.StartTracking();
				}
			}
		}

		/// <summary>
		/// Same rules as FixupCFEData: the cascade-delete hook moves even while deserializing, and
		/// a replaced value not in Added is marked deleted.
		/// </summary>
		private void FixupDatosSecundarios(DocumentoDatosSecundarios previousValue)
		{
			if (previousValue != null)
			{
				ChangeTracker.ObjectStateChanging -= previousValue.HandleCascadeDelete;
			}
	
			if (DatosSecundarios != null)
			{
				ChangeTracker.ObjectStateChanging += DatosSecundarios.HandleCascadeDelete;
			}
	
			if (IsDeserializing)
			{
				return;
			}
	
			if (previousValue != null && ReferenceEquals(previousValue.Documento, this))
			{
				previousValue.Documento = null;
			}
	
			if (DatosSecundarios != null)
			{
				DatosSecundarios.Documento = this;
			}
	
			if (ChangeTracker.ChangeTrackingEnabled)
			{
				if (ChangeTracker.OriginalValues.ContainsKey("DatosSecundarios")
					&& (ChangeTracker.OriginalValues["DatosSecundarios"] == DatosSecundarios))
				{
					ChangeTracker.OriginalValues.Remove("DatosSecundarios");
				}
				else
				{
					ChangeTracker.RecordOriginalValue("DatosSecundarios", previousValue);
					if (previousValue != null && previousValue.ChangeTracker.State != ObjectState.Added)
					{
						previousValue.MarkAsDeleted();
					}
				}
				if (DatosSecundarios != null && !DatosSecundarios.ChangeTracker.ChangeTrackingEnabled)
				{
					DatosSecundarios.StartTracking();
				}
			}
		}

		/// <summary>
		/// Handles additions and removals in Formularios; it does not run when the whole collection
		/// is replaced through the setter.
		/// </summary>
		private void FixupFormularios(object sender, NotifyCollectionChangedEventArgs e)
		{
			// This is the principal end in an association that performs cascade deletes.
			// Update the event listener to refer to the new dependent.
	
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (DocumentoFormulario item in e.NewItems)
				{
					// Pointing each new item back here runs the item's own setter, which handles
					// that side of the link.
					item.Documento = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("Formularios", item);
					}
					// The hook is made outside the tracking check, so it exists even while
					// tracking is off; the removal branch undoes it the same way.
					ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
				}
			}
	
			if (e.OldItems != null)
			{
				foreach (DocumentoFormulario item in e.OldItems)
				{
					// The back reference is cleared only if it still names this document, so an
					// item already moved elsewhere keeps its new owner.
					if (ReferenceEquals(item.Documento, this))
					{
						item.Documento = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("Formularios", item);
					}
					ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
				}
			}
		}

		/// <summary>
		/// Same shape as the other collection handlers, but the back reference is ProximaHoja and
		/// there is no cascade-delete hook.
		/// </summary>
		private void FixupHojasAnteriores(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (Documento item in e.NewItems)
				{
					// Setting ProximaHoja runs FixupProximaHoja on the item. That fixup finds the
					// item already in this collection, so it only copies IDProximaHoja and logs
					// the change.
					item.ProximaHoja = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("HojasAnteriores", item);
					}
				}
			}
	
			if (e.OldItems != null)
			{
				foreach (Documento item in e.OldItems)
				{
					// On removal the item's ProximaHoja is cleared only when it still names this
					// document; that in turn clears IDProximaHoja, since skipKeys is false.
					if (ReferenceEquals(item.ProximaHoja, this))
					{
						item.ProximaHoja = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("HojasAnteriores", item);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern as FixupHojasAnteriores, with the back reference on
		/// MovimientoCaja.Documento.
		/// </summary>
		private void FixupMovimientosCaja(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (MovimientoCaja item in e.NewItems)
				{
					item.Documento = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("MovimientosCaja", item);
					}
				}
			}
	
			if (e.OldItems != null)
			{
				foreach (MovimientoCaja item in e.OldItems)
				{
					if (ReferenceEquals(item.Documento, this))
					{
						item.Documento = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("MovimientosCaja", item);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern, with the back reference on MovimientoStock.Documento.
		/// </summary>
		private void FixupMovimientosStock(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (MovimientoStock item in e.NewItems)
				{
					item.Documento = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("MovimientosStock", item);
					}
				}
			}
	
			if (e.OldItems != null)
			{
				foreach (MovimientoStock item in e.OldItems)
				{
					if (ReferenceEquals(item.Documento, this))
					{
						item.Documento = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("MovimientosStock", item);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern, with the back reference on ReimpresionDocumento.Documento.
		/// </summary>
		private void FixupReimpresionesDocumentos(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (ReimpresionDocumento item in e.NewItems)
				{
					item.Documento = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("ReimpresionesDocumentos", item);
					}
				}
			}
	
			if (e.OldItems != null)
			{
				foreach (ReimpresionDocumento item in e.OldItems)
				{
					if (ReferenceEquals(item.Documento, this))
					{
						item.Documento = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("ReimpresionesDocumentos", item);
					}
				}
			}
		}

		private void FixupPagoEnRecibos(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}
	
			if (e.NewItems != null)
			{
				foreach (ReciboDocumentoPago item in e.NewItems)
				{
					// The back reference for these items is DocumentoPago, so the removal branch
					// below checks and clears that property.
					item.DocumentoPago = this;
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (!item.ChangeTracker.ChangeTrackingEnabled)
						{
							item.StartTracking();
						}
						ChangeTracker.RecordAdditionToCollectionProperties("PagoEnRecibos", item);
					}
				}
			}
	
			if (e.OldItems != null)
			{
				foreach (ReciboDocumentoPago item in e.OldItems)
				{
					if (ReferenceEquals(item.DocumentoPago, this))
					{
						item.DocumentoPago = null;
					}
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						ChangeTracker.RecordRemovalFromCollectionProperties("PagoEnRecibos", item);
					}
				}
			}
		}

		/// <summary>
		/// Documents with a positive ID hash by that key. An ID of 0 or less falls back to the
		/// object's default hash, so a new document's hash changes once it gets a key.
		/// </summary>
		public override int GetHashCode()
		{
			// The long-to-int cast keeps the low 32 bits under default unchecked arithmetic.
			// Example: ID 42 hashes to 42, and ID 4294967298 hashes to 2.
			if (ID > 0)
				return (int)ID;
			else
				return base.GetHashCode();
		}
		
		#endregion
		#region Private members
		/// <summary>
		/// Static, so it is shared by every Documento and subclass instance in the process; nothing
		/// here resets it.
		/// </summary>
		private static int NumeradorDocumento = 0;
		#endregion

		#region Miembros de ISTEntity

		public Documento()
        {
			// Pre-increment. The first instance built gets NumeroInterno 1 and the second gets 2,
			// whatever their subclass.
			this.NumeroInterno = (NumeradorDocumento += 1);
			// A new document starts with the TEMP serie, which also gets it past the SerieInterna
			// null check in Validate.
			SerieInterna = SERIE_INTERNA_TEMPORAL;
			// These setters run through ChangeTracker, which is created here and logs each value
			// as a change from the defaults.
			VersionApp = ApplicationHelper.GetApplicationClickOnceVersion();
            ACTIVE_FOR_REPLICATION = true;
        }

		#region Constantes
		public const string SERIE_INTERNA_TEMPORAL = "TEMP";
		#endregion

		#region Validaciones

		/// <summary>
		/// Valida los datos del documento
		/// </summary>
		public virtual void Validate()
		{
			// Checks run in order, and the first failure throws InvalidPropertyValueException
			// naming that property. Each reference check passes the navigation selector to
			// IDsHelper.ReferenceNulleableID, and a null result rejects the document.
			if (IDsHelper.ReferenceNulleableID<Documento, Empresa>(this, x => x.Empresa) == null)
				throw new InvalidPropertyValueException(this, "Empresa");

			if (IDsHelper.ReferenceNulleableID<Documento, Sucursal>(this, x => x.Sucursal) == null)
				throw new InvalidPropertyValueException(this, "Sucursal");
			
			// Only null fails here; an empty serie passes.
			if (SerieInterna == null)
				throw new InvalidPropertyValueException(this, "SerieInterna");

			// FechaDocumento is not nullable, so the lifted comparison matches a direct one.
			// DateTime.MinValue is also default(DateTime), so a date that was never set fails.
			DateTime? temp = FechaDocumento;
			if (temp == DateTime.MinValue)
				throw new InvalidPropertyValueException(this, "FechaDocumento");

			if (IDsHelper.ReferenceNulleableID<Documento, TipoDocumento>(this, x => x.TipoDocumento) == null)
				throw new InvalidPropertyValueException(this, "TipoDocumento");
		}
		#endregion

		#region Restricciones Unique

		/// <summary>
		/// Determina nombre y lista de propiedades de la(s) restricion(es) de unicidad
		/// de la clase (que no esten dadas por su clave primaria).
		/// </summary>
		/// <returns>Null si no tiene restricciones de unicidad.</returns>
		public virtual List<UniqueConstraint> GetUniqueKeyProperties()
		{
			// Subclasses may override this to supply their own constraint list.
			return null;
		}
		#endregion

		#endregion

		#region Miembros de object
		/// <summary>
		/// Equality is delegated to IsEntityEqual; GetHashCode is overridden above alongside it.
		/// </summary>
		public override bool Equals(object o)
		{
			return this.IsEntityEqual(o);
		}

		#endregion

		#region Métodos utilitarios relacionados al documento

		/// <summary>
		/// Devuelve la serie y el número del documento combinados según  serieInterna-numeroInterno.
		/// Si serieInterna no está definido, devuelva solo númeroInterno
		/// </summary>
		/// <returns>String con serie-número</returns>
		public string SerieYNroInterno
		{
			get
			{
				// Passes the non-nullable NumeroInterno, so the number part is never empty here.
				return  Documento.GetSerieYNumero(SerieInterna, NumeroInterno);
			}
		}

		/// <summary>
		/// Example: ("TEMP", 5) gives "TEMP-5", (null, 5) or ("", 5) gives "5", and ("A", null)
		/// gives "A-".
		/// </summary>
		public static string GetSerieYNumero(string serie, long? numero)
		{
			// A null number becomes an empty string, so the format below still runs and keeps the
			// dash after a serie.
			string snum = (numero.HasValue ? numero.Value.ToString() : "");
			
			if (!string.IsNullOrEmpty(serie))
				return string.Format("{0}-{1}", serie, snum);
			else
				return snum;
		}

		/// <summary>
		/// Devuelve el nombre del documento.
		/// </summary>
		public string Nombre
		{
			get
			{
				// Without a loaded TipoDocumento only the serie-number is shown. Otherwise the
				// type name comes first, for example "Nota TEMP-3" when the name is "Nota".
				if (TipoDocumento == null)
					return SerieYNroInterno;
				return TipoDocumento.Nombre
						+ " "
						+ SerieYNroInterno;
			}
		}

		/// <summary>
		/// ToString goes through Nombre, so the display text depends on whether TipoDocumento is
		/// loaded.
		/// </summary>
		public override string ToString()
		{
			return Nombre;
		}

		/// <summary>
		/// Cantidad de líneas del documento.
		/// </summary>
		public virtual int CantLineas
        {
            // The base class has no line count and throws ErrorDeProgramacionException naming the
            // runtime type. Each subclass read through this property has to override it.
            get { throw new MileLio.Commons.Exceptions.ErrorDeProgramacionException("La clase documento es abstracta, se debe declarar la propiedad CantLineas en la clase: " + this.GetType().Name); }
        }
        
		public bool EsReimpresion
        {
            get 
            {
                // Reading the collection creates it if it is still null. The result is true as
                // soon as it holds one item, for example a single reprint entry.
                return ReimpresionesDocumentos.Any();
            }
        }
        #endregion

    }

}

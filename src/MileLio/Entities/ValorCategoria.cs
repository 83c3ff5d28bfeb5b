/*
 * Models one category value: a code, a display value, an RGB color string, an optional parent
 * value and a category, linked to products, SKUs, images and management-unit structures. It is a
 * self-tracking entity: each scalar setter records the old value in ChangeTracker and raises a
 * change notification, which marks the entity Modified. Reference setters and the collection
 * change handlers run the Fixup methods. These keep both ends of each association and the matching
 * foreign-key field in step. While DataContract deserialization runs, IsDeserializing suspends all
 * fixup, and tracking is switched on once it finishes. Moving to the Deleted state clears every
 * navigation property.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace MileLio.Entities  {
    /// <summary>
    /// IsReference=true makes the serializer keep object identity, so the parent/child and category
    /// back-references can form cycles without duplicating objects. The KnownType list names the
    /// related entity types that can appear in the object graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(CategoriaProducto))]
    [KnownType(typeof(EstructuraUnidadGestion))]
    [KnownType(typeof(ValorCategoria))]
    [KnownType(typeof(Producto))]
    [KnownType(typeof(SKU))]
    [KnownType(typeof(ProductoImagen))]
    public class ValorCategoria: INotifyPropertyChanged, System.IComparable<ValorCategoria>, MileLio.Commons.Interfaces.ISTEntity, System.IComparable, IObjectWithChangeTracker, MileLio.Commons.Interfaces.ISTAuditableEntity {
    
    	#region Private Fields
    
        /// <summary>
        /// Backing field of the key; only IDValorCategoria and the read-only ID expose it.
        /// </summary>
        private long _iDValorCategoria;
        private string _codigo;
        private string _colorRGB;
        private string _valor;
        private long _iDCategoria;
        /// <summary>
        /// Null goes with having no parent: FixupValorPadre sets it to null when ValorPadre becomes
        /// null.
        /// </summary>
        private Nullable<long> _iDValorPadre;
        private long _usrCreacion;
        private System.DateTime _fechaCreacion;
        private Nullable<long> _usrModificacion;
        private Nullable<System.DateTime> _fechaModificacion;
        private Nullable<double> _dato1;
        private Nullable<double> _dato2;
        private Nullable<double> _dato3;
        private string _dato4;
        private string _dato5;
        private string _dato6;
        /// <summary>
        /// Stored as an array reference, so its setter compares references, not contents.
        /// </summary>
        private byte[] _rowVersion;
        private bool _borrado;
        private CategoriaProducto _categoria;
        /// <summary>
        /// Each collection field starts null and is created lazily by its getter, which also
        /// attaches the matching Fixup handler.
        /// </summary>
        private TrackableCollection<EstructuraUnidadGestion> _estructurasUnidadesGestionDefecto;
        /// <summary>
        /// Children in the self-referencing hierarchy; each child's ValorPadre points back to this
        /// instance.
        /// </summary>
        private TrackableCollection<ValorCategoria> _valoresHijos;
        private ValorCategoria _valorPadre;
        private TrackableCollection<EstructuraUnidadGestion> _estructuraesUnidadesGestion;
        private TrackableCollection<Producto> _productos;
        private TrackableCollection<SKU> _sKUs;
        private TrackableCollection<ProductoImagen> _producto_Imagen;
    
        #endregion
        
        /// <summary>
        /// Plain in-memory value with no change tracking and no notification; nothing in this class
        /// sets or reads it.
        /// </summary>
        public int Level { get; set; }
    
        /// <summary>
        /// Read-only in practice: the getter gives the parent's Valor, or an empty string when
        /// there is no parent, and the setter discards what it is given.
        /// </summary>
        public string PadreValor
        {
            get { return this.ValorPadre == null ? "" : this.ValorPadre.Valor; }
            set { }
        }
        
        /// <summary>
        /// Formats the parsed Color as two-digit uppercase hex per channel; for ColorRGB
        /// "12,34,255" it yields "#0C22FF".
        /// </summary>
        public string HexColor
        {
            get { return string.Format("#{0:X2}{1:X2}{2:X2}", this.Color.R, this.Color.G, this.Color.B); }
        }
        
        /// <summary>
        /// For Valor "Rojo" and Codigo "R1" this gives "Rojo (R1)". A null part is concatenated as
        /// an empty string.
        /// </summary>
        public string ValorYCodigo
        {
            get { return Valor + " (" + Codigo + ")"; }
        }
        
        /// <summary>
        /// Derived from ColorRGB on every read and not stored separately. A null or blank string
        /// reads as black.
        /// </summary>
        public System.Windows.Media.Color Color
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.ColorRGB))
                    return System.Windows.Media.Color.FromRgb(0, 0, 0);
                // Splits on commas and drops empty entries, so "12,,34,255" still reads as 12, 34,
                // 255. Fewer than three parts throws an index exception, and a part outside 0–255
                // or one that is not a number makes Convert.ToByte throw.
                var c = ColorRGB.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                return System.Windows.Media.Color.FromRgb(Convert.ToByte(c[0]), Convert.ToByte(c[1]), Convert.ToByte(c[2]));
            }
            // Writing a color that equals the current parsed one does nothing. Otherwise it
            // rewrites ColorRGB, which raises "ColorRGB" and records the original string, and then
            // raises "Color" as well.
            set
            {
                if (!this.Color.Equals(value))
                {
                    // Writes the channels as decimal text without spaces, for example "12,34,255",
                    // the same form the getter parses back.
                    this.ColorRGB = value.R.ToString() + "," + value.G.ToString() + "," + value.B.ToString();
                    OnPropertyChanged("Color");
                }
            }
        }

        /// <summary>
        /// Indica si esta seleccionado o no en algun contexto, no es una propiedad de la tabla
        /// ya que es temporal, no almacena estados.
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// Created empty in the constructor and separate from ValoresHijos: it is not a DataMember,
        /// and nothing here keeps the two collections in sync.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ValorCategoria> Hijos { get; set; }

        /// <summary>
        /// For Codigo "R1" and Valor "Rojo" this gives "R1 - Rojo", the reverse order of
        /// ValorYCodigo.
        /// </summary>
        public string CodigoValor
        {
            get { return this.Codigo + " - " + this.Valor; }
        }

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public ValorCategoria()
        {
            // A freshly constructed instance always has a null ColorRGB, so this sets "0,0,0".
            // Going through the setter creates the ChangeTracker lazily and records the original
            // value. The Color assignment below then parses back to black, finds it equal and
            // changes nothing.
            if (this.ColorRGB == null)
                this.ColorRGB = "0,0,0";
            string[] c = this.ColorRGB.Split(',');
            this.Color = System.Windows.Media.Color.FromRgb(byte.Parse(c[0]), byte.Parse(c[1]), byte.Parse(c[2]));
            Hijos = new System.Collections.ObjectModel.ObservableCollection<ValorCategoria>();
        }

        /// <summary>
        /// Orders by Valor using string.CompareTo, which is culture-sensitive. This instance's
        /// Valor must not be null, and a null other throws when its Valor is read.
        /// </summary>
        public int CompareTo(ValorCategoria other)
        {
            return this.Valor.CompareTo(other.Valor);
        }

        /// <summary>
        /// Checks in a fixed order and throws on the first failure, so only one property is
        /// reported per call. A category counts as present if either the reference or a non-zero
        /// IDCategoria is set.
        /// </summary>
        public void Validate()
        {
            if (this.Categoria == null && this.IDCategoria == 0)
			{
				throw new MileLio.Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Categoria");
			}

            // IsNullOrEmpty lets a value made only of spaces pass; the same holds for Codigo
            // below.
            if (string.IsNullOrEmpty(this.Valor))
            {
                throw new MileLio.Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Valor");
            }
            
            if (string.IsNullOrEmpty(this.Codigo))
            {
                throw new MileLio.Commons.Exceptions.Validation.InvalidPropertyValueException(this, "Codigo");
            }
        }
        
        /// <summary>
        /// Always returns exactly one constraint; the list is created with capacity 1 for that
        /// reason.
        /// </summary>
        public List<MileLio.Commons.Utils.UniqueConstraint> GetUniqueKeyProperties()
        {
            var lUniqueConstraints = new List<MileLio.Commons.Utils.UniqueConstraint>(1);

            // When the category forbids repeated codes, (category id, Codigo) must be unique and
            // the message quotes the code. In every other case, including a null Categoria, the
            // else branch applies.
            if (this.Categoria != null && !this.Categoria.PermiteRepetirCodigos)
            {
                lUniqueConstraints.Add(new MileLio.Commons.Utils.UniqueConstraint<ValorCategoria>(
                        MileLio.Commons.Utils.StringUtils.FormatString("Ya existe el código {0}", this.Codigo),
                    		x => x.Categoria.IDCategoriaProducto,
                    		x => x.Codigo
                    )
                );
            } else
            {
                // Here repeated codes are allowed, so uniqueness widens to (category id, Codigo,
                // Valor), and no message is supplied. The selectors read
                // x.Categoria.IDCategoriaProducto, so they need Categoria to be set on the
                // entities they are run on.
                lUniqueConstraints.Add(new MileLio.Commons.Utils.UniqueConstraint<ValorCategoria>(null,
                        x => x.Categoria.IDCategoriaProducto,
                    		x => x.Codigo,
                    		x => x.Valor
                    )
                );
            }
            return lUniqueConstraints;
        }

		/// <summary>
		/// Equality is delegated to IsEntityEqual; GetHashCode at the end of the class is
		/// overridden alongside it.
		/// </summary>
		public override bool Equals(Object o)
		{
		    return this.IsEntityEqual(o);
		}

		/// <summary>
		/// Returns Valor unchanged, which may be null.
		/// </summary>
		public override String ToString()
		{
		    return this.Valor;
		}
        
        /// <summary>
        /// Returns only 0 or 1: 0 when Equals holds and 1 otherwise. It separates equal from
        /// unequal objects but gives no ordering.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (this.Equals(obj))
                return 0;
            else
                return 1;
        }
    
        /// <summary>
        /// Read-only alias of IDValorCategoria, used by GetHashCode.
        /// </summary>
        [DataMember]
        public long ID
        {
        	 get { return this._iDValorCategoria; }
        }
    
    	#region Primitive Properties
    
    	/// <summary>
    	/// Both the static and the instance form report the same key property name, so callers can
    	/// get it with or without an instance.
    	/// </summary>
    	[DataMember]
        public static string StaticIDPropertyName
        {
            get { return "IDValorCategoria"; }
        }
        
        [DataMember]
        public string IDPropertyName
        {
            get { return "IDValorCategoria"; }
        }
        
        /// <summary>
        /// The key is a single property, IDValorCategoria, so both forms return true.
        /// </summary>
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return true; }
        }
        
        [DataMember]
        public bool HasOnePropertyID
        {
            get { return true; }
        }
        
        /// <summary>
        /// Key property: changing it is refused while tracking is on, unless the entity is still in
        /// the Added state.
        /// </summary>
        [DataMember]
        public long IDValorCategoria
        {
            get { return _iDValorCategoria; }
            set
            {
                if (_iDValorCategoria != value)
                {
                    // Example: a tracked entity in state Modified that is given a new id throws
                    // here before the field changes. An untracked entity, or one in Added, accepts
                    // the new id.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'IDValorCategoria' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");

                    _iDValorCategoria = value;
                    OnPropertyChanged("IDValorCategoria");
                }
            }
        }
        /// <summary>
        /// Every scalar setter below follows one pattern: skip equal values, record the old value
        /// under the property name, store the new one, then call OnPropertyChanged. That call can
        /// move the entity to Modified.
        /// </summary>
        [DataMember]
        public string Codigo
        {
            get { return _codigo; }
            set
            {
                if (_codigo != value)
                {
                    // The original value is recorded before the field is overwritten, so the
                    // tracker still sees the pre-change value.
                    ChangeTracker.RecordOriginalValue("Codigo", _codigo);
                    _codigo = value;
                    OnPropertyChanged("Codigo");
                }
            }
        }
        [DataMember]
        public string ColorRGB
        {
            get { return _colorRGB; }
            set
            {
                if (_colorRGB != value)
                {
                    ChangeTracker.RecordOriginalValue("ColorRGB", _colorRGB);
                    _colorRGB = value;
                    OnPropertyChanged("ColorRGB");
                }
            }
        }
        [DataMember]
        public string Valor
        {
            get { return _valor; }
            set
            {
                if (_valor != value)
                {
                    ChangeTracker.RecordOriginalValue("Valor", _valor);
                    _valor = value;
                    OnPropertyChanged("Valor");
                }
            }
        }
        /// <summary>
        /// Foreign key to the category. It must agree with Categoria.IDCategoriaProducto whenever
        /// both are set.
        /// </summary>
        [DataMember]
        public long IDCategoria
        {
            get { return _iDCategoria; }
            set
            {
                if (_iDCategoria != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCategoria", _iDCategoria);
                    // During deserialization the reference and key arrive separately, so the
                    // consistency check is skipped to avoid dropping a reference that is still
                    // valid.
                    if (!IsDeserializing)
                    {
                        if (Categoria != null && Categoria.IDCategoriaProducto != value)
                        {
                            // A key that no longer matches the loaded category detaches that
                            // category. Setting Categoria to null runs FixupCategoria, which
                            // removes this value from the old category's Valores.
                            Categoria = null;
                        }
                    }
                    _iDCategoria = value;
                    OnPropertyChanged("IDCategoria");
                }
            }
        }
        /// <summary>
        /// Foreign key to the parent value, kept consistent with ValorPadre in the same way
        /// IDCategoria is kept consistent with Categoria.
        /// </summary>
        [DataMember]
        public Nullable<long> IDValorPadre
        {
            get { return _iDValorPadre; }
            set
            {
                if (_iDValorPadre != value)
                {
                    ChangeTracker.RecordOriginalValue("IDValorPadre", _iDValorPadre);
                    if (!IsDeserializing)
                    {
                        // Trace: the key is 5, ValorPadre has id 5, and 7 is assigned. ValorPadre
                        // is set to null, and FixupValorPadre sees the old key 5 and sets
                        // IDValorPadre to null through this same setter. The outer setter then
                        // stores 7, so the final key is 7 with no parent reference.
                        if (ValorPadre != null && ValorPadre.IDValorCategoria != value)
                        {
                            ValorPadre = null;
                        }
                    }
                    _iDValorPadre = value;
                    OnPropertyChanged("IDValorPadre");
                }
            }
        }
        /// <summary>
        /// The creation and modification fields below are tracked exactly like the other scalars;
        /// this class does not fill them in itself.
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
        /// <summary>
        /// Dato1 to Dato6 are three nullable numbers and three strings with no rules attached in
        /// this class.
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
        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // An array with the same bytes but a different reference counts as a change and is
                // recorded.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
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

        #endregion
    	#region Navigation Properties
    
        /// <summary>
        /// Reference to the owning category. Unless ManualPropertySet is on, assigning it runs
        /// FixupCategoria to update the category's Valores and IDCategoria, then raises a
        /// navigation notification.
        /// </summary>
        [DataMember]
        public CategoriaProducto Categoria
        {
            get { return _categoria; }
            set
            {
                if (!ReferenceEquals(_categoria, value))
                {
                    CategoriaProducto previousValue = null;
                    // With ManualPropertySet on, only the field changes: no previous value is
                    // captured, no fixup runs and no notification is raised.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _categoria;
                    }
                    _categoria = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCategoria(previousValue);
                        OnNavigationPropertyChanged("Categoria");
                    }
                }
            }
        }
        /// <summary>
        /// Lazily created collection. Replacing it outright is allowed only when tracking is off or
        /// ManualPropertySet is on; the same rules apply to the other collection properties below.
        /// </summary>
        [DataMember]
        public TrackableCollection<EstructuraUnidadGestion> EstructurasUnidadesGestionDefecto
        {
            get
            {
                // Creating the collection and subscribing the Fixup handler together ensures that
                // any later add or remove on it runs the fixup.
                if (_estructurasUnidadesGestionDefecto == null)
                {
                    _estructurasUnidadesGestionDefecto = new TrackableCollection<EstructuraUnidadGestion>();
                    _estructurasUnidadesGestionDefecto.CollectionChanged += FixupEstructurasUnidadesGestionDefecto;
                }
                return _estructurasUnidadesGestionDefecto;
            }
            set
            {
                if (!ReferenceEquals(_estructurasUnidadesGestionDefecto, value))
                {
                    // While tracking is on, swapping the whole collection would bypass the
                    // per-item add and remove records, so it throws instead.
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    // The handler is moved from the old collection to the new one, so the
                    // discarded collection no longer triggers fixups on this entity.
                    if (_estructurasUnidadesGestionDefecto != null)
                    {
                        _estructurasUnidadesGestionDefecto.CollectionChanged -= FixupEstructurasUnidadesGestionDefecto;
                    }
                    _estructurasUnidadesGestionDefecto = value;
                    if (_estructurasUnidadesGestionDefecto != null)
                    {
                        _estructurasUnidadesGestionDefecto.CollectionChanged += FixupEstructurasUnidadesGestionDefecto;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("EstructurasUnidadesGestionDefecto");
                }
            }
        }
        /// <summary>
        /// Adding a child here sets its ValorPadre to this instance through FixupValoresHijos.
        /// </summary>
        [DataMember]
        public TrackableCollection<ValorCategoria> ValoresHijos
        {
            get
            {
                if (_valoresHijos == null)
                {
                    _valoresHijos = new TrackableCollection<ValorCategoria>();
                    _valoresHijos.CollectionChanged += FixupValoresHijos;
                }
                return _valoresHijos;
            }
            set
            {
                if (!ReferenceEquals(_valoresHijos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    if (_valoresHijos != null)
                    {
                        _valoresHijos.CollectionChanged -= FixupValoresHijos;
                    }
                    _valoresHijos = value;
                    if (_valoresHijos != null)
                    {
                        _valoresHijos.CollectionChanged += FixupValoresHijos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("ValoresHijos");
                }
            }
        }
        /// <summary>
        /// Parent in the hierarchy. Assignment runs FixupValorPadre, which updates the parent's
        /// ValoresHijos and IDValorPadre. The parent's collection handler then sets ValorPadre to
        /// the same reference, which does nothing, so the two sides do not loop.
        /// </summary>
        [DataMember]
        public ValorCategoria ValorPadre
        {
            get { return _valorPadre; }
            set
            {
                if (!ReferenceEquals(_valorPadre, value))
                {
                    ValorCategoria previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _valorPadre;
                    }
                    _valorPadre = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupValorPadre(previousValue);
                        OnNavigationPropertyChanged("ValorPadre");
                    }
                }
            }
        }
        /// <summary>
        /// Many-to-many link: FixupEstructuraesUnidadesGestion mirrors each change into the
        /// structure's own Valores collection.
        /// </summary>
        [DataMember]
        public TrackableCollection<EstructuraUnidadGestion> EstructuraesUnidadesGestion
        {
            get
            {
                if (_estructuraesUnidadesGestion == null)
                {
                    _estructuraesUnidadesGestion = new TrackableCollection<EstructuraUnidadGestion>();
                    _estructuraesUnidadesGestion.CollectionChanged += FixupEstructuraesUnidadesGestion;
                }
                return _estructuraesUnidadesGestion;
            }
            set
            {
                if (!ReferenceEquals(_estructuraesUnidadesGestion, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    if (_estructuraesUnidadesGestion != null)
                    {
                        _estructuraesUnidadesGestion.CollectionChanged -= FixupEstructuraesUnidadesGestion;
                    }
                    _estructuraesUnidadesGestion = value;
                    if (_estructuraesUnidadesGestion != null)
                    {
                        _estructuraesUnidadesGestion.CollectionChanged += FixupEstructuraesUnidadesGestion;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("EstructuraesUnidadesGestion");
                }
            }
        }
        /// <summary>
        /// Many-to-many with products, mirrored into each product's ValoresCategoria.
        /// </summary>
        [DataMember]
        public TrackableCollection<Producto> Productos
        {
            get
            {
                if (_productos == null)
                {
                    _productos = new TrackableCollection<Producto>();
                    _productos.CollectionChanged += FixupProductos;
                }
                return _productos;
            }
            set
            {
                if (!ReferenceEquals(_productos, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    if (_productos != null)
                    {
                        _productos.CollectionChanged -= FixupProductos;
                    }
                    _productos = value;
                    if (_productos != null)
                    {
                        _productos.CollectionChanged += FixupProductos;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("Productos");
                }
            }
        }
        /// <summary>
        /// Many-to-many with SKUs, mirrored into each SKU's Valores.
        /// </summary>
        [DataMember]
        public TrackableCollection<SKU> SKUs
        {
            get
            {
                if (_sKUs == null)
                {
                    _sKUs = new TrackableCollection<SKU>();
                    _sKUs.CollectionChanged += FixupSKUs;
                }
                return _sKUs;
            }
            set
            {
                if (!ReferenceEquals(_sKUs, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged -= FixupSKUs;
                    }
                    _sKUs = value;
                    if (_sKUs != null)
                    {
                        _sKUs.CollectionChanged += FixupSKUs;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("SKUs");
                }
            }
        }
        /// <summary>
        /// One-to-many with images: adding an image sets its CategoriaVariante to this instance.
        /// </summary>
        [DataMember]
        public TrackableCollection<ProductoImagen> Producto_Imagen
        {
            get
            {
                if (_producto_Imagen == null)
                {
                    _producto_Imagen = new TrackableCollection<ProductoImagen>();
                    _producto_Imagen.CollectionChanged += FixupProducto_Imagen;
                }
                return _producto_Imagen;
            }
            set
            {
                if (!ReferenceEquals(_producto_Imagen, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    if (_producto_Imagen != null)
                    {
                        _producto_Imagen.CollectionChanged -= FixupProducto_Imagen;
                    }
                    _producto_Imagen = value;
                    if (_producto_Imagen != null)
                    {
                        _producto_Imagen.CollectionChanged += FixupProducto_Imagen;
                    }
                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("Producto_Imagen");
                }
            }
        }
        #endregion
        #region ChangeTracking
        #region INotifyPropertyChanged
    
        /// <summary>
        /// Used by scalar setters. An entity in the Added or Deleted state keeps that state; any
        /// other state becomes Modified before listeners are notified.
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
        /// Used by navigation setters and notifies listeners without changing the tracking state,
        /// so changing only relationships does not mark the entity Modified here.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is implemented explicitly over a private event, so subscribers must go through
        /// the INotifyPropertyChanged interface.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
        
        /// <summary>
        /// Created lazily on first access, so the constructor's ColorRGB assignment already goes
        /// through a tracker. The deletion hook is attached on creation and rewired whenever a
        /// tracker is assigned.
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
            // Unsubscribing from the old tracker first keeps a replaced tracker from clearing this
            // entity's navigations when it changes state later.
            set
            {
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
        /// Runs before the state changes. Moving to Deleted detaches every relationship, so no
        /// related entity keeps referring to this one.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a move of the sender to Deleted propagates; other state changes are ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// True only between the two serialization callbacks below. Every Fixup method and the key
        /// setters check it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Once deserialization finishes, tracking is turned on, so later edits are recorded but
        /// the deserialized values are not.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Setting each reference to null runs its Fixup method with the old value, and each Clear
        /// goes through the collection's own change notification. The related entities are
        /// therefore updated as well as this one.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Categoria = null;
            EstructurasUnidadesGestionDefecto.Clear();
            ValoresHijos.Clear();
            ValorPadre = null;
            EstructuraesUnidadesGestion.Clear();
            Productos.Clear();
            SKUs.Clear();
            Producto_Imagen.Clear();
        }
    
        #endregion
    
    	// Association fixup
    
    	private void FixupCategoria(CategoriaProducto previousValue)
        {
            // All Fixup methods return at once during deserialization, because the other ends are
            // still being built and the keys come from the stream.
            if (IsDeserializing)
            {
                return;
            }
    
            // Detaches from the previous category first, so this value is never listed in two
            // categories.
            if (previousValue != null && previousValue.Valores.Contains(this))
            {
                previousValue.Valores.Remove(this);
            }
    
            if (Categoria != null)
            {
                if (!Categoria.Valores.Contains(this))
                {
                    Categoria.Valores.Add(this);
                }
                // Copies the category's key into IDCategoria. When Categoria becomes null the key
                // is left as it was; only FixupValorPadre clears its key.
                if (IDCategoria != Categoria.IDCategoriaProducto)
                {
                    IDCategoria = Categoria.IDCategoriaProducto;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original equals the new reference, the change has been undone
                // and the record is removed. Otherwise the previous reference is stored as the
                // original.
                if (ChangeTracker.OriginalValues.ContainsKey("Categoria")
                    && (ChangeTracker.OriginalValues["Categoria"] == Categoria))
                {
                    ChangeTracker.OriginalValues.Remove("Categoria");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Categoria", previousValue);
                }
                // A category that is not yet tracked starts tracking once it is attached to a
                // tracked value.
                if (Categoria != null && !Categoria.ChangeTracker.ChangeTrackingEnabled)
                {
                    Categoria.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupCategoria, plus clearing IDValorPadre when the parent becomes null.
        /// skipKeys suppresses that clearing; the one call in this class leaves it false.
        /// </summary>
        private void FixupValorPadre(ValorCategoria previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ValoresHijos.Contains(this))
            {
                previousValue.ValoresHijos.Remove(this);
            }
    
            if (ValorPadre != null)
            {
                if (!ValorPadre.ValoresHijos.Contains(this))
                {
                    ValorPadre.ValoresHijos.Add(this);
                }
                if (IDValorPadre != ValorPadre.IDValorCategoria)
                {
                    IDValorPadre = ValorPadre.IDValorCategoria;
                }
            }
            else if (!skipKeys)
            {
                // The null check avoids a needless setter call and change record when the key is
                // already empty.
                if (IDValorPadre != null)
                {
                    IDValorPadre = null;
                }
            }
    
            // Records the previous parent as the original value, or removes the record when the
            // parent returns to its original reference, and starts tracking on an untracked
            // parent.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ValorPadre")
                    && (ChangeTracker.OriginalValues["ValorPadre"] == ValorPadre))
                {
                    ChangeTracker.OriginalValues.Remove("ValorPadre");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ValorPadre", previousValue);
                }
                if (ValorPadre != null && !ValorPadre.ChangeTracker.ChangeTrackingEnabled)
                {
                    ValorPadre.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Handles each add and remove on EstructurasUnidadesGestionDefecto by setting or clearing
        /// the item's ValorDefecto. When tracking is on, it also records the item under this
        /// collection's name.
        /// </summary>
        private void FixupEstructurasUnidadesGestionDefecto(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // A single event can carry both NewItems and OldItems, for example a replace, so both
            // blocks are checked independently.
            if (e.NewItems != null)
            {
                foreach (EstructuraUnidadGestion item in e.NewItems)
                {
                    // Sets the other end of the one-to-many link; an item added while tracking is
                    // on is also made to track.
                    item.ValorDefecto = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EstructurasUnidadesGestionDefecto", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (EstructuraUnidadGestion item in e.OldItems)
                {
                    // The reference check keeps a removed item from losing a ValorDefecto that
                    // already points to a different value.
                    if (ReferenceEquals(item.ValorDefecto, this))
                    {
                        item.ValorDefecto = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EstructurasUnidadesGestionDefecto", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Trace for adding child C: setting C.ValorPadre runs C's FixupValorPadre. That finds C
        /// already in this.ValoresHijos, so it only syncs C.IDValorPadre, and the event does not
        /// repeat.
        /// </summary>
        private void FixupValoresHijos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ValorCategoria item in e.NewItems)
                {
                    item.ValorPadre = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ValoresHijos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ValorCategoria item in e.OldItems)
                {
                    // On removal C is already out of ValoresHijos, so clearing C.ValorPadre makes
                    // C's fixup find nothing left to remove here. It only nulls C.IDValorPadre.
                    if (ReferenceEquals(item.ValorPadre, this))
                    {
                        item.ValorPadre = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ValoresHijos", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// For many-to-many links, the handler adds this value to or removes it from the item's
        /// Valores instead of setting a single reference.
        /// </summary>
        private void FixupEstructuraesUnidadesGestion(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (EstructuraUnidadGestion item in e.NewItems)
                {
                    // The Contains check keeps this value from being listed twice in the
                    // structure's Valores.
                    if (!item.Valores.Contains(this))
                    {
                        item.Valores.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EstructuraesUnidadesGestion", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (EstructuraUnidadGestion item in e.OldItems)
                {
                    // Removal is mirrored only when this value is actually in the item's
                    // collection.
                    if (item.Valores.Contains(this))
                    {
                        item.Valores.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EstructuraesUnidadesGestion", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same many-to-many pattern, but the product's side of the link is ValoresCategoria.
        /// </summary>
        private void FixupProductos(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Producto item in e.NewItems)
                {
                    // Skips the add when the product already lists this value, so mirroring never
                    // creates a duplicate.
                    if (!item.ValoresCategoria.Contains(this))
                    {
                        item.ValoresCategoria.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Productos", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Producto item in e.OldItems)
                {
                    if (item.ValoresCategoria.Contains(this))
                    {
                        item.ValoresCategoria.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Productos", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same many-to-many pattern for SKUs, using each SKU's Valores.
        /// </summary>
        private void FixupSKUs(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (SKU item in e.NewItems)
                {
                    if (!item.Valores.Contains(this))
                    {
                        item.Valores.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("SKUs", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (SKU item in e.OldItems)
                {
                    if (item.Valores.Contains(this))
                    {
                        item.Valores.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("SKUs", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// One-to-many fixup for images, mirroring FixupEstructurasUnidadesGestionDefecto but
        /// through CategoriaVariante.
        /// </summary>
        private void FixupProducto_Imagen(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ProductoImagen item in e.NewItems)
                {
                    // Reassigns the image to this value even if it pointed to another one before.
                    item.CategoriaVariante = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Producto_Imagen", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ProductoImagen item in e.OldItems)
                {
                    if (ReferenceEquals(item.CategoriaVariante, this))
                    {
                        item.CategoriaVariante = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Producto_Imagen", item);
                    }
                }
            }
        }
    
        #endregion

        /// <summary>
        /// A saved entity with a positive ID hashes by its key, which the cast to int truncates; ID
        /// 42 gives 42. An entity with no ID yet uses the default hash of the object.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
                return (int)this.ID;

            return base.GetHashCode();
        }

    }
}

/*
 * Holds one change-tracked link between an Empleado, a Sucursal and a TipoEmpleado, with a
 * validity range, audit fields and a row version. Each scalar setter that changes a value records
 * the old value in the ChangeTracker, then calls OnPropertyChanged, which moves the tracker to
 * Modified and raises PropertyChanged. Navigation setters run a Fixup method that keeps each
 * related object's EmpleadosVar collection and the matching id property in step, so the id setters
 * and navigation setters call each other. Deserialization sets a flag that pauses fixup and then
 * turns tracking on. Validate, the unique-key list, Equals/GetHashCode and Clone serve the shared
 * entity interfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.ComponentModel;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Utils;
using System.Data.Entity;
using System.Data.Entity.Core;
namespace MileLio.Entities
{
    /// <summary>
    /// IsReference=true makes the serializer keep object identity, so the two-way links between
    /// this entity and each related object's EmpleadosVar collection are written as references.
    /// </summary>
    [DataContract(IsReference=true)]
	[KnownType(typeof(Empleado))]
	[KnownType(typeof(Sucursal))]
	[KnownType(typeof(TipoEmpleado))]
	
    public class SucursalEmpleadosVar: IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity, ICloneable 
    {
		
    	#region Primitive Properties

        [DataMember]
		public long ID
		{
		    // Reads the same field as IDSucursalEmpleadosVar, so ID is just a read-only alias for
		    // the key.
		    get { return _iDSucursalEmpleadosVar; }
		}
		
	    [DataMember]
        public static string StaticIDPropertyName { get { return "IDSucursalEmpleadosVar"; } }
		[DataMember]
        public string IDPropertyName { get { return "IDSucursalEmpleadosVar"; } }
		[DataMember]
        public static bool StaticHasOnePropertyID { get { return true; } }
		[DataMember]
        public bool HasOnePropertyID { get { return true; } }
				private long _iDSucursalEmpleadosVar;
		[DataMember]
        public long IDSucursalEmpleadosVar
        {
			get { return _iDSucursalEmpleadosVar;}
			set
            {
                // The key setter records no original value. Once tracking is on, the key can only
                // change while the state is Added; in any other tracked state a change throws
                // before the field is touched.
                if (_iDSucursalEmpleadosVar != value)
                    {
                        if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'IDSucursalEmpleadosVar' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
    				    _iDSucursalEmpleadosVar = value;
    				    OnPropertyChanged("IDSucursalEmpleadosVar");
                    }            
            }
		}
		private long _iDEmpleado;
		[DataMember]
        public long IDEmpleado
        {
			get { return _iDEmpleado;}
			set
            {
                if (_iDEmpleado != value)
                    {
    				    // The old id is recorded before the navigation property is cleared, so the
    				    // tracker keeps the value from before this edit.
    				    ChangeTracker.RecordOriginalValue("IDEmpleado", _iDEmpleado);
                        if (!IsDeserializing)
                        {
					    // If the loaded Empleado's IDCliente no longer matches the new id, the
					    // reference is dropped. That runs FixupEmpleado, which takes this entity
					    // out of the old Empleado's EmpleadosVar. During deserialization this is
					    // skipped so the order in which members arrive doesn't clear links.
					    if (Empleado != null && Empleado.IDCliente != value)
					    {
						    Empleado = null;
					    }
                        }
    				    _iDEmpleado = value;
    				    OnPropertyChanged("IDEmpleado");
                    }            
            }
		}
		private long _iDSucursal;
		[DataMember]
        public long IDSucursal
        {
			get { return _iDSucursal;}
			set
            {
                if (_iDSucursal != value)
                    {
    				    ChangeTracker.RecordOriginalValue("IDSucursal", _iDSucursal);
                        if (!IsDeserializing)
                        {
					    // As with IDEmpleado: a Sucursal whose IDSucursal differs from the new
					    // value is detached before the field changes.
					    if (Sucursal != null && Sucursal.IDSucursal != value)
					    {
						    Sucursal = null;
					    }
                        }
    				    _iDSucursal = value;
    				    OnPropertyChanged("IDSucursal");
                    }            
            }
		}
		private long _iDTipoEmpleado;
		[DataMember]
        public long IDTipoEmpleado
        {
			get { return _iDTipoEmpleado;}
			set
            {
                if (_iDTipoEmpleado != value)
                    {
    				    ChangeTracker.RecordOriginalValue("IDTipoEmpleado", _iDTipoEmpleado);
                        if (!IsDeserializing)
                        {
					    // As with IDEmpleado: a TipoEmpleado whose IDTipoEmpleado differs from the
					    // new value is detached before the field changes.
					    if (TipoEmpleado != null && TipoEmpleado.IDTipoEmpleado != value)
					    {
						    TipoEmpleado = null;
					    }
                        }
    				    _iDTipoEmpleado = value;
    				    OnPropertyChanged("IDTipoEmpleado");
                    }            
            }
		}
				private string _comentarios;
		[DataMember]
        public string Comentarios
        {
			get { return _comentarios;}
			set
            {
                if (_comentarios != value)
                    {
    				    ChangeTracker.RecordOriginalValue("Comentarios", _comentarios);
    				    _comentarios = value;
    				    OnPropertyChanged("Comentarios");
                    }            
            }
		}
		private long _usrCreacion;
		[DataMember]
        public long UsrCreacion
        {
			get { return _usrCreacion;}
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
		private DateTime _vigenciaDesde;
		[DataMember]
        public DateTime VigenciaDesde
        {
			get { return _vigenciaDesde;}
			set
            {
                if (_vigenciaDesde != value)
                    {
    				    ChangeTracker.RecordOriginalValue("VigenciaDesde", _vigenciaDesde);
    				    _vigenciaDesde = value;
    				    OnPropertyChanged("VigenciaDesde");
                    }            
            }
		}
		private DateTime? _vigenciaHasta;
		[DataMember]
        public DateTime? VigenciaHasta
        {
			get { return _vigenciaHasta;}
			set
            {
                if (_vigenciaHasta != value)
                    {
    				    ChangeTracker.RecordOriginalValue("VigenciaHasta", _vigenciaHasta);
    				    _vigenciaHasta = value;
    				    OnPropertyChanged("VigenciaHasta");
                    }            
            }
		}
		private DateTime _fechaCreacion;
		[DataMember]
        public DateTime FechaCreacion
        {
			get { return _fechaCreacion;}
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
		private long? _usrModificacion;
		[DataMember]
        public long? UsrModificacion
        {
			get { return _usrModificacion;}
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
		private DateTime? _fechaModificacion;
		[DataMember]
        public DateTime? FechaModificacion
        {
			get { return _fechaModificacion;}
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
		
    	
		private byte[] _rowVersion;
		[DataMember]
        public byte[] RowVersion
        {
            get{ return _rowVersion;}
            set
            {
                // This compares array references, not contents, so assigning a new array with the
                // same bytes still records an original value and marks the entity Modified.
                if (_rowVersion != value)
                {
                    ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        private Empleado _empleado;
		[DataMember]
        public Empleado Empleado
        {
            get { return _empleado;}
            set
            {
                if(_empleado != value)
                {
                    var previousValue = _empleado;
                    _empleado = value;
                    // While ManualPropertySet is true, only the field is stored. There is no
                    // collection fixup, no id sync, no original-value record and no notification.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        // Fixup runs after the field is assigned, because it reads the new value
                        // through the property and uses previousValue to leave the old Empleado's
                        // collection.
                        FixupEmpleado(previousValue);
                        OnNavigationPropertyChanged("Empleado");
                    }
                }
            }
        }
        private Sucursal _sucursal;
		[DataMember]
        public Sucursal Sucursal
        {
            get { return _sucursal;}
            set
            {
                if(_sucursal != value)
                {
                    var previousValue = _sucursal;
                    _sucursal = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupSucursal(previousValue);
                        OnNavigationPropertyChanged("Sucursal");
                    }
                }
            }
        }
        private TipoEmpleado _tipoEmpleado;
		[DataMember]
        public TipoEmpleado TipoEmpleado
        {
            get { return _tipoEmpleado;}
            set
            {
                if(_tipoEmpleado != value)
                {
                    var previousValue = _tipoEmpleado;
                    _tipoEmpleado = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTipoEmpleado(previousValue);
                        OnNavigationPropertyChanged("TipoEmpleado");
                    }
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged
        /// <summary>
        /// Scalar setters call this after recording the original value. Added and Deleted are left
        /// unchanged, so a new entity stays Added and a deleted one stays Deleted. Every other
        /// state becomes Modified.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }    
        }
        /// <summary>
        /// Navigation changes only raise PropertyChanged and leave the state alone. If fixup
        /// rewrites an id property, that id setter still goes through OnPropertyChanged and can
        /// mark the entity Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }    
        }
        
        /// <summary>
        /// The event is implemented explicitly, so handlers can only subscribe through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion
        
        #region ChangeTracking
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get 
            {
			    // The tracker is created lazily on first access, so every setter can use
			    // ChangeTracker without a null check. The new tracker is hooked to
			    // HandleObjectStateChanging at once.
			    if (_changeTracker == null)
			    {
				    _changeTracker = new ObjectChangeTracker();
				    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
			    }
			    return _changeTracker;
		    }
            set 
            {
			    // The old tracker is unhooked before the swap, so only the current tracker's state
			    // changes reach this entity. Assigning null detaches, and the next read creates a
			    // new tracker.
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
        private ObjectChangeTracker _changeTracker;

    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // When this entity becomes Deleted, all three navigation properties are cleared.
            // Through fixup, that removes it from each related EmpleadosVar collection.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion
        
        #region Association Fixup
        
        
        /// <summary>
        /// Takes a state-change event from another object and marks this entity deleted when that
        /// object's new state is Deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
			    this.MarkAsDeleted();
            }
        }
    
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is read, so the setters and Fixup methods skip their
            // relationship side effects while the graph is rebuilt.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared before tracking is enabled, so later edits run the full fixup
            // and are tracked.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Setting each navigation property to null runs its Fixup with the old value, which
        /// removes this entity from that object's EmpleadosVar.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Empleado = null;
            Sucursal = null;
            TipoEmpleado = null;
        }
    
        // Empleado
        private void FixupEmpleado(Empleado previousValue)
        {
            // During deserialization the collections and original values are left exactly as they
            // arrive.
            if (IsDeserializing)
            {
                return;
            }
        
            // Leaving the previous Empleado's collection first keeps this entity from staying
            // listed under two employees.
            if (previousValue != null && previousValue.EmpleadosVar.Contains(this))
            {
                previousValue.EmpleadosVar.Remove(this);
            }
        
            if (Empleado != null)
            {
                if (!Empleado.EmpleadosVar.Contains(this))
                {
                    Empleado.EmpleadosVar.Add(this);
                }
                // The foreign key is copied from the new Empleado's IDCliente. This is the same
                // field the IDEmpleado setter compares, so that setter won't detach the Empleado
                // again.
                if (IDEmpleado!=Empleado.IDCliente) 
                {
                    IDEmpleado = Empleado.IDCliente;
                }
            }
        
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original equals the current reference, the change has been undone
                // and the entry is removed. Example: Empleado A→B records A. Then B→A finds A
                // stored and equal to the current value, so the entry is removed.
                if (ChangeTracker.OriginalValues.ContainsKey("Empleado")
                    && (ChangeTracker.OriginalValues["Empleado"] == Empleado))
                {
                    ChangeTracker.OriginalValues.Remove("Empleado");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Empleado", previousValue);
                }
                // A newly attached Empleado whose tracker is off has StartTracking called on it,
                // so it starts tracking along with this entity.
                if (Empleado != null && !Empleado.ChangeTracker.ChangeTrackingEnabled)
                {
                    Empleado.StartTracking();
                }
            }
        }
    
        // Sucursal
        private void FixupSucursal(Sucursal previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            // Same steps as FixupEmpleado: leave the old Sucursal's collection, join the new one,
            // copy its IDSucursal, then record or remove the original value.
            if (previousValue != null && previousValue.EmpleadosVar.Contains(this))
            {
                previousValue.EmpleadosVar.Remove(this);
            }
        
            if (Sucursal != null)
            {
                if (!Sucursal.EmpleadosVar.Contains(this))
                {
                    Sucursal.EmpleadosVar.Add(this);
                }
                if (IDSucursal!=Sucursal.IDSucursal) 
                {
                    IDSucursal = Sucursal.IDSucursal;
                }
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
    
        // TipoEmpleado
        private void FixupTipoEmpleado(TipoEmpleado previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            // Same steps as FixupEmpleado, applied to TipoEmpleado and its IDTipoEmpleado.
            if (previousValue != null && previousValue.EmpleadosVar.Contains(this))
            {
                previousValue.EmpleadosVar.Remove(this);
            }
        
            if (TipoEmpleado != null)
            {
                if (!TipoEmpleado.EmpleadosVar.Contains(this))
                {
                    TipoEmpleado.EmpleadosVar.Add(this);
                }
                if (IDTipoEmpleado!=TipoEmpleado.IDTipoEmpleado) 
                {
                    IDTipoEmpleado = TipoEmpleado.IDTipoEmpleado;
                }
            }
        
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipoEmpleado")
                    && (ChangeTracker.OriginalValues["TipoEmpleado"] == TipoEmpleado))
                {
                    ChangeTracker.OriginalValues.Remove("TipoEmpleado");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TipoEmpleado", previousValue);
                }
                if (TipoEmpleado != null && !TipoEmpleado.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipoEmpleado.StartTracking();
                }
            }
        }

        #endregion

        public override int GetHashCode()
        {
            // A positive ID is used directly as the hash, for example ID 42 gives 42. With no
            // positive ID, the hash falls back to the object's default hash.
            if (ID > 0) return (int)ID;
            else return base.GetHashCode();
        }

        public void Validate()
        {
            // Comentarios is reassigned with the TrimOrEmpty result, so Validate itself can record
            // an original value and mark the entity Modified when that result differs.
            Comentarios = Comentarios.TrimOrEmpty();
            // A zero id fails only when no Empleado is attached either. An attached Empleado
            // passes even before fixup has copied its id.
            if (this.IDEmpleado == 0 && this.Empleado == null) throw new InvalidPropertyValueException(this, "Empleado");
            if (this.IDTipoEmpleado == 0 && this.TipoEmpleado == null) throw new InvalidPropertyValueException(this, "TipoEmpleado");
            var actual = this.VigenciaDesde;
            // Only a set VigenciaHasta is checked. A VigenciaDesde one day after VigenciaHasta
            // throws "Vigencia", while equal values pass.
            if (VigenciaHasta.HasValue && actual > VigenciaHasta) throw new InvalidPropertyValueException(this, "Vigencia");
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            var ret = new List<UniqueConstraint>();
            // Declares a single constraint over the combination of Sucursal, the Empleado's
            // IDCliente and VigenciaDesde.
            ret.Add(new UniqueConstraint<SucursalEmpleadosVar>(null, x=> x.Sucursal, x=> x.Empleado.IDCliente, x=> x.VigenciaDesde));
            return ret;
        }

        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

		
		public override string ToString()
		{
			// With no Empleado, the result is Comentarios alone, which may be null. Otherwise it
			// is formatted as "Comentarios: NombreApellido".
			if (this.Empleado == null) return Comentarios;
            return string.Format("{0}: {1}", Comentarios, this.Empleado.NombreApellido);
		}

        public object Clone()
        {
            // Only comments, validity dates and the Empleado and TipoEmpleado references are
            // copied. The key, Sucursal, audit fields and RowVersion stay at their defaults.
            // Setting the navigation properties runs fixup, so the clone is added to the same
            // Empleado's and TipoEmpleado's EmpleadosVar collections and takes their ids.
            return new SucursalEmpleadosVar()
            {
                Comentarios = Comentarios,
                Empleado = this.Empleado,
                VigenciaDesde = VigenciaDesde,
                VigenciaHasta = VigenciaHasta,
                TipoEmpleado = this.TipoEmpleado
            };
        }		
    }
}

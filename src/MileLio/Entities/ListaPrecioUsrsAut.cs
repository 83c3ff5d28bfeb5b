using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities
{
	[DataContract(IsReference=true)]
	[KnownType(typeof(ListaPrecio))]
	[KnownType(typeof(Usuario))]
	public partial class ListaPrecioUsrsAut : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, ISTEntity
	{
        [IgnoreDataMember]
        public long ID
        {
        	get { throw new ErrorDeProgramacionException("La entidad 'ListaPrecioUsrsAut' tiene una clave compuesta, y por lo tanto no se puede llamar a la propiedad 'ID'"); }
        }
    
        [DataMember]
        public static bool StaticHasOnePropertyID
        {
            get { return false; }
        }
        
        public bool HasOnePropertyID
        {
            get { return false; }
        }

        public string IDPropertyName
        {
            get { throw new ErrorDeProgramacionException("La entidad 'ListaPrecioUsrsAut' tiene una clave compuesta, y por lo tanto no se puede llamar a 'IDPropertyName'"); }
        }
		#region Primitive Properties
	
		[DataMember]
		public long IDListaPrecio
		{
			get { return _iDListaPrecio; }
			set
			{
        		if (_iDListaPrecio != value)
				{
        			if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
        				throw new InvalidOperationException("The property 'IDListaPrecio' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
        			}
					
                	if (!IsDeserializing)
                	{
                    	if (ListaPrecio != null && ListaPrecio.IDListaPrecio != value)
                    	{
                        	ListaPrecio = null;
                    	}
                	}
        			_iDListaPrecio = value;
					OnPropertyChanged("IDListaPrecio");
				}
        	}
        }
        private long _iDListaPrecio;
	
		[DataMember]
		public long IDUsuario
		{
			get { return _iDUsuario; }
			set
			{
        		if (_iDUsuario != value)
				{
        			if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
        				throw new InvalidOperationException("The property 'IDUsuario' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
        			}
					
                	if (!IsDeserializing)
                	{
                    	if (Usuario != null && Usuario.IDUsuario != value)
                    	{
                        	Usuario = null;
                    	}
                	}
        			_iDUsuario = value;
					OnPropertyChanged("IDUsuario");
				}
        	}
        }
        private long _iDUsuario;
	
		[DataMember]
		public bool Autorizado
		{
			get { return _autorizado; }
			set
			{
        		if (_autorizado != value)
				{
					ChangeTracker.RecordOriginalValue("Autorizado", _autorizado);
        			_autorizado = value;
					OnPropertyChanged("Autorizado");
				}
        	}
        }
        private bool _autorizado;
	
		[DataMember]
		public string Comentarios
		{
			get { return _comentarios; }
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
        private string _comentarios;
	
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
        private long? _usrModificacion;
	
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
        private DateTime? _fechaModificacion;
	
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
        private double? _dato1;
	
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
        private double? _dato2;
	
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
        private double? _dato3;
	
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
        		if (_rowVersion != value)
				{
					ChangeTracker.RecordOriginalValue("RowVersion", _rowVersion);
        			_rowVersion = value;
					OnPropertyChanged("RowVersion");
				}
        	}
        }
        private byte[] _rowVersion;
	
		#endregion
		#region Navigation Properties
	
		[DataMember]
		public ListaPrecio ListaPrecio
		{
			get { return _listaPrecio; }
			set
			{
        		if (!ReferenceEquals(_listaPrecio, value))
				{
        			if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled
        			    && ChangeTracker.State != ObjectState.Added && value != null
        			    && IDListaPrecio != value.IDListaPrecio)
					{
        				throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
        			}
        			ListaPrecio previousValue = null;
        			if (!ChangeTracker.ManualPropertySet)
					{
        				previousValue = _listaPrecio;
        			}
        		
					_listaPrecio = value;
        			if (!ChangeTracker.ManualPropertySet)
					{
						FixupListaPrecio(previousValue);
						OnNavigationPropertyChanged("ListaPrecio");
					}
				}
			}
        }
        private ListaPrecio _listaPrecio;
	
		[DataMember]
		public Usuario Usuario
		{
			get { return _usuario; }
			set
			{
        		if (!ReferenceEquals(_usuario, value))
				{
        			if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled
        			    && ChangeTracker.State != ObjectState.Added && value != null
        			    && IDUsuario != value.IDUsuario)
					{
        				throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
        			}
        			Usuario previousValue = null;
        			if (!ChangeTracker.ManualPropertySet)
					{
        				previousValue = _usuario;
        			}
        		
					_usuario = value;
        			if (!ChangeTracker.ManualPropertySet)
					{
						FixupUsuario(previousValue);
						OnNavigationPropertyChanged("Usuario");
					}
				}
			}
        }
        private Usuario _usuario;
	
		#endregion
		#region Change Tracking
	
		protected virtual void OnPropertyChanged(string propertyName)
		{
		    if(ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
		    {
		         ChangeTracker.State = ObjectState.Modified;
		    }
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		protected virtual void OnNavigationPropertyChanged(String propertyName)
		{
		    if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
	    }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
		private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
	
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
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
		
		// This entity type is the dependent end in at least one association that performs cascade deletes.
		// This event handler will process notifications that occur when the principal end is deleted.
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
		    IsDeserializing = true;
		}
		
		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			IsDeserializing = false;
	        ChangeTracker.ChangeTrackingEnabled = true;
		}
		
		protected virtual void ClearNavigationProperties()
		{
		    ListaPrecio = null;
		    Usuario = null;
		}
	
	    #endregion
	    #region Association Fixup
	    
	    private void FixupListaPrecio(ListaPrecio previousValue)
	    {
            if (IsDeserializing)
            {
                return;
            }
			if (previousValue != null && previousValue.UsuariosAutorizacion.Contains(this))
			{
				previousValue.UsuariosAutorizacion.Remove(this);
			}
			if (ListaPrecio != null)
			{
				if (!ListaPrecio.UsuariosAutorizacion.Contains(this))
				{
					ListaPrecio.UsuariosAutorizacion.Add(this);
				}
				IDListaPrecio = ListaPrecio.IDListaPrecio;
			}
			if (ChangeTracker.ChangeTrackingEnabled)
			{
                if (ChangeTracker.OriginalValues.ContainsKey("ListaPrecio") && ChangeTracker.OriginalValues["ListaPrecio"] == ListaPrecio)
                {
                    ChangeTracker.OriginalValues.Remove("ListaPrecio");
                }
                else
                {
    				ChangeTracker.RecordOriginalValue("ListaPrecio", previousValue);
                }
				if (ListaPrecio != null && !ListaPrecio.ChangeTracker.ChangeTrackingEnabled)
				{
					ListaPrecio.StartTracking();
				}
			}
	    }
	    private void FixupUsuario(Usuario previousValue)
	    {
            if (IsDeserializing)
            {
                return;
            }
			if (previousValue != null && previousValue.ListasPrecioAutoriza.Contains(this))
			{
				previousValue.ListasPrecioAutoriza.Remove(this);
			}
			if (Usuario != null)
			{
				if (!Usuario.ListasPrecioAutoriza.Contains(this))
				{
					Usuario.ListasPrecioAutoriza.Add(this);
				}
				IDUsuario = Usuario.IDUsuario;
			}
			if (ChangeTracker.ChangeTrackingEnabled)
			{
                if (ChangeTracker.OriginalValues.ContainsKey("Usuario") && ChangeTracker.OriginalValues["Usuario"] == Usuario)
                {
                    ChangeTracker.OriginalValues.Remove("Usuario");
                }
                else
                {
    				ChangeTracker.RecordOriginalValue("Usuario", previousValue);
                }
				if (Usuario != null && !Usuario.ChangeTracker.ChangeTrackingEnabled)
				{
					Usuario.StartTracking();
				}
			}
	    }
	    #endregion

#if !SINGLEABSTRACT_SERVICEMODEL    		
		public override int GetHashCode()
        {
        	return base.GetHashCode();
        }		
#endif

        // Se sobreescribe el método Equals para tener la igualdad de valor en lugar de la de referencia.
        public override bool Equals(object o)
        {
            var other = o as ListaPrecioUsrsAut;

            // Este codeblock del if se hizo para que el servicio de mileLio funcione cuando un entidad se serealice en JSON
            // Esto permite poner a funcionar el método remove de las colecciones de entidades, el cual llama a IndexOf que llama finalmente al método 
            // Equals de estas entidades.
            if (other == null)
                return false;
            if (this.IDListaPrecio != other.IDListaPrecio)
                return false;
			if (this.IDUsuario != other.IDUsuario)
                return false;
            return true;
        }  
	}
}

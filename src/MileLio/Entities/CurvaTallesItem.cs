/*
 * Holds one row of a size curve: the quantity for one Talle within one CurvaTalles, keyed by the
 * pair IDCurvaTalles and IDTalle. Setting either navigation property runs a fixup. The fixup
 * removes the item from the old parent's collection, adds it to the new one and copies the
 * parent's key into the matching ID. Setting an ID that disagrees with the linked parent drops
 * that link. Scalar setters record old values in the ObjectChangeTracker and mark the item
 * Modified. Fixup is suspended during deserialization, and equality and hashing switch to the key
 * pair once either ID is positive.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Collections.Generic;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
namespace MileLio.Entities
{
    /// <summary>
    /// References are preserved, so one item can sit both in its curve's Items and in its size's
    /// CurvaTallesItems as a single object.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(CurvaTalles))]
	[KnownType(typeof(Talle))]
    public class CurvaTallesItem : IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        #region Primitive Properties

        /// <summary>
        /// The key is made of two parts, so there is no single ID, and reading this property throws
        /// instead of returning one part.
        /// </summary>
        [IgnoreDataMember]
        public long ID
        {
            get { throw new ErrorDeProgramacionException("La entidad 'CurvaTallesItem' tiene una clave compuesta, y por lo tanto no se puede llamar a la propiedad 'ID'"); }
        }

        /// <summary>
        /// False signals that the key is not one property. ID and IDPropertyName throw for the same
        /// reason.
        /// </summary>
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
            get { throw new ErrorDeProgramacionException("La entidad 'CurvaTallesItem' tiene una clave compuesta, y por lo tanto no se puede llamar a 'IDPropertyName'"); }
        }

        /// <summary>
        /// First half of the key. Like IDTalle, it may change only while the item is untracked or
        /// in Added.
        /// </summary>
        [DataMember]
        public long IDCurvaTalles
        {
            get { return _iDCurvaTalles; }
            set
            {
                if (_iDCurvaTalles != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'IDCurvaTalles' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    // Outside deserialization, a new ID that differs from the linked curve's ID
                    // drops the link. Through the CurvaTalles setter, that takes the item out of
                    // the curve's Items. Example: linked to curve 7, setting 9 sets CurvaTalles to
                    // null and then stores 9.
                    if (!IsDeserializing)
                    {
                        if (this.CurvaTalles != null)
                        {
                            if (this.CurvaTalles.IDCurvaTalles != value)
                            {   
                                this.CurvaTalles = null;
                            }
                        }
                    }
                    _iDCurvaTalles = value;
                    OnPropertyChanged("IDCurvaTalles");
                }
            }
        }
        private long _iDCurvaTalles;

        [DataMember]
        public long IDTalle
        {
            get { return _iDTalle; }
            set
            {
                if (_iDTalle != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'IDTalle' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    // The same rule applies to the size. An ID that no longer matches the linked
                    // Talle drops that link, and the fixup removes the item from the size's
                    // CurvaTallesItems.
                    if (!IsDeserializing)
                    {
                        if (this.Talle != null)
                        {
                            if (this.Talle.IDTalle != value)
                            {   
                                this.Talle = null;
                            }
                        }
                    }
                    _iDTalle = value;
                    OnPropertyChanged("IDTalle");
                }
            }
        }
        private long _iDTalle;

        /// <summary>
        /// Quantity for this size; ToString shows it when no Talle is linked. It is recorded and
        /// marks the item Modified like every scalar setter that follows.
        /// </summary>
        [DataMember]
        public double Cantidad
        {
            get { return _cantidad; }
            set
            {
                if (_cantidad != value)
                {
                    ChangeTracker.RecordOriginalValue("Cantidad", _cantidad);
                    _cantidad = value;
                    OnPropertyChanged("Cantidad");
                }
            }
        }
        private double _cantidad;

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
        public Nullable<DateTime> FechaModificacion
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

        [DataMember]
        public byte[] RowVersion
        {
            get { return _rowVersion; }
            set
            {
                // This compares array references, so a new array with the same bytes still counts
                // as a change.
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
        public CurvaTalles CurvaTalles
        {
            get { return _curvaTalles; }
            set
            {
                if (!ReferenceEquals(_curvaTalles, value))
                {
                    // A tracked item that is not in Added cannot be moved to a curve with a
                    // different key, since the curve is part of the item's key. Setting null never
                    // throws here, and neither does a curve whose IDCurvaTalles already matches.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && IDCurvaTalles != value.IDCurvaTalles)
                    {
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    // In manual property set mode the reference is stored with no fixup and no
                    // notification.
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _curvaTalles;
                    _curvaTalles = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCurvaTalles(previousValue);
                        OnNavigationPropertyChanged("CurvaTalles");
                    }
                }
            }
        }
        private CurvaTalles _curvaTalles;

        [DataMember]
        public Talle Talle
        {
            get { return _talle; }
            set
            {
                if (!ReferenceEquals(_talle, value))
                {
                    // Same rule as for CurvaTalles, applied to the size half of the key.
                    if (!ChangeTracker.ManualPropertySet && ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && IDTalle != value.IDTalle)
                    {
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    var previousValue = ChangeTracker.ManualPropertySet ? null : _talle;
                    _talle = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTalle(previousValue);
                        OnNavigationPropertyChanged("Talle");
                    }
                }
            }
        }
        private Talle _talle;

        #endregion

        #region ChangeTracking

        #region Methods

        /// <summary>
        /// This method is called when is detected that changes are made to the object.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept as they are; any other state becomes Modified.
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
        /// Only notifies listeners; a changed reference does not change the item's state.
        /// </summary>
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

        #endregion

        #region Tracking Properties

        /// <summary>
        /// Created lazily on first access. The setter moves the HandleObjectStateChanging
        /// subscription to the new tracker.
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

        #region ChangeTracking Methods

        private void HandleObjectStateChanging(Object sender, ObjectStateChangingEventArgs e)
        {
            // On entering Deleted, both references are set to null, and each setter's fixup takes
            // the item out of its curve's and its size's collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// The curve subscribes this handler while the item is in its Items, so the item follows
        /// the curve into Deleted.
        /// </summary>
        internal void HandleCascadeDelete(Object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Set for the span of deserialization. The key setters and both fixups check it, so the
        /// graph is not rewired while it is still being built.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Tracking starts once deserialization ends.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            this.CurvaTalles = null;
            this.Talle = null;
        }

        #endregion

        #endregion

        #region Association Fixup

        /// <summary>
        /// Trace, moving an untracked item from curve A to curve B: it is removed from A.Items. A's
        /// FixupItems leaves the back reference alone because it already points at B. The item is
        /// then added to B.Items, where B's handler sets CurvaTalles to B, which does nothing since
        /// it is already B. Last, IDCurvaTalles is copied from B.
        /// </summary>
        private void FixupCurvaTalles(CurvaTalles previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.Items.Contains(this))
            {
                previousValue.Items.Remove(this);
            }

            if (CurvaTalles != null)
            {
                if (!CurvaTalles.Items.Contains(this))
                {
                    CurvaTalles.Items.Add(this);
                }
                // After the copy, the IDCurvaTalles setter sees a curve whose ID matches, so the
                // link is kept.
                if (IDCurvaTalles != CurvaTalles.IDCurvaTalles)
                {
                    IDCurvaTalles = CurvaTalles.IDCurvaTalles;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the recorded original, the change has been undone
                // and the entry is dropped. Otherwise previousValue is passed to
                // RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("CurvaTalles")
                    && ReferenceEquals(ChangeTracker.OriginalValues["CurvaTalles"], CurvaTalles))
                {
                    ChangeTracker.OriginalValues.Remove("CurvaTalles");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CurvaTalles", previousValue);
                }
                // A curve linked to a tracked item starts tracking too.
                if (CurvaTalles != null && !CurvaTalles.ChangeTracker.ChangeTrackingEnabled)
                {
                    CurvaTalles.StartTracking();
                }
            }
        }

        /// <summary>
        /// Mirror of FixupCurvaTalles for the size, using Talle.CurvaTallesItems and IDTalle.
        /// </summary>
        private void FixupTalle(Talle previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.CurvaTallesItems.Contains(this))
            {
                previousValue.CurvaTallesItems.Remove(this);
            }

            if (Talle != null)
            {
                if (!Talle.CurvaTallesItems.Contains(this))
                {
                    Talle.CurvaTallesItems.Add(this);
                }
                if (IDTalle != Talle.IDTalle)
                {
                    IDTalle = Talle.IDTalle;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Talle")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Talle"], Talle))
                {
                    ChangeTracker.OriginalValues.Remove("Talle");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Talle", previousValue);
                }
                if (Talle != null && !Talle.ChangeTracker.ChangeTrackingEnabled)
                {
                    Talle.StartTracking();
                }
            }
        }

        #endregion
        /// <summary>
        /// Example: the key (3, 5) hashes as 3 ^ 5 = 6. The key (5, 3) also gives 6, and Equals
        /// tells the two apart.
        /// </summary>
        public override int GetHashCode()
        {
            // The same rule as Equals: an unsaved item hashes by reference, any other by its key pair.
            if (this.IDCurvaTalles <= 0 && this.IDTalle <= 0)
                return base.GetHashCode();
            return this.IDCurvaTalles.GetHashCode() ^ this.IDTalle.GetHashCode();
        }


		/// <summary>
		/// Performs no checks.
		/// </summary>
		public void Validate()
		{
		                   
		}

        /// <summary>
        /// Returns null rather than an empty list.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties(){
            return null;  
        }

        /// <summary>
        /// With no Talle, a Cantidad of 3 gives "SIN TALLE (3)". The number is formatted with the
        /// current culture.
        /// </summary>
        public override string ToString()
        {
            if (this.Talle == null)
                return "SIN TALLE ("+this.Cantidad.ToString()+")";
                
            return this.Talle.ToString();
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a CurvaTallesItem, null included, is unequal. While both key
            // parts are 0 or less, only the same instance is equal. Once either part is positive,
            // both parts are compared, so an item keyed (3, 0) equals another item keyed (3, 0).
            if (!(obj is CurvaTallesItem) || obj == null)
                return false;
            if (this.IDCurvaTalles <= 0 && this.IDTalle <=0)
                return object.ReferenceEquals(this,obj);

            CurvaTallesItem item = (CurvaTallesItem) obj;

            return this.IDCurvaTalles == item.IDCurvaTalles && this.IDTalle == item.IDTalle;
        }
    }
}

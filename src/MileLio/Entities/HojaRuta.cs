/*
 * A serializable, change-tracked route sheet deriving from Documento that holds an amount, unit
 * and box counts, remarks and a link to a Transporte. Each scalar setter does nothing when the
 * value is unchanged; otherwise it records the old value with the change tracker, stores the new
 * one and raises a property-changed notification. The Transporte reference and the IDTransporte
 * key are kept in step: assigning the reference runs a fixup that moves this sheet between
 * transports' HojasRuta collections and copies the key, while assigning a different key drops a
 * reference that no longer matches.
 */
namespace MileLio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference keeps object identity in the serialized graph, so this sheet and a Transporte
    /// that lists it back in HojasRuta can be written without endless recursion.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Transporte))]
    public class HojaRuta : Documento, IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged, MileLio.Commons.Interfaces.ISTAuditableEntity
    {
        #region Primitive Properties
    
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
    
        [DataMember]
        public double Unidades
        {
            get { return _unidades; }
            set
            {
                // Because NaN never equals itself, assigning NaN again still records an original
                // value and raises a notification.
                if (_unidades != value)
                {
                    ChangeTracker.RecordOriginalValue("Unidades", _unidades);
                    _unidades = value;
                    OnPropertyChanged("Unidades");
                }
            }
        }
        private double _unidades;
    
        [DataMember]
        public string Observaciones
        {
            get { return _observaciones; }
            set
            {
                if (_observaciones != value)
                {
                    ChangeTracker.RecordOriginalValue("Observaciones", _observaciones);
                    _observaciones = value;
                    OnPropertyChanged("Observaciones");
                }
            }
        }
        private string _observaciones;
    
        [DataMember]
        public double CantCajas
        {
            get { return _cantCajas; }
            set
            {
                if (_cantCajas != value)
                {
                    ChangeTracker.RecordOriginalValue("CantCajas", _cantCajas);
                    _cantCajas = value;
                    OnPropertyChanged("CantCajas");
                }
            }
        }
        private double _cantCajas;
    
        [DataMember]
        public long IDTransporte
        {
            get { return _iDTransporte; }
            set
            {
                if (_iDTransporte != value)
                {
                    ChangeTracker.RecordOriginalValue("IDTransporte", _iDTransporte);
                    // While deserializing, the reference is left alone so a Transporte already
                    // restored is not discarded by the key arriving.
                    if (!IsDeserializing)
                    {
                        // Example: with a Transporte whose IDTransporte is 5 attached, setting 7
                        // nulls the reference, and that fixup removes this sheet from the old
                        // transport's HojasRuta.
                        if (Transporte != null && Transporte.IDTransporte != value)
                        {
                            Transporte = null;
                        }
                    }
                    _iDTransporte = value;
                    OnPropertyChanged("IDTransporte");
                }
            }
        }
        private long _iDTransporte;
    
        #endregion
        #region Navigation Properties
    
        [DataMember]
        public Transporte Transporte
        {
            get { return _transporte; }
            set
            {
                if (!ReferenceEquals(_transporte, value))
                {
                    Transporte previousValue = null;
                    // With ManualPropertySet on, only the field is swapped: no fixup, no
                    // back-collection update and no navigation notification.
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        previousValue = _transporte;
                    }
                    _transporte = value;
                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupTransporte(previousValue);
                        OnNavigationPropertyChanged("Transporte");
                    }
                }
            }
        }
        private Transporte _transporte;
    
        #endregion
        #region ChangeTracking
    
        protected override void ClearNavigationProperties()
        {
            base.ClearNavigationProperties();
            // Clearing goes through the property so the fixup also removes this sheet from the
            // transport's HojasRuta.
            Transporte = null;
        }
    
        #endregion
        #region Association Fixup
    
        private void FixupTransporte(Transporte previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.HojasRuta.Contains(this))
            {
                previousValue.HojasRuta.Remove(this);
            }
    
            if (Transporte != null)
            {
                if (!Transporte.HojasRuta.Contains(this))
                {
                    Transporte.HojasRuta.Add(this);
                }
                // The key is copied after the reference is set, so the key setter sees a matching
                // IDTransporte and keeps the reference.
                IDTransporte = Transporte.IDTransporte;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference has returned to its recorded original, that entry is removed so
                // the property no longer counts as changed; otherwise the replaced reference is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Transporte")
                    && (ChangeTracker.OriginalValues["Transporte"] == Transporte))
                {
                    ChangeTracker.OriginalValues.Remove("Transporte");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Transporte", previousValue);
                }
                // A newly attached transport is made to track changes too, so edits made through
                // it are captured.
                if (Transporte != null && !Transporte.ChangeTracker.ChangeTrackingEnabled)
                {
                    Transporte.StartTracking();
                }
            }
        }
    
        #endregion
        #region Equals and GetHashCode Support
        public override int GetHashCode()
        {
            // Saved sheets with a positive ID hash by that ID, for example ID 42 gives 42; a sheet
            // with an ID of zero or less uses the base hash instead.
            if (ID > 0)
            {
                return (int)ID;
            }
    
            return base.GetHashCode();
        }
        #endregion

    }
}

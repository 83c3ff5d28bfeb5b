/*
 * Adds change-tracker wiring, serialization hooks, relationship fixup, identity and copying to the
 * GadgetUsuario entity. The ChangeTracker property creates a tracker on first read and keeps
 * HandleObjectStateChanging subscribed to whichever tracker is current, so a move to Deleted
 * clears both navigation references. FixupGadgetWindow and FixupUsuario run after a navigation
 * reference is replaced. They move this entity from the old parent's collection to the new one,
 * copy the parent's key into the foreign key, and record or cancel the original reference in the
 * tracker. IsDeserializing turns fixup off while serialization fills the object, and the
 * OnDeserialized hook turns tracking on afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using MileLio.Commons;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;



namespace MileLio.Entities
{
    public partial class GadgetUsuario
    {

        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Stays null until ChangeTracker is first read, or after it is set to null.
        /// </summary>
        ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Any property setter that touches ChangeTracker goes through here, so a tracker
                // always exists once a setter has run.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is detached from the old tracker before replacement, so a discarded
                // tracker can no longer clear this entity's navigation references.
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
                // The references are cleared through their setters, so when ManualPropertySet is
                // false the fixup methods also remove this entity from the parents' collections.
                ClearNavigationProperties();
            }
        }

        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                // Fires when the principal's state moves to Deleted, so the dependent follows it
                // into deletion.
                this.MarkAsDeleted();
            }
        }

        #region Primitive Types

        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks. The key setters and fixup
        /// methods check it so keys and references arriving in any order do not clear each other.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Reading ChangeTracker here creates a tracker if none was deserialized. Tracking
            // starts from the fully loaded state.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            GadgetWindow = null;
            Usuario = null;
        }

        #endregion

        #region Navigation Properties

        /// <summary>
        /// With skipKeys true and GadgetWindow null, IDGadgetWindow keeps its value. The
        /// GadgetWindow setter always passes the default, false.
        /// </summary>
        private void FixupGadgetWindow(GadgetWindowUsuario previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The entity leaves the old window's collection first, so it never sits in two
            // windows' lists.
            if (previousValue != null && previousValue.GadgetsUsuario.Contains(this))
            {
                previousValue.GadgetsUsuario.Remove(this);
            }
    
            if (GadgetWindow != null)
            {
                if (!GadgetWindow.GadgetsUsuario.Contains(this))
                {
                    GadgetWindow.GadgetsUsuario.Add(this);
                }
                // The foreign key follows the reference, for example a window with
                // IDGadgetWindowUsuario 7 sets IDGadgetWindow to 7. Because the keys then match,
                // the IDGadgetWindow setter leaves GadgetWindow in place.
                IDGadgetWindow = GadgetWindow.IDGadgetWindowUsuario;
            }
            else if (!skipKeys)
            {
                IDGadgetWindow = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to its recorded original removes the entry, so the
                // change is treated as reverted. For example, with original A, setting B records
                // A, and setting A again deletes the record.
                if (ChangeTracker.OriginalValues.ContainsKey("GadgetWindow")
                    && (ChangeTracker.OriginalValues["GadgetWindow"] == GadgetWindow))
                {
                    ChangeTracker.OriginalValues.Remove("GadgetWindow");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("GadgetWindow", previousValue);
                }
                // A newly attached parent starts tracking too, so its later changes are recorded.
                if (GadgetWindow != null && !GadgetWindow.ChangeTracker.ChangeTrackingEnabled)
                {
                    GadgetWindow.StartTracking();
                }
            }
        }

        /// <summary>
        /// Mirrors FixupGadgetWindow, but IDUsuario is a non-nullable long, so clearing Usuario
        /// leaves IDUsuario unchanged.
        /// </summary>
        private void FixupUsuario(Usuario previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Gadgets.Contains(this))
            {
                previousValue.Gadgets.Remove(this);
            }
    
            if (Usuario != null)
            {
                if (!Usuario.Gadgets.Contains(this))
                {
                    Usuario.Gadgets.Add(this);
                }
                IDUsuario = Usuario.IDUsuario;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Usuario")
                    && (ChangeTracker.OriginalValues["Usuario"] == Usuario))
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

        #endregion

        public override int GetHashCode()
        {
            // Saved entities (ID above 0) hash by their key cast to int. Unsaved ones (ID 0) use
            // the default object hash.
            if (this.ID > 0)
                return (int)this.ID;
            return base.GetHashCode();
        }

        #region Constructor

        public GadgetUsuario()
        {
    	    // GadgetType is stored through tGadgetType. A new entity starts on page 1.
    	    this.GadgetType = GadgetType.Undefined;
            this.Pagina = 1;
        }

        #endregion


        #region "NO PERSISTENCIA"

        /// <summary>
        /// Not a DataMember. It casts the serialized tGadgetType int to and from the enum, which
        /// lets callers outside the assembly set the type despite tGadgetType's internal setter.
        /// </summary>
        public GadgetType GadgetType
        {
            get { return (GadgetType)tGadgetType; }
            set { tGadgetType = (int)value;  }
        }

        #endregion



        #region "VALIDACION"

        public void Validate()
        {

        }



        #endregion

        #region "LLAVES UNICAS COMPUESTAS"

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            // Returns null rather than an empty list, so callers have to handle null.
            return null;
        }

        #endregion

        public override bool Equals(object obj)
        {
            // Equality is delegated to IsEntityEqual, while GetHashCode uses ID.
            return this.IsEntityEqual(obj);
        }


        /// <summary>Copia los valores del objeto actual al objeto destino pasado como argumento.</summary>
        /// <remarks>A futuro considerar que exista generación automática de código que utilice los campos primitivos... ahora cabe la posibilidad de error.</remarks>
        public void CopyTo(GadgetUsuario destino)
        {
            // Every value goes through destino's setters, so destino records original values and
            // raises change notifications. Copying IDGadgetUsuario throws when destino is tracked,
            // not Added and has a different key. Copying IDGadgetWindow or IDUsuario drops any
            // destino reference whose key differs. Navigation references are not copied, and
            // RowVersion shares the same array.
            destino.FechaCreacion = this.FechaCreacion;
            destino.FechaModificacion = this.FechaModificacion;
            destino.GadgetType = this.GadgetType;
            destino.Height = this.Height;
            destino.IDGadgetUsuario = this.IDGadgetUsuario;
            destino.IDGadgetWindow = this.IDGadgetWindow;
            destino.IDUsuario = this.IDUsuario;
            destino.ImplGadget = this.ImplGadget;
            destino.Pagina = this.Pagina;
            destino.PosicionX = this.PosicionX;
            destino.PosicionY = this.PosicionY;
            destino.RowVersion = this.RowVersion;
            destino.Settings = this.Settings;
            destino.UsrCreacion = this.UsrCreacion;
            destino.UsrModificacion = this.UsrModificacion;
            destino.Width = this.Width;
        }



    }
}

using System;

namespace MileLio.Entities
{
    /// <summary>
    /// Raised by ObjectChangeTracker before the state of an entity changes.
    /// </summary>
    public class ObjectStateChangingEventArgs : EventArgs
    {
        public ObjectState NewState { get; set; }
    }
}

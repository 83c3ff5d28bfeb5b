/*
 * Declares change-tracking contracts and an object state whose values are distinct bit flags, so
 * states can be combined.
 */
using System;

namespace MileLio.Entities {
	public interface INotifyComplexPropertyChanging {
		event EventHandler ComplexPropertyChanging;
	}

	public interface IObjectWithChangeTracker {
		ObjectChangeTracker ChangeTracker { get; }
	}

    [Flags]
	public enum ObjectState {
		Unchanged = 0x0001,
		Added = 0x0002,
		Modified = 0x0004,
		Deleted = 0x0008
	}
}

/*
 * Selection rows carry an identifier and multi-select flag, and are comparable.
 */
using System;

namespace MileLio.Entities {
    public interface EntitySelectionData : IComparable
    {
        long ID { get; set; }
        bool IsMultiSelected { get; set; }
    }
}

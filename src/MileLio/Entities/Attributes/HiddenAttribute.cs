using System;

namespace MileLio.Entities.Attributes
{
    /// <summary>
    /// Marks a property that is not shown as a column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class HiddenAttribute : Attribute
    {
    }
}

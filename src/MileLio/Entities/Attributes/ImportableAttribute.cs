using System;

namespace MileLio.Entities.Attributes
{
    /// <summary>
    /// Marks a property that can be filled from an imported file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ImportableAttribute : Attribute
    {
    }
}

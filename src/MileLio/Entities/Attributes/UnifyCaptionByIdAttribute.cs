using System;

namespace MileLio.Entities.Attributes
{
    /// <summary>
    /// Marks a property whose caption is shared by the columns of the same id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UnifyCaptionByIdAttribute : Attribute
    {
    }
}

using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// Objects added to or removed from one collection navigation property.
    /// </summary>
    [CollectionDataContract(ItemName = "ObjectValue")]
    public class ObjectList : List<object> { }
}

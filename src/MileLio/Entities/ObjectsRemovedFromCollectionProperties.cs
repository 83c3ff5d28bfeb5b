using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// Collection navigation property name to the objects removed from it since tracking started.
    /// </summary>
    [CollectionDataContract(Name = "ObjectsRemovedFromCollectionProperties", ItemName = "DeletedObjectsForProperty", KeyName = "CollectionPropertyName", ValueName = "DeletedObjects")]
    public class ObjectsRemovedFromCollectionProperties : Dictionary<string, ObjectList> { }
}

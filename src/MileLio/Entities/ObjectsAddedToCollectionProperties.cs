using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// Collection navigation property name to the objects added to it since tracking started.
    /// </summary>
    [CollectionDataContract(Name = "ObjectsAddedToCollectionProperties", ItemName = "AddedObjectsForProperty", KeyName = "CollectionPropertyName", ValueName = "AddedObjects")]
    public class ObjectsAddedToCollectionProperties : Dictionary<string, ObjectList> { }
}

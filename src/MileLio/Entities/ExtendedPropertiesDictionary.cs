using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MileLio.Entities
{
    /// <summary>
    /// Extra values kept with the tracker, such as the keys of references that were not loaded.
    /// </summary>
    [CollectionDataContract(Name = "ExtendedPropertiesDictionary", ItemName = "ExtendedProperties", KeyName = "Name", ValueName = "ExtendedProperty")]
    public class ExtendedPropertiesDictionary : Dictionary<string, object> { }
}

/*
 * Exposes an object's values as a string-keyed dictionary.
 */
using System.Collections.Generic;

namespace Brilania.PromocionesCommons.Interfaces
{
    public interface IRuleBusinessObject
    {
        Dictionary<string, object> Properties { get; }
    }
}

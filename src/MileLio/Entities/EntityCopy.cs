using System;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities
{
    /// <summary>Value copies between two entities of the same type (CopyTo and Clone).</summary>
    internal static class EntityCopy
    {
        // Copies the saved (DataMember) values of simple type but the key; navigations and the tracker stay.
        internal static void CopyScalars(ISTEntity origen, ISTEntity destino)
        {
            foreach (var p in origen.GetType().GetProperties())
            {
                if (p.Name == origen.IDPropertyName) continue;
                var t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                if (p.CanWrite && p.IsDefined(typeof(DataMemberAttribute), true) && (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(byte[])))
                    p.SetValue(destino, p.GetValue(origen, null), null);
            }
        }

        // Points destino's single-entity navigations at the same objects as origen's, but the ones named in excepto.
        internal static void CopyReferences(ISTEntity origen, ISTEntity destino, params string[] excepto)
        {
            foreach (var p in origen.GetType().GetProperties())
                if (p.CanWrite && p.IsDefined(typeof(DataMemberAttribute), true) && typeof(ISTEntity).IsAssignableFrom(p.PropertyType) && Array.IndexOf(excepto, p.Name) < 0)
                    p.SetValue(destino, p.GetValue(origen, null), null);
        }
    }
}

using System.Linq;

namespace MileLio.Entities
{
    /// <summary>
    /// The entities a SELECCION_ENTIDAD parameter of a SQL query may name: those that have a
    /// selection list (an EntitySelectionData&lt;T&gt; subclass), by their type name.
    /// </summary>
    public static class EntidadParametroConsultaSQLLabelConverter
    {
        public static readonly string[] Values = typeof(EntidadParametroConsultaSQLLabelConverter).Assembly.GetTypes()
            .Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(EntitySelectionData<>))
            .Select(t => t.BaseType.GetGenericArguments()[0].Name).Distinct().OrderBy(x => x).ToArray();
    }
}

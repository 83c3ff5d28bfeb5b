using System;

namespace MileLio.Entities.Attributes
{
    /// <summary>
    /// Marks a selection data property with the entity property path it is read from, e.g.
    /// ("Documento", "TipoDocumento", "Nombre").
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SourceEntityPropertyAttribute : Attribute
    {
        public SourceEntityPropertyAttribute(params string[] path)
        {
            this.Path = path;
        }

        public string[] Path { get; private set; }
    }
}

using System;

namespace Brilania.PromocionesCommons.Attributes
{
    /// <summary>
    /// Anotación que indica que esta propiedad debe de ser accedida por el Motor de Reglas
    /// </summary>
    [AttributeUsage(AttributeTargets.Class|AttributeTargets.Property,
     AllowMultiple =false)]
    public class RulePropertyAttribute : Attribute
    {
        /// <summary>
        /// Text shown to rule authors for this class or property.
        /// </summary>
        public string Description { get; set; }
        public bool Ignore { get; set; }

        /// <summary>
        /// Ignore defaults to false, so marked members are exposed unless marked otherwise.
        /// </summary>
        public RulePropertyAttribute()
        {
            Ignore = false;
        }
    }

}

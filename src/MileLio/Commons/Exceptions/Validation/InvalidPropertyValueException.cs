/*
 * Builds a validation message about one property of an entity, using the property's display name
 * from the resources. The text is stored in the base class's _message field.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

namespace MileLio.Commons.Exceptions.Validation
{
    /// <summary>
    /// Una propiedad de la entidad tiene un valor que no puede guardarse.
    /// </summary>
    public class InvalidPropertyValueException : ValidationException
    {
        public InvalidPropertyValueException(ISTEntity entity, string property, object value = null, object validValues = null)
            : base(entity)
        {
            string propertyName = ResourceHelper.GetPropertyDisplayName(entity.GetType().Name, property);
            // The short text is used only when value and validValues are both null; if either is
            // given, the text that also shows both values is used.
            if (value == null && validValues == null)
                _message = GetResourceMessage("invalidPropertyValue", propertyName);
            else
                _message = GetResourceMessage("invalidPropertyValueWithValue", propertyName, value, validValues);
        }
    }
}

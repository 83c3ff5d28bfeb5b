/*
 * Defines validation errors that keep the entity being checked and a message.
 * ValidationException.Message adds a header naming the entity when one is set, and returns the
 * bare message otherwise. UniqueConstraintException always runs the base constructor first, which
 * sets a generic resource text. It then replaces that text with either a duplicate-value message
 * built from resource templates or the constraint's own message. Because _message is protected,
 * subclasses can overwrite it after the base constructor has run.
 */
using MileLio.Commons.Utils;
using System;

namespace MileLio.Commons.Exceptions.Validation
{
    public class UniqueConstraintException : ValidationException
    {
        /// <summary>
        /// The three format arguments are the entity's display name, the entity itself (shown
        /// through its ToString), and the display names of the duplicated properties, looked up by
        /// the entity's runtime type name.
        /// </summary>
        public UniqueConstraintException(Commons.Interfaces.ISTEntity entity, String[] uniqueProperties)
            : base(entity)
        {
            _message = String.Format(ResourceHelper.GetExceptionMsg("uniquePropertyDuplicated"),
                                     ResourceHelper.GetEntytyDisplayName(entity),
                                     entity,
                                     ResourceHelper.GetPropertiesDisplayName(entity.GetType().Name, uniqueProperties));
        }
        public UniqueConstraintException(Commons.Interfaces.ISTEntity entity, UniqueConstraint unique)
            : base(entity)
        {
            // A custom message on the constraint wins only when it has non-whitespace text. If it
            // is null, empty or blank, the message falls back to the same resource template the
            // array overload uses.
            if (unique.Message.IsNullOrWhiteSpace())
                _message = String.Format(ResourceHelper.GetExceptionMsg("uniquePropertyDuplicated"),
                                         ResourceHelper.GetEntytyDisplayName(entity),
                                         entity,
                                         ResourceHelper.GetPropertiesDisplayName(entity.GetType().Name, unique.Unique.ToArray()));
            else
                _message = unique.Message;
        }
    }


    public class ValidationException : BusinessException
    {
        protected string _message;
        /// <summary>
        /// Stored as object even though the constructors take ISTEntity; Message only tests it for
        /// null and passes it on for its display name.
        /// </summary>
        private object Entity { get; set; }
        public ValidationException(Commons.Interfaces.ISTEntity entity)
            : base(ExceptionType.VALIDATION)
        {
            Entity = entity;
            _message = GetResourceMessage("validationException");
        }

        public ValidationException(Commons.Interfaces.ISTEntity entity, string message)
            : base(ExceptionType.VALIDATION)
        {
            Entity = entity;
            _message = message;
        }

        /// <summary>
        /// Three overloads exist. A call with one string argument binds to the string overload
        /// rather than the params one, and both then format the same resource template.
        /// </summary>
        protected static string GetResourceMessage(string messageKey)
        {
            return ResourceHelper.GetExceptionMsg(messageKey);
        }

        protected static string GetResourceMessage(string messageKey, params object[] args)
        {
            return String.Format(ResourceHelper.GetExceptionMsg(messageKey), args);
        }

        protected static string GetResourceMessage(string messageKey, string param)
        {
            return String.Format(ResourceHelper.GetExceptionMsg(messageKey), param);
        }

        public override string Message
        {
            get
            {
                if (Entity != null)
                {
                    // For example, an entity display name "Cliente" and a message "X" give the
                    // formatted header, then ".", then a newline, then "X".
                    return GetResourceMessage("errorValidatingEntity", Commons.Utils.ResourceHelper.GetEntytyDisplayName(Entity)) + "." + Environment.NewLine + _message;
                }
                else
                {
                    return _message;
                }
            }
        }

        /// <summary>
        /// Returns only Message, so the exception's type name and stack trace do not appear in
        /// ToString output.
        /// </summary>
        public override string ToString()
        {
            return Message;
        }
    }
}

/*
 * Holds a message and the names of fields that must be unique together; the generic form turns
 * property selectors into those names via StringUtils.ParamsAsString, so x => x.Codigo contributes
 * "Codigo".
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MileLio.Commons.Utils
{
    public class UniqueConstraint
    {
        public List<string> Unique
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        public UniqueConstraint(string message, params string[] fields)
        {
            this.Unique = new List<string>(fields);
            this.Message = message;
        }
    }

    public class UniqueConstraint<T> : UniqueConstraint
    {
        public UniqueConstraint(string message, params Expression<Func<T, object>>[] fields)
            : base(message, StringUtils.ParamsAsString<T>(fields))
        {
            
        }

    }
}

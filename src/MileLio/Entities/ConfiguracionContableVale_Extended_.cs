/*
 * Makes equality delegate to the IsEntityEqual helper, alongside the ID-based GetHashCode in the
 * other partial.
 */
using MileLio.Entities;
using System.Linq.Expressions;
using MileLio.Commons.Interfaces;

using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    public partial class ConfiguracionContableVale
    {
        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }
    }
}

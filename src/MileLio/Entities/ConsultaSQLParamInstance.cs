/*
 * Pairs a ConsultaSQLParam with the object value supplied for it, with no logic.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    public class ConsultaSQLParamInstance
    {
        public ConsultaSQLParam Parameter { get; set; }
        public object Value { get; set; }
    }
}

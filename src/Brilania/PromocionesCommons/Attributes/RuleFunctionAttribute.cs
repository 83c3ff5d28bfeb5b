using System;

namespace Brilania.PromocionesCommons.Attributes
{
    /// <summary>
    /// Anotación que indica si este método debe de ser expuesto al Motor de Reglas
    /// </summary>
    [AttributeUsage(AttributeTargets.Method,AllowMultiple =false)]
    public class RuleFunctionAttribute : RulePropertyAttribute
    {

        /// <summary>
        /// Descripción de los parámetros que recibe esta función <param name="paramName">:<param name="paramDesc"></param></param>
        /// </summary>
        public string[] ParamsDesc { get; set; }


    }

}

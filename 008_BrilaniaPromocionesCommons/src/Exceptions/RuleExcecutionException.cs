using Brilania.PromocionesCommons.Interfaces;
using System;

namespace Brilania.PromocionesCommons.Exceptions
{
    /// <summary>
    /// Derives from Exception, not RulesParserMainException, so parser-error handlers do not catch
    /// it.
    /// </summary>
    public class RuleExcecutionException : Exception
    {
        private IComsRule Regla { get; set; }
        private IInvoice Factura { get; set; }
        private Exception innerException { get; set; }

        /// <summary>
        /// The rule, invoice and cause are held privately, and the base Exception receives no
        /// message or inner exception.
        /// </summary>
        public RuleExcecutionException(IComsRule reglaAAplicar, IInvoice factura,Exception e)
        {
            Regla = reglaAAplicar;
            Factura = factura;
            innerException = e;

        }

    }
}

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
        /// The rule, invoice and cause are held privately, and the base Exception receives the
        /// cause's message and the cause as inner exception.
        /// </summary>
        public RuleExcecutionException(IComsRule reglaAAplicar, IInvoice factura,Exception e)
            : base(e != null ? e.Message : null, e)
        {
            Regla = reglaAAplicar;
            Factura = factura;
            innerException = e;

        }

    }
}

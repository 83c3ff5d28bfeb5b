/*
 * Tests for the rule parser and the rule processor. GenerarArbol turns condition text into a
 * NodoArbol tree, and the tests check precedence, function calls, business variables, NOT and MOD,
 * the CADA for-each clauses, the action call, and syntax and type errors. CompileRegla is checked
 * separately for which actions it accepts.
 */
using System.Collections.Generic;
using Brilania.PromocionesCommons.Exceptions;
using Brilania.PromocionesCommons.Interfaces;
using MileLio.CommisionsEngine;
using MileLio.ParserReglas;
using Xunit;

namespace MileLio.Tests
{
    public class RulesEngineTests
    {
        /// <summary>
        /// A minimal IPromoRule that only carries the three rule texts; any text not set stays
        /// null.
        /// </summary>
        private class Promo : IPromoRule
        {
            public string Nombre => "promo";
            public string ConditionText { get; set; }
            public string ForEachText { get; set; }
            public string ActionText { get; set; }
        }

        [Fact]
        public void GenerarArbol_BuildsConditionTree()
        {
            // AND binds tighter than OR, so the root is OR with the AND pair on its left and the
            // IN clause on its right. The IN items are kept in the node's aux data with their
            // quotes.
            NodoArbol raiz = parser.GenerarArbol(
                "Factura.Cliente.Nombre = \"Juan\" AND Factura.Total > 100 OR Linea.Codigo IN ('A', 'B')").MainCondition;

            Assert.Equal(TiposNodo.or, raiz.TipoNodo);
            NodoArbol and = raiz.getHijoIzq();
            Assert.Equal(TiposNodo.and, and.TipoNodo);
            Assert.Equal(TiposNodo.igual, and.getHijoIzq().TipoNodo);
            Assert.Equal("Factura.Cliente.Nombre", and.getHijoIzq().getHijoIzq().getRutaCompletaLlamadoPropiedad());
            Assert.Equal(TiposNodo.valor_string, and.getHijoIzq().getHijoDer().TipoNodo);
            Assert.Equal(TiposNodo.mayor, and.getHijoDer().TipoNodo);
            NodoArbol enLista = raiz.getHijoDer();
            Assert.Equal(TiposNodo.clausulaIN, enLista.TipoNodo);
            Assert.Equal(new[] { "'A'", "'B'" }, ((List<NodoArbol>)enLista.GetAuxData()).ConvertAll(n => n.lexema));
        }

        [Fact]
        public void GenerarArbol_BuildsArithmeticFunctionsAndVariables()
        {
            // The function call sits two levels below the <= node. The right side parses as (Total
            // * 2) minus TOPE_VIP, with TOPE_VIP as a business variable. NOT wraps the "="
            // comparison, MOD binds tighter than "=", and -3 keeps its sign in the lexeme.
            NodoArbol raiz = parser.GenerarArbol(
                "DateFunctions.GetMonth(Factura.FechaDocumento) <= (Factura.Total * 2) - TOPE_VIP AND NOT Linea.Precio MOD -3 = 0").MainCondition;

            NodoArbol rel = raiz.getHijoIzq();
            Assert.Equal(TiposNodo.menorOIgual, rel.TipoNodo);
            NodoArbol funcion = rel.getHijoIzq().getHijoIzq();
            Assert.Equal(TiposNodo.llamadoFuncion, funcion.TipoNodo);
            Assert.Equal("GetMonth", funcion.lexema);
            Assert.Equal("Factura.FechaDocumento", ((List<NodoArbol>)funcion.GetAuxData())[0].getRutaCompletaLlamadoPropiedad());
            NodoArbol menos = rel.getHijoDer();
            Assert.Equal(TiposNodo.menos, menos.TipoNodo);
            Assert.Equal(TiposNodo.por, menos.getHijoIzq().TipoNodo);
            Assert.Equal(TiposNodo.variableNegocio, menos.getHijoDer().TipoNodo);
            Assert.Equal("TOPE_VIP", menos.getHijoDer().lexema);
            NodoArbol not = raiz.getHijoDer();
            Assert.Equal(TiposNodo.not, not.TipoNodo);
            Assert.Equal(TiposNodo.mod, not.getHijoIzq().getHijoIzq().TipoNodo);
            Assert.Equal("-3", not.getHijoIzq().getHijoIzq().getHijoDer().lexema);
        }

        [Fact]
        public void GenerarArbol_BuildsCadaClausesAndAction()
        {
            // The for-each text is split on OR into two entries: the first is an AND of CADA and
            // CADA_MISMO, whose count "2" is CADA's left child, and the second is
            // CADA_SUMA_IMPORTE. The action's arguments are in its aux data, and the bracketed
            // condition prints as "[=]" with the LIKE node as its left child.
            ParsedRule regla = parser.GenerarArbol(new Promo
            {
                ConditionText = "Factura.CantArticulos >= 2",
                ForEachText = "CADA(2, Linea.Codigo = 'X') AND CADA_MISMO(1, Linea.Precio > 10.5) OR CADA_SUMA_IMPORTE(100, TRUE = TRUE)",
                ActionText = "AplicarDescuentoArticulo(10, [Linea.Codigo LIKE 'CAM%'])"
            });

            Assert.Equal(2, regla.ForEach_OR_Rules.Count);
            NodoArbol and = regla.ForEach_OR_Rules[0];
            Assert.Equal(TiposNodo.and, and.TipoNodo);
            Assert.Equal(TiposNodo.Cada, and.getHijoIzq().TipoNodo);
            Assert.Equal("2", and.getHijoIzq().getHijoIzq().lexema);
            Assert.Equal(TiposNodo.CadaMismo, and.getHijoDer().TipoNodo);
            Assert.Equal(TiposNodo.CadaSumaImporte, regla.ForEach_OR_Rules[1].TipoNodo);
            Assert.Equal(TiposNodo.llamadoFuncion, regla.Action.TipoNodo);
            Assert.Equal("AplicarDescuentoArticulo(10,[=])", regla.Action.ToString());
            Assert.Equal(TiposNodo.like, ((List<NodoArbol>)regla.Action.GetAuxData())[1].getHijoIzq().TipoNodo);
        }

        /// <summary>
        /// A trailing operator, a dangling AND and an unknown character each raise
        /// SyntaxisException.
        /// </summary>
        [Theory]
        [InlineData("Factura.Total >")]
        [InlineData("Factura.Total = 1 AND")]
        [InlineData("Factura.Total # 1")]
        public void GenerarArbol_RaisesSyntaxisExceptionOnSyntaxError(string texto)
        {
            Assert.Throws<SyntaxisException>(() => parser.GenerarArbol(texto));
        }

        [Fact]
        public void GenerarArbol_RejectsOrderingOfText()
        {
            // Comparing text with a number by order is a type error raised while parsing, not a
            // syntax error.
            Assert.Throws<TypesErrorException>(() => parser.GenerarArbol("'a' < 3"));
        }

        [Fact]
        public void CompileRegla_AcceptsKnownActionAndRejectsOthers()
        {
            // An unknown action name or a missing action raises RulesParserMainException. A syntax
            // error in the condition still surfaces as SyntaxisException.
            var procesador = ProcesadorReglas.getInstance();
            var buena = new Promo { ConditionText = "Factura.Total > 100", ActionText = "AplicarDescuentoFactura(10)" };

            Assert.Equal("AplicarDescuentoFactura", procesador.CompileRegla(buena).Action.lexema);
            Assert.Throws<RulesParserMainException>(() => procesador.CompileRegla(new Promo { ConditionText = "Factura.Total > 100", ActionText = "Regalar(10)" }));
            Assert.Throws<RulesParserMainException>(() => procesador.CompileRegla(new Promo { ConditionText = "Factura.Total > 100" }));
            Assert.Throws<SyntaxisException>(() => procesador.CompileRegla(new Promo { ConditionText = "Factura.Total >", ActionText = "AplicarDescuentoFactura(10)" }));
        }
    }
}

/*
 * Evaluates a parsed rule tree against a container of business objects and returns a boolean, or
 * any raw value. GetValorNodo is the recursive dispatcher: it computes literals directly and hands
 * relations to GetValorRelacion, arithmetic to GetValorOperacion and property chains to
 * GetValorAtributoDeObjeto. GetValorAtributoDeObjeto walks dotted paths and calls InvokeFunction
 * for function calls, which evaluates its arguments back through GetValorNodo. The root node and
 * the container are set once in the constructor and read by every evaluation.
 */
using MileLio.Commons.ClassExplorerUtils;
using Brilania.PromocionesCommons;
using Brilania.PromocionesCommons.Exceptions;
using Brilania.PromocionesCommons.Interfaces;
using System;
using MileLio.ParserReglas;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.CommisionsEngine
{
    /// <summary>
    /// Ejecutor del árbol de análisis semántico proveniente del parser grammar (regular)_
    /// </summary>
    public class NodoArbolExcecutor
    {
        /// <summary>
        /// Both are fixed at construction. InvokeFunction always evaluates function arguments
        /// against this container, not against the object the function is called on.
        /// </summary>
        private ContenedorObjetos ContenedorObjetos { get; set; }
        private NodoArbol NodoPrincipal { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nodoPrincipal">Nodo raiz</param>
        /// <param name="contenedorObjetos">Contenedor de objetos que vienen desde BIT</param>
        public NodoArbolExcecutor(NodoArbol nodoPrincipal, ContenedorObjetos contenedorObjetos)
        {
            this.NodoPrincipal = nodoPrincipal;
            this.ContenedorObjetos = contenedorObjetos;
        }

        /// <summary>
        /// Ejecuta el NodoArbol con todas sus referencias
        /// </summary>
        /// <returns>TRUE/FALSE</returns>
        public bool Excecute()
        {
            // The root value is unboxed to bool, so a rule whose root is not a boolean expression
            // throws here instead of returning false.
            bool valor = (bool)GetValorNodo(NodoPrincipal, ContenedorObjetos);
            return valor;
        }

        /// <summary>
        /// Obtiene el valor de un nodo que no puede ser el valor principal de la regla
        /// </summary>
        /// <returns></returns>
        public object GetValorNodoNoPrincipal()
        {
            // Returns the root value uncast, for expressions such as arithmetic or property reads
            // whose result is not a boolean.
            object valor = GetValorNodo(NodoPrincipal, ContenedorObjetos);
            return valor;
        }

        /// <summary>
        /// Recursive core: every subtree, including function arguments and IN list items, is
        /// resolved through this switch. Literal nodes return their parsed lexeme. Other node kinds
        /// recurse into their children.
        /// </summary>
        object GetValorNodo(NodoArbol nodo, ContenedorObjetos contenedor)
        {
            object result = null;
            switch (nodo.TipoNodo)
            {
                case TiposNodo.menor:
                case TiposNodo.menorOIgual:
                case TiposNodo.mayor:
                case TiposNodo.mayorOIgual:
                case TiposNodo.distinto:
                case TiposNodo.igual:
                case TiposNodo.startWith:
                case TiposNodo.like:
                case TiposNodo.endsWith:
                case TiposNodo.contains:
                    return GetValorRelacion(nodo, contenedor);
                case TiposNodo.or:
                    object nodo_izq_or = null;
                    object nodo_der_or = null;
                    // Both sides are always evaluated, so an error in the right side surfaces even
                    // when the left is true. A non-boolean operand becomes a TypesErrorException
                    // carrying both operand values.
                    try
                    {
                        nodo_izq_or = GetValorNodo(nodo.getHijoIzq(), contenedor);
                        nodo_der_or = GetValorNodo(nodo.getHijoDer(), contenedor);
                        result = (bool) nodo_izq_or || (bool)nodo_der_or;
                    }
                    catch (InvalidCastException)
                    {
                        throw new TypesErrorException(nodo_izq_or, nodo_der_or, "OR");
                    }
                    break;
                case TiposNodo.and:
                    object nodo_izq_and = null;
                    object nodo_der_and = null;
                    try
                    {
                        nodo_izq_and = GetValorNodo(nodo.getHijoIzq(), contenedor);
                        // Short-circuits: when the left side is false, the right subtree is never
                        // evaluated and nodo_der_and stays null in any error raised.
                        if (!(bool)nodo_izq_and)
                        {
                            result = false;
                        }
                        else
                        {
                            nodo_der_and = GetValorNodo(nodo.getHijoDer(), contenedor);
                            result = (bool)nodo_izq_and && (bool)nodo_der_and;
                        }
                    }
                    catch (InvalidCastException)
                    {
                        throw new TypesErrorException(nodo_izq_and, nodo_der_and, "AND");
                    }
                    break;
                case TiposNodo.not:
                    object nodo_izq_not = null;
                    try
                    {
                        nodo_izq_not = GetValorNodo(nodo.getHijoIzq(), contenedor);
                        result = (bool)!(bool)nodo_izq_not;
                    }
                    catch (InvalidCastException)
                    {
                        throw new TypesErrorException(nodo_izq_not, null, "NOT");
                    }
                    break;
                case TiposNodo.clausulaIN:
                    // The IN candidates are kept in the node's auxiliary data, not in its
                    // children. An empty or missing list is rejected before the tested value is
                    // computed.
                    List<NodoArbol> nodosFunciones = (List<NodoArbol>)nodo.GetAuxData();
                    if (nodosFunciones == null || nodosFunciones.Count == 0)
                    {
                        throw new Exception("Lista vacía en función 'IN'");
                    }

                    var objetoIN = GetValorNodo(nodo.getHijoIzq(), contenedor);
                    // A null tested value is never a member, even if the list contains a null
                    // item.
                    if (objetoIN == null) return false;

                    foreach (var nodoX in nodosFunciones)
                    {
                        var valorX = GetValorNodo(nodoX, contenedor);
                        // Each candidate matches either by Equals or by equal ToString text, so a
                        // value matches when either its Equals result or its text agrees. The
                        // first match returns true.
                        if (objetoIN.Equals(valorX))
                        {
                            return true;
                        }

                        string objetoINStringComparison = objetoIN?.ToString() ?? string.Empty;
                        string valorXStringComparison = valorX?.ToString() ?? string.Empty;
                        if (objetoINStringComparison.Equals(valorXStringComparison))
                        {
                            return true;
                        }
                    }

                    return false;
                case TiposNodo.variableNegocio:
                    // Names are upper-cased before lookup, so variable references are
                    // case-insensitive. The name NULL is reserved and yields null.
                    string nombre = nodo.getLexema().ToUpper();
                    if (nombre.Equals("NULL")) return null;

                    object obj = contenedor.getBusinessVariable(nombre);
                    if (obj == null)
                        obj = "-987654321";
                    return obj;
                case TiposNodo.menos: 
                case TiposNodo.mas: 
                case TiposNodo.por:
                case TiposNodo.dividido:
                case TiposNodo.mod:
                    return GetValorOperacion(nodo, contenedor);
                case TiposNodo.llamadoFuncion:
                        // Function calls are only evaluated as part of a property chain through
                        // GetValorAtributoDeObjeto. A bare call node at this level is rejected.
                        throw new Exception("El llamado a funciones se debe hacer desde propiedades.");
                case TiposNodo.propiedad:
                    // The whole container is passed as the starting object, so the first segment
                    // of the path is resolved from the container.
                    return GetValorAtributoDeObjeto(nodo, contenedor);
                case TiposNodo.valor_float: 
                    return ReglasUtil.ToNumber(nodo.getLexema());
                case TiposNodo.valor_int:
                    return ReglasUtil.ToNumber(nodo.getLexema());
                case TiposNodo.valor_bool:
                    return bool.Parse(nodo.getLexema());
                case TiposNodo.valor_string:
                    // Drops the first and last characters of the lexeme, the string delimiters.
                    // For example, a 5-character lexeme holding abc between delimiters yields abc.
                    return nodo.getLexema().Substring(1, nodo.getLexema().Length - 2);
                case TiposNodo.nodoEncapsulado:
                    return nodo.getHijoIzq();

                default:
                    return null;
                    
                case TiposNodo.nulo:
                    return null;
            }

            return result;
        }

        /// <summary>
        ///  'Función para parámetros binarios sobre el hijo izquierdo y el derecho<br/>
        /// valor = valor_izq  ('=' | '<>' | '>' | '<' | '>=' | '<=') valor_der;
        /// </summary>
        /// <param name="nodoRelacion"></param>
        /// <param name="contenedor"></param>
        /// <returns></returns>
        private bool GetValorRelacion(NodoArbol nodoRelacion, ContenedorObjetos contenedor)
        {
            // Both operands are evaluated before any type checks, so errors inside either operand
            // surface first.
            object valor_izq = GetValorNodo(nodoRelacion.getHijoIzq(), contenedor);
            object valor_der = GetValorNodo(nodoRelacion.getHijoDer(), contenedor);

            // Strings are trimmed and upper-cased, so " abc " = "ABC" is true and every text
            // relation, including LIKE and contains, is case-insensitive.
            if(valor_izq is string)
                valor_izq = ((string)valor_izq).Trim().ToUpper();
            if (valor_der is string)
                valor_der = ((string)valor_der).Trim().ToUpper();

            /* La regla puede tener valores nulos para evaluar*/
            if (valor_izq == null || valor_der == null) 
            {
                if (valor_izq == "") valor_izq = null;
                if (valor_der == "") valor_der = null;

                if (valor_izq != valor_der && nodoRelacion.TipoNodo == TiposNodo.distinto)
                    return true;

                if (valor_izq == valor_der && nodoRelacion.TipoNodo == TiposNodo.igual)
                    return true;

                return false;
            }

            bool tipoRelacionParaNumerosOfechas = EsRelacionParaNumerosOfechas(nodoRelacion.TipoNodo);
            bool relacionConCadenaNormal = nodoRelacion.TipoNodo == TiposNodo.startWith || nodoRelacion.TipoNodo == TiposNodo.endsWith || nodoRelacion.TipoNodo == TiposNodo.contains || nodoRelacion.TipoNodo == TiposNodo.like;

            /* Si son fechas las tomamos tal cual están, no se deben formatear */
            bool ambasExpresionesSonDatetime = valor_izq is DateTime && valor_der is DateTime;
            // A DateTime can only be compared with another DateTime. Mixing one with any other
            // type throws.
            if ((valor_izq is DateTime || valor_der is DateTime) && !ambasExpresionesSonDatetime)
            {
                throw new TypesErrorException(valor_izq, valor_der);
            }

            /* Asegurarse de convertir los números */
            decimal? valor_izq_num = ReglasUtil.ToNumberOrNull(valor_izq);
            decimal? valor_der_num = ReglasUtil.ToNumberOrNull(valor_der);

            // Operands are replaced by decimals only when both convert. For example, "10" against
            // "9" then compares as numbers, 10 > 9, not as text. If just one converts, both keep
            // their original types.
            if (valor_izq_num.HasValue && valor_der_num.HasValue)
            {
                valor_izq = valor_izq_num;
                valor_der = valor_der_num;
            }

            bool izqEsCadena = valor_izq is string;
            bool derEsCadena = valor_der is string;

            bool ambosSonCadenas = izqEsCadena && derEsCadena;

            bool ambosSonBoolean = valor_izq is bool && valor_der is bool;
            bool alMenosUnoEsBoolean = valor_izq is bool || valor_der is bool;

            /* Si solo uno de ellos es cadena no podemos comparas */
            if ((izqEsCadena || derEsCadena) && !ambosSonCadenas && !relacionConCadenaNormal)
            {
                throw new TypesErrorException(valor_izq, valor_der);
            }

            /* Si solo uno de ellos es booleano no podemos comparas */
            if (alMenosUnoEsBoolean && !ambosSonBoolean)
            {
                throw new TypesErrorException(valor_izq, valor_der);
            }

            /* si NO son string ni boolean, los tomamos como numeros, osea no comparamos fechas sino numeros */
            bool tipoAConvertir = !ambosSonCadenas && !ambosSonBoolean && !ambasExpresionesSonDatetime;
            IComparable valor_izq_cast = null;
            IComparable valor_der_cast = null;
            bool usarCasting = false;
            if (tipoAConvertir && !relacionConCadenaNormal)
            {
                valor_izq = ReglasUtil.ToNumber(valor_izq.ToString());
                valor_der = ReglasUtil.ToNumber(valor_der.ToString());
                usarCasting = true;
            }

            if (ambasExpresionesSonDatetime)
                usarCasting = true;

            if (usarCasting)
            {
                valor_izq_cast = (IComparable)valor_izq;
                valor_der_cast = (IComparable)valor_der;
            }

            // Ordering relations need usarCasting, so two strings or two booleans under < or >
            // throw. The = and <> relations use Equals on the already normalized values.
            switch (nodoRelacion.TipoNodo)
            {
                case TiposNodo.menor:
                    if (!usarCasting)
                        throw new TypesErrorException(valor_izq, valor_der, "MENOR");
                    return valor_izq_cast.CompareTo(valor_der_cast) < 0;

                case TiposNodo.menorOIgual:
                    if (!usarCasting)
                        throw new TypesErrorException(valor_izq, valor_der, "MENOR O IGUAL");
                    return valor_izq_cast.CompareTo(valor_der_cast) <= 0;

                case TiposNodo.mayor:
                    if (!usarCasting)
                        throw new TypesErrorException(valor_izq, valor_der, "MAYOR");
                    return valor_izq_cast.CompareTo(valor_der_cast) > 0;

                case TiposNodo.mayorOIgual:
                    if (!usarCasting)
                        throw new TypesErrorException(valor_izq, valor_der, "MAYOR O IGUAL");
                    return valor_izq_cast.CompareTo(valor_der_cast) >= 0;

                case TiposNodo.distinto: return !valor_izq.Equals(valor_der);
                case TiposNodo.igual: return valor_izq.Equals(valor_der);
                case TiposNodo.startWith: 
                    return valor_izq.ToString().StartsWith(valor_der.ToString());
                case TiposNodo.endsWith: 
                    return valor_izq.ToString().EndsWith(valor_der.ToString());
                case TiposNodo.contains: 
                    return valor_izq.ToString().Contains(valor_der.ToString());
                case TiposNodo.like:
                    // Pattern matching is delegated to ReglasUtil.IsSqlLikeMatch, with the right
                    // operand as the pattern.
                    return ReglasUtil.IsSqlLikeMatch(valor_izq.ToString(), valor_der.ToString());
                default: 
                    throw new Exception("Error en la relación");
            }
        }

        /// <summary>
        /// Returns true only for the four ordering relations: menor, menorOIgual, mayor and
        /// mayorOIgual.
        /// </summary>
        private bool EsRelacionParaNumerosOfechas(TiposNodo tipoNodo)
        {
            switch (tipoNodo)
            {
                case TiposNodo.menor:
                case TiposNodo.menorOIgual:
                case TiposNodo.mayor:
                case TiposNodo.mayorOIgual:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// operación = valor_izq op_aritm valor_der;
        /// </summary>
        /// <param name="nodo"></param>
        /// <param name="contenedor"></param>
        /// <returns></returns>
        private object GetValorOperacion(NodoArbol nodo, ContenedorObjetos contenedor)
        {
            object valor_izq = GetValorNodo(nodo.getHijoIzq(), contenedor);
            object valor_der = GetValorNodo(nodo.getHijoDer(), contenedor);
            // Null operands are rejected outright. Non-null operands that fail numeric conversion
            // count as 0 in the next steps.
            if (valor_izq == null)
            {
                throw new NodeTypeNotExpectedException(valor_izq, "Numérico");
            }

            if (valor_der == null)
            {
                throw new NodeTypeNotExpectedException(valor_der, "Numérico");
            }

            // Operands are converted from their ToString text. For example, 7 + "abc" gives 7 + 0
            // = 7.
            decimal? valor_izq_number = ReglasUtil.ToNumberOrNull(valor_izq.ToString());
            decimal? valor_der_number = ReglasUtil.ToNumberOrNull(valor_der.ToString());

            if (nodo.TipoNodo == TiposNodo.mas)
                return valor_izq_number.GetValueOrDefault() + valor_der_number.GetValueOrDefault();

            if (nodo.TipoNodo == TiposNodo.menos)
                return valor_izq_number.GetValueOrDefault() - valor_der_number.GetValueOrDefault();

            if (nodo.TipoNodo == TiposNodo.por)
                return valor_der_number.GetValueOrDefault() * valor_izq_number.GetValueOrDefault();

            // Decimal division by a zero or non-numeric right operand throws
            // DivideByZeroException.
            if (nodo.TipoNodo == TiposNodo.dividido)
                return valor_izq_number.GetValueOrDefault() / valor_der_number.GetValueOrDefault();

            // The lifted % yields null if either side failed conversion, and ?? turns that into 0.
            // For example, 7 % "x" gives 0, while 7 % 3 gives 1.
            if (nodo.TipoNodo == TiposNodo.mod)
                return valor_izq_number % valor_der_number ?? 0;

            throw new Exception("No debería llegar acá.");

        }

        /// <summary>
        /// Walks a property chain one segment per recursion, with o as the object reached so far.
        /// For X.Y.Z, X comes from the container, Y is read from X and Z from Y. A null object
        /// anywhere ends the walk with null.
        /// </summary>
        private object GetValorAtributoDeObjeto(NodoArbol nodo, object o)
        {
            if (o == null)
            {
                return null;
            }

            if (nodo.getTipoNodo() == TiposNodo.propiedad)
            {

                // A business object that exposes a flat Properties map is checked first, keyed by
                // the node's full call path. A null value there comes back as an empty string.
                if (o is IRuleBusinessObject)
                {
                    string propertyPath = nodo.getRutaCompletaLlamadoPropiedad();
                    if (((IRuleBusinessObject)o).Properties != null && ((IRuleBusinessObject)o).Properties.ContainsKey(propertyPath))
                    {
                        return ((IRuleBusinessObject)o).Properties[propertyPath] ?? "";
                    }
                }

                if (nodo.getHijoIzq() != null)
                {

                    object propiedad;
                    // Only the container lookup treats a missing member as an error. Intermediate
                    // objects are read through ExploradorClase.InvokeProperty.
                    if (o is ContenedorObjetos)
                    {
                        propiedad = ((ContenedorObjetos)o).getProperty(nodo.lexema);
                        if (propiedad == null)
                            throw new ObjectNotFoundException(nodo.lexema, o.ToString());
                    }
                    else
                        propiedad = ExploradorClase.InvokeProperty(o, nodo.lexema);

                    return GetValorAtributoDeObjeto(nodo.getHijoIzq(), propiedad);
                }

                else
                    return ExploradorClase.InvokeProperty(o, nodo.lexema);

            }

            else if (nodo.getTipoNodo() == TiposNodo.llamadoFuncion)
            {
                // The call is made on the current object. If the call node has a child, the chain
                // continues on the call's result.
                object result = InvokeFunction(nodo, o, ContenedorObjetos);
                if (nodo.hijoIzq == null)
                    return result;
                else
                    return GetValorAtributoDeObjeto(nodo.getHijoIzq(), result);
            }

            throw new Exception("NO DEBERIA LLEGAR AQUI!");
        }

        private object InvokeFunction(NodoArbol nodoFuncion, object o, ContenedorObjetos contenedorObjetos)
        {
            try
            {
                // Parameter nodes are kept in auxiliary data. When there are none, a null argument
                // array is passed to InvokeMethod.
                List<NodoArbol> listaNodosParametros = (List<NodoArbol>)nodoFuncion.GetAuxData();
                List<object> valores = null;
                if(listaNodosParametros != null)
                {
                    valores = new List<object>(listaNodosParametros.Count);
                    foreach (var parametro in listaNodosParametros)
                    {
                        var valorParametro = GetValorNodo(parametro, contenedorObjetos);
                        valores.Add(valorParametro);
                    }
                }

                object[] valoresAInvocar = null;
                if(valores != null)
                    valoresAInvocar = valores.ToArray();

                return ExploradorClase.InvokeMethod(o, nodoFuncion.lexema, valoresAInvocar);
            }
            catch(ObjectNotFoundException objectNotFound)
            {
                string message = objectNotFound.Message;
                throw new RulesParserMainException("Los parámetros a funciones deben ser enviados entre [] para no ser interpretados por antes del llamado.", objectNotFound);
            }
            catch (RulesParserMainException rpe)
            {
                throw rpe;
            }
            catch (Exception e)
            {
                if (e is RulesParserMainException)
                {
                    throw (RulesParserMainException)e;
                }
                throw new RulesParserMainException(e.Message);
            }
        }
    }
}

/*
 * Builds and queries the binary expression trees that parsed rules are made of, plus small types
 * that carry those trees and tokens. NodoArbol nodes link to a left child, a right child and a
 * parent. setHijoIzq and setHijoDer keep the parent link in step, while writing the public fields
 * directly does not. Trees are walked depth-first, left before right, to collect nodes of one
 * type, to check the operand types of a relational node, and to rewrite named variables as
 * literals in place. ParsedRule groups a condition tree, a list of rule trees and an action tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brilania.PromocionesCommons.Exceptions;
using Brilania.PromocionesCommons;
namespace MileLio.ParserReglas
{
    /// <summary>
    /// A tree node whose lexeme text and TiposNodo together say what it stands for. The untyped
    /// auxData holds extra payload; ToString reads it as the argument list of a function call.
    /// </summary>
    public class NodoArbol
    {
        public TiposNodo TipoNodo { get; set; }
        public string lexema;
        /// <summary>
        /// padre is set only through setHijoIzq, setHijoDer or setPadre, so assigning hijoIzq or
        /// hijoDer directly leaves the child's padre unchanged.
        /// </summary>
        public NodoArbol hijoIzq;
        public NodoArbol hijoDer;
        public NodoArbol padre;
        /// <summary>
        /// For llamadoFuncion nodes ToString casts this to List&lt;NodoArbol&gt;, so a non-null
        /// value of another type makes that cast fail.
        /// </summary>
        private Object auxData;

        [System.Diagnostics.DebuggerStepThrough()]
        public string getLexema()
        {
            return lexema;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public void setLexema(string lexema)
        {
            this.lexema = lexema;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public TiposNodo getTipoNodo()
        {
            return TipoNodo;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public void setTipoNodo(TiposNodo tipoNodo)
        {
            this.TipoNodo = tipoNodo;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public NodoArbol getHijoIzq()
        {
            return hijoIzq;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public void setHijoIzq(NodoArbol hijoIzq)
        {
            this.hijoIzq = hijoIzq;
            // Back-links the new child so getPadre walks upward work. A null child just empties
            // the slot, and the child it replaces keeps its old padre.
            if (hijoIzq != null) hijoIzq.setPadre(this);
        }

        [System.Diagnostics.DebuggerStepThrough()]
        public NodoArbol getHijoDer()
        {
            return hijoDer;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public void setHijoDer(NodoArbol hijoDer)
        {
            this.hijoDer = hijoDer;
            if (hijoDer != null) hijoDer.setPadre(this);
        }

        [System.Diagnostics.DebuggerStepThrough()]
        public NodoArbol getPadre()
        {
            return padre;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public void setPadre(NodoArbol padre)
        {
            this.padre = padre;
        }

        [System.Diagnostics.DebuggerStepThrough()]
        public object GetAuxData() => this.auxData;
        [System.Diagnostics.DebuggerStepThrough()]
        public void setAuxData(object auxData) => this.auxData = auxData;

        public NodoArbol(string lex, TiposNodo tipoN)
        {
            this.lexema = lex;
            this.TipoNodo = tipoN;
        }
        /// <summary>
        /// Wraps a node, for example lexeme x becomes [x] of type nodoEncapsulado. The wrapped node
        /// becomes the left child, and its padre points back here.
        /// </summary>
        public NodoArbol(NodoArbol encapsulado)
        {
            this.lexema = "[" + encapsulado.lexema + "]";
            this.TipoNodo = TiposNodo.nodoEncapsulado;

            setHijoIzq(encapsulado);
        }

        /// <summary>
        /// Writes up to three levels to the console: this node, its children, its grandchildren,
        /// and the children of the leftmost grandchild when that grandchild exists. Each node
        /// prints through ToString, and a null node prints as empty text.
        /// </summary>
        public void print()
        {
            Console.WriteLine("               " + this);
            Console.WriteLine("   " + getHijoIzq() + "              " + getHijoDer());
            if (getHijoIzq() != null)
            {
                Console.Write(getHijoIzq().getHijoIzq() + "     " + getHijoIzq().getHijoDer());
            }

            Console.Write("     ");
            if (getHijoDer() != null)
            {
                Console.WriteLine(getHijoDer().getHijoIzq() + "     " + getHijoDer().getHijoDer());
            }

            if (getHijoIzq() != null &&
                getHijoIzq().getHijoIzq() != null &&
                getHijoIzq().getHijoIzq().getHijoIzq() != null)
            {
                Console.WriteLine("                                                        //Print del hijo Mas izq");
                NodoArbol aux = getHijoIzq().getHijoIzq();
                Console.WriteLine(aux.getHijoIzq() + "     " + aux.getHijoDer());
            }

        }

        public override string ToString()
        {
            // A function call renders as name(args) from the auxData list. Lexeme max with
            // arguments a and b gives max(a,b), and null auxData gives max(). Every other type
            // returns the bare lexeme.
            if (this.TipoNodo != TiposNodo.llamadoFuncion)
            {
                return getLexema();
            }
            else
            {
                string res = getLexema() + "(";
                bool isFirst = true;
                if (this.auxData != null)
                {
                    foreach (var arg in ((List<NodoArbol>)this.auxData))
                    {
                        res += (isFirst ? "" : ",") + arg;
                        isFirst = false;
                    }
                }
                res += ")";
                return res;
            }
        }


        /// <summary>
        /// Retorna una lista con los nodos cuyo tipo es el pasado por parámetro
        /// Con false comprueba todos los nodos
        /// con true, no sigue recorriendo por debajo de un nodo que coincide.
        /// </summary>
        /// <param name="tipoNodoParam"></param>
        /// <param name="pararAlPrimeroEncontrado"></param>
        /// <returns></returns>
        public List<NodoArbol> getNodos(TiposNodo tipoNodoParam, bool pararAlPrimeroEncontrado)
        {
            List<NodoArbol> list = new List<NodoArbol>();
            agregarNodosALista(this, list, tipoNodoParam, pararAlPrimeroEncontrado);

            return list;
        }

        /// <summary>
        /// Preorder walk that checks the node before its subtrees, left subtree first. With
        /// pararAlPrimeroEncontrado true, a match stops descent only below that node, so matches in
        /// sibling branches are still collected.
        /// </summary>
        private void agregarNodosALista(NodoArbol nodo, List<NodoArbol> list, TiposNodo tipoNodoParam, bool pararAlPrimeroEncontrado)
        {
            if (nodo == null)
                return;
            if (nodo.TipoNodo == tipoNodoParam)
            {
                list.Add(nodo);
                //Si busca la primer coincidencia, corta el recorrido
                if (pararAlPrimeroEncontrado)
                    return;
            }
            //recorrido en profundidad (Primero por nodos izquierdos)
            agregarNodosALista(nodo.getHijoIzq(), list, tipoNodoParam, pararAlPrimeroEncontrado);
            agregarNodosALista(nodo.getHijoDer(), list, tipoNodoParam, pararAlPrimeroEncontrado);
        }

        /// <summary>
        /// Devuelve el texto con el llamado a la propiedad. [Vendedor].[Nombre] por ejemplo.
        /// <br>Solo admite nodos del tipo Propiedad; con otro tipo lanza una excepción</br>
        /// </summary>
        /// <returns></returns>
        public String getRutaCompletaLlamadoPropiedad()
        {
            // The chain hangs off left children only. A node Vendedor whose left child is Nombre
            // gives Vendedor.Nombre, and right children are never followed.
            if (this.TipoNodo != TiposNodo.propiedad) throw new Exception("Solo debe llamar al método getRutaCompletaLlamadoPropiedad con un tipoNodo propiedad");

            string res = ToString();
            NodoArbol aux = hijoIzq;
            while (aux != null)
            {
                res += "." + aux;
                aux = aux.hijoIzq;
            }

            return res;
        }


        /// <summary>
        /// Both children must be non-null. Only literal child types count, so a property compared
        /// with anything passes. Example: 'a' &gt; 5 has a string under mayor and throws
        /// TypesErrorException, and 5 like 'x' has a number under a pattern operator and also
        /// throws.
        /// </summary>
        public void comprobarTiposRelacion()
        {
            bool hayBool = (this.getHijoIzq().TipoNodo == TiposNodo.valor_bool || this.getHijoDer().TipoNodo == TiposNodo.valor_bool);
            bool hayString = (this.getHijoIzq().TipoNodo == TiposNodo.valor_string || this.getHijoDer().TipoNodo == TiposNodo.valor_string);
            bool esIgualDistinto = this.TipoNodo == TiposNodo.distinto || this.TipoNodo == TiposNodo.igual;
            bool esLike = this.TipoNodo == TiposNodo.like || this.TipoNodo == TiposNodo.startWith || this.TipoNodo == TiposNodo.endsWith || this.TipoNodo == TiposNodo.contains;

            bool hayNumero = (
                        this.getHijoIzq().TipoNodo == TiposNodo.valor_float ||
                        this.getHijoIzq().TipoNodo == TiposNodo.valor_int ||
                        this.getHijoDer().TipoNodo == TiposNodo.valor_float ||
                        this.getHijoDer().TipoNodo == TiposNodo.valor_int
                        );

            // Booleans and strings may only meet igual, distinto or one of the four pattern
            // operators.
            if ((hayBool | hayString) && !esIgualDistinto && !esLike)
            {
                throw new TypesErrorException(getHijoIzq(), getHijoDer(), lexema);
            }

            // Pattern operators accept neither boolean nor numeric literals.
            if ((hayBool | hayNumero) && esLike)
            {
                throw new TypesErrorException(getHijoIzq(), getHijoDer(), lexema);
            }
        }

        /// <summary>
        /// Keeps walking both subtrees after a match, so every variableNegocio node whose lexeme
        /// equals nombreVariable, ignoring case, is rewritten. Returns true if at least one node
        /// matched anywhere below.
        /// </summary>
        public bool reemplazarVariablesPorValores(string nombreVariable, object val)
        {
            bool encontrado = false;
            if (TipoNodo == TiposNodo.variableNegocio && lexema.ToUpper().Equals(nombreVariable.ToUpper()))
            {
                encontrado = true;
                // A value ReglasUtil.IsNumeric accepts becomes a valor_float literal with its
                // ToString text.
                if (ReglasUtil.IsNumeric(val))
                {
                    TipoNodo = TiposNodo.valor_float;
                    lexema = val.ToString();
                }
                else if (val is String)
                {
                    TipoNodo = TiposNodo.valor_string;
                    // Quotes the text so it reads as a string literal, for example abc becomes
                    // 'abc'.
                    lexema = "'" + val.ToString() + "'";
                }
                else
                {
                    TipoNodo = TiposNodo.valor_float;
                    lexema = val.ToString();
                    throw new Exception("VER SI ESTA BIEN QUE LLEGE ACA: NodoArbol.reemplazarVariablesPorValores()");
                }
            }
            if (hijoIzq != null)
            {
                var enc = hijoIzq.reemplazarVariablesPorValores(nombreVariable, val);
                encontrado |= enc;
            }
            if (hijoDer != null)
            {
                var enc = hijoDer.reemplazarVariablesPorValores(nombreVariable, val);
                encontrado |= enc;
            }
            return encontrado;
        }
    }

    /// <summary>
    /// Kinds a node can have. comprobarTiposRelacion branches on the literal kinds and operators,
    /// reemplazarVariablesPorValores on variableNegocio, and ToString on llamadoFuncion.
    /// </summary>
    public enum TiposNodo
    {
        menor,
        menorOIgual,
        mayor,
        mayorOIgual,
        distinto,
        igual,
        or,
        and,
        not,
        opuesto,
        menos,
        mas,
        por,
        dividido,
        mod,
        clausulaIN,
        variableNegocio,
        llamadoFuncion,
        propiedad,
        valor_float,
        valor_int,
        valor_string,
        valor_bool,
        Cada,
        CadaMismo,
        CadaSumaImporte,
        startWith,
        like,
        nodoEncapsulado,
        endsWith,
        contains,
        nulo
    }

    /// <summary>
    /// One parsed rule as three trees. The constructor replaces a null rule list with an empty one,
    /// so ForEach_OR_Rules can be enumerated without a null check, while MainCondition and Action
    /// may stay null.
    /// </summary>
    public class ParsedRule
    {
        public NodoArbol MainCondition { get; set; }
        public List<NodoArbol> ForEach_OR_Rules { get; set; }
        public NodoArbol Action { get; set; }

        public ParsedRule(NodoArbol mainCondition, List<NodoArbol> forEachRules, NodoArbol action)
        {
            MainCondition = mainCondition;
            ForEach_OR_Rules = forEachRules;
            Action = action;
            if (ForEach_OR_Rules == null)
            {
                ForEach_OR_Rules = new List<NodoArbol>(0);
            }
        }
    }

    /// <summary>
    /// Token text with its start line and column. The three-argument constructor stores an empty
    /// fileName, and ToString yields only the text.
    /// </summary>
    public class TokenValue
    {
        public TokenValue(String txt, int lb, int cb, string fn)
        {
            this.lineBegin = lb;
            this.charBegin = cb;
            this.text = txt;
            this.fileName = fn;
        }
        public TokenValue(String txt, int lb, int cb)
        {
            this.lineBegin = lb;
            this.charBegin = cb;
            this.text = txt;
            this.fileName = "";
        }

        public override string ToString()
        {
            return this.text;
        }

        //cup stuff
        public int lineBegin;
        public int charBegin;
        public String text;
        public string fileName;
    }
}
namespace TUVienna.CS_CUP.Runtime
{
    using System.Collections;

    /// <summary>
    /// A copy of a Stack with indexed reads. The base constructor pushes origin's elements in the
    /// order origin enumerates them, which is top first.
    /// </summary>
    public class mStack : Stack
    {
        public mStack(Stack origin)
            : base(origin)
        {
        }
        /// <summary>
        /// ToArray lists elements from top to bottom, so index 0 is this stack's top. Each call
        /// copies the whole stack, and an index outside 0 to Count-1 throws.
        /// </summary>
        public Object elementAt(int index)
        {
            return (this.ToArray())[index];
        }
    }
}

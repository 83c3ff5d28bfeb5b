/*
 * Scans a parsed rule tree and lists what it references: the full call paths of property nodes and
 * the lexemes of business-variable nodes. Both searches delegate to NodoArbol.getNodos, passing a
 * node type and a stop-at-first flag.
 */
using System;
using System.Collections.Generic;
using MileLio.ParserReglas;

namespace MileLio.CommisionsEngine
{
    public class NodoArbolUtils
    {
        private static List<NodoArbol> GetNodosHijos(NodoArbol nodoEjecucion, TiposNodo tipoNodo, bool pararAlPrimeroEncontrado)
        {
            return nodoEjecucion.getNodos(tipoNodo, pararAlPrimeroEncontrado);
        }

        /// <summary>
        /// Lista con las rutas completas de llamado, ejemplo: se usa X.Y.Z lista => "X.Y", "X.Y.Z"
        /// </summary>
        /// <param name="nodoEjecucion"></param>
        public static List<String> GetRutasNodosPropiedadesYFunciones(NodoArbol nodoEjecucion)
        {
            List<String> res = new List<string>();
            // Property nodes are searched with pararAlPrimeroEncontrado set to true. Each node
            // found contributes its full call path.
            var nodosPropiedades = GetNodosHijos(nodoEjecucion, TiposNodo.propiedad, true);
            foreach(var n in nodosPropiedades)
            {
                res.Add(n.getRutaCompletaLlamadoPropiedad());
            }
            return res;
        }

        public static List<String> GetNodosVariablesNegocio(NodoArbol nodoEjecucion)
        {
            List<string> res = new List<string>();
            // Business variables are searched with the flag set to false. Lexemes are returned as
            // written, without the upper-casing the executor applies.
            var nodos = GetNodosHijos(nodoEjecucion, TiposNodo.variableNegocio, false);
            foreach(var n in nodos)
            {
                res.Add(n.getLexema());
            }
            return res;
        }
    }
}

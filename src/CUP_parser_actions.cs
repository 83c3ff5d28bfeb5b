/*
 * Builds the syntax tree of a rule expression while an LR parse runs. The parser runtime calls
 * CUP_parser_do_action once for each reduction, passing the production's action number, the symbol
 * stack and the index of its top. Each case reads the right-hand-side symbols at fixed offsets
 * below that top and combines their values into NodoArbol nodes, lists of nodes or a ParsedRule.
 * It then returns a new Symbol carrying that value, a symbol number, and the left and right
 * positions that span the matched input. Values built by earlier reductions come back as inputs to
 * later ones, so lists and operator nodes are often changed in place and passed upward. Case 1
 * ends the parse by handing the finished ParsedRule to the runtime and calling done_parsing.
 */
using MileLio.ParserReglas;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the per-production actions for one parser. An instance is created with the parser it
/// serves and is then used through CUP_parser_do_action.
/// </summary>
public class CUP_parser_actions
{
	private parser my_parser;

	/// <summary>
	/// Stores the parser reference and does no other setup, so the object can be used as soon as it
	/// is built.
	/// </summary>
	public CUP_parser_actions(parser t_parser)
	{
		my_parser = t_parser;
	}
	/// <summary>
	/// Performs the semantic action of production number CUP_parser_act_num, after the runtime has
	/// already matched that production's right-hand side. Its symbols lie on the stack from
	/// CUP_parser_top downward, with the rightmost at CUP_parser_top itself. In the returned
	/// Symbol, the first argument is the left-hand side's symbol number. Its left position comes
	/// from the leftmost right-hand-side symbol and its right position from the rightmost, so each
	/// value spans exactly the text it was built from.
	/// </summary>
	public TUVienna.CS_CUP.Runtime.Symbol CUP_parser_do_action(
		int CUP_parser_act_num,
		TUVienna.CS_CUP.Runtime.lr_parser CUP_parser_parser,
		System.Collections.Stack CUP_parser_stack,
		int CUP_parser_top)
			{   TUVienna.CS_CUP.Runtime.mStack st = new TUVienna.CS_CUP.Runtime.mStack(CUP_parser_stack);
   // st reads the stack by position: st.elementAt(CUP_parser_top - k) is the symbol k places left
   // of the last one matched. So a three-symbol production finds its parts at top-2, top-1 and
   // top. Each case casts a stored value to the type its symbol was built with, and a value of
   // another type makes that cast throw InvalidCastException.
   switch (CUP_parser_act_num)
	{
          // A single business-variable token becomes a leaf tagged variableNegocio, whose text is
          // the token value's ToString. The symbol keeps the token's own position.
          case 67: {
              NodoArbol RESULT = null;
		int vleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int vright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		object variableNegocio = ((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
		    // ToString is called on the token value directly, so a token reaching this rule
		    // without a value would throw NullReferenceException here.
		    RESULT = new NodoArbol(variableNegocio.ToString(), TiposNodo.variableNegocio);
              return new TUVienna.CS_CUP.Runtime.Symbol(10, vleft, vright, RESULT);
          }

          // Boolean literals carry only fixed text and a type. The token's value is not read, only
          // its position.
          case 66: {
              NodoArbol RESULT = null;
		 RESULT= new NodoArbol("false", TiposNodo.valor_bool);
              return new TUVienna.CS_CUP.Runtime.Symbol(6, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Built like the false literal but with the text "true". Both return symbol number 6, so
          // later rules treat them alike and only the node text differs.
          case 65: {
              NodoArbol RESULT = null;
		 RESULT= new NodoArbol("true", TiposNodo.valor_bool);
              return new TUVienna.CS_CUP.Runtime.Symbol(6, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Arithmetic cases 60 to 64 share one layout: left operand at top-2, operator token at
          // top-1 (matched but not read) and right operand at top. The operator is fixed by the
          // case, not taken from the token, and the node spans from the left operand's start to
          // the right operand's end.
          case 64: {
              NodoArbol RESULT = null;
		int opleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int opright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol op = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int opianleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int opianright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol opian = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
		    // Both operands become children of a fresh node: for 7 MOD 2 the node text is "MOD",
		    // with the 7 subtree on the left and the 2 subtree on the right. Precedence and
		    // grouping are already settled by the order in which reductions happen, so the tree
		    // shape simply follows that order.
		    NodoArbol padre= new NodoArbol("MOD", TiposNodo.mod);
                    padre.setHijoIzq(op);
                    padre.setHijoDer(opian);
                    RESULT = padre;
              return new TUVienna.CS_CUP.Runtime.Symbol(7, opleft, opianright, RESULT);
          }

          // Division node with the same layout as MOD. The left child is the dividend and the
          // right the divisor, so swapping the two setters would reverse the operation.
          case 63: {
              NodoArbol RESULT = null;
		int opleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int opright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol op = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int opianleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int opianright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol opian = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
		    NodoArbol padre= new NodoArbol("/", TiposNodo.dividido);
                    padre.setHijoIzq(op);
                    padre.setHijoDer(opian);
                    RESULT = padre;
              return new TUVienna.CS_CUP.Runtime.Symbol(7, opleft, opianright, RESULT);
          }

          // Multiplication node, built exactly like the other arithmetic cases and returned as
          // symbol 7.
          case 62: {
              NodoArbol RESULT = null;
		int opleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int opright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol op = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int opianleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int opianright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol opian = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
		    NodoArbol padre= new NodoArbol("*", TiposNodo.por);
                    padre.setHijoIzq(op);
                    padre.setHijoDer(opian);
                    RESULT = padre;
              return new TUVienna.CS_CUP.Runtime.Symbol(7, opleft, opianright, RESULT);
          }

          // Subtraction node. Child order matters here as it does for division, since a - b and b
          // - a differ.
          case 61: {
              NodoArbol RESULT = null;
		int opleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int opright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol op = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int opianleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int opianright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol opian = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
		    NodoArbol padre= new NodoArbol("-", TiposNodo.menos);
                    padre.setHijoIzq(op);
                    padre.setHijoDer(opian);
                    RESULT = padre;
              return new TUVienna.CS_CUP.Runtime.Symbol(7, opleft, opianright, RESULT);
          }

          // Addition node, returned under the same symbol number 7 as the other four arithmetic
          // operators.
          case 60: {
              NodoArbol RESULT = null;
		int opleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int opright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol op = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int opianleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int opianright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol opian = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
		    NodoArbol padre= new NodoArbol("+", TiposNodo.mas);
                    padre.setHijoIzq(op);
                    padre.setHijoDer(opian);
                    RESULT = padre;
              return new TUVienna.CS_CUP.Runtime.Symbol(7, opleft, opianright, RESULT);
          }

          // OR, like AND in case 58, is built as a bare operator node with no children and
          // returned as symbol 9. A rule that places an operator node between two operands, as
          // cases 6 and 10 to 12 do, attaches both sides to the node it receives rather than
          // creating a new one.
          case 59: {
              NodoArbol RESULT = null;
		 RESULT= new NodoArbol("OR", TiposNodo.or);
              return new TUVienna.CS_CUP.Runtime.Symbol(9, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Logical AND token reduced to a childless operator node. This is separate from case 17,
          // which creates its own AND node with both children already set.
          case 58: {
              NodoArbol RESULT = null;
		 RESULT= new NodoArbol("AND", TiposNodo.and);
              return new TUVienna.CS_CUP.Runtime.Symbol(9, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Cases 56 and 57 start a symbol-15 list from one node. The initial capacity of 5 only
          // sizes the backing storage and does not limit how many elements can be appended later.
          case 57: {
              IList RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
    RESULT= new List<NodoArbol>(5){e};
              return new TUVienna.CS_CUP.Runtime.Symbol(15, eleft, eright, RESULT);
          }

          // Same as case 57 for another kind of element; both produce a one-element
          // List<NodoArbol> spanning that element's position.
          case 56: {
              IList RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
    RESULT= new List<NodoArbol>(5){e};
              return new TUVienna.CS_CUP.Runtime.Symbol(15, eleft, eright, RESULT);
          }

          // Cases 54 and 55 append: the list built so far sits at top-2, a separator at top-1 and
          // the new element at top. The list is extended in place and the same object is returned,
          // so no copy is made however long it grows.
          case 55: {
              IList RESULT = null;
		int lleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int lright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		// The cast to List<NodoArbol> used for the append relies on the list at top-2 being that
		// concrete type, as cases 56 and 57 create it. Any other IList would make the cast throw.
		IList l = (IList)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
    ((List<NodoArbol>) l).Add(e);
                    RESULT = l;
              return new TUVienna.CS_CUP.Runtime.Symbol(15, lleft, eright, RESULT);
          }

          // Same append as case 55. For a list holding [a] and a new element b, the result is that
          // same list object now holding [a, b], spanning from a's start to b's end.
          case 54: {
              IList RESULT = null;
		int lleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int lright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		IList l = (IList)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
    ((List<NodoArbol>) l).Add(e);
                    RESULT = l;
              return new TUVienna.CS_CUP.Runtime.Symbol(15, lleft, eright, RESULT);
          }

          // IN clause over five symbols: the property at top-4, the element list at top-1 and a
          // closing symbol at top. The symbols at top-3 and top-2 are matched but not read, and
          // the right position is taken straight from the closing symbol.
          case 53: {
              NodoArbol RESULT = null;
		int propleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-4)).left;
		int propright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-4)).right;
		NodoArbol prop = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-4)).value;
		int elementsleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int elementsright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		IList elements = (IList)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
		    NodoArbol op = new NodoArbol("ClausulaIN", TiposNodo.clausulaIN);
		    // The property becomes the left child, while the list goes to setAuxData instead of a
		    // child slot. Code that walks only left and right children will therefore not reach
		    // the listed values.
		    op.setHijoIzq(prop);
		    op.setAuxData(elements);
		    RESULT = op;
              return new TUVienna.CS_CUP.Runtime.Symbol(13, propleft, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Call with no arguments: the function token at top-2 is followed by two more symbols.
          // The node gets the function's text, and no setAuxData call is made for it.
          case 52: {
              NodoArbol RESULT = null;
		int funcleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int funcright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		object func = ((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		 RESULT = new NodoArbol(func.ToString(),TiposNodo.llamadoFuncion);
              return new TUVienna.CS_CUP.Runtime.Symbol(14, funcleft, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Call with arguments: function token at top-3, argument list at top-1, and a span
          // reaching the closing symbol at top. The arguments are attached as aux data, the same
          // way case 53 stores its list.
          case 51: {
              NodoArbol RESULT = null;
		int funcleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-3)).left;
		int funcright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-3)).right;
		object func = ((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-3)).value;
		int argleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int argright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		IList arg = (IList)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
                    NodoArbol funcion= new NodoArbol(func.ToString(),TiposNodo.llamadoFuncion);
                    funcion.setAuxData(arg);
                    RESULT = funcion;
              return new TUVienna.CS_CUP.Runtime.Symbol(14, funcleft, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Paths are stored as a chain of left children, where the root is the first segment and
          // each later segment hangs under the deepest node so far. Cases 47, 48 and 50 all extend
          // a chain this way and return its original root.
          case 50: {
              NodoArbol RESULT = null;
		int navBaseleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int navBaseright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol navBase = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int prop1left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int prop1right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol prop1 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
		  // Walk down left children until a node has none, then attach there. For a chain a -> b
		  // and a new segment c, the loop stops at b and the result is a -> b -> c, still rooted
		  // at a. Each append walks the whole chain, so building a path of n segments takes about
		  // n*n/2 steps.
		  NodoArbol subprop = navBase;
                  while (subprop.getHijoIzq() != null) { subprop = subprop.getHijoIzq(); }
                  subprop.setHijoIzq(prop1);
                  RESULT = navBase;
              return new TUVienna.CS_CUP.Runtime.Symbol(8, navBaseleft, prop1right, RESULT);
          }

          // A lone property token starts a path chain as a propiedad leaf, and later reductions
          // attach further segments under it.
          case 49: {
              NodoArbol RESULT = null;
		int varleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int varright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		RESULT = new NodoArbol(((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value.ToString(), TiposNodo.propiedad);
              return new TUVienna.CS_CUP.Runtime.Symbol(8, varleft, varright, RESULT);
          }

          // Like case 50, except the segment at top is a raw token. It is first turned into a
          // propiedad leaf from its value's text, then attached at the chain's end.
          case 48: {
              NodoArbol RESULT = null;
		int navleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int navright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol nav = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int varleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int varright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol var = new NodoArbol(((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value.ToString(), TiposNodo.propiedad);
		  NodoArbol subnav = nav;
                  while (subnav.getHijoIzq() != null) { subnav = subnav.getHijoIzq(); }
                  subnav.setHijoIzq(var);
                  RESULT = nav;
              return new TUVienna.CS_CUP.Runtime.Symbol(8, navleft, varright, RESULT);
          }

          // Same as case 48 for another kind of segment token. The new leaf is still tagged
          // propiedad, so the two token kinds look the same once in the tree.
          case 47: {
              NodoArbol RESULT = null;
		int navleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int navright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol nav = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int orgleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int orgright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol org = 	new NodoArbol(((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value.ToString(), TiposNodo.propiedad);
		  NodoArbol suborg = nav;
                  while (suborg.getHijoIzq() != null) { suborg = suborg.getHijoIzq(); }
                  suborg.setHijoIzq(org);
                  RESULT = nav;
              return new TUVienna.CS_CUP.Runtime.Symbol(8, navleft, orgright, RESULT);
          }

          // Cases 41, 43, 45 and 46 pass an already built node up unchanged as symbol 5, keeping
          // its position; no new node is created.
          case 46: {
              NodoArbol RESULT = null;
		int alleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int alright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol al = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
		 RESULT = al;
              return new TUVienna.CS_CUP.Runtime.Symbol(5, alleft, alright, RESULT);
          }

          // Pass-through of a ready node into symbol 5, with the same position it already had.
          case 45: {
              NodoArbol RESULT = null;
		int lleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int lright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		RESULT = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
              return new TUVienna.CS_CUP.Runtime.Symbol(5, lleft, lright, RESULT);
          }

          // Unary sign: the sign token at top-1 is not read, and the operand becomes the only
          // child of an OPUESTO node. The span starts at the sign, so the node covers both
          // symbols.
          case 44: {
              NodoArbol RESULT = null;
		int unarioleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int unarioright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol unario = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
                    NodoArbol padre= new NodoArbol("OPUESTO", TiposNodo.opuesto);
                    padre.setHijoIzq(unario);
                    RESULT = padre;
              return new TUVienna.CS_CUP.Runtime.Symbol(5, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left, unarioright, RESULT);
          }

          // Pass-through into symbol 5, keeping the node and its position.
          case 43: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		RESULT = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
              return new TUVienna.CS_CUP.Runtime.Symbol(5, eleft, eright, RESULT);
          }

          // Same OPUESTO wrapping as case 44 for another operand kind; only the left child is set.
          case 42: {
              NodoArbol RESULT = null;
		int unarioleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int unarioright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol unario = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
                    NodoArbol padre= new NodoArbol("OPUESTO", TiposNodo.opuesto);
                    padre.setHijoIzq(unario);
                    RESULT = padre;
              return new TUVienna.CS_CUP.Runtime.Symbol(5, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left, unarioright, RESULT);
          }

          // Pass-through into symbol 5, keeping the node and its position.
          case 41: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		RESULT = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
              return new TUVienna.CS_CUP.Runtime.Symbol(5, eleft, eright, RESULT);
          }

          // String literal leaf whose text is the token value's ToString; no quoting or unescaping
          // is done here.
          case 40: {
              NodoArbol RESULT = null;
		int lleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int lright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		RESULT = new NodoArbol(((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value.ToString(), TiposNodo.valor_string);
              return new TUVienna.CS_CUP.Runtime.Symbol(5, lleft, lright, RESULT);
          }

          // Negative float literal: instead of an OPUESTO node, the sign is folded into the text.
          // So a 2.5 token after a minus becomes the single leaf "-2.5", and its position starts
          // at the minus token at top-1.
          case 39: {
              NodoArbol RESULT = null;
		int lfloatleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int lfloatright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		object lfloat = ((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
                    RESULT = new NodoArbol("-"+lfloat.ToString(), TiposNodo.valor_float);
              return new TUVienna.CS_CUP.Runtime.Symbol(5, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left, lfloatright, RESULT);
          }

          // Positive float literal. The leaf keeps the token value's ToString as its text, so any
          // numeric conversion happens later from that text.
          case 38: {
              NodoArbol RESULT = null;
		int lfloatleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int lfloatright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		RESULT = new NodoArbol(((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value.ToString(), TiposNodo.valor_float);
              return new TUVienna.CS_CUP.Runtime.Symbol(5, lfloatleft, lfloatright, RESULT);
          }

          // Negative integer literal, folded into the text as in case 39: a 7 token becomes "-7"
          // tagged valor_int.
          case 37: {
              NodoArbol RESULT = null;
		int lintleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int lintright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		object lint = ((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
                    RESULT = new NodoArbol("-" + lint.ToString(), TiposNodo.valor_int);
              return new TUVienna.CS_CUP.Runtime.Symbol(5, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left, lintright, RESULT);
          }

          // Integer literal leaf with the token's text, spanning only that token.
          case 36: {
              NodoArbol RESULT = null;
		int lintleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int lintright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		RESULT = new NodoArbol(((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value.ToString(), TiposNodo.valor_int);
              return new TUVienna.CS_CUP.Runtime.Symbol(5, lintleft, lintright, RESULT);
          }

          // Bracketed expression of three symbols, with the inner node at top-1. Unlike case 34,
          // that node is passed to the NodoArbol constructor rather than returned as is. The span
          // runs from the opening symbol at top-2 to the closing one at top.
          case 35: {
              NodoArbol RESULT = null;
		NodoArbol param = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
                    RESULT = new NodoArbol(param);
              return new TUVienna.CS_CUP.Runtime.Symbol(5, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Bracketed expression that returns the inner node itself, only widening the position to
          // cover the enclosing symbols.
          case 34: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		RESULT = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
              return new TUVienna.CS_CUP.Runtime.Symbol(5, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Cases 29 to 33 all use the text "=" and differ only in their TiposNodo. Code that must
          // tell contains, endsWith, startWith, like and equality apart has to check the type, not
          // the text.
          case 33: {
              NodoArbol RESULT = null;
		 RESULT= new NodoArbol("=", TiposNodo.contains);
              return new TUVienna.CS_CUP.Runtime.Symbol(12, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Ends-with operator, returned as a bare operator node of symbol 12 like the rest of
          // this group.
          case 32: {
              NodoArbol RESULT = null;
		 RESULT = new NodoArbol("=",TiposNodo.endsWith);
              return new TUVienna.CS_CUP.Runtime.Symbol(12, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Starts-with operator; same text "=" as its neighbours, distinguished only by its type.
          case 31: {
              NodoArbol RESULT = null;
		 RESULT = new NodoArbol("=", TiposNodo.startWith);
              return new TUVienna.CS_CUP.Runtime.Symbol(12, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Pattern-match operator, again only distinguishable by its type.
          case 30: {
              NodoArbol RESULT = null;
		 RESULT= new NodoArbol("=", TiposNodo.like);
              return new TUVienna.CS_CUP.Runtime.Symbol(12, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Equality operator, the one whose "=" text matches its meaning.
          case 29: {
              NodoArbol RESULT = null;
		 RESULT= new NodoArbol("=", TiposNodo.igual);
              return new TUVienna.CS_CUP.Runtime.Symbol(12, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Inequality is given the text "<>".
          case 28: {
              NodoArbol RESULT = null;
		 RESULT= new NodoArbol("<>", TiposNodo.distinto);
              return new TUVienna.CS_CUP.Runtime.Symbol(12, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Cases 24 to 28 give each ordering operator its own text as well as its own type.
          case 27: {
              NodoArbol RESULT = null;
		 RESULT= new NodoArbol("<=", TiposNodo.menorOIgual);
              return new TUVienna.CS_CUP.Runtime.Symbol(12, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Greater-or-equal operator node with no children yet.
          case 26: {
              NodoArbol RESULT = null;
		RESULT= new NodoArbol(">=", TiposNodo.mayorOIgual);
              return new TUVienna.CS_CUP.Runtime.Symbol(12, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Greater-than operator node with no children yet.
          case 25: {
              NodoArbol RESULT = null;
		 RESULT= new NodoArbol(">", TiposNodo.mayor);
              return new TUVienna.CS_CUP.Runtime.Symbol(12, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Less-than operator node with no children yet.
          case 24: {
              NodoArbol RESULT = null;
		 RESULT= new NodoArbol("<", TiposNodo.menor);
              return new TUVienna.CS_CUP.Runtime.Symbol(12, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Comparison of three symbols: left expression at top-2, the operator node at top-1 and
          // the right expression at top. The operator node is reused as the parent, so the tree
          // for x > 3 is the ">" node with x on the left and 3 on the right.
          case 23: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int oleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int oright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		NodoArbol o = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
		int ee2left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int ee2right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol ee2 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
                    o.setHijoIzq(e);
                    o.setHijoDer(ee2);
                    // The type check runs only after both children are attached, so it sees both
                    // operands of the comparison.
                    o.comprobarTiposRelacion();
                    RESULT = o;
              return new TUVienna.CS_CUP.Runtime.Symbol(11, eleft, ee2right, RESULT);
          }

          // Pass-through of a finished node into symbol 4, keeping its position.
          case 22: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		RESULT = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
              return new TUVienna.CS_CUP.Runtime.Symbol(4, eleft, eright, RESULT);
          }

          // Cases 19 to 21 reduce a six-symbol CADA rule: the first property is at top-3, the
          // second at top-1, and the span starts at top-5. The symbols at top-5, top-4, top-2 and
          // top are matched but not read. Each case creates its own node, with the first property
          // as left child and the second as right child.
          case 21: {
              NodoArbol RESULT = null;
		int prop1left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-3)).left;
		int prop1right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-3)).right;
		NodoArbol prop1 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-3)).value;
		int prop2left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int prop2right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		NodoArbol prop2 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
                    // The label concatenates a prefix with prop1, which calls prop1's ToString at
                    // this moment. Later changes to prop1's subtree are therefore not reflected in
                    // the label.
                    NodoArbol rule = new NodoArbol("CADA Suma Importe $ " + prop1, TiposNodo.CadaSumaImporte);
                    rule.setHijoIzq(prop1);
                    rule.setHijoDer(prop2);
                    RESULT = rule;
              return new TUVienna.CS_CUP.Runtime.Symbol(3, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-5)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Same shape as case 21, tagged CadaMismo and with a shorter label prefix.
          case 20: {
              NodoArbol RESULT = null;
		int prop1left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-3)).left;
		int prop1right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-3)).right;
		NodoArbol prop1 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-3)).value;
		int prop2left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int prop2right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		NodoArbol prop2 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
                     NodoArbol rule = new NodoArbol("CADA Mismo " + prop1, TiposNodo.CadaMismo);
                    rule.setHijoIzq(prop1);
                    rule.setHijoDer(prop2);
                    RESULT = rule;
              return new TUVienna.CS_CUP.Runtime.Symbol(3, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-5)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Plain CADA form. The three CADA cases differ only in the label prefix and TiposNodo.
          case 19: {
              NodoArbol RESULT = null;
		int prop1left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-3)).left;
		int prop1right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-3)).right;
		NodoArbol prop1 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-3)).value;
		int prop2left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int prop2right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		NodoArbol prop2 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
                    NodoArbol rule = new NodoArbol("CADA " + prop1, TiposNodo.Cada);
                    rule.setHijoIzq(prop1);
                    rule.setHijoDer(prop2);
                    RESULT = rule;
              return new TUVienna.CS_CUP.Runtime.Symbol(3, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-5)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Bracketed group: returns the inner node from top-1 unchanged as symbol 3, widening the
          // span to both enclosing symbols.
          case 18: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		RESULT = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
              return new TUVienna.CS_CUP.Runtime.Symbol(3, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Joins two symbol-3 parts under a fresh AND node instead of reusing an operator node
          // from elsewhere. Chaining a AND b AND c therefore nests AND nodes in the order the
          // grammar reduces them.
          case 17: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int e2left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int e2right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol e2 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
                    NodoArbol and = new NodoArbol("AND", TiposNodo.and);
                    and.setHijoIzq(e);
                    and.setHijoDer(e2);
                    RESULT = and;
              return new TUVienna.CS_CUP.Runtime.Symbol(3, eleft, e2right, RESULT);
          }

          // Cases 14 to 16 build the symbol-16 list: case 16 starts it with one node at default
          // capacity, case 15 appends in place, and case 14 returns the list found between two
          // enclosing symbols.
          case 16: {
              IList RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
    RESULT = new List<NodoArbol>{e};
              return new TUVienna.CS_CUP.Runtime.Symbol(16, eleft, eright, RESULT);
          }

          // Append: the list at top-2 must be a List<NodoArbol>, as case 16 creates it, for the
          // cast to succeed. The same list object is returned with the node added at its end.
          case 15: {
              IList RESULT = null;
		int vleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int vright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		IList v = (IList)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
    ((List<NodoArbol>) v).Add(e);
                    RESULT = v;
              return new TUVienna.CS_CUP.Runtime.Symbol(16, vleft, eright, RESULT);
          }

          // Passes on the very list object it receives without copying, adding only the positions
          // of the enclosing symbols at top-2 and top.
          case 14: {
              IList RESULT = null;
		int vleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int vright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		IList v = (IList)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
    RESULT= v;
              return new TUVienna.CS_CUP.Runtime.Symbol(16, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Pass-through of a finished node into symbol 2, keeping its position.
          case 13: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		RESULT = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
              return new TUVienna.CS_CUP.Runtime.Symbol(2, eleft, eright, RESULT);
          }

          // Cases 6 and 10 to 12 share one layout: left operand at top-2, an operator node at
          // top-1 and right operand at top. The operator node built earlier becomes the parent and
          // gains both children, so for p AND q an AND operator node ends with p on the left and q
          // on the right.
          case 12: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int oleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int oright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		NodoArbol o = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
		int ee2left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int ee2right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol ee2 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
                    o.setHijoIzq(e);
                    o.setHijoDer(ee2);
                    RESULT = o;
              return new TUVienna.CS_CUP.Runtime.Symbol(2, eleft, ee2right, RESULT);
          }

          // Same operator-in-the-middle join as case 12. Unlike case 23, no type check runs after
          // the children are attached.
          case 11: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int oleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int oright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		NodoArbol o = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
		int ee2left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int ee2right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol ee2 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
                    o.setHijoIzq(e);
                    o.setHijoDer(ee2);
                    RESULT = o;
              return new TUVienna.CS_CUP.Runtime.Symbol(2, eleft, ee2right, RESULT);
          }

          // Same operator-in-the-middle join; the operator node from top-1 is changed in place
          // rather than copied.
          case 10: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int oleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int oright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		NodoArbol o = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
		int ee2left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int ee2right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol ee2 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
                    o.setHijoIzq(e);
                    o.setHijoDer(ee2);
                    RESULT = o;
              return new TUVienna.CS_CUP.Runtime.Symbol(2, eleft, ee2right, RESULT);
          }

          // Negation: the NOT token at top-1 is not read. The operand becomes the only child of a
          // new NOT node, and the span starts at the token.
          case 9: {
              NodoArbol RESULT = null;
		int ee2left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int ee2right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol ee2 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
                    NodoArbol not = new NodoArbol("NOT", TiposNodo.not);
                    not.setHijoIzq(ee2);
                    RESULT = not;
              return new TUVienna.CS_CUP.Runtime.Symbol(2, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left, ee2right, RESULT);
          }

          // Parenthesized condition handed to the NodoArbol constructor, as in case 35, instead of
          // being returned directly as case 7 does.
          case 8: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
                    NodoArbol paren = new NodoArbol(e);
                    RESULT = paren;
              return new TUVienna.CS_CUP.Runtime.Symbol(2, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Parentheses that leave the inner node as it is; only the position widens to include
          // both enclosing symbols.
          case 7: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
                    RESULT = e;
              return new TUVienna.CS_CUP.Runtime.Symbol(2, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Operator-in-the-middle join like cases 10 to 12, with the operand at top named en. The
          // result is symbol 2, spanning from e to en.
          case 6: {
              NodoArbol RESULT = null;
		int eleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int eright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol e = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int opleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int opright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		NodoArbol op = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
		int enleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int enright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol en = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
                    op.setHijoIzq(e);
                    op.setHijoDer(en);
                    RESULT = op;
              return new TUVienna.CS_CUP.Runtime.Symbol(2, eleft, enright, RESULT);
          }

          // Pass-through of a node into symbol 2, keeping its own position.
          case 5: {
              NodoArbol RESULT = null;
		int oleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int oright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		RESULT = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
              return new TUVienna.CS_CUP.Runtime.Symbol(2, oleft, oright, RESULT);
          }

          // Error production for a whole rule. The return below is reached only if Utility.error
          // comes back without throwing, and then yields a ParsedRule symbol whose value is null.
          case 4: {
              ParsedRule RESULT = null;
    // Error recovery for the whole rule: Utility.error raises the SyntaxisException.
    Utility.error("Error de sintaxis");
              return new TUVienna.CS_CUP.Runtime.Symbol(1, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Rule of three symbols with one expression at top-2. The ParsedRule gets that node, a
          // null list and a null second node, so anything consuming it must handle both nulls.
          case 3: {
              ParsedRule RESULT = null;
		int tleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int tright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		NodoArbol t = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		    List<NodoArbol> la=null;
		    NodoArbol lb=null;
		    RESULT = new ParsedRule(t,la,lb);
              return new TUVienna.CS_CUP.Runtime.Symbol(1, tleft, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
          }

          // Four-symbol rule with the first expression at top-3 and the second at top, and no
          // list; the ParsedRule receives t, null and t1 in that order.
          case 2: {
              ParsedRule RESULT = null;
		int tleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-3)).left;
		int tright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-3)).right;
		NodoArbol t = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-3)).value;
		int t1left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int t1right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol t1 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
		    NodoArbol fj2=t;
		    List<NodoArbol> fj=null;
		    NodoArbol fj3=t1;
		    RESULT = new ParsedRule(fj2, fj, fj3);
              return new TUVienna.CS_CUP.Runtime.Symbol(1, tleft, t1right, RESULT);
          }

          // Start production: the finished ParsedRule sits at top-1 and the symbol at top closes
          // the input. The result symbol is built first, then done_parsing tells the runtime to
          // stop its loop, and this symbol becomes the value the parse returns.
          case 1: {
              object RESULT = null;
		int syntaxretleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).left;
		int syntaxretright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-1)).right;
		RESULT = (ParsedRule)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-1)).value;
		TUVienna.CS_CUP.Runtime.Symbol CUP_parser_result = new TUVienna.CS_CUP.Runtime.Symbol(0, syntaxretleft, ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right, RESULT);
              CUP_parser_parser.done_parsing();
              return CUP_parser_result;
          }

          // Full rule of five symbols: the first expression at top-4, the list at top-2 and the
          // second expression at top. The list is cast to List<NodoArbol>, so it must be that
          // concrete type or the cast throws.
          case 0: {
              ParsedRule RESULT = null;
		int t2left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-4)).left;
		int t2right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-4)).right;
		NodoArbol t2 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-4)).value;
		int upleft = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).left;
		int upright = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top-2)).right;
		IList up = (IList)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top-2)).value;
		int t1left = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).left;
		int t1right = ((TUVienna.CS_CUP.Runtime.Symbol)st.elementAt(CUP_parser_top)).right;
		NodoArbol t1 = (NodoArbol)((TUVienna.CS_CUP.Runtime.Symbol) st.elementAt(CUP_parser_top)).value;
		 RESULT = new ParsedRule(t2, (List<NodoArbol>)up, t1);
              return new TUVienna.CS_CUP.Runtime.Symbol(1, t2left, t1right, RESULT);
          }

          // An action number with no case throws here, which ends the parse; it means the number
          // does not match any production handled by this method.
          default:
               throw new System.Exception(
              "Invalid action number found in internal parse table");

          }
			}
}

// Replacement for the CS_CUP runtime (TUVienna.CS_CUP.Runtime: Symbol, Scanner, lr_parser), the C#
// port of the CUP LR parser runtime, which cannot be had here. A small working table-driven LR
// driver: it reads the packed tables that CUP generates (production, action and reduce tables) and
// calls the generated actions. mStack, which the actions use, is the project's own (018).
using System;
using System.Collections;

namespace TUVienna.CS_CUP.Runtime
{
    /// <summary>A terminal or non-terminal on the parse stack, with its source span and value.</summary>
    public class Symbol
    {
        public int sym;
        public int parse_state;
        public int left, right;
        public object value;

        public Symbol(int id, int l, int r, object o)
        {
            sym = id;
            left = l;
            right = r;
            value = o;
        }

        public Symbol(int id, int l, int r) : this(id, l, r, null)
        {
        }

        public override string ToString()
        {
            return "#" + sym;
        }
    }

    /// <summary>The scanner a parser reads its tokens from.</summary>
    public interface Scanner
    {
        Symbol next_token();
    }

    /// <summary>LALR driver over CUP's tables; the generated parser supplies tables and actions.</summary>
    public abstract class lr_parser
    {
        private Scanner _scanner;
        private bool _done_parsing;
        protected Stack stack = new Stack();
        protected int tos;
        protected Symbol cur_token;
        protected short[][] production_tab, action_tab, reduce_tab;

        protected lr_parser(Scanner s)
        {
            _scanner = s;
        }

        public abstract short[][] production_table();
        public abstract short[][] action_table();
        public abstract short[][] reduce_table();
        protected abstract void init_actions();
        public abstract Symbol do_action(int act_num, lr_parser parser, Stack stack, int top);
        public abstract int start_state();
        public abstract int EOF_sym();
        public abstract int error_sym();

        public void done_parsing()
        {
            _done_parsing = true;
        }

        /// <summary>
        /// CUP's packed table format: a 32-bit row count, then per row a 32-bit length and its
        /// entries, each stored as a char holding the value plus 2.
        /// </summary>
        protected static short[][] unpackFromStrings(string[] sa)
        {
            string s = string.Concat(sa);
            int n = 0;
            int size1 = (s[n] << 16) | s[n + 1]; n += 2;
            short[][] result = new short[size1][];
            for (int i = 0; i < size1; i++)
            {
                int size2 = (s[n] << 16) | s[n + 1]; n += 2;
                result[i] = new short[size2];
                for (int j = 0; j < size2; j++)
                    result[i][j] = (short)(s[n++] - 2);
            }
            return result;
        }

        /// <summary>Each row holds (symbol, entry) pairs and ends with the default (-1, entry).</summary>
        private static short lookup(short[] row, int sym, short notFound)
        {
            for (int probe = 0; probe + 1 < row.Length; probe += 2)
            {
                if (row[probe] == sym || row[probe] == -1)
                    return row[probe + 1];
            }
            return notFound;
        }

        /// <summary>Above 0: shift to state act-1; below 0: reduce by production -act-1; 0: error.</summary>
        protected short get_action(int state, int sym)
        {
            return lookup(action_tab[state], sym, 0);
        }

        protected short get_reduce(int state, int sym)
        {
            return lookup(reduce_tab[state], sym, -1);
        }

        protected Symbol scan()
        {
            return _scanner.next_token();
        }

        public virtual void report_error(string message, object info)
        {
            Console.Error.WriteLine(message + (info is Symbol ? " (símbolo " + info + ")" : ""));
        }

        public virtual void report_fatal_error(string message, object info)
        {
            done_parsing();
            report_error(message, info);
            throw new Exception("Can't recover from previous error(s)");
        }

        public virtual void syntax_error(Symbol cur_token)
        {
            report_error("Syntax error", cur_token);
        }

        public virtual void unrecovered_syntax_error(Symbol cur_token)
        {
            report_fatal_error("Couldn't repair and continue parse", cur_token);
        }

        public Symbol parse()
        {
            Symbol lhs_sym = null;
            production_tab = production_table();
            action_tab = action_table();
            reduce_tab = reduce_table();
            init_actions();
            cur_token = scan();
            stack.Clear();
            stack.Push(new Symbol(0, 0, 0) { parse_state = start_state() });
            tos = 0;
            for (_done_parsing = false; !_done_parsing;)
            {
                int act = get_action(((Symbol)stack.Peek()).parse_state, cur_token.sym);
                if (act > 0)
                {
                    cur_token.parse_state = act - 1;
                    stack.Push(cur_token);
                    tos++;
                    cur_token = scan();
                }
                else if (act < 0)
                {
                    lhs_sym = do_action(-act - 1, this, stack, tos);
                    short lhs_sym_num = production_tab[-act - 1][0];
                    short handle_size = production_tab[-act - 1][1];
                    for (int i = 0; i < handle_size; i++)
                    {
                        stack.Pop();
                        tos--;
                    }
                    lhs_sym.parse_state = get_reduce(((Symbol)stack.Peek()).parse_state, lhs_sym_num);
                    stack.Push(lhs_sym);
                    tos++;
                }
                else
                {
                    syntax_error(cur_token);
                    if (!error_recovery())
                        unrecovered_syntax_error(cur_token);
                }
            }
            return lhs_sym;
        }

        /// <summary>
        /// Pops states until one can shift the error symbol, shifts it, then drops input tokens
        /// until one can follow it. False when no state takes the error or the input runs out.
        /// </summary>
        protected bool error_recovery()
        {
            while (stack.Count > 0 && get_action(((Symbol)stack.Peek()).parse_state, error_sym()) <= 0)
            {
                stack.Pop();
                tos--;
            }
            if (stack.Count == 0)
                return false;
            int act = get_action(((Symbol)stack.Peek()).parse_state, error_sym());
            stack.Push(new Symbol(error_sym(), cur_token.left, cur_token.right) { parse_state = act - 1 });
            tos++;
            while (get_action(((Symbol)stack.Peek()).parse_state, cur_token.sym) == 0)
            {
                if (cur_token.sym == EOF_sym())
                    return false;
                cur_token = scan();
            }
            return true;
        }
    }
}

using System;
using System.Collections.Generic;
using Brilania.PromocionesCommons.Exceptions;
using MileLio.ParserReglas;
using TUVienna.CS_CUP.Runtime;

/// <summary>
/// Scanner of the rule texts. Every token carries a TokenValue with its text, line and column;
/// Symbol.left and right are offsets in the text. Keywords ignore case. An identifier followed by
/// "." or "(" is ID (a step of a path, or a function name); any other one is VARIABLE (a business
/// variable, or the last step of a path). Strings go between double or single quotes and keep them.
/// </summary>
public class Yylex : Scanner
{
    private static readonly Dictionary<string, int> palabrasReservadas = new Dictionary<string, int>
    {
        { "AND", sym.AND }, { "OR", sym.OR }, { "NOT", sym.NOT }, { "IN", sym.IN }, { "LIKE", sym.LIKE },
        { "STARTSWITH", sym.STARTSWITH }, { "ENDSWITH", sym.ENDSWITH }, { "CONTAINS", sym.CONTAINS },
        { "MOD", sym.MOD }, { "TRUE", sym.TRUE }, { "FALSE", sym.FALSE },
        { "CADA", sym.CADA }, { "CADA_MISMO", sym.CADA_MISMO }, { "CADA_SUMA_IMPORTE", sym.CADA_SUMA_IMPORTE },
        { "FOREACH", sym.CADA }, { "FOREACH_SAME", sym.CADA_MISMO }, { "FOREACH_SUM_AMOUNT", sym.CADA_SUMA_IMPORTE },
        { "CADA_TEXT_START", sym.CADA_TEXT_START }, { "ACTION_TEXT_START", sym.ACTION_TEXT_START },
    };

    private static readonly Dictionary<string, int> operadores = new Dictionary<string, int>
    {
        { "<=", sym.LE }, { ">=", sym.GE }, { "<>", sym.NE }, { "<", sym.LT }, { ">", sym.GT }, { "=", sym.EQ },
        { "+", sym.PLUS }, { "-", sym.MINUS }, { "*", sym.TIMES }, { "/", sym.DIVIDE },
        { "(", sym.LPAREN }, { ")", sym.RPAREN }, { "[", sym.LBRACK }, { "]", sym.RBRACK },
        { ",", sym.COMMA }, { ".", sym.DOT },
    };

    private readonly string texto;
    private int pos, linea = 1, inicioLinea;

    public Yylex(string texto)
    {
        this.texto = texto ?? "";
    }

    public Symbol next_token()
    {
        while (pos < texto.Length && char.IsWhiteSpace(texto[pos]))
        {
            if (texto[pos++] == '\n')
            {
                linea++;
                inicioLinea = pos;
            }
        }
        if (pos >= texto.Length)
            return new Symbol(sym.EOF, pos, pos);

        int inicio = pos;
        char c = texto[pos];
        int tipo;
        if (char.IsDigit(c))
        {
            tipo = sym.INT;
            while (pos < texto.Length && char.IsDigit(texto[pos])) pos++;
            if (pos + 1 < texto.Length && texto[pos] == '.' && char.IsDigit(texto[pos + 1]))
            {
                tipo = sym.FLOAT;
                pos++;
                while (pos < texto.Length && char.IsDigit(texto[pos])) pos++;
            }
        }
        else if (c == '"' || c == '\'')
        {
            tipo = sym.STRING;
            pos = texto.IndexOf(c, pos + 1) + 1;
            if (pos == 0)
                Utility.error("Texto sin cerrar en la línea " + linea);
        }
        else if (char.IsLetter(c) || c == '_')
        {
            while (pos < texto.Length && (char.IsLetterOrDigit(texto[pos]) || texto[pos] == '_')) pos++;
            if (!palabrasReservadas.TryGetValue(texto.Substring(inicio, pos - inicio).ToUpperInvariant(), out tipo))
            {
                int sig = pos;
                while (sig < texto.Length && char.IsWhiteSpace(texto[sig])) sig++;
                tipo = sig < texto.Length && (texto[sig] == '.' || texto[sig] == '(') ? sym.ID : sym.VARIABLE;
            }
        }
        else if (pos + 1 < texto.Length && operadores.TryGetValue(texto.Substring(pos, 2), out tipo))
            pos += 2;
        else if (operadores.TryGetValue(c.ToString(), out tipo))
            pos++;
        else
        {
            Utility.error("Carácter no válido '" + c + "' en la línea " + linea);
            return null;
        }
        return new Symbol(tipo, inicio, pos, new TokenValue(texto.Substring(inicio, pos - inicio), linea, inicio - inicioLinea));
    }
}

/// <summary>Reports the errors of the scanner and of the parser's error rule.</summary>
public class Utility
{
    public static void error(string mensaje)
    {
        throw new SyntaxisException(mensaje);
    }
}

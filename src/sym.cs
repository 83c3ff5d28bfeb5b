// Generated from ParserReglas.cup by Debian's cup 0.11b and cup2cs.py: the token numbers.
public class sym
{
    /// <summary>
    /// Each Symbol the scanner returns must carry one of these numbers, because lr_parser looks up
    /// action table rows by symbol number. Changing a value without regenerating the tables makes
    /// the parser take the wrong actions.
    /// </summary>
    public const int EOF = 0;
    /// <summary>
    /// Numbers start at 0 and none is -1, which the table lookup treats as a row's default entry
    /// rather than as a symbol.
    /// </summary>
    public const int error = 1;
    public const int AND = 2;
    public const int OR = 3;
    public const int NOT = 4;
    public const int IN = 5;
    public const int LIKE = 6;
    public const int STARTSWITH = 7;
    public const int ENDSWITH = 8;
    public const int CONTAINS = 9;
    public const int MOD = 10;
    public const int TRUE = 11;
    public const int FALSE = 12;
    public const int CADA = 13;
    public const int CADA_MISMO = 14;
    public const int CADA_SUMA_IMPORTE = 15;
    public const int CADA_TEXT_START = 16;
    public const int ACTION_TEXT_START = 17;
    public const int LT = 18;
    public const int GT = 19;
    public const int LE = 20;
    public const int GE = 21;
    public const int NE = 22;
    public const int EQ = 23;
    public const int PLUS = 24;
    public const int MINUS = 25;
    public const int TIMES = 26;
    public const int DIVIDE = 27;
    public const int LPAREN = 28;
    public const int RPAREN = 29;
    public const int LBRACK = 30;
    public const int RBRACK = 31;
    public const int COMMA = 32;
    public const int DOT = 33;
    public const int INT = 34;
    public const int FLOAT = 35;
    public const int STRING = 36;
    public const int ID = 37;
    public const int VARIABLE = 38;
}

/*
 * String, collection and number helpers, mostly extension methods, for normalizing text, building
 * fixed-width export records, reading delimited records and generating codes. Delimited fields
 * flow from GetToken through GetStringTokenFromOrderedFields into the typed decimal, long and
 * boolean readers, which find a column by its name's position in an ordered header list. The
 * property-name helpers turn selector lambdas into names by rewriting the expression's printed
 * text in TransformSelector. The code helpers treat 0-9 then A-Z as one ordered symbol set, either
 * counting with carry or rotating each symbol by five. The class keeps no state, and several
 * methods map null to null or to an empty string instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MileLio.Commons.Interfaces;
using System.Security.Cryptography;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows;
using System.Net.Mail;

namespace MileLio.Commons.Utils
{
    public static class StringUtils
    {		
		public static bool IsNullOrWhiteSpace(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        public static bool IsNotNullOrWhiteSpace(this string str)
        {
            return !string.IsNullOrWhiteSpace(str);
        }
		
		/// <summary>
		/// Keeps every character that char.IsWhiteSpace rejects, so tabs, newlines and Unicode
		/// spaces go too; a null string throws because Length is read first.
		/// </summary>
		public static string RemoveAllWhiteSpace(this string str)
        {
            StringBuilder sb = new StringBuilder(str.Length);
            foreach (char c in str)
                if (!char.IsWhiteSpace(c)) sb.Append(c);
            return sb.ToString();
        }

		public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }
		
		/// <summary>
		/// A null list counts as empty, so callers need no separate null check.
		/// </summary>
		public static bool IsEmpty<T>(this List<T> list)
        {
            return list == null || !list.Any();
        }
		
        /// <summary>
        /// Crea una cadena de tipo "E1 sep E2 sep E3" dando como parámetros una lista y un separador.
        /// Si se envía una lista null, retornará un null.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static string Flatten<T>(this IEnumerable<T> list, string separator = ",")
        {
            // Null maps to null, not an empty string; an empty sequence gives "".
            if (list == null)
            {
                return null;
            }
            StringBuilder acu = new StringBuilder();
            // Counting first and indexing by position puts the separator only between elements:
            // {1, 2, 3} with "," becomes "1,2,3". A null element appends nothing but still gets
            // its separators.
            int cant = list.Count();
            for (int i = 0; i < cant; i++)
            {
                acu.Append(list.ElementAt(i));
                if (i < cant - 1)
                {
                    acu.Append(separator);
                }
            }
            return acu.ToString();
        }

        public static string FormatString(
            this string str,
            params object[] parameters)
        {
            // Formats with the current culture; a placeholder index past the end of parameters
            // throws FormatException.
            return String.Format(str, parameters);
        }

        /// <summary>
        /// Devuelve el valor de un item de la connection string.
        /// </summary>
        /// <param name="connectionStr"> Data Source=db.example;Initial Catalog=MiBase;Persist Security Info=True;User ID=&lt;user&gt;;Password=&lt;password&gt;;Application Name=EntityFramework </param>
        /// <param name="key">"Initial Catalog"</param>
        /// <returns>"MiBase"</returns>
        public static string GetItemFromConnectionString(string connectionStr, string key)
        {
            // Appending "=" makes the search hit the key's assignment, such as "Initial Catalog=";
            // the match is case-sensitive.
            key += "=";
            if (string.IsNullOrWhiteSpace(connectionStr))
            {
                return String.Empty;
            }
            try
            {
                // Trace: in "Data Source=x;Initial Catalog=MiBase;User ID=u" the cut starts at
                // "Initial Catalog=MiBase;...", the first ";" is at 22, and Substring(16, 6)
                // yields "MiBase". When the item is last there is no ";", so end is -1 and the
                // rest of the text is taken.
                string tmp = connectionStr.Substring(connectionStr.IndexOf(key));
                int end = tmp.IndexOf(";");
                tmp = tmp.Substring(key.Length, (end < 0 ? tmp.Length : end) - key.Length);
                return tmp;
            }
            catch
            {
                // A missing key makes IndexOf return -1 and Substring throw, which ends here as an
                // empty result.
                return String.Empty;
            }
        }

        public static string PadLeftWithNull(this string str,
            int totalWidth,
            char paddingChar = ' ')
        {
            // Null is padded like an empty string, so it becomes totalWidth padding characters; a
            // string already longer than totalWidth comes back unchanged.
            if (str == null)
            {
                str = "";
            }
            return str.PadLeft(totalWidth, paddingChar);
        }

        public static string PadRightWithNull(this string str,
            int totalWidth,
            char paddingChar = ' ')
        {
            // Same null handling as PadLeftWithNull, with the padding on the right.
            if (str == null)
            {
                str = "";
            }
            return str.PadRight(totalWidth, paddingChar);
        }

        public static string LimitMaxLength(this string str,
            int maxLength,
            bool trauncateEnd = true)
        {
            if (str == null)
            {
                return "";
            }
            // Truncation keeps the start or the end: "ABCDEF" with 4 gives "ABCD" when
            // trauncateEnd is true and "CDEF" when it is false.
            if (str.Length > maxLength)
            {
                if (trauncateEnd)
                {
                    return str.Substring(0, maxLength);
                }
                else
                {
                    return str.Substring(str.Length - maxLength);
                }
            }
            return str;
        }

        public static string QuitSpaces_Dots_Dash(this string str)
        {
            if (str == null)
            {
                return "";
            }
            // For example "12.345.678-9" becomes "123456789"; other separators such as "/" stay.
            return str.Replace(" ", "").Replace(".", "").Replace("-", "");
        }

        public static string ToEnUsString(this double number)
        {
            // Always two decimals with a dot and no thousands grouping, whatever the current
            // culture: 1234.5 gives "1234.50".
            return number.ToString("0.00", new CultureInfo("en-US"));
        }

        public static string ToEnUsString(this decimal number)
        {
            return number.ToString("0.00", new CultureInfo("en-US"));
        }

        public static string EncryptMD5(this string str, bool removeEscapeCharacters = true)
        {
            MD5CryptoServiceProvider x = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // ASCII encoding turns each non-ASCII character into '?', so "á" and "?" give the same
            // hash.
            Byte[] s = System.Text.Encoding.ASCII.GetBytes(str);
            s = x.ComputeHash(s);
            // The 16 hash bytes are read back as ASCII text, where every byte above 127 becomes
            // '?', so the result is at most 16 characters and is not a hex string.
            string ret = System.Text.Encoding.ASCII.GetString(s);
            if (removeEscapeCharacters)
            {
                // Removing quotes, backslashes and control characters can shorten the result
                // further.
                return RemoveEscapeCharacters(ret);
            }
            return ret;
        }

        public static string RemoveEscapeCharacters(this string str)
        {
            // Each listed character is removed, not escaped; str must not be null.
            return str.Replace("\"", "")//comilla doble
                    .Replace("'", "")//comilla simple
                    .Replace("\\", "")//barra invertida
                    .Replace("\r", "")//retorno de carro
                    .Replace("\n", "")//avance de línea
                    .Replace("\t", "")//tabulador
                    .Replace("\a", "")//campana
                    .Replace("\b", "")//retroceso
                    .Replace("\f", "")//nueva página
                    .Replace("\v", "");//tabulador vertical
        }

        public static string TrimOrEmpty(this string str)
        {
            // Null stays null rather than becoming empty; any other value loses its leading and
            // trailing whitespace.
            if (str == null)
            {
                return null;
            }
            return str.Trim();
        }

        public static bool EqualsIgnoreCaseTrimmed(this string str1, string str2)
        {
            if (str1 == null)
            {
                str1 = "";
            }
            // Null is treated as "", and both sides are trimmed and upper-cased with the current
            // culture, so null, "" and "  " are all equal and " abc" equals "ABC ".
            str1 = str1.Trim().ToUpper();
            if (str2 == null)
            {
                str2 = "";
            }
            str2 = str2.Trim().ToUpper();
            return str1.Equals(str2);
        }

        public static bool EqualsIgnoreCase(this string str1, string str2)
        {
            if (str1 == null)
            {
                str1 = "";
            }
            // Unlike EqualsIgnoreCaseTrimmed nothing is trimmed, so null equals "" but not " ".
            str1 = str1.ToUpper();
            if (str2 == null)
            {
                str2 = "";
            }
            str2 = str2.ToUpper();
            return str1.Equals(str2);
        }

        public static string ToStringOrEmpty(this object obj)
        {
            // Null gives null, not an empty string.
            if (obj == null)
            {
                return null;
            }
            return obj.ToString();
        }
        
        /// <summary>
        /// Extension method to return the property
        /// name.
        /// </summary>
        /// <typeparam name="T">Object Type</typeparam>
        /// <param name="selector">The property expression.</param>
        /// <returns>The name of the property.</returns>
        public static string ParamAsString<T>(
            this Expression<Func<T, object>> selector)
        {
            // Keeps everything after the first dot, so x => x.Cliente.Nombre yields
            // "Cliente.Nombre".
            return TransformSelector(selector);
        }

        public static string RaisePropertyChangedAsString<T>(
            this Expression<Func<T, object>> selector)
        {
            // Keeps only the text after the last dot, so x => x.Cliente.Nombre yields "Nombre".
            return TransformSelector(selector, false);
        }

        public static string ParamAsString<T, T2>(
            this Expression<Func<T, T2>> selector)
        {
            // With a typed result there is no boxing conversion, so the body prints as the plain
            // member path.
            return TransformSelector(selector);
        }

        public static string ParamAsString<T>(
            this Expression<Func<T, ISTEntity>> selector)
        {
            return TransformSelector(selector);
        }

        private static string TransformSelector(LambdaExpression selector, bool useFirstIndexOf = true)
        {
            // Works on the expression's printed text, not its tree: the body of x => x.Name prints
            // as "x.Name", and the parameter prefix is cut at the first or last dot.
            string body = selector.Body.ToString();
            // A list indexer prints as get_Item(0), so x => x.Lines[0].Amount becomes
            // "x.Lines.Amount" and then "Lines.Amount"; only index 0 is removed.
            body = body.Replace("get_Item(0).", "");
            // Value-type members under Func<T, object> are wrapped in a boxing conversion printed
            // as Convert(...); dropping "Convert(" and every ")" leaves the member path.
            body = body.Replace("Convert(", "").Replace(")", "");
            // Mono writes a boxing conversion as "Convert(x.Numero, Object)": the type after the comma goes.
            if (body.Contains(", ")) body = body.Substring(0, body.IndexOf(", "));
            int index;
            if (useFirstIndexOf)
            {
                // A body with no dot gives index -1, so the whole body is returned.
                index = body.IndexOf(".");
                return body.Substring(index + 1);
            }
            index = body.LastIndexOf(".");
            return body.Substring(index + 1);
        }

        public static string[] ParamsAsString<T>(
            this Expression<Func<T, object>>[] selectors)
        {
            // Null input gives null; otherwise the names come back in the same order as the
            // selectors.
            if (selectors == null)
            {
                return null;
            }
            string[] ret = new string[selectors.Length];
            for (int i = 0; i < selectors.Length; i++)
            {
                ret[i] = ParamAsString(selectors[i]);
            }
            return ret;
        }

        public static string[] ParamsAsString<T>(
            this Expression<Func<T, ISTEntity>>[] selectors)
        {
            if (selectors == null)
            {
                return null;
            }
            string[] ret = new string[selectors.Length];
            for (int i = 0; i < selectors.Length; i++)
            {
                ret[i] = ParamAsString(selectors[i]);
            }
            return ret;
        }

        public static string ParamsToString(
            this string[] selectors)
        {
            string str = "";
            if (selectors == null)
            { /*no agrega nada */ }
            else
            {
                foreach (string s in selectors)
                {
                    // ["A", "B"] builds "A, B, " and the last two characters are cut to give "A,
                    // B"; null or an empty array gives "".
                    str += (s + ", ");
                }
                if (str.Length > 1)
                {
                    str = str.Substring(0, str.Length - 2);
                }
            }
            return str;
        }

        public static string GetToken(this string[] array, int index, bool eliminarComillas = true, bool trim = true)
        {
            // A negative index means the field was not found, since IndexOf returned -1 in
            // GetStringTokenFromOrderedFields, and it yields null instead of an error; an index
            // past the end throws.
            if (index < 0)
            {
                return null;
            }
            if (index >= array.Length)
            {
                throw new Exception(String.Format("Error de índices: No existe el indice {0} en un array de {1}", index, array.Length));
            }
            string value = array[index];
            // Quotes go only when the value both starts and ends with one: a token written as
            // "abc" in quotes becomes abc, while one with only a leading quote is kept.
            if (eliminarComillas && value.StartsWith("\"") && value.EndsWith("\""))
            { //sacar comillas
                value = value.Substring(1, value.Length - 2);
            }
            if (trim)
            {
                // Trimming comes after quote removal, so spaces inside the quotes are trimmed as
                // well.
                value = value.TrimOrEmpty();
            }
            return value;
        }

        public static string GetStringTokenFromOrderedFields(this string[] array, List<string> orderedFields, string fieldName, bool required)
        {
            // The column position is the field's index in the header order; an unknown field name
            // gives -1 and so a null value.
            int idx = orderedFields.IndexOf(fieldName);
            string value = array.GetToken(idx);
            // Required fields reject null, empty and whitespace values, throwing
            // ArgumentNullException named after the field.
            if (required && value.IsNullOrWhiteSpace())
            {
                throw new ArgumentNullException(fieldName);
            }
            return value;
        }

        public static decimal? GetDecimalTokenFromOrderedFields(this string[] array, List<string> orderedFields, string fieldName, bool required)
        {
            string value = array.GetStringTokenFromOrderedFields(orderedFields, fieldName, required);
            if (value.IsNullOrWhiteSpace())
            {
                return null;
            }
            // Commas become dots before parsing, so "1234,56" is read as "1234.56"; decimal.Parse
            // still uses the current culture.
            value = value.Replace(",", ".");
            decimal ret;
            try
            {
                ret = decimal.Parse(value);
            }
            catch (Exception)
            {
                // The parse failure is replaced by a message showing the value after comma
                // replacement.
                throw new Exception("Error al convertir el valor {0} a decimal.".FormatString(value));
            }
            return ret;
        }

        public static long? GetLongTokenFromOrderedFields(this string[] array, List<string> orderedFields, string fieldName, bool required)
        {
            string value = array.GetStringTokenFromOrderedFields(orderedFields, fieldName, required);
            if (value == null)
            {
                return null;
            }
            long ret;
            try
            {
                // A "$" sign is removed before parsing, so "$1500" reads as 1500.
                ret = long.Parse(value.Replace("$", ""));
            }
            catch (Exception)
            {
                throw new Exception("Error al convertir el valor {0} a número entero.".FormatString(value));
            }
            return ret;
        }

        public static bool? GetBooleanTokenFromOrderedFields(this string[] array, List<string> orderedFields, string fieldName, bool required)
        {
            string value = array.GetStringTokenFromOrderedFields(orderedFields, fieldName, required);
            if (value == null)
            {
                return null;
            }
            // An empty token passes the null check, but GetBoolean maps it to null; text it does
            // not recognize throws.
            return value.GetBoolean();
        }

        public static String LastCharacters(this String str, int charactersToTake)
        {
            // The value is trimmed first: "  12345 " with 3 gives "345", a shorter trimmed value
            // is returned whole, and null gives "".
            str = str.TrimOrEmpty();
            if (str == null)
            {
                return "";
            }
            if (str.Length < charactersToTake)
            {
                return str;
            }
            return str.Substring(str.Length - charactersToTake);
        }

        public static string ToUniversalCharacters(this string texto)
        {
            if (texto == null) { return null; }
            // Apostrophes become spaces, then acute, grave, diaeresis and circumflex vowels plus ñ
            // and ç lose their marks: "Peña's" becomes "Pena s".
            texto = texto.Replace("'", " ");

            texto = texto.Replace("á", "a"); texto = texto.Replace("é", "e"); texto = texto.Replace("í", "i"); texto = texto.Replace("ó", "o"); texto = texto.Replace("ú", "u");
            texto = texto.Replace("ñ", "n"); texto = texto.Replace("ç", "c");
            texto = texto.Replace("Á", "A"); texto = texto.Replace("É", "E"); texto = texto.Replace("Í", "I"); texto = texto.Replace("Ó", "O"); texto = texto.Replace("Ú", "U");
            texto = texto.Replace("Ñ", "N"); texto = texto.Replace("Ç", "C");

            texto = texto.Replace("à", "a"); texto = texto.Replace("è", "e"); texto = texto.Replace("ì", "i"); texto = texto.Replace("ò", "o"); texto = texto.Replace("ù", "u");
            texto = texto.Replace("À", "A"); texto = texto.Replace("È", "E"); texto = texto.Replace("Ì", "I"); texto = texto.Replace("Ò", "O"); texto = texto.Replace("Ù", "U");

            texto = texto.Replace("ä", "a"); texto = texto.Replace("ë", "e"); texto = texto.Replace("ï", "i"); texto = texto.Replace("ö", "o"); texto = texto.Replace("ü", "u");
            texto = texto.Replace("Ä", "A"); texto = texto.Replace("Ë", "E"); texto = texto.Replace("Ï", "I"); texto = texto.Replace("Ö", "O"); texto = texto.Replace("Ü", "U");

            texto = texto.Replace("â", "a"); texto = texto.Replace("ê", "e"); texto = texto.Replace("î", "i"); texto = texto.Replace("ô", "o"); texto = texto.Replace("û", "u");
            texto = texto.Replace("Â", "A"); texto = texto.Replace("Ê", "E"); texto = texto.Replace("Î", "I"); texto = texto.Replace("Ô", "O"); texto = texto.Replace("Û", "U");
            return texto;
        }

        public static string SacarTildes(this string texto)
        {
            if (texto == null) { return null; }
            // Only acute vowels change; ñ, ü and other marks are kept.
            texto = texto.Replace("á", "a"); texto = texto.Replace("é", "e"); texto = texto.Replace("í", "i"); texto = texto.Replace("ó", "o"); texto = texto.Replace("ú", "u");
            texto = texto.Replace("Á", "A"); texto = texto.Replace("É", "E"); texto = texto.Replace("Í", "I"); texto = texto.Replace("Ó", "O"); texto = texto.Replace("Ú", "U");
            return texto;
        }

        public static string ToFiscalCharacters(this string texto)
        {
            if (texto == null) { return null; }
            // Only upper-case acute vowels are stripped here; lower-case acute vowels, ñ and Ñ
            // pass through unchanged, while grave, diaeresis and circumflex vowels of both cases
            // are stripped below.
            texto = texto.Replace("Á", "A");
            texto = texto.Replace("É", "E");
            texto = texto.Replace("Í", "I");
            texto = texto.Replace("Ó", "O");
            texto = texto.Replace("Ú", "U");
            // The acute accent sign becomes an apostrophe and the vertical bar a hyphen.
            texto = texto.Replace("´", "'");
            texto = texto.Replace("|", "-");
            texto = texto.Replace("ç", "c");
            texto = texto.Replace("Ç", "C");

            texto = texto.Replace("à", "a"); texto = texto.Replace("è", "e"); texto = texto.Replace("ì", "i"); texto = texto.Replace("ò", "o"); texto = texto.Replace("ù", "u");
            texto = texto.Replace("À", "A"); texto = texto.Replace("È", "E"); texto = texto.Replace("Ì", "I"); texto = texto.Replace("Ò", "O"); texto = texto.Replace("Ù", "U");

            texto = texto.Replace("ä", "a"); texto = texto.Replace("ë", "e"); texto = texto.Replace("ï", "i"); texto = texto.Replace("ö", "o"); texto = texto.Replace("ü", "u");
            texto = texto.Replace("Ä", "A"); texto = texto.Replace("Ë", "E"); texto = texto.Replace("Ï", "I"); texto = texto.Replace("Ö", "O"); texto = texto.Replace("Ü", "U");

            texto = texto.Replace("â", "a"); texto = texto.Replace("ê", "e"); texto = texto.Replace("î", "i"); texto = texto.Replace("ô", "o"); texto = texto.Replace("û", "u");
            texto = texto.Replace("Â", "A"); texto = texto.Replace("Ê", "E"); texto = texto.Replace("Î", "I"); texto = texto.Replace("Ô", "O"); texto = texto.Replace("Û", "U");
            return texto;
        }

        /// <summary>
        /// Metodo q corrige los tildes que estan invertidos q son los q pertenecen a el idioma frances,
        /// Admin Clientes. Imp Factura pto1 hace q este corrija a los al rever q estan invertidos
        /// </summary>
        public static string FixTildesInvertidos(this string texto)
        {
            if (texto == null) { return null; }
            // Circumflex and diaeresis vowels and all other characters are left alone.
            texto = texto.Replace("à", "á");
            texto = texto.Replace("è", "é");
            texto = texto.Replace("ì", "í");
            texto = texto.Replace("ò", "ó");
            texto = texto.Replace("ù", "ú");
            texto = texto.Replace("À", "Á");
            texto = texto.Replace("È", "É");
            texto = texto.Replace("Ì", "Í");
            texto = texto.Replace("Ò", "Ó");
            texto = texto.Replace("Ù", "Ú");
            return texto;
        }

        public static string CenterWithSpaces(this string texto, int length)
        {
            if (texto == null)
            {
                // Null gives a string of length spaces.
                return "".PadLeft(length, ' ');
            }
            // Text already at or beyond length comes back untouched and is never truncated.
            if (texto.Length >= length)
            {
                return texto;
            }
            else
            {
                // Each side gets half the gap, rounded down: "ab" with 7 has a gap of 5, so two
                // spaces on each side give "  ab  ", six characters.
                int diff = length - texto.Length;
                diff /= 2;
                string croped = texto.PadLeft(texto.Length + diff);
                if (croped.Length >= length)
                {
                    return croped;
                }
                else
                {
                    return croped.PadRight(croped.Length + diff);
                }
            }
        }

        public static bool? GetBoolean(this string texto)
        {
            // Null, empty or whitespace means no value.
            if (texto.IsNullOrWhiteSpace())
            {
                return null;
            }
            // Matching is exact after upper-casing with the current culture, with no trimming:
            // "si" gives true, "0" gives false, and " si" or "x" throw.
            texto = texto.ToUpper();
            string[] trueChecker = { "SI", "S", "YES", "TRUE", "VERDADERO", "1" };
            string[] falseChecker = { "NO", "N", "FALSE", "FALSO", "0" };
            if (trueChecker.Contains(texto))
            {
                return true;
            }
            if (falseChecker.Contains(texto))
            {
                return false;
            }
            throw new InvalidOperationException(string.Format("No es posible convertir \"{0}\" a un valor boleano", texto));
        }

        public static bool IsDigitsOnly(this string texto)
        {
            // Only the ASCII digits 0 to 9 pass; an empty string returns true and null throws.
            foreach (char c in texto)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return true;
        }
        
        public static List<string> Wrap(this string input, int maxLineLength, char? lineSeparator = null)
        {
            List<string> lines;
            if (lineSeparator != null)
            {
                // Empty pieces are dropped, so "a;;b" split on ';' gives two lines; without a
                // separator the whole input is wrapped as one line.
                lines = input.Split(new char[] { lineSeparator.Value }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            else
            {
                lines = new List<string> { input };
            }
            return lines.Wrap(maxLineLength);
        }

        public static List<string> Wrap(this List<string> input, int maxLineLength)
        {
            var lines = new List<string>();

            foreach (var line in input)
            {
                // Words are split on single spaces only and packed greedily into lines.
                var words = line.Split(' ');
                StringBuilder actualLine = new StringBuilder();

                foreach (string word in words)
                {
                    // The test counts the current line with its trailing space plus the next word,
                    // so each emitted line, trailing space included, stays within maxLineLength
                    // unless one word alone reaches it. Trace with 10: "hola " plus "mundo" is 10,
                    // so "hola " is emitted and "mundo " starts the next line.
                    if ((actualLine + word).Length >= maxLineLength)
                    {
                        lines.Add(actualLine.ToString());
                        actualLine = new StringBuilder();
                    }
                    // Every word is followed by a space, so each line ends with one.
                    actualLine.AppendFormat("{0} ", word);
                }
                if (actualLine.Length > 0)
                {
                    lines.Add(actualLine.ToString());
                }
            }

            return lines.ToList();
        }

        public static string IncrementString(this string texto)
        {
            // Null or blank input starts the sequence at "0".
            if (texto.IsNullOrWhiteSpace())
            {
                return "0";
            }
            // Symbols run 0-9 then A-Z, and the loop adds one at the last position, carrying left
            // past Z: "A9" gives "AA" and "AZ" gives "B0".
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(texto);
            for (int i = bytes.Length - 1; i >= 0; i--)
            {
                if (bytes[i] > 47 && bytes[i] < 57) //no es el 9 y es un nro
                {
                    bytes[i]++;
                    break;
                }
                else if (bytes[i] == 57)
                {
                    bytes[i] = 65;
                    break;
                }
                else if (bytes[i] > 56 && bytes[i] < 90) // no es la Z
                {
                    bytes[i]++;
                    break;
                }
                else if (bytes[i] == 90)
                {
                    // Z rolls over to 0 and the loop moves left to carry; when the first character
                    // is also Z there is nowhere to carry, so a lower-case run one longer is
                    // returned: "ZZ" gives "aaa".
                    if (i != 0)
                    {
                        bytes[i] = 48;
                    }
                    else
                    {
                        return new string('a', bytes.Length + 1);
                    }
                }
                else
                {
                    // Any other byte, lower-case letters included, stops the carry there: "aZ"
                    // gives "a0" and "a" stays "a".
                    break;
                }
            }
            return System.Text.Encoding.ASCII.GetString(bytes);
        }

        public static string IncrementCodeEtiqString(string texto)
        {
            if (texto.IsNullOrWhiteSpace())
            {
                return "0";
            }
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(texto);
            // Unlike IncrementString there is no carry and no early exit: each character of 0-9A-Z
            // moves five places forward on that 36-symbol cycle on its own, and other characters
            // stay as they are. "07Z" gives "5C4".
            for (int i = bytes.Length - 1; i >= 0; i--)
            {
                if (bytes[i] >= 48 && bytes[i] < 53) //del 0..4
                {
                    bytes[i] = (byte)(bytes[i] + 5);
                }
                else if (bytes[i] >= 53 && bytes[i] <= 57) // del 5..9
                {
                    // '5' maps to 'A' and '9' to 'E'.
                    bytes[i] = (byte)(65 + (bytes[i] - 57) + 4); // esto calcula en base al último digito q nunca va a ser mayor a 4.
                }
                else if (bytes[i] >= 65 && bytes[i] <= 85) //del U hacia atras.
                {
                    bytes[i] = (byte)(bytes[i] + 5);
                }
                else if (bytes[i] >= 86 && bytes[i] <= 90) // del V al Z
                {
                    // 'V' maps to '0' and 'Z' to '4', closing the cycle.
                    bytes[i] = (byte)(48 + (bytes[i] - 90) + 4); // esto calcula en base al último digito q nunca va a ser mayor a 4.
                }
            }
            return System.Text.Encoding.ASCII.GetString(bytes);
        }

        public static string DesincrementCodeEtiqString(this string texto)
        {
            if (texto.IsNullOrWhiteSpace())
            {
                return "0";
            }
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(texto);
            // Each character moves five places back, undoing IncrementCodeEtiqString: "5C4" gives
            // "07Z".
            for (int i = bytes.Length - 1; i >= 0; i--)
            {
                if (bytes[i] >= 53 && bytes[i] <= 57) //del 5..9
                {
                    bytes[i] = (byte)(bytes[i] - 5);
                }
                else if (bytes[i] >= 48 && bytes[i] < 53) //del 0..4
                {
                    // '0' maps to 'V' and '4' to 'Z'.
                    bytes[i] = (byte)(90 + (bytes[i] - 52)); // esto calcula en base al último digito q nunca va a ser mayor a 4.
                }
                else if (bytes[i] >= 70 && bytes[i] <= 90) //del F hacia adelante
                {
                    bytes[i] = (byte)(bytes[i] - 5);
                }
                else if (bytes[i] >= 65 && bytes[i] < 70) //de la A a la E.
                {
                    // 'A' maps to '5' and 'E' to '9'.
                    bytes[i] = (byte)(57 + (bytes[i] - 69)); // esto calcula en base al último digito q nunca va a ser mayor a 4.
                }
            }
            return System.Text.Encoding.ASCII.GetString(bytes);
        }

        // xej, dada una lista de strings de letras, busca el q es mayor0 o igual a alfabeticamente y lo incrementa;
        public static string GetNextString(List<string> valores)
        {
            string valor = string.Empty;
            if ((valores == null) || (valores.Count == 0))
            {
                return valor;
            }
            // Sort reorders the caller's list in place with the default string comparer.
            valores.Sort();
            // Returns the first increment, from the smallest value up, that is not already in the
            // list, skipping null entries: ["A", "B", "D"] gives "C" because "B" is taken.
            foreach (string v in valores)
            {
                if (v != null)
                {
                    string vinc = StringUtils.IncrementString(v);
                    if (!valores.Contains(vinc))
                    {
                        valor = vinc;
                        break;
                    }
                }
            }
            return valor;
        }
        
        public static string ToExportStringFormat(object[] values, int[] fieldLength, char? decimalSeparator = '.',
            int decimalPresicion = 2, string dateFormat = "dd/MM/yyyy")
        {
            // Builds one fixed-width record in which each value fills exactly fieldLength[i]
            // characters, so both arrays must have the same length.
            if (values.Length != fieldLength.Length)
            {
                throw new Exception("values.Length debe ser igual a  fieldLength.Length");
            }
            int TotalLenght = fieldLength.Sum(x => x);
            StringBuilder txt = new StringBuilder(TotalLenght);
            CultureInfo culture = new CultureInfo("en-US");
            for (int i = 0; i < values.Length; i++)
            {
                // GetType is called on every value, so a null value throws here.
                Type t = values[i].GetType();
                int len = fieldLength[i];
                if (t == typeof(string))
                {
                    // Strings are cut to the field width or padded on the right with spaces.
                    if (values[i].ToString().Length > len)
                    {
                        txt.Append(values[i].ToString().LimitMaxLength(len));
                    }
                    else
                    {
                        txt.Append(values[i].ToString().PadRight(len));
                    }
                }
                else if (t == typeof(DateTime))
                {
                    // Dates are written with dateFormat and not padded, so the field length must
                    // match the length of the formatted date.
                    txt.Append(((DateTime)values[i]).ToString(dateFormat));
                }
                else if (t == typeof(int) || t == typeof(long))
                {
                    // Integers are zero-padded on the left; a value with more characters than the
                    // field throws instead of being cut.
                    if (values[i].ToString().Length > len)
                    {
                        throw new Exception(string.Format("Error interno al procesar un objeto de tipo {0}, el largo actual es {1}, deberia ser {2}", t.ToString(), values[i].ToString().Length, len));
                    }
                    txt.Append(values[i].ToString().PadLeft(len, '0'));
                }
                else if (t == typeof(decimal) || t == typeof(double))
                {
                    // Decimals and doubles are formatted by the overload below with en-US
                    // settings, and the same too-long check follows.
                    string valueNumber = StringUtils.ToExportStringFormat(Convert.ToDecimal(values[i]), len, decimalPresicion, decimalSeparator, culture);
                    if (valueNumber.Length > len)
                    {
                        throw new Exception(string.Format("Error interno al procesar un objeto de tipo {0}, el largo actual es {1}, deberia ser {2}", t.ToString(), valueNumber.Length, len));
                    }
                    txt.Append(valueNumber);
                }
            }
            string str = txt.ToString();
            // Values of any other type append nothing, so they show up here as a length mismatch.
            // Example: {"AB", 7, 3.5m} with lengths {4, 3, 6} gives "AB  " + "007" + "003.50", 13
            // characters.
            if (str.Length != TotalLenght)
            {
                throw new Exception(string.Format("Error interno al generar el String, el largo actual es {0}, deberia ser {1}", str.Length, TotalLenght));
            }
            return txt.ToString();
        }

        public static string ToExportStringFormat(decimal value, int TotalLenght, int precicion, char? decimalSeparator, CultureInfo culture)
        {
            if (culture == null)
            {
                culture = new CultureInfo("en-US");
            }

            string presicionString = "";
            // precision zeros after "#." set the decimal places, so 2 gives the format {0:#.00}.
            presicionString = presicionString.PadLeft(precicion, '0');

            // The "#" drops a leading zero, so 0.5 prints as ".50" and 0 as ".00".
            string val = string.Format(culture, String.Concat("{0:#.", presicionString, "}"), value);
            // With no separator the dot is removed to give implied decimals, so 3.5 becomes "350";
            // any other separator, such as ',', replaces the dot.
            if (!decimalSeparator.HasValue)
            {
                val = val.Replace(".", "");
            }
            else if (decimalSeparator.Value != '.')
            {
                val = val.Replace('.', decimalSeparator.Value);
            }
            // Zeros are added on the left up to TotalLenght; a longer string is returned as it is,
            // and the record builder above checks its length.
            return val.PadLeft(TotalLenght, '0');
        }

        public static string GetShortDecimalMask(int precision)
        {
            // precision 2 gives "###,##0.00" and 0 gives "###,##0".
            string mask = "###,##0";
            if (precision > 0)
            {
                mask += ".";
                for (int i = 0; i < precision; i++)
                {
                    mask += "0";
                }
            }
            return mask;
        }

        public static string FromDecimalToText(this decimal value)
        {
            // The fraction is cut to hundredths, not rounded: 12.345 gives 34, so the text is
            // "doce con 34/100".
            int decimales = (int)((value % 1) * 100);
            return FromIntToText((int)Math.Truncate(value)) + " con " + decimales.ToString() + "/100";
        }

        public static string FromIntToText(int value)
        {
            string tex = "";

            // Negative values are spelled as "menos" followed by the absolute value.
            if (value < 0)
                return "menos " + FromIntToText(Math.Abs(value));

            // Zero to fifteen and the round tens are fixed words; 16-19 and 21-29 are built with a
            // prefix, so 16 gives "dieciseis" and 21 gives "veintiuno".
            if (value == 0)
                tex = "cero";
            else if (value == 1)
                tex = "uno";
            else if (value == 2)
                tex = "dos";
            else if (value == 3)
                tex = "tres";
            else if (value == 4)
                tex = "cuatro";
            else if (value == 5)
                tex = "cinco";
            else if (value == 6)
                tex = "seis";
            else if (value == 7)
                tex = "siete";
            else if (value == 8)
                tex = "ocho";
            else if (value == 9)
                tex = "nueve";
            else if (value == 10)
                tex = "diez";
            else if (value == 11)
                tex = "once";
            else if (value == 12)
                tex = "doce";
            else if (value == 13)
                tex = "trece";
            else if (value == 14)
                tex = "catorce";
            else if (value == 15)
                tex = "quince";
            else if (value < 20)
                tex = "dieci" + FromIntToText(value - 10);
            else if (value == 20)
                tex = "veinte";
            else if (value < 30)
                tex = "veinti" + FromIntToText(value - 20);
            else if (value == 30)
                tex = "treinta";
            else if (value == 40)
                tex = "cuarenta";
            else if (value == 50)
                tex = "cincuenta";
            else if (value == 60)
                tex = "sesenta";
            else if (value == 70)
                tex = "setenta";
            else if (value == 80)
                tex = "ochenta";
            else if (value == 90)
                tex = "noventa";
            else if (value < 100)
            {
                // Other values below 100 join tens and units with "y", and a unit of 1 is written
                // "un": 31 gives "treinta y un" and 45 gives "cuarenta y cinco".
                int resto = value % 10;
                tex = String.Format("{0} y {1}", FromIntToText((value / 10) * 10), (resto == 1 ? "un" : FromIntToText(value % 10)));
            }
            else if (value == 100)
                tex = "cien";
            else if (value < 200)
                tex = "ciento " + FromIntToText(value - 100);
            else if ((value == 200) || (value == 300) || (value == 400) || (value == 600) || (value == 800))
                tex = FromIntToText(value / 100) + "cientos";
            else if (value == 500)
                tex = "quinientos";
            else if (value == 700)
                tex = "setecientos";
            else if (value == 900)
                tex = "novecientos";
            else if (value < 1000)
                tex = String.Format("{0} {1}", FromIntToText((value / 100) * 100), FromIntToText(value % 100));
            else if (value == 1000)
                tex = "mil";
            else if (value < 2000)
                tex = "mil " + FromIntToText(value % 1000);
            else if (value < 1000000)
            {
                // Hundreds above 100 use "ciento" or a "cientos" form, so 250 gives "doscientos
                // cincuenta"; here the thousands count is spelled first, so 2001 gives "dos mil
                // uno", while 1001-1999 start with plain "mil".
                tex = FromIntToText(value / 1000) + " mil";
                if ((value % 1000) > 0)
                    tex = tex + " " + FromIntToText(value % 1000);
            }
            else if (value == 1000000)
                tex = "un millón";
            else if (value < 2000000)
                tex = "un millón " + FromIntToText(value % 1000000);
            else if (value < Int32.MaxValue)
            {
                // Millions work the same way: 3400000 gives "tres millones cuatrocientos mil", and
                // 1000000 to 1999999 use "un millón".
                tex = FromIntToText(value / 1000000) + " millones";
                if ((value - (value / 1000000) * 1000000) > 0)
                    tex = tex + " " + FromIntToText(value - (value / 1000000) * 1000000);
            }
            return tex;
        }

        public static string MonthName(int month)
        {
            // Month names come from the es-ES culture in lower case, and the first letter is
            // upper-cased, so 3 gives "Marzo".
            var cultureInfo = new CultureInfo("es-ES", false).DateTimeFormat;
            string monthName = cultureInfo.GetMonthName(month);
            monthName = monthName.Substring(0, 1).ToUpper() + monthName.Substring(1);
            return monthName;
        }
        
        public static bool IsValidEmail(string email)
        {
            // The trimmed copy serves both for the dot test and for the comparison with the parsed
            // address.
            var email_TrimmedRight = email.Trim();

            //If it ends with a specific string.
            //WORKAROUND: Apparently .Net accepts more than a 
            //trailing dot in a mail address, so i'll check 
            //manually on the few I know, since the walid ones
            //all end with a letter, i'll just check the dot.
            //https://en.wikipedia.org/wiki/Email_address#Examples
            //http://stackoverflow.com/questions/1373035/how-do-i-correctly-validate-an-email-address-in-javascript
            if (email_TrimmedRight.EndsWith("."))
                return false;

            try
            {
                // MailAddress also accepts forms such as a display name with the address in angle
                // brackets; requiring Address to equal the trimmed input rejects those, and any
                // parse failure returns false.
                MailAddress m = new MailAddress(email);
                return m.Address == email_TrimmedRight;
            }
            catch
            {
                return false;
            }
        }                
    }
}

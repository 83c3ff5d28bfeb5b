/*
 * Static helpers for the rule engine: a numeric test, two decimal conversions, a SQL LIKE style
 * matcher, and the catalogs of rule functions and actions. IsNumeric goes through
 * Convert.ToDecimal and the current culture. ToNumber and ToNumberOrNull turn commas into points
 * and parse with the invariant culture, so the two can judge the same text differently. Each
 * catalog method builds a new list on every call and chooses it by culture: null gives Spanish
 * entries, en-US gives English ones, and any other culture gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Brilania.PromocionesCommons
{
    /// <summary>
    /// Holds no state; every member is static.
    /// </summary>
    public class ReglasUtil
    {
        /// <summary>
        /// Tries Convert.ToDecimal and reports false if any exception is thrown. Null counts as
        /// numeric, because Convert.ToDecimal(null) returns 0. Booleans convert to 1 or 0, so true
        /// is numeric too. Strings are parsed with the current culture, so "1,5" may or may not
        /// pass depending on the thread's culture.
        /// </summary>
        public static bool IsNumeric(object o)
        {
            try
            {
                Convert.ToDecimal(o);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A decimal is returned unchanged. Any other value is turned into text with ToString, its
        /// commas become points, and it is parsed with the invariant culture. This lets a number
        /// printed by a comma-decimal culture parse again. Example: "1,5" becomes "1.5" and gives
        /// 1.5, but "1.234,5" becomes "1.234.5" and throws FormatException. Exponent text such as
        /// "1E-05" also throws, and null throws ArgumentNullException.
        /// </summary>
        public static decimal ToNumber(Object objNum)
        {
            if (objNum == null)
            {
                throw new ArgumentNullException("objNum");
            }
            else if (objNum is decimal)
            {
                return (decimal)objNum;
            }
            else
            {
                return decimal.Parse(objNum.ToString().Replace(",", "."),
                    CultureInfo.InvariantCulture.NumberFormat);

            }
        }

        /// <summary>
        /// Uses the same conversion as ToNumber, but null input or text that fails to parse gives
        /// null instead of an exception. Example: "2,50" gives 2.50, "abc" gives null.
        /// </summary>
        public static decimal? ToNumberOrNull(Object objNum)
        {
            if (objNum == null)
            {
                return null;
            }
            else if (objNum is decimal)
            {
                return (decimal)objNum;
            }
            else
            {
                decimal d;
                if (decimal.TryParse(objNum.ToString().Replace(",", "."),NumberStyles.Number,
                    CultureInfo.InvariantCulture.NumberFormat,out d))
                {

                    return d;
                }
                else
                {
                    return null;
                }
                
            }
            
        }

        /// <summary>
        /// Turns a LIKE pattern into an anchored regular expression, where % matches any run of
        /// characters and _ exactly one. Escaping must come first: % and _ are not regex
        /// metacharacters, so they survive it and are then replaced. Example: pattern "A%_" becomes
        /// \AA.*?.\z, which matches "ABC" but not "A", because _ needs one character. A null input
        /// or pattern makes the Regex calls throw ArgumentNullException.
        /// </summary>
        public static Boolean IsSqlLikeMatch(String input, String pattern)
        {
            // Turn "off" all regular expression related syntax in
            // the pattern string.
            pattern = Regex.Escape(pattern);

            // Replace the SQL LIKE wildcard metacharacters with the
            // equivalent regular expression metacharacters.
            pattern = pattern.Replace("%", ".*?").Replace("_", ".");

            // The previous call to Regex.Escape actually turned off
            // too many metacharacters, i.e. those which are recognized by
            // both the regular expression engine and the SQL LIKE
            // statement ([...] and [^...]). Those metacharacters have
            // to be manually unescaped here.
            pattern = pattern.Replace(@"\[", "[").Replace(@"\]", "]").Replace(@"\^", "^");

            // The pattern is anchored, so it must match the whole input: "ab" does not match
            // "xaby". Matching is case sensitive.
            return Regex.IsMatch(input, @"\A" + pattern + @"\z");
        }

        /// <summary>
        /// The culture must match exactly: null gives the Spanish list, the name "en-US" gives the
        /// English one, and every other culture, even en-GB or es-ES, gives an empty list. Both
        /// filled lists hold the same seven DateFunctions codes in the same order. Only the
        /// descriptions and parameter labels differ, so the codes can be matched across languages.
        /// </summary>
        public static List<Brilania.PromocionesCommons.ReglaFuncion> GetPromocionesFunciones(CultureInfo culture )
        {
            if (culture == null)
            {
                // Entries with no parameter, such as Now and Today, leave Param1 and Param2 null.
                return new List<Brilania.PromocionesCommons.ReglaFuncion>()
                {
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"DateFunctions.IsWeekDay",descripcion: "Verdadero si el parámetro de fecha es un día de semana (L. a V.)",
                        param1:"fecha"),
             
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"DateFunctions.IsWeekend",descripcion:"Verdadero si el parámetro de fecha es un fin de semana (S. y D.)",
                        param1:"fecha"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"DateFunctions.Now",descripcion:"Fecha y Hora actual"
                       ),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"DateFunctions.ToDate",descripcion:"Crea una fecha a partir del texto como parámetro",
                        param1:"texto fecha"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"DateFunctions.Today",descripcion:"Fecha actual"),
                    new ReglaFuncion(
                        codigo:"DateFunctions.GetDayOfWeek",descripcion:"Día de la semana. 1- Domingo, 7- Sábado",
                        param1:"fecha"),
                    new ReglaFuncion(
                            codigo: "DateFunctions.GetMonth",
                            descripcion: "Número de Mes. (1 al 12)",
                            param1: "fecha"),
                };
            }
            else if (culture.Name == "en-US")
            {
                // As in the Spanish list, GetDayOfWeek is described with Sunday as 1 and Saturday
                // as 7, unlike .NET DayOfWeek, where Sunday is 0.
                return new List<Brilania.PromocionesCommons.ReglaFuncion>()
                {
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo: "DateFunctions.IsWeekDay",
                        descripcion: "True if the date parameter is a weekday (M. to F.)",
                        param1: "date"),

                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"DateFunctions.IsWeekend",descripcion:"True if the date parameter is a weekend (S. and M.)",
                        param1:"date"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"DateFunctions.Now",descripcion:"Actual date and time"
                       ),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"DateFunctions.ToDate",descripcion:"Converts a text to a Date",
                        param1:"date text"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"DateFunctions.Today",descripcion:"Actual Date"),
                    new ReglaFuncion(
                        codigo:"DateFunctions.GetDayOfWeek",descripcion:"Day of the week. 1- SUN, 7- SAT",
                        param1:"date"),
                    new ReglaFuncion(
                            codigo: "DateFunctions.GetMonth",
                            descripcion: "The month component, expressed as a value between 1 and 12.",
                            param1: "date"),
                };
            }
            else
            {
                // Any culture that is neither null nor en-US ends up here and gets an empty list,
                // not the Spanish one.
                return new List<Brilania.PromocionesCommons.ReglaFuncion>()
                {
                };
            }
        }

        /// <summary>
        /// Uses the same culture choice as GetPromocionesFunciones, but here the codes are
        /// themselves language specific. A code from one list never appears in the other, so a
        /// rule's action code only matches the catalog of its own language.
        /// </summary>
        public static List<Brilania.PromocionesCommons.ReglaFuncion> GetPromocionesAcciones(CultureInfo culture)
        { 
            if(culture == null)
            {
                // Eleven entries. Percent-discount actions take "% descuento", and the Setear and
                // Modificar actions take a target price. Entries for selected articles take no
                // condition parameter, because their descriptions say the condition comes from the
                // CADA rule.
                return new List<Brilania.PromocionesCommons.ReglaFuncion>()
                {
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"AplicarDescuentoFactura",descripcion:"Aplicar un descuento general a la factura", param1 : "% descuento"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"AplicarDescuentoFacturaEnMontoIVAInc",descripcion:"Aplicar un descuento general a la factura", param1 : "Monto de descuento en la moneda de la factura IVA inc."),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"AplicarDescuentoArticulo",descripcion:"Aplicar un descuento al primer articulo que cumpla la condición",param1:"% descuento",param2:"condición"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"AplicarDescuentoArticulosSeleccionados",descripcion:"Aplicar un descuento a todos los Articulos que cumplan la condición en la regla \"CADA\"",param1:"% descuento"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"AplicarDescuentoArticuloMasBarato",descripcion:"Aplicar un descuento al articulo más barato que cumpla la condición",param1:"% descuento",param2:"condición"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"AplicarDescuentoTodosArticulos",descripcion:"Aplicar un descuento a todos los Articulos que cumplan la condición",param1:"% descuento",param2:"condición"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"SetearPrecioTodosArticulos",descripcion:"Setea un precio en todos los artículos que cumplen la condición mediante un descuento",param1:"precio",param2:"condición"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"SetearPrecioArticuloMasBarato",descripcion:"Setea un precio al artículo más barato que cumple la condición mediante un descuento",param1:"precio",param2:"condición"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"SetearPreciosArticulosSeleccionados",descripcion:"Setea un precio en todos los artículos que cumplan la condición en la regla CADA mediante un descuento",param1:"precio"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"ModificarPrecioTodosArticulos",descripcion:"Setea un precio en todos los artículos que cumplen la condición modificando el precio",param1:"precio",param2:"condición"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"ModificarPrecioArticuloMasBarato",descripcion:"Setea un precio al artículo más barato que cumple la condición modificando el precio",param1:"precio",param2:"condición")
                };

            }
            else if (culture.Name == "en-US")
            {
                // Ten entries, and positions do not line up with the Spanish list: the
                // cheapest-item action comes before the selected-items one, and the amount-based
                // invoice discount has no English entry.
                return new List<Brilania.PromocionesCommons.ReglaFuncion>()
                {
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"ApplyInvoiceDiscount",descripcion:"Apply a general discount to the invoice", param1 : "% discount"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"ApplyItemDiscount",descripcion:"Apply a discount to the first item that meets the condition",param1:"% discount",param2:"condition"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"ApplyCheapestaItemDiscount",descripcion:"Apply a discount to the cheapest item that meets the condition",param1:"% discount",param2:"condition"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"ApplySelectedItemsDiscount",descripcion:"Apply a discount to all items which satisfy the condition in the \"FOREACH\" rule",param1:"% discount"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"ApplyAllItemDiscount",descripcion:"Apply a discount to all items which satisfy the condition",param1:"% discount",param2:"condition"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"SetAllItemPrice",descripcion:"Sets a price on all items that meet the condition by applying a discount",param1:"price",param2:"condition"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"SetCheapestItemPrice",descripcion:"Sets a price to the cheapest item that meet the condition by applying a discount",param1:"price",param2:"condition"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"SetSelectedItemsPrice",descripcion:"Sets a price on all items that meet the condition in the \"FOREACH\" rule by applying a discount",param1:"price"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"UpdateAllItemPrice",descripcion:"Sets a price on all items that meet the condition by changing the item price",param1:"price",param2:"condition"),
                    new Brilania.PromocionesCommons.ReglaFuncion(
                        codigo:"UpdateCheapestItemPrice",descripcion:"Sets a price to the cheapest item that meets the condition by changing the item price",param1:"price",param2:"condition"),
                };
            }
            else
            {
                // Empty for every culture other than null and en-US, as in
                // GetPromocionesFunciones.
                return new List<Brilania.PromocionesCommons.ReglaFuncion>()
                {
                    
                };
            }
        }




    }
}

/*
 * Evaluates rule text against an invoice, either to pick the first commission rule whose condition
 * holds or to turn a promotion rule into discount and price actions. Callers get the one shared
 * instance through getInstance and build a ContenedorObjetos that holds the invoice and any
 * business variables. Rule text is parsed into trees that NodoArbolExcecutor evaluates against
 * that container. For promotions, ExcecutePromo gets the parsed tree (from a cache when it can),
 * wraps the invoice lines, and checks the main condition. It then runs the action function once,
 * or once per for-each group, and condenses the results. Each per-line evaluation runs in a child
 * context where both "Line" and "Linea" refer to the current article, and marks on the article
 * wrappers stop a line from being consumed or promoted twice.
 */
using MileLio.Commons.ClassExplorerUtils;
using MileLio.ParserReglas;
using Brilania.PromocionesCommons;
using Brilania.PromocionesCommons.Exceptions;
using Brilania.PromocionesCommons.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace MileLio.CommisionsEngine
{
    public partial class ProcesadorReglas
    {
        #region Métodos Estáticos
        /// <summary>
        /// Shared instance, created on the first getInstance call, so the parse cache below lives
        /// as long as this object does.
        /// </summary>
        private static ProcesadorReglas instance;

        #endregion

        public const string FUNCIONES_INCORPORADAS_ACCES_NAME = "Func";
        /// <summary>
        /// Invoice access names in Spanish and English; the English one is used to read the invoice
        /// back out of the container for the tax-included amount discount.
        /// </summary>
        public const string FACTURA_ACCES_NAME_SP = "Factura";
        public const string FACTURA_ACCES_NAME_EN = "Invoice";

        /// <summary>
        /// Parsed promotion rules keyed by the hex MD5 of their combined condition, for-each and
        /// action texts. Only ExcecutePromo fills it and nothing removes entries, so each distinct
        /// combination of texts is parsed once per instance.
        /// </summary>
        private Dictionary<string, ParsedRule> ParsedRulesCaching { get; set; }

        private CultureInfo EnUSCulture = new CultureInfo("en-US");

        /// <summary>
        /// Builds the root evaluation context: the invoice plus one business variable per list
        /// entry, registered under the entry's Name with its Value.
        /// </summary>
        public ContenedorObjetos CreateContenedorObjetos<TVariableNegocio>(IInvoice f, List<TVariableNegocio> variablesNegocio) where TVariableNegocio : IBusinessVariable
        {
            ContenedorObjetos contenedorPrincipal = new ContenedorObjetos();

            contenedorPrincipal.setInvoice(f);

            // A null variable list is allowed and yields a context that holds only the invoice.
            if (variablesNegocio != null)
            {
                foreach (var item in variablesNegocio)
                {
                    IBusinessVariable variable = (IBusinessVariable)item;

                    contenedorPrincipal.setBusinessVariable(variable.Name, variable.Value);
                }
            }

            return contenedorPrincipal;
        }

        /// <summary>
        /// Variant for callers that have no business variables.
        /// </summary>
        public ContenedorObjetos CreateContenedorObjetos(IInvoice f)
        {
            ContenedorObjetos contenedorPrincipal = new ContenedorObjetos();

            contenedorPrincipal.setInvoice(f);

            return contenedorPrincipal;
        }

        /// <summary>
        /// Private, so instances come only from getInstance.
        /// </summary>
        private ProcesadorReglas()
        {
            ParsedRulesCaching = new Dictionary<string, ParsedRule>();
        }

        /// <summary>
        /// Creates the instance on the first call; every later call returns that same object and,
        /// with it, the same parse cache.
        /// </summary>
        public static ProcesadorReglas getInstance()
        {
            if (instance == null)
            {
                instance = new ProcesadorReglas();
            }
            return instance;
        }

        /// <summary>
        /// Returns the first rule in list order whose main condition is true, or null when none
        /// matches or the list is empty. Business variables are not read by the rule selection
        /// itself.
        /// </summary>
        public IComsRule GetComsReglaThatApplies<TComsRegla, TVariableNegocio>(IInvoice invoice, List<TComsRegla> rules, List<TVariableNegocio> variablesNegocio)
            where TComsRegla : IComsRule
            where TVariableNegocio : IBusinessVariable
        {
            IComsRule reglaQueAplica = null;
            // One context is built for the invoice and shared by every rule tried.
            var p = CreateContenedorObjetos<TVariableNegocio>(invoice, variablesNegocio);

            foreach (var item in rules)
            {
                IComsRule rule = (IComsRule)item;
                // An exception from parsing or evaluating any rule stops the search and is
                // rethrown as RuleExcecutionException carrying that rule and the invoice, so later
                // rules are not tried.
                try
                {
                    if (AppliesComsRegla(rule, p))
                    {
                        return rule;
                    }
                }
                catch (Exception e)
                {
                    throw new RuleExcecutionException(rule, invoice, e);
                }
            }

            return reglaQueAplica;
        }

        /// <summary>
        /// Parses the rule text on each call, without using the cache, and evaluates only its main
        /// condition against the given context.
        /// </summary>
        public bool AppliesComsRegla(IComsRule regla, ContenedorObjetos contenedorObjetos)
        {
            NodoArbol arbol = parser.GenerarArbol(regla.TextoRegla).MainCondition;
            NodoArbolExcecutor excecutor = new NodoArbolExcecutor(arbol, contenedorObjetos);
            return excecutor.Excecute();
        }

        /// <summary>
        /// Parses a promotion rule and, when checking is on, requires an action whose name is one
        /// of the function names that CreateActionList dispatches on. The name is compared after
        /// upper-casing, so "applyItemDiscount" becomes "APPLYITEMDISCOUNT" and is accepted.
        /// </summary>
        public ParsedRule CompileRegla(IPromoRule regla, bool chequearFuncionesValidas = true)
        {
            string[] validActionFunctions = {
                "APLICARDESCUENTOFACTURA",
                "APPLYINVOICEDISCOUNT",
                "APLICARDESCUENTOFACTURAENMONTOIVAINC",
                "APPLYINVOICEDISCOUNTAMOUNTTAXINC",
                "APLICARDESCUENTOARTICULO",
                "APPLYITEMDISCOUNT",
                "APLICARDESCUENTOARTICULOMASBARATO",
                "APPLYCHEAPESTITEMDISCOUNT",
                "SETEARPRECIOTODOSARTICULOS",
                "SETALLITEMPRICE",
                "SETCHEAPESTITEMPRICE",
                "SETEARPRECIOARTICULOMASBARATO",
                "APLICARDESCUENTOARTICULOSSELECCIONADOS",
                "APPLYSELECTEDITEMSDISCOUNT",
                "APLICARDESCUENTOTODOSARTICULOS",
                "APPLYALLITEMDISCOUNT",
                "SETEARPRECIOSARTICULOSSELECCIONADOS",
                "SETSELECTEDITEMSPRICE",
                "MODIFICARPRECIOTODOSARTICULOS",
                "UPDATEALLITEMPRICE",
                "UPDATECHEAPESTITEMPRICE",
                "MODIFICARPRECIOARTICULOMASBARATO"
            };
            ParsedRule arbol = parser.GenerarArbol(regla);
            // Passing false skips both checks, so a tree without an action, or with an unknown
            // function, is returned as is.
            if (chequearFuncionesValidas)
            {
                if (arbol.Action == null)
                {
                    throw new RulesParserMainException("No se definió la función a aplicar");
                }
                // The action node's lexema holds the function name as written in the rule.
                string a = arbol.Action.lexema;
                if (!validActionFunctions.Contains(a.ToUpper()))
                {
                    throw new RulesParserMainException("Función no definida: " + a);
                }
            }
            return arbol;
        }

        /// <summary>
        /// Validates a commission rule by collecting the paths of property and function nodes in
        /// its main condition, dropping the ones that look like calls, and throwing on the first
        /// remaining path not found in propiedadesValidas. A return without an exception means the
        /// rule passed.
        /// </summary>
        public void CompileRegla(IComsRule regla, List<string> propiedadesValidas, List<string> metodosValidos, List<IBusinessVariable> variablesNegocio)
        {
            ParsedRule arbol = parser.GenerarArbol(regla.TextoRegla);
            List<string> props = NodoArbolUtils.GetRutasNodosPropiedadesYFunciones(arbol.MainCondition);
            List<string> nodosFunciones = GetNodosFuncionesDePropiedades(props);
            // Removes every path that GetNodosFuncionesDePropiedades flagged, so only plain
            // property paths are checked.
            props = props.Where((string v) => !nodosFunciones.Contains(v)).ToList();
            foreach (string item in props)
            {
                // This is an exact, case-sensitive match against the list entries.
                if (!propiedadesValidas.Contains(item))
                {
                    throw new RulesParserMainException("[" + item + "] no es una propiedad válida");
                }
            }
        }

        /// <summary>
        /// Treats a path as a function call when it contains "(" anywhere. For example
        /// "Factura.Total" is kept out of the result, while "Func.Max(x)" is added.
        /// </summary>
        private List<string> GetNodosFuncionesDePropiedades(List<string> nodosPropiedades)
        {
            List<string> retorno = new List<string>(3);
            foreach (string item in nodosPropiedades)
            {
                if (item.Contains("("))
                {
                    retorno.Add(item);
                }
            }
            return retorno;
        }

        /// <summary>
        /// Accepts only a complex property, or a function whose return type is a complex property,
        /// and then sorts the node's Properties and Methods lists in place.
        /// </summary>
        public void CreateChildMethodsStructure(CallabeRuleMethod top, int treeLevel)
        {
            ComplexObjectProperty cop = null;
            if (top is ComplexObjectProperty)
            {
                cop = (ComplexObjectProperty)top;
            }
            else if (top is ObjectFunctionForRule)
            {
                ObjectFunctionForRule listM = (ObjectFunctionForRule)top;
                if (listM.getReturnType() is ComplexObjectProperty)
                {
                    cop = (ComplexObjectProperty)listM.getReturnType();
                }
            }
            // Simple properties, and functions that return a simple type, end up here with cop
            // still null and throw.
            if (cop == null)
            {
                throw new Exception("Error en el llamado a agregarDatosNodoArbol(). No se debe llamar con propiedades simples. Llamada: " + top);
            }
            top.Properties.Sort();
            top.Methods.Sort();
        }

        /// <summary>
        /// Hashes the ASCII bytes of the input and returns the 16-byte digest as 32 uppercase hex
        /// characters.
        /// </summary>
        private static string CreateMD5(string input)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] inputBytes = Encoding.ASCII.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(inputBytes);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    // "X2" writes each byte as exactly two uppercase hex digits, so 0x0A becomes
                    // "0A".
                    sb.Append(hashBytes[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Runs one promotion against an invoice and returns the condensed actions, or null when
        /// the main condition is false. Without for-each text the action runs once over all
        /// eligible lines. With it, the for-each OR alternatives decide how many times the action
        /// runs and on which lines.
        /// </summary>
        public List<PromoAction> ExcecutePromo(IPromoRule rule,
                                               IInvoice invoice,
                                               ContenedorObjetos contenedor)
        {
            ParsedRule p = null;
            // The marker text between the three parts keeps different splits apart. For example,
            // condition "AB" with empty for-each text and condition "A" with for-each "B" hash to
            // different keys.
            var arbolHash = CreateMD5(string.Format("{0}\n CADA_TEXT_START \n {1}\n ACTION_TEXT_START \n {2}", rule.ConditionText, rule.ForEachText, rule.ActionText));

            // A cache hit reuses the same ParsedRule object that an earlier call stored.
            if (ParsedRulesCaching.ContainsKey(arbolHash))
                p = ParsedRulesCaching[arbolHash];
            else
            {
                p = parser.GenerarArbol(rule);
                ParsedRulesCaching.Add(arbolHash, p);
            }

            // The main condition is evaluated against the caller's context, with no line bound.
            var cond = new NodoArbolExcecutor(p.MainCondition, contenedor);

            List<ArticleCadaApplication> listaEnhanced = new List<ArticleCadaApplication>();

            // With no article list, the wrappers list stays empty and the article-level actions
            // see no lines.
            if (invoice.Articles != null)
            {
                // Null entries in the invoice's article list are skipped before wrapping.
                List<IInvoiceArticle> artList = invoice.Articles.Where(x => x != null).ToList();

                foreach (var item in artList)
                {
                    listaEnhanced.Add(new ArticleCadaApplication(item));
                }
                // Each return line removes the first remaining non-return line with the same
                // ArticleCode. Two returns of code X therefore remove up to two sale lines of X,
                // and a return with no matching sale removes nothing.
                foreach (var art in artList.Where(x => x.IsReturnItem).ToList())
                {
                    //si en la factura hay algún artículo que viene de una devolución lo saco de la lista
                    //ya que se supone que la devolución hay que promocionarla aparte que la venta original.
                    ArticleCadaApplication artField = listaEnhanced.FirstOrDefault(x => x.Article.ArticleCode.Equals(art.ArticleCode) && !x.Article.IsReturnItem);

                    // The return line itself is also removed only when a matching sale line was
                    // found.
                    if (artField != null)
                    {
                        listaEnhanced.Remove(artField);
                        listaEnhanced.Remove(new ArticleCadaApplication(art));
                    }
                }
            }

            // The wrappers are built before this check, but they are only used when the condition
            // holds.
            if (cond.Excecute())
            {
                // Null or empty for-each text selects the single-pass overload. Only otherwise are
                // the parsed ForEach_OR_Rules read.
                if (string.IsNullOrEmpty(rule.ForEachText))
                {
                    return SumarizePromoActions(CreateActionList(p.Action, listaEnhanced, contenedor));
                }
                else
                {
                    // Each element is one OR alternative, reduced to its list of for-each leaf
                    // nodes.
                    var cada = GenerateCadaConditionLists(p.ForEach_OR_Rules);

                    return SumarizePromoActions(CreateActionList(p.Action, listaEnhanced, contenedor, cada));
                }
            }
            // A null return, not an empty list, means the main condition failed, so callers have
            // to tell that apart from a rule that matched but produced nothing.
            return null;
        }

        /// <summary>
        /// Keeps every article discount and article price action in their original order, and
        /// appends only the smallest invoice discount.
        /// </summary>
        private List<PromoAction> SumarizePromoActions(List<PromoAction> originalList)
        {
            List<PromoAction> retorno = new List<PromoAction>();
            retorno.AddRange(originalList.Where(x => x.Action == PromoActionsEnum.ArticleDiscount || x.Action == PromoActionsEnum.ArticlePrice));
            // For example, invoice discounts of 10 and 5 reduce to the single action with 5. When
            // two discounts are equal, the first one listed is kept.
            var f = originalList.Where(x => x.Action == PromoActionsEnum.InvoiceDiscount).OrderBy(x => x.Discount).FirstOrDefault();
            if (f != null)
                retorno.Add(f);
            return retorno;
        }

        /// <summary>
        /// Converts each top-level OR branch of the for-each clause into its own list of leaf
        /// conditions, keeping branch order. CreateActionList tries the branches in that order.
        /// </summary>
        private List<List<NodoArbol>> GenerateCadaConditionLists(List<NodoArbol> forEachORRules)
        {
            List<List<NodoArbol>> listaRetorno = new List<List<NodoArbol>>(2);
            foreach (var nodo in forEachORRules)
            {
                List<NodoArbol> listaCurrent = new List<NodoArbol>(2);
                listaRetorno.Add(listaCurrent);
                AddCadaConditionToList(nodo, listaCurrent);
            }
            return listaRetorno;
        }

        /// <summary>
        /// Walks the tree depth first, left before right, collecting for-each leaf nodes and not
        /// descending below them. Every other node is treated as a connective and both of its
        /// children are visited. For example, "Cada A and CadaMismo B" yields [Cada A, CadaMismo
        /// B].
        /// </summary>
        private void AddCadaConditionToList(NodoArbol nodo, List<NodoArbol> listaActual)
        {
            // The three for-each node kinds end the recursion at that branch.
            if (nodo.TipoNodo == TiposNodo.CadaMismo || nodo.TipoNodo == TiposNodo.Cada || nodo.TipoNodo == TiposNodo.CadaSumaImporte)
            {
                listaActual.Add(nodo);
                return;
            }
            AddCadaConditionToList(nodo.getHijoIzq(), listaActual);
            AddCadaConditionToList(nodo.getHijoDer(), listaActual);
        }

        /// <summary>
        /// Single-pass action builder. It checks that the action node is a function call whose
        /// auxiliary data is a parameter list, then dispatches on the upper-cased name.
        /// Article-level actions skip lines that already have a promotion applied, and they mark
        /// each line they use. A line therefore gets at most one article action within one
        /// ExcecutePromo run, even across repeated for-each passes.
        /// </summary>
        private List<PromoAction> CreateActionList(NodoArbol action,
                                                   List<ArticleCadaApplication> articleList,
                                                   ContenedorObjetos contenedorPrincipal)
        {
            List<PromoAction> retorno = new List<PromoAction>();
            if (action.TipoNodo != TiposNodo.llamadoFuncion)
            {
                throw new Exception("Error en Tipo de Nodo, debe ser un Nodo Función");
            }

            // Upper-casing makes the switch labels match names written in any letter case.
            string functionName = action.lexema.ToUpper();

            // The parser is expected to store the parameter nodes as a List<NodoArbol> in the
            // node's auxiliary data.
            if (!(action.GetAuxData() is List<NodoArbol>))
            {
                throw new Exception("Error de Tipos en la lista de parámetros de función");
            }

            List<NodoArbol> parametros = (List<NodoArbol>)action.GetAuxData();

            // Every exception raised inside, including the ArgumentException for a wrong parameter
            // count and the one for an unknown function, is rethrown below as a plain Exception
            // with the original message appended.
            try
            {
                switch (functionName)
                {
                    // Emits one invoice discount whose value is the single parameter, evaluated
                    // against the main context with no line bound.
                    case "APLICARDESCUENTOFACTURA":
                    case "APPLYINVOICEDISCOUNT":
                        {
                            if (parametros.Count != 1)
                            {
                                throw new ArgumentException("Se esperaba 1 parámetros en la función APPLYINVOICEDISCOUNT recibidos: " + parametros.Count);
                            }

                            NodoArbolExcecutor act = new NodoArbolExcecutor(parametros[0], contenedorPrincipal);
                            decimal discount = 0;
                            // Parameter values are used directly when the evaluator returns a
                            // decimal. Any other value is evaluated again and parsed from its
                            // string form, so an int 15 becomes "15" and then 15m.
                            object discountObj = act.GetValorNodoNoPrincipal();
                            if (discountObj is decimal)
                                discount = (decimal)discountObj;
                            else
                                discount = decimal.Parse(act.GetValorNodoNoPrincipal().ToString());


                            // The value is stored unchanged, and SumarizePromoActions later keeps
                            // only the smallest invoice discount.
                            retorno.Add(new PromoAction(PromoActionsEnum.InvoiceDiscount, discount));
                            break;
                        }
                    // Converts a fixed tax-included amount into a percentage of the invoice's
                    // discounted tax-included line total, rounded to two decimals. An amount of 30
                    // on a total of 200 gives 30*100/200 = 15.00. An amount of 250 on 200 is
                    // capped at 100. A total of zero or less gives 0.
                    case "APLICARDESCUENTOFACTURAENMONTOIVAINC":
                    case "APPLYINVOICEDISCOUNTAMOUNTTAXINC":
                        {
                            if (parametros.Count != 1)
                            {
                                throw new ArgumentException("Se esperaba 1 parámetros en la función APPLYINVOICEDISCOUNTAMOUNTTAXINC recibidos: " + parametros.Count);
                            }

                            NodoArbolExcecutor act = new NodoArbolExcecutor(parametros[0], contenedorPrincipal);
                            decimal discountMaterial = 0;
                            object discountObj = act.GetValorNodoNoPrincipal();
                            if (discountObj is decimal)
                                discountMaterial = (decimal)discountObj;
                            else
                                discountMaterial = decimal.Parse(act.GetValorNodoNoPrincipal().ToString());

                            // Reads SumaPreciosLineasConDtoIvaInc by name through ExploradorClase,
                            // from the invoice stored under "Invoice". A null result becomes "",
                            // which decimal.Parse rejects, and the outer catch then rewraps that
                            // error.
                            decimal invSumDiscounted = decimal.Parse(ExploradorClase.InvokeProperty(contenedorPrincipal.getProperty(FACTURA_ACCES_NAME_EN) as IInvoice, "SumaPreciosLineasConDtoIvaInc")?.ToString() ?? "");

                            decimal percentGiven = 0;
                            // Checking for a positive total first keeps the division from ever
                            // using zero.
                            if (invSumDiscounted > 0)
                                percentGiven = Math.Round(invSumDiscounted <= discountMaterial
                                                          ? 100
                                                          : discountMaterial * 100 / invSumDiscounted,
                                                          2);
                            retorno.Add(new PromoAction(PromoActionsEnum.InvoiceDiscount, percentGiven));
                            break;
                        }

                    // Discounts the first line, in list order, that matches the condition in
                    // parameter 1 and has no promotion yet. The discount in parameter 0 is
                    // evaluated with that line bound, so it can depend on the line.
                    case "APLICARDESCUENTOARTICULO":
                    case "APPLYITEMDISCOUNT":
                        {
                            if (parametros.Count != 2)
                            {
                                throw new ArgumentException("Se esperaban 2 parámetros en la función APPLYITEMDISCOUNT recibidos: " + parametros.Count);
                            }

                            decimal discount = 0;
                            NodoArbol articleCondition = parametros[1];
                            // Passing true skips lines that already carry a promotion.
                            ArticleCadaApplication articleThatApplies = GetArticleThatAplly(articleCondition, articleList, contenedorPrincipal, true);

                            // With no matching line, no discount is evaluated, and the action
                            // below is still emitted with a discount of 0 and no line ID.
                            if (articleThatApplies != null)
                            {
                                //con el artículo que aplica
                                ContenedorObjetos contenedorForAction = contenedorPrincipal.CreateNewContext();
                                contenedorForAction.setProperty("Line", articleThatApplies.Article);
                                contenedorForAction.setProperty("Linea", articleThatApplies.Article);
                                NodoArbolExcecutor act = new NodoArbolExcecutor(parametros[0], contenedorForAction);
                                object discountObj = act.GetValorNodoNoPrincipal();
                                if (discountObj is decimal)
                                    discount = (decimal)discountObj;
                                else
                                    discount = decimal.Parse(act.GetValorNodoNoPrincipal().ToString());
                                articleThatApplies.MarkPromoApplied();
                            }
                            // The line ID is taken only when a line was found.
                            retorno.Add(new PromoAction(PromoActionsEnum.ArticleDiscount, discount, articleThatApplies == null ? null : articleThatApplies.Article.InvoiceArticleID, true));
                            break;
                        }
                    // Same as the single-line discount, but applied to the lowest ItemUnitPrice
                    // among the unpromoted matching lines. Ties go to the earliest line, because
                    // OrderBy keeps the original order for equal keys.
                    case "APLICARDESCUENTOARTICULOMASBARATO":
                    case "APPLYCHEAPESTITEMDISCOUNT":
                        if (parametros.Count != 2)
                        {
                            throw new ArgumentException("Se esperaban 2 parámetros en la función APPLYCHEAPESTITEMDISCOUNT recibidos: " + parametros.Count);
                        }
                        else
                        {
                            decimal discount = 0;
                            NodoArbol articleCondition = parametros[1];
                            // No mark to ignore is passed, so only the applied-promotion flag
                            // filters the lines.
                            List<ArticleCadaApplication> articlesThatApplies = GetAllArticleThatAplly(articleCondition, articleList, contenedorPrincipal, null, true);
                            ArticleCadaApplication article = null;

                            if (articlesThatApplies.Any())
                            {
                                //busco el mas barato
                                article = articlesThatApplies.OrderBy(x => x.Article.ItemUnitPrice).FirstOrDefault();
                                if (article != null)
                                {
                                    //con el artículo mas barato
                                    ContenedorObjetos contenedorForAction = contenedorPrincipal.CreateNewContext();
                                    contenedorForAction.setProperty("Line", article.Article);
                                    contenedorForAction.setProperty("Linea", article.Article);
                                    NodoArbolExcecutor act = new NodoArbolExcecutor(parametros[0], contenedorForAction);
                                    object discountObj = act.GetValorNodoNoPrincipal();
                                    if (discountObj is decimal)
                                        discount = (decimal)discountObj;
                                    else
                                        discount = decimal.Parse(act.GetValorNodoNoPrincipal().ToString());
                                    article.MarkPromoApplied();
                                }
                            }
                            retorno.Add(new PromoAction(PromoActionsEnum.ArticleDiscount, discount, article == null ? null : article.Article.InvoiceArticleID, true));
                        }
                        break;

                    // Eight names share this branch. The four cheapest-item names narrow the
                    // matching lines to the single lowest-priced one, and the rest act on all
                    // unpromoted matching lines. Parameter 0 is evaluated per line with that line
                    // bound.
                    case "SETEARPRECIOTODOSARTICULOS":
                    case "SETALLITEMPRICE":
                    case "SETCHEAPESTITEMPRICE":
                    case "SETEARPRECIOARTICULOMASBARATO":
                    case "UPDATEALLITEMPRICE":
                    case "MODIFICARPRECIOTODOSARTICULOS":
                    case "UPDATECHEAPESTITEMPRICE":
                    case "MODIFICARPRECIOARTICULOMASBARATO":
                        {
                            if (parametros.Count != 2)
                            {
                                throw new ArgumentException("Se esperaban 2 parámetros en la función SETCHEAPESTITEMPRICE recibidos: " + parametros.Count);
                            }
                            // The cheapest-item names are the only ones that set this flag; every
                            // other name here keeps all matching lines.
                            bool isCheapest = functionName == "SETCHEAPESTITEMPRICE" || functionName == "SETEARPRECIOARTICULOMASBARATO"
                                              || functionName == "UPDATECHEAPESTITEMPRICE" || functionName == "MODIFICARPRECIOARTICULOMASBARATO";
                            NodoArbol nodoIf = parametros[1];
                            List<ArticleCadaApplication> cacheList = GetAllArticleThatAplly(nodoIf, articleList, contenedorPrincipal, null, true);
                            // The lowest-priced line replaces the whole list, so at most one line
                            // is processed below.
                            if (isCheapest && cacheList.Count >= 1)
                            {
                                ArticleCadaApplication c = cacheList.OrderBy(x => x.Article.ItemUnitPrice).FirstOrDefault();
                                cacheList.Clear();
                                if (c != null)
                                    cacheList.Add(c);
                            }
                            if (cacheList.Count != 0)
                            {
                                cacheList.ForEach(x =>
                                {
                                    ContenedorObjetos contenedorParaDescuento = contenedorPrincipal.CreateNewContext();
                                    contenedorParaDescuento.setProperty("Line", x.Article);
                                    contenedorParaDescuento.setProperty("Linea", x.Article);
                                    NodoArbolExcecutor act = new NodoArbolExcecutor(parametros[0], contenedorParaDescuento);
                                    decimal discount = 0;
                                    object discountObj = act.GetValorNodoNoPrincipal();
                                    if (discountObj is decimal)
                                        discount = (decimal)discountObj;
                                    else
                                        discount = decimal.Parse(act.GetValorNodoNoPrincipal().ToString());
                                    x.MarkPromoApplied();
                                    // Every name that begins with "SET", including the Spanish
                                    // "SETEAR..." ones, treats the value as a target unit price
                                    // and turns it into a percentage discount. The "UPDATE" and
                                    // "MODIFICAR" names emit the value as an ArticlePrice instead.
                                    if (functionName.StartsWith("SET"))
                                    {
                                        // A unit price of 80 with a target of 60 gives
                                        // 100*(1-60/80) = 25. When the target is at or above the
                                        // unit price, no action is added for that line, yet the
                                        // line stays marked as promoted.
                                        if (x.Article.ItemUnitPrice > discount)
                                            retorno.Add(new PromoAction(PromoActionsEnum.ArticleDiscount, 100 * (1m - discount / x.Article.ItemUnitPrice), x.Article.InvoiceArticleID, true));
                                    }
                                    else
                                        retorno.Add(new PromoAction(PromoActionsEnum.ArticlePrice, discount, x.Article.InvoiceArticleID, true));
                                }
                                );
                            }
                            else
                            //no lo encontró ninguna línea que aplique
                            {
                                // One zero-value placeholder action with no line ID marks that
                                // nothing matched. When lines matched but every target was at or
                                // above its price, the list gets no entry from this branch at all.
                                retorno.Add(new PromoAction(PromoActionsEnum.ArticleDiscount, 0, null, true));
                            }
                        }
                        break;

                    // Gives each unpromoted matching line its own discount, with the expression
                    // evaluated per line.
                    case "APLICARDESCUENTOTODOSARTICULOS":
                    case "APPLYALLITEMDISCOUNT":
                        if (parametros.Count != 2)
                        {
                            throw new ArgumentException("Se esperaban 2 parámetros en la función APPLYALLITEMDISCOUNT recibidos: " + parametros.Count);
                        }
                        else
                        {
                            NodoArbol nodoIf = parametros[1];
                            // Passing true excludes lines that an earlier pass or action already
                            // promoted.
                            List<ArticleCadaApplication> cacheList = GetAllArticleThatAplly(nodoIf, articleList, contenedorPrincipal, null, true);
                            if (cacheList.Count != 0)
                            {
                                cacheList.ForEach(x =>
                                {
                                    ContenedorObjetos contenedorParaDescuento = contenedorPrincipal.CreateNewContext();
                                    contenedorParaDescuento.setProperty("Line", x.Article);
                                    contenedorParaDescuento.setProperty("Linea", x.Article);
                                    NodoArbolExcecutor act = new NodoArbolExcecutor(parametros[0], contenedorParaDescuento);
                                    decimal discount = 0;
                                    object discountObj = act.GetValorNodoNoPrincipal();
                                    if (discountObj is decimal)
                                        discount = (decimal)discountObj;
                                    else
                                        discount = decimal.Parse(act.GetValorNodoNoPrincipal().ToString());
                                    x.MarkPromoApplied();
                                    retorno.Add(new PromoAction(PromoActionsEnum.ArticleDiscount, discount, x.Article.InvoiceArticleID, true));
                                }
                                );
                            }
                            else
                            //no lo encontró ninguna línea que aplique
                            {
                                retorno.Add(new PromoAction(PromoActionsEnum.ArticleDiscount, 0, null, true));
                            }
                        }
                        break;

                    // Unlike the other per-line actions, this one takes no condition parameter.
                    // The lines come only from the for-each selection.
                    case "APLICARDESCUENTOARTICULOSSELECCIONADOS":
                    case "APPLYSELECTEDITEMSDISCOUNT":
                        {
                            if (parametros.Count != 1)
                            {
                                throw new ArgumentException("Se esperaba 1 parámetros en la función APPLYSELECTEDITEMSDISCOUNT recibidos: " + parametros.Count);
                            }

                            // Only articles that a for-each pass marked as selected, and that no
                            // earlier pass already promoted, are used. Without a for-each clause,
                            // none are marked and only the zero action is produced.
                            List<ArticleCadaApplication> cacheList = articleList.Where(x => x.SelectedForEachSame && !x.PromoAppliedMark).ToList();
                            if (cacheList.Count != 0)
                            {
                                // Each selected line gets its own context, so the discount
                                // expression can read that line's fields.
                                cacheList.ForEach(x =>
                                {
                                    ContenedorObjetos contenedorParaDescuento = contenedorPrincipal.CreateNewContext();
                                    contenedorParaDescuento.setProperty("Line", x.Article);
                                    contenedorParaDescuento.setProperty("Linea", x.Article);
                                    NodoArbolExcecutor act = new NodoArbolExcecutor(parametros[0], contenedorParaDescuento);
                                    decimal discount = 0;
                                    object discountObj = act.GetValorNodoNoPrincipal();
                                    if (discountObj is decimal)
                                        discount = (decimal)discountObj;
                                    else
                                        discount = decimal.Parse(act.GetValorNodoNoPrincipal().ToString());
                                    x.MarkPromoApplied();
                                    retorno.Add(new PromoAction(PromoActionsEnum.ArticleDiscount, discount, x.Article.InvoiceArticleID, true));
                                });
                            }
                            else
                            //no lo encontró ninguna línea que aplique
                            {
                                retorno.Add(new PromoAction(PromoActionsEnum.ArticleDiscount, 0, null, true));
                            }
                        }
                        break;

                    // Both names in this case begin with "SET". The value is therefore always
                    // treated as a target price and converted into a percentage discount, and
                    // lines priced at or below the target get no action.
                    case "SETEARPRECIOSARTICULOSSELECCIONADOS":
                    case "SETSELECTEDITEMSPRICE":
                        {
                            if (parametros.Count != 1)
                            {
                                throw new ArgumentException("Se esperaba 1 parámetros en la función SETSELECTEDITEMSPRICE recibidos: " + parametros.Count);
                            }

                            // Uses the same selection rule as the selected-items discount: lines
                            // chosen by a for-each pass that carry no promotion yet.
                            List<ArticleCadaApplication> cacheList = articleList.Where(x => x.SelectedForEachSame && !x.PromoAppliedMark).ToList();
                            if (cacheList.Count != 0)
                            {
                                cacheList.ForEach(x =>
                                {
                                    ContenedorObjetos contenedorParaDescuento = contenedorPrincipal.CreateNewContext();
                                    contenedorParaDescuento.setProperty("Line", x.Article);
                                    contenedorParaDescuento.setProperty("Linea", x.Article);
                                    NodoArbolExcecutor act = new NodoArbolExcecutor(parametros[0], contenedorParaDescuento);
                                    object discountObj = act.GetValorNodoNoPrincipal();
                                    decimal precio = 0;

                                    if (discountObj is decimal)
                                        precio = (decimal)discountObj;
                                    else
                                        precio = decimal.Parse(act.GetValorNodoNoPrincipal().ToString());
                                    // Marking happens before the price comparison, so a line whose
                                    // target is not below its price is still consumed.
                                    x.MarkPromoApplied();
                                    //precio es el precio al final.
                                    if (functionName.StartsWith("SET"))
                                    {
                                        if (x.Article.ItemUnitPrice > precio)
                                            retorno.Add(new PromoAction(PromoActionsEnum.ArticleDiscount, 100 * (1m - precio / x.Article.ItemUnitPrice), x.Article.InvoiceArticleID, true));
                                    }
                                    else
                                        retorno.Add(new PromoAction(PromoActionsEnum.ArticlePrice, precio, x.Article.InvoiceArticleID, true));
                                });
                            }
                            else
                            //no lo encontró ninguna línea que aplique
                            {
                                retorno.Add(new PromoAction(PromoActionsEnum.ArticleDiscount, 0, null, true));
                            }
                        }
                        break;

                    // Any other name fails here, and the catch below rewraps the failure.
                    default:
                        throw new Exception($"Función {functionName} no definida");
                }
            }
            catch (Exception e)
            {
                // Only the message text of the original exception is kept in the new exception.
                throw new Exception("Error en la llamada a función, compruebe la cantidad y tipo de parámetros.\n" + e.Message);
            }

            return retorno;
        }

        /// <summary>
        /// For-each action builder. It tries the OR alternatives in order and stops at the first
        /// one that produced any action. Each pass of an alternative computes a cap from the
        /// amount-based nodes and consumes lines for the count-based nodes. When every node is
        /// satisfied and the cap allows it, the pass selects those lines and runs the single-pass
        /// builder once. Passes repeat until some node can no longer be satisfied.
        /// </summary>
        private List<PromoAction> CreateActionList(NodoArbol action, List<ArticleCadaApplication> articleList, ContenedorObjetos contenedorPrincipal, List<List<NodoArbol>> listasCADA_OR)
        {
            List<PromoAction> actions = new List<PromoAction>();
            foreach (var lista in listasCADA_OR)
            {
                // A later alternative is tried only when every earlier alternative produced
                // nothing.
                if (actions.Count > 0)
                    break;

                int maximaAplicaciones = 0;
                // A new GUID per alternative tags the lines consumed within it, so lines counted
                // in one alternative's passes are not counted again there, while other
                // alternatives start clean.
                string mark = Guid.NewGuid().ToString();
                bool aplica = true;
                List<ArticleCadaApplication> listaMarcada = new List<ArticleCadaApplication>();
                int cantidadAplicaciones = 0;
                // Each iteration is one attempted application of this alternative.
                while (aplica)
                {
                    // Amount-based nodes are evaluated again on every pass and give the most
                    // applications allowed.
                    foreach (var cond in lista.Where(x => x.TipoNodo == TiposNodo.CadaSumaImporte))
                    {
                        if (aplica)
                        {
                            // The left child is the amount needed per application, and the right
                            // child is the line condition.
                            NodoArbolExcecutor cantVecesDesdeArriba = new NodoArbolExcecutor(cond.getHijoIzq(), contenedorPrincipal);
                            decimal incremento = 0;
                            object retorObj = cantVecesDesdeArriba.GetValorNodoNoPrincipal();
                            if (retorObj is decimal)
                            {
                                incremento = (decimal)retorObj;
                            }
                            else
                            {
                                incremento = decimal.Parse(cantVecesDesdeArriba.GetValorNodoNoPrincipal().ToString());
                            }

                            // Sums unit prices, not quantity times price, over all matching lines,
                            // whether or not they are marked or already promoted.
                            decimal sumaUnitario = GetAllArticleThatAplly(cond.getHijoDer(), articleList, contenedorPrincipal, null, false)
                                                  .Select(art => art.Article.ItemUnitPrice)
                                                  .Sum();
                            // The quotient is truncated: matching prices totalling 350 with an
                            // amount of 100 give 3.5, which becomes 3 applications.
                            int pago = 0;
                            if (sumaUnitario > 0)
                                pago = (int)(sumaUnitario / incremento);
                            // With several amount nodes, the smallest positive count becomes the
                            // cap, and any node that gives zero ends the alternative.
                            if (pago > 0)
                            {
                                if (maximaAplicaciones == 0 || pago < maximaAplicaciones)
                                    maximaAplicaciones = pago;
                            }
                            else
                            {
                                maximaAplicaciones = 0;
                                aplica = false;
                            }
                        }
                    }
                    // The remaining nodes are count-based (Cada and CadaMismo) and consume lines
                    // on each pass.
                    List<NodoArbol> listaCADACONJ = lista.Where(x => x.TipoNodo != TiposNodo.CadaSumaImporte).ToList();
                    if (listaCADACONJ.Any())
                    {
                        foreach (var item in listaCADACONJ)
                        {
                            int cadaCant;
                            if (aplica)
                            {
                                // The left child gives the number of lines per application. It is
                                // parsed as an int from its string form, so a value such as "2.5"
                                // throws here.
                                NodoArbolExcecutor cantArriba = new NodoArbolExcecutor(item.getHijoIzq(), contenedorPrincipal);
                                cadaCant = int.Parse(cantArriba.GetValorNodoNoPrincipal().ToString());
                                List<ArticleCadaApplication> artsThatApply = new List<ArticleCadaApplication>();
                                // Lines already tagged with this alternative's mark are excluded,
                                // so each pass sees only lines that earlier passes did not
                                // consume. The applied-promotion flag is not checked here.
                                List<ArticleCadaApplication> allArtThatAply = GetAllArticleThatAplly(item.getHijoDer(), articleList, contenedorPrincipal, mark, false);
                                // CadaMismo needs that many lines of one ArticleCode and takes the
                                // first code group that is large enough. With 2 needed and codes
                                // A×1 and B×3, group B is used. Cada accepts any matching lines.
                                if (item.TipoNodo == TiposNodo.CadaMismo)
                                {
                                    var f = allArtThatAply
                                                      .GroupBy(x => x.Article.ArticleCode).ToList()
                                                      .Where(x => x.Count() >= cadaCant).FirstOrDefault();
                                    if (f != null)
                                        artsThatApply = f.ToList();
                                }
                                else if (item.TipoNodo == TiposNodo.Cada)
                                {
                                    artsThatApply = allArtThatAply;
                                }
                                int i = 0;
                                // Takes up to cadaCant lines. When fewer are available, the loop
                                // ends short and the check below stops the alternative.
                                for (; i < artsThatApply.Count && i < cadaCant; i++)
                                {
                                    var art = artsThatApply.Where(x => !x.PromoUtilizationMark.Contains(mark)).FirstOrDefault();
                                    if (art == null)
                                    {
                                        aplica = false;
                                        throw new NotImplementedException("Solo quiero ver cuando llega acá. Tomás");
                                    }
                                    // Tagging consumes the line for later passes. Lines tagged in
                                    // a pass that then fails stay tagged.
                                    art.PromoUtilizationMark.Add(mark);
                                    listaMarcada.Add(art);
                                }
                                // A shortfall on any count-based node stops further passes of this
                                // alternative.
                                if (i != cadaCant)
                                {
                                    aplica = false;
                                }
                            }
                        }

                        // The counter rises only when the action runs. Once the cap is reached,
                        // passes keep consuming lines without running anything, until the lines
                        // run out.
                        if (aplica)
                        {
                            // A cap of zero means no amount-based node limited this alternative.
                            if (maximaAplicaciones == 0 || cantidadAplicaciones < maximaAplicaciones)
                            {
                                cantidadAplicaciones += 1;
                                // Selection is cumulative across passes. The selected-items
                                // actions in the recursive call skip lines that an earlier pass
                                // already promoted, so only this group is handled.
                                listaMarcada.ForEach(x => { x.MarkAsSelectedForEachSame(); });
                                // The same wrapper list is passed on, so promotion and selection
                                // marks persist across passes. Each run only adds lines that no
                                // earlier run promoted.
                                actions.AddRange(CreateActionList(action, articleList, contenedorPrincipal));
                                listaMarcada.Clear();
                            }
                        }
                        else
                        {
                            // Dropping the pass's list leaves its lines tagged but not selected.
                            listaMarcada.Clear();
                        }
                    }
                    else
                    {
                        // acá hay puras cond cadaycaduno en la lista
                        for (int i = 0; i < maximaAplicaciones; i++)
                        {
                            // With only amount-based nodes, the action runs once per allowed
                            // application. A cap of 3 means three runs, and an empty alternative
                            // has a cap of 0 and so no runs. Repeated invoice discounts collapse
                            // later to the smallest one.
                            actions.AddRange(CreateActionList(action, articleList, contenedorPrincipal));
                        }
                        //hay que salir del While
                        aplica = false;
                    }
                }
            }
            return actions;
        }

        /// <summary>
        /// Returns the first matching line in list order, or null when none match.
        /// </summary>
        private ArticleCadaApplication GetArticleThatAplly(NodoArbol articleCondition, List<ArticleCadaApplication> articleList, ContenedorObjetos contenedorPrincipal, bool ignoreIfPromoApplied)
        {
            List<ArticleCadaApplication> listaLocal = GetAllArticleThatAplly(articleCondition, articleList, contenedorPrincipal, null, ignoreIfPromoApplied);
            if (listaLocal.Count == 0)
            {
                return null;
            }
            return listaLocal[0];
        }

        /// <summary>
        /// Filters the wrappers in their original order. It skips lines carrying markToIgnore when
        /// that mark is not blank, skips promoted lines when ignoreIfPromoApplied is true, and
        /// keeps the lines whose condition evaluates true with the line bound.
        /// </summary>
        private List<ArticleCadaApplication> GetAllArticleThatAplly(NodoArbol articleCondition,
                                                                    List<ArticleCadaApplication> allArticleList,
                                                                    ContenedorObjetos contenedorPrincipal,
                                                                    string markToIgnore,
                                                                    bool ignoreIfPromoApplied)
        {
            List<ArticleCadaApplication> listaLocal = new List<ArticleCadaApplication>();
            foreach (var art in allArticleList)
            {
                // A null or blank mark disables the mark filter, which is how callers outside the
                // for-each loop use it.
                if (string.IsNullOrWhiteSpace(markToIgnore) || (!art.PromoUtilizationMark.Contains(markToIgnore)))
                {
                    // The for-each counting passes false here, so already promoted lines still
                    // count toward quantities and amounts.
                    if (!ignoreIfPromoApplied || !art.PromoAppliedMark)
                    {
                        // Each line gets its own context created from the main one, with the line
                        // exposed under both the English and the Spanish name, so rules written
                        // with either name resolve.
                        ContenedorObjetos contenedorForCondition = contenedorPrincipal.CreateNewContext();

                        contenedorForCondition.setProperty("Line", art.Article);
                        contenedorForCondition.setProperty("Linea", art.Article);

                        NodoArbolExcecutor child = new NodoArbolExcecutor(articleCondition, contenedorForCondition);
                        // The condition decides by itself whether the line is kept, so a condition
                        // that never reads the line keeps either every line or none.
                        if (child.Excecute())
                        {
                            listaLocal.Add(art);
                        }
                    }
                }
            }

            return listaLocal;
        }
    }
}

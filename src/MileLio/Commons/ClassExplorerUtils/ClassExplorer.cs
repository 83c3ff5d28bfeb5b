/*
 * Describes a type's rule-visible members as a tree of CallabeRuleMethod nodes, and reads
 * properties or calls methods by name at run time through reflection. An ExploradorClase is built
 * from a Type or a type name. getPropiedadesBasicas, getPropiedadesComplejas and
 * GetObjectFunctionsForRule then filter its public members by RulePropertyAttribute into plain,
 * complex and function nodes. The static invoke helpers walk a path segment by segment with
 * InvokeProperty and a final InvokeMethod. A null target at any step yields null, and reflection
 * failures are rethrown as RulesParserMainException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Brilania.PromocionesCommons.Attributes;
using Brilania.PromocionesCommons.Exceptions;
using Brilania.PromocionesCommons.Interfaces;

namespace MileLio.Commons.ClassExplorerUtils
{
    /// <summary>
    /// Node of the member tree: a name, an optional description, and child lists for methods and
    /// properties, sortable by Name.
    /// </summary>
    [Serializable]
    public class CallabeRuleMethod : IComparable
    {
        /// <summary>
        /// Both child lists start empty, so callers can add to them without null checks.
        /// </summary>
        public CallabeRuleMethod(string prop, string desc)
        {
            Properties = new List<CallabeRuleMethod>();
            Methods = new List<CallabeRuleMethod>();
            this.Description = desc;
            this.Name = prop;

        }

        /// <summary>
        /// Description is left null here, so getToolTip returns null for nodes built this way.
        /// </summary>
        public CallabeRuleMethod(string prop)
        {
            Properties = new List<CallabeRuleMethod>();
            Methods = new List<CallabeRuleMethod>();
            Name = prop;
        }

        public string Name { get; set; }
        public string Description { get; set; }

        public List<CallabeRuleMethod> Methods { get; set; }

        public List<CallabeRuleMethod> Properties { get; set; }


        public override string ToString()
        {
            return Name;
        }

        public virtual string getToolTip()
        {
            return Description;
        }

        public virtual string getNameToShow()
        {
            return ToString();
        }

        /// <summary>
        /// A non-node argument sorts this node after it (returns 1). A null Name always sorts
        /// first. Otherwise string comparison applies, where any name sorts after a null name.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is CallabeRuleMethod))
            {
                return 1;
            }
            //Forzar ctegorias primero
            if (Name == null) return -1; // Category vacio

            return Name.CompareTo(((CallabeRuleMethod)obj).Name);
        }
    }

    /// <summary>
    /// Keeps the Type behind a property, so the property can be expanded further and its
    /// class-level attribute read by InjectPropertiesToNode.
    /// </summary>
    public class ComplexObjectProperty : CallabeRuleMethod
    {
        private Type clazz;

        public ComplexObjectProperty(string prop, Type c)
            : base(prop)
        {
            this.clazz = c;
        }

        public ComplexObjectProperty(string prop, Type c, string desc)
            : base(prop, desc)
        {
            this.clazz = c;
        }
        public Type getClase()
        {
            return clazz;
        }

    }

    /**
     * Clase que provee utilidades para explorar una clase.
     */
    public class ExploradorClase
    {
        private Type clase;

        /// <summary>
        /// Returns the first RulePropertyAttribute declared directly on the member, not inherited,
        /// or null. A Type is a MemberInfo, so this also reads class-level attributes.
        /// </summary>
        public static RulePropertyAttribute GetRulePropertyAttribute(MemberInfo m)
        {
            object[] attr = m.GetCustomAttributes(typeof(RulePropertyAttribute), false);
            if (attr.Length > 0)
                return (RulePropertyAttribute)attr[0];
            return null;
        }

        /// <summary>
        /// Parameter overload, used for a method's return parameter in GetObjectFunctionsForRule.
        /// </summary>
        public static RulePropertyAttribute GetRulePropertyAttribute(ParameterInfo param)
        {
            object[] attr = param.GetCustomAttributes(typeof(RulePropertyAttribute), false);
            if (attr.Length > 0)
                return (RulePropertyAttribute)attr[0];
            return null;
        }

        /// <summary>
        /// Copies the description from the node's class attribute only when there is a type, an
        /// attribute, and Ignore is false. Otherwise the node's description is left unchanged.
        /// </summary>
        public static void InjectPropertiesToNode(ComplexObjectProperty complexProp)
        {
            RulePropertyAttribute rpa = complexProp.getClase() == null ? null : GetRulePropertyAttribute(complexProp.getClase());

            if (rpa != null && !rpa.Ignore)
            {
                complexProp.Description = rpa.Description;
            }
        }

        /// <summary>
        /// Formats argument types for error messages, e.g. {String, Int32} gives "[String,Int32]",
        /// and null or empty gives "[]".
        /// </summary>
        private static String PrintArray(Type[] methodParams)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            bool first = true;
            if (methodParams != null)
            {
                foreach (Type t in methodParams)
                {
                    if (!first)
                    {
                        sb.Append(",");
                    }
                    sb.Append(t.Name);
                    first = false;
                }
            }
            sb.Append("]");
            return sb.ToString();
        }
        
        /// <summary>
        /// Looks up a public instance or static method by name, ignoring case, whose signature
        /// matches the runtime types of the arguments. A null target returns null without a lookup.
        /// </summary>
        public static object InvokeMethod(object o, String methodName, object[] parameters)
        {
            if (o == null)
            {
                return null;
            }
            try
            {
                MethodInfo method = null;
                // A null argument is typed as object here, so an exact-type lookup can miss
                // methods whose parameter is a more specific reference type. The fallback below
                // covers that.
                Type[] paramsType = prepararParametros(parameters, false);
                try
                {

                    method = o.GetType().GetMethod(
                        methodName,
                        BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase,
                        null,
                        paramsType,
                        null);

                    if (method == null)
                    {
                        // The name-only lookup returns the method when the name is not overloaded.
                        // With overloads it throws AmbiguousMatchException, which the catch below
                        // handles.
                        if (parameters.Any(x => x == null))
                        {
                            // Este código se agregó porque el método GetMethod arroja excepción de tipo System.Reflection.AmbiguousMatchException
                            // cuando es invocado con el método del mismo nombre y todos sus parametros son nulls.
                            method = o.GetType().GetMethod(methodName);
                        }
                    }
                }
                catch (AmbiguousMatchException)
                {
                    // Retries with the plain GetMethod(name, types) overload, which matches public
                    // members by exact name case. A second ambiguity leaves method null, so the
                    // not-found error follows.
                    paramsType = prepararParametros(parameters, true);
                    try
                    {
                        method = o.GetType().GetMethod(methodName, paramsType);
                    }
                    catch (AmbiguousMatchException)
                    {
                    }
                }

                // Example message: "Method Sum with params = [Int32,Object] not found in Invoice".
                if (method == null)
                {
                    throw new RulesParserMainException("Method " + methodName
                            + " with params = " + PrintArray(paramsType) + " not found in " + o.GetType().Name);
                }
                object[] args = parameters;
                // An ArgumentException from Invoke, such as an argument that does not fit the
                // parameter type, becomes the parameter-type RulesParserMainException in the outer
                // catch.
                return method.Invoke(o, args);

            }
            catch (ArgumentException)
            {
                throw new RulesParserMainException("Error en el tipo de parámetros.");
            }

        }

        /// <summary>
        /// Maps each argument to its runtime type and each null to object. A null array gives an
        /// empty array, so a parameterless method is looked up.
        /// </summary>
        private static Type[] prepararParametros(object[] parameters,
            bool sustituirPorInterfacesPOS)
        {
            if (parameters == null)
            {
                return new Type[0];
            }
            Type[] result = new Type[parameters.Length];
            for (int i = 0; i < result.Length; i++)
            {
                object o = parameters[i];
                result[i] = (o == null) ? typeof(Object) : o.GetType();
                if (o != null)
                {
                    if (o.GetType().IsAssignableFrom(typeof(decimal)))
                    {
                        result[i] = typeof(decimal);

                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Every segment but the last is read as a property, and the last is called as a method
        /// with parameters. With ignoreFirstProperty, segment 0 is skipped, so a one-segment path
        /// then returns obj unchanged.
        /// </summary>
        public static object invokeFullPathMethod(Object obj, String fullPathMethod, object[] parameters, Boolean ignoreFirstProperty)
        {
            String[] path = fullPathMethod.Split(new string[] { "\\." }, StringSplitOptions.None);
            object o = obj;

            for (int i = ignoreFirstProperty ? 1 : 0; i < path.Length; i++)
            {
                if (i == (path.Length - 1))
                {
                    o = InvokeMethod(o, path[i], parameters);
                }
                else
                {
                    // Once a property yields null, the later calls all return null, so the whole
                    // call returns null instead of throwing.
                    o = InvokeProperty(o, path[i]);

                }
            }
            return o;
        }

        /// <summary>
        /// Same walk as invokeFullPathMethod, but every remaining segment is read as a property.
        /// </summary>
        public static object invokeFullPathPropertiesToObject(String fullPathProperty, object objeto, Boolean ignoreFirstProperty)
        {
            String[] path = fullPathProperty.Split(new string[] { "\\." }, StringSplitOptions.None);
            object o = objeto;

            for (int i = ignoreFirstProperty ? 1 : 0; i < path.Length; i++)
            {
                o = InvokeProperty(o, path[i]);

            }

            return o;
        }

        /// <summary>
        /// Reads a value by name. The Properties dictionary of an IRuleBusinessObject is tried
        /// first, then a public CLR property with the exact name. Enum values come back as their
        /// name string.
        /// </summary>
        public static object InvokeProperty(object o, String propertyMethod)
        {
            if (o == null)
            {
                return null;
            }
            try
            {
                object val = null;
                bool InstanciaDeIRuleOblect = (o is IRuleBusinessObject);
                if (InstanciaDeIRuleOblect)
                {
                    Dictionary<String, object> props = ((IRuleBusinessObject)o).Properties;
                    // A null Properties dictionary or a missing key falls through to reflection,
                    // and so does a key whose stored value is null.
                    if (props != null && props.ContainsKey(propertyMethod))
                    {
                        val = (((IRuleBusinessObject)o).Properties)[propertyMethod];
                    }
                }

                if (val == null)
                {
                    PropertyInfo getterMethodd = null;
                    getterMethodd = o.GetType().GetProperty(propertyMethod);

                    if (getterMethodd != null)
                    {
                        val = getterMethodd.GetValue(o, null);
                    }
                    else
                    {
                        // A name a business object cannot resolve yields null, while any other
                        // object throws MethodNotFoundException.
                        if (!InstanciaDeIRuleOblect)
                        {
                            throw new MethodNotFoundException(propertyMethod, o);
                        }
                        else
                        {
                            return null;
                        }
                    }
                }

                // Enums are turned into their name, e.g. a value Active becomes "Active", so rules
                // compare them as strings.
                if (val is Enum)
                {
                    val = val == null ? "" : val.ToString();
                }
                return val;
            }
            catch (AmbiguousMatchException)
            {
                throw new RulesParserMainException("AmbiguousMatchException --> Acceso: " + propertyMethod + " padre: " + o.ToString());
            }
            catch (ArgumentException)
            {
                throw new System.Exception("No debería llegar aca porque nunca se pasa parámetros.");
            }
            catch (MethodAccessException)
            {
                throw new RulesParserMainException("MethodAccessException: " + propertyMethod);
            }
            catch (TargetException e)
            {
                throw new RulesParserMainException("TargetException: " + e.Message);
            }
        }

        public ExploradorClase(Type c)
        {
            clase = c;
        }

        /// <summary>
        /// Type.GetType needs a name it can resolve, assembly-qualified unless the type is in the
        /// calling assembly or mscorlib; otherwise clase is null.
        /// </summary>
        public ExploradorClase(String className)
        {
            clase = Type.GetType(className);
        }

        /// <summary>
        /// Lists primitive, DateTime and nullable-of-those properties, skips those marked Ignore,
        /// and uses the attribute description or "" when there is no attribute.
        /// </summary>
        public List<CallabeRuleMethod> getPropiedadesBasicas()
        {
            List<CallabeRuleMethod> retval = new List<CallabeRuleMethod>();
            foreach (PropertyInfo prop in clase.GetProperties())
            {
                if (EsPropiedadBasica(prop))
                {
                    RulePropertyAttribute attr = GetRulePropertyAttribute(prop);
                    if (attr != null && attr.Ignore) continue;

                    CallabeRuleMethod cmro = new CallabeRuleMethod(prop.Name, GetProperyDescription(attr));

                    retval.Add(cmro);
                }
            }
            return retval;
        }

        /// <summary>
        /// Complex properties are non-basic ones not marked Ignore whose property type itself
        /// carries a RulePropertyAttribute that is not ignored.
        /// </summary>
        public List<ComplexObjectProperty> getPropiedadesComplejas()
        {
            List<ComplexObjectProperty> retval = new List<ComplexObjectProperty>();
            foreach (PropertyInfo prop in clase.GetProperties())
            {
                if (EsPropiedadCompleja(prop))
                {

                    retval.Add(new ComplexObjectProperty(prop.Name, prop.PropertyType, GetProperyDescription(prop)));
                }
            }
            return retval;
        }

        /// <summary>
        /// Lists public methods that carry the rule attribute. The return type is stored as a
        /// ComplexObjectProperty when the return value carries a non-ignored RulePropertyAttribute,
        /// and as the raw Type otherwise.
        /// </summary>
        public List<ObjectFunctionForRule> GetObjectFunctionsForRule()
        {
            List<ObjectFunctionForRule> retval = new List<ObjectFunctionForRule>();
            foreach (MethodInfo met in clase.GetMethods())
            {
                RuleFunctionAttribute attr = (RuleFunctionAttribute)GetRulePropertyAttribute(met);
                if (attr != null)
                {
                    ObjectFunctionForRule function = new ObjectFunctionForRule(met.Name, attr.Description);
                    RulePropertyAttribute rulepropertyAttr = GetRulePropertyAttribute(met.ReturnParameter);
                    if (rulepropertyAttr != null && !rulepropertyAttr.Ignore)
                    {
                        function.setReturnType(new ComplexObjectProperty(null, met.ReturnParameter.ParameterType));
                    }
                    // Still null only when the branch above did not run, so exactly one of the two
                    // return-type forms is stored.
                    if (function.getReturnType() == null)
                    {
                        function.setReturnType(met.ReturnParameter.ParameterType);
                    }
                    function.setParamsTypes(met.GetParameters());
                    function.setParamsDesription(attr.ParamsDesc);

                    retval.Add(function);
                }
            }
            return retval;
        }

        /// <summary>
        /// Unwraps Nullable first, so int? counts as basic through int. decimal is not IsPrimitive
        /// and is not in the DateTime list, so decimal and decimal? count as not basic.
        /// </summary>
        private bool EsPropiedadBasica(PropertyInfo prop)
        {
            Type type = prop.PropertyType;
            Type[] tiposNoPrimitivosBasicos = {
                typeof (DateTime),
            };

            if (type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                type = Nullable.GetUnderlyingType(type);
            }

            if (type.IsPrimitive)
            {
                return true;
            }

            foreach (Type noPrimitivoBasico in tiposNoPrimitivosBasicos)
            {
                if (type == noPrimitivoBasico)
                {
                    return true;
                }
            }

            return false; // String -> no es primitivo !
        }

        /// <summary>
        /// Basic properties are never complex, even when their type carries the attribute.
        /// </summary>
        private bool EsPropiedadCompleja(PropertyInfo prop)
        {
            if (EsPropiedadBasica(prop))
            {
                return false;
            }
            RulePropertyAttribute attr = GetRulePropertyAttribute(prop);
            if (attr != null && attr.Ignore)
            {
                return false;
            }
            RulePropertyAttribute attrTipo = GetRulePropertyAttribute(prop.PropertyType);
            if (attrTipo != null && !attrTipo.Ignore)
            {
                return true;
            }
            return false;
        }

        public String GetClassName()
        {
            return clase.FullName;
        }

        private static String GetProperyDescription(RulePropertyAttribute m)
        {
            if (m == null)
            {
                return "";
            }
            return m.Description;
        }

        private static String GetProperyDescription(PropertyInfo prop)
        {
            return GetProperyDescription(GetRulePropertyAttribute(prop));
        }
    }

    /// <summary>
    /// Node shown under a fixed display name instead of its Name; the rest is inherited from
    /// ComplexObjectProperty.
    /// </summary>
    public class IncorporatedFunctionsParent : ComplexObjectProperty
    {
        public IncorporatedFunctionsParent(string prop, Type c)
            : base(prop, c)
        {
        }

        public IncorporatedFunctionsParent(string prop, Type c, string desc)
            : base(prop, c, desc)
        {
        }

        public override String getNameToShow()
        {
            return "Funciones Incorporadas";
        }
    }

    /// <summary>
    /// Node for a rule-callable method that keeps parameter types, per-parameter descriptions and a
    /// return type.
    /// </summary>
    public class ObjectFunctionForRule : CallabeRuleMethod
    {
        public ObjectFunctionForRule(string prop)
            : base(prop)
        {
        }

        public ObjectFunctionForRule(string prop, string desc)
            : base(prop, desc)
        {
        }

        public ObjectFunctionForRule(string prop, string desc, string[] paramDesc)
            : base(prop, desc)
        {
            this.paramsDesription = paramDesc;
        }

        private string[] paramsDesription = new string[0];
        private Type[] paramsTypes = new Type[0];
        /// <summary>
        /// Holds either a Type or a ComplexObjectProperty, as set by GetObjectFunctionsForRule, so
        /// callers must check which one it is.
        /// </summary>
        private object returnType = null;

        /// <summary>
        /// Renders a signature, e.g. Sum with {Int32, Decimal} gives "Sum(Int32,Decimal)".
        /// </summary>
        public override String ToString()
        {
            StringBuilder cad = new StringBuilder(Name);
            cad.Append("(");
            cad.Append(getParamsTypeStr());
            cad.Append(")");
            return cad.ToString();
        }

        /// <summary>
        /// Joins the descriptions with commas and no spaces, and gives "" when there are none.
        /// </summary>
        public String getParamsDescriptions()
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < paramsDesription.Length; i++)
            {
                result.Append(paramsDesription[i]);
                if (i < paramsDesription.Length - 1)
                {
                    result.Append(",");
                }
            }
            return result.ToString();
        }

        public String getParamsTypeStr()
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < paramsTypes.Length; i++)
            {
                result.Append(paramsTypes[i].Name);
                if (i < paramsTypes.Length - 1)
                {
                    result.Append(",");
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// HTML tooltip with the description and then one line per parameter type. A description is
        /// appended only where one exists at that index, and extra descriptions are not shown.
        /// </summary>
        public override String getToolTip()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<html>");
            sb.Append(Description);
            sb.Append("<br>");
            for (int i = 0; i < paramsTypes.Length; i++)
            {
                sb.Append(paramsTypes[i].Name + (paramsDesription.Length > i ? ": " + paramsDesription[i] : ""));
                sb.Append("<br>");
            }
            sb.Append("</html>");
            return sb.ToString();
        }

        public string[] getParamsDesription()
        {
            return paramsDesription;
        }

        public void setParamsDesription(string[] paramsDesription)
        {
            this.paramsDesription = paramsDesription;
        }

        public Type[] getParamsTypes()
        {
            return paramsTypes;
        }

        public void setParamsTypes(Type[] paramsTypes)
        {
            this.paramsTypes = paramsTypes;
        }

        /// <summary>
        /// Keeps only each parameter's declared type, in declaration order.
        /// </summary>
        public void setParamsTypes(ParameterInfo[] paramsInfoTypes)
        {
            paramsTypes = new Type[paramsInfoTypes.Length];
            for (int i = 0; i < paramsInfoTypes.Length; i++)
            {
                paramsTypes[i] = paramsInfoTypes[i].ParameterType;
            }
        }

    
        public object getReturnType()
        {
            return returnType;
        }

        public void setReturnType(object returnType)
        {
            this.returnType = returnType;
        }
    }

}

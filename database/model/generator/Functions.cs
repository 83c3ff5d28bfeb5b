using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ModelGenerator
{
    class FunctionParam
    {
        public string Name;
        public Type Clr;
        public string Mode = "In";
    }

    class Function
    {
        public string Name;
        public List<FunctionParam> Params = new List<FunctionParam>();
        public Type Result;          // complex result type (*_Result), or null
        public List<string> Callers = new List<string>();

        public XElement CsdlImport() { return null; }
        public XElement CsdlComplexType() { return null; }
        public XElement SsdlFunction() { return null; }
        public XElement MslMapping() { return null; }
    }

    static partial class Program
    {
        static readonly List<Function> Functions = new List<Function>();

        static void BuildFunctions()
        {
        }
    }
}

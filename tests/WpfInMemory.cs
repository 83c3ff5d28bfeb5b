using System;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

// Mono builds the in-memory assembly below while other test classes are being compiled by its JIT;
// run the test classes one after another so that never overlaps.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MileLio.Tests
{
    // WPF does not run under Mono: the few PresentationFramework types the tested code names
    // (IValueConverter of the entities' label converters, MessageBox of PropertiesManager) are given in memory.
    internal static class WpfInMemory
    {
        private static readonly Lazy<Assembly> Wpf = new Lazy<Assembly>(() =>
        {
            var ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework, Version=4.0.0.0"), AssemblyBuilderAccess.Run);
            var mb = ab.DefineDynamicModule("PresentationFramework");
            var tb = mb.DefineType("System.Windows.Data.IValueConverter", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract);
            foreach (var nombre in new[] { "Convert", "ConvertBack" })
                tb.DefineMethod(nombre, MethodAttributes.Public | MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot, typeof(object), new[] { typeof(object), typeof(Type), typeof(object), typeof(CultureInfo) });
            tb.CreateType();
            var resultado = mb.DefineEnum("System.Windows.MessageBoxResult", TypeAttributes.Public, typeof(int)).CreateType();
            var caja = mb.DefineType("System.Windows.MessageBox", TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.Abstract);
            var il = caja.DefineMethod("Show", MethodAttributes.Public | MethodAttributes.Static, resultado, new[] { typeof(string) }).GetILGenerator();
            il.Emit(OpCodes.Ldc_I4_0);
            il.Emit(OpCodes.Ret);
            caja.CreateType();
            return ab;
        });

        private static readonly bool Hooked = Register();

        private static bool Register()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => e.Name.StartsWith("PresentationFramework,") ? Wpf.Value : null;
            return true;
        }

        public static void Hook() { Assert.True(Hooked); }
    }
}

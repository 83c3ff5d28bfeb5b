namespace MileLio.Commons.Utils
{
    public static class NumberExtensions
    {
        /// <summary>El valor, o min si el valor es menor.</summary>
        public static decimal NotLessThan(this decimal value, decimal min)
        {
            return value < min ? min : value;
        }
    }
}

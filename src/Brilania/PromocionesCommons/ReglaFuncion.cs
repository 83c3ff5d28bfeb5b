/*
 * Holds a function or action code, a description, and up to two parameter labels. Labels that are
 * omitted stay null.
 */
namespace Brilania.PromocionesCommons
{
    public class ReglaFuncion
    {
        public string Codigo { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public string Descripcion { get; set; }

        public ReglaFuncion(string codigo, string descripcion, string param1 = null, string param2 = null)
        {
            this.Codigo = codigo;
            this.Param1 = param1;
            this.Param2 = param2;
            this.Descripcion = descripcion;
        }
    }
}

/*
 * Pairs a lot code with a quantity. Equality and hashing look only at the lot text, so two entries
 * for the same lot match whatever their quantities.
 */
namespace MileLio.Entities
{
    public class LoteCantidad
    {
        public string Lote { get; set; }
        public double Cantidad { get; set; }

        public LoteCantidad()
        {
            Lote = "";
            Cantidad = 0;
        }

        public override bool Equals(object obj)
        {
            var c = obj as LoteCantidad;
            // A null lot, or an argument that is not a LoteCantidad, falls back to reference
            // equality. GetHashCode follows the same rule.
            if (c == null || this.Lote == null)
                // handle the base call
                return base.Equals(obj);
            else
                return this.Lote.Equals(c.Lote);
        }

        public override int GetHashCode()
        {        
           if (this.Lote ==  null)
                   return base.GetHashCode();
            else
                return this.Lote.GetHashCode();
        }
    }
}

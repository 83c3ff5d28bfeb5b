/*
 * Generic holder pairing an identifier with a name, both caller-typed.
 */
namespace MileLio.Common.BL
{
    public class IdNombre<TID, TNombre>
    {
        public TID ID { get; set; }

        public TNombre Nombre { get; set; }
    }
}

/*
 * Signals a missing object or entity: one constructor names the missing item and its parent, the
 * other uses a fixed message.
 */
using System;

namespace Brilania.PromocionesCommons.Exceptions
{
    public class ObjectNotFoundException : RulesParserMainException
    {
        public ObjectNotFoundException(string objectNotFound, object parent) : base("No se encontró la definición de: "
           + objectNotFound + " en " + parent.ToString())
        {

        }

        public ObjectNotFoundException(Type EntityType, string info) : base("No se encontró la entidad ")
        {

        }
    }
}

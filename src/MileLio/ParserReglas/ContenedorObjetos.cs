/*
 * Stores named objects and business variables for rule evaluation in two dictionaries keyed by the
 * upper-cased name, so lookups ignore case. CreateNewContext copies both dictionaries into a new
 * container that shares the same value objects.
 */
using System;
using System.Collections.Generic;
using Brilania.PromocionesCommons.Interfaces;

namespace MileLio.ParserReglas
{
    public class ContenedorObjetos
    {
        private Dictionary<string, object> hashObjetos = new Dictionary<string, object>();
        private Dictionary<string, object> hashVariablesNegocio = new Dictionary<string, object>();

        internal ContenedorObjetos()
        {
        }

        /// <summary>
        /// A missing key, or any exception from the lookup, returns null.
        /// </summary>
        public object getProperty(string key)
        {
            try
            {
                return hashObjetos[key.ToUpper()];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the upper-cased name is already present,
        /// e.g. "total" after "Total".
        /// </summary>
        public void setProperty(string prop, object val)
        {
            hashObjetos.Add(prop.ToUpper(), val);
        }

        /// <summary>
        /// A missing key returns null through TryGetValue, but a null key throws on ToUpper.
        /// </summary>
        public object getBusinessVariable(string key)
        {
            object ret = null;
            hashVariablesNegocio.TryGetValue(key.ToUpper(), out ret);
            return ret;
        }

        public void setBusinessVariable(string prop, object val)
        {
            hashVariablesNegocio.Add(prop.ToUpper(), val);

        }
            
        public override string ToString()
        {
            return "Contenedor de Objetos: (" + hashObjetos.Count + "," + hashVariablesNegocio.Count + ")";
        }

        /// <summary>
        /// Entries are copied one by one, so adding to the new context leaves this one unchanged,
        /// though both point to the same objects.
        /// </summary>
        internal ContenedorObjetos CreateNewContext()
        {
            ContenedorObjetos cont = new ContenedorObjetos();
            foreach (KeyValuePair<string, object> entry in hashObjetos)
            {
                cont.hashObjetos.Add(entry.Key, entry.Value);
            }
            foreach (KeyValuePair<string, object> entry in hashVariablesNegocio)
            {
                cont.hashVariablesNegocio.Add(entry.Key, entry.Value);  
            }
            return cont;
        }

        /// <summary>
        /// Registers the invoice under two names. Calling this twice on one container throws on the
        /// duplicate keys.
        /// </summary>
        public void setInvoice(IInvoice invoice)
        {
            setProperty("Factura", invoice);
            setProperty("Invoice", invoice);
        }


    }
}

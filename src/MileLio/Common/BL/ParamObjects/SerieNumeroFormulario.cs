/*
 * Describe documents to reprint. A DocReimprimir holds a document's series and number together
 * with its form entries. Each entry is a SerieNumero with form and copy numbers, and both types
 * format series and number through Entities.Documento.GetSerieYNumero.
 */
using Entities = MileLio.Entities;
using System.Collections.Generic;

namespace MileLio.Common.BL.ParamObjects
{
    public class SerieNumero
    {
        public int NumeroFormulario { get; set; }
        public int NumeroVia { get; set; }
        public string Serie { get; set; }
        public long Numero { get; set; }
        public long? IDFormulario { get; set; }
        public override string ToString()
        {
            return Entities.Documento.GetSerieYNumero(Serie, Numero);
        }
    }

    public class DocReimprimir
    {
        public string Serie { get; set; }
        public long Numero { get; set; }
        public IEnumerable<SerieNumero> Forms { get; set; }
        public override string ToString()
        {
            return Entities.Documento.GetSerieYNumero(Serie, Numero);
        }

        /// <summary>
        /// A flag stored with the document; nothing else in these types reads it.
        /// </summary>
        public bool EsCFE { get; set; }
    }
}

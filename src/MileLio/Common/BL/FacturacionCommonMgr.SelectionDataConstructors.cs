using System.Collections.Generic;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr
    {
        private sealed partial class SelectionDataConstructors
        {
            /// <summary>Currencies and document types by ID, for the names the rows carry only as IDs.</summary>
            private readonly Dictionary<long, Moneda> monedas;
            private readonly Dictionary<long, TipoDocumento> tiposDocumento;

            internal SelectionDataConstructors(Dictionary<long, Moneda> monedas, Dictionary<long, TipoDocumento> tiposDocumento)
            {
                this.monedas = monedas;
                this.tiposDocumento = tiposDocumento;
            }
        }
    }
}

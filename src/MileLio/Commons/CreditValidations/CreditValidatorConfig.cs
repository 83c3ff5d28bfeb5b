using System.Collections.Generic;
using MileLio.Commons.Interfaces;

namespace MileLio.Commons.CreditValidations
{
    /// <summary>
    /// Settings of a card validator: the business, branch and till codes, the voucher printer,
    /// what the cashier may change on the device, and the code mappings.
    /// </summary>
    public class CreditValidatorConfig
    {
        public enum TipoConexionImpresora { LPT1, USB, Windows }

        public enum ModeloFisicoImpresora { MP80F, MP80F35, ACRPlus }

        public bool ImrimirTransaccion { get; set; }
        public TipoConexionImpresora TipoImpresora { get; set; }
        public ModeloFisicoImpresora ModeloImpresora { get; set; }
        public string NombreImpresora { get; set; }
        public int CopiasImpresion { get; set; }
        public string NombreComercio { get; set; }
        public string NroRegistroImpositivo { get; set; }
        public string DirTelImpresion { get; set; }

        public string Empresa { get; set; }
        public string Sucursal { get; set; }
        public string Caja { get; set; }

        public string DireccionIPServidorCentral { get; set; }
        /// <summary>
        /// The validator's own settings: a file path or a list of key=value pairs, as each one reads it.
        /// </summary>
        public string ParametrosWrapper { get; set; }

        public bool ModificarMonto { get; set; }
        public bool ModificarCuota { get; set; }
        public bool ModificarMoneda { get; set; }
        public bool ModificarPlan { get; set; }
        public bool ModificarOperacion { get; set; }

        public List<IMapeoCodigosSistema> ListaMapeos { get; set; } = new List<IMapeoCodigosSistema>();
    }
}

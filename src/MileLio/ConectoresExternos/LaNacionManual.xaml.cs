/*
 * Manual dialog where the operator picks one of two card tiers with a button instead of reading a
 * card. Either button goes through SetResultado, which builds an authorized result marked MANUAL,
 * stores the tier in Propiedad and closes the dialog, so RequestData returns true only after a
 * button press. ImageAdress depends on that choice, so it is meaningful only after RequestData.
 */
using System.Windows;

namespace MileLio.ConectoresExternos
{
    public partial class LaNacionManual : Window, MileLio.Commons.Interfaces.IPropiedadExternaFacturaReader
    {
        #region Atributos

        /// <summary>
        /// Null until a button is pressed, so closing the window any other way leaves Result null.
        /// </summary>
        private PropiedadExternaFacturaBasic resultado;

        #endregion

        public LaNacionManual()
        {
            InitializeComponent();
        }

        #region IPropiedadExternaFacturaReader Members

        bool MileLio.Commons.Interfaces.IPropiedadExternaFacturaReader.RequestData()
        {
            return (ShowDialog() == true);
        }

        string MileLio.Commons.Interfaces.IPropiedadExternaFacturaReader.Sistema
        {
            get { return "LaNacion"; }
        }

        long MileLio.Commons.Interfaces.IPropiedadExternaFacturaReader.IDReader
        {
            get { return 2; }
        }

        string MileLio.Commons.Interfaces.IPropiedadExternaFacturaReader.ImageAdress
        {
            // Before any choice resultado is null and imgLN is returned; only the Tarj_Azul tier
            // switches to imgPremium.
            get
            {
                // Retornar la imagen de La Nación o la de Premium según lo seleccionado
                if (resultado != null && resultado.Propiedad == "Tarj_Azul")
                    return imgPremium.Source?.ToString() ?? "";
                else
                    return imgLN.Source?.ToString() ?? "";
            }
        }

        string MileLio.Commons.Interfaces.IPropiedadExternaFacturaReader.ConnectionData
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        MileLio.Commons.Interfaces.IPropiedadExternaFactura MileLio.Commons.Interfaces.IPropiedadExternaFacturaReader.Result
        {
            get { return resultado; }
        }

        #endregion

        private void SetResultado(bool premium)
        {
            resultado = new PropiedadExternaFacturaBasic(1);
            resultado.Autorizado = true;
            resultado.Resultado = "MANUAL";
            // The premium button maps to Tarj_Azul and the other button to Tarj_Celeste, the same
            // tier names LaNacionReader derives from card length.
            resultado.Propiedad = premium ? "Tarj_Azul" : "Tarj_Celeste";
            DialogResult = true;
        }

        private void btnPremium_Click(object sender, RoutedEventArgs e)
        {
            SetResultado(true);
        }

        private void btnClubLN_Click(object sender, RoutedEventArgs e)
        {
            SetResultado(false);
        }
    }
}

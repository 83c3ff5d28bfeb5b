/*
 * Dialog that takes a typed code and returns it unchanged as an authorized invoice property.
 * RequestData shows the window modally. Each key press in textBox1 rebuilds resultado and hides
 * the error label. Return either fills resultado and closes the dialog, or shows the error.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MileLio.Commons.Interfaces;

namespace MileLio.ConectoresExternos
{
    public partial class GrouponReader : Window, IPropiedadExternaFacturaReader
    {
        #region Atributos

        private PropiedadExternaFacturaBasic resultado;
 

        #endregion



        public GrouponReader()
        {
          
            InitializeComponent();

            textBox1.Focus();
        }

        #region Eventos

        private void textBox1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Recreated on every key, so after a rejected Return the result the caller reads is
            // unauthorized.
            resultado = new PropiedadExternaFacturaBasic(2);

            if (e.Key == Key.Return)
            {
                // The only check is the last character. "12349" is accepted, while "12345" shows
                // the error and leaves resultado unauthorized.
                if (textBox1.Text.EndsWith("9"))
                {
                    resultado.Autorizado = true;
                    resultado.Resultado = textBox1.Text;
                    resultado.Propiedad = "PROMO_LV_65";
                    DialogResult = true;
                }
                else
                    textBlockError.Visibility = Visibility.Visible;
            }
            else
                textBlockError.Visibility = Visibility.Hidden;
        }


        #endregion

        #region IPropiedadExternaFacturaReader Members

        bool IPropiedadExternaFacturaReader.RequestData()
        {
            return (ShowDialog() == true);
        }

        string IPropiedadExternaFacturaReader.Sistema
        {
            get { return "Groupon"; }
        }

        long IPropiedadExternaFacturaReader.IDReader
        {
            get { return 1; }
        }

        string IPropiedadExternaFacturaReader.ImageAdress
        {
            // Gives an empty string when the image has no source.
            get { return image1.Source?.ToString() ?? ""; }
        }

        string IPropiedadExternaFacturaReader.ConnectionData
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        IPropiedadExternaFactura IPropiedadExternaFacturaReader.Result
        {
            get { return resultado; }
        }

        #endregion
    }
}

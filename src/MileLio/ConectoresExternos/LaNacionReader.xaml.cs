/*
 * Dialog that reads a typed or scanned card number and returns it as an authorized invoice
 * property, in one of two modes. By default it shows imageNacion. Calling SetTipoPais before
 * RequestData switches to the imagePais mode. The visibility of imagePais is then the single flag
 * that Sistema, IDReader, ImageAdress and the result's Propiedad all consult. Return in textBox1
 * checks the number, fills resultado and closes the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MileLio.Commons.Interfaces;

namespace MileLio.ConectoresExternos
{
    public partial class LaNacionReader : Window, IPropiedadExternaFacturaReader
    {
        #region Atributos

        private PropiedadExternaFacturaBasic resultado;

        #endregion

        public LaNacionReader()
        {
            InitializeComponent();
            // Collapsed at start, so the default mode holds unless SetTipoPais runs.
            imagePais.Visibility = Visibility.Collapsed; 

            textBox1.Focus();
        }

        /// <summary>
        /// Call this before the dialog is shown, because the mode is read when Return is handled
        /// and whenever the interface properties are queried.
        /// </summary>
        public void SetTipoPais()
        {
            imagePais.Visibility = Visibility.Visible; 
            imageNacion.Visibility = Visibility.Collapsed;
        }

        #region Eventos

        private void textBox1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Recreated on every key, so a rejected attempt leaves an unauthorized result.
            resultado = new PropiedadExternaFacturaBasic(1);

            if (e.Key == Key.Return)
            {
                // Only the last character is checked: a number ending in 0 is accepted.
                if (textBox1.Text.EndsWith("0"))
                {
                    resultado.Autorizado = true;
                    resultado.Resultado = textBox1.Text;
                    // In the default mode the tier comes from the length: "12340" (5 characters)
                    // gives Tarj_Celeste, while "1230" (4 characters) gives Tarj_Azul.
                    if (imagePais.Visibility == Visibility.Visible)
                        resultado.Propiedad = "TarjetaValida";
                    else
                        resultado.Propiedad = textBox1.Text.Length > 4 ? "Tarj_Celeste" : "Tarj_Azul";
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
            get
            {                
                if (imagePais.Visibility == Visibility.Visible)
                    return "ElPais";
                
                return "LaNacion";
            }
        }

        long IPropiedadExternaFacturaReader.IDReader
        {
            get
            {
                if (imagePais.Visibility == Visibility.Visible)
                    return 3;

                return 2;
            }
        }

        string IPropiedadExternaFacturaReader.ImageAdress
        {
            get
            {
                if (imagePais.Visibility == Visibility.Visible)
                    return imagePais.Source?.ToString() ?? "";
                else
                    return imageNacion.Source?.ToString() ?? "";
            }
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

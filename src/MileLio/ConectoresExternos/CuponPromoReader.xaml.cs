/*
 * Dialog that checks a typed promotion coupon code and, if it is accepted, returns it to the
 * caller as a percentage-discount invoice property. The caller runs RequestData, which shows the
 * window modally. Each key press in textBox1 rebuilds resultado. Return looks the code up through
 * the BranchFacade, checks that the coupon is unused and not expired, fills resultado, closes the
 * dialog and reserves the coupon. Result then hands that same object to the caller.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MileLio.Branch.BL;
using MileLio.Commons.Interfaces;
using MileLio.Entities;

namespace MileLio.ConectoresExternos
{
    public partial class CuponPromoReader : Window, IPropiedadExternaFacturaReader
    {
        #region Atributos

        /// <summary>
        /// Supplied by the constructor and used both to look up the coupon and to reserve it once
        /// it is accepted.
        /// </summary>
        private BranchFacade Facade;

        private PropiedadExternaFacturaBasic resultado;
        #endregion

        public CuponPromoReader(BranchFacade facade)
        {
            this.Facade = facade;
            InitializeComponent();

            textBox1.Focus();
        }

        #region Eventos

        private void textBox1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Rebuilt on every key press, so a Result read after a rejected attempt holds a fresh,
            // unauthorized object rather than an earlier accepted one.
            resultado = new PropiedadExternaFacturaBasic(6);
            
            //CuponPromocion
            if (e.Key == Key.Return)
            {
                CuponPromo cupon = this.Facade.ObtenerCuponPromo(textBox1.Text);
                // A coupon is usable only if it exists and has no FechaUso. The expiry check is
                // inclusive, so a coupon that expires today still passes.
                if (cupon != null && cupon.FechaUso == null)
                {
                    if (cupon.Vencimiento >= DateTime.Today)
                    {
                        resultado.Autorizado = true;
                        // For example, a ValorDto of 15 gives the text "15%".
                        resultado.Resultado = cupon.ValorDto.ToString() + "%";
                        resultado.Propiedad = "CUPON_DTO";
                        DialogResult = true;
                        // Setting DialogResult closes the window but does not end this handler, so
                        // the reservation still runs after the result is filled.
                        this.Facade.ReservarCupon(IDsHelper.GetEntityID<CuponPromo>(cupon));
                    }
                    else
                    {
                        textBlockError.Visibility = Visibility.Hidden;
                        textBlockErrorVto.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    // Only one error label shows at a time: this one for an unknown or already
                    // used coupon, the other for an expired one.
                    textBlockErrorVto.Visibility = Visibility.Hidden;
                    textBlockError.Visibility = Visibility.Visible;
                }
            }
            else
            {
                textBlockError.Visibility = Visibility.Hidden;
                textBlockErrorVto.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        #region IPropiedadExternaFacturaReader Members

        bool IPropiedadExternaFacturaReader.RequestData()
        {
            return (ShowDialog() == true);
        }

        string IPropiedadExternaFacturaReader.Sistema
        {
            get { return "mileLio"; }
        }

        long IPropiedadExternaFacturaReader.IDReader
        {
            get { return 6; }
        }

        string IPropiedadExternaFacturaReader.ImageAdress
        {
            get { return imageCuadrado.Source?.ToString() ?? ""; }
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

/*
 * Wraps one PedidoSKU order line so that a WPF view can bind to it. Setting the quantity or the
 * VAT-inclusive price writes through to the wrapped line, has the line recalculate its totals, and
 * raises PropertyChanged for the line and its total. IsAddingCant works as a temporary highlight
 * that a timer clears five seconds later.
 */
using System;
using System.ComponentModel;
using MileLio.Entities;
using System.Windows;
using System.Windows.Threading;

namespace MileLio.Common.BL.Model
{
    public class ArticuloPedido : INotifyPropertyChanged
    {
        /// <summary>
        /// Clears the IsAddingCant highlight after five seconds. Its Tick runs on the dispatcher of
        /// the thread that built this object, so that thread should be the UI thread.
        /// </summary>
        DispatcherTimer cantHighlight = new DispatcherTimer();

        public ArticuloPedido(PedidoSKU p)
        {
            LineaPedidoSKU = p;
            cantHighlight.Interval = TimeSpan.FromSeconds(5);
            cantHighlight.Tick += cantHighlight_Tick;
        }

        public PedidoSKU LineaPedidoSKU { get; set; }

        public double CantidadPedida
        {
            get
            {
                return LineaPedidoSKU.CantidadPedida;
            }
            set
            {
                LineaPedidoSKU.CantidadPedida = value;
                // Totals are recalculated before the notifications, so a binding that rereads
                // TotalLinea gets the new value.
                CalularTotales();
                Notify("LineaPedidoSKU");
                Notify("TotalLinea");
            }
        }

        public decimal TotalLinea
        {
            get
            {
                return LineaPedidoSKU.Total_Linea;
            }
        }

        public decimal PrecioIvaInc
        {
            get
            {
                // Tasa is a percentage. For example, PrecioUnitario 100 with Tasa 21 gives 100 ×
                // 1.21 = 121.
                return LineaPedidoSKU.PrecioUnitario * (1 + (decimal)LineaPedidoSKU.SKUEmpresa.ProductoEmpresa.Impuesto.Tasa / 100);
            }
            set
            {
                // This inverts the getter and stores the net unit price: 121 / 1.21 = 100.
                LineaPedidoSKU.PrecioUnitario = value / (1 + (decimal)LineaPedidoSKU.SKUEmpresa.ProductoEmpresa.Impuesto.Tasa / 100);
                CalularTotales();
                Notify("LineaPedidoSKU");
                Notify("LineaPedidoSKU.TotalLinea");
                Notify("TotalLinea");
            }
        }

        public void CalularTotales()
        {
            LineaPedidoSKU.CalularTotales();
        }


        double _stockActual;
        public double StockActual
        {
            get
            {
                return _stockActual;
            }
            set
            {
                _stockActual = value;
                Notify("StockActual");
            }
        }

        public decimal Precio { get; set; }
        
                
        bool _IsAddingCant = false;
        public bool IsAddingCant
        {
            get
            {
                return _IsAddingCant;
            }
            set
            {
                _IsAddingCant = value;
                Notify("IsAddingCant");
                // The timer starts on any assignment, including false, and its Tick then forces
                // the flag back to false.
                cantHighlight.Start();
            }
        }
        void cantHighlight_Tick(object sender, EventArgs e)
        {
            cantHighlight.Stop();
            // The field is written directly so that the setter does not start the timer again.
            _IsAddingCant = false;
            Notify("IsAddingCant");
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event is raised only when a handler is attached.
        /// </summary>
        private void Notify(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
        #endregion
    }
}

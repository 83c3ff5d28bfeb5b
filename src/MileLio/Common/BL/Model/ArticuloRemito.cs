/*
 * Wraps one RemitoLinea dispatch-note line for data binding. A wrapper can also carry a deposit
 * location or an action for quantity differences. Every constructor keeps a reference to the
 * shared collection of sibling wrappers, so that TotalCantEnviarProducto can add up the quantity
 * to send across all lines of the same product. Quantity setters write through to the line and
 * raise PropertyChanged. IsAddingCant is a highlight that a five-second timer clears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MileLio.Entities;
using System.Windows;
using MileLio.Commons.Utils;
using MileLio.Commons.Properties;
using System.Windows.Threading;
using MileLio.Commons;

namespace MileLio.Common.BL.Model
{
    public class ArticuloRemito : INotifyPropertyChanged
    {
        public double Control { get; set; }

        DispatcherTimer cantHighlight = new DispatcherTimer();

        /// <summary>
        /// Every constructor must call this method. It wires the timer and makes
        /// UbicacionesSinStockAdded an empty list, so that the list is never null.
        /// </summary>
        private void Init()
        {
            cantHighlight.Interval = TimeSpan.FromSeconds(5);
            cantHighlight.Tick += cantHighlight_Tick;
            UbicacionesSinStockAdded = new List<long>();
        }

        /// <summary>
        /// This is held by reference and not copied, so lines added to the source collection later
        /// count in TotalCantEnviarProducto. Every element must have a Linea with SKUEmpresa set,
        /// or the sum throws.
        /// </summary>
        IEnumerable<ArticuloRemito> Lineas;

        public ArticuloRemito(RemitoLinea l, IEnumerable<ArticuloRemito> list)
        {
            Lineas = list;
            Linea = l;
            Init();
        }

        public ArticuloRemito(RemitoLinea l, DepositoUbicacion u, IEnumerable<ArticuloRemito> list)
        {
            Lineas = list;
            Linea = l;
            Ubicacion = u;
            Init();
        }

        public ArticuloRemito(RemitoLinea l, AccionesDiferenciasRemito accion, IEnumerable<ArticuloRemito> list)
        {
            Lineas = list;
            Linea = l;
            AccionDiferencia = accion;
            Init();
        }

        public RemitoLinea Linea { get; set; }

        public AccionesDiferenciasRemito? AccionDiferencia { get; set; }

        private DepositoUbicacion _ubicacion;

        public DepositoUbicacion Ubicacion
        {
            get { return _ubicacion; }
            set
            {
                _ubicacion = value;
                Notify("Ubicacion");
            }       
        }

        public double CantidadEnviar
        {
            get
            {
                return Linea.CantidadEnviar;
            }
            set
            {
                Linea.CantidadEnviar = value;
                // Only this wrapper raises TotalCantEnviarProducto. Other lines of the same
                // product show their old total until they raise it themselves.
                Notify("Linea");
                Notify("TotalCantEnviarProducto");
            }
        }

        double _cantidadDividir;

        /// <summary>
        /// Unlike the other quantities, this value lives only in the wrapper and raises no change
        /// notification.
        /// </summary>
        public double CantidadDividir
        {
            get
            {
                return _cantidadDividir;
            }
            set
            {
                _cantidadDividir = value;
            }
        }
        
        public double CantidadRecibida
        {
            get
            {
                return Linea.CantidadRecibida;
            }
            set
            {                
                Linea.CantidadRecibida = value;
                // Only "Linea" is raised, so bindings to CantidadRecibida itself update through
                // their Linea path.
                Notify("Linea");
            }
        }

        public double CantidadNoEncontrada
        {
            get
            {
                return Linea.CantidadNoEncontrada;
            }
            set
            {                
                Linea.CantidadNoEncontrada = value;
                Notify("Linea");
            }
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
                // The timer starts on any assignment, and its Tick resets the flag to false
                // without going through this setter.
                cantHighlight.Start();
            }
        }

        void cantHighlight_Tick(object sender, EventArgs e)
        {
            cantHighlight.Stop();
            _IsAddingCant = false;
            Notify("IsAddingCant");
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void Notify(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
        #endregion

        /// <summary>
        /// Starts empty through Init.
        /// </summary>
        public List<long> UbicacionesSinStockAdded { get; set; }

        public double TotalCantEnviarProducto
        {
            get
            {
                // With no line, the total is 0. Otherwise the sum covers every sibling with the
                // same IDProductoEmpresa, this one included if it is in the list. For example, two
                // lines of one product with 3 and 2 to send give 5.
                if (Linea == null) return 0;
                return Lineas.Where(x => x.Linea.SKUEmpresa.IDProductoEmpresa == Linea.SKUEmpresa.IDProductoEmpresa)
                    .SumIfAny(x => x.CantidadEnviar);
            }
        }

        public long? IDPedidoSKU_UnidadesPendientes { get; set; }

        double _stockActualReal;
        public double StockActualReal
        {
            get
            {
                return _stockActualReal;
            }
            set
            {
                _stockActualReal = value;
                Notify("StockActualReal");
            }
        }

        /// <summary>
        /// The values 0 to 5 are set explicitly. The label converter below lists them in this same
        /// order.
        /// </summary>
        public enum AccionesDiferenciasRemito
        {
            GENERAR_ABONO_FALTA = 0,
            GENERAR_ABONO_Y_ENVIAR = 1,
            RECHAZAR_FALTA = 2,

            GENERAR_REMITO_SOBRA = 3,
            DEVOLVER_MERCADERIA = 4,
            RECHAZAR_SOBRANTE = 5
        }        
    }    

    /// <summary>
    /// Values and labels are matched by index, so a new action needs an entry at the same position
    /// in both arrays.
    /// </summary>
    public class AccionesDiferenciasRemitoLabelConverter : EnumLabelConverter
    {        
        public static readonly ArticuloRemito.AccionesDiferenciasRemito[] Values = new ArticuloRemito.AccionesDiferenciasRemito[]
        {            
            ArticuloRemito.AccionesDiferenciasRemito.GENERAR_ABONO_FALTA,
            ArticuloRemito.AccionesDiferenciasRemito.GENERAR_ABONO_Y_ENVIAR,
            ArticuloRemito.AccionesDiferenciasRemito.RECHAZAR_FALTA,
            
            ArticuloRemito.AccionesDiferenciasRemito.GENERAR_REMITO_SOBRA,
            ArticuloRemito.AccionesDiferenciasRemito.DEVOLVER_MERCADERIA,
            ArticuloRemito.AccionesDiferenciasRemito.RECHAZAR_SOBRANTE,
        };

        static readonly string[] labels = new string[]{
            Enums.AccionesDiferenciasRemito_GENERAR_ABONO_FALTA,
            Enums.AccionesDiferenciasRemito_GENERAR_ABONO_Y_ENVIAR,
            Enums.AccionesDiferenciasRemito_RECHAZAR_FALTA,
            
             Enums.AccionesDiferenciasRemito_GENERAR_REMITO_SOBRA,
            Enums.AccionesDiferenciasRemito_DEVOLVER_MERCADERIA,
            Enums.AccionesDiferenciasRemito_RECHAZAR_SOBRANTE,

        };
        public override string[] Labels
        {
            get { return labels; }
        }
    }
}

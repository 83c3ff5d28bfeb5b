/*
 * Holds one value row of a count: a real and a theoretical amount with their difference, the value
 * type, currency, payment type, an optional payment plan, several IDs and a back-reference to the
 * owning ArqueoCajaDTO. Properties with backing fields raise PropertyChanged on every set, while
 * the auto-properties raise nothing. Nombre falls back to the payment type's name or a converted
 * label when no name is stored. Equals and ToString both read that computed name.
 */
using System;
using System.Text;
using System.ComponentModel;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    public class ArqueoValorCajaDTO : INotifyPropertyChanged
    {
        private decimal _MontoReal;
        public decimal MontoReal
        {
            get { return _MontoReal; }
            set
            {
                _MontoReal = value;
                NotifyPropertyChanged("MontoReal");
            }
        }

        private decimal _MontoTeorico;
        public decimal MontoTeorico
        {
            get { return _MontoTeorico; }
            set
            {
                _MontoTeorico = value;
                NotifyPropertyChanged("MontoTeorico");
            }
        }

        private TipoValorArqueo _TipoValorArqueo;
        public TipoValorArqueo TipoValorArqueo
        {
            get { return _TipoValorArqueo; }
            set
            {
                _TipoValorArqueo = value;
                NotifyPropertyChanged("TipoValorArqueo");
            }
        }

        private ArqueoCajaDTO _ArqueoCaja;
        public ArqueoCajaDTO ArqueoCaja
        {
            get { return _ArqueoCaja; }
            set
            {
                _ArqueoCaja = value;
                NotifyPropertyChanged("ArqueoCaja");
            }
        }

        private TipoMedioPago _TipoMedioPago;
        public TipoMedioPago TipoMedioPago
        {
            get { return _TipoMedioPago; }
            set
            {
                _TipoMedioPago = value;
                NotifyPropertyChanged("TipoMedioPago");
            }
        }

        private Moneda _Moneda;
        public Moneda Moneda
        {
            get { return _Moneda; }
            set
            {
                _Moneda = value;
                NotifyPropertyChanged("Moneda");
            }
        }

        // Code of a special value (E_NC_INT_CREDITO_ABIERTO, ...), by which it is looked up.
        private string _Codigo;
        public string Codigo
        {
            get { return _Codigo; }
            set
            {
                _Codigo = value;
                NotifyPropertyChanged("Codigo");
            }
        }

        private string _Nombre;
        public string Nombre
        {
            get { 
                // Names are resolved in this order: a stored non-empty name, then
                // TipoMedioPago.Nombre, then the text TipoValorArqueoLabelConverter produces for
                // TipoValorArqueo. If the converter result is not a string, the as cast yields
                // null.
                if (!_Nombre.IsNullOrEmpty())
                {
                    return _Nombre;
                }
                else if (this.TipoMedioPago != null)
                {
                    return this.TipoMedioPago.Nombre;
                }
                else 
                {
                    return new TipoValorArqueoLabelConverter().Convert(this.TipoValorArqueo, typeof(string), null, null) as string;
                }
            }
            set
            {
                // Setting an empty name brings the fallback back into effect on the next read.
                _Nombre = value;
                NotifyPropertyChanged("Nombre");
            }
        }

        /// <summary>
        /// Diferencia is computed on each read and is never announced through PropertyChanged. For
        /// example, MontoReal 100 and MontoTeorico 120 give -20, so a negative value means the real
        /// amount is below the theoretical one.
        /// </summary>
        public decimal Diferencia { get { return MontoReal - MontoTeorico; } } 
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This property and the auto-properties below it raise no PropertyChanged when set.
        /// </summary>
        public bool ManualAdded { get; set; }

        public string Lugar { get; set; }
        public bool Local { get; set; }

        public void NotifyPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public PlanPagos PlanPagos { get; set; }

        public long IDTipoMovCajaManual{ get; set; }

        public long? IDTipoDocVale { get; set; }
        
        public long? IDPlanPagos { get; set; }

        public long? GetIdPlanPagos()
        {
            // A linked PlanPagos takes precedence over the stored IDPlanPagos. For example, a
            // PlanPagos with ID 7 and IDPlanPagos 9 gives 7, and with no PlanPagos the result is
            // IDPlanPagos, which may be null.
            if (PlanPagos != null) {
                return PlanPagos.ID;
            } else if (IDPlanPagos != null) {
                return IDPlanPagos;
            }
            return null;
        }

        public override bool Equals(object obj)
        {
            // Rows are compared in this order: value type, currency, payment type, plan, then
            // amounts and name. The first mismatch returns false.
            ArqueoValorCajaDTO aux = obj as ArqueoValorCajaDTO;

            if (aux == null)
            {
                return false;
            }
            if(!this.TipoValorArqueo.Equals(aux.TipoValorArqueo)){
                return false;
            }

        
            // object.Equals accepts nulls, so two rows that both lack a currency match at this
            // step.
            if(!object.Equals(this.Moneda, aux.Moneda)){
                return false;
            }
            
            // A row with no payment type equals only itself, whatever its other fields hold. A row
            // that has one requires the same payment type on the other row.
            if (this.TipoMedioPago != null)
            {
                if (!this.TipoMedioPago.Equals(aux.TipoMedioPago))
                {
                    return false;
                }
            }
            else
            {
                return ReferenceEquals(this, obj);
            }

            // The plan is compared only when this row has one, so a plan on the other row alone
            // does not cause a mismatch.
            if (this.PlanPagos != null && !this.PlanPagos.Equals(aux.PlanPagos))
            {
                return false;
            }

            // Both amounts must match exactly. Names are compared through EqualsIgnoreCaseTrimmed
            // on the computed Nombre, so fallback names take part in the comparison.
            return this.MontoReal == aux.MontoReal && this.MontoTeorico == aux.MontoTeorico
                && this.Nombre.EqualsIgnoreCaseTrimmed(aux.Nombre);

        }

        public override string ToString()
        {
            // A missing currency leaves an empty middle part. For example, name "Cheques", no
            // currency and MontoReal 50 give "Cheques  50" with two spaces. The amount uses the
            // current culture's number formatting.
            return this.Nombre + " " + (this.Moneda == null ? "" : this.Moneda.Simbolo) + " " + this.MontoReal.ToString();
        }
    }
}

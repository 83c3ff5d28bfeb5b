/*
 * Holds one count record (ID, date, difference amount, type, audit state, comments, register,
 * responsible user and opening record) together with its value rows, as an object that can be
 * bound to a view. Every property with a backing field stores the value and raises PropertyChanged
 * with its own name, even when the value is unchanged. The rows live in Valores, which is created
 * on demand, next to three more row collections that the constructor sets up empty. Clone builds a
 * new record with the same scalar values and references. It then copies each row of Valores into a
 * new row object whose ArqueoCaja points at the clone.
 */
using System;
using System.Linq;
using MileLio.Commons.Utils;
using System.ComponentModel;

namespace MileLio.Entities
{
    public class ArqueoCajaDTO : INotifyPropertyChanged
    {
        private long _ID;
        public long ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                NotifyPropertyChanged("ID");
            }
        }

        private DateTime _Fecha;
        public DateTime Fecha
        {
            get { return _Fecha; }
            set
            {
                _Fecha = value;
                NotifyPropertyChanged("Fecha");
            }
        }
        
        private decimal _MontoDiferencia;
        public decimal MontoDiferencia
        {
            get { return _MontoDiferencia; }
            set
            {
                _MontoDiferencia = value;
                NotifyPropertyChanged("MontoDiferencia");
            }
        }

        private TipoArqueo _TipoArqueo;
        public TipoArqueo TipoArqueo
        {
            get { return _TipoArqueo; }
            set
            {
                _TipoArqueo = value;
                NotifyPropertyChanged("TipoArqueo");
            }
        }

        private EstadoAuditoria _EstadoAuditoria;
        public EstadoAuditoria EstadoAuditoria
        {
            get { return _EstadoAuditoria; }
            set
            {
                _EstadoAuditoria = value;
                NotifyPropertyChanged("EstadoAuditoria");
            }
        }

        private string _Comentarios;
        public string Comentarios
        {
            get { return _Comentarios; }
            set
            {
                _Comentarios = value;
                NotifyPropertyChanged("Comentarios");
            }
        }

        private Caja _Caja;
        public Caja Caja
        {
            get { return _Caja; }
            set
            {
                _Caja = value;
                NotifyPropertyChanged("Caja");
            }
        }

        private Usuario _UsuarioResponsable;
        public Usuario UsuarioResponsable
        {
            get { return _UsuarioResponsable; }
            set
            {
                _UsuarioResponsable = value;
                NotifyPropertyChanged("UsuarioResponsable");
            }
        }

        private TrackableCollection<ArqueoValorCajaDTO> _Valores;
        public TrackableCollection<ArqueoValorCajaDTO> Valores
        {
            get                
            {
                // The getter never returns null. If Valores is set to null, the next read installs
                // a fresh empty collection without raising PropertyChanged.
                if (_Valores == null)
                {
                    _Valores = new TrackableCollection<ArqueoValorCajaDTO>();
                }
                return _Valores;
            }
            set
            {
                _Valores = value;
                NotifyPropertyChanged("Valores");
            }
        }

        private ArqueoCaja _AperturaCaja;
        public ArqueoCaja AperturaCaja
        {
            get { return _AperturaCaja; }
            set
            {
                _AperturaCaja = value;
                NotifyPropertyChanged("AperturaCaja");
            }
        }

        /// <summary>
        /// These three are plain auto-properties. Replacing one raises no PropertyChanged, and
        /// setting one to null leaves it null.
        /// </summary>
        public TrackableCollection<ArqueoValorCajaDTO> ValoresInternos { get; set; }
        public TrackableCollection<ArqueoValorCajaDTO> ValoresExternos { get; set; }
        public TrackableCollection<ArqueoValorCajaDTO> ValoresArqueoBase { get; set; }

        /// <summary>
        /// After construction all four value collections are empty and non-null, and the audit
        /// state starts as NoAuditado.
        /// </summary>
        public ArqueoCajaDTO()
        {
            this.EstadoAuditoria = EstadoAuditoria.NoAuditado;
            this.Valores = new TrackableCollection<ArqueoValorCajaDTO>();

            this.ValoresInternos = new TrackableCollection<ArqueoValorCajaDTO>();
            this.ValoresExternos = new TrackableCollection<ArqueoValorCajaDTO>();
            this.ValoresArqueoBase = new TrackableCollection<ArqueoValorCajaDTO>();


            this.NotifyPropertyChanged("Valores"); 
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event is raised only when a handler is subscribed. The method is public, so code
        /// outside the class can raise the event for any property name.
        /// </summary>
        public void NotifyPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// The clone shares the same Caja, UsuarioResponsable and AperturaCaja objects with the
        /// original, and only the rows in Valores are duplicated. The clone's ValoresInternos,
        /// ValoresExternos and ValoresArqueoBase remain the empty collections its constructor
        /// created.
        /// </summary>
        public ArqueoCajaDTO Clone()
        {
            ArqueoCajaDTO clon = new ArqueoCajaDTO() { 
                AperturaCaja = this.AperturaCaja, 
                Caja = this.Caja,
                Comentarios = this.Comentarios, 
                EstadoAuditoria = this.EstadoAuditoria , 
                Fecha = this.Fecha, 
                ID = this.ID , 
                MontoDiferencia = this.MontoDiferencia , 
                TipoArqueo = this.TipoArqueo, 
                UsuarioResponsable = this.UsuarioResponsable
            };

            // ToList takes a snapshot, so the loop walks a fixed list of rows. Each copy reads
            // x.Nombre through its getter, so a row with no stored name gets its fallback text
            // (payment type name or type label) stored as a real name in the copy. Codigo, Lugar
            // and Local keep their defaults in the copy.
            this.Valores.ToList().ForEach(x => clon.Valores.Add(new ArqueoValorCajaDTO()
            {
                ArqueoCaja = clon,
                Moneda = x.Moneda,
                MontoReal = x.MontoReal,
                MontoTeorico= x.MontoTeorico,
                TipoMedioPago = x.TipoMedioPago,
                TipoValorArqueo = x.TipoValorArqueo,
                Nombre = x.Nombre,
                PlanPagos = x.PlanPagos,
                IDTipoDocVale= x.IDTipoDocVale,
                IDPlanPagos = x.IDPlanPagos,
                IDTipoMovCajaManual = x.IDTipoMovCajaManual,
                ManualAdded = x.ManualAdded

            })
            );

            return clon;
        }

    }

   
}

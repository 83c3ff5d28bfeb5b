/*
 * Stores the inbound, outbound and available quantities for one branch as plain values, all set
 * through the constructor.
 */
namespace MileLio.Server.BL.ParamObjects
{
    public class DisponibleCant
    {
        public double Entradas { get; set; }
        public double Salidas { get; set; }
        public double Disponible { get; set; }

        public DisponibleCant(double entradas, double salidas, double disponible)
        {
            this.Entradas = entradas;
            this.Salidas = salidas;
            this.Disponible = disponible;
        }
    }
}

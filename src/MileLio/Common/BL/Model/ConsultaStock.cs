/*
 * Holds one stock query row for a SKU in a branch and a deposit. Setting SKUEmpresaData, Sucursal
 * or Deposito also copies that object's ID into the matching ID property, and null leaves the old
 * ID in place. The quantity properties are filled in from outside. CantDisponibleTeorica derives
 * the theoretical available stock from them. The helpers zero near-zero quantities, reset six of
 * them, or check whether those six are all zero.
 */
using System;
using MileLio.Entities;
using MileLio.Commons;

namespace MileLio.Common.BL.Model
{
    public class ConsultaStock
    {
        private SKUEmpresaSelectionData _SKUEmpresaData;
        public SKUEmpresaSelectionData SKUEmpresaData
        {
            get { return _SKUEmpresaData; }
            set
            {
                _SKUEmpresaData = value;
                if (value != null)
                {
                    // The ID is read through the EntitySelectionData<SKUEmpresa> view of the
                    // selection data.
                    IDSkuEmpresa = ((EntitySelectionData<SKUEmpresa>)value).ID;
                }
            }
        }

        private Sucursal _Sucursal;
        public Sucursal Sucursal
        {
            get { return _Sucursal; }
            set
            {
                _Sucursal = value;
                if (value != null)
                {
                    IDSucursal = value.ID;
                }
            }
        }

		private Deposito _Deposito;
        public Deposito Deposito
		{
            get { return _Deposito; }
            set
            {
                _Deposito = value;
                if (value != null)
                {
                    IDDeposito = value.ID;
                }
            }
		}

        public DepositoUbicacion Ubicacion { get; set; }

        public long IDSkuEmpresa { get; set; }
        public long IDSucursal { get; set; }
        public long IDDeposito { get; set; }

        /// <summary>
        /// Starts at 0; the branch stock query (StockCommonMgr.ConsultarStockSKUSucursales) may set
        /// it to null for a deposit whose stock was not read.
        /// </summary>
        public double? CantDeposito { get; set; } = 0;
        public double CantReservada { get; set; }
        public double CantPedida { get; set; }
        public double CantEnOrdenWeb { get; set; }
        public double CantARemitir { get; set; }
        public double CantEnTransitoRecibir { get; set; }
        public double CantEnTransitoEnviada { get; set; }
        public double CantEnAuditoria { get; set; }
        public double CantPendienteRecepcion { get; set; }
        public double CantOriginalAlternativa { get; set; }
        public double CantDepositoUnidadBulto { get; set; }
        public double CantDepositoUnidadUnidad { get; set; }

        /// <summary>
        /// A null CantDeposito counts as 0. For example, deposit 10, reserved 3 and ordered 2 give
        /// 10 − 3 + 2 = 9.
        /// </summary>
        public double CantDisponibleTeorica { get { return CantDeposito.GetValueOrDefault() - CantReservada + CantPedida; } }

        public double CantidadAMover { get; set; }
        public override string ToString()
        {
            // SKUEmpresaData must be set before this is called. A null CantDeposito prints as
            // empty inside the parentheses.
            return string.Format("{0} Suc{1} Dep{2} ({3})", SKUEmpresaData.CodigoInterno, IDSucursal, IDDeposito, CantDeposito);
        }

        /// <summary>
        /// Only six quantities are reset. CantEnOrdenWeb, CantEnAuditoria, CantPendienteRecepcion,
        /// CantidadAMover and the unit and alternative quantities keep their values.
        /// </summary>
        public void SetAllZero()
        {
            CantDeposito = 0;
            CantReservada = 0;
            CantPedida = 0;
            CantARemitir = 0;
            CantEnTransitoRecibir = 0;
            CantEnTransitoEnviada = 0;
        }

        public void SetZeroIfMinValue()
        {
            // The bound is strict, so 0.009 and −0.004 become 0, but 0.01 stays. A null
            // CantDeposito also becomes 0 here.
            if (Math.Abs(CantDeposito.GetValueOrDefault()) < 0.01)
                CantDeposito = 0;

            if (Math.Abs(CantReservada) < 0.01)
                CantReservada = 0;

            if (Math.Abs(CantPedida) < 0.01)
                CantPedida = 0;

            if (Math.Abs(CantARemitir) < 0.01)
                CantARemitir = 0;
            
            if (Math.Abs(CantEnTransitoRecibir) < 0.01)
                CantEnTransitoRecibir = 0;

            if (Math.Abs(CantEnTransitoEnviada) < 0.01)
                CantEnTransitoEnviada = 0;
        }

        public bool AreAllZero()
        {
            // A null CantDeposito compares unequal to 0 under lifted nullable comparison, so this
            // returns false until SetAllZero or SetZeroIfMinValue sets it to 0.
            if (CantDeposito == 0 && CantReservada == 0 && CantPedida == 0 && CantARemitir == 0 && CantEnTransitoRecibir == 0 && CantEnTransitoEnviada == 0)
                return true;
            else
                return false;
        }
    }
}

/*
 * Collects one SKU's stock across branches. SetStockSucursal stores a branch's deposit, transit,
 * reserved and audit stock in Hashtables keyed by IDSucursal, and adds them to running totals.
 * AddVentaSucursal adds up sales the same way. The getters return 0 for branches that were never
 * set, and the dispatch-note adjustments change both the branch entry and its total. Static
 * helpers split a quantity into whole boxes and a leftover.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MileLio.Entities;
using MileLio.Commons;

namespace MileLio.Common.BL.Model
{
    public class StockSKUSucursales
    {
        public const double minStockAsZero = 0.01;

        public StockSKUSucursales() { }

        public StockSKUSucursales(long idSkuEmpresa) 
        { 
            IDSkuEmpresa = idSkuEmpresa;
        }

        private SKUEmpresa _SKU;
        public SKUEmpresa SKU
        {
            get { return _SKU; }
            set
            {
                _SKU = value;
                if (value != null)
                    IDSkuEmpresa = value.ID;
            }
        }

        private SKUEmpresaSelectionData _SKUEmpresaData;
        public SKUEmpresaSelectionData SKUData
        {
            get { return _SKUEmpresaData; }
            set
            {
                _SKUEmpresaData = value;
                if (value != null)
                {
                    IDSkuEmpresa = ((EntitySelectionData<SKUEmpresa>)value).ID;
                }
            }
        }
        
        /// <summary>
        /// The SKU and SKUData setters also set this.
        /// </summary>
        public long IDSkuEmpresa { get; set; }

        #region StockSucursales
        /// <summary>
        /// Starts true and becomes false for good once a deposit or transit stock of at least
        /// minStockAsZero, or a nonzero sale, is recorded.
        /// </summary>
        private bool _TodosLosStocksSonCero = true;

        /// <summary>
        /// The keys are boxed long branch IDs. A boxed int key with the same number is a different
        /// key and would miss, so lookups must pass long values.
        /// </summary>
        private Hashtable stockSursalesDeposito = new Hashtable();
        private Hashtable stockSursalesTransito = new Hashtable();
        private Hashtable stockSursalesReservado = new Hashtable();
        private Hashtable stockSursalesAuditoria = new Hashtable();

        private Hashtable VentaSursales = new Hashtable();

        private HashSet<Sucursal> _sucursales = new HashSet<Sucursal>();
        public HashSet<Sucursal> Sucursales
        {
            get
            {
                return _sucursales;
            }
        }

        /// <summary>
        /// Each call overwrites the branch's table entries but adds to the running totals, so
        /// repeating a branch counts it in the totals again.
        /// </summary>
        public void SetStockSucursal(Sucursal sucursal, double stockDeposito, double stockTransito, double stockReservado, double stockAuditoria)
        {
            stockSursalesDeposito[sucursal.IDSucursal] = stockDeposito;
            stockSursalesReservado[sucursal.IDSucursal] = stockReservado;
            stockSursalesAuditoria[sucursal.IDSucursal] = stockAuditoria;

            // A zero transit is not stored, and a missing entry reads as 0 anyway.
            if (stockTransito != 0)
                stockSursalesTransito[sucursal.IDSucursal] = stockTransito;

            _sucursales.Add(sucursal);

            // Rounding happens after storing. For example, a deposit of 0.005 is kept in the table
            // but adds 0 to StockTotal. Audit stock is added without rounding.
            if (Math.Abs(stockDeposito) < minStockAsZero)
                stockDeposito = 0;

            if (Math.Abs(stockTransito) < minStockAsZero)
                stockTransito = 0;

            if (Math.Abs(stockReservado) < minStockAsZero)
                stockReservado = 0;

            if (stockDeposito != 0 || stockTransito != 0)
            {
                if (_TodosLosStocksSonCero)
                    _TodosLosStocksSonCero = false;
            }

            _stockTotal += stockDeposito;
            _stockTotalReservado += stockReservado;

            _stockTotalTransito += stockTransito;

            _stockTotalAuditoria += stockAuditoria;
        }
        
        public void SetStockSucursal(ConsultaStock consulta)
        {
            // The sent in-transit quantity is used as the transit stock, and a null CantDeposito
            // is passed as 0. consulta.Sucursal must be set.
            SetStockSucursal(consulta.Sucursal, consulta.CantDeposito.GetValueOrDefault(), consulta.CantEnTransitoEnviada, consulta.CantReservada, consulta.CantEnAuditoria);
        }

        public void AddVentaSucursal(long idSucursal, double unidadesVenta)
        {
            // The first sale for a branch reads a missing entry as 0, so sales of 3 and then 2
            // give 5.
            VentaSursales[idSucursal] = ((double?)VentaSursales[idSucursal] ?? 0) + unidadesVenta;
            if (unidadesVenta != 0 && _TodosLosStocksSonCero) _TodosLosStocksSonCero = false;
            _ventaTotal += unidadesVenta;
        }

        public double GetStockSucursal(long idSucursal)
        {
            // Hashtable returns null for a missing key, which becomes 0 here.
            double? sucStock = (double?)stockSursalesDeposito[idSucursal];
            if (sucStock == null) return 0;
            return (double)sucStock;
        }

        public double GetStockTransitoSucursal(long idSucursal)
        {
            double? sucStock = (double?)stockSursalesTransito[idSucursal];
            if (sucStock == null) return 0;
            return (double)sucStock;
        }

        public double GetStockReservadoSucursal(long idSucursal)
        {
            double? sucStock = (double?)stockSursalesReservado[idSucursal];
            if (sucStock == null) return 0;
            return (double)sucStock;
        }

        public double GetStockAuditoriaSucursal(long idSucursal)
        {
            double? sucStock = (double?)stockSursalesAuditoria[idSucursal];
            if (sucStock == null) return 0;
            return (double)sucStock;
        }

        public double GetVentaSucursal(long idSucursal)
        {
            double? sucStock = (double?)VentaSursales[idSucursal];
            if (sucStock == null) return 0;
            return (double)sucStock;
        }
        #endregion

        /// <summary>What a dispatch-note quantity is added up for (ReservarStockOrigenProductosPorSucursal).</summary>
        public enum TipoAcumulacion
        {
            ESTADISTICA
        }

        /// <summary>The stock of one branch, as GetStockSucursal(codigoSucursal, idSkuEmpresa) returns it.</summary>
        public class StockSucursal
        {
            public Sucursal Sucursal { get; set; }
            public double Cantidad { get; set; }
        }

        /// <summary>
        /// Deposit stock of the branch with that Codigo (0 when no branch with it was set). This
        /// object holds one SKU, the one idSkuEmpresa names.
        /// </summary>
        public StockSucursal GetStockSucursal(string codigoSucursal, long idSkuEmpresa)
        {
            // The first branch with that Codigo is used. When there is none, the result has a null
            // Sucursal and a quantity of 0.
            var sucursal = _sucursales.FirstOrDefault(x => x.Codigo == codigoSucursal);
            return new StockSucursal { Sucursal = sucursal, Cantidad = sucursal == null ? 0 : GetStockSucursal(sucursal.IDSucursal) };
        }

        /// <summary>Adds a quantity that dispatch notes hold at the origin branch to its reserved stock and the total.</summary>
        public void IncrementRemitoReservadoSaldoOrigen(long idSucursal, double cantidad)
        {
            // A branch with no reserved entry starts from 0.
            stockSursalesReservado[idSucursal] = GetStockReservadoSucursal(idSucursal) + cantidad;
            _stockTotalReservado += cantidad;
        }

        /// <summary>Takes a quantity sent on a dispatch note off the branch's deposit stock and the total.</summary>
        public void DecrementSaldoRemito(long idSucursal, double cantidad)
        {
            // Nothing stops the result going below zero: a deposit of 5 less 7 sent stores −2.
            stockSursalesDeposito[idSucursal] = GetStockSucursal(idSucursal) - cantidad;
            _stockTotal -= cantidad;
        }

        /// <summary>Whole boxes in the quantity less cantidadDescontar; 0 when the SKU has no pieces per box.</summary>
        public static double CalcularMultiploBulto(long idSucursal, long idEmpleado, double piezasPorCaja, double cantidad, double cantidadDescontar)
        {
            // Example: 12 pieces per box, quantity 30 and 5 to discount give floor(25 / 12) = 2
            // boxes.
            return piezasPorCaja > 0 ? Math.Floor((cantidad - cantidadDescontar) / piezasPorCaja) : 0;
        }

        /// <summary>The pieces left over after the whole boxes, as a fraction of a box.</summary>
        public static double CalcularResiduoBulto(long idSucursal, long idEmpleado, double piezasPorCaja, double cantidad, double cantidadDescontar)
        {
            if (piezasPorCaja <= 0) return 0;
            // Continuing that example: 25 / 12 − 2 ≈ 0.083 of a box, which is 1 piece.
            return (cantidad - cantidadDescontar) / piezasPorCaja - CalcularMultiploBulto(idSucursal, idEmpleado, piezasPorCaja, cantidad, cantidadDescontar);
        }

        /// <summary>The pieces that fill whole boxes.</summary>
        public static double CalcularBultoUnidad(long idSucursal, long idEmpleado, double piezasPorCaja, double cantidad, double cantidadDescontar)
        {
            // Continuing that example: 2 × 12 = 24 pieces.
            return CalcularMultiploBulto(idSucursal, idEmpleado, piezasPorCaja, cantidad, cantidadDescontar) * piezasPorCaja;
        }

        public bool TodosLosStocksSonCero { get { return _TodosLosStocksSonCero; } }

        public bool Selected { get; set; }

        /// <summary>
        /// Like the other totals, this changes only through SetStockSucursal and the dispatch-note
        /// adjustments, and it is never reset.
        /// </summary>
        double _stockTotal;
        public double StockTotal
        {
            get { return _stockTotal; }
        }

        double _stockTotalTransito;
        public double StockTotalTransito
        {
            get { return _stockTotalTransito; }
        }


        double _stockTotalReservado;
        public double StockTotalReservado
        {
            get { return _stockTotalReservado; }
        }

        double _stockTotalAuditoria;
        public double StockTotalAuditoria
        {
            get { return _stockTotalAuditoria; }
        }

        /// <summary>
        /// This is the sum of every unidadesVenta passed to AddVentaSucursal, across all branches.
        /// </summary>
        double _ventaTotal;
        public double VentaTotal
        {
            get { return _ventaTotal; }
        }


    }
}

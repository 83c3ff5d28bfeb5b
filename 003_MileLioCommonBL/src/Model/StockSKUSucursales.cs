using System;
using System.Collections;
using System.Collections.Generic;
using MileLio.Entities;
using MileLio.Commons;

namespace MileLio.Common.BL.Model
{
    /// <summary>
    /// Stock of one SKU broken down by branch, with running totals that are built up as branches
    /// are added.
    /// </summary>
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
        
        public long IDSkuEmpresa { get; set; }

        #region StockSucursales
        private bool _TodosLosStocksSonCero = true;

        /// <summary>
        /// These tables are keyed by the IDSucursal boxed as stored; look-ups must pass a key of
        /// the same type or they find nothing.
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
        /// Calling this twice for one branch replaces the per-branch values but adds to the totals
        /// again, so the totals count that branch twice.
        /// </summary>
        public void SetStockSucursal(Sucursal sucursal, double stockDeposito, double stockTransito, double stockReservado, double stockAuditoria)
        {
            stockSursalesDeposito[sucursal.IDSucursal] = stockDeposito;
            stockSursalesReservado[sucursal.IDSucursal] = stockReservado;
            stockSursalesAuditoria[sucursal.IDSucursal] = stockAuditoria;

            // Zero transit is not stored, and the getter returns 0 for a missing entry anyway.
            if (stockTransito != 0)
                stockSursalesTransito[sucursal.IDSucursal] = stockTransito;

            _sucursales.Add(sucursal);

            // The raw values are stored above this point, and values are snapped to zero only for
            // the totals. Audit stock is added to its total without snapping.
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
            // Passes CantEnTransitoEnviada as the transit figure; CantEnTransitoRecibir is not
            // used.
            SetStockSucursal(consulta.Sucursal, consulta.CantDeposito, consulta.CantEnTransitoEnviada, consulta.CantReservada, consulta.CantEnAuditoria);
        }

        public void AddVentaSucursal(long idSucursal, double unidadesVenta)
        {
            // Adds to any sales already recorded for the branch, unlike the stock setters, which
            // replace the value.
            VentaSursales[idSucursal] = ((double?)VentaSursales[idSucursal] ?? 0) + unidadesVenta;
            if (unidadesVenta != 0 && _TodosLosStocksSonCero) _TodosLosStocksSonCero = false;
            _ventaTotal += unidadesVenta;
        }

        public double GetStockSucursal(long idSucursal)
        {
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

        /// <summary>
        /// Stays true until some branch reports non-zero deposit or transit stock, or non-zero
        /// sales. Reserved and audit stock do not affect it.
        /// </summary>
        public bool TodosLosStocksSonCero { get { return _TodosLosStocksSonCero; } }

        public bool Selected { get; set; }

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

        double _ventaTotal;
        public double VentaTotal
        {
            get { return _ventaTotal; }
        }


    }
}

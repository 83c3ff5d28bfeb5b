/*
 * Wraps a SKU price record so a grid can show and edit it, both without tax and with tax. Edits
 * write straight into the wrapped PrecioSKUSelectionData, raise PropertyChanged and set
 * IsModified. The Set methods allow an edit without marking the row as modified. Everything reads
 * through Precio, and tax reads also go through Precio.SKUEmpresa, so both must be set before use.
 */
using MileLio.Entities;
using System.Collections.Generic;

namespace MileLio.Common.BL.ParamObjects
{
    /// <summary>
    /// Para mostrar el precio de un SKU en una grilla y editarlo
    /// </summary>
    public class PrecioSKUObject : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Becomes true on the first tracked edit and is never reset to false here.
        /// </summary>
        public bool IsModified { get; private set; }
        /// <summary>
        /// Controls whether the next edit sets IsModified. The Set methods and the constructor
        /// switch it off and always switch it back on in finally.
        /// </summary>
        private bool _SetModified = true;
        public bool IsVisible { get; set; }
        public PrecioSKUSelectionData Precio { get; set; }

        public decimal PrecioBaseReal { get; set; }
        public decimal PrecioComun
        {
            get
            {
                return this.Precio.Precio;
            }
            set
            {
                this.Precio.Precio = value;
                // The event always names "Precio", whichever of the price or percentage changed.
                Notify("Precio");
                if (this._SetModified)
                    this.IsModified = true;
            }
        }

        public double Porcentaje
        {
            get
            {
                return this.Precio.Porcentaje;
            }
            set
            {
                this.Precio.Porcentaje = value;
                Notify("Precio");
                if (this._SetModified)
                    this.IsModified = true;
            }
        }

        public decimal PrecioMasIVA
        {
            get
            {
                // For example, 100 at a rate of 22 reads as 122. Writing 122 divides back to 100,
                // going through PrecioComun, so it notifies and marks the row modified like a
                // direct edit.
                return this.PrecioComun * (decimal.One + (decimal)ImpuestoTasa / 100);
            }
            set
            {
                PrecioComun = value / (decimal.One + (decimal)ImpuestoTasa / 100);
            }
        }
        public decimal PrecioOriginalMasIVA
        {
            get
            {
                return this.Precio.OriginalPrecio * (decimal.One + (decimal)ImpuestoTasa / 100);
            }
        }

        public double ImpuestoTasa { get { return this.Precio.SKUEmpresa.ImpuestoTasa; } }

        /// <summary>
        /// Lets code load a value without flagging the row as edited. The finally block restores
        /// tracking even if the setter throws.
        /// </summary>
        public void SetPrecioComun(decimal precio, bool setModificed)
        {
            try
            {
                _SetModified = setModificed;
                PrecioComun = precio;
            }
            finally
            {
                _SetModified = true;
            }
        }

        public void SetPorcentaje(double porcentaje, bool setModificed)
        {
            try
            {
                _SetModified = setModificed;
                this.Porcentaje = porcentaje;
            }
            finally
            {
                _SetModified = true;
            }
        }

        public void SetPrecioMasIVA(decimal precio, bool setModificed)
        {
            try
            {
                _SetModified = setModificed;
                PrecioMasIVA = precio;
            }
            finally
            {
                _SetModified = true;
            }
        }

        /// <summary>
        /// IsModified starts false, and PrecioBaseReal becomes 0 when no real price is given.
        /// </summary>
        public PrecioSKUObject(PrecioSKUSelectionData precio, decimal? precioReal)
        {
            try
            {
                IsVisible = true;
                _SetModified = false;
                this.Precio = precio;
                this.PrecioBaseReal = precioReal.GetValueOrDefault();
            }
            finally
            {
                _SetModified = true;
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void Notify(string prop)
        {
            // The handler is checked for null, so raising an event with no subscribers is a no-op.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
            }
        }
    }
}

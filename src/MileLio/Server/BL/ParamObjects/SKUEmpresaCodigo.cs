/*
 * Describes a company SKU with its product data and its list of barcodes, and tracks modification
 * on each barcode. The constructor starts with an empty list because every derived member queries
 * it directly, so setting CodigosBarra to null later makes those members throw. CodigoInterno
 * reads and edits the barcode flagged as internal, and IsModified gathers or resets the flags on
 * the barcodes.
 */
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Server.BL.ParamObjects
{
    public class SKUEmpresaCodigo
    {
        public Int64 IDSKUEmpresa { get; set; }
        public Int64 IDProducto { get; set; }
        public string Producto { get; set; }
        public string ProductoCodigo { get; set; }
        public string Talle { get; set; }
        public string Calidad { get; set; }
        public bool EsSaldo { get; set; }

        public string TemporadaNombre { get; set; }

        public List<SKUEmpresaCodigoCodigoBarras> CodigosBarra { get; set; }

        /// <summary>
        /// Returns a new filtered list on each call, but its elements are the same objects held in
        /// CodigosBarra.
        /// </summary>
        public List<SKUEmpresaCodigoCodigoBarras> CodigosBarraNotNull {
            get { return this.CodigosBarra.Where(x => !x.CodigoBarras.IsNullOrWhiteSpace()).ToList(); }
        }

        public string CodigoInterno
        {
            get
            {
                return this.CodigosBarra.Where(x => x.EsInterno)
                                        .Select(x => x.CodigoBarras)
                                        .FirstOrDefault();
            }
            // Changes only the first internal barcode and marks it modified. If no barcode is
            // internal, the value is dropped and nothing is added.
            set {
                var codigoEncontrado = this.CodigosBarra.Where(x => x.EsInterno).FirstOrDefault();

                if (codigoEncontrado != null) {
                    codigoEncontrado.CodigoBarras = value;
                    codigoEncontrado.IsModified = true;
                }
            }
        }

        public SKUEmpresaCodigo()
        {
            this.CodigosBarra = new List<SKUEmpresaCodigoCodigoBarras>();
        }

        /// <summary>
        /// Reads true when any barcode is modified. Setting it copies the value to every barcode,
        /// so false clears all the flags.
        /// </summary>
        public bool IsModified
        {
            get
            {
                return this.CodigosBarra.Any(x => x.IsModified);
            }
            set
            {
                this.CodigosBarra.ForEach(x => x.IsModified = value);
            }
        }

		#region SKU Compra
		public SKUEmpresaSelectionData SKUEmpresa { get; set; }
        public string Proveedor { get; set; }
        #endregion
    }
}

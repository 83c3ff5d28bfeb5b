/*
 * Flat, serializable barcode selection row linking a barcode to a company SKU and, optionally, to
 * a supplier with that supplier's own code and name.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;

namespace MileLio.Entities {
    [Serializable]
    public class CodigoBarraSelectionData : EntitySelectionData<CodigoBarra> {

        public long IdCodigoBarra { get; set; }
        public long IdSkuEmpresa { get; set; }
        public string CodigoBarras { get; set; }
        public long? IdProveedor { get; set; }
        public string CodigoProveedor { get; set; }
        public string NombreProveedor { get; set; }
        

    }
}

/*
 * Holds one barcode of a SKU with its internal flag and a modified flag, which SKUEmpresaCodigo
 * reads and sets.
 */
using MileLio.Commons.Utils;
using System;

namespace MileLio.Server.BL.ParamObjects
{
    public class SKUEmpresaCodigoCodigoBarras
    {
        public Int64 IDCodigoBarras { get; set; }
        public string CodigoBarras { get; set; }
        public bool EsInterno { get; set; }
        public bool IsModified { get; set; }
    }
}

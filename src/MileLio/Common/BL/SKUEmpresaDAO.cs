using System.Linq;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    /// <summary>
    /// The company SKUs as one queryable table: code, description and EAN from the ALL_SKU_INFO
    /// view, and the company stock as the sum of the SKU's locations.
    /// </summary>
    public class SKUEmpresaDAO
    {
        private readonly MileLioEntities context;

        public SKUEmpresaDAO(MileLioEntities context)
        {
            this.context = context;
        }

        public IQueryable<Fila> Table
        {
            get
            {
                return from s in context.EmptySKUEmpresaSet
                       let i = context.ALL_SKU_INFO.FirstOrDefault(x => x.ID_SKU_Empresa == s.IDSKUEmpresa)
                       select new Fila
                       {
                           ID = s.IDSKUEmpresa,
                           EmpresaID = s.IDEmpresa,
                           Codigo = i.Codigo_Interno,
                           Descripcion = i.Descripcion,
                           SKUPadre = new FilaSKU { EAN = i.Codigo_Barras },
                           StockEmpresa = context.EmptySKUEmpresaUbicacionSet.Where(u => u.IDSKUEmpresa == s.IDSKUEmpresa).Sum(u => (double?)u.Cantidad) ?? 0
                       };
            }
        }

        public class Fila
        {
            public long ID { get; set; }
            public long EmpresaID { get; set; }
            public string Codigo { get; set; }
            public string Descripcion { get; set; }
            public FilaSKU SKUPadre { get; set; }
            public double StockEmpresa { get; set; }
        }

        /// <summary>The parent SKU of a company SKU.</summary>
        public class FilaSKU
        {
            public string EAN { get; set; }
        }
    }
}

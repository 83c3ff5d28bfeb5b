/*
 * Selection row for a branch, with its code, name, type, company data, phones, images and
 * addresses. IDSucursal mirrors ID, GrupoSucursal joins the names of the branch's groups, and
 * ToString returns Nombre.
 */
using System.Collections.Generic;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Entities
{
    public class SucursalSelectionData : EntitySelectionData<Sucursal>
    {
        public long IDSucursal { get { return ID; } }

        public string Codigo { get; set; } 
        public string Nombre { get; set; }
        public TipoSucursal TipoSucursal { get; set; } 
        public IEnumerable<GrupoSucursales> GruposSucursales { get; set; }
        /// <summary>
        /// Joins group names with ", " and cuts the final separator. For example, groups Norte and
        /// Sur give "Norte, Sur", and no groups give "". A null GruposSucursales makes the foreach
        /// throw.
        /// </summary>
        public string GrupoSucursal { get { string result = ""; foreach (var x in GruposSucursales) { result = result + x.Nombre + ", "; } if (result.Length > 1) { result = result.Substring(0, result.Length - 2); } return result; } }

        public SucursalSelectionData()
		{
			// Starts with an empty group list so GrupoSucursal can be read before any groups are
			// assigned.
			GruposSucursales = new List<GrupoSucursales>();
		}

        public override string ToString()
        {
            return Nombre;
        }
        public string Empresa { get; set; }
        public string EmpresaNroRegistroImpositivo { get; set; }
        public string EmpresaRazonSocial { get; set; }
        public string Telefono2 { get; set; }
        public string Telefono1 { get; set; }
        public long? IDImagen { get; set; }
        public byte[] Thumbnail { get; set; }
        public string DescripcionAbreviada { get; set; }

        public bool Borrado { get; set; }
        public bool EsConsignacion { get; set; }

        public DireccionSelectionData EmpresaDireccion { get; set; }
        public DireccionSelectionData SucursalDireccion { get; set; }
        public long? IDImagenReportes { get; set; }
        public byte[] ThumbnailReportes { get; set; }
	}
}

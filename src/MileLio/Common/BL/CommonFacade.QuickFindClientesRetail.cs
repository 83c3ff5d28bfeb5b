/*
 * Runs a quick text search over retail end clients and turns each match into a compact result row,
 * passing the generic QuickFind a set from the context returned by GetContext(qHelper), a
 * search-text filter, a column projection and a mapping from that projection to the result.
 */
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Transactions;

using Microsoft.VisualBasic;
using System.Data.Entity;
using System.Data.SqlClient;

using MileLio.Entities;

using MileLio.Common.BL.Utils;
using MileLio.Entities.PresentationModelDefinitions;
using MileLio.Entities.Utils;




namespace MileLio.Common.BL {
	public partial class CommonFacade {
		public List<QuickFindClientesRetailResult> QuickFindClientesRetail(string searchText, int maxResultsCount, QueryHelper qHelper = null) {
			// Telefono takes the first non-empty of Telefono1, Telefono2 and Celular, otherwise
			// Fax even when empty; for example, an empty Telefono1 and a Telefono2 of "555" give
			// "555". A null Apellido leaves FullNombre with a trailing space.
			return QuickFind<ClienteFinalRetail, QuickFindClientesRetailResult>(searchText, maxResultsCount, GetContext(qHelper).EmptyClienteFinalRetailSet, FilterClientesRetailBySearchText,
				x => new {
					x.DocumentoIdentidad,
					x.Nombre,
					x.Apellido,
					x.Email,
					x.Telefono1,
					x.Telefono2,
					x.Celular,
					x.Fax,
					x.NumeroRegistroImpositivo,
					x.EmpresaCliente
				}, (dynamic x) => new QuickFindClientesRetailResult() {
					DocumentoIdentidad = x.DocumentoIdentidad,
					FullNombre = string.Format("{0} {1}", x.Nombre, x.Apellido),
					Email = x.Email,
					Telefono = !string.IsNullOrEmpty(x.Telefono1) ? x.Telefono1 :
						!string.IsNullOrEmpty(x.Telefono2) ? x.Telefono2 :
						!string.IsNullOrEmpty(x.Celular) ? x.Celular :
						x.Fax,
					Rut = x.NumeroRegistroImpositivo,
					RazonSocial = x.EmpresaCliente
				}, qHelper);
		}
	}
}

/*
 * Flat address record for display, built from a Direccion entity by CreateSelectionDataFromEntity.
 * DireccionCompleta and DireccionCorta assemble text from the parts, adding each optional part
 * with its own prefix only when that part is not blank. ToString returns the full form.
 */
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
	public class DireccionSelectionData : EntitySelectionData<Direccion>
    {

		public override string ToString()
		{
			return DireccionCompleta;
		}

		public string DireccionCompleta
		{
			get
			{
				// Street and number are always printed. For example, Calle "Rivera", Numero "12",
				// Apartamento "3" and Ciudad "Centro" give "Rivera 12  / 3, Centro", with two
				// spaces because both the template and the prefix add one. Without the apartment,
				// the result is "Rivera 12 , Centro".
				return $"{Calle} {Numero} {(Apartamento.IsNullOrWhiteSpace() ? "" : " / " + Apartamento)}{(CodigoPostal.IsNullOrWhiteSpace() ? "" : ", CP:" + CodigoPostal)}{(Ciudad.IsNullOrWhiteSpace() ? "" : ", " + Ciudad)}{(Localidad.IsNullOrWhiteSpace() ? "" : ", " + Localidad)}{(Estado.IsNullOrWhiteSpace() ? "" : ", " + Estado)}{(Pais.IsNullOrWhiteSpace() ? "" : ", " + Pais)}";
			}
		}

		public string DireccionCorta
		{
			get
			{
				// Keeps only street, number, apartment and Ciudad, leaving out CodigoPostal,
				// Localidad, Estado and Pais.
				return $"{Calle} {Numero} {(Apartamento.IsNullOrWhiteSpace() ? "" : " / " + Apartamento)}{(Ciudad.IsNullOrWhiteSpace() ? "" : ", " + Ciudad)}";
			}
		}

		/// <summary>
		/// A null entity yields null. ID is taken from entity.IDDireccion.
		/// </summary>
		public override EntitySelectionData<Direccion> CreateSelectionDataFromEntity(Direccion entity)
		{
			if (entity == null)
			{
				return null;
			}
			return new DireccionSelectionData
			{
				Apartamento = entity.Apartamento,
				Calle = entity.Calle,
				Ciudad = entity.Ciudad,
				CodigoPostal = entity.CodigoPostal,
				ID = entity.IDDireccion,
				Localidad = entity.Localidad,
				Numero = entity.Numero,
				Pais = entity.Pais,
				Estado = entity.Estado
			};
		}
	
        public string Apartamento { get; set; }
        public string Calle { get; set; }
        public string Ciudad { get; set; }
        public string CodigoPostal { get; set; }
        public string Localidad { get; set; }
        public string Numero { get; set; }
        public string Pais { get; set; }
        public string Estado { get; set; }
    }
}

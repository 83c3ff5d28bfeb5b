using MileLio.Commons.Utils;

namespace MileLio.Entities.Utils
{
	/// <summary>
	/// Carries one mapping between a code in an external system and the MileLio code for an
	/// entity; IDSucursal is nullable, so a mapping need not belong to one branch.
	/// </summary>
	public class MapeoBinDTO: Commons.Interfaces.IMapeoCodigosSistema
	{
		public string NombreSistemaExterno {get;set;}
		public string CodigoExterno { get; set; }
		public string DescripcionExterna { get; set; }
		public string DatosAdicionales {get;set;}
		public string CodigoMileLio { get; set; }
		public MapeCodigosSistemaTipoEntidad Entidad { get; set; }
		public long? IDSucursal { get; set; }	
	}
}

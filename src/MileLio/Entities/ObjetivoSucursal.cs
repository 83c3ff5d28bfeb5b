/*
 * Adds a typed view of tTipo, input checks, display text, the business unique key and equality to
 * the same entity.
 */
using System.Runtime.Serialization;

namespace MileLio.Entities
{
	using System.Collections.Generic;
	using System.Runtime.Serialization.Json;
	using MileLio.Commons.Exceptions.Validation;
	using MileLio.Commons.Interfaces;
	using MileLio.Commons.Utils;

    // ObjetivoSucursal
    [DataContract(IsReference = true)]
    [KnownType(typeof(Sucursal))]
	public partial class ObjetivoSucursal : ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
    	public TipoObjetivo Tipo
        {
            // Plain casts both ways, so an int with no matching TipoObjetivo member passes through
            // unchanged.
            get { return (TipoObjetivo)this.tTipo; }
            set { this.tTipo= (int)value; }
        }
    
        public void Validate()
        {
            // Trimmed values are written back through the setters, so they become tracked changes
            // when they differ, and the checks below see the trimmed text.
            this.Codigo = this.Codigo.TrimOrEmpty();
            this.Descripcion = this.Descripcion.TrimOrEmpty();

            if(string.IsNullOrEmpty(this.Codigo)){ throw new InvalidPropertyValueException(this, "Codigo"); }
            if(this.Sucursal == null) { throw new InvalidPropertyValueException(this, "Sucursal"); }
            
            // The lifted comparison is false when VigenciaHasta is null, so an objective with no
            // end date passes.
            if(this.VigenciaDesde > this.VigenciaHasta) { throw new InvalidPropertyValueException(this, "Vigencia"); }
        }
        
        public override string ToString()
        {
            // A null Sucursal gives an empty string, as does a null decimal's ToString.
            return this.Sucursal?.ToString() + " | " + this.Tipo.ToString() + " - " + this.Codigo + " - " + this.Descripcion + " (" + this.ObjetivoMonto.ToString() + " - " + this.ObjetivoUnidades.ToString() + ")";
        }

		/// <summary>
		/// Devuelve un listado con todos los parámetros para definir una llave única a nivel negocio
		/// </summary>
		public List<UniqueConstraint> GetUniqueKeyProperties()
		{
			var uniqueConstraints = new List<UniqueConstraint>();
			// One constraint over type, code, branch and start date.
			uniqueConstraints.Add(new UniqueConstraint<ObjetivoSucursal>(null, x => x.tTipo, x => x.Codigo, x => x.Sucursal,  x => x.VigenciaDesde));
			return uniqueConstraints;
		}

        public override bool Equals(object o)
        {
            // Equality is delegated to IsEntityEqual.
            return this.IsEntityEqual(o);
        }
    }
}

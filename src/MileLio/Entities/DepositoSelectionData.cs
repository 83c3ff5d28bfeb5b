/*
 * Builds a flat row for depot selection lists: CreateSelectionDataFromEntity copies a depot's
 * code, name, flags and branch name, and ToString joins name and branch for display.
 */
using MileLio.Entities.Attributes;
using System;

namespace MileLio.Entities
{
    /// <summary>
    /// Depot entry for selection lists.
    /// </summary>
    public class DepositoSelectionData : EntitySelectionData<Deposito>
    {
        [SourceEntityProperty("Codigo")]
        public string Codigo { get; set; }

        [SourceEntityProperty("Nombre")]
        public string Nombre { get; set; }

        [SourceEntityProperty("Sucursal", "Nombre")]
        public string Sucursal { get; set; }

        [SourceEntityProperty("EsLogico")]
        public bool EsLogico { get; set; }

        [SourceEntityProperty("EnvioWeb")]
        public bool EnvioWeb { get; set; }

        /// <summary>
        /// Shown as "name - branch", e.g. "Central - Norte".
        /// </summary>
        public override string ToString()
        {
			return Commons.Utils.StringUtils.FormatString("{0} - {1}", this.Nombre, this.Sucursal);
        }

        public override EntitySelectionData<Deposito> CreateSelectionDataFromEntity(Deposito entity)
        {
            if (entity == null)
            {
                // A null depot fails right away instead of yielding a row with default values.
                throw new ArgumentNullException("entity");
            }

            // A depot with no branch gets an empty Sucursal, so ToString is passed an empty
            // string, not null, for the branch part.
            return new DepositoSelectionData()
            {
                ID = entity.ID,
                Nombre = entity.Nombre,
                Sucursal = entity.Sucursal?.Nombre ?? "",
                EsLogico = entity.EsLogico,
                EnvioWeb = entity.EnvioWeb,
				Codigo = entity.Codigo
            };
        }
    }
}

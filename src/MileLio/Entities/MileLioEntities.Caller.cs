using System;
using System.Data.Entity.Core.Objects;

namespace MileLio.Entities
{
    public partial class MileLioEntities
    {
        /// <summary>
        /// User on whose behalf this context saves; AddAuditData stamps it on audited entities.
        /// </summary>
        public Usuario CallerUser { get; set; }

        public Empresa Empresa { get; set; }

        public Sucursal Sucursal { get; set; }

        public POS POS { get; set; }

        /// <summary>
        /// Before each save, validates the added and modified entities and fills in their audit
        /// data.
        /// </summary>
        private void OnSavingChanges(object sender, EventArgs e)
        {
            this.ValidateChanges((ObjectContext)sender);
        }

        /// <summary>
        /// Hook run once per context after the handlers are attached. Entity Framework caches
        /// query plans by default, so nothing more is needed unless a partial part supplies it.
        /// </summary>
        partial void EnablePlanCaching();
    }
}

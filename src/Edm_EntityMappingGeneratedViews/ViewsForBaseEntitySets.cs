namespace Edm_EntityMappingGeneratedViews
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Infrastructure.MappingViews;

    /// <summary>
    /// The EF6 side of the pre-generated views in OTAContext.Views.cs: hands Entity Framework the
    /// view of each extent that fragment holds. It is used only where an assembly registers it
    /// with DbMappingViewCacheTypeAttribute for a model whose mapping hash matches.
    /// </summary>
    public sealed partial class ViewsForBaseEntitySets4A3222ECBF370D4549A5FADA32A6BC1F56EC345CBE41496306466F668E2AC1C0
    {
        public override string MappingHashValue
        {
            get { return "4A3222ECBF370D4549A5FADA32A6BC1F56EC345CBE41496306466F668E2AC1C0"; }
        }

        public override DbMappingView GetView(EntitySetBase extent)
        {
            if (extent == null)
                throw new ArgumentNullException("extent");
            string name = extent.EntityContainer.Name + "." + extent.Name;
            foreach (KeyValuePair<string, string> view in new[] { GetView535(), GetView536(), GetView537(), GetView538(), GetView539(), GetView540() })
            {
                if (view.Key == name)
                    return new DbMappingView(view.Value);
            }
            return null;
        }
    }
}

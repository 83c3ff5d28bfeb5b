/*
 * Supplies precompiled Entity Framework 6 mapping views as Entity SQL text, so the runtime can
 * take them from this DbMappingViewCache subclass instead of building them from the mapping at
 * startup. Each method returns a pair: the key is an entity set's container-qualified name and the
 * value is the view for that set. The first three methods build store-table rows from the
 * conceptual sets, which is the direction used when saving. The last three rebuild conceptual
 * entities from those tables, which is the direction used when querying. The two directions mirror
 * each other column for column, so a change to the mapping requires regenerating both together.
 */
namespace Edm_EntityMappingGeneratedViews
{
    using System.Data.Entity.Core.Mapping;
    using System.Data.Entity.Infrastructure.MappingViews;
    
    #pragma warning disable 1591
    
    public sealed partial class ViewsForBaseEntitySets4A3222ECBF370D4549A5FADA32A6BC1F56EC345CBE41496306466F668E2AC1C0 : DbMappingViewCache
    {
        /// <summary>
        /// Store-side view for the Archivo table. Each ArchivoSet entity becomes one row, and some
        /// property names gain underscores as column names, for example IDArchivo becomes
        /// ID_Archivo and FechaBorrado becomes Fecha_Borrado. Nombre, Descripcion, Borrado and the
        /// Dato fields keep their names.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string,string> GetView535()
        {
            // The key must match the store entity set name exactly for the lookup to succeed. The
            // constructor arguments are positional, so their order has to follow the property
            // order of the store type. Dotted aliases are bracketed because Entity SQL would
            // otherwise read the dot as member access. The outer constructor never reads _from0,
            // and with a single source set it is always true.
            return new System.Collections.Generic.KeyValuePair<string,string>("MileLioModelStoreContainer.Archivo", @"
    SELECT VALUE -- Constructing Archivo
        [MileLioModel.Store.Archivo](T1.[Archivo.ID_Archivo], T1.Archivo_Nombre, T1.Archivo_Descripcion, T1.Archivo_Borrado, T1.[Archivo.Fecha_Borrado], T1.[Archivo.Usr_Creacion], T1.[Archivo.Fecha_Creacion], T1.[Archivo.Usr_Modificacion], T1.[Archivo.Fecha_Modificacion], T1.[Archivo.Row_Version], T1.Archivo_Dato1, T1.Archivo_Dato2, T1.Archivo_Dato3, T1.Archivo_Dato4, T1.Archivo_Dato5, T1.Archivo_Dato6)
    FROM (
        SELECT 
            T.IDArchivo AS [Archivo.ID_Archivo], 
            T.Nombre AS Archivo_Nombre, 
            T.Descripcion AS Archivo_Descripcion, 
            T.Borrado AS Archivo_Borrado, 
            T.FechaBorrado AS [Archivo.Fecha_Borrado], 
            T.UsrCreacion AS [Archivo.Usr_Creacion], 
            T.FechaCreacion AS [Archivo.Fecha_Creacion], 
            T.UsrModificacion AS [Archivo.Usr_Modificacion], 
            T.FechaModificacion AS [Archivo.Fecha_Modificacion], 
            T.RowVersion AS [Archivo.Row_Version], 
            T.Dato1 AS Archivo_Dato1, 
            T.Dato2 AS Archivo_Dato2, 
            T.Dato3 AS Archivo_Dato3, 
            T.Dato4 AS Archivo_Dato4, 
            T.Dato5 AS Archivo_Dato5, 
            T.Dato6 AS Archivo_Dato6, 
            True AS _from0
        FROM MileLioEntities.ArchivoSet AS T
    ) AS T1" );
        }
        /// <summary>
        /// Store-side view for the attachment link table. Its three columns, ID_Archivo, ID_Entidad
        /// and ID_Tipo_Entidad, come straight from the three identifiers on
        /// EntidadArchivoAdjuntoSet. Unlike Archivo and Tipo_Entidad, it carries no audit or
        /// RowVersion columns.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string,string> GetView536()
        {
            // Adding a column to this table means adding it both here and in the matching query
            // view in GetView539, at the same position in each.
            return new System.Collections.Generic.KeyValuePair<string,string>("MileLioModelStoreContainer.Entidad_Archivo_Adjunto", @"
    SELECT VALUE -- Constructing Entidad_Archivo_Adjunto
        [MileLioModel.Store.Entidad_Archivo_Adjunto](T1.[Entidad_Archivo_Adjunto.ID_Archivo], T1.[Entidad_Archivo_Adjunto.ID_Entidad], T1.[Entidad_Archivo_Adjunto.ID_Tipo_Entidad])
    FROM (
        SELECT 
            T.IDArchivo AS [Entidad_Archivo_Adjunto.ID_Archivo], 
            T.IDEntidad AS [Entidad_Archivo_Adjunto.ID_Entidad], 
            T.IDTipoEntidad AS [Entidad_Archivo_Adjunto.ID_Tipo_Entidad], 
            True AS _from0
        FROM MileLioEntities.EntidadArchivoAdjuntoSet AS T
    ) AS T1" );
        }
        /// <summary>
        /// Store-side view for Tipo_Entidad, with thirteen values per row. Only IDTipoEntidad,
        /// NombreEntidad and the audit fields gain underscores; the Dato1 to Dato6 fields pass
        /// through unchanged.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string,string> GetView537()
        {
            // Unlike the Archivo view, every alias here is bracketed, including the Dato fields.
            // The brackets only quote the name and do not change the value.
            return new System.Collections.Generic.KeyValuePair<string,string>("MileLioModelStoreContainer.Tipo_Entidad", @"
    SELECT VALUE -- Constructing Tipo_Entidad
        [MileLioModel.Store.Tipo_Entidad](T1.[Tipo_Entidad.ID_Tipo_Entidad], T1.[Tipo_Entidad.Nombre_Entidad], T1.[Tipo_Entidad.Usr_Creacion], T1.[Tipo_Entidad.Fecha_Creacion], T1.[Tipo_Entidad.Usr_Modificacion], T1.[Tipo_Entidad.Fecha_Modificacion], T1.[Tipo_Entidad.Row_Version], T1.[Tipo_Entidad.Dato1], T1.[Tipo_Entidad.Dato2], T1.[Tipo_Entidad.Dato3], T1.[Tipo_Entidad.Dato4], T1.[Tipo_Entidad.Dato5], T1.[Tipo_Entidad.Dato6])
    FROM (
        SELECT 
            T.IDTipoEntidad AS [Tipo_Entidad.ID_Tipo_Entidad], 
            T.NombreEntidad AS [Tipo_Entidad.Nombre_Entidad], 
            T.UsrCreacion AS [Tipo_Entidad.Usr_Creacion], 
            T.FechaCreacion AS [Tipo_Entidad.Fecha_Creacion], 
            T.UsrModificacion AS [Tipo_Entidad.Usr_Modificacion], 
            T.FechaModificacion AS [Tipo_Entidad.Fecha_Modificacion], 
            T.RowVersion AS [Tipo_Entidad.Row_Version], 
            T.Dato1 AS [Tipo_Entidad.Dato1], 
            T.Dato2 AS [Tipo_Entidad.Dato2], 
            T.Dato3 AS [Tipo_Entidad.Dato3], 
            T.Dato4 AS [Tipo_Entidad.Dato4], 
            T.Dato5 AS [Tipo_Entidad.Dato5], 
            T.Dato6 AS [Tipo_Entidad.Dato6], 
            True AS _from0
        FROM MileLioEntities.TipoEntidadSet AS T
    ) AS T1" );
        }
        /// <summary>
        /// Reverse direction of the store view for Archivo: reads columns from the store table and
        /// builds MileLioModel.Archivo entities for queries against ArchivoSet.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string,string> GetView538()
        {
            // Column names are mapped back the other way, for example Fecha_Borrado becomes
            // FechaBorrado, so this list has to stay the inverse of GetView535. Sixteen values are
            // passed, and a mismatch in count or order would either fail or put values into the
            // wrong properties.
            return new System.Collections.Generic.KeyValuePair<string,string>("MileLioEntities.ArchivoSet", @"
    SELECT VALUE -- Constructing ArchivoSet
        [MileLioModel.Archivo](T1.Archivo_IDArchivo, T1.Archivo_Nombre, T1.Archivo_Descripcion, T1.Archivo_Borrado, T1.Archivo_FechaBorrado, T1.Archivo_UsrCreacion, T1.Archivo_FechaCreacion, T1.Archivo_UsrModificacion, T1.Archivo_FechaModificacion, T1.Archivo_RowVersion, T1.Archivo_Dato1, T1.Archivo_Dato2, T1.Archivo_Dato3, T1.Archivo_Dato4, T1.Archivo_Dato5, T1.Archivo_Dato6)
    FROM (
        SELECT 
            T.ID_Archivo AS Archivo_IDArchivo, 
            T.Nombre AS Archivo_Nombre, 
            T.Descripcion AS Archivo_Descripcion, 
            T.Borrado AS Archivo_Borrado, 
            T.Fecha_Borrado AS Archivo_FechaBorrado, 
            T.Usr_Creacion AS Archivo_UsrCreacion, 
            T.Fecha_Creacion AS Archivo_FechaCreacion, 
            T.Usr_Modificacion AS Archivo_UsrModificacion, 
            T.Fecha_Modificacion AS Archivo_FechaModificacion, 
            T.Row_Version AS Archivo_RowVersion, 
            T.Dato1 AS Archivo_Dato1, 
            T.Dato2 AS Archivo_Dato2, 
            T.Dato3 AS Archivo_Dato3, 
            T.Dato4 AS Archivo_Dato4, 
            T.Dato5 AS Archivo_Dato5, 
            T.Dato6 AS Archivo_Dato6, 
            True AS _from0
        FROM MileLioModelStoreContainer.Archivo AS T
    ) AS T1" );
        }
        /// <summary>
        /// Query view that rebuilds EntidadArchivoAdjunto entities from the link table, reversing
        /// the three column renames made in GetView536.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string,string> GetView539()
        {
            return new System.Collections.Generic.KeyValuePair<string,string>("MileLioEntities.EntidadArchivoAdjuntoSet", @"
    SELECT VALUE -- Constructing EntidadArchivoAdjuntoSet
        [MileLioModel.EntidadArchivoAdjunto](T1.EntidadArchivoAdjunto_IDArchivo, T1.EntidadArchivoAdjunto_IDEntidad, T1.EntidadArchivoAdjunto_IDTipoEntidad)
    FROM (
        SELECT 
            T.ID_Archivo AS EntidadArchivoAdjunto_IDArchivo, 
            T.ID_Entidad AS EntidadArchivoAdjunto_IDEntidad, 
            T.ID_Tipo_Entidad AS EntidadArchivoAdjunto_IDTipoEntidad, 
            True AS _from0
        FROM MileLioModelStoreContainer.Entidad_Archivo_Adjunto AS T
    ) AS T1" );
        }
        /// <summary>
        /// Query view building MileLioModel.TipoEntidad from the Tipo_Entidad table; the projected
        /// field count of thirteen must match the entity type's property count.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string,string> GetView540()
        {
            // Reads from MileLioModelStoreContainer.Tipo_Entidad, the same store set that
            // GetView537 fills, so the two column lists must stay in step. For instance,
            // Row_Version comes back as RowVersion in the seventh position, and Nombre_Entidad
            // comes back as NombreEntidad in the second.
            return new System.Collections.Generic.KeyValuePair<string,string>("MileLioEntities.TipoEntidadSet", @"
    SELECT VALUE -- Constructing TipoEntidadSet
        [MileLioModel.TipoEntidad](T1.TipoEntidad_IDTipoEntidad, T1.TipoEntidad_NombreEntidad, T1.TipoEntidad_UsrCreacion, T1.TipoEntidad_FechaCreacion, T1.TipoEntidad_UsrModificacion, T1.TipoEntidad_FechaModificacion, T1.TipoEntidad_RowVersion, T1.TipoEntidad_Dato1, T1.TipoEntidad_Dato2, T1.TipoEntidad_Dato3, T1.TipoEntidad_Dato4, T1.TipoEntidad_Dato5, T1.TipoEntidad_Dato6)
    FROM (
        SELECT 
            T.ID_Tipo_Entidad AS TipoEntidad_IDTipoEntidad, 
            T.Nombre_Entidad AS TipoEntidad_NombreEntidad, 
            T.Usr_Creacion AS TipoEntidad_UsrCreacion, 
            T.Fecha_Creacion AS TipoEntidad_FechaCreacion, 
            T.Usr_Modificacion AS TipoEntidad_UsrModificacion, 
            T.Fecha_Modificacion AS TipoEntidad_FechaModificacion, 
            T.Row_Version AS TipoEntidad_RowVersion, 
            T.Dato1 AS TipoEntidad_Dato1, 
            T.Dato2 AS TipoEntidad_Dato2, 
            T.Dato3 AS TipoEntidad_Dato3, 
            T.Dato4 AS TipoEntidad_Dato4, 
            T.Dato5 AS TipoEntidad_Dato5, 
            T.Dato6 AS TipoEntidad_Dato6, 
            True AS _from0
        FROM MileLioModelStoreContainer.Tipo_Entidad AS T
    ) AS T1" );
        }
    }
    
    #pragma warning restore 1591
}

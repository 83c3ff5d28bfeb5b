/*
 * Adds the parameterless constructor, which starts CantidadDigitos at 2, and two computed
 * read-only properties: Nombre passed through StringUtils.QuitSpaces_Dots_Dash, and whether any
 * child category is not marked Borrado.
 */
namespace MileLio.Entities
{
    using System;
    using MileLio.Commons.Utils;
    using System.Linq;
    using MileLio.Commons.Exceptions;
    using MileLio.Commons.Interfaces;
    using System.Data.Entity;

    public partial class CategoriaProducto  : MileLio.Commons.Interfaces.ISTAuditableEntity, MileLio.Commons.Interfaces.ISTEntity
    {
        public CategoriaProducto()
        {
            CantidadDigitos = 2;
        }

        
        public string NombreWithoutSpaces
        {
            get
            {
                return StringUtils.QuitSpaces_Dots_Dash(Nombre);
            }
        }

        public bool TieneHijasActivas
        {
            get
            {
                // The CategoriasHijas getter never returns null, so the result comes from counting
                // the children whose Borrado is false.
                return CategoriasHijas == null ? false : CategoriasHijas.Count(x => !x.Borrado) > 0;
            }
        }


    }


   
   

}

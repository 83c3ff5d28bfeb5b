/*
 * Builds a flat list of price-list selection records from every stored price list, then links each
 * record to its base record within that same list. Loading happens first, then a second pass
 * resolves the links.
 */
using MileLio.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr : BLManager
    {
        private List<ListaPrecioSelectionData> GetAllListaPrecioSelectionDataWithFullStructureLoaded()
        {
            // Eager-loads ListaBase in the same query so the projection below can read its
            // IDListaPrecio.
            List<ListaPrecio> listas = Context._EmptyListaPrecioSet.Include(x => x.ListaBase).ToList();

            List<ListaPrecioSelectionData> result = new List<ListaPrecioSelectionData>();
            result.AddRange(listas.Select(lista => new ListaPrecioSelectionData()
            {
                ID = lista.ID,
                Nombre = lista.Nombre,
                TipoPreciosLista = lista.TipoPreciosLista,
                IDListaPrecioBase = lista.ListaBase == null ? null : (long?)lista.ListaBase.IDListaPrecio
            }
            ).ToList());

            // A separate pass is needed because a base list may come after the list that refers to
            // it.
            foreach (ListaPrecioSelectionData lista in result)
            {
                if (lista.IDListaPrecioBase.HasValue)
                {
                    // Stays null if the base ID isn't among the loaded records, and throws if two
                    // records share that ID.
                    lista.ListaPrecioBase = result.SingleOrDefault(x => x.ID == lista.IDListaPrecioBase);
                }
            }

            return result;
        }
    }
}

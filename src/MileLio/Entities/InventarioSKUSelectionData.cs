/*
 * Tracks one SKU line of an inventory count, including per-sector counted quantities kept in
 * SectoresCantidades. RemoveSector, UpdateSector and the nested row's Cantidad setter adjust
 * CantidadContada by removing the old sector amount and adding the new one. AddSector changes only
 * the dictionary and leaves CantidadContada as it is. ListSectoresCantidades wraps each entry in
 * an editable row that points back at this object, and GetSectoresCantidadesForSave writes the
 * entries out as sector=amount pairs.
 */
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    public class InventarioSKUSelectionData : EntitySelectionData<InventarioSKU>
    {
        public InventarioSelectionData Inventario { get; set; }
        public string CodigoBarras { get; set; }
        public double CantidadTeorica { get; set; }
        public double CantidadContada { get; set; }
        public string Sector { get; set; }        
        public long IDSKUEmpresa { get; set; }
        public SKUEmpresaSelectionData SKUEmpresa { get; set; }
        /// <summary>
        /// Maps sector name to counted quantity and starts empty. Keys use the default string
        /// comparer, so "A" and "a" are different sectors.
        /// </summary>
        public Dictionary<string, double> SectoresCantidades = new Dictionary<string, double>();

        /// <summary>
        /// Adds to an existing sector instead of replacing it. For example, AddSector("A", 3) and
        /// then AddSector("A", 2) leave A at 5, while CantidadContada does not change.
        /// </summary>
        public void AddSector(string sector, double cantidad)
        {
            if (!SectoresCantidades.ContainsKey(sector))
            {
                SectoresCantidades.Add(sector, cantidad);
            }
            else
            {
                SectoresCantidades[sector] += cantidad;
            }
        }

        /// <summary>
        /// Unknown sectors are ignored. A known sector has its amount taken out of CantidadContada
        /// before it is dropped.
        /// </summary>
        public void RemoveSector(string sector)
        {
            if (SectoresCantidades.ContainsKey(sector))
            {
                CantidadContada -= SectoresCantidades[sector];
                SectoresCantidades.Remove(sector);
            }
        }

        /// <summary>
        /// Only existing sectors are changed. For example, with A at 5 and CantidadContada at 12,
        /// UpdateSector("A", 2) leaves A at 2 and CantidadContada at 9.
        /// </summary>
        public void UpdateSector(string sector, int cantidad)
        {
            if (SectoresCantidades.ContainsKey(sector))
            {
                CantidadContada -= SectoresCantidades[sector];
                CantidadContada += cantidad;
                SectoresCantidades[sector] = cantidad;
            }
        }

        public string Sectores
        {
            get
            {
                string result = "";
                // Produces "[A] [B] " with a trailing space, in the dictionary's enumeration
                // order.
                ListSectores.ForEach(x => result = result + "[" + x + "] ");
                return result;
            }

        }
        /// <summary>
        /// Returns a fresh copy of the keys on every read, so adding to it does not create sectors.
        /// </summary>
        public List<string> ListSectores { get { return SectoresCantidades.Keys.ToList(); } }

        /// <summary>
        /// Editable view of one sector entry, holding the owner and a key. Reads and writes go
        /// straight to the owner's dictionary and totals.
        /// </summary>
        public class InventarioSKUSelectionSectorCantData
        {
            public InventarioSKUSelectionSectorCantData Self { get { return this; } }
            public InventarioSKUSelectionData Data { get; set; }
            public string Sector { get; set; }
            public double Cantidad
            {
                // Throws KeyNotFoundException when Sector is not in the owner's dictionary.
                get { return Data.SectoresCantidades[Sector]; }
                set
                {
                    // Shifts the owner's total by the difference. For example, a sector at 4 with
                    // a total of 10, set to 6, makes the total 12.
                    Data.CantidadContada -= Data.SectoresCantidades[Sector];
                    Data.CantidadContada += value;

                    if (!Data.SectoresCantidades.ContainsKey(Sector))
                    {
                        Data.SectoresCantidades.Add(Sector, value);
                        return;
                    }

                    Data.SectoresCantidades[Sector] = value;
                }
            }
        }

        /// <summary>
        /// Built anew on each read, with one row per dictionary entry, all pointing at this
        /// instance; editing a row's Cantidad changes this object directly.
        /// </summary>
        public List<InventarioSKUSelectionSectorCantData> ListSectoresCantidades
        {
            get
            {
                return SectoresCantidades.Select(x => new InventarioSKUSelectionSectorCantData { Data = this, Sector = x.Key }).ToList();
            }
        }

        public decimal PrecioUnitario { get; set; }

        /// <summary>
        /// Writes "A=5;B=2": each pair gets a semicolon and the last one is cut, and no sectors
        /// gives "". Amounts use the current culture, so 2.5 may be written as 2,5.
        /// </summary>
        public string GetSectoresCantidadesForSave()
        {
            string result = "";
            foreach (var x in ListSectoresCantidades)
            { 
                result = result + x.Sector + "=" + x.Cantidad + ";";
            }
            if(result.Length>1)
            {
                result = result.Substring(0, result.Length-1);
            }
            return result;
        }
    }
}

/*
 * Projects a price list into a selection row, filled either through SourceEntityProperty or by
 * CreateSelectionDataFromEntity. Colors are stored as "R,G,B" text and exposed as WPF Color values
 * through read/write wrappers. Each list can point to a base list, and SecuenciaPadres walks that
 * chain. Precios holds the list's SKU prices and is created empty by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using MileLio.Entities.Attributes;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    public class ListaPrecioSelectionData : EntitySelectionData<ListaPrecio>
    {
        [SourceEntityProperty("Nombre")]
        public string Nombre { get; set; }

        [SourceEntityProperty("Descripcion")]
        public string Descripcion { get; set; }

        [SourceEntityProperty("Moneda", "Nombre")]
        public string Moneda { get; set; }

        [SourceEntityProperty("Moneda", "Simbolo")]
        public string MonedaSimbolo { get; set; }
        [SourceEntityProperty("Temporada", "Nombre")]
        public string Temporada { get; set; }

        [SourceEntityProperty("TipoRedondeo")]
        public TipoRedondeo TipoRedondeo { get; set; }

        [SourceEntityProperty("TipoListaPrecios")]
        public TipoListaPrecios TipoListaPrecios { get; set; }

        [SourceEntityProperty("TipoPreciosLista")]
        public TipoPreciosLista TipoPreciosLista { get; set; }

        [SourceEntityProperty("VigenciaDesde")]
        public DateTime VigenciaDesde { get; set; }

        [SourceEntityProperty("VigenciaHasta")]
        public DateTime? VigenciaHasta { get; set; }

        [SourceEntityProperty("ColorFondo")]
        public string ColorFondo { get; set; }

        [SourceEntityProperty("ColorFuente")]
        public string ColorFuente { get; set; }

        /// <summary>
        /// Parses ColorFondo: "255,128,0" gives R 255, G 128, B 0. Empty parts are dropped, so
        /// "255,,128,0" reads the same, and null gives black. Fewer than three parts throws on
        /// indexing, and a part outside 0-255 makes Convert.ToByte throw.
        /// </summary>
        public Color MediaColorFondo
        {
            get
            {
                if (this.ColorFondo == null)
                {
                    return Color.FromRgb(0, 0, 0);
                }
                var rgbVolt = this.ColorFondo.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
              return  Color.FromRgb(Convert.ToByte(rgbVolt[0]), Convert.ToByte(rgbVolt[1]), Convert.ToByte(rgbVolt[2]));
            }
            // Writes the decimal "R,G,B" form that the getter reads back. Alpha is not stored, so
            // FromRgb returns it as 255.
            set
            {
                this.ColorFondo = value.R + "," + value.G + "," + value.B;
            }
        }

        /// <summary>
        /// Uses the same format and rules as MediaColorFondo, applied to ColorFuente.
        /// </summary>
        public Color MediaColorFuente
        {
            get
            {
                if (this.ColorFuente == null)
                {
                    return Color.FromRgb(0, 0, 0);
                }
                var rgbVolt = this.ColorFuente.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
                return Color.FromRgb(Convert.ToByte(rgbVolt[0]), Convert.ToByte(rgbVolt[1]), Convert.ToByte(rgbVolt[2]));
            }
            set
            {
                this.ColorFuente = value.R + "," + value.G + "," + value.B;
            }
        }
        
        /// <summary>
        /// CreateSelectionDataFromEntity does not set this link; it fills only
        /// ListaPrecioBaseNombre. The caller links base lists, and SecuenciaPadres follows this
        /// property.
        /// </summary>
        public ListaPrecioSelectionData ListaPrecioBase { get; set; }

        public string ListaPrecioBaseNombre { get; set; }

        public long? IDListaPrecioBase { get; set; }

        public bool Activa { get; set; }

        public Dictionary<long, PrecioSKUSelectionData> Precios { get; set; }
        
        /// <summary>
        /// Creating Precios here lets callers add prices without a null check. The object
        /// initializer in CreateSelectionDataFromEntity runs this constructor too.
        /// </summary>
        public ListaPrecioSelectionData() : base()
        {
            this.Precios = new Dictionary<long, PrecioSKUSelectionData>();
        }

        /// <summary>
        /// Returns this list first, then each base list in turn: A based on B, which is based on C,
        /// gives [A, B, C]. The loop stops only when the chain reaches a list with no base.
        /// </summary>
        public List<ListaPrecioSelectionData> SecuenciaPadres
        {
            get
            {
                var retorno = new List<ListaPrecioSelectionData>();
                ListaPrecioSelectionData curr = this;
                while(curr != null)
                {
                    retorno.Add(curr);
                    curr = curr.ListaPrecioBase == null ? null : curr.ListaPrecioBase;
                }
                return retorno;
            }
        }

        /// <summary>
        /// Copies scalar fields and the names of related records. A missing Temporada becomes "",
        /// while a missing Moneda leaves null. The base name is set only when ListaBase and its
        /// ListaPrecio are both present. The Vigencia dates, the base link and the prices keep
        /// their defaults.
        /// </summary>
        public override EntitySelectionData<ListaPrecio> CreateSelectionDataFromEntity(ListaPrecio entity)
        {
            return new ListaPrecioSelectionData
            {
                ID = entity.ID,
                Nombre = entity.Nombre,
                Descripcion = entity.Descripcion,
                TipoPreciosLista = entity.TipoPreciosLista,
                TipoListaPrecios = entity.TipoListaPrecios,
                TipoRedondeo = entity.TipoRedondeo,
                Temporada = entity.Temporada == null ? "" : entity.Temporada.Nombre,
                Moneda = entity.Moneda?.Nombre,
                MonedaSimbolo = entity.Moneda?.Simbolo,
                ColorFuente = entity.ColorFuente,
                ColorFondo = entity.ColorFondo,
                Activa = entity.Activa,
                ListaPrecioBaseNombre = entity.ListaBase != null && entity.ListaBase.ListaPrecio != null ? entity.ListaBase.ListaPrecio.Nombre : null
            };
        }

        public override string ToString()
        {
            return this.Nombre;
        }

    }
}

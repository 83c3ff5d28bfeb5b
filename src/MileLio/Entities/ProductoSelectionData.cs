/*
 * Defines two projections, one of a product and one of a product as held by a company, with codes,
 * names, season, imaging and reporting flags. The product projection nests its company rows. The
 * company row adds sale and active state, liquidation and saldo flags with snapshots of their
 * loaded values for change detection, a temporality stored as raw int, and a thumbnail getter that
 * treats a one-byte array as no image.
 */
using System.Collections.Generic;
using MileLio.Commons.Utils;

//Este namespace tiene como función la de generar consultas específicas, ligeras y eficientes que reducen la
//cantidad de estructuras que va a usa Entity Fw a la hora de conocer las propiedades de las entidades de negocio
//Solo se debe usar este modelo cuando necesitamos SIEMPRE datos limitados y no estaremos cambiando su estado

namespace MileLio.Entities
{
    public class ProductoSelectionData : EntitySelectionData<Producto>
    {
        public UnidadGestion UnidadGestion { get; set; }
        public string CodigoInterno { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string TipoProducto { get; set; }
        public string Temporada { get; set; }
        public long? IDImagenPrincipal { get; set; }
        /// <summary>
        /// Per-company rows for this product, each a ProductoEmpresaSelectionData.
        /// </summary>
        public IEnumerable<ProductoEmpresaSelectionData> ProductosEmpresa { get; set; }

        public byte[] Thumbnail { get; set; }
        public string ImageURL { get; set; }

        public bool EstadisticaReportes { get; set; }

        #region "Clases Auxiliares"
        /// <summary>
        /// Lists and combos show the internal code; returns null when CodigoInterno was not filled.
        /// </summary>
        public override string ToString()
        {
            return CodigoInterno;
        }
        #endregion

    }

    public class ProductoEmpresaSelectionData : EntitySelectionData<ProductoEmpresa>
    {
        public UnidadGestion UnidadGestion { get; set; }
        public string CodigoInterno { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string TipoProducto { get; set; }
        public bool TemporadaNivelProducto { get; set; }

        private string _Temporada;
        public string Temporada
        {
            get
            {
                // The setter always stores the value, but the getter only exposes it while
                // TemporadaNivelProducto is true, so turning the flag back on shows the value set
                // earlier.
                if (TemporadaNivelProducto)
                    return _Temporada;
                else return null;
            }
            set
            {
                _Temporada = value;
            }
        }

        /// <summary>
        /// Raw int behind Temporalidad; the enum property casts in both directions without checking
        /// that the value is defined.
        /// </summary>
        public int tTemporalidad { get; set; }
        public TemporalidadProducto Temporalidad
        {
            get
            {
                return (TemporalidadProducto)tTemporalidad;
            }
            set
            {
                tTemporalidad = (int)value;
            }
        }

        public bool HabilitadoVenta { get; set; }
        public bool Activo { get; set; }

        public string Empresa { get; set; }
        public long IDEmpresa { get; set; }

        public long IDProducto { get; set; }


        public bool ALiquidar { get; set; }
        public bool SaldoANivelProducto { get; set; }
        public bool EsSaldo { get; set; }


        /// <summary>
        /// Snapshots of ALiquidar and EsSaldo used by Modified; they must be set to the loaded
        /// values, because left at false a row loaded with EsSaldo true reports a change at once.
        /// </summary>
        public bool ALiquidarOriginal { get; set; }
        public bool EsSaldoOriginal { get; set; }

        public bool Modified
        {
            get
            {
                // True when either flag differs from its snapshot, for example EsSaldo true with
                // EsSaldoOriginal false.
                return EsSaldo != EsSaldoOriginal || ALiquidar != ALiquidarOriginal;
            }
        }
        byte[] _thumbnail { get; set; }
        public byte[] Thumbnail
        {
            get
            {
                // A one-byte array is treated as no image and returned as null; any other array,
                // including an empty one, is returned as stored.
                if (_thumbnail != null && _thumbnail.Length == 1)
                    return null;

                return _thumbnail;
            }
            set
            {
                _thumbnail = value;
            }
        }
        public string ImageURL { get; set; }
        public long? IDImagen { get; set; }
        public bool TagOn { get; set; }

        public string Proveedor { get; set; }
        public string DescripcionCompleta { get; set; }
        public bool EstadisticaReportes { get; set; }

        #region "Clases Auxiliares"
        public override string ToString()
        {
            return CodigoInterno;
        }
        #endregion
    }

}

/*
 * Holds the criteria for a product search and converts them to and from an XML string. In memory,
 * entity criteria are kept as entity objects. GetFilterXML reduces them to IDs in the nested
 * ProductoFilterParamXML, which XmlSerializer writes. Deserialize reads that class back and
 * rebuilds each entity from its ID through the CommonFacade it is given. IsEmpty and
 * IsEmptyOnlyCalidad report whether any criterion is set, and AsString renders the set criteria as
 * text; these call Count on the list properties directly, which is why every constructor goes
 * through the parameterless one that creates them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using MileLio.Commons.Utils;
using CommonA = MileLio.Commons.Utils;

using Ent = MileLio.Entities;
using CommonB = MileLio.Commons.Utils;
using CommonC = MileLio.Commons.Utils;
using System.Linq;

namespace MileLio.Common.BL.ParamObjects
{
    public class ProductoFilterParam
    {
        public Ent.UnidadGestion UnidadGestion { get; set; }

        /// <summary>
        /// Category values to match; only their IDs go into the XML.
        /// </summary>
        public List<Ent.ValorCategoria> Filters { get; set; }

        //Busqueda por nro Interno:
        public List<string> CodigosInternoProducto { get; set; }

        //Busqueda por generado:
        public string CodigoBarraSKU { get; set; }

        public string Nombre { get; set; }

        public Ent.Calidad Calidad { get; set; }
        public Ent.Talle Talle { get; set; }
        public Ent.Temporada Temporada { get; set; }
        /// <summary>
        /// Null means the filter does not restrict by temporality; the constructor starts it as
        /// null.
        /// </summary>
        public TemporalidadProducto? Temporalidad { get; set; }
        public List<long> IdsSKUsEmpresa { get; set; }
        public List<string> CodigosBarras { get; set; }
        /// <summary>
        /// Starts as true from the constructor and is kept through the XML round trip.
        /// </summary>
        public bool IncluirInactivos { get; set; }
        /// <summary>
        /// Null is the constructor default. The emptiness checks ignore this property whatever its
        /// value.
        /// </summary>
        public bool? ALiquidar { get; set; }
        public long? IDProducto { get; set; }
        public string BusquedaTodosLosCampos { get; set; }

        public Ent.TipoProducto TipoProducto { get; set; }
        public Ent.Proveedor Proveedor { get; set; }
        public bool IncluirImagen { get; set; }

        /// <summary>
        /// Creates every list empty, so the Count and Any checks elsewhere work on a fresh filter
        /// without null checks.
        /// </summary>
        public ProductoFilterParam()
        {
            this.Filters = new List<Ent.ValorCategoria>();
            this.IdsSKUsEmpresa = new List<long>();
            this.CodigosBarras = new List<string>();
            this.CodigosInternoProducto = new List<string>();

            this.IncluirInactivos = true;
            this.ALiquidar = null;

            this.Temporalidad = null;

            this.TipoProducto = null;
            this.Proveedor = null;
        }

        /// <summary>
        /// Stores the caller's list instance rather than a copy, so later changes the caller makes
        /// to it show up in this filter.
        /// </summary>
        public ProductoFilterParam(List<long> idsSKUsEmpresa)
            : this()
        {
            IdsSKUsEmpresa = idsSKUsEmpresa;
        }

        /// <summary>
        /// Same as the ID overload, but fills CodigosBarras; the argument's element type chooses
        /// which constructor runs.
        /// </summary>
        public ProductoFilterParam(List<string> codigosSKUs)
            : this()
        {
            CodigosBarras = codigosSKUs;
        }

        /// <summary>
        /// True only when IsEmptyOnlyCalidad holds and Calidad is also null. A filter set only by
        /// quality therefore counts as non-empty here but empty there.
        /// </summary>
        public bool IsEmpty()
        {
            if ((IsEmptyOnlyCalidad() == true) && (Calidad == null))
            {
                return true;
            }

            return false;
        }

        public bool IsEmptyOnlyCalidad()
        {
            // Checks each criterion in turn. Calidad, TipoProducto, ALiquidar, IncluirInactivos
            // and IncluirImagen are not checked, so a filter that sets only these still reports
            // true.
            if ((CodigosInternoProducto.Count == 0)
                && (StringUtils.IsNullOrWhiteSpace(CodigoBarraSKU))
                && (StringUtils.IsNullOrWhiteSpace(Nombre))
                && (IDProducto.HasValue == false)
                && (Talle == null)
                && (Temporada == null)
                && (Temporalidad.HasValue == false)
                && (IdsSKUsEmpresa.Count == 0)
                && (CodigosBarras.Count == 0)
                && (Filters.Count == 0)
                && (UnidadGestion == null)
                && (StringUtils.IsNullOrWhiteSpace(BusquedaTodosLosCampos))
                && (Proveedor == null))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null for a null filter. The XML holds IDs only, so entity names are lost on the
        /// way out. IncluirImagen is not written.
        /// </summary>
        public static string Serialize(ProductoFilterParam filter)
        {
            if (filter == null)
            {
                return null;
            }

            XmlSerializer ser = new XmlSerializer(typeof(ProductoFilterParamXML));

            MemoryStream stream = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);

            ser.Serialize(writer, filter.GetFilterXML());
            // The writer's BaseStream is the same MemoryStream it was built on, so this
            // reassignment keeps the same buffer.
            stream = (MemoryStream)writer.BaseStream;

            // ToArray copies the whole buffer whatever the stream position, so the full document
            // is captured before anything is closed.
            string xml = UTF8ByteArrayToString(stream.ToArray());
            // Errors while closing are only logged; the XML string has already been built, so it
            // is returned either way.
            try
            {
                stream.Close();
                writer.Close();
            }
            catch (Exception ex)
            {
                CommonA.LogHelper.LogUnhandledException(ex);
            }

            return xml;
        }

        public static ProductoFilterParam Deserialize(string filterXML, CommonFacade Facade)
        {
            // Null, empty or whitespace input yields null, matching Serialize's result for a null
            // filter.
            if (CommonB.StringUtils.IsNullOrWhiteSpace(filterXML))
            {
                return null;
            }

            XmlSerializer ser = new XmlSerializer(typeof(ProductoFilterParamXML));

            MemoryStream stream = new MemoryStream(StringToUTF8ByteArray(filterXML));
            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);

            // Reads directly from the byte stream; the writer created just above is not used to
            // read.
            ProductoFilterParamXML retVal = ser.Deserialize(stream) as ProductoFilterParamXML;
            try
            {
                stream.Close();
            }
            catch (Exception ex)
            {
                CommonC.LogHelper.LogUnhandledException(ex);
            }

            // Each stored category value ID is turned back into an object through the facade,
            // keeping the ID order.
            List<Ent.ValorCategoria> filterList = new List<Ent.ValorCategoria>();
            if (retVal.Filters.Any())
            {
                foreach (long filterID in retVal.Filters)
                {
                    filterList.Add(Facade.GetEmptyObjectByID<Ent.ValorCategoria>(filterID));
                }
            }

            // Starting from the parameterless constructor gives any property not assigned below
            // its default value.
            ProductoFilterParam filter = new ProductoFilterParam();
            filter.UnidadGestion = retVal.IDUnidadGestion.HasValue ? Facade.GetEmptyObjectByID<Ent.UnidadGestion>(retVal.IDUnidadGestion.Value) : null;
            filter.Filters = filterList;
            // Lists are taken over from the deserialized object as they are; they are not rebuilt.
            filter.CodigosInternoProducto = retVal.CodigoInternoProducto;
            filter.CodigoBarraSKU = retVal.CodigoBarraSKU;
            filter.Nombre = retVal.Nombre;
            filter.BusquedaTodosLosCampos = retVal.BusquedaTodosLosCampos;
            filter.Calidad = retVal.IDCalidad.HasValue ? Facade.GetEmptyObjectByID<Ent.Calidad>(retVal.IDCalidad.Value) : null;
            filter.Talle = retVal.IDTalle.HasValue ? Facade.GetEmptyObjectByID<Ent.Talle>(retVal.IDTalle.Value) : null;
            filter.Temporada = retVal.IDTemporada.HasValue ? Facade.GetEmptyObjectByID<Ent.Temporada>(retVal.IDTemporada.Value) : null;
            filter.Temporalidad = retVal.Temporalidad;
            filter.IdsSKUsEmpresa = retVal.IdsSKUsEmpresa;
            filter.CodigosBarras = retVal.CodigosBarras;
            filter.IncluirInactivos = retVal.IncluirInactivos;
            filter.ALiquidar = retVal.ALiquidar;
            filter.IDProducto = retVal.IDProducto;

            // IncluirImagen is not in the XML, so it keeps its default, false.
            filter.TipoProducto = retVal.IDTipoProducto.HasValue ? Facade.GetEmptyObjectByID<Ent.TipoProducto>(retVal.IDTipoProducto.Value) : null;
            filter.Proveedor = retVal.IDProveedor.HasValue ? Facade.GetEmptyObjectByID<Ent.Proveedor>(retVal.IDProveedor.Value) : null;

            return filter;
        }

        /// <summary>
        /// Builds the XML mirror of this filter. Entity references become IDs through
        /// Ent.IDsHelper.IdOrNull, and Filters becomes the list of its IDs. The remaining lists are
        /// passed by reference, so the mirror shares them with this filter.
        /// </summary>
        private ProductoFilterParamXML GetFilterXML()
        {
            return new ProductoFilterParamXML()
            {
                IDUnidadGestion = Ent.IDsHelper.IdOrNull(UnidadGestion),
                BusquedaTodosLosCampos = this.BusquedaTodosLosCampos,
                Filters = Filters.Select(x => x.ID).ToList(),
                CodigoInternoProducto = CodigosInternoProducto,
                CodigoBarraSKU = CodigoBarraSKU,
                Nombre = Nombre,
                IDCalidad = Ent.IDsHelper.IdOrNull(Calidad),
                IDTalle = Ent.IDsHelper.IdOrNull(Talle),
                IDTemporada = Ent.IDsHelper.IdOrNull(Temporada),
                Temporalidad = this.Temporalidad,
                IdsSKUsEmpresa = this.IdsSKUsEmpresa,
                CodigosBarras = this.CodigosBarras,
                IncluirInactivos = this.IncluirInactivos,
                ALiquidar = this.ALiquidar,
                IDProducto = this.IDProducto,
                IDTipoProducto = Ent.IDsHelper.IdOrNull(TipoProducto),
                IDProveedor = Ent.IDsHelper.IdOrNull(Proveedor)
            };
        }

        /// <summary>
        /// Together with StringToUTF8ByteArray, this moves the XML between a string and UTF-8 bytes
        /// for the MemoryStream.
        /// </summary>
        private static string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        private static Byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }

        /// <summary>
        /// Builds one "label = value" pair for each criterion that is set, in a fixed order, each
        /// followed by ", ". For example, Nombre "Remera" plus a Calidad named "A" gives "Nombre
        /// Producto = Remera, Calidad = A". When nothing is set, the result is an empty string.
        /// </summary>
        public string AsString()
        {
            string result = "";
            if (!StringUtils.IsNullOrWhiteSpace(this.BusquedaTodosLosCampos))
            {
                result = "Busqueda Todos Los Campos = " + this.BusquedaTodosLosCampos + ", ";
            }

            if (!StringUtils.IsNullOrWhiteSpace(this.Nombre))
            {
                result = result + "Nombre Producto = " + this.Nombre + ", ";
            }

            if (this.CodigosInternoProducto.Any())
            {
                result = result + "Código Producto = " + StringUtils.Flatten(this.CodigosInternoProducto, "|") + ", ";
            }

            if (!StringUtils.IsNullOrWhiteSpace(this.CodigoBarraSKU))
            {
                result = result + "Código Barras = " + this.CodigoBarraSKU + ", ";
            }

            if (this.UnidadGestion != null)
            {
                result = result + "Unidad Gestión = " + this.UnidadGestion.Nombre + ", ";
            }

            if (this.Calidad != null)
            {
                result = result + "Calidad = " + this.Calidad.Nombre + ", ";
            }

            if (this.Talle != null)
            {
                result = result + "Talle = " + this.Talle + ", ";
            }

            if (this.Temporada != null)
            {
                result = result + "Temporada = " + this.Temporada.Nombre + ", ";
            }

            if (this.Temporalidad.HasValue)
            {
                result = result + "Temporalidad = " + this.Temporalidad + ", ";
            }

            if (this.TipoProducto != null)
            {
                result = result + "Tipo de Producto = " + this.TipoProducto.Nombre + ", ";
            }

            // Category values are appended only when Temporalidad also has a value and the list
            // has entries.
            if (this.Temporalidad.HasValue &&
                this.Filters != null && this.Filters.Any())
            {
                foreach (var item in this.Filters)
                {
                    result = result + item.Categoria.Nombre + " = " + item.Valor + ", ";
                }
            }

            // Removes the separator after the last pair, so the text never ends in a comma.
            if (result.EndsWith(", "))
            {
                result = result.Substring(0, result.Length - 2);
            }
            return result;
        }

        #region "Clase para serializar en XML"

        /// <summary>
        /// A flat copy of the filter that XmlSerializer handles. Its property names become the XML
        /// element names, so renaming one, even CodigoInternoProducto, changes the format and stops
        /// stored XML from mapping back.
        /// </summary>
        public class ProductoFilterParamXML
        {
            public long? IDUnidadGestion { get; set; }

            /// <summary>
            /// IDs of the category values in ProductoFilterParam.Filters.
            /// </summary>
            public List<long> Filters { get; set; }

            //Busqueda por nro Interno:
            public List<string> CodigoInternoProducto { get; set; }

            //Busqueda por generado:
            public string CodigoBarraSKU { get; set; }

            public string Nombre { get; set; }

            public string BusquedaTodosLosCampos { get; set; }

            public long? IDCalidad { get; set; }
            public long? IDTalle { get; set; }
            public long? IDTemporada { get; set; }
            public TemporalidadProducto? Temporalidad { get; set; }

            public List<long> IdsSKUsEmpresa { get; set; }

            public List<string> CodigosBarras { get; set; }

            public bool IncluirInactivos { get; set; }

            public bool? ALiquidar { get; set; }

            public long? IDProducto { get; set; }

            public long? IDTipoProducto { get; set; }

            public long? IDProveedor { get; set; }

        }

        #endregion
    }
}

/*
 * Projects a stock movement into a selection row. Date, quantity, shelf location, user, document,
 * branch and warehouse come from the named source paths. SKU details are read through SKUEmpresa,
 * which carries no attribute and must be assigned by the caller. Ubicacion, Documento and
 * NumerosSerieLote combine these values into display text.
 */
using MileLio.Commons.Utils;
using MileLio.Entities.Attributes;
using System;
using System.Collections.Generic;
namespace MileLio.Entities
{
    public class MovimientoStockSelectionData : EntitySelectionData<MovimientoStock>
    {
        public MovimientoStockSelectionData()
        {
        }
        /// <summary>
        /// This property and the SKU properties below read through SKUEmpresa. They give null
        /// (false for EsSaldoSKU) until it is assigned.
        /// </summary>
        public string NombreProducto
        {
            get
            {
                if (SKUEmpresa == null) return null;
                return SKUEmpresa.Producto;
            }
        }
        public string NombreSKUEmpresa
        {
            get
            {
                if (SKUEmpresa == null) return null;
                return SKUEmpresa.Nombre;
            }
        }
        public string ProductoCodigo
        {
            get
            {
                if (SKUEmpresa == null) return null;
                return SKUEmpresa.ProductoCodigo;
            }
        }
        public string CalidadSKU
        {
            get
            {
                if (SKUEmpresa == null) return null;
                return SKUEmpresa.Calidad;
            }
        }
        public bool EsSaldoSKU
        {
            get
            {
                if (SKUEmpresa == null) return false; ;
                return SKUEmpresa.EsSaldo;
            }
        }

        public string TalleCod
        {
            get
            {
                if (SKUEmpresa == null || SKUEmpresa.Talle == null) return null;
                return SKUEmpresa.Talle.Codigo;
            }
        }

        /// <summary>
        /// Unlike TalleCod, a SKU without a size gives "" here; only a missing SKU gives null.
        /// </summary>
        public string Talle
        {
            get
            {
                if (SKUEmpresa == null) return null;
                return (SKUEmpresa.Talle?.ToString() ?? "");
            }
        }

        /// <summary>
        /// The two names form a path to the CodigoBarras of CodigoInterno.
        /// </summary>
        [SourceEntityProperty("CodigoInterno", "CodigoBarras")]
        public string CodigoInternoSKU { get; set; }

        public IEnumerable<string> ValoresSKU
        {
            get
            {
                if (SKUEmpresa == null) return null;
                return SKUEmpresa.ValoresSKU;
            }
        }
        public IEnumerable<string> ValoresProdcuto
        {
            get
            {
                if (SKUEmpresa == null) return null;
                return SKUEmpresa.ValoresProdcuto;
            }
        }


        [SourceEntityProperty("Fecha")]
        public DateTime Fecha { get; set; }

        [SourceEntityProperty("TipoMovimiento")]
        public string TipoMovimiento { get; set; }

        [SourceEntityProperty("Cantidad")]
        public double Cantidad { get; set; }

        [SourceEntityProperty("Pasillo")]
        public string Pasillo { get; set; }

        [SourceEntityProperty("Estanteria")]
        public string Estanteria { get; set; }

        [SourceEntityProperty("Lado")]
        public int Lado { get; set; }

        [SourceEntityProperty("Estante")]
        public string Estante { get; set; }
        /// <summary>
        /// Builds "Pasillo - Estanteria (side) - Estante", where the side label comes from
        /// LadoLabelConverter applied to Lado. For example, aisle "3", shelving "B" and shelf "2"
        /// give "3 - B (label) - 2". A new converter is created on every read, and null parts join
        /// as empty text.
        /// </summary>
        public string Ubicacion
        {
            get
            {
                LadoLabelConverter Conversor = new LadoLabelConverter();
                var NombreLado = Conversor.Convert(this.Lado, null, null, null).ToString();
                return Pasillo + " - " + Estanteria + " (" + NombreLado + ") - " + Estante;
            }
        }
        [SourceEntityProperty("Usuario", "Login")]
        public string Usuario { get; set; }

        [SourceEntityProperty("Documento", "Serie", "Serie")]
        public string DocumentoSerieInterna { get; set; }

        [SourceEntityProperty("Documento", "NroDocumento")]
        public long? DocumentoNumeroInterno { get; set; }

        /// <summary>
        /// Serie "A" and number 15 give "A-15". An empty or null serie gives "" even when a number
        /// is present, and a null number with a serie gives "A-".
        /// </summary>
        public string Documento
        {
            get
            {
                if (!string.IsNullOrEmpty(this.DocumentoSerieInterna))
                {
                    return string.Format("{0}-{1}", this.DocumentoSerieInterna, this.DocumentoNumeroInterno);
                }
                return "";
            }
        }
        [SourceEntityProperty("Documento", "IDDocumento")]
        public long? DocumentoID { get; set; }

        [SourceEntityProperty("Observaciones")]
        public string Observaciones { get; set; }

        [SourceEntityProperty("SKUEmpresa", "IDSKUEmpresa")]
        public long IDSKUEmpresa { get; set; }

        [SourceEntityProperty("Sucursal", "Codigo")]
        public string SucursalCodigo { get; set; }

        [SourceEntityProperty("Sucursal", "Nombre")]
        public string SucursalNombre { get; set; }

        [SourceEntityProperty("Deposito", "Nombre")]
        public string DepositoNombre { get; set; }

        [SourceEntityProperty("Deposito", "Codigo")]
        public string DepositoCodigo { get; set; }
        [SourceEntityProperty("Deposito", "IDDeposito")]
        public long DepositoID { get; set; }

        [SourceEntityProperty("Documento", "TipoDocumento", "Nombre")]
        public string TipoDocumentoNombre { get; set; }

        [SourceEntityProperty("Documento", "TipoDocumento", "IDTipoDocumento")]
        public long? TipoDocumentoID { get; set; }

        /// <summary>
        /// This is mapped as a raw int and exposed as TipoDoc by TipoDocumentoTipoDoc.
        /// </summary>
        [SourceEntityProperty("Documento", "TipoDocumento", "TipoDoc")]
        public int? tTipoDocumentoTipoDoc { get; set; }


        /// <summary>
        /// Null stays null; otherwise the int is cast to TipoDoc, and the cast also accepts values
        /// that have no named member.
        /// </summary>
        public TipoDoc? TipoDocumentoTipoDoc
        {
            get
            {
                if (tTipoDocumentoTipoDoc == null) return null;
                else return (TipoDoc)tTipoDocumentoTipoDoc;
            }
        }

        [SourceEntityProperty("Documento", "OrdenDeEntregaParcial", "IDOrdenEntregaParcial")]
        public long? IDOrdenEntregaParcial { get; set; }

        [SourceEntityProperty("OrdenDePicking", "IDOrdenDePicking")]
        public long? IDOrden { get; set; }

        [SourceEntityProperty("OrdenDePicking", "NroOrden")]
        public string NroOrden { get; set; }

        /// <summary>
        /// This property has no attribute, so the caller sets it; SucursalCodigo and SucursalNombre
        /// are mapped separately.
        /// </summary>
        public long IDSucursal { get; set; }

        public SKUEmpresaSelectionData SKUEmpresa { get; set; }

        /// <summary>
        /// Shows only the first serial or lot. When the quantity is above 1 or below -1, "...(+)"
        /// marks that more may exist: Cantidad 3 with ["S1", "S2", "S3"] gives "S1...(+)", while
        /// Cantidad -1 gives "S1". A null or empty LstSeries gives "" in both cases.
        /// </summary>
        public string NumerosSerieLote
        {
            get
            {
                if (Cantidad < -1 || Cantidad > 1)
                {
                    if (this.LstSeries == null || this.LstSeries.Count == 0) return "";
                    return string.Format("{0}...(+)", this.LstSeries[0]);
                }
                else
                {
                    if (this.LstSeries == null || this.LstSeries.Count == 0) return "";
                    return this.LstSeries[0];
                }
            }
        }

        /// <summary>
        /// The caller fills this list; only its first entry is read here.
        /// </summary>
        public List<string> LstSeries;

        public string DescripcionAdicional { get; set; }
    }
}

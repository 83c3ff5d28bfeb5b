/*
 * Defines two import formats that turn rows of already-split text tokens into selection data for
 * delivery notes. Each format lists its columns in GetFieldList, and each GetData reads a row's
 * values by the first name of those fields, matched against the ordered field names. The full
 * format merges rows that share a document number into one note with several lines. The lines-only
 * format makes one line per row. In both, any failure is rethrown as a BusinessException that
 * carries the row number.
 */
using System;
using System.Collections.Generic;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using System.Linq;

namespace MileLio.Entities.Utils.DataImportFormatTypes {
    public class RemitoCompletoDataImportFormatType : DataImportFormatType {
        public RemitoCompletoDataImportFormatType(List<CategoriaProducto> allCategoriasProducto) : base(allCategoriasProducto) { }

        /// <summary>
        /// The first argument of each field is the key that GetData passes to the token getters.
        /// </summary>
        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto) {
            return new List<DataImportFormatField>()
            {
                new DataImportFormatField("NumeroDocumento", "SerieYNroInterno", true,""),
                new DataImportFormatField("TotalArticulosRemito", "CantidadTotalEnviada", false,""),
                new DataImportFormatField("SucursalOrigen", "SucursalOrigen", true,""),
                new DataImportFormatField("DepositoOrigen", "DepositoOrigen", true,""),
                new DataImportFormatField("SucursalDestino", "SucursalDestino", true,""),
                new DataImportFormatField("DepositoDestino", "DepositoDestino", false,""),
                new DataImportFormatField("FechaDocumento", "FechaDocumento", true,""),
                new DataImportFormatField("FechaEstimadaArribo", "FechaEstimadaArribo", false,""),
                new DataImportFormatField("FechaEnvio", "FechaEnviar", false,""),
                new DataImportFormatField("CodigoBarras", "CantLineas", true,""),
                new DataImportFormatField("Cantidad", "TotalArticulos", true,""),
                new DataImportFormatField("PrecioUnitarioSinImp", "PrecioUnitario", false,""),
            };
        }

        public override List<EntitySelectionData> GetData(List<string> orderedFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto) {
            // Counts rows from 1 and is incremented before a row is parsed, so the error message
            // names the row that failed.
            int numeroDeLinea = 0;
            try {
                List<EntitySelectionData> retval = new List<EntitySelectionData>(tokenList.Count);
                foreach (string[] splitted in tokenList) {
                    numeroDeLinea++;
                    bool isNew=true;
                    string serieYNro = GetStringTokenFromOrderedFields(splitted, orderedFields, "NumeroDocumento");
                    // A number without a series gets series "0": "1234" becomes series "0" and
                    // number 1234, while "A-15" becomes series "A" and number 15.
                    if (!serieYNro.Contains('-')) {
                        serieYNro = "0-" + serieYNro;
                    }
                    // The split is made at the first '-', so "A-B-3" leaves "B-3" as the number;
                    // long.Parse then fails and the row is reported as an error.
                    int indexSeparador = serieYNro.IndexOf('-');
                    long numeroInterno = long.Parse(serieYNro.Substring(indexSeparador + 1));
                    string serieInterna = serieYNro.Substring(0, indexSeparador);
                    // Searches every note built so far, so rows for one document need not be
                    // adjacent.
                    RemitoSelectionData remitoSelData = FindRemitoSelectionDataByNumeroDocumento(retval, serieInterna, numeroInterno);
                    
                    // Header values come only from the first row of a document; later rows with
                    // the same series and number contribute only lines.
                    if (remitoSelData == null) {
                        string sucursalOrigen = GetStringTokenFromOrderedFields(splitted, orderedFields, "SucursalOrigen");
                        string sucursalDestino = GetStringTokenFromOrderedFields(splitted, orderedFields, "SucursalDestino");
                        string depOrigen = GetStringTokenFromOrderedFields(splitted, orderedFields, "DepositoOrigen");
                        string depDestino = GetStringTokenFromOrderedFields(splitted, orderedFields, "DepositoDestino");
                        decimal? impuestosRemito = GetDecimalTokenFromOrderedFields(splitted, orderedFields, "TotalArticulosRemito");
                        long serieYNro2 = numeroInterno;
                       
                        string serieInterna2 = serieInterna;
                        DateTime? fechaDocumento = DateTimeUtil.ParseDayMonthYear(GetStringTokenFromOrderedFields(splitted, orderedFields, "FechaDocumento"));
                        // The document date is the one required date; if it cannot be parsed to a
                        // value, the row fails.
                        if (fechaDocumento == null) throw new ArgumentNullException("FechaDocumento");
                        
                        DateTime? fechaEnvio = DateTimeUtil.ParseDayMonthYear(GetStringTokenFromOrderedFields(splitted, orderedFields, "FechaEnvio"));
                        DateTime? fechaEstimadaArribo = DateTimeUtil.ParseDayMonthYear(GetStringTokenFromOrderedFields(splitted, orderedFields, "FechaEstimadaArribo"));

                        remitoSelData = new RemitoSelectionData() {
                            SucursalOrigen = sucursalOrigen,
                            SucursalDestino = sucursalDestino,
                            DepositoOrigen = depOrigen,
                            DepositoDestino = depDestino,
                            NumeroInterno = serieYNro2,
                            SerieInterna = serieInterna2,
                            FechaDocumento = fechaDocumento.Value,
                            FechaEnviar = fechaEnvio,
                            FechaEstimadaArribo = fechaEstimadaArribo,
                            Lineas = new List<RemitoSelectionData.RemitoLineaSelectionData>()
                        };
                        if (impuestosRemito.HasValue)
                            remitoSelData.CantidadTotalEnviadaParaValidacionImport = (double)impuestosRemito.Value;
                        // Missing dates fall back in a chain: the send date defaults to the
                        // document date, and the estimated arrival defaults to the send date.
                        if (!remitoSelData.FechaEnviar.HasValue) 
                            remitoSelData.FechaEnviar = fechaDocumento;
                        if (!remitoSelData.FechaEstimadaArribo.HasValue)
                            remitoSelData.FechaEstimadaArribo = remitoSelData.FechaEnviar;
                    } else
                    {
                       isNew = false;
                    }

                    // A missing quantity makes cantidad.Value throw, which ends up as an error for
                    // this row.
                    long? cantidad = GetLongTokenFromOrderedFields(splitted, orderedFields, "Cantidad");
                    string codigoSKUEmpresa = GetStringTokenFromOrderedFields(splitted, orderedFields, "CodigoBarras"); 
                    decimal? precioUnitario = GetDecimalTokenFromOrderedFields(splitted, orderedFields, "PrecioUnitarioSinImp"); 

                    RemitoSelectionData.RemitoLineaSelectionData remitLineaSelData = new RemitoSelectionData.RemitoLineaSelectionData() {
                        Cantidad = cantidad.Value,
                        CodigoSKU = codigoSKUEmpresa,
                        PrecioUnitario = precioUnitario
                    };
                    ((List < RemitoSelectionData.RemitoLineaSelectionData >) remitoSelData.Lineas).Add(remitLineaSelData);
                    // Only a newly created note is added; an existing one was already in retval
                    // and has just gained a line.
                    if (isNew) {
                        retval.Add(remitoSelData);
                    }
                }
                return retval;
            }catch(Exception ex) {
                throw new BusinessException("Error en línea " + numeroDeLinea + "\n" + ex.Message);
            }
        }
        private RemitoSelectionData FindRemitoSelectionDataByNumeroDocumento(List<EntitySelectionData> list, string serie, long numero) {
            // Every element of retval here is a RemitoSelectionData, so the casts hold; both
            // series and number must match.
            return ((RemitoSelectionData)(list.Where(x => ((RemitoSelectionData)x).SerieInterna.Equals(serie) && ((RemitoSelectionData)x).NumeroInterno == numero).FirstOrDefault()));
        }


    }



    /// <summary>
    /// Imports bare delivery-note lines, one per row, each with a product code and quantity.
    /// </summary>
    public class RemitoLineasDataImportFormatType : DataImportFormatType {
        public RemitoLineasDataImportFormatType(List<CategoriaProducto> allCategoriasProducto) : base(allCategoriasProducto) { }

        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto) {
            return new List<DataImportFormatField>()
            {
                new DataImportFormatField("CodigoBarras", "CodigoSKU", true,""),
                new DataImportFormatField("Cantidad", "Cantidad", true,"")

            };
        }

        public override List<EntitySelectionData> GetData(List<string> orderedFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto) {
            int numeroDeLinea = 0;
            try {
                List<EntitySelectionData> retval = new List<EntitySelectionData>(tokenList.Count);
                foreach (string[] splitted in tokenList) {
                    numeroDeLinea++;
                    
                    // The quantity is read as a decimal and stored as a double; a missing value
                    // throws and is reported with its row number.
                    decimal? cantidad = GetDecimalTokenFromOrderedFields(splitted, orderedFields, "Cantidad");
                    string codigoSKUEmpresa = GetStringTokenFromOrderedFields(splitted, orderedFields, "CodigoBarras");
                    RemitoSelectionData.RemitoLineaSelectionData remitLineaSelData = new RemitoSelectionData.RemitoLineaSelectionData() {
                        Cantidad = (double)cantidad.Value,
                        CodigoSKU = codigoSKUEmpresa,
                        
                    };
                    // Lines are returned directly as selection data with no grouping, so duplicate
                    // codes give separate entries.
                    retval.Add(remitLineaSelData);
                }
                return retval;
            } catch (Exception ex) {
                throw new BusinessException("Error en línea " + numeroDeLinea + "\n" + ex.Message);
            }
        }


    }


}

/*
 * Builds purchase orders with their lines from a flat file in which each row holds one line and
 * repeats its order's header columns. GetData groups rows by the Referencia value: the first row
 * with a new reference creates an OrdenSelectionData from the header columns. Every row, that
 * first one included, adds an OrdenLineaSelectionData to its order.
 * FindOrdenSelectionDataByNumeroDocumento looks up orders already in the result list, which only
 * ever holds OrdenSelectionData. Errors are rethrown with the row number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    class OrdenCompletaDataImportFormatType : DataImportFormatType
    {
        public OrdenCompletaDataImportFormatType(List<CategoriaProducto> allCategoriasProducto)
            : base(allCategoriasProducto)
        {
        }

        /// <summary>
        /// The first argument of each field is the name GetData reads; Referencia is paired with
        /// ID, the order property that receives the reference number.
        /// </summary>
        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            return new List<DataImportFormatField>
            { 
                new DataImportFormatField("Referencia", "ID",true), 
                new DataImportFormatField("Sucursal", "Sucursal",true), 
                new DataImportFormatField("FechaCreacion", "FechaCreacion",true), 
                new DataImportFormatField("NroOrdenProveedor", "NroOrdenProveedor",true), 
                new DataImportFormatField("FechaEntregaComlpetoEstimado","FechaEntregaComlpetoEstimado",false),
                new DataImportFormatField("Finalizado","Finalizado",false),
                new DataImportFormatField("CantidadTotalEnviada", "CantidadTotalEnviada",true), 
                new DataImportFormatField("ProductoCodigo","ProductoCodigo",false), 
                new DataImportFormatField("CodigoInterno","CodigoInterno",false), 
                new DataImportFormatField("Talle","Talle",false), 
                new DataImportFormatField("Cantidad","Cantidad",false), 
            };
        }

        /// <summary>
        /// Orders appear in the result in the order their reference first shows up, so the result
        /// can be shorter than tokenList; for example, rows with references 7, 7, 9 give two
        /// orders, the first with two lines.
        /// </summary>
        public override List<EntitySelectionData> GetData(List<string> orderedFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto)
        {
            int i = 0;
            try
            {
                var list = new List<EntitySelectionData>(tokenList.Count);
                foreach (var tokens in tokenList)
                {
                    i++;
                    // Stays true only when this row created the order. The order is therefore
                    // added to list once, after its first line, and later rows just append lines
                    // to the existing object.
                    var newOrden = true;
                    #region documento

                    long? numeroDocumento = GetLongTokenFromOrderedFields(tokens, orderedFields, "Referencia");

                    // Convert.ToInt64 on a null long? returns 0, so a blank reference is looked up
                    // as order 0 rather than failing here. If no such order exists yet, id.Value
                    // below then throws.
                    OrdenSelectionData orden = FindOrdenSelectionDataByNumeroDocumento(list, Convert.ToInt64(numeroDocumento));
                    if (orden == null) //Si no existe, creo el documento
                    {
                        long? id = numeroDocumento;
                        string sucursal = GetStringTokenFromOrderedFields(tokens, orderedFields, "Sucursal");
                        DateTime? fechaCreacion =
                            DateTimeUtil.ParseDayMonthYear(GetStringTokenFromOrderedFields(tokens, orderedFields, "FechaCreacion"));
                        // FechaCreacion is the only header date checked explicitly. A null result
                        // from ParseDayMonthYear aborts the row, while a null
                        // FechaEntregaComlpetoEstimado is simply left unset.
                        if (fechaCreacion == null)
                            throw new ArgumentNullException("FechaCreación");

                        string nroOrdenProveedor = GetStringTokenFromOrderedFields(tokens, orderedFields, "NroOrdenProveedor");
                        DateTime? fechaEntregaComlpetoEstimado =
                            DateTimeUtil.ParseDayMonthYear(GetStringTokenFromOrderedFields(tokens, orderedFields, "FechaEntregaComlpetoEstimado"));
    
                        bool? Finalizado = GetBooleanTokenFromOrderedFields(tokens, orderedFields, "Finalizado");    
                      

                        double cantidadTotalEnviada =
                            Convert.ToDouble(GetDecimalTokenFromOrderedFields(tokens, orderedFields, "CantidadTotalEnviada"));

                        orden = new OrdenSelectionData()
                        {
                            ID = id.Value,
                            Sucursal = sucursal,
                            FechaCreacion = fechaCreacion.Value,
                            NroOrdenProveedor = nroOrdenProveedor,
                            CantidadTotalEnviada = cantidadTotalEnviada,
                            Lineas = new List<OrdenLineaSelectionData>()
                        };
                        // These optional values are applied only when present, so a blank cell
                        // leaves whatever default OrdenSelectionData already has.
                        if (fechaEntregaComlpetoEstimado != null) orden.FechaEntregaComlpetoEstimado = fechaEntregaComlpetoEstimado;
                        if (Finalizado != null) orden.Finalizado = Finalizado.Value;                        
                    }
                    else
                    {
                        // Header columns of repeated rows are never read, so only the first row of
                        // each reference decides the branch, the dates and the totals.
                        newOrden = false;
                    }

                    #endregion

                    #region línea de orden

                    String codigoProducto = GetStringTokenFromOrderedFields(tokens, orderedFields, "ProductoCodigo");
                    String codigoSKU = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoInterno");
                    decimal? talle = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "Talle");
                    decimal? cantidad = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "Cantidad");
                      


                    OrdenLineaSelectionData linea = new OrdenLineaSelectionData()
                    {
                        SKUEmpresa = new SKUEmpresaSelectionData()
                        {
                            ProductoCodigo = codigoProducto,
                            CodigosBarra = new List<Tuple<string, bool, long>> { new Tuple<string, bool, long>(codigoSKU, true, 0) },
                            TalleCodeAux = talle?.ToString()
                        },
                        Cantidad = Convert.ToDouble(cantidad)
                    };
                    ((List<OrdenLineaSelectionData>)orden.Lineas).Add(linea);

                    #endregion

                    // The order is added to list after its first line is attached, so the lookup
                    // on later rows finds it with that line already present.
                    if (newOrden)
                    {
                        list.Add(orden);
                    }
                }

                return list;
            }
            catch (Exception e)
            {
                // On any error the order list is discarded, so one bad row rejects the whole file.
                throw new BusinessException("Error en línea " + i + "\n" + e.Message, ExceptionType.ARGUMENTS_ERROR);
            }
        }

        /// <summary>
        /// Linear search by ID over the orders collected so far; returns null when none matches.
        /// The cast assumes every element is an OrdenSelectionData, which holds because GetData
        /// adds nothing else.
        /// </summary>
        private OrdenSelectionData FindOrdenSelectionDataByNumeroDocumento(List<EntitySelectionData> list, long numeroDocumento)
        {
            OrdenSelectionData tmp = (OrdenSelectionData)list.Where(x => ((OrdenSelectionData)x).ID.Equals(numeroDocumento)).FirstOrDefault();
            return tmp;
        }
    }
}

/*
 * Converts daily sales plan rows to import records and back. GetPlanesVentaByFilter reads rows in
 * a date range and resolves the branch ID to its code and name. It also resolves each of nine
 * category-value ID slots to a code and value, through the PlanVentaDiariaConfig whose Orden
 * equals the slot number. SavePlanVentaDiaria takes such records, resolves the branch code and the
 * category codes back to IDs, and passes new entities to Context.ApplyChanges. Both methods
 * preload their lookups into dictionaries before looping, and both throw at the first reference
 * they cannot resolve.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL.ParamObjects;
using System;
using System.Data.Entity;
using System.Linq;
using System.Collections.Generic;
using MileLio.Common.BL.Model;
using MileLio.Common.BL.ParamObjects;
using MileLio.Common.BL.Utils;
using MileLio.Common.BL;

namespace MileLio.Server.BL
{
    internal partial class ProductoMgr : ServerBLManager
    {

        internal List<ImportPlanDiarioSelectionData> GetPlanesVentaByFilter(DateTime fechaDesde, DateTime fechaHasta, EntityID<Sucursal> idSucursal)
        {
            // Both date bounds are inclusive, and a null idSucursal keeps rows from every branch.
            var dbSkus = Context.EmptyPlanVentaDiariaSet.Where(x => x.FECHA >= fechaDesde && x.FECHA <= fechaHasta);
            if (idSucursal != null)
                dbSkus = dbSkus.Where(x => x.IDSucursal == idSucursal.ID);
            var planVentaDiariaLst = dbSkus.ToList();

            List<ImportPlanDiarioSelectionData> importLines = new List<ImportPlanDiarioSelectionData>(planVentaDiariaLst.Count);

            // Lookups are loaded whole before the loop so each row is resolved in memory.
            // ToDictionary throws if two configs share the same Orden.
            Dictionary<int, PlanVentaDiariaConfig> dictCategoriasConfig = Context.PlanVentaDiariaConfigSet.ToDictionary(x => x.Orden);
            Dictionary<long, Sucursal> dictSucursales = Context.EmptySucursalSet.ToDictionary(x => x.ID);
            var listCategoriasProd = Context.EmptyCategoriaProductoSet.ToList();
            Dictionary<long, IGrouping<long, ValorCategoria>> dictValoresCategoriasProdByIDCategoria = Context.EmptyValorCategoriaSet.GroupBy(x => x.IDCategoria).ToDictionary(x => x.Key);

            foreach (var planVentaDiariaLine in planVentaDiariaLst)
            {
                ImportPlanDiarioSelectionData impData = new ImportPlanDiarioSelectionData();
                importLines.Add(impData);
                impData.Fecha = planVentaDiariaLine.FECHA;
                impData.Ganancia = planVentaDiariaLine.GANANCIA.GetValueOrDefault();
                impData.VentaIvaIncl = planVentaDiariaLine.VentaIVAInc.GetValueOrDefault();

                // Any failure reading the branch, such as a missing key, is reported as
                // EntityNotFoundException for that branch ID.
                try
                {
                    impData.CodigoSucursal = dictSucursales[planVentaDiariaLine.IDSucursal].Codigo;
                    impData.NombreSucursal = dictSucursales[planVentaDiariaLine.IDSucursal].Nombre;
                }
                catch
                {
                    throw new EntityNotFoundException(typeof(Sucursal), planVentaDiariaLine.IDSucursal);
                }

                // Rows carry nine category slots numbered 1 to 9, and a slot with a null ID is
                // left empty in the output record.
                for (int i = 1; i <= 9; i++)
                {
                    //Oculto los que quedan vacios para no importarlos
                    var idValCategoria = planVentaDiariaLine.GetIDValorCategoriaPorOrden(i);
                    if (idValCategoria != null)
                    {
                        //PlanVentaDiariaConfig
                        PlanVentaDiariaConfig prodCatCfig = null;
                        if (!dictCategoriasConfig.TryGetValue(i, out prodCatCfig))
                        {
                            throw new BusinessException($"No se encontró la Configuración del Plan Diario para el orden {i}", ExceptionType.ERROR);
                        }

                        // The slot number selects a config, whose IDCategoriaProducto selects the
                        // group of values to search. That category must have at least one value,
                        // or the dictionary indexer throws before any match is tried. For example,
                        // slot 3 holding ID 42 needs a config with Orden 3 and a value with ID 42
                        // inside that config's category.
                        var valorCateg = dictValoresCategoriasProdByIDCategoria[prodCatCfig.IDCategoriaProducto]
                            .Where(x => x.IDValorCategoria == idValCategoria.Value)
                            .FirstOrDefault();

                        if (valorCateg == null)
                        {
                            throw new BusinessException($"No se encontró el IDValorCategoria {idValCategoria} en la categoría {dictValoresCategoriasProdByIDCategoria[prodCatCfig.IDCategoriaProducto].First().Categoria}", ExceptionType.ERROR);
                        }

                        impData.SetCodCategoriaPorOrden(i, valorCateg.Codigo);
                        impData.SetValCategoriaPorOrden(i, valorCateg.Valor);
                    }
                }
            }

            return importLines;
        }

        internal void SavePlanVentaDiaria(List<ImportPlanDiarioSelectionData> importLines)
        {
            Dictionary<int, PlanVentaDiariaConfig> dictCategoriasConfig = Context.PlanVentaDiariaConfigSet.ToDictionary(x => x.Orden);
            // Branches are keyed by code here because import records carry codes, not IDs.
            // Duplicate codes make ToDictionary throw.
            Dictionary<string, Sucursal> dictSucursales = Context.EmptySucursalSet.ToDictionary(x => x.Codigo);
            var listCategoriasProd = Context.EmptyCategoriaProductoSet.ToList();
            Dictionary<long, IGrouping<long, ValorCategoria>> dictValoresCategoriasProdByIDCategoria = Context.EmptyValorCategoriaSet.GroupBy(x => x.IDCategoria).ToDictionary(x => x.Key);

            foreach (var impData in importLines)
            {
                // Each record becomes a new entity, and the loop does not look for an existing row
                // with the same date and branch.
                PlanVentaDiaria planVentaDiaria = new PlanVentaDiaria();

                    planVentaDiaria.VentaIVAInc = impData.VentaIvaIncl;
                    planVentaDiaria.GANANCIA = impData.Ganancia;
                    planVentaDiaria.FECHA = impData.Fecha;
                Sucursal sucSeleccionada = null;
                if (!dictSucursales.TryGetValue(impData.CodigoSucursal, out sucSeleccionada))
                {
                    throw new BusinessException($"No se encontró la Sucursal con código {impData.CodigoSucursal}", ExceptionType.ERROR);
                }
                planVentaDiaria.IDSucursal = sucSeleccionada.ID;

                // A blank code leaves its slot unset. Any other code is matched with
                // EqualsIgnoreCaseTrimmed against the values of the slot's configured category,
                // and the matching value's ID is stored back into that slot.
                for (int i = 1; i <= 9; i++)
                    {
                        var codCat = impData.GetCodCategoria(i);
                        if (!StringUtils.IsNullOrWhiteSpace(codCat))
                        {
                            PlanVentaDiariaConfig prodCatCfig = null;
                            if (!dictCategoriasConfig.TryGetValue(i, out prodCatCfig))
                            {
                                throw new BusinessException($"No se encontró la Configuración del Plan Diario para el orden {i}", ExceptionType.ERROR);
                            }

                            var valorCateg = dictValoresCategoriasProdByIDCategoria[prodCatCfig.IDCategoriaProducto].FirstOrDefault(x => x.Codigo.EqualsIgnoreCaseTrimmed(codCat));
                            if (valorCateg == null)
                            {
                                // An unmatched code aborts the whole call, and entities already
                                // passed to ApplyChanges in earlier iterations stay applied to the
                                // context.
                                throw new BusinessException($"No se encontró el código {codCat} en la categoría {dictValoresCategoriasProdByIDCategoria[prodCatCfig.IDCategoriaProducto].First().Categoria}", ExceptionType.ERROR);
                            }

                            planVentaDiaria.SetIDValorCategoriaPorOrden(i, valorCateg.IDValorCategoria);
                        }


                        Context.ApplyChanges(planVentaDiaria);
                    }

            }
        }


    }
}

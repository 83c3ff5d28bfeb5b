#region .

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Data.SqlClient;

using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;

#endregion

namespace MileLio.Common.BL
{
	/// <summary>
	/// Summary description for ProductoCommonMgr.
	/// </summary>
	public partial class ProductoCommonMgr:BLManager
	{
		private List<SKUEmpresaSelectionData> GetSKUsEmpresaByFilterSinCategorias(List<Calidad> calidadesFiltrar,
		                                                                          List<UnidadGestion> allUnidadesGestionFiltradas, ProductoFilterParam filter = null)
		{
			const double optimizarJoinSKUsPct = 2.5;
			const int skuEmpresaIDMaxChunk = 1000;
			try
			{
				int.Parse(PropertiesManager.GetStaticApplicationProperty("ContainsQueryMax"));
			}
			catch (Exception)
			{
				//Si falla el cálculo se ignora, es para optimizar el query principal y evitar OutOfMemoryException.
			}

			filter = filter ?? new ProductoFilterParam();

			// A management-unit filter needs the full list of units to expand its descendants.
			// Passing null here is a caller error.
			if(allUnidadesGestionFiltradas == null && filter.UnidadGestion != null)
				throw new ErrorDeProgramacionException("allUnidadesGestionFiltradas debe ser distinto de NULL, si no se desea filtrar, se deben pasar todas");

			if(calidadesFiltrar == null)
			{
				calidadesFiltrar = new List<Calidad>();
			}

			List<long> idValoresFilters = filter.Filters.Select(x => x.IDValorCategoria).ToList();
			List<long> idsUnidadesGestion = GetDescendingIDsUnidadGestionArray(filter.UnidadGestion, allUnidadesGestionFiltradas);
			List<long> idsCalidadesFiltrar = calidadesFiltrar.Select(y => y.ID).ToList();

			bool sinFiltroTalle = filter.Talle == null;
			bool sinFiltroCalidad = filter.Calidad == null;
			bool sinFiltroEnTemporada = filter.Temporada == null;

			#region Optimizacion de Join

			// All sizes are loaded once, so each row can be resolved without a query per row.
			Dictionary<long, Talle> allTalles = Context._EmptyTalleSet.ToDictionary(x => x.IDTalle);

			//Se mueve el filtro por código de SKU en duro para que vaya adentro del select directamente
			//con los demás filtros.
			IQueryable<ALL_SKU_INFO> searchAllFieldsQuery;
			if(filter.BusquedaTodosLosCampos.IsNullOrWhiteSpace())
			{
				searchAllFieldsQuery = Context.ALL_SKU_INFO
												.PropertyStartsWithUsingLikeIgnoreCase("Codigo_Barras", filter.CodigoBarraSKU)
												.PropertyStartsWithUsingLikeIgnoreCase("Nombre_Producto", filter.Nombre);
				// An empty code list means no filter, not a filter that matches nothing.
				if(filter.CodigosInternoProducto != null && filter.CodigosInternoProducto.Count > 0)
					searchAllFieldsQuery = searchAllFieldsQuery.Where(x => filter.CodigosInternoProducto.Contains(x.Codigo_Interno));
			}
			else
			{
				// The leading "%" turns the starts-with LIKE into a contains match on any of the
				// three columns. When this free-text search is used, the barcode, name and
				// internal-code filters are ignored.
				searchAllFieldsQuery = Context.ALL_SKU_INFO.PropertiesWithORStartsWithUsingLikeIgnoreCase("%" + filter.BusquedaTodosLosCampos,
																				   new[] { "Codigo_Barras",
																					 "Nombre_Producto",
																					 "Codigo_Interno" });
			}


			var baseQuery = from p in searchAllFieldsQuery
							join sku in Context.CreateObjectSet<SKU>() on p.ID_SKU equals sku.IDSKU
							where p.ID_Empresa == Empresa.IDEmpresa
								  && !idValoresFilters.Except(sku.Valores.Select(x => x.IDValorCategoria)).Except(sku.Producto.ValoresCategoria.Select(x => x.IDValorCategoria)).Any()
							select p;

			//Inner query c/filtros en común.
			//Ejecutamos donde dice (*): algunos de los filtros pesan mucho por ende si un campo solo
			//tiene un valor posible en todo el dataset,  de igual forma va a traerlo, de ahí que filtramos.

			if(filter.IDProducto.HasValue)
				baseQuery = baseQuery.Where(x => x.ID_Producto == filter.IDProducto.Value);

			// A null list means no filtering by management unit. An empty list matches nothing.
			if(allUnidadesGestionFiltradas != null)
				baseQuery = baseQuery.Where(x => idsUnidadesGestion.Contains(x.ID_Unidad_Gestion));

			// Filters on quality and the other single fields are added only when given, so absent
			// filters add no cost to the SQL.
			if(!calidadesFiltrar.IsEmpty())
				baseQuery = baseQuery.Where(x => idsCalidadesFiltrar.Contains(x.ID_Calidad));//(*)

			if(!sinFiltroTalle)
				baseQuery = baseQuery.Where(skuEmp => skuEmp.ID_Talle == filter.Talle.IDTalle);//Normalmente por más que este lleno, no es populoso

			if(!sinFiltroCalidad)
				baseQuery = baseQuery.Where(skuEmp => skuEmp.ID_Calidad == filter.Calidad.IDCalidad);//(*)

			if(!sinFiltroEnTemporada)
				baseQuery = baseQuery.Where(skuEmp => skuEmp.ID_Temporada == filter.Temporada.IDTemporada);

			if(!filter.IncluirInactivos)
				baseQuery = baseQuery.Where(skuEmp => skuEmp.Activo == true);

			//Solo se necesitan los empresa q tienen skus a liquidar
			if(filter.ALiquidar.HasValue)
				baseQuery = baseQuery.Where(skuEmp => skuEmp.A_Liquidar == filter.ALiquidar.Value);

			if(filter.Temporalidad.HasValue)
				baseQuery = baseQuery.Where(skuEmp => skuEmp.tTemporalidad == (int)filter.Temporalidad.Value);

			if(filter.TipoProducto != null)
				baseQuery = baseQuery.Where(skuEmp => skuEmp.ID_Tipo_Producto == filter.TipoProducto.IDTipoProducto);

			if(filter.Proveedor != null)
				baseQuery = baseQuery.Where(skuEmp => skuEmp.ID_PROVEEDOR == filter.Proveedor.ID);


			// Deleted products and SKUs are hidden only when the caller asked for no explicit IDs
			// or barcodes and does not want inactive rows. Explicit lookups can therefore return
			// deleted items.
			if(!filter.IdsSKUsEmpresa.Any() && !filter.CodigosBarras.Any() && !filter.IncluirInactivos)
				baseQuery = baseQuery.Where(skuEmp => skuEmp.Borrado_Producto == false &&
													skuEmp.Borrado_SKU_EMPRESA == false);

			#endregion

			// Duplicates are removed before paging so they cannot spill over into an extra chunk.
			// The caller's filter object is modified here.
			filter.IdsSKUsEmpresa = filter.IdsSKUsEmpresa.Distinct().ToList();
			filter.CodigosBarras = filter.CodigosBarras.Distinct().ToList();

			List<SKUEmpresaSelectionData> skuSelectionData = new List<SKUEmpresaSelectionData>();

			#region Aplicando Filtros

			int szIdsSKUsEmpresaIteracion = 0;
			int szCodBarrasIteracion = 0;
			List<long> idsSkuEmpresaToFilter = null;
			List<string> codBarrasToFilter = null;
			bool hasNextIdsSkuEmpresaIter = true;
			bool hasNextCodBarrasIter = true;
			bool iteracionIdsSKUsEmpresaEpezada = false;

			int szBaseQuery = 0;
			if(filter.IdsSKUsEmpresa.Count > skuEmpresaIDMaxChunk || filter.CodigosBarras.Count > skuEmpresaIDMaxChunk)
			{
				szBaseQuery = baseQuery.Count();
			}

			//El optimizador de Linq-To-Entity parece retardarse y consumir mucha memoria con demasiados Joins.
			//Si hay muchos SKUs-IDs se descuenta a los IDs-Filtros-Totales-Disponibles y se trae la lista de SKUs-Filtro,
			//que es mucho más corta, aligerando la cantidad de joins y laburo del optimizador. Sino solo se usa el IN.
			bool allIdsSkuEmpresaSmallInQuery = szBaseQuery == 0 || ((double)szBaseQuery / filter.IdsSKUsEmpresa.Count) > optimizarJoinSKUsPct;
			bool allCodBarrasSmallInQuery = szBaseQuery == 0 || ((double)szBaseQuery / filter.CodigosBarras.Count) > optimizarJoinSKUsPct;
			int cantChunksIdsSKUsEmpresa = Math.Max(1, (filter.IdsSKUsEmpresa.Count + skuEmpresaIDMaxChunk - 1) / skuEmpresaIDMaxChunk);
			int cantChunksCodBarras = Math.Max(1, (filter.CodigosBarras.Count + skuEmpresaIDMaxChunk - 1) / skuEmpresaIDMaxChunk);
			// Each chunk of the ID list is paired with each chunk of the barcode list, 1000 at a time. With 2500 IDs,
			// passes 1 to 3 take items 0-999, 1000-1999 and 2000-2499, and pass 4 finds nothing
			// and stops. The first pass always runs, even with both lists empty, so an unfiltered
			// search still returns rows. Once every pair of chunks has been queried, the loop
			// stops.
			while(true)
			{
				var currentQuery = baseQuery;
				if(allIdsSkuEmpresaSmallInQuery)
				{
					idsSkuEmpresaToFilter = filter.IdsSKUsEmpresa.Skip((szIdsSKUsEmpresaIteracion / cantChunksCodBarras) * skuEmpresaIDMaxChunk)
												.Take(skuEmpresaIDMaxChunk)
												.ToList();

				}
				else
				{
					idsSkuEmpresaToFilter = filter.IdsSKUsEmpresa.Skip((szIdsSKUsEmpresaIteracion / cantChunksCodBarras) * skuEmpresaIDMaxChunk)
												.Take(skuEmpresaIDMaxChunk)
												.ToList();
				}

				szIdsSKUsEmpresaIteracion++;
				// A null or empty chunk marks that list as finished for the loop's exit test.
				if(idsSkuEmpresaToFilter != null && idsSkuEmpresaToFilter.Any())
				{
					currentQuery = currentQuery.Where(x => idsSkuEmpresaToFilter.Contains(x.ID_SKU_Empresa));
				}
				else
				{
					hasNextIdsSkuEmpresaIter = false;
				}


				if(allCodBarrasSmallInQuery)
				{
					codBarrasToFilter = filter.CodigosBarras.Skip((szCodBarrasIteracion % cantChunksCodBarras) * skuEmpresaIDMaxChunk)
												.Take(skuEmpresaIDMaxChunk)
												.ToList();

				}
				else
				{
					codBarrasToFilter = filter.CodigosBarras.Skip((szCodBarrasIteracion % cantChunksCodBarras) * skuEmpresaIDMaxChunk)
												.Take(skuEmpresaIDMaxChunk)
												.ToList();
				}

				szCodBarrasIteracion++;
				if(codBarrasToFilter != null && codBarrasToFilter.Any())
				{
					currentQuery = currentQuery.Where(x => codBarrasToFilter.Contains(x.Codigo_Barras));
				}
				else
				{
					hasNextCodBarrasIter = false;
				}

				if((!hasNextCodBarrasIter && !hasNextIdsSkuEmpresaIter && iteracionIdsSKUsEmpresaEpezada)
				   || szIdsSKUsEmpresaIteracion > cantChunksIdsSKUsEmpresa * cantChunksCodBarras)
					break;
				iteracionIdsSKUsEmpresaEpezada = true;

				// The projection is read into memory before grouping. The view yields one row per
				// barcode, so grouping on every other column folds those rows into a single
				// selection row per SKU-empresa.
				var q = (from p in (from p in currentQuery
									select new
									{
										p.ID_SKU,
										p.ID_Calidad,
										p.ID_Producto,
										p.ID_Producto_Empresa,
										p.ID_SKU_Empresa,
										p.Nombre_Producto,
										p.Descripcion,
										p.ID_Unidad_Gestion,
										p.Unidad_Gestion_Nombre,
										p.Codigo_Interno,
										p.CALIDAD_COD,
										p.Calidad_Nombre,
										p.ID_Talle,
										p.Es_Saldo,
										p.A_Liquidar,
										p.Saldo_Nivel_Producto,

										//ALL_SKU_INFOs q no tienen codigos de barra tendran ID_Codigo_Barra null y Codigo_Barra el
										//codigo Interno del Producto-Empresa, el resto COD_BARRA_ES_INTERNO false.
										p.Codigo_Barras,
										p.ID_Codigo_Barra,
										p.COD_BARRA_ES_INTERNO,

										p.TEMPORADA_NOMBRE,
										p.ID_Temporada,
										p.Impuesto_Tasa,
										p.ID_Imagen_Principal,
										p.Importado,
										p.TAG_ON,
										p.Estado,
										p.tTemporalidad,
										p.Fecha_Inicio_Venta,
										p.ID_PROVEEDOR
									}).ToList()
						group p by
							new
							{
								p.ID_SKU,
								p.ID_Calidad,
								p.ID_SKU_Empresa,
								p.ID_Producto,
								p.ID_Producto_Empresa,
								p.Nombre_Producto,
								p.Descripcion,
								p.ID_Unidad_Gestion,
								p.Unidad_Gestion_Nombre,
								p.Codigo_Interno,
								p.CALIDAD_COD,
								p.Calidad_Nombre,
								p.ID_Talle,
								p.Es_Saldo,
								p.A_Liquidar,
								p.Saldo_Nivel_Producto,
								p.TEMPORADA_NOMBRE,
								p.ID_Temporada,
								p.Impuesto_Tasa,
								p.ID_Imagen_Principal,
								p.Importado,
								p.TAG_ON,
								p.Estado,
								p.tTemporalidad,
								p.Fecha_Inicio_Venta,
								p.ID_PROVEEDOR
							} into Prod
						select Prod).ToList();

				// Nulls are removed before the IN query. Only suppliers present in this chunk are
				// fetched.
				var idsProveedores = q.Select(x => x.Key.ID_PROVEEDOR).Distinct().Where(x => x.HasValue).ToList();
				IQueryable<Proveedor> proveedores = Context.ProveedorSet.Where(x => idsProveedores.Contains(x.IDProveedor));
				var queryproveedores = proveedores.Select(x => new { x.IDProveedor, x.Nombre });
				// ToDictionary throws on a duplicate key, so supplier IDs are expected to be
				// unique.
				var proveedore =
					queryproveedores.ToDictionary(x => (long)x.IDProveedor);

				skuSelectionData.AddRange(q.Select(Prod => new SKUEmpresaSelectionData
				{

					ID = Prod.Key.ID_SKU_Empresa,
					IDSKU = Prod.Key.ID_SKU,
					IDCalidad = Prod.Key.ID_Calidad,
					IDUnidadGestion = Prod.Key.ID_Unidad_Gestion,
					UnidadGestionNombre = Prod.Key.Unidad_Gestion_Nombre,
					IDProducto = Prod.Key.ID_Producto,
					IDProductoEmpresa = Prod.Key.ID_Producto_Empresa,
					Producto = Prod.Key.Nombre_Producto,
					Descripcion = Prod.Key.Descripcion,
					ProductoCodigo = Prod.Key.Codigo_Interno,
					CalidadCod = Prod.Key.CALIDAD_COD,
					Calidad = Prod.Key.Calidad_Nombre,
					IDTalle = Prod.Key.ID_Talle,
					Talle = allTalles[Prod.Key.ID_Talle],
					TemporadaNombre = Prod.Key.TEMPORADA_NOMBRE ?? EntitiesFields.Producto_Basico,
					IDTemporada = Prod.Key.ID_Temporada,
					EsSaldo = Prod.Key.Es_Saldo,
					SaldoANivelProducto = Prod.Key.Saldo_Nivel_Producto,
					ProductoEmpresaALiquedar = Prod.Key.A_Liquidar,
					ImpuestoTasa = Prod.Key.Impuesto_Tasa,
					CodigosBarra = Prod.Select(p => new Tuple<string, bool, long>(p.Codigo_Barras, p.COD_BARRA_ES_INTERNO, p.ID_Codigo_Barra)),//debe llamarse igual q la prop. de la Entidad
					IDImagen = Prod.Key.ID_Imagen_Principal,
					TagOn = Prod.Key.TAG_ON,
					EstadoSKU = (EstadoSKU)Prod.Key.Estado,
					Importado = Prod.Key.Importado,
					tTemporalidad = Prod.Key.tTemporalidad,
					FechaInicioVenta = Prod.Key.Fecha_Inicio_Venta,
					IDProveedor = Prod.Key.ID_PROVEEDOR,
					Proveedor = Prod.Key.ID_PROVEEDOR != null ? proveedore.GetValue((long)Prod.Key.ID_PROVEEDOR, null)?.Nombre : null
				}).ToList());
			}

			return skuSelectionData;

			#endregion
		}
	}
}

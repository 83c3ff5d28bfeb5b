/*
 * Creates company-level SKU records (SKUEmpresa), either for a new quality or while a product is
 * saved. CrearNuevaCalidad and SaveProducto both build these records through CreateSKUEmpresa.
 * CreateSKUEmpresa fills in units and quality, adds an optional cost and lot, and generates an
 * internal barcode; the caller then passes each record to Context.ApplyChanges. SaveProducto first
 * checks or completes the product's SKUs, then creates missing company records with the first
 * quality and syncs the season. It then saves price edits and removed images, and applies the
 * product itself last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using System.Data.Entity.Core.Objects;
using System.Linq.Expressions;
using System.Data.Entity;
using MileLio.Commons;
using MileLio.Common.BL;
using MileLio.Common.BL.ParamObjects;
namespace MileLio.Server.BL
{
	internal partial class ProductoMgr : ServerBLManager
	{

		/// <summary>
		/// Adicional a los productos existentes en una empresa, crea las calidades de cada SKU que existenen la empresa
		/// </summary>
		/// <param name="sku"></param>
		/// <param name="productoEmpresaID"></param>
		/// <param name="calidad"></param>
		/// <returns>Devuelve true si se crearon SKUS para la calidad indicada</returns>
		internal bool CrearNuevaCalidad(EntityID<SKUEmpresa> sku, EntityID<ProductoEmpresa> productoEmpresaID, EntityID<Calidad> calidad)
		{
			// calidad is required, and at least one of sku or productoEmpresaID must be given.
			// When both are given both branches run, so res is true if either branch created a
			// record.
			if (calidad == null)
				throw new ArgumentNullException("calidad");

			if (sku == null && productoEmpresaID == null)
				throw new ArgumentNullException("sku/producto");

			bool res = false;

			if (sku != null)
			{
				// Single throws when the SKUEmpresa does not exist; the includes load the SKU,
				// producto empresa, product, cost and barcodes that CreateSKUEmpresa reads.
				var skue = Context.EmptySKUEmpresaSet.Include(x => x.SKU).Include(x => x.ProductoEmpresa.Empresa)
								.Include(x => x.ProductoEmpresa.Producto).Include(x => x.ProductoEmpresa.Costo).Include(x => x.CodigosBarras)
						.Single(x => x.IDSKUEmpresa == sku.ID);
					
				var otroSKUEmpresa = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal).GetOtherCalidadFromSKU(skue.GetReferenceEntityID(x => x.SKU), skue.GetReferenceEntityID(x=>x.Empresa), calidad);
				// A record is created only when the same SKU and company have no SKUEmpresa with
				// the requested quality; the new record copies the source record's stock and sales
				// units.
				if (otroSKUEmpresa == null)
				{
					var newSku = CreateSKUEmpresa(skue.SKU, calidad, skue.ProductoEmpresa, skue.GetReferenceEntityID(x => x.UnidadStock), skue.GetReferenceEntityID(x => x.UnidadVentas), true);
					Context.ApplyChanges(newSku);
					res = true;
				}
			}
            
			if (productoEmpresaID != null)
			{
				var p = Context._EmptyProductoEmpresaSet
					.Include(x => x.SKUsEmpresa[0].SKU)
					.Include(x => x.SKUsEmpresa[0].CodigosBarras)
					.Include(x => x.Producto)
					.Include(x => x.Empresa)
					.Include(x => x.Costo)
					.Where(x => x.IDProductoEmpresa == productoEmpresaID.ID).FirstOrDefault();
				if (p == null) throw new EntityNotFoundException(typeof(ProductoEmpresa), productoEmpresaID.ID);

				// Only SKUs that already have a record for the current Empresa are considered,
				// each once. Their new records take the product's default stock and sales units
				// instead of copying an existing record.
				foreach (var skuItem in p.SKUsEmpresa.Where(x=>x.IDEmpresa == Empresa.ID).Select(x => x.SKU).Distinct().ToList())
				{

					//Me fijo que no exista otra calidad, si no existe entonces
					if (GetOtherIDCalidadFromSKU(skuItem.GetEntityID(), p.GetReferenceEntityID(x=>x.Empresa), calidad) == null)
					{
						var newSku = CreateSKUEmpresa(skuItem, calidad, p, p.Producto.GetReferenceEntityID(x => x.UnidadStockDefecto),
											p.Producto.GetReferenceEntityID(x => x.UnidadVtaDefecto), true);
						Context.ApplyChanges(newSku);
						res = true;
					}
				}

			}


			return res;

		}

		private SKUEmpresa CreateSKUEmpresa(SKU sku, EntityID<Calidad> idCalidad, ProductoEmpresa pe, EntityID<Unidad> idUndStockDefecto, EntityID<Unidad> idUndVentasDefecto, bool generateCodigoInterno, bool esSaldo = false, decimal? costoSKU = null)
		{

			// Missing units or quality raise ArgumentNullException, while a missing sku, pe or pe
			// company reference raises ErrorDeProgramacionException.
			if (idUndVentasDefecto == null)
				throw new ArgumentNullException("idUndVentasDefecto");

			if (idUndStockDefecto == null)
				throw new ArgumentNullException("idUndStockDefecto");

			if (idCalidad == null)
				throw new ArgumentNullException("idCalidad");

			if (sku == null) throw new ErrorDeProgramacionException("El sku no puede ser null");

			if (pe == null) throw new ErrorDeProgramacionException("El pe no puede ser null");

			if (pe.ReferenceID(x => x.Empresa) == 0)
				throw new ErrorDeProgramacionException("El pe.Empresa no puede ser null");

			var skue = new SKUEmpresa();

			skue.SKU = sku;
			skue.ProductoEmpresa = pe;
			skue.Empresa = pe.Empresa;
			skue.IDEmpresa = pe.IDEmpresa;
			skue.IDCalidad = idCalidad.ID;
			skue.IDUnidadStock = idUndStockDefecto.ID;
			skue.IDUnidadVentas = idUndVentasDefecto.ID;
			skue.EsSaldo = esSaldo;
			
			// A cost is attached only when costoSKU is positive and cost is not kept at product
			// level; costoSKU 0 or null adds none. The currency is the local one of pe's company,
			// or of the manager's Empresa when pe.Empresa is not loaded.
			if (costoSKU.HasValue && costoSKU > 0 && !pe.CostoNivelProducto)
			{
				skue.Costo = new Costo() { IDMoneda = (pe.Empresa == null) ? this.Empresa.IDMonedaLocal.Value : pe.Empresa.IDMonedaLocal.Value, IDEmpresa = pe.IDEmpresa };
				skue.Costo.CostoValor = costoSKU.Value;
			}

			// The product is taken from the SKU, then from pe, and is only queried when neither
			// navigation property is loaded.
			Producto prod = null;
			if (sku.Producto != null) prod = sku.Producto;
			else if (pe.Producto != null) prod = pe.Producto;
			else prod = Context.EmptyProductoSet
				.Include(x => x.ValoresCategoria).Where(x => x.IDProducto == sku.IDProducto).First();

			if (prod.UsaLote)
			{
				// A new EmptyLote is linked through the navigation property; an existing one is
				// linked only by its ID.
				if (EmptyLote.IsNewEntity())
					skue.Lote = EmptyLote;
				else
					skue.IDLote = EmptyLote.ID;
			}



			if (generateCodigoInterno)
			{
				// The season comes from the SKU and falls back to the product's season.
				var tempActual = skue.SKU.GetReferenceEntityID(x => x.Temporada);
				if (tempActual == null) tempActual = prod.GetReferenceEntityID(x => x.Temporada);
				var valoresCatProd = prod.ValoresCategoria;
				// Empty category values may simply be unloaded, so they are read from the
				// database; if they are still null, null is passed to the code generator.
				if (!valoresCatProd.Any())
				{
					valoresCatProd = Context.EmptyProductoSet.Where(x => x.IDProducto == prod.IDProducto).Select(x => x.ValoresCategoria).FirstOrDefault();
				}

				var valoresCatSKU = skue.SKU.Valores;
				if (!valoresCatSKU.Any())
				{
					valoresCatSKU = Context.EmptySKUSet.Where(x => x.IDSKU == skue.IDSKU).Select(x => x.Valores).FirstOrDefault();
				}

				var codigoInterno = GenerateCodigoInternoSKU(skue.GetReferenceEntityID(x => x.Empresa),
					skue.SKU.GetReferenceEntityID(x => x.Talle), skue.GetReferenceEntityID(x => x.Calidad), prod.GetReferenceEntityID(x => x.UnidadGestion),
					tempActual, prod.CodigoInterno, valoresCatProd != null ? valoresCatProd.ToList() : null, valoresCatSKU != null ? valoresCatSKU.ToList() : null);

				// The generated code is stored as an internal barcode of the new record.
				CodigoBarra codigo = new CodigoBarra() { CodigoBarras = codigoInterno, EsInterno = true };
				skue.CodigosBarras.Add(codigo);
			}

			return skue;
		}

		internal void SaveProducto(Producto e, List<SKUPrecioEdit> precios, bool esSaldo, decimal? costoSKUsAdded, bool crearSKUsEmpresa, List<ProductoImagen> imagenesRemoved = null)
		{
			//creo el sku si no existe
			if (e.RequiereTalle)
			{
				// When sizes are required, every SKU must have a size object or size ID, otherwise
				// the save is rejected.
				if (e.SKUs.Any(x => x.Talle == null && !x.IDTalle.HasValue))
					throw new BusinessException(ResourceHelper.GetExceptionMsg("Producto_SKUSinTalle", e.CodigoInterno), ExceptionType.ERROR);
			}
			else //sin talle
			{
				if (!e.SKUs.Any())
				{
					// A product without sizes and without SKUs gets one default SKU with IDTalle
					// -1, unless a level of its management unit's structure defines SKUs.
					if (!Context.EmptyEstructuraUnidadGestionSet.Any(x => x.IDUnidadGestion == e.IDUnidadGestion && x.DefineSKU == true))
					{
						var sku = new SKU() { ContabilizaStock = e.ContabilizaStockDefecto, IDTalle = -1, IDTemporada = e.IDTemporada };
						e.SKUs.Add(sku);
					}
				}
			}

			if (e.CodigoInterno.Length > e.UnidadGestion.LargoMaxCodProd)
				throw new BusinessException(ResourceHelper.GetExceptionMsg("productoEmpresa_CodigoTooLong", e.UnidadGestion.LargoMaxCodProd), ExceptionType.ERROR);




			// The existing (IDSKU, IDEmpresa) pairs are read in one query, so the loop does not
			// query once per company.
			var idsSKU = e.SKUs.Select(x => x.IDSKU).ToList();
			var skusEmpresaExistentes = Context._EmptySKUEmpresaSet.Where(x => idsSKU.Contains(x.IDSKU))
				.Select(x => new { x.IDSKU, x.IDEmpresa }).ToList();

			var primeraCalidadID = GetCalidadPrimeraID();


			foreach (var sku in e.SKUs)
			{
				if (crearSKUsEmpresa)
				{
					// With crearSKUsEmpresa, a SKU is skipped when it already has a record for the
					// current Empresa or when its product has a ProductoEmpresa for that company.
					if (sku.SKUsEmpresa.Where(x => x.IDEmpresa == Empresa.ID).Any())
						continue;

					if (sku.Producto.ProductosEmpresa.Where(x => x.IDEmpresa == Empresa.ID).Any())
						continue;
				}

				foreach (var pe in e.ProductosEmpresa)
				{
					//Si no tiene cargado el SKU para esa empresa, es porque no hubo edicion de precios
					//que es donde crea los skuEmpresa
					if (!skusEmpresaExistentes.Where(x => x.IDSKU == sku.IDSKU && x.IDEmpresa == pe.IDEmpresa).Any())
					{
						if (crearSKUsEmpresa)
						{
							var skue = CreateSKUEmpresa(sku, primeraCalidadID, pe, sku.Producto.GetReferenceEntityID(x => x.UnidadStockDefecto),
													sku.Producto.GetReferenceEntityID(x => x.UnidadVtaDefecto), true, esSaldo, costoSKUsAdded);

							Context.ApplyChanges(skue);
						}
					}
				}

				if (e.TemporadaANivelProducto)
				{
					if (sku.IDTemporada != e.ReferenceNulleableID(x => x.Temporada))
					{
						// Tracking starts before IDTemporada is changed so the change is recorded
						// when the SKU is applied.
						sku.StartTracking();
						sku.IDTemporada = e.ReferenceNulleableID(x => x.Temporada);
						Context.ApplyChanges(sku);
					}
				}




			}

			if (!e.TemporadaANivelProducto)
				e.Temporada = null;

			if (precios != null)
			{
				this.SaveEdicionPrecios(precios);
			}

			if (imagenesRemoved != null)
			{
				foreach (var img in imagenesRemoved)
				{
					// Each removed image is marked deleted and applied so it is removed together
					// with the save.
					img.MarkAsDeleted();
					Context.ApplyChanges(img);
				}
			}
			// The product graph is applied after its SKUs, company records and images.
			Context.ApplyChanges(e);

		}



	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Common.BL.Model;
using MileLio.Common.BL.ParamObjects;
using MileLio.Common.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL;
using MileLio.Server.BL.ParamObjects;
using MileLio.Stubs;
using Xunit;

namespace MileLio.Tests
{
    // The stock jobs on the stand-in: movements, stock queries, dispatch notes between branches, orders and
    // stock-taking. Each test works on SKUs and branches of its own, made through the facades.
    public class JobsStockTests
    {
        static ServerFacade SF => Db.Server;

        // A branch of Db.Empresa with two deposits, each with its default location; the first is its sales deposit.
        public class Suc
        {
            public Sucursal Sucursal;
            public Deposito Ventas, Otro;
            public ServerFacade Server;
            public long Ubicacion => Ventas.IDUbicacionDefault.Value;
        }

        internal static Suc NuevaSucursal()
        {
            var imagen = new Imagen { Nombre = Db.Code("img"), Img = new byte[] { 1 } };
            var s = new Sucursal
            {
                Codigo = Db.Code("S"), Nombre = Db.Code("Sucursal "), IDEmpresa = Db.Empresa.ID, PrefijoNumeracion = "S",
                Direccion = new Direccion { Calle = "Calle " + Db.Tag, Numero = "2", Ciudad = "Montevideo" },
                Imagen = imagen, ImagenReportes = imagen, Zona = new Zona { Codigo = Db.Code("Z"), Nombre = Db.Code("Zona ") },
            };
            s.Cajas.Add(new Caja { NombreCaja = Db.Code("Caja ") });
            SF.SaveSucursal(s);
            var r = new Suc { Sucursal = s, Ventas = NuevoDeposito(s), Otro = NuevoDeposito(s) };
            r.Server = new ServerFacade(Db.Admin.ID, Db.Empresa.ID, s.ID);
            return r;
        }

        // A deposit with one location, saved as the client does: the deposit with its location, then, read back,
        // that location as its default.
        static Deposito NuevoDeposito(Sucursal s)
        {
            var suc = SF.GetObjectByID<Sucursal>(s.ID);
            suc.StartTracking();
            var d = new Deposito { Codigo = Db.Code("D"), Nombre = Db.Code("Deposito "), Sucursal = suc };
            d.Ubicaciones.Add(new DepositoUbicacion { CodigoBarras = Db.Code("U") });
            SF.SaveDeposito(d);
            return UbicacionDefault(d);
        }

        // The deposit read back, with its (first) location as its default.
        static Deposito UbicacionDefault(Deposito d)
        {
            d = SF.GetObjectByID<Deposito>(d.ID, null, true, x => x.Ubicaciones);
            d.StartTracking();
            d.UbicacionDefault = d.Ubicaciones.First();
            SF.SaveDeposito(d);
            return SF.GetObjectByID<Deposito>(d.ID);
        }

        // What every product of these tests shares: unit, management unit, tax, sizes and the qualities; each saved
        // on its own, as the catalogue screens do.
        class Catalogo { public Unidad Unidad; public UnidadGestion UG; public Impuesto Impuesto; public TalleriaProducto Talleria; public Talle Talle; public Calidad Primera, Segunda; }

        static readonly Lazy<Catalogo> catalogo = new Lazy<Catalogo>(() =>
        {
            var c = new Catalogo { Unidad = new Unidad { Codigo = Db.Code("UN"), Nombre = Db.Code("Unidad ") } };
            SF.SaveUnidad(c.Unidad);
            var tipo = new TipoProducto { Nombre = Db.Code("TP") };
            SF.SaveTipoProducto(tipo);
            c.UG = new UnidadGestion
            {
                Codigo = Db.Code("UG"), Nombre = Db.Code("UG "), Nivel = 1, LargoMaxCodProd = 40, LargoMaxTalle = 10, LargoMaxCalidad = 10,
                LargoMaxCodTemporada = 10, IDUnidadMedidaDefault = c.Unidad.ID, IDTipoProductoDefault = tipo.ID,
            };
            SF.SaveUnidadGestion(c.UG);
            c.Impuesto = new Impuesto { Codigo = Db.Code("IVA"), Nombre = Db.Code("IVA "), Tasa = 0, Tipo = "IVA" };
            SF.SaveImpuesto(c.Impuesto);
            c.Talle = new Talle { Codigo = Db.Code("T"), Valor1 = Db.Code("U") };
            SF.SaveTalle(c.Talle);
            c.Talleria = new TalleriaProducto { Nombre = Db.Code("TL") };
            SF.SaveTalleriaProducto(c.Talleria);
            c.Primera = new Calidad { Codigo = Db.Code("C"), Nombre = Db.Code("Primera "), Orden = 1 };
            SF.SaveCalidad(c.Primera);
            c.Segunda = new Calidad { Codigo = Db.Code("C"), Nombre = Db.Code("Segunda "), Orden = 2 };
            SF.SaveCalidad(c.Segunda);
            return c;
        });

        // A product of Db.Empresa with one SKU of the first quality, read back after each save.
        static SKUEmpresa NuevoSKU()
        {
            var c = catalogo.Value;
            var p = new Producto
            {
                CodigoInterno = Db.Code("P"), Nombre = Db.Code("Producto "), Descripcion = "Producto de stock", UnidadGestion = SF.GetEmptyObjectByID<UnidadGestion>(c.UG.ID),
                ContabilizaStockDefecto = true, IDTalleria = c.Talleria.ID, IDImagenPrincipal = Db.Empresa.IDImagen, IDUnidadMedida = c.Unidad.ID,
                IDUnidadStockDefecto = c.Unidad.ID, IDUnidadVtaDefecto = c.Unidad.ID,
            };
            p.SKUs.Add(new SKU { ContabilizaStock = true, IDTalle = c.Talle.ID });
            p.ProductosEmpresa.Add(new ProductoEmpresa { IDEmpresa = Db.Empresa.ID, IDImpuesto = c.Impuesto.ID, HabilitadoVenta = true, Activo = true });
            SF.SaveProducto(p, crearSKUsEmpresa: false);
            p = SF.GetEmptyObjectByID<Producto>(p.ID, null, true, x => x.SKUs, x => x.ProductosEmpresa);

            var skue = new SKUEmpresa
            {
                IDSKU = p.SKUs.Single().ID, SKU = SF.GetEmptyObjectByID<SKU>(p.SKUs.Single().ID), IDProductoEmpresa = p.ProductosEmpresa.Single().ID,
                IDEmpresa = Db.Empresa.ID, IDCalidad = c.Primera.ID, IDUnidadStock = c.Unidad.ID, IDUnidadVentas = c.Unidad.ID,
            };
            skue.CodigosBarras.Add(new CodigoBarra { CodigoBarras = Db.Code("CB"), EsInterno = true });
            SF.SaveSKUEmpresa(skue, null);
            return SF.GetEmptyObjectByID<SKUEmpresa>(skue.ID, null, true, x => x.SKU.Producto, x => x.CodigosBarras);
        }

        static TipoMovimientoStock Interno(string codigo) => SF.GetAllTipoMovimientoStock().Single(x => x.InternoSistema && x.Codigo == codigo);

        static readonly Lazy<TipoMovimientoStock> ajusteMas = new Lazy<TipoMovimientoStock>(() => TipoManual(Signo.POSITIVO));
        static readonly Lazy<TipoMovimientoStock> ajusteMenos = new Lazy<TipoMovimientoStock>(() => TipoManual(Signo.NEGATIVO));

        static TipoMovimientoStock TipoManual(Signo signo)
        {
            var t = new TipoMovimientoStock { Codigo = Db.Code("AJ"), Nombre = Db.Code("Ajuste " + signo + " "), Signo = signo, RequiereDocumento = false };
            SF.SaveTipoMovimientoStock(t);
            return t;
        }

        static EntityID<T> Id<T>(long id) where T : ISTEntity => new EntityID<T>(id);

        static void Entrar(Suc s, SKUEmpresa sku, double cantidad, long? ubicacion = null) =>
            SF.CreateMovimientosStock(new Dictionary<long, double> { { sku.ID, cantidad } }, Id<TipoMovimientoStock>(ajusteMas.Value.ID),
                Id<DepositoUbicacion>(ubicacion ?? s.Ubicacion), null, DateTime.Now, "entrada");

        static double EnDeposito(SKUEmpresa sku, Deposito d) =>
            SF.GetConsultaStockSKUEmpresaEnDeposito(new SKUEmpresaSelectionData { ID = sku.ID }, d.ID, false).CantDeposito ?? 0;

        // Job 29: manual movements, compensation, transfers between deposits and locations, hold, quality change
        // and loans all move the stock of the location they name.
        [Fact]
        public void StockMovementsMoveTheStockOfTheirLocations()
        {
            var s = NuevaSucursal();
            var sku = NuevoSKU();
            Entrar(s, sku, 10);
            SF.CreateMovimientosStock(new Dictionary<long, double> { { sku.ID, 1 } }, Id<TipoMovimientoStock>(ajusteMenos.Value.ID),
                Id<DepositoUbicacion>(s.Ubicacion), null, DateTime.Now, "salida");
            SF.RealizarCompensacionStock(new Dictionary<long, double> { { sku.ID, -2 } }, Id<DepositoUbicacion>(s.Ubicacion), "compensa");
            Assert.Equal(7, EnDeposito(sku, s.Ventas));

            SF.RealizarTransferenciaEntreDepositos(new Dictionary<long, double> { { sku.ID, 3 } }, Id<DepositoUbicacion>(s.Ubicacion),
                Id<DepositoUbicacion>(s.Otro.IDUbicacionDefault.Value), "a otro deposito");
            // A negative value takes the goods out of the origin location and into the destination.
            SF.TransferirStockEntreUbicaciones(new Dictionary<long, double> { { sku.ID, -1 } }, Id<TipoMovimientoStock>(ajusteMas.Value.ID),
                Id<DepositoUbicacion>(s.Ubicacion), Id<DepositoUbicacion>(s.Otro.IDUbicacionDefault.Value), null, DateTime.Now, "entre ubicaciones");
            Assert.Equal(3, EnDeposito(sku, s.Ventas));
            Assert.Equal(4, EnDeposito(sku, s.Otro));

            // Two units go on hold; one is confirmed missing, the other comes back.
            var hold = Interno("HOLD");
            for (int i = 0; i < 2; i++)
                SF.CreateMovimientosStock(new Dictionary<long, double> { { sku.ID, 1 } }, Id<TipoMovimientoStock>(hold.ID),
                    Id<DepositoUbicacion>(s.Ubicacion), null, DateTime.Now, "hold");
            var holds = SF.GetAllMovimientosHoldSinAuditar(null, null, Id<Deposito>(s.Ventas.ID), null);
            Assert.Equal(2, holds.Count);
            SF.ConfirmarFaltanteHold(Id<MovimientoStock>(holds[0].ID), Id<TipoMovimientoStock>(ajusteMenos.Value.ID), "falta");
            SF.RechazarFaltanteHold(Id<MovimientoStock>(holds[1].ID), "aparecio");
            Assert.Empty(SF.GetAllMovimientosHoldSinAuditar(null, null, Id<Deposito>(s.Ventas.ID), null));
            var trasHold = hold.Signo == Signo.NEGATIVO ? 2.0 : 3.0;
            Assert.Equal(trasHold, EnDeposito(sku, s.Ventas));

            // One unit changes to the second quality: a new SKU of the same product holds it.
            SF.GenerarPasajeDeCalidad(Id<SKUEmpresa>(sku.ID), Id<Calidad>(catalogo.Value.Segunda.ID), 1, null, Id<DepositoUbicacion>(s.Ubicacion), Db.Code("CI"));
            Assert.Equal(trasHold - 1, EnDeposito(sku, s.Ventas));
            Assert.Equal(1, SF.GetStockTotalSKUEmpresa(Id<SKUEmpresa>(SegundaCalidad(sku).ID), null));

            // A loan to a customer takes one unit out; its return puts it back in the sales deposit.
            var cliente = SF.GetEmptyObjectByID<Usuario>(Db.Admin.ID, null, true, x => x.Empleado).Empleado.IDCliente;
            var prestamo = SF.RealizarPrestamo(new List<PrestamoMercaderiaSelectionData> { new PrestamoMercaderiaSelectionData { IDSKUEmpresa = sku.ID, IDCliente = cliente } },
                Id<Cliente>(cliente), Id<Usuario>(Db.Admin.ID), Id<Sucursal>(s.Sucursal.ID), Id<Deposito>(s.Otro.ID),
                Id<DepositoUbicacion>(s.Otro.IDUbicacionDefault.Value), "prestamo", Id<Moneda>(Db.Moneda.ID));
            Assert.Equal(3, EnDeposito(sku, s.Otro));
            SF.DevolverPrestamo(new List<EntityID<PrestamoMercaderia>> { prestamo }, Id<Sucursal>(s.Sucursal.ID));
            Assert.Equal(trasHold, EnDeposito(sku, s.Ventas));
            Assert.Equal(3, EnDeposito(sku, s.Otro));
        }

        static SKUEmpresaSelectionData SegundaCalidad(SKUEmpresa sku) =>
            SF.GetSKUsEmpresaByFilter(new Common.BL.ParamObjects.ProductoFilterParam { IDProducto = sku.SKU.IDProducto }, null, null, false)
                .Single(x => x.ID != sku.ID);

        // Opening a pack takes packs out and puts their components in; building one does the opposite.
        [Fact]
        public void OpeningAPackPutsItsComponentsInStock()
        {
            var s = NuevaSucursal();
            var pack = NuevoSKU();
            var unidad = NuevoSKU();
            SF.SaveSKUEmpresa(pack, new List<SKUComponente> { new SKUComponente { IDCompuesto = pack.ID, IDSKUEmpresa = pack.ID, IDComponente = unidad.ID, IDSKUEmpresaComponente = unidad.ID, Cantidad = 6 } });
            Entrar(s, pack, 2);

            SF.Abrir_CrearPack(Id<SKUEmpresa>(pack.ID), 1, true, Id<Deposito>(s.Ventas.ID), "abrir");
            Assert.Equal(1, EnDeposito(pack, s.Ventas));
            Assert.Equal(6, EnDeposito(unidad, s.Ventas));

            Assert.Throws<BusinessException>(() => SF.Abrir_CrearPack(Id<SKUEmpresa>(unidad.ID), 1, true, Id<Deposito>(s.Ventas.ID), "no es pack"));
        }

        [Fact]
        public void BuildingAPackTakesItsComponentsOutOfStock()
        {
            var s = NuevaSucursal();
            var pack = NuevoSKU();
            var unidad = NuevoSKU();
            SF.SaveSKUEmpresa(pack, new List<SKUComponente> { new SKUComponente { IDCompuesto = pack.ID, IDSKUEmpresa = pack.ID, IDComponente = unidad.ID, IDSKUEmpresaComponente = unidad.ID, Cantidad = 6 } });
            Entrar(s, unidad, 12);

            SF.Abrir_CrearPack(Id<SKUEmpresa>(pack.ID), 1, false, Id<Deposito>(s.Ventas.ID), "crear");
            Assert.Equal(1, EnDeposito(pack, s.Ventas));
            Assert.Equal(6, EnDeposito(unidad, s.Ventas));
        }

        static InventarioSKUSelectionData Linea(SKUEmpresa sku, double teorica, double contada) =>
            new InventarioSKUSelectionData { IDSKUEmpresa = sku.ID, CantidadTeorica = teorica, CantidadContada = contada };

        static Inventario NuevoInventario(Suc s, bool parcial, params InventarioSKUSelectionData[] lineas)
        {
            var inv = new Inventario { FechaInicio = DateTime.Now, IDUsuarioResponsable = Db.Admin.ID, IDDeposito = s.Ventas.ID, EsParcial = parcial };
            SF.SaveInventarioNoFinalizado(inv, lineas.ToList());
            return inv;
        }

        // Job 32: a total stock-taking is saved open, found, then regularised: the stock becomes the count and the
        // count closes the stock of the deposit at its start.
        [Fact]
        public void StockTakingRegularisedMakesTheStockTheCount()
        {
            var s = NuevaSucursal();
            var sku = NuevoSKU();
            Entrar(s, sku, 4);
            var lineas = new[] { Linea(sku, 4, 6) };
            var inv = NuevoInventario(s, false, lineas);

            Assert.True(SF.ExisteInventarioTotalNoFinalizado(Id<Deposito>(s.Ventas.ID)));
            var abierto = SF.GetInventariosByFilter(null, Id<Sucursal>(s.Sucursal.ID), Id<Deposito>(s.Ventas.ID), true).Single();
            Assert.Equal(inv.ID, abierto.ID);
            Assert.Equal(new[] { 4.0, 6.0 }, new[] { abierto.CantidadTeorica, abierto.CantidadContada });
            Assert.Equal(6, SF.GetInvetarioSKUs(Id<Inventario>(inv.ID)).Single(x => x.IDSKUEmpresa == sku.ID).CantidadContada);

            SF.RegularizarInventario(Id<Inventario>(inv.ID), lineas.ToList(), "regulariza");
            Assert.Equal(6, EnDeposito(sku, s.Ventas));
            Assert.False(SF.ExisteInventarioTotalNoFinalizado(Id<Deposito>(s.Ventas.ID)));
            Assert.Empty(SF.GetInventariosByFilter(null, null, Id<Deposito>(s.Ventas.ID), true));
            Assert.Equal(6, SF.GetUltimoCierreStock(s.Ventas.ID, true).SKUs.Single(x => x.IDSKUEmpresa == sku.ID).Cantidad);
        }

        // While a stock-taking is open, a second total one of the deposit is refused, and so is a movement dated
        // before its start; a deleted stock-taking lifts both.
        [Fact]
        public void OpenStockTakingBlocksEarlierMovementsAndASecondTotalOne()
        {
            var s = NuevaSucursal();
            var sku = NuevoSKU();
            Entrar(s, sku, 4);
            var inv = NuevoInventario(s, false, Linea(sku, 4, 4));

            Assert.Throws<BusinessException>(() => NuevoInventario(s, false, Linea(sku, 4, 4)));
            Action ayer = () => SF.CreateMovimientosStock(new Dictionary<long, double> { { sku.ID, 1 } },
                Id<TipoMovimientoStock>(ajusteMas.Value.ID), Id<DepositoUbicacion>(s.Ubicacion), null, DateTime.Now.AddDays(-1), "tarde");
            Assert.Throws<BusinessException>(ayer);
            Assert.Equal(4, EnDeposito(sku, s.Ventas));

            SF.DeleteInventario(Id<Inventario>(inv.ID));
            Assert.False(SF.ExisteInventarioTotalNoFinalizado(Id<Deposito>(s.Ventas.ID)));
            ayer();
            Assert.Equal(5, EnDeposito(sku, s.Ventas));
        }

        static readonly Lazy<TipoDocumento> tipoRemito = new Lazy<TipoDocumento>(() =>
        {
            var t = new TipoDocumento
            {
                Codigo = Db.Code("R"), Nombre = Db.Code("Remito "), Prefijo = "R", CantViasImprimir = 1, Tipo = TipoDoc.REMITO, MueveStock = true, ModoImpresion = ModoImpresion.Print,
                IDTipoMovimientoStockSalida = ajusteMenos.Value.ID, IDTipoMovimientoStockEntrada = ajusteMas.Value.ID,
            };
            SF.SaveTipoDocumento(t);
            return t;
        });

        // A dispatch note of one line from the sales deposit of a branch to that of another, as the client saves it
        // (its FechaImpresion stands for the printed note).
        static Remito NuevoRemito(Suc origen, Suc destino, SKUEmpresa sku, double cantidad, long? cliente = null)
        {
            var r = new Remito
            {
                IDTipoDocumento = tipoRemito.Value.ID, IDEmpresa = Db.Empresa.ID, IDSucursal = origen.Sucursal.ID, IDDepositoOrigen = origen.Ventas.ID, IDCliente = cliente,
                IDDepositoDestino = destino.Ventas.ID, IDDireccionDestino = destino.Sucursal.IDDireccion, IDMoneda = Db.Moneda.ID, FechaImpresion = DateTime.Now,
            };
            r.Lineas.Add(new RemitoLinea { IDSKUEmpresa = sku.ID, CantidadEnviar = cantidad, CantidadEnviada = cantidad });
            origen.Server.SaveRemito(r);
            return r;
        }

        static Remito Leer(Suc s, Remito r)
        {
            return s.Server.GetEmptyObjectByID<Remito>(r.ID, null, true, x => x.Lineas);
        }

        // Job 30: a dispatch note confirmed, handed over and sent takes the stock out of its branch, shows on its way
        // to the other, and the other receives it into its location; the shortage found there is resolved.
        [Fact]
        public void DispatchNoteMovesStockFromOneBranchToTheOther()
        {
            var a = NuevaSucursal();
            var b = NuevaSucursal();
            var sku = NuevoSKU();
            Entrar(a, sku, 10);
            var r = NuevoRemito(a, b, sku, 4);
            Assert.Equal(EstadoRemito.NUEVO, r.EstadoRemito);
            // Its type prints (Print): printing gets past the print mode to the POS's printer mapping, none here.
            Assert.Equal(string.Format(Commons.Properties.Messages.BadPrinterConfiguration_MapeoNotFound, tipoRemito.Value.Nombre), Assert.Throws<BusinessException>(() => a.Server.PrintRemito(r.ID, Db.Pos.ID)).Message);

            a.Server.ConfirmarRemito(Leer(a, r));
            a.Server.EntregarRemito(Id<Remito>(r.ID), null, null);
            Assert.Equal(6, EnDeposito(sku, a.Ventas));
            a.Server.EnviarRemitos(new List<EntityID<Remito>> { Id<Remito>(r.ID) }, "envio");

            Assert.Equal(4, a.Server.GetSKUsPendientesRecibir(a.Sucursal.ID, b.Sucursal.ID, null, false).Single(x => x.IDRemito == r.ID).Cantidad);
            var enCamino = SF.GetConsultaStockSKUsEmpresa(new List<SKUEmpresaSelectionData> { new SKUEmpresaSelectionData { ID = sku.ID } }, new List<long> { b.Sucursal.ID }, true).Single();
            Assert.Equal(new[] { 0.0, 4.0 }, new[] { enCamino.CantDeposito ?? 0, enCamino.CantEnTransitoRecibir });

            var recibir = Leer(b, r);
            Assert.Equal(EstadoRemito.ENVIADO, recibir.EstadoRemito);
            recibir.Lineas.Single().CantidadRecibida = 3;
            b.Server.RecepcionarRemito(recibir, Id<DepositoUbicacion>(b.Ubicacion), null);
            Assert.Equal(EstadoRemito.RECEPCIONADO_CON_DIF, recibir.EstadoRemito);
            Assert.Equal(3, EnDeposito(sku, b.Ventas));
            Assert.Empty(a.Server.GetSKUsPendientesRecibir(a.Sucursal.ID, b.Sucursal.ID, null, true).Where(x => x.IDRemito == r.ID));

            // The missing unit is not accepted as missing: the destination books it in.
            var resolver = Leer(b, r);
            var linea = resolver.Lineas.Single();
            b.Server.ResolverDiferenciasRemito(resolver, new List<Common.BL.Model.ArticuloRemito>
                { new Common.BL.Model.ArticuloRemito(linea, Common.BL.Model.ArticuloRemito.AccionesDiferenciasRemito.RECHAZAR_FALTA, null) });
            Assert.Equal(4, EnDeposito(sku, b.Ventas));
            Assert.Equal(EstadoRemito.RESUELTO, Leer(b, r).EstadoRemito);
        }

        // Job 30: a note to an employee uses up the employee's units left this month; one over them is refused.
        [Fact]
        public void DispatchNoteToAnEmployeeIsRefusedOverTheUnitsLeftAndUsesThemUp()
        {
            var a = NuevaSucursal();
            var b = NuevaSucursal();
            var sku = NuevoSKU();
            Entrar(a, sku, 10);
            var emp = SF.GetEmpleadoByID(Db.NewUsuario().Empleado.ID);
            emp.StartTracking();
            emp.MontoRestanteMes = emp.LimiteMesMonto = 1000;
            emp.UnidadesRestantesMes = emp.LimiteMesUnidades = 2;
            SF.SaveEmpleado(emp);

            var tres = NuevoRemito(a, b, sku, 3, emp.ID);
            Assert.Equal(Commons.Properties.Messages.Facturacion_LimiteEmpleadoMes_Unidades, Assert.Throws<BusinessException>(() => Db.Branch.ConfirmarRemito(Leer(a, tres))).Message);
            var dos = NuevoRemito(a, b, sku, 2, emp.ID);
            Db.Branch.ConfirmarRemito(Leer(a, dos));

            Assert.Equal(EstadoRemito.CONFIRMADO, Leer(a, dos).EstadoRemito);
            Assert.Equal(0, SF.GetEmpleadoByID(emp.ID).UnidadesRestantesMes);
        }

        // A dispatch note still new can be sent elsewhere or deleted; one already sent cannot be received twice.
        [Fact]
        public void NewDispatchNoteChangesDestinationOrIsDeleted()
        {
            var a = NuevaSucursal();
            var b = NuevaSucursal();
            var c = NuevaSucursal();
            var sku = NuevoSKU();
            var r = NuevoRemito(a, b, sku, 1);

            a.Server.ChangeRemitoDestination(Id<Remito>(r.ID), Id<Sucursal>(b.Sucursal.ID), Id<Sucursal>(c.Sucursal.ID), b.Ventas.Codigo, c.Ventas.Codigo, false);
            Assert.Equal(c.Ventas.ID, Leer(a, r).IDDepositoDestino);

            a.Server.DeleteRemito(Id<Remito>(r.ID), true, false, false);
            Assert.Empty(a.Server.GetRemitosByFilter(Id<Remito>(r.ID), null, null, null, null, null, null, null, null));
        }

        // A row of Parametros_OMS (settings of the installation), taking over the value it had.
        static void ParametroOMS(string nombre, object valor)
        {
            using (var c = new System.Data.SqlClient.SqlConnection(Db.Sql))
            {
                var cmd = new System.Data.SqlClient.SqlCommand("delete from Parametros_OMS where Nombre_Parametro = @n; insert into Parametros_OMS (Nombre_Parametro, Valor_Parametro) values (@n, @v)", c);
                cmd.Parameters.AddWithValue("@n", nombre);
                cmd.Parameters.AddWithValue("@v", valor.ToString());
                c.Open();
                cmd.ExecuteNonQuery();
            }
        }

        static OrdenWebLinea LineaWeb(SKUEmpresa sku, Suc origen) => new OrdenWebLinea { IDSKUEmpresa = sku.ID, Cantidad = 1, IDSucursalOrigen = origen.Sucursal.ID, IDSucursal = origen.Sucursal.ID };

        // Job 35: a POS invoice becomes a web order (by the shop's API or saved by the OMS); its goods travel from the
        // branch that holds them to the pickup branch and on to the invoicing one; a cancelled order drops the
        // notes not yet confirmed; the customer gets a mail.
        [Fact]
        public void WebOrderOfAnInvoiceIsDispatchedThroughThePickupBranch()
        {
            var b = Db.Branch;
            var a = NuevaSucursal();
            var retiro = NuevaSucursal();
            var sku = JobsVentasTests.Venta.Sku(50);
            // The notes are priced in a list of the branches they leave from.
            var c = JobsVentasTests.Venta.Cat;
            var lista = new ListaPrecio
            {
                Nombre = Db.Code("Lista "), IDEmpresa = Db.Empresa.ID, IDMoneda = Db.Moneda.ID, IDTemporada = JobsCatalogoTests.Catalogo.M.Temporada.ID, Activa = true,
                TipoListaPrecios = TipoListaPrecios.PUBLICO, TipoPreciosLista = TipoPreciosLista.COMUN, EstadoListaPrecios = EstadoListaPrecios.Abierta,
            };
            foreach (var s in new[] { a, retiro })
                lista.Sucursales.Add(new ListaPrecioSucursal { IDSucursal = s.Sucursal.ID, Ordenbusqueda = 1, VigenciaDesde = DateTime.Today.AddDays(-1) });
            SF.SaveListaPrecios(lista, new List<PrecioSKUObject>(), new List<long>());
            SF.SaveEdicionPrecios(new List<SKUPrecioEdit> { new SKUPrecioEdit { IDListaPrecio = lista.ID, IDSKUEmpresa = sku.ID, Precio = 50 } });
            ParametroOMS("ID_REMITO_DEFAULT", tipoRemito.Value.ID);
            var categorias = b.GetAllCategoriaProducto(false);

            var f1 = JobsVentasTests.Venta.Cerrar(JobsVentasTests.Venta.Nueva(sku)).Item2;
            var nro1 = Db.Code("W");
            b.AddFacturaToOMS(f1.GetEntityID(), nro1, true);
            var o1 = b.GetOrdenesWebByFilter(ordenNumber: nro1).Single();
            Assert.Equal(new object[] { f1.ID, OrdenWebTipoPickup.DELIVERY, OrdenWebEstado.PENDIENTE, Db.Sucursal.ID },
                new object[] { o1.IDFactura, o1.TipoPickup, o1.Estado, o1.IDSucursalFacturacion });
            Assert.Throws<BusinessException>(() => b.AddFacturaToOMS(f1.GetEntityID(), nro1, true));

            // The final note carries what the pickup branch holds to the invoicing branch, confirmed at once.
            var final = b.GenerateRemitoFinalForWebOrder(Id<OrdenWeb>(o1.ID), new List<OrdenWebLinea> { LineaWeb(sku, retiro) }, Id<Sucursal>(retiro.Sucursal.ID), categorias);
            Assert.Equal(EstadoRemito.CONFIRMADO, Leer(retiro, final).EstadoRemito);
            Assert.Equal(final.ID, b.GetRemitoFinalOrdenWeb(Id<OrdenWeb>(o1.ID)).ID);

            // An order saved by the OMS with a line from a third branch and one from the pickup branch.
            var f2 = JobsVentasTests.Venta.Cerrar(JobsVentasTests.Venta.Nueva(sku)).Item2;
            var o2 = new OrdenWeb { IDFactura = f2.ID, NumeroTracking = Db.Code("W"), IDSucursalFacturacion = Db.Sucursal.ID, IDSucursalRetiro = retiro.Sucursal.ID, Estado = (int)OrdenWebEstado.ASIGNADO };
            o2.OrdenWebLineas.Add(LineaWeb(sku, a));
            o2.OrdenWebLineas.Add(LineaWeb(sku, retiro));
            b.SaveOrdenWeb(o2);
            var leida = b.GetOrdenesWebByFilter(Id<OrdenWeb>(o2.ID), soloEnSucursal: Id<Sucursal>(a.Sucursal.ID)).Single();
            Assert.Equal(retiro.Sucursal.ID, leida.IDSucursalRetiro);
            var remitos = b.GeneratePreRemitosForWebOrder(Id<OrdenWeb>(o2.ID), o2.OrdenWebLineas.ToList(), Id<Sucursal>(retiro.Sucursal.ID), categorias);
            Assert.Equal(new[] { a.Ventas.ID, retiro.Ventas.ID }, remitos.Select(x => x.IDDepositoOrigen));
            Assert.Equal(new long?[] { retiro.Ventas.ID, Db.Sucursal.IDDepositoVentas }, remitos.Select(x => x.IDDepositoDestino));
            Assert.Equal(new[] { EstadoRemito.NUEVO, EstadoRemito.CONFIRMADO }, remitos.Select(x => Leer(a, x).EstadoRemito).ToArray());

            // With no invoicing branch, the branch that runs it invoices: picked up there, no final note is due.
            var o3 = new OrdenWeb { IDFactura = JobsVentasTests.Venta.Cerrar(JobsVentasTests.Venta.Nueva(sku)).Item2.ID, NumeroTracking = Db.Code("W"), IDSucursalRetiro = Db.Sucursal.ID, Estado = (int)OrdenWebEstado.ASIGNADO };
            b.SaveOrdenWeb(o3);
            Assert.Null(b.GenerateRemitoFinalForWebOrder(Id<OrdenWeb>(o3.ID), new List<OrdenWebLinea> { new OrdenWebLinea { IDSKUEmpresa = sku.ID, Cantidad = 1, IDSucursalOrigen = Db.Sucursal.ID, IDSucursal = Db.Sucursal.ID } }, Id<Sucursal>(Db.Sucursal.ID), categorias));

            b.CancelarOrdenWeb(Id<OrdenWeb>(o2.ID));
            Assert.Equal(OrdenWebEstado.CANCELADA, b.GetOrdenesWebByFilter(Id<OrdenWeb>(o2.ID)).Single().Estado);
            Assert.Empty(a.Server.GetRemitosByFilter(Id<Remito>(remitos[0].ID), null, null, null, null, null, null, null, null));
            Assert.Single(a.Server.GetRemitosByFilter(Id<Remito>(remitos[1].ID), null, null, null, null, null, null, null, null));

            using (var smtp = new SmtpServer(2527))
            {
                b.EnviarMailOrdenWeb("cliente@milelio.test", false, "<p>Su orden " + nro1 + "</p>", new MailConfig { Host = "127.0.0.1", Port = 2527, Address = "oms@localhost" }, null);
                var mail = smtp.Messages.Single();
                Assert.Equal(new[] { "cliente@milelio.test" }, mail.To);
                Assert.Contains("Orden Web - A Retirar", mail.Data);
            }
        }

        static void ModuloOMS(string valor)
        {
            using (var ctx = Common.BL.CommonFacade.CreateEmptyContext())
                ctx.SavePropiedadSucursal("PROPIEDAD_SUCURSAL_MODULO_OMS_HABILITADO", valor, Db.Sucursal.ID, null);
        }

        // Job 30 at the POS: a dispatch note to a customer counts as pending to send and is invoiced once; a second one
        // is left as a suspended invoice, listed to finish unless the OMS waits for its open web order; its OMS preview
        // prints on the layout Parametros_OMS names.
        [Fact]
        public void DispatchNoteIsInvoicedAtThePosOrLeftSuspended()
        {
            // The POS invoices from its branch's sales deposit, which needs a default location.
            var ventas = SF.GetObjectByID<Deposito>(Db.Sucursal.IDDepositoVentas.Value, null, true, x => x.Ubicaciones);
            if (ventas.IDUbicacionDefault == null)
            {
                ventas.StartTracking();
                ventas.Ubicaciones.Add(new DepositoUbicacion { CodigoBarras = Db.Code("U") });
                SF.SaveDeposito(ventas);
                UbicacionDefault(ventas);
            }
            var b = Db.SignInBranch(Db.Admin.NombreUsuario);
            var c = JobsVentasTests.Venta.Cat;
            var sku = JobsVentasTests.Venta.Sku(30);
            JobsVentasTests.Venta.AbrirCaja();
            Db.Parametro(Db.Sucursal, Commons.Properties.ParametrosCodes.TXT_LIN_FACTURA, "{0};SKUEmpresa.SKU.Producto.Nombre");
            var nuevos = new[] { (int)EstadoRemito.NUEVO };
            var antes = b.GetRemitosPendientes(true, nuevos);
            Func<Remito> nuevo = () =>
            {
                var r = new Remito { IDTipoDocumento = tipoRemito.Value.ID, IDEmpresa = Db.Empresa.ID, IDSucursal = Db.Sucursal.ID, IDDepositoOrigen = c.Deposito.ID, IDMoneda = Db.Moneda.ID, FechaImpresion = DateTime.Now };
                r.Lineas.Add(new RemitoLinea { IDSKUEmpresa = sku.ID, CantidadEnviar = 2, CantidadEnviada = 2 });
                b.SaveRemito(r);
                return r;
            };
            Func<Remito, bool, long> facturar = (r, suspendida) =>
            {
                b.FacturarRemito(Id<Remito>(r.ID), Id<TipoDocumento>(c.Factura.ID), suspendida, false, Id<Moneda>(Db.Moneda.ID), Id<ListaPrecio>(JobsCatalogoTests.Catalogo.M.Lista.ID),
                    new List<PromocionEnGrupo>(), null, Id<TipoMedioPago>(c.Efectivo.ID), "");
                return SF.GetEmptyObjectByID<Remito>(r.ID).IDFactura.Value;
            };

            var r1 = nuevo();
            Assert.Equal(Tuple.Create(antes.Item1 + 1, antes.Item2 + 2), b.GetRemitosPendientes(true, nuevos));
            var factura = b.GetFactura(Id<Factura>(facturar(r1, false)));
            Assert.Equal(new object[] { 60m, false, 2.0 }, new object[] { factura.TotalFinalIVAIncl, factura.Suspendida, factura.Lineas.Single().Cantidad });
            Assert.Throws<BusinessException>(() => facturar(r1, false));

            var suspendida = facturar(nuevo(), true);
            Assert.Contains(b.GetFacturasSuspendidasFinalizar(), x => x.ID == suspendida);
            b.SaveOrdenWeb(new OrdenWeb { IDFactura = suspendida, NumeroTracking = Db.Code("W"), IDSucursalFacturacion = Db.Sucursal.ID, Estado = (int)OrdenWebEstado.ASIGNADO });
            ParametroOMS("FACTURAR_AL_INICIAR_PROCESO_OMS", "false");
            ModuloOMS("true");
            try { Assert.DoesNotContain(b.GetFacturasSuspendidasFinalizar(), x => x.ID == suspendida); }
            finally { ModuloOMS("false"); }

            ParametroOMS("ID_REPORTE_FACTURA", c.Layout.ID);
            Assert.NotNull(b.PreviewFacturaOMS(suspendida));
            ParametroOMS("ID_REPORTE_FACTURA", "ninguno");
            Assert.Throws<BusinessException>(() => b.PreviewFacturaOMS(suspendida));
        }

        static readonly Lazy<TipoDocumento> tipoPedido = new Lazy<TipoDocumento>(() =>
        {
            var t = new TipoDocumento { Codigo = Db.Code("PD"), Nombre = Db.Code("Pedido "), Prefijo = "P", CantViasImprimir = 1, Tipo = TipoDoc.PEDIDO, ModoImpresion = ModoImpresion.Print };
            SF.SaveTipoDocumento(t);
            return t;
        });

        // A replenishment order of the branch destino to the branch origen, as the requesting client saves it.
        static Pedido NuevoPedido(Suc origen, Suc destino, SKUEmpresa sku, double cantidad)
        {
            var p = new Pedido
            {
                IDTipoDocumento = tipoPedido.Value.ID, IDSucursalOrigen = origen.Sucursal.ID, IDSucursalDestino = destino.Sucursal.ID,
                IDDepositoDestino = destino.Ventas.ID, IDDireccion = destino.Sucursal.IDDireccion, Fechalimite = DateTime.Today.AddDays(7),
            };
            p.SKUs.Add(new PedidoSKU { IDSKUEmpresa = sku.ID, CantidadPedida = cantidad });
            destino.Server.SavePedido(p);
            return p;
        }

        static PedidoSelectionData LeerPedido(Pedido p) =>
            SF.GetPedidosByFilter(Id<Pedido>(p.ID), null, null, null, null, null, null, null, null, true, null, true, null).Single();

        static ConsultaStock Teorico(SKUEmpresa sku, Suc s) =>
            SF.GetConsultaStockSKUsEmpresa(new List<SKUEmpresaSelectionData> { new SKUEmpresaSelectionData { ID = sku.ID } }, new List<long> { s.Sucursal.ID }, true).Single();

        // Job 31: an order confirmed by the branch that asks and accepted by the one that supplies counts as to send
        // and to receive; a quantity not to send lowers both, and the dispatch note made from it carries the rest.
        [Fact]
        public void ReplenishmentOrderBecomesADispatchNoteOfWhatIsStillToSend()
        {
            var a = NuevaSucursal();
            var b = NuevaSucursal();
            var sku = NuevoSKU();
            Entrar(a, sku, 10);
            var p = NuevoPedido(a, b, sku, 5);
            Assert.Equal(EstadoPedido.NUEVO, LeerPedido(p).EstadoPedido);
            // Its type prints (Print): printing gets past the print mode to the POS's printer mapping, none here.
            Assert.Equal(string.Format(Commons.Properties.Messages.ConfiguracionImpresoras_MapeoImpresoraNotFound, tipoPedido.Value.Nombre), Assert.Throws<BusinessException>(() => b.Server.PrintPedido(Id<Documento>(p.ID), Id<POS>(Db.Pos.ID))).Message);

            b.Server.ConfirmarPedidoPorSolicitante(Id<Pedido>(p.ID));
            Assert.Equal(EstadoPedido.CONFIRMADO_SOLICITANTE, LeerPedido(p).EstadoPedido);
            a.Server.AceptarPedido(Id<Pedido>(p.ID));
            Assert.Equal(EstadoPedido.PENDIENTE, LeerPedido(p).EstadoPedido);
            Assert.Equal(5, Teorico(sku, a).CantARemitir);
            Assert.Equal(5, Teorico(sku, b).CantPedida);

            a.Server.ActualizarCantidadesANoEnviarEnPedidos(new Dictionary<long, double> { { p.SKUs.Single().ID, 1 } });
            Assert.Equal(4, Teorico(sku, a).CantARemitir);

            var r = a.Server.CrearRemitoDePedido(p, Id<TipoDocumento>(tipoRemito.Value.ID));
            Assert.Equal(EstadoRemito.CONFIRMADO, r.EstadoRemito);
            Assert.Equal(4, r.Lineas.Single().CantidadEnviar);
            Assert.Equal(b.Ventas.ID, r.IDDepositoDestino);

            // Handed over, the note covers what was still to send: the order is dispatched.
            a.Server.EntregarRemito(Id<Remito>(r.ID), null, null);
            Assert.Equal(EstadoPedido.REMITIDO, LeerPedido(p).EstadoPedido);
            Assert.Equal(0, Teorico(sku, a).CantARemitir);
        }

        // Job 31: an accepted order whose every unit is marked not to send is settled.
        [Fact]
        public void OrderWithEveryUnitNotToSendIsSettled()
        {
            var a = NuevaSucursal();
            var p = NuevoPedido(a, NuevaSucursal(), NuevoSKU(), 2);
            a.Server.AceptarPedido(Id<Pedido>(p.ID));
            a.Server.ActualizarCantidadesANoEnviarEnPedidos(new Dictionary<long, double> { { p.SKUs.Single().ID, 2 } });
            Assert.Equal(EstadoPedido.REMITIDO, LeerPedido(p).EstadoPedido);
        }

        // Job 31: a stored order replicated with a line not yet saved keeps that line to itself: saved later, it is a line of its own.
        [Fact]
        public void ReplicatedStoredOrderKeepsItsUnsavedLine()
        {
            var a = NuevaSucursal();
            var b = NuevaSucursal();
            var otro = NuevoSKU();
            var p = NuevoPedido(a, b, NuevoSKU(), 2);
            p.SKUs.Add(new PedidoSKU { IDSKUEmpresa = otro.ID, CantidadPedida = 3 });
            var copia = b.Server.ReplicarPedido(p);
            b.Server.SavePedido(p);
            // The line holds the key of its own row, not of the copy's.
            Assert.DoesNotContain(copia.SKUs, x => x.ID == p.SKUs.Single(y => y.IDSKUEmpresa == otro.ID).ID);
            Assert.Equal(new[] { 5.0, 5.0 }, new[] { LeerPedido(p).CantidadPedida, LeerPedido(copia).CantidadPedida });
        }

        // Job 31: a branch below its minimum stock gets a replenishment order, from another, up to its maximum; the
        // supplier's reorder list gives a product sold since the date with what was sold, is at hand and is to reorder.
        [Fact]
        public void StockBelowItsMinimumIsReplenishedAndTheSupplierReorderListGivesWhatWasSold()
        {
            var a = NuevaSucursal();
            var b = NuevaSucursal();
            var sku = NuevoSKU();
            var niveles = new[] { SKUNivelStockType.PUNTO_PEDIDO, SKUNivelStockType.MIN_STOCK, SKUNivelStockType.MAX_STOCK }
                .Select(t => new SKUNivelStock(t, new List<Sucursal> { b.Sucursal })).ToList();
            niveles[0].Data[b.Sucursal] = 3;
            niveles[1].Data[b.Sucursal] = 2;
            niveles[2].Data[b.Sucursal] = 8;
            SF.SaveConfiguracionNivelStock(new ProductoFilterParam { IDProducto = sku.SKU.IDProducto }, niveles, null, null);
            Entrar(b, sku, 1);
            var nivel = SF.GetSKUsSucursal(new List<long> { sku.ID }, new List<long> { b.Sucursal.ID }).Single();
            var stock = Teorico(sku, b).CantDeposito.Value;
            Assert.True(stock < nivel.StockMinimo);

            // The system's internal order type, which the orders made from replenishment take.
            if (!SF.GetAllEmptyObject<TipoDocumento>().Any(x => x.InternoSistema && x.Tipo == TipoDoc.PEDIDO && x.Codigo == Commons.Properties.Enums.TipoDocumento_PedidoInterno_Code))
                SF.SaveTipoDocumento(new TipoDocumento { Codigo = Commons.Properties.Enums.TipoDocumento_PedidoInterno_Code, Nombre = "Pedido interno", Prefijo = "PI", CantViasImprimir = 1, Tipo = TipoDoc.PEDIDO, InternoSistema = true });
            var pedido = SF.CreatePedidosFromReposicionLocales(Id<Sucursal>(a.Sucursal.ID),
                new List<Tuple<long, long, double>> { Tuple.Create(sku.ID, b.Sucursal.ID, nivel.StockMaximo - stock) }).Single();
            Assert.Equal(new long?[] { a.Sucursal.ID, b.Sucursal.ID }, new[] { pedido.IDSucursalOrigen, pedido.IDSucursalDestino });
            Assert.Equal(7, pedido.Lineas.Single(x => x.IDSKUEmpresa == sku.ID).Cantidad);

            var prov = NuevoProveedor();
            var vendido = JobsVentasTests.Venta.Sku(10);
            var p = SF.GetEmptyObjectByID<Producto>(vendido.SKU.IDProducto, null, true, x => x.ProductosEmpresa, x => x.UnidadGestion, x => x.SKUs);
            p.StartTracking();
            p.ProductosEmpresa.Single().StartTracking();
            p.ProductosEmpresa.Single().IDProveedor = prov.ID;
            SF.SaveProducto(p, crearSKUsEmpresa: false);
            JobsVentasTests.Venta.Cerrar(JobsVentasTests.Venta.Nueva(vendido, vendido));
            var r = SF.GetReposicionProveedor(DateTime.Today, prov.ID).Single();
            Assert.Equal(vendido.ID, r.ID_SKU_Empresa);
            Assert.Equal(new double?[] { 2, -2, 0, 4 }, new[] { r.Unidades_Vendidas, r.Stock_Actual, r.Stock_Pedido, r.Cantidad_Reponer });
        }

        // An order can be confirmed by its requester only while new; cancelling a product's orders leaves nothing of it to send.
        [Fact]
        public void OrderStateRulesAndCancellationByProduct()
        {
            var a = NuevaSucursal();
            var b = NuevaSucursal();
            var sku = NuevoSKU();
            var p = NuevoPedido(a, b, sku, 2);
            b.Server.ConfirmarPedidoPorSolicitante(Id<Pedido>(p.ID));
            Assert.Throws<BusinessException>(() => b.Server.ConfirmarPedidoPorSolicitante(Id<Pedido>(p.ID)));
            a.Server.AceptarPedido(Id<Pedido>(p.ID));

            Assert.Equal(2, Teorico(sku, a).CantARemitir);
            SF.CancelarPedidosProducto(sku.SKU.Producto.CodigoInterno, true, false);
            Assert.Equal(0, Teorico(sku, a).CantARemitir);
            Assert.Equal(0, Teorico(sku, b).CantPedida);
        }

        static Proveedor NuevoProveedor()
        {
            var p = new Proveedor
            {
                Codigo = Db.Code("PR"), Nombre = Db.Code("Proveedor "), RazonSocial = Db.Code("Proveedor SA "), IDEmpresa = Db.Empresa.ID,
                DatosEmpresa = new DatosEmpresa { Contacto = new DatosEmpresaContacto { Nombre = "Contacto" } },
            };
            SF.SaveProveedor(p);
            return p;
        }

        // Job 34: an order received in partial deliveries: each delivery brings its goods into the location it names,
        // the order is closed, a delivery deleted takes its goods back out, and the order is deleted.
        [Fact]
        public void OrderPartialDeliveriesBringTheirGoodsIn()
        {
            var s = NuevaSucursal();
            var sku = NuevoSKU();
            var prov = NuevoProveedor();
            var o = new Orden { Fecha = DateTime.Today, TipoOrden = TipoOrden.ORDEN, IDProveedor = prov.ID, IDSucursalRecepcion = s.Sucursal.ID, NroOrdenProveedor = Db.Code("OC") };
            o.SKUs.Add(new OrdenSKU { IDSKUEmpresa = sku.ID, Cantidad = 5, PrecioUnitario = 12 });
            var e = new OrdenEntregaParcial
            {
                FechaEstimadaEntrega = DateTime.Today.AddDays(1), FechaRecepcionReal = DateTime.Now, NroDocProveedor = Db.Code("RP"),
                IDProveedor = prov.ID, IDDepositoUbicacionIngreso = s.Ubicacion,
            };
            e.SKUs.Add(new OrdenEntregaParcialSKU { IDSKUEmpresa = sku.ID, CantEstimada = 5 });
            o.EntregasParciales.Add(e);
            var id = s.Server.SaveOrden(o, false);
            Assert.Equal(12, Db.Branch.GetPreciosOrdenSKU(id)[sku.ID]);

            var entrega = SF.GetEmptyObjectByID<OrdenEntregaParcial>(SF.GetOrdenesByFilter(Id<Orden>(id), TipoOrden.ORDEN).Single().EntregasParciales.Single().ID,
                null, true, x => x.SKUs);
            entrega.StartTracking();
            entrega.SKUs.Single().CantEntregada = 2;
            s.Server.SaveOrdenEntregaParcial(entrega);
            Assert.Equal(2, EnDeposito(sku, s.Ventas));

            Assert.True(s.Server.CerrarOrden(Id<Orden>(id)));
            Assert.True(SF.GetOrdenesByFilter(Id<Orden>(id), TipoOrden.ORDEN).Single().Finalizado);
            Assert.Empty(SF.GetOrdenesByFilter(null, TipoOrden.ORDEN, soloAbiertas: true, proveedor: Id<Proveedor>(prov.ID)));

            s.Server.DeleteEntregaParcialST(Id<OrdenEntregaParcial>(entrega.ID));
            Assert.Equal(0, EnDeposito(sku, s.Ventas));
            s.Server.DeleteOrden(Id<Orden>(id));
            Assert.Empty(SF.GetOrdenesByFilter(null, TipoOrden.ORDEN, proveedor: Id<Proveedor>(prov.ID)));
        }

        // Job 34: a goods-received note edited to fewer delivered units takes the difference back out of stock.
        [Fact]
        public void ReceivedNoteEditedMovesTheDeliveredDifference()
        {
            var s = NuevaSucursal();
            var sku = NuevoSKU();
            var prov = NuevoProveedor();
            var o = new Orden { Fecha = DateTime.Today, TipoOrden = TipoOrden.REMITO_INGRESO, IDProveedor = prov.ID, IDSucursalRecepcion = s.Sucursal.ID, NroOrdenProveedor = Db.Code("RI") };
            var e = new OrdenEntregaParcial { FechaEstimadaEntrega = DateTime.Today, FechaRecepcionReal = DateTime.Now, NroDocProveedor = Db.Code("RP"), IDProveedor = prov.ID, IDDepositoUbicacionIngreso = s.Ubicacion };
            e.SKUs.Add(new OrdenEntregaParcialSKU { IDSKUEmpresa = sku.ID, CantEstimada = 5, CantEntregada = 5 });
            o.EntregasParciales.Add(e);
            var id = s.Server.SaveOrden(o, true);
            Assert.Equal(5, EnDeposito(sku, s.Ventas));

            o = SF.GetOrdenForEdit(id);
            o.EntregasParciales.Single().SKUs.Single().CantEntregada = 3;
            s.Server.SaveOrden(o, true);
            Assert.Equal(3, EnDeposito(sku, s.Ventas));
        }

        // Job 28: the stock queries add up the movements the test made, per deposit, per branch, at a date and in total.
        [Fact]
        public void StockQueriesAddUpTheMovements()
        {
            var s = NuevaSucursal();
            var sku = NuevoSKU();
            var antes = DateTime.Now;
            Entrar(s, sku, 5);
            Entrar(s, sku, 2, s.Otro.IDUbicacionDefault.Value);
            System.Threading.Thread.Sleep(1100);
            var fecha = DateTime.Now;
            System.Threading.Thread.Sleep(1100);
            Entrar(s, sku, 3);

            var prod = SF.GetSKUsEmpresaByFilter(new Common.BL.ParamObjects.ProductoFilterParam(new List<long> { sku.ID }), null, null, false).Single();
            var porSucursal = SF.GetConsultaStockSKUsEmpresa(new List<long> { sku.SKU.IDProducto }, new List<long> { s.Sucursal.ID }, false).Single();
            Assert.Equal(10, porSucursal.CantDeposito);
            Assert.Equal(10, s.Server.GetConsultaStockProducto(sku.IDProductoEmpresa, false, null).Single(x => x.IDSkuEmpresa == sku.ID).CantDeposito);
            Assert.Equal(10, SF.GetStockTotalSKUEmpresa(Id<SKUEmpresa>(sku.ID), null));
            Assert.Equal(5, SF.GetStockRealAFecha(prod, Id<Deposito>(s.Ventas.ID), fecha).CantDeposito);
            Assert.Equal(0, SF.GetStockRealAFecha(prod, Id<Deposito>(s.Ventas.ID), antes).CantDeposito);

            var foto = SF.GetFotoStockOtrasSucursales(new List<EntityID<Producto>> { Id<Producto>(sku.SKU.IDProducto) }, new List<long> { s.Sucursal.ID });
            Assert.Equal(10, foto[sku.ID].GetStockSucursal(s.Sucursal.ID));
            Assert.Equal(10, SF.GetCantidadActualEnSucursales(sku.ID).Single(x => x.Key.ID == s.Sucursal.ID).Value);
            // Through a QueryHelper, the shared context stays open for the caller's next query.
            using (var q = new Common.BL.Utils.QueryHelper())
            {
                SF.GetCantidadActualEnSucursales(sku.ID, q);
                Assert.Equal(10, SF.GetCantidadActualEnSucursales(sku.ID, q).Single(x => x.Key.ID == s.Sucursal.ID).Value);
            }
        }
    

        // Job 28: the sale screen asks the stock of the SKU it holds (as GetSKUEmpersaForFacturacion gave it) in a deposit.
        [Fact]
        public void StockOfTheSkuTheSaleScreenHoldsInADeposit()
        {
            var s = NuevaSucursal();
            var sku = JobsVentasTests.Venta.Sku(40);
            Entrar(s, sku, 4);
            Assert.Equal(4, Db.Branch.GetConsultaStockSKUEmpresaEnDeposito(sku, s.Ventas.ID, false).CantDeposito);
        }

        // Job 28: the stock levels set per branch for a product's SKUs are read back per SKU and branch; set again,
        // they replace the first ones.
        [Fact]
        public void StockLevelsPerBranchAreSavedAndReadBack()
        {
            var s = NuevaSucursal();
            var sku = NuevoSKU();
            Action<double> fijar = pp =>
            {
                var niveles = new[] { SKUNivelStockType.PUNTO_PEDIDO, SKUNivelStockType.MIN_STOCK, SKUNivelStockType.MAX_STOCK }
                    .Select(t => new SKUNivelStock(t, new List<Sucursal> { s.Sucursal })).ToList();
                niveles[0].Data[s.Sucursal] = pp;
                niveles[1].Data[s.Sucursal] = pp - 1;
                niveles[2].Data[s.Sucursal] = pp * 4;
                SF.SaveConfiguracionNivelStock(new ProductoFilterParam { IDProducto = sku.SKU.IDProducto }, niveles, null, null);
            };
            fijar(3);
            fijar(5);
            var n = SF.GetSKUsSucursal(new List<long> { sku.ID }, new List<long> { s.Sucursal.ID }).Single();
            Assert.Equal(new[] { 5.0, 4.0, 20.0 }, new[] { n.PuntoPedido, n.StockMinimo, n.StockMaximo });
        }
    }
}

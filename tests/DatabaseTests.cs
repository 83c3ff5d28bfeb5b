/*
 * Runs integration tests against the SQL Server database named in App.config, through the Entity
 * Framework model. They check that every entity set answers a query, that an invoice reloads with
 * its included lines and payments, that the stored procedure hands out consecutive document
 * numbers, and that a duplicate key is translated by BLExceptionHandler. The tests rely on Db's
 * lazily built shared organisation, and on JobsVentasTests.Venta for a real sale.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Data.SqlClient;
using MileLio.Common.BL;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    // The database on the SQL Server stand-in through the EF model and the context's own SQL.
    public class DatabaseTests
    {
        [Fact]
        public void EverySetOfTheContextAnswersAQuery()
        {
            // Reading Db.Empresa first builds the shared organisation, including the server
            // reachability check, before any context is opened here.
            Assert.NotNull(Db.Empresa);
            var fallidos = new List<string>();
            using (var ctx = CommonFacade.CreateEmptyContext())
                foreach (var p in typeof(MileLioEntities).GetProperties().Where(x => typeof(ObjectQuery).IsAssignableFrom(x.PropertyType)))
                {
                    try
                    {
                        // Fetches at most one row per set, which is enough to run its SQL and map
                        // a row. Failures are collected, so one run lists every broken set instead
                        // of stopping at the first.
                        foreach (var fila in ((ObjectQuery)p.GetValue(ctx)).Execute(MergeOption.NoTracking))
                            break;
                    }
                    catch (Exception ex)
                    {
                        // Uses the inner exception's message when there is one, and the outer
                        // message otherwise.
                        fallidos.Add(p.Name + ": " + (ex.InnerException ?? ex).Message);
                    }
                }
            Assert.True(fallidos.Count == 0, string.Join("\n", fallidos));
        }
    

        [Fact]
        public void InvoiceWithItsLinesAndPaymentsReloadsThroughItsIncludePaths()
        {
            var vendida = JobsVentasTests.Venta.Vender(100);
            using (var ctx = CommonFacade.CreateEmptyContext())
            {
                // Both include paths must load SKUEmpresa through the lines, plus the payments.
                // Single throws unless exactly one document has the sale's ID.
                var f = ctx.FacturaSet.Include(x => x.Lineas[0].SKUEmpresa).Include(x => x.MediosPago).Single(x => x.IDDocumento == vendida.ID);
                Assert.Equal(vendida.Lineas.Single().IDSKUEmpresa, f.Lineas.Single().SKUEmpresa.IDSKUEmpresa);
                Assert.Equal(100m, f.Lineas.Single().PrecioUnitario);
                // Payments must add up to the sale's total.
                Assert.Equal(vendida.Total, f.MediosPago.Sum(x => x.Monto));
                Assert.Equal(Db.Sucursal.ID, f.Sucursal.ID);
            }
        }

        [Fact]
        public void StoredProcedureTakesTheBranchsNextDocumentNumberThroughItsFunctionImport()
        {
            using (var ctx = CommonFacade.CreateEmptyContext())
            {
                var mgr = new DocumentoCommonMgr(ctx, Db.Admin, Db.Empresa, Db.Sucursal);
                var tipo = new EntityID<TipoDocumento>(Db.TipoDocumento.ID);
                var sucursal = new EntityID<Sucursal>(Db.Sucursal.ID);
                var primero = mgr.GetNextNumeroTipoDocumento(tipo, sucursal);
                var segundo = mgr.GetNextNumeroTipoDocumento(tipo, sucursal);
                // Each call takes a number, so two calls in a row must give consecutive numbers in
                // the same series.
                Assert.Equal(primero.Numero + 1, segundo.Numero);
                Assert.Equal(primero.Serie, segundo.Serie);
            }
        }

        [Fact]
        public void DuplicateKeyReachesTheHandlerAsAUniqueKeyError()
        {
            // Db.Code keeps the file name unique across tests and runs. SaveChanges assigns the
            // IDs that the attachments below reuse.
            var archivo = new Archivo { Nombre = Db.Code("A") };
            var tipo = new TipoEntidad { NombreEntidad = "Sucursal" };
            using (var ctx = CommonFacade.CreateEmptyContext())
            {
                ctx.CallerUser = Db.Admin;
                ctx.ApplyChanges(archivo);
                ctx.ApplyChanges(tipo);
                ctx.SaveChanges();
            }
            Action adjuntar = () =>
            {
                using (var ctx = CommonFacade.CreateEmptyContext())
                {
                    ctx.ApplyChanges(new EntidadArchivoAdjunto { IDArchivo = archivo.IDArchivo, IDEntidad = Db.Sucursal.ID, IDTipoEntidad = tipo.IDTipoEntidad });
                    ctx.SaveChanges();
                }
            };
            // The first attachment is saved. The identical second one must fail, and
            // Record.Exception captures that failure, or null if there is none.
            adjuntar();
            var error = Record.Exception(adjuntar);

            var manejado = Assert.IsType<BusinessException>(BLExceptionHandler.HandleException(error));
            // 2627 is SQL Server's error number for a duplicate key in a primary key or unique
            // constraint. The handler keeps the SqlException as the inner exception of the
            // BusinessException it returns.
            Assert.Equal(2627, Assert.IsType<SqlException>(manejado.InnerException).Number);
        }
    }
}

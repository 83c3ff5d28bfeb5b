/*
 * Exercises entity behaviour in memory, with no database or facade: change tracking, key and
 * navigation fix-up, validation, equality in hash sets, selection-data mapping and DataContract
 * round trips. Each test builds its own objects and asserts on them straight away, so the tests
 * share no state and their order does not matter. Only the promotion-wrapper test reaches a type
 * by name through reflection; the others use the entity classes directly.
 */
using System;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    public class EntitiesTests
    {
        [Fact]
        public void ChangedPropertyMarksModifiedAndKeepsFirstOriginalValue()
        {
            var row = new CartonSKU { IDCarton = 1, IDSKUEmpresa = 2, Cantidad = 3 };
            // MarkAsUnchanged starts tracking from the values set in the initializer, so
            // Cantidad's original value is the 3 given there and the next assignment is the first
            // change that counts.
            row.MarkAsUnchanged();

            row.Cantidad = 5;
            // Two changes in a row: the original value is recorded on the first change, 3 to 5,
            // and the second, 5 to 7, does not replace it.
            row.Cantidad = 7;

            Assert.Equal(ObjectState.Modified, row.ChangeTracker.State);
            // Cantidad is compared as a double, so the expected original is written 3.0.
            Assert.Equal(3.0, row.ChangeTracker.OriginalValues["Cantidad"]);
        }

        [Fact]
        public void KeyChangeOnTrackedEntityThrows()
        {
            var row = new CartonSKU { IDCarton = 1, IDSKUEmpresa = 2 };
            row.MarkAsUnchanged();

            // IDCarton is part of the row's key, and once the row is tracked a change to it throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => row.IDCarton = 9);
        }

        [Fact]
        public void IdChangeDetachesTheNavigationThatNoLongerMatches()
        {
            var carton = new Carton { IDCarton = 1 };
            // Setting the navigation fills IDCarton from the carton's key, 1, and puts the row in
            // the carton's CartonsSKU, as the next two asserts check.
            var row = new CartonSKU { Carton = carton };
            Assert.Equal(1L, row.IDCarton);
            Assert.Contains(row, carton.CartonsSKU);

            // The new key 2 no longer matches the carton's key 1, so the navigation is cleared and
            // the row leaves the carton's collection.
            row.IDCarton = 2;

            Assert.Null(row.Carton);
            Assert.DoesNotContain(row, carton.CartonsSKU);
        }

        [Fact]
        public void ValidateRejectsBlankNameWhichIsTheUniqueKey()
        {
            var categoria = new CategoriaClienteRetail { Nombre = "  " };

            Assert.Throws<InvalidPropertyValueException>(() => categoria.Validate());
            // A name of spaces only is rejected as blank, and the entity's first unique key is
            // made of Nombre alone.
            Assert.Equal(new[] { "Nombre" }, categoria.GetUniqueKeyProperties()[0].Unique);
        }

        [Fact]
        public void SizeRunItemsEqualByKeyAreFoundInAHashSet()
        {
            // Items compare by the pair IDCurvaTalles and IDTalle: another object with 7 and 3 is
            // found, and one with 7 and 4 is not.
            var items = new System.Collections.Generic.HashSet<CurvaTallesItem> { new CurvaTallesItem { IDCurvaTalles = 7, IDTalle = 3 } };

            Assert.Contains(new CurvaTallesItem { IDCurvaTalles = 7, IDTalle = 3 }, items);
            Assert.DoesNotContain(new CurvaTallesItem { IDCurvaTalles = 7, IDTalle = 4 }, items);
        }

        [Fact]
        public void NewSizesEqualByValuesAreFoundInAHashSet()
        {
            // Sizes without IDs compare by Valor1 and Valor2, so "40","L" matches a separate
            // object and "42","L" does not.
            var talles = new System.Collections.Generic.HashSet<Talle> { new Talle { Valor1 = "40", Valor2 = "L" } };

            Assert.Contains(new Talle { Valor1 = "40", Valor2 = "L" }, talles);
            Assert.DoesNotContain(new Talle { Valor1 = "42", Valor2 = "L" }, talles);
        }

        [Fact]
        public void DepotSelectionDataKeepsTheWebShippingFlag()
        {
            // The selection data made from a depot carries its EnvioWeb flag over.
            var data = (DepositoSelectionData)new DepositoSelectionData().CreateSelectionDataFromEntity(new Deposito { Nombre = "Central", EnvioWeb = true });

            Assert.True(data.EnvioWeb);
        }

        [Fact]
        public void ReceiptPaymentWithTypeByKeyAndNoCurrencyIsRejectedForItsCurrency()
        {
            // The payment type is given by key only and IDMoneda is 0; validation rejects the
            // payment on its currency.
            var pago = new ReciboMedioPago { IDRecibo = 1, IDTipoMedioPago = 5, IDMoneda = 0, Monto = 10 };

            Assert.Throws<InvalidPropertyValueException>(() => pago.Validate());
        }

        [Fact]
        public void CompositeKeyEntitiesSurviveADataContractRoundTrip()
        {
            var item = RoundTrip(new CurvaTallesItem { IDCurvaTalles = 7, IDTalle = 3, Cantidad = 2 });
            Assert.Equal(7L, item.IDCurvaTalles);
            Assert.Equal(3L, item.IDTalle);
            Assert.Equal(2.0, item.Cantidad);
            Assert.Equal(5L, RoundTrip(new ProductoImagen { IDProducto = 4, IDImagen = 5 }).IDImagen);
            Assert.Equal(6L, RoundTrip(new EntidadArchivoAdjunto { IDArchivo = 6, IDEntidad = 8 }).IDArchivo);
        }

        private static T RoundTrip<T>(T entity)
        {
            // The serializer is made for the static type T, so each entity is written to memory as
            // XML and read back as a new object.
            var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
            using (var stream = new System.IO.MemoryStream())
            {
                serializer.WriteObject(stream, entity);
                // The stream is rewound before reading, because WriteObject leaves its position at
                // the end.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void DepotWithoutItsBranchLoadedNamesItselfWithAnEmptyBranch()
        {
            var deposito = new Deposito { IDSucursal = 3, Nombre = "Central" };

            // With IDSucursal set but no Sucursal loaded, the name is an empty branch name, a
            // slash, and the depot's name: "" + "/" + "Central".
            Assert.Equal("/Central", deposito.NombreConSucursal);
        }

        [Fact]
        public void PromotionLineWrappersWithNoArticleCountOnceInAHashSet()
        {
            // The wrapper type is reached by its name from the assembly that holds
            // ProcesadorReglas, then built twice with a single null argument.
            var tipo = typeof(MileLio.CommisionsEngine.ProcesadorReglas).Assembly.GetType("MileLio.CommisionsEngine.ArticleCadaApplication");
            var wrappers = new System.Collections.Generic.HashSet<object>
            {
                Activator.CreateInstance(tipo, new object[] { null }),
                Activator.CreateInstance(tipo, new object[] { null }),
            };

            // The two wrappers with no article count as equal, so the set keeps one.
            Assert.Single(wrappers);
        }
    }
}

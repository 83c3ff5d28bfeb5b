using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using MileLio.Common.BL;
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
            Assert.NotNull(Db.Empresa);
            var fallidos = new List<string>();
            using (var ctx = CommonFacade.CreateEmptyContext())
                foreach (var p in typeof(MileLioEntities).GetProperties().Where(x => typeof(ObjectQuery).IsAssignableFrom(x.PropertyType)))
                {
                    try
                    {
                        foreach (var fila in ((ObjectQuery)p.GetValue(ctx)).Execute(MergeOption.NoTracking))
                            break;
                    }
                    catch (Exception ex)
                    {
                        fallidos.Add(p.Name + ": " + (ex.InnerException ?? ex).Message);
                    }
                }
            Assert.True(fallidos.Count == 0, string.Join("\n", fallidos));
        }
    }
}

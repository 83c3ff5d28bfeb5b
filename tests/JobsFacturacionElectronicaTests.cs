using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using MileLio.Common.BL;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    // Job 18: electronic invoicing (CFE). The signer is picked by FE_FIRMADOR_CFE; the IxdeNix (007) eFactura
    // database is `efactura` on the SQL Server stand-in.
    public class JobsFacturacionElectronicaTests
    {
        const string EFactura = "Data Source=127.0.0.1;Initial Catalog=efactura;User ID=sa;Password=milelio";

        // FE_* parameters of the fixture's branch. The manager caches them once per process (static), so the
        // cache is emptied here to read the values just saved.
        static void ParametrosFE(string firmador, Dictionary<string, string> valores)
        {
            var codigos = valores.Keys.Concat(new[] { ParametrosCodes.FE_FIRMADOR_CFE }).ToArray();
            var ps = Db.Server.GetParametros(null, codigos);
            var viejos = ps.SelectMany(p => p.Instanciaciones).Where(i => i.Entidad == Entidad.Sucursal && i.IDEntidadSistema == Db.Sucursal.ID).ToList();
            var nuevos = ps.Select(p => p.Codigo == ParametrosCodes.FE_FIRMADOR_CFE
                ? new ParametroInst { IDParametro = p.ID, Entidad = Entidad.Sucursal, IDEntidadSistema = Db.Sucursal.ID,
                    IDValor = Db.Server.GetObjectByID<Parametro>(p.ID, null, true, x => x.ValoresPosibles).ValoresPosibles.Single(v => v.Codigo == firmador).ID }
                : new ParametroInst { IDParametro = p.ID, Entidad = Entidad.Sucursal, IDEntidadSistema = Db.Sucursal.ID, ValorPrimitivo = valores[p.Codigo] }).ToList();
            if (viejos.Any())
                Db.Server.SaveParametroInstList(new List<ParametroInst>(), viejos);
            Db.Server.SaveParametroInstList(nuevos, new List<ParametroInst>());
            typeof(ConfiguracionCommonMgr).GetField("_parametrosFE", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        static int IdEmpresaFE => (int)Db.Empresa.ID;

        static void IxdeNix() => ParametrosFE(ParametrosValues.FIRMADOR_CFE_URUGUAY_RZ, new Dictionary<string, string>
        {
            { ParametrosCodes.FE_ID_EMPRESA, IdEmpresaFE.ToString() }, { ParametrosCodes.FE_MAIL_EMISOR, "fe@empresa.uy" },
            { ParametrosCodes.FE_COD_SUCURSAL_DGI, "2" }, { ParametrosCodes.FE_CONNECTION_STRING, EFactura },
            { ParametrosCodes.FE_ENVIAR_DGI_LINEAS_RESUMIDAS, "false" }, { ParametrosCodes.FE_PATH_FIRMADOR, "" }, { ParametrosCodes.FE_PATH_INS_FIRMADOR, "" },
            { ParametrosCodes.FE_CAES_A_PEDIR_eTicket, "0" }, { ParametrosCodes.FE_CAES_A_PEDIR_eFActura, "0" }, { ParametrosCodes.FE_CAES_A_PEDIR_NCeTicket, "0" },
            { ParametrosCodes.FE_CAES_A_PEDIR_NCEfactura, "0" }, { ParametrosCodes.FE_CAES_A_PEDIR_ERemito, "0" },
        });

        [Fact]
        public void CaeRangeIsStoredUsedUpAndDeletedInTheEFacturaDatabase()
        {
            IxdeNix();
            var bf = Db.Branch;
            var ruc = Db.Empresa.NroRegImpositivo;
            Assert.IsType<ZaltaRio.IxdeNix>(bf.GetFirmador());

            bf.SaveCAE(ruc, "101", "A", "1000", "1999", "90123", DateTime.Today.AddYears(-1), DateTime.Today.AddYears(1), 0);
            var cae = bf.GetCAEs().Rows.Cast<DataRow>().Single();
            Assert.Equal(1000L, Convert.ToInt64(cae["Solicitados"]));
            Assert.True(Convert.ToBoolean(cae["ACTIVO"]));

            bf.SetUltimoNumeroCAEUtilizado(ruc, "101", "A", "1000", "1999");
            cae = bf.GetCAEs().Rows.Cast<DataRow>().Single();
            Assert.Equal(1999L, Convert.ToInt64(cae["CAEUAS"]));
            Assert.Equal(0L, Convert.ToInt64(cae["Restantes"]));
            Assert.False(Convert.ToBoolean(cae["ACTIVO"]));

            // the same range again is a duplicate; another company's tax number is refused
            Assert.Throws<BusinessException>(() => bf.SaveCAE(ruc, "101", "A", "1000", "1999", "90123", DateTime.Today, DateTime.Today.AddYears(1), 0));
            Assert.Throws<BusinessException>(() => bf.SaveCAE("999" + ruc, "101", "B", "1", "9", "1", DateTime.Today, DateTime.Today.AddYears(1), 0));

            bf.DeleteCAE(ruc, "101", "A", "1000");
            Assert.Empty(bf.GetCAEs().Rows);
        }
    }
}

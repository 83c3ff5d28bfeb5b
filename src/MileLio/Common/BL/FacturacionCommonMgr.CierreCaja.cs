/*
 * Cash-register helpers that share the manager's Context: finding the latest arqueo before a date
 * with its valores loaded, changing a movement's timestamp, and wrapping one closing-data record
 * into a report.
 */
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Entity;

namespace MileLio.Common.BL
{
  public partial class FacturacionCommonMgr : BLManager
  {
    public ArqueoCaja GetUltimoArqueoCajaAntesDeFecha(TipoArqueo? TipoArqueo, EntityID<Caja> caja, DateTime fecha)
    {
      // A null TipoArqueo becomes -1, which the query below treats as matching any type.
      int tTipoArqueo = !TipoArqueo.HasValue ? -1 : (int) TipoArqueo.Value;
      if ((object) caja == null)
        throw new ArgumentNullException("Caja");
      // The comparison is strict, so an arqueo dated exactly at fecha is excluded; the newest
      // earlier one wins, or null if none exists.
      ArqueoCaja entity = Context.ArqueoCajaSet.Include(x => x.Valores).Where(x => x.IDCaja == caja.ID && (tTipoArqueo == -1 || x.tTipoArqueo == tTipoArqueo) && x.Fecha < fecha).OrderByDescending(x => x.Fecha).FirstOrDefault<ArqueoCaja>();
      if (entity != null)
        Context.LoadPropertiesIfNull<ArqueoCaja>(entity, x => x.Valores[0].TipoMedioPago, x => x.Valores[0].Moneda);
      return entity;
    }

    internal void UpdateMovimientoCaja(
      EntityID<MovimientoCaja> IDMovimientoCaja,
      DateTime FechaHoraMovimiento)
    {
      if ((object) IDMovimientoCaja == null)
        throw new ArgumentNullException("IDMovimientoCaja");
      // First throws when no movement has this ID.
      MovimientoCaja entity = Context.MovimientoCajaSet.Where(x => x.IDMovimientoCaja == IDMovimientoCaja.ID).First<MovimientoCaja>();
      // Tracking starts before the assignment so the change is recorded; nothing is saved here.
      entity.StartTracking();
      entity.FechaHora = FechaHoraMovimiento;
    }

    public CierreDeCajaReport CreateCierreCajaReport(
      EntityID<ArqueoCaja> arqueoID)
    {
      // The report always gets a one-element list.
      List<CierreDeCajaData> dataSource = new List<CierreDeCajaData>()
      {
        this.CreateCierreCajaDataForPrintArqueo(arqueoID)
      };
      return new CierreDeCajaReport()
      {
        DataSource = (object) dataSource
      };
    }
  }
}

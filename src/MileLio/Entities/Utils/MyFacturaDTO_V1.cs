/*
 * Invoice transfer object holding header fields (date, seller, currency, branch, series number)
 * and a list of extended line objects.
 */
using System;
using System.Collections.Generic;

namespace MileLio.Entities.Utils
{
	public  class MyFacturaDTO_V1
	{
		public long IDFacturaDTO { get; set; }
		public DateTime Fecha { get; set; }
		public Int64 IDVendedor { get; set; }
		public Int64 IDMoneda { get; set; }
		public Int64 IDSucursal { get; set; }
		public String SerieNumero { get; set; }
		public List<MyFacturaLineaDTO_V1> FacturaLineas { get; set; }
	}
}

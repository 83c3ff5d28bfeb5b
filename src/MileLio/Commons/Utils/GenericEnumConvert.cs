/*
 * WPF value converters that turn enum values into display labels for bindings and map labels back
 * to positions. EnumLabelConverter treats the bound value as an Int32 and uses it as an index into
 * the Labels array that each subclass supplies. Its ConvertBack searches that array for an exact
 * string match. EnumLabelConverterToString passes values through unchanged but keeps the same
 * reverse lookup, and BooleanoConverter maps false and true to two labels. Every converter returns
 * itself from ProvideValue, so XAML can use it as a markup extension without a resource entry.
 * Each subclass here pairs a Values array with a labels array in the same order.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Markup;
using System.Globalization;
using MileLio.Commons.Properties;

namespace MileLio.Commons.Utils
{
	/// <summary>
	/// A subclass only supplies Labels. Index n of Labels must hold the text for the enum member
	/// whose numeric value is n, because Convert indexes by that value.
	/// </summary>
	public abstract class EnumLabelConverter : MarkupExtension, IValueConverter
	{
		public abstract string[] Labels { get; }

		public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Null, and any value whose ToStringOrEmpty text is blank, both give null.
			if (value == null)
				return null;
			if (StringUtils.IsNullOrWhiteSpace(value.ToStringOrEmpty()))
        return null;
			Int32 i;
			try
			{
				// Unboxing succeeds for a boxed Int32 or an enum whose underlying type is Int32.
				// Any other type, including a numeric string, throws here and yields null.
				i = (Int32)value;
			}
			catch //si no es un entero salgo
			{
				return null;
			}
			try
			{
				// Example: with the eight TipoConciliacion labels, 0 gives the SIN_CONCILIAR label
				// and 7 the last one. A value of 8 or -1 throws IndexOutOfRangeException, which is
				// handled below.
				return this.Labels[i];
			}
			catch (IndexOutOfRangeException)
			{
				// An out-of-range value calls WindowExtensions.BreakIntoDebugger and then returns
				// null.
				WindowExtensions.BreakIntoDebugger();
				return null;
			}
		}
		/// <summary>
		/// Returns the position as a boxed Int32, not an enum member, and a non-string gives null.
		/// The comparison is ordinal and case-sensitive, the first match wins on duplicate labels,
		/// and no match gives null.
		/// </summary>
		public virtual object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var str = value as string;
			if (str == null)
				return null;
			for (int i = 0; i < this.Labels.Length; i++)
				if (this.Labels[i] == str)
					return i;
			return null;
		}

		/// <summary>
		/// Returning this lets XAML use the converter directly as a markup extension, and each such
		/// use creates its own instance.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}
    
	}
	/// <summary>
	/// Labels is used only by ConvertBack here; Convert never indexes it.
	/// </summary>
	public abstract class EnumLabelConverterToString : MarkupExtension, IValueConverter
	{
		public abstract string[] Labels { get; }

		public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
				return null;
			if (StringUtils.IsNullOrWhiteSpace(value.ToStringOrEmpty()))
				return null;
			// Any non-blank value goes to the target unchanged, in whatever type it arrived.
			return value;
		}
		public virtual object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Example: with Labels A and B, B gives 1 and C gives null.
			var str = value as string;
			if (str == null)
				return null;
			for (int i = 0; i < this.Labels.Length; i++)
				if (this.Labels[i] == str)
					return i;
			return null;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}

	}
	/// <summary>
	/// Maps Booleans to labels, with position 0 for false and 1 for true in both Values and labels.
	/// </summary>
	public class BooleanoConverter : MarkupExtension, IValueConverter
	{
		public static readonly Boolean[] Values = new Boolean[] { false, true };
		public static readonly string[] labels = new string[] { Enums.Booleano_False, Enums.Booleano_True };

		#region IValueConverter Members
		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// Anything that is not a Boolean, null included, passes through unchanged.
			if (!(value is Boolean))
				return value;
			Boolean b = (Boolean)value;
			return labels[b ? 1 : 0];
		}
		/// <summary>
		/// Returns the value as given, so a label string is not turned back into a Boolean.
		/// </summary>
		public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture) { return value; }
		#endregion

		public override object ProvideValue(IServiceProvider serviceProvider) { return this; }
	}

	/// <summary>
	/// Holds eight members and eight labels in matching order. Values 0 to 7 map to a label, and
	/// anything else goes to the out-of-range path.
	/// </summary>
	public class TipoConciliacionLabelConverter : EnumLabelConverter
	{
		public static readonly TipoConciliacion[] Values = new TipoConciliacion[] {
      TipoConciliacion.SIN_CONCILIAR, 
      TipoConciliacion.CONCILIACION_1, 
      TipoConciliacion.CONCILIACION_2 , 
      TipoConciliacion.CONCILIACION_3,  
      TipoConciliacion.CONCILIACION_4, 
      TipoConciliacion.CONCILIACION_5 , 
      TipoConciliacion.CONCILIACION_MANUAL, 
      TipoConciliacion.CONCILIACION_MANUAL_SIN_CONTRAPARTIDA};
		static readonly string[] labels = new string[] { 
      Enums.TipoConciliacion_SIN_CONCILIAR,
      Enums.TipoConciliacion_CONCILIACION_1,
      Enums.TipoConciliacion_CONCILIACION_2,
      Enums.TipoConciliacion_CONCILIACION_3,
      Enums.TipoConciliacion_CONCILIACION_4,
      Enums.TipoConciliacion_CONCILIACION_5,
      Enums.TipoConciliacion_CONCILIACION_MANUAL,
      Enums.TipoConciliacion_CONC_SIN_CONTRAPARTIDA,
    };
		public override string[] Labels { get { return labels; } }
	}

  /// <summary>
  /// Holds four members and four labels, so a numeric value of 4 or more returns null.
  /// </summary>
  public class TipoCuponCreditoLabelConverter : EnumLabelConverter
  {
    public static readonly TipoCuponCredito[] Values = new TipoCuponCredito[] { TipoCuponCredito.ONLINE, TipoCuponCredito.OFFLINE, TipoCuponCredito.MANUAL, TipoCuponCredito.SISTEMA_EXTERNO };
    private static readonly string[] labels = new string[] { Enums.TipoCuponCredito_ONLINE, Enums.TipoCuponCredito_OFFLINE, Enums.TipoCuponCredito_MANUAL, Enums.TipoCuponCredito_SISTEMA_EXTERNO };
    public override string[] Labels { get { return labels; } }
  }

	/// <summary>
	/// Holds three labels, so only values 0 to 2 map.
	/// </summary>
	public class ConfigCodBarraTipoRellenoLabelConverter : EnumLabelConverter
	{
		public static readonly ConfigCodBarraTipoRelleno[] Values = new ConfigCodBarraTipoRelleno[] { ConfigCodBarraTipoRelleno.NO_RELLENAR, ConfigCodBarraTipoRelleno.RELLENAR_DELANTE, ConfigCodBarraTipoRelleno.RELLENAR_FINAL  };
		static readonly string[] labels = new string[] 
      { 
        Enums.ConfigCodBarraTipoRelleno_NO_RELLENAR, 
        Enums.ConfigCodBarraTipoRelleno_RELLENAR_DELANTE,
        Enums.ConfigCodBarraTipoRelleno_RELLENAR_FINAL
      };
		public override string[] Labels { get { return labels; } }
	}

	/// <summary>
	/// Ten entries. A new member has to be appended to both Values and labels at the same position,
	/// because ConvertBack returns the position while Convert reads the numeric value.
	/// </summary>
	public class MapeCodigosSistemaTipoEntidadLabelConverter : EnumLabelConverter
	{
		public static readonly MapeCodigosSistemaTipoEntidad[] Values = new MapeCodigosSistemaTipoEntidad[] { 
      MapeCodigosSistemaTipoEntidad.TARJETA_CREDITO, 
      MapeCodigosSistemaTipoEntidad.TIPO_MEDIO_PAGO, 
      MapeCodigosSistemaTipoEntidad.TIPO_DOCUMENTO,
      MapeCodigosSistemaTipoEntidad.MONEDA, 
      MapeCodigosSistemaTipoEntidad.BANCO, 
      MapeCodigosSistemaTipoEntidad.SUCURSAL,
      MapeCodigosSistemaTipoEntidad.MAPEO_RUBRO,
			MapeCodigosSistemaTipoEntidad.MOVIMIENTO_CAJA,
      MapeCodigosSistemaTipoEntidad.MOVIMIENTO_STOCK,
      MapeCodigosSistemaTipoEntidad.DEPOSITO
		};
		static readonly string[] labels = new string[] {
      Enums.MapeCodigosSistemaTipoEntidad_TARJETA_CREDITO, 
      Enums.MapeCodigosSistemaTipoEntidad_TIPO_MEDIO_PAGO, 
      Enums.MapeCodigosSistemaTipoEntidad_TIPO_DOCUMENTO, 
      Enums.MapeCodigosSistemaTipoEntidad_MONEDA, 
      Enums.MapeCodigosSistemaTipoEntidad_BANCO, 
      Enums.MapeCodigosSistemaTipoEntidad_SUCURSAL, 
      Enums.MapeCodigosSistemaTipoEntidad_MAPEO_RUBRO,
			Enums.MapeCodigosSistemaTipoEntidad_MOVIMIENTO_CAJA,
      Enums.MapeCodigosSistemaTipoEntidad_MOVIMIENTO_STOCK,
      Enums.MapeCodigosSistemaTipoEntidad_DEPOSITO
    };
		public override string[] Labels { get { return labels; } }
	}

  public class EstadoSKULabelConverter : EnumLabelConverter
  {
    /// <summary>
    /// Holds two labels, for the values 0 and 1.
    /// </summary>
    public static readonly EstadoSKU[] Values = new EstadoSKU[] { EstadoSKU.HABILITADO, EstadoSKU.BLOQUEADO_VENTA};
    private static readonly string[] labels = new string[] { 
      Enums.EstadoSKU_HABILITADO,
      Enums.EstadoSKU_BLOQUEADO_VENTA
    };
    public override string[] Labels { get { return labels; } }
  }
  public class MotivoNoRegistroClienteConverter : EnumLabelConverter
  {
    public static readonly MotivoNoRegistroCliente[] Values = new MotivoNoRegistroCliente[] { MotivoNoRegistroCliente.CLIENTE_EXTRANJERO, MotivoNoRegistroCliente.NO_DESEA_SER_REGISTRADO, MotivoNoRegistroCliente.NO_HAY_TIEMPO_PARA_REGISTRO, MotivoNoRegistroCliente.OTRO, MotivoNoRegistroCliente.TOCA_ESCAPE };
    /// <summary>
    /// These labels come from Enums members without a type prefix, unlike most converters here.
    /// </summary>
    private static readonly string[] labels = new string[] { 
      Enums.CLIENTE_EXTRANJERO,
      Enums.NO_DESEA_SER_REGISTRADO,
      Enums.NO_HAY_TIEMPO_PARA_REGISTRO,
      Enums.OTRO,
      Enums.TOCA_ESCAPE
    };
    public override string[] Labels { get { return labels; } }
  }

  public class EstadoCFEConverter : EnumLabelConverter
  {
    /// <summary>
    /// Five states; for example, ConvertBack of the ACEPTADO label returns 2.
    /// </summary>
    public static readonly EstadoCFE[] Values = new EstadoCFE[] { EstadoCFE.PENDIENTE_FIRMA, EstadoCFE.ESPERANDO_RESULTADO, EstadoCFE.ACEPTADO, EstadoCFE.OBSERVADO, EstadoCFE.RECHAZADO };
    private static readonly string[] labels = new string[] { 
      Enums.ESTADO_CFE_PENDIENTE_FIRMA,
      Enums.ESTADO_CFE_ESPERANDO_RESULTADO,
      Enums.ESTADO_CFE_ACEPTADO,
      Enums.ESTADO_CFE_OBSERVADO,
      Enums.ESTADO_CFE_RECHAZADO
    };
    public override string[] Labels { get { return labels; } }
  }

  public class ModoSincronizacionAlCerrarConverter : EnumLabelConverter
  {
    /// <summary>
    /// Three modes; the PREGUNTAR label sits at position 1.
    /// </summary>
    public static readonly ModoSincronizacionAlCerrar[] Values = new ModoSincronizacionAlCerrar[] { ModoSincronizacionAlCerrar.SINCRONIZAR_SIEMPRE, ModoSincronizacionAlCerrar.PREGUNTAR, ModoSincronizacionAlCerrar.CERRAR_SIN_SINCRONIZAR };
    private static readonly string[] labels = new string[] { 
      Enums.SINCRONIZAR_SIEMPRE,
      Enums.PREGUNTAR,
      Enums.CERRAR_SIN_SINCRONIZAR
    };
    public override string[] Labels { get { return labels; } }
  }

  public class EstadoChequeEmitidoConverter : EnumLabelConverter
  {
    /// <summary>
    /// Four cheque states; the COBRADO label is at position 3.
    /// </summary>
    public static readonly EstadoChequeEmitido[] Values = new EstadoChequeEmitido[] { EstadoChequeEmitido.CARTERA, EstadoChequeEmitido.DEPOSITADO, EstadoChequeEmitido.CUSTODIA, EstadoChequeEmitido.COBRADO };
    private static readonly string[] labels = new string[] { 
      Enums.ESTADO_CHEQUE_EMITIDO_CARTERA,
      Enums.ESTADO_CHEQUE_EMITIDO_DEPOSITADO,
      Enums.ESTADO_CHEQUE_EMITIDO_CUSTODIA,
      Enums.ESTADO_CHEQUE_EMITIDO_COBRADO
    };
    public override string[] Labels { get { return labels; } }
  }

  public class TipoCuentaContableGeneralConverter : EnumLabelConverter
  {
    /// <summary>
    /// Eight account types; for example, the DEUDORES_VARIOS_RETAIL label sits at position 3.
    /// </summary>
    public static readonly TipoCuentaContableGeneral[] Values = new TipoCuentaContableGeneral[] { TipoCuentaContableGeneral.DIF_CAMBIO_GANADA, TipoCuentaContableGeneral.DIF_CAMBIO_PERDIDA, TipoCuentaContableGeneral.DEUDORES_VARIOS_MAYORISTA, TipoCuentaContableGeneral.DEUDORES_VARIOS_RETAIL, TipoCuentaContableGeneral.DEUDORES_VARIOS_EMPLEADOS, TipoCuentaContableGeneral.REDONDEOS, TipoCuentaContableGeneral.RECARGOS, TipoCuentaContableGeneral.ACREEDORES_VARIOS };
    private static readonly string[] labels = new string[] { 
      Enums.TIPO_CUENTA_CONTABLE_GENERAL_DIF_CAMBIO_GANADA,
      Enums.TIPO_CUENTA_CONTABLE_GENERAL_DIF_CAMBIO_PERDIDA,
      Enums.TIPO_CUENTA_CONTABLE_GENERAL_DEUDORES_VARIOS_MAYORISTA,
      Enums.TIPO_CUENTA_CONTABLE_GENERAL_DEUDORES_VARIOS_RETAIL,
      Enums.TIPO_CUENTA_CONTABLE_GENERAL_DEUDORES_VARIOS_EMPLEADOS,
      Enums.TIPO_CUENTA_CONTABLE_GENERAL_REDONDEOS,
      Enums.TIPO_CUENTA_CONTABLE_GENERAL_RECARGOS,
      Enums.TIPO_CUENTA_CONTABLE_GENERAL_ACREEDORES_VARIOS
    };
    public override string[] Labels { get { return labels; } }
  }

  public class TipoConexionLocalConverter : EnumLabelConverter
  {
    /// <summary>
    /// Local is at position 0 and Servidor at position 1.
    /// </summary>
    public static TipoConexion[] Values = new TipoConexion[] { TipoConexion.Local, TipoConexion.Servidor };
    static string[] labels = new string[] { Enums.TipoConexion_Local, Enums.TipoConexion_Servidor };
    public override string[] Labels { get { return labels; } }
  }
  public class TipoDocumentoRemitoDestinoLabelConverter : EnumLabelConverter
  {
    /// <summary>
    /// Five destinations; the NO_FILTRAR label is at position 4.
    /// </summary>
    public static readonly TipoDocumentoRemitoDestino[] Values = new TipoDocumentoRemitoDestino[] 
    {
      TipoDocumentoRemitoDestino.SOLO_A_CLIENTE, 
      TipoDocumentoRemitoDestino.SOLO_A_SUCURSALES, 
      TipoDocumentoRemitoDestino.SOLO_SUCURSALES_CONSIGNACION, 
      TipoDocumentoRemitoDestino.TODAS_LAS_SUCURSALES, 
      TipoDocumentoRemitoDestino.NO_FILTRAR,
    };
    static readonly string[] labels = new string[] { 
      Enums.TipoDocRemitoDestino_SOLO_A_CLIENTES, 
      Enums.TipoDocRemitoDestino_SOLO_A_SUCURSALES, 
      Enums.TipoDocRemitoDestino_SOLO_A_SUCURSALES_CONSIGNACION, 
      Enums.TipoDocRemitoDestino_TODAS_LAS_SUCURSALES, 
      Enums.TipoDocRemitoDestino_NO_FILTRAR,
    };
    public override string[] Labels { get { return labels; } }
  }

  #region TipoRemitoConverter
  public class AccionRemitoLabelConverter : EnumLabelConverter
  {
    /// <summary>
    /// ENVIAR is at position 0 and ENTREGAR at position 1.
    /// </summary>
    public static readonly AccionTipoRemito[] Values = new AccionTipoRemito[] { AccionTipoRemito.ENVIAR, AccionTipoRemito.ENTREGAR };

    static readonly string[] labels = new string[] { Enums.AccionTipoRemito_Enviar, Enums.AccionTipoRemito_Entregar };

    public override string[] Labels { get { return labels; } }
  }
  #endregion

  #region ClienteEstadoAvisosConverter
  public class ClienteEstadoAvisosLabelConverter : EnumLabelConverter
  {
    /// <summary>
    /// The label keys AVISO_ONE and AVISO_TWO pair with PRIMER_AVISO and SEGUNDO_AVISO by position,
    /// not by name.
    /// </summary>
    public static readonly ClienteEstadoAvisos[] Values = new ClienteEstadoAvisos[] { ClienteEstadoAvisos.OK, ClienteEstadoAvisos.PRIMER_AVISO, ClienteEstadoAvisos.SEGUNDO_AVISO, ClienteEstadoAvisos.CLEARING };

    static readonly string[] labels = new string[] { Enums.ClienteEstadoAvisos_OK, Enums.ClienteEstadoAvisos_AVISO_ONE, Enums.ClienteEstadoAvisos_AVISO_TWO, Enums.ClienteEstadoAvisos_CLEARING };

    public override string[] Labels { get { return labels; } }
  }
  #endregion

  #region MostrarProdRotStockConverter
  public class MostrarProductoRotStockLabelConverter : EnumLabelConverter
  {
    /// <summary>
    /// Three display modes; the combined code-and-name label is at position 2.
    /// </summary>
    public static readonly MostrarProductoRotStock[] Values = new MostrarProductoRotStock[] { MostrarProductoRotStock.COD_PRODUCTO, MostrarProductoRotStock.NOMBRE_PRODUCTO, MostrarProductoRotStock.COD_NOMBRE_PRODUCTO };

    static readonly string[] labels = new string[] { Enums.MostrarProductoRotStock_CodProducto, Enums.MostrarProductoRotStock_NombreProducto, Enums.MostrarProductoRotStock_CodYNomProducto };

    public override string[] Labels { get { return labels; } }
  }
  #endregion


  #region OrdenWebTipoPickupConverter
  public class OrdenWebTipoPickupLabelConverter : EnumLabelConverter
  {
    public static readonly OrdenWebTipoPickup[] Values = new OrdenWebTipoPickup[] 
    { 
      OrdenWebTipoPickup.PICKUP, OrdenWebTipoPickup.DELIVERY 
    };

    /// <summary>
    /// These labels are literal strings, so ConvertBack only matches PICKUP or DELIVERY written
    /// exactly, in upper case.
    /// </summary>
    static readonly string[] labels = new string[] { "PICKUP", "DELIVERY" };
    public override string[] Labels { get { return labels; } }
  }
  #endregion

  #region OrdenWebEstadoConverter
  public class OrdenWebEstadoLabelConverter : EnumLabelConverter
  {

    public static readonly OrdenWebEstado[] Values = new OrdenWebEstado[] 
    { 
      OrdenWebEstado.PENDIENTE, 
      OrdenWebEstado.ASIGNADO, 
      OrdenWebEstado.EN_TRANSITO, 
      OrdenWebEstado.PRONTO_RETIRO, 
      OrdenWebEstado.FINALIZADA, 
      OrdenWebEstado.REQUIERE_ATENCION, 
      OrdenWebEstado.CANCELADA,  
    };

    /// <summary>
    /// Position 3 reads A RETIRAR for PRONTO_RETIRO. EN TRANSITO contains a space, so ConvertBack
    /// of the text EN_TRANSITO returns null.
    /// </summary>
    static readonly string[] labels = new string[] { "PENDIENTE", "ASIGNADO", "EN TRANSITO", "A RETIRAR", "FINALIZADA", "REQUIERE ATENCION", "CANCELADA" };


    public override string[] Labels { get { return labels; } }

  }
  #endregion



  public class MostrarSKURotStockLabelConverter : EnumLabelConverter
  {
    /// <summary>
    /// Three modes; the combined internal-code and size-colour label sits at position 2.
    /// </summary>
    public static readonly MostrarSKURotStock[] Values = new MostrarSKURotStock[] { MostrarSKURotStock.COD_INTERNO, MostrarSKURotStock.TALLE_COLOR, MostrarSKURotStock.CODINTERNO_TALLE_COLOR };

    static readonly string[] labels = new string[] { Enums.MostrarSKURotStock_CodInterno, Enums.MostrarSKURotStock_TalleColor, Enums.MostrarSKURotStock_CodInternoYTalleColor };

    public override string[] Labels { get { return labels; } }
  }
}

/*
 * Pairs each enum used by the application with display labels taken from the Enums resource class.
 * Every converter exposes a public static Values array of enum members and a private labels array,
 * and it returns that array through the overridden Labels property of EnumLabelConverter. The two
 * arrays are parallel by position: the label at index i belongs to the member at index i. Adding,
 * removing or reordering a member therefore means changing both arrays at the same position, or
 * the labels shift onto the wrong values.
 */
using MileLio.Commons.Properties;
using System;

namespace MileLio.Commons.Utils
{
    public class LadoLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// Index 0 is DERECHA and index 1 is IZQUIERDA, matching the label order below.
        /// </summary>
        public static readonly Lado[] Values = new[] { Lado.DERECHA, Lado.IZQUIERDA };
        private static readonly string[] labels = new[] { Enums.Lado_DERECHA, Enums.Lado_IZQUIERDA };

        /// <summary>
        /// Returns the shared static array itself, not a copy, so every caller sees the same
        /// instance.
        /// </summary>
        public override string[] Labels
        {
            get { return labels; }
        }

    }

    public class SignoLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// POSITIVO comes first at index 0, and its label must stay in that slot.
        /// </summary>
        public static readonly Signo[] Values = new[] { Signo.POSITIVO, Signo.NEGATIVO };
        private static readonly string[] labels = new[] { Enums.Signo_POSITIVO, Enums.Signo_NEGATIVO };

        public override string[] Labels
        {
            get { return labels; }
        }

    }

    public class EstadoPedidoLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// Eight order states. Their order here fixes the position of each label in the array
        /// below.
        /// </summary>
        public static readonly EstadoPedido[] Values = new[] { EstadoPedido.NUEVO, EstadoPedido.CONFIRMADO_SOLICITANTE,
            EstadoPedido.PENDIENTE, EstadoPedido.REMITIDO, EstadoPedido.CANCELADO, EstadoPedido.CERRADO,
            EstadoPedido.PENDIENTE_BACKORDER, EstadoPedido.PENDIENTE_SERVIDO};

        /// <summary>
        /// Each label lines up by position with the eight states above, from NUEVO through
        /// PENDIENTE_SERVIDO.
        /// </summary>
        private static readonly string[] labels = new[] { Enums.EstadoPedido_NUEVO, Enums.EstadoPedido_CONFIRMADO_SOLICITANTE, 
            Enums.EstadoPedido_PENDIENTE,Enums.EstadoPedido_REMITIDO,  Enums.EstadoPedido_CANCELADO,  Enums.EstadoPedido_CERRADO,
            Enums.EstadoPedido_PENDIENTE_BACKORDER, Enums.EstadoPedido_PENDIENTE_SERVIDO};

        public override string[] Labels
        {
            get { return labels; }
        }

    }


    public class EstadoCivilLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// Lists only CASADO and SOLTERO. Any other member of the enum has no label here.
        /// </summary>
        public static readonly EstadoCivil[] Values = new[] { EstadoCivil.CASADO, EstadoCivil.SOLTERO };
        private static readonly string[] labels = new[] { Enums.EstadoCivil_CASADO, Enums.EstadoCivil_SOLTERO };



        public override string[] Labels
        {
            get { return labels; }
        }
    }


    public class TipoDocLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// Nine document types, with OTROS at index 5 and the purchase documents at the end.
        /// </summary>
        public static readonly TipoDoc[] Values = new[] { TipoDoc.FACTURA, TipoDoc.REMITO, TipoDoc.VALE, TipoDoc.PEDIDO, 
            TipoDoc.HOJA_RUTA, TipoDoc.OTROS, TipoDoc.RECIBO, TipoDoc.FACTURA_COMPRA, TipoDoc.RECIBO_COMPRA };

        /// <summary>
        /// Index 5 uses the resource key Enums.TipoDoc_Otros, written in mixed case, and it pairs
        /// with TipoDoc.OTROS.
        /// </summary>
        private static readonly string[] labels = new[] { Enums.TipoDoc_FACTURA, Enums.TipoDoc_REMITO,
            Enums.TipoDoc_VALE,Enums.TipoDoc_PEDIDO, Enums.TipoDoc_HOJA_RUTA, Enums.TipoDoc_Otros,
            Enums.TipoDoc_RECIBO , Enums.TipoDoc_FACTURA_COMPRA, Enums.TipoDoc_RECIBO_COMPRA};

        public override string[] Labels
        {
            get { return labels; }
        }

    }


    public class TipoArqueoLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// Four count types: opening and closing of the till, then VISTO and CIEGO, each with a
        /// label at the same index.
        /// </summary>
        public static readonly TipoArqueo[] Values = new[] { TipoArqueo.APERTURA_CAJA, TipoArqueo.CIERRE_CAJA, TipoArqueo.VISTO, TipoArqueo.CIEGO };

        private static readonly string[] labels = new[] { Enums.TipoArqueo_APERTURA_CAJA, Enums.TipoArqueo_CIERRE_CAJA, Enums.TipoArqueo_VISTO, Enums.TipoArqueo_CIEGO };

        public override string[] Labels
        {
            get { return labels; }
        }

    }

    public class TipoSucursalLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// Six branch types, whose order is matched one for one by the labels below.
        /// </summary>
        public static readonly TipoSucursal[] Values = new[] { TipoSucursal.EXCLUSIVO, TipoSucursal.OTRO, TipoSucursal.OUTLET, TipoSucursal.MULTIMARCA, TipoSucursal.INTERFAZ, TipoSucursal.MAYORISTA };

        private static readonly string[] labels = new[] { Enums.TipoSucursal_EXCLUSIVO, Enums.TipoSucursal_OTRO, Enums.TipoSucursal_OUTLET, Enums.TipoSucursal_MULTIMARCA, Enums.TipoSucursal_INTERFAZ, Enums.TipoSucursal_MAYORISTA };

        public override string[] Labels
        {
            get { return labels; }
        }

    }


    public class TipoDireccionLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// ENVIO is index 0 and FACTURACION is index 1.
        /// </summary>
        public static readonly TipoDireccion[] Values = new[] { TipoDireccion.ENVIO, TipoDireccion.FACTURACION };

        private static readonly string[] labels = new[] { Enums.TipoDireccion_ENVIO, Enums.TipoDireccion_FACTURACION };


        public override string[] Labels
        {
            get { return labels; }
        }

    }

    public class DiaLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// Uses System.DayOfWeek rather than a project enum. Because the list starts at Sunday,
        /// each index equals the integer value of its day, from 0 to 6.
        /// </summary>
        public static readonly DayOfWeek[] Values = new[] { DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday };

        /// <summary>
        /// The labels run from Domingo to Sabado, the same Sunday-first order as Values.
        /// </summary>
        private static readonly string[] labels = new[] { Enums.Dia_Domingo, Enums.Dia_Lunes, Enums.Dia_Martes, Enums.Dia_Miercoles, Enums.Dia_Jueves, Enums.Dia_Viernes, Enums.Dia_Sabado };

        public override string[] Labels
        {
            get { return labels; }
        }

    }

    public class MesLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// Twelve months starting at ENERO, so the index is one less than the calendar month
        /// number.
        /// </summary>
        public static readonly Mes[] Values = new[] { Mes.ENERO, Mes.FEBRERO, Mes.MARZO, Mes.ABRIL, Mes.MAYO, Mes.JUNIO, Mes.JULIO, Mes.AGOSTO, Mes.SETIEMBRE, Mes.OCTUBRE, Mes.NOVIEMBRE, Mes.DICIEMBRE };

        private static readonly string[] labels = new[] { Enums.Mes_ENERO, Enums.Mes_FEBRERO, Enums.Mes_MARZO, Enums.Mes_ABRIL, Enums.Mes_MAYO, Enums.Mes_JUNIO, Enums.Mes_JULIO, Enums.Mes_AGOSTO, Enums.Mes_SETIEMBRE, Enums.Mes_OCTUBRE, Enums.Mes_NOVIEMBRE, Enums.Mes_DICIEMBRE };

        public override string[] Labels
        {
            get { return labels; }
        }

    }

    public class TipoCalculoCuotaVendedoresLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// RESERVA is index 0 and TOPE is index 1.
        /// </summary>
        public static readonly TipoCalculoCuotaVendedores[] Values = new[] { TipoCalculoCuotaVendedores.RESERVA, TipoCalculoCuotaVendedores.TOPE };
        private static readonly string[] labels = new[] { Enums.TipoCalculoCuotaVendedores_RESERVA, Enums.TipoCalculoCuotaVendedores_TOPE };

        public override string[] Labels
        {
            get { return labels; }
        }

    }

    public class SexoLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// NOSELECCIONADO is the third entry, so an unset choice still has a label.
        /// </summary>
        public static readonly Sexo[] Values = new[] { Sexo.MASCULINO, Sexo.FEMENINO, Sexo.NOSELECCIONADO };
        private static readonly string[] labels = new[] { Enums.Sexo_MASCULINO, Enums.Sexo_FEMENINO, Enums.Sexo_NOSELECCIONADO };

        public override string[] Labels
        {
            get { return labels; }
        }

    }

    public class TipoListaPreciosLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// Three price-list kinds, in the order PUBLICO, MAYORISTA, COSTO.
        /// </summary>
        public static readonly TipoListaPrecios[] Values = new[] { TipoListaPrecios.PUBLICO, TipoListaPrecios.MAYORISTA, TipoListaPrecios.COSTO };

        private static readonly string[] labels = new[] { Enums.TipoListaPrecios_PUBLICO, Enums.TipoListaPrecios_MAYORISTA, Enums.TipoListaPrecios_COSTO };

        public override string[] Labels
        {
            get { return labels; }
        }

    }

    public class TipoPreciosListaLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// COMUN is index 0 and PORCENTAJE is index 1.
        /// </summary>
        public static readonly TipoPreciosLista[] Values = new[] { TipoPreciosLista.COMUN, TipoPreciosLista.PORCENTAJE };

        private static readonly string[] labels = new[] { Enums.TipoPreciosLista_COMUN, Enums.TipoPreciosLista_PORCENTAJE };

        public override string[] Labels
        {
            get { return labels; }
        }

    }

    public class TipoRedondeoLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// Ten rounding modes from NINGUNO up to CENTENAS, with ENTERO_ANTERIOR appended last, at
        /// index 9.
        /// </summary>
        public static readonly TipoRedondeo[] Values = new[] { TipoRedondeo.NINGUNO, TipoRedondeo.CENTECIMAS, TipoRedondeo.MEDIAS_DECIMAS, TipoRedondeo.DECIMAS, 
            TipoRedondeo.CUARTOS, TipoRedondeo.MEDIOS_ENTEROS, TipoRedondeo.ENTEROS, TipoRedondeo.DECENAS, TipoRedondeo.CENTENAS, TipoRedondeo.ENTERO_ANTERIOR };

        private static readonly string[] labels = new[] { Enums.TipoRedondeo_NINGUNO, Enums.TipoRedondeo_CENTECIMAS, Enums.TipoRedondeo_MEDIAS_DECIMAS, Enums.TipoRedondeo_DECIMAS,
            Enums.TipoRedondeo_CUARTOS, Enums.TipoRedondeo_MEDIOS_ENTEROS, Enums.TipoRedondeo_ENTEROS, Enums.TipoRedondeo_DECENAS, Enums.TipoRedondeo_CENTENAS, Enums.TipoRedondeo_ENTERO_ANTERIOR };

        public override string[] Labels
        {
            get { return labels; }
        }

    }

    public class EstadoRemitoLabelConverter : EnumLabelConverter
    {
        /// <summary>
        /// Seven delivery-note states, ending with the two reception outcomes and RESUELTO. The
        /// labels follow the same order.
        /// </summary>
        public static readonly EstadoRemito[] Values = new[] { EstadoRemito.NUEVO, EstadoRemito.CONFIRMADO, EstadoRemito.SURTIDO,  EstadoRemito.ENVIADO, EstadoRemito.RECEPCIONADO_SIN_DIF, EstadoRemito.RECEPCIONADO_CON_DIF,EstadoRemito.RESUELTO   };

        private static readonly string[] labels = new[] { Enums.EstadoRemito_NUEVO, Enums.EstadoRemito_CONFIRMADO, Enums.EstadoRemito_SURTIDO, Enums.EstadoRemito_ENVIADO, Enums.EstadoRemito_RECEPCIONADO_SIN_DIF, Enums.EstadoRemito_RECEPCIONADO_CON_DIF, Enums.EstadoRemito_RESUELTO };

        public override string[] Labels
        {
            get { return labels; }
        }

    }
}

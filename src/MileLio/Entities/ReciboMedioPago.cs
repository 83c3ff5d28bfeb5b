/*
 * Adds the hand-written side of the payment line. The data contract keeps object references and
 * lists the related types as known types, so shared parents and cycles serialize once. Validate
 * checks required links and type-specific fields. Unmapped views mostly return a card field only
 * for the credit card type. The factory copies a FacturaMedioPago into a new line through the
 * public setters, so the tracking and Fixup logic of the other part runs as each value is
 * assigned. Most views go through TipoMPago and need TipoMedioPago loaded.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(Banco))]
    [KnownType(typeof(FidelizacionCliente))]
    [KnownType(typeof(Moneda))]
    [KnownType(typeof(PlanPagos))]
    [KnownType(typeof(PromocionFinanciera))]
    [KnownType(typeof(Recibo))]
    [KnownType(typeof(TipoMedioPago))]
    [KnownType(typeof(Vale))]
    [KnownType(typeof(Factura))]
    [KnownType(typeof(CuponesConciliacion))]
    [KnownType(typeof(ChequeRecibido))]
    public partial class ReciboMedioPago : ISTEntity, IFacturaMedioPago
    {
        /// <summary>
        /// Equality is decided by IsEntityEqual, while GetHashCode in the other part hashes on ID.
        /// </summary>
        public override bool Equals(Object obj) { return this.IsEntityEqual(obj); }

        /// <summary>
        /// A missing receipt or currency adds nothing but its space. Example: with no Recibo, no
        /// Moneda, Monto 150m and no type, the text is two spaces, then "150 - ".
        /// </summary>
        public override string ToString() { return this.Recibo?.ToString() + " " + this.Moneda?.ToString() + " " + Monto.ToString() + " - " + (this.TipoMedioPago != null ? this.TipoMedioPago.Nombre :"") ; }

        /// <summary>
        /// Throws InvalidPropertyValueException naming the first failing property. The checks run
        /// in order, so only one problem is reported per call.
        /// </summary>
        public void Validate()
        {
            if( IDRecibo == 0 && Recibo == null)
                throw new InvalidPropertyValueException(this, "Recibo");

            // A type is accepted either as a loaded reference or as a non-zero key.
            if ( TipoMedioPago == null && (!IDTipoMedioPago.HasValue || IDTipoMedioPago == 0))
                throw new InvalidPropertyValueException(this, "TipoMedioPago");

            // The currency is not required for loyalty cards. A type given only by its ID reaches
            // this line with TipoMedioPago null, and then the currency is required.
            if (IDMoneda == 0 && Moneda == null && this.TipoMedioPago?.TipoMPago != TipoMPago.TarjetaFidelizacion)
                throw new InvalidPropertyValueException(this, "Moneda");

            // The type-specific checks need the reference loaded; a type given only by key skips
            // the ValorCotizacion check and the switch.
            if (TipoMedioPago != null)
            {
                if (ValorCotizacion == 0)
                    throw new InvalidPropertyValueException(this, "ValorCotizacion");

                switch (TipoMedioPago.TipoMPago)
                {
                    case TipoMPago.Cheque:
                    case TipoMPago.ChequeDiferido:

                        if (ChequeNumero.IsNullOrWhiteSpace())
                            throw new InvalidPropertyValueException(this, "ChequeNumero");

                        if (ChequeSerie.IsNullOrWhiteSpace())
                            throw new InvalidPropertyValueException(this, "ChequeSerie");

                        break;

                    case TipoMPago.TarjetaCredito:

                        // A null card number compares false here and passes.
                        if (TarjetaCreditoNumero<0)
                            throw new InvalidPropertyValueException(this, "Numero", TarjetaCreditoNumero, "[>=0]");

                        // A credit card line fails when the plan key is 0 and no plan is loaded.
                        if (TarjetaCreditoIDPlanPagos ==0 && TarjetaCreditoPlanPagos == null)
                            throw new InvalidPropertyValueException(this, "PlanPagos");

                        break;

                    case TipoMPago.TarjetaFidelizacion:

                        // A loyalty card line needs the client either by a non-zero key or as a
                        // loaded reference.
                        if ((!TarjetaFidIDFidelizacionCliente.HasValue || TarjetaFidIDFidelizacionCliente == 0) && TarjetaFidFidelizacionCliente == null)
                            throw new InvalidPropertyValueException(this, "TarjetaFidFidelizacionCliente");

                        break;

                    case TipoMPago.Vale:
                       

                        // A voucher line needs either a non-zero key or a loaded Vale.
                        if ((ValeIDDocumento ==0 || !ValeIDDocumento.HasValue) && Vale == null)
                            throw new InvalidPropertyValueException(this, "Vale");

                        break;
                }
            }
        }

        /// <summary>
        /// No unique-key constraints are declared, and null is returned rather than an empty list.
        /// </summary>
        public List<UniqueConstraint> GetUniqueKeyProperties() { return null; }

        #region NotMapped

        /// <summary>
        /// Reads TipoMedioPago directly, so the type must be loaded; the same holds for
        /// TipoMedioPagoCodigo.
        /// </summary>
        public string TipoMedioPagoDesc
        {
            get { return TipoMedioPago.Nombre; }
        }

        public string TipoMedioPagoCodigo
        {
            get { return TipoMedioPago.Codigo; }
        }

        public bool EsTarjetaCredito
        {
            get { return TipoMPago == TipoMPago.TarjetaCredito; }
        }
        public bool EsTarjetaFidelizacion
        {
            get { return TipoMPago == TipoMPago.TarjetaFidelizacion; }
        }

        /// <summary>
        /// For a loyalty card this is empty. Otherwise Moneda must be loaded, while MonedaSimbolo
        /// also returns empty when Moneda is null.
        /// </summary>
        public string MonedaCodigo
        {
            get { return TipoMPago == TipoMPago.TarjetaFidelizacion ? "" : Moneda.Codigo; }
        }

        public string MonedaSimbolo
        {
            get { return TipoMPago == TipoMPago.TarjetaFidelizacion ? "" : Moneda == null? "" : Moneda.Simbolo; }
        }

        /// <summary>
        /// A null card number prints as an empty string, since Nullable ToString returns empty for
        /// no value. Other types give null.
        /// </summary>
        public string NroTarjetaCredito
        {
            get 
            {
                if (TipoMPago == TipoMPago.TarjetaCredito)
                    return TarjetaCreditoNumero.ToString() ?? "";
                return null;
            }
        }

        /// <summary>
        /// Example: BIN "123" and number 45 give "000123XXXXXX0045": six BIN characters, six X,
        /// then four digits.
        /// </summary>
        public string NroTarjetaCreditoCompleto
        {
            get
            {
                if (TipoMPago == TipoMPago.TarjetaCredito)
                    return (TarjetaCreditoBIN ?? "").PadLeft(6, '0') + "X".PadLeft(6, 'X') + (TarjetaCreditoNumero.ToString() ?? "").PadLeft(4, '0');
                return null;
            }
        }

        public string NroAutorizacion
        {
            get
            {
                if (TipoMPago == TipoMPago.TarjetaCredito)
                    return TarjetaCreditoAutorizacion;
                return null;
            }
            // Writes only for the credit card type; for any other type the assignment is silently
            // ignored.
            set
            {
                if (TipoMPago == TipoMPago.TarjetaCredito)
                    TarjetaCreditoAutorizacion = value;
            }
        }

        public string Lote
        {
            get 
            {
                if (TipoMPago == TipoMPago.TarjetaCredito)
                    return TarjetaCreditoLote.ToString() ?? "";
                return null;
            }
        }

        public string NroDocumentoIdentidadCliente
        {
            get
            {
                if (TipoMPago == TipoMPago.TarjetaCredito)
                    return TarjetaCreditoDocIdentidad;
                return null;
            }
        }

        public string TitularTarjeta
        {
            get
            {
                if (TipoMPago == TipoMPago.TarjetaCredito)
                    return TarjetaCreditoTitular;
                return null;
            }
        }

        public string NumeroTicket
        {
            get
            {
                if (TipoMPago == TipoMPago.TarjetaCredito)
                    return TarjetaCreditoNroTicket;
                return null;
            }
        }

        /// <summary>
        /// For a card line the plan and its TarjetaCredito must be loaded. For other types the
        /// &amp;&amp; stops before reading them.
        /// </summary>
        public bool TarjetaCreditoEsDebito
        {
            get { return EsTarjetaCredito && TarjetaCreditoPlanPagos.TarjetaCredito.TipoTarjeta == TipoTarjeta.DEBITO; }
        }

        public string TarjetaCreditoNombre
        {
            get 
            {
                if (EsTarjetaCredito)
                    return TarjetaCreditoPlanPagos.TarjetaCredito.Nombre;

                return null;

            }
        }

        public string TarjetaCreditoCodigo
        {
            get 
            {
                if (EsTarjetaCredito)
                    return TarjetaCreditoPlanPagos.TarjetaCredito.Codigo;

                return null;
            }
        }

        /// <summary>
        /// Non-card lines report 0 installments and never touch the plan.
        /// </summary>
        public int TarjetaCreditoCuotas
        {
            get 
            {
                if (EsTarjetaCredito)
                    return TarjetaCreditoPlanPagos.Cuotas;

                return 0;
            }
        }

        public TipoTarjeta TarjetaCreditoTipoTarjeta
        {
            // A stored null reads as TipoTarjeta's zero value; the setter always stores a number.
            get { return (TipoTarjeta)tTarjetaCreditoTipoTarjeta.GetValueOrDefault(); }
            set { tTarjetaCreditoTipoTarjeta = (int)value; }
        }

        /// <summary>
        /// Every view that tests the payment type goes through here, so they all need TipoMedioPago
        /// loaded.
        /// </summary>
        public TipoMPago TipoMPago
        {
            get { return TipoMedioPago.TipoMPago; }
        }

        public bool EsVoucherManual
        {
            get 
            {
                // Null counts as false, so both flags must be exactly true.
                return TarjetaCreditoAutorizacionExterna == true &&
                       TarjetaCreditoAutorizacionManual == true;
            }
        }

        public string TipoAutorizacion
        {
            // Delegates to FacturaMedioPago.GetTipoVoucherTC with this line's two flags.
            get { return FacturaMedioPago.GetTipoVoucherTC(TarjetaCreditoAutorizacionExterna, TarjetaCreditoAutorizacionManual); }
        }

        /// <summary>
        /// The external flag has three cases. False gives "Offline" when the manual flag is true
        /// and "Online" otherwise. True or null gives "Voucher Manual" when the manual flag is true
        /// and "Externo" otherwise, so (null, null) yields "Externo".
        /// </summary>
        public static string GetTipoVoucherTC(bool? autorizacionExterna, bool? autorizacionManual) 
        {
            if (autorizacionExterna == false)
            {
                if (autorizacionManual == true)
                    return "Offline";

                return "Online";
            }
            else if (autorizacionManual == true)
            {
                return "Voucher Manual";
            }
            else
            {
                return "Externo";
            }
        }

        #endregion
        #region IFacturaMedioPago
        /// <summary>
        /// A plain auto-property without DataMember: it is neither tracked nor serialized by the
        /// data contract, and the factory does not copy it.
        /// </summary>
        public string TarjetaCreditoNroDGI { get; set; }

        /// <summary>
        /// Builds an untracked line from a FacturaMedioPago. Keys are always copied.
        /// copyNavigations decides whether related objects are shared, except TipoMedioPago, which
        /// is always assigned, and a new voucher, which is cloned.
        /// </summary>
        public static ReciboMedioPago CreateFromFacturaMedioPago(FacturaMedioPago x, bool copyNavigations)
        {
            var mp = new ReciboMedioPago();

            mp.Dato1 = x.Dato1;
            mp.Dato2 = x.Dato2;
            mp.Dato3 = x.Dato3;
            mp.Dato4 = x.Dato4;
            mp.Dato5 = x.Dato5;
            mp.Dato6 = x.Dato6;

            mp.FechaCreacion = x.FechaCreacion;
            mp.FechaModificacion = x.FechaModificacion;
            mp.UsrCreacion = x.UsrCreacion;
            mp.UsrModificacion = x.UsrModificacion;

            mp.ChequeCodigoAutorizacion = x.ChequeCodigoAutorizacion;
            mp.ChequeFecha = x.ChequeFecha;

            if (copyNavigations)
                mp.ChequeBanco = x.ChequeBanco;
             
            // The key is assigned after the optional reference. If it differs from that
            // reference's IDBanco, the key setter drops the reference.
            mp.IDChequeBanco = x.ReferenceNulleableID(y => y.ChequeBanco);
            mp.ChequeNumero = x.ChequeNumero;
            mp.ChequeSerie = x.ChequeSerie;
            mp.ChequeTitular = x.ChequeTitular;
            mp.EfectivoComentarios = x.EfectivoComentarios;
            mp.ExternoComentarios = x.ExternoComentarios;
            mp.ExternoNumero = x.ExternoNumero;
            mp.ExternoVencimiento = x.ExternoVencimiento;
            mp.TarjetaCreditoAutorizacionExterna = x.TarjetaCreditoAutorizacionExterna;
            mp.TarjetaCreditoAutorizacionManual = x.TarjetaCreditoAutorizacionManual;

            if (copyNavigations)
                mp.TarjetaCreditoBanco = x.TarjetaCreditoBanco;
             
            mp.TarjetaCreditoIDBanco = x.ReferenceNulleableID(y => y.TarjetaCreditoBanco);
            mp.TarjetaCreditoAutorizacion = x.TarjetaCreditoAutorizacion;
            mp.TarjetaCreditoDocIdentidad = x.TarjetaCreditoDocIdentidad;
            mp.TarjetaCreditoDocTransact = x.TarjetaCreditoDocTransact;
            mp.TarjetaCreditoEsDevolucion = x.TarjetaCreditoEsDevolucion;
            mp.TarjetaCreditoFechaCobro = x.TarjetaCreditoFechaCobro;
            mp.TarjetaCreditoFechaDevuelto = x.TarjetaCreditoFechaDevuelto;

            if (copyNavigations)
                mp.TarjetaCreditoPlanPagos = x.TarjetaCreditoPlanPagos;
             
            mp.TarjetaCreditoIDPlanPagos = x.ReferenceNulleableID(y => y.TarjetaCreditoPlanPagos);
            mp.TarjetaCreditoIDTerminal = x.TarjetaCreditoIDTerminal;
            mp.TarjetaCreditoLecturaManual = x.TarjetaCreditoLecturaManual;
            mp.TarjetaCreditoLote = x.TarjetaCreditoLote;
            mp.TarjetaCreditoMontoAbsInteresBanco = x.TarjetaCreditoMontoAbsInteresBanco;
            mp.TarjetaCreditoMontoAbsInteresEmpresa = x.TarjetaCreditoMontoAbsInteresEmpresa;
            mp.TarjetaCreditoMontoArancel = x.TarjetaCreditoMontoArancel;
            mp.TarjetaCreditoMontoInteres = x.TarjetaCreditoMontoInteres;
            mp.TarjetaCreditoNroTicket = x.TarjetaCreditoNroTicket;
            mp.TarjetaCreditoNumero = x.TarjetaCreditoNumero;
            mp.TarjetaCreditoBIN = x.TarjetaCreditoBIN;
            mp.TarjetaCreditoCodComercio = x.TarjetaCreditoCodComercio;
            mp.TarjetaCreditoDevIVATexto = x.TarjetaCreditoDevIVATexto;
            mp.TarjetaCreditoMontoReintegroImp = x.TarjetaCreditoMontoReintegroImp;
            mp.TarjetaCreditoTextoReintegroImp = x.TarjetaCreditoTextoReintegroImp;

            mp.TarjetaCreditoTipoCuenta = x.TarjetaCreditoTipoCuenta;
            mp.TarjetaCreditoTipoTarjeta = x.TarjetaCreditoTipoTarjeta;
            mp.TarjetaCreditoTitular = x.TarjetaCreditoTitular;
            mp.TarjetaCreditoVencimiento = x.TarjetaCreditoVencimiento;
            mp.TarjetaCreditoMontoDtoFactura = x.TarjetaCreditoMontoDtoFactura;
            mp.TarjetaCreditoMontoDtoEstadoCta = x.TarjetaCreditoMontoDtoEstadoCta;

            if (copyNavigations)
                mp.TarjetaCreditoPromocionFinanciera = x.TarjetaCreditoPromocionFinanciera;

            // A loaded promotion's ID wins over the source's stored key, so the reference assigned
            // above survives the key check.
            if(x.TarjetaCreditoPromocionFinanciera!=null)
                mp.TarjetaCreditoIDPromocion = x.TarjetaCreditoPromocionFinanciera.ID;
            else
                mp.TarjetaCreditoIDPromocion = x.IDTarjetaCreditoPromocion;

            if (copyNavigations)
                mp.TarjetaFidFidelizacionCliente = x.TarjetaFidFidelizacionCliente;

            if (x.TarjetaFidFidelizacionCliente != null)
                mp.TarjetaFidIDFidelizacionCliente = x.TarjetaFidFidelizacionCliente.ID;
            else
                mp.TarjetaFidIDFidelizacionCliente = x.TarjetaFidIDFidelizacionCliente;

            mp.TipoMedioPago = x.TipoMedioPago;
            
            // Only voucher lines copy a voucher, taken from Vale or else ValeTemp.
            if (x.TipoMPago == TipoMPago.Vale)
            {
                var v = x.Vale ?? x.ValeTemp;
                if (v != null && v.IsNewEntity())
                {
                    // A voucher for which IsNewEntity holds is cloned, so the copy gets its own
                    // instance rather than sharing the source's.
                    var v1 = v.Clone(copyNavigations);
                    mp.Vale = v1;
                }
                else
                {
                    // An existing voucher is linked by its ID, or by the source's key when none is
                    // loaded; the reference is shared only when copyNavigations is set.
                    mp.ValeIDDocumento = v == null ? (long?)x.ValeIDDocumento : v.ID;
                    if (copyNavigations)
                        mp.Vale = v;
                }
            }

            mp.Descripcion = x.Descripcion;

            // Unlike the nullable keys above, the type key comes from ReferenceID.
            mp.IDTipoMedioPago = x.ReferenceID(y => y.TipoMedioPago);

            if (copyNavigations)
                mp.TipoMedioPago = x.TipoMedioPago;

            mp.IDMoneda = x.ReferenceNulleableID(y => y.Moneda);

            if (copyNavigations)
                mp.Moneda = x.Moneda;

            mp.Monto = x.Monto;
            mp.ValorCotizacion = x.ValorCotizacion;
            return mp;
        }
        #endregion
    }
}

/*
 * Represents a vale as a Documento that is also billed as a single invoice line and tracks its own
 * changes. Each scalar property records its previous value in ChangeTracker and raises a change
 * notification before it stores a new one. Reference and collection navigations run fixup methods
 * that keep both ends of each association and the matching foreign-key ID in step, record original
 * values and start tracking on related entities. Derived properties read the stored amounts, dates
 * and tax to report status (used, cancelled, expired), tax amounts and text for lines and reports,
 * and the IFacturaLinea setters that do not apply to a vale throw. Clone copies the scalar data
 * and keys into a new instance and can optionally share the navigation objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Properties;
using MileLio.Commons;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Data.Entity.Core.Objects;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;

#pragma warning disable 1591

namespace MileLio.Entities
{
    /// <summary>
    /// No Metadata documentation available.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Cliente))]
    [KnownType(typeof(Factura))]
    [KnownType(typeof(Usuario))]
    [KnownType(typeof(FacturaMedioPago))]
    [KnownType(typeof(ReciboMedioPago))]
    public class Vale : Documento, ISTEntity, IFacturaLinea, IVale, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
        #region Propiedades de Negocio

        /// <summary>
        /// A vale counts as used as soon as FechaUso holds any date and nothing else is checked, so
        /// setting FechaUso back to null makes it unused again.
        /// </summary>
        public bool Utilizado
        {
            get
            {
                return FechaUso != null;
            }
            
        }

        /// <summary>
        /// Cancelled only means FechaCancelacion is set, and this is independent of Utilizado, so a
        /// vale can report both at once.
        /// </summary>
        public bool Cancelado
        {
            get
            {
                return FechaCancelacion != null;                
            }
            
        }

        /// <summary>
        /// A vale with no Vencimiento never expires. Both dates are passed through
        /// DateTimeUtil.GetDateFloor before the comparison. The comparison is strict, so a
        /// Vencimiento whose floored value equals today's is not yet expired.
        /// </summary>
        public bool Vencido
        {
            get
            {
                if (!Vencimiento.HasValue)
                    return false;

                return DateTimeUtil.GetDateFloor(Vencimiento.Value) < DateTimeUtil.GetDateFloor(DateTime.Today);
            }
        }

        /// <summary>
        /// Gives the whole days past due, counted from the floored Vencimiento to the floored
        /// current date. It returns 0 while Vencido is false, which also covers a missing
        /// Vencimiento and protects the .Value access below. Example: Vencimiento floored to the
        /// 10th and today on the 13th gives a TimeSpan of 3 days, so the result is 3.
        /// </summary>
        public int DiasVencidos
        {
            get
            {
                if (!Vencido)
                    return 0;

                return DateTimeUtil.GetDateFloor(DateTime.Today).Subtract(DateTimeUtil.GetDateFloor(Vencimiento.Value)).Days;
            }
        }

        /// <summary>
        /// A vale always takes exactly one line, and this override replaces whatever Documento
        /// computes.
        /// </summary>
        public override int CantLineas
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Tax is the difference between the two stored amounts rather than a rate calculation, so
        /// it matches whatever was saved. For example, MontoIVAInc 122 and MontoSinIVA 100 give 22.
        /// Unlike TotalImpuesto, it does not use TotalLinea or Impuesto.
        /// </summary>
        public decimal MontoImpuestos
        {
            get
            {
                return MontoIVAInc - MontoSinIVA;
            }
        }

        /// <summary>
        /// This is a plain property with no DataMember, so it is not serialized with the contract
        /// and is not change-tracked. Clone copies it explicitly.
        /// </summary>
        public long? UsoValeVencidoAutorizadoPor { get; set; }

        /// <summary>
        /// Like NumeroPreImpresoTemp below, this is held only in memory: it has no DataMember and
        /// no ChangeTracker call, so it does not survive serialization. Clone still copies both.
        /// </summary>
        public string SeriePreImpresaTemp { get; set; }
        public long NumeroPreImpresoTemp { get; set; }

        

        /// <summary>
        /// Checks the POS and the Cliente before the base Documento checks run. Each association
        /// passes when either its foreign key is non-zero or its navigation object is attached, so
        /// a new entity with a loaded POS but IDPOS still 0 passes.
        /// </summary>
        public override void Validate()
        {

            //validar que se encuentre seteado el POS
            if (IDPOS == 0 && POS == null)
                throw new InvalidPropertyValueException(this, "POS");


            // The client follows the same rule. If both are missing, the POS error is the one
            // thrown, because it is checked first.
            if (IDCliente == 0 && Cliente == null)
                throw new InvalidPropertyValueException(this, "Cliente");

            // Base validation runs only after both vale-specific checks pass.
            base.Validate();
        }

        #endregion

        #region IFacturaLinea

        /// <summary>
        /// Siempre devuelve MontoIVAInc.
        /// </summary>
        public decimal PrecioUnitarioImpuestoInc
        {
            get
            {
                return MontoIVAInc;
            }
            // The IFacturaLinea setters of a vale throw ErrorDeProgramacionException instead of
            // storing anything, because the line values come from the stored amounts. Generic
            // line-editing code must not assign these properties on a vale.
            set
            {
                throw new ErrorDeProgramacionException(String.Format("No se puede llamar al Set {0} de Vale.", "PrecioUnitarioImpuestoInc"));
            }
        }

        /// <summary>
        /// Siempre devuelve MontoSinIVA.
        /// </summary>
        public decimal PrecioUnitario
        {
            get
            {
                return MontoSinIVA;
            }
            set
            {
                throw new ErrorDeProgramacionException(String.Format("No se puede llamar al Set {0} de Vale.", "PrecioUnitario"));
            }
        }

        /// <summary>
        /// Siempre devuelve PrecioUnitario.
        /// </summary>
        public decimal ImporteLinea
        {
            // This is the net line amount. Through PrecioUnitario it resolves to MontoSinIVA, and
            // ImporteLineaDescIncludios below equals it too, because Descuento is always zero.
            get
            {
                return PrecioUnitario;
            }
        }

        /// <summary>
        /// Siempre devuelve ImporteLinea.
        /// </summary>
        public decimal ImporteLineaDescIncludios
        {
            get
            {
                return ImporteLinea;
            }
        }

        /// <summary>
        /// The gross line price equals the gross unit price, because Cantidad is fixed at 1.
        /// </summary>
        public decimal PrecioLineaImpuestoInc
        {
            get
            {
                return MontoIVAInc;
            }
        }

        /// <summary>
        /// Quantity is fixed at 1 to match CantLineas, and setting it throws.
        /// </summary>
        public double Cantidad
        {
            get
            {
                return 1;
            }
            set
            {
                throw new ErrorDeProgramacionException(String.Format("No se puede llamar al Set {0} de Vale.", "Cantidad"));
            }
        }

        /// <summary>
        /// Siempre devuelve 0.
        /// </summary>
        public decimal Descuento
        {
            get
            {
                return decimal.Zero;
            }
            set
            {
                throw new ErrorDeProgramacionException(String.Format("No se puede llamar al Set {0} de Vale.", "Descuento"));
            }
        }

        /// <summary>
        /// TotalLinea is stored independently of MontoIVAInc and MontoSinIVA, and TotalImpuesto and
        /// TotalImpuestos derive tax from it, so the code that builds the line must assign it. It
        /// has no DataMember, so it is lost when serialized, but Clone copies it.
        /// </summary>
        public decimal TotalLinea
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the percentage rate for the line: ImpuestoIVA.Tasa when the document type
        /// calculates taxes, otherwise 0. It expects TipoDocumento to be loaded, and also
        /// ImpuestoIVA whenever CalculaImpuestos is true.
        /// </summary>
        public decimal Impuesto
        {
            get
            {
                if (this.TipoDocumento.CalculaImpuestos)
                    return (decimal)ImpuestoIVA.Tasa;
                else
                    return Decimal.Zero;
            }
        }

        public string CodigoImpuesto
        {
            // Thanks to the null-conditional operator this yields null when no ImpuestoIVA is
            // attached, rather than reading through it the way Impuesto does.
            get { return ImpuestoIVA?.Codigo; }
        }

        /// <summary>
        /// A vale never comes from an earlier sale invoice, so reads always give null and writes
        /// throw.
        /// </summary>
        public long? IDFacturaOrigenVenta
        {
            get
            {
                return null;
            }
            set
            {
                throw new ErrorDeProgramacionException(String.Format("No se puede llamar al Set {0} de Vale.", "IDFacturaOrigenVenta"));
            }
        }
        #endregion

        /// <summary>
        /// These fixed flags tell invoice code that this line is a vale itself, not a vale used as
        /// a payment method.
        /// </summary>
        public bool IsVale
        {
            get { return true; }
        }

        public bool IsValeMedioPago
        {
            get { return false; }
        }

        /// <summary>
        /// The three origin flags below are plain in-memory properties. TipoVale reads all three in
        /// a fixed order of precedence, while TextoLinea only looks at IsValeAutoGenerado. Clone
        /// copies only IsValeAutoGenerado.
        /// </summary>
        public bool IsValeAutoGenerado { get; set; }

        public bool IsValeVendido { get; set; }
        public bool IsValeManual { get; set; }

        public string TextoLinea
        {
            get
            {
                return IsValeAutoGenerado ?
                    TipoDocumento.Nombre + ". Ref: " + IDDocumento.ToString() + " (" + EntitiesFields.Vale_AutoGenerado_Nombre + ")"
                    : TipoDocumento.Nombre + ". Ref: " + IDDocumento.ToString();
            }
            set
            { throw new ErrorDeProgramacionException("No se puede setear el TextoLinea de un vale."); }
        }
        /// <summary>
        /// No lot text applies to a vale, so reads give null and writes throw.
        /// </summary>
        public string TextoLote
        {
            get
            {
                return null;
            }
            set
            { throw new ErrorDeProgramacionException("No se puede setear el TextoLote de un vale."); }
        }
        /// <summary>
        /// Invoice editing may neither reprice nor rename a vale line.
        /// </summary>
        public bool CambiarPrecio
        {
            get { return false; }
        }

        public bool CambiarDescripcion
        {
            get { return false; }
        }

        /// <summary>
        /// The product fields below return empty strings rather than null, so code that
        /// concatenates or formats them needs no null handling.
        /// </summary>
        public string Talle
        {
            get { return ""; }
        }

        public string CodigoSKU
        {
            get { return ""; }
        }

        public string NombreProducto
        {
            get { return ""; }
        }

        public string CodigoProducto
        {
            get { return ""; }
        }

        /// <summary>
        /// Returns an empty string when Moneda is not loaded.
        /// </summary>
        public string MonedaSimbolo
        {
            get
            {
                return Moneda != null ? Moneda.Simbolo : "";
            }
        }

        public string CodigoRubroShopping
        {
            get { return ""; }
        }

        /// <summary>
        /// Siempre se devuelve 1.
        /// </summary>
        public double FactorPuntosGeneradosPromociones
        {
            get
            {
                return 1;
            }
        }

        #region Propiedades reporte
        /// <summary>
        /// The report helpers below read TipoDocumento, Cliente, Sucursal and Empresa directly, so
        /// those navigations must be loaded before a report reads them.
        /// </summary>
        public string TipoDocumentoNombre
        {
            get
            {
                return this.TipoDocumento.Nombre;
            }
        }

        /// <summary>
        /// The report reference is the entity ID, whereas TextoLinea uses IDDocumento.
        /// </summary>
        public long Referencia
        {
            get
            {
                return this.ID;
            }
        }

        public string ClienteString
        {
            get
            {
                return this.Cliente.FullNombre;
            }
        }

        public string SucursalNombre
        {
            get
            {
                return this.Sucursal.Nombre;
            }
        }

        public string EmpresaNombre
        {
            get
            {
                return this.Empresa.Nombre;
            }
        }

        /// <summary>
        /// Returns the series and number of the first pre-printed form, or null when Formularios is
        /// empty. Only the first form is used, even if several exist.
        /// </summary>
        public string SerieYNroPreimpreso
        {
            get
            {
                if (!Formularios.Any())
                    return null;

                return Formularios.First().SerieYNroPreimpreso;
            }
        }

        /// <summary>
        /// Extracts the tax contained in the tax-inclusive TotalLinea. For example, TotalLinea 122
        /// with Impuesto 22 gives 122 - 122 / 1.22 = 22. With Impuesto 0 the divisor is 1 and the
        /// result is 0. TotalImpuesto computes the same thing.
        /// </summary>
        public decimal TotalImpuestos
        {
            get
            {
                return (TotalLinea - (TotalLinea / (Decimal.One + Impuesto / 100)));
            }
        }

        /// <summary>
        /// Appends the currency symbol, or a single space when Moneda is null, followed by
        /// MontoIVAInc rounded to two decimals. Math.Round on a decimal uses banker's rounding by
        /// default, so 10.125 prints as 10.12. No separator is placed between the symbol and the
        /// amount.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + " " +
                ((this.Moneda != null) ? this.Moneda.Simbolo : " ")
                + Math.Round(this.MontoIVAInc, 2);
        }
        #endregion
        #region Métodos

        /// <summary>
        /// Creates a new Vale object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new Vale object that is a copy of this instance.
        /// </returns>
        public Vale Clone(Boolean cloneWithNavigations = false)
        {
            // Builds a new Vale from this instance's scalar values and foreign keys. Navigation
            // objects are shared only when cloneWithNavigations is true, and collections are never
            // copied.
            Vale entity = this;
            Vale clonedVale = new Vale();


            // Each key is read through IDsHelper from the source entity and its navigation. The
            // key is assigned before the navigation, so the clone keeps its foreign keys even when
            // cloneWithNavigations is false.
            clonedVale.IDCliente = IDsHelper.ReferenceID<Vale, Cliente>(entity, x => x.Cliente);

            // Shared navigations are assigned through the setters. For Cliente and
            // UsuarioCancelacion, the fixups in this class then add the clone to the related
            // entity's Vales or ValesCancelacion, next to the source vale.
            if (cloneWithNavigations)
                clonedVale.Cliente = entity.Cliente;

            clonedVale.ComentariosCancelacion = entity.ComentariosCancelacion;
            clonedVale.Comentarios = entity.Comentarios;
            clonedVale.Dato1 = entity.Dato1;
            clonedVale.Dato2 = entity.Dato2;
            clonedVale.Dato3 = entity.Dato3;
            clonedVale.Dato4 = entity.Dato4;
            clonedVale.Dato5 = entity.Dato5;
            clonedVale.Dato6 = entity.Dato6;

            clonedVale.IDEmpresa = IDsHelper.ReferenceID<Vale, Empresa>(entity, x => x.Empresa);

            if (cloneWithNavigations)
                clonedVale.Empresa = entity.Empresa;

            clonedVale.FechaCancelacion = entity.FechaCancelacion;
            clonedVale.FechaDocumento = entity.FechaDocumento;
            clonedVale.FechaImpresion = entity.FechaImpresion;
            clonedVale.FechaUso = entity.FechaUso;


            clonedVale.IDImpuestoIVA = IDsHelper.ReferenceNulleableID<Vale, Impuesto>(entity, x => x.ImpuestoIVA);

            if (cloneWithNavigations)
                clonedVale.ImpuestoIVA = entity.ImpuestoIVA;

            clonedVale.Index = entity.Index;
            clonedVale.IsValeAutoGenerado = entity.IsValeAutoGenerado;


            clonedVale.IDMoneda = IDsHelper.ReferenceNulleableID<Vale, Moneda>(entity, x => x.Moneda);

            if (cloneWithNavigations)
                clonedVale.Moneda = entity.Moneda;

            clonedVale.MontoIVAInc = entity.MontoIVAInc;
            clonedVale.MontoSinIVA = entity.MontoSinIVA;
            clonedVale.NumeroInterno = entity.NumeroInterno;
            clonedVale.NumeroPreImpresoTemp = entity.NumeroPreImpresoTemp;


            clonedVale.IDPOS = IDsHelper.ReferenceNulleableID<Vale, POS>(entity, x => x.POS);

            if (cloneWithNavigations)
                clonedVale.POS = entity.POS;

            clonedVale.SerieInterna = entity.SerieInterna;
            clonedVale.SeriePreImpresaTemp = entity.SeriePreImpresaTemp;


            clonedVale.IDSucursal = IDsHelper.ReferenceID<Vale, Sucursal>(entity, x => x.Sucursal);

            if (cloneWithNavigations)
                clonedVale.Sucursal = entity.Sucursal;

            clonedVale.IDTipoDocumento = IDsHelper.ReferenceID<Vale, TipoDocumento>(entity, x => x.TipoDocumento);

            if (cloneWithNavigations)
                clonedVale.TipoDocumento = entity.TipoDocumento;

            clonedVale.TotalLinea = entity.TotalLinea;
            clonedVale.UsoValeVencidoAutorizadoPor = entity.UsoValeVencidoAutorizadoPor;


            // When cloneWithNavigations is false, the clone keeps IDUsuarioCancelacion but gets no
            // UsuarioCancelacion object.
            clonedVale.IDUsuarioCancelacion = IDsHelper.ReferenceNulleableID<Vale, Usuario>(entity, x => x.UsuarioCancelacion);

            if (cloneWithNavigations)
                clonedVale.UsuarioCancelacion = entity.UsuarioCancelacion;

            clonedVale.Vencimiento = entity.Vencimiento;
            

            // IDFacturaMedioPagoUso, CodigoGiftCard, IsValeVendido, IsValeManual and the
            // collections are never assigned, so the clone starts with the values of a new Vale
            // for them.
            return clonedVale;
        }
        #endregion
        #region IComentario

        /// <summary>
        /// This IComentario alias maps to Comentarios. Writes go through the tracked Comentarios
        /// setter, so they are recorded and notified.
        /// </summary>
        public string Comentario
        {
            get
            {
                return Comentarios;
            }
            set
            {
                Comentarios = value;
            }
        }

        #endregion

        #region API Electronica Migracion    
        /// <summary>
        /// Returns the invoice that issued the vale. The first sale invoice takes precedence over
        /// the first autogenerating invoice, and the result is null when both collections are
        /// empty. Reading either collection creates it if needed, so it is never null here.
        /// </summary>
        public string DocumentoEmision
        {
            get
            {
                if (this.FacturasVendido.Any())
                    return this.FacturasVendido.First().SerieYNroInterno;
                else if (this.FacturasAutoGenerado.Any())
                    return this.FacturasAutoGenerado.First().SerieYNroInterno;

                return null;
            }
        }
        #endregion


        #region IFacturaLinea

        public decimal TotalImpuesto
        {
            get
            {
                // Uses the same extraction formula as TotalImpuestos, based on TotalLinea and the
                // Impuesto rate.
                return (TotalLinea - (TotalLinea / (Decimal.One + Impuesto / 100)));
            }
        }

        /// <summary>
        /// No rule-based promotion discount applies to a vale, so reads give 0 and writes throw.
        /// </summary>
        public double DescuentoPromoReglas
        {
            get
            {
                return 0;
            }
            set
            {
                throw new ErrorDeProgramacionException(String.Format("No se puede llamar al Set {0} de Vale.", "DescuentoPromoReglas"));
            }
        }

        /// <summary>
        /// Devuelve el descuento mutiplicando los porcentages de Descuento y DescuentoPromoReglas, y
        /// siempre queda de la misma dimensión.
        /// </summary>
        public decimal DescuentoUsuarioYPromoReglas
        {
            get
            {
                // Both inputs are always zero here, so the result is whatever
                // Factura.MultipicarDescuentos returns for 0 and 0.
                return Factura.MultipicarDescuentos(Descuento, (decimal)DescuentoPromoReglas);
            }
        }
        #endregion

        public string TipoVale
        {
            get
            {
                if (IsValeAutoGenerado)
                {
                    return "Autogenerado";
                }
                else if (IsValeVendido)
                {
                    return "Venta Valor";
                }
                else if (IsValeManual)
                {
                    return "Generado Manual";
                }
                else
                {
                    return null;
                }

            }
        }       

        /// <summary>
        /// These report extras have no DataMember. MontoAsText converts MontoIVAInc to text through
        /// StringUtils on every read.
        /// </summary>
        public byte[] LogoSucursal { get; set; }
        public String MontoAsText { get { return StringUtils.FromDecimalToText(MontoIVAInc); } }
        public string CodigoGTIN { get; set; }

        /// <summary>
        /// Index is not serialized, but Clone copies it.
        /// </summary>
        public int Index
        {
            get;
            set;
        }

        #region Propiedades primitivas

        /// <summary>
        /// These are the backing fields for the tracked scalar properties below. Only those setters
        /// should write them, so that every change is recorded.
        /// </summary>
        private decimal _montoIVAInc;
        private DateTime? _vencimiento;
        private DateTime? _fechaUso;
        private long _iDCliente;
        private long? _iDUsuarioCancelacion;
        private DateTime? _fechaCancelacion;
        private string _comentariosCancelacion;
        private string _comentarios;
        private decimal _montoSinIVA;
        private long? _iDFacturaMedioPagoUso;
        private string _codigoGiftCard;

        /// <summary>
        /// Every tracked scalar setter follows this order: skip when the value is unchanged, record
        /// the old value in ChangeTracker, store the new value, then raise OnPropertyChanged. The
        /// old value is recorded before the assignment so that the previous value is what gets
        /// captured.
        /// </summary>
        [DataMember]
        public decimal MontoIVAInc
        {
            get { return _montoIVAInc; }
            set
            {
                if (_montoIVAInc != value)
                {
                    ChangeTracker.RecordOriginalValue("MontoIVAInc", _montoIVAInc);
                    _montoIVAInc = value;
                    OnPropertyChanged("MontoIVAInc");
                }
            }
        }

        /// <summary>
        /// Vencido and DiasVencidos read Vencimiento on every access. This setter raises no
        /// notification for those derived properties.
        /// </summary>
        [DataMember]
        public DateTime? Vencimiento
        {
            get { return _vencimiento; }
            set
            {
                if (_vencimiento != value)
                {
                    ChangeTracker.RecordOriginalValue("Vencimiento", _vencimiento);
                    _vencimiento = value;
                    OnPropertyChanged("Vencimiento");
                }
            }
        }

        /// <summary>
        /// Setting any date here makes Utilizado true.
        /// </summary>
        [DataMember]
        public DateTime? FechaUso
        {
            get { return _fechaUso; }
            set
            {
                if (_fechaUso != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaUso", _fechaUso);
                    _fechaUso = value;
                    OnPropertyChanged("FechaUso");
                }
            }
        }

        /// <summary>
        /// This is the foreign key for Cliente. Outside deserialization, a key that no longer
        /// matches the attached Cliente drops that object through the Cliente setter, whose fixup
        /// removes this vale from the old client's Vales, and then the key is stored. A matching
        /// key keeps the object, which is what happens when FixupCliente writes the key back.
        /// </summary>
        [DataMember]
        public long IDCliente
        {
            get { return _iDCliente; }
            set
            {
                if (_iDCliente != value)
                {
                    ChangeTracker.RecordOriginalValue("IDCliente", _iDCliente);
                    if (!IsDeserializing && this.Cliente != null && this.Cliente.IDCliente != value)
                    {
                        this.Cliente = null;
                    }
                    _iDCliente = value;
                    OnPropertyChanged("IDCliente");
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as IDCliente. Clearing a mismatched UsuarioCancelacion runs
        /// FixupUsuarioCancelacion, which finds no user and sets IDUsuarioCancelacion to null
        /// through this same setter. Only after that does this outer call store value, so listeners
        /// first see an intermediate change to null.
        /// </summary>
        [DataMember]
        public long? IDUsuarioCancelacion
        {
            get { return _iDUsuarioCancelacion; }
            set
            {
                if (_iDUsuarioCancelacion != value)
                {
                    ChangeTracker.RecordOriginalValue("IDUsuarioCancelacion", _iDUsuarioCancelacion);
                    if (!IsDeserializing && UsuarioCancelacion != null && UsuarioCancelacion.IDUsuario != value)
                    {
                        UsuarioCancelacion = null;
                    }
                    _iDUsuarioCancelacion = value;
                    OnPropertyChanged("IDUsuarioCancelacion");
                }
            }
        }

        /// <summary>
        /// Setting any date here makes Cancelado true.
        /// </summary>
        [DataMember]
        public DateTime? FechaCancelacion
        {
            get { return _fechaCancelacion; }
            set
            {
                if (_fechaCancelacion != value)
                {
                    ChangeTracker.RecordOriginalValue("FechaCancelacion", _fechaCancelacion);
                    _fechaCancelacion = value;
                    OnPropertyChanged("FechaCancelacion");
                }
            }
        }

        [DataMember]
        public string ComentariosCancelacion
        {
            get { return _comentariosCancelacion; }
            set
            {
                if (_comentariosCancelacion != value)
                {
                    ChangeTracker.RecordOriginalValue("ComentariosCancelacion", _comentariosCancelacion);
                    _comentariosCancelacion = value;
                    OnPropertyChanged("ComentariosCancelacion");
                }
            }
        }

        [DataMember]
        public string Comentarios
        {
            get { return _comentarios; }
            set
            {
                if (_comentarios != value)
                {
                    ChangeTracker.RecordOriginalValue("Comentarios", _comentarios);
                    _comentarios = value;
                    OnPropertyChanged("Comentarios");
                }
            }
        }

        [DataMember]
        public decimal MontoSinIVA
        {
            get { return _montoSinIVA; }
            set
            {
                if (_montoSinIVA != value)
                {
                    ChangeTracker.RecordOriginalValue("MontoSinIVA", _montoSinIVA);
                    _montoSinIVA = value;
                    OnPropertyChanged("MontoSinIVA");
                }
            }
        }

        /// <summary>
        /// Follows the same nested pattern as IDUsuarioCancelacion: clearing a mismatched
        /// FacturaMedioPagoUso resets this key to null through FixupFacturaMedioPagoUso before
        /// value is stored.
        /// </summary>
        [DataMember]
        public long? IDFacturaMedioPagoUso
        {
            get { return _iDFacturaMedioPagoUso; }
            set
            {
                if (_iDFacturaMedioPagoUso != value)
                {
                    ChangeTracker.RecordOriginalValue("IDFacturaMedioPagoUso", _iDFacturaMedioPagoUso);
                    if (!IsDeserializing && FacturaMedioPagoUso != null && FacturaMedioPagoUso.IDFacturaMediopago != value)
                    {
                        FacturaMedioPagoUso = null;
                    }
                    _iDFacturaMedioPagoUso = value;
                    OnPropertyChanged("IDFacturaMedioPagoUso");
                }
            }
        }

        /// <summary>
        /// This is tracked like the other scalars, but Clone does not copy it.
        /// </summary>
        [DataMember]
        public string CodigoGiftCard
        {
            get { return _codigoGiftCard; }
            set
            {
                if (_codigoGiftCard != value)
                {
                    ChangeTracker.RecordOriginalValue("CodigoGiftCard", _codigoGiftCard);
                    _codigoGiftCard = value;
                    OnPropertyChanged("CodigoGiftCard");
                }
            }
        }

        #endregion

        #region Propiedades de navegación

        /// <summary>
        /// These are the navigation backing fields. The collection fields stay null until first
        /// read, when the getter creates them and attaches their fixup handler.
        /// </summary>
        private Cliente _cliente;
        private TrackableCollection<Factura> _facturasAutoGenerado;
        private TrackableCollection<Factura> _facturasVendido;
        private Usuario _usuarioCancelacion;
        private TrackableCollection<FacturaMedioPago> _facturaMediosPagoUso;
        private FacturaMedioPago _facturaMedioPagoUso;
        private TrackableCollection<ReciboMedioPago> _recibo_Medio_Pago;

        /// <summary>
        /// When the reference changes and no manual property set is in progress, the setter keeps
        /// the old client, stores the new one, runs FixupCliente and raises the navigation
        /// notification. During a manual set only the field is replaced, so no back-references,
        /// keys or original values are updated.
        /// </summary>
        [DataMember]
        public Cliente Cliente
        {
            get { return _cliente; }
            set
            {
                if (!ReferenceEquals(_cliente, value))
                {
                    Cliente previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                        previousValue = _cliente;

                    _cliente = value;

                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupCliente(previousValue);
                        OnNavigationPropertyChanged("Cliente");
                    }
                }
            }
        }

        /// <summary>
        /// The getter lazily creates an empty collection wired to FixupFacturasAutoGenerado, so
        /// callers and ClearNavigationProperties never get null. The setter replaces the collection
        /// only when tracking is off or a manual set is in progress, and it moves the handler from
        /// the old collection to the new one. Items already in the new collection are not fixed up.
        /// </summary>
        [DataMember]
        public TrackableCollection<Factura> FacturasAutoGenerado
        {
            get
            {
                if (_facturasAutoGenerado == null)
                {
                    _facturasAutoGenerado = new TrackableCollection<Factura>();
                    _facturasAutoGenerado.CollectionChanged += FixupFacturasAutoGenerado;
                }
                return _facturasAutoGenerado;
            }
            set
            {
                if (!ReferenceEquals(_facturasAutoGenerado, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    if (_facturasAutoGenerado != null)
                        _facturasAutoGenerado.CollectionChanged -= FixupFacturasAutoGenerado;

                    _facturasAutoGenerado = value;

                    if (_facturasAutoGenerado != null)
                        _facturasAutoGenerado.CollectionChanged += FixupFacturasAutoGenerado;

                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("FacturasAutoGenerado");
                }
            }
        }

        /// <summary>
        /// Uses the same lazy creation and replacement rules, wired to FixupFacturasVendido.
        /// </summary>
        [DataMember]
        public TrackableCollection<Factura> FacturasVendido
        {
            get
            {
                if (_facturasVendido == null)
                {
                    _facturasVendido = new TrackableCollection<Factura>();
                    _facturasVendido.CollectionChanged += FixupFacturasVendido;
                }
                return _facturasVendido;
            }
            set
            {
                if (!ReferenceEquals(_facturasVendido, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    if (_facturasVendido != null)
                        _facturasVendido.CollectionChanged -= FixupFacturasVendido;

                    _facturasVendido = value;

                    if (_facturasVendido != null)
                        _facturasVendido.CollectionChanged += FixupFacturasVendido;

                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("FacturasVendido");
                }
            }
        }

        /// <summary>
        /// Works like Cliente, but FixupUsuarioCancelacion also sets IDUsuarioCancelacion to null
        /// when the user is cleared.
        /// </summary>
        [DataMember]
        public Usuario UsuarioCancelacion
        {
            get { return _usuarioCancelacion; }
            set
            {
                if (!ReferenceEquals(_usuarioCancelacion, value))
                {
                    Usuario previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                        previousValue = _usuarioCancelacion;

                    _usuarioCancelacion = value;

                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupUsuarioCancelacion(previousValue);
                        OnNavigationPropertyChanged("UsuarioCancelacion");
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same lazy-collection rules, wired to FixupFacturaMediosPagoUso, so each item
        /// added here gets its Vale set to this vale.
        /// </summary>
        [DataMember]
        public TrackableCollection<FacturaMedioPago> FacturaMediosPagoUso
        {
            get
            {
                if (_facturaMediosPagoUso == null)
                {
                    _facturaMediosPagoUso = new TrackableCollection<FacturaMedioPago>();
                    _facturaMediosPagoUso.CollectionChanged += FixupFacturaMediosPagoUso;
                }
                return _facturaMediosPagoUso;
            }
            set
            {
                if (!ReferenceEquals(_facturaMediosPagoUso, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    if (_facturaMediosPagoUso != null)
                        _facturaMediosPagoUso.CollectionChanged -= FixupFacturaMediosPagoUso;

                    _facturaMediosPagoUso = value;

                    if (_facturaMediosPagoUso != null)
                        _facturaMediosPagoUso.CollectionChanged += FixupFacturaMediosPagoUso;

                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("FacturaMediosPagoUso");
                }
            }
        }

        /// <summary>
        /// This single usage payment is separate from FacturaMediosPagoUso. Its fixup maintains the
        /// payment's ValesUso collection and IDFacturaMedioPagoUso.
        /// </summary>
        [DataMember]
        public FacturaMedioPago FacturaMedioPagoUso
        {
            get { return _facturaMedioPagoUso; }
            set
            {
                if (!ReferenceEquals(_facturaMedioPagoUso, value))
                {
                    FacturaMedioPago previousValue = null;
                    if (!ChangeTracker.ManualPropertySet)
                        previousValue = _facturaMedioPagoUso;

                    _facturaMedioPagoUso = value;

                    if (!ChangeTracker.ManualPropertySet)
                    {
                        FixupFacturaMedioPagoUso(previousValue);
                        OnNavigationPropertyChanged("FacturaMedioPagoUso");
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same lazy-collection rules, wired to FixupRecibo_Medio_Pago.
        /// </summary>
        [DataMember]
        public TrackableCollection<ReciboMedioPago> Recibo_Medio_Pago
        {
            get
            {
                if (_recibo_Medio_Pago == null)
                {
                    _recibo_Medio_Pago = new TrackableCollection<ReciboMedioPago>();
                    _recibo_Medio_Pago.CollectionChanged += FixupRecibo_Medio_Pago;
                }
                return _recibo_Medio_Pago;
            }
            set
            {
                if (!ReferenceEquals(_recibo_Medio_Pago, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && !ChangeTracker.ManualPropertySet)
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");

                    if (_recibo_Medio_Pago != null)
                        _recibo_Medio_Pago.CollectionChanged -= FixupRecibo_Medio_Pago;

                    _recibo_Medio_Pago = value;

                    if (_recibo_Medio_Pago != null)
                        _recibo_Medio_Pago.CollectionChanged += FixupRecibo_Medio_Pago;

                    if (!ChangeTracker.ManualPropertySet)
                        OnNavigationPropertyChanged("Recibo_Medio_Pago");
                }
            }
        }

        #endregion

        #region ChangeTracking

        /// <summary>
        /// Runs the base reset first. References are then cleared through their setters, so unless
        /// a manual set is in progress the fixups detach this vale from the related entities. Each
        /// collection is read, which creates it if needed, and then cleared.
        /// </summary>
        protected override void ClearNavigationProperties()
        {
            base.ClearNavigationProperties();
            this.Cliente = null;
            FacturasAutoGenerado.Clear();
            FacturasVendido.Clear();
            UsuarioCancelacion = null;
            FacturaMediosPagoUso.Clear();
            FacturaMedioPagoUso = null;
            Recibo_Medio_Pago.Clear();
        }

        #endregion

        #region Fixup de asociaciones

        /// <summary>
        /// Keeps both sides of the client association in step, and does nothing while
        /// deserializing. It removes this vale from the previous client's Vales, adds it once to
        /// the new client's Vales and copies the client's key into IDCliente. When the client is
        /// cleared, IDCliente is left unchanged.
        /// </summary>
        private void FixupCliente(Cliente previousValue)
        {
            if (IsDeserializing)
                return;

            // The Contains checks keep this vale at most once in each client's Vales, even if the
            // fixup runs again.
            if (previousValue != null && previousValue.Vales.Contains(this))
                previousValue.Vales.Remove(this);

            if (this.Cliente != null)
            {
                if (!this.Cliente.Vales.Contains(this))
                    this.Cliente.Vales.Add(this);

                IDCliente = this.Cliente.IDCliente;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the recorded original, the entry is removed so the
                // property no longer counts as changed. Otherwise the previous reference is
                // recorded as the original.
                if (ChangeTracker.OriginalValues.ContainsKey("Cliente")
                    && ChangeTracker.OriginalValues["Cliente"] == this.Cliente)
                {
                    ChangeTracker.OriginalValues.Remove("Cliente");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Cliente", previousValue);
                }

                // A newly attached client also starts tracking, so later edits made on it are
                // recorded.
                if (this.Cliente != null && !this.Cliente.ChangeTracker.ChangeTrackingEnabled)
                    this.Cliente.StartTracking();
            }
        }

        /// <summary>
        /// Takes the same steps as FixupCliente for the cancelling user. It also sets
        /// IDUsuarioCancelacion to null when the user is removed, unless skipKeys is true. The
        /// setter always calls it with skipKeys false.
        /// </summary>
        private void FixupUsuarioCancelacion(Usuario previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
                return;

            if (previousValue != null && previousValue.ValesCancelacion.Contains(this))
                previousValue.ValesCancelacion.Remove(this);

            if (UsuarioCancelacion != null)
            {
                if (!UsuarioCancelacion.ValesCancelacion.Contains(this))
                    UsuarioCancelacion.ValesCancelacion.Add(this);

                // Writing the key back goes through the IDUsuarioCancelacion setter. The key now
                // matches the attached user, so that setter keeps the reference.
                IDUsuarioCancelacion = UsuarioCancelacion.IDUsuario;
            }
            else if (!skipKeys)
            {
                IDUsuarioCancelacion = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UsuarioCancelacion")
                    && ChangeTracker.OriginalValues["UsuarioCancelacion"] == UsuarioCancelacion)
                {
                    ChangeTracker.OriginalValues.Remove("UsuarioCancelacion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UsuarioCancelacion", previousValue);
                }

                if (UsuarioCancelacion != null && !UsuarioCancelacion.ChangeTracker.ChangeTrackingEnabled)
                    UsuarioCancelacion.StartTracking();
            }
        }

        /// <summary>
        /// Takes the same steps for the usage payment, maintaining the payment's ValesUso
        /// collection and IDFacturaMedioPagoUso, including setting the key to null when no payment
        /// remains and skipKeys is false.
        /// </summary>
        private void FixupFacturaMedioPagoUso(FacturaMedioPago previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
                return;

            if (previousValue != null && previousValue.ValesUso.Contains(this))
                previousValue.ValesUso.Remove(this);

            if (FacturaMedioPagoUso != null)
            {
                if (!FacturaMedioPagoUso.ValesUso.Contains(this))
                    FacturaMedioPagoUso.ValesUso.Add(this);

                IDFacturaMedioPagoUso = FacturaMedioPagoUso.IDFacturaMediopago;
            }
            else if (!skipKeys)
            {
                IDFacturaMedioPagoUso = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("FacturaMedioPagoUso")
                    && ChangeTracker.OriginalValues["FacturaMedioPagoUso"] == FacturaMedioPagoUso)
                {
                    ChangeTracker.OriginalValues.Remove("FacturaMedioPagoUso");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FacturaMedioPagoUso", previousValue);
                }

                if (FacturaMedioPagoUso != null && !FacturaMedioPagoUso.ChangeTracker.ChangeTrackingEnabled)
                    FacturaMedioPagoUso.StartTracking();
            }
        }

        /// <summary>
        /// For each added invoice, this handler points ValeAutoGenerado at this vale. While
        /// tracking, it also starts tracking the invoice and records it as an addition. A removed
        /// invoice is detached only if it still points to this vale, so an invoice already moved to
        /// another vale keeps its new reference. Removals are recorded while tracking.
        /// </summary>
        private void FixupFacturasAutoGenerado(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
                return;

            if (e.NewItems != null)
            {
                foreach (Factura item in e.NewItems)
                {
                    item.ValeAutoGenerado = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                            item.StartTracking();

                        ChangeTracker.RecordAdditionToCollectionProperties("FacturasAutoGenerado", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Factura item in e.OldItems)
                {
                    if (ReferenceEquals(item.ValeAutoGenerado, this))
                        item.ValeAutoGenerado = null;

                    if (ChangeTracker.ChangeTrackingEnabled)
                        ChangeTracker.RecordRemovalFromCollectionProperties("FacturasAutoGenerado", item);
                }
            }
        }

        /// <summary>
        /// Handles FacturasVendido the same way through each invoice's ValeVendido property.
        /// </summary>
        private void FixupFacturasVendido(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
                return;

            if (e.NewItems != null)
            {
                foreach (Factura item in e.NewItems)
                {
                    item.ValeVendido = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                            item.StartTracking();

                        ChangeTracker.RecordAdditionToCollectionProperties("FacturasVendido", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Factura item in e.OldItems)
                {
                    if (ReferenceEquals(item.ValeVendido, this))
                        item.ValeVendido = null;

                    if (ChangeTracker.ChangeTrackingEnabled)
                        ChangeTracker.RecordRemovalFromCollectionProperties("FacturasVendido", item);
                }
            }
        }

        /// <summary>
        /// Handles this collection the same way through FacturaMedioPago.Vale. It is independent of
        /// FacturaMedioPagoUso and its ValesUso collection.
        /// </summary>
        private void FixupFacturaMediosPagoUso(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
                return;

            if (e.NewItems != null)
            {
                foreach (FacturaMedioPago item in e.NewItems)
                {
                    item.Vale = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                            item.StartTracking();

                        ChangeTracker.RecordAdditionToCollectionProperties("FacturaMediosPagoUso", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (FacturaMedioPago item in e.OldItems)
                {
                    if (ReferenceEquals(item.Vale, this))
                        item.Vale = null;

                    if (ChangeTracker.ChangeTrackingEnabled)
                        ChangeTracker.RecordRemovalFromCollectionProperties("FacturaMediosPagoUso", item);
                }
            }
        }

        /// <summary>
        /// Handles receipt payments the same way through ReciboMedioPago.Vale.
        /// </summary>
        private void FixupRecibo_Medio_Pago(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
                return;

            if (e.NewItems != null)
            {
                foreach (ReciboMedioPago item in e.NewItems)
                {
                    item.Vale = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                            item.StartTracking();

                        ChangeTracker.RecordAdditionToCollectionProperties("Recibo_Medio_Pago", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (ReciboMedioPago item in e.OldItems)
                {
                    if (ReferenceEquals(item.Vale, this))
                        item.Vale = null;

                    if (ChangeTracker.ChangeTrackingEnabled)
                        ChangeTracker.RecordRemovalFromCollectionProperties("Recibo_Medio_Pago", item);
                }
            }
        }

        #endregion

        /// <summary>
        /// Vales with a positive ID hash by that ID cast to int, and unsaved ones with ID 0 or less
        /// use the base hash. An instance's hash therefore changes when it receives a positive ID.
        /// </summary>
        public override int GetHashCode()
        {
            if (ID > 0)
                return (int)ID;

            return base.GetHashCode();
        }
    }
}

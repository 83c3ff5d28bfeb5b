/*
 * Adds validation, a unique-key description and helper members to the ReciboVencimientoPago
 * entity. Validate checks Vencimiento, Recibo, MontoPago and ValorCotizacion in that order and
 * throws InvalidPropertyValueException naming the first property that fails. Factura and ToString
 * read through the Vencimiento reference and fall back when it is null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq.Expressions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    [DataContract(IsReference=true)]
    [KnownType(typeof(FacturaVencimiento))]
    [KnownType(typeof(Recibo))]
    [KnownType(typeof(Sucursal))]
    [KnownType(typeof(FacturaCompraVencimiento))]
    public partial class ReciboVencimientoPago: ISTEntity, IObjectWithChangeTracker, INotifyPropertyChanged, ISTAuditableEntity
    {
    	#region Validation Methods
    	
    	public void Validate() 
    	{
            // Fails only when the key is exactly 0 and no Vencimiento object is attached; a null
            // key does not equal 0, so it passes.
            if (IDVencimiento == 0 && Vencimiento == null) 
            {
                throw new InvalidPropertyValueException(this, "Vencimiento");
            }

            if (IDRecibo == 0 && this.Recibo == null) 
            {
                throw new InvalidPropertyValueException(this, "Recibo");
            }

            // Any nonzero amount passes, negatives included, while the exchange value below must
            // be strictly positive.
            if (MontoPago == 0) 
            {
                throw new InvalidPropertyValueException(this, "MontoPago");
            }

            if (ValorCotizacion <= 0) 
            {
                throw new InvalidPropertyValueException(this, "ValorCotizacion");
            }
        }

        #endregion

        #region Keys Methods
        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> uniqueKeys = new List<UniqueConstraint>();
            // A single constraint over the pair of Recibo and Vencimiento references.
            uniqueKeys.Add(new UniqueConstraint<ReciboVencimientoPago>(null, x => x.Recibo, x => x.Vencimiento));
            return uniqueKeys;
        }
        #endregion


        public Factura Factura
        {
            get
            {
                if (Vencimiento != null)
                {
                    return Vencimiento.Factura;
                }
                return null;
            }
        }

        public override string ToString()
        {
            if (Vencimiento != null)
            {
                return string.Format("Pago {0:C2} Vencimiento: {1}.", MontoPago, Vencimiento);
            }
            // Without a loaded Vencimiento, the raw key is shown instead, and a null key formats
            // as empty text.
            return string.Format("Pago {0:C2}. Vencimiento Ref: {1}", MontoPago, IDVencimiento);
        }


        public long IDFacturaTEMP { get; set; }
    }
}

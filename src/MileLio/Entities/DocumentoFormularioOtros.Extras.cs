/*
 * Adds hand-written behaviour to the DocumentoFormularioOtros entity: default values on
 * construction, a Validate check of required references and number pairs, equality through
 * IsEntityEqual, and a display string of the document series and number that ToString returns.
 */
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System.Collections.Generic;
using System.Data.Entity;

namespace MileLio.Entities
{
    public partial class DocumentoFormularioOtros 
    {
        private bool _activeForReplication = true;

        /// <summary>
        /// Cantidad goes through its tracked setter, so it records an original value and raises
        /// PropertyChanged. ActiveForReplication already holds true from the field initializer, so
        /// that setter sees no change and does nothing.
        /// </summary>
        public DocumentoFormularioOtros()
        {
            this.Cantidad = 1;
            this.ActiveForReplication = true;
        }

        /// <summary>
        /// The checks run in order and the first failure throws. A reference passes if either its
        /// key is nonzero or its navigation object is set, so a related object with key 0 still
        /// passes.
        /// </summary>
        public virtual void Validate()
        {
            if (this.IDTipoDocumento == 0 && this.TipoDocumento == null)
            {
                throw new InvalidPropertyValueException(this, "TipoDocumento");
            }
            if (this.IDSucursal == 0 && this.Sucursal == null)
            {
                throw new InvalidPropertyValueException(this, "Sucursal");
            }
            if (this.IDFormularioNumerador == 0 && this.FormularioNumerador == null)
            {
                throw new InvalidPropertyValueException(this, "Impresora");
            }
            if (string.IsNullOrWhiteSpace(this.FormularioSerie) || this.FormularioNumero == 0)
            {
                throw new InvalidPropertyValueException(this, "FormularioNumero");
            }
            if (string.IsNullOrWhiteSpace(this.DocumentoSerie) || this.DocumentoNumero == 0)
            {
                throw new InvalidPropertyValueException(this, "DocumentoNumero");
            }
            if (this.IDArqueoApertura == 0 && this.ArqueoApertura == null)
            {
                throw new InvalidPropertyValueException(this, "ArqueoApertura");
            }

            return;
        }

        public virtual List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return null;
        }

        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        /// <summary>
        /// Series "A" with number 15 gives "A-15". A null or empty series gives an empty string
        /// whatever the number.
        /// </summary>
        public string SerieYNroPreimpreso
        {
            get
            {
                if (!string.IsNullOrEmpty(this.DocumentoSerie))
                    return string.Format("{0}-{1}", this.DocumentoSerie, this.DocumentoNumero);

                return "";
            }
        }

        public override string ToString()
        {
            return this.SerieYNroPreimpreso;
        }
    }
}

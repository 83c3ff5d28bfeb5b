/*
 * Normalizes and validates an employee before it is stored, and declares which of its columns must
 * be unique. Validate first calls the base check, then trims the name and document fields, floors
 * both dates and fills a missing last-change date from the start date, and only then checks each
 * rule in turn, throwing InvalidPropertyValueException at the first one that fails. Because the
 * checks run on the cleaned values, a name made only of spaces fails as empty.
 */
using System;
using System.Collections.Generic;
using MileLio.Commons;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Utils;
using System.Linq.Expressions;
using System.Data.Entity.Core.Objects.DataClasses;
using MileLio.Commons.Interfaces;

namespace MileLio.Entities
{
    public partial class Empleado : ISTAuditableEntity, ISTEntity
    {
        /// <summary>
        /// A new employee starts enabled and with Sexo.NOSELECCIONADO.
        /// </summary>
        public Empleado()
        {
            this.EmpleadoHabilitado = true;
            this.Sexo = Sexo.NOSELECCIONADO;
        }

        #region Metodos

        /// <summary>
        /// Validate changes the entity as well as checking it, so callers see trimmed strings and
        /// floored dates afterwards even when it throws.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            //Triming
            this.Nombre = StringUtils.TrimOrEmpty(this.Nombre);
            this.Apellido = StringUtils.TrimOrEmpty(this.Apellido);
            this.DocumentoIdentidad = StringUtils.TrimOrEmpty(this.DocumentoIdentidad);

            // Both dates are floored before the order check, so that check compares the floored
            // values.
            this.FechaInicioTrabajo = DateTimeUtil.GetDateFloorOrNull(this.FechaInicioTrabajo);
            this.FechaUltimoCambioPuesto = DateTimeUtil.GetDateFloorOrNull(this.FechaUltimoCambioPuesto);
            // Switcheo nulo de fechas
            if ((this.FechaInicioTrabajo != null) && (this.FechaUltimoCambioPuesto == null)) 
                this.FechaUltimoCambioPuesto = this.FechaInicioTrabajo;


            //Validar campos string que son NOT NULL
            if (String.IsNullOrEmpty(this.Nombre))
            {
                throw new InvalidPropertyValueException(this, "Nombre");
            }

            if (String.IsNullOrEmpty(this.Apellido))
            {
                throw new InvalidPropertyValueException(this, "Apellido");
            }

            if (String.IsNullOrEmpty(this.DocumentoIdentidad))
            {
                throw new InvalidPropertyValueException(this, "DocumentoIdentidad");
            }

            // This passes if either the foreign key or the navigation reference is set, so a type
            // that is not saved yet (ID 0) still counts.
            if ((this.IDTipoDocIdentidad == 0) && (TipoDocIdentidad == null))
            {
                throw new InvalidPropertyValueException(this, "TipoDocIdentidad");
            }
            if (IDsHelper.ReferenceNulleableID(this, x => x.Empresa) == null) {
                throw new InvalidPropertyValueException(this, "Empresa");
            } 

            // Suppose only the start date is set: the last-change date was copied from it above,
            // the two are equal, and nothing is thrown.
            if ((this.FechaUltimoCambioPuesto != null) && (this.FechaInicioTrabajo!=null) && this.FechaInicioTrabajo > this.FechaUltimoCambioPuesto)
            {
                throw new InvalidPropertyValueException(this, "FechaUltimoCambioPuesto", this.FechaUltimoCambioPuesto, "> Fecha Inicio Trabajo");
            }
        }

        public override List<UniqueConstraint> GetUniqueKeyProperties()
        {
            List<UniqueConstraint> uniqueKeys = base.GetUniqueKeyProperties();

            // NumeroEmpleado must be unique by itself; no message key is given for this
            // constraint.
            uniqueKeys.Add(new UniqueConstraint<Empleado>(null,
                                                        x => x.NumeroEmpleado));
            // The document number is unique only per document type, and the message is built from
            // the current DocumentoIdentidad.
            uniqueKeys.Add(new UniqueConstraint<Empleado>(
                                                          StringUtils.FormatString(UniqueConstraints.Empeado_DocIdentidad, DocumentoIdentidad),
                                                          x => x.DocumentoIdentidad,
                                                          x => x.TipoDocIdentidad.IDTipoDocumentoIdentidad
                                                        )
            );

            return uniqueKeys;
        }

        public override String ToString()
        {
            return this.NombreApellido;
        }

        #endregion

    }
}

/*
 * The hand-written half of the partial class. It defaults the start of validity to today and
 * validates the required links and the date order. It also declares the Sucursal plus ListaPrecio
 * uniqueness rule and works out display text and whether the link applies today.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
// ReSharper disable UnusedMember.Global
    public partial class ListaPrecioSucursal 
    {

        #region Constructors
        public ListaPrecioSucursal()
        {
            // Today's date at midnight, set through the property so the normal tracking path runs.
            VigenciaDesde=DateTime.Today;
        }
        #endregion

        #region Metodos
        public void Validate()
        {
            // Either the key or the loaded reference is enough; for example, IDListaPrecio 0 with
            // ListaPrecio set passes.
            if (IDListaPrecio == 0 && ListaPrecio == null)
            {
                throw new InvalidPropertyValueException(this, "ListaPrecio");
            }
            if (IDSucursal == 0 && Sucursal == null)
            {
                throw new InvalidPropertyValueException(this, "Sucursal");
            }
            // Equal start and end fail; full date-times, including the time part, are compared
            // here.
            if (VigenciaHasta.HasValue && VigenciaDesde >= VigenciaHasta.Value)
            {
                throw new InvalidPropertyValueException(this, "Vigencia");
            }
        }

        public List<UniqueConstraint> GetUniqueKeyProperties()
        {
            return new List<UniqueConstraint>
            {
                new UniqueConstraint<ListaPrecioSucursal>(null,
                    new Expression<Func<ListaPrecioSucursal, object>>[] { x => x.Sucursal, x => x.ListaPrecio })
            };
        }

        public override string ToString()
        {
            // Returns an empty string unless both references are loaded.
            return ListaPrecio == null || Sucursal == null ? "" : Sucursal.Nombre + "/" + ListaPrecio.Nombre;
        }

        public override bool Equals(object o)
        {
            return this.IsEntityEqual(o);
        }

        #endregion

        #region Properties
        // The base entry the list is built on (its ListaBase), whose list is the parent list; null for a list with no base.
        public ListaPrecioBase Parent { get { return ListaPrecio != null ? ListaPrecio.ListaBase : null; } }

        public bool Vigente
        {
            get
            {
                // Both bounds are inclusive after GetDateFloor; a null VigenciaHasta leaves the
                // range open-ended.
                return VigenciaDesde.GetDateFloor() <= DateTime.Today.GetDateFloor() &&
                       (!VigenciaHasta.HasValue ||
                        VigenciaHasta.Value.GetDateFloor() >= DateTime.Today.GetDateFloor());
            }
        }
        #endregion
    }
}

/*
 * Adds computed members and administrative operations to the Pedido entity. EstadoPedido and
 * Prioridad wrap the stored numeric fields tEstado and tPrioridad. The constructor sets both, so a
 * new order starts as NUEVO with Normal priority. Validate trims the description and checks the
 * origin, address and destination rules. CopyTo pushes this order's header fields and lines onto
 * another Pedido and reports which lines it created and which it removed.
 */
namespace MileLio.Entities
{
    using Commons.Exceptions.Validation;
    using Commons.Interfaces;
    using Commons.Utils;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Linq.Expressions;

    public partial class Pedido : ISTEntity
    {
        /// <summary>
        /// Saved orders hash by their positive ID, so instances with the same ID land in the same
        /// bucket. Unsaved ones fall back to the base hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ID > 0)
            {
                return (int)this.ID;
            }

            return base.GetHashCode();
        }

        public EstadoPedido EstadoPedido
        {
            get { return (EstadoPedido)this.tEstado; }
            set { this.tEstado = (int)value; }
        }

        public Prioridad Prioridad
        {
            // tPrioridad is nullable, and reading Value throws when it holds no value. The
            // constructor fills it for new instances.
            get { return (Prioridad)this.tPrioridad.Value; }
            set { this.tPrioridad = (double)value; }
        }

        public Pedido()
            : base()
        {
			this.EstadoPedido = EstadoPedido.NUEVO;
			this.Prioridad = Prioridad.Normal;
		}

		public string Destino
		{
			get
			{
				// Cliente takes precedence over SucursalDestino. With neither loaded, the result
				// is an empty string rather than null.
				if (this.Cliente != null)
					return this.Cliente.Nombre;
				else if (this.SucursalDestino != null)
					return this.SucursalDestino.Nombre;
				else
					return "";
			}
		}

		public override int CantLineas
		{
			get
			{
				return this.SKUs.Count;
			}
		}

		public override void Validate()
		{
			base.Validate();
			this.Descripcion = StringUtils.TrimOrEmpty(this.Descripcion);

			// Each required reference is satisfied by either a nonzero foreign key or a loaded
			// navigation object.
			if (this.IDSucursalOrigen == 0 && this.SucursalOrigen == null)
				throw new InvalidPropertyValueException(this, "SucursalOrigen");

			if (this.IDDireccion == 0 && this.Direccion == null)
				throw new InvalidPropertyValueException(this, "Direccion");

			// Because && binds tighter than ||, this throws when no branch or client is given by
			// ID or by object. It also throws when both navigation objects are loaded at once.
			if (this.IDSucursalDestino == 0 && this.SucursalDestino == null && this.IDCliente == 0 && this.Cliente == null ||
				(this.SucursalDestino != null && this.Cliente != null))
                throw new InvalidPropertyValueException(this, "ClienteMayorista");

			// Origin and destination branch must differ. For example, origin ID 5 and destination
			// ID 5 throw.
			if (IDsHelper.ReferenceID(this, x => x.SucursalOrigen) == IDsHelper.ReferenceNulleableID(this, x => x.SucursalDestino))
				throw new InvalidPropertyValueException(this, "SucursalDestino", this.SucursalDestino, " <> " + this.SucursalOrigen);
		}

        #region Tareas de Administracion

        public Tuple<List<PedidoSKU>, List<PedidoSKU>, Direccion> CopyTo(Pedido destino)
        {
            if (destino == null)
                throw new ArgumentNullException("destino");

            // Tracking is started before the first assignment, so every change below happens while
            // it is on.
            destino.StartTracking();

            destino.IDDocumento = this.IDDocumento;
            destino.Borrado = this.Borrado;
            destino.CreadoEnDestino = this.CreadoEnDestino;
            destino.Dato1 = this.Dato1;
            destino.Dato2 = this.Dato2;
            destino.Dato3 = this.Dato3;
            destino.Dato4 = this.Dato4;
            destino.Dato5 = this.Dato5;
            destino.Dato6 = this.Dato6;
			destino.Descripcion = this.Descripcion;
			destino.FechaCreacion = this.FechaCreacion;
			destino.FechaModificacion = this.FechaModificacion;
			destino.EstadoPedido = this.EstadoPedido;
			destino.FechaDocumento = this.FechaDocumento;
			destino.FechaImpresion = this.FechaImpresion;
			destino.Fechalimite = this.Fechalimite;
			destino.FechaPedido = this.FechaPedido;
			// References are copied as foreign-key IDs that IDsHelper takes from either the ID or
			// the loaded object. The navigation objects themselves are never assigned to destino.
			destino.IDCliente = IDsHelper.ReferenceNulleableID(this, x => x.Cliente);
			destino.IDDireccion = IDsHelper.ReferenceID(this, x => x.Direccion);
			destino.IDEmpresa = IDsHelper.ReferenceID(this, x => x.Empresa);
            destino.NroPedidoExterno = this.NroPedidoExterno;
			destino.IDImpuestoIVA = IDsHelper.ReferenceNulleableID(this, x => x.ImpuestoIVA);
			destino.IDMoneda = IDsHelper.ReferenceNulleableID(this, x => x.Moneda);
			destino.IDPOS = IDsHelper.ReferenceNulleableID(this, x => x.POS);
			destino.IDProveedor = IDsHelper.ReferenceNulleableID(this, x => x.Proveedor);
			destino.IDProximaHoja = IDsHelper.ReferenceNulleableID(this, x => x.ProximaHoja);
			destino.IDSucursal = IDsHelper.ReferenceID(this, x => x.Sucursal);
			destino.IDSucursalDestino = IDsHelper.ReferenceNulleableID(this, x => x.SucursalDestino);
            destino.IDDepositoDestino = IDsHelper.ReferenceNulleableID(this, x => x.DepositoDestino);
            destino.IDDepositoOrigen = IDsHelper.ReferenceNulleableID(this, x => x.DepositoOrigen);
            destino.IDSucursalOrigen = IDsHelper.ReferenceID(this, x => x.SucursalOrigen);
			destino.IDTipoDocumento = IDsHelper.ReferenceID(this, x => x.TipoDocumento);
			destino.IDVendedorMayorista = IDsHelper.ReferenceNulleableID(this, x => x.VendedorMayorista);
			destino.Prioridad = this.Prioridad;
			destino.MailNotificaciones = this.MailNotificaciones;
			destino.NumeroInterno = this.NumeroInterno;
			destino.SerieInterna = this.SerieInterna;
			destino.UltimaReimpresion = this.UltimaReimpresion;
            destino.IDTemporada = this.IDTemporada;

			var creados = new List<PedidoSKU>();

            foreach(var linea in this.SKUs)
            {
                PedidoSKU encontrado = null;

                // Unsaved lines have no ID to match on, so each one gets a fresh PedidoSKU in
                // destino.
                if (linea.IsNewEntity())
                {
                    encontrado = new PedidoSKU() ;
                    destino.SKUs.Add(encontrado);
                    creados.Add(encontrado);
                }
                else
                {
                    // Saved lines are matched by ID first and then by IDSKUEmpresa.
                    // SingleOrDefault throws if destino holds two lines with the same key.
                    encontrado = destino.SKUs.SingleOrDefault(x => x.ID == linea.ID);

                    if (encontrado == null)
                        encontrado = destino.SKUs.SingleOrDefault(x => x.IDSKUEmpresa == linea.IDSKUEmpresa);
                }

                // A saved line with no match in destino is also added as a new line and reported
                // as created.
                if (encontrado == null)
                {
                    encontrado = new PedidoSKU();
                    destino.SKUs.Add(encontrado);
                    creados.Add(encontrado);
                }

                linea.CopyTo(encontrado);
            }

			// Saved lines in destino whose ID no longer appears among this order's lines are
			// deleted. Lines with ID 0 are kept.
			var borrados = destino.SKUs.Where(x => x.ID != 0 && !this.SKUs.Select(y => y.ID).Contains(x.ID)).ToList();

			borrados.ForEach(x => destino.SKUs.RemoveWithDelete(x));

            // The third item of the tuple is always null here.
            return new Tuple<List<PedidoSKU>, List<PedidoSKU>, Direccion>(creados, borrados, null);
        }

        public byte[] LogoSucursal { get; set;}
        public string ClienteSucursal {
            get
            {
                if (Direccion == null)
                    return null;
                // Yields the branch name of the first DatosEmpresasDirecciones entry. It is null
                // when there is no address or no entries.
                if (!Direccion.DatosEmpresasDirecciones.Any())
                    return null;
                return Direccion.DatosEmpresasDirecciones.FirstOrDefault().NombreSucursal;
            }
        }

        /// <summary>
        /// Totals are computed on each line only; nothing is summed at order level here.
        /// </summary>
        public void CalularTotales()
        {
            foreach (var linea in SKUs)
            {
                linea.CalularTotales();
            }
        }

        #endregion
    }
}

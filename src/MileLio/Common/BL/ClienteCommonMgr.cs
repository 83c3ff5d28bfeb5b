using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Diagnostics;
using System.Linq;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    public class ClienteCommonMgr : BLManager
    {
        [DebuggerStepThrough]
        public ClienteCommonMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal) : base(context, callerUser, empresa, sucursal)
        {
        }

        /// <summary>
        /// Searches wholesale customers. Each filter is applied only when its argument is
        /// non-blank, and the filters combine with AND.
        /// </summary>
        public List<ClienteMayoristaSelectionData> GetClientesMayoristasByFilters(string codigo, string nombreORazonSocial, string telefono, string rut, bool compareRUTLike = true, bool incluirInactivos = false, bool filtrarPorEmpresa = false)
        {
            IQueryable<ClienteMayorista> queryable;
            // The name search and the Borrado filter only apply to active customers. When inactive
            // ones are included, the whole client set is used and nombreORazonSocial is ignored.
            if (!incluirInactivos)
            {
                queryable = Context.EmptyClienteMayoristaSet.PropertiesWithORStartsWithUsingLikeIgnoreCase(nombreORazonSocial, new string[]
                {
                    "Nombre",
                    "EmpresaCliente"
                }).Where((ClienteMayorista c) => c.Borrado == false);
            }
            else
            {
                queryable = (from c in ((ObjectContext)this.Context).CreateObjectSet<Cliente>("ClienteSet").OfType<ClienteMayorista>()
                             select c);
            }
            // The company filter only applies when it is requested and a company is set for the
            // manager.
            if (filtrarPorEmpresa && this.Empresa != null)
            {
                queryable = (from x in queryable
                             where x.IDEmpresa == this.Empresa.ID
                             select x);
            }
            if (!StringUtils.IsNullOrWhiteSpace(codigo))
            {
                queryable = (from x in queryable
                             where x.Codigo == codigo
                             select x);
            }
            if (!StringUtils.IsNullOrWhiteSpace(rut))
            {
                // With compareRUTLike the tax number is matched as a case-insensitive prefix;
                // otherwise it must equal the value exactly, ignoring case.
                if (compareRUTLike)
                {
                    queryable = (from x in queryable
                                 where x.NumeroRegistroImpositivo.ToUpper().StartsWith(rut.ToUpper())
                                 select x);
                }
                else
                {
                    queryable = (from x in queryable
                                 where x.NumeroRegistroImpositivo.ToUpper() == rut.ToUpper()
                                 select x);
                }
            }
            if (!StringUtils.IsNullOrWhiteSpace(telefono))
            {
                queryable = (from x in queryable
                             where x.Telefono1 == telefono || x.Telefono2 == telefono
                             select x);
            }
            return (from c in queryable
                    select new ClienteMayoristaSelectionData
                    {
                        ID = c.IDCliente,
                        Codigo = c.Codigo,
                        Nombre = c.Nombre,
                        Telefono1 = c.Telefono1,
                        Telefono2 = c.Telefono2,
                        NumeroRegistroImpositivo = c.NumeroRegistroImpositivo,
                        NumeroClienteContabilidad = c.NroClienteContabilidad,
                        Borrado = c.Borrado,
                        Email = c.Email,
                        RazonSocial = c.EmpresaCliente,
                        ClasificacionClienteRetail = c.CategoriaCliente.Nombre,
                        DatosEnvio = c.DatosEnvio,
                        FechaCreacion = c.FechaCreacion,
                        CondicionesFacturacion = c.CondicionesFacturacion,
                        TerminoPagoDefault = ((c.TerminoPagoDefault == null) ? null : c.TerminoPagoDefault.Nombre),
                        Direccion = (from d in c.DatosEmpresa.Direcciones
                                     select new DireccionSelectionData
                                     {
                                         Apartamento = d.Direccion.Apartamento,
                                         Calle = d.Direccion.Calle,
                                         Ciudad = d.Direccion.Ciudad,
                                         CodigoPostal = d.Direccion.CodigoPostal,
                                         ID = d.Direccion.IDDireccion,
                                         Localidad = d.Direccion.Localidad,
                                         Numero = d.Direccion.Numero,
                                         Pais = d.Direccion.Pais,
                                         Estado = d.Direccion.Estado
                                     }).FirstOrDefault<DireccionSelectionData>()
                    }).ToList<ClienteMayoristaSelectionData>();
        }

        /// <summary>
        /// Searches retail end customers. Each filter is applied only when its argument is
        /// non-blank or non-empty, and the filters combine with AND.
        /// </summary>
        public List<ClienteFinalRetailSelectionData> GetClientesRetailByFilters(string nombreApellido, string documentoIdentidad, string telefono, string rut, string razonSocial, bool incluirInactivos, bool compareRUTLike = true, long? tarjetaFidelizacion = null, List<long> idsClientes = null, bool filtrarPorEmpresa = false)
        {
            IQueryable<ClienteFinalRetail> queryable;
            // As with wholesale customers, nombreApellido is ignored when inactive customers are
            // included.
            if (!incluirInactivos)
            {
                queryable = Context.EmptyClienteFinalRetailSet.PropertiesWithORStartsWithUsingLikeIgnoreCase(nombreApellido, new string[]
                {
                    "Nombre",
                    "Apellido"
                }).Where((ClienteFinalRetail c) => c.Borrado == false);
            }
            else
            {
                queryable = (from c in ((ObjectContext)this.Context).CreateObjectSet<Cliente>("ClienteSet").OfType<ClienteFinalRetail>()
                             select c);
            }
            if (filtrarPorEmpresa && this.Empresa != null)
            {
                queryable = (from x in queryable
                             where x.IDEmpresa == this.Empresa.ID
                             select x);
            }
            // A null or empty id list adds no restriction, so it never empties the result.
            if (idsClientes != null && idsClientes.Any<long>())
            {
                queryable = (from x in queryable
                             where idsClientes.Contains(x.IDCliente)
                             select x);
            }
            if (!StringUtils.IsNullOrWhiteSpace(documentoIdentidad))
            {
                // Dashes are stripped first; a value made only of dashes becomes empty and skips
                // the filter by document.
                documentoIdentidad = documentoIdentidad.Replace("-", "");
                if (!StringUtils.IsNullOrWhiteSpace(documentoIdentidad))
                {
                    // Rebuilds the number with a dash before its last character, so "12345678"
                    // also matches "1234567-8". The number is stored either with or without the
                    // dash, and both forms are compared.
                    string docIdConGuion = documentoIdentidad.Substring(0, documentoIdentidad.Length - 1) + "-" + documentoIdentidad.Substring(documentoIdentidad.Length - 1);
                    queryable = (from x in queryable
                                 where x.DocumentoIdentidad == documentoIdentidad || x.DocumentoIdentidad == docIdConGuion
                                 select x);
                }
            }
            if (tarjetaFidelizacion != null)
            {
                long? num = tarjetaFidelizacion;
                long num2 = 0L;
                // A loyalty card number of 0 is treated as "no filter", just like null.
                if (!(num.GetValueOrDefault() == num2 & num != null))
                {
                    queryable = (from x in queryable
                                 where x.Fidelizaciones.Any((FidelizacionCliente y) => y.Numero == tarjetaFidelizacion)
                                 select x);
                }
            }
            if (!StringUtils.IsNullOrWhiteSpace(rut))
            {
                if (compareRUTLike)
                {
                    queryable = (from x in queryable
                                 where x.NumeroRegistroImpositivo.ToUpper().StartsWith(rut.ToUpper())
                                 select x);
                }
                else
                {
                    queryable = (from x in queryable
                                 where x.NumeroRegistroImpositivo.ToUpper() == rut.ToUpper()
                                 select x);
                }
            }
            if (!StringUtils.IsNullOrWhiteSpace(razonSocial))
            {
                queryable = (from x in queryable
                             where x.EmpresaCliente.Contains(razonSocial)
                             select x);
            }
            if (!StringUtils.IsNullOrWhiteSpace(telefono))
            {
                // Phone numbers are compared both as typed and with all whitespace removed, across
                // the phone, mobile and fax fields.
                string telefonoSinEspacios = StringUtils.RemoveAllWhiteSpace(telefono);
                queryable = (from x in queryable
                             where x.Telefono1 == telefono || x.Telefono2 == telefono || x.Celular == telefono || x.Fax == telefono || x.Telefono1 == telefonoSinEspacios || x.Telefono2 == telefonoSinEspacios || x.Celular == telefonoSinEspacios || x.Fax == telefonoSinEspacios
                             select x);
            }
            return (from c in queryable
                    select new ClienteFinalRetailSelectionData
                    {
                        ID = c.IDCliente,
                        Nombre = c.Nombre,
                        Apellido = c.Apellido,
                        ClasificacionClienteRetail = ((c.CategoriaCliente != null && c.CategoriaCliente.Habilitado) ? c.CategoriaCliente.Nombre : null),
                        DocumentoIdentidad = c.DocumentoIdentidad,
                        TipoDocumentoIdentidad = ((c.TipoDocIdentidad == null) ? null : c.TipoDocIdentidad.Nombre),
                        IDTipoDocumentoIdentidad = c.IDTipoDocIdentidad,
                        EmpresaCliente = c.EmpresaCliente,
                        NumeroRegistroImpositivo = c.NumeroRegistroImpositivo,
                        Telefono1 = c.Telefono1,
                        Telefono2 = c.Telefono2,
                        Borrado = c.Borrado,
                        Email = c.Email,
                        Celular = c.Celular,
                        FechaNacimiento = c.FechaNacimiento,
                        Sexo = (Sexo)c.tSexo,
                        SucursalCreacion = ((c.SucursalCreacion == null) ? "" : c.SucursalCreacion.Nombre),
                        FechaCreacion = c.FechaCreacion,
                        Notas = c.Notas,
                        EstadoAvisos = (ClienteEstadoAvisos)c.tEstadoAvisos
                    }).ToList<ClienteFinalRetailSelectionData>();
        }
        /// <summary>
        /// Returns all loyalty cards of a retail customer. Throws when the id is null.
        /// </summary>
        public List<FidelizacionCliente> GetFidelizacionesCliente(EntityID<Cliente> idCliente)
        {
            if (idCliente == null)
            {
                throw new ArgumentNullException("idCliente");
            }
            return (from f in Context.FidelizacionClienteSet
                    where f.ClienteRetail.IDCliente == idCliente.ID
                    select f).ToList<FidelizacionCliente>();
        }

        /// <summary>
        /// Returns the branch-specific discount of an enabled category, falling back to the
        /// category's own discount. A null or disabled category yields 0.
        /// </summary>
        public double GetDescuentoCategoriaCliente(CategoriaClienteRetail categoriaCliente, EntityID<Sucursal> sucursalID = null)
        {
            if (categoriaCliente == null)
            {
                return 0.0;
            }
            if (!categoriaCliente.Habilitado)
            {
                return 0.0;
            }
            // Without an explicit branch, the manager's branch is used; having neither one throws.
            if (this.Sucursal == null && sucursalID == null)
            {
                throw new ArgumentNullException("sucursalID");
            }
            if (sucursalID == null)
            {
                sucursalID = this.Sucursal.GetEntityID();
            }
            // The loaded Sucursales collection is checked first, and the database is queried only
            // when no matching row is found there.
            CategoriaClienteRetailSucursal cc = categoriaCliente.Sucursales.Where((CategoriaClienteRetailSucursal x) => x.IDSucursal == sucursalID.ID).FirstOrDefault<CategoriaClienteRetailSucursal>();
            if (cc == null)
            {
                cc = (from x in this.Context.CategoriaClienteRetailSucursalSet
                      where x.IDCategoriaClienteRetail == categoriaCliente.ID && x.IDSucursal == sucursalID.ID
                      select x).FirstOrDefault<CategoriaClienteRetailSucursal>();
            }
            if (cc != null)
            {
                return cc.Descuento;
            }
            return categoriaCliente.Descuento;
        }

        /// <summary>
        /// Returns the branch-specific price list of an enabled category, falling back to the
        /// category's own list. A null or disabled category yields null.
        /// </summary>
        public ListaPrecio GetListaPreciosCategoriaCliente(CategoriaClienteRetail categoriaCliente, EntityID<Sucursal> sucursalID = null)
        {
            if (categoriaCliente == null)
            {
                return null;
            }
            if (!categoriaCliente.Habilitado)
            {
                return null;
            }
            if (this.Sucursal == null && sucursalID == null)
            {
                throw new ArgumentNullException("sucursalID");
            }
            if (sucursalID == null)
            {
                sucursalID = this.Sucursal.GetEntityID();
            }
            CategoriaClienteRetailSucursal cc = categoriaCliente.Sucursales.Where((CategoriaClienteRetailSucursal x) => x.IDSucursal == sucursalID.ID).FirstOrDefault<CategoriaClienteRetailSucursal>();
            if (cc == null)
            {
                cc = (from x in this.Context.CategoriaClienteRetailSucursalSet
                      where x.IDCategoriaClienteRetail == categoriaCliente.ID && x.IDSucursal == sucursalID.ID
                      select x).FirstOrDefault<CategoriaClienteRetailSucursal>();
            }
            if (cc != null)
            {
                // A branch row takes precedence even when its price list is null.
                return cc.ListaPrecio;
            }
            // The navigation property is loaded only when the key is set but the entity is not yet
            // loaded.
            if (categoriaCliente.IDListaPrecio != null && categoriaCliente.ListaPrecio == null)
            {
                this.Context.LoadPropertiesIfNull(categoriaCliente, new System.Linq.Expressions.Expression<Func<CategoriaClienteRetail, object>>[]
                {
                    (CategoriaClienteRetail x) => x.ListaPrecio
                });
            }
            return categoriaCliente.ListaPrecio;
        }

        internal List<CuentaCliente> GetSistemasExternosCliente(EntityID<ClienteFinalRetail> cliente)
        {
            return (from x in this.Context.CuentaClienteSet.Include((CuentaCliente x) => x.SistemaExterno.Imagen)
                    where x.IDCliente == cliente.ID
                    select x).ToList<CuentaCliente>();
        }

        /// <summary>
        /// Builds purchase statistics from every invoice line and invoice of the customer; an empty
        /// history leaves all totals at their defaults.
        /// </summary>
        internal EstadisticaCliente GetEstadisticaCliente(ClienteFinalRetail cliente)
        {
            // Line quantities are grouped by sign: a sale with a positive quantity or a return
            // with a negative one maps to 1, anything else to -1. Example: a return line of -2 on
            // a return document gives (-1)*(-1) = 1 and is counted with sales.
            EstadisticaCliente estadistica = new EstadisticaCliente();
            (from f in this.Context.FacturaLineaSet
             where f.Factura.IDCliente == cliente.ID
             group f by new { Valor = (f.Factura.TipoDocumento.EsDevolucion ? -1 : 1) * ((f.Cantidad > 0.0) ? 1 : -1) } into g
             select new { EsDevolucion = g.Key, Cant = g.Sum((FacturaLinea x) => x.Cantidad) }).ToList().ForEach(g =>
             {
                 // Each group total is truncated toward zero and made positive, so 3.7 units
                 // become 3 and -2.4 units become 2.
                 if (g.EsDevolucion.Valor == 1)
                 {
                     estadistica.TotalArtVentas = Math.Abs((long)Math.Truncate(g.Cant));
                     return;
                 }
                 estadistica.TotalArtDevoluciones = Math.Abs((long)Math.Truncate(g.Cant));
             });
            (from f in this.Context.FacturaSet
             where f.IDCliente == cliente.ID
             group f by f.TipoDocumento.EsDevolucion into g
             select new { EsDevolucion = g.Key, TotalFinalIVAIncl = g.Sum((Factura x) => x.TotalFinalIVAIncl), CantFact = g.Count() }).ToList().ForEach(g =>
             {
                 // Return documents subtract their VAT-inclusive total from the net amount.
                 // Example: 1000 in sales and 150 in returns give 850, while the invoice count
                 // still adds both groups.
                 estadistica.TotalImporteNeto += (decimal)(g.EsDevolucion ? -1 : 1) * g.TotalFinalIVAIncl;
                 estadistica.TotalFacutras += g.CantFact;
             });
            return estadistica;
        }

        /// <summary>
        /// Deletes a wholesale customer only when no invoice, delivery note, order, merchandise
        /// loan, reservation or voucher references it. The first reference found throws a business
        /// error with its own message.
        /// </summary>
        internal void DeleteClienteMayorista(EntityID<Cliente> entityID)
        {
            if (entityID == null)
            {
                throw new ArgumentNullException("entityID");
            }
            ClienteMayorista entity = (from x in Context.ClienteMayoristaSet
                                       where x.IDCliente == entityID.ID
                                       select x).FirstOrDefault<ClienteMayorista>();
            if (entity == null)
            {
                throw new EntityNotFoundException(typeof(ClienteMayorista), entityID.ID);
            }
            if (Context.EmptyFacturaSet.Where((Factura x) => x.IDCliente == entityID.ID).Any<Factura>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_Facturas, ExceptionType.ERROR);
            }
            if (Context.EmptyRemitoSet.Where((Remito x) => x.IDCliente == entityID.ID).Any<Remito>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_Remitos, ExceptionType.ERROR);
            }
            if (Context.EmptyPedidoSet.Where((Pedido x) => x.IDCliente == entityID.ID).Any<Pedido>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_Pedidos, ExceptionType.ERROR);
            }
            if (Context.EmptyPrestamoMercaderiaSet.Where((PrestamoMercaderia x) => x.IDCliente == entityID.ID).Any<PrestamoMercaderia>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_PrestamosMercaderia, ExceptionType.ERROR);
            }
            if (Context.EmptyReservaMercaderiaSet.Where((ReservaMercaderia x) => x.IDCliente == entityID.ID).Any<ReservaMercaderia>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_ReservasMercaderia, ExceptionType.ERROR);
            }
            if (Context.EmptyValeSet.Where((Vale x) => x.IDCliente == entityID.ID).Any<Vale>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_Vales, ExceptionType.ERROR);
            }
            // The delete is only marked in the context; it is persisted when the caller saves
            // changes.
            Context.DeleteObject(entity);
        }

        /// <summary>
        /// Same reference checks as the wholesale delete, but it also looks the id up among retail
        /// customers when no wholesale one matches.
        /// </summary>
        internal void DeleteCliente(EntityID<Cliente> entityID)
        {
            if (entityID == null)
            {
                throw new ArgumentNullException("entityID");
            }
            Cliente entity = (from x in Context.ClienteMayoristaSet
                              where x.IDCliente == entityID.ID
                              select x).FirstOrDefault<ClienteMayorista>();
            if (entity == null)
            {
                entity = (from x in Context.ClienteRetailSet
                          where x.IDCliente == entityID.ID
                          select x).FirstOrDefault<ClienteRetail>();
            }
            if (entity == null)
            {
                throw new EntityNotFoundException(typeof(Cliente), entityID.ID);
            }
            if (Context.EmptyFacturaSet.Where((Factura x) => x.IDCliente == entityID.ID).Any<Factura>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_Facturas, ExceptionType.ERROR);
            }
            if (Context.EmptyRemitoSet.Where((Remito x) => x.IDCliente == entityID.ID).Any<Remito>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_Remitos, ExceptionType.ERROR);
            }
            if (Context.EmptyPedidoSet.Where((Pedido x) => x.IDCliente == entityID.ID).Any<Pedido>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_Pedidos, ExceptionType.ERROR);
            }
            if (Context.EmptyPrestamoMercaderiaSet.Where((PrestamoMercaderia x) => x.IDCliente == entityID.ID).Any<PrestamoMercaderia>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_PrestamosMercaderia, ExceptionType.ERROR);
            }
            if (Context.EmptyReservaMercaderiaSet.Where((ReservaMercaderia x) => x.IDCliente == entityID.ID).Any<ReservaMercaderia>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_ReservasMercaderia, ExceptionType.ERROR);
            }
            if (Context.EmptyValeSet.Where((Vale x) => x.IDCliente == entityID.ID).Any<Vale>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_Vales, ExceptionType.ERROR);
            }
            Context.DeleteObject(entity);
        }

        /// <summary>
        /// Deletes an employee after the same reference checks as for customers.
        /// </summary>
        internal void DeleteEmpleado(EntityID<Cliente> entityID)
        {
            if (entityID == null)
            {
                throw new ArgumentNullException("entityID");
            }
            Empleado entity = (from x in Context.EmpleadoSet
                               where x.IDCliente == entityID.ID
                               select x).FirstOrDefault<Empleado>();
            if (entity == null)
            {
                throw new EntityNotFoundException(typeof(Empleado), entityID.ID);
            }
            if (Context.EmptyFacturaSet.Where((Factura x) => x.IDCliente == entityID.ID).Any<Factura>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_Facturas, ExceptionType.ERROR);
            }
            if (Context.EmptyRemitoSet.Where((Remito x) => x.IDCliente == entityID.ID).Any<Remito>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_Remitos, ExceptionType.ERROR);
            }
            if (Context.EmptyPedidoSet.Where((Pedido x) => x.IDCliente == entityID.ID).Any<Pedido>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_Pedidos, ExceptionType.ERROR);
            }
            if (Context.EmptyPrestamoMercaderiaSet.Where((PrestamoMercaderia x) => x.IDCliente == entityID.ID).Any<PrestamoMercaderia>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_PrestamosMercaderia, ExceptionType.ERROR);
            }
            if (Context.EmptyReservaMercaderiaSet.Where((ReservaMercaderia x) => x.IDCliente == entityID.ID).Any<ReservaMercaderia>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_ReservasMercaderia, ExceptionType.ERROR);
            }
            if (Context.EmptyValeSet.Where((Vale x) => x.IDCliente == entityID.ID).Any<Vale>())
            {
                throw new BusinessException(ExceptionsMsgs.ClienteCommonMgr_DeleteCliente_Vales, ExceptionType.ERROR);
            }
            // The employee's user is deleted along with the employee.
            Context.DeleteObject(entity.User);
            Context.DeleteObject(entity);
        }

        /// <summary>
        /// Returns the customers for the given ids. With addresses requested, it runs one query for
        /// retail and one for wholesale, so each result is ordered by type.
        /// </summary>
        internal List<Cliente> GetAllClientesBase(List<long> idsClientes, bool incluirDirecciones = false)
        {
            List<Cliente> res = new List<Cliente>();
            if (incluirDirecciones)
            {
                res.AddRange((from x in this.Context._EmptyClienteRetail.Include((ClienteRetail x) => x.Direcciones)
                              where idsClientes.Contains(x.IDCliente)
                              select x).ToList<ClienteRetail>());
                res.AddRange((from x in this.Context._EmptyClienteMayorista.Include("DatosEmpresa.Direcciones.Direccion")
                              where idsClientes.Contains(x.IDCliente)
                              select x).ToList<ClienteMayorista>());
            }
            else
            {
                res.AddRange((from x in this.Context._EmptyClienteSet
                              where idsClientes.Contains(x.IDCliente)
                              select x).ToList<Cliente>());
            }
            return res;
        }


        /// <summary>
        /// Loads open follow-up issues through a stored procedure, then fills in each seller's user
        /// name with a single lookup.
        /// </summary>
        public List<AsuntoClienteSelectionData> CRMGetAsuntosClientes(DateTime filterFecha, EntityID<Empleado> idVendedor)
        {
            List<AsuntoClienteSelectionData> res = this.Context.CRM_GET_ASUNTOS_ABIERTOS(new DateTime?(filterFecha), idVendedor.GetIDOrNull()).Select(x => new AsuntoClienteSelectionData()
            {
                IDCliente = x.ID_Cliente,
                ClienteRUT = x.numero_registro_impositivo,
                ClienteNombre = x.Nombre,
                ClienteApellido = x.Apellido,
                ClienteEmpresa = x.Cliente_Empresa,
                Telefono1 = x.Telefono1,
                Telefono2 = x.Telefono2,
                FrecuenciaLlamados = x.LLamarCadaXDias,
                FechaEvento = x.Fecha_Evento,
                ClienteCondicionesFacturacion = x.Condiciones_Facturacion,
                TipoEvento = x.Tipo_Evento,
                FechaUltimaFactura = x.Ultima_Factura_Fecha,
                TotalUltimaFactura = x.Ultima_Factura_Total,
                IDUltimaFactura = x.Ultima_Factura_ID_DOCUMENTO,
                IDVendedor = x.ID_Vendedor,
                UltimoEventoDescripcion = x.Ultimo_Evento_Descripcion,
                Observaciones = x.Notas,
                UltimaAccion = x.Ultimo_Evento_Comentarios,
                FechaUltimFechaUltimoEvento = x.Ultimo_Evento_Vigencia,
                IDAsuntoCliente = x.Ultimo_Evento_ID_Asunto_Cliente
            }).ToList<AsuntoClienteSelectionData>();
            List<long?> idsUsuarios = (from x in res
                                       where x.IDVendedor != null
                                       select x.IDVendedor).Distinct<long?>().ToList<long?>();
            Dictionary<long, string> usuarios = (from x in this.Context.UsuarioSet // with its Empleado, read below
                                                 where idsUsuarios.Contains((long?)x.Empleado.IDCliente)
                                                 select x).ToDictionary((Usuario x) => x.Empleado.IDCliente, (Usuario x) => x.NombreUsuario);
            foreach (AsuntoClienteSelectionData item in from x in res
                                                        where x.IDVendedor != null
                                                        select x)
            {
                // Sellers without a matching user are left with a null name.
                item.Vendedor = ((IDictionary<long, string>)usuarios).GetValue(item.IDVendedor.Value, (string)null);
            }
            return res;
        }

        /// <summary>
        /// Sets the current branch on the issue when it has none (0) before the changes are
        /// applied.
        /// </summary>
        public void CRMSaveAsuntosCliente(AsuntoCliente asuntoCliente)
        {
            if (asuntoCliente.IDSucursal == 0L)
            {
                asuntoCliente.IDSucursal = Sucursal.ID;
            }
            this.Context.ApplyChanges<AsuntoCliente>(asuntoCliente);
        }

        /// <summary>
        /// Closes an existing issue with an event when an id is given. Otherwise it records a new
        /// "Descartar Recordatorio" issue of the recurring-call type.
        /// </summary>
        public void CRMDescartarAsunto(long? iDAsuntoCliente, long iDCliente, string respuesta, string comentarios)
        {
            if (iDAsuntoCliente != null)
            {
                AsuntoCliente ac = (from x in this.Context.EmptyAsuntoClienteSet
                                    where x.IDAsuntoCliente == iDAsuntoCliente.Value
                                    select x).FirstOrDefault<AsuntoCliente>();
                if (ac == null)
                {
                    throw new EntityNotFoundException(typeof(AsuntoCliente), iDAsuntoCliente.Value);
                }
                ac.EstadoAsuntoCliente = EstadoAsuntoCliente.Cerrado;
                // A newline is added after non-blank comments so that later entries start on their
                // own line.
                if (!StringUtils.IsNullOrWhiteSpace(comentarios)) { comentarios += Environment.NewLine; }
                // Comments are appended to the existing text as "respuesta| comentarios",
                // not replaced.
                ac.Comentarios += respuesta + "| " + comentarios;
                ac.AsuntosClienteEventos.Add(new AsuntoClienteEvento
                {
                    CerrarAsunto = true,
                    Fecha = new DateTime?(DateTime.Now),
                    EstadoAsuntoCliente = EstadoAsuntoCliente.Cerrado,
                    IDUsuario = this.CallerUser.ID,
                    Respuesta = respuesta,
                    FechaCreacion = DateTime.Now
                });
                this.Context.ApplyChanges<AsuntoCliente>(ac);
                return;
            }
            // The issue type is looked up by its exact name; when it is missing, the operation
            // fails with a fatal error.
            TipoAsuntoCliente tipo = this.Context.EmptyTipoAsuntoClienteSet.Where((TipoAsuntoCliente x) => x.Nombre == "Llamado Recurrente").FirstOrDefault<TipoAsuntoCliente>();
            if (tipo == null)
            {
                throw new BusinessException("No se encontró el Tipo de Asunto \"Llamado Recurrente\". Debe dar de alta el tipo de asunto. Comuníquese con soporte", ExceptionType.ERROR);
            }
            AsuntoCliente asuntoCliente = new AsuntoCliente();
            asuntoCliente.IDTipoAsuntoCliente = tipo.ID;
            asuntoCliente.IDCliente = iDCliente;
            asuntoCliente.Comentarios = comentarios;
            asuntoCliente.Descripcion = "Descartar Recordatorio";
            asuntoCliente.Vigencia = new DateTime?(DateTime.Now);
            asuntoCliente.IDSucursal = Sucursal.ID;
            this.Context.ApplyChanges<AsuntoCliente>(asuntoCliente);
        }

        public void CRMLlamadosVolverALlamar(EntityID<Cliente> idCliente, DateTime? fecha, string comentarios)
        {
            TipoAsuntoCliente tipoAsunto = (from x in Context.EmptyTipoAsuntoClienteSet
                                            where x.Nombre == "Llamar"
                                            select x).FirstOrDefault<TipoAsuntoCliente>();
            // When no "Llamar" type exists, it falls back to any issue type; it only throws when
            // there are no types at all.
            if (tipoAsunto == null) { tipoAsunto = Context.EmptyTipoAsuntoClienteSet.FirstOrDefault<TipoAsuntoCliente>(); }
            if (tipoAsunto == null)
            {
                throw new BusinessException("No se encontró el Tipo de Asunto \"Llamar\". Debe dar de alta el tipo de asunto. Comuníquese con soporte", ExceptionType.ERROR);
            }
            AsuntoCliente a = new AsuntoCliente()
            {
                IDCliente = idCliente.ID,
                Vigencia = fecha,
                Descripcion = "Volver a Llamar",
                Comentarios = comentarios,
                IDTipoAsuntoCliente = tipoAsunto.ID,
                IDSucursal = Sucursal.ID
            };
            Context.ApplyChanges(a);
        }

        /// <summary>
        /// A null id is passed to the stored procedure as null, and so are null dates.
        /// </summary>
        internal List<GET_RESUMEN_VENTAS_CLIENTE_Result> GetResumenVentasCliente(EntityID<Cliente> idCliente, DateTime? desde, DateTime? hasta)
        {
            long? cliente = idCliente.GetIDOrNull();
            return Context.GET_RESUMEN_VENTAS_CLIENTE(cliente, desde, hasta).ToList();
        }

        internal List<GET_SALDOS_CLIENTE_Result> GetSaldosCliente(EntityID<Cliente> idCliente, DateTime? fechaSaldos)
        {
            return Context.GET_SALDOS_CLIENTE(idCliente.GetIDOrNull(), fechaSaldos).ToList();
        }
    }
}

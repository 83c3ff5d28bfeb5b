/*
 * Manages branches and their deposits through the shared entity context. SaveSucursal and
 * SaveDeposito require the caller to have started a transaction. Each saves in two passes: it
 * first detaches deposit or default-location references, then reattaches and saves them again.
 * Deletion first checks for dependent documents, orders and delivery notes, while recovery only
 * clears the soft-delete flag. The static helpers build aisle, shelving, shelf and location trees
 * in memory without saving. GetAllLimitesStockSucursal merges stored transfer limits with unsaved
 * 100% defaults.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Data.Entity;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Commons.Properties;

namespace MileLio.Server.BL
{
    /// <summary>
    /// Every query and save goes through the inherited Context, and company filtering uses the
    /// inherited Empresa.
    /// </summary>
    internal class SucursalMgr : ServerBLManager
    {
        [System.Diagnostics.DebuggerStepThrough]
        internal SucursalMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
        }

        internal void SaveSucursal(Sucursal e)
        {
            if (e.ListasPrecios.Any())
            {
                // Each price list's Ordenbusqueda is compared with the list count: for three
                // lists, orders 1,2,3 give max 3 and pass, while 1,2,4 give max 4 and are
                // rejected.
                if (e.ListasPrecios.Count != e.ListasPrecios.Max(x => x.Ordenbusqueda))
                {
                    throw new BusinessException(ExceptionsMsgs.SaveSucursal_ErrorOrdenListasPrecios, ExceptionType.ERROR);
                }

                // The count check alone accepts repeats, such as 1,3,3 (max 3 equals count 3), so
                // duplicate orders are rejected here with the same message.
                if (e.ListasPrecios.GroupBy(x => x.Ordenbusqueda).Any(x => x.Count() > 1))
                {
                    throw new BusinessException(ExceptionsMsgs.SaveSucursal_ErrorOrdenListasPrecios, ExceptionType.ERROR);
                }
            }

            //Validaciones de POS
            if (e.POSs.Where(x => x.CajaAcumula.CajaADondeRemesa != null && x.IDCajaAcumula == x.CajaAcumula.IDCajaRemesa).Any())
            {
                // Rejects any POS whose accumulating cash box remits to itself. Every POS must
                // have CajaAcumula loaded, because the condition dereferences it.
                throw new BusinessException(ExceptionsMsgs.SaveSucursal_ErrorCajaAcumulaIgualCajaRemesa, ExceptionType.ERROR);
            }

            // This check runs after the business validations, so invalid data still fails with
            // BusinessException when no transaction is open. Both save passes below are meant to
            // run inside that transaction.
            if (!Context.IsTransactionStarted())
            {
                throw new ErrorDeProgramacionException("Se debió iniciar una transacción antes de llamar a SaveSucursal");
            }

            // The company navigation is swapped for its ID so ApplyChanges does not walk the
            // company graph. It is restored only on failure, so after a successful save e.Empresa
            // stays null and only IDEmpresa is set.
            var empresa = e.Empresa;
            if (e.Empresa != null)
            {
                var id = e.Empresa.ID;
                e.Empresa = null;
                e.IDEmpresa = id;
            }

            // Both deposit references and their default locations are detached for the first pass,
            // so the branch row is written before anything points back from those deposits.
            var depositoVenta = e.DepositoVentas;
            var depositoTransferencia = e.DepositoTransferencias;
            DepositoUbicacion ubicacionVenta = null;
            DepositoUbicacion ubicacionTransferencia = null;

            if (depositoVenta != null)
            {
                e.DepositoVentas = null;
                ubicacionVenta = depositoVenta.UbicacionDefault;
                depositoVenta.UbicacionDefault = null;
            }
            if (depositoTransferencia != null)
            {
                e.DepositoTransferencias = null;
                ubicacionTransferencia = depositoTransferencia.UbicacionDefault;
                depositoTransferencia.UbicacionDefault = null;
            }

            // The second pass runs only after the first save succeeded and the finally block has
            // put the references back.
            var ok = false;
            try
            {
                Context.ApplyChanges(e);
                Context.SaveChanges();
                ok = true;
            }
            catch
            {
                e.Empresa = empresa;
                throw;
            }
            finally
            {
                // The references are restored whether the first save succeeded or threw, so the
                // caller's object graph keeps its deposits either way.
                if (depositoVenta != null)
                {
                    e.DepositoVentas = depositoVenta;
                }
                if (ubicacionVenta != null)
                {
                    e.DepositoVentas.UbicacionDefault = ubicacionVenta;
                }
                if (depositoTransferencia != null)
                {
                    e.DepositoTransferencias = depositoTransferencia;
                }
                if (ubicacionTransferencia != null)
                {
                    e.DepositoTransferencias.UbicacionDefault = ubicacionTransferencia;
                }
            }
            if (ok)
            {
                // The second pass saves the reattached deposit references and default locations
                // against the branch row that now exists.
                Context.ApplyChanges(e);
                Context.SaveChanges();
            }
        }

        public void DeleteSucursal(EntityID<Sucursal> sucursalEntityID)
        {
            if (sucursalEntityID == null) throw new ArgumentNullException("sucursalEntityID");
            // The limit and voucher-authorization collections are eagerly loaded so they are
            // present in the context when the branch is deleted.
            Sucursal sucursal = Context.EmptySucursalSet
                .Include(x => x.LimitesStockDestino)
                .Include(x => x.AutorizaVales1)
                .Include(x => x.AutorizaVales2)
                .Where(x => x.IDSucursal == sucursalEntityID.ID)
                .FirstOrDefault();

            Context.DeleteAllPropiedadesSucursal(sucursalEntityID.ID);

            if (sucursal == null)
            {
                throw new EntityNotFoundException(typeof(Sucursal), sucursalEntityID.ID);
            }
            sucursal.StartTracking();
            // Deletion is refused if the branch owns documents, is the destination of an order, or
            // owns the destination deposit of a delivery note. Orders and delivery notes share one
            // message.
            if (Context.EmptyDocumentoSet.Any(x => x.IDSucursal == sucursalEntityID.ID))
            {
                throw new BusinessException(ResourceHelper.GetExceptionMsg("CannotDeleteSucursalWithDocumentos"), ExceptionType.ERROR);
            }
            if (Context.EmptyPedidoSet.Any(x => x.IDSucursalDestino == sucursalEntityID.ID))
            {
                throw new BusinessException(ResourceHelper.GetExceptionMsg("CannotDeleteSucursalWithPedidoRemito"), ExceptionType.ERROR);
            }
            if (Context.EmptyRemitoSet.Any(x => x.DepositoDestino.IDSucursal == sucursalEntityID.ID))
            {
                throw new BusinessException(ResourceHelper.GetExceptionMsg("CannotDeleteSucursalWithPedidoRemito"), ExceptionType.ERROR);
            }
            Context.DeleteObject(sucursal);
            Context.SaveChanges();
        }

        /// <summary>
        /// Undoes a soft delete by clearing Borrado. StartTracking is called before the change so
        /// the modification is recorded for SaveChanges.
        /// </summary>
        public void RecoverSucursal(EntityID<Sucursal> sucursalEntityID)
        {
            if (sucursalEntityID == null) throw new ArgumentNullException("sucursalEntityID");

            var sucursal = Context.CreateObjectSet<Sucursal>().Where(x => x.IDSucursal == sucursalEntityID.ID).FirstOrDefault();
            if (sucursal == null)
            {
                throw new EntityNotFoundException(typeof(Sucursal), sucursalEntityID.ID);
            }
            sucursal.StartTracking();
            sucursal.Borrado = false;
            Context.SaveChanges();
        }

        #region Depositos
        internal void SaveDeposito(Deposito e)
        {
            // An address object with no content is dropped rather than saved as an empty row.
            if (e.Direccion != null && e.Direccion.IsEmpty)
            {
                e.Direccion = null;
            }

            // A branch with neither a sales deposit navigation nor a nonzero ID takes this deposit
            // as its default. For example, IDDepositoVentas null becomes 0 through
            // GetValueOrDefault, so the deposit is assigned. The transfer deposit below follows
            // the same rule, and e.Sucursal must not be null.
            if (e.Sucursal.DepositoVentas == null && e.Sucursal.IDDepositoVentas.GetValueOrDefault() == 0)
            {
                e.Sucursal.DepositoVentas = e;
            }
            if (e.Sucursal.DepositoTransferencias == null && e.Sucursal.IDDepositoTransferencias.GetValueOrDefault() == 0)
            {
                e.Sucursal.DepositoTransferencias = e;
            }

            DepositoUbicacion ubicacionDefault = null;

            // The default location is detached for the first save, the same two-pass pattern
            // SaveSucursal uses for its deposits.
            ubicacionDefault = e.UbicacionDefault;
            e.UbicacionDefault = null;
            if (!Context.IsTransactionStarted())
            {
                throw new ErrorDeProgramacionException("Se debió iniciar una transacción antes de llamar a SaveDeposito");
            }
            Context.ApplyChanges(e);
            Context.SaveChanges();
            // ApplyChanges no resetea los hijos que agregó como ubicaciones, por lo que los StartChanges los marca como Added y se duplican en el próximo SubmitChanges
            // Con esto forzamos a que todos se marquen como unchanged.
            e.AcceptChanges();
            // Second pass: the saved deposit is linked to its default location, then the changes
            // are accepted again so the next save does not see them as added.
            if (ubicacionDefault != null)
            {
                e.UbicacionDefault = ubicacionDefault;
                Context.ApplyChanges(e);
                Context.SaveChanges();
                e.AcceptChanges(); // por las dudas le hago lo mismo de nuevo.
            }
        }

        /// <summary>
        /// -1 stands for no company or no branch filter. For example, a null idSucursal becomes -1,
        /// which matches deposits in every branch of the company. Blank name or code values are
        /// normalized to null before the prefix filters.
        /// </summary>
        internal List<DepositoSelectionData> SearchDepositosByFields(string nombre, string codigo, EntityID<Sucursal> idSucursal)
        {
            //forzamos indexado
            var idEmpresa = Empresa.IdOrMenos1IfNull();
            var isSuc = idSucursal.GetIDOrMenos1IfNull();
            nombre = nombre.IsNullOrWhiteSpace() ? null : nombre;
            codigo = codigo.IsNullOrWhiteSpace() ? null : codigo;
            return Context.EmptyDepositoSet
                .FilterEmpresaAndBorrados(Empresa)
                .PropertyStartsWithUsingLikeIgnoreCase("Nombre", nombre)
                .PropertyStartsWithUsingLikeIgnoreCase("Codigo", codigo)
                .Where(d => (idEmpresa == -1 || d.Sucursal.IDEmpresa == idEmpresa) && (isSuc == -1 || d.IDSucursal == isSuc))
                .Select(d => new DepositoSelectionData { ID = d.IDDeposito, Codigo = d.Codigo, Nombre = d.Nombre, Sucursal = d.Sucursal.Nombre, EsLogico = d.EsLogico, EnvioWeb = d.EnvioWeb })
                .ToList();
        }

        internal Deposito GetDeposito(string codigo, string nombre)
        {
            // An empty code or name means that criterion is not applied, so both empty return the
            // first non-deleted deposit. There is no OrderBy, so the query does not fix which row
            // comes back when several match.
            var emptyCodigo = string.IsNullOrEmpty(codigo);
            var emptyNombre = string.IsNullOrEmpty(nombre);
            return Context.DepositoSet
                .Where(
                    d =>
                        !d.Borrado
                        && (emptyCodigo || d.Codigo == codigo)
                        && (emptyNombre || d.Nombre == nombre)
                ).FirstOrDefault();
        }
        #endregion Depositos

        #region Ubicaciones

        /// <summary>
        /// Orden is set before the name is built because GenerateCodigoBarras reads it. With
        /// deposit code "ABCD", aisle 2, shelving 3 and order 1, the name is "ABC.2.3.1".
        /// </summary>
        internal static DepositoEstante AddEstante(Deposito deposito, DepositoPasillo pasillo, DepositoEstanteria estanteria, int orden)
        {
            var estante = new DepositoEstante();
            estante.Orden = orden;
            estante.Nombre = GenerateCodigoBarras(deposito, pasillo, estanteria, estante);
            estanteria.Estantes.Add(estante);

            return estante;
        }

        /// <summary>
        /// The name is aisle order and shelving order joined by a dot; aisle 2 with shelving 3
        /// gives "2.3".
        /// </summary>
        internal static DepositoEstanteria AddEstanteria(Deposito deposito, DepositoPasillo pasillo, Lado lado, int orden)
        {
            var estanteria = new DepositoEstanteria { Lado = lado };
            estanteria.Orden = orden;
            estanteria.Nombre = string.Format("{0}.{1}", pasillo.Orden, estanteria.Orden);
            pasillo.Estanterias.Add(estanteria);

            return estanteria;
        }

        /// <summary>
        /// estanteriaIdx is passed by ref so numbering continues across sides. Each shelving gets
        /// estantesCount shelves numbered from 1, and each shelf gets one location whose barcode is
        /// the shelf name. That location is added to the shelf, shelving, aisle and deposit
        /// collections.
        /// </summary>
        private static void AddEstanteriasToPasillo(Deposito deposito, DepositoPasillo pasillo, Lado lado, ref int estanteriaIdx, int estanteriaCount, int estantesCount)
        {
            for (var k = 0; k < estanteriaCount; k++)
            {
                var estanteria = SucursalMgr.AddEstanteria(deposito, pasillo, lado, estanteriaIdx++);

                for (var e = 0; e < estantesCount; e++)
                {
                    var estante = SucursalMgr.AddEstante(deposito, pasillo, estanteria, e + 1);
                    var ubicacion = new DepositoUbicacion();
                    ubicacion.CodigoBarras = estante.Nombre;
                    estante.Ubicaciones.Add(ubicacion);
                    estanteria.Ubicaciones.Add(ubicacion);
                    pasillo.Ubicaciones.Add(ubicacion);
                    deposito.Ubicaciones.Add(ubicacion);
                }
            }
        }

        /// <summary>
        /// Only the first three characters of the deposit code are used, and a null Codigo throws
        /// NullReferenceException.
        /// </summary>
        private static string GenerateCodigoBarras(Deposito deposito, DepositoPasillo pasillo, DepositoEstanteria estanteria, DepositoEstante estante)
        {
            var depositoCodigo = deposito.Codigo.Length > 3
                                     ? deposito.Codigo.Substring(0, 3)
                                     : deposito.Codigo;

            return string.Format("{0}.{1}.{2}.{3}", depositoCodigo, pasillo.Orden, estanteria.Orden, estante.Orden);
        }

        /// <summary>
        /// Right-side shelvings are numbered first, then left. For example, 2 right, 1 left and 3
        /// shelves give shelvings 1 and 2 on the right, 3 on the left, and 9 locations. Nothing is
        /// saved here.
        /// </summary>
        internal static void NewPasillo(Deposito deposito, string nombre, int orden, int cantEstanteriasDer, int cantEstanteriasIzq, int cantEstantes)
        {
            var pasillo = new DepositoPasillo { Nombre = nombre, Orden = orden };

            var estanteriaIdx = 1;
            AddEstanteriasToPasillo(deposito, pasillo, Lado.DERECHA, ref estanteriaIdx, cantEstanteriasDer, cantEstantes);
            AddEstanteriasToPasillo(deposito, pasillo, Lado.IZQUIERDA, ref estanteriaIdx, cantEstanteriasIzq, cantEstantes);

            //forzamos update del root
            deposito.Pasillos.Add(pasillo);


        }

        #endregion Ubicaciones




        /// <summary>
        /// Returns stored limits in both directions plus unsaved 100% defaults between this branch
        /// and each active branch of the company, in each direction with no stored limit.
        /// </summary>
        public List<StockSucursalLimite> GetAllLimitesStockSucursal(EntityID<Sucursal> sucursal)
        {
            // Stored limits are loaded in both directions: those leaving the branch and those
            // arriving at it.
            if (sucursal == null) throw new ArgumentNullException("sucursalEntityID");

            List<StockSucursalLimite> resultado = new List<StockSucursalLimite>();

            List<StockSucursalLimite> sucursalesOrigen =
                Context.StockSucursalLimiteSet.Where(x => x.IDSucursalOrigen == sucursal.ID).ToList();

            List<StockSucursalLimite> sucursalesDestino =
                Context.StockSucursalLimiteSet.Where(x => x.IDSucursalDestino == sucursal.ID).ToList();

            resultado.AddRange(sucursalesOrigen);
            resultado.AddRange(sucursalesDestino);

            var idEmpresa = Empresa.IdOrMenos1IfNull();
            // The selected branch is included even if deleted or in another company, so First
            // below finds it. An ID with no matching branch still makes First throw
            // InvalidOperationException.
            List<Sucursal> sucursalesEmpresa = Context.EmptySucursalSet
                .Where(x => x.IDSucursal == sucursal.ID || (!x.Borrado && (idEmpresa == -1 || x.IDEmpresa == idEmpresa)))
                .ToList();

            if (sucursalesEmpresa != null)
            {
                Sucursal sucSelected = sucursalesEmpresa.Where(x => x.ID == sucursal.ID).First();
                //solo se vinculan a sucursales activas en la Empresa
                IEnumerable<Sucursal> sucAsociar = sucursalesEmpresa.Where(s => !sucursalesOrigen.Select(so => so.IDSucursalDestino).Contains(s.IDSucursal));

                //ahora completamos con los habituales 100
                if (sucAsociar != null)
                {
                    // For branches A (selected), B and C with only A→B stored, this adds an
                    // unsaved A→C at 100. The incoming loop below then adds B→A and C→A if no
                    // limits into A are stored.
                    foreach (Sucursal s in sucAsociar)
                    {
                        if (s.ID != sucSelected.ID)
                        {
                            var sucLimite = new StockSucursalLimite();
                            sucLimite.IDSucursalOrigen = sucursal.ID;
                            sucLimite.SucursalOrigen = sucSelected;
                            sucLimite.IDSucursalDestino = s.ID;
                            sucLimite.SucursalDestino = s;
                            sucLimite.LimitePtaje = 100;
                            resultado.Add(sucLimite);
                        }
                    }
                }

                //En caso de ser una sucursal nueva sin limites de ptaje cargados, tambien cargamos los de origen
                IEnumerable<Sucursal> sucAsociarOrigen = sucursalesEmpresa.Where(s => !sucursalesDestino.Select(so => so.IDSucursalOrigen).Contains(s.IDSucursal));
                if (sucAsociarOrigen != null)
                {
                    // Incoming defaults are added for branches with no stored limit going into the
                    // selected branch.
                    foreach (Sucursal s in sucAsociarOrigen)
                    {
                        if (s.ID != sucSelected.ID)
                        {
                            var sucLimite = new StockSucursalLimite();
                            sucLimite.IDSucursalOrigen = s.ID;
                            sucLimite.SucursalOrigen = s;
                            sucLimite.IDSucursalDestino = sucursal.ID;
                            sucLimite.SucursalDestino = sucSelected;
                            sucLimite.LimitePtaje = 100;
                            resultado.Add(sucLimite);
                        }
                    }
                }
            }
            // The list mixes entities loaded from the context with new unsaved defaults; saving
            // them is left to the caller.
            return resultado;
        }

    }
}

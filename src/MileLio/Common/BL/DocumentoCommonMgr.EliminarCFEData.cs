#region

using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using MileLio.Commons.Exceptions;

using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;

#endregion

namespace MileLio.Common.BL
{
    /// <summary>
    /// Agrupa todos los métodos que están relacionados con el manejo de documentos en el sistema. Proporciona la obtención de documentos pendientes, ingresos y egresos, de acuerdo a los filtros correspondientes.
    /// </summary>
    public partial class DocumentoCommonMgr : BLManager
    {
        #region Private Methods


        /// <summary>
        /// Marks the invoice signature row of the document for deletion; the delete only takes
        /// effect when the context is saved. With throwExceptions false, a document without a
        /// signature is silently ignored.
        /// </summary>
        internal void EliminarCFEData(EntityID<Documento> idDocumento, bool throwExceptions = true)
        {
            // Only the first matching row is removed, so a document with several signature rows
            // keeps the others.
            var data = Context.EmptyCFE_DATA
                .Where(x => x.IDDocumento == idDocumento.ID)
                .FirstOrDefault();
            if (data != null)
                Context.DeleteObject(data);
            else if (throwExceptions)
                throw new BusinessException("No se encontró Firma a Eliminar", ExceptionType.WARNING);
        }

        #endregion Private Methods
    }

}

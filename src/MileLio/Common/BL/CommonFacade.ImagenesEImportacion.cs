/*
 * Partial facade methods that store, read, check and delete images, and that read and save
 * data-import formats and parse import files. Each public method opens its own context, or takes
 * one from a QueryHelper, and works through it or through a ConfiguracionCommonMgr built on it. It
 * then passes any exception through BLExceptionHandler.HandleException. Images are kept either as
 * a URL with token one-byte binary columns (the newer methods) or as full bytes plus a thumbnail
 * (the obsolete ones). Import parsing reads a delimited text file line by line, checks each line
 * against the format's field list, and passes the rows to the format's own import object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System.Data;
using System.Data.Common;
using MileLio.Commons.Exceptions;
using MileLio.Common.BL.Utils;
using System.Threading;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Security.Policy;
using System.Web.Caching;
using MileLio.Entities.Utils;
using System.Data.Entity.Core.Objects;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        #region Imagenes

        /// <summary>
        /// Wraps the single id in a list for the manager's batch lookup and returns the first value
        /// of the resulting dictionary, or null when the dictionary is empty.
        /// </summary>
        public string GetURLImage(EntityID<Imagen> idsImagen)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    return new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetURLImages(new List<EntityID<Imagen>>() { idsImagen }).Values.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Unlike SaveImagen, a null argument throws here instead of returning silently.
        /// </summary>
        public Imagen SaveNewURLImage(ImagenSelectionData img)
        {
            try
            {
                if (img == null)
                {
                    throw new ArgumentNullException("img");
                }
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    // The category is stored as text in Dato4, and the image is referenced only by
                    // Imagen_URL. Img and Thumbnail get one-byte arrays rather than image data.
                    Imagen newImg = new Imagen
                    {
                        Dato4 = img.Categoria.ToString(),
                        Nombre = img.Nombre,
                        Descripcion = img.Descripcion,
                        Formato = img.Formato,
                        Img = new byte[1],
                        Thumbnail = new byte[1],
                        Imagen_URL = img.ImageURL

                    };

                    ctx.ApplyChanges(newImg);
                    ctx.SaveChanges();

                    // newImg is returned after SaveChanges, so it carries whatever the save wrote
                    // back to it, such as a generated key.
                    return newImg;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void UpdateURLImage(EntityID<Imagen> imagen, string url)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // The connection is opened by hand because a DbTransaction can only be started
                    // on an open connection.
                    if (ctx.Connection.State != ConnectionState.Open)
                    {
                        ctx.Connection.Open();
                    }
                    using (DbTransaction tr = ctx.Connection.BeginTransaction())
                    {
                        // Ids of zero or below leave the method before any SQL runs; the
                        // transaction is disposed without commit.
                        if (imagen.ID <= 0)
                        {
                            return;
                        }

                        // Raw SQL with named parameters changes only the URL column of one row, so
                        // the entity graph is never loaded.
                        string queryString = @"update Imagen set Imagen_URL=@URL_STRING where ID_Imagen=@ID_IMAGEN";

                        System.Data.DataTable dataTable = ctx.ExecuteQuery(queryString,
                                    new StoredProcedureParameter("URL_STRING", url, DbType.String, true, ParameterDirection.Input),
                                    new  StoredProcedureParameter("ID_IMAGEN", imagen.ID, DbType.Int64, false, ParameterDirection.Input));


                        if (dataTable.Rows.Count > 1)
                        {
                            tr.Rollback();
                        }
                        tr.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public byte[] GetThumbnailImage(long imageID)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // The single id goes through the batch call, and the result is read back from
                    // the returned dictionary under that same id.
                    Dictionary<long, byte[]> dict = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetThumbnailImages(
                        new List<long> { imageID });

                    return dict.GetValue(imageID);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        [Obsolete("Usar el metodo GetURLImage")]
        public Dictionary<long, byte[]> GetThumbnailImages(List<long> imageIDs)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    return new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetThumbnailImages(imageIDs);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        [Obsolete("Usar SaveNewURLImage")]
        public void SaveImagen(ImagenSelectionData img)
        {
            try
            {
                if (img == null)
                {
                    return;
                }

                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    // A positive ID means an existing row to update; any other value inserts a new
                    // image.
                    if (img.ID > 0)
                    {
                        Imagen imgInDB = (from x in ctx.EmptyImagenSet where x.IDImagen == img.ID select x).FirstOrDefault();
                        if (imgInDB == null)
                        {
                            throw new EntityNotFoundException(typeof(Imagen), img.ID);
                        }
                        // Tracking must start before the property assignments so that ApplyChanges
                        // records them as modifications of the loaded entity.
                        imgInDB.StartTracking();

                        imgInDB.Nombre = img.Nombre;
                        imgInDB.Descripcion = img.Descripcion;
                        imgInDB.Thumbnail = img.Thumbnail;
                        // The stored full image is replaced only when the incoming Img and
                        // Thumbnail differ in length; when they are equal, the stored Img is kept.
                        if (img.Img.Length != img.Thumbnail.Length)
                        {
                            imgInDB.Img = img.Img;
                        }

                        ctx.ApplyChanges(imgInDB);
                        ctx.SaveChanges();
                    }
                    else
                    {
                        Imagen newImg = new Imagen
                        {
                            Dato4 = img.Categoria.ToString(),
                            Nombre = img.Nombre,
                            Descripcion = img.Descripcion,
                            Formato = img.Formato,
                            Img = img.Img,
                            Thumbnail = img.Thumbnail
                        };

                        ctx.ApplyChanges(newImg);
                        // The new key is read from newImg only after SaveChanges has run, which is
                        // when the store-generated value is available.
                        ctx.SaveChanges();

                        img.ID = newImg.ID; //Le seteo el nuevo id a img
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns a localized message naming the first kind of reference that blocks deletion, or
        /// null when nothing refers to the image.
        /// </summary>
        public string CheckDeleteImagen(EntityID<Imagen> imagenID)
        {
            try
            {
                if (imagenID == null)
                {
                    throw new ArgumentNullException("imagenID");
                }
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    // One query projects the reference count of every navigation collection, so
                    // all counts come from a single round trip.
                    var counts = (from x in ctx.EmptyImagenSet
                                  where x.IDImagen == imagenID.ID
                                  select new
                                  {
                                      Sucursales = x.Sucursales.Count(),
                                      Usuarios = x.Usuarios.Count(),
                                      TiposDocumento = x.TiposDocumento.Count(),
                                      TarjetasCredito = x.TarjetasCredito.Count(),
                                      SKUs = x.SKUs.Count(),
                                      ProductosImagenPrincipal = x.ProductosImagenPrincipal.Count(),
                                      Productos = x.ProductoImagenes.Count(),
                                      POSsImgFondo = x.POSsImgFondo.Count(),
                                      GadgetWindowsUsuarios = x.GadgetWindowsUsuarios.Count(),
                                      Empresas = x.Empresas.Count()
                                  }).FirstOrDefault();

                    // No projected row means no image with that id exists.
                    if (counts == null)
                    {
                        throw new EntityNotFoundException(typeof(Imagen), imagenID.ID);
                    }

                    // Checks run in a fixed order, and only the first non-zero count is reported.
                    // For example, with Sucursales 0, SKUs 2 and Empresas 1, the SKUs message is
                    // returned.
                    if (counts.Sucursales > 0)
                    {
                        return ResourceHelper.GetExceptionMsg("CannotDeleteImagenWithSucursales");
                    }
                    if (counts.Usuarios > 0)
                    {
                        return ResourceHelper.GetExceptionMsg("CannotDeleteImagenWithUsuarios");
                    }
                    if (counts.TiposDocumento > 0)
                    {
                        return ResourceHelper.GetExceptionMsg("CannotDeleteImagenWithTiposDocumento");
                    }
                    if (counts.TarjetasCredito > 0)
                    {
                        return ResourceHelper.GetExceptionMsg("CannotDeleteImagenWithTarjetasCredito");
                    }
                    if (counts.SKUs > 0)
                    {
                        return ResourceHelper.GetExceptionMsg("CannotDeleteImagenWithSKUs");
                    }
                    // Product gallery images and main product images share a single message.
                    if (counts.Productos > 0 || counts.ProductosImagenPrincipal > 0)
                    {
                        return ResourceHelper.GetExceptionMsg("CannotDeleteImagenWithProductos");
                    }
                    if (counts.POSsImgFondo > 0)
                    {
                        return ResourceHelper.GetExceptionMsg("CannotDeleteImagenWithFondos");
                    }
                    if (counts.GadgetWindowsUsuarios > 0)
                    {
                        return ResourceHelper.GetExceptionMsg("CannotDeleteImagenWithGadgetWindows");
                    }
                    if (counts.Empresas > 0)
                    {
                        return ResourceHelper.GetExceptionMsg("CannotDeleteImagenWithEmpresas");
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }

            return null;
        }

        /// <summary>
        /// Deletes without checking references itself; CheckDeleteImagen is the method that reports
        /// what would block the delete.
        /// </summary>
        public void DeleteImagen(EntityID<Imagen> imagenID)
        {
            try
            {
                if (imagenID == null)
                {
                    throw new ArgumentNullException("imagenID");
                }
                using (MileLioEntities ctx = this.CreateNewContext())
                {
                    Imagen imgInDB = (from x in ctx.EmptyImagenSet where x.IDImagen == imagenID.ID select x).FirstOrDefault();
                    if (imgInDB == null)
                    {
                        throw new EntityNotFoundException(typeof(Imagen), imagenID.ID);
                    }
                    // DeleteObject marks the loaded entity as deleted, and SaveChanges then issues
                    // the delete.
                    ctx.DeleteObject(imgInDB);
                    ctx.ApplyChanges(imgInDB);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region Import Data File

        public List<DataImportFormat> GetAllDataImportFormats(DataImportType formatType, QueryHelper qHelper = null)
        {
            // The context comes from the QueryHelper when one is given, so a caller can share it.
            // DisposeIfNeeded in the finally block decides whether to dispose it.
            MileLioEntities ctx = this.GetContext(qHelper);
            try
            {
                // ToList materializes the formats before the finally block can dispose the
                // context.
                return (from x in ctx.DataImportFormatSet
                        where x.tType == (int)formatType
                        orderby x.Name
                        select x).ToList();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }

        }

        /// <summary>
        /// Resolves the import format whose name is stored in the parameter codParam. The parameter
        /// is read at the most specific scope that is set: the branch, then the company, then the
        /// commercial group. A missing parameter and an unknown format name both raise
        /// warning-level BusinessExceptions.
        /// </summary>
        private DataImportFormat GetDataImportFormat(string codParam, MileLioEntities ctx)
        {
            ConfiguracionCommonMgr cCfg = new ConfiguracionCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
            ParametroInst p = cCfg.GetValorParametro(Sucursal ?? (ISTEntity)Empresa ?? GrupoComercial, codParam, true);
            if (p != null)
            {
                string formatName = p.GetString();
                DataImportFormat format = ctx.EmptyDataImportFormatSet.FirstOrDefault(x => x.Name == formatName);
                if (format == null)
                {
                    throw new BusinessException(string.Format(ExceptionsMsgs.InvetarioDataImport_CodeNotFound, formatName, codParam), ExceptionType.WARNING);
                }
                return format;
            }
            else
            {
                throw new BusinessException(string.Format(ExceptionsMsgs.ParameterNotConfigured, codParam), ExceptionType.WARNING);
            }
        }

        

        /// <summary>
        /// Parses each usable line into exactly as many values as the format declares fields. The
        /// format's import object then turns the rows into selection data, using the product
        /// categories.
        /// </summary>
        public List<EntitySelectionData> ParseDataFile(string fileName, DataImportFormat format, bool IgnoreFirstLine = false)
        {
            //Nos aseguramos de que el parseo sea el standard para poder hacer
            //bien los split de los datos del archivo
            var culture = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            // A cloned CultureInfo is writable, so its number format can be changed without
            // touching the shared culture object. The saved copy is restored in the finally block.
            System.Threading.Thread.CurrentThread.CurrentCulture = (CultureInfo)culture.Clone();
            int lineNumber = 0;
            try
            {
                // A '.' decimal separator and an empty group separator apply to any number parsing
                // done on this thread until the culture is restored.
                System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator = ".";
                System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator = "";

                if (format == null)
                {
                    throw new ArgumentNullException("format");
                }
                if (StringUtils.IsNullOrWhiteSpace(fileName))
                {
                    throw new ArgumentNullException("fileName");
                }
                // The categories are loaded once and passed both to GetImportData and to GetData.
                List<CategoriaProducto> categorias = this.GetAllCategoriaProducto(false);

                // Field names come from a comma-separated list; their count fixes how many values
                // every line must have.
                List<string> fields = format.Fields.Split(',').ToList();
                List<string[]> lines = new List<string[]>();
                // Encoding.Default is the system's default encoding, so files saved in another
                // encoding may decode with wrong characters.
                using (StreamReader rdr = new StreamReader(fileName, Encoding.Default))
                {
                    string l = null;
                    while ((l = rdr.ReadLine()) != null)
                    {
                        if (IgnoreFirstLine)
                        {
                            IgnoreFirstLine = false; continue;
                        }
                        lineNumber++;
                        if (string.IsNullOrWhiteSpace(l) || l.StartsWith("#"))
                        {
                            continue;
                        }
                        // Splits only on separators outside double quotes. The lookahead accepts a
                        // separator only when an even number of quotes follows it to the end of
                        // the line. So with "," the line a,"b,c",d gives 3 values, and the quotes
                        // stay in the middle value. FieldSeparator is escaped, so it always
                        // matches as literal text.
                        string[] values = Regex.Split(l, Regex.Escape(format.FieldSeparator) + @"(?=(?:[^""]*""[^""]*"")*(?![^""]*""))");
                        // A line with too many or too few values aborts the whole parse. No
                        // partial result is returned.
                        if (values.Length != fields.Count)
                        {
                            throw new Exception(string.Format("Error de Formato en línea {0}. Se esperaban {1} campos y se encontraron {2}.\r\nDetalle: {3}",
                                lineNumber, fields.Count, values.Length, values.ToList().Flatten("  |  ")));
                        }

                        lines.Add(values);
                    }
                }

                return format.GetImportData(categorias).GetData(fields, lines, categorias);
            }
            catch (Exception ex)
            {
                // Every failure, including the argument checks above, is rewrapped as an ERROR
                // BusinessException with the original message and inner exception.
                throw BLExceptionHandler.HandleException(new BusinessException(ex.Message, ex, ExceptionType.ERROR));
            }
            finally
            {
                // The culture is restored on both success and failure, so the changed separators
                // do not stay on the thread.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        public void SaveDataImportFormat(DataImportFormat e)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // ApplyChanges pushes the entity's tracked state into the context, so the same
                    // method saves both new and changed formats.
                    ctx.ApplyChanges(e);
                    ctx.SaveChanges();
                    // After the save, AcceptChanges resets the caller's entity tracking state, so
                    // the entity reads as unchanged from then on.
                    e.AcceptChanges();
                }
                
            }
            catch (Exception ex)
            {
                // The entity is passed along with the exception, so the handler can relate the
                // failure to it.
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        #endregion
    }
}

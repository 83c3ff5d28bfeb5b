using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Azure;
using Azure.Storage.Blobs;
using DORVEFEN.BlobStorage;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Class made for archivos
    /// </summary>
    public class ArchivosCommonMgr
    {
        /// <summary>
        /// If the mgr has been initialized or not.
        /// </summary>
        public bool Initialized { get; set; }

        /// <summary>
        /// Built by the constructor from the connection string.
        /// </summary>
        private BlobService _BlobService;

        public BlobService BlobService
        {
            get => _BlobService;
            set => _BlobService = value;
        }

        /// <summary>
        /// Logs go nowhere, so BlobService errors are only seen by the callers it rethrows to.
        /// </summary>
        private readonly ILogger<BlobClient> _logger = NullLogger<BlobClient>.Instance;

        /// <summary>
        /// Mgr store of all the files that need to be added to database
        /// </summary>
        public List<Entities.Archivo> FilesToAdd;

        /// <summary>
        /// Mgr store of all the relationships between files and document
        /// </summary>
        public List<Entities.EntidadArchivoAdjunto> FileEntityToAdd;

        /// <summary>
        /// List of streams pending to be uploaded to Azure Blob Storage. The streams are temporarily stored on
        /// a page refresh.
        /// </summary>
        public List<Entities.Archivos.PendingStream> PendingFileStream;

        /// <summary>
        /// Every blob operation of this manager uses this container.
        /// </summary>
        private string NombreContainer = null;

        /// <summary>
        /// The facade used to access the stored file data
        /// </summary>
        public CommonFacade Facade { get; set; }

        /// <summary>
        /// Constructor for the class mgr
        /// </summary>
        public ArchivosCommonMgr(string nombreContainer)
        {
            try
            {
                // The client is built from the connection string of the appSetting BlobStorageConnectionString;
                // building it does not contact the account.
                var blobServiceClient = new BlobServiceClient(ConfigurationManager.AppSettings["BlobStorageConnectionString"]);

                BlobService = new BlobService(blobServiceClient, _logger);
                this.NombreContainer = nombreContainer;
                this.FilesToAdd = new List<Entities.Archivo>();
                this.FileEntityToAdd = new List<Entities.EntidadArchivoAdjunto>();
                this.PendingFileStream = new List<Entities.Archivos.PendingStream>();

                this.Initialized = true;
            }
            catch (Exception e)
            {
                // A failure here leaves the lists null and the manager unusable; check Initialized
                // first.
                this.Initialized = false;
            }
        }

        /// <summary>
        /// Function made to get all the information related to a document
        /// </summary>
        /// <param name="IDEntidad">Type ID</param>
        /// <param name="idElemento">The document</param>
        /// <param name="pagina">The page to return, each page corresponds to 100 documents</param>
        /// <returns></returns>
        public List<Entities.Archivo> ObtenerArchivosDeDocumento(long IDEntidad, long idElemento, int pagina)
        {
            // All attached files are loaded before paging, so the cost grows with the number of
            // attachments.
            List<Entities.Archivo> filesFromDocument = new List<Entities.Archivo>();
            var archivosAdjuntos = Facade.GetListFileEntityType(idElemento, IDEntidad);

            foreach (var ae in archivosAdjuntos)
            {
                var file = Facade.GetFile(ae.IDArchivo);
                if (file != null)
                {
                    filesFromDocument.Add(file);
                }
            }


            // Pages start at 1: page 2 returns items 100 to 199; page 0 or below starts from the
            // first item.
            return filesFromDocument.Skip(100 * (pagina - 1)).Take(100).ToList();
        }

        /// <summary>
        /// Function made for adding to the Azure Storage server
        /// </summary>
        /// <param name="FileStream">Content of the stream</param>
        /// <param name="path">The path where the file will get stored</param>
        /// <returns></returns>
        public async Task SubirBlobAsync(Stream FileStream, string path)
        {
            // The content type comes from the path extension; the path is also the blob name.
            await BlobService.UploadFileBlobAsync(NombreContainer, FileStream, System.Web.MimeMapping.GetMimeMapping(path), path);
        }

        /// <summary>
        /// Tests the connection to azure
        /// </summary>
        /// <returns></returns>
        public bool TestAzureConnection()
        {
            return BlobService.TestContainerConnection(NombreContainer);
        }

        /// <summary>
        /// Updates the description of a file
        /// </summary>
        /// <param name="id">id of the document</param>
        /// <param name="desc">new description of the document</param>
        public void UpdateDescription(long id, string desc)
        {
            Facade.UpdateDescription(id, desc);
        }

        /// <summary>
        /// Adds the file to the database
        /// </summary>
        /// <param name="IDDocumento">Document id</param>
        /// <param name="IDTipoEntidad">Type id</param>
        /// <param name="tiempo">Time created</param>
        /// <param name="nombre">File name</param>
        /// <param name="descripcion">File description</param>
        /// <param name="tick">Tick it was created, used as file name in azure</param>
        /// <param name="path">path it will be stored in, contains tick</param>
        public void AddToDB(long IDDocumento, long IDTipoEntidad, DateTime tiempo, string nombre, string descripcion, long tick, string path)
        {
            // The tick text is stored as Dato5, which download and delete put in front of the file
            // name.
            var file = new Entities.Archivo(nombre, descripcion, tiempo, false, null, path, tick.ToString());
            Facade.AddFile(file);
            // Reads file.ID after AddFile, so that call must have assigned the ID.
            var entityType = new Entities.EntidadArchivoAdjunto(file.ID, IDDocumento, IDTipoEntidad);
            Facade.AddFileEntityType(entityType);
        }

        /// <summary>
        /// Stores the file in a pending list. used when adding a document.
        /// </summary>
        /// <param name="s">stream</param>
        /// <param name="ticks">file name</param>
        public void StorePendingFileStream(Stream s, string ticks)
        {
            // The ticks string is what later links this stream to a stored file through Dato5.
            var n = new Entities.Archivos.PendingStream(s, ticks);
            this.PendingFileStream.Add(n);
        }

        /// <summary>
        /// Stores the information in memory. this will get added by the ERP or by the function InsertNewDocID
        /// when adding a document
        /// </summary>
        public void StoreFileInMemory(string path, string filename, string desc, DateTime tiempo, string tick)
        {
            // The path goes into Dato4 and the tick into Dato5; InsertNewDocID and
            // UploadPendingStreams read them back.
            var file = new Entities.Archivo(filename, desc, tiempo, false, null, path, tick);
            this.FilesToAdd.Add(file);
        }

        /// <summary>
        /// Stores the file type in memory. this will get added by the ERP or by the function InsertNewDocID
        /// when adding a document
        /// </summary>
        public void StoreFileEntityInMemory(long entityTypeID)
        {
            // The file and document ids stay zero until InsertNewDocID fills them; EntityInDB fills
            // only the file id.
            var fileEntity = new Entities.EntidadArchivoAdjunto(0, 0, entityTypeID);
            this.FileEntityToAdd.Add(fileEntity);
        }

        /// <summary>
        /// Updates the description of an added file not yet uploaded to azure or database
        /// </summary>
        /// <param name="filename">The filename in azure</param>
        /// <param name="desc">New description to apply</param>
        public void UpdatePendingFileDescription(string filename, string desc)
        {
            // Matches on the name, not the tick; throws when no pending file has that name.
            FilesToAdd.Where(x => x.Nombre == filename).FirstOrDefault().Descripcion = desc;
        }

        /// <summary>
        /// Evaluates each stream in PendingFileStream and uploads it to azure.
        /// </summary>
        public async void UploadPendingStreams()
        {
            foreach (var stream in PendingFileStream)
            {
                // Throws when no pending file has a Dato5 equal to the stream's ticks.
                var file = FilesToAdd.Where(f => f.Dato5.Equals(stream.Ticks)).FirstOrDefault();

                // Uploads run one after another; a failure ends the loop and the remaining streams
                // are not uploaded.
                await SubirBlobAsync(stream.Stream, file.Dato4);
            }
        }

        /// <summary>
        /// When adding a new original document , the id is created after adding will call this method
        /// to insert all the files stored in memory(Files to add and File Entity to Add) to the database.
        /// it will also update the path to include the document id.
        /// </summary>
        /// <param name="documentID"></param>
        public void InsertNewDocID(long documentID)
        {
            int counter = 0;
            //si el archivo tiene un stream quiere decir que el usuario definitivamente quiso adcionar
            //un archivo por tanto ir a buscar la conexion, como esta la conexion, adicionar
            if (this.PendingFileStream.Count > 0 && this.TestAzureConnection())
            {
                foreach (var fileEntity in this.FileEntityToAdd)
                {
                    fileEntity.IDEntidad = documentID;
                }
                foreach (var file in this.FilesToAdd)
                {
                    // The path needs at least three backslash parts; the second part is replaced
                    // by the document id, so entity\0\name becomes entity\42\name.
                    var pathlist = file.Dato4.Split('\\');
                    pathlist[1] = documentID.ToString();
                    file.Dato4 = pathlist[0] + "\\" + pathlist[1] + "\\" + pathlist[2];

                    var id = Facade.AddFile(file);
                    // Pairs files and entities by position, so both lists must be filled in the
                    // same order and have the same length.
                    var fileEntity = FileEntityToAdd[counter];
                    fileEntity.IDArchivo = id;
                    Facade.AddFileEntityType(fileEntity);
                    counter++;
                }
                //aqui le suvimos los streams que queremos al blob entonces llamar a funcion para esto
                UploadPendingStreams();
            }
        }

        /// <summary>
        /// Adds all the files and file entities stored in memory to the database
        /// </summary>
        public void EntityInDB()
        {
            // Saves the lists without the document id or path rewrite done by InsertNewDocID;
            // each entity gets the id of the file at the same position.
            int counter = 0;
            foreach (var file in this.FilesToAdd)
            {
                Facade.AddFile(file);
                var id = file.ID;
                if (counter < FileEntityToAdd.Count)
                {
                    FileEntityToAdd[counter].IDArchivo = id;
                }
                counter++;
            }
            foreach (var fileEntity in FileEntityToAdd)
            {
                Facade.AddFileEntityType(fileEntity);
            }

        }

        /// <summary>
        /// Gets the file entity type name based on the entity ID
        /// </summary>
        /// <param name="idEntidad">The entity id</param>
        /// <returns></returns>
        public string ObtenerNombreEntidad(long idEntidad)
        {
            try
            {
                // Returns null when no facade is set.
                return Facade?.GetFileEntityTypeName(idEntidad);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Removes the file from the database.
        /// </summary>
        /// <param name="documentID"></param>
        /// <param name="entityTypeID"></param>
        /// <param name="fileSelection"></param>
        public void DeleteFromDB(long documentID, long entityTypeID, Entities.Archivos.ArchivoSelectionData fileSelection)
        {
            Entities.Archivo file = Facade.GetFile(fileSelection.Ref);
            Facade.DeleteFile(file);
        }
        /// <summary>
        /// Removes the file from the azure cloud
        /// </summary>
        /// <param name="documentID"></param>
        /// <param name="entityTypeID"></param>
        /// <param name="fileSelec"></param>
        public async Task DeleteFromAzure(long documentID, long entityTypeID, Entities.Archivos.ArchivoSelectionData fileSelec)
        {
            Entities.Archivo file = Facade.GetFile(fileSelec.Ref);
            // Rebuilds the path of a saved file as entity name\document id\tick followed by the
            // file name.
            string nombrearc = this.ObtenerNombreEntidad(entityTypeID) + "\\" + documentID + "\\" + file.Dato5 + fileSelec.NombreDelArchivo;

            await BlobService.DeleteFileBlobAsync(NombreContainer, nombrearc);
        }

        /// <summary>
        /// Downloads the blob file from the azure cloud
        /// </summary>
        /// <param name="documentID"></param>
        /// <param name="entityTypeID"></param>
        /// <param name="fileSelec"></param>
        /// <returns></returns>
        public async Task<Stream> DownloadFromAzure(long documentID, long entityTypeID, Entities.Archivos.ArchivoSelectionData fileSelec)
        {
            Entities.Archivo file = Facade.GetFile(fileSelec.Ref);
            // Builds the blob name the same way as DeleteFromAzure, so both reach the same blob.
            string nombrearc = this.ObtenerNombreEntidad(entityTypeID) + "\\" + documentID + "\\" + file.Dato5 + fileSelec.NombreDelArchivo;
           
            var blobStream = await this.BlobService.GetBlob(NombreContainer, nombrearc);
            return blobStream;
        }

    }



}

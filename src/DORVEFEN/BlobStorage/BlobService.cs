/*
 * Wraps an Azure BlobServiceClient to upload, list, download and delete blobs by container and
 * blob name. Every operation first goes through GetContainerClient, which creates the container if
 * it is missing, so callers never create containers themselves. Upload will not overwrite an
 * existing blob, rewinds the stream and sets the content type. Upload and delete log any failure
 * and rethrow it.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Azure;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Microsoft.Extensions.Logging;
using Azure.Core;

namespace DORVEFEN.BlobStorage
{
    public class BlobService : IBlobService
    {
        private readonly BlobServiceClient _blobServiceClient;
        private readonly ILogger<BlobClient> _logger;

        public BlobService(BlobServiceClient blobServiceClient, ILogger<BlobClient> logger)
        {
            _blobServiceClient = blobServiceClient;
            _logger = logger;
        }

        public async Task<Uri> UploadFileBlobAsync(string blobContainerName, Stream content, string contentType, string fileName)
        {
            try
            {
                // Get the container (folder) where we will store teh file
                var blobContainerClient = GetContainerClient(blobContainerName);

                // Get a reference to the file we are storing
                var blobClient = blobContainerClient.GetBlobClient(fileName);

                // An existing name is never overwritten. The BlobStorageException thrown here is
                // logged by the catch below and rethrown to the caller.
                if (blobClient.Exists())
                {
                    throw new BlobStorageException("File already found", fileName);
                }

                // Open a stream for the file we want to upload
                content.Position = 0;

                // Upload the file async
                await blobClient.UploadAsync(content, new BlobUploadOptions
                {
                    HttpHeaders = new BlobHttpHeaders
                    {
                        ContentType = contentType
                    },
                    Conditions = new BlobRequestConditions()
                });

                // Everything is OK and file got uploaded
                return blobClient.Uri;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "*** ERROR UPLOADING BLOB ***");
                // A bare throw keeps the original exception and stack trace for the caller.
                throw;
            }
        }

        public async Task DeleteFileBlobAsync(string blobContainerName, string blobName)
        {
            try
            {
                var blobContainerClient = GetContainerClient(blobContainerName);

                // IncludeSnapshots removes the blob together with its snapshots. If the blob is
                // missing, Azure reports an error, which is logged and rethrown.
                await blobContainerClient.DeleteBlobAsync(blobName, DeleteSnapshotsOption.IncludeSnapshots);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "*** ERROR DELETING BLOB ***");
                throw;
            }
        }

        /// <summary>
        /// Makes a synchronous create-if-missing request to the account on every call.
        /// </summary>
        private BlobContainerClient GetContainerClient(string blobContainerName)
        {
            var blobContainerClient = _blobServiceClient.GetBlobContainerClient(blobContainerName);
            blobContainerClient.CreateIfNotExists();

            return blobContainerClient;
        }

        public AsyncPageable<BlobItem> GetBlobs(string blobContainerName)
        {
            // Blobs are fetched page by page as the caller enumerates, but the container check
            // runs immediately.
            return GetContainerClient(blobContainerName).GetBlobsAsync();
        }

        public async Task<Stream> GetBlob(string container, string blobName)
        {
            var client = GetContainerClient(container).GetBlobClient(blobName);

            // DownloadContentAsync buffers the whole blob in memory, so the returned stream no
            // longer reads from the network.
            var response = await client.DownloadContentAsync();

            return response.Value.Content.ToStream();
        }

        /// <summary>
        /// Returns true when the container can be reached or created. Any exception, such as bad
        /// credentials or an unreachable account, returns false instead of propagating.
        /// </summary>
        public bool TestContainerConnection(string container)
        {
            try
            {
                var cont = GetContainerClient(container);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            
        }
    }
}

/*
 * Declares the blob storage operations callers depend on: listing a container's blobs as an async
 * pageable, uploading a stream under a file name with a content type and getting back its Uri, and
 * reading a blob back as a stream.
 */
using Azure;
using Azure.Storage;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using MileLio.Common.BL;
using System;
using System.IO;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace DORVEFEN.BlobStorage
{
    public interface IBlobService
    {
        AsyncPageable<BlobItem> GetBlobs(string blobContainerName);

        Task<Uri> UploadFileBlobAsync(string blobContainerName, Stream content, string contentType, string fileName);

        Task<Stream> GetBlob(string containerName, string currentFileCollectionName);
    }
}

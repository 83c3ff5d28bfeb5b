/*
 * Signals blob storage failures, such as an upload that hits an existing name.
 */
using System;

namespace DORVEFEN.BlobStorage
{
    public class BlobStorageException : Exception
    {
        public BlobStorageException() { }

        public BlobStorageException(string message, string fileName) : base(message) { }
    }
}

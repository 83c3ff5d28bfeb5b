/*
 * Holds a file name and the exception message it failed with.
 */
namespace DORVEFEN.BlobStorage
{
    public class FailedFileError
    {
        public string FileName { get; set; }

        public string ExceptionMessage { get; set; }

        public FailedFileError() { }
    }
}

/*
 * Holds fixed blob storage settings: a configuration prefix and an Azure Storage connection
 * string.
 */
namespace DORVEFEN.BlobStorage
{
    public static class BlobConfigurationConstants
    {
        public const string Prefix = "blobstorage";
        public const string ConnectionString = "DefaultEndpointsProtocol=https;AccountName=<account-name>;AccountKey=<account-key>;EndpointSuffix=core.windows.net";

    }
}

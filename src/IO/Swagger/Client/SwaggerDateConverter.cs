using Newtonsoft.Json.Converters;

namespace IO.Swagger.Client
{
    /// <summary>
    /// Reads and writes the models' date-only fields as yyyy-MM-dd.
    /// </summary>
    public class SwaggerDateConverter : IsoDateTimeConverter
    {
        public SwaggerDateConverter()
        {
            DateTimeFormat = "yyyy-MM-dd";
        }
    }

    /// <summary>
    /// The same date-only converter, under the name newer generated models use.
    /// </summary>
    public class OpenAPIDateConverter : SwaggerDateConverter
    {
    }

    /// <summary>
    /// A file sent as a form part; no PosNet operation sends one.
    /// </summary>
    public class FileParameter
    {
    }
}

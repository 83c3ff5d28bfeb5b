namespace IO.Swagger.Client
{
    /// <summary>
    /// Where a REST client sends its requests and the bearer token it sends (PosNet, Torterel).
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// The PosNet integration service runs on the till's own machine.
        /// </summary>
        public string BasePath { get; set; } = "http://localhost:8080";

        public string AccessToken { get; set; }
    }
}

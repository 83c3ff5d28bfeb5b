namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Result of a tax / identity number check: valid or not, and the message to show when not.
    /// </summary>
    public class NumRegImpositivoResult
    {
        public bool IsValid { get; set; }
        public string Message { get; set; }
    }
}

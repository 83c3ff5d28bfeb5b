namespace MileLio.Commons.Properties
{
    /// <summary>
    /// Codes of the security functions (permissions) that the code checks. Each code is its own name.
    /// </summary>
    public static class FuncionesSeguridadCodes
    {
        public const string LOGIN_MANAGER = "LOGIN_MANAGER";
        public const string LOGIN_SALES = "LOGIN_SALES";
    }
}

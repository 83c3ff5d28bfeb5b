/// <summary>
/// Names a few SQL Server error numbers, with None as zero.
/// </summary>
public enum SqlExceptionNumber
{
    None = 0,
    Error_Integridad = 547,
    PrimaryKeyDuplicateInsert = 2627,
    STRING_BINARY_TOO_LONG = 8152
}

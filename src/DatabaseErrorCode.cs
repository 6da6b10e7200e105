/// <summary>
/// Last error reported by the online player database.
/// </summary>
public enum DatabaseErrorCode
{
	None,
	DocumentNotFound,
	FacebookDuplicateID,
	Unknown
}

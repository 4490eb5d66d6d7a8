/// <summary>
/// Parsed by name from the characters and props description files, so they use exactly these words.
/// </summary>
public enum MapType
{
	mc,
	std
}

/// <summary>
/// A catalogue entry of a hand prop, a hat or an object.
/// </summary>
public struct PropInfoStruct
{
	public string PropMeshResource;
	public string[] MtlsResources;
	public MapType TypeOfMap;
}

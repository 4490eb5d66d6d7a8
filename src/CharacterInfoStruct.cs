/// <summary>
/// A catalogue entry of a character: bone setup, meshes, materials and their orders, map type.
/// </summary>
public struct CharacterInfoStruct
{
	public string TrsResourceName;
	public string[] MeshesResources;
	public string[] MtlResources;
	public int[] BodyMtlsOrder;
	public int[] ArmsMtlsOrder;
	public MapType TypeOfMap;
}

using UnityEngine;

/// <summary>
/// A character's skinned geometry objects and its skin choice.
/// </summary>
[System.Serializable]
public class MeshesStruct
{
	public GameObject[] GeoGOs;
	public int TextureFileIndex;
	public bool UserTexture;
}

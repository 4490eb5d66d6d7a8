/*
 * On Awake, collects the character's skinned geometry objects by name and sets both prop scales to
 * 1, overriding any value set beforehand.
 */
using UnityEngine;

public class MeshController : MonoBehaviour {

	public bool IsSkinMeshRendr;

    public byte PersType;

    public float RtPropScale;
    public float LfPropScale;

    public float LimbsShape;

    public MeshesStruct MeshesStruct;

    private void Awake()
    {
        FindSkinMeshRends();

        RtPropScale = 1.0f;
        LfPropScale = 1.0f;
    }

    public void FindSkinMeshRends()
    {
        MeshesStruct.GeoGOs = new GameObject[Constansts.SkinnedGeoNames.Length];

        for (int i = 0; i < MeshesStruct.GeoGOs.Length; i++)
        {
            // Slot i holds the object found by the i-th name, so GeoGOs follows the order of
            // Constansts.SkinnedGeoNames.
            MeshesStruct.GeoGOs[i] = transform.Find(Constansts.SkinnedGeoNames[i]).gameObject; 
        } 
    }
}

using UnityEngine;

/// <summary>
/// Keeps a character's shadow on the floor (layer 12) under the bone it follows.
/// </summary>
public class ShadowsCtrlr : MonoBehaviour
{
	public Transform Shadow;
	public Transform Follow;

	LayerMask layerMask = 1 << 12;
	//-----------------------------------------
	public void UpdatePos(){
		float floorY = Shadow.position.y;
		RaycastHit hit;
		// With no floor below, the shadow keeps its height.
		if(Physics.Raycast(Follow.position, Vector3.down, out hit, Mathf.Infinity, layerMask)){
			floorY = hit.point.y;
		}
		Shadow.position = new Vector3(Follow.position.x, floorY, Follow.position.z);
	}
	//-----------------------------------------
}

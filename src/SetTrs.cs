/*
 * Each frame copies Maincam's world position and Euler angles onto this object, so it tracks the
 * camera pose exactly.
 */
using UnityEngine;

public class SetTrs : MonoBehaviour {
	public Transform Maincam;
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(Maincam.position.x, Maincam.position.y, Maincam.position.z);
		transform.eulerAngles = new Vector3 (Maincam.eulerAngles.x, Maincam.eulerAngles.y, Maincam.eulerAngles.z);
	}	
}

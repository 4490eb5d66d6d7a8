/*
 * Only holds two scene object references set in the inspector; it has no behaviour of its own.
 */
using UnityEngine;

public class ShowRec : MonoBehaviour {
	
	public GameObject RecDispl;
	public GameObject RecEnable;
}

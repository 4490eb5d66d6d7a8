using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Switches a character's body colliders (the posing handles) and its centre collider, the one of
/// the character's number.
/// </summary>
public class CollidersSwithcher : MonoBehaviour
{
	// Filled by AnimsController.Awake, so the list is made with the component.
	public List<Collider[]> CollidersList = new List<Collider[]>();
	public Collider CenterCollider;
	//-----------------------------------------
	public void TogglePersonColliders(bool activate, bool activateCenter = true){
		foreach(Collider[] colliders in CollidersList){
			foreach(Collider col in colliders){
				col.enabled = activate;
			}
		}
		// Set last, as the centre collider is among the character's colliders too.
		CenterCollider.enabled = activateCenter;
	}
	//-----------------------------------------
}

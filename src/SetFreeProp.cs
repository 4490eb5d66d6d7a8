using UnityEngine;

/// <summary>
/// On the free object: registers it as SM.FreeProp and hides its drag handle outside animation
/// editing. The object must be active when the scene loads.
/// </summary>
public class SetFreeProp : MonoBehaviour
{
	public GameObject Handle;
	//-----------------------------------------
	void Awake(){
		SM.FreeProp = transform;
	}
	//-----------------------------------------
	public void HideOnPlay(){
		Handle.SetActive(false);
	}
	//-----------------------------------------
	public void ShowAfterPlay(){
		Handle.SetActive(SM.EditMode == EditModes.AnimationEdit);
	}
	//-----------------------------------------
}

using UnityEngine;

/// <summary>
/// Shows and hides one character's limb handles and its mirror sign. Handles show only for the
/// active character in animation edit mode; the selected handle is marked red.
/// </summary>
public class TargsHider : MonoBehaviour
{
	public GameObject[] Targets;
	public GameObject MirrorSign;
	//-----------------------------------------
	void ShowTargets(bool show){
		foreach(GameObject targ in Targets){
			targ.SetActive(show);
		}
		MirrorSign.SetActive(show);
	}
	//-----------------------------------------
	public void HideOnPlay(){
		ShowTargets(false);
	}
	//-----------------------------------------
	public void ShowAfterPlay(){
		if(SM.EditMode == EditModes.AnimationEdit && SM.CurrAnimController.TargsHiderScript == this){
			ShowTargets(true);
		}
	}
	//-----------------------------------------
	public void ShowMirrorSign(bool show){
		MirrorSign.SetActive(show);
	}
	//-----------------------------------------
	public void TargetSelected(GameObject selectedTarg){
		ShowTargets(true);
		foreach(GameObject targ in Targets){
			targ.GetComponent<Renderer>().material.color = targ == selectedTarg ? Color.red : Color.white;
		}
	}//end TargetSelected()
	//-----------------------------------------
}

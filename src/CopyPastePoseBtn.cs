/*
 * The paste instance registers itself as SM.PasteBtn and starts hidden. Clicks raise CopyPastePose
 * with 1 for paste and 0 for copy.
 */
using UnityEngine;

public class CopyPastePoseBtn : MonoBehaviour {

	public bool Paste;

	void Awake() {
		if(Paste) {
			SM.PasteBtn = gameObject;
			gameObject.SetActive(false);
		}
	}

	void OnClick() {
		if(Paste)
			GameEventManager.TriggerCopyPastePose(1);
		else 
			GameEventManager.TriggerCopyPastePose(0);
	}
}

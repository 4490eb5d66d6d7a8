/*
 * Toggles the previous or next onion-skin ghost, depending on IsNext. Turning a ghost on also
 * calls SM.SetupGhostsProps and SM.SetGhostsByCharInd before the GhostsManager flags are set. The
 * first click turns the ghost on.
 */
using UnityEngine;

public class GhostsToggleBtn : MonoBehaviour {

	public string OnSign;
	public string OffSign;
	public bool IsNext;
	UISprite sprite;

	bool toggle = true;

	void Start() {
		sprite = transform.GetComponentInChildren<UISprite>();
	}

	void OnClick() {
		if(toggle) {
			sprite.spriteName = OnSign;
			sprite.MakePixelPerfect();
			SM.SetupGhostsProps();
			SM.SetGhostsByCharInd();
		} else {
			sprite.spriteName = OffSign;
			sprite.MakePixelPerfect();
		}
		if(IsNext) {
			// Active and On are both set to the same value. AnimsController checks only the Active
			// flags when posing ghosts.
			GhostsManager.GhostNextActive = toggle;
			GhostsManager.GhostNextOn = toggle;
		} else {
			GhostsManager.GhostPrevActive = toggle;
			GhostsManager.GhostPrevOn = toggle;
		}
		toggle = !toggle;
	}
}

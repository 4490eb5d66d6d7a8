/*
 * Toggles a compact view. It hides ObjsToHide, shows FrameDisplay and moves the button, and the
 * next click reverses all three.
 */
using UnityEngine;

public class FrameHiderBtn : MonoBehaviour {

	public GameObject[] ObjsToHide;
	public GameObject FrameDisplay;
	public string HideSign;
	public string ShowSign;
	public bool toggle = true;

	UISprite sprite;
	float startPosX;

	void Start() {
		sprite = transform.GetComponentInChildren<UISprite>();
		// The starting x position is kept so that the expanded state can restore it. The y
		// positions 30 and 90 are fixed in OnClick.
		startPosX = transform.localPosition.x;
	}

	public void OnClick() {
		if(toggle) {
			// Moves the button to the fixed position (40, 30) in the compact state.
			transform.localPosition = new Vector3(40f, 30f, 0f);
			sprite.spriteName = ShowSign;
			foreach(GameObject globj in ObjsToHide) {
				globj.SetActive(false);
			}
			FrameDisplay.SetActive(true);
		} else {
			transform.localPosition = new Vector3(startPosX, 90f, 0f);
			sprite.spriteName = HideSign;
			foreach(GameObject globj in ObjsToHide) {
				globj.SetActive(true);
			}
			FrameDisplay.SetActive(false);
		}
		toggle = !toggle;
	}
}

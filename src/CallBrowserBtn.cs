/*
 * Toggles the animation file browser. Each click alternates between opening the menu and closing
 * it through MenuCtrl, and flips the sprite, the file list's visibility and the animation control
 * buttons. It also moves the anchor's relative x offset between −0.05 when open and 0.2 when
 * closed.
 */
using UnityEngine;

public class CallBrowserBtn : MonoBehaviour {

	public MenuCtrlr MenuCtrl;

	public string CallSign;
	public string ReturnSign;

	UISprite sprite;
	UIAnchor anchorScript;

	/// <summary>
	/// Starts true, so the first click opens the browser. It is flipped only after all the updates
	/// are done.
	/// </summary>
	bool toggle = true;

	void Awake() {
		anchorScript = transform.GetComponent<UIAnchor>();
	}

	void Start() {
		sprite = transform.GetComponentInChildren<UISprite>();
	}

	void OnClick() {
		MenuCtrl.CallFilesMenu(toggle);
		sprite.spriteName = toggle ? ReturnSign : CallSign;		
		if(toggle) {
			SM.AnimFilesCtrlr.IsVis = true;
			SM.AnimFilesCtrlr.ReposGrid();
		} else {
			SM.AnimFilesCtrlr.IsVis = false;
		}
		SM.AnimBtnsCtrlr.ShowAnimsInfos();
		SM.AnimBtnsCtrlr.ShowShowAnimsBtn(!toggle);
		SM.AnimBtnsCtrlr.ShowCtrlBtns(!toggle);
		anchorScript.relativeOffset = new Vector2(toggle ? -0.05f : 0.2f, anchorScript.relativeOffset.y);
		toggle = !toggle;
	}
}

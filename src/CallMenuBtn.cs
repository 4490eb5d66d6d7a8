/*
 * Passes the static Call flag, shared by every instance, to SM.MenuCtrlrScript.CallMenu. Awake
 * registers this instance on MenuCtrlr, and SetSprite shows CallSprite while Call is true.
 */
using UnityEngine;

public class CallMenuBtn : MonoBehaviour {

	public static bool Call = true;
	public string CallSprite;
	public string ReturnSprite;

	UISprite btnSprite;

	void Awake() {
		btnSprite = transform.GetComponentInChildren<UISprite>();
        MenuCtrlr.CallMenuBtnScript = this;
	}

	void OnClick() {				
		SM.MenuCtrlrScript.CallMenu(Call);
	}

	public void SetSprite() {
		btnSprite.spriteName = Call ? CallSprite : ReturnSprite;
	}

}

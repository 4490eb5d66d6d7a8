/*
 * Asks SM.MenuCtrlrScript to change the edit mode forward or back, depending on fwd.
 */
using UnityEngine;

public class ChangeEditModeBtn : MonoBehaviour {

	public bool fwd;

	void OnClick() {
		SM.MenuCtrlrScript.ChangeEditMode(fwd);
	}
}

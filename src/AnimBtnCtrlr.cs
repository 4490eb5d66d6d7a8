/*
 * Drives one row of the animation list, where BtnID, set in the editor, is the row index passed to
 * AnimsCtrlrScript. Changing the movement mode shows whatever sprite name AnimsCtrlrScript returns
 * for that row and enables the save button.
 */
using UnityEngine;

public class AnimBtnCtrlr : MonoBehaviour {

	public AnimsGridCtrlr AnimsCtrlrScript;
	public UILabel AnimNameLbl;
	public UILabel CyclesCountLbl;
	public UILabel InbetwCountDispl;
	public UILabel InbetwLabel;
	public UISprite AmimModeSprite;
	public UISprite BgSprite;

	//change in Editor
	public int BtnID;

	public void ChangeAnimMovMode() {
		AmimModeSprite.spriteName = AnimsCtrlrScript.ChangeAnimMovMode(BtnID);
		AmimModeSprite.MakePixelPerfect();
		SM.BtnsCtrlr.SaveSceneBtn.SetActive(true);
	}

	public void SelectAnimation() {
		AnimsCtrlrScript.SelectAnimation(BtnID);
	}

	/// <summary>
	/// The flag is inverted: passing true hides the name label, and false shows it.
	/// </summary>
	public void SetBtnActive(bool set) {
		if(set) {
			AnimNameLbl.gameObject.SetActive(false);
		} else {
			AnimNameLbl.gameObject.SetActive(true);
		}
	}

}

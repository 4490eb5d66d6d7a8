/*
 * Sets which editor buttons are visible from the current frame count and the number of animation
 * buttons. It also shows or hides the undo button on two GameEventManager events, which are
 * subscribed in Awake and unsubscribed in OnDestroy.
 */
using UnityEngine;

public class ButtonsController : MonoBehaviour {
	public GameObject PlayBtn;
	public GameObject CallMenuBtn;
	public GameObject AddFrameBtn;
	public GameObject DelFrameBtn;
	public GameObject UndoBtn;
	public GameObject GhostNextBtn;
	public GameObject GhostPrevBtn;
	public GameObject ShowAnimsBtn;
	public GameObject CallAnimFilesBtn;
	public GameObject DelLastAnimBtn;
	public GameObject NewAnimBtn;
	public GameObject ReplaceAnimBtn;
	public GameObject AddAnimToListBtn;
	public GameObject SceneFwdBtn;
	public GameObject SceneBackwdBtn;
	public GameObject ProcessSceneBtn;
	public GameObject ShowPosesMenuBtn;
	public GameObject CharTargetBtn;
	public GameObject SaveSceneBtn;
	public GameObject LandFwdBtn;
	public GameObject LandBackwdBtn;
	public GameObject AnimNameInput;
	public GameObject JointsDisplBtn;
	public GameObject SelColorBtn;
	public GameObject GetImageBtn;
	public GameObject TweakHatBtns;
	public GameObject ShareBtn;
	public GameObject PropHandBtn;
	public GameObject NonePropBtn;
	public GameObject AddUsetSkinBtn;
	public GameObject DelUserSkinBtn;
	public GameObject PropUvOffsetBtns;


	public UISprite EditModeFwdBtnSprite;
	public UISprite EditModeBackwdBtnSprite;
	void Awake() {
		SM.BtnsCtrlr = this;
		// The handlers are removed in OnDestroy, so the events stop calling into a destroyed
		// object.
		GameEventManager.ShowUndoBtn += ShowUndoBtn;
		GameEventManager.FrameChanged += OnGoToFrame;
	}
	public void ActivateFramesMontBtns() {
		// With 2 frames, add shows if 2 is below MaxFrames, delete and ghost-previous show, and
		// ghost-next stays hidden because it needs at least three frames. When a ghost button
		// appears and its On flag is set, that ghost becomes active again.
		AddFrameBtn.SetActive(SM.CurrAnimController.CurrAnimFramesCount < Constansts.MaxFrames);
		DelFrameBtn.SetActive(SM.CurrAnimController.CurrAnimFramesCount > 1);
		if (SM.CurrAnimController.CurrAnimFramesCount > 2) {
			GhostNextBtn.SetActive(true);
			if (GhostsManager.GhostNextOn) {
				GhostsManager.GhostNextActive = true;
			}
		} else {
			GhostNextBtn.SetActive(false);
		}
		if (SM.CurrAnimController.CurrAnimFramesCount > 1) {
			GhostPrevBtn.SetActive(true);
			if (GhostsManager.GhostPrevOn) {
				GhostsManager.GhostPrevActive = true;
			}
		} else {
			GhostPrevBtn.SetActive(false);
		}
	}
	public void ActivateAddDelBtns() {
		if (SM.AnimBtnsCtrlr.GridIsActive && SM.EditMode == EditModes.PathsEdit) {
			// The counts come from the active grid. Delete needs at least two buttons, and new and
			// add-to-list need fewer than MaxAnimsInList.
			DelLastAnimBtn.SetActive(SM.AnimBtnsCtrlr.AnimGrids[SM.ActiveAnimController].AnimBtnScripts.Count > 1);
			NewAnimBtn.SetActive(SM.AnimBtnsCtrlr.AnimGrids[SM.ActiveAnimController].AnimBtnScripts.Count < Constansts.MaxAnimsInList);
			AddAnimToListBtn.SetActive(SM.AnimBtnsCtrlr.AnimGrids[SM.ActiveAnimController].AnimBtnScripts.Count < Constansts.MaxAnimsInList);
		} else {
			DelLastAnimBtn.SetActive(false);
			NewAnimBtn.SetActive(false);
		}
	}
	void ShowUndoBtn(int intBool) {
		// Any positive value shows the undo button; zero or a negative value hides it.
		UndoBtn.SetActive(intBool > 0);
	}
	void OnGoToFrame(int intParam) {
		// Every frame change hides the undo button, whatever the frame number.
		UndoBtn.SetActive(false);
	}
	void OnDestroy() {
		GameEventManager.ShowUndoBtn -= ShowUndoBtn;
		GameEventManager.FrameChanged -= OnGoToFrame;
	}
}

/*
 * Keeps one grid of animation buttons per character and lays the buttons out, one AnimBtnHeight
 * apart, upward from startGridsPos. AddAnimCtrlBtn fills a button from the active controller's
 * animation data. The removal methods detach buttons, disable them and pool them in deletedBtns,
 * and AddAnimCtrlBtn reuses that pool before it makes a new prefab copy. After the list changes,
 * the add, new and delete buttons, the replace button and the name input are moved to follow it. A
 * name edited in either of the two input fields is written to the shared Anims.AnimsList entry and
 * marks that entry unsaved.
 */
using System.Collections.Generic;
using UnityEngine;
public class AnimsGridCtrlr : MonoBehaviour {
	public GameObject CtrlButtonPrefab;
	public GameObject GridPrefab;
	public float AnimBtnHeight;
	public float ReplBtnYOffset;

	public GameObject GridsAnchor;
	public GameObject CtrlButtons;
	public string OnPlaceSprName;
	public string MoveSprName;
	public UIInput AnimNameInput;
	public UIInput AnimNameInput2;
	public UILabel CurrAnimNameLbl;
	public UILabel CurrAnimInbetwLbl;
	/// <summary>
	/// Holds the button most recently set up by AddAnimCtrlBtn.
	/// </summary>
	GameObject tempBtnGO;
	/// <summary>
	/// One entry per character. Each entry's button list is in display order, so a button's list
	/// index is also its vertical slot.
	/// </summary>
	public List<AnimsGrid> AnimGrids = new List<AnimsGrid>();
	/// <summary>
	/// Detached, inactive buttons waiting for reuse. AddAnimCtrlBtn takes from the end, so the
	/// button removed last is reused first.
	/// </summary>
	List<GameObject> deletedBtns = new List<GameObject>();
	/// <summary>
	/// Changed only by ShowAnimGridByBtn. The other show methods combine it with the edit mode, so
	/// while it is false no grid is shown.
	/// </summary>
	bool gridIsActive = true;
	public bool GridIsActive {
		get { return gridIsActive; }
	}
	/// <summary>
	/// Read in Awake, before anything is moved, from CtrlButtons' local position. It is the x/y
	/// origin for new grids, the name input and the new/delete buttons.
	/// </summary>
	public Vector2 startGridsPos;

	void Awake() {
		SM.AnimBtnsCtrlr = this;
		startGridsPos = new Vector2(CtrlButtons.transform.localPosition.x, CtrlButtons.transform.localPosition.y);
	}
	void Start() {
		SM.MenuCtrlrScript.NewDelAnimBtns.transform.localPosition = new Vector3(startGridsPos.x, startGridsPos.y, 0);
	}
	public void CreateGrid(int charInd) {
		// A grid is made only when charInd is at least CharactersCount - 1. For example, with
		// CharactersCount 3, index 2 adds a grid and indices 0 and 1 add nothing. Grids are
		// appended, so list order follows creation order.
		if (charInd >= (SM.CharactersCount - 1)) {
			AnimsGrid newAnimsGrid = new AnimsGrid();
			GameObject newGrid = NGUITools.AddChild(GridsAnchor, GridPrefab);

			// The name uses the active controller index, not charInd.
			newGrid.name = "AnimGrid_" + SM.ActiveAnimController.ToString();
			newGrid.transform.localPosition = new Vector3(startGridsPos.x, startGridsPos.y, 0); ;
			newAnimsGrid.GridGO = newGrid;

			AnimGrids.Add(newAnimsGrid);
		}
	}
	public void RemoveAnimsBtns(int charInd) {
		// The loop walks backwards so RemoveAt(i) never shifts an entry it has not yet visited.
		// Each button is moved under this object, pooled and disabled, which leaves the grid's
		// list empty.
		for (int i = AnimGrids[charInd].AnimBtnScripts.Count - 1; i >= 0; i--) {
			GameObject animBtn = AnimGrids[charInd].AnimBtnScripts[i].gameObject;
			animBtn.transform.parent = this.transform;
			deletedBtns.Add(animBtn);
			animBtn.SetActive(false);
			AnimGrids[charInd].AnimBtnScripts.RemoveAt(i);
		}
	}
	public void AddAnimCtrlBtn(int buttonID) {
		int currCharInd = SM.ActiveAnimController;

		// A pooled button is moved back under the active grid and re-enabled instead of being
		// instantiated again.
		if (deletedBtns.Count > 0) {
			tempBtnGO = deletedBtns[deletedBtns.Count - 1];
			tempBtnGO.transform.parent = AnimGrids[SM.ActiveAnimController].GridGO.transform;
			tempBtnGO.SetActive(true);
			deletedBtns.RemoveAt(deletedBtns.Count - 1);

		} else {
			tempBtnGO = NGUITools.AddChild(AnimGrids[SM.ActiveAnimController].GridGO, CtrlButtonPrefab);
		}

		// The ID is written with two digits: 3 becomes "03" and 12 stays "12".
		tempBtnGO.name = buttonID.ToString("00");

		AnimBtnCtrlr animBtnCtrlrScrpt = tempBtnGO.GetComponent<AnimBtnCtrlr>();
		AnimsGrid animsGridScript = AnimGrids[SM.ActiveAnimController];

		// buttonID must be a valid index into the active controller's AnimStructs. Its AnimId then
		// selects the name shown from Anims.AnimsList.
		animBtnCtrlrScrpt.AnimNameLbl.text = Anims.AnimsList[SM.AnimsControllers[currCharInd].AnimStructs[buttonID].AnimId].AnimName;
		animBtnCtrlrScrpt.BtnID = buttonID;
		animBtnCtrlrScrpt.AnimsCtrlrScript = this;

		animBtnCtrlrScrpt.CyclesCountLbl.text = "x" + SM.AnimsControllers[currCharInd].AnimStructs[buttonID].CyclesCount.ToString();
		animBtnCtrlrScrpt.InbetwCountDispl.text = SM.AnimsControllers[currCharInd].AnimStructs[buttonID].InbetwCount.ToString();
		animBtnCtrlrScrpt.AmimModeSprite.GetComponent<BoxCollider>().center = Vector3.zero;

		// The slot is computed before the Add, so y equals the number of earlier buttons times
		// AnimBtnHeight. With a height of 40 and two buttons already present, the new one lands at
		// y 80; the first button sits at 0.
		tempBtnGO.transform.localPosition = new Vector3(0, AnimBtnHeight * animsGridScript.AnimBtnScripts.Count, 0);

		animsGridScript.AnimBtnScripts.Add(animBtnCtrlrScrpt);
		AnimGrids[SM.ActiveAnimController] = animsGridScript;

		// The count has changed, so add/delete visibility, the add buttons' height and the info
		// layout for the new button are all refreshed.
		SM.BtnsCtrlr.ActivateAddDelBtns();
		PlaceAddAnimBtns();
		SM.AnimBtnsCtrlr.ShowAnimsInfos();
	}
	public void SetCtrlBtnsAnchor() {
	}
	public string ChangeAnimMovMode(int buttonID) {
		// A true result from SM.ChangeAnimMovMode selects the move sprite name, and false selects
		// the on-place one.
		return SM.ChangeAnimMovMode(buttonID) ? MoveSprName : OnPlaceSprName;
	}
	public void SetAnimMovMode(int buttonID, bool onPath) {
		AnimGrids[SM.ActiveAnimController].AnimBtnScripts[buttonID].AmimModeSprite.spriteName = onPath ? MoveSprName : OnPlaceSprName;
		AnimGrids[SM.ActiveAnimController].AnimBtnScripts[buttonID].AmimModeSprite.MakePixelPerfect();
	}
	public void SelectAnimation(int btnID) {
		SM.CurrAnimController.SelectAnimation(btnID);
	}
	public void SetActiveAnimBtn(int btnID) {
		// Only the button whose BtnID equals btnID is marked active; the match is on BtnID, not on
		// list position.
		for (int i = 0; i < AnimGrids[SM.ActiveAnimController].AnimBtnScripts.Count; i++) {
			AnimGrids[SM.ActiveAnimController].AnimBtnScripts[i].SetBtnActive(AnimGrids[SM.ActiveAnimController].AnimBtnScripts[i].BtnID == btnID);
		}
		// Here btnID is used as a list index. The guard skips placing the input when the ID is
		// past the end of the list.
		if (AnimGrids[SM.ActiveAnimController].AnimBtnScripts.Count > btnID) {
			PlaceInputField(AnimGrids[SM.ActiveAnimController].AnimBtnScripts[btnID].AnimNameLbl.text);
		}
	}
	public void SetCycCountText(string count) {
		// Both text setters index the list by the current controller's currentAnim, so it must be
		// within the active grid's button count.
		AnimGrids[SM.ActiveAnimController].AnimBtnScripts[SM.CurrAnimController.currentAnim].CyclesCountLbl.text = "x" + count;
	}
	public void SetInbetwCountText(string count) {
		AnimGrids[SM.ActiveAnimController].AnimBtnScripts[SM.CurrAnimController.currentAnim].InbetwCountDispl.text = count;
	}
	public void RemoveLastAnimBtn() {
		// The list must not be empty. ActivateAddDelBtns shows the delete button only when there
		// are at least two buttons, so one always remains.
		GameObject animBtn = AnimGrids[SM.ActiveAnimController].AnimBtnScripts[AnimGrids[SM.ActiveAnimController].AnimBtnScripts.Count - 1].gameObject;
		animBtn.transform.parent = this.transform;
		deletedBtns.Add(animBtn);
		animBtn.SetActive(false);
		AnimGrids[SM.ActiveAnimController].AnimBtnScripts.RemoveAt(AnimGrids[SM.ActiveAnimController].AnimBtnScripts.Count - 1);
		SM.BtnsCtrlr.ActivateAddDelBtns();
	}
	public void PlaceAddAnimBtns() {
		//positioning add / del buttons
		float newBtnPos = AnimBtnHeight * (AnimGrids[SM.ActiveAnimController].AnimBtnScripts.Count + 2);
		SM.BtnsCtrlr.AddAnimToListBtn.transform.localPosition = new Vector3(SM.BtnsCtrlr.AddAnimToListBtn.transform.localPosition.x, newBtnPos, 0);
		SM.MenuCtrlrScript.NewDelAnimBtns.transform.localPosition = new Vector3(SM.MenuCtrlrScript.NewDelAnimBtns.transform.localPosition.x, newBtnPos, 0);
	}
	public void PlaceInputField(string inputValue) {
		// The input sits over the current animation's button. With currentAnim 2, a height of 40
		// and a start y of -100, y is -20. The replace button is offset from it by ReplBtnYOffset.
		float newBtnPos = SM.CurrAnimController.currentAnim * AnimBtnHeight + startGridsPos.y;
		AnimNameInput.transform.localPosition = new Vector3(startGridsPos.x, newBtnPos, 0);
		SM.BtnsCtrlr.ReplaceAnimBtn.transform.localPosition = new Vector3(SM.BtnsCtrlr.ReplaceAnimBtn.transform.localPosition.x, newBtnPos + ReplBtnYOffset, 0);
		PlaceAddAnimBtns();
		// Both inputs get the same value so that ChangeAnimName can later tell which of them was
		// edited.
		AnimNameInput.value = inputValue;
		AnimNameInput2.value = inputValue;
		// The editable input shows only in paths edit mode while the timeline is not playing.
		if ((SM.EditMode == EditModes.PathsEdit) && (!TimelineClass.Play)) {
			AnimNameInput.gameObject.SetActive(true);
		} else {
			AnimNameInput.gameObject.SetActive(false);
		}
	}
	public void ChangeAnimName() {
		// If the first input still holds the stored name, the edit came from the second input, so
		// it is copied into the first; otherwise the first is copied into the second. Either way,
		// both fields end up with the new name.
		if (Anims.AnimsList[SM.CurrAnimController.AnimStructs[SM.CurrAnimController.currentAnim].AnimId].AnimName == AnimNameInput.value) {
			AnimNameInput.value = AnimNameInput2.value;
		} else {
			AnimNameInput2.value = AnimNameInput.value;
		}
		Debug.LogWarning("AnimName changed !!! " + AnimNameInput.value);
		Anims.AnimsList[SM.CurrAnimController.AnimStructs[SM.CurrAnimController.currentAnim].AnimId].AnimName = AnimNameInput.value;
		// Clearing IsSaved and then enabling file creation marks the renamed animation as needing
		// to be saved. Reselecting the animation refreshes the views that depend on it.
		Anims.AnimsList[SM.CurrAnimController.AnimStructs[SM.CurrAnimController.currentAnim].AnimId].IsSaved = false;
		AnimGrids[SM.ActiveAnimController].AnimBtnScripts[SM.CurrAnimController.currentAnim].AnimNameLbl.text = AnimNameInput.value;
		SM.AnimFilesCtrlr.EnableAnimFileCreation();
		SM.CurrAnimController.SelectAnimation(SM.CurrAnimController.currentAnim);
	}
	public void RenameAnimCtrlBtn(string animName) {
		AnimGrids[SM.ActiveAnimController].AnimBtnScripts[SM.CurrAnimController.currentAnim].AnimNameLbl.text = animName;
		AnimNameInput.value = animName;
		AnimNameInput2.value = animName;
	}
	public void ShowCurrAnimGrid(int charInd) {
		// Only the grid at charInd can be shown, and only when GridIsActive is true and the mode
		// is paths edit; every other grid is hidden.
		bool showGrid = GridIsActive && SM.EditMode == EditModes.PathsEdit;
		for (int i = 0; i < AnimGrids.Count; i++) {
			if (i == charInd) {
				AnimGrids[i].GridGO.SetActive(showGrid);
			} else {
				AnimGrids[i].GridGO.SetActive(false);
			}
		}

		if (showGrid) {
			SM.BtnsCtrlr.ActivateAddDelBtns();
		}
	}
	public void ShowAnimGridByBtn(bool show) {
		// Because this is the only place gridIsActive changes, hiding the grid here keeps the
		// other show calls hiding it until this button shows it again.
		gridIsActive = show;
		ShowAnimGrid(show);
	}
	public void ShowAnimGrid(bool show) {
		int currCharInd = SM.ActiveAnimController;

		// The requested value is masked by the same two conditions used in ShowCurrAnimGrid.
		show = show && GridIsActive && SM.EditMode == EditModes.PathsEdit;
		AnimGrids[currCharInd].GridGO.SetActive(show);

		SM.BtnsCtrlr.CallAnimFilesBtn.SetActive(show);


		ShowCtrlBtns(show);

		if (show)
			PlaceInputField(AnimGrids[currCharInd].AnimBtnScripts[SM.AnimsControllers[currCharInd].currentAnim].AnimNameLbl.text);
		AnimNameInput.gameObject.SetActive(show);

		SM.BtnsCtrlr.ActivateAddDelBtns();
	}
	public void ShowShowAnimsBtn(bool show) {
		SM.BtnsCtrlr.ShowAnimsBtn.SetActive(show);
	}
	public void ShowAnimsInfos() {
		// Info widgets are hidden while the animation files panel is visible, and each button
		// background narrows from 340 to 144.
		bool show = !SM.AnimFilesCtrlr.IsVis;
		int currCharInd = SM.ActiveAnimController;
		foreach (AnimBtnCtrlr btnsScript in AnimGrids[currCharInd].AnimBtnScripts) {
			btnsScript.AmimModeSprite.gameObject.SetActive(show);
			btnsScript.CyclesCountLbl.gameObject.SetActive(show);
			btnsScript.InbetwCountDispl.gameObject.SetActive(show);
			btnsScript.InbetwLabel.gameObject.SetActive(show);
			btnsScript.BgSprite.width = show ? 340 : 144;
		}
	}
	public void ShowCtrlBtns(bool show) {
		CtrlButtons.SetActive(show);
	}
}

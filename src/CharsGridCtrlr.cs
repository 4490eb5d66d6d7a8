/*
 * Tracks the text meshes that mark each character and colours the selected one. It shows the add
 * and delete character buttons and the markers according to the valid character count.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharsGridCtrlr : MonoBehaviour {

	public GameObject AddCharBtn;
	public GameObject DelCharBtn;
	/// <summary>
	/// MarkSelCharBtn compares list positions with character indices, so meshes must be added in
	/// character order.
	/// </summary>
	List<TextMesh> selCharTextMeshes = new List<TextMesh>();

	void Awake() {
		SM.CharsGridScript = this;
	}
	public void AddGharSelBtn(TextMesh tMesh) {
		selCharTextMeshes.Add(tMesh);

		ShowOrHideCtrlBtns();
	}
	public void ShowOrHideCtrlBtns() {
		// The markers and the delete button show only when there are two or more valid characters.
		// Add stays visible while the count is below MaxCharsCount.
		if (SM.ValidCharsCount > 1) {
			DelCharBtn.SetActive(true);
			foreach (var tm in selCharTextMeshes) {
				tm.GetComponent<Renderer>().enabled = true;
			}
		} else {
			DelCharBtn.SetActive(false);
			foreach (var tm in selCharTextMeshes) {
				tm.GetComponent<Renderer>().enabled = false;
			}
		}
		AddCharBtn.SetActive(SM.ValidCharsCount < Constansts.MaxCharsCount);
	}
	public void MarkSelCharBtn(int charInd) {
		for (int i = 0; i < selCharTextMeshes.Count; i++) {
			if (i == charInd) {
				selCharTextMeshes[i].GetComponent<Renderer>().material.color = Color.red;
			} else {
				selCharTextMeshes[i].GetComponent<Renderer>().material.color = Color.white;
			}
		}
	}
	public void ShowBtns(bool show) {
		if (show) {
			ShowOrHideCtrlBtns();
		} else {
			AddCharBtn.SetActive(false);
			DelCharBtn.SetActive(false);
		}
	}
}

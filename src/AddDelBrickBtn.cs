/*
 * Forwards a button click to ChunkController, adding a brick when add is set and deleting one
 * otherwise.
 */
using UnityEngine;

public class AddDelBrickBtn : MonoBehaviour {

	public ChunksCtrlr ChunkController;
	public bool add;

	void OnClick() {
		if(add == true) {
			ChunkController.AddBrick();
		} else {
			ChunkController.DeleteBrick();
		}
	}
}

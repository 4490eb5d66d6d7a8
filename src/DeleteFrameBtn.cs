/*
 * Raises DeleteFrame. AnimsController ignores the argument and deletes its current frame.
 */
using UnityEngine;

public class DeleteFrameBtn : MonoBehaviour {

	void OnClick() {
		GameEventManager.TriggerDeleteFrame(1);
	}
}

/*
 * Raises ChangeFrame with Step, which AnimsController wraps around the frame count.
 */
using UnityEngine;

public class FrameStep : MonoBehaviour {

	public int Step;

	void OnClick() {
		GameEventManager.TriggerChangeFrame(Step);
	}
}

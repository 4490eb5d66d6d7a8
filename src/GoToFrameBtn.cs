/*
 * Jumps to the frame whose 1-based number is this GameObject's name. int.Parse throws if the name
 * is not an integer.
 */
using UnityEngine;

public class GoToFrameBtn : MonoBehaviour {

	void OnClick() {
		GameEventManager.TriggerGoToFrame(int.Parse(name));
	}

	void OnPress(bool pressed) {
		if(pressed)
			zoomer.TypeOfPan = PanType.Transformation;
		else
			zoomer.TypeOfPan = PanType.Pan;
	}
}

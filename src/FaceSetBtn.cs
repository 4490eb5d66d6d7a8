/*
 * While pressed, sets zoomer's pan type to Transformation, and restores Pan on release.
 */
using UnityEngine;

public class FaceSetBtn : MonoBehaviour {

	void OnPress(bool pressed) {
		if(pressed)
			zoomer.TypeOfPan = PanType.Transformation;
		else
			zoomer.TypeOfPan = PanType.Pan;
	}
}

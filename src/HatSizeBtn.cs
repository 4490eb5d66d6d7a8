/*
 * Scales the hat or prop by Increm multiplied by Constansts.PropScaleStep, through SM.
 */
using UnityEngine;

public class HatSizeBtn : MonoBehaviour {

	public float Increm;

	void OnClick() {
		SM.SetPropOrHatScale(Increm * Constansts.PropScaleStep);
	}
}

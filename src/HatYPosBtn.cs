/*
 * Moves the active character's hat along local y by Increm. A move is applied only if the new
 * height stays strictly between Min and Max, and otherwise the click does nothing.
 */
using UnityEngine;

public class HatYPosBtn : MonoBehaviour {

	public float Increm;
	public float Max;
	public float Min;

	void OnClick() {
		float pos = SM.AnimsControllers[SM.ActiveAnimController].Hat.localPosition.y + Increm;
		if(pos > Min && pos < Max) {
			SM.AnimsControllers[SM.ActiveAnimController].Hat.localPosition = new Vector3(
				SM.AnimsControllers[SM.ActiveAnimController].Hat.localPosition.x,
				pos,
				SM.AnimsControllers[SM.ActiveAnimController].Hat.localPosition.z
				);
		}
	}
}

/*
 * Passes Increm to SM.SetCycleCount on click. The default step is 1.
 */
using UnityEngine;

public class CyclesCountBtn : MonoBehaviour {

	public int Increm = 1;

	void OnClick() {
		SM.SetCycleCount (Increm);
	}
}

/*
 * Passes Increm to SM.SetInbetwCount on click. The default step is 1.
 */
using UnityEngine;

public class InbetwCountBtn : MonoBehaviour {

	public int Increm = 1;

	void OnClick() {
		SM.SetInbetwCount(Increm);
	}
}

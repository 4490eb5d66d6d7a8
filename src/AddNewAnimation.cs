/*
 * Forwards a button click to SM.AddNewAnimation, with no arguments or checks.
 */
using UnityEngine;

public class AddNewAnimation : MonoBehaviour {

	void OnClick() {
		SM.AddNewAnimation();
	}
}

/*
 * Shows a fading message on a single label using a phase machine in FixedUpdate. Its state is
 * static, so any code can call DisplayText once Start has stored the label. Each call restarts the
 * fade-in from alpha 0.
 */
using UnityEngine;

public enum Phase {
	FadeIn,
	Display,
	FadeOut,
	TurnedOff
}

public class DebugDisplay : MonoBehaviour {
	public static float FadeInSpeed = 2;
	public static float DisplayTime = 2;
	public static float FadeOutSpeed = 2;
	static UILabel lbl;

	static float fadeInLast;
	static float displayLast;
	static float fadeOutLast;

	static float DebugLblAlpha;
	static Phase displayPhase;

	void Start() {
		displayPhase = Phase.TurnedOff;
		lbl = transform.GetComponent<UILabel>();
		lbl.enabled = false;
	}

	public static void DisplayText(string text, Color color, float displTime) {
		// Before Start runs, lbl is null and the call does nothing.
		if (lbl != null) {
			// Each call overwrites the shared DisplayTime.
			DisplayTime = displTime;
			DebugLblAlpha = 0f;
			lbl.enabled = true;
			lbl.text = text;
			lbl.color = color;
			displayLast = DisplayTime;
			displayPhase = Phase.FadeIn;
		}
	}
	public static void DisplayText(string text) {
		DisplayText(text, Color.white, 1.5f);
	}
	public static void DisplayText(string text, Color color) {
		DisplayText(text, color, 1.5f);
	}
	public static void DisplayText(string text, float displTime) {
		DisplayText(text, Color.white, displTime);
	}

	//########################################################################
	//							UPDATE
	//########################################################################


	void FixedUpdate() {
		switch (displayPhase) {
		case Phase.FadeIn:
			// With FadeInSpeed 2 and a fixed step of 0.02, alpha rises 0.04 per step and passes
			// 0.9 after 23 steps, about 0.46 seconds.
			if (DebugLblAlpha < 0.9f) {
				DebugLblAlpha += Time.deltaTime * FadeInSpeed;
				lbl.alpha = DebugLblAlpha;
			} else {
				displayPhase = Phase.Display;
			}
			break;
		case Phase.Display:
			if (displayLast > 0) {
				displayLast -= Time.deltaTime;
			} else {
				displayPhase = Phase.FadeOut;
			}
			break;
		case Phase.FadeOut:
			// The label is disabled once alpha falls to 0.1 or below. TurnedOff has no case, so
			// nothing runs until the next DisplayText call.
			if (DebugLblAlpha > 0.1f) {
				DebugLblAlpha -= Time.deltaTime * FadeOutSpeed;
				lbl.alpha = DebugLblAlpha;
			} else {
				displayPhase = Phase.TurnedOff;
				lbl.enabled = false;
			}
			break;
		}
	}
}

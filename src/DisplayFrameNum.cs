/*
 * Writes each frame number from the FrameChanged event into the UILabel on this object.
 */
using UnityEngine;
public class DisplayFrameNum : MonoBehaviour {
    UILabel labelToDisplay;
    void Awake() {
        labelToDisplay = GetComponent<UILabel>();
        GameEventManager.FrameChanged += FrameChanged;
    }

    void FrameChanged(int frameNum) {
        labelToDisplay.text = frameNum.ToString();
    }
}

/*
 * Each click fires the set-pose-to-zero event with argument 1.
 */
using UnityEngine;

public class ZeroPoseBtn : MonoBehaviour {
    void OnClick() {
        GameEventManager.TriggerSetPoseToZero(1);
    }
}

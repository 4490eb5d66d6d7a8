/*
 * On a press, waits 0.01 seconds, then disables the zoomer for this object if the touch is
 * one-finger at that point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RotateParentBone : MonoBehaviour
{
    void OnMouseDown()
    {
        // The string must match the coroutine method's name exactly.
        StartCoroutine("WaitAndCall");
    }

    private IEnumerator WaitAndCall()
    {
        yield return new WaitForSeconds(0.01f);

        if (TouchKit.OneFingerTouch)
        {
            GameEventManager.TriggerDisableZoomer(gameObject);
        }
    }
}

/*
 * Resets the object's world rotation to zero every frame.
 */
using UnityEngine;

public class FreezeRotation : MonoBehaviour
{
    void Update()
    {
        transform.eulerAngles = Vector3.zero;
    }
}

/*
 * Turns the object every frame to face along the line from the main camera toward it.
 */
using UnityEngine;

public class LookAtMainCam : MonoBehaviour
{
    private Transform target;

    void Awake()
    {
        target = Camera.main.transform;
    }

    void LateUpdate()
    {
        transform.rotation = Quaternion.LookRotation(transform.position - target.position);
    }
}

/*
 * Sweeps the object's z rotation repeatedly between Max and Min at Speed degrees per frame,
 * reversing direction after a set number of sweeps. The object deactivates itself displayTime
 * seconds after each enable.
 */
using UnityEngine;
using System.Collections;

public class RotateInRange : MonoBehaviour
{
    public float Min, Max;
    public float Speed;
    public float displayTime = 2;

    float currentRot;

    int count = 1;
    bool clockwise = true;

    void Start()
    {
        currentRot = transform.localEulerAngles.z;

        StartCoroutine(DisableAfterTime());
    }

    /// <summary>
    /// Because count starts at 1, the first direction runs two sweeps; every later direction runs
    /// three, since count restarts at 0 and the direction flips once count is above 2.
    /// </summary>
    void Update()
    {
        if (count > 2)
        {
            count = 0;
            clockwise = !clockwise;
        }

        if (clockwise)
        {
            currentRot -= Speed;

            if (currentRot > Min)
                transform.localEulerAngles = new Vector3(0, 0, currentRot);
            else
            {
                // Reaching Min jumps back to Max, so each clockwise pass restarts from the same
                // end instead of reversing.
                currentRot = Max;
                count++;
            }
        }
        else
        {
            currentRot += Speed;

            if (currentRot < Max)
                transform.localEulerAngles = new Vector3(0, 0, currentRot);
            else
            {
                currentRot = Min;
                count++;
            }
        }
    }

    IEnumerator DisableAfterTime()
    {
        yield return new WaitForSeconds(displayTime);

        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        currentRot = Max;
        count = 1;
        clockwise = true;

        StartCoroutine(DisableAfterTime());
    }
}

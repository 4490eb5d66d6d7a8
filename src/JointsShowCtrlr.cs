/*
 * Shows the helper child that belongs to the active animation controller and fades the panel out
 * over ShowTime seconds. Each child is matched by parsing its name as a number. When the countdown
 * ends, all children are hidden.
 */
using UnityEngine;

public class JointsShowCtrlr : MonoBehaviour
{
    public float ShowTime = 1;

    private UIPanel panel;

    bool isTurnedOn;
    float countdown;

    void Awake()
    {
        SM.JointsDisplayPanel = gameObject;
        panel = transform.GetComponent<UIPanel>();
    }

    public void ShowHelpers()
    {
        countdown = ShowTime;
        isTurnedOn = true;

        panel.alpha = 1;

        foreach (Transform transf in transform)
        {
            // int.Parse throws FormatException on any child whose name is not a whole number.
            if (int.Parse(transf.name) == SM.ActiveAnimController)
            {
                transf.gameObject.SetActive(true);
                foreach (Transform item in transf)
                {
                    item.gameObject.SetActive(true);
                }
            }
        }
    }

    void Update()
    {
        if (isTurnedOn)
        {
            countdown -= Time.deltaTime;
            // Alpha equals the remaining seconds, so with ShowTime 1 it fades linearly from 1 to
            // 0.
            panel.alpha = countdown;

            if (countdown <= 0)
            {
                isTurnedOn = false;

                foreach (Transform transf in transform)
                {
                    transf.gameObject.SetActive(false);
                }
            }
        }
    }
}

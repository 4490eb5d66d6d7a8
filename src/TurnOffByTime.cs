/*
 * After each enable, shows a widget at full alpha for DisplayTime seconds, then fades it out at
 * FadeOutSpeed alpha per second and deactivates the object.
 */
using UnityEngine;

public class TurnOffByTime : MonoBehaviour
{
    public float FadeInSpeed = 2f, DisplayTime = 2f, FadeOutSpeed = 2f;

    UIWidget lbl;
    Phase displayPhase;

    float fadeInLast, displayLast, fadeOutLast, DebugLblAlpha;

    void Awake()
    {
        lbl = transform.GetComponent<UIWidget>();
    }

    /// <summary>
    /// Each enable restarts in the Display phase at alpha 1, skipping FadeIn.
    /// </summary>
    void OnEnable()
    {
        displayPhase = Phase.Display;
        displayLast = DisplayTime;

        DebugLblAlpha = 1f;
        lbl.alpha = DebugLblAlpha;
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed step, so timing follows physics ticks. With
    /// FadeOutSpeed 2, alpha drops from 1 to 0.1 in about 0.45 s.
    /// </summary>
    void FixedUpdate()
    {
        switch (displayPhase)
        {
            case Phase.FadeIn:
                if (DebugLblAlpha < 0.9f)
                {
                    DebugLblAlpha += Time.deltaTime * FadeInSpeed;

                    lbl.alpha = DebugLblAlpha;
                }
                else
                {
                    displayPhase = Phase.Display;
                }

                break;
            case Phase.Display:
                if (displayLast > 0)
                {
                    displayLast -= Time.deltaTime;
                }
                else
                {
                    displayPhase = Phase.FadeOut;
                }

                break;
            case Phase.FadeOut:
                if (DebugLblAlpha > 0.1f)
                {
                    DebugLblAlpha -= Time.deltaTime * FadeOutSpeed;

                    lbl.alpha = DebugLblAlpha;
                }
                else
                {
                    displayPhase = Phase.TurnedOff;

                    gameObject.SetActive(false);
                }

                break;
            default:
                break;
        }

    }
}

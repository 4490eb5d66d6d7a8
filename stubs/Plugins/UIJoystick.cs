// Replacement for the on-screen joystick plug-in (UIJoystick), written from its callers in src/.
using System;
using UnityEngine;

/// <summary>
/// A stick widget: while it is dragged it reports the drag so far since it was pressed, relative to
/// the stick, and reports zero when it is released.
/// </summary>
public class UIJoystick : MonoBehaviour
{
    public event Action<Vector2> JoystickMovedEvent;

    float dragX, dragY;

    void OnPress(bool pressed)
    {
        dragX = dragY = 0f;
        if (!pressed) JoystickMovedEvent?.Invoke(Vector2.zero);
    }

    void OnDrag(Vector2 delta)
    {
        dragX += delta.x;
        dragY += delta.y;
        JoystickMovedEvent?.Invoke(new Vector2(dragX, dragY));
    }
}

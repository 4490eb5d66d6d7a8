// Replacement for TouchKit (touch gesture recognizers), written from its callers in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class TKAbstractGestureRecognizer { }

public class TKPanRecognizer : TKAbstractGestureRecognizer
{
    public Vector2 deltaTranslation;
    public event Action<TKPanRecognizer> gestureRecognizedEvent;
    public event Action<TKPanRecognizer> gestureCompleteEvent;

    internal void Recognized(Vector2 delta)
    {
        deltaTranslation = delta;
        gestureRecognizedEvent?.Invoke(this);
    }

    internal void Complete() { gestureCompleteEvent?.Invoke(this); }
}

public class TKPinchRecognizer : TKAbstractGestureRecognizer
{
    public float deltaScale;
    public event Action<TKPinchRecognizer> gestureRecognizedEvent;
    public event Action<TKPinchRecognizer> gestureCompleteEvent;

    internal void Recognized(float delta)
    {
        deltaScale = delta;
        gestureRecognizedEvent?.Invoke(this);
    }

    internal void Complete() { gestureCompleteEvent?.Invoke(this); }
}

/// <summary>Keeps the added recognizers; the host feeds them its pans and pinches.</summary>
public static class TouchKit
{
    /// <summary>Set by the host while exactly one finger (or the mouse) is down.</summary>
    public static bool OneFingerTouch;

    static readonly List<TKAbstractGestureRecognizer> recognizers = new List<TKAbstractGestureRecognizer>();

    public static void addGestureRecognizer(TKAbstractGestureRecognizer recognizer)
    {
        recognizers.Add(recognizer);
    }

    /// <summary>
    /// Nothing here reads touches: a gesture reaches the recognizers only when the host calls Pan,
    /// EndPan, Pinch or EndPinch, unlike TouchKit, which recognizes gestures from the touch input
    /// itself.
    /// </summary>
    public static void Pan(Vector2 delta)
    {
        foreach (var r in recognizers.ToArray()) (r as TKPanRecognizer)?.Recognized(delta);
    }

    public static void EndPan()
    {
        foreach (var r in recognizers.ToArray()) (r as TKPanRecognizer)?.Complete();
    }

    public static void Pinch(float delta)
    {
        foreach (var r in recognizers.ToArray()) (r as TKPinchRecognizer)?.Recognized(delta);
    }

    public static void EndPinch()
    {
        foreach (var r in recognizers.ToArray()) (r as TKPinchRecognizer)?.Complete();
    }
}

// Replacement for the iOS ReplayKit plug-in (UnityReplayKit, screen recording service), written from its callers in src/.
using UnityEngine;

/// <summary>Stands in for the iOS recording service: keeps the values and prints what it would do.</summary>
public class UnityReplayKit
{
    static UnityReplayKit instance;

    public static UnityReplayKit Instance { get { return instance ?? (instance = new UnityReplayKit()); } }

    public Vector2 WidgetPosition { get; set; }
    public bool IsReplayKitNativeUIVisible { get; set; }

    public void StopRecordingAndShowPreview()
    {
        Debug.Log("ReplayKit: stop recording and show the preview (no iOS recording service here)");
    }
}

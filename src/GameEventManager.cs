/*
 * Static publish-subscribe hub: each event has a Trigger method that raises it for the handlers
 * attached at that moment, so senders and listeners never hold references to each other. Three
 * delegate shapes are used. GameEvent passes only the sending object, TransformEvent adds a
 * character index, and TimelineEvent carries one integer whose meaning depends on the event.
 * Because the events are static, a handler stays attached, and keeps its target object reachable,
 * until it is removed with -=. GhostsManager, for one, removes its TransformationStarted handler
 * in OnDestroy.
 */
using UnityEngine;


public static class GameEventManager
{

    public delegate void GameEvent(GameObject sender);
    public static event GameEvent DisableZoomer;

    public static void TriggerDisableZoomer(GameObject sender)
    {
        // An event with no handlers is null, and invoking it would throw NullReferenceException.
        // Every Trigger method here checks first, so raising an event that nobody listens to does
        // nothing.
        if (DisableZoomer != null)
        {
            // Handlers run in the order they were attached. If one throws, the later ones are not
            // called and the exception reaches whoever called the Trigger method.
            DisableZoomer(sender);
        }
    }

    public static event GameEvent EnableZoomer;

    public static void TriggerEnableZoomer(GameObject sender)
    {
        if (EnableZoomer != null)
        {
            EnableZoomer(sender);
        }
    }

    /// <summary>
    /// charInd and sender are passed on untouched. GhostsManager.ShowGhostPart reads
    /// sender.transform when TransformationStarted fires, so that event needs a real object as
    /// sender.
    /// </summary>
    public delegate void TransformEvent(int charInd, GameObject sender);
    public static event TransformEvent TransformationStarted;

    public static void TriggerTransformationStarted(int charInd, GameObject sender)
    {
        if (TransformationStarted != null)
        {
            TransformationStarted(charInd, sender);
        }
    }

    public static event TransformEvent TransformChanged;

    public static void TriggerTransformChanged(int charInd, GameObject sender)
    {

        if (TransformChanged != null)
        {
            TransformChanged(charInd, sender);
        }
    }

    public static event TransformEvent TransformationEnded;

    public static void TriggerTransformationEnded(int charInd, GameObject sender)
    {
        if (TransformationEnded != null)
        {
            TransformationEnded(charInd, sender);
        }
    }

    public static event TransformEvent BoneSelected;

    public static void TriggerBoneSelected(int charInd, GameObject sender)
    {
        if (BoneSelected != null)
        {
            BoneSelected(charInd, sender);
        }
    }

    public static event GameEvent TargetSelected;

    public static void TriggerTargetSelected(GameObject sender)
    {
        if (TargetSelected != null)
        {
            TargetSelected(sender);
        }
    }
    // ************ Timeline Events ************ //
    public delegate void TimelineEvent(int integer);

    #region frame changed 

    /// <summary>
    /// The integer is forwarded unchanged to every handler. Nothing here checks or clamps it, so
    /// any range rule for a frame index or count belongs to the caller and the handlers.
    /// </summary>
    public static void TriggerFrameChanged(int integer)
    {
        if (FrameChanged != null)
        {
            FrameChanged(integer);
        }
    }

    #endregion

    
    /// <summary>
    /// ChangeFrame and FrameChanged are distinct events with their own handler lists.
    /// TriggerChangeFrame raises only ChangeFrame, and TriggerFrameChanged raises only
    /// FrameChanged.
    /// </summary>
    public static event TimelineEvent ChangeFrame;

    public static event TimelineEvent FrameChanged;

    public static void TriggerChangeFrame(int integer)
    {
        if (ChangeFrame != null)
        {
            ChangeFrame(integer);
        }
    }

    public static event TimelineEvent ShowPaths;

    public static void TriggerShowPaths(int integer)
    {
        if (ShowPaths != null)
        {
            ShowPaths(integer);
        }
    }

    public static event TimelineEvent PlusFrame;

    public static void TriggerPlusFrame(int integer)
    {
        if (PlusFrame != null)
        {
            PlusFrame(integer);
        }
    }

    public static event TimelineEvent DeleteFrame;

    public static void TriggerDeleteFrame(int integer)
    {
        if (DeleteFrame != null)
        {
            DeleteFrame(integer);
        }
    }

    public static event TimelineEvent FramesCountChanged;

    public static void TriggerFramesCountChanged(int integer)
    {
        if (FramesCountChanged != null)
        {
            FramesCountChanged(integer);
        }
    }

    #region GoToFrame 

    public static event TimelineEvent GoToFrame;

    public static void TriggerGoToFrame(int integer)
    {
        if (GoToFrame != null)
        {
            GoToFrame(integer);
        }
    }
    #endregion

    public static event TimelineEvent MirrorBones;

    public static void TriggerMirrorBones(int integer)
    {
        if (MirrorBones != null)
        {
            MirrorBones(integer);
        }
    }

    public static event TimelineEvent CopyPastePose;

    public static void TriggerCopyPastePose(int integer)
    {
        if (CopyPastePose != null)
        {
            CopyPastePose(integer);
        }
    }

    public static event TimelineEvent MultiplyFrames;

    public static void TriggerMultiplyFrames(int integer)
    {
        if (MultiplyFrames != null)
        {
            MultiplyFrames(integer);
        }
    }

    public static event TimelineEvent SetPoseToZero;

    public static void TriggerSetPoseToZero(int integer)
    {
        if (SetPoseToZero != null)
        {
            SetPoseToZero(integer);
        }
    }
    #region go from explorer

    public static event TimelineEvent GoFromExplorer;

    public static void TriggerGoFromExplorer(int integer)
    {
        if (GoFromExplorer != null)
        {
            GoFromExplorer(integer);
        }
    }


    #endregion

    /// <summary>
    /// UnDo and ShowUndoBtn share the TimelineEvent shape but are separate events, so raising one
    /// never raises the other.
    /// </summary>
    public static event TimelineEvent UnDo;
    public static event TimelineEvent ShowUndoBtn;

    public static void TriggerShowUndoBtn(int integer)
    {
        if (ShowUndoBtn != null)
        {
            ShowUndoBtn(integer);
        }
    }

    public static void TriggerUnDo(int integer)
    {
        if (UnDo != null)
        {
            UnDo(integer);
        }
    }
    public static event TimelineEvent ShowPrevLegIKBtn;
    public static void TriggerShowPrevLegIKBtn(int integer)
    {
        if (ShowPrevLegIKBtn != null)
        {
            ShowPrevLegIKBtn(integer);
        }
    }
    public static event TimelineEvent ShowNextLegIKBtn;
    public static void TriggerShowNextLegIKBtn(int integer)
    {
        if (ShowNextLegIKBtn != null)
        {
            ShowNextLegIKBtn(integer);
        }
    }
}

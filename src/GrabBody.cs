using UnityEngine;
using System.Collections;

/// <summary>
/// Drag handle for a whole character; Body is what moves, while the grab offset is measured from
/// this object's own position.
/// </summary>
public class GrabBody : MonoBehaviour, ITarget
{
    public Transform Body;
    public int CharInd;

    private Vector3 screenPoint;
    private Vector3 offset;

    public void OnMouseDown()
    {
        if (TouchKit.OneFingerTouch)
        {
            SM.wasTransform = true;
            zoomer.TypeOfPan = PanType.Transformation;

            SM.SelectCharacter(CharInd);
            GameEventManager.TriggerTargetSelected(Body.gameObject);
            GameEventManager.TriggerTransformationStarted(CharInd, Body.gameObject);

            // Keeps the object's screen depth so the drag stays on a plane at that camera
            // distance.
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);

            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

            // Waits briefly before disabling the zoomer, so a release within that delay leaves it
            // enabled.
            StartCoroutine("WaitAndCall");
        }
    }

    public void OnMouseDrag()
    {
		if (SM.wasTransform && SM.EditMode == EditModes.AnimationEdit) 
		{
			Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);

            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;

            // Moving half the remaining distance each frame smooths the drag, so Body trails the
            // pointer.
            Body.position = Vector3.Lerp(Body.position, curPosition, 0.5f);
            // Offset is rebuilt from Body's new position, so the lag carries into the next frame
            // instead of snapping.
            offset = Body.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        }
    }

    public void OnMouseUp()
    {
        if (SM.wasTransform)
        {
            zoomer.TypeOfPan = PanType.Pan;
            GameEventManager.TriggerTransformationEnded(CharInd, Body.gameObject);
            GameEventManager.TriggerShowUndoBtn(1);
        }

        // Cleared on every release, even when no drag started here.
        SM.wasTransform = false;
    }

    private IEnumerator WaitAndCall()
    {
        yield return new WaitForSeconds(0.01f);

        if (SM.wasTransform)
        {
            GameEventManager.TriggerDisableZoomer(Body.gameObject);
        }
    }

}

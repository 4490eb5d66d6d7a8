using UnityEngine;
using System.Collections;

/// <summary>
/// Drag handle for a whole character; Body is what moves, and the grab offset is measured from
/// Body's position at this object's screen depth.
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

            offset = Body.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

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

            // Body follows the pointer by the whole distance it moved since the press.
            Body.position = curPosition;
            // Offset is rebuilt from Body's new position, so it stays the one taken at the press.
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

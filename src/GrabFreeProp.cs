/*
 * Lets a one-finger press drag this object's parent over the ground, keeping the parent's height.
 * It then drops the parent onto any layer-12 surface found below it. The press sets
 * SM.wasTransform and switches the zoomer to transformation. Drag frames move the parent only
 * while that flag holds, and release clears the flag and restores panning.
 */
using UnityEngine;

public class GrabFreeProp : MonoBehaviour {

    private Transform Body;
    private Vector3 screenPoint;
    private Vector3 offset;

    private Vector3 topPos;
    private LayerMask layerMask = 1;

    private void Awake()
    {
        // The collider sits on this child, but the parent is what moves; the drag depth is read
        // from this child's position.
        Body = transform.parent;
        // The floor raycast hits layer 12 only.
        layerMask = 1 << 12;
    }

    public void OnMouseDown()
    {
        if (TouchKit.OneFingerTouch)
        {
            SM.wasTransform = true;
            zoomer.TypeOfPan = PanType.Transformation;

            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);

            offset = Body.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        }
    }

    public void OnMouseDrag()
    {
        if (SM.wasTransform)
        {
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);

            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;

            Body.position = new Vector3(curPosition.x, Body.position.y, curPosition.z);

            // snap to floors
            topPos = new Vector3(Body.position.x, 20, Body.position.z);
            RaycastHit hit;
            // The ray starts at height 20, so only surfaces below y = 20 can catch the prop; with
            // no hit the prop keeps the height it had.
            if (Physics.Raycast(topPos, Vector3.down, out hit, Mathf.Infinity, layerMask))
            {
                Body.position = new Vector3(hit.point.x, hit.point.y, hit.point.z);
            }

            // Rebuilt after the snap, so the kept height and the hit point carry into the next
            // frame's offset instead of being lost.
            offset = Body.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        }
    }

    public void OnMouseUp()
    {
        if (SM.wasTransform)
        {
            zoomer.TypeOfPan = PanType.Pan;
        }

        // Cleared on every release, even when no drag was started.
        SM.wasTransform = false;
    }

}

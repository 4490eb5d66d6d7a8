/*
 * Drags a path node with one finger at its screen depth, and can snap it onto layer-12 surfaces
 * below. A press sets SM.wasTransform and switches the zoomer to transformation. Drag frames move
 * the node itself while that flag holds. Release clears the flag and restores panning.
 */
using UnityEngine;

public class GrabPathNode : MonoBehaviour {

    private Vector3 screenPoint;
    private Vector3 offset;

    private Vector3 topPos;
    private LayerMask layerMask = 1;

    private void Awake()
    {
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

            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        }
    }

    public void OnMouseDrag()
    {
        if (SM.wasTransform)
        {
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);

            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;

            // SnapToFloor is read on each drag frame, so toggling it mid-drag takes effect on the
            // next frame.
            if (SM.SnapToFloor)
            {
                // In snap mode the node keeps its current height, and only a raycast hit replaces
                // it.
                transform.position = new Vector3(curPosition.x, transform.position.y, curPosition.z);

                // snap to floors
                topPos = new Vector3(transform.position.x, 20, transform.position.z);
                RaycastHit hit;
                // The ray runs down from height 20; with no hit the node stays at its kept height.
                if (Physics.Raycast(topPos, Vector3.down, out hit, Mathf.Infinity, layerMask))
                {
                    transform.position = new Vector3(hit.point.x, hit.point.y, hit.point.z);
                }
            }
            else
            {
                // In free mode the node follows the pointer fully in 3D at the depth taken at the
                // press.
                transform.position = curPosition;
            }

            // Rebuilt after the move or snap, so the next frame starts from where the node is.
            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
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

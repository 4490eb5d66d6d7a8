/*
 * Recycles a vertical scroll list. When the content moves a full cell past either end, it asks
 * SM.AnimFilesCtrlr to relabel by one step and shifts the content back by one cell height. The
 * view stays restricted to its panel except when CanMove is true and neither CanMoveToStart nor
 * CanMoveToEnd is.
 */
using UnityEngine;

public class ScrollRepositor : MonoBehaviour
{
    UIScrollView scrlWiew;
    UIGrid childGrid;

    void Awake()
    {
        scrlWiew = gameObject.GetComponent<UIScrollView>();
        // The grid comes from the first child, and its cellHeight sets the size of each shift.
        childGrid = transform.GetChild(0).GetComponent<UIGrid>();
    }

    void Update()
    {
        if (!SM.AnimFilesCtrlr.CanMove)
        {
            scrlWiew.restrictWithinPanel = true;
        }
        else
        {
            if (SM.AnimFilesCtrlr.CanMoveToStart || SM.AnimFilesCtrlr.CanMoveToEnd)
                scrlWiew.restrictWithinPanel = true;
            else
                scrlWiew.restrictWithinPanel = false;
        }

        // Between the two checks y rests in [0, cellHeight), so a move is undone by neither.
        if (transform.localPosition.y >= childGrid.cellHeight && SM.AnimFilesCtrlr.CanMoveToEnd)
        {
            SM.AnimFilesCtrlr.MoveToEnd();
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - childGrid.cellHeight, transform.localPosition.z);
        }

        if (transform.localPosition.y < 0 && SM.AnimFilesCtrlr.CanMoveToStart)
        {
            SM.AnimFilesCtrlr.MoveToStart();
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + childGrid.cellHeight, transform.localPosition.z);
        }
    }
}

using UnityEngine;

/// <summary>
/// Horizontal counterpart for PersGridCtrl: keeps the content's x in (-cellWidth, 0] by relabelling
/// and shifting it by one cell.
/// </summary>
public class ScrollRepositorHoriz : MonoBehaviour
{
    PersGridCtrl persBtnsCtrlr;
    UIGrid childGrid;

    void Awake()
    {
        persBtnsCtrlr = gameObject.GetComponent<PersGridCtrl>();
        childGrid = transform.GetChild(0).GetComponent<UIGrid>();
    }

    void Update()
    {
        ReposScroll();
    }

    void ReposScroll()
    {
        // Drag right past 0 shows earlier items; the shift left keeps the view in place.
        if (transform.localPosition.x > 0)
        {
            persBtnsCtrlr.MoveToStart();
            transform.localPosition = new Vector3(transform.localPosition.x - childGrid.cellWidth,
                transform.localPosition.y, transform.localPosition.z);
        }

        if (transform.localPosition.x <= -childGrid.cellWidth)
        {
            persBtnsCtrlr.MoveToEnd();
            transform.localPosition = new Vector3(transform.localPosition.x + childGrid.cellWidth,
                transform.localPosition.y, transform.localPosition.z);
        }
    }
}

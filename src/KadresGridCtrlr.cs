/*
 * Keeps one numbered button per animation frame in a grid, driven by two GameEventManager events
 * subscribed in Awake and removed in OnDestroy. Buttons are created once and reused. Surplus
 * buttons are moved under this object and hidden, and they return to the grid when the frame count
 * grows again. FrameChanged lights the current frame's label while the others stay at DigitAlpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class KadresGridCtrlr : MonoBehaviour
{
    public float BtmHeight = 30;
    public int BorderHeight = 16;

    public UIFont FontOfNums;
    public UIAtlas Atlas;
    public string FrameSprite;
    public float BtmWidth;
    public float DigitAlpha = 0.25f;
    public float BorderPosY;

    private List<UILabel> framesLebels = new List<UILabel>();

    private UIGrid grid;
    private GameObject gridGO;
    private List<GameObject> btnsList = new List<GameObject>();

    private int lastFrameLabel;

    void Awake()
    {
        GameEventManager.FramesCountChanged += FramesCountChanged;
        GameEventManager.FrameChanged += FrameChanged;

        grid = gameObject.GetComponentInChildren<UIGrid>();
        gridGO = grid.gameObject;
    }

    void FramesCountChanged(int fCount)
    {
        // Example: 3 buttons and fCount 5 create buttons 4 and 5. The loop below then re-shows 1
        // to 5, while fCount 2 with 5 buttons keeps 1 and 2 and parks 3 to 5.
        if (fCount >= btnsList.Count)
        {
            for (int i = btnsList.Count; i < fCount; i++)
            {
                AddButtonOnGrid(gridGO, i + 1);
            }
        }
        for (int i = 0; i < btnsList.Count; i++)
        {
            if (i >= fCount)
            {
                DeleteButtonOnGrid(i);
            }
            else
            {
                AddButtonOnGrid(gridGO, i + 1);
            }
        }
    }

    /// <summary>
    /// frameNum is a 1-based frame number; a button is created only when the list is shorter than
    /// that number, otherwise the existing one is moved back under the grid and shown.
    /// </summary>
    void AddButtonOnGrid(GameObject go, int frameNum)
    {
        if (btnsList.Count < frameNum)
        {
            CreateBtnOnGrid(go, frameNum);
        }
        else
        {
            btnsList[frameNum - 1].transform.parent = go.transform;
            btnsList[frameNum - 1].SetActive(true);
        }


        grid.Reposition();
    }

    void CreateBtnOnGrid(GameObject go, int frameNum)
    {
        GameObject childItem = NGUITools.AddChild(go);
        childItem.name = frameNum.ToString();

        BoxCollider col = NGUITools.AddWidgetCollider(childItem);
        col.size = new Vector3(BtmWidth, BtmHeight, 1f);

        UISprite bord = NGUITools.AddWidget<UISprite>(childItem);
        bord.atlas = Atlas;
        bord.spriteName = FrameSprite;
        bord.type = UIBasicSprite.Type.Simple;
        bord.width = (int)BtmWidth + 5;
        bord.height = (int)BtmHeight + 4;
        bord.name = FrameSprite;
        bord.alpha = 0.5f;

        UILabel lbl = NGUITools.AddWidget<UILabel>(childItem);
        lbl.bitmapFont = FontOfNums;
        lbl.text = childItem.name;
        // Quarter-size label at scale 4 fills the button.
        lbl.width = (int)BtmWidth / 4;
        lbl.height = (int)BtmHeight / 4;
        lbl.transform.localScale = new Vector3(4, 4, 4);
        lbl.alpha = DigitAlpha;
        framesLebels.Add(lbl);

        btnsList.Add(childItem);

        // Points at the newest label, so a FrameChanged for that frame skips the dimming pass.
        lastFrameLabel = framesLebels.Count - 1;

        childItem.AddComponent<GoToFrameBtn>();
        childItem.AddComponent<UIDragScrollView>();
    }

    void DeleteButtonOnGrid(int frameNum)
    {
        // Here frameNum is a 0-based index into btnsList.
        btnsList[frameNum].transform.parent = transform;
        btnsList[frameNum].SetActive(false);
    }

    /// <summary>
    /// frameNum is a 1-based frame number. Labels are dimmed and this frame is fully lit only when
    /// the frame actually changes.
    /// </summary>
    void FrameChanged(int frameNum)
    {
        if (frameNum - 1 != lastFrameLabel)
        {
            foreach (var item in framesLebels)
            {
                item.alpha = DigitAlpha;
            }
            framesLebels[frameNum - 1].alpha = 1;
        }

        lastFrameLabel = frameNum - 1;
    }

    /// <summary>
    /// Repositions on re-enable so hidden or moved buttons are laid out again.
    /// </summary>
    void OnEnable()
    {
        grid.Reposition();
    }

    void OnDestroy()
    {
        GameEventManager.FramesCountChanged -= FramesCountChanged;
        GameEventManager.FrameChanged -= FrameChanged;
    }
}

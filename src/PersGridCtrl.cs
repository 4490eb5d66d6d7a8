/*
 * Keeps a fixed pool of BtnsCount sprite buttons on an NGUI grid and relabels them, so that the
 * pool can scroll through a longer list of items of one ItemsType. For each type, startItemIndex
 * stores the index of the item on the first button, and itemsCount stores the list length. Button
 * i shows item start + i, wrapping past the end of the list. MoveToEnd and MoveToStart move that
 * index by one and relabel every button, and RefreshBtnsForItems switches the type, its atlas and
 * all labels. SetItem maps an item name back to its list index and applies it through SM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PersGridCtrl: MonoBehaviour
{
    /// <summary>
    /// Number of pooled buttons, created once in MakeBtns; after that the pool is only relabelled,
    /// never resized.
    /// </summary>
    public int BtnsCount;
    /// <summary>
    /// Atlas names under Resources/Atlases, indexed by the ItemsType value. Awake uses entry 0 and
    /// RefreshBtnsForItems uses the entry for the chosen type, so there needs to be one entry per
    /// enum value, in enum order.
    /// </summary>
    public string[] Atlases;
    public ItemsType TypeOfItems;

    public UIGrid _grid;
    GameObject gridGO;

    /// <summary>
    /// Guards MakeBtns so the pool is built at most once per component.
    /// </summary>
    bool isMaked = false;

    /// <summary>
    /// Sprites of the pooled buttons in grid order; a sprite's position in this list is the offset
    /// added to the start index.
    /// </summary>
    List<UISprite> itemsSprites =  new List<UISprite>();
    /// <summary>
    /// Per-type index of the item shown on the first button, sized in Awake to the number of
    /// ItemsType names and kept across type switches, so each type resumes where it was left.
    /// </summary>
    int[] startItemIndex;
    /// <summary>
    /// Per-type list lengths, sized in Awake. The wrap logic in CorrectItemsStartIndex and
    /// GetItemsBtnOffset reads them, so they need to hold the real counts before any scrolling or
    /// refresh.
    /// </summary>
    public int[] itemsCount;

    UIAtlas currAtlas;
    string atlasesFolder = "Atlases/";

    void Awake()
    {
        // Loads the Atlases[0] atlas before MakeBtns runs, so every new button starts with it.
        currAtlas = (UIAtlas)Resources.Load(atlasesFolder + Atlases[0], typeof(UIAtlas));

        gridGO = _grid.gameObject;

        startItemIndex = new int[Enum.GetNames(typeof(ItemsType)).Length];
        itemsCount = new int[Enum.GetNames(typeof(ItemsType)).Length];

        // Registers with SM before the buttons are built, so other code can reach this controller
        // as SM.ItemsSelector.
        SM.ItemsSelector = this;
        MakeBtns();
    }

    void MakeBtns()
    {
        if (!isMaked)
        {
            for (int i = 0; i < BtnsCount; i++)
            {
                // Each button starts named and drawn as Constansts.none until RefreshBtnsForItems
                // gives it a real item.
                CreateBtnOnGrid(gridGO, Constansts.none);
            }

            // Lays the new children out in cells before the grid is shifted below.
            _grid.Reposition();

            // Starts the grid shifted left by half the screen width; ScrollRepositorHoriz then
            // keeps x between -cellWidth and 0 by recycling.
            gridGO.transform.localPosition = new Vector3(-Screen.width / 2f, gridGO.transform.localPosition.y,
                gridGO.transform.localPosition.z);

            isMaked = true;
        }
    }

    /// <summary>
    /// Each enable re-lays the grid a moment later through ReposGridWithDelay.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(ReposGridWithDelay());
    }

    /// <summary>
    /// Adds one child button with a collider the size of one grid cell, a 128x128 sprite, a
    /// SetItemBtn linked back here, and a UIDragScrollView so that dragging the button drags the
    /// scroll view.
    /// </summary>
    void CreateBtnOnGrid(GameObject go, string nameOfItem)
    {
        GameObject child = NGUITools.AddChild(go);

        child.name = nameOfItem;

        BoxCollider boxCollider = NGUITools.AddWidgetCollider(child);
        boxCollider.size = new Vector3(_grid.cellWidth, _grid.cellHeight, 1);

        UISprite btnSprite = child.AddComponent<UISprite>();

        btnSprite.atlas = currAtlas;
        btnSprite.spriteName = nameOfItem;
        btnSprite.width = 128;
        btnSprite.height = 128;

        itemsSprites.Add(btnSprite);

        child.AddComponent<SetItemBtn>().ItemsController = this;
        child.AddComponent<UIDragScrollView>();
    }

    IEnumerator ReposGridWithDelay()
    {
        yield return new WaitForSeconds(0.1f);

        _grid.Reposition();
    }

    /// <summary>
    /// Advances the window by one item and relabels every button; ScrollRepositorHoriz calls it
    /// once the content reaches -cellWidth. With 10 items and start 9, start becomes 10, wraps to
    /// 0, and the buttons show items 0, 1, 2 and so on.
    /// </summary>
    public void MoveToEnd()
    {
        startItemIndex[(int)TypeOfItems]++;

        CorrectItemsStartIndex();

        for (int i = 0; i < itemsSprites.Count; i++)
        {
            int itemInd = startItemIndex[(int)TypeOfItems] + i;

            // An index at or past the list end wraps to the list start through GetItemsBtnOffset.
            if (itemInd >= itemsCount[(int)TypeOfItems])
            {
                itemInd = GetItemsBtnOffset(i);
            }

            // Each case reads the item's resource name from the list SM holds for that type and
            // writes it into the button's GameObject name; SetItem compares against these same
            // resource names.
            switch (TypeOfItems)
            {
                case ItemsType.characters:
                    itemsSprites[i].name = SM.TrsRestore.CharsDefs[itemInd].TrsResourceName;
                    break;
                case ItemsType.handProps:
                    itemsSprites[i].name = SM.PropsStoreScript.PropsInfos[itemInd].PropMeshResource;
                    break;
                case ItemsType.mcSkins:
                    itemsSprites[i].name = SM.InAppSkinsCtrlr.mapsResources[itemInd];
                    break;
                case ItemsType.objects:
                    itemsSprites[i].name = SM.ObjectsStoreScript.ObjsInfos[itemInd].PropMeshResource;
                    break;
                case ItemsType.caps:
                    itemsSprites[i].name = SM.HatsStoreScript.HatsInfos[itemInd].PropMeshResource;
                    break;
                default:
                    break;
            }
            // The sprite name equals the resource name, so the atlas for this type needs a sprite
            // under each item's name.
            itemsSprites[i].spriteName = itemsSprites[i].name;
        }
    }

    /// <summary>
    /// Mirror of MoveToEnd: steps the window back one item, wrapping from 0 to the last item, then
    /// relabels every button the same way.
    /// </summary>
    public void MoveToStart()
    {
        startItemIndex[(int)TypeOfItems]--;

        CorrectItemsStartIndex();

        for (int i = 0; i < itemsSprites.Count; i++)
        {
            int itemInd = startItemIndex[(int)TypeOfItems] + i;

            if (itemInd >= itemsCount[(int)TypeOfItems])
            {
                itemInd = GetItemsBtnOffset(i);
            }

            switch (TypeOfItems)
            {
                case ItemsType.characters:
                    itemsSprites[i].name = SM.TrsRestore.CharsDefs[itemInd].TrsResourceName;
                    break;
                case ItemsType.handProps:
                    itemsSprites[i].name = SM.PropsStoreScript.PropsInfos[itemInd].PropMeshResource;
                    break;
                case ItemsType.mcSkins:
                    itemsSprites[i].name = SM.InAppSkinsCtrlr.mapsResources[itemInd];
                    break;
                case ItemsType.objects:
                    itemsSprites[i].name = SM.ObjectsStoreScript.ObjsInfos[itemInd].PropMeshResource;
                    break;
                case ItemsType.caps:
                    itemsSprites[i].name = SM.HatsStoreScript.HatsInfos[itemInd].PropMeshResource;
                    break;
                default:
                    break;
            }
            itemsSprites[i].spriteName = itemsSprites[i].name;
        }
    }

    /// <summary>
    /// Wraps the current type's start index into 0 to itemsCount - 1. With 5 items, 5 becomes 0 and
    /// -1 becomes 4.
    /// </summary>
    void CorrectItemsStartIndex()
    {
        if (startItemIndex[(int)TypeOfItems] >= itemsCount[(int)TypeOfItems])
            startItemIndex[(int)TypeOfItems] = 0;
        if (startItemIndex[(int)TypeOfItems] < 0)
            startItemIndex[(int)TypeOfItems] = itemsCount[(int)TypeOfItems] - 1;
    }

    /// <summary>
    /// Wrapped item index for button btnInd once start + btnInd passes the list end. With start 8,
    /// button 3 and 10 items: 8 + 3 - 10 = 1.
    /// </summary>
    int GetItemsBtnOffset(int btnInd)
    {
        return (startItemIndex[(int)TypeOfItems] + btnInd - itemsCount[(int)TypeOfItems]);
    }

    /// <summary>
    /// Searches the current type's list for the entry whose resource name equals itemName, applies
    /// its index through SM, then shows that type's tweak buttons. A match returns early, so
    /// Resources.UnloadUnusedAssets at the end runs only when nothing matches.
    /// </summary>
    public void SetItem(string itemName)
    {
        switch (TypeOfItems)
        {
            case ItemsType.characters:
                for (int p = 0; p < SM.TrsRestore.CharsDefs.Count; p++)
                {
                    if (SM.TrsRestore.CharsDefs[p].TrsResourceName == itemName)
                    {
                        SM.SetPersType((byte)p);
                        SM.MenuCtrlrScript.ShowLimbsTweakBtns();
                        return;
                    }
                }
                break;
            case ItemsType.handProps:
                for (int pr = 0; pr < SM.PropsStoreScript.PropsInfos.Count; pr++)
                {
                    if (SM.PropsStoreScript.PropsInfos[pr].PropMeshResource == itemName)
                    {
                        SM.SetupProps((byte)pr);
                        SM.MenuCtrlrScript.ShowPropScaleBtns();
                        return;
                    }
                }
                break;
            case ItemsType.mcSkins:
                for (int m = 0; m < SM.InAppSkinsCtrlr.mapsResources.Count; m++)
                {
                    if (SM.InAppSkinsCtrlr.mapsResources[m] == itemName)
                    {
                        SM.SetSkin(SM.InAppSkinsCtrlr.GetTexture(itemName));
                        // Records the chosen list index and clears the user-texture flag in the
                        // active character's mesh data.
                        SM.MeshControllers[SM.ActiveAnimController].MeshesStruct.TextureFileIndex = m;
                        SM.MeshControllers[SM.ActiveAnimController].MeshesStruct.UserTexture = false;
                        return;
                    }
                }
                break;
            case ItemsType.objects:
                for (int o = 0; o < SM.ObjectsStoreScript.ObjsInfos.Count; o++)
                {
                    if (SM.ObjectsStoreScript.ObjsInfos[o].PropMeshResource == itemName)
                    {
                        SM.SetupObject((byte)o);

                        // Checked after SetupObject runs: the colour button shows only for a Ball
                        // object and the image button only for a FlyBall.
                        SM.BtnsCtrlr.SelColorBtn.SetActive(SM.TypeOfObject == SpecKods.Ball);
                        SM.BtnsCtrlr.GetImageBtn.SetActive(SM.TypeOfObject == SpecKods.FlyBall);
                        return;
                    }
                }
                break;
            case ItemsType.caps:
                for (int h = 0; h < SM.HatsStoreScript.HatsInfos.Count; h++)
                {
                    if (SM.HatsStoreScript.HatsInfos[h].PropMeshResource == itemName)
                    {
                        SM.SetupHat((byte)h);
                        SM.MenuCtrlrScript.ShowHatBtns();
                        return;
                    }
                }
                break;
            default:
                break;
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Switches the pool to another item type. Each button gets that type's atlas and the item at
    /// the stored start index plus its offset, so scrolling resumes where that type was last left.
    /// </summary>
    public void RefreshBtnsForItems(ItemsType typeOfItems)
    {
        TypeOfItems = typeOfItems;

        for (int i = 0; i < itemsSprites.Count; i++)
        {
            int itemInd = startItemIndex[(int)TypeOfItems] + i;

            if (itemInd >= itemsCount[(int)TypeOfItems])
            {
                itemInd = GetItemsBtnOffset(i);
            }
            
            // Loaded once per button from Atlases/ plus this type's atlas name.
            itemsSprites[i].atlas = (UIAtlas)Resources.Load(atlasesFolder + Atlases[(int)TypeOfItems], typeof(UIAtlas));

            switch (TypeOfItems)
            {
                case ItemsType.characters:
                    itemsSprites[i].name = SM.TrsRestore.CharsDefs[itemInd].TrsResourceName;
                    break;
                case ItemsType.handProps:
                    itemsSprites[i].name = SM.PropsStoreScript.PropsInfos[itemInd].PropMeshResource;
                    break;
                case ItemsType.mcSkins:
                    itemsSprites[i].name = SM.InAppSkinsCtrlr.mapsResources[itemInd];
                    break;
                case ItemsType.objects:
                    itemsSprites[i].name = SM.ObjectsStoreScript.ObjsInfos[itemInd].PropMeshResource;

                    // Placed inside the loop, so these run once per button with the same result
                    // each time.
                    SM.BtnsCtrlr.SelColorBtn.SetActive(SM.TypeOfObject == SpecKods.Ball);
                    SM.BtnsCtrlr.GetImageBtn.SetActive(SM.TypeOfObject == SpecKods.FlyBall);
                    break;
                case ItemsType.caps:
                    itemsSprites[i].name = SM.HatsStoreScript.HatsInfos[itemInd].PropMeshResource;

                    // The hat tweak buttons follow whether the active character's hat object is
                    // active.
                    SM.BtnsCtrlr.TweakHatBtns.SetActive(SM.AnimsControllers[SM.ActiveAnimController].Hat.gameObject.activeSelf);
                    break;
                default:
                    break;
            }
            itemsSprites[i].spriteName = itemsSprites[i].name;
        }

        // Releases assets that nothing references any more after the atlas swap.
        Resources.UnloadUnusedAssets();
    }
}

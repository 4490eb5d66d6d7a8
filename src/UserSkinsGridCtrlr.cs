/*
 * Shows up to MaxBtnsCount PNG images as buttons in an NGUI grid, taken from one of two folders
 * under Application.persistentDataPath: /mcSkins for user skins or /propMaps for prop maps.
 * TypeOfItems chooses which folder, texture list and active index every method works on. One pool
 * of SetUserSkinBtn buttons serves both kinds; refilling a list hides every button, then reuses or
 * creates one per loaded image in file order. Loading runs from CopySkinToAppFolder or DeleteMap
 * through UpdateUserSkinsGrid to FillPngList, which crops each image and places its button. The
 * add and delete buttons on SM.BtnsCtrlr are then shown or hidden by the list size, and
 * SetSkinTextureByInd highlights a button and can also apply its image through SM.
 */
using System.IO;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class UserSkinsGridCtrlr : MonoBehaviour {

    public UIAtlas Atlas;
    public UIFont FontForInfo;
    public int BtmWidth = 200;
    public int BtmHeight = 100;

    public string BorderSprite;
    public string PlashkaSprite;
    public int MaxBtnsCount = 5;

    public Material UserPropMtl;
    public Texture2D LtlMap;
    /// <summary>
    /// Index into TexturesPNG of the highlighted skin. DeleteMap uses it to find the file to delete
    /// and pulls it back when it falls past the end.
    /// </summary>
    [HideInInspector]
    public int ActiveTexture;
    /// <summary>
    /// Index into PropMaps of the highlighted prop map, handled by DeleteMap in the same way as
    /// ActiveTexture.
    /// </summary>
    [HideInInspector]
    public int ActivePropMap;

    /// <summary>
    /// Every branching method reads this, so set it through RefreshBtnsForItems before calling the
    /// others. Awake leaves it at userProps.
    /// </summary>
    [HideInInspector]
    public ItemsType TypeOfItems = ItemsType.userSkins;

    private UIGrid _grid;
    private GameObject gridGO;
    /// <summary>
    /// Shared by both item kinds: button i shows entry i of whichever list was loaded last. Buttons
    /// past the loaded count sit inactive under this object instead of under the grid.
    /// </summary>
    public List<SetUserSkinBtn> UserSkinBtns;
    private int borderWidth;
    private int borderHeight;
    public List<Texture2D> TexturesPNG;
    /// <summary>
    /// Filled by FillPngList like TexturesPNG, and read from outside only through GetPropTexture
    /// and GetPropsCount.
    /// </summary>
    private List<Texture2D> PropMaps;
    private string skinsFolder = "/mcSkins";
    private string propsFolder = "/propMaps";
    private string path;
    private bool infoCreated;
    private GameObject infoGO;

    void Awake()
    {
        SM.UserSkinsCtrlr = this;
        
        // The border sprite and the collider are 20 units larger each way than the image, for
        // example 220 by 120 with the default 200 by 100.
        borderWidth = BtmWidth + 20;
        borderHeight = BtmHeight + 20;
        _grid = gameObject.GetComponentInChildren<UIGrid>();
        gridGO = _grid.gameObject;
        UserSkinBtns = new List<SetUserSkinBtn>();
        TexturesPNG = new List<Texture2D>();
        PropMaps = new List<Texture2D>();

        path = Application.persistentDataPath;
        // Only the skins folder passes addInfo, so AddInfo runs only when that folder did not
        // exist yet.
        CheckFolder(path+skinsFolder, true);
        CheckFolder(path+propsFolder, false);
        // Skins are loaded first and props second with the same button pool. After Awake the
        // buttons therefore show prop maps and TypeOfItems stays userProps, while TexturesPNG is
        // still filled for SM.TextureForSkinMesh.
        TypeOfItems = ItemsType.userSkins;
        UpdateUserSkinsGrid();

        TypeOfItems = ItemsType.userProps;
        UpdateUserSkinsGrid();


    }

    void CheckFolder(string fullPath, bool addInfo)
    {
        if (!Directory.Exists(fullPath))
        {
            Directory.CreateDirectory(fullPath);
            if (addInfo)
            {
                AddInfo();
            }
        }
    }

    /// <summary>
    /// Copies a file the user picked into the current kind's folder under its own file name.
    /// File.Copy without the overwrite flag throws IOException when the target exists, so an older
    /// file of that name is deleted first. With any other TypeOfItems nothing is copied.
    /// </summary>
    public void CopySkinToAppFolder(string sourceFile)
    {
        string destFolder = string.Empty;

        switch (TypeOfItems)
        {
            case ItemsType.userSkins:
                destFolder = path + skinsFolder;
                break;
            case ItemsType.userProps:
                destFolder = path + propsFolder;
                break;
            default:
                break;
        }

        if (destFolder != string.Empty)
        {
            string fileName = Path.GetFileName(sourceFile);
            if (File.Exists(destFolder + Constansts.Slash + fileName))
            {
                File.Delete(destFolder + Constansts.Slash + fileName);

            }
            File.Copy(sourceFile, destFolder + Constansts.Slash + fileName);
            UpdateUserSkinsGrid();
            DebugDisplay.DisplayText( fileName +" copied");
        }
    }

    /// <summary>
    /// Works only on iPhone builds and does nothing elsewhere. The file name is the clock's ticks
    /// at the save, so each save writes a file of its own.
    /// </summary>
    public void CopySkinToAppFolder(Texture2D textureParam)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string fileName = DateTime.Now.Ticks + ".png";
            string destFolder = string.Empty;
            switch (TypeOfItems)
            {
                case ItemsType.userSkins:
                    destFolder = path + skinsFolder;
                    break;
                case ItemsType.userProps:
                    destFolder = path + propsFolder;
                    break;
                default:
                    break;
            }
            if (destFolder != string.Empty)
            {
                // Unlike the other overload, this one creates the folder again if it is missing;
                // addInfo is false, so AddInfo is not called.
                CheckFolder(destFolder, false);
                byte[] bytes = textureParam.EncodeToPNG();
                if (File.Exists(destFolder + Constansts.Slash + fileName))
                {
                    File.Delete(destFolder + Constansts.Slash + fileName);
                }
                File.WriteAllBytes(destFolder + Constansts.Slash + fileName, bytes);
                UpdateUserSkinsGrid();
            }
        }
    }
    
    /// <summary>
    /// Reloads the current kind's list from disk and refreshes its buttons and the add and delete
    /// buttons. For skins it also reads the IsUserTexture and UserSkin preferences. The saved index
    /// is applied only when it lies inside the loaded list: UserSkin 3 with three images, indexes 0
    /// to 2, is ignored.
    /// </summary>
    public void UpdateUserSkinsGrid()
    {

        string destFolder = string.Empty;
        switch (TypeOfItems)
        {
            case ItemsType.userSkins:
                destFolder = path + skinsFolder;
                FillPngList(TexturesPNG, destFolder);
                Settings.UserTexture = PlayerPrefsX.GetBool("IsUserTexture");
                if (Settings.UserTexture)
                {
                    int selectedTexture = PlayerPrefs.GetInt("UserSkin");
                    if (TexturesPNG.Count > selectedTexture)
                    {
                        SM.TextureForSkinMesh = TexturesPNG[selectedTexture];
                    }
                }
                break;
            case ItemsType.userProps:
                destFolder = path + propsFolder;
                FillPngList(PropMaps, destFolder);
                break;
            default:
                break;
        }
        // StartCoroutine fails on an inactive object in Unity, so the delayed reposition is
        // started only while this object is active.
        if (gameObject.activeSelf)
        {
            StartCoroutine(ReposGridWithDelay());
        }

        ShowOrHideExtraBtns();
    }

    /// <summary>
    /// Every call reads the folder again and builds a new Texture2D for each file it loads,
    /// stopping at MaxBtnsCount. Entries are overwritten in place, and the list is never shortened
    /// here.
    /// </summary>
    void FillPngList(List<Texture2D> pngList, string fullPath)
    {
        DirectoryInfo dir = new DirectoryInfo(fullPath);
        FileInfo[] info = dir.GetFiles();

        // All pooled buttons are hidden and parented back to this object first. Only those reused
        // below return to the grid, so buttons beyond the new count stay out of its layout.
        foreach (SetUserSkinBtn btn in UserSkinBtns)
        {
            btn.transform.parent = transform;
            btn.gameObject.SetActive(false);
        }
        if (info.Length > 0)
        {
            int listPosition = 0;
            foreach (FileInfo f in info)
            {
                byte[] bytes = File.ReadAllBytes(fullPath + "/" + f.Name);
                // Grows the list by one empty entry so the index assignment below stays in range.
                // The entry is filled at once.
                if (listPosition >= pngList.Count)
                {
                    pngList.Add(null);
                }
                // LoadImage replaces the size given here with the decoded image's own size.
                Texture2D loadTexture = new Texture2D(2, 2);
                loadTexture.LoadImage(bytes);
                loadTexture = CropTexture(loadTexture);
                pngList[listPosition] = loadTexture;
                pngList[listPosition].name = f.Name;
                // Point filtering shows each texel as a hard-edged block when the button scales
                // the image up.
                pngList[listPosition].filterMode = FilterMode.Point;
                CreateOrActivateBtn(gridGO, listPosition, pngList);
                _grid.Reposition();
                listPosition++;
                // With the default MaxBtnsCount of 5, a sixth file and any after it are neither
                // loaded nor shown.
                if (listPosition == MaxBtnsCount)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Skins: a square image keeps only its rows from half height up, so a 64x64 image becomes
    /// 64x32, the same as a 64x32 skin. Props: an image smaller than PixPropWidth on either side is
    /// replaced by its own copy of LtlMap; a larger one is cut to a PixPropWidth square taken from the origin.
    /// A loaded image that is replaced is destroyed.
    /// </summary>
    Texture2D CropTexture(Texture2D lTxtr)
    {
        switch (TypeOfItems)
        {
            case ItemsType.userSkins:
                if (lTxtr.height == lTxtr.width)
                {
                    Color[] cachePixels = lTxtr.GetPixels(0, lTxtr.height / 2, lTxtr.width, lTxtr.height / 2);
                    Destroy(lTxtr);
                    lTxtr = new Texture2D(lTxtr.width, lTxtr.height / 2);
                    lTxtr.SetPixels(cachePixels);
                    lTxtr.Apply();
                }
                break;
            case ItemsType.userProps:
                // Taking PixPropWidth as W, a W by W image fails both tests and is returned as
                // loaded. An image W+1 wide and W high is cut to the W by W block at the
                // bottom-left, since GetPixels counts rows from the bottom.
                if (lTxtr.width < Constansts.PixPropWidth || lTxtr.height < Constansts.PixPropWidth)
                {
                    Destroy(lTxtr);
                    // Instantiate gives a copy, so the name and filterMode set later in
                    // FillPngList change the copy rather than LtlMap itself.
                    lTxtr = Instantiate(LtlMap);
                } else if (lTxtr.width > Constansts.PixPropWidth || lTxtr.height > Constansts.PixPropWidth) {
                    Color[] cachePixels = lTxtr.GetPixels(0, 0, Constansts.PixPropWidth, Constansts.PixPropWidth);
                    Destroy(lTxtr);
                    lTxtr = new Texture2D(Constansts.PixPropWidth, Constansts.PixPropWidth);
                    lTxtr.SetPixels(cachePixels);
                    lTxtr.Apply();
                }
                    
                break;
            default:
                break;
        }

        
        return lTxtr;
    }

    /// <summary>
    /// An index below the pool size reuses an existing button; any other index builds a new one,
    /// which is appended to UserSkinBtns. Button indexes therefore equal list positions as long as
    /// FillPngList calls this with 0, 1, 2 and so on in order.
    /// </summary>
    void CreateOrActivateBtn(GameObject go, int btnIndex, List<Texture2D> mapList)
    {
        if (btnIndex < UserSkinBtns.Count)
        {
            ActivateBtn(go, btnIndex, mapList);
        }
        else
        {
            CreateBtnOnGrid(go, btnIndex, mapList);
        }
    }

    /// <summary>
    /// Moves the pooled button into the grid, shows it and points both its UITexture and its Txtre
    /// at the new image. Only the width depends on the kind: 200 for skins and 100 for props with
    /// the default BtmWidth. Height and names keep the values set when the button was created.
    /// </summary>
    void ActivateBtn(GameObject go, int btnIndex, List<Texture2D> mapList)
    {
        UserSkinBtns[btnIndex].transform.parent = go.transform;
        UserSkinBtns[btnIndex].gameObject.SetActive(true);
        UserSkinBtns[btnIndex].UITxtr.mainTexture = mapList[btnIndex];
        UserSkinBtns[btnIndex].Txtre = mapList[btnIndex];
        switch (TypeOfItems)
        {
            case ItemsType.userSkins:
                UserSkinBtns[btnIndex].UITxtr.width = BtmWidth;
                break;
            case ItemsType.userProps:
                UserSkinBtns[btnIndex].UITxtr.width = BtmWidth/2;
                break;
            default:
                break;
        }
        
    }

    /// <summary>
    /// Builds a button under the grid from a collider and a half-transparent black border of the
    /// border size, with an image widget on top. A UIDragScrollView lets dragging the button scroll
    /// the view, and a SetUserSkinBtn links back to this controller. The object is named by its
    /// index and the image widget by the file name.
    /// </summary>
    void CreateBtnOnGrid(GameObject go, int btnIndex, List<Texture2D> mapList)
    {
        GameObject aButtonGo = NGUITools.AddChild(go);
        aButtonGo.name = btnIndex.ToString();
        BoxCollider iCollider = NGUITools.AddWidgetCollider(aButtonGo);
        iCollider.size = new Vector3(borderWidth, borderHeight, 1);
        UISprite colliderSprite = NGUITools.AddWidget<UISprite>(aButtonGo);
        colliderSprite.atlas = Atlas;
        colliderSprite.spriteName = BorderSprite;        
        colliderSprite.color = new Color(0,0,0,0.5f);
        colliderSprite.width = borderWidth;
        colliderSprite.height = borderHeight;
        colliderSprite.name = BorderSprite;

        UITexture iButtSkin = NGUITools.AddWidget<UITexture>(aButtonGo);
        iButtSkin.mainTexture = mapList[btnIndex];
        switch (TypeOfItems)
        {
            case ItemsType.userSkins:
                iButtSkin.width = BtmWidth;
                break;
            case ItemsType.userProps:
                iButtSkin.width = BtmWidth / 2;
                break;
            default:
                break;
        }
        
        iButtSkin.height = BtmHeight;
        iButtSkin.name = mapList[btnIndex].name;

        aButtonGo.AddComponent<UIDragScrollView>();

        SetUserSkinBtn iButton = aButtonGo.AddComponent<SetUserSkinBtn>();
        iButton.UITxtr = iButtSkin;
        UserSkinBtns.Add(iButton);
        iButton.Txtre = mapList[btnIndex];
        iButton.skinGridCtrlScript = this;
        iButton.BG = colliderSprite;
    }

    IEnumerator ReposGridWithDelay()
    {
        // Lays the grid out once more, 0.1 seconds of scaled time after FillPngList's own
        // Reposition calls.
        yield return new WaitForSeconds(0.1f);
        _grid.Reposition();
    }

    void ShowInfo(bool show)
    {

    }

    void AddInfo()
    {
        infoCreated = true;
    }
    #region syncro and cleanup
    /// <summary>
    /// Highlights button textureInd and records it as active for the current kind. With setMapToo
    /// it also applies the image: a skin goes to SM.SetSkin and is stored on the active character's
    /// MeshesStruct, and a prop map goes to SM.SetupProps as the index plus 100, so index 2 becomes
    /// 102. An index outside the list matches no pass of the loop, so nothing changes and the old
    /// highlight stays.
    /// </summary>
    public void SetSkinTextureByInd(int textureInd, bool setMapToo)
    {

        switch (TypeOfItems)
        {
            case ItemsType.userSkins:
                for (int i = 0; i < TexturesPNG.Count; i++)
                {
                    if (i == textureInd)
                    {
                        DeactivateBtns();
                        ActiveTexture = i;
                        UserSkinBtns[i].MarkActive();
                        if (setMapToo)
                        {
                            SM.SetSkin(TexturesPNG[i]);
                            SM.MeshControllers[SM.ActiveAnimController].MeshesStruct.TextureFileIndex = textureInd;
                            SM.MeshControllers[SM.ActiveAnimController].MeshesStruct.UserTexture = true;

                        }
                    }
                }
                break;
            case ItemsType.userProps:
                for (int i = 0; i < PropMaps.Count; i++)
                {
                    if (i == textureInd)
                    {
                        DeactivateBtns();
                        ActivePropMap = i;
                        UserSkinBtns[i].MarkActive();
                        if (setMapToo)
                        {
                            SM.SetupProps((Byte)(textureInd + 100));
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Deletes the highlighted item's file, named by its button's Txtre, which FillPngList named
    /// after the file. It removes the item from the list, pulls the active index back when it
    /// points past the end, then reloads and selects. Example: three skins with ActiveTexture 2
    /// leave a count of 2, so the index becomes 1; removing the only item gives -1, which is raised
    /// to 0.
    /// </summary>
    public void DeleteMap()
    {
        switch (TypeOfItems)
        {
            case ItemsType.userSkins:
                File.Delete(path + skinsFolder + Constansts.Slash + UserSkinBtns[ActiveTexture].Txtre.name);
                TexturesPNG.RemoveAt(ActiveTexture);
                if (ActiveTexture >= TexturesPNG.Count)
                {
                    ActiveTexture--;
                    if (ActiveTexture < 0)
                    {
                        ActiveTexture = 0;
                    }
                }
                UpdateUserSkinsGrid();
                SetSkinTextureByInd(ActiveTexture, true);
                break;
            case ItemsType.userProps:
                File.Delete(path + propsFolder + Constansts.Slash + UserSkinBtns[ActivePropMap].Txtre.name);
                PropMaps.RemoveAt(ActivePropMap);
                if (ActivePropMap >= PropMaps.Count)
                {
                    ActivePropMap--;
                    if (ActivePropMap < 0)
                    {
                        ActivePropMap = 0;
                    }
                }
                UpdateUserSkinsGrid();
                SetSkinTextureByInd(ActivePropMap, true);
                break;
            default:
                break;
        }
        

        
    }

    /// <summary>
    /// The delete button shows only with two or more items, so the last remaining item has no
    /// delete button here. The add button shows only with fewer than nine items.
    /// </summary>
    void ShowOrHideExtraBtns()
    {
        switch (TypeOfItems)
        {
            case ItemsType.userSkins:
                SM.BtnsCtrlr.DelUserSkinBtn.SetActive((TexturesPNG.Count > 1));
                SM.BtnsCtrlr.AddUsetSkinBtn.SetActive((TexturesPNG.Count < 9));
                break;
            case ItemsType.userProps:
                SM.BtnsCtrlr.DelUserSkinBtn.SetActive((PropMaps.Count > 1));
                SM.BtnsCtrlr.AddUsetSkinBtn.SetActive((PropMaps.Count < 9));
                break;
            default:
                break;
        }
        

    }

    /// <summary>
    /// Resets every pooled button, hidden ones included, to the half-transparent black border that
    /// CreateBtnOnGrid gives new buttons; SetSkinTextureByInd then calls MarkActive on the chosen
    /// one.
    /// </summary>
    public void DeactivateBtns()
    {
        foreach (SetUserSkinBtn btn in UserSkinBtns)
        {
            btn.BG.color = new Color(0,0,0, 0.5f);
        }
    }

    /// <summary>
    /// Switches the kind and marks its stored active index without applying it, then reloads from
    /// disk. The marking uses the buttons as they were before the reload.
    /// </summary>
    public void RefreshBtnsForItems(ItemsType typeOfItems)
    {
        TypeOfItems = typeOfItems;
        switch (TypeOfItems)
        {
            case ItemsType.userSkins:
                SetSkinTextureByInd(ActiveTexture, false);
                break;
            case ItemsType.userProps:
                SetSkinTextureByInd(ActivePropMap, false);
                break;
            default:
                break;
        }
        UpdateUserSkinsGrid();
    }

    /// <summary>
    /// No range check is made, so textureInd must be below GetPropsCount().
    /// </summary>
    public Texture2D GetPropTexture(int textureInd)
    {
        return PropMaps[textureInd];
    }

    public int GetPropsCount()
    {
        return PropMaps.Count;
    }
    #endregion
}

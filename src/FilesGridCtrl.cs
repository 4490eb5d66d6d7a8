/*
 * Lists the animation files stored under the persistent data folder and shows them as a fixed row
 * of BtnsCount label buttons. The buttons act as a sliding window over the sorted name list
 * animFileNames, and startFileIndex is the window's offset. MoveToEnd and MoveToStart shift the
 * window by one, while AddBtnForFile and DeleteFileBtn edit the list and then RefreshAnimButtons
 * relabels every button. MarkActiveBtn colours the label matching animFileName red and stores its
 * index in activeBtn, which AddAnimation and ReplaceAnimation read. CheckIfCanMove keeps the three
 * scroll flags in step with the window.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class FilesGridCtrl : MonoBehaviour
{
    public float BtmWidth = 120;
    public float BtmHeight = 30;
    /// <summary>
    /// Number of buttons MakeFileBtns builds, so filesLebels.Count equals this once the grid
    /// exists.
    /// </summary>
    public int BtnsCount;

    public UIFont FontOfLbls;
    public UIAtlas Atlas;
    public string BorderSprite;

    public bool IsVis;

    [HideInInspector]
    public bool CanMove;
    [HideInInspector]
    public bool CanMoveToStart;
    [HideInInspector]
    public bool CanMoveToEnd;

    /// <summary>
    /// Names without their extension, gathered from both animation extensions and kept sorted.
    /// </summary>
    private List<string> animFileNames = new List<string>();
    /// <summary>
    /// One label per button, in creation order; each label's parent is its button object, which is
    /// what gets renamed and shown or hidden.
    /// </summary>
    private List<UILabel> filesLebels = new List<UILabel>();

    public int AnimFilesCount
    {
        get { return animFileNames.Count; }
    }

    public UIGrid Grid;
    private GameObject gridGO;

    private string animFileName;

    private string location = string.Empty;
    private string oldLocation = string.Empty;

    private DirectoryInfo dI;

    private bool isMaked;
    /// <summary>
    /// Index in animFileNames of the name shown on the first button.
    /// </summary>
    private int startFileIndex;
    /// <summary>
    /// Index into filesLebels of the last label MarkActiveBtn found matching animFileName.
    /// </summary>
    private int activeBtn;

    void Awake()
    {
        // The global slot is overwritten even when the error is logged, so the newest instance
        // wins.
        if (SM.AnimFilesCtrlr != null)
        {
            Debug.LogError("There is SM.AnimFilesCtrlr already exist");
        }
        SM.AnimFilesCtrlr = this;

        gridGO = Grid.gameObject;

        location = Application.persistentDataPath + Constansts.Slash + Constansts.AnimsDir;
        oldLocation = Application.persistentDataPath;

        // When the subfolder is missing, dI must point at the old root first because MoveAnims
        // enumerates dI.
        if (Directory.Exists(location) == false)
        {
            dI = new DirectoryInfo(oldLocation);
            MoveAnims();
        }

        dI = new DirectoryInfo(location);

        // Counts every file in the folder, whatever its extension, against MaxFilesToSave.
        EnableAnimFileCreation(dI.GetFiles().Length < Constansts.MaxFilesToSave);

        MakeFileBtns();
    }

    void EnableAnimFileCreation(bool enable)
    {
        // The input collider is only touched once SM.SceneReady is set; before that the call does
        // nothing.
        if (SM.SceneReady)
        {
            SM.AnimBtnsCtrlr.AnimNameInput.GetComponent<Collider>().enabled = enable;
        }
    }

    public void EnableAnimFileCreation()
    {
        // Uses the in-memory name count instead of the directory listing.
        EnableAnimFileCreation(animFileNames.Count < Constansts.MaxFilesToSave);
    }

    void MoveAnims()
    {
        Directory.CreateDirectory(location);
        foreach (var anim in dI.GetFiles("*" + Constansts.AnimFileExtns01))
        {
            // Only files with the first extension are moved into the new subfolder.
            File.Move(oldLocation + Constansts.Slash + anim.Name, location + Constansts.Slash + anim.Name);
        }
    }

    void MakeFileBtns()
    {
        // isMaked makes repeated calls do nothing, so the buttons are built once.
        if (isMaked == false)
        {
            foreach (var file in dI.GetFiles("*" + Constansts.AnimFileExtns01))
            {
                // String.Replace strips every occurrence of the extension text in the name, not
                // only the suffix.
                animFileNames.Add(file.Name.Replace(Constansts.AnimFileExtns01, string.Empty));
            }

            foreach (var file in dI.GetFiles("*" + Constansts.AnimFileExtns02))
            {
                animFileNames.Add(file.Name.Replace(Constansts.AnimFileExtns02, string.Empty));
            }

            // Sorted with the default string comparer, so the window runs in that order.
            animFileNames.Sort();

            // Example: BtnsCount 5 with 3 files gives three visible named buttons and hidden
            // placeholders "03" and "04".
            for (int i = 0; i < BtnsCount; i++)
            {
                if (i < animFileNames.Count)
                {
                    CreateBtnOnGrid(gridGO, animFileNames[i], true);
                }
                else
                {
                    CreateBtnOnGrid(gridGO, i.ToString("00"), false);
                }
            }
            Grid.Reposition();

            isMaked = true;

            MarkActiveBtn();

            // Only CanMoveToEnd is raised here; CanMove stays unset until CheckIfCanMove runs.
            if (BtnsCount < animFileNames.Count)
            {
                CanMoveToEnd = true;
            }
        }
    }

    public void ReposGrid()
    {
        StartCoroutine(ReposGridWithDelay());
    }

    void CreateBtnOnGrid(GameObject go, string nameOfFile, bool enabledBtn)
    {
        GameObject childItem = NGUITools.AddChild(go);
        childItem.name = nameOfFile;
        // Overwritten for every button, so after MakeFileBtns the last created name, possibly a
        // placeholder, is the one MarkActiveBtn marks.
        animFileName = nameOfFile;

        BoxCollider col = NGUITools.AddWidgetCollider(childItem);
        // The collider is 20 units taller than the button height.
        col.size = new Vector3(BtmWidth, BtmHeight + 20, 1f);

        UISprite bord = NGUITools.AddWidget<UISprite>(childItem);
        bord.atlas = Atlas;
        bord.spriteName = BorderSprite;
        bord.type = UIBasicSprite.Type.Simple;
        bord.width = (int)BtmWidth;
        bord.height = (int)(BtmHeight * 1.4f);
        bord.name = BorderSprite;

        UILabel lbl = NGUITools.AddWidget<UILabel>(childItem);
        lbl.bitmapFont = FontOfLbls;
        lbl.text = childItem.name;
        // Half width at scale 2 makes the label span the full BtmWidth.
        lbl.width = (int)(BtmWidth / 2);
        lbl.height = (int)BtmHeight;
        lbl.transform.localScale = new Vector3(2, 2, 2);
        filesLebels.Add(lbl);

        SetFileToProcessBtn fileBtn = childItem.AddComponent<SetFileToProcessBtn>();
        fileBtn.FilesController = this;

        childItem.AddComponent<UIDragScrollView>();
        // Placeholder buttons start hidden but stay in filesLebels for reuse by
        // RefreshAnimButtons.
        childItem.SetActive(enabledBtn);
    }

    /// <summary>
    /// Matches buttons by label text, so every button showing fileName is hidden and renamed "n";
    /// the hidden button keeps its place in filesLebels. The window then steps back when it would
    /// run past the end, and the buttons show it again.
    /// </summary>
    public void DeleteFileBtn(string fileName)
    {
        for (int i = 0; i < filesLebels.Count; i++)
        {
            if (filesLebels[i].text == fileName)
            {
                filesLebels[i].transform.parent.gameObject.SetActive(false);
                filesLebels[i].text = "n";
                filesLebels[i].transform.parent.name = "n";
                animFileNames.Remove(fileName);
                Grid.Reposition();
            }
        }
        // Example: 7 names, 5 buttons, startFileIndex 2; after a delete 2 + 5 > 6, so the index
        // drops to 1 and the window shows names 1 to 5.
        if (startFileIndex > 0 && startFileIndex + filesLebels.Count > animFileNames.Count)
        {
            startFileIndex--;
        }
        RefreshAnimButtons();
        CheckIfCanMove();
    }

    public void AddBtnForFile(string fileName)
    {
        bool exist = false;

        // Duplicate names are ignored, so a re-saved file keeps a single entry.
        foreach (var name in animFileNames)
        {
            if (name == fileName)
            {
                exist = true;
            }
        }
        if (exist == false)
        {
            animFileNames.Add(fileName);

            animFileNames.Sort();

            RefreshAnimButtons();

            CheckIfCanMove();
        }
    }

    void RefreshAnimButtons()
    {
        // Buttons past the end of the list are hidden instead of removed, keeping the button count
        // fixed.
        for (int i = 0; i < filesLebels.Count; i++)
        {
            int fileIndex = startFileIndex + i;
            if (fileIndex < animFileNames.Count)
            {
                filesLebels[i].transform.parent.gameObject.SetActive(true);
                filesLebels[i].transform.parent.name = animFileNames[fileIndex];
                filesLebels[i].text = animFileNames[fileIndex];
            }
            else
            {
                filesLebels[i].transform.parent.gameObject.SetActive(false);
            }
        }
        Grid.Reposition();
        MarkActiveBtn();
    }

    IEnumerator ReposGridWithDelay()
    {
        yield return new WaitForSeconds(0.1f);
        Grid.Reposition();
    }

    public void SetAnimFileToProcess(string fileName)
    {
        // The window does not scroll to the file; it is only marked when already visible.
        animFileName = fileName;

        MarkActiveBtn();
    }

    void MarkActiveBtn()
    {
        for (int i = 0; i < filesLebels.Count; i++)
        {
            // If no label matches, activeBtn keeps its previous value.
            if (filesLebels[i].text == animFileName)
            {
                filesLebels[i].color = Color.red;
                activeBtn = i;
            }
            else
            {
                filesLebels[i].color = Color.white;
            }
        }
    }

    public void AddAnimation()
    {
        // Passes the visible label text of the marked button, not animFileName.
        SM.AddAnimation(filesLebels[activeBtn].text);

        SM.BtnsCtrlr.ActivateAddDelBtns();
    }

    public void ReplaceAnimation()
    {
        SM.CurrAnimController.ReplaceCurrentAnimation(filesLebels[activeBtn].text);
    }

    public void MoveToEnd()
    {
        // Expects CanMoveToEnd to be true, so startFileIndex + filesLebels.Count stays within
        // animFileNames; button visibility is not changed.
        startFileIndex++;

        for (int i = 0; i < filesLebels.Count; i++)
        {
            filesLebels[i].transform.parent.name = animFileNames[startFileIndex + i];
            filesLebels[i].text = animFileNames[startFileIndex + i];
        }
        MarkActiveBtn();

        CheckIfCanMove();
    }

    public void MoveToStart()
    {
        // Expects CanMoveToStart to be true, so startFileIndex stays at zero or above.
        startFileIndex--;

        for (int i = 0; i < filesLebels.Count; i++)
        {
            filesLebels[i].transform.parent.name = animFileNames[startFileIndex + i];
            filesLebels[i].text = animFileNames[startFileIndex + i];
        }
        MarkActiveBtn();

        CheckIfCanMove();
    }

    /// <summary>
    /// Scroll flags are set while there are more files than buttons; otherwise all are cleared.
    /// </summary>
    void CheckIfCanMove()
    {
        if (BtnsCount < animFileNames.Count)
        {
            CanMove = true;
            // Example: 5 buttons, 8 names, startFileIndex 3: 5 + 3 is not below 8, so CanMoveToEnd
            // is false while CanMoveToStart is true.
            if (filesLebels.Count + startFileIndex < animFileNames.Count)
            {
                CanMoveToEnd = true;
            }
            else
            {
                CanMoveToEnd = false;
            }
            if (startFileIndex > 0)
            {
                CanMoveToStart = true;
            }
            else
            {
                CanMoveToStart = false;
            }
        }
        else
        {
            CanMove = false;
            CanMoveToEnd = false;
            CanMoveToStart = false;
        }
    }
}

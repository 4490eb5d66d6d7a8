/*
 * Drives the editor's UI state: it switches between the animation, paths and terrain edit modes,
 * opens and closes the item menu, scenes browser and files browser, starts and stops playback and
 * video recording, and cycles the menu's item panels. Most methods toggle many GameObjects with
 * one shared flag, so an open call and its matching close call must be paired for the hidden
 * widgets to come back. The mode in SM.EditMode decides which widgets a change touches; CallMenu
 * keeps it in lastEditMode while the menu is open and restores it on close. Every panel change
 * ends by refreshing the prop and hat buttons, the items selector and the title for currPanel.
 */
using UnityEngine;
using System.Collections;

public class MenuCtrlr : MonoBehaviour
{
  public string SingleAnimModeSprite;
  public string PathsModeSprite;
  public string BricksModeSprite;
  public GameObject ReclBtnPrefab;
  public GameObject PlayOnceBtnPrefab;
  /// <summary>
  /// Menu pages indexed by currPanel; SwitchItemsSelector treats 1 as characters, 2 props, 3
  /// objects, 4 realistic characters, 5 user skins, 6 user props and 7 caps, and any other index
  /// hides the selector.
  /// </summary>
  public GameObject[] Panels;
  public PersGridCtrl ItemsSelector;
  public UILabel TitleLebel;
  public ShowPosesPanelBtn ShowPosesPanelBtnScr;
  public static CallMenuBtn CallMenuBtnScript = null;
  /// <summary>
  /// Index into Panels of the page the menu shows; only the panel-switching methods and CallMenu
  /// change it.
  /// </summary>
  private int currPanel;
  public int CurrPanel
  {
    get{return currPanel;}
  }
  public GameObject MenuCtrlrBtn;
  public GameObject SingleAnimPanel;
  public GameObject BrowserMenu;
  public GameObject BG;
  public GameObject LandBuildPanel;
  public GameObject NavigatPanel;
  public GameObject PathsModeBtns;
  public GameObject PosesMenu;
  public GameObject AnimNameDispl;
  public GameObject InbetweensCtrlr;
  public GameObject NewDelAnimBtns;
  public GameObject SizeTweakBtns;

  private UIPanel navigPanelScript;
  public FrameHiderBtn FramesHiderBtnScript;

  /// <summary>
  /// Edit mode saved by CallMenu(true) and put back by CallMenu(false); it is static, so it is
  /// shared by every instance.
  /// </summary>
  static EditModes lastEditMode;
  /// <summary>
  /// True when the current character's definition, looked up by its PersType, has a map of type mc;
  /// panels 4 and 5 are skipped for characters where this is false.
  /// </summary>
  public static bool CurrCharIsMC
  {
    get
    {
      return SM.TrsRestore.CharsDefs[SM.CurrAnimController.PersType].TypeOfMap == MapType.mc;
    }
  }

  void Awake()
  {
    SM.MenuCtrlrScript = this;
    navigPanelScript = NavigatPanel.GetComponent<UIPanel>();
    // Builds the play-once button as a child of PathsModeBtns, so it is shown and hidden together
    // with the paths-mode buttons.
    GameObject playOnceBtn = NGUITools.AddChild( PathsModeBtns, PlayOnceBtnPrefab);
    playOnceBtn.transform.localPosition = new Vector3( -36, -110f, 0f);
    // Points the button's UIButtonMessage at this GameObject, so the message it sends reaches
    // methods of this component.
    playOnceBtn.GetComponent<UIButtonMessage>().target = gameObject;
  }

  void Start()
  {
    if(!Constansts.PaidVersion)
    {
      NGUITools.AddChild(Panels[1], ReclBtnPrefab);
    }
    // Panels are reset to panel 0 before the scenes menu opens, so currPanel is valid for later
    // calls.
    ResetPanels();
    ShowScenesMenuOnly();
  }
  /// <summary>
  /// Hides every editing widget and then opens the scenes browser, which is the first screen shown
  /// after Start.
  /// </summary>
  public void ShowScenesMenuOnly()
  {
    LandBuildPanel.SetActive(false);
    BG.SetActive(false);
    BrowserMenu.SetActive(false);
    SingleAnimPanel.SetActive(false);
    MenuCtrlrBtn.SetActive(false);
    SM.BtnsCtrlr.CallMenuBtn.SetActive(false);
    SM.BtnsCtrlr.CharTargetBtn.SetActive(false);
    SM.BtnsCtrlr.SceneFwdBtn.SetActive(false);
    SM.BtnsCtrlr.SceneBackwdBtn.SetActive(false);
    SM.BtnsCtrlr.SaveSceneBtn.SetActive(false);
    SM.BtnsCtrlr.AnimNameInput.SetActive(false);
    SM.BtnsCtrlr.NonePropBtn.SetActive(false);
    SizeTweakBtns.SetActive(false);

    CallScenesMenu(true);
  }
  /// <summary>
  /// Opens (true) or closes (false) the item menu; the widgets of the edit mode in use are hidden
  /// on open and shown again on close.
  /// </summary>
  public void CallMenu(bool call)
  {
    if(call)
    {
      // The mode is saved before EditMode becomes IsMenu, so the switch below and the close call
      // both see the mode that was active before the menu.
      lastEditMode = SM.EditMode;
      SM.EditMode = EditModes.IsMenu;
      if(!CurrCharIsMC)
      { //refresh panels to select bewteen characters and objects
        // Panels 4 and 5 are not offered for such characters, so a menu left on one of them
        // reopens on panel 1 instead.
        if(currPanel == 5 || currPanel == 4)
        {
          Panels[currPanel].SetActive(false);
          currPanel = 1;
        }
      }
      // Puts the frames hider into its toggled state before its button is hidden, so the menu
      // never opens with frames left in the other state.
      if(FramesHiderBtnScript.toggle == false)
      {
        FramesHiderBtnScript.OnClick();
      }
      FramesHiderBtnScript.gameObject.SetActive(false);

      DeactivateGhosts();
    }
    else
    {
      SM.BtnsCtrlr.PropHandBtn.gameObject.SetActive(false);
      SM.UserSkinsCtrlr.gameObject.SetActive(false);
      SM.EditMode = lastEditMode;
      ActivateGhosts();
      FramesHiderBtnScript.gameObject.SetActive(true);

      GameEventManager.TriggerGoFromExplorer(1);
    }

    // The switch uses lastEditMode in both directions; on close it already holds the restored
    // mode, so the same group of widgets that was hidden comes back.
    switch (lastEditMode)
    {
    case EditModes.AnimationEdit :
      {
        SM.ShowHandles(!call);
        SM.BtnsCtrlr.ShowPosesMenuBtn.SetActive(!call);
        SM.BtnsCtrlr.PlayBtn.SetActive(!call);
        SM.TogglePersonColliders(!call);

        SingleAnimPanel.SetActive(!call);
        SM.SetGhostsRotPos();
        SM.BtnsCtrlr.CharTargetBtn.SetActive(!call);
      }
      break;
    case EditModes.PathsEdit :
      {
        NavigatPanel.SetActive(!call);
        SM.AnimBtnsCtrlr.ShowShowAnimsBtn(!call);
        SM.AnimBtnsCtrlr.ShowAnimGrid(!call);
        SM.BtnsCtrlr.PlayBtn.SetActive(!call);
        NewDelAnimBtns.SetActive(!call);
        PathsModeBtns.SetActive(!call);
        SM.BtnsCtrlr.CharTargetBtn.SetActive(!call);
      }
      break;
    case EditModes.TerrainEdit :
      {
        // In terrain mode the character target button stays hidden whether the menu opens or
        // closes.
        SM.BtnsCtrlr.CharTargetBtn.SetActive(false);
        NavigatPanel.SetActive(!call);
        LandBuildPanel.SetActive(!call);
      }
      break;
    }

    SM.BtnsCtrlr.EditModeBackwdBtnSprite.gameObject.SetActive(!call);
    SM.BtnsCtrlr.EditModeFwdBtnSprite.gameObject.SetActive(!call);
    Panels[currPanel].SetActive(call);
    ShowPropHatBtns(call);
    SwitchItemsSelector(call);
    PosesMenu.SetActive(false);
    BrowserMenu.SetActive(false);
    BG.SetActive(call);
    MenuCtrlrBtn.SetActive(call);
    // Camera moves are blocked while the menu is open, and panning is reset to plain Pan on each
    // call.
    zoomer.trIsAllowed = !call;
    zoomer.TypeOfPan = PanType.Pan;
    CallMenuBtn.Call = !call;
    // CallMenuBtnScript is static and is not set in this class; it must already be assigned before
    // the menu is called.
    CallMenuBtnScript.SetSprite();
  }
  public void CallScenesMenu(bool call)
  {
    if(call)
    {
      // Showing and hiding both go through the coroutine; when closing, ghosts and the edit-mode
      // arrows come back at once, before the delayed part runs.
      StartCoroutine(HideOrShowScenesBrowser(call));
    }
    else
    {
      ActivateGhosts();
      StartCoroutine(HideOrShowScenesBrowser(call));
      SM.BtnsCtrlr.EditModeBackwdBtnSprite.gameObject.SetActive(!call);
      SM.BtnsCtrlr.EditModeFwdBtnSprite.gameObject.SetActive(!call);
    }
  }
  public void CallFilesMenu(bool call)
  {
    if(call)
    {
      StartCoroutine(HideOrShowBrowser(call));
    }
    else
    {
      StartCoroutine(HideOrShowBrowser(call));
    }
  }
  /// <summary>
  /// Applies the files-browser visibility one short wait (0.01 s) after the call rather than within
  /// it.
  /// </summary>
  IEnumerator HideOrShowBrowser(bool call)
  {
    yield return new WaitForSeconds(0.01f);
    if(call)
    {
      SM.BtnsCtrlr.NewAnimBtn.SetActive(false);
    }
    else
    {
      // The new-animation button comes back only while the active character's grid holds fewer
      // buttons than Constansts.MaxAnimsInList; e.g. with a limit of 10 and 10 buttons it stays
      // hidden.
      SM.BtnsCtrlr.NewAnimBtn.SetActive(SM.AnimBtnsCtrlr.AnimGrids[SM.ActiveAnimController].AnimBtnScripts.Count < Constansts.MaxAnimsInList);
    }
    SM.BtnsCtrlr.CallMenuBtn.SetActive(!call);
    SM.BtnsCtrlr.EditModeBackwdBtnSprite.gameObject.SetActive(!call);
    SM.BtnsCtrlr.EditModeFwdBtnSprite.gameObject.SetActive(!call);
    BrowserMenu.SetActive(call);
    SM.BtnsCtrlr.PlayBtn.SetActive(!call);
    SM.BtnsCtrlr.CharTargetBtn.SetActive(!call);
    PathsModeBtns.SetActive(!call);
    NavigatPanel.SetActive(!call);
  }
  /// <summary>
  /// Delayed half of CallScenesMenu: panel 0 is hidden and the menu button is shown only on close,
  /// and the rest follows !call.
  /// </summary>
  IEnumerator HideOrShowScenesBrowser(bool call)
  {
    yield return new WaitForSeconds(0.01f);
    if(!call)
    {
      Panels[0].SetActive(false);
      SM.BtnsCtrlr.CallMenuBtn.SetActive(true);
    }
    // Paths buttons return only when closing while the edit mode is PathsEdit.
    PathsModeBtns.SetActive(!call && SM.EditMode == EditModes.PathsEdit);
    BG.SetActive(call);
    zoomer.TypeOfPan = PanType.Pan;
    zoomer.trIsAllowed = !call;
    SingleAnimPanel.SetActive(!call);
    SM.BtnsCtrlr.PlayBtn.SetActive(!call);
    CallMenuBtn.Call = !call;
  }
  /// <summary>
  /// Toggles video recording: when not recording, every valid character's controller is set to
  /// animation 0 first, so the capture starts from the first animation of each.
  /// </summary>
  public void PlayOnce()
  {
    if(!TimelineClass.RecordVideo)
    {
      print("RecordVideo");
      for(int i=0; i < SM.ValidCharsCount; i++)
      {
        SM.AnimsControllers[i].SelectAnimation(0);
      }
      RecordVideo();
    }
    else
    {
      StopRecording();
      print("StopRecording()");
    }
  }
  void RecordVideo()
  {
    TimelineClass.RecordVideo = true;
    // Recording begins in the start phase, and the capture controller's object is switched on to
    // run it.
    TimelineClass.PhaseOfRecord = RecordPhase.start;
    SM.CaptureController.gameObject.SetActive(true);
  }
  public void StopRecording()
  {
    TimelineClass.RecordVideo =false;
    SM.CaptureController.StopCapture();
  }
  public void StopPlay()
  {
    Play(false);
  }
  /// <summary>
  /// Starts (true) or stops (false) playback, hiding the edit widgets of the current mode while it
  /// plays.
  /// </summary>
  public void Play(bool play)
  {
    // Person colliders are turned back on for editing only when stopping in AnimationEdit; the
    // second flag simply follows !play.
    SM.TogglePersonColliders(!play && SM.EditMode==EditModes.AnimationEdit, !play);
    zoomer.trIsAllowed = !play;
    switch (SM.EditMode)
    {
    case EditModes.AnimationEdit:
      {
        SingleAnimPanel.SetActive(!play);

        SM.BtnsCtrlr.CallMenuBtn.SetActive(!play);

        InbetweensCtrlr.SetActive(play);
        SM.ShowHandles(!play);
        SM.BtnsCtrlr.CharTargetBtn.SetActive(!play);

      }break;

    case EditModes.PathsEdit:
      {
        SM.BtnsCtrlr.CallMenuBtn.SetActive(!play);
        SM.AnimBtnsCtrlr.ShowShowAnimsBtn(!play);
        SM.AnimBtnsCtrlr.ShowAnimGrid(!play);
        SM.CharsGridScript.ShowBtns(!play);
        NewDelAnimBtns.SetActive(!play);
        SM.BtnsCtrlr.CharTargetBtn.SetActive(!play);
        PathsModeBtns.SetActive(!play);
      }break;
    }

    SM.BtnsCtrlr.EditModeBackwdBtnSprite.gameObject.SetActive(!play);
    SM.BtnsCtrlr.EditModeFwdBtnSprite.gameObject.SetActive(!play);

    // These two buttons are set again after the switch, so they follow !play in every mode,
    // including TerrainEdit, which has no case of its own.
    SM.BtnsCtrlr.CallMenuBtn.SetActive(!play);
    SM.BtnsCtrlr.CharTargetBtn.SetActive(!play);
    TimelineClass.Play = play;

    if(play)
    {
      DeactivateGhosts();
      GameEventManager.TriggerShowPaths(0);
    }
    else
    {
      ActivateGhosts();
      GameEventManager.TriggerShowPaths(1);
      // On stop the navigation panel's alpha is forced back to 1, so it is fully visible again.
      navigPanelScript.alpha = 1;
    }

    SM.ShowOrHideCharDigits();
  }

  /// <summary>
  /// Hides only the ghosts whose On flag is set; the On flags themselves are left as they are, so
  /// ActivateGhosts can bring the same ghosts back.
  /// </summary>
  public void DeactivateGhosts()
  {
    if(GhostsManager.GhostPrevOn)
    {
      GhostsManager.GhostPrevActive = false;
    }
    if(GhostsManager.GhostNextOn)
    {
      GhostsManager.GhostNextActive =false;
    }
  }
  public void ActivateGhosts()
  {
    // Ghosts are shown only in AnimationEdit, and their props and per-character placement are set
    // up before they are made active.
    if(SM.EditMode == EditModes.AnimationEdit)
    {
      SM.SetupGhostsProps();
      SM.SetGhostsByCharInd();
      if(GhostsManager.GhostPrevOn)
      {
        GhostsManager.GhostPrevActive = true;
      }
      if(GhostsManager.GhostNextOn)
      {
        GhostsManager.GhostNextActive = true;
      }
    }
  }

  /// <summary>
  /// Moves to the next or previous edit mode with wrap-around, then shows that mode's buttons and
  /// refreshes the character digits.
  /// </summary>
  public void ChangeEditMode(bool fwd)
  {
    int modeInd = (int)SM.EditMode;
    if(fwd)
    {
      // Wraps forward through the edit modes; Length - 2 is the last of them, as IsMenu stays the
      // last enum entry, out of the cycle.
      if(modeInd < System.Enum.GetNames (typeof(EditModes)).Length - 2)
      {
        modeInd++;
      }
      else
      {
        modeInd = 0;
      }
    }
    else
    {
      // Example: with four names in the enum the cycle is 0, 1, 2; going back from 0 gives 2 and
      // going forward from 2 gives 0.
      if(modeInd > 0)
      {
        modeInd--;
      }
      else
      {
        // Going back from the first mode wraps to the last edit mode.
        modeInd = System.Enum.GetNames (typeof(EditModes)).Length - 2;
      }
    }
    SM.EditMode = (EditModes)modeInd;
    ShowBtnsByEditMode();
    SM.ShowOrHideCharDigits();
  }

  /// <summary>
  /// Sets up the widgets for the mode now in SM.EditMode; the back and forward arrow sprites show
  /// the neighbouring modes in the cycle AnimationEdit, PathsEdit, TerrainEdit.
  /// </summary>
  public void ShowBtnsByEditMode()
  {
    switch (SM.EditMode)
    {
    case EditModes.AnimationEdit :
      {
        SM.TogglePersonColliders(true, true);
        ActivateGhosts();
        // Animation mode plays one animation in steps; paths mode below clears both flags.
        TimelineClass.SingleAnimation = true;
        TimelineClass.SteppedMode = true;
        GameEventManager.TriggerShowPaths(0);
        SM.BtnsCtrlr.EditModeBackwdBtnSprite.spriteName = BricksModeSprite;
        SM.BtnsCtrlr.EditModeFwdBtnSprite.spriteName = PathsModeSprite;
        LandBuildPanel.SetActive(false);
        NavigatPanel.SetActive(false);
        SingleAnimPanel.SetActive(true);
        PathsModeBtns.SetActive(false);
        SM.AnimBtnsCtrlr.ShowShowAnimsBtn(false);
        SM.AnimBtnsCtrlr.ShowAnimGrid(false);
        SM.BtnsCtrlr.PlayBtn.SetActive(true);
        SM.BtnsCtrlr.CallMenuBtn.SetActive(true);
        SM.BtnsCtrlr.CharTargetBtn.SetActive(true);

        SM.ShowHandles(true);
        // Only the current character shows its mirror sign here, while the other modes hide it for
        // every valid character.
        SM.CurrAnimController.TargsHiderScript.ShowMirrorSign(true);
        SM.SetGhostsRotPos();
        ActivateGhosts();
      }
      break;
    case EditModes.PathsEdit :
      {
        SM.TogglePersonColliders(false, true);
        DeactivateGhosts();
        TimelineClass.SingleAnimation = false;
        TimelineClass.SteppedMode = false;
        GameEventManager.TriggerShowPaths(1);
        SM.BtnsCtrlr.EditModeBackwdBtnSprite.spriteName = SingleAnimModeSprite;
        SM.BtnsCtrlr.EditModeFwdBtnSprite.spriteName = BricksModeSprite;
        SingleAnimPanel.SetActive(false);
        NavigatPanel.SetActive(true);
        LandBuildPanel.SetActive(false);
        PathsModeBtns.SetActive(true);
        SM.BtnsCtrlr.CallMenuBtn.SetActive(true);
        SM.AnimBtnsCtrlr.ShowShowAnimsBtn(true);
        SM.AnimBtnsCtrlr.ShowAnimGrid(true);
        SM.BtnsCtrlr.PlayBtn.SetActive(true);
        SM.CharsGridScript.ShowBtns(true);
        SM.BtnsCtrlr.CharTargetBtn.SetActive(true);

        SM.ShowHandles(false);
        for(int i=0; i < SM.ValidCharsCount; i++)
        {
          SM.AnimsControllers[i].TargsHiderScript.ShowMirrorSign(false);
        }
      }
      break;
    case EditModes.TerrainEdit :
      {
        DeactivateGhosts();
        SM.BtnsCtrlr.EditModeBackwdBtnSprite.spriteName = PathsModeSprite;
        SM.BtnsCtrlr.EditModeFwdBtnSprite.spriteName = SingleAnimModeSprite;
        SM.TogglePersonColliders(false, false);
        SM.AnimBtnsCtrlr.ShowShowAnimsBtn(false);
        SM.AnimBtnsCtrlr.ShowAnimGrid(false);
        SM.BtnsCtrlr.PlayBtn.SetActive(false);
        SM.CharsGridScript.ShowBtns(false);
        SM.BtnsCtrlr.CharTargetBtn.SetActive(false);
        NavigatPanel.SetActive(true);
        LandBuildPanel.SetActive(true);
        SingleAnimPanel.SetActive(false);
        PathsModeBtns.SetActive(false);

        SM.ShowHandles(false);
        for(int i=0; i < SM.ValidCharsCount; i++)
        {
          SM.AnimsControllers[i].TargsHiderScript.ShowMirrorSign(false);
        }
      }
      break;
    }
    // On any mode change, the first chunk is written to file when it is not already saved.
    if(!Chunk.chunks[0].isSaved)
    {
      Chunk.chunks[0].WriteChunkToFile();
    }
  }
  /// <summary>
  /// Shows the poses menu (true) or hides it (false); the animation name display and joints button
  /// take the opposite state.
  /// </summary>
  public void DeActivatePosesBtns(bool show)
  {
    PosesMenu.SetActive(show);
    AnimNameDispl.SetActive(!show);
    SM.BtnsCtrlr.JointsDisplBtn.SetActive(!show);
    ShowPosesPanelBtnScr.ShowPosesPanel();
  }
  /// <summary>
  /// Advances to the next panel, wrapping from the last index to 0. For a non-mc character the
  /// checks run in order, so moving from 3 goes to 4, then 5, then 6.
  /// </summary>
  public void SetNextPanel()
  {
    Panels[currPanel].SetActive(false);
    if(currPanel < Panels.Length-1)
    {
      currPanel++;
      if(!CurrCharIsMC)
      {
        if(currPanel == 4)
        {
          currPanel++;
        }
        if(currPanel == 5)
        {
          currPanel++;
        }
      }
    }
    else
    {
      currPanel = 0;
    }
    Panels[currPanel].SetActive(true);
    ShowPropHatBtns(true);
    SwitchItemsSelector(true);
    SetTitleText();
  }

  /// <summary>
  /// Picks the extra buttons for the open panel: limb tweaks for 1, prop scaling for 2 and 6, hat
  /// buttons for 7, and none for others or when hiding.
  /// </summary>
  void ShowPropHatBtns(bool show)
  {
    if(show)
    {
      if(currPanel == 1)
      {
        SM.BtnsCtrlr.NonePropBtn.SetActive(false);
        ShowLimbsTweakBtns();
      }
      else if(currPanel == 2 || currPanel == 6)
      {
        ShowPropScaleBtns();
      }
      else if(currPanel == 7)
      {
        ShowHatBtns();
      }
      else
      {
        SM.BtnsCtrlr.NonePropBtn.SetActive(false);
        SizeTweakBtns.SetActive(false);
      }
    }
    else
    {
      SM.BtnsCtrlr.NonePropBtn.SetActive(false);
      SizeTweakBtns.SetActive(false);
    }
  }
  public void ShowHatBtns()
  {
    // The none button, size tweaks and hat tweaks all follow whether the active character's hat
    // object is itself active.
    SM.BtnsCtrlr.NonePropBtn.SetActive(SM.AnimsControllers[SM.ActiveAnimController].Hat.gameObject.activeSelf);
    SizeTweakBtns.SetActive(SM.AnimsControllers[SM.ActiveAnimController].Hat.gameObject.activeSelf);
    SM.BtnsCtrlr.TweakHatBtns.SetActive(SM.AnimsControllers[SM.ActiveAnimController].Hat.gameObject.activeSelf);
  }
  /// <summary>
  /// Uses the right-hand prop types when SM.SetRtHandProp is set and the left-hand ones otherwise;
  /// a type above 0 means a prop is held. The none button shows only on panel 2, so on panel 6 with
  /// type 3 only the size tweaks appear.
  /// </summary>
  public void ShowPropScaleBtns()
  {
    if(SM.SetRtHandProp)
    {
      if(SM.propTypes[SM.ActiveAnimController] > 0)
      {
        if(currPanel == 2)
        {
          SM.BtnsCtrlr.NonePropBtn.SetActive(true);
        }
        else
        {
          SM.BtnsCtrlr.NonePropBtn.SetActive(false);
        }
        SizeTweakBtns.SetActive(true);
      }
      else
      {
        SM.BtnsCtrlr.NonePropBtn.SetActive(false);
        SizeTweakBtns.SetActive(false);
      }
    }
    else
    {
      if(SM.lHandPropTypes[SM.ActiveAnimController] > 0)
      {
        if(currPanel == 2)
        {
          SM.BtnsCtrlr.NonePropBtn.SetActive(true);
        }
        else
        {
          SM.BtnsCtrlr.NonePropBtn.SetActive(false);
        }
        SizeTweakBtns.SetActive(true);
      }
      else
      {
        SM.BtnsCtrlr.NonePropBtn.SetActive(false);
        SizeTweakBtns.SetActive(false);
      }
    }
  }
  public void ShowLimbsTweakBtns()
  {
    if(SM.IsCharWithShapes(SM.ActiveAnimController))
    {
      SizeTweakBtns.SetActive(true);
    }
    else
    {
      SizeTweakBtns.SetActive(false);
    }
  }

  /// <summary>
  /// Steps back one panel, wrapping from 0 to the last index; for a non-mc character 6 goes to 5,
  /// then 4, then 3.
  /// </summary>
  public void SetPrevPanel()
  {
    Panels[currPanel].SetActive(false);
    if(currPanel > 0)
    {
      currPanel--;
      if(!CurrCharIsMC)
      {
        if(currPanel == 5)
        {
          currPanel--;
        }
        if(currPanel == 4)
        {
          currPanel--;
        }
      }
    }
    else
    {
      currPanel = Panels.Length-1;
    }
    Panels[currPanel].SetActive(true);
    ShowPropHatBtns(true);
    SwitchItemsSelector(true);
    SetTitleText();
  }

  /// <summary>
  /// Returns the menu to panel 0 with all other panels hidden; panel 0 has no items selector, so
  /// SwitchItemsSelector hides it.
  /// </summary>
  public void ResetPanels()
  {
    SM.UserSkinsCtrlr.gameObject.SetActive(false);
    currPanel = 0;
    Panels[0].SetActive(true);
    for(int i=1; i < Panels.Length; i++)
    {
      Panels[i].SetActive(false);
    }
    SwitchItemsSelector(true);
    SetTitleText();
  }
  void SwitchItemsSelector(bool turnOn)
  {
    if(turnOn)// turn on ItemsSelector
    {
      if(currPanel == 1)// characters panel
      {
        SM.BtnsCtrlr.PropHandBtn.gameObject.SetActive(false);
        SM.UserSkinsCtrlr.gameObject.SetActive(false);
        ItemsSelector.gameObject.SetActive(true);
        ItemsSelector.RefreshBtnsForItems(ItemsType.characters);
      }
      else if(currPanel == 2)// props panel
      {
        SM.BtnsCtrlr.PropHandBtn.gameObject.SetActive(true);
        SM.UserSkinsCtrlr.gameObject.SetActive(false);
        ShowPropUVBtns();
        ItemsSelector.gameObject.SetActive(true);
        ItemsSelector.RefreshBtnsForItems(ItemsType.handProps);
      }
      else if(currPanel == 3)// objects panel
      {
        SM.BtnsCtrlr.PropHandBtn.gameObject.SetActive(false);
        SM.UserSkinsCtrlr.gameObject.SetActive(false);
        ItemsSelector.gameObject.SetActive(true);
        ItemsSelector.RefreshBtnsForItems(ItemsType.objects);
      }
      else if(currPanel == 4)// realsistic characters panel
      {
        SM.BtnsCtrlr.PropHandBtn.gameObject.SetActive(false);
        SM.UserSkinsCtrlr.gameObject.SetActive(false);
        ItemsSelector.gameObject.SetActive(true);
        ItemsSelector.RefreshBtnsForItems(ItemsType.mcSkins);
      }
      else if(currPanel == 5)// user skins panel
      {
        ItemsSelector.gameObject.SetActive(false);
        SM.BtnsCtrlr.PropHandBtn.gameObject.SetActive(false);
        SM.UserSkinsCtrlr.gameObject.SetActive(true);
        // User skins and user props are listed by UserSkinsCtrlr instead of ItemsSelector.
        SM.UserSkinsCtrlr.RefreshBtnsForItems(ItemsType.userSkins);
      }
      else if(currPanel == 6)// user props panel
      {
        ItemsSelector.gameObject.SetActive(false);
        SM.BtnsCtrlr.PropHandBtn.gameObject.SetActive(true);
        SM.UserSkinsCtrlr.gameObject.SetActive(true);
        SM.UserSkinsCtrlr.RefreshBtnsForItems(ItemsType.userProps);
      }
      else if(currPanel == 7)// caps panel
      {
        SM.BtnsCtrlr.PropHandBtn.gameObject.SetActive(false);
        SM.UserSkinsCtrlr.gameObject.SetActive(false);
        ItemsSelector.gameObject.SetActive(true);
        ItemsSelector.RefreshBtnsForItems(ItemsType.caps);
      }
      else
      {
        SM.BtnsCtrlr.PropHandBtn.gameObject.SetActive(false);
        SM.UserSkinsCtrlr.gameObject.SetActive(false);
        ItemsSelector.gameObject.SetActive(false);
      }
    }
    else
    {
      SM.BtnsCtrlr.PropHandBtn.gameObject.SetActive(false);
      SM.UserSkinsCtrlr.gameObject.SetActive(false);
      ItemsSelector.gameObject.SetActive(false);
    }
    
  }
  /// <summary>
  /// Shows the UV offset buttons only for a held prop of type 1 to 98 whose entry PropsInfos[type -
  /// 1] has an mc map; e.g. type 5 reads PropsInfos[4]. Type 0 or 99 and above hides them.
  /// </summary>
  public void ShowPropUVBtns()
  {
    if(!SM.SetRtHandProp)
    {
      if(SM.lHandPropTypes[SM.ActiveAnimController] > 0 && SM.lHandPropTypes[SM.ActiveAnimController] < 99)
      {
        SM.BtnsCtrlr.PropUvOffsetBtns.SetActive(SM.PropsStoreScript.PropsInfos[SM.lHandPropTypes[SM.ActiveAnimController]-1].TypeOfMap == MapType.mc);
      }
      else
      {
        SM.BtnsCtrlr.PropUvOffsetBtns.SetActive(false);
      }
    }
    else
    {
      if(SM.propTypes[SM.ActiveAnimController] > 0 && SM.propTypes[SM.ActiveAnimController] < 99)
      {
        SM.BtnsCtrlr.PropUvOffsetBtns.SetActive(SM.PropsStoreScript.PropsInfos[SM.propTypes[SM.ActiveAnimController]-1].TypeOfMap == MapType.mc);
      }
      else
      {
        SM.BtnsCtrlr.PropUvOffsetBtns.SetActive(false);
      }
    }
  }
  /// <summary>
  /// The title is the name of the open panel's GameObject.
  /// </summary>
  void SetTitleText()
  {
    TitleLebel.text = Panels[currPanel].name;
  } 

}

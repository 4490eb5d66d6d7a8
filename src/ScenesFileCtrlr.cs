/*
 * Browses the scene files in SM.ScenesPath and either opens one or starts a new scene through SM.
 * On Start it lists the files with two extensions stripped and selects the name saved under the
 * UserScene preference if that name is present. If the folder is missing or empty, it creates a
 * first scene instead. Forward and back step an index through the list, and DeActivateBtns keeps
 * the arrows, the process button and the counter in line with that index and the open or create
 * mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ScenesFileCtrlr : MonoBehaviour
{
    public UILabel ProcessBtnLbl, NumLbl;
    public UIInput SceneFileInput;
    public Collider BgCollider;

    SceneCreateModes sceneCreateMode;
    /// <summary>
    /// Scene names without extensions, in the order GetFiles returned them; AddSceneNameToList
    /// appends the current SM.SceneName only if it is absent.
    /// </summary>
    List<string> scenesNames = new List<string>();

    int sceneFileInd = 0;

    string createSceneText = "[aaaaaa]tap me to[-] create scene";
    string openSceneText = "[aaaaaa]tap me to[-] open scene";

    string SceneToOpen = string.Empty;

    void Awake()
    {
        SM.ScenesBrowserScript = this;
    }

    void Start()
    {
        BgCollider.enabled = false;

        InitDir();
    }

    public void AddSceneNameToList()
    {
        bool isInList = false;

        foreach (string sceneName in scenesNames)
        {
            if (sceneName == SM.SceneName)
            {
                isInList = true;
                break;
            }
        }

        if (!isInList)
            scenesNames.Add(SM.SceneName);
    }

    /// <summary>
    /// There is no bounds check here; the index stays in range because DeActivateBtns hides the
    /// forward button at the last entry.
    /// </summary>
    public void SceneFwd()
    {
        sceneFileInd++;

        SceneFileInput.value = scenesNames[sceneFileInd];

        sceneCreateMode = SceneCreateModes.Open;

        DeActivateBtns();

        ProcessBtnLbl.text = openSceneText;
    }

    /// <summary>
    /// Same as SceneFwd in the other direction; the back button is hidden at index 0.
    /// </summary>
    public void SceneBckwd()
    {
        sceneFileInd--;

        SceneFileInput.value = scenesNames[sceneFileInd];

        sceneCreateMode = SceneCreateModes.Open;

        DeActivateBtns();

        ProcessBtnLbl.text = openSceneText;
    }

    /// <summary>
    /// With 5 names at index 1, both arrows show and the counter reads 2 of 5. The process button
    /// shows only when the selected name differs from the loaded scene and the mode is not Create.
    /// </summary>
    void DeActivateBtns()
    {
        SM.BtnsCtrlr.SceneFwdBtn.SetActive(sceneFileInd < scenesNames.Count - 1);
        SM.BtnsCtrlr.SceneBackwdBtn.SetActive(sceneFileInd > 0);

        if (sceneFileInd < scenesNames.Count)
        {
            // Re-opening the already loaded scene is hidden.
            if (scenesNames[sceneFileInd] != SM.SceneName
                && sceneCreateMode != SceneCreateModes.Create)
            {
                SM.BtnsCtrlr.ProcessSceneBtn.SetActive(true);
            }
            else
            {
                SM.BtnsCtrlr.ProcessSceneBtn.SetActive(false);
                DebugDisplay.DisplayText("opened");
            }
        }
        else
        {
            SM.BtnsCtrlr.ProcessSceneBtn.SetActive(false);
        }

        NumLbl.text = (sceneFileInd + 1) + " of " + scenesNames.Count;
    }

    /// <summary>
    /// In Open mode, any characters are cleared before the named file is read. In Create mode, the
    /// typed name is taken first, then the scene is cleared and a new one started. Both paths end
    /// with the menu closed and animation edit mode active.
    /// </summary>
    public void ProcessScene()
    {
        if (sceneCreateMode == SceneCreateModes.Open)
        {
            if (SM.CharactersCount > 0)
                SM.ClearScene();

            SM.SceneName = SceneFileInput.value;
            SM.ReadSceneFile(SM.SceneName);

            SM.MenuCtrlrScript.CallScenesMenu(false);

            BgCollider.enabled = true;
        }
        else
        {
            SM.SceneName = SceneFileInput.value;

            if (SM.CharactersCount > 0)
                SM.ClearScene();

            CreateNewScene();
        }

        DeActivateBtns();

        SM.MenuCtrlrScript.CallMenu(false);

        SM.EditMode = EditModes.AnimationEdit;

        SM.MenuCtrlrScript.ShowBtnsByEditMode();

        StartCoroutine(StandPersToStartAnims());
    }

    /// <summary>
    /// Waits 0.2 s, then puts each valid character on animation 0 and places the ghosts.
    /// </summary>
    public IEnumerator StandPersToStartAnims()
    {
        yield return new WaitForSeconds(0.2f);

        for (int i = 0; i < SM.ValidCharsCount; i++)
        {
            SM.AnimsControllers[i].SelectAnimation(0);
        }

        SM.SetGhostsByCharInd();
        SM.SetGhostsRotPos();
    }

    /// <summary>
    /// Switches to create mode for the name in SceneFileInput and shows the process button
    /// directly.
    /// </summary>
    public void SetSceneFile()
    {
        sceneCreateMode = SceneCreateModes.Create;
        ProcessBtnLbl.text = createSceneText;
        SM.BtnsCtrlr.ProcessSceneBtn.SetActive(true);
    }

    void InitDir()
    {
        if (Directory.Exists(SM.ScenesPath))
        {
            DirectoryInfo dirInfo = new DirectoryInfo(SM.ScenesPath);
            FileInfo[] filesInfo = dirInfo.GetFiles();

            if (filesInfo.Length > 0)
            {
                foreach (FileInfo fileInfo in filesInfo)
                {
                    // Replace removes each extension string wherever it occurs in the file name,
                    // not only at its end.
                    string fName = fileInfo.Name.Replace(Constansts.SceneFileExtns01, string.Empty);
                    fName = fName.Replace(Constansts.SceneFileExtns02, string.Empty);

                    scenesNames.Add(fName);
                }

                // Defaults to the first file; a saved UserScene name overrides it only if that
                // name is among the files.
                SceneToOpen = scenesNames[sceneFileInd];
                if (PlayerPrefs.HasKey("UserScene"))
                {
                    string savedUserSceneName = PlayerPrefs.GetString("UserScene");

                    for (int i = 0; i < scenesNames.Count; i++)
                    {
                        if (savedUserSceneName == scenesNames[i])
                        {
                            sceneFileInd = i;
                            SceneToOpen = savedUserSceneName;
                        }
                    }
                }
                else
                {
                    SceneToOpen = scenesNames[sceneFileInd];
                }

                SceneFileInput.value = SceneToOpen;
                sceneCreateMode = SceneCreateModes.Open;

                DeActivateBtns();

                ProcessBtnLbl.text = openSceneText;
            }
            else
            {
                CreateFirstScene();
            }
        }
        else
        {
            // A missing folder is created and then handled like an empty one.
            Directory.CreateDirectory(SM.ScenesPath);

            CreateFirstScene();
        }
    }

    /// <summary>
    /// Names the first scene Constansts.reservedSceneName plus 00 and builds it through SM without
    /// going through ProcessScene.
    /// </summary>
    void CreateFirstScene()
    {
        SM.SceneName = Constansts.reservedSceneName + "00";

        SceneFileInput.value = SM.SceneName;

        BgCollider.enabled = true;

        SM.MenuCtrlrScript.CallScenesMenu(false);

        SM.CreateFirstScene();

        SM.MenuCtrlrScript.ShowBtnsByEditMode();

        StartCoroutine(StandPersToStartAnims());
    }

    void CreateNewScene()
    {
        SM.MenuCtrlrScript.CallScenesMenu(false);

        BgCollider.enabled = true;

        SM.NewScene();
    }
}

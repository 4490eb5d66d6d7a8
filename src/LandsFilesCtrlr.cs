/*
 * Lists the saved land names from the files in Chunk.ChunksPath and lets forward and back buttons
 * step through them. Each switch writes the input value to SM.LandName and loads or creates that
 * land in the first chunk. When the current land has unsaved changes, it is written first.
 * NewLandCreate adds the typed name to the list when it is not already there.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class LandsFilesCtrlr : MonoBehaviour
{
    public UIInput LandFileInput;

    private int landsFileInd;

    private List<string> landsNames = new List<string>();

    void Awake()
    {
        SM.LandFilesScript = this;
    }

    void Start()
    {
        if (Directory.Exists(Chunk.ChunksPath))
        {
            DirectoryInfo dI = new DirectoryInfo(Chunk.ChunksPath);
            FileInfo[] files = dI.GetFiles();
            if (files.Length > 0)
            {
                foreach (var file in files)
                {
                    // The chunk extension is stripped so names match what the input shows.
                    landsNames.Add(file.Name.Replace(Constansts.ChunksExtns, string.Empty));
                }
            }
        }
        // Loads whatever the input holds at start, with landsFileInd at 0.
        DeActivateBtns();
    }

    public void LandFwd()
    {
        landsFileInd++;
        // Relies on the forward button being hidden at the last name to keep the index in range.
        LandFileInput.value = landsNames[landsFileInd];
        DeActivateBtns();
    }

    public void LandBckwd()
    {
        landsFileInd--;
        LandFileInput.value = landsNames[landsFileInd];
        DeActivateBtns();
    }

    public void DeActivateBtns()
    {
        // The land left is written first when it has unsaved bricks, as a mode change does.
        if (!Chunk.chunks[0].isSaved)
            Chunk.chunks[0].WriteChunkToFile();
        SM.LandName = LandFileInput.value;
        Chunk.chunks[0].ReadOrCreateChunk(LandFileInput.value);

        // With an empty list both buttons are hidden.
        SM.BtnsCtrlr.LandFwdBtn.SetActive(landsFileInd < landsNames.Count - 1);
        SM.BtnsCtrlr.LandBackwdBtn.SetActive(landsFileInd > 0);
    }

    public void NewLandCreate()
    {
        bool exist = false;

        if (!Chunk.chunks[0].isSaved)
            Chunk.chunks[0].WriteChunkToFile();
        SM.LandName = LandFileInput.value;

        foreach (var name in landsNames)
        {
            if (name == SM.LandName)
            {
                exist = true;
                break;
            }
        }
        if (!exist)
        {
            // New names are appended unsorted, and landsFileInd is not moved to them.
            landsNames.Add(LandFileInput.value);

            DebugDisplay.DisplayText("New land created");
            print("New land created");
        }

        Chunk.chunks[0].ReadOrCreateChunk(LandFileInput.value);
    }

    public void DisplLandName()
    {
        LandFileInput.value = SM.LandName;
    }
}

/*
 * Reads hat descriptions from a text resource and turns them into HatsInfos. Lines starting with
 * the comment marker are dropped, and the rest are read in records of three lines. The first line
 * of each record is the mesh resource and the second is split into material names. A "none" entry
 * always comes first.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class HatsLoader : MonoBehaviour
{
    public List<PropInfoStruct> HatsInfos = new List<PropInfoStruct>();

    private List<string> txtLines = new List<string>();
    private StringReader reader;
    private TextAsset hatsData;

    void Awake()
    {
        SM.HatsStoreScript = this;

        hatsData = Resources.Load("CapsDescriptions", typeof(TextAsset)) as TextAsset;
        reader = new StringReader(hatsData.text);

        if (reader == null)
        {
            Debug.LogError("CapsDescriptions.txt not found or not readable");
        }
        else
        {
            string line;

            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith(Constansts.CommentStr) == false)
                {
                    txtLines.Add(line);
                }
            }
            // txtLines only holds parsed text until FillHatsInfos has run, then it is emptied.
            FillHatsInfos();
        }
        txtLines.Clear();
    }

    void FillHatsInfos()
    {
        // Index 0 is the "none" hat, with one empty material slot.
        PropInfoStruct noneHat = new PropInfoStruct();
        noneHat.PropMeshResource = Constansts.none;
        noneHat.MtlsResources = new string[1];
        HatsInfos.Add(noneHat);

        // Steps three lines per record; the third line of each record is never read.
        for (int i = 0; i < txtLines.Count; i += 3)
        {
            PropInfoStruct hatInfo = new PropInfoStruct();

            hatInfo.PropMeshResource = txtLines[i];
            hatInfo.MtlsResources = txtLines[i + 1].Split(Constansts.SplitFieldChar);
            HatsInfos.Add(hatInfo);
        }
    }
}

using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Reads hat descriptions from the CapsDescriptions text resource into HatsInfos.
/// </summary>
public class HatsLoader : MonoBehaviour
{
    public List<PropInfoStruct> HatsInfos = new List<PropInfoStruct>();

    private List<string> txtLines = new List<string>();
    private StringReader reader;
    private TextAsset objsdata;

    void Awake()
    {
        SM.HatsStoreScript = this;

        objsdata = Resources.Load("CapsDescriptions", typeof(TextAsset)) as TextAsset;
        reader = new StringReader(objsdata.text);

        if (reader == null)
        {
            Debug.LogError("CapsDescriptions.txt not found or not readable");
        }
        else
        {
            string lineOfCode;

            // Lines starting with CommentStr are dropped before grouping, so comment lines do not
            // shift the three-line records.
            while ((lineOfCode = reader.ReadLine()) != null)
            {
                if (lineOfCode.StartsWith(Constansts.CommentStr) == false)
                {
                    txtLines.Add(lineOfCode);
                }
            }
            FillObjsStructs();
        }
        txtLines.Clear();
    }

    void FillObjsStructs()
    {
        // Entry 0 is always an empty "none" hat with one null material slot, so real hats start at
        // index 1.
        PropInfoStruct s = new PropInfoStruct();
        s.PropMeshResource = Constansts.none;
        s.MtlsResources = new string[1];
        HatsInfos.Add(s);

        // Each hat takes three lines: mesh name, then materials split by SplitFieldChar; the third
        // line is not read. A line count that is not a multiple of three leaves i + 1 out of
        // range.
        for (int i = 0; i < txtLines.Count; i += 3)
        {
            PropInfoStruct strct = new PropInfoStruct();

            strct.PropMeshResource = txtLines[i];
            strct.MtlsResources = txtLines[i + 1].Split(Constansts.SplitFieldChar);
            HatsInfos.Add(strct);
        }
    }
}

/*
 * Loads prop descriptions from a text resource on Awake and registers itself in
 * SM.PropsStoreScript. Lines starting with the comment marker are dropped. The remaining lines are
 * read in groups of four into PropsInfos, after a placeholder "none" entry at index 0, so the
 * file's first prop gets index 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class PropsStorer : MonoBehaviour
{
    public List<PropInfoStruct> PropsInfos = new List<PropInfoStruct>();

    private StringReader reader;
    private TextAsset propsdata;

    private List<string> txtLines = new List<string>();

    void Awake()
    {
        SM.PropsStoreScript = this;

        propsdata = (TextAsset)Resources.Load(Constansts.PropsDescriptFile, typeof(TextAsset));
        // reader is null only when the resource is missing or isn't a TextAsset.
        reader = propsdata != null ? new StringReader(propsdata.text) : null;

        if (reader == null)
        {
            Debug.LogError(Constansts.PropsDescriptFile + ".txt not found or not readable");
        }
        else
        {
            string currLine;

            while ((currLine = reader.ReadLine()) != null)
            {
                if (!currLine.StartsWith(Constansts.CommentStr))
                {
                    txtLines.Add(currLine);
                }
            }
                        
            FillPropsStructs();
        }
        // The lines are needed only during parsing and are cleared in both branches.
        txtLines.Clear();
    }

    private void FillPropsStructs()
    {
        PropInfoStruct NoPropInfoStruct = new PropInfoStruct();

        NoPropInfoStruct.PropMeshResource = Constansts.none;
        // The placeholder gets a one-element material array whose element is null.
        NoPropInfoStruct.MtlsResources = new string[1];

        PropsInfos.Add(NoPropInfoStruct);

        // Each group holds a mesh resource, materials split by SplitFieldChar and a MapType name;
        // the fourth line is skipped. A group needs at least three lines left, and the third must
        // name a MapType member, or Enum.Parse throws.
        for (int i = 0; i < txtLines.Count; i += 4)
        {
            PropInfoStruct newPropInfoStruct = new PropInfoStruct();
               
            newPropInfoStruct.PropMeshResource = txtLines[i];               

            newPropInfoStruct.MtlsResources = txtLines[i + 1].Split(Constansts.SplitFieldChar);
            newPropInfoStruct.TypeOfMap = (MapType)Enum.Parse(typeof(MapType), txtLines[i + 2]);

            PropsInfos.Add(newPropInfoStruct);
        }
    }

}

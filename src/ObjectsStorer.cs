/*
 * Loads the object descriptions text resource at Awake and turns it into a list of PropInfoStruct
 * entries for later lookup by index.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class ObjectsStorer : MonoBehaviour
{
  StringReader reader;
  public List<PropInfoStruct> ObjsInfos = new List<PropInfoStruct>();
  List<string> txtLines = new List<string>();

  TextAsset objsdata;
  void Awake ()
  {
    SM.ObjectsStoreScript = this;
    objsdata = (TextAsset) Resources.Load ("ObjsDescriptions", typeof(TextAsset));
    reader = new StringReader(objsdata.text);

    if ( reader == null )
    {
      Debug.LogError ( "ObjsDescriptions.txt not found or not readable");
    }
    else
    {
      string line;
      while ((line = reader.ReadLine()) != null)
      {
        // Lines starting with Constansts.CommentStr are dropped before parsing.
        if(!line.StartsWith(Constansts.CommentStr))
        {
          txtLines.Add(line);
        }
      }
      FillObjsStructs();
    }
    txtLines.Clear();
  }
  void FillObjsStructs()
  {
    // Entry 0 is a placeholder with mesh Constansts.none, so real objects start at index 1.
    PropInfoStruct crossInfo = new PropInfoStruct();
    crossInfo.PropMeshResource = Constansts.none;
    crossInfo.MtlsResources = new string[1];
    ObjsInfos.Add(crossInfo);
    
    // Each record spans three lines: the mesh name, then material names split by
    // Constansts.SplitFieldChar; the third line is not read.
    for(int i=0; i < txtLines.Count; i+=3)
    {
      PropInfoStruct tempObjInfo = new PropInfoStruct();
      tempObjInfo.PropMeshResource = txtLines[i];
      tempObjInfo.MtlsResources = txtLines[i+1].Split(Constansts.SplitFieldChar);
      ObjsInfos.Add(tempObjInfo);
    }
  }
}

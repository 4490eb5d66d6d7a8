/*
 * Loads the names of the built-in skin maps from the mcMaps text resource, skipping lines that
 * start with Constansts.CommentStr, and registers itself as SM.InAppSkinsCtrlr. Textures are
 * loaded on demand from Resources under Maps/mcSkins/, by list index or by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class SkinsGridCtrl : MonoBehaviour
{
    string mapsFolder = "Maps/mcSkins/";

    public List<string> mapsResources = new List<string>();

    void Awake()
    {
        SM.InAppSkinsCtrlr = this;

        ReadMapNames();
    }

    void ReadMapNames()
    {
        TextAsset maps = (TextAsset)Resources.Load("mcMaps", typeof(TextAsset));
        StringReader strReader = new StringReader(maps.text);

        if (strReader == null)
            Debug.LogError("mcMaps.txt not found or not readable");
        else
        {
            string line;

            while ((line = strReader.ReadLine()) != null)
            {
                if (!line.StartsWith(Constansts.CommentStr))
                {
                    mapsResources.Add(line);
                }
            }
        }
    }

    /// <summary>
    /// Applies the skin only when textureInd is a valid list index; otherwise nothing is set, but
    /// unused assets are still released.
    /// </summary>
    public void SetSkinTextureByInd(int textureInd)
    {
        for (int i = 0; i < mapsResources.Count; i++)
        {
            if (i == textureInd)
            {
                SM.SetSkin(GetTexture(i));
            }
        }

        Resources.UnloadUnusedAssets();
    }

    public Texture GetTexture(int textureIndex)
    {
        Texture texture = Resources.Load(mapsFolder + mapsResources[textureIndex]) as Texture;
        return texture;
    }

    public Texture GetTexture(string mapName)
    {
        Texture texture = Resources.Load(mapsFolder + mapName) as Texture;
        return texture;
    }
}

/*
 * Keeps a static list of loaded animations shared by all callers, with loading by index and
 * saving, lookup and removal by name over it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Anims : MonoBehaviour
{
    public static List<AnimClass> AnimsList = new List<AnimClass>();

    public static void ReadAnimFromFile(int animInd)
    {
        AnimsList[animInd].ReadAnimFromFile();
    }

    /// <summary>
    /// Only entries with IsSaved false are saved; SaveAnimation makes the same check itself.
    /// </summary>
    public static void SaveUnsavedAnimations()
    {
        for (int i = 0; i < AnimsList.Count; i++)
            if (!AnimsList[i].IsSaved)
            {
                AnimsList[i].SaveAnimation();
            }
    }

    public static int CheckIfAnimInMemory(string animName)
    {
        // The whole list is scanned, so with duplicate names the index of the last match is
        // returned; -1 means no match.
        int res = -1;
        for (int i = 0; i < AnimsList.Count; i++)
            if (AnimsList[i].AnimName == animName)
                res = i;
        return res;
    }

    public static void RemoveAnim(string animName)
    {
        for (int i = 0; i < AnimsList.Count; i++)
            if (AnimsList[i].AnimName == animName)
            {
                print("RemoveAnim: " + animName);
                AnimsList.RemoveAt(i);
            }
    }

    public static void PrintAnimNames()
    {
        string s = "anims: ";
        foreach (var anim in AnimsList)
            s += anim.AnimName + ", ";
        print(s);
    }
}

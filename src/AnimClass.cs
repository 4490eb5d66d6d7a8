/*
 * Holds one named animation as per-frame bone rotations plus a root position, and moves it to and
 * from a binary file under the persistent data folder. Reading accepts two extensions: an older
 * one storing 14 bones after a header block that is skipped, and a newer one storing every bone.
 * Saving always writes the newer format and deletes any older file. IsSaved marks data that
 * matches disk, so a repeated save call does nothing.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class AnimClass
{
    public string AnimName;
    /// <summary>
    /// One array per frame, indexed like Constansts.ByteBoneNames; PosFramesList holds the root
    /// position at the same index.
    /// </summary>
    public List<Quaternion[]> RotsFramesList;
    public List<Vector3> PosFramesList;

    public bool IsSaved = false;

    public AnimClass()
    {
        AnimName = string.Empty;
        RotsFramesList = new List<Quaternion[]>();
        PosFramesList = new List<Vector3>();
    }

    public void ReadAnimFromFile()
    {
        bool isExtns02File = false;
        int numBonesToRead;

        byte initType;
        string inPath = Application.persistentDataPath + Constansts.Slash + Constansts.AnimsDir + Constansts.Slash +
                        AnimName;

        // The older extension is checked first, so if both files exist the older one is read;
        // SaveAnimation deletes it, so after a save the newer file is found.
        if (File.Exists(inPath + Constansts.AnimFileExtns01))
        {
            inPath += Constansts.AnimFileExtns01;
            numBonesToRead = 14;
        }
        else if (File.Exists(inPath + Constansts.AnimFileExtns02))
        {
            inPath += Constansts.AnimFileExtns02;
            isExtns02File = true;
            numBonesToRead = Constansts.ByteBoneNames.Length;
        }
        else
        {
            DebugDisplay.DisplayText(AnimName + " does NOT exist", Color.red);
            return;
        }

        using BinaryReader b = new BinaryReader(File.Open(inPath, FileMode.Open));

        initType = b.ReadByte();
        // The count is one byte, so a file holds at most 255 frames.
        int framesCount = b.ReadByte();
        GameEventManager.TriggerFramesCountChanged(framesCount);

        if (!isExtns02File)
        {
            // Older files have three floats, three bytes and four floats here, read and discarded
            // to reach the frame data.
            b.ReadSingle();
            b.ReadSingle();
            b.ReadSingle();
            b.ReadByte();
            b.ReadByte();
            b.ReadByte();
            b.ReadSingle();
            b.ReadSingle();
            b.ReadSingle();
            b.ReadSingle();
        }

        // Only init type 0 has frames read; any other type leaves the lists empty but still marks
        // the animation saved.
        if (initType == 0)
        {
            for (int i = 0; i < framesCount; i++)
            {
                Quaternion[] rots = new Quaternion[Constansts.ByteBoneNames.Length];
                for (int j = 0; j < Constansts.ByteBoneNames.Length; j++)
                {
                    // Bones the file does not store, such as bones 14 and up in an older file,
                    // copy the current local rotation of the matching bone on
                    // SM.CurrAnimController.
                    if (j < numBonesToRead)
                    {
                        Vector3 euler = new Vector3(b.ReadSingle(), b.ReadSingle(), b.ReadSingle());
                        rots[j].eulerAngles = euler;
                    }
                    else
                    {
                        Transform bone = SM.CurrAnimController.GetBones()[j];
                        rots[j] = new Quaternion(bone.localRotation.x, bone.localRotation.y, bone.localRotation.z,
                            bone.localRotation.w);
                    }
                }
                RotsFramesList.Add(rots);

                Vector3 pos = new Vector3(b.ReadSingle(), b.ReadSingle(), b.ReadSingle());
                PosFramesList.Add(pos);
            }
        }

        IsSaved = true;
        b.Close();
    }

    public void SaveAnimation()
    {
        //no need to save an anim if it's already saved
        if (IsSaved) return;
        string outPath = Application.persistentDataPath + Constansts.Slash + Constansts.AnimsDir + Constansts.Slash +
                         AnimName;

        if (File.Exists(outPath + Constansts.AnimFileExtns01))
        {
            File.Delete(outPath + Constansts.AnimFileExtns01);
        }
        outPath += Constansts.AnimFileExtns02;

        using BinaryWriter b = new BinaryWriter(File.Open(outPath, FileMode.Create));
        b.Write(Constansts.FilesVersion); //init type
        // The cast keeps only the low byte, so 300 frames would be written as 44.
        b.Write((byte)RotsFramesList.Count); //frames count

        for (int i = 0; i < RotsFramesList.Count; i++)
        {
            // Every bone is written as Euler angles, the layout the newer-extension branch of
            // ReadAnimFromFile reads back.
            for (int j = 0; j < Constansts.ByteBoneNames.Length; j++)
            {
                b.Write(RotsFramesList[i][j].eulerAngles.x);
                b.Write(RotsFramesList[i][j].eulerAngles.y);
                b.Write(RotsFramesList[i][j].eulerAngles.z);
            }
            b.Write(PosFramesList[i].x);
            b.Write(PosFramesList[i].y);
            b.Write(PosFramesList[i].z);
        }

        b.Close();

        IsSaved = true;
        SM.AnimFilesCtrlr.AddBtnForFile(AnimName);
    }

    public void AddFirstFrames()
    {
        // Seeds an empty animation with two identical frames from SM.InitEulerRots and SM.InitPos;
        // a non-empty one is left unchanged with a warning.
        if (RotsFramesList.Count == 0)
        {
            for (int i = 0; i < 2; i++)
            {
                Quaternion[] rots = new Quaternion[SM.InitEulerRots.Length];
                Vector3 pos = new Vector3(SM.InitPos.x, SM.InitPos.y, SM.InitPos.z);
                for (int j = 0; j < rots.Length; j++)
                    rots[j] = Quaternion.Euler(new Vector3(SM.InitEulerRots[j].x, SM.InitEulerRots[j].y, SM.InitEulerRots[j].z));
                RotsFramesList.Add(rots);
                PosFramesList.Add(pos);
            }
        }
        else
            Debug.LogWarning("Animation is NOT empty");
    }
}

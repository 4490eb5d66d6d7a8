// Replacement for the movie-export plug-in (baKnoCapture, screen frames to a Motion-JPEG AVI), written from its callers in src/.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Collects screen grabs as JPEG frames and packs them into an AVI file (one Motion-JPEG video
/// stream, FramesPerSecond frames a second, with an index).
/// </summary>
public static class baKnoCapture
{
    const int FramesPerSecond = 25;

    static readonly List<byte[]> frames = new List<byte[]>();
    static int quality = 75;
    static int width, height;

    /// <summary>Starts a new movie whose frames are JPEGs of the given quality (1..100).</summary>
    public static void PrepareVideo(int quality)
    {
        baKnoCapture.quality = quality;
        frames.Clear();
    }

    /// <summary>Waits for the end of the frame, then grabs the screen and adds it as a frame.</summary>
    public static IEnumerator AddFrame()
    {
        yield return new WaitForEndOfFrame();
        Texture2D shot = new Texture2D(Screen.width, Screen.height);
        shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        shot.Apply();
        if (frames.Count == 0) { width = shot.width; height = shot.height; }
        frames.Add(shot.EncodeToJPG(quality));
    }

    /// <summary>The movie so far as the bytes of an AVI file.</summary>
    public static byte[] GetBinary()
    {
        int largest = 0;
        foreach (byte[] f in frames) largest = System.Math.Max(largest, f.Length);
        MemoryStream stream = new MemoryStream();
        BinaryWriter w = new BinaryWriter(stream);

        long riff = Begin(w, "RIFF", "AVI ");
        long hdrl = Begin(w, "LIST", "hdrl");
        long avih = Begin(w, "avih");
        w.Write(1000000 / FramesPerSecond);         // microseconds per frame
        w.Write(largest * FramesPerSecond);         // max bytes per second
        w.Write(0);                                 // padding granularity
        w.Write(0x10);                              // flags: has index
        w.Write(frames.Count);                      // total frames
        w.Write(0);                                 // initial frames
        w.Write(1);                                 // streams
        w.Write(largest);                           // suggested buffer size
        w.Write(width);
        w.Write(height);
        w.Write(new byte[16]);                      // reserved
        End(w, avih);
        long strl = Begin(w, "LIST", "strl");
        long strh = Begin(w, "strh");
        w.Write(FourCC("vids"));
        w.Write(FourCC("MJPG"));
        w.Write(0);                                 // flags
        w.Write((short)0);                          // priority
        w.Write((short)0);                          // language
        w.Write(0);                                 // initial frames
        w.Write(1);                                 // scale
        w.Write(FramesPerSecond);                   // rate (rate / scale = frames per second)
        w.Write(0);                                 // start
        w.Write(frames.Count);                      // length
        w.Write(largest);                           // suggested buffer size
        w.Write(-1);                                // quality: default
        w.Write(0);                                 // sample size: varies
        w.Write((short)0); w.Write((short)0); w.Write((short)width); w.Write((short)height); // frame rect
        End(w, strh);
        long strf = Begin(w, "strf");               // BITMAPINFOHEADER
        w.Write(40);
        w.Write(width);
        w.Write(height);
        w.Write((short)1);                          // planes
        w.Write((short)24);                         // bits per pixel
        w.Write(FourCC("MJPG"));                    // compression
        w.Write(width * height * 3);                // image size
        w.Write(0); w.Write(0); w.Write(0); w.Write(0); // pixels per metre x/y, colours used/important
        End(w, strf);
        End(w, strl);
        End(w, hdrl);

        long movi = Begin(w, "LIST", "movi");
        List<int> offsets = new List<int>();
        foreach (byte[] f in frames)
        {
            offsets.Add((int)(stream.Position - movi));   // counted from the 'movi' type code
            long chunk = Begin(w, "00dc");
            w.Write(f);
            End(w, chunk);
        }
        End(w, movi);

        long idx1 = Begin(w, "idx1");
        for (int i = 0; i < frames.Count; i++)
        {
            w.Write(FourCC("00dc"));
            w.Write(0x10);                          // key frame
            w.Write(offsets[i]);
            w.Write(frames[i].Length);
        }
        End(w, idx1);
        End(w, riff);
        w.Flush();
        return stream.ToArray();
    }

    static byte[] FourCC(string code) { return Encoding.ASCII.GetBytes(code); }

    /// <summary>Writes a chunk header (and list type); returns where the chunk's data starts.</summary>
    static long Begin(BinaryWriter w, string id, string listType = null)
    {
        w.Write(FourCC(id));
        w.Write(0);                                 // size, filled in by End
        long start = w.BaseStream.Position;
        if (listType != null) w.Write(FourCC(listType));
        return start;
    }

    /// <summary>Fills in the chunk's size and pads it to an even length.</summary>
    static void End(BinaryWriter w, long start)
    {
        long end = w.BaseStream.Position;
        w.BaseStream.Position = start - 4;
        w.Write((int)(end - start));
        w.BaseStream.Position = end;
        if ((end - start) % 2 == 1) w.Write((byte)0);
    }
}

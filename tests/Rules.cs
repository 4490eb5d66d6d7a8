using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Rules checked in-process, with no scene. They share the engine's static state, so they stay in one class
// (xunit runs its tests one at a time); each sets up what it uses.
public class Rules
{
    static Texture2D Image(int w, int h, params (int x, int y, float a)[] px)
    {
        var tex = new Texture2D(w, h);
        var c = new Color[w * h];
        foreach (var p in px) c[p.y * w + p.x] = new Color(1, 1, 1, p.a);
        tex.SetPixels(c);
        return tex;
    }

    [Fact]
    public void MapCtrlr_marks_pixels_with_alpha_above_a_tenth()
    {
        var map = MapCtrlr.DoByteMapFromTexture(Image(3, 3, (2, 0, 1f), (0, 1, 0.2f), (1, 2, 0.1f)));
        Assert.Equal(new byte[,] { { 0, 1, 0 }, { 0, 0, 0 }, { 1, 0, 0 } }, map);
    }

    [Fact]
    public void PropChunk_builds_one_brick_per_opaque_pixel_textured_by_it()
    {
        var go = new GameObject("prop");
        var filter = go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(); // as SM gives a user prop
        var tex = Image(2, 2, (0, 0, 1f), (1, 0, 1f), (0, 1, 1f));
        PropChunk.ReadAndCreatePrChunk(filter, tex);
        Mesh m = filter.sharedMesh;
        // an L of three bricks: top and bottom each, and the sides that meet no brick (2 + 3 + 3)
        Assert.Equal(new[] { 14 * 4, 14 * 6 }, new[] { m.vertices.Length, m.triangles.Length });
        float far = m.vertices.SelectMany(a => m.vertices, (a, b) => (a - b).magnitude).Max();
        Assert.Equal(3 * Constansts.PixPropScale, far, 4); // 2 x 1 x 2 bricks of PixPropScale, one corner empty
        // each face shows its brick's pixel (texture coordinates repeat past 1)
        var centres = Enumerable.Range(0, 14).Select(f => m.uv.Skip(4 * f).Take(4))
            .Select(q => ((q.Average(u => u.x) % 1 + 1) % 1, (q.Average(u => u.y) % 1 + 1) % 1)).ToList();
        Assert.Equal(new[] { 4, 5, 5 }, new[] { (0.25f, 0.25f), (0.75f, 0.25f), (0.25f, 0.75f) }.Select(c => centres.Count(x => x == c)));
        Assert.Same(tex, go.GetComponent<MeshRenderer>().sharedMaterial.mainTexture);
        // past the 256th cell of a larger image too: the last pixel of a 17 x 17 one
        PropChunk.ReadAndCreatePrChunk(filter, Image(17, 17, (16, 16, 1f)));
        Assert.All(filter.sharedMesh.uv.Chunk(4), q => Assert.Equal(new[] { 0.9706, 0.9706 }, new[] { q.Average(u => u.x) % 1, q.Average(u => u.y) % 1 }.Select(v => Math.Round(v, 4))));
    }

    static Chunk Land()
    {
        var go = new GameObject("land");
        go.AddComponent<MeshFilter>(); go.AddComponent<MeshRenderer>(); go.AddComponent<BoxCollider>();
        var c = go.AddComponent<Chunk>();
        c.ReadOrCreateChunk("L");
        return c;
    }

    [Fact]
    public void Land_file_holds_the_bricks_in_xyz_order_and_reads_back_the_same()
    {
        string d = App.NewDir();
        Application.persistentDataPath = d;
        Chunk a = Land();
        Assert.False(a.isSaved);
        a.SetBrick(new Vector3(3.5f, 1.5f, 4.5f), 5);
        a.WriteChunkToFile();
        byte[] f = File.ReadAllBytes(d + "/Chunks/L.chn");
        Assert.Equal(20 * 8 * 20, f.Length);
        Assert.Equal(5, f[(3 * 8 + 1) * 20 + 4]);
        Assert.Equal(Constansts.GroundBrick, f[(19 * 8 + 0) * 20 + 7]);
        Assert.Equal(20 * 20 + 1, f.Count(b => b != 0)); // the ground layer and the brick

        Chunk b = Land();
        Assert.True(b.isSaved);
        Mesh ma = a.GetComponent<MeshFilter>().sharedMesh, mb = b.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(ma.vertices, mb.vertices);
        Assert.Equal(ma.uv, mb.uv);
        Assert.Equal(ma.triangles, mb.triangles);
    }

    [Fact]
    public void Bricks_stack_up_to_the_lands_height_and_delete_down_through_the_ground()
    {
        Application.persistentDataPath = App.NewDir();
        Chunk c = Land();
        byte[] Column()
        {
            c.WriteChunkToFile();
            byte[] f = File.ReadAllBytes(Application.persistentDataPath + "/Chunks/L.chn");
            return Enumerable.Range(0, 8).Select(y => f[(3 * 8 + y) * 20 + 4]).ToArray();
        }
        var at = new Vector3(3.5f, 5.5f, 4.5f); // the height of the point does not count
        for (byte b = 1; b <= 8; b++) c.SetBrick(at, b);
        Assert.Equal(new byte[] { 2, 1, 2, 3, 4, 5, 6, 7 }, Column()); // on the ground, the eighth one past the top
        for (int i = 0; i < 9; i++) c.SetBrick(at, 0);
        Assert.Equal(new byte[8], Column());
    }

    [Fact]
    public void Scene_file_bytes_give_back_the_values_the_buttons_reach()
    {
        // prop scales step by PropScaleStep from 1, texture offsets by -V_offsetStep; a scene file keeps each in a byte
        void Check(float v, float step) => Assert.Equal(Math.Abs(v), MyUtils.UnPackByte(MyUtils.PackFloat(v, step), step), 3);
        for (float up = 1, down = 1; up < Constansts.PropMaxScale; up += Constansts.PropScaleStep, down -= Constansts.PropScaleStep)
        {
            Check(up, Constansts.PropScaleStep);
            if (down > Constansts.PropMinScale) Check(down, Constansts.PropScaleStep);
        }
        for (float v = 0; v > -0.5f; v -= Constansts.V_offsetStep) Check(v, Constansts.V_offsetStep);
    }

    [Fact]
    public void Path_start_node_skips_two_nodes_per_earlier_animation_on_a_path()
    {
        EngineHost.Loading = true; // a bare controller: its fields only, no life cycle
        try
        {
            var c = new GameObject("char").AddComponent<AnimsController>();
            foreach (bool onPath in new[] { true, false, true, false }) c.AnimStructs.Add(new AnimStruct { OnPath = onPath });
            SM.AnimsControllers.Clear();
            SM.AnimsControllers.Add(c);
            Assert.Equal(new[] { 0, 2, 2, 4 }, Enumerable.Range(0, 4).Select(i => SM.GetSplineStartPosInd(0, i)));
        }
        finally { SM.AnimsControllers.Clear(); EngineHost.Loading = false; }
    }
}

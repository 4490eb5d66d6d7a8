using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;
using static App;
using static JobsPose;
using static JobsScene;

// Rules the jobs rest on that need a scene: checked through the example, each in a process of its own.
public class RulesRun
{
    static byte[] Frames(int bones, float armZ)
    {
        var w = new BinaryWriter(new MemoryStream());
        foreach (float z in new[] { armZ, 0 })
        {
            for (int j = 0; j < bones * 3; j++) w.Write(j == 17 ? z : 0f); // bone 5's Euler z
            w.Write(0f); w.Write(1f); w.Write(0f);
        }
        return ((MemoryStream)w.BaseStream).ToArray();
    }

    [Fact]
    public void Animation_file_01_before_02_then_saved_as_02()
    {
        string d = NewDir();
        Directory.CreateDirectory(d + "/Anims");
        // .a01: type 0, 2 frames, a 31-byte header, 14 bones a frame; .a03: no header, all 19 bones
        File.WriteAllBytes(d + "/Anims/Old.a01", new byte[33].Select((b, i) => (byte)(i == 1 ? 2 : 0)).Concat(Frames(14, 45)).ToArray());
        File.WriteAllBytes(d + "/Anims/Old.a03", new byte[] { 0, 2 }.Concat(Frames(19, 30)).ToArray());
        var (o, _) = Run($"{Paths}tap UI/CallFilesBtn\ntap UI/Files/Browser/List/Grid/Old\ntap UI/Files/Browser/ReplaceAnimBtn\ntap UI/CallFilesBtn" +
            $"\ntap UI/Anims/Grids/AnimGrid_1/00\ntap UI/EditModeBackBtn\nshow {ArmL}\ndrag Character_1/rHandTarg 60 80\nshow {ArmR}\ntap UI/SaveSceneBtn", d);
        Is(o, ArmL, "rot", "(0, 0, 45)"); // from the .a01
        Assert.False(File.Exists(d + "/Anims/Old.a01"));
        Assert.Equal(2 + 2 * (19 * 3 + 3) * 4, new FileInfo(d + "/Anims/Old.a03").Length);

        var (o2, _) = Run($"tap {Scn}ProcessBtn\nframes 20\nshow {ArmL}\nshow {ArmR}", d);
        foreach (string p in new[] { ArmL, ArmR }) Assert.Equal(Shows(o, p), Shows(o2, p));
    }

    [Fact]
    public void Scene_file_sc1_read_then_saved_as_sc2_version_4()
    {
        string d = NewDir();
        Directory.CreateDirectory(d + "/Scenes");
        var w = new BinaryWriter(File.Create(d + "/Scenes/Old.sc1")); // no header, no hat, no prop scales or offsets
        w.Write("Land_00"); w.Write((byte)1); w.Write(1.5f); w.Write(3f); w.Write(1.5f); w.Write(0f);
        w.Write(new byte[] { 1, 3, 0, 0, 2, 1 }); // 1 character: type 3, skin 0, in-app, a stick; 1 animation:
        w.Write("Walk"); w.Write(new byte[] { 3, 0, 0, 1 }); // 3 cycles, no in-betweens, in place; 1 node, 1 turn:
        w.Write(0.5f); w.Write(3f); w.Write(0.5f); w.Write((byte)1); w.Write(90f);
        w.Close();
        string c = "Character_0/floor_Bone/spine_Bone/chest_Bone/", g = "UI/Anims/Grids/AnimGrid_0/00/";
        string[] paths = { "Character_0", "Character_0/body_geo", c + "upper_arm_Bone_R/forearm_Bone_R/rHandProp", c + "neck_Bone/head_Bone/hat", g + "Cycles" };
        string show = $"tap {Scn}ProcessBtn\nframes 20\nshow {string.Join("\nshow ", paths[..4])}\n{Paths}show {g}Cycles\nshow {g}Inbetweens\n";
        var (o, _) = Run(show + $"tap UI/PlayBtn\nframes 3\nshow {c[..^1]}\ntap UI/PlayBtn\ntap UI/Anims/Ctrl/InbetwPlusBtn\ntap UI/SaveSceneBtn", d);
        Is(o, "Character_0", "pos", "(0.5, 3, 0.5)");
        Is(o, "Character_0", "rot", "(0, 90, 0)");
        Assert.StartsWith("mcSkin", Get(o, paths[1], "material"));
        Is(o, paths[2], "material", "wood");
        Is(o, paths[3], "active", "False");
        Is(o, g + "Cycles", "text", "x3");
        Is(o, g + "Inbetweens", "text", "0");
        Assert.DoesNotContain("NaN", Shows(o, c[..^1])[0]); // played smooth, each step on a frame
        Assert.False(File.Exists(d + "/Scenes/Old.sc1"));
        Assert.Equal(4, File.ReadAllBytes(d + "/Scenes/Old.sc2")[0]);

        var (o2, _) = Run(show, d);
        foreach (string p in paths) Assert.Equal(Shows(o, p)[0].Replace(" (Instance)", ""), Shows(o2, p)[0].Replace(" (Instance)", ""));
        Is(o2, g + "Inbetweens", "text", "1");
    }

    [Fact]
    public void Path_nodes_stay_with_their_animation()
    {
        const string n = "PathController_1/Node_2";
        var (o, _) = Run($"{Paths}tap UI/NewDelAnim/NewAnimBtn\ntap UI/NewDelAnim/NewAnimBtn\ntap {Grid}02/Mode\ntap {Grid}02\ndrag {n} 200 0\nshow {n}" +
            $"\ntap {Grid}00/Mode\ntap {Grid}02\nshow {n}");
        var end = Gets(o, n, "pos");
        Assert.Equal(end[0], end[1]); // the third animation still ends where it was dragged
    }

    [Fact]
    public void Frames_at_the_ends_64_at_most_1_at_least()
    {
        var (o, _) = Run($"{Pose}tap {Fr}NextFrameBtn\ntap {Fr}PlusFrameBtn\nshow {ArmL}\n{Rep(61, $"tap {Fr}PlusFrameBtn")}show {Fr}PlusFrameBtn" +
            $"\nshow UI/SingleAnim/Frames/Grid/64\ntap UI/SingleAnim/Frames/Grid/1\ntap {Fr}DeleteFrameBtn\nshow {Num}\nshow {ArmL}\n{Rep(62, $"tap {Fr}DeleteFrameBtn")}" +
            $"show {Fr}DeleteFrameBtn");
        Is(o, "UI/SingleAnim/Frames/Grid/64", "active", "True");
        Is(o, Fr + "PlusFrameBtn", "active", "False"); // 64 at most
        Is(o, Fr + "DeleteFrameBtn", "active", "False"); // 1 at least
        Is(o, Num, "text", "1");
        // inserted after the last frame: halfway to the first; after deleting the first: the new first
        Is(o, ArmL, "rot", "(0, 0, 46.915)", "(0, 0, 0)");
    }

    [Fact]
    public void Prop_and_hat_scales_stay_in_their_open_ranges()
    {
        string size = "tap UI/Menu/SizeTweak/Size";
        var (o, _) = Run($"{Menu}{Next}{Next}frames 10\ntap UI/Menu/Items/Grid/stick\n{Rep(15, size + "PlusBtn")}{Rep(30, size + "MinusBtn")}" +
            $"{Next}{Next}{Next}frames 10\ntap UI/Menu/Items/Grid/cap\n{Rep(12, size + "PlusBtn")}show {Hat}\n{Rep(25, size + "MinusBtn")}show {Hat}");
        // SM.SetPropScale prints the right hand's scale after each step
        var inv = CultureInfo.InvariantCulture;
        var scales = o.Split('\n').Where(l => float.TryParse(l, NumberStyles.Float, inv, out _)).Select(l => float.Parse(l, inv)).ToList();
        Assert.Equal(45, scales.Count);
        Assert.Equal(2.0f, scales.Max(), 3); // below PropMaxScale 2.1
        Assert.Equal(0.3f, scales.Min(), 3); // above PropMinScale 0.2
        Is(o, Hat, "scale", "(1.9, 1.9, 1.9)", "(0.2, 0.2, 0.2)"); // inside (HatMinScale 0.15, HatMaxScale 2)
    }

    [Fact]
    public void Play_after_frames_are_added_and_deleted_goes_on_from_the_current_frame()
    {
        var (o, _) = Run($"{Pose}tap {Fr}PlusFrameBtn\ntap {Fr}PlusFrameBtn\ntap {Fr}DeleteFrameBtn\ntap UI/PlayBtn\n{Rep(16, "frames 1", "show " + ArmL)}");
        Assert.DoesNotContain("Exception", o);
        // frames 93.83, 46.915 and 0, the third current: stepped play goes on from it, wrapping (the 15 steps
        // after the tap pass the third and the first)
        var rots = Gets(o, ArmL, "rot");
        Assert.Equal(new[] { "(0, 0, 46.915)", "(0, 0, 0)", "(0, 0, 93.83)" }, rots.Where((r, i) => i == 0 || r != rots[i - 1]));

        // the queue played from a frame gone to, past the frames of the animation selected before it
        (o, _) = Run($"tap {Fr}PlusFrameBtn\ntap {Fr}PlusFrameBtn\n{Paths}tap UI/NewDelAnim/NewAnimBtn\ntap {Grid}00\ntap UI/EditModeBackBtn" +
            $"\ntap UI/SingleAnim/Frames/Grid/3\n{Paths}tap UI/PlayBtn\nframes 3");
        Assert.DoesNotContain("Exception", o);
    }

    [Fact]
    public void Files_list_adds_the_file_chosen_though_the_names_shift_or_scroll()
    {
        const string f = "UI/Files/Browser/";
        // Walk chosen, then Run saved: it sorts before Walk and takes its button
        var (o, _) = Run($"{Paths}tap {Grid}00\ntype UI/Anims/AnimNameInput Walk\ntap UI/SaveSceneBtn\ntap UI/CallFilesBtn\ntap {f}List/Grid/Walk\ntap UI/CallFilesBtn" +
            $"\ntap UI/NewDelAnim/NewAnimBtn\ntap {Grid}01\ntype UI/Anims/AnimNameInput Run\ndrag PosController_1 10 0\ntap UI/SaveSceneBtn\ntap UI/CallFilesBtn" +
            $"\nshow {f}List/Grid\ntap {f}AddAnimBtn\nshow {Grid}02/Name");
        Is(o, f + "List/Grid", "children", "Animation_0,Run,Walk,03,04,05");
        Is(o, Grid + "02/Name", "text", "Walk");

        string d = NewDir(); // F3 chosen, then the list scrolled a row: F2 to F7 shown
        Directory.CreateDirectory(d + "/Anims");
        for (int i = 1; i < 10; i++) File.WriteAllBytes($"{d}/Anims/F{i}.a03", new byte[] { 0, 2 }.Concat(Frames(19, 30)).ToArray());
        (o, _) = Run($"{Paths}tap UI/CallFilesBtn\ntap {f}List/Grid/F3\ndrag {f}List/Grid/F1 0 50\nshow {f}List/Grid\ntap {f}AddAnimBtn\nshow {Grid}01/Name", d);
        Is(o, f + "List/Grid", "children", "F2,F3,F4,F5,F6,F7");
        Is(o, Grid + "01/Name", "text", "F3");
    }

    [Fact]
    public void Cycles_set_on_the_current_animation_are_played()
    {
        const string lbl = "UI/SingleAnim/AnimNameDispl/AnimNameLbl";
        var (o, _) = Run($"{Paths}tap UI/NewDelAnim/NewAnimBtn\ntap {Grid}00\ntap UI/Anims/Ctrl/CyclesPlusBtn\ntap UI/PlayBtn\nframes 10\nshow {lbl}\nframes 10\nshow {lbl}");
        Is(o, lbl, "text", "Animation_1", "Animation_0"); // two cycles of 16 steps, then the second animation
    }

    [Fact]
    public void Renamed_animation_is_saved_under_its_new_name()
    {
        var (_, d) = Run($"tap UI/SaveSceneBtn\n{Paths}tap {Grid}00\ntype UI/Anims/AnimNameInput Sprint\ntap UI/EditModeBackBtn\ndrag Character_0/lHandTarg 60 80\ntap UI/SaveSceneBtn");
        Assert.True(File.Exists(d + "/Anims/Sprint.a03"));
    }

    [Fact]
    public void Removing_the_last_animation_keeps_the_turns_of_the_others()
    {
        // 01 walks a path, so 02, added while the figure stands at its start, faces along it; 03 faces 0
        string add = "tap UI/NewDelAnim/NewAnimBtn\n";
        var (o, _) = Run($"{Paths}{add}tap {Grid}01\ntap {Grid}01/Mode\ndrag PathController_1/Node_2 100 50\ntap {Grid}01\n{add}tap {Grid}00\n{add}" +
            $"tap {Grid}02\nshow Character_1\ntap {Grid}00\ntap UI/NewDelAnim/DelLastAnimBtn\ntap {Grid}02\nshow Character_1");
        Is(o, "Character_1", "rot", "(0, 350.714, 0)", "(0, 350.714, 0)");
    }

    [Fact]
    public void User_prop_image_too_small_on_a_side_gets_the_little_map_and_skins_stay_skins()
    {
        string dir = NewDir(), us = M + "UserSkins/";
        File.WriteAllBytes(dir + "/skin.png", Png(64, 32));
        File.WriteAllBytes(dir + "/wide.png", Png(32, 8));
        var (o, _) = Run($"tap UI/Chars/DelCharBtn\n{Menu}{Next}frames 10\ndrag {M}Items/Grid/char01 -150 0\n{Item}char03\n{Next}{Next}{Next}{Next}frames 10" +
            $"\ntap {us}AddBtn\npick {dir}/skin.png\ntap {us}Grid/0\n{Next}frames 10\ntap {us}AddBtn\npick {dir}/wide.png\ntap {us}Grid/0\nshow {Prop0}" +
            $"\n{Next}{Next}{Next}frames 10\n{Item}char03\nshow Character_0/body_geo");
        Assert.DoesNotContain("Exception", o);
        Is(o, Prop0, "texture", "16x16"); // LtlMap
        Is(o, "Character_0/body_geo", "texture", "64x32"); // the user skin, not the prop image the buttons hold
    }

    [Fact]
    public void Six_user_props_show_and_a_small_one_deletes_its_own_file()
    {
        string d = NewDir(), us = M + "UserSkins/";
        Directory.CreateDirectory(d + "/propMaps");
        foreach (var (f, w, h) in new[] { ("wide", 20, 8), ("tall", 9, 24), ("a", 16, 16), ("b", 16, 16), ("c", 16, 16), ("e", 16, 16) })
            File.WriteAllBytes($"{d}/propMaps/{f}.png", Png(w, h));
        var files = new DirectoryInfo(d + "/propMaps").GetFiles().Select(f => f.Name).ToList(); // the order the grid reads them in
        int small = files.FindIndex(f => f == "wide.png" || f == "tall.png");
        var (o, _) = Run($"tap UI/Chars/DelCharBtn\n{Menu}{Next}frames 10\ndrag {M}Items/Grid/char01 -150 0\n{Item}char03\n{Next}{Next}{Next}{Next}{Next}frames 10" +
            $"\nshow {us}Grid\ntap {us}Grid/{small}\ntap {us}DelBtn", d);
        Is(o, us + "Grid", "children", "0,1,2,3,4,5");
        Assert.False(File.Exists($"{d}/propMaps/{files[small]}")); // the chosen one,
        Assert.Equal(5, Directory.GetFiles(d + "/propMaps").Length); // and no other
    }
}

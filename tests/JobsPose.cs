using System.IO;
using System.Linq;
using Xunit;
using static App;

// The start, scene, posing, frame and play jobs, each run through the example as a user runs it.
public class JobsPose
{
    public const string Ch = "Character_1/floor_Bone/spine_Bone", Chest = Ch + "/chest_Bone", ArmL = Chest + "/upper_arm_Bone_L",
        ArmR = Chest + "/upper_arm_Bone_R", Fr = "UI/SingleAnim/FrameCtrls/", Poses = "UI/SingleAnim/PosesMenu/", Scn = "UI/Menu/Scenes/",
        Hat = Chest + "/neck_Bone/head_Bone/hat", PropR = ArmR + "/forearm_Bone_R/rHandProp", Num = "UI/SingleAnim/FrameNum",
        Pose = "drag Character_1/lHandTarg 60 80\n", Menu = "tap UI/CallMenuBtn\n", Paths = "tap UI/EditModeFwdBtn\n";

    [Fact]
    public void Start_makes_a_first_scene_then_offers_the_saved_one()
    {
        var (o, d) = Run($"show {Scn}SceneNameInput\nshow Character_1\nshow UI/SingleAnim/Frames/Grid/2\nshow UI/Message\nshow Ghost_0\nshow UI/CharTargetBtn" +
            $"\nshow UI/Navig\nshow {Num}\nshow UI/SingleAnim/AnimNameDispl/AnimNameLbl\ntap UI/SaveSceneBtn");
        Is(o, Scn + "SceneNameInput", "value", "Scene_00");
        Is(o, "Character_1", "active", "True"); // the paid build's second character
        // set up as an opened scene: ghosts at the active character, the animation-edit screen, frame and name
        Is(o, "Ghost_0", "pos", Get(o, "Character_1", "pos"));
        Is(o, "UI/CharTargetBtn", "active", "True");
        Is(o, "UI/Navig", "active", "False");
        Is(o, Num, "text", "1");
        Is(o, "UI/SingleAnim/AnimNameDispl/AnimNameLbl", "text", "Animation_1");
        Is(o, "UI/SingleAnim/Frames/Grid/2", "active", "True"); // a new animation of two frames
        Is(o, "UI/Message", "text", "First scene created");

        (o, _) = Run($"show UI/Menu/Scenes\nshow {Scn}SceneNameInput\nshow {Scn}ProcessBtn/Label", d);
        Is(o, "UI/Menu/Scenes", "active", "True");
        Is(o, Scn + "SceneNameInput", "value", "Scene_00");
        Assert.EndsWith("open scene", Get(o, Scn + "ProcessBtn/Label", "text"));
    }

    [Fact]
    public void Scenes_browser_creates_a_named_scene_and_opens_either()
    {
        var (o, d) = Run($"tap UI/SaveSceneBtn\n{Menu}type {Scn}SceneNameInput Second\ntap {Scn}ProcessBtn\nshow Character_1\ntap UI/SaveSceneBtn");
        Is(o, "Character_1", "active", "False"); // a new scene has one character
        using (var r = new BinaryReader(File.OpenRead(d + "/Scenes/Second.sc2")))
        {
            r.ReadBytes(2); // version, spare
            Assert.Equal("Second_land", r.ReadString()); // and its own land
        }

        (o, _) = Run($"show {Scn}SceneNameInput\nshow {Scn}SceneFwdBtn\nshow {Scn}NumLbl", d);
        Is(o, Scn + "SceneNameInput", "value", "Second"); // the last saved
        Assert.EndsWith("of 2", Get(o, Scn + "NumLbl", "text"));
        string other = Get(o, Scn + "SceneFwdBtn", "active") == "True" ? "SceneFwdBtn" : "SceneBackBtn";
        (o, _) = Run($"tap {Scn}{other}\nshow {Scn}SceneNameInput\ntap {Scn}ProcessBtn\nshow Character_1", d);
        Is(o, Scn + "SceneNameInput", "value", "Scene_00");
        Is(o, "Character_1", "active", "True");

        File.Delete(d + "/Scenes/Second.sc2"); // the last saved scene's file is gone: the one left is offered
        (o, _) = Run($"show {Scn}SceneNameInput", d);
        Is(o, Scn + "SceneNameInput", "value", "Scene_00");
    }

    [Fact]
    public void Save_writes_scene_and_animations_that_read_back_the_same()
    {
        const string next = "tap UI/Menu/PanelNav/NextPanelBtn\n";
        string show = $"show {ArmL}\nshow {Hat}\nshow {PropR}";
        var (o, d) = Run($"{Pose}{Menu}tap UI/Menu/PanelNav/PrevPanelBtn\nframes 10\ntap UI/Menu/Items/Grid/tophat" +
            $"\n{next}{next}{next}frames 10\ntap UI/Menu/Items/Grid/stick\n{Menu}{show}\ntap UI/SaveSceneBtn");
        Assert.True(File.Exists(d + "/Scenes/Scene_00.sc2"));
        // two frames of 19 bones' Euler angles and a position, after the version and count bytes
        Assert.Equal(2 + 2 * (19 * 3 + 3) * 4, new FileInfo(d + "/Anims/Animation_1.a03").Length);

        File.Delete(d + "/Anims/Animation_0.a03"); // the other character's animation file is gone
        var (o2, _) = Run($"tap {Scn}ProcessBtn\nframes 20\n{show}", d);
        Assert.NotEqual("(0, 0, 0)", Get(o, ArmL, "rot"));
        foreach (string p in new[] { ArmL, Hat, PropR })
            Assert.Equal(Shows(o, p)[0], Shows(o2, p)[0].Replace(" (Instance)", ""));
    }

    [Fact]
    public void Posing_turns_bones_stores_the_frame_and_undoes_the_last_edit()
    {
        var (o, _) = Run($"show {Ch}\n{Pose}show {ArmL}\ndrag UI/SingleAnim/TwistBtn 0 30\ntap {Fr}NextFrameBtn\ntap {Fr}PrevFrameBtn" +
            $"\nshow {ArmL}\nshow {Chest}\ndrag Character_1/2 100 0\nshow {Ch}\ntap {Fr}UndoBtn\nshow {Ch}\nshow {ArmL}\n{Rep(2, "drag Character_1/2 100 0")}show {Ch}");
        // the arm turned towards its target, the chest twisted; both kept in frame 1 and by the undo
        Is(o, ArmL, "rot", "(0, 0, 93.83)", "(0, 30, 93.83)", "(0, 30, 93.83)");
        Is(o, Chest, "rot", "(0, 30, 0)");
        var at = Gets(o, Ch, "pos");
        Assert.Equal("(1.562, 4, 0)", at[1]); // the whole figure moved with the pointer (100 px at its depth),
        Assert.Equal(at[0], at[2]); // and the undo put it back
        Assert.Equal("(2.525, 4, 0)", at[3]); // two more drags take it twice as far
    }

    [Fact]
    public void Frames_insert_halfway_step_go_to_and_delete()
    {
        var (o, _) = Run($"{Pose}tap {Fr}PlusFrameBtn\nshow {Num}\nshow {ArmL}\ntap {Fr}NextFrameBtn" +
            $"\nshow {Num}\nshow {ArmL}\ntap UI/SingleAnim/Frames/Grid/1\nshow {Num}\nshow {ArmL}\ntap {Fr}DeleteFrameBtn\nshow UI/SingleAnim/Frames/3\nshow {Num}");
        Is(o, Num, "text", "2", "3", "1", "1");
        Is(o, ArmL, "rot", "(0, 0, 46.915)", "(0, 0, 0)", "(0, 0, 93.83)");
        Is(o, "UI/SingleAnim/Frames/3", "active", "False"); // two frames again
    }

    [Fact]
    public void Copy_paste_mirror_and_zero_pose()
    {
        const string menu = "tap UI/SingleAnim/PosesMenuBtn\ntap " + Poses;
        var (o, _) = Run($"{Pose}{menu}CopyPoseBtn\ntap {Fr}NextFrameBtn\nshow {ArmL}\ntap {Poses}PastePoseBtn\nshow {ArmL}" +
            $"\n{menu}MirrorBtn\nshow {ArmL}\nshow {ArmR}\n{menu}ZeroPoseBtn\nshow {ArmL}\nshow {ArmR}");
        Is(o, ArmL, "rot", "(0, 0, 0)", "(0, 0, 93.83)", "(0, 0, 0)", "(0, 0, 0)");
        Is(o, ArmR, "rot", "(0, 0, 266.17)", "(0, 0, 0)");
    }

    [Fact]
    public void Play_stepped_or_smooth_and_counts_in_range()
    {
        const string cnt = "tap UI/Anims/Ctrl/", btn = "UI/Anims/Grids/AnimGrid_1/00/";
        var (o, _) = Run($"{Pose}tap UI/PlayBtn\n{Rep(16, "frames 1", "show " + ArmL)}tap UI/PlayBtn\ntap UI/EditModeFwdBtn" +
            $"\ntap UI/PlayBtn\n{Rep(16, "frames 1", "show " + ArmL)}tap UI/PlayBtn\n{Rep(20, cnt + "InbetwPlusBtn", cnt + "CyclesPlusBtn")}show {btn}Inbetweens" +
            $"\nshow {btn}Cycles\n{Rep(30, cnt + "InbetwMinusBtn", cnt + "CyclesMinusBtn")}show {btn}Inbetweens\nshow {btn}Cycles");
        int paths = o.IndexOf("> tap UI/EditModeFwdBtn");
        string[] keys = { "(0, 0, 0)", "(0, 0, 93.83)" }, stepped = Gets(o[..paths], ArmL, "rot");
        Assert.All(stepped, r => Assert.Contains(r, keys)); // animation mode: frame poses only
        Assert.Equal(2, stepped.Distinct().Count());
        Assert.Contains(Gets(o[paths..], ArmL, "rot"), r => !keys.Contains(r)); // paths mode: in-between poses
        Is(o, btn + "Inbetweens", "text", "25", "1");
        Is(o, btn + "Cycles", "text", "x7", "x1");
    }
}

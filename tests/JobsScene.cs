using System.IO;
using Xunit;
using static App;
using static JobsPose;

// The ghost, queue, character, menu, user item, terrain and camera jobs, each run through the example as a user runs it.
public class JobsScene
{
    public const string Grid = "UI/Anims/Grids/AnimGrid_1/", M = "UI/Menu/", Next = "tap UI/Menu/PanelNav/NextPanelBtn\n", Item = "tap UI/Menu/Items/Grid/",
        Arm0 = "Character_0/floor_Bone/spine_Bone/chest_Bone/upper_arm_Bone_", Prop0 = Arm0 + "R/forearm_Bone_R/rHandProp";

    [Fact]
    public void Ghosts_show_the_neighbouring_frames()
    {
        const string g = "/floor_Bone/spine_Bone/chest_Bone/upper_arm_Bone_L";
        var (o, _) = Run($"{Pose}tap {Fr}PlusFrameBtn\ntap {Fr}GhostPrevBtn\ntap {Fr}GhostNextBtn\nshow {Num}" +
            $"\nshow Ghost_0\nshow Ghost_1\nshow Ghost_0{g}\nshow Ghost_1{g}\ntap {Fr}NextFrameBtn\nshow Ghost_0{g}\nshow Ghost_1{g}");
        Is(o, "Ghost_0", "active", "True");
        Is(o, "Ghost_1", "active", "True");
        Is(o, "Ghost_0" + g, "rot", "(0, 0, 93.83)", "(0, 0, 46.915)"); // frames 1, then 2
        Is(o, "Ghost_1" + g, "rot", "(0, 0, 0)", "(0, 0, 93.83)"); // frames 3, then 1
        Is(o, Num, "text", "2"); // the character's frame, not a ghost's
    }

    [Fact]
    public void Animation_queue_names_paths_and_start_positions()
    {
        const string node = "PathController_1/Node_2", files = "UI/Files/Browser/";
        var (o, _) = Run($"{Paths}tap {Grid}00\nshow Character_1\ndrag PosController_1 100 0\nshow Character_1\ntap UI/NewDelAnim/NewAnimBtn" +
            $"\ntap {Grid}01\ntap {Grid}01/Mode\nshow {Grid}01/Mode\nshow {node}\ndrag {node} 200 0\nshow {node}\ntype UI/Anims/AnimNameInput Walk\nshow {Grid}01/Name" +
            $"\ntap UI/SaveSceneBtn\ntap UI/CallFilesBtn\ntap {files}List/Grid/Walk\ntap {files}AddAnimBtn\nshow {Grid}02/Name\ntap UI/CallFilesBtn\nshow {Grid[..^1]}" +
            $"\ntap UI/PlayBtn\nframes 30\nshow Character_1\ntap UI/PlayBtn\ntap UI/NewDelAnim/DelLastAnimBtn\nshow {Grid[..^1]}");
        var at = Gets(o, "Character_1", "pos");
        Assert.NotEqual(at[0], at[1]); // the start position was dragged
        Assert.NotEqual(at[1], at[2]); // the queue walked the path
        Is(o, Grid + "01/Mode", "sprite", "onPath");
        Is(o, node, "pos", "(1.562, 3, 2)", "(4.128, 3, 2)"); // with the pointer: 200 px at its depth
        Is(o, Grid + "01/Name", "text", "Walk");
        Is(o, Grid + "02/Name", "text", "Walk"); // added from the files list
        Is(o, Grid[..^1], "children", "00,01,02", "00,01");

        string d = NewDir(); // more files than the list's 6 buttons: 3 rows up shows the 4th to the 9th
        Directory.CreateDirectory(d + "/Anims");
        for (int i = 1; i < 10; i++) File.WriteAllBytes($"{d}/Anims/F{i}.a03", new byte[2]);
        (o, _) = Run($"{Paths}tap UI/CallFilesBtn\ndrag {files}List/Grid/F1 0 150\nshow {files}List/Grid", d);
        Is(o, files + "List/Grid", "children", "F4,F5,F6,F7,F8,F9");
    }

    [Fact]
    public void Characters_add_up_to_four_select_and_delete()
    {
        const string add = "UI/Chars/AddCharBtn", del = "UI/Chars/DelCharBtn", frames = "UI/SingleAnim/Frames/Grid", name = "UI/SingleAnim/AnimNameDispl/AnimNameLbl";
        var (o, _) = Run($"{Pose}tap {Fr}PlusFrameBtn\ntap {add}\nshow {frames}\nshow {name}\nshow {Num}\ntap {add}\nshow {add}\nshow Character_3\ntap Character_3/4" +
            $"\nshow Character_3/4\ntap {Fr}NextFrameBtn\ntap {del}\nshow Character_3\nshow {add}\ntap {del}\nshow Character_1/2\nshow {frames}\nshow {Num}\ntap {del}\nshow Character_1\nshow {del}\ntap {add}\nshow {Num}");
        Is(o, add, "active", "False", "True"); // four at most
        Is(o, "Character_3", "active", "True", "False"); // delete hides the last
        Is(o, "Character_3/4", "color", "(1, 0, 0, 1)"); // selected,
        Is(o, "Character_1/2", "color", "(1, 0, 0, 1)"); // and moved off each character hidden,
        Is(o, frames, "children", "1,2", "1,2,3"); // showing the animation of the one added or selected,
        Is(o, name, "text", "Animation_0");
        Is(o, Num, "text", "1", "3", "1"); // and its own frame, the first for one added again
        Is(o, "Character_1", "active", "False");
        Is(o, del, "active", "False"); // one stays
    }

    [Fact]
    public void Menu_items_change_character_and_object()
    {
        string img = NewDir() + "/wide.png", hat = "Character_0/floor_Bone/spine_Bone/chest_Bone/neck_Bone/head_Bone/hat", size = $"tap {M}SizeTweak/SizePlusBtn\n";
        File.WriteAllBytes(img, Png(4, 2));
        var (o, d) = Run($"tap UI/Chars/DelCharBtn\n{Menu}{Next}frames 10\n{size}drag {M}Items/Grid/char01 -150 0\n{Item}char03\n{Next}frames 10" +
            $"\ndrag {M}Items/Grid/stick 150 0\n{Item}mcPickaxe\n{size}{size}tap {M}UvOffset/UvDownBtn\ntap {M}UvOffset/UvDownBtn\ntap {M}HandBtn\n{Item}stick" +
            $"\n{Next}frames 10\n{Item}ball\ntap {M}Objects/ColorBtn\ntap {M}Objects/ColorBtn\nshow FreeObject/Mesh\n{Next}frames 10\n{Item}skin02\n{Next}{Next}{Next}frames 10" +
            $"\ndrag {M}Items/Grid/cap 150 0\n{Item}helmet\ntap {M}Hats/HatPos/HatUpBtn\n{size}{Menu}show Character_0/body_geo\nshow {hat}\nshow {Arm0}L/forearm_Bone_L/lHandProp" +
            $"\nshow {Prop0}\ntap UI/SaveSceneBtn\n{Menu}{Next}{Next}{Next}{Next}frames 10\ndrag {M}Items/Grid/ball 150 0\n{Item}flyBall\ntap {M}Objects/ImageBtn\npick {img}\nshow FreeObject/Mesh");
        Assert.StartsWith("mcSkin", Get(o, "Character_0/body_geo", "material")); // character type 3
        Assert.StartsWith("mcItems", Get(o, Prop0, "material")); // the pickaxe,
        Is(o, Arm0 + "L/forearm_Bone_L/lHandProp", "material", "wood"); // a stick in the left hand
        Assert.Equal("(0, 1, 0, 1)", Gets(o, "FreeObject/Mesh", "color")[0]); // the ball, coloured
        Is(o, hat, "material", "metal"); // the helmet, raised and bigger
        Is(o, hat, "pos", "(-0.6, 4.65, 0)");
        Is(o, hat, "scale", "(1.1, 1.1, 1.1)");
        // type 3, skin02, in-app, limbs 60, pickaxe, stick, scales 1.2 and 1, offsets 2 steps and 0, helmet
        Assert.Equal(new byte[] { 3, 1, 0, 6, 4, 2, 12, 10, 2, 0, 3 }, FirstCharacter(d + "/Scenes/Scene_00.sc2"));
        Assert.Equal(img, File.ReadAllText(d + "/pImage.txt").Trim()); // the fly-ball image, kept,
        Assert.Equal("(1, 0.5, 1)", Get(o, "FreeObject/Mesh", "scale")); // and its aspect
    }

    [Fact]
    public void User_skins_and_props_from_the_gallery()
    {
        string dir = NewDir(), us = M + "UserSkins/";
        File.WriteAllBytes(dir + "/skin.png", Png(64, 32));
        File.WriteAllBytes(dir + "/a.png", Png(16, 16));
        File.WriteAllBytes(dir + "/b.png", Png(16, 16));
        var (o, d) = Run($"tap UI/Chars/DelCharBtn\n{Menu}{Next}frames 10\ndrag {M}Items/Grid/char01 -150 0\n{Item}char03\n{Next}{Next}{Next}{Next}frames 10" +
            $"\ntap {us}AddBtn\npick {dir}/skin.png\ntap {us}Grid/0\n{Next}frames 10\ntap {us}AddBtn\npick {dir}/a.png\ntap {us}AddBtn\npick {dir}/b.png" +
            $"\nshow {us}Grid\ntap {us}Grid/1\nshow {Prop0}\ntap {us}DelBtn\nshow {us}Grid\n{Menu}tap UI/SaveSceneBtn");
        Assert.True(File.Exists(d + "/mcSkins/skin.png"));
        Assert.True(File.Exists(d + "/propMaps/a.png"));
        Assert.False(File.Exists(d + "/propMaps/b.png")); // deleted
        Is(o, us + "Grid", "children", "0,1", "0");
        Assert.StartsWith("UserProp", Get(o, Prop0, "material")); // built from the image
        var saved = FirstCharacter(d + "/Scenes/Scene_00.sc2");
        Assert.Equal(new byte[] { 0, 1 }, saved[1..3]); // user skin 0,
        Assert.Equal(101, saved[4]); // user prop 0 in the right hand
    }

    [Fact]
    public void Terrain_bricks_lands_and_user_block_map()
    {
        const string l = "UI/Land/", back = "tap UI/EditModeBackBtn\n";
        string map = NewDir() + "/blocks.png";
        File.WriteAllBytes(map, Png(16, 16));
        var (o, d) = Run($"{back}tap {l}TexturesBtn\ntap {l}Palette\ntap {l}AddBrickBtn\ntap {l}AddBrickBtn\ndrag BrickCursor/Handle 100 0\nshow BrickCursor\ntap {l}AddBrickBtn" +
            $"\ntap {l}DelBrickBtn\ntap {l}DelBrickBtn\ntype {l}LandNameInput Hill\ntap {l}NewLandBtn\ntap {l}AddBrickBtn\ntap {l}BlockMapBtn\npick {map}\nshow {l}BlockMapBtn" +
            "\ntap UI/EditModeFwdBtn");
        // the new land wrote the one left: the cursor's column (10, 12) got two of the palette's middle brick
        // on the ground, the next column lost its brick and its ground
        byte[] land = File.ReadAllBytes(d + "/Chunks/Land_00.chn"), hill = File.ReadAllBytes(d + "/Chunks/Hill.chn");
        int Cell(int x, int y, int z) => (x * 8 + y) * 20 + z;
        Assert.Equal(new byte[] { 45, 45, 0, 0, 0, 45 }, new[] { land[Cell(10, 1, 12)], land[Cell(10, 2, 12)], land[Cell(10, 3, 12)], land[Cell(11, 1, 12)],
            land[Cell(11, 0, 12)], hill[Cell(11, 1, 12)] });
        Is(o, "BrickCursor", "pos", "(1.863, 3, 2.5)"); // moved with the pointer: 100 px at its depth
        Assert.True(File.Exists(d + "/ChunkMap.png"));
        Is(o, l + "BlockMapBtn", "sprite", "DelBtn");

        (o, _) = Run($"{back}show {l}LandNameInput\ntap {l}AddBrickBtn\ntap {l}LandFwdBtn\nshow {l}LandNameInput\ntap {l}LandBackBtn\nshow {l}LandNameInput" +
            $"\ntap {l}BlockMapBtn\nshow {l}BlockMapBtn", d);
        Assert.Equal(Constansts.GroundBrick, File.ReadAllBytes(d + "/Chunks/Land_00.chn")[Cell(10, 3, 12)]); // written when left
        var names = Gets(o, l + "LandNameInput", "value");
        Assert.Equal("Land_00", names[0]);
        Assert.NotEqual(names[1], names[2]);
        Assert.All(names, n => Assert.Contains(n, new[] { "Land_00", "Hill", "Scene_00_land" })); // the first scene wrote its own land too
        Is(o, l + "BlockMapBtn", "sprite", "openA"); // the user map, deleted
        Assert.False(File.Exists(d + "/ChunkMap.png"));
    }

    [Fact]
    public void Camera_orbits_moves_and_zooms_within_limits()
    {
        const string nav = "UI/Navig/", cam = "CamRig/CamPitch/MainCamera";
        var (o, _) = Run($"{Paths}pinch 40\npinch 40\nshow {cam}\npinch -130\npinch -130\nshow {cam}\npan 100 0\nshow CamRig\npan 0 100 2\nshow CamRig" +
            $"\ndrag {nav}LeftStick 0 50\nshow CamRig\ndrag {nav}RightStick 0 50\nshow CamRig\ntap {nav}CamYModeBtn\ndrag {nav}RightStick 0 50\nshow CamRig" +
            $"\ntap UI/CharTargetBtn\nshow CamRig\ntap {nav}CamModes/MoveModeBtn\nshow {nav}CamModes/RotModeBtn\npan 100 0\nshow CamRig" +
            $"\ntap {nav}FrontCamBtn\nshow FrontCam");
        Is(o, cam, "pos", "(0, 4, -2)", "(0, 4, -15)"); // zoom stops at its near and far limits
        Assert.All(Gets(o, "CamRig", "rot"), r => Assert.Equal("(0, 22.5, 0)", r)); // one finger orbits, but not in move mode
        // two fingers move up, the joysticks move, in Y mode up, the target button: to the character; in move mode one finger moves
        Is(o, "CamRig", "pos", "(0, 4, 0)", "(0, 4.5, 0)", "(0, 6, 0)", "(0.574, 6, 1.386)", "(0.574, 7.5, 1.386)", "(0.6, 4, 0)", "(1.062, 4, -0.191)");
        Is(o, nav + "CamModes/RotModeBtn", "scale", "(0.5, 0.5, 0.5)");
        Is(o, "FrontCam", "enabled", "False");
    }
}

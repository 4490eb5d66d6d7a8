// The host's part of the app's start: the scene Unity would load, built in code with blank art.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The scene and the prefabs as the editor saved them: objects, components and the fields the editor
/// wired, with blank art. Every renderer gets a blank material and every mesh filter a blank mesh.
/// </summary>
static class Scene
{
    /// <summary>
    /// One material instance shared by every renderer that With creates, so a change to Blank's
    /// fields shows on all of them at once; the materials built later with their own names are the
    /// only other ones in the scene.
    /// </summary>
    static readonly Material Blank = new Material { name = "Blank" };

    /// <summary>
    /// Creates a named object, parents it and adds the given components through With. A null parent
    /// leaves the object at the scene root with Unity's defaults.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, params Type[] comps)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // Setting transform.parent keeps the world position, so the next line is what puts the
            // child at its parent's origin. The layer is copied only now, so a child made before
            // its parent's layer changes keeps the old layer; that is why UI gets layer 5 right
            // after it is created.
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.layer = parent.layer;
        }
        return With(go, comps);
    }

    /// <summary>
    /// Adds the components in the order given, so one that needs another must follow it. Only
    /// components added here get blank art.
    /// </summary>
    static GameObject With(GameObject go, params Type[] comps)
    {
        foreach (Type t in comps)
        {
            Component c = go.AddComponent(t);
            if (c is Renderer r) r.sharedMaterial = Blank;
            // Each mesh filter gets a mesh of its own, while renderers share Blank.
            if (c is MeshFilter f) f.sharedMesh = new Mesh { name = "Blank" };
        }
        return go;
    }

    /// <summary>
    /// Returns the same object so the marking can wrap a constructor call inline.
    /// </summary>
    static GameObject Prefab(GameObject go) { EngineHost.MarkAsPrefab(go); return go; }

    // A widget the user can touch: a sprite and a collider, with the given scripts.
    static GameObject Widget(string name, GameObject parent, params Type[] comps) =>
        Obj(name, parent, new[] { typeof(UISprite), typeof(BoxCollider) }.Concat(comps).ToArray());

    // A button calling a public method of a script, as the scene wires one: UIButtonMessage(target, function).
    static GameObject Button(string name, GameObject parent, GameObject target, string function)
    {
        // UISprite and BoxCollider come first, so the button is touchable in Program.Touched; a
        // null target is stored as given.
        var m = Widget(name, parent, typeof(UIButtonMessage)).GetComponent<UIButtonMessage>();
        m.target = target;
        m.functionName = function;
        return m.gameObject;
    }

    static UILabel Label(string name, GameObject parent, string text = "")
    {
        // Text defaults to the empty string, so show prints text="" for a label no code has
        // filled.
        var l = Obj(name, parent, typeof(UILabel)).GetComponent<UILabel>();
        l.text = text;
        return l;
    }

    // A text input whose submitted text goes to function of target (null: nothing but the value is kept).
    static UIInput TextInput(string name, GameObject parent, GameObject target, string function, string value = "")
    {
        // The box collider lets Program's tap reach the input. Program.Type sets the value before
        // it sends OnSubmit, so SubmitMessage finds the new text already in place.
        var input = Obj(name, parent, typeof(UIInput), typeof(BoxCollider), typeof(SubmitMessage)).GetComponent<UIInput>();
        input.value = value;
        var submit = input.GetComponent<SubmitMessage>();
        submit.target = target;
        submit.functionName = function;
        return input;
    }

    /// <summary>
    /// Returns null when the object lacks a T, so a chained field assignment on it throws
    /// NullReferenceException and stops Build.
    /// </summary>
    static T Get<T>(GameObject go) where T : Component => go.GetComponent<T>();

    /// <summary>
    /// i indexes Constansts.ByteBoneNames, and the name is looked up under the figure's root with
    /// Constansts.RigName in front. A name that does not match throws, because Find returns null
    /// before .gameObject is read.
    /// </summary>
    static GameObject Bone(GameObject figure, int i) =>
        figure.transform.Find(Constansts.RigName + Constansts.ByteBoneNames[i]).gameObject;

    // A figure: its MeshController, the rig of Constansts.ByteBoneNames under floor_Bone (hand props and
    // ears carry meshes) and the skinned geometry of Constansts.SkinnedGeoNames beside it.
    static GameObject Figure(string name, params Type[] comps)
    {
        // MeshController goes first, then the caller's scripts, all on the root object.
        var root = With(Obj(name, null, typeof(MeshController)), comps);
        // Each figure gets a fresh MeshesStruct, so Character and Ghost do not share one.
        Get<MeshController>(root).MeshesStruct = new MeshesStruct();
        // Bones that have no slash in their path hang directly on this floor object.
        var floor = Obj("floor_Bone", root);
        // The bones stand as the model has them: as the default figure's bone setup file says.
        var setup = new System.IO.BinaryReader(new System.IO.MemoryStream(((TextAsset)Resources.Load("TrssNew/char15")).bytes));
        // The reader yields three floats per bone, in the same order as ByteBoneNames. Each bone's
        // parent path must come earlier in the list, or the Find on the next line finds nothing.
        foreach (string path in Constansts.ByteBoneNames)
        {
            int cut = path.LastIndexOf('/');
            // For a path such as "a/b/c", cut is 3, so the bone is named "c" and is parented under
            // floor's "a/b". For a path with no slash, cut is -1, so the name is the whole path
            // and the parent is floor.
            var bone = Obj(path.Substring(cut + 1), cut < 0 ? floor : floor.transform.Find(path.Substring(0, cut)).gameObject);
            // The three floats are read as x, y and z in evaluation order, overwriting the zero
            // that Obj set.
            bone.transform.localPosition = new Vector3(setup.ReadSingle(), setup.ReadSingle(), setup.ReadSingle());
        }
        // Bones 13 to 16 inclusive, four of them, get a mesh filter and a renderer. Bone looks
        // them up, so the rig must already exist.
        for (int i = 13; i <= 16; i++) With(Bone(root, i), typeof(MeshFilter), typeof(MeshRenderer));
        // The skinned geometry is a direct child of the root, a sibling of floor_Bone, not under
        // the rig.
        foreach (string geo in Constansts.SkinnedGeoNames) Obj(geo, root, typeof(SkinnedMeshRenderer));
        return root;
    }

    static GameObject Character(GameObject jointMarker)
    {
        var ch = Figure("Character", typeof(AnimsController), typeof(IKSolverTwo),
            typeof(CollidersSwithcher), typeof(TargsHider), typeof(ShadowsCtrlr));
        // Only the Character's geometry is tagged, not the Ghost's. The land carries the same tag.
        foreach (string geo in Constansts.SkinnedGeoNames) ch.transform.Find(geo).gameObject.tag = "ModelGeo";
        // The hat hangs on bone 4 at that bone's origin.
        Obj("hat", Bone(ch, 4), typeof(MeshFilter), typeof(MeshRenderer));
        var footL = Obj("foot_l_ik", Bone(ch, 11));
        var footR = Obj("foot_r_ik", Bone(ch, 12));
        // A chained assignment puts both IK end points 0.45 units below bones 11 and 12.
        footL.transform.localPosition = footR.transform.localPosition = new Vector3(0, -0.45f, 0);

        // The number: tapping it selects the character, dragging it moves the whole character.
        var number = Obj("Number", ch, typeof(TextMesh), typeof(MeshRenderer), typeof(BoxCollider), typeof(GrabBody));
        // One unit above the root, so the number sits above the figure's origin instead of on it.
        number.transform.localPosition = new Vector3(0, 1, 0);
        // A drag on the number is wired to bone 0, the first bone in ByteBoneNames.
        Get<GrabBody>(number).Body = Bone(ch, 0).transform;

        // Each handle gets the chain of transforms it is wired to, in the order passed, and a
        // touchable sphere.
        GameObject Handle(string name, params GameObject[] chain)
        {
            var h = Obj(name, ch, typeof(TargForIK), typeof(SphereCollider), typeof(MeshRenderer));
            Get<TargForIK>(h).Joints = chain.Select(j => j.transform).ToArray();
            // At a radius of 0.08 the handle's touch area is 0.16 units across.
            Get<SphereCollider>(h).radius = 0.08f;
            return h;
        }
        var hider = Get<TargsHider>(ch);
        // The order is left hand, right hand, left foot, right foot. Each chain runs from one bone
        // through a second to an end: bone 14 or 13 for the hands, the IK objects made above for
        // the feet.
        hider.Targets = new[] {
            Handle("lHandTarg", Bone(ch, 5), Bone(ch, 7), Bone(ch, 14)), Handle("rHandTarg", Bone(ch, 6), Bone(ch, 8), Bone(ch, 13)),
            Handle("lFootTarg", Bone(ch, 9), Bone(ch, 11), footL), Handle("rFootTarg", Bone(ch, 10), Bone(ch, 12), footR) };
        // The mirror sign and the shadow are children of the Character root, not of a bone.
        hider.MirrorSign = Obj("MirrorSign", ch, typeof(MeshRenderer));
        var shadows = Get<ShadowsCtrlr>(ch);
        // The shadow object is wired to the transform below, bone 0.
        shadows.Shadow = Obj("Shadow", ch, typeof(MeshRenderer)).transform;
        shadows.Follow = Bone(ch, 0).transform;

        var anims = Get<AnimsController>(ch);
        // The same floor_Bone that Figure built, found by name.
        anims.Root = ch.transform.Find("floor_Bone");
        anims.CharNumText = Get<TextMesh>(number);
        anims.CollidersCtrlScript = Get<CollidersSwithcher>(ch);
        anims.TargsHiderScript = hider;
        anims.ShadowsCtrlrScript = shadows;
        // The character prefab keeps a reference to the joint marker prefab, which is why the
        // marker is created first.
        anims.JointDisplPrefab = jointMarker;
        return ch;
    }

    /// <summary>
    /// Creates the prefabs, then the world, then the UI, and wires the references last. Everything
    /// is created between setting EngineHost.Loading and calling FinishLoad.
    /// </summary>
    public static void Build()
    {
        EngineHost.Loading = true;

        // ---------------- prefabs ----------------
        var jointMarker = Prefab(Obj("JointMarker", null, typeof(UISprite), typeof(UIFollowTarget)));
        var character = Prefab(Character(jointMarker));
        var ghost = Prefab(Figure("Ghost"));
        var pathCtrlr = Prefab(Obj("PathController", null, typeof(PathController)));
        var path = Get<PathController>(pathCtrlr);
        path.NodePrefab = Prefab(Obj("Node", null, typeof(PathNode), typeof(GrabPathNode), typeof(SphereCollider), typeof(MeshRenderer)));
        Get<SphereCollider>(path.NodePrefab).radius = 0.15f;
        path.PointPrefab = Prefab(Obj("Point", null, typeof(MeshRenderer)));
        path.PathResolution = 4;
        var posCtrlr = Prefab(Obj("PosController", null, typeof(CharPosCtrlr), typeof(SphereCollider), typeof(MeshRenderer)));

        // A prefab button with a null target; only its function name is set here.
        var animBtn = Prefab(Button("AnimBtn", null, null, "SelectAnimation"));
        // The controller is added after Button, so it sits beside UISprite, BoxCollider and
        // UIButtonMessage on the same object.
        var animBtnCtrlr = animBtn.AddComponent<AnimBtnCtrlr>();
        animBtnCtrlr.AnimNameLbl = Label("Name", animBtn);
        animBtnCtrlr.CyclesCountLbl = Label("Cycles", animBtn);
        animBtnCtrlr.InbetwCountDispl = Label("Inbetweens", animBtn);
        animBtnCtrlr.InbetwLabel = Label("InbetweensTitle", animBtn, "in-betweens");
        // The Mode button inside each animation button targets that animation button's own object.
        animBtnCtrlr.AmimModeSprite = Get<UISprite>(Button("Mode", animBtn, animBtn, "ChangeAnimMovMode"));
        animBtnCtrlr.BgSprite = Get<UISprite>(Obj("Bg", animBtn, typeof(UISprite)));
        var animGrid = Prefab(Obj("AnimGrid", null));
        var playOnceBtn = Prefab(Button("PlayOnceBtn", null, null, "PlayOnce"));
        var getAppBtn = Prefab(Widget("GetAppBtn", null, typeof(LookPaidVersionBtn)));
        var saveTrsBtn = Prefab(Button("SaveTrsBtn", null, null, "WriteTrs"));
        saveTrsBtn.AddComponent<TrsStorer>();

        // ---------------- the world ----------------
        var sm = Obj("SM", null, typeof(SM), typeof(Prefabs), typeof(TrsRestorer), typeof(PropsStorer), typeof(ObjectsStorer),
            typeof(HatsLoader), typeof(PhrasesStorer), typeof(SkinsGridCtrl), typeof(Settings), typeof(GhostsManager));
        // Wires the three prefabs that SM's Prefabs component holds.
        var prefabs = Get<Prefabs>(sm);
        prefabs.CharacterPrefab = character;
        prefabs.PathCtrlrPrefab = pathCtrlr;
        prefabs.CharPosPrefab = posCtrlr;
        var ghosts = Get<GhostsManager>(sm);
        ghosts.GhostPrefab = ghost;
        // Four separate materials are wired, each named for its own field.
        ghosts.PrevGhostMtl = new Material { name = "PrevGhost" };
        ghosts.PrevGhostTxMtl = new Material { name = "PrevGhostTx" };
        ghosts.NextGhostMtl = new Material { name = "NextGhost" };
        ghosts.NextGhostTxMtl = new Material { name = "NextGhostTx" };
        // A root object; its component is used later by the share, installer, gallery and link
        // buttons.
        var android = Get<AndroidLink>(Obj("AndroidLink", null, typeof(AndroidLink)));

        // CamRig holds the yaw, CamPitch under it the pitch, and MainCamera under that the
        // distance. The rig is at (0, 4, 0) and the camera at local z -6, so the camera starts at
        // world (0, 4, -6), looking along +z at the rig.
        var rig = Obj("CamRig", null, typeof(zoomer));
        rig.transform.position = new Vector3(0, 4, 0);
        var pitch = Obj("CamPitch", rig);
        var mainCam = Obj("MainCamera", pitch, typeof(Camera));
        mainCam.tag = "MainCamera";
        mainCam.transform.localPosition = new Vector3(0, 0, -6);
        var zoom = Get<zoomer>(rig);
        zoom.RotTarg = rig.transform;
        zoom.XTarg = pitch.transform;
        zoom.Cam = mainCam.transform;
        zoom.MinZoom = -2;
        // Both limits are local z values: -6 lies between MinZoom -2 and MaxZoom -15, and the
        // larger magnitude is the farther one.
        zoom.MaxZoom = -15;
        var alphaCam = Obj("AlphaCam", mainCam, typeof(Camera));
        // Inactive from the start; the same object is wired to SM and to the screenshot button.
        alphaCam.SetActive(false);
        Get<SM>(sm).AlphaCam = alphaCam;
        var frontCam = Obj("FrontCam", null, typeof(Camera));
        frontCam.transform.position = new Vector3(0, 4, 6);
        // At (0, 4, 6) turned 180 degrees about y, this camera faces -z, opposite to the main
        // camera's starting view.
        frontCam.transform.eulerAngles = new Vector3(0, 180, 0);
        var light = Obj("Light", null, typeof(Light));
        var particles = Obj("Particles", null, typeof(ParticleSystem));

        var free = Obj("FreeObject", null, typeof(SetFreeProp));
        free.transform.position = new Vector3(1.5f, 3, 1.5f);
        Obj("Mesh", free, typeof(MeshFilter), typeof(MeshRenderer));
        Get<SetFreeProp>(free).Handle = Obj("Handle", free, typeof(GrabFreeProp), typeof(SphereCollider), typeof(MeshRenderer));

        // The land's ground layer tops out at y = 3, where the characters stand.
        var land = Obj("Land", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(Chunk), typeof(ChunksCtrlr));
        // The land is placed at (-10, 2, -10), so the ground layer's top, at y = 3, lines up with
        // the free object, the cursor and the characters.
        land.transform.position = new Vector3(-10, 2, -10);
        land.tag = "ModelGeo";
        Get<Chunk>(land).CullOffMtl = new Material { name = "LandCullOff" };
        var cursor = Obj("BrickCursor", null);
        cursor.transform.position = new Vector3(0.5f, 3, 2.5f);
        Obj("Handle", cursor, typeof(GrabFreeProp), typeof(SphereCollider), typeof(MeshRenderer));
        var chunks = Get<ChunksCtrlr>(land);
        // The chunk controller moves the brick cursor's transform, while the cursor's child handle
        // takes the touches.
        chunks.cursor = cursor.transform;

        // ---------------- the user interface (layer 5, laid out in pixels, its camera at the screen's distance) ----------------
        var ui = Obj("UI", null, typeof(ButtonsController));
        // Layer 5 is set before any UI child is made, so Obj copies it to all of them.
        ui.layer = 5;
        // The UI root sits 1000 units below the world's origin, so world positions under it are
        // offset by that amount.
        ui.transform.position = new Vector3(0, -1000, 0);
        var uiCam = Obj("UICam", ui, typeof(Camera));
        // tan(pi/6) is tan 30 degrees, half of Unity's default 60-degree vertical field of view.
        // For a 1080-pixel screen the distance is 540 / 0.577, about 935 units, so one unit at the
        // UI's depth spans one screen pixel.
        uiCam.transform.localPosition = new Vector3(0, 0, -Screen.height / 2f / (float)Math.Tan(Math.PI / 6));
        var btns = Get<ButtonsController>(ui);
        Obj("Message", ui, typeof(UILabel), typeof(DebugDisplay));
        var banner = Obj("Banner", ui, typeof(UISprite));
        // The banner starts hidden and is shared by the capture controller and the screenshot
        // button.
        banner.SetActive(false);
        var capture = Get<CaptureCtrlr>(Obj("Capture", ui, typeof(CaptureCtrlr)));
        capture.UICam = uiCam;
        capture.Banner = banner;
        android.LinkBtnPlacer = Get<LinkToAppAdd>(Obj("LinkPlace", ui, typeof(LinkToAppAdd)));
        android.LinkBtnPlacer.GetBtnPrefab = getAppBtn;
        var trsSetup = Get<TrsSetupMaker>(Obj("TrsSetup", ui, typeof(TrsSetupMaker)));
        trsSetup.DoSetupBtn = true;
        trsSetup.SaveTrsBtn = saveTrsBtn;
        // The JointsBtn later in Build targets this object with ShowHelpers.
        var joints = Obj("Joints", ui, typeof(UIPanel), typeof(JointsShowCtrlr));

        btns.PlayBtn = Widget("PlayBtn", ui, typeof(TogglePlayPause));
        var play = Get<TogglePlayPause>(btns.PlayBtn);
        play.PlaySprite = "play"; play.PauseSprite = "pause";
        btns.CallMenuBtn = Widget("CallMenuBtn", ui, typeof(CallMenuBtn));
        Get<CallMenuBtn>(btns.CallMenuBtn).CallSprite = "menu";
        Get<CallMenuBtn>(btns.CallMenuBtn).ReturnSprite = "back";
        btns.CharTargetBtn = Widget("CharTargetBtn", ui, typeof(TargetCamBtn));
        Get<TargetCamBtn>(btns.CharTargetBtn).CamRotTarg = rig.transform;
        btns.SaveSceneBtn = Button("SaveSceneBtn", ui, sm, "SaveSceneAndAnims");
        var modeBack = Widget("EditModeBackBtn", ui, typeof(ChangeEditModeBtn));
        var modeFwd = Widget("EditModeFwdBtn", ui, typeof(ChangeEditModeBtn));
        // Only the forward button sets fwd; the back button keeps the field's default.
        Get<ChangeEditModeBtn>(modeFwd).fwd = true;
        btns.EditModeBackwdBtnSprite = Get<UISprite>(modeBack);
        btns.EditModeFwdBtnSprite = Get<UISprite>(modeFwd);
        var shot = Get<ScreenShutBtn>(Widget("ScreenshotBtn", ui, typeof(ScreenShutBtn)));
        shot.ShutCam = alphaCam;
        shot.Banner = banner;
        btns.ShareBtn = Button("ShareBtn", ui, android.gameObject, "Share");
        // Hidden at start, like the undo button, the poses menu and the in-betweens panel.
        btns.ShareBtn.SetActive(false);
        var lightBtn = Get<LightToggleBtn>(Widget("LightBtn", ui, typeof(LightToggleBtn)));
        lightBtn.OnSprite = "lightOn"; lightBtn.OffSprite = "lightOff";
        lightBtn.OffSkybox = new Material { name = "NightSky" };
        lightBtn.SceneLight = Get<Light>(light);
        var particlesBtn = Get<PlayPauseParticles>(Widget("ParticlesBtn", ui, typeof(PlayPauseParticles)));
        particlesBtn.PartSyst = Get<ParticleSystem>(particles);
        particlesBtn.play = true;

        var chars = Get<CharsGridCtrlr>(Obj("Chars", ui, typeof(CharsGridCtrlr)));
        // Both buttons send their message to SM's object, which carries every component added to
        // it.
        chars.AddCharBtn = Button("AddCharBtn", chars.gameObject, sm, "AddCharByUser");
        chars.DelCharBtn = Button("DelCharBtn", chars.gameObject, sm, "DelCharByUser");

        // Animation edit mode: frames, poses, the twist and move widgets.
        var single = Obj("SingleAnim", ui);
        var frameCtrls = Obj("FrameCtrls", single);
        btns.AddFrameBtn = Widget("PlusFrameBtn", frameCtrls, typeof(PlusFrameBtn));
        btns.DelFrameBtn = Widget("DeleteFrameBtn", frameCtrls, typeof(DeleteFrameBtn));
        // The previous and next buttons share one script and differ only in Step, -1 or +1.
        Get<FrameStep>(Widget("PrevFrameBtn", frameCtrls, typeof(FrameStep))).Step = -1;
        Get<FrameStep>(Widget("NextFrameBtn", frameCtrls, typeof(FrameStep))).Step = 1;
        btns.UndoBtn = Widget("UndoBtn", frameCtrls, typeof(UndoBtn));
        btns.UndoBtn.SetActive(false);
        btns.GhostPrevBtn = Widget("GhostPrevBtn", frameCtrls, typeof(GhostsToggleBtn));
        btns.GhostNextBtn = Widget("GhostNextBtn", frameCtrls, typeof(GhostsToggleBtn));
        foreach (var g in new[] { btns.GhostPrevBtn, btns.GhostNextBtn }) { Get<GhostsToggleBtn>(g).OnSign = "ghostOn"; Get<GhostsToggleBtn>(g).OffSign = "ghostOff"; }
        // Both ghost buttons get the same sprite names; only IsNext tells them apart.
        Get<GhostsToggleBtn>(btns.GhostNextBtn).IsNext = true;
        var frames = Get<KadresGridCtrlr>(Obj("Frames", single, typeof(KadresGridCtrlr)));
        frames.BtmWidth = 30; frames.FrameSprite = "frame";
        // The grid's cell width of 40 is set separately from the controller's BtmWidth of 30.
        Get<UIGrid>(Obj("Grid", frames.gameObject, typeof(UIGrid))).cellWidth = 40;
        var frameNum = Obj("FrameNum", single, typeof(UILabel), typeof(DisplayFrameNum));
        var hider = Get<FrameHiderBtn>(Widget("FrameHiderBtn", single, typeof(FrameHiderBtn)));
        // The hider covers the frame buttons and the frame grid; the frame number stays visible
        // and is wired separately as its display.
        hider.ObjsToHide = new[] { frameCtrls, frames.gameObject };
        hider.FrameDisplay = frameNum;
        hider.HideSign = "hide"; hider.ShowSign = "show";
        btns.ShowPosesMenuBtn = Widget("PosesMenuBtn", single, typeof(ShowPosesPanelBtn));
        var posesBtn = Get<ShowPosesPanelBtn>(btns.ShowPosesMenuBtn);
        posesBtn.ShowSprite = "poses"; posesBtn.HideSprite = "posesOff";
        var poses = Obj("PosesMenu", single);
        Widget("CopyPoseBtn", poses, typeof(CopyPastePoseBtn));
        Get<CopyPastePoseBtn>(Widget("PastePoseBtn", poses, typeof(CopyPastePoseBtn))).Paste = true;
        Widget("MirrorBtn", poses, typeof(MirrorBonesBtn));
        Widget("ZeroPoseBtn", poses, typeof(ZeroPoseBtn));
        poses.SetActive(false);
        var nameDispl = Obj("AnimNameDispl", single);
        var animNameLbl = Label("AnimNameLbl", nameDispl);
        btns.JointsDisplBtn = Button("JointsBtn", single, joints, "ShowHelpers");
        // Hangs on the UI root, not on SingleAnim, so it is not hidden along with that panel.
        var inbetweens = Obj("Inbetweens", ui);
        Get<InbetwCountBtn>(Widget("InbetwMinusBtn", inbetweens, typeof(InbetwCountBtn))).Increm = -1;
        Widget("InbetwPlusBtn", inbetweens, typeof(InbetwCountBtn));
        var inbetwLbl = Label("InbetwLbl", inbetweens);
        inbetweens.SetActive(false);

        // Paths mode: the camera panel, the animation queue of the active character, the files browser.
        var navig = Obj("Navig", ui, typeof(UIPanel));
        // Creates LeftStick first, then RightStick; both move the camera rig at the same speeds
        // and differ only in isRight.
        foreach (bool right in new[] { false, true })
        {
            var nav = Get<NavigateByJoystick>(Widget(right ? "RightStick" : "LeftStick", navig, typeof(UIJoystick), typeof(NavigateByJoystick)));
            nav.Mover = rig.transform; nav.Speed = 0.01f; nav.RotSpeed = 0.1f; nav.isRight = right;
        }
        // The mode script goes onto the button that Button returned, and the next line points it
        // at that button's own sprite.
        var yMode = Button("CamYModeBtn", navig, null, "ToggleCamPosYMode").AddComponent<ToggleCamPosMode>();
        yMode.sprite = Get<UISprite>(yMode.gameObject); yMode.CapPosYSpr = "camY"; yMode.CamPosZSpr = "camZ";
        var camModes = Get<ToggleCamRotTrMode>(Obj("CamModes", navig, typeof(ToggleCamRotTrMode)));
        camModes.Rt = Widget("RotModeBtn", camModes.gameObject, typeof(TrModeOfCamBtn)).transform;
        camModes.Tr = Widget("MoveModeBtn", camModes.gameObject, typeof(TrModeOfCamBtn)).transform;
        Get<TrModeOfCamBtn>(camModes.Rt.gameObject).TrnType = TransformationType.rotation;
        Get<TrModeOfCamBtn>(camModes.Tr.gameObject).TrnType = TransformationType.translation;
        // The two sizes wired are full and half scale.
        camModes.NormalSize = new Vector3(1, 1, 1); camModes.HalfSize = new Vector3(0.5f, 0.5f, 0.5f);
        var frontBtn = Get<ToggleFrontCam>(Widget("FrontCamBtn", navig, typeof(ToggleFrontCam)));
        frontBtn.FrontCam = Get<Camera>(frontCam); frontBtn.CamOn = "camOn"; frontBtn.CamOff = "camOff";

        var pathsBtns = Obj("PathsModeBtns", ui);
        var snap = Get<ToggleSnapToFloorBtn>(Widget("SnapBtn", pathsBtns, typeof(ToggleSnapToFloorBtn)));
        snap.OnSprite = "snapOn"; snap.OffSprite = "snapOff";

        var anims = Get<AnimsGridCtrlr>(Obj("Anims", ui, typeof(AnimsGridCtrlr)));
        anims.CtrlButtonPrefab = animBtn;
        anims.GridPrefab = animGrid;
        anims.AnimBtnHeight = 40;
        anims.GridsAnchor = Obj("Grids", anims.gameObject);
        anims.CtrlButtons = Obj("Ctrl", anims.gameObject);
        Get<CyclesCountBtn>(Widget("CyclesMinusBtn", anims.CtrlButtons, typeof(CyclesCountBtn))).Increm = -1;
        Widget("CyclesPlusBtn", anims.CtrlButtons, typeof(CyclesCountBtn));
        // A second pair of in-between buttons, separate from the pair under the Inbetweens panel.
        Get<InbetwCountBtn>(Widget("InbetwMinusBtn", anims.CtrlButtons, typeof(InbetwCountBtn))).Increm = -1;
        Widget("InbetwPlusBtn", anims.CtrlButtons, typeof(InbetwCountBtn));
        anims.OnPlaceSprName = "onPlace"; anims.MoveSprName = "onPath";
        // Both name inputs send ChangeAnimName to the Anims object, so either one renames through
        // the same method.
        anims.AnimNameInput = TextInput("AnimNameInput", anims.gameObject, anims.gameObject, "ChangeAnimName");
        anims.AnimNameInput2 = TextInput("AnimNameInput2", nameDispl, anims.gameObject, "ChangeAnimName");
        anims.CurrAnimNameLbl = animNameLbl;
        anims.CurrAnimInbetwLbl = inbetwLbl;
        // ButtonsController gets the first name input's object, not the one under AnimNameDispl.
        btns.AnimNameInput = anims.AnimNameInput.gameObject;
        btns.ShowAnimsBtn = Widget("ShowAnimsBtn", ui, typeof(ShowAnimGridBtn));
        var showAnims = Get<ShowAnimGridBtn>(btns.ShowAnimsBtn);
        showAnims.AnimsGridScript = anims; showAnims.ShowSign = "list"; showAnims.HideSign = "listOff";
        var newDel = Obj("NewDelAnim", ui);
        btns.NewAnimBtn = Widget("NewAnimBtn", newDel, typeof(AddNewAnimation));
        btns.DelLastAnimBtn = Widget("DelLastAnimBtn", newDel, typeof(RemoveAnimFromList));

        // The files controller stays active while its browser is hidden, as it starts a coroutine when called.
        var files = Get<FilesGridCtrl>(Obj("Files", ui, typeof(FilesGridCtrl)));
        // Hiding Browser leaves Files itself active, as the comment above requires.
        var browser = Obj("Browser", files.gameObject);
        var filesScroll = Obj("List", browser, typeof(UIScrollView), typeof(ScrollRepositor));
        files.Grid = Get<UIGrid>(Obj("Grid", filesScroll, typeof(UIGrid)));
        files.Grid.arrangement = UIGrid.Arrangement.Vertical;
        files.Grid.cellHeight = 50;
        // Six buttons are wired, on a vertical grid with 50-unit rows.
        files.BtnsCount = 6;
        files.BorderSprite = "border";
        btns.AddAnimToListBtn = Button("AddAnimBtn", browser, files.gameObject, "AddAnimation");
        btns.ReplaceAnimBtn = Button("ReplaceAnimBtn", browser, files.gameObject, "ReplaceAnimation");
        btns.CallAnimFilesBtn = Widget("CallFilesBtn", ui, typeof(UIAnchor), typeof(CallBrowserBtn));
        var callFiles = Get<CallBrowserBtn>(btns.CallAnimFilesBtn);
        callFiles.CallSign = "files"; callFiles.ReturnSign = "back";

        // The menu: panels of items, the scenes browser (panel 0) and the settings.
        var menuGO = Obj("Menu", ui, typeof(MenuCtrlr), typeof(ScenesFileCtrlr), typeof(LandsFilesCtrlr));
        var menu = Get<MenuCtrlr>(menuGO);
        callFiles.MenuCtrl = menu;
        menu.SingleAnimModeSprite = "modeAnim"; menu.PathsModeSprite = "modePaths"; menu.BricksModeSprite = "modeBricks";
        menu.PlayOnceBtnPrefab = playOnceBtn;
        menu.BG = Widget("BG", menuGO, typeof(bgScript));
        Get<bgScript>(menu.BG).MenuCtrl = menu;
        menu.TitleLebel = Label("Title", menuGO);
        menu.MenuCtrlrBtn = Obj("PanelNav", menuGO);
        Button("PrevPanelBtn", menu.MenuCtrlrBtn, menuGO, "SetPrevPanel");
        Button("NextPanelBtn", menu.MenuCtrlrBtn, menuGO, "SetNextPanel");
        // Index order matters: Scenes is used as Panels[0], Objects as Panels[3] and Hats as
        // Panels[7] further down, so reordering these names moves those buttons to other panels.
        menu.Panels = new[] { "Scenes", "Characters", "Props", "Objects", "Skins", "MySkins", "MyProps", "Hats" }.Select(n => Obj(n, menuGO)).ToArray();

        var scenes = menu.Panels[0];
        var scenesCtrl = Get<ScenesFileCtrlr>(menuGO);
        scenesCtrl.SceneFileInput = TextInput("SceneNameInput", scenes, menuGO, "SetSceneFile");
        btns.SceneBackwdBtn = Button("SceneBackBtn", scenes, menuGO, "SceneBckwd");
        btns.SceneFwdBtn = Button("SceneFwdBtn", scenes, menuGO, "SceneFwd");
        btns.ProcessSceneBtn = Button("ProcessBtn", scenes, menuGO, "ProcessScene");
        scenesCtrl.ProcessBtnLbl = Label("Label", btns.ProcessSceneBtn);
        scenesCtrl.NumLbl = Label("NumLbl", scenes);
        // The BG widget was made by Widget, which is what gives it this BoxCollider.
        scenesCtrl.BgCollider = Get<BoxCollider>(menu.BG);
        Obj("RunningText", scenes, typeof(UILabel), typeof(RunningText)).GetComponent<UILabel>().text = "Pose the figures, add frames and press play.";
        var settings = Get<Settings>(sm);
        settings.ShaderCheckbox = Get<UIToggle>(Widget("GhostShaderCheckbox", scenes, typeof(UIToggle), typeof(UISavedOption)));
        settings.CullOffMtlCheckbox = Get<UIToggle>(Widget("CullOffCheckbox", scenes, typeof(UIToggle), typeof(UISavedOption)));
        // The key names are set after creation, so PlayerPrefs entries are saved under these names
        // by UISavedOption.OnClick.
        Get<UISavedOption>(settings.ShaderCheckbox.gameObject).keyName = "NewGhostShader";
        Get<UISavedOption>(settings.CullOffMtlCheckbox.gameObject).keyName = "CullOffLandMtl";
        Button("InstallerBtn", scenes, android.gameObject, "ShowInstallerId");
        Widget("PaidVersionBtn", scenes, typeof(LookPaidVersionBtn));
        Widget("DownloadSampleBtn", scenes, typeof(ReadBytesWWW));

        var items = Obj("Items", menuGO, typeof(PersGridCtrl), typeof(ScrollRepositorHoriz), typeof(UIScrollView));
        var picker = Get<PersGridCtrl>(items);
        picker._grid = Get<UIGrid>(Obj("Grid", items, typeof(UIGrid)));
        picker._grid.cellWidth = 140;
        picker.BtnsCount = 3;
        // These names are listed in a different order from the menu's Panels.
        picker.Atlases = new[] { "Characters", "Props", "Skins", "Objects", "Hats", "MySkins", "MyProps" };
        menu.ItemsSelector = picker;
        var none = Widget("none", menuGO, typeof(SetItemBtn));
        Get<SetItemBtn>(none).ItemsController = picker;
        btns.NonePropBtn = none;
        btns.PropHandBtn = Widget("HandBtn", menuGO, typeof(UIAnchor), typeof(SelHandForPropBtn));
        Get<SelHandForPropBtn>(btns.PropHandBtn).RtSprite = "rightHand";
        Get<SelHandForPropBtn>(btns.PropHandBtn).LfSprite = "leftHand";
        menu.SizeTweakBtns = Obj("SizeTweak", menuGO);
        Get<HatSizeBtn>(Widget("SizeMinusBtn", menu.SizeTweakBtns, typeof(HatSizeBtn))).Increm = -1;
        Get<HatSizeBtn>(Widget("SizePlusBtn", menu.SizeTweakBtns, typeof(HatSizeBtn))).Increm = 1;
        btns.PropUvOffsetBtns = Obj("UvOffset", menuGO);
        Get<TweakPropMtlBtn>(Widget("UvDownBtn", btns.PropUvOffsetBtns, typeof(TweakPropMtlBtn))).increm = -1;
        Widget("UvUpBtn", btns.PropUvOffsetBtns, typeof(TweakPropMtlBtn));
        btns.SelColorBtn = Widget("ColorBtn", menu.Panels[3], typeof(RenderScreenColorBtn));
        // new Color(0, 0, 1, 1) equals Color.blue, so the four colors are red, green, blue and
        // white.
        Get<RenderScreenColorBtn>(btns.SelColorBtn).Colors = new[] { Color.red, Color.green, new Color(0, 0, 1, 1), Color.white };
        btns.GetImageBtn = Widget("ImageBtn", menu.Panels[3], typeof(PickImageBtn));
        Get<PickImageBtn>(btns.GetImageBtn).AndroidLinkScript = android;
        btns.TweakHatBtns = Obj("HatPos", menu.Panels[7]);
        // The two buttons move the hat by -0.05 or +0.05 and share the range -0.5 to 0.5; starting
        // at 0, ten steps reach either bound.
        foreach (var (name, step) in new[] { ("HatDownBtn", -0.05f), ("HatUpBtn", 0.05f) })
        {
            var h = Get<HatYPosBtn>(Widget(name, btns.TweakHatBtns, typeof(HatYPosBtn)));
            h.Increm = step; h.Min = -0.5f; h.Max = 0.5f;
        }
        var userSkins = Get<UserSkinsGridCtrlr>(Obj("UserSkins", menuGO, typeof(UserSkinsGridCtrlr)));
        Obj("Grid", userSkins.gameObject, typeof(UIGrid));
        userSkins.BorderSprite = "border";
        // Up to nine buttons; the map is a PixPropWidth by PixPropWidth texture.
        userSkins.MaxBtnsCount = 9;
        userSkins.UserPropMtl = new Material { name = "UserProp" };
        userSkins.LtlMap = new Texture2D(Constansts.PixPropWidth, Constansts.PixPropWidth) { name = "LtlMap" };
        btns.AddUsetSkinBtn = Widget("AddBtn", userSkins.gameObject, typeof(PickImageBtn));
        // Gallery picks from this button are tagged mc_user_skin, while the land's map button uses
        // mc_blocks.
        Get<PickImageBtn>(btns.AddUsetSkinBtn).GetImageFor = PickImageFor.mc_user_skin;
        Get<PickImageBtn>(btns.AddUsetSkinBtn).AndroidLinkScript = android;
        btns.DelUserSkinBtn = Button("DelBtn", userSkins.gameObject, userSkins.gameObject, "DeleteMap");

        // Terrain mode: the land's name, the brick picker and the brick buttons.
        var landPanel = Obj("Land", ui);
        // The target is null, so submitting this input only keeps the value, which starts as
        // "Land_00".
        Get<LandsFilesCtrlr>(menuGO).LandFileInput = TextInput("LandNameInput", landPanel, null, null, "Land_00");
        btns.LandBackwdBtn = Button("LandBackBtn", landPanel, menuGO, "LandBckwd");
        btns.LandFwdBtn = Button("LandFwdBtn", landPanel, menuGO, "LandFwd");
        Button("NewLandBtn", landPanel, menuGO, "NewLandCreate");
        var addBrick = Widget("AddBrickBtn", landPanel, typeof(AddDelBrickBtn));
        var delBrick = Widget("DelBrickBtn", landPanel, typeof(AddDelBrickBtn));
        Get<AddDelBrickBtn>(addBrick).add = true;
        // A chained assignment gives the add and delete buttons the same chunk controller; only
        // add sets add = true.
        Get<AddDelBrickBtn>(addBrick).ChunkController = Get<AddDelBrickBtn>(delBrick).ChunkController = chunks;
        var palette = Obj("Palette", landPanel, typeof(UITexture), typeof(BoxCollider), typeof(GetBrickFromWidget));
        // A z of -10 puts the palette 10 units closer to the UI camera than its siblings at z 0.
        // Its 512 by 512 size and matching flat collider are in screen pixels, given how the UI
        // camera is placed.
        palette.transform.localPosition = new Vector3(0, 0, -10);
        Get<UITexture>(palette).width = Get<UITexture>(palette).height = 512;
        Get<BoxCollider>(palette).size = new Vector3(512, 512, 0);
        var brickPicker = Get<GetBrickFromWidget>(palette);
        brickPicker.cam = Get<Camera>(uiCam);
        brickPicker.ChunkCtrlr = chunks;
        // The add and delete brick buttons are the objects handed to the palette to hide.
        brickPicker.Obj2Hide = new[] { addBrick, delBrick };
        Get<TexturesSelectBtn>(Obj("TexturesBtn", landPanel, typeof(MeshRenderer), typeof(BoxCollider), typeof(TexturesSelectBtn))).PaletteGO = palette;
        var mapBtn = Get<PickImageBtn>(Widget("BlockMapBtn", landPanel, typeof(PickImageBtn)));
        mapBtn.GetImageFor = PickImageFor.mc_blocks; mapBtn.IsChunkMap = true; mapBtn.AndroidLinkScript = android;

        // Last, so that their Start finds the first scene's figures.
        Widget("TwistBtn", single, typeof(TwistController));
        Widget("MoveBtn", single, typeof(TransformationModeBtn));
        var flat = Get<ToggleFlatShader>(Widget("FlatShaderBtn", ui, typeof(ToggleFlatShader)));
        flat.DiffuseMtl = new Material { name = "Diffuse" }; flat.FlatMtl = new Material { name = "Flat" };
        flat.FlatSprite = "flat"; flat.DiffuseSprite = "diffuse";

        // These references are filled only after every panel exists, so the menu sees the finished
        // objects.
        menu.SingleAnimPanel = single;
        menu.BrowserMenu = browser;
        menu.LandBuildPanel = landPanel;
        menu.NavigatPanel = navig;
        menu.PathsModeBtns = pathsBtns;
        menu.PosesMenu = poses;
        menu.AnimNameDispl = nameDispl;
        menu.InbetweensCtrlr = inbetweens;
        menu.NewDelAnimBtns = newDel;
        menu.FramesHiderBtnScript = hider;
        menu.ShowPosesPanelBtnScr = posesBtn;

        EngineHost.FinishLoad();
    }
}

/// <summary>What the scene hangs on a text input: its onSubmit delegate, the submitted text going to a method.</summary>
class SubmitMessage : MonoBehaviour
{
    /// <summary>
    /// A null target makes OnSubmit do nothing.
    /// </summary>
    public GameObject target;
    public string functionName;

    void OnSubmit()
    {
        // SendMessage passes no argument, so the text stays in the input's value. With Unity's
        // default options, a target that has no method of that name logs an error.
        if (target != null) target.SendMessage(functionName);
    }
}

/// <summary>What the scene hangs on a settings checkbox (NGUI's saved option): its state kept in PlayerPrefs.</summary>
class UISavedOption : MonoBehaviour
{
    /// <summary>
    /// The PlayerPrefs key; Build sets it for both settings checkboxes.
    /// </summary>
    public string keyName;

    /// <summary>
    /// Stores 1 or 0 from the toggle's value at the moment OnClick arrives. The object must carry a
    /// UIToggle, or GetComponent returns null and the call throws.
    /// </summary>
    void OnClick() => PlayerPrefs.SetInt(keyName, GetComponent<UIToggle>().value ? 1 : 0);
}

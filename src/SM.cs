/*
 * Holds the scene-wide state of a character posing and animation editor in static fields and acts
 * on it. That state is a pool of character rigs, parallel per-character lists for props, hats,
 * meshes and motion paths, and a shared animation list that characters reference by index. It also
 * covers the land, the free object and the chunk-map texture. Rigs are instantiated once and
 * afterwards only deactivated and reactivated, and ValidCharsCount marks how many are in use.
 * SaveSceneToFile writes scenes and ReadSceneFile reads them back in the same field order, with a
 * version byte deciding which optional fields are present. Many methods act on
 * ActiveAnimController, so a character must be made active before edits meant for it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;

/// <summary>
/// The MonoBehaviour part supplies the Awake and Start wiring, the event handlers and the instance
/// methods bound to buttons. Almost everything else is static, so other scripts reach it through
/// the class name.
/// </summary>
public class SM : MonoBehaviour
{

	/// <summary>
	/// Every instantiated character rig, active or not, in creation order. Its index is the
	/// character index used by the parallel lists below and stored as AnimCtrlrID.
	/// </summary>
	public static List<AnimsController> AnimsControllers =
					new List<AnimsController> ();
	/// <summary>
	/// Parallel to AnimsControllers: entry i holds the mesh, skin, limbs-shape and prop-scale data
	/// of character i.
	/// </summary>
	public static List<MeshController> MeshControllers = new List<MeshController> ();
	/// <summary>
	/// Root local position of the first character when it was created; SetPoseToZero restores it.
	/// </summary>
	public static Vector3 InitPos = Vector3.zero;

	/// <summary>
	/// One path per character, parallel to AnimsControllers. PathNodePoses starts with a single
	/// start node and gains two nodes after the start of each animation that moves on a path. RotsY
	/// holds one Y rotation per animation, indexed like AnimStructs.
	/// </summary>
	static List<AnimsPath> AnimsPaths =
					new List<AnimsPath> ();

	/// <summary>
	/// Right-hand prop per character: 0 means none, 1 to 99 select PropsInfos[value - 1], and
	/// values above 99 select user prop value - 101.
	/// </summary>
	public static List<byte> propTypes = new List<byte> ();
	/// <summary>
	/// Left-hand counterpart of propTypes, with the same value encoding.
	/// </summary>
	public static List<byte> lHandPropTypes = new List<byte> ();
	/// <summary>
	/// Chooses which hand the prop selection, UV and scale methods act on; true means the right
	/// hand.
	/// </summary>
	public static bool SetRtHandProp = true;
	/// <summary>
	/// Hat per character; SetupHat shows a hat only for values 1 to 9.
	/// </summary>
	public static List<byte> HatTypes = new List<byte> ();
	public static bool SnapToFloor = true;
	public static EditModes EditMode = EditModes.AnimationEdit;
	public static string EnvStoreDir = "c:";
	public static string ScreenshotPath = "c:";
	public static bool LegalAPK = false;
	public static bool ScreenshotMaking = false;
	/// <summary>
	/// Helper transforms, one per entry in Constansts.ByteBoneNames, created once in Start under
	/// TempTrsParent.
	/// </summary>
	public static List<Transform> BonesForNextFrameList = new List<Transform> ();
	/// <summary>
	/// Set once a scene has been built or loaded and cleared by ClearScene; the ghost updates that
	/// check SceneReady do nothing while it is false.
	/// </summary>
	private static bool sceneReady = false;
	public static bool wasTransform = false;
	/// <summary>
	/// Counter appended to prop mesh names so each loaded prop mesh gets its own name.
	/// </summary>
	private static int nextNameNumber = 0;
	public static GameObject JointsDisplayPanel;
	public static GameObject TempTrsParent;
	public GameObject AlphaCam;
	public static GameObject PasteBtn;
	public static Prefabs PrefabS;
	/// <summary>
	/// Rest pose per bone, captured from the first character by FillInitRotsAndPos.
	/// </summary>
	public static Vector3[] InitEulerRots;
	/// <summary>
	/// Clipboard for CopyPastePose, sized like InitEulerRots.
	/// </summary>
	public static Vector3[] EulerRotsCopied;
	public static Vector3 PosCopied;
	/// <summary>
	/// Index of the selected character; most edit methods act on AnimsControllers at this index.
	/// </summary>
	public static int ActiveAnimController;
	public static MenuCtrlr MenuCtrlrScript;
	public static FilesGridCtrl AnimFilesCtrlr;
	public static LandsFilesCtrlr LandFilesScript;
	public static AnimsGridCtrlr AnimBtnsCtrlr;
	public static CharsGridCtrlr CharsGridScript;
	public static SkinsGridCtrl InAppSkinsCtrlr;
	public static ObjectsStorer ObjectsStoreScript;
	public static HatsLoader HatsStoreScript;
	public static UserSkinsGridCtrlr UserSkinsCtrlr;
	public static PhrasesStorer PhrasesStoreScript;
	public static CaptureCtrlr CaptureController;
	public static Transform FreeProp;
	/// <summary>
	/// Object type saved with the scene; SetupObject resets it to 0 when the chosen object has no
	/// mesh.
	/// </summary>
	public static byte TypeOfObject;
	public static TrsRestorer TrsRestore;
	public static GhostsManager ghostsManagerScript;
	public static Transform InitSelBoneStat;
	public static bool InsertFrameByUser;
	public static PropsStorer PropsStoreScript;
	public static PersGridCtrl ItemsSelector;
	public static ButtonsController BtnsCtrlr;
	public static ScenesFileCtrlr ScenesBrowserScript;
	public static TransformationModeBtn TrsBtnScript;
	public static TwistController TwistCtrlr;

	public static bool SceneReady {
		get {
			return sceneReady;
		}
	}

	/// <summary>
	/// Runs before Start. The handlers subscribed here react to triggers raised by other scripts,
	/// and TempTrsParent must be set before Start uses it in CreateBonesForNextFrame.
	/// </summary>
	void Awake ()
	{
		GameEventManager.TargetSelected += TargetSelected;
		GameEventManager.SetPoseToZero += SetPoseToZero;
		GameEventManager.CopyPastePose += CopyPastePose;
		GameEventManager.MirrorBones += MirrorBones;
		TempTrsParent = gameObject;
		ScenesPath = Application.persistentDataPath + Constansts.Slash + Constansts.ScenesDir;
		PrefabS = gameObject.GetComponent<Prefabs> ();

	}
	
	// Use this for initialization
	void Start ()
	{
		// Start runs after every Awake in the scene, so the helper bones can be parented to the
		// TempTrsParent set there.
		CreateBonesForNextFrame ();

		// The item selector's five slots get the size of each catalog: characters, props, in-app
		// skins, objects and hats, in that order.
		ItemsSelector.itemsCount [0] = TrsRestore.CharsDefs.Count;
		ItemsSelector.itemsCount [1] = PropsStoreScript.PropsInfos.Count;
		ItemsSelector.itemsCount [2] = InAppSkinsCtrlr.mapsResources.Count;
		ItemsSelector.itemsCount [3] = ObjectsStoreScript.ObjsInfos.Count;
		ItemsSelector.itemsCount [4] = HatsStoreScript.HatsInfos.Count;
		// Applies a chunk-map image the user stored earlier, if there is one.
		SetChunkMap ();
	}

	/// <summary>
	/// Builds the start-up scene. Character 0 gets the animation last stored under the
	/// UserAnimation key when its file still exists, otherwise a new blank animation. The paid
	/// build adds a second character with its own blank animation. SceneName must already be set,
	/// because the land file name is derived from it.
	/// </summary>
	public static void CreateFirstScene ()
	{
		string savedAnimName;
		string animFilePath;
		AddCharachter (0);
		if (PlayerPrefs.HasKey ("UserAnimation")) {
			savedAnimName = PlayerPrefs.GetString ("UserAnimation");
			animFilePath = Application.persistentDataPath + Constansts.Slash + Constansts.AnimsDir + Constansts.Slash + savedAnimName + Constansts.AnimFileExtns01;
			print ("animFilePath: " + animFilePath);
			if (File.Exists (animFilePath)) {
				AddAnimation (savedAnimName);
			} else {
				AddNewAnimation ();
			}
		} else {
			AddNewAnimation ();
		}
		if (Constansts.PaidVersion) {
			AddCharachter (1);
			AddNewAnimation ();
		}
		// The land file name is SceneName plus "_land".
		Chunk.chunks [0].ReadOrCreateChunk (SceneName + "_land");
		ghostsManagerScript.SetMtlsToGhosts ();
		sceneReady = true;

		AnimBtnsCtrlr.SetCtrlBtnsAnchor ();

		DebugDisplay.DisplayText ("First scene created");
		BtnsCtrlr.SaveSceneBtn.SetActive (true);
		BtnsCtrlr.ProcessSceneBtn.SetActive (false);
		// Count - 1 is the last rig in the pool: character 1 in the paid build, otherwise
		// character 0.
		SelectCharacter (AnimsControllers.Count - 1);
	}

	/// <summary>
	/// Calls DelCharachter once per pooled rig. Each call removes the last character in use until
	/// one remains, and the remaining calls reset that character's animations.
	/// </summary>
	public static void ClearScene ()
	{
		print ("ClearScene()");
		// Cleared first, so the SceneReady checks in SetGhostsByCharInd and SetupGhostsProps skip
		// ghost work while characters are removed.
		sceneReady = false;
		ActiveAnimController = 0;
		AnimsControllers [0].currentAnim = 0;
		for (int i = 0; i < CharactersCount; i++) {
			DelCharachter ();
		}
	}

	/// <summary>
	/// Starts a blank scene with character 0 and a new animation. Assigning LandName renames chunk
	/// 0's file through the property setter before ReadOrCreateChunk loads or creates that land.
	/// </summary>
	public static void NewScene ()
	{
		AddCharachter (0);
		DebugDisplay.DisplayText (SceneName + " created");
		AddNewAnimation ();
		LandName = SceneName + "_land";
		Chunk.chunks [0].ReadOrCreateChunk (LandName);
		ghostsManagerScript.SetMtlsToGhosts ();
		sceneReady = true;
		AnimBtnsCtrlr.SetCtrlBtnsAnchor ();
		TwistCtrlr.DisableBtn();
		TrsBtnScript.DisableBtn();
	}


	/// <summary>
	/// Loads a scene by name from ScenesPath. A file with SceneFileExtns01 takes precedence and is
	/// read in the headerless layout; otherwise the SceneFileExtns02 file is read, which starts
	/// with a version byte and a spare byte. Fields follow the order SaveSceneToFile writes: land
	/// name, object type and pose, character count, then per character its type, skin, optional
	/// extras, animation references and path. AddCharachter(j) makes character j active, so
	/// CurrAnimController and SetupHat apply to it while it is read.
	/// </summary>
	public static void ReadSceneFile (string fileName)
	{
		bool newScene = false;
		// Stays 0 for the headerless layout, so every version-gated field below is treated as
		// absent.
		byte version = 0;
		byte objType;
		string fileToRead = ScenesPath + Constansts.Slash + fileName;
		TwistCtrlr.DisableBtn();
		TrsBtnScript.DisableBtn();
		if (File.Exists (fileToRead + Constansts.SceneFileExtns01)) {
			fileToRead = fileToRead + Constansts.SceneFileExtns01;
		} else {
			newScene = true;
			fileToRead = fileToRead + Constansts.SceneFileExtns02;
		}
		bool animFileMissing = false;

		if (File.Exists (fileToRead)) {
			using BinaryReader fileAnimsIn = new BinaryReader (File.Open (fileToRead, FileMode.Open));
			if (newScene) {
				version = fileAnimsIn.ReadByte ();
				// The second header byte is read and discarded; SaveSceneToFile writes 0 there.
				fileAnimsIn.ReadByte ();
			}
			LandName = fileAnimsIn.ReadString ();
			objType = fileAnimsIn.ReadByte ();
			float freePropX = fileAnimsIn.ReadSingle ();
			float freePropY = fileAnimsIn.ReadSingle ();
			float freePropZ = fileAnimsIn.ReadSingle ();
			FreeProp.position = new Vector3 (freePropX, freePropY, freePropZ);
			// Only the free object's Y rotation is stored.
			FreeProp.eulerAngles = new Vector3 (0, fileAnimsIn.ReadSingle (), 0);

			int charactersSavedCount = fileAnimsIn.ReadByte ();
			// The free build reads only the first character and leaves the rest of the file
			// unread.
			if (!Constansts.PaidVersion) {
				charactersSavedCount = 1;
			}
			for (int j = 0; j < charactersSavedCount; j++) {
				AddCharachter (j);
				byte persType = fileAnimsIn.ReadByte ();
				CurrAnimController.PersType = persType;
				TrsRestore.RestoreTrs (persType, CurrAnimController.GetBones());
				MeshControllers [j].MeshesStruct.TextureFileIndex = fileAnimsIn.ReadByte ();
				MeshControllers [j].MeshesStruct.UserTexture = fileAnimsIn.ReadBoolean ();
				// A user texture index refers to the user skins list, which is refreshed before
				// the texture is picked from it; otherwise the index points into the in-app skins.
				if (MeshControllers [j].MeshesStruct.UserTexture) {
					UserSkinsCtrlr.RefreshBtnsForItems (ItemsType.userSkins);
					UserSkinsCtrlr.SetSkinTextureByInd (MeshControllers [j].MeshesStruct.TextureFileIndex, true);
				} else {

					InAppSkinsCtrlr.SetSkinTextureByInd (MeshControllers [j].MeshesStruct.TextureFileIndex);
				}
				TrsRestore.SetGeos (CurrAnimController.PersType, MeshControllers [ActiveAnimController].MeshesStruct, false);
				// Version gates: above 3 adds the limbs shape, above 2 the prop scales, above 1
				// the prop UV offsets, and above 0 the hat data. Older files get defaults for
				// limbs and hat.
				if (version > 3) {
					MeshControllers [j].LimbsShape = MyUtils.UnPackByte (fileAnimsIn.ReadByte (), Constansts.LimbsShapeStep);
				} else {
					print ("set default limbs shape");
					MeshControllers [j].LimbsShape = Constansts.DefaultLimbsShape;
				}
				SetLimbsShape (j);
				propTypes [j] = fileAnimsIn.ReadByte ();
				UserSkinsCtrlr.RefreshBtnsForItems (ItemsType.userProps);
				
				// The left-hand prop byte exists only in the versioned layout. In the headerless
				// layout the left prop stays as AddCharachter reset it, which is 0.
				if (newScene) {
					lHandPropTypes [j] = fileAnimsIn.ReadByte ();
					SetupLProp (j);
					
				}

				SetupRProp (j);
				if (version > 2) {
					// The scales apply to the meshes just loaded by SetupRProp and SetupLProp, so
					// these calls must come after them.
					MeshControllers [j].RtPropScale = MyUtils.UnPackByte (fileAnimsIn.ReadByte (), Constansts.PropScaleStep);
					PropChunk.ScaleMesh (AnimsControllers [j].HandPropBoneR.GetComponent<MeshFilter> ().mesh, MeshControllers [j].RtPropScale);
					MeshControllers [j].LfPropScale = MyUtils.UnPackByte (fileAnimsIn.ReadByte (), Constansts.PropScaleStep);
					PropChunk.ScaleMesh (AnimsControllers [j].HandPropBoneL.GetComponent<MeshFilter> ().mesh, MeshControllers [j].LfPropScale);
				}
				if (version > 1) {
					// The unpacked value is negated before it becomes the V texture offset.
					SetPropUV (j, true, -MyUtils.UnPackByte (fileAnimsIn.ReadByte (), Constansts.V_offsetStep));
					SetPropUV (j, false, -MyUtils.UnPackByte (fileAnimsIn.ReadByte (), Constansts.V_offsetStep));
				}
				if (version > 0) {
					HatTypes [j] = fileAnimsIn.ReadByte ();
					// SetupHat writes HatTypes of the active character, which is j here.
					SetupHat (HatTypes [j]);
					float hatScale = fileAnimsIn.ReadSingle ();
					float hatPosY = fileAnimsIn.ReadSingle ();
					AnimsControllers [j].Hat.localScale = new Vector3 (hatScale, hatScale, hatScale);
					AnimsControllers [j].Hat.localPosition = new Vector3 (0, hatPosY, 0);
				} else {
					HatTypes [j] = 0;
					SetupHat (HatTypes [j]);
				}
				int animsSavedCount = fileAnimsIn.ReadByte ();
				
				for (int i = 0; i < animsSavedCount; i++) {
					// Animation references beyond MaxAnimsInList are consumed in the else branch
					// without being used, so the reader stays aligned with the next record.
					if (i < Constansts.MaxAnimsInList) {
						bool alreadyInMemory = false;
						int foundAnimInd = 0;

						string animFileFromScene;
						AnimStruct anim = new AnimStruct ();
						AnimClass animData = new AnimClass ();

						animData.IsSaved = true;
				
						animData.AnimName = fileAnimsIn.ReadString ();
						anim.CyclesCount = fileAnimsIn.ReadByte ();
						anim.InbetwCount = fileAnimsIn.ReadByte ();
						anim.OnPath = fileAnimsIn.ReadBoolean ();
						if (anim.OnPath) {
							anim.PathID = fileAnimsIn.ReadByte ();
						}
						animFileFromScene =  Application.persistentDataPath + Constansts.Slash + Constansts.AnimsDir + Constansts.Slash + animData.AnimName;
						animFileMissing = false;
						// When neither file exists, the reference is renamed to LostAnimName and
						// gets blank first frames, so all missing animations end up sharing one
						// entry.
						if (!File.Exists (animFileFromScene+Constansts.AnimFileExtns01)) {
							if(!File.Exists (animFileFromScene+Constansts.AnimFileExtns02)){
							animData.AnimName = Constansts.LostAnimName;
							animFileMissing = true;
						print (animFileFromScene + Constansts.AnimFileExtns01 + " or "+ animFileFromScene + Constansts.AnimFileExtns02 +" does NOT exist");
						}
						}
						// Animations are shared by name: a name already in Anims.AnimsList reuses
						// that index instead of loading the file again, so two characters using
						// the same file point at one entry.
						for (int k = 0; k < Anims.AnimsList.Count; k++) {
							if (Anims.AnimsList [k].AnimName == animData.AnimName) {
								alreadyInMemory = true;
								foundAnimInd = k;
								break;
							}
						}
						if (alreadyInMemory) {
							anim.AnimId = foundAnimInd;
						} else {
							Anims.AnimsList.Add (animData);
							if (animFileMissing) {
								Anims.AnimsList [Anims.AnimsList.Count - 1].AddFirstFrames ();
							} else {
								Anims.AnimsList [Anims.AnimsList.Count - 1].ReadAnimFromFile ();
							}
							anim.AnimId = Anims.AnimsList.Count - 1;
						}
				
				
						// Existing AnimStructs slots of a reused rig are overwritten, and slots
						// beyond its count are appended.
						if (i < AnimsControllers [j].AnimStructs.Count) {
							AnimsControllers [j].AnimStructs [i] = anim;
						} else {
							AnimsControllers [j].AnimStructs.Add (anim);
				
						}
						AnimBtnsCtrlr.AddAnimCtrlBtn (i);
						AnimBtnsCtrlr.SetAnimMovMode (i, anim.OnPath);
					} else {
						fileAnimsIn.ReadString ();
						fileAnimsIn.ReadByte ();
						fileAnimsIn.ReadByte ();
						bool OnPathBool = fileAnimsIn.ReadBoolean ();
						if (OnPathBool) {
							fileAnimsIn.ReadByte ();
						}
					}
				}

				AnimsPath pathTemp = new AnimsPath ();

				int pathNodesCount = fileAnimsIn.ReadByte ();
				for (int i = 0; i < pathNodesCount; i++) {
					float posX = fileAnimsIn.ReadSingle ();
					float posY = fileAnimsIn.ReadSingle ();
					float posZ = fileAnimsIn.ReadSingle ();
					pathTemp.PathNodePoses.Add (new Vector3 (posX, posY, posZ));
				}
				int rotsCount = fileAnimsIn.ReadByte ();
				for (int i = 0; i < rotsCount; i++) {
					pathTemp.RotsY.Add (fileAnimsIn.ReadSingle ());
				}
				// Replaces the path that AddCharachter created or kept with the nodes and
				// rotations from the file.
				AnimsPaths [j] = pathTemp;

				sceneReady = true;
				ghostsManagerScript.SetMtlsToGhosts ();
			}
			fileAnimsIn.Close ();
			// Chunk 0 already carries LandName as its file name through the LandName setter at the
			// top, so this loads the scene's land.
			Chunk.chunks [0].ReadOrCreateChunk (Chunk.chunks [0].ChunkFileName);
			
			SelectCharacter (0);
			BtnsCtrlr.SaveSceneBtn.SetActive (false);
			// The free object is set up last, from the type read in the header; SetupObject may
			// reset TypeOfObject to 0.
			SetupObject (objType);
		} else
		{
			DebugDisplay.DisplayText ("scene " + fileToRead + " does Not exist", Color.red, 4.0f);
		}
	}

	/// <summary>
	/// Names are the two-digit index plus "_bfnf"; for example, index 7 gives "07_bfnf".
	/// </summary>
	private static void CreateBonesForNextFrame ()
	{
		for (int i = 0; i < Constansts.ByteBoneNames.Length; i++) {
			GameObject go = new GameObject (i.ToString ("00") + "_bfnf");
			go.transform.parent = TempTrsParent.transform;
			BonesForNextFrameList.Add (go.transform);
		}
	}

	/// <summary>
	/// Registers a rig. Its AnimCtrlrID becomes its position in AnimsControllers, and
	/// SetupAnimsCtrlr then wires UI and IK scripts to that index.
	/// </summary>
	public static void AddAnimsController (AnimsController animCtrlr)
	{
		AnimsControllers.Add (animCtrlr);
		animCtrlr.AnimCtrlrID = AnimsControllers.Count - 1;
		SetupAnimsCtrlr (AnimsControllers.Count - 1);
	}

	/// <summary>
	/// Creates an inactive joints-display child named by the index and stamps the index as CharInd
	/// on the IK targets (inactive ones included), the IK solver and GrabBody. The number label
	/// shows the index plus one, so character 0 is labelled "1".
	/// </summary>
	public static void SetupAnimsCtrlr (int id)
	{
		GameObject JDPChild = NGUITools.AddChild (JointsDisplayPanel);
		JDPChild.name = id.ToString ();
		JDPChild.SetActive (false);
		AnimsControllers [id].JointsDisplayPanel = JDPChild;
		AnimsControllers [id].CharNumText.text = (id + 1).ToString ("0");
		AnimsControllers [id].CharNumText.name = (id + 1).ToString ("0");
		//set charInd on TargsForIK scripts
		TargForIK[] tTargsScripts = AnimsControllers [id].transform.GetComponentsInChildren<TargForIK> (true);
		foreach (TargForIK targ in tTargsScripts) {
			targ.CharInd = id;
		}
		AnimsControllers [id].transform.GetComponent<IKSolverTwo> ().CharInd = id;
		AnimsControllers [id].transform.GetComponentInChildren<GrabBody> ().CharInd = id;
	}

	/// <summary>
	/// Captures the active character's current pose twice: once as the rest pose for SetPoseToZero
	/// and once as the initial clipboard for pasting. Only the root bone's position is kept; the
	/// other bones store only local Euler angles. CopyPastePose and SetPoseToZero index both arrays
	/// with the bones of whichever character is active.
	/// </summary>
	private static void FillInitRotsAndPos ()
	{
		Transform[] bones = CurrAnimController.GetBones();
		InitEulerRots = new Vector3[bones.Length];
		InitPos = new Vector3 (bones [0].localPosition.x, bones [0].localPosition.y, bones [0].localPosition.z);
		for (int i = 0; i < bones.Length; i++) {
				InitEulerRots [i] = new Vector3 (bones [i].localEulerAngles.x, bones [i].localEulerAngles.y, bones [i].localEulerAngles.z);
		}
		EulerRotsCopied = new Vector3[bones.Length];
		for (int i = 0; i < bones.Length; i++) {
				EulerRotsCopied [i] = new Vector3 (bones [i].localEulerAngles.x, bones [i].localEulerAngles.y, bones [i].localEulerAngles.z);
		}
		PosCopied = new Vector3 (bones [0].localPosition.x, bones [0].localPosition.y, bones [0].localPosition.z);
	}

	/// <summary>
	/// Adds the next character slot at index ValidCharsCount with a blank animation. Passing added
	/// = true makes SelectCharacter refresh even though AddCharachter has already made this
	/// character active.
	/// </summary>
	public void AddCharByUser ()
	{
		print ("AddCharByUser()");
		AddCharachter (ValidCharsCount);
		AddNewAnimation ();
		CurrAnimController.SelectAnimation (0);
		SelectCharacter (ActiveAnimController, true);
	}

	/// <summary>
	/// Makes slot charInd the last character in use, reusing a pooled rig when one exists and
	/// instantiating a new one otherwise. A reused rig is reactivated with its controllers, and its
	/// prop and hat types are reset to 0. A new rig gets a fresh path, path controller, position
	/// controller, mesh controller and list entries. Either way it receives the default type, limbs
	/// shape and rest transforms, has its props and hat rebuilt, and becomes the active character.
	/// </summary>
	private static void AddCharachter (int charInd)
	{
		// Sets the count of characters in use to charInd + 1, so slots are expected to be added in
		// order from 0 upward.
		ValidCharsCount = charInd + 1;
		// In the paid build new rigs are shifted 0.6 units left. For example, index 1 lands at x =
		// 1.2 - 0.6 = 0.6 and index 0 at x = -0.6; in the free build index 0 sits at x = 0.
		float slideDist = Constansts.PaidVersion ? 0.6f : 0f;
		if (charInd < CharactersCount) {
			AnimsControllers [charInd].gameObject.SetActive (true);
			CharsGridScript.ShowOrHideCtrlBtns ();
			ActiveAnimController = charInd;
			AnimsControllers [charInd].PosCtrlr.gameObject.SetActive (true);
			AnimsControllers [charInd].PathCtrlr.gameObject.SetActive (true);
			propTypes [charInd] = 0;
			lHandPropTypes [charInd] = 0;
			HatTypes [charInd] = 0;
			CharsGridScript.MarkSelCharBtn (charInd);
		} else {
			GameObject charInst;
			charInst = Instantiate(PrefabS.CharacterPrefab);
			// The new rig counts as character CharactersCount - 1 only if it has been added to
			// AnimsControllers, as AddAnimsController does, by the time Instantiate returns.
			ActiveAnimController = CharactersCount - 1;
			charInst.transform.position = new Vector3 (1.2f * ActiveAnimController - slideDist, 3f, 0);
			charInst.name = "Character_" + ActiveAnimController.ToString ();
			AddPathStructForCharacter (charInd);
			GameObject pathCtrlr = Instantiate (PrefabS.PathCtrlrPrefab);
			pathCtrlr.name = Constansts.PathCtrlrName + ActiveAnimController.ToString ();
			charInst.GetComponent<AnimsController> ().PathCtrlr = pathCtrlr.GetComponent<PathController> ();
			GameObject posController = Instantiate (PrefabS.CharPosPrefab);
			posController.name = Constansts.PosCtrlrName + ActiveAnimController.ToString ();
			charInst.GetComponent<AnimsController> ().PosCtrlr = posController.GetComponent<CharPosCtrlr> ();
			// MeshControllers and the three type lists gain one entry each, so they stay
			// index-aligned with AnimsControllers.
			MeshControllers.Add (CurrAnimController.gameObject.GetComponent<MeshController> ());
			byte zeroByte = 0;
			propTypes.Add (zeroByte);
			lHandPropTypes.Add (zeroByte);
			HatTypes.Add (0);
			AnimBtnsCtrlr.CreateGrid (charInd);
			CharsGridScript.AddGharSelBtn (CurrAnimController.CharNumText);
			CharsGridScript.MarkSelCharBtn (ActiveAnimController);
			// The very first rig supplies the rest pose and the initial clipboard.
			if (CharactersCount == 1) {
				FillInitRotsAndPos ();
			}
		}
		AnimsControllers [charInd].PersType = Constansts.DefaultPersType;
		MeshControllers [charInd].LimbsShape = Constansts.DefaultLimbsShape;
		TrsRestore.RestoreTrs (Constansts.DefaultPersType, AnimsControllers [charInd].GetBones());
		SetupRProp (charInd);
		SetupLProp (charInd);
		SetupHat (HatTypes [charInd]);
		// SetGeos and SetLimbsShape use ActiveAnimController, which both branches above set to
		// this character.
		TrsRestore.SetGeos (CurrAnimController.PersType, MeshControllers [ActiveAnimController].MeshesStruct, false);
		SetLimbsShape (ActiveAnimController);
		AnimBtnsCtrlr.ShowCurrAnimGrid (ActiveAnimController);
		ShowOrHideCharDigits ();
	}

	/// <summary>
	/// Adds a path only when charInd is the newest pool slot, so AnimsPaths grows in step with
	/// AnimsControllers. It is called after instantiation, when CharactersCount already includes
	/// the new rig.
	/// </summary>
	private static void AddPathStructForCharacter (int charInd)
	{
		if (charInd >= CharactersCount - 1) {
			AnimsPaths.Add (new AnimsPath ());
		}
	}

	/// <summary>
	/// Unsaved animations are written first, so each animation name the scene file references has a
	/// file that ReadSceneFile can find.
	/// </summary>
	public void SaveSceneAndAnims ()
	{
			Anims.SaveUnsavedAnimations();
			SaveSceneToFile (SceneName);
	}

	/// <summary>
	/// Always writes the versioned layout (version 4) under SceneFileExtns02 and deletes any
	/// headerless file of the same name, which ReadSceneFile would otherwise read instead. Field
	/// order must match ReadSceneFile exactly. Counts are stored as single bytes, and scales, limbs
	/// shape and UV offsets are packed with their step constants. Only the ValidCharsCount
	/// characters in use are written.
	/// </summary>
	void SaveSceneToFile (string fileName)
	{
		string fileToWrite = ScenesPath + Constansts.Slash + fileName ;
		if (File.Exists (fileToWrite + Constansts.SceneFileExtns01)) {
			File.Delete (fileToWrite + Constansts.SceneFileExtns01);
		}
		fileToWrite = fileToWrite + Constansts.SceneFileExtns02;
		
		using BinaryWriter fileOut = new BinaryWriter (File.Open (fileToWrite, FileMode.Create));
		// A version byte, then a spare 0 byte: the header ReadSceneFile expects in this layout.
		fileOut.Write ((byte)4);
		fileOut.Write ((byte)0);
		fileOut.Write (LandName);
		fileOut.Write (TypeOfObject);
		fileOut.Write (FreeProp.position.x);
		fileOut.Write (FreeProp.position.y);
		fileOut.Write (FreeProp.position.z);
		fileOut.Write (FreeProp.eulerAngles.y);
		fileOut.Write ((byte)ValidCharsCount);

		for (int j = 0; j < ValidCharsCount; j++) {
			fileOut.Write (AnimsControllers [j].PersType);
			fileOut.Write ((byte)MeshControllers [j].MeshesStruct.TextureFileIndex);
			fileOut.Write (MeshControllers [j].MeshesStruct.UserTexture);
			fileOut.Write (MyUtils.PackFloat (MeshControllers [j].LimbsShape, Constansts.LimbsShapeStep));
			fileOut.Write (propTypes [j]);
			fileOut.Write (lHandPropTypes [j]);
			fileOut.Write (MyUtils.PackFloat (MeshControllers [j].RtPropScale, Constansts.PropScaleStep));
			fileOut.Write (MyUtils.PackFloat (MeshControllers [j].LfPropScale, Constansts.PropScaleStep));
			fileOut.Write (MyUtils.PackFloat (AnimsControllers [j].HandPropBoneR.GetComponent<Renderer> ().material.mainTextureOffset.y, Constansts.V_offsetStep));
			fileOut.Write (MyUtils.PackFloat (AnimsControllers [j].HandPropBoneL.GetComponent<Renderer> ().material.mainTextureOffset.y, Constansts.V_offsetStep));
			fileOut.Write (HatTypes [j]);
			fileOut.Write (AnimsControllers [j].Hat.localScale.x);
			fileOut.Write (AnimsControllers [j].Hat.localPosition.y);
			fileOut.Write ((byte)AnimsControllers [j].AnimStructs.Count);
			for (int i = 0; i < AnimsControllers [j].AnimStructs.Count; i++) {
				// Animations are stored by name; ReadSceneFile resolves the names back to
				// AnimsList indices.
				fileOut.Write (Anims.AnimsList [AnimsControllers [j].AnimStructs [i].AnimId].AnimName);
				fileOut.Write ((byte)AnimsControllers [j].AnimStructs [i].CyclesCount);
				fileOut.Write ((byte)AnimsControllers [j].AnimStructs [i].InbetwCount);
				fileOut.Write (AnimsControllers [j].AnimStructs [i].OnPath);
				if (AnimsControllers [j].AnimStructs [i].OnPath) {
					fileOut.Write ((byte)AnimsControllers [j].AnimStructs [i].PathID);
				}
			}
			fileOut.Write ((byte)AnimsPaths [j].PathNodePoses.Count);
			for (int i = 0; i < AnimsPaths [j].PathNodePoses.Count; i++) {
				fileOut.Write (AnimsPaths [j].PathNodePoses [i].x);
				fileOut.Write (AnimsPaths [j].PathNodePoses [i].y);
				fileOut.Write (AnimsPaths [j].PathNodePoses [i].z);
			}
			fileOut.Write ((byte)AnimsPaths [j].RotsY.Count);
			for (int i = 0; i < AnimsPaths [j].RotsY.Count; i++) {
				fileOut.Write (AnimsPaths [j].RotsY [i]);
			}
		}
		DebugDisplay.DisplayText ("scene " + SceneName + " saved");
		fileOut.Close ();
		//save scene name to PlayerPrefs
		PlayerPrefs.SetString ("UserScene", SceneName);
		BtnsCtrlr.SaveSceneBtn.SetActive (false);
		ScenesBrowserScript.AddSceneNameToList();
	}

	/// <summary>
	/// Extends the active character's path for a just-added animation. A Y rotation is always
	/// added, and the start node at the character's position is added only for the first animation.
	/// It must run after the AnimStruct is added, because it tests AnimStructs.Count == 1.
	/// </summary>
	static void AddPathPos ()
	{
		int charID = ActiveAnimController;
		AnimsPath pathTemp = AnimsPaths [charID];
		if (AnimsControllers [charID].AnimStructs.Count == 1) {
			pathTemp.PathNodePoses.Add (new Vector3 (AnimsControllers [charID].transform.position.x,
								AnimsControllers [charID].transform.position.y,
								AnimsControllers [charID].transform.position.z));
			pathTemp.RotsY.Add (AnimsControllers [charID].transform.eulerAngles.y);
		} else {
			pathTemp.RotsY.Add (AnimsControllers [charID].transform.eulerAngles.y);
		}
		AnimsPaths [charID] = pathTemp;

	}

	/// <summary>
	/// Adds a named animation to the active character. bInd, taken before the add, is the new
	/// animation's button index; for example, it is 2 when the character already had two
	/// animations.
	/// </summary>
	public static void AddAnimation (string animName)
	{
		int charID = ActiveAnimController;
		int bInd = AnimsControllers [charID].AnimStructs.Count;

		AnimsControllers [charID].AddAnimation (animName);
		AddPathPos ();
		AnimBtnsCtrlr.AddAnimCtrlBtn (bInd);
	}

	/// <summary>
	/// Attaches a blank animation to the active character. Its name is reservedAnimName plus the
	/// current animation-file count, or plus 0 when no files controller exists; for example, a
	/// count of 5 gives reservedAnimName + "5".
	/// </summary>
	public static void AddNewAnimation ()
	{
		int charID = ActiveAnimController;
		int bInd = AnimBtnsCtrlr.AnimGrids [charID].AnimBtnScripts.Count;
		int foundAnimInd = -1;
		AnimStruct anim = new AnimStruct ();
		AnimClass animData = new AnimClass ();
		if (AnimFilesCtrlr == null) {
			animData.AnimName = Constansts.reservedAnimName + 0;
		} else {
			animData.AnimName = Constansts.reservedAnimName + AnimFilesCtrlr.AnimFilesCount.ToString ();
		}
		// When that name is already loaded and AnimsList holds fewer than two entries, a new blank
		// entry is made under the count-plus-one name; otherwise the loaded entry is shared.
		foundAnimInd = Anims.CheckIfAnimInMemory (animData.AnimName);
		if (foundAnimInd < 0) {
			Anims.AnimsList.Add (animData);
			Anims.AnimsList [Anims.AnimsList.Count - 1].AddFirstFrames ();
			anim.AnimId = Anims.AnimsList.Count - 1;
		} else {
			if (Anims.AnimsList.Count < 2) {
				animData.AnimName = Constansts.reservedAnimName + (AnimFilesCtrlr.AnimFilesCount + 1).ToString ();
			Anims.AnimsList.Add (animData);
			Anims.AnimsList [Anims.AnimsList.Count - 1].AddFirstFrames ();
			anim.AnimId = Anims.AnimsList.Count - 1;
			}else{
			anim.AnimId = foundAnimInd;}
		}

		// A character that already has animations but no path nodes gets its last slot overwritten
		// and button 0 added, instead of receiving a new slot.
		if (AnimsControllers [charID].AnimStructs.Count > 0 && AnimsPaths [charID].PathNodePoses.Count == 0) {
			print ("AddNewAnimation(), Add button only");
			AnimsControllers [charID].AnimStructs [AnimsControllers [charID].AnimStructs.Count - 1] = anim;
			AnimBtnsCtrlr.AddAnimCtrlBtn (0);
		} else
		{
			AnimsControllers [charID].AnimStructs.Add (anim);
			AnimBtnsCtrlr.AddAnimCtrlBtn (bInd);
		}
		AddPathPos ();
		// Blank animations start in place, not on a path.
		AnimBtnsCtrlr.SetAnimMovMode (bInd, false);
	}

	/// <summary>
	/// Applies propTypes[charInd] to the right-hand prop. A value of 0 hides it. Values above 99
	/// build a user prop from its texture when that user prop still exists. Other values load the
	/// catalog mesh and materials of PropsInfos[value - 1] from Resources; for example, value 4
	/// loads PropsInfos[3] and value 101 builds user prop 0.
	/// </summary>
	private static void SetupRProp (int charInd)
	{
		if (propTypes [charInd] == 0) {
			AnimsControllers [charInd].HandPropBoneR.GetComponent<MeshRenderer> ().enabled = false;
		} else {
			if (propTypes [charInd] > 99) {
				int userPropInd = propTypes [charInd] - 101;
				if (UserSkinsCtrlr.GetPropsCount () > userPropInd) {
					AnimsControllers [charInd].HandPropBoneR.GetComponent<MeshRenderer> ().enabled = true;
					MeshFilter meshFilter = AnimsControllers [charInd].HandPropBoneR.GetComponent<MeshFilter> ();
					AnimsControllers [charInd].HandPropBoneR.GetComponent<Renderer> ().sharedMaterials = new Material[1] { UserSkinsCtrlr.UserPropMtl };
					PropChunk.ReadAndCreatePrChunk (meshFilter, UserSkinsCtrlr.GetPropTexture (userPropInd));
				} else {
					DebugDisplay.DisplayText ("userProp deleted", Color.red, 2);
				}
				// The return skips the asset unload and the UV button refresh that the other cases
				// reach.
				return;
			} else {
				AnimsControllers [charInd].HandPropBoneR.GetComponent<MeshRenderer> ().enabled = true;
				AnimsControllers [charInd].HandPropBoneR.GetComponent<MeshFilter> ().mesh = (Mesh)Resources.Load (Constansts.PropsResFolder + Constansts.Slash + PropsStoreScript.PropsInfos [propTypes [charInd] - 1].PropMeshResource, typeof(Mesh));
				AnimsControllers [charInd].HandPropBoneR.GetComponent<MeshFilter> ().mesh.name = "m" + nextNameNumber.ToString();
				nextNameNumber ++;
				Material[] tempMtls = new Material[PropsStoreScript.PropsInfos [propTypes [charInd] - 1].MtlsResources.Length];
				for (int i = 0; i < tempMtls.Length; i++) {

					tempMtls [i] = (Material)Resources.Load (Constansts.MtlsResFolder + Constansts.Slash + PropsStoreScript.PropsInfos [propTypes [charInd] - 1].MtlsResources [i], typeof(Material));
				}
				AnimsControllers [charInd].HandPropBoneR.GetComponent<Renderer> ().sharedMaterials = tempMtls;
			}
		}
		// Frees assets no longer referenced now that the previous prop mesh and materials have
		// been replaced.
		Resources.UnloadUnusedAssets();
		MenuCtrlrScript.ShowPropUVBtns ();
	}

	/// <summary>
	/// Left-hand twin of SetupRProp, driven by lHandPropTypes with the same value encoding.
	/// </summary>
	private static void SetupLProp (int charInd)
	{
		if (lHandPropTypes [charInd] == 0) {
			AnimsControllers [charInd].HandPropBoneL.GetComponent<MeshRenderer> ().enabled = false;
		} else {
			if (lHandPropTypes [charInd] > 99) {
				int userPropInd = lHandPropTypes [charInd] - 101;
				if (UserSkinsCtrlr.GetPropsCount () > userPropInd) {
					AnimsControllers [charInd].HandPropBoneL.GetComponent<MeshRenderer> ().enabled = true;
					MeshFilter meshFilter = AnimsControllers [charInd].HandPropBoneL.GetComponent<MeshFilter> ();
					AnimsControllers [charInd].HandPropBoneL.GetComponent<Renderer> ().sharedMaterials = new Material[1] { UserSkinsCtrlr.UserPropMtl };
					PropChunk.ReadAndCreatePrChunk (meshFilter, UserSkinsCtrlr.GetPropTexture (userPropInd));
				} else {
					DebugDisplay.DisplayText ("userProp deleted", Color.red, 2);
				}
				return;
			} else {
				AnimsControllers [charInd].HandPropBoneL.GetComponent<MeshRenderer> ().enabled = true;
				AnimsControllers [charInd].HandPropBoneL.GetComponent<MeshFilter> ().mesh = (Mesh)Resources.Load (Constansts.PropsResFolder + Constansts.Slash + PropsStoreScript.PropsInfos [lHandPropTypes [charInd] - 1].PropMeshResource, typeof(Mesh));
				AnimsControllers [charInd].HandPropBoneL.GetComponent<MeshFilter> ().mesh.name = "m" + nextNameNumber.ToString();
				nextNameNumber ++;
				Material[] tempMtls = new Material[PropsStoreScript.PropsInfos [lHandPropTypes [charInd] - 1].MtlsResources.Length];
				for (int i = 0; i < tempMtls.Length; i++) {

					tempMtls [i] = (Material)Resources.Load (Constansts.MtlsResFolder + Constansts.Slash + PropsStoreScript.PropsInfos [lHandPropTypes [charInd] - 1].MtlsResources [i], typeof(Material));
				}
				AnimsControllers [charInd].HandPropBoneL.GetComponent<Renderer> ().sharedMaterials = tempMtls;
			}
		}
		Resources.UnloadUnusedAssets();
		MenuCtrlrScript.ShowPropUVBtns ();
	}

	/// <summary>
	/// Steps the V texture offset of the chosen hand's prop by increm, keeping it inside (-0.5,
	/// 0.05) by wrapping: going below -0.5 jumps to 0, and going above 0.05 jumps to -0.5. For
	/// example, -0.48 with increm -0.05 gives -0.53, so the offset becomes 0. A result exactly on a
	/// bound leaves the offset as it was.
	/// </summary>
	public static void TweakPropUV (float increm)
	{
		if (SetRtHandProp) {
			float newV = AnimsControllers [ActiveAnimController].HandPropBoneR.GetComponent<Renderer> ().material.mainTextureOffset.y + increm;
			if (newV > -0.5f && newV < 0.05f) {
				AnimsControllers [ActiveAnimController].HandPropBoneR.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0, newV);
			} else {
				if (newV < -0.5f) {
					AnimsControllers [ActiveAnimController].HandPropBoneR.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0, 0);
				} else if (newV > 0.05f) {
					AnimsControllers [ActiveAnimController].HandPropBoneR.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0, -0.5f);
				}
			}
		} else {
			float newV = AnimsControllers [ActiveAnimController].HandPropBoneL.GetComponent<Renderer> ().material.mainTextureOffset.y + increm;
			if (newV > -0.5f && newV < 0.05f) {
				AnimsControllers [ActiveAnimController].HandPropBoneL.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0, newV);
			} else {
				if (newV < -0.5f) {
					AnimsControllers [ActiveAnimController].HandPropBoneL.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0, 0);
				} else if (newV > 0.05f) {
					AnimsControllers [ActiveAnimController].HandPropBoneL.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0, -0.5f);
				}
			}
		}
		
		print ("V offset = " + AnimsControllers [ActiveAnimController].HandPropBoneR.GetComponent<Renderer> ().material.mainTextureOffset.y.ToString ());
	}

	/// <summary>
	/// Sets the V offset directly on the given character's prop, without the range handling of
	/// TweakPropUV; ReadSceneFile uses it to restore saved offsets.
	/// </summary>
	public static void SetPropUV (int persInd, bool rtHandProp, float vFloat)
	{
		if (rtHandProp) {
			AnimsControllers [persInd].HandPropBoneR.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0, vFloat);
		} else {
			AnimsControllers [persInd].HandPropBoneL.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0, vFloat);
		}
	}

	/// <summary>
	/// Copies the active character's hand props onto both ghosts once SceneReady. Ghost bone 13
	/// takes the right prop mesh and bone 14 the left, sharing the mesh rather than loading it
	/// again. A hand without a prop hides that ghost bone.
	/// </summary>
	public static void SetupGhostsProps ()
	{
		if (SceneReady) {
			int charInd = ActiveAnimController;
			if (propTypes [charInd] == 0) {
				ghostsManagerScript.bonesOfGhost [0] [13].gameObject.SetActive (false);
				ghostsManagerScript.bonesOfGhost [1] [13].gameObject.SetActive (false);
			} else {
				ghostsManagerScript.bonesOfGhost [0] [13].gameObject.SetActive (true);
				ghostsManagerScript.bonesOfGhost [0] [13].GetComponent<MeshFilter> ().sharedMesh = CurrAnimController.HandPropBoneR.GetComponent<MeshFilter> ().sharedMesh;
				ghostsManagerScript.bonesOfGhost [1] [13].gameObject.SetActive (true);
				ghostsManagerScript.bonesOfGhost [1] [13].GetComponent<MeshFilter> ().sharedMesh = CurrAnimController.HandPropBoneR.GetComponent<MeshFilter> ().sharedMesh;
			}
			if (lHandPropTypes [charInd] == 0) {
				ghostsManagerScript.bonesOfGhost [0] [14].gameObject.SetActive (false);
				ghostsManagerScript.bonesOfGhost [1] [14].gameObject.SetActive (false);
			} else {
				ghostsManagerScript.bonesOfGhost [0] [14].gameObject.SetActive (true);
				ghostsManagerScript.bonesOfGhost [0] [14].GetComponent<MeshFilter> ().sharedMesh = CurrAnimController.HandPropBoneL.GetComponent<MeshFilter> ().sharedMesh;
				ghostsManagerScript.bonesOfGhost [1] [14].gameObject.SetActive (true);
				ghostsManagerScript.bonesOfGhost [1] [14].GetComponent<MeshFilter> ().sharedMesh = CurrAnimController.HandPropBoneL.GetComponent<MeshFilter> ().sharedMesh;
			}
		}
	}

	/// <summary>
	/// Records hatInd for the active character and shows mesh HatsInfos[hatInd] from the Caps
	/// resource folder with its first material; 0 and values of 10 or more hide the hat. To set up
	/// another character's hat, make that character active first.
	/// </summary>
	public static void SetupHat (int hatInd)
	{
		HatTypes [ActiveAnimController] = (byte)hatInd;
		if (hatInd > 0 && hatInd < 10) {
			AnimsControllers [ActiveAnimController].Hat.gameObject.SetActive (true);
			AnimsControllers [ActiveAnimController].Hat.GetComponent<MeshFilter> ().sharedMesh = (Mesh)Resources.Load ("Caps/" + HatsStoreScript.HatsInfos [hatInd].PropMeshResource, typeof(Mesh));
			AnimsControllers [ActiveAnimController].Hat.GetComponent<MeshRenderer> ().sharedMaterial = (Material)Resources.Load (Constansts.MtlsResFolder + Constansts.Slash + HatsStoreScript.HatsInfos [hatInd].MtlsResources [0], typeof(Material));
		} else {
			AnimsControllers [ActiveAnimController].Hat.gameObject.SetActive (false);
		}
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Shows the free object for catalog entry propTypeParam, or hides it and records type 0 when
	/// the entry's mesh resource is none or "willBe". The mesh and all listed materials go on the
	/// object's first child. The FlyBall type takes its texture from the stored panorama image and
	/// an aspect-based scale; every other type resets that child's scale to 1.
	/// </summary>
	public static void SetupObject (byte propTypeParam)
	{
		if (ObjectsStoreScript.ObjsInfos [propTypeParam].PropMeshResource == Constansts.none
				|| ObjectsStoreScript.ObjsInfos [propTypeParam].PropMeshResource == "willBe") {
			FreeProp.gameObject.SetActive (false);
			TypeOfObject = 0;
		} else {
			FreeProp.gameObject.SetActive (true);
			TypeOfObject = propTypeParam;
			FreeProp.GetChild (0).gameObject.GetComponent<MeshFilter> ().sharedMesh = (Mesh)Resources.Load (Constansts.ObjsResFolder + Constansts.Slash + ObjectsStoreScript.ObjsInfos [propTypeParam].PropMeshResource, typeof(Mesh));
			Material[] tempMtls = new Material[ObjectsStoreScript.ObjsInfos [propTypeParam].MtlsResources.Length];
			for (int i = 0; i < tempMtls.Length; i++) {

				tempMtls [i] = (Material)Resources.Load (Constansts.MtlsResFolder + Constansts.Slash + ObjectsStoreScript.ObjsInfos [propTypeParam].MtlsResources [i], typeof(Material));
			}
			FreeProp.GetChild (0).gameObject.GetComponent<MeshRenderer> ().sharedMaterials = tempMtls;
			if (TypeOfObject == SpecKods.FlyBall) {
				ReadPanoramaInfo ();
			} else {
				FreeProp.GetChild (0).localScale = new Vector3 (1, 1, 1);
			}
		}
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Converts a selector index to the stored prop encoding: 0 stays none and any other p becomes
	/// p + 1, which SetupRProp and SetupLProp turn back into PropsInfos[p]. The chosen hand's scale
	/// is reset to 1 along with the newly loaded mesh.
	/// </summary>
	public static void SetupProps (byte propTypeParam)
	{
		if (SetRtHandProp) {
			if (propTypeParam == 0) {
				propTypes [ActiveAnimController] = propTypeParam;
			} else {
				propTypes [ActiveAnimController] = (byte)(propTypeParam + 1);
			}

			SetupRProp (ActiveAnimController);
			MeshControllers [ActiveAnimController].RtPropScale = 1;
			MenuCtrlrScript.ShowPropScaleBtns ();

		} else {
			if (propTypeParam == 0) {
				lHandPropTypes [ActiveAnimController] = propTypeParam;
			} else {
				lHandPropTypes [ActiveAnimController] = (byte)(propTypeParam + 1);
			}
			SetupLProp (ActiveAnimController);
			MeshControllers [ActiveAnimController].LfPropScale = 1;
			MenuCtrlrScript.ShowPropScaleBtns ();
		}
	}
	
	/// <summary>
	/// Directory of the scene files, set in Awake under persistentDataPath.
	/// </summary>
	public static string ScenesPath;
	public static string SceneName;
	private static string landName;

	/// <summary>
	/// Setting it also renames chunk 0's file and refreshes the land name display, provided chunk 0
	/// exists.
	/// </summary>
	public static string LandName {
		get { 
			return landName;
		}
		set {
			landName = value;
			if (Chunk.chunks [0] != null) {
				Chunk.chunks [0].ChunkFileName = landName;
				LandFilesScript.DisplLandName ();
			}
		}
	}

	/// <summary>
	/// Pool size, including inactive rigs; ValidCharsCount counts only those in use.
	/// </summary>
	public static int CharactersCount {
		get {
			return AnimsControllers.Count;
		}
	}

	/// <summary>
	/// Null only when no rig has been created; otherwise the controller at ActiveAnimController.
	/// </summary>
	public static AnimsController CurrAnimController {
		get {
			if (AnimsControllers.Count > 0) {
				return AnimsControllers [ActiveAnimController];
			} else {
				return null;
			}
		}
	}

	/// <summary>
	/// Number of characters in use, counted from index 0; pooled rigs at or above this index are
	/// inactive.
	/// </summary>
	public static int ValidCharsCount;

	public static Texture TextureForSkinMesh;
	public static bool CurrCharIsSkinnedMesh {
		get {
			
			return true;
		}
	}

	/// <summary>
	/// Only character types 1, 15 and 16 have the limb blend shape that SetLimbsShape drives.
	/// </summary>
	public static bool IsCharWithShapes (int charInd)
	{
		return AnimsControllers [charInd].PersType == 1 || AnimsControllers [charInd].PersType == 15 || AnimsControllers [charInd].PersType == 16;
	}

	/// <summary>
	/// Swaps the active character's geometry first, then restores that type's bone transforms.
	/// </summary>
	public static void SetPersType (byte persTypeParam)
	{
		CurrAnimController.PersType = persTypeParam;
		TrsRestore.SetGeos (persTypeParam, MeshControllers [ActiveAnimController].MeshesStruct, false);
		TrsRestore.RestoreTrs (persTypeParam, CurrAnimController.GetBones());
	}

	public static void SetSkin (Texture textureParam)
	{
		SetSkin (textureParam, MeshControllers [ActiveAnimController].MeshesStruct.GeoGOs);

	}

	/// <summary>
	/// A null texture changes nothing. Otherwise the texture is remembered in TextureForSkinMesh
	/// and set on every geometry's SkinnedMeshRenderer, provided the first geometry slot is filled.
	/// Accessing .material gives each renderer its own material instance.
	/// </summary>
	public static void SetSkin (Texture textureParam, GameObject[] geosGOs)
	{
		if (textureParam != null) {
			TextureForSkinMesh = textureParam;

			if (geosGOs [0] != null) {
				for (int i = 0; i < geosGOs.Length; i++) {
					geosGOs [i].GetComponent<SkinnedMeshRenderer> ().material.mainTexture = TextureForSkinMesh;
				}
			}
		}
	}

	public static PickImageFor GetImageFor;
	public static PickImageBtn GetChMapBtn;

	/// <summary>
	/// Toggles whether the animation moves along a path. Turning it on inserts two nodes after the
	/// start node, at 1 and 2 units ahead in Z. Turning it off removes those two nodes, the higher
	/// index first so the lower one does not shift.
	/// </summary>
	public static bool ChangeAnimMovMode (int animId)
	{
		int charId = ActiveAnimController;
		// The start index is computed before the toggle, because the toggle changes only the start
		// indices of later animations, each of which moves by two.
		int startPosInd = GetSplineStartPosInd (charId, animId);
		AnimStruct anim = AnimsControllers [charId].AnimStructs [animId];
		anim.OnPath = !anim.OnPath;
		AnimsControllers [charId].AnimStructs [animId] = anim;

		AnimsPath pathTemp = AnimsPaths [charId];

		// positions is the same list object as the stored path, so Insert and RemoveAt change the
		// path itself; the write-back below stores the updated path into AnimsPaths again.
		List<Vector3> positions = AnimsPaths [charId].PathNodePoses;
		if (anim.OnPath) {

			positions.Insert (startPosInd + 1, new Vector3 (AnimsControllers [charId].transform.position.x,
				AnimsControllers [charId].transform.position.y,
				AnimsControllers [charId].transform.position.z + 1));
			positions.Insert (startPosInd + 2, new Vector3 (AnimsControllers [charId].transform.position.x,
				AnimsControllers [charId].transform.position.y,
				AnimsControllers [charId].transform.position.z + 2));
		} else {
			positions.RemoveAt (startPosInd + 2);
			positions.RemoveAt (startPosInd + 1);
		}
		pathTemp.PathNodePoses = positions;
		AnimsPaths [charId] = pathTemp;

		// Reselecting the animation applies the new mode.
		AnimsControllers [charId].SelectAnimation (animId);
		return anim.OnPath;
	}

	/// <summary>
	/// Returns the animation's mode and enables exactly one of the character's two controllers: the
	/// path controller when on a path, the position controller otherwise. It then asks listeners to
	/// show paths.
	/// </summary>
	public static bool GetAnimMovMode (int animCtrlrInd, int animId)
	{

		bool onPath = AnimsControllers [animCtrlrInd].AnimStructs [animId].OnPath;
		if (onPath) {
			AnimsControllers [animCtrlrInd].PathCtrlr.IsActive = true;
			AnimsControllers [animCtrlrInd].PosCtrlr.IsActive = false;
		} else {
			AnimsControllers [animCtrlrInd].PosCtrlr.IsActive = true;
			AnimsControllers [animCtrlrInd].PathCtrlr.IsActive = false;
		}
		GameEventManager.TriggerShowPaths (1);
		return onPath;
	}

	/// <summary>
	/// Places both the position controller and the character at the start node of the current
	/// animation, with the Y rotation stored for that animation; the X and Z angles come from the
	/// position controller.
	/// </summary>
	public static void SetPosCtrlrPosRot (int animCtrlrInd)
	{
		int startPosInd = GetSplineStartPosInd (animCtrlrInd, AnimsControllers [animCtrlrInd].currentAnim);
		AnimsControllers [animCtrlrInd].PosCtrlr.transform.position = new Vector3 (AnimsPaths [animCtrlrInd].PathNodePoses [startPosInd].x, 
															AnimsPaths [animCtrlrInd].PathNodePoses [startPosInd].y, 
															AnimsPaths [animCtrlrInd].PathNodePoses [startPosInd].z);
		AnimsControllers [animCtrlrInd].PosCtrlr.transform.eulerAngles = new Vector3 (AnimsControllers [animCtrlrInd].PosCtrlr.transform.eulerAngles.x,
															AnimsPaths [animCtrlrInd].RotsY [AnimsControllers [animCtrlrInd].currentAnim],
															AnimsControllers [animCtrlrInd].PosCtrlr.transform.eulerAngles.z);
		
		AnimsControllers [animCtrlrInd].transform.position = new Vector3 (AnimsPaths [animCtrlrInd].PathNodePoses [startPosInd].x, 
															AnimsPaths [animCtrlrInd].PathNodePoses [startPosInd].y, 
															AnimsPaths [animCtrlrInd].PathNodePoses [startPosInd].z);
		AnimsControllers [animCtrlrInd].transform.eulerAngles = new Vector3 (AnimsControllers [animCtrlrInd].PosCtrlr.transform.eulerAngles.x,
		                                                                     AnimsPaths [animCtrlrInd].RotsY [AnimsControllers [animCtrlrInd].currentAnim],
																			 AnimsControllers [animCtrlrInd].PosCtrlr.transform.eulerAngles.z);
		
	}

	/// <summary>
	/// Writes pos into the current animation's start node. When the previous animation is on a
	/// path, this node is also its end node, so the change affects both animations.
	/// </summary>
	public static void FillPosNode (int animCtrlrInd, Vector3 pos)
	{
		int startPosInd = GetSplineStartPosInd (animCtrlrInd, AnimsControllers [animCtrlrInd].currentAnim);
		AnimsPath ap = AnimsPaths [animCtrlrInd];
		List<Vector3> nodes = ap.PathNodePoses;
		nodes [startPosInd] = pos;
		ap.PathNodePoses = nodes;
		AnimsPaths [animCtrlrInd] = ap;

	}

	/// <summary>
	/// Stores rotY for the current animation; RotsY has one entry per animation.
	/// </summary>
	public static void FillPathRorY (int animCtrlrInd, float rotY)
	{
		AnimsPath ap = AnimsPaths [animCtrlrInd];
		List<float> rots = ap.RotsY;
		rots [AnimsControllers [animCtrlrInd].currentAnim] = rotY;
		ap.RotsY = rots;
		AnimsPaths [animCtrlrInd] = ap;
	}

	/// <summary>
	/// nodeId counts from the current animation's start node: 0 is the start, and 1 and 2 are the
	/// nodes inserted when the animation was put on a path.
	/// </summary>
	public static void FillPathNode (int animCtrlrInd, int nodeId, Vector3 pos)
	{
		int startPosInd = GetSplineStartPosInd (animCtrlrInd, AnimsControllers [animCtrlrInd].currentAnim);
		AnimsPath ap = AnimsPaths [animCtrlrInd];
		List<Vector3> nodes = ap.PathNodePoses;
		nodes [startPosInd + nodeId] = pos;
		ap.PathNodePoses = nodes;
		AnimsPaths [animCtrlrInd] = ap;
	}

	/// <summary>
	/// Passes the three nodes starting at startPosInd to the path controller, so the animation
	/// there must be on a path for indices startPosInd + 1 and + 2 to exist.
	/// </summary>
	public static void SetNodesPoses (int animCtrlrInd, int startPosInd)
	{
		Vector3[] poses = new Vector3[3];
		for (int i = 0; i < poses.Length; i++) {
			poses [i] = AnimsPaths [animCtrlrInd].PathNodePoses [startPosInd + i];
		}
		AnimsControllers [animCtrlrInd].PathCtrlr.SetNodesPos (poses);
	}

	/// <summary>
	/// Each on-path animation before animInd contributes two nodes, so the start index is twice
	/// their count. For example, with animations [path, in place, path], animation 2 starts at node
	/// 2, which is also the end node of animation 0. With a single animation the result is always
	/// 0.
	/// </summary>
	public static int GetSplineStartPosInd (int animCtrlrInd, int animInd)
	{
		int startPosInd = 0;
		if (AnimsControllers [animCtrlrInd].AnimStructs.Count > 1) {
			for (int i = 0; i < animInd; i++) {
				if (AnimsControllers [animCtrlrInd].AnimStructs [i].OnPath) {
					startPosInd += 2;
				}
			}
		}
		return startPosInd;
	}

	/// <summary>
	/// Adds increm to the current animation's cycle count and keeps the result only when it stays
	/// within 1 to MaxCyclesCount. For example, from 1 with increm -1 the result 0 is rejected and
	/// nothing changes.
	/// </summary>
	public static void SetCycleCount (int increm)
	{
		int charInd = ActiveAnimController;
		int actInd = AnimsControllers [charInd].currentAnim;
		AnimStruct act = AnimsControllers [charInd].AnimStructs [actInd];
		int cyclCount = act.CyclesCount;
		cyclCount += increm;
		if (cyclCount > 0 && cyclCount <= Constansts.MaxCyclesCount) {

			act.CyclesCount = cyclCount;
			AnimsControllers [charInd].AnimStructs [actInd] = act;
			AnimBtnsCtrlr.SetCycCountText (cyclCount.ToString ());
		}
	}

	/// <summary>
	/// Applies the same range rule to the in-between count, 1 to MaxInbetwCount; an accepted change
	/// updates both labels and shows the save button.
	/// </summary>
	public static void SetInbetwCount (int increm)
	{
		int actInd = CurrAnimController.currentAnim;
		AnimStruct act = CurrAnimController.AnimStructs [actInd];
		int inbetwCount = act.InbetwCount;
		inbetwCount += increm;
		if (inbetwCount > 0 && inbetwCount <= Constansts.MaxInbetwCount) {
			act.InbetwCount = inbetwCount;
			CurrAnimController.AnimStructs [actInd] = act;
			AnimBtnsCtrlr.SetInbetwCountText (inbetwCount.ToString ());
			AnimBtnsCtrlr.CurrAnimInbetwLbl.text = inbetwCount.ToString();


			BtnsCtrlr.SaveSceneBtn.SetActive (true);
		}
	}


	/// <summary>
	/// RemoveLastPath runs before RemoveLastAnimStruct, because it reads the last AnimStruct's
	/// index and OnPath flag to find which path entries to drop.
	/// </summary>
	public static void RemoveLastAnim ()
	{
		AnimBtnsCtrlr.RemoveLastAnimBtn ();
		RemoveLastPath ();
		CurrAnimController.RemoveLastAnimStruct ();
		BtnsCtrlr.SaveSceneBtn.SetActive (true);
	}

	/// <summary>
	/// CheckIfAnimUsed returns true while any character still references the name, so removal
	/// only happens when nothing does. Higher AnimIds are shifted down by one so that they stay
	/// valid after the list shrinks.
	/// </summary>
	public static void RemoveAnimation (int animInd)
	{
		string animName = Anims.AnimsList [animInd].AnimName;
		if (!CheckIfAnimUsed (animName)) {
			foreach (AnimsController animCtrl in AnimsControllers) {
				foreach (AnimStruct animStr in animCtrl.AnimStructs) {
					
					if (animInd < animStr.AnimId) {// if the animInd less than animId substract 1
						animStr.AnimId = animStr.AnimId - 1;
						print ("Anim index correction!!!");
					}
				}
			}
			// Removal goes by name, after the AnimIds above it have already been shifted down.
			Anims.RemoveAnim (Anims.AnimsList [animInd].AnimName);
		}
	}


	public static void RemoveLastPath ()
	{
		// The rotation and the path nodes removed belong to the last animation.
		AnimsPaths [ActiveAnimController].RotsY.RemoveAt (CurrAnimController.AnimStructs.Count - 1);
		// For an on-path last animation, the two nodes after its start are removed. Removing twice
		// at start + 1 works because the list closes up; for example, a start of 2 drops nodes 3
		// and 4.
		int startPosInd = GetSplineStartPosInd (ActiveAnimController, CurrAnimController.AnimStructs.Count - 1);
		if (CurrAnimController.AnimStructs [CurrAnimController.AnimStructs.Count - 1].OnPath) {
			startPosInd++;
			for (int i = 0; i < 2; i++) {
				AnimsPaths [ActiveAnimController].PathNodePoses.RemoveAt (startPosInd);
			}
		}
	}

	public static void SelectCharacter (int charInd, bool added = false)
	{
		// Reselecting the same character only refreshes the frame count, unless it was just added.
		bool changed = charInd != ActiveAnimController || added;
		if (changed) {
			ActiveAnimController = charInd;
			CharsGridScript.MarkSelCharBtn (charInd);
			AnimBtnsCtrlr.ShowCurrAnimGrid (charInd);
			AnimBtnsCtrlr.ShowAnimsInfos ();

			// Ghost updates follow the UI, in this order: geometry for the character's type,
			// placement at its transform, materials, hand props, then the ghost pose for the
			// current frame.
			DisplayCurrAnimation ();
			SetGhostsByCharInd ();
			SetGhostsRotPos ();

			ghostsManagerScript.SetMtlsToGhosts ();
			SetupGhostsProps ();
			CurrAnimController.SetGhostsToIntFrame ();
		}
		GameEventManager.TriggerFramesCountChanged (CurrAnimController.CurrAnimFramesCount);
		// A character newly selected shows its own frame, once the strip holds that frame's label.
		if (changed)
			GameEventManager.TriggerFrameChanged (CurrAnimController.CurrFrameNum + 1);
	}

	/// <summary>
	/// Rebuilds both ghosts' geometry and bone transforms only once SceneReady, and only when the
	/// active character's type differs from the type the first ghost already has.
	/// </summary>
	public static void SetGhostsByCharInd ()
	{
		if (SceneReady &&
				CurrAnimController.PersType != GhostsManager.MeshControllers [0].PersType) {
			TrsRestore.SetGeosForGhost (CurrAnimController.PersType, 0);
			TrsRestore.SetGeosForGhost (CurrAnimController.PersType, 1);
			TrsRestore.RestoreTrs (CurrAnimController.PersType, ghostsManagerScript.bonesOfGhost [0]);
			TrsRestore.RestoreTrs (CurrAnimController.PersType, ghostsManagerScript.bonesOfGhost [1]);
		}
	}

	/// <summary>
	/// Both ghosts are placed at the active character's current transform.
	/// </summary>
	public static void SetGhostsRotPos ()
	{
		GhostsManager.GhostPos [0].rotation = CurrAnimController.transform.rotation;
		GhostsManager.GhostPos [0].position = CurrAnimController.transform.position;
		GhostsManager.GhostPos [1].rotation = CurrAnimController.transform.rotation;
		GhostsManager.GhostPos [1].position = CurrAnimController.transform.position;
	}

	/// <summary>
	/// Highlights the current animation's button and shows its in-between count and its name,
	/// looked up through its AnimId in the shared list.
	/// </summary>
	public static void DisplayCurrAnimation ()
	{
		int charInd = ActiveAnimController;
		int actInd = AnimsControllers [charInd].currentAnim;
		AnimBtnsCtrlr.SetActiveAnimBtn (actInd);
		AnimBtnsCtrlr.CurrAnimNameLbl.text = Anims.AnimsList [AnimsControllers [charInd].AnimStructs [actInd].AnimId].AnimName;
		AnimBtnsCtrlr.CurrAnimInbetwLbl.text = AnimsControllers [charInd].AnimStructs [actInd].InbetwCount.ToString ();
	}

	public void DelCharByUser ()
	{
		DelCharachter ();

	}

	/// <summary>
	/// Removes only the last character in use; if it is selected, the previous one is selected
	/// first. Its animations are cleared, and its rig and controllers are deactivated but kept in
	/// the pool for AddCharachter to reuse. When only one character remains, it is kept and only
	/// its animations are reset.
	/// </summary>
	public static void DelCharachter ()
	{
		
		if (ValidCharsCount > 1) {
			print ("DelCharachter() ind " + ValidCharsCount.ToString ());
			if (ActiveAnimController == ValidCharsCount - 1) {
				SelectCharacter (ValidCharsCount - 2);
			}
			CharsGridScript.MarkSelCharBtn (ActiveAnimController);
			AnimBtnsCtrlr.ShowCurrAnimGrid (ActiveAnimController);
			ClearCharacterAnims (ValidCharsCount - 1);
			AnimsControllers [ValidCharsCount - 1].PosCtrlr.gameObject.SetActive (false);
			AnimsControllers [ValidCharsCount - 1].PathCtrlr.gameObject.SetActive (false);
			AnimsControllers [ValidCharsCount - 1].gameObject.SetActive (false);

			
			ValidCharsCount--;
		} else {
			ClearCharacterAnims (0);
		}
		CharsGridScript.ShowOrHideCtrlBtns ();
		BtnsCtrlr.SaveSceneBtn.SetActive (true);
		ShowOrHideCharDigits ();
		TwistCtrlr.DisableBtn();
		TrsBtnScript.DisableBtn();
	}

	/// <summary>
	/// Reduces the character to one animation slot, reset to defaults, and releases the animation
	/// it referenced. Slot 0 is pointed at AnimId 0 before RemoveAnimation, so this character's own
	/// reference does not count in CheckIfAnimUsed, unless that animation is itself at index 0.
	/// </summary>
	public static void ClearCharacterAnims (int charInd)
	{
		AnimBtnsCtrlr.RemoveAnimsBtns (charInd);
		int removeId = AnimsControllers [charInd].AnimStructs [0].AnimId;
		// n is read once, so the loop removes Count - 1 structs from the end and leaves slot 0.
		for (int i = 1, n = AnimsControllers [charInd].AnimStructs.Count; i < n; i++) {
			AnimsControllers [charInd].RemoveLastAnimStruct ();
		}
		AnimsControllers [charInd].AnimStructs [0].AnimId = 0;
		RemoveAnimation (removeId);
		AnimsControllers [charInd].AnimStructs [0].OnPath = false;
		AnimsControllers [charInd].AnimStructs [0].CyclesCount = 1;
		AnimsControllers [charInd].AnimStructs [0].InbetwCount = Constansts.DefaultEnbetwCount;
		AnimsPaths [ValidCharsCount - 1].ClearPath ();
	}


	/// <summary>
	/// Both overloads go over every pooled rig, inactive ones included.
	/// </summary>
	public static void TogglePersonColliders (bool activate, bool activateCenter)
	{
		for (int i = 0; i < CharactersCount; i++) {
			AnimsControllers [i].CollidersCtrlScript.TogglePersonColliders(activate,activateCenter);
		}
	}

	public static void TogglePersonColliders (bool activate)
	{
		for (int i = 0; i < CharactersCount; i++) {
			AnimsControllers [i].CollidersCtrlScript.TogglePersonColliders(activate);
		}
	}


	/// <summary>
	/// Forwards a target selection only to the active character, and only in animation edit mode;
	/// every other character, and every character in other modes, hides its handles.
	/// </summary>
	void TargetSelected (GameObject selectedTarg)
	{
		for (int i = 0; i < CharactersCount; i++) {
			if (i == ActiveAnimController && EditMode == EditModes.AnimationEdit) {
				AnimsControllers [i].TargsHiderScript.TargetSelected (selectedTarg);
			} else {
				AnimsControllers [i].TargsHiderScript.HideOnPlay ();
			}
		}
	}

	/// <summary>
	/// Shows or hides the handles of the active character and the free object together.
	/// </summary>
	public static void ShowHandles (bool show)
	{
		if (show) {
			CurrAnimController.TargsHiderScript.ShowAfterPlay ();
			FreeProp.GetComponent<SetFreeProp> ().ShowAfterPlay ();
		} else {
			CurrAnimController.TargsHiderScript.HideOnPlay ();
			FreeProp.GetComponent<SetFreeProp> ().HideOnPlay ();
		}
	}

	/// <summary>
	/// Number labels show only with more than one character in use, and only when not playing,
	/// taking a screenshot, recording video or editing terrain; every pooled rig is updated.
	/// </summary>
	public static void ShowOrHideCharDigits ()
	{
		foreach (AnimsController animCtrlr in AnimsControllers) {
			animCtrlr.CharNumText.GetComponent<Renderer> ().enabled = ValidCharsCount > 1 && !TimelineClass.Play && !ScreenshotMaking && !TimelineClass.RecordVideo && !(EditMode == EditModes.TerrainEdit);
		}
	}

	/// <summary>
	/// Scans every pooled character's animation references for one whose AnimsList entry has this
	/// name; an AnimId outside the list is logged and skipped rather than matched.
	/// </summary>
	public static bool CheckIfAnimUsed (string animName)
	{
		foreach (AnimsController animCtrl in AnimsControllers) {
			foreach (AnimStruct animStr in animCtrl.AnimStructs) {
				if(animStr.AnimId < Anims.AnimsList.Count){
				if (Anims.AnimsList [animStr.AnimId].AnimName == animName) {
					return true;
				}
				}else{
					Debug.LogWarning("anim.AnimId >= Anims.AnimsList.Count ( " +  animStr.AnimId.ToString ()+ " >= " + Anims.AnimsList.Count.ToString () + " )");
				}
			}
		}
		return false;
	}

	// copy pose
	void CopyPastePose (int isPaste)
	{
		// An isPaste of 1 pastes the clipboard onto the active character's bones and hides the
		// paste button; any other value copies the current local Euler angles and root position
		// into the clipboard. Both paths index EulerRotsCopied with this character's bone indices.
		Transform[] bones = CurrAnimController.GetBones();
		if (isPaste == 1) {
			for (int i = 0; i < bones.Length; i++) {

					bones [i].localEulerAngles = new Vector3 (EulerRotsCopied [i].x, EulerRotsCopied [i].y, EulerRotsCopied [i].z);

			}
			bones [0].localPosition = new Vector3 (PosCopied.x, PosCopied.y, PosCopied.z);
			PasteBtn.SetActive (false);
			// Pasting raises the transformation-ended event for the active character, passing bone
			// 1.
			GameEventManager.TriggerTransformationEnded (ActiveAnimController, bones [1].gameObject);
			MenuCtrlrScript.DeActivatePosesBtns (false);
		} else { // copy
			for (int i = 0; i < bones.Length; i++) {

				EulerRotsCopied [i].x = bones [i].localEulerAngles.x;
				EulerRotsCopied [i].y = bones [i].localEulerAngles.y;
				EulerRotsCopied [i].z = bones [i].localEulerAngles.z;
			}
			PosCopied = bones [0].localPosition;
			PasteBtn.SetActive (true);
		}
	}

	/// <summary>
	/// Restores the rest pose captured by FillInitRotsAndPos on the active character; the int
	/// argument is not read.
	/// </summary>
	void SetPoseToZero (int integer)
	{
		Transform[] bones = CurrAnimController.GetBones();
		
		for (int i = 0; i < bones.Length; i++) {
			bones [i].localEulerAngles = new Vector3 (InitEulerRots [i].x, InitEulerRots [i].y, InitEulerRots [i].z);
		}
		
		bones [0].localPosition = new Vector3 (InitPos.x, InitPos.y, InitPos.z);
		GameEventManager.TriggerTransformationEnded (ActiveAnimController, bones [0].gameObject);
		MenuCtrlrScript.DeActivatePosesBtns (false);
	}

	/// <summary>
	/// Mirrors the active character's pose by reflecting it so that X becomes -X. Bones 0 to 4 are
	/// mirrored in place by negating the Y and Z quaternion components. The pairs (5,6), (7,8),
	/// (9,10) and (11,12) swap their mirrored rotations, so bone 5 gets the mirrored rotation of
	/// bone 6 and bone 6 that of bone 5. The root's X position is negated as well.
	/// </summary>
	public void MirrorBones (int integer)
	{
		// The odd bones' rotations are saved first, because the second loop overwrites them before
		// the third loop needs them.
		Quaternion[] quats = new Quaternion[4];
		Transform[] bones = CurrAnimController.GetBones();
		int cnt = 0;
		for (int i = 5; i < 12; i+=2) {
			quats [cnt] = new Quaternion (bones [i].localRotation.x, bones [i].localRotation.y, bones [i].localRotation.z, bones [i].localRotation.w);
			cnt ++;
		}
		
		for (int i = 0; i < 5; i++) {
				bones [i].localRotation = new Quaternion (bones [i].localRotation.x, bones [i].localRotation.y * -1, bones [i].localRotation.z * -1, bones [i].localRotation.w);
		}
		
		for (int i = 5; i < 12; i+=2) {
			bones [i].localRotation = new Quaternion (bones [i + 1].localRotation.x, bones [i + 1].localRotation.y * -1, bones [i + 1].localRotation.z * -1, bones [i + 1].localRotation.w);
		}
		
		cnt = 0;
		for (int i = 6; i < 13; i+=2) {
			bones [i].localRotation = new Quaternion (quats [cnt].x, quats [cnt].y * -1, quats [cnt].z * -1, quats [cnt].w);
			cnt ++;
		}
		bones [0].localPosition = new Vector3 (-bones [0].localPosition.x, bones [0].localPosition.y, bones [0].localPosition.z);
		
		GameEventManager.TriggerTransformationEnded (ActiveAnimController, bones [1].gameObject);
		MenuCtrlrScript.DeActivatePosesBtns (false);
	}

	/// <summary>
	/// Reads the remembered panorama image path from the first line of the info file and loads it;
	/// without the file it only shows a prompt.
	/// </summary>
	public static void ReadPanoramaInfo ()
	{
		if (File.Exists (Application.persistentDataPath + Constansts.Slash + Constansts.PanoramInfoFile)) {
			StreamReader fileIn = File.OpenText (Application.persistentDataPath + Constansts.Slash + Constansts.PanoramInfoFile);
			string panoramaPath = fileIn.ReadLine ();
			fileIn.Close ();
			SetPanoramaImage (panoramaPath);
		} else {
			DebugDisplay.DisplayText ("Select image to", Color.green, 3);
		}
	}

	/// <summary>
	/// Loads the image at imagePath into the texture already on the free object's first child,
	/// waiting in a loop until the request finishes. On success that child is scaled to the image's
	/// aspect, so a 2048 by 1024 image gives a Y scale of 0.5, and the path is written to the info
	/// file.
	/// </summary>
	public static void SetPanoramaImage (string imagePath)
	{
		WWW www = new WWW ("file://" + imagePath);
		while (!www.isDone) {
		}
		www.LoadImageIntoTexture ((Texture2D)FreeProp.GetChild (0).gameObject.GetComponent<MeshRenderer> ().material.mainTexture);
		if (!string.IsNullOrEmpty (www.error)) {
			DebugDisplay.DisplayText (www.error, Color.red, 3);
		} else {
			Texture texture = FreeProp.GetChild (0).gameObject.GetComponent<MeshRenderer> ().material.mainTexture;
			float scaleY = (float)texture.height / (float)texture.width;
			FreeProp.GetChild (0).localScale = new Vector3 (1, scaleY, 1);
			StreamWriter fileOut = File.CreateText (Application.persistentDataPath + Constansts.Slash + Constansts.PanoramInfoFile);
			fileOut.WriteLine (imagePath);
			fileOut.Close ();
		}
	}

	public static void CopyMapToAppFolder (Texture2D textureParam)
	{
		
	}

	/// <summary>
	/// Returns the extension of the stored chunk-map image, checking png, then jpeg, then jpg, or
	/// Constansts.none when no such file exists.
	/// </summary>
	public static string ChechChunkMap ()
	{

		if (File.Exists (Application.persistentDataPath + Constansts.Slash + Constansts.ChunkMap + Constansts.png)) {
			return Constansts.png;
		} 
		if (File.Exists (Application.persistentDataPath + Constansts.Slash + Constansts.ChunkMap + Constansts.jpeg)) {
			return Constansts.jpeg;
		} 
		if (File.Exists (Application.persistentDataPath + Constansts.Slash + Constansts.ChunkMap + Constansts.jpg)) {
			return Constansts.jpg;
		}
		return Constansts.none;	
	}

	/// <summary>
	/// Copies a PNG or JPG chosen by the user into persistentDataPath as the chunk map, keeping its
	/// extension, and then applies it.
	/// </summary>
	public static void CopyMapToAppFolder (string sourceFile)
	{
		
		string destPath = Application.persistentDataPath;
		string extension = Path.GetExtension (sourceFile);

		if (extension == Constansts.png || extension == Constansts.jpg || extension == Constansts.jpeg) {
			string resultFile = Constansts.ChunkMap + extension;
			// An existing map is deleted first, whatever its extension, because ChechChunkMap would
			// find it before the new one and File.Copy without overwrite throws when the target exists.
			DelChunkMapFile ();
			if (File.Exists (destPath + Constansts.Slash + resultFile)) {
				File.Delete (destPath + Constansts.Slash + resultFile);
			}
			File.Copy (sourceFile, destPath + Constansts.Slash + resultFile);

			DebugDisplay.DisplayText (resultFile + " copied");
			SetChunkMap ();
		} else {
			DebugDisplay.DisplayText ("Fyle must be PNG or JPG", Color.red);
		}
	}

	/// <summary>
	/// True while a user chunk-map image is applied instead of the built-in one.
	/// </summary>
	public static bool userChunkMap;

	/// <summary>
	/// The 2 by 2 texture is a placeholder that LoadImage resizes to the file's dimensions, and
	/// point filtering keeps texels sharp. The same texture goes to the land renderer, the
	/// texture-selection button and the brick picker widget.
	/// </summary>
	public static void SetChunkMap ()
	{
		string chunkMapExtension = ChechChunkMap ();
		if (chunkMapExtension != Constansts.none) {
			userChunkMap = true;
			byte[] fileData = File.ReadAllBytes (Application.persistentDataPath + Constansts.Slash + Constansts.ChunkMap + chunkMapExtension);
			Texture2D texture2D = new Texture2D (2, 2);
			texture2D.LoadImage (fileData);
			texture2D.filterMode = FilterMode.Point;
			Chunk.meshRenderer.material.mainTexture = texture2D;
			TexturesSelectBtn.Render.material.mainTexture = texture2D;
			GetBrickFromWidget.uiTextureComp.mainTexture = texture2D;
			GetChMapBtn.SetSpriteDel ();
		}
	}

	public static void DelChunkMap ()
	{
		DelChunkMapFile ();
	}

	/// <summary>
	/// Deletes the stored map found by ChechChunkMap and switches back to the built-in map; with no
	/// stored map nothing changes.
	/// </summary>
	static void DelChunkMapFile ()
	{
		print ("delete chunk map");
		string chunkMapExtension = ChechChunkMap ();
		if (chunkMapExtension != Constansts.none) {
			string chunkMapFile = Application.persistentDataPath + Constansts.Slash + Constansts.ChunkMap + chunkMapExtension;
			if (File.Exists (chunkMapFile)) {
				File.Delete (chunkMapFile);
			}
			ResetChunkMap ();
		}
	}

	/// <summary>
	/// Loads the built-in texture named Constansts.ChunkMap from Resources and applies it
	/// everywhere SetChunkMap applies a user map.
	/// </summary>
	public static void ResetChunkMap ()
	{
		userChunkMap = false;
		Texture2D texture2D = (Texture2D)Resources.Load (Constansts.ChunkMap, typeof(Texture2D));
		Chunk.meshRenderer.material.mainTexture = texture2D;
		TexturesSelectBtn.Render.material.mainTexture = texture2D;
		GetBrickFromWidget.uiTextureComp.mainTexture = texture2D;
		GetChMapBtn.SetSpriteOpen ();
	}

	/// <summary>
	/// Routes one scale step by the open menu panel. Panels 2 and 6 scale a hand prop, panel 7 the
	/// hat, and panel 1 the limbs shape with the step multiplied by LimbsShapeStep * 10; other
	/// panels ignore it. A hat step applies only when the result stays strictly between HatMinScale
	/// and HatMaxScale.
	/// </summary>
	public static void SetPropOrHatScale (float scaleIncrem)
	{

		if (MenuCtrlrScript.CurrPanel == 2 || MenuCtrlrScript.CurrPanel == 6) {
			SetPropScale (scaleIncrem);
		} else if (MenuCtrlrScript.CurrPanel == 7) { // hat
			float newHatScale = AnimsControllers [ActiveAnimController].Hat.localScale.x + scaleIncrem;
			if (newHatScale > Constansts.HatMinScale && newHatScale < Constansts.HatMaxScale) {
				AnimsControllers [ActiveAnimController].Hat.localScale = new Vector3 (newHatScale, newHatScale, newHatScale);
			}
		} else if (MenuCtrlrScript.CurrPanel == 1) {
			TweakLimbsShape (scaleIncrem * Constansts.LimbsShapeStep * 10);
		
		}
	}

	/// <summary>
	/// The stored scale changes by scaleIncrem and is kept only when it stays strictly between
	/// PropMinScale and PropMaxScale. The mesh itself is rescaled in place by the factor 1 +
	/// scaleIncrem.
	/// </summary>
	public static void SetPropScale (float scaleIncrem)
	{
		if (SetRtHandProp) {

			float newScale = MeshControllers [ActiveAnimController].RtPropScale + scaleIncrem;
			if (newScale > Constansts.PropMinScale && newScale < Constansts.PropMaxScale) {
				MeshControllers [ActiveAnimController].RtPropScale = newScale;
				PropChunk.ScaleMesh (AnimsControllers [ActiveAnimController].HandPropBoneR.GetComponent<MeshFilter> ().sharedMesh, 1 + scaleIncrem);
			}
			print (MeshControllers [ActiveAnimController].RtPropScale.ToString ());
		} else {
			float newScale = MeshControllers [ActiveAnimController].LfPropScale + scaleIncrem;
			if (newScale > Constansts.PropMinScale && newScale < Constansts.PropMaxScale) {
				MeshControllers [ActiveAnimController].LfPropScale = newScale;
				PropChunk.ScaleMesh (AnimsControllers [ActiveAnimController].HandPropBoneL.GetComponent<MeshFilter> ().sharedMesh, 1 + scaleIncrem);
			}
		}
	}

	/// <summary>
	/// Accepts the new shape only within 0 to 100 inclusive, the weight range passed to the blend
	/// shapes.
	/// </summary>
	public static void TweakLimbsShape (float scaleIncrem)
	{
		int charInd = ActiveAnimController;
		float newShape = MeshControllers [charInd].LimbsShape + scaleIncrem;
		if (newShape >= 0 && newShape <= 100) {
			MeshControllers [charInd].LimbsShape = newShape;
			SetLimbsShape (charInd);
		}
	}

	/// <summary>
	/// For types with shapes, sets blend shape 0 of geometries 2 to 5 to the stored limbs shape;
	/// other types are left unchanged.
	/// </summary>
	public static void SetLimbsShape (int charInd)
	{
		if (IsCharWithShapes (charInd)) {
			
			MeshControllers [charInd].MeshesStruct.GeoGOs [2].GetComponent<SkinnedMeshRenderer> ().SetBlendShapeWeight (0, MeshControllers [charInd].LimbsShape);
			MeshControllers [charInd].MeshesStruct.GeoGOs [3].GetComponent<SkinnedMeshRenderer> ().SetBlendShapeWeight (0, MeshControllers [charInd].LimbsShape);
			
			
			MeshControllers [charInd].MeshesStruct.GeoGOs [4].GetComponent<SkinnedMeshRenderer> ().SetBlendShapeWeight (0, MeshControllers [charInd].LimbsShape);
			MeshControllers [charInd].MeshesStruct.GeoGOs [5].GetComponent<SkinnedMeshRenderer> ().SetBlendShapeWeight (0, MeshControllers [charInd].LimbsShape);
		
		}
	}
}

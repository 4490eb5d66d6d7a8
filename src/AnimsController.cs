/*
 * Plays and edits one character's queue of animation entries (AnimStructs), each pointing by
 * AnimId into the shared Anims.AnimsList and carrying its own cycle and in-between counts.
 * FixedUpdate calls Play while TimelineClass.Play is set, and each step advances an in-between
 * counter, then the frame, cycle and animation counters, and then poses the bones. Awake
 * subscribes to GameEventManager events for frame stepping, jumping, inserting, deleting,
 * transform start and end, and undo. Most of these act only when AnimCtrlrID equals
 * SM.ActiveAnimController. Edits are written back into the shared frame lists and mark the
 * animation unsaved, so every entry using the same AnimId sees them.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimsController : MonoBehaviour {

	public Transform Root;
	public TextMesh CharNumText;
	public PathController PathCtrlr;
	public CharPosCtrlr PosCtrlr;
	public CollidersSwithcher CollidersCtrlScript;
	public TargsHider TargsHiderScript;
	public ShadowsCtrlr ShadowsCtrlrScript;

	public GameObject JointsDisplayPanel;
	public GameObject JointDisplPrefab;

	public List<AnimStruct> AnimStructs = new List<AnimStruct>();
	public int AnimCtrlrID;
	public byte PersType;

	/// <summary>
	/// Filled in Awake in the order of Constansts.ByteBoneNames, and the bone properties above rely
	/// on that order. Index 0 is the only bone whose localPosition is stored, in PosFramesList.
	/// </summary>
	private Transform[] bones;
	public Transform Hat;

	Collider[] personColliders;

	/// <summary>
	/// Counts played steps over the whole queue, as frames times cycles times in-betweens plus one,
	/// the steps CalculateInbetween takes a frame; for example 4 frames, 2 cycles and 5 in-betweens
	/// give 48.
	/// </summary>
	public int TotalFrames {
		get {
			int amount = 0;
			for(int i = 0; i < AnimStructs.Count; i++) {
				// A zero CyclesCount makes that animation add nothing to the total.
				amount += Anims.AnimsList[AnimStructs[i].AnimId].RotsFramesList.Count * AnimStructs[i].CyclesCount * (AnimStructs[i].InbetwCount + 1);
			}
			return amount;
		}
	}

	/// <summary>
	/// Requires at least one entry in AnimStructs, because it reads the entry at currentAnim.
	/// </summary>
	public int CurrAnimFramesCount {
		get {
			return Anims.AnimsList[AnimStructs[currentAnim].AnimId].RotsFramesList.Count;
		}
	}

	public Transform HandPropBoneR {
		get {
			return bones[13];
		}
	}
	public Transform HandPropBoneL {
		get {
			return bones[14];
		}
	}
	public Transform EarBoneR {
		get {
			return bones[15];
		}
	}
	public Transform EarBoneL {
		get {
			return bones[16];
		}
	}
	public Transform TailBone1 {
		get {
			return bones[17];
		}
	}
	public Transform TailBone2 {
		get {
			return bones[18];
		}
	}
	public Transform SpineBone {
		get {
			return bones[0];
		}
	}
	public Transform ChestBone {
		get {
			return bones[2];
		}
	}

	public int CurrFrameNum {
		get {
			return currFrameInd;
		}
	}

	int currFrameInd;
	int nextFrameInd = 1;
	/// <summary>
	/// Indices used for the previous and next onion-skin ghosts, filled by
	/// CalculateGhostsFrameInds.
	/// </summary>
	int prevGhostFrameInd;
	int nextGhostFrameInd;
	int cyclesDone;
	int currAnim;
	/// <summary>
	/// Index of the entry that PlaySmooth blends from at currFrameInd. Navigation methods set it to
	/// currentAnim, so both ends of the blend then use the same animation.
	/// </summary>
	int prevAmin;
	/// <summary>
	/// Setting this resets the cycles played, and refreshes the display for the active
	/// controller. After playback it also restarts path movement or restores the position, and when
	/// stopped it snaps to frame 0.
	/// </summary>
	public int currentAnim {
		get{ 
			return currAnim;
		} set {
			currAnim = value;
			cyclesDone = 0;
			if(AnimCtrlrID == SM.ActiveAnimController) {
				SM.DisplayCurrAnimation();
				GameEventManager.TriggerFramesCountChanged(CurrAnimFramesCount);
			}
			if(wasPlay) {
				bool onPath = SM.GetAnimMovMode(AnimCtrlrID, currAnim);
				if(onPath == true) {
					SM.SetNodesPoses(AnimCtrlrID, SM.GetSplineStartPosInd(AnimCtrlrID, currAnim));
					SetSplineResolution();
					PathCtrlr.MoveObjOnSpline(smoothSplineResolution, this.transform, 1);
				} else 
					SM.SetPosCtrlrPosRot(AnimCtrlrID);
			}
			if(TimelineClass.Play == false && AnimStructs.Count != 0) {
				SetPoseToIntFrame(0);
			}				
		}
	}

	/// <summary>
	/// Point count passed to PathCtrlr.MoveObjOnSpline, with smoothCurrPoint as the step counter.
	/// Both are reset by SetSplineResolution.
	/// </summary>
	float smoothSplineResolution;
	int smoothCurrPoint;
	bool wasPlay;
	/// <summary>
	/// Counts in-between steps from 0 up to InbetwCount inclusive.
	/// </summary>
	float inbetwNum;
	float lerpFact;

	/// <summary>
	/// These are static, so all controllers share one undo snapshot. TransformationStarted fills it
	/// for the controller being transformed, and UnDo applies it to the active controller.
	/// </summary>
	public static Quaternion[] rotsForUndo;
	public static Vector3 trForUndo;


	/// <summary>
	/// Registers with SM before subscribing to events. A controller is then reachable through SM
	/// before its bones are looked up.
	/// </summary>
	void Awake() {
		SM.AddAnimsController(this);
		GameEventManager.ChangeFrame += ChangeFrame;
		GameEventManager.PlusFrame += PlusFrame;
		GameEventManager.DeleteFrame += DeleteFrame;
		GameEventManager.GoToFrame += GoToFrame;
		GameEventManager.TransformationStarted += TransformationStarted;
		GameEventManager.TransformationEnded += TransformationEnded;
		GameEventManager.UnDo += UnDo;
		bones = new Transform[Constansts.ByteBoneNames.Length];
		for(int i = 0; i < bones.Length; i++) {
			// Each bone is looked up by the path Root name, then Slash, then bone name, relative
			// to this transform.
			bones[i] = transform.Find(Root.name + Constansts.Slash + Constansts.ByteBoneNames[i]);
		}
		Hat = bones[4].FindChild("hat");
		SM.InitSelBoneStat = bones[0];

		// Each controller's Awake replaces this same static array. Its length is always the bone
		// count.
		rotsForUndo = new Quaternion[bones.Length]; 

		personColliders = transform.GetComponentsInChildren<Collider>();
		CollidersCtrlScript.CollidersList.Add(personColliders);
		CollidersCtrlScript.CenterCollider = CharNumText.transform.GetComponent<Collider>();
		// Creates one joint marker per collider under JointsDisplayPanel, named after the collider
		// and following its transform.
		foreach(Collider col in personColliders) {
			GameObject jointDispl = NGUITools.AddChild(JointsDisplayPanel, JointDisplPrefab);
			jointDispl.name = col.name;
			jointDispl.GetComponent<UIFollowTarget>().target = col.transform;
		}
		if(SM.TrsBtnScript != null && personColliders.Length > 0)
			SM.TrsBtnScript.target = personColliders[0].transform;
	}

	public void AddAnimation(string animName) {
		int ind = 0;
		AnimStruct animStruct = new AnimStruct();
		ind = Anims.CheckIfAnimInMemory(animName);
		// A negative index means the animation is not loaded yet. A new AnimClass is then appended
		// and filled from its file.
		if(ind >= 0) {
			animStruct.AnimId = ind;
		} else {
			AnimClass anim = new AnimClass();
			anim.AnimName = animName;
			Anims.AnimsList.Add(anim);
			ind = Anims.AnimsList.Count - 1;
			animStruct.AnimId = ind;
			Anims.ReadAnimFromFile(ind);
		}
		AnimStructs.Add(animStruct);
		// Assigning through the setter selects the new entry, resets the cycle count and refreshes
		// the display.
		currentAnim = AnimStructs.Count - 1;
	}

	//If anim in the scene was from the anims list
	public void ReplaceCurrentAnimation(string animName) {
		int ind = 0;
		ind = Anims.CheckIfAnimInMemory(animName);
		// Only the AnimId of the current entry changes, so its cycle and in-between settings and
		// the frame indices stay as they were.
		if(ind >= 0) {
			AnimStructs[currentAnim].AnimId = ind;
		} else {
			AnimClass anim = new AnimClass();
			anim.AnimName = animName;
			Anims.AnimsList.Add(anim);
			ind = Anims.AnimsList.Count - 1;
			AnimStructs[currentAnim].AnimId = ind;
			Anims.ReadAnimFromFile(ind);
		}
		SM.AnimBtnsCtrlr.RenameAnimCtrlBtn(animName);
	}

	/// <summary>
	/// Runs once per physics step. On the first step after playback stops, it snaps to the whole
	/// frame currFrameInd, so the pose is not left partway through a blend.
	/// </summary>
	void FixedUpdate() {
		if(TimelineClass.Play == true) {
			Play();
			wasPlay = true;
			ShadowsCtrlrScript.UpdatePos();
		} else if(wasPlay == true) {
			SetPoseToIntFrame(currFrameInd);
			ShadowsCtrlrScript.UpdatePos();
			wasPlay = false;
		}
	}

	/// <summary>
	/// Moves to the next frame. At the end of a cycle it counts it, and when the cycles set are done
	/// it goes to the next animation, wrapping to 0 unless single-animation mode is on.
	/// </summary>
	void CalculateAnimsQueue() {
		if(currFrameInd < CurrAnimFramesCount - 1) {
			prevAmin = currentAnim;
			currFrameInd++;
		} else {
			cyclesDone++;
			// For example, with CyclesCount 2 and 4 frames, frames 0 to 3 play twice before the
			// queue moves on. In single-animation mode currentAnim is not reassigned, so the same
			// animation restarts at frame 0.
			if(cyclesDone >= AnimStructs[currentAnim].CyclesCount) {
				if(currentAnim == AnimStructs.Count - 1) {
					prevAmin = currentAnim;
					if(TimelineClass.SingleAnimation == false) {
						currentAnim = 0;
					}
				} else {
					if(TimelineClass.SingleAnimation == false) {	
						prevAmin = currentAnim;
						currentAnim++;
					}
				}
			}
			// nextFrameInd is set properly right afterwards by CalculateNextFrameInd in
			// CalculateInbetween.
			currFrameInd = 0;
			nextFrameInd = 0;
		}
	}

	/// <summary>
	/// Sets the blend target to the frame after the current one, with wraparound.
	/// </summary>
	void CalculateNextFrameInd() {
		if(currFrameInd < CurrAnimFramesCount - 1) {
			nextFrameInd = currFrameInd + 1;
		} else {
			nextFrameInd = 0;
		}
	}

	/// <summary>
	/// Advances the queue only after inbetwNum wraps, so each frame lasts InbetwCount + 1 steps.
	/// For example, InbetwCount 3 holds each frame for 4 steps.
	/// </summary>
	void CalculateInbetween() {
		if(inbetwNum < AnimStructs[currentAnim].InbetwCount) {
			inbetwNum++;
		} else {
			inbetwNum = 0;
			CalculateAnimsQueue();
			CalculateNextFrameInd();
		}
	}

	void CalculateGhostsFrameInds() {		
		// For example, with 5 frames, frame 0 gives previous 4 and next 1, and frame 4 gives
		// previous 3 and next 0.
		if(currFrameInd > CurrAnimFramesCount - 2) {
			nextGhostFrameInd = 0;
		} else {
			nextGhostFrameInd = currFrameInd + 1;			
		}

		if(currFrameInd > 0) {
			prevGhostFrameInd = currFrameInd - 1;			
		} else {
			prevGhostFrameInd = CurrAnimFramesCount - 1;
		}
	}

	/// <summary>
	/// frameNum is 1-based, so frame 3 becomes index 2. The active controller always jumps. Others
	/// jump only if their current animation has that many frames, and otherwise keep their pose.
	/// </summary>
	void GoToFrame(int frameNum) {
		prevAmin = currentAnim;
		if(AnimCtrlrID == SM.ActiveAnimController) {
			currFrameInd = frameNum - 1;
			SetPoseToIntFrame(currFrameInd);
			GameEventManager.TriggerFrameChanged(frameNum);
		} else {
			if(frameNum <= CurrAnimFramesCount) {
				currFrameInd = frameNum - 1;
				SetPoseToIntFrame(currFrameInd);
			}
		}
		CalculateNextFrameInd();
	}

	//Set all bones of certain charachter to exact frame number
	public void SetPoseToIntFrame(int frameNum) {
		// Ghosts are updated only while stopped and only for the active controller.
		if(TimelineClass.Play == false && AnimCtrlrID == SM.ActiveAnimController) {
			SetGhostsToIntFrame();
		}
		SetPoseToIntFrame(frameNum, bones);
	}

	public void SetGhostsToIntFrame() {
		CalculateGhostsFrameInds();
		if(GhostsManager.GhostPrevActive == true)
			SetPoseToIntFrame(prevGhostFrameInd, SM.ghostsManagerScript.bonesOfGhost[0]);
		if(GhostsManager.GhostNextActive == true)
			SetPoseToIntFrame(nextGhostFrameInd, SM.ghostsManagerScript.bonesOfGhost[1]);		
	}

	/// <summary>
	/// Reads the frame from the current entry's animation. bonesToSet is matched to the stored
	/// rotations by index, in bone order.
	/// </summary>
	public void SetPoseToIntFrame(int frameNum, Transform[] bonesToSet) {
		for(int i = 0; i < bonesToSet.Length; i++) {
			bonesToSet[i].localRotation = new Quaternion(
				Anims.AnimsList[AnimStructs[currAnim].AnimId].RotsFramesList[frameNum][i].x, 
				Anims.AnimsList[AnimStructs[currAnim].AnimId].RotsFramesList[frameNum][i].y, 
				Anims.AnimsList[AnimStructs[currAnim].AnimId].RotsFramesList[frameNum][i].z, 
				Anims.AnimsList[AnimStructs[currAnim].AnimId].RotsFramesList[frameNum][i].w);
		}
		bonesToSet[0].localPosition = new Vector3(
			Anims.AnimsList[AnimStructs[currAnim].AnimId].PosFramesList[frameNum].x, 
			Anims.AnimsList[AnimStructs[currAnim].AnimId].PosFramesList[frameNum].y, 
			Anims.AnimsList[AnimStructs[currAnim].AnimId].PosFramesList[frameNum].z);

		// The frame number shown to the UI is 1-based. A ghost's pose leaves it as it is.
		if(AnimCtrlrID == SM.ActiveAnimController && bonesToSet == bones)
			GameEventManager.TriggerFrameChanged(frameNum + 1);
	}

	public Transform[] GetBones() {
		return bones;
	}

	public void Play() {
		// The counters advance before posing, so the pose always reflects the indices for this
		// step.
		CalculateInbetween();
		if(TimelineClass.SteppedMode == true)
			PlayStepped();
		else
			PlaySmooth();
	}

	public void PlaySmooth() {
		// For example, InbetwCount 4 with inbetwNum 2 gives a blend of 0.5; at inbetwNum 4 the
		// blend reaches 1 and lands on the target frame. With none, each step shows its frame.
		lerpFact = AnimStructs[currentAnim].InbetwCount == 0 ? 0f : (1f / AnimStructs[currentAnim].InbetwCount) * inbetwNum;
		for(int i = 0; i < bones.Length; i++) {		
			bones[i].localRotation = Quaternion.Lerp(Anims.AnimsList[AnimStructs[prevAmin].AnimId].RotsFramesList[currFrameInd][i], 
				Anims.AnimsList[AnimStructs[currentAnim].AnimId].RotsFramesList[nextFrameInd][i], lerpFact);
		}
		bones[0].localPosition = Vector3.Lerp(Anims.AnimsList[AnimStructs[prevAmin].AnimId].PosFramesList[currFrameInd], 
			Anims.AnimsList[AnimStructs[currentAnim].AnimId].PosFramesList[nextFrameInd], lerpFact);		
		// On a path, every step moves the character one spline point further.
		if(AnimStructs[currAnim].OnPath == true) {
			PathCtrlr.MoveObjOnSpline(smoothSplineResolution, transform, smoothCurrPoint);
			smoothCurrPoint++;
		}
	}

	void PlayStepped() {
		// Uses integer halving. For example, with InbetwCount 4, steps 0 and 1 show the current
		// frame and steps 2 to 4 show the next one. With InbetwCount 0, every step shows the next
		// frame.
		if(inbetwNum < AnimStructs[currentAnim].InbetwCount / 2) {
			SetPoseToIntFrame(currFrameInd);
		} else {
			SetPoseToIntFrame(nextFrameInd);
		}
	}

	/// <summary>
	/// Restarts at frame 0, blending toward frame 1 when the animation has more than one frame.
	/// Setting wasPlay makes the currentAnim setter restart path movement or restore the position.
	/// An out-of-range index only logs a warning.
	/// </summary>
	public void SelectAnimation(int animInd) {
		if(animInd < AnimStructs.Count) {
			currFrameInd = 0;
			if(Anims.AnimsList[AnimStructs[animInd].AnimId].PosFramesList.Count > 1)
				nextFrameInd = 1;
			else
				nextFrameInd = 0;
			prevAmin = AnimStructs.Count - 1;
			wasPlay = true;
			currentAnim = animInd;
		} else {
			Debug.LogWarning("!!! can Not go to animation ind " + animInd.ToString() + " couse AnimStructs.Count = " + AnimStructs.Count.ToString());
		}
	}

	public void SetSplineResolution() {
		// The count is frames × (cycles × in-betweens + 1). For example, 4 frames, 2 cycles and 3
		// in-betweens give 2·3·4 + 4 = 28 points.
		smoothSplineResolution = AnimStructs[currAnim].CyclesCount * AnimStructs[currAnim].InbetwCount * 
			Anims.AnimsList[AnimStructs[currAnim].AnimId].PosFramesList.Count + Anims.AnimsList[AnimStructs[currAnim].AnimId].PosFramesList.Count;
		smoothCurrPoint = 0;
	}

	void ChangeFrame(int increm) {
		prevAmin = currentAnim;
		int curfrme = currFrameInd + increm;
		// Wraps once at either end. For example, with 5 frames, index 0 stepped by −1 becomes 4,
		// and index 4 stepped by +1 becomes 0.
		if(curfrme < 0) {
			curfrme = Anims.AnimsList[AnimStructs[currAnim].AnimId].PosFramesList.Count - 1;
		} else if(curfrme >= Anims.AnimsList[AnimStructs[currAnim].AnimId].PosFramesList.Count) {
			 curfrme = 0;
		}
		currFrameInd = curfrme;
		CalculateNextFrameInd();
		SetPoseToIntFrame(curfrme);
	}
		
	public void RemoveLastAnimStruct() {
		int lastAnimInd = AnimStructs.Count - 1;
		int animId = AnimStructs[lastAnimInd].AnimId;
		//Deactivate last anim char if it is current
		if(currentAnim == lastAnimInd && AnimStructs.Count > 1)
			SelectAnimation(currentAnim - 1);
		AnimStructs.RemoveAt(lastAnimInd);
		SM.RemoveAnimation(animId);
	}

	void TransformationStarted(int charInd, GameObject sender) {
		// Snapshots the bone rotations and root position into the static undo buffers before this
		// character is transformed.
		if(charInd == AnimCtrlrID) {
			for(int i = 0; i < bones.Length; i++) {
				rotsForUndo[i] = new Quaternion(
					bones[i].localRotation.x, 
					bones[i].localRotation.y, 
					bones[i].localRotation.z, 
					bones[i].localRotation.w);
			}
			trForUndo = new Vector3(
				bones[0].localPosition.x, 
				bones[0].localPosition.y, 
				bones[0].localPosition.z);
		}
	}

	void TransformationEnded(int charInd, GameObject sender) {
		if(charInd == AnimCtrlrID) {
			StoreChangesOfAnimFrame();
			ShadowsCtrlrScript.UpdatePos();
		}
		// The save button is enabled for any character's transform, not only this controller's.
		SM.BtnsCtrlr.SaveSceneBtn.SetActive(true);
	}

	/// <summary>
	/// Overwrites the current frame in the shared AnimClass. Every entry or controller using the
	/// same AnimId changes with it.
	/// </summary>
	void StoreChangesOfAnimFrame() {
		for(int i = 0; i < bones.Length; i++) {
			Anims.AnimsList[AnimStructs[currentAnim].AnimId].RotsFramesList[currFrameInd][i] = new Quaternion(
				bones[i].localRotation.x, 
				bones[i].localRotation.y, 
				bones[i].localRotation.z, 
				bones[i].localRotation.w);
		}
		Anims.AnimsList[AnimStructs[currentAnim].AnimId].PosFramesList[currFrameInd] = new Vector3(
			bones[0].localPosition.x, 
			bones[0].localPosition.y, 
			bones[0].localPosition.z);
		Anims.AnimsList[AnimStructs[currentAnim].AnimId].IsSaved = false;
	}

	/// <summary>
	/// Restores the one-level snapshot onto the active controller and writes it into the current
	/// frame.
	/// </summary>
	void UnDo(int intParam) {
		if(AnimCtrlrID == SM.ActiveAnimController) {
			for(int i = 0; i < bones.Length; i++) {
				bones[i].localRotation = new Quaternion(
					rotsForUndo[i].x, 
					rotsForUndo[i].y, 
					rotsForUndo[i].z, 
					rotsForUndo[i].w);
			}
			bones[0].localPosition = new Vector3(
				trForUndo.x, 
				trForUndo.y, 
				trForUndo.z);
			StoreChangesOfAnimFrame();
		}
	}		

	void PlusFrame(int frame) {
		if(AnimCtrlrID == SM.ActiveAnimController) {
			// Below Constansts.MaxFrames, a frame is added. At the limit, the add button is hidden
			// instead.
			if(CurrAnimFramesCount < Constansts.MaxFrames) {
				Quaternion[] rots = new Quaternion[bones.Length];
				// In insert mode, the new frame is the halfway blend between the live pose and the
				// following frame, wrapping to frame 0. It is inserted after the current frame, or
				// appended when the current frame is the last one.
				if(SM.InsertFrameByUser == true) {
					Vector3 pos;
					int nextFrmInd;
					if(currFrameInd < CurrAnimFramesCount - 1)
						nextFrmInd = currFrameInd + 1;
					else
						nextFrmInd = 0;
					
					for(int i = 0; i < bones.Length; i++) {
						// SM.BonesForNextFrameList serves as scratch transforms that hold the
						// following frame's pose for the blend.
						SM.BonesForNextFrameList[i].localRotation = new Quaternion(
							Anims.AnimsList[AnimStructs[currentAnim].AnimId].RotsFramesList[nextFrmInd][i].x, 
							Anims.AnimsList[AnimStructs[currentAnim].AnimId].RotsFramesList[nextFrmInd][i].y, 
							Anims.AnimsList[AnimStructs[currentAnim].AnimId].RotsFramesList[nextFrmInd][i].z, 
							Anims.AnimsList[AnimStructs[currentAnim].AnimId].RotsFramesList[nextFrmInd][i].w);
					}
					SM.BonesForNextFrameList[0].localPosition = new Vector3(
						Anims.AnimsList[AnimStructs[currentAnim].AnimId].PosFramesList[nextFrmInd].x, 
						Anims.AnimsList[AnimStructs[currentAnim].AnimId].PosFramesList[nextFrmInd].y, 
						Anims.AnimsList[AnimStructs[currentAnim].AnimId].PosFramesList[nextFrmInd].z);
					for(int i = 0; i < rots.Length; i++) {
						// The live bones themselves are blended, so the displayed pose becomes the
						// inserted midpoint.
						bones[i].localRotation = Quaternion.Lerp(bones[i].localRotation, SM.BonesForNextFrameList[i].localRotation, 0.5f);
						rots[i] = bones[i].localRotation;
					}
					pos = Vector3.Lerp(bones[0].localPosition, SM.BonesForNextFrameList[0].localPosition, 0.5f);
					if(currFrameInd < CurrAnimFramesCount - 1) {	
						Anims.AnimsList[AnimStructs[currentAnim].AnimId].RotsFramesList.Insert(nextFrmInd, rots);
						Anims.AnimsList[AnimStructs[currentAnim].AnimId].PosFramesList.Insert(nextFrmInd, pos);
					} else {
						Anims.AnimsList[AnimStructs[currentAnim].AnimId].RotsFramesList.Add(rots);
						Anims.AnimsList[AnimStructs[currentAnim].AnimId].PosFramesList.Add(pos);
					}
				} else {
					// Without insert mode, a copy of the live pose is appended after the last
					// frame.
					for(int i = 0; i < rots.Length; i++) {
						rots[i] = new Quaternion(
							bones[i].localRotation.x, 
							bones[i].localRotation.y, 
							bones[i].localRotation.z, 
							bones[i].localRotation.w);
					}
					Anims.AnimsList[AnimStructs[currentAnim].AnimId].RotsFramesList.Add(rots);
					Anims.AnimsList[AnimStructs[currentAnim].AnimId].PosFramesList.Add(new Vector3(
						bones[0].localPosition.x, 
						bones[0].localPosition.y, 
						bones[0].localPosition.z));
				}
				GameEventManager.TriggerFramesCountChanged(CurrAnimFramesCount);
				// Steps one frame forward through the ChangeFrame event after the count update.
				GameEventManager.TriggerChangeFrame(1);
				SM.BtnsCtrlr.ActivateFramesMontBtns();
			} else {
				SM.BtnsCtrlr.AddFrameBtn.SetActive(false);
			}
		}
	}

	void DeleteFrame(int intParam) {
		if(AnimCtrlrID == SM.ActiveAnimController) {
			int delFrame = currFrameInd;
			// Deleting the last frame moves the index back one. For example, with 3 frames and
			// index 2, frame 2 is removed and index 1 is shown.
			if(currFrameInd >= CurrAnimFramesCount - 1) {
				currFrameInd--;
			}
			Anims.AnimsList[AnimStructs[currentAnim].AnimId].RotsFramesList.RemoveAt(delFrame);
			Anims.AnimsList[AnimStructs[currentAnim].AnimId].PosFramesList.RemoveAt(delFrame);
			CalculateNextFrameInd();
			SetPoseToIntFrame(currFrameInd);
			Anims.AnimsList[AnimStructs[currentAnim].AnimId].IsSaved = false;
			GameEventManager.TriggerFramesCountChanged(CurrAnimFramesCount);
			SM.BtnsCtrlr.ActivateFramesMontBtns();
		}
	}		
}

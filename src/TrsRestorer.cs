/*
 * Loads character definitions from a text resource when the component wakes, then uses them to
 * rebuild a character rig: it restores bone positions from a binary resource, swaps meshes and
 * materials, and rebinds each mesh piece to its rig bones. Awake stores the instance on SM and
 * fills CharsDefs, so it must run before any other method. In every other method, persType is an
 * index into CharsDefs, which follows the order of records in the file. Ghost setup copies meshes
 * from SM's active controller, so that controller must already hold the right character's meshes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
// ReSharper disable once RedundantUsingDirective
using Object = UnityEngine.Object;

public class TrsRestorer : MonoBehaviour {
	private StringReader reader;
	private TextAsset charsdata;

	/// <summary>
	/// One entry per six-line record of the definitions file, in file order. If the file fails to
	/// load, this list stays empty.
	/// </summary>
	public List<CharacterInfoStruct> CharsDefs = new List<CharacterInfoStruct> (); //set access level here to simplify debug

	/// <summary>
	/// Holds only the file's non-comment lines, and only for the length of Awake.
	/// </summary>
	private readonly List<string> txtLines = new List<string> ();

	private void Awake () {
		SM.TrsRestore = this;
		charsdata = (TextAsset) Resources.Load (Constansts.CharsDescriptFile, typeof (TextAsset));
		reader = charsdata != null ? new StringReader (charsdata.text) : null;
		if (reader == null) {
			Debug.LogError (Constansts.CharsDescriptFile + ".txt not found or not readable");
		} else {
			string line;
			while ((line = reader.ReadLine ()) != null) {
				// Comment lines are dropped before grouping, so they never shift the six-line
				// record boundaries that FillCharactersStructs relies on.
				if (!line.StartsWith (Constansts.CommentStr))
					txtLines.Add (line);
			}
			FillCharactersStructs ();
		}
		// After parsing, the raw lines are no longer read, so the list is emptied here.
		txtLines.Clear ();
	}

	/// <summary>
	/// Reads three floats (x, y, z) per bone, in ByteBoneNames order, and writes each triple to
	/// bonesToRestore[i].localPosition. Each bone takes 12 bytes, so bone 2 starts at byte 24.
	/// bonesToRestore needs at least ByteBoneNames.Length elements, and the resource needs 12 bytes
	/// per bone. Otherwise the reader or the array index throws.
	/// </summary>
	public void RestoreTrs (int persType, Transform[] bonesToRestore, int bonesCount = 0) {
		bonesCount = Constansts.ByteBoneNames.Length;
		Vector3 currV3 = Vector3.zero;
		var boneLoc = Resources.Load (Constansts.TrsResFolderNew + Constansts.Slash + CharsDefs [persType].TrsResourceName) as TextAsset;
		Stream strm = new MemoryStream (boneLoc.bytes);
		var resbytes = new BinaryReader (strm);
		for (int i = 0; i < bonesCount; i++) {
			currV3.x = resbytes.ReadSingle ();
			currV3.y = resbytes.ReadSingle ();
			currV3.z = resbytes.ReadSingle ();
			bonesToRestore [i].localPosition = new Vector3 (currV3.x, currV3.y, currV3.z);
		}
		resbytes.Close ();
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// GeoGOs[1] gets the character's full material set, loaded by name from MtlResources. Every
	/// other piece picks materials from that set by index. MeshesResources[i] names the mesh for
	/// GeoGOs[i]. Slots 6 and 7 hold the right and left ears and slot 8 holds the tail, where "na"
	/// marks a part the character lacks.
	/// </summary>
	public void SetGeos (int persType, MeshesStruct meshesStructure, bool isGhost) {
		var sMrComp = meshesStructure.GeoGOs [1].GetComponent<SkinnedMeshRenderer> ();
		var mtrls = new Material[CharsDefs [persType].MtlResources.Length];
		for (int i = 0; i < mtrls.Length; i++) {
			mtrls [i] = (Material) Resources.Load (Constansts.MtlsResFolder + Constansts.Slash + CharsDefs [persType].MtlResources [i], typeof (Material));
		}
		sMrComp.materials = mtrls;

		for (int i = 0; i < meshesStructure.GeoGOs.Length; i++) {
			var skinMrComp = meshesStructure.GeoGOs [i].GetComponent<SkinnedMeshRenderer> ();
			var currMesh = (Mesh) Resources.Load (Constansts.CharsResFolder + Constansts.Slash + CharsDefs [persType].MeshesResources [i], typeof (Mesh));
			skinMrComp.sharedMesh = currMesh;
			// Index 1 already received the full material set above, so it skips the reordering
			// step.
			if (i == 1)
				continue;
			// BodyMtlsOrder maps body slots onto the set. For example, {2, 0} puts set material 2
			// in body slot 0 and set material 0 in body slot 1. Every other index uses
			// ArmsMtlsOrder in the same way.
			if (i == 0) {
				var mtlsAssignment = new Material[CharsDefs [persType].BodyMtlsOrder.Length];
				for (int j = 0; j < mtlsAssignment.Length; j++) {
					mtlsAssignment [j] = sMrComp.materials [CharsDefs [persType].BodyMtlsOrder [j]];
				}
				skinMrComp.materials = mtlsAssignment;
			} else {
				var mtlsAssignment = new Material[CharsDefs [persType].ArmsMtlsOrder.Length];
				for (int j = 0; j < mtlsAssignment.Length; j++) {
					mtlsAssignment [j] = sMrComp.materials [CharsDefs [persType].ArmsMtlsOrder [j]];
				}
				skinMrComp.materials = mtlsAssignment;
			}
		}

		// Ears and tail live on SM.CurrAnimController's bones, so this block runs only when at
		// least one animation controller exists.
		if (SM.AnimsControllers.Count > 0) {
            // Ear meshes reuse GeoGOs[1]'s shared materials, so they match the body set.
            if (CharsDefs[persType].MeshesResources[6] == "na") {
                SM.CurrAnimController.EarBoneR.gameObject.SetActive(false);
                SM.CurrAnimController.EarBoneL.gameObject.SetActive(false);
            } else {
                var earMeshR = (Mesh)Resources.Load(Constansts.CharsResFolder + Constansts.Slash + CharsDefs[persType].MeshesResources[6], typeof(Mesh));
                var earMeshL = (Mesh)Resources.Load(Constansts.CharsResFolder + Constansts.Slash + CharsDefs[persType].MeshesResources[7], typeof(Mesh));
                SM.CurrAnimController.EarBoneR.GetComponent<MeshFilter>().sharedMesh = earMeshR;
                SM.CurrAnimController.EarBoneL.GetComponent<MeshFilter>().sharedMesh = earMeshL;
                SM.CurrAnimController.EarBoneR.GetComponent<MeshRenderer>().sharedMaterials =
                    sMrComp.sharedMaterials;
                SM.CurrAnimController.EarBoneL.GetComponent<MeshRenderer>().sharedMaterials =
                    sMrComp.sharedMaterials;
                SM.CurrAnimController.EarBoneR.gameObject.SetActive(true);
                SM.CurrAnimController.EarBoneL.gameObject.SetActive(true);
            }

            // A tail marked "na" hides both tail bones and the tail renderer GeoGOs[6]. Otherwise
            // the tail mesh from slot 8 goes onto GeoGOs[6].
            if (CharsDefs[persType].MeshesResources[8] == "na") {
                SM.CurrAnimController.TailBone1.gameObject.SetActive(false);
                SM.CurrAnimController.TailBone2.gameObject.SetActive(false);
                meshesStructure.GeoGOs[6].SetActive(false);
            } else {
                var tailMesh = (Mesh)Resources.Load(Constansts.CharsResFolder + Constansts.Slash + CharsDefs[persType].MeshesResources[8],
                        typeof(Mesh));
                meshesStructure.GeoGOs[6].GetComponent<SkinnedMeshRenderer>().sharedMesh = tailMesh;
                meshesStructure.GeoGOs[6].SetActive(true);
                SM.CurrAnimController.TailBone1.gameObject.SetActive(true);
                SM.CurrAnimController.TailBone2.gameObject.SetActive(true);
            }
		}
        
		// Bones are rebound only after all meshes have been swapped.
		SetSkinBonesOrder (persType, meshesStructure);

		// The texture choice reads the active controller's MeshesStruct, not meshesStructure. A
		// user texture is used when its TextureFileIndex is within TexturesPNG. Otherwise the
		// body's current texture is kept and a message is shown. Non-user skins come from
		// InAppSkinsCtrlr.
		if (MenuCtrlr.CurrCharIsMC) {
			Texture currTxre;
			if (SM.MeshControllers [SM.ActiveAnimController].MeshesStruct.UserTexture) {
				if (SM.UserSkinsCtrlr.TexturesPNG.Count > SM.MeshControllers [SM.ActiveAnimController].MeshesStruct.TextureFileIndex) {
					currTxre = SM.UserSkinsCtrlr.TexturesPNG [SM.MeshControllers [SM.ActiveAnimController].MeshesStruct.TextureFileIndex];
				} else {
					currTxre = meshesStructure.GeoGOs [0].GetComponent<SkinnedMeshRenderer> ().sharedMaterial.mainTexture;
					DebugDisplay.DisplayText ("User texture is missing", Color.red);
				}
			} else {
				currTxre = SM.InAppSkinsCtrlr.GetTexture (SM.MeshControllers [SM.ActiveAnimController].MeshesStruct.TextureFileIndex);
			}
            
			// The chosen texture goes onto each piece's shared material.
			for (int i = 0; i < meshesStructure.GeoGOs.Length; i++) {
				var sMr = meshesStructure.GeoGOs [i].GetComponent<SkinnedMeshRenderer> ();
				sMr.sharedMaterial.mainTexture = currTxre;
			}
		}

		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Instead of loading meshes, the ghost copies each mesh from the active controller's matching
	/// GeoGOs index, so SetGeos must already have run for that character. The ghost's ear and tail
	/// visibility follows persType's "na" markers. Ghost bone slots 15 and 16 take the ear meshes,
	/// and slots 17 and 18 are switched along with the tail.
	/// </summary>
	public void SetGeosForGhost (byte persType, int ghostMeshCtrlrInd) {
		for (int i = 0; i < GhostsManager.MeshControllers [ghostMeshCtrlrInd].MeshesStruct.GeoGOs.Length; i++) {
			GhostsManager.MeshControllers [ghostMeshCtrlrInd].MeshesStruct.GeoGOs [i].GetComponent<SkinnedMeshRenderer> ().sharedMesh
                = SM.MeshControllers[SM.ActiveAnimController].MeshesStruct.GeoGOs[i].GetComponent<SkinnedMeshRenderer>().sharedMesh;
		}
        
        if (CharsDefs[persType].MeshesResources[6] == "na") {
            SM.ghostsManagerScript.bonesOfGhost[ghostMeshCtrlrInd][15].gameObject.SetActive(false);
            SM.ghostsManagerScript.bonesOfGhost[ghostMeshCtrlrInd][16].gameObject.SetActive(false);
        } else {
            SM.ghostsManagerScript.bonesOfGhost[ghostMeshCtrlrInd][15]
                .GetComponent<MeshFilter>().sharedMesh = SM.CurrAnimController.EarBoneR.GetComponent<MeshFilter>().sharedMesh;
            SM.ghostsManagerScript.bonesOfGhost[ghostMeshCtrlrInd][16]
                .GetComponent<MeshFilter>().sharedMesh = SM.CurrAnimController.EarBoneL.GetComponent<MeshFilter>().sharedMesh;
            SM.ghostsManagerScript.bonesOfGhost[ghostMeshCtrlrInd][15].gameObject.SetActive(true);
            SM.ghostsManagerScript.bonesOfGhost[ghostMeshCtrlrInd][16].gameObject.SetActive(true);
        }

        if (CharsDefs[persType].MeshesResources[8] == "na") {
            SM.ghostsManagerScript.bonesOfGhost[ghostMeshCtrlrInd][17].gameObject.SetActive(false);
            SM.ghostsManagerScript.bonesOfGhost[ghostMeshCtrlrInd][18].gameObject.SetActive(false);
            // Only visibility changes here, because GeoGOs[6]'s mesh was already copied in the
            // loop above.
            GhostsManager.MeshControllers[ghostMeshCtrlrInd].MeshesStruct.GeoGOs[6].SetActive(false);
        } else {
            SM.ghostsManagerScript.bonesOfGhost[ghostMeshCtrlrInd][17].gameObject.SetActive(true);
            SM.ghostsManagerScript.bonesOfGhost[ghostMeshCtrlrInd][18].gameObject.SetActive(true);
            GhostsManager.MeshControllers[ghostMeshCtrlrInd].MeshesStruct.GeoGOs[6].SetActive(true);
        }

		// The character type is stored before the bones are rebound and the limb shape is copied.
		GhostsManager.MeshControllers [ghostMeshCtrlrInd].PersType = persType;
		SetSkinBonesOrder (persType, GhostsManager.MeshControllers [ghostMeshCtrlrInd].MeshesStruct);
		SetGhostLimbsShape (ghostMeshCtrlrInd);
	}

	/// <summary>
	/// When the active character has shapes, its LimbsShape value goes to blend shape 0 of ghost
	/// pieces 2 through 5.
	/// </summary>
	public static void SetGhostLimbsShape (int ghostMeshCtrlrInd) {
		if (SM.IsCharWithShapes (SM.ActiveAnimController)) {
			GhostsManager.MeshControllers [ghostMeshCtrlrInd].MeshesStruct.GeoGOs [2].GetComponent<SkinnedMeshRenderer> ().SetBlendShapeWeight (0, SM.MeshControllers [SM.ActiveAnimController].LimbsShape);
			GhostsManager.MeshControllers [ghostMeshCtrlrInd].MeshesStruct.GeoGOs [3].GetComponent<SkinnedMeshRenderer> ().SetBlendShapeWeight (0, SM.MeshControllers [SM.ActiveAnimController].LimbsShape);
			GhostsManager.MeshControllers [ghostMeshCtrlrInd].MeshesStruct.GeoGOs [4].GetComponent<SkinnedMeshRenderer> ().SetBlendShapeWeight (0, SM.MeshControllers [SM.ActiveAnimController].LimbsShape);
			GhostsManager.MeshControllers [ghostMeshCtrlrInd].MeshesStruct.GeoGOs [5].GetComponent<SkinnedMeshRenderer> ().SetBlendShapeWeight (0, SM.MeshControllers [SM.ActiveAnimController].LimbsShape);
		}
	}

	/// <summary>
	/// Bones are found by name under GeoGOs[0]'s parent. A name that does not resolve makes Find
	/// return null, and the .transform call then throws. The array order matters because each
	/// mesh's bone weights index into it. For example, the body gets ByteBoneNames 1, 0, 2 in that
	/// order.
	/// </summary>
	public void SetSkinBonesOrder (int persType, MeshesStruct meshesStructure) {
		var rigTr = meshesStructure.GeoGOs [0].transform.parent;

		var transBones = new Transform[3];
		transBones [0] = rigTr.Find (Constansts.RigName + Constansts.ByteBoneNames [1]).transform;
		transBones [1] = rigTr.Find (Constansts.RigName + Constansts.ByteBoneNames [0]).transform;
		transBones [2] = rigTr.Find (Constansts.RigName + Constansts.ByteBoneNames [2]).transform;
		meshesStructure.GeoGOs [0].GetComponent<SkinnedMeshRenderer> ().bones = transBones;

		transBones = new Transform[1];
		transBones [0] = rigTr.Find (Constansts.RigName + Constansts.ByteBoneNames [4]).transform;
		meshesStructure.GeoGOs [1].GetComponent<SkinnedMeshRenderer> ().bones = transBones;

		// Pieces 2 to 5 each get two bones: 6 and 8, 5 and 7, 10 and 12, and 9 and 11.
		transBones = new Transform[2];
		transBones [0] = rigTr.Find (Constansts.RigName + Constansts.ByteBoneNames [6]).transform;
		transBones [1] = rigTr.Find (Constansts.RigName + Constansts.ByteBoneNames [8]).transform;
		meshesStructure.GeoGOs [2].GetComponent<SkinnedMeshRenderer> ().bones = transBones;

		transBones = new Transform[2];
		transBones [0] = rigTr.Find (Constansts.RigName + Constansts.ByteBoneNames [5]).transform;
		transBones [1] = rigTr.Find (Constansts.RigName + Constansts.ByteBoneNames [7]).transform;
		meshesStructure.GeoGOs [3].GetComponent<SkinnedMeshRenderer> ().bones = transBones;

		transBones = new Transform[2];
		transBones [0] = rigTr.Find (Constansts.RigName + Constansts.ByteBoneNames [10]).transform;
		transBones [1] = rigTr.Find (Constansts.RigName + Constansts.ByteBoneNames [12]).transform;
		meshesStructure.GeoGOs [4].GetComponent<SkinnedMeshRenderer> ().bones = transBones;

		transBones = new Transform[2];
		transBones [0] = rigTr.Find (Constansts.RigName + Constansts.ByteBoneNames [9]).transform;
		transBones [1] = rigTr.Find (Constansts.RigName + Constansts.ByteBoneNames [11]).transform;
		meshesStructure.GeoGOs [5].GetComponent<SkinnedMeshRenderer> ().bones = transBones;
	}

	/// <summary>
	/// Each record takes six lines: the resource name, the meshes, the materials, the material
	/// orders, and a MapType name. The sixth line is not read. With 12 lines, records start at i =
	/// 0 and i = 6. A count that is not a multiple of six throws on the trailing partial record.
	/// Enum.Parse throws on a name that is not in MapType.
	/// </summary>
	private void FillCharactersStructs () {
		for (int i = 0; i < txtLines.Count; i += 6) {
			var chrStruct = new CharacterInfoStruct ();
			chrStruct.TrsResourceName = txtLines [i];
			chrStruct.MeshesResources = txtLines [i + 1].Split (Constansts.SplitFieldChar);
			chrStruct.MtlResources = txtLines [i + 2].Split (Constansts.SplitFieldChar);
			chrStruct.TypeOfMap = (MapType)Enum.Parse (typeof (MapType), txtLines [i + 4]);
			chrStruct = FillMtlsOrders (chrStruct, txtLines [i + 3].Split (Constansts.SplitFieldChar));

			CharsDefs.Add (chrStruct);
		}
	}

	/// <summary>
	/// Field 0 holds the body order and field 1 the arms order. Each field is split into numbers by
	/// SplitDigitChar.
	/// </summary>
	CharacterInfoStruct FillMtlsOrders (CharacterInfoStruct chInfoStruct, string[] inputStr) {
		string[] orderEntries = inputStr [0].Split (Constansts.SplitDigitChar);
		chInfoStruct.BodyMtlsOrder = FillIntMtlsOrder (orderEntries);
		orderEntries = inputStr [1].Split (Constansts.SplitDigitChar);
		chInfoStruct.ArmsMtlsOrder = FillIntMtlsOrder (orderEntries);
		return chInfoStruct;
	}

	/// <summary>
	/// An entry that fails to parse is logged and left at 0, because TryParse writes 0 on failure.
	/// So "x" maps to material 0.
	/// </summary>
	int[] FillIntMtlsOrder (string[] inputStr) {
		var intMtlsOrder = new int[inputStr.Length];
		for (int i = 0; i < intMtlsOrder.Length; i++) {
			if (!int.TryParse (inputStr [i], out intMtlsOrder [i])) {
				Debug.LogError ("string " + inputStr [i] + " is NOT digit!");
			}
		}
		return intMtlsOrder;
	}
}

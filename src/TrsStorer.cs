/*
 * Writes the local positions of the current character's bones, plus its two foot IK bones, to a
 * binary .trs file under the persistent data path. The file is named after the character
 * definition's TrsResourceName.
 */
using UnityEngine;
using  System.IO;

public class TrsStorer : MonoBehaviour {

	private string			pathOnly = string.Empty;
	private string 			fileExtens = ".trs"; 
	private string			path = string.Empty;
	public TextAsset 		TrsFile;
	public Transform[] 		bones;
	//***************************************************//
	public void WriteTrs(){
		int pinsCount = SM.CurrAnimController.GetBones().Length;
		pathOnly = Application.persistentDataPath;

		// FileMode.Create below replaces any file that already exists at this path.
		path = pathOnly + Constansts.Slash + 
			SM.TrsRestore.CharsDefs [SM.CurrAnimController.PersType].TrsResourceName + fileExtens;
		
		// The two extra slots are filled at ByteBoneNames.Length and Length+1, which are indices
		// 19 and 20; these fit only when GetBones returns 19 bones.
		bones = new Transform[SM.CurrAnimController.GetBones().Length + 2];

		for( int i = 0; i < pinsCount; ++i ){
			bones [i] = SM.CurrAnimController.GetBones () [i];
		}
		bones [Constansts.ByteBoneNames.Length]  = SM.CurrAnimController.transform.Find ("floor_Bone/spine_Bone/hips_Bone/thigh_Bone_R/shin_Bone_R/foot_r_ik");
		bones [Constansts.ByteBoneNames.Length+1]= SM.CurrAnimController.transform.Find ("floor_Bone/spine_Bone/hips_Bone/thigh_Bone_L/shin_Bone_L/foot_l_ik");
		
		using BinaryWriter writer = new BinaryWriter ( File.Open( path, FileMode.Create));
		// Each bone writes three 4-byte floats (x, y, z) with no header or count, so 21 bones
		// produce 252 bytes.
		for ( int i = 0 ; i < bones.Length; ++i ){
			writer.Write (bones[i].localPosition.x);
			writer.Write (bones[i].localPosition.y);
			writer.Write (bones[i].localPosition.z);
		}
		writer.Close ();
	}
}

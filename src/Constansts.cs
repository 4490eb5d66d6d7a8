/*
 * Central shared settings: limits, resource folder and file names, file extensions, scale ranges,
 * and the bone and mesh name lists of the character rig. Paths are built elsewhere by joining
 * these names with Slash. For example, the capture output goes to the store directory plus
 * OutImgDir.
 */
using UnityEngine;

public static class Constansts {
	public static readonly bool	PaidVersion		   	= true;
	public static readonly int	MaxFrames		   	= 64;
	public static readonly int	MaxCharsCount	   	= 4;
	public static readonly int	MaxFilesToSave	   	= 80;
	public static readonly int	MaxAnimsInList	   	= 7;

	public static readonly int	MaxCyclesCount		= 7;
	public static readonly int	MaxInbetwCount		= 25;
	
	public static readonly string 	ShortPhrasesFile 	= "shortPhrases";
	public static readonly string 	LongPhrasesFile	 	= "longPhrases";
	public static readonly string	GetAppPhrase		= "\nGet the Animate It Plus on Google Play."; 

	/// <summary>
	/// GroundBrick is the only field here that is not readonly, so any code can change it at
	/// runtime.
	/// </summary>
	public static byte			GroundBrick		   	= 2;
	public static readonly string	ChunkMap		= "ChunkMap";

	/// <summary>
	/// These extensions include the leading dot so they can be appended straight onto a file name.
	/// </summary>
	public static readonly string   png			   		= ".png";
	public static readonly string   jpeg		   		= ".jpeg";
	public static readonly string   jpg			   		= ".jpg";

	public static readonly string	none			= "none";
	public static readonly string	CharsResFolder	= "Characters";
	public static readonly string	MtlsResFolder	= "Mtls";
	public static readonly string	RotsResFolder	= "RotsFiles";
	public static readonly string   CharsDescriptFile = "CharsDescripts";
	public static readonly string	TrsResFolderNew	= "TrssNew";
	public static readonly string	PropsResFolder	= "Props";
	public static readonly string   PropsDescriptFile = "PropsDescriptions";
	public static readonly string 	ObjsResFolder   = "Objects";
	public static readonly string	CommentStr		= "//";
	/// <summary>
	/// Kept as char arrays so they can be passed directly to string.Split: one splits on a space,
	/// the other on a hyphen.
	/// </summary>
	public static readonly char[]   SplitFieldChar  = {' '};
	public static readonly char[]   SplitDigitChar  = {'-'};

	public static readonly string 	AnimsDir		   	= "Anims";
	public static readonly string	reservedAnimName	= "Animation_";
	public static readonly string	LostAnimName		= "LostAnimation";
	/// <summary>
	/// AnimStruct uses this as its starting in-between count; 7 lies below MaxInbetwCount of 25.
	/// </summary>
	public static readonly int		DefaultEnbetwCount	= 7;
	public static readonly string	UserMcSkinsDir		= "mcSkins";
	public static readonly string 	AnimFileExtns01		= ".a01";
	public static readonly string 	AnimFileExtns02		= ".a03";
	public static readonly byte   	FilesVersion		= 0x00;
	
	public static readonly string	OutImgPostfix	   	= "_imgs";
	public static readonly string   OutImgNm	   		= "_fr_"; 
	/// <summary>
	/// The path separator used when joining directory and file names, as CaptureCtrlr and TrsStorer
	/// do.
	/// </summary>
	public static readonly string   Slash		   		= "/";
	public static readonly string   PanoramInfoFile 	= "pImage.txt";
	/// <summary>
	/// CaptureCtrlr creates this folder under the store directory when it is missing and writes the
	/// .avi file into it.
	/// </summary>
	public static readonly string   OutImgDir 			= "AnimItShots";
	
	public static readonly string	ChunksDir		   	= "Chunks";
	public static readonly string   ChunksExtns		   	= ".chn";
	public static readonly int 		ChunksWidth		   	= 20;
	public static readonly int 		ChunksHeight	   	= 8;

	public static readonly float 	PixPropOffset	   	= -4.0f;
	public static readonly float 	PixPropScale	   	= 0.04f;
	public static readonly int   	PixPropWidth	   	= 16;
	public static readonly float 	HatMaxScale		   	= 2.0f;
	public static readonly float 	HatMinScale		   	= 0.15f;
	/// <summary>
	/// Stepping by PropScaleStep from PropMinScale reaches PropMaxScale in 19 steps (0.2 + 19 × 0.1
	/// = 2.1).
	/// </summary>
	public static readonly float 	PropMaxScale	   	= 2.1f;
	public static readonly float 	PropMinScale	   	= 0.2f;
	public static readonly float	PropScaleStep	   	= 0.1f;
	
	public static readonly float	LimbsShapeStep	   	= 10f;

	public static readonly string 	ScenesDir		   	= "Scenes";
	public static readonly string 	SceneFileExtns01	= ".sc1";
	public static readonly string 	SceneFileExtns02	= ".sc2";
	
	public static readonly string 	reservedSceneName  	= "Scene_";
	public static readonly string 	PathCtrlrName		= "PathController_";
	public static readonly string 	PosCtrlrName	   	= "PosController_";
	public static readonly byte 	DefaultPersType    	= 15;
	public static readonly float 	DefaultLimbsShape  	= 50.0f;
	/// <summary>
	/// If this is given as the step to MyUtils.PackFloat, the 255 steps a byte can hold cover
	/// offsets up to 255 × 0.0615 ≈ 15.68.
	/// </summary>
	public static readonly float 	V_offsetStep	   	= 0.0615f;
	
	/// <summary>
	/// The bone paths below are relative to this rig root; TrsStorer spells out the full
	/// floor_Bone/... paths for its foot IK lookups.
	/// </summary>
	public static readonly  string 	RigName				= "floor_Bone/";
	/// <summary>
	/// Each entry is a hierarchy path under the rig root, and each parent path appears before its
	/// children. The list has 19 entries. TrsStorer uses its length as the index at which it
	/// appends two foot IK bones, so adding or removing a name here moves those slots.
	/// </summary>
	public static readonly  string[]ByteBoneNames		= {"spine_Bone",
															"spine_Bone/hips_Bone" ,  
															"spine_Bone/chest_Bone" , 
															"spine_Bone/chest_Bone/neck_Bone" , 
															"spine_Bone/chest_Bone/neck_Bone/head_Bone" , 
															"spine_Bone/chest_Bone/upper_arm_Bone_L" , 
															"spine_Bone/chest_Bone/upper_arm_Bone_R" , 
															"spine_Bone/chest_Bone/upper_arm_Bone_L/forearm_Bone_L" , 
															"spine_Bone/chest_Bone/upper_arm_Bone_R/forearm_Bone_R" , 
															"spine_Bone/hips_Bone/thigh_Bone_L" , 
															"spine_Bone/hips_Bone/thigh_Bone_R" , 
															"spine_Bone/hips_Bone/thigh_Bone_L/shin_Bone_L" , 
															"spine_Bone/hips_Bone/thigh_Bone_R/shin_Bone_R" , 
															"spine_Bone/chest_Bone/upper_arm_Bone_R/forearm_Bone_R/rHandProp" , 
															"spine_Bone/chest_Bone/upper_arm_Bone_L/forearm_Bone_L/lHandProp" , 
															"spine_Bone/chest_Bone/neck_Bone/head_Bone/rEar" , 
															"spine_Bone/chest_Bone/neck_Bone/head_Bone/lEar", 
															"spine_Bone/hips_Bone/tail01",
															"spine_Bone/hips_Bone/tail01/tail02",
															};
	
	/// <summary>
	/// Seven mesh object names, ending with the tail mesh that goes with the tail bones above.
	/// </summary>
	public static readonly string[] 	SkinnedGeoNames 	= {	"body_geo", 
																"head_geo", 
																"arm_R_geo",
																"arm_L_geo",
																"leg_R_geo",
																"leg_L_geo",
																"tail_geo",
															};

}

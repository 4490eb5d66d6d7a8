/// <summary>
/// Names of the right arm's bones and IK handle, as the objects are named.
/// </summary>
public enum RightHandGeoNames
{
	upper_arm_Bone_R,
	forearm_Bone_R,
	rHandTarg
}

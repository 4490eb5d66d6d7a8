/// <summary>
/// Names of the left arm's bones and IK handle, as the objects are named.
/// </summary>
public enum LeftHandGeoNames
{
	upper_arm_Bone_L,
	forearm_Bone_L,
	lHandTarg
}

/// <summary>
/// Names of the left leg's bones and IK handle, as the objects are named.
/// </summary>
public enum LeftLegGeoNames
{
	thigh_Bone_L,
	shin_Bone_L,
	lFootTarg
}

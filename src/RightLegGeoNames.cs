/// <summary>
/// Names of the right leg's bones and IK handle, as the objects are named.
/// </summary>
public enum RightLegGeoNames
{
	thigh_Bone_R,
	shin_Bone_R,
	rFootTarg
}

/*
 * Names five body bones: spine, hips, chest, neck and head.
 */
using UnityEngine;

public enum BodyGeoNames
{
	spine_Bone,
	hips_Bone,
	chest_Bone,
	neck_Bone,
	head_Bone
}

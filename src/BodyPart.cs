/// <summary>
/// Names the torso and the four limbs, each a left and right arm or leg.
/// </summary>
public enum BodyPart
{
	torso,
	leftArm,
	rightArm,
	leftLeg,
	rightLeg
}

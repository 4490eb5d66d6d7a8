/// <summary>
/// The use a picked image goes to: panorama, mc_user_skin or mc_blocks.
/// </summary>
public enum PickImageFor
{
	panorama,
	mc_user_skin,
	mc_blocks
}

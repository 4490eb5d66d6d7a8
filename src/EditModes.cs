/// <summary>
/// The edit modes cycle in this order, and MenuCtrlr.ChangeEditMode keeps the last member, IsMenu,
/// out of the cycle.
/// </summary>
public enum EditModes
{
	AnimationEdit = 0,
	PathsEdit,
	TerrainEdit,
	IsMenu
}

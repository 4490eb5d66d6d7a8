/// <summary>
/// The item catalogues of the pickers. PersGridCtrl and SM.Start index by this order: the built-in
/// catalogues first, then the user's own skins and props.
/// </summary>
public enum ItemsType
{
	characters = 0,
	handProps,
	mcSkins,
	objects,
	caps,
	userSkins,
	userProps
}

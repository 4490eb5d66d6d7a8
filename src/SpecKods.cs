/// <summary>
/// Object types (indexes into ObjectsStorer.ObjsInfos) that have their own buttons: the ball takes a
/// colour, the fly ball a picked image (SM.SetupObject treats type 7 so).
/// </summary>
public static class SpecKods
{
	public const byte Ball = 1;
	public const byte FlyBall = 7;
}

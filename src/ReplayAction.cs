/// <summary>
/// Three replay actions: ReplayKitNativeUIVis, NativeUIDown and ShowPrev, in that order.
/// </summary>
public enum ReplayAction
{
	ReplayKitNativeUIVis,
	NativeUIDown,
	ShowPrev
}

/// <summary>
/// Open is not 0: ScenesFileCtrlr shows the process button only for a mode other than 0.
/// </summary>
public enum SceneCreateModes
{
	Create,
	Open
}

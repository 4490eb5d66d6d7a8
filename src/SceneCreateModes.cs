/// <summary>
/// Open is not 0: ScenesFileCtrlr shows the process button only for a mode other than Create.
/// </summary>
public enum SceneCreateModes
{
	Create,
	Open
}

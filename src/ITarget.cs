/// <summary>
/// A drag handle that TransformationModeBtn can drive: it forwards press, drag and release to it.
/// </summary>
public interface ITarget
{
	void OnMouseDown();
	void OnMouseDrag();
	void OnMouseUp();
}

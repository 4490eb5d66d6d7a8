/// <summary>
/// Recording steps; none is 0, so TimelineClass.PhaseOfRecord starts at none.
/// </summary>
public enum RecordPhase
{
	none = 0,
	start,
	prepareFrame,
	captureFrame
}

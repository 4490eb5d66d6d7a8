/// <summary>
/// Playback and recording state. Single-animation stepped play belongs to the animation edit mode,
/// the mode the app starts in.
/// </summary>
public static class TimelineClass
{
	public static bool Play;
	public static bool SingleAnimation = true;
	public static bool SteppedMode = true;
	public static bool RecordVideo;
	public static RecordPhase PhaseOfRecord;
}

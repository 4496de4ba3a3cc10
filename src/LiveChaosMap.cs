// The chaos map played; test mode returns to the previous state instead of reporting completion.
public class LiveChaosMap
{
	public bool IsTestMode { get; set; }
}

/// <summary>
/// Stage a screen transition has reached when it reports through TransitionEventHandler.
/// </summary>
public enum TransitionStage
{
	None,
	In,
	Out
}

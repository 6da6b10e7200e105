/// <summary>
/// Raised by a screen transition when it reaches a stage.
/// </summary>
public delegate void TransitionEventHandler(TransitionStage stage);

/// <summary>
/// Progress states of a level: locked, unlocked, complete, then par.
/// </summary>
public enum CompletionState
{
    locked,
    unlocked,
    complete,
    par
}

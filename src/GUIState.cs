/// <summary>
/// The two panels PuzzleGUI.SwitchGUIState fades between: play controls, or solved mark.
/// </summary>
public enum GUIState
{
    playing,
    solved
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stage's button: shows the stage's level list when picked, and is not interactable while
/// the stage is locked.
/// </summary>
public class StageButton : MonoBehaviour {

    /// <summary>
    /// Static, so it must be cleared (ResetSelected) before the menu scene is left.
    /// </summary>
    private static StageButton selected;

    public StageObject stage;
    public Button button;
    public Image image;
    public Color selectedColor;
    public MainMenu mainMenu;

    private Color normalColor;

    void Awake() {
        normalColor = image.color;
        button.interactable = stage.Unlocked;
    }

    /// <summary>
    /// No stage is shown as selected any more.
    /// </summary>
    public static void ResetSelected() {
        if (selected != null) {
            selected.image.color = selected.normalColor;
        }
        selected = null;
    }

    /// <summary>
    /// Called by the button: shows this stage as selected, lists its levels and plays the stage
    /// sound.
    /// </summary>
    public void Select() {
        ResetSelected();
        selected = this;
        image.color = selectedColor;

        LevelList.Instance.ConstructList(stage);
        mainMenu.PlayStageSound();
    }
}

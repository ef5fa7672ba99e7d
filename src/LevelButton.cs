/*
 * Drives one entry in the level list. Construct fills it from LevelDatabase: it sets the name,
 * colour and icons from the completion state, and if the level is locked it replaces the name and
 * turns off input. A click stores the choice in MainMenu and raises ExitMenuEvent. LevelList fades
 * the entry in, and LevelButtonPool undoes its styling when it is reused.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public class LevelButton : MyMonoBehaviour, IPointerEnterHandler
{
	private static string lockedText = "...";

    private int levelIndex, stageIndex;

    public Image image;
    public TextMeshProUGUI levelName;
    public RectTransform rect;
	public CanvasGroup panel;
    public Button button;

    public RectTransform completeIcon, parIcon;

    private Coroutine colorCoroutine;


	public void Construct(int s, int l, string text)
	{
        stageIndex = s;
        levelIndex = l;

		levelName.text = text;

        CompletionState completion = LevelDatabase.GetLevelCompletionState(stageIndex, levelIndex);

        // SetColor and SetIcon below run whether or not the level is locked; SetLocked only swaps
        // the text and disables input and hover growth.
        if(LevelDatabase.IsLevelLocked(s, l))
        {
            SetLocked();
        }

        SetColor(completion);
        SetIcon(completion);
	}


    public delegate void ExitMenu();
    public static event ExitMenu ExitMenuEvent;
    public void RequestLevelLoad()
    {
        // The stage and level must reach MainMenu's static fields before the event fires, because
        // MainMenu.ExitMenu, a subscriber, reads them to start the load.
        MainMenu.ChooseStageAndLevel(stageIndex, levelIndex);
        StageButton.ResetSelected();
        ExitMenuEvent();
    }

    public void Hide()
    {
        // Called right after construction, so the entry stays invisible and unclickable until
        // LevelList's staggered FadeIn reaches it.
        panel.interactable = false;
        panel.alpha = 0f;
    }
    public void FadeIn(float duration)
    {
        StartCoroutine(panel.FadeIn(duration, true));
        panel.interactable = true;
    }
    public void FadeOut(float duration)
    {
        StartCoroutine(panel.FadeOut(duration, false));
        panel.interactable = false;
    }

	/// <summary>
	/// States other than locked, complete and par leave the text colour as it was: the prefab's,
	/// which the pool gives a reused button back.
	/// </summary>
	void SetColor(CompletionState state)
    {
        if(state == CompletionState.locked)
        {
            levelName.color = Color.black;
        }
        else if(state == CompletionState.complete)
        {
            levelName.color = Palette.Instance.completeLevelButtonColor;
        }
        else if(state == CompletionState.par)
        {
            levelName.color = Palette.Instance.parLevelButtonColor;
        }
    }

    void SetIcon(CompletionState state)
    {
        // At most one icon shows, and any state other than complete or par hides both.
        completeIcon.gameObject.SetActive(state == CompletionState.complete);
        parIcon.gameObject.SetActive(state == CompletionState.par);
    }

	void SetLocked()
	{
		levelName.text = lockedText;
		button.interactable = false;

        // With hover growth off, a locked entry does not react to the pointer. Unlock turns it
        // back on, and the pool relies on that when a locked button is reused.
        GetComponent<UIHoverGrow>().enabled = false;
	}

	public void Unlock()
	{
		button.interactable = true;

        GetComponent<UIHoverGrow>().enabled = true;
	}
		
    public void DoColorTransition(Color targetColor, float duration)
    {
        colorCoroutine = StartCoroutine(image.LerpColor(targetColor, image.color, duration));
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Stopping the lerp on hover leaves the image at whatever colour it had reached.
        StopMyCoroutine(colorCoroutine);
    }
}

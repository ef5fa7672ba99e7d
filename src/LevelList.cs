/*
 * Builds and animates the sliding panel of level buttons for the chosen stage. ConstructList sends
 * the old buttons back to the pool, takes one button per puzzle and hides it, then fades the
 * buttons in one by one. The panel slides in from off screen the first time a stage is picked.
 * MainMenu calls Enter and Exit to slide the panel, and the active flag makes repeat calls do
 * nothing. Awake sets the static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelList : MyMonoBehaviour
{
	//SINGLETON
	public static LevelList Instance { get; private set; }

    public RectTransform rect;
    public LevelButtonPool buttonPool;

	List<LevelButton> levelButtons;

    [Header("Colors")]
    public Color transitionColor;

    [Header("Animation")]
	public float easeInDistance = 10f;
    public float fadeInDuration = 1.0f;
    public float easeInDuration = 1.0f;
    public float transitionStepDuration;

	private float transitionDuration = 1f;

    bool active;
    Vector2 offScreenPosition;
    Coroutine easeInCoroutine, panelCoroutine;

    bool stageSelected, entered;


    //AWAKE
    void Awake()
    {
        Instance = this;

        Initialize();
    }

    void Initialize()
    {
        // start the level list off screen
        this.offScreenPosition = Vector2.left * (rect.rect.width + 0.1f);
        rect.anchoredPosition = this.offScreenPosition;

        // initalize button pool
        buttonPool.Initialize();

		this.levelButtons = new List<LevelButton>();
    }

    public void ConstructList(StageObject stage)
    {
        this.ClearList();

        this.active = true;

        Puzzle[] puzzles = stage.puzzles;

		int numLevels = puzzles.Length;

        for(int i = 0; i < numLevels; i++)
		{
			this.levelButtons.Add(this.buttonPool.GetObject());
            // The loop index is the level index, matching the button's slot in levelButtons and in
            // stage.puzzles.
            this.levelButtons[i].Construct(stage.index, i, puzzles[i].puzzleName);
            this.levelButtons[i].rect.SetParent(this.transform, false);
            this.levelButtons[i].Hide();
		}

        this.StartTransition();

		// if stage isn't selected, move list on screen
		if (!this.stageSelected)
		{
			// Once a stage has been chosen the panel is already on screen, so later stage changes
			// only rebuild the buttons.
			MoveLevelPanelIn();
		}

		this.stageSelected = true;
    }

    void StartTransition()
    {
        // Stopping the previous pass keeps it from carrying on over the list that was just
        // rebuilt.
        StopMyCoroutine(easeInCoroutine);
        easeInCoroutine = StartCoroutine(EaseLevelButtons());
    }

    IEnumerator Transition()
    {
        yield return null;

        EaseLevelButtons();
    }


    void RecycleList()
	{
		if(levelButtons.Count > 0)
		{
			for(int i = 0; i < levelButtons.Count; i++)
			{
				buttonPool.PoolObject(levelButtons[i]);
			}
		}

		levelButtons.Clear();
	}

    IEnumerator EaseLevelButtons()
    {
        // Each button waits 0.07 s after the previous one, so the third starts fading at 0.21 s.
        float timeStep = 0.07f;
        WaitForSeconds wait = new WaitForSeconds(timeStep);

        for(int i = 0; i < this.levelButtons.Count; i++)
        {
            yield return wait;

            this.levelButtons[i].FadeIn(this.fadeInDuration);

            // entered stays false through the first pass, so only lists built later also run the
            // colour transition.
            if(entered)
            {
                this.levelButtons[i].DoColorTransition(this.transitionColor, 1);
            }
        }

        entered = true;
    }

    public void ClearList()
	{
		if (this.levelButtons.Count == 0)
			return;
		
        RecycleList();

		active = false;
	}

    public void Enter()
    {
        if (this.active)
            return;

        if (this.stageSelected)
        {
            // Without a chosen stage the panel stays off screen, and ConstructList brings it in
            // once a stage is picked.
            MoveLevelPanelIn();
        }

        this.active = true;
    }

	public void Exit()
	{
		if (!this.active)
			return;

		MoveLevelPanelOut();

		active = false;
	}



	void FadeOut(float timeStep, float fadeOutDuration)
	{
		if (this.levelButtons.Count == 0)
			return;

		StartCoroutine(FadeOutRoutine(timeStep, fadeOutDuration));
	}

	IEnumerator FadeOutRoutine(float timeStep, float fadeOutDuration)
	{
		WaitForSeconds wait = new WaitForSeconds(timeStep);

        for(int i = 0; i < this.levelButtons.Count; i++)
		{
            this.levelButtons[i].FadeOut(fadeOutDuration);
			yield return wait;
		}
	}


    Coroutine MoveLevelPanelIn()
    {
        StopMyCoroutine(panelCoroutine);
        panelCoroutine = StartCoroutine(rect.LerpRectPosition(this.offScreenPosition, Vector2.zero, this.transitionDuration, Palette.Instance.uiTransitionCurve));
        return panelCoroutine;
    }

    Coroutine MoveLevelPanelOut()
    {
        StopMyCoroutine(panelCoroutine);
        // It starts from the current position, so an exit that cuts into a slide-in does not jump.
        panelCoroutine = StartCoroutine(rect.LerpRectPosition(rect.anchoredPosition, this.offScreenPosition, this.transitionDuration, Palette.Instance.uiTransitionCurve));
        return panelCoroutine;
    }
}

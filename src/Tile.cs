/*
 * Runs one polygon tile of a color-spreading puzzle: clicking a tile pushes its color onto its
 * neighbors, with undo history, goal tracking, switch-driven activation and animated scale and
 * material changes. Awake derives the polygon from the collider's point count, finds neighbors by
 * raycasting outward from each side, and subscribes to static puzzle and tile events. A click runs
 * through PrimaryInput: UserClickEvent first makes every subscribed tile push a snapshot, then the
 * action spreads color through ChangeColorCalledExternally, which stamps the source direction onto
 * the receiver's newest snapshot. Undo pops one snapshot per tile. The mesh scale is always
 * currentTileScale times the hover ratio, and several coroutines write those two values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[SelectionBase]
public class Tile : MyMonoBehaviour {
    public int numSides;
    public GameObject tileMesh;
    /// <summary>
    /// Shared by every tile; each Awake assigns Palette.Instance to it.
    /// </summary>
    protected static Palette palette;
    public ColorState tileColor;
    public ColorState goalColor;


    /// <summary>
    /// Local-unit gap between the polygon edge and its outline; also sets the outward push and ray
    /// length in FindAdjacentTiles.
    /// </summary>
    private static float offset = 0.07f;
    private static float outlineThickness = 0.065f;
    public static float lerpDuration = 0.5f;
    public static float growDuration = 1.1f;
    public static float leaveDuration = 0.8f;
    public static float inactiveScale = 0.5f;
    private static float nudgeMagnitude = 0.05f;
    private static float nudgeDuration = 0.2f;

    public virtual TileType TypeOfTile {
        get { return TileType.Regular; }
    }

    public delegate void TileEvent();
    public static event TileEvent UserClickEvent;
    public static event TileEvent UserMoveEvent;
    public static event TileEvent UndoMoveEvent;


    /// <summary>
    /// Regular polygon side = 2r·sin(π/n). For a hexagon sin(30°)=0.5, so side equals radius;
    /// setting side 1 on a square gives radius 1/(2·0.707)≈0.707.
    /// </summary>
    public float SideLength {
        get { return radius * 2 * Mathf.Sin(Mathf.PI / numSides); }

        set { radius = value / (2 * Mathf.Sin(Mathf.PI / numSides)); }
    }

    private float apothem;
    protected float offsetApothem;
    protected float radius;

    protected Vector2[] vertices;
    protected Vector2[] offsetVerts;
    protected Vector2[] outlineVerts;

    private Vector3 currentTileScale;
    private float hoverThickness;
    public static float hoverDuration = 0.12f;

    /// <summary>
    /// Hover grows the tile by hoverThickness past its apothem; a hexagon with apothem 0.866 and
    /// thickness 0.05 scales by about 1.058.
    /// </summary>
    private float HoverScaleRatio {
        get { return (apothem + hoverThickness) / apothem; }
    }

    public PolygonCollider2D pCollider;
    private TileOutline pOutline;
    private MeshRenderer rend;

    [HideInInspector]
    public List<Tile> adjTiles;

    private bool previousGoalState;

    protected bool selected;
    protected bool grown;

    public bool isWildcard;

    protected List<Switch> switchesForThisTile;

    private Coroutine transition;

    /// <summary>
    /// One snapshot per user click, pushed before the move is applied, so popping restores the
    /// state from before that click.
    /// </summary>
    protected Stack<TileState> previousTurns;
    private TileState originalState;

    private Coroutine hoverRoutine;

    [HideInInspector]
    public MoveTiles mover;

    /// <summary>
    /// Initialize must run before FindAdjacentTiles, which reads outlineVerts; originalState is
    /// captured before any color change.
    /// </summary>
    void Awake() {
        // Get components
        pCollider = GetComponent<PolygonCollider2D>();
        currentTileScale = tileMesh.transform.localScale;
        pOutline = tileMesh.GetComponentInChildren<TileOutline>();
        rend = GetComponentInChildren<MeshRenderer>();
        palette = Palette.Instance;
        previousTurns = new Stack<TileState>();
        originalState = GetCurrentState();
        mover = gameObject.AddComponent<MoveTiles>();
        mover.self = this;


        Initialize();
        FindAdjacentTiles();
        TileTypeAwake();

        AddAudio();

        Puzzle.PuzzleSolvedEvent += PuzzleSolvedHandler;
        Puzzle.ColorLostEvent += FlashOutlinesToIndicateMistake;

        UserClickEvent += UserClickEventHandler;
        UndoMoveEvent += UndoTileMove;
        ConstructTile();
    }

    private void OnDestroy() {
        Puzzle.PuzzleSolvedEvent -= PuzzleSolvedHandler;
        Puzzle.ColorLostEvent -= FlashOutlinesToIndicateMistake;

        UserClickEvent -= UserClickEventHandler;
        UndoMoveEvent -= UndoTileMove;
    }

    /// <summary>
    /// Gives UserMoveEvent a permanent subscriber, so its bare invocation in PrimaryInput never
    /// meets a null delegate.
    /// </summary>
    static Tile() {
        UserMoveEvent += UserMoveHandler;
    }

    public bool interactable = true;
    protected bool tileIsActive = true;

    private static void UserMoveHandler() {
    }

    protected virtual void AddAudio() {
    }

    void Start() {
        TileTypeInitialization();
        // Seeds previousGoalState so later ReportIfGoalStateHasChanged calls fire only on real
        // transitions.
        if (CurrentGoalState()) {
            previousGoalState = true;
            GoalIsReachedEvents();
        }
    }

    public virtual bool HasColor(ColorState c) {
        return c == tileColor;
    }

    protected virtual void UserClickEventHandler() {
        previousTurns.Push(GetCurrentState());
    }

    protected virtual TileState GetCurrentState() {
        return new TileState(tileColor);
    }

    protected virtual void UndoTileMove() {

        if (previousTurns.Count == 0) {
            Debug.Log("no more undos left");
            return;
        }
        // Every subscribed tile pops in the same UndoMoveEvent, so each returns to its state from
        // before the same click.
        ResetTileTo(previousTurns.Pop());
    }

    protected virtual void ResetTileTo(TileState tileState) {
        if (TileStateChangedFrom(tileState)) {
            // The recorded direction is negated so the color wave runs back toward the tile that
            // sent it.
            SetTileColor(tileState.tileColor, -tileState.colorSource);
            ReportIfGoalStateHasChanged();
        }
    }

    public virtual void ResetToOriginalState() {
        ResetTileTo(originalState);
        previousTurns.Clear();
        // Undoes the collider disabling done by PuzzleSolvedHandler.
        pCollider.enabled = true;
    }

    protected virtual bool TileStateChangedFrom(TileState lastTurn) {
        return (lastTurn.tileColor != tileColor);
    }

    public static void TriggerUndoMove() {
        UndoMoveEvent();
    }

    /// <summary>
    /// A redundant move still nudges inactive neighbors, but fires no events and takes no snapshot.
    /// UserClickEvent must precede Code, because ChangeColorAction peeks the snapshot it pushes.
    /// </summary>
    protected void PrimaryInput(Action Code) {
        if (IsUserMoveValid()) {
            if (!IsUserMoveRedundant()) {
                UserClickEvent();
                Code();
                UserMoveEvent();
            }
            NudgeAnyInactiveNeighbors();
        }
    }

    private void NudgeAnyInactiveNeighbors() {
        for (int i = 0; i < adjTiles.Count; i++) {
            if (!adjTiles[i].tileIsActive) {
                adjTiles[i].Nudge();
            }
        }
    }

    public virtual void PrimaryAction() {
        TileAudioManager.PlayClickSound();
        SpreadColor();
    }

    public void ChangeColorCalledExternally(ColorState newColor,
                                            Tile sourceTile) {
        ChangeColorAction(newColor, sourceTile);
        ReportIfGoalStateHasChanged();
    }

    public void ChangeColorCalledExternally(ColorState newColor,
                                            Vector2 relativePosition) {
        ChangeColorAction(newColor, relativePosition);
        ReportIfGoalStateHasChanged();
    }

    protected virtual void ChangeColorAction(ColorState newColor,
                                             Tile sourceTile) {
        Vector2 relPos = transform.position - sourceTile.transform.position;
        // Peek expects a snapshot already pushed for this click; on an empty Stack it throws
        // InvalidOperationException.
        previousTurns.Peek().colorSource = relPos;
        SetTileColor(newColor, relPos);
    }

    protected virtual void ChangeColorAction(ColorState newColor,
                                             Vector2 relativePosition) {
        SetTileColor(newColor, relativePosition);
    }

    /// <summary>
    /// Returns true if at least one interactable, active neighbor received this tile's color; empty
    /// or inactive tiles send nothing.
    /// </summary>
    protected bool SpreadColor() {
        if (tileColor == ColorState.empty || !tileIsActive) {
            return false;
        }

        bool sentColor = false;
        for (int i = 0; i < adjTiles.Count; i++) {
            if (adjTiles[i].interactable && adjTiles[i].TileIsActive()) {
                adjTiles[i].ChangeColorCalledExternally(tileColor, this);
                sentColor = true;
            }
        }

        return sentColor;
    }

    /// <summary>
    /// Valid only for a colored, active tile with at least one interactable neighbor; that neighbor
    /// need not be active.
    /// </summary>
    public virtual bool IsUserMoveValid() {
        if (tileColor == ColorState.empty || !tileIsActive) {
            return false;
        }

        for (int i = 0; i < adjTiles.Count; i++) {
            if (adjTiles[i].interactable) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Pivot and inactive neighbors are ignored; the move is redundant when every other neighbor
    /// already has this color and, for HoldsTwo neighbors, poolColor also matches tileColor. With
    /// no neighbors left to check, the result is true.
    /// </summary>
    public virtual bool IsUserMoveRedundant() {
        for (int i = 0; i < adjTiles.Count; i++) {
            if (adjTiles[i].TypeOfTile == TileType.Pivot ||
                !adjTiles[i].tileIsActive) {
                continue;
            }

            HoldsTwo HT = adjTiles[i] as HoldsTwo;
            if (adjTiles[i].tileColor != tileColor) {
                return false;
            }
            else if (HT != null && HT.poolColor != HT.tileColor) {
                return false;
            }
        }

        return true;
    }

    public void RemoveTileFromNeighbors(Tile tile) {
        adjTiles.Remove(tile);
    }

    public void AddTileToNeighbors(Tile tile) { adjTiles.Add(tile); }

    public void ToggleTileAlternate() {
        // Nothing to do when the switch power already matches the active flag.
        if (IsPowered() == tileIsActive) {
            return;
        }

        if (IsPowered()) {
            ActivateTile();
        }
        else {
            InactivateTile();
        }
        // Set even when ActivateTile or InactivateTile returned early on a non-interactable tile,
        // so the flag can change without animation.
        tileIsActive = IsPowered();
    }

    public void AddSwitch(Switch s) {
        if (switchesForThisTile == null) {
            switchesForThisTile = new List<Switch>();
        }
        switchesForThisTile.Add(s);
    }

    /// <summary>
    /// Powered if any attached switch reports power. switchesForThisTile exists only after
    /// AddSwitch has run at least once.
    /// </summary>
    public bool IsPowered() {
        bool powered = false;
        for (int i = 0; i < switchesForThisTile.Count; i++) {
            powered = (switchesForThisTile[i].SwitchPower || powered);
        }
        return powered;
    }

    public bool TileIsActive() { return tileIsActive; }

    private void ActivateTile() {
        if (!interactable) {
            return;
        }
        // The scale lerp is shortened by Switch.switchDelay so it ends with the other timing.
        StartCoroutine(LerpCurrentTileScale(
            currentTileScale, Vector3.one, lerpDuration - Switch.switchDelay));
        tileIsActive = true;
    }

    private void InactivateTile() {
        if (!interactable) {
            return;
        }
        StartCoroutine(LerpCurrentTileScale(
            currentTileScale, Vector3.one * inactiveScale,
            lerpDuration - Switch.switchDelay));
        tileIsActive = false;
    }

    public void HighlightOutline() {
        pOutline.Highlight();
    }

    public void StopHighlightingOutline() {
        pOutline.StopHighlighting();
    }

    private void PuzzleSolvedHandler() {
        // Blocks further clicks once solved; OnMouseExit also shrinks the hover scale and clears
        // switch highlights.
        pCollider.enabled = false;
        if (gameObject.activeSelf) {
            OnMouseExit();
        }
    }

    // Initialization functions
    void Initialize() {
        MakeVertices();
        MakeOffsetVertices();
        MakeOutlineVertices();
    }

    void ConstructTile() { TileTypeAddOns(); }

    protected virtual void TileTypeAwake() {}
    protected virtual void TileTypeAddOns() {}
    protected virtual void TileTypeInitialization() {}

    void MakeVertices() {
        // Side count comes from the collider, so the collider's point count must equal the
        // polygon's sides.
        numSides = GetComponent<PolygonCollider2D>().points.Length;
        SideLength = 1;
        vertices = new Vector2[numSides];

        float increment = 360 / numSides;
        // Angle 0 points up and angles run clockwise, given VectorFromAngle's (sin, cos). Odd n
        // gets offset 0, so a vertex points up; even n gets half a step, so a side lies on top:
        // hexagon increment 60, offset 30.
        float angleOffset = (numSides + 1) % 2 * increment / 2.0f;
        for (int i = 0; i < numSides; i++) {
            float angle = angleOffset + i * increment;
            vertices[i] = VectorFromAngle(angle) * radius;
        }
        // Midpoint of one side, so its length is the apothem r·cos(π/n): 0.866 for a hexagon of
        // radius 1.
        apothem = ((vertices[0] + vertices[1]) / 2).magnitude;
    }

    void MakeOffsetVertices() {
        // Apothem shrunk by the gap and half the outline thickness, 0.07 + 0.0325 = 0.1025. The
        // vertices are then scaled by the same ratio so the shape stays regular.
        offsetApothem = apothem - offset - outlineThickness / 2.0f;
        float magnitude = (offsetApothem / apothem) * vertices[0].magnitude;

        offsetVerts = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; i++) {
            offsetVerts[i] = vertices[i].normalized * magnitude;
        }
    }

    void MakeOutlineVertices() {
        outlineVerts = new Vector2[vertices.Length];

        float magnitude = vertices[0].magnitude;
        // Outline vertices sit just inside the gap: apothem − 0.07, scaled the same way.
        float length = apothem - offset;
        float ratio = length / apothem;
        magnitude *= ratio;
        for (int i = 0; i < vertices.Length; i++) {
            outlineVerts[i] = vertices[i].normalized * magnitude;
        }
    }

    public void FindAdjacentTiles() {
        adjTiles = new List<Tile>();

        for (int i = 0; i < vertices.Length; i++) {
            int j = (i + 1) % vertices.Length;

            // Midpoint of each outline side, pushed slightly outward, is the ray origin; the ray
            // points away from the center for offset + outlineThickness local units, converted to
            // world space.
            Vector2 offsetSide = (outlineVerts[i] + outlineVerts[j]) / 2.0f;
            Vector2 point =
                transform.TransformPoint(offsetSide * (1 + offset));
            Vector2 dirVector = transform.TransformVector(
                offsetSide.normalized * (offset + outlineThickness));
            RaycastHit2D hit =
                Physics2D.Raycast(point, dirVector, dirVector.magnitude);
            if (hit.collider != null) {
                Tile otherTile = hit.collider.GetComponent<Tile>();
                if (otherTile != null) {
                    // Two pivot tiles never become neighbors; a pivot and any other type still do.
                    if (TypeOfTile != TileType.Pivot ||
                        otherTile.TypeOfTile != TileType.Pivot) {
                        adjTiles.Add(otherTile);
                    }
                }
            }
        }
    }

    protected void SetTileColor(ColorState newColor) {
        SetTileColor(newColor, Vector2.zero);
    }

    protected void SetTileColor(ColorState newColor,
                                Vector2 relativePosition) {
        // A running transition is cut short and the renderer snaps to the material of the color it
        // was heading to, so the new wave starts from a settled material.
        if (transition != null) {
            HurryUpTransition();
        }

        tileColor = newColor;
        Material newMat = palette.GetTileMat(newColor);
        // Duration scales inversely with radius: a hexagon (radius 1) takes 0.75 s, a square of
        // side 1 (radius ≈0.707) about 1.06 s.
        transition = StartCoroutine(TransitionMaterial(
            newMat, lerpDuration * 1.5f / radius,
            SourcePositionToUV(relativePosition)));
    }

    // Goal State
    public virtual bool CurrentGoalState() {
        // Wildcards always count as reached, and an empty tile never does.
        if (isWildcard) {
            return true;
        }
        if (tileColor == ColorState.empty) {
            return false;
        }
        return (tileColor == goalColor);
    }

    protected void ReportIfGoalStateHasChanged() {
        // Events fire only when the result flips; repeated calls with no change do nothing.
        if (!CurrentGoalState() && previousGoalState) {
            GoalIsNoLongerReachedEvents();
        }
        else if (CurrentGoalState() && !previousGoalState) {
            GoalIsReachedEvents();
        }
        previousGoalState = CurrentGoalState();
    }

    protected virtual void GoalIsReachedEvents() {
        if (isWildcard) {
            return;
        }
        pOutline.Glow();
    }

    protected virtual void GoalIsNoLongerReachedEvents() {
        if (isWildcard) {
            return;
        }
        pOutline.StopGlowing();
    }

    // Coroutines

    IEnumerator TransitionMaterial(Material newMat,
                                   float duration,
                                   Vector2 uvStartPoint) {
        float currentTime = 0f;
        Material startMat = rend.material;
        // The working material takes the target material's _PreColor as its _PostColor, plus a
        // wave origin in UV space.
        startMat.SetColor("_PostColor", newMat.GetColor("_PreColor"));
        startMat.SetFloat("_StartX", uvStartPoint.x);
        startMat.SetFloat("_StartY", uvStartPoint.y);
        startMat.SetFloat("_Dropoff", 0.2f);

        while (currentTime < duration) {
            float lerpTime = currentTime / duration;
            // _Magnitude runs from 0 toward 1.5 over the duration; afterwards the renderer swaps
            // to the target material outright.
            float lerpFraction = lerpTime * 1.5f;
            startMat.SetFloat("_Magnitude", lerpFraction);
            currentTime += Time.deltaTime;
            yield return null;
        }

        rend.material = newMat;
        transition = null;
    }

    private void ResetMaterial() {
        rend.material.SetColor("_PreColor",
                               rend.material.GetColor("_PostColor"));
        rend.material.SetFloat("_StartX", 0.5f);
        rend.material.SetFloat("_StartY", 0.5f);
    }

    /// <summary>
    /// Stopping the coroutine skips its own cleanup, so transition still refers to the stopped
    /// routine until SetTileColor overwrites it.
    /// </summary>
    private void HurryUpTransition() {
        StopCoroutine(transition);
        rend.material = palette.GetTileMat(tileColor);
    }

    /// <summary>
    /// World direction is turned into the tile's local frame first, so rotated tiles place the wave
    /// origin correctly.
    /// </summary>
    private Vector2 SourcePositionToUV(Vector2 worldDirection) {
        return LocalDirectionToUV(
            transform.InverseTransformDirection(worldDirection));
    }

    private Vector2 LocalDirectionToUV(Vector2 localDirection) {
        // No source direction, as with the parameterless SetTileColor, starts the wave at the UV
        // center.
        if (localDirection == Vector2.zero) {
            return 0.5f * Vector2.one;
        }

        localDirection = localDirection.normalized;
        float x = Mathf.Abs(localDirection.x);
        float y = Mathf.Abs(localDirection.y);

        float uvRadius = radius / 1.3f;

        if (x >= y) {
            // Dividing by the larger component puts the direction on a square's edge before
            // scaling. With direction (1,0) and radius 1, uvRadius ≈ 0.769 and the result is
            // (0.115, 0.5): opposite the direction, on the side facing the sender.
            return 0.5f * (Vector2.one - localDirection * uvRadius / x);
        }
        else {
            return 0.5f * (Vector2.one - localDirection * uvRadius / y);
        }
    }

    Vector2 VectorFromAngle(float a) {
        a *= Mathf.Deg2Rad;
        return new Vector2(Mathf.Sin(a), Mathf.Cos(a));
    }

    protected virtual void OnMouseEnter() {
        if (!enabled) {
            return;
        }
        selected = true;

        // Hover growth waits until the entry animation has finished, and empty tiles do not grow.
        if (grown && Hoverable) {
            EnlargeTileOnHover();
        }
        if (HasSwitch) {
            HighlightSwitches();
        }
    }

    protected virtual void OnMouseExit() {
        if (!enabled) {
            return;
        }
        selected = false;

        if (grown) {
            ShrinkTileToDefault();
        }
        if (HasSwitch) {
            StopHighlightSwitches();
        }
    }

    public Coroutine EnlargeTileOnHover() {
        StopMyCoroutine(hoverRoutine);
        // Starts from the current hoverThickness, so reversing mid-animation doesn't jump.
        hoverRoutine = StartCoroutine(LerpHoverScale(hoverThickness, 0.05f));
        return hoverRoutine;
    }

    public Coroutine ShrinkTileToDefault() {
        StopMyCoroutine(hoverRoutine);
        hoverRoutine = StartCoroutine(LerpHoverScale(hoverThickness, 0f));
        return hoverRoutine;
    }

    private bool HasSwitch { get { return (switchesForThisTile != null); } }

    protected virtual bool Hoverable { get { return tileColor != ColorState.empty; } }

    private void HighlightSwitches() {
        for (int i = 0; i < switchesForThisTile.Count; i++) {
            switchesForThisTile[i].HighlightFromTile(this);
        }
    }

    private void StopHighlightSwitches() {
        for (int i = 0; i < switchesForThisTile.Count; i++) {
            switchesForThisTile[i].StopHighlightFromTile(this);
        }
    }

    public virtual void OnMouseDown() {
        if (!enabled) { return; }
        // Wraps PrimaryAction so the validity, redundancy, snapshot and event sequence runs around
        // it.
        PrimaryInput(delegate { PrimaryAction(); });
    }

    protected void HoverScaleReset() {
        hoverThickness = 0f;
        UpdateTileScale();
    }

    public virtual void EnterByGrowing() {
        Vector3 endScale = Vector3.one;
        // Zeroed at once so the tile stays hidden during LerpGrow's random delay.
        tileMesh.transform.localScale = Vector3.zero;
        StartCoroutine(LerpGrow(Vector3.zero, endScale, growDuration,
                                palette.tileGrowCurve, true));
    }

    public virtual void LeaveByShrinking() {
        // Unity cannot start a coroutine on an inactive GameObject.
        if (gameObject.activeSelf) {
            StartCoroutine(LerpGrow(tileMesh.transform.localScale, Vector3.zero,
                                    leaveDuration,
                                    Palette.Instance.uiTransitionCurve, false));
        }
    }

    IEnumerator LerpGrow(Vector3 start, Vector3 end, float duration,
                         AnimationCurve curve, bool audio) {
        float currentTime = 0;
        // Random delay of up to 0.5 s staggers tiles entering or leaving together.
        float waitingPeriod = UnityEngine.Random.Range(0f, 0.5f);
        yield return new WaitForSeconds(waitingPeriod);

        while (currentTime < duration) {
            float lerpTime = currentTime / duration;
            float lerpFraction = curve.Evaluate(lerpTime);

            currentTileScale = start + (end - start) * lerpFraction;
            UpdateTileScale();

            currentTime += Time.deltaTime;
            yield return null;
        }

        currentTileScale = end;
        UpdateTileScale();

        // Set at the end of both growing and shrinking; OnMouseEnter/Exit and
        // InactivateAfterGrowth depend on it.
        grown = true;
    }

    private IEnumerator LerpCurrentTileScale(Vector3 start, Vector3 end,
                                             float duration) {
        float currentTime = 0;
        while (currentTime < duration) {
            float lerpTime = currentTime / duration;
            // Quadratic ease-in: halfway through the time the scale has moved a quarter of the
            // way.
            float lerpFraction = lerpTime * lerpTime;

            currentTileScale = Vector3.Lerp(start, end, lerpFraction);

            UpdateTileScale();

            currentTime += Time.deltaTime;
            yield return null;
        }

        currentTileScale = end;

        UpdateTileScale();
    }

    private IEnumerator LerpHoverScale(float start, float end) {
        float currentTime = 0;
        while (currentTime < hoverDuration) {
            float lerpTime = currentTime / hoverDuration;
            // Smoothstep, 3t² − 2t³: eases in and out, reaching 0.5 at t = 0.5.
            float lerpFraction = lerpTime * lerpTime * (3 - 2 * lerpTime);

            hoverThickness = Mathf.Lerp(start, end, lerpFraction);

            UpdateTileScale();

            currentTime += Time.deltaTime;
            yield return null;
        }

        hoverThickness = end;

        UpdateTileScale();
    }

    public IEnumerator InactivateAfterGrowth() {
        // Marked inactive at once so click logic treats it as inactive, but it shrinks only after
        // growing in; skipped if reactivated meanwhile.
        tileIsActive = false;
        yield return new WaitUntil(() => grown);
        if (!tileIsActive) {
            InactivateTile();
        }
    }

    void UpdateTileScale() {
        tileMesh.transform.localScale = currentTileScale * HoverScaleRatio;
    }

    protected void Nudge() {
        StartCoroutine(NudgeRoutine(nudgeMagnitude, nudgeDuration));
        TileAudioManager.PlayNudgeSound();
    }

    private IEnumerator NudgeRoutine(float magnitude, float duration) {
        float time = 0f;
        Transform t = tileMesh.transform;

        while (time < duration) {
            // Each frame jitters the mesh to a random point within 0.05 local units, then it is
            // returned to center.
            t.localPosition = UnityEngine.Random.insideUnitCircle * magnitude;
            time += Time.deltaTime;
            yield return null;
        }

        t.localPosition = Vector3.zero;
    }

    private void FlashOutlinesToIndicateMistake(List<ColorState> colors) {
        // Flashes only if the lost colors include this tile's goal color.
        if (colors.Contains(goalColor)) {
            pOutline.Flash();
        }
    }
}

/*
 * Drives an 8x8 grid of ControllRect cells: it groups the 64 flat entries into rows, activates the
 * top-left square that matches the bundle type, sizes and lays out the cells, animates them in,
 * and fires missiles from the cells the player has chosen. Start builds the row lists over several
 * frames, and every layout and animation method reads those lists, so they must exist before any
 * of those methods runs. The cell edge length is kept in the shared temp_size field, which each
 * sizing method overwrites before it positions cells. LauncherMissile compares the chosen launcher
 * indices in _ListReadyNum with the locked-on enemy's block destinations. It either fires a
 * matching volley or fires everything and starts the game-over path, whose coroutine ends the
 * per-row pour loops through _IsGameOverAnimationDone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single scene instance, reached through MonoSingleton&lt;ControllManager&gt;.instance in the same
/// way this class reaches InGameManager, UIManager, ObjectPool and the other managers.
/// </summary>
public class ControllManager : MonoSingleton<ControllManager>
{
    /// <summary>
    /// Flat list of cells in row-major order: index a sits at row a / 8 and column a % 8. The
    /// grouping and sizing code reads indices 0 to 63, so the list needs at least 64 entries.
    /// </summary>
    public List<ControllRect> _ListControllRect;
    /// <summary>
    /// Eight rows of eight sprites taken from _ListControllRect, where row a, column b holds flat
    /// entry a * 8 + b. All layout and animation code walks this list.
    /// </summary>
    public List<List<UISprite>> _ListControllAlignment;
    /// <summary>
    /// Same rows as _ListControllAlignment, but holding the ControllRect components; the pour
    /// animation reads one row of it by index.
    /// </summary>
    public List<List<ControllRect>> _ListControllRectAlignment;

    public BULLET_SKIN skinType;

    /// <summary>
    /// Missiles popped from the pool and enrolled but not yet fired. Entries can outlive a
    /// LauncherMissile call when no volley fires during it.
    /// </summary>
    public List<GameObject> _ListReadyForLauncherBullet = new List<GameObject>();
    /// <summary>
    /// Launcher indices chosen by the player. Each one is compared with enemy block destinations,
    /// used as an index into the launcher and target transform lists, and cast to CUBE_TYPE.
    /// </summary>
    public List<int> _ListReadyNum;

    /// <summary>
    /// Cell GameObjects that were active at the last SetCurPhaseForController call; the random gem
    /// pick draws from this list.
    /// </summary>
    public List<GameObject> _ListCurActiveControllRectObj;
    /// <summary>
    /// Sprites whose alpha the sizing methods set to 1 and ResetController sets to 0;
    /// ResetControllRect also resets their positions.
    /// </summary>
    public List<GameObject> _ListAnimateOrder;

    public Transform _ControllerUI;
    /// <summary>
    /// Position of _ControllerUI captured in Start. Types below T4X4 restore it, while larger types
    /// shift the panel relative to wherever it currently is.
    /// </summary>
    private Vector3 _ControllerUIOriginPos = new Vector3();

    /// <summary>
    /// Cached waits reused by the coroutines: 0.05 s between row pours, 0.1 s between row groupings
    /// and appear steps, and 1.5 s before game over is declared.
    /// </summary>
    private WaitForSeconds delay_005 = new WaitForSeconds(0.05f);
    private WaitForSeconds delay_15 = new WaitForSeconds(1.5f);

    /// <summary>
    /// Once this is true, every OnControllerPour loop stops on its next frame, and any pour started
    /// while it stays true exits at once.
    /// </summary>
    [HideInInspector] public bool _IsGameOverAnimationDone = false;

    protected InGameManager _gameManagerInstance;

    /// <summary>
    /// Cell edge length from the most recent sizing call; each sizing method overwrites it before
    /// positioning cells.
    /// </summary>
    private int temp_size = 400;
    /// <summary>
    /// Fraction of the cell size given to each cell's box collider; for example, a 400-unit cell
    /// gets a 340-unit collider.
    /// </summary>
    private float temp_boxper = 0.85f;

    public bool _IsSetGemRect = false;
    /// <summary>
    /// When false, ResetGemControllrect does nothing, so existing gem generators survive the reset
    /// inside SetControllerGem.
    /// </summary>
    public bool _IsResetGem = true;
    void Start()
    {
        // Cached for LauncherMissile, which reads the lock-on target and the launcher and target
        // transform lists through it.
        _gameManagerInstance = MonoSingleton<InGameManager>.instance;
        // Started by name. The row lists stay null until its first step runs, and UIManager is
        // told that loading is done only after all eight rows exist.
        StartCoroutine("SetControllAlignmentForAll");

        _ControllerUIOriginPos = _ControllerUI.localPosition;
    }

    WaitForSeconds delay_01 = new WaitForSeconds(0.1f);
    public void OnNextPhase()
    {
        // Rebuilds the active square and plays the grow animation for the bundle type that
        // InGameManager currently holds.
        AddController(MonoSingleton<InGameManager>.instance._CurBundleType);
    }
    /// <summary>
    /// Groups eight consecutive flat entries into each row, with a 0.1 s wait between rows: rows 0
    /// to 7 take indices 0-7, 8-15, and so on up to 56-63. The break comes as soon as the offset
    /// reaches 64, so there are seven waits, not eight.
    /// </summary>
    IEnumerator SetControllAlignmentForAll()
    {
        _ListControllAlignment = new List<List<UISprite>>();
        _ListControllRectAlignment = new List<List<ControllRect>>();
        // Starts as a fresh empty list; only SetCurPhaseForController fills it.
        _ListCurActiveControllRectObj = new List<GameObject>();
        int temp_index = 0;
        while(true)
        {
            List<UISprite> temp_ListSprite = new List<UISprite>();
            List<ControllRect> temp_ListControllRect = new List<ControllRect>();
            for(int a = 0; a < 8; a++)
            {
                temp_ListSprite.Add(_ListControllRect[a+temp_index].gameObject.GetComponent<UISprite>());
                temp_ListControllRect.Add(_ListControllRect[a + temp_index].gameObject.GetComponent<ControllRect>());
            }
            _ListControllAlignment.Add(temp_ListSprite);
            _ListControllRectAlignment.Add(temp_ListControllRect);
            temp_index += 8;

            if (temp_index >= 64) break;
            yield return delay_01;
        }
        MonoSingleton<UIManager>.instance._IsControllerLoading = false;
    }

    /// <summary>
    /// Refreshes the active-cell list from activeSelf. SetControllerSize and AddController call it
    /// right after toggling cells, so it has to follow any change to which cells are active.
    /// </summary>
    public void SetCurPhaseForController()
    {
        _ListCurActiveControllRectObj.Clear();
        int temp_rectcnt = _ListControllRect.Count;
        for (int a = 0; a < temp_rectcnt; a++)
        {
            if (_ListControllRect[a].gameObject.activeSelf)
                _ListCurActiveControllRectObj.Add(_ListControllRect[a].gameObject);
        }
    }

    /// <summary>
    /// Synchronous version of the sprite grouping in SetControllAlignmentForAll. It leaves
    /// _ListControllRectAlignment as it was, so SetControllRectAlignment must follow it when the
    /// ControllRect rows are needed as well.
    /// </summary>
    public void SetControllAlignment()
    {
        _ListControllAlignment = new List<List<UISprite>>();
        int temp_index = 0;
        while (true)
        {
            List<UISprite> temp_ListSprite = new List<UISprite>();
            for (int a = 0; a < 8; a++)
            {
                temp_ListSprite.Add(_ListControllRect[a + temp_index].gameObject.GetComponent<UISprite>());
            }
            _ListControllAlignment.Add(temp_ListSprite);
            temp_index += 8;

            if (temp_index >= 64) break;
        }
    }

    /// <summary>
    /// Rebuilds the ControllRect rows by looking up the component on each sprite already in
    /// _ListControllAlignment, so the result mirrors whatever grouping that list holds now.
    /// </summary>
    public void SetControllRectAlignment()
    {
        _ListControllRectAlignment = new List<List<ControllRect>>();
        int temp_indexcnt = _ListControllAlignment.Count;
        for (int a = 0; a < temp_indexcnt; a++)
        {
            List<ControllRect> temp_ListControllRect = new List<ControllRect>();
            int temp_cnt = _ListControllAlignment[a].Count;
            for (int b = 0; b < temp_cnt; b++)
            {
                temp_ListControllRect.Add(_ListControllAlignment[a][b].gameObject.GetComponent<ControllRect>());
            }
            _ListControllRectAlignment.Add(temp_ListControllRect);
        }
    }

    /// <summary>
    /// Leads to a camera shake, a 1.5 s pause and then InGameManager.GameOver(true).
    /// </summary>
    public void OnGameOverAnimation()
    {
        StartCoroutine("StartGameOverAnimation");
    }

    int temp_random;
    /// <summary>
    /// Gives one active cell the gem generator flag about half the time. Range(0, 100) yields 0 to
    /// 99 and values 51 to 99 return early, so 51 of 100 rolls go on to pick a cell. The pick draws
    /// from _ListCurActiveControllRectObj, so that list needs at least one entry.
    /// </summary>
    public void SetAcquireGemControllrect()
    {
        temp_random = UnityEngine.Random.Range(0, 100);

        if (temp_random > 50) return;

        temp_random = UnityEngine.Random.Range(0, _ListCurActiveControllRectObj.Count);
        _ListCurActiveControllRectObj[temp_random].GetComponent<ControllRect>().IsGemGenerator = true;
    }

    /// <summary>
    /// Pays out each active cell flagged _IsGetGem. For each one it shows the pooled gem effect at
    /// the cell and clears the flag so the cell is not paid twice. It then adds one to
    /// InGameManager._CurGem and saves the coin data once per cell.
    /// </summary>
    public void GetGem()
    {
        int temp_cnt = _ListControllRect.Count;
        for (int a = 0; a < temp_cnt; a++)
        {
            if (_ListControllRect[a].gameObject.activeSelf)
            {
                if (_ListControllRect[a]._IsGetGem)
                {
                    // 이펙트
                    GameObject temp_Controllrecteffect = MonoSingleton<ObjectPool>.instance.PopFromPool("AcGemUI");
                    temp_Controllrecteffect.GetComponent<MultiScoreUI>().ShowGainGemEffect(_ListControllRect[a].transform);

                    _ListControllRect[a]._IsGetGem = false;
                    MonoSingleton<InGameManager>.instance._CurGem++;
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.COIN,
                        MonoSingleton<InGameManager>.instance.AddingGem, -1);
                }
            }
        }
    }

    /// <summary>
    /// Clears gem generator flags on active cells only; inactive cells keep their flag until a
    /// later reset finds them active.
    /// </summary>
    public void ResetGemControllrect()
    {
        if (!_IsResetGem) return;

        _IsSetGemRect = false;
        int temp_cnt = _ListControllRect.Count;
        for (int a = 0; a < temp_cnt; a++)
        {
            if (_ListControllRect[a].gameObject.activeSelf)
                _ListControllRect[a].IsGemGenerator = false;
        }
    }

    /// <summary>
    /// Pays out pending gems with the effect and a save, like GetGem, but does not add to _CurGem
    /// and ignores _IsResetGem. It also clears the generator flag on every active cell.
    /// </summary>
    public void ResetAcquireGemControllrect()
    {
        _IsSetGemRect = false;
        int temp_cnt = _ListControllRect.Count;
        for (int a = 0; a < temp_cnt; a++)
        {
            if (_ListControllRect[a].gameObject.activeSelf)
            {
                if (_ListControllRect[a]._IsGetGem)
                {
                    // 이펙트
                    GameObject temp_Controllrecteffect = MonoSingleton<ObjectPool>.instance.PopFromPool("AcGemUI");
                    temp_Controllrecteffect.GetComponent<MultiScoreUI>().ShowGainGemEffect(_ListControllRect[a].transform);

                    _ListControllRect[a]._IsGetGem = false;
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.COIN,
                        MonoSingleton<InGameManager>.instance.AddingGem, -1);

                }
                _ListControllRect[a].IsGemGenerator = false;
            }
        }
    }


    /// <summary>
    /// Starts one pour per row, from the row numbered by the current bundle type down to row 0,
    /// 0.05 s apart. For example, a value of 4 starts rows 4, 3, 2, 1 and 0 over 0.2 s. That row
    /// number must stay below 8.
    /// </summary>
    IEnumerator OnControllerPourSingle()
    {
        int temp_index = (int)MonoSingleton<InGameManager>.instance._CurBundleType;
        while(true)
        {
            if (temp_index < 0)
                break;
            StartControllerPour(temp_index--);
            yield return delay_005;
        }
    }


    /// <summary>
    /// Flags the game-over sequence on InGameManager before the shake. After 1.5 s it sets the done
    /// flag, which ends all pour loops, and only then calls GameOver.
    /// </summary>
    IEnumerator StartGameOverAnimation()
    {
        MonoSingleton<InGameManager>.instance._IsGameOverdirecting = true;
        MonoSingleton<GameCamera>.instance.ShakeCamera();

        yield return delay_15;
        _IsGameOverAnimationDone = true;

        MonoSingleton<InGameManager>.instance.GameOver(true);
    }

    public void StartControllerPour(int index)
    {
        // Started by name with the row as its argument, so several rows can pour at the same time.
        StartCoroutine("OnControllerPour", index);
    }

    /// <summary>
    /// Calls StartAnimation on every active cell of the row once per frame until the game-over
    /// animation is done; inactive cells are skipped.
    /// </summary>
    IEnumerator OnControllerPour(int index)
    {
        while (true)
        {
            if (_IsGameOverAnimationDone)
                break;
            int temp_cnt = _ListControllRectAlignment[index].Count;
            for(int a = 0; a < temp_cnt; a++)
            {
                if (_ListControllRectAlignment[index][a].gameObject.activeSelf)
                {
                    _ListControllRectAlignment[index][a].StartAnimation();
                }
                else
                {
                    continue;
                }
            }
            yield return null;
        }
    }

    public void ResetControllRect()
    {
        int temp_boxcnt = _ListAnimateOrder.Count;
        for(int a = 0; a < temp_boxcnt; a++)
        {
            _ListAnimateOrder[a].GetComponent<ControllRect>().ResetPosition();
        }
    }

    /// <summary>
    /// Deselects all 64 cells, active or not, by clearing both their state and their selection
    /// flag.
    /// </summary>
    public void SetCanceledRect()
    {
        int temp_boxcnt = _ListControllRect.Count;
        for (int a = 0; a < temp_boxcnt; a++)
        {
            _ListControllRect[a].SetRectState(false);
            _ListControllRect[a].IsSelect = false;
        }
    }

    /// <summary>
    /// Shared scratch fields. temp_objcnt is reassigned by the sizing methods and by
    /// LauncherMissile, so its value is only meaningful inside the method that last set it.
    /// </summary>
    float temp_boxsize;
    int temp_objcnt;
    int temp_readycnt;
    /// <summary>
    /// Lays out the grid for bType and sizes the colliders. The first switch picks the previous
    /// type's cell size and the second picks the current one; for the smallest type temp_presize
    /// stays 0.
    /// </summary>
    public void SetControllerRectSize(BUNDLE_TYPE bType)
    {
        float temp_presize = 0;

        switch (bType)
        {
            case BUNDLE_TYPE.T4X4:
                temp_presize = ControllerSize.T3X3; break;
            case BUNDLE_TYPE.T5X5:
                temp_presize = ControllerSize.T4X4; break;
            case BUNDLE_TYPE.T6X6:
                temp_presize = ControllerSize.T5X5; break;
            case BUNDLE_TYPE.T7X7:
                temp_presize = ControllerSize.T6X6; break;
        }

        switch (bType)
        {
            case BUNDLE_TYPE.T3X3: temp_size = ControllerSize.T3X3; break;
            case BUNDLE_TYPE.T4X4: temp_size = ControllerSize.T4X4; break;
            case BUNDLE_TYPE.T5X5: temp_size = ControllerSize.T5X5; break;
            case BUNDLE_TYPE.T6X6: temp_size = ControllerSize.T6X6; break;
            case BUNDLE_TYPE.T7X7: temp_size = ControllerSize.T7X7; break;
        }
        temp_boxsize = temp_size * temp_boxper;

        if(bType >= BUNDLE_TYPE.T4X4)
        {
            Vector3 temp_Pos = _ControllerUI.localPosition;
            // Shifts the panel by half the size change, relative to its current position. With a
            // previous size of 100 and a new size of 80, the difference is 10, so x drops by 10
            // and y rises by 10. Calling this twice for the same type shifts the panel twice.
            float temp_differenceCalc = (temp_presize - temp_size) * 0.5f;
            temp_Pos.x -= temp_differenceCalc;
            temp_Pos.y += temp_differenceCalc;
            _ControllerUI.localPosition = temp_Pos;
        }
        else
        {
            // Types ordered below T4X4 snap back to the position recorded in Start instead of
            // shifting.
            _ControllerUI.localPosition = _ControllerUIOriginPos;
            
        }

        /////////  크기 및 위치 설정
        int temp_alignIdx = _ListControllAlignment.Count;

        // Cells are visited row by row, so a cell's left neighbour and the cell above it are
        // already placed when it is positioned. Cell (0,0) keeps its position and anchors the
        // whole grid.
        for (int a = 0; a < temp_alignIdx; a++)
        {
            int temp_rectIdx = _ListControllAlignment[a].Count;
            for (int b = 0; b < temp_rectIdx; b++)
            {
                _ListControllAlignment[a][b].width = temp_size;
                _ListControllAlignment[a][b].height = temp_size;

                if (b != 0)
                {
                    Vector3 temp_vec = _ListControllAlignment[a][b-1].gameObject.transform.localPosition;

                    temp_vec.x += temp_size;
                    _ListControllAlignment[a][b].gameObject.transform.localPosition = temp_vec;

                    _ListControllAlignment[a][b].gameObject.GetComponent<ControllRect>().SetOriginPos();
                }

                // For rows after the first, this step overwrites the column step and takes x from
                // the cell above, so every column lines up with row 0. For example, cell (2,3)
                // ends up at cell (0,3) moved down by two sizes.
                if (a != 0)
                {
                    Vector3 temp_vec = _ListControllAlignment[a-1][b].gameObject.transform.localPosition;

                    temp_vec.y -= temp_size;
                    _ListControllAlignment[a][b].gameObject.transform.localPosition = temp_vec;

                    _ListControllAlignment[a][b].gameObject.GetComponent<ControllRect>().SetOriginPos();
                }

                // Every cell, including (0,0), gets a collider of the current box size.
                _ListControllAlignment[a][b].gameObject.GetComponent<ControllRect>().SetBoxCollider(temp_boxsize);

            }

        }

        temp_objcnt = _ListAnimateOrder.Count;
        for (int a = 0; a < temp_objcnt; a++)
        {
            _ListAnimateOrder[a].GetComponent<UISprite>().alpha = 1f;

        }
    }

    /// <summary>
    /// Same layout as SetControllerRectSize, but with no panel shift, no collider sizing and no
    /// temp_boxsize update. OnAnimatedAddRect uses it to put the grid back at the previous type's
    /// size as the starting point of the animation.
    /// </summary>
    public void SetControllerRectSizeForNextStage(BUNDLE_TYPE bType)
    {
        float temp_presize = 0;

        switch (bType)
        {
            case BUNDLE_TYPE.T4X4:
                temp_presize = ControllerSize.T3X3; break;
            case BUNDLE_TYPE.T5X5:
                temp_presize = ControllerSize.T4X4; break;
            case BUNDLE_TYPE.T6X6:
                temp_presize = ControllerSize.T5X5; break;
            case BUNDLE_TYPE.T7X7:
                temp_presize = ControllerSize.T6X6; break;
        }

        switch (bType)
        {
            case BUNDLE_TYPE.T3X3: temp_size = ControllerSize.T3X3; break;
            case BUNDLE_TYPE.T4X4: temp_size = ControllerSize.T4X4; break;
            case BUNDLE_TYPE.T5X5: temp_size = ControllerSize.T5X5; break;
            case BUNDLE_TYPE.T6X6: temp_size = ControllerSize.T6X6; break;
            case BUNDLE_TYPE.T7X7: temp_size = ControllerSize.T7X7; break;
        }

        /////////  크기 및 위치 설정
        int temp_alignIdx = _ListControllAlignment.Count;

        for (int a = 0; a < temp_alignIdx; a++)
        {
            int temp_rectIdx = _ListControllAlignment[a].Count;
            for (int b = 0; b < temp_rectIdx; b++)
            {
                _ListControllAlignment[a][b].width = temp_size;
                _ListControllAlignment[a][b].height = temp_size;

                

                if (b != 0)
                {
                    Vector3 temp_vec = _ListControllAlignment[a][b-1].gameObject.transform.localPosition;

                    temp_vec.x += temp_size;
                    _ListControllAlignment[a][b].gameObject.transform.localPosition = temp_vec;

                    _ListControllAlignment[a][b].gameObject.GetComponent<ControllRect>().SetOriginPos();
                }

                if (a != 0)
                {
                    Vector3 temp_vec = _ListControllAlignment[a-1][b].gameObject.transform.localPosition;

                    temp_vec.y -= temp_size;
                    _ListControllAlignment[a][b].gameObject.transform.localPosition = temp_vec;

                    _ListControllAlignment[a][b].gameObject.GetComponent<ControllRect>().SetOriginPos();
                }

            }

        }

        temp_objcnt = _ListAnimateOrder.Count;
        for (int a = 0; a < temp_objcnt; a++)
        {
            _ListAnimateOrder[a].GetComponent<UISprite>().alpha = 1f;

        }
    }

    /// <summary>
    /// Hides the animate-order sprites and collapses every cell to 70 by 70 at local zero. The
    /// origin positions stored in the cells are not updated here.
    /// </summary>
    public void ResetController()
    {
        temp_objcnt = _ListAnimateOrder.Count;
        for (int a = 0; a < temp_objcnt; a++)
        {
            _ListAnimateOrder[a].GetComponent<UISprite>().alpha = 0f;
        }

        int temp_alignIdx = _ListControllAlignment.Count;

        for (int a = 0; a < temp_alignIdx; a++)
        {
            int temp_rectIdx = _ListControllAlignment[a].Count;
            for (int b = 0; b < temp_rectIdx; b++)
            {
                _ListControllAlignment[a][b].width = 70;
                _ListControllAlignment[a][b].height = 70;

                _ListControllAlignment[a][b].gameObject.transform.localPosition = Vector3.zero;
            }

        }
    }

    bool isAllReady = true;
    /// <summary>
    /// Pushes rows sideways for the entry animation. The flag flips at the start of each row, so
    /// rows 0, 2, 4 and 6 move 800 to the left and rows 1, 3, 5 and 7 move 800 to the right.
    /// Calling this twice doubles the offset.
    /// </summary>
    public void ReadyStartGameToControllUI()
    {
        bool temp_horizontal = false;

        int temp_alignIdx = _ListControllAlignment.Count;

        for (int a = 0; a < temp_alignIdx; a++)
        {
            if (temp_horizontal)
                temp_horizontal = false;
            else
                temp_horizontal = true;


            int temp_rectIdx = _ListControllAlignment[a].Count;
            for (int b = 0; b < temp_rectIdx; b++)
            {
                if (temp_horizontal)
                {
                    Vector3 temp_vec = _ListControllAlignment[a][b].gameObject.transform.localPosition;
                    temp_vec.x += -800;
                    _ListControllAlignment[a][b].gameObject.transform.localPosition = temp_vec;
                }
                else
                {
                    Vector3 temp_vec = _ListControllAlignment[a][b].gameObject.transform.localPosition;
                    temp_vec.x += 800;
                    _ListControllAlignment[a][b].gameObject.transform.localPosition = temp_vec;

                }
                
            }
        }

    }

    public void StartAnimationStartControllUI()
    {
        StartCoroutine("OnAnimationStartControllUI");
    }

    /// <summary>
    /// Each frame moves every cell 15% of its remaining distance toward its stored origin; both
    /// branches do the same thing. Because the step is per frame, the speed depends on frame rate:
    /// after 10 frames a cell that started 800 away is still about 157 away. Once a second has
    /// accumulated, the cells snap to their origins and the coroutine ends.
    /// </summary>
    IEnumerator OnAnimationStartControllUI()
    {
        float temp_dTime = 0;
        while (true)
        {
            temp_dTime += Time.deltaTime;

            bool temp_horizontal = false;

            int temp_alignIdx = _ListControllAlignment.Count;

            for (int a = 0; a < temp_alignIdx; a++)
            {
                if (temp_horizontal)
                    temp_horizontal = false;
                else
                    temp_horizontal = true;

                int temp_rectIdx = _ListControllAlignment[a].Count;
                for (int b = 0; b < temp_rectIdx; b++)
                {
                    if (temp_horizontal)
                    {
                        _ListControllAlignment[a][b].gameObject.transform.localPosition =
        Vector3.Lerp(_ListControllAlignment[a][b].gameObject.transform.localPosition,
        _ListControllAlignment[a][b].gameObject.GetComponent<ControllRect>().GetOriginPos(), 0.15f);
                    }
                    else
                    {
                        _ListControllAlignment[a][b].gameObject.transform.localPosition =
        Vector3.Lerp(_ListControllAlignment[a][b].gameObject.transform.localPosition,
        _ListControllAlignment[a][b].gameObject.GetComponent<ControllRect>().GetOriginPos(), 0.15f);

                    }

                }

            }

            if (temp_dTime >= 1)
            {

                int temp_alignIdx2 = _ListControllAlignment.Count;

                for (int a = 0; a < temp_alignIdx2; a++)
                {
                    if (temp_horizontal)
                        temp_horizontal = false;
                    else
                        temp_horizontal = true;

                    int temp_rectIdx = _ListControllAlignment[a].Count;
                    for (int b = 0; b < temp_rectIdx; b++)
                    {
                        if (temp_horizontal)
                        {
                            _ListControllAlignment[a][b].gameObject.transform.localPosition =
                                _ListControllAlignment[a][b].gameObject.GetComponent<ControllRect>().GetOriginPos();
                        }
                        else
                        {
                            _ListControllAlignment[a][b].gameObject.transform.localPosition =
                                _ListControllAlignment[a][b].gameObject.GetComponent<ControllRect>().GetOriginPos();

                        }
                    }
                }
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Keeps cells inside the top-left square whose side is the integer value of bType and
    /// deactivates the rest. With a value of 4, index 27 (row 3, column 3) stays on, while index 28
    /// (row 3, column 4) and index 32 (row 4, column 0) are turned off.
    /// </summary>
    public void SetControllerSize(BUNDLE_TYPE bType)
    {
        int temp_row = 0;
        int temp_col = 0;
        int temp_indexnum = (int)bType;
        int temp_rectcnt = _ListControllRect.Count;
        for (int a = 0; a < temp_rectcnt; a++)
        {
            // Each cell is activated first and then turned off if it lies outside the square, so
            // an outside cell toggles twice within one call.
            _ListControllRect[a].gameObject.SetActive(true);

            temp_row = a / 8;
            temp_col = a % 8;

            if (temp_row >= temp_indexnum || temp_col >= temp_indexnum)
            {
                _ListControllRect[a].gameObject.SetActive(false);
            }
        }
        SetCurPhaseForController();
    }

    /// <summary>
    /// Same activation as SetControllerSize, followed by the grow animation.
    /// </summary>
    public void AddController(BUNDLE_TYPE bType)
    {
        int temp_row = 0;
        int temp_col = 0;
        int temp_indexnum = (int)bType;
        int temp_rectcnt = _ListControllRect.Count;

        for (int a = 0; a < temp_rectcnt; a++)
        {
            _ListControllRect[a].gameObject.SetActive(true);

            temp_row = a / 8;
            temp_col = a % 8;

            if (temp_row >= temp_indexnum || temp_col >= temp_indexnum)
            {
                _ListControllRect[a].gameObject.SetActive(false);
            }
        }
        SetCurPhaseForController();
        StartCoroutine("OnAnimatedAddRect", bType);
    }

    /// <summary>
    /// Grows the grid to bType, with n as the integer value of bType. It first records target sizes
    /// and positions by laying out at the new size. It then puts the cells back at the previous
    /// type's layout and hides the new edge row and column. Finally it animates sizes and positions
    /// toward the targets while the edge appears in 2n - 1 steps.
    /// </summary>
    IEnumerator OnAnimatedAddRect(BUNDLE_TYPE bType)
    {
        float temp_presize = 0;

        int temp_bType = (int)bType;

        switch (bType)
        {
            case BUNDLE_TYPE.T4X4:
                temp_presize = ControllerSize.T3X3; break;
            case BUNDLE_TYPE.T5X5:
                temp_presize = ControllerSize.T4X4; break;
            case BUNDLE_TYPE.T6X6:
                temp_presize = ControllerSize.T5X5; break;
            case BUNDLE_TYPE.T7X7:
                temp_presize = ControllerSize.T6X6; break;
        }

        switch (bType)
        {
            case BUNDLE_TYPE.T3X3: temp_size = ControllerSize.T3X3; break;
            case BUNDLE_TYPE.T4X4: temp_size = ControllerSize.T4X4; break;
            case BUNDLE_TYPE.T5X5: temp_size = ControllerSize.T5X5; break;
            case BUNDLE_TYPE.T6X6: temp_size = ControllerSize.T6X6; break;
            case BUNDLE_TYPE.T7X7: temp_size = ControllerSize.T7X7; break;
        }
        temp_boxsize = temp_size * temp_boxper;

        // Same half-difference shift as SetControllerRectSize, written as pre/2 - size/2. Types
        // below T4X4 leave the panel where it is here.
        if (bType >= BUNDLE_TYPE.T4X4)
        {
            Vector3 temp_Pos = _ControllerUI.localPosition;
            float temp_differenceCalc = (temp_presize * 0.5f) - (temp_size * 0.5f);
            temp_Pos.x -= temp_differenceCalc;
            temp_Pos.y += temp_differenceCalc;
            _ControllerUI.localPosition = temp_Pos;
        }


        // Target size and position for each cell, in the same row and column shape as
        // _ListControllAlignment; OnMoveController reads it.
        List<List<TempControllerInfo>> temp_List = new List<List<TempControllerInfo>>();

        int temp_ListAlignmentIdx = _ListControllAlignment.Count;




        for (int a = 0; a < temp_ListAlignmentIdx; a++)
        {
            List<TempControllerInfo> temp_ListInfo = new List<TempControllerInfo>();
            int temp_ListRectIdx = _ListControllAlignment[a].Count;
            for (int b = 0; b < temp_ListRectIdx; b++)
            {
                TempControllerInfo temp_Info = new TempControllerInfo();

                temp_Info._size = temp_size;

                // Cells are moved to the target layout here so that later cells can chain off
                // them. The values that matter are the recorded ones, because the layout is
                // replaced further down.
                _ListControllAlignment[a][b].width = temp_size;
                _ListControllAlignment[a][b].height = temp_size;

                if (b != 0)
                {
                    Vector3 temp_vec = _ListControllAlignment[a][b - 1].gameObject.transform.localPosition;

                    temp_vec.x += temp_size;
                    _ListControllAlignment[a][b].gameObject.transform.localPosition = temp_vec;

                    temp_Info._pos = temp_vec;
                }

                if (a != 0)
                {
                    Vector3 temp_vec = _ListControllAlignment[a - 1][b].gameObject.transform.localPosition;

                    temp_vec.y -= temp_size;
                    _ListControllAlignment[a][b].gameObject.transform.localPosition = temp_vec;

                    // For rows after the first, the target x comes from the cell above and
                    // replaces the value stored from the left neighbour. Cell (0,0) gets no _pos
                    // assigned here.
                    temp_Info._pos = temp_vec;
                }

                _ListControllAlignment[a][b].gameObject.GetComponent<ControllRect>().SetBoxCollider(temp_boxsize);

                temp_ListInfo.Add(temp_Info);
            }
            temp_List.Add(temp_ListInfo);
        }




        // bType - 1 is the previous enum value, so cells return to the previous size and positions
        // before any motion starts. Colliders keep the new size set above.
        SetControllerRectSizeForNextStage(bType - 1);




        // Hides the new edge. With n = 4, all eight cells of row 3 get scale zero, while in rows 0
        // to 2 only column 3 does; the inner break stops each of those rows after that one cell.
        for (int a = 0; a < temp_ListAlignmentIdx; a++)
        {
            if (a > ((int)bType - 1))
                break;

            int temp_cnt = _ListControllAlignment[a].Count;

            for (int b = 0; b < temp_cnt; b++)
            {
                if (a == ((int)bType - 1))
                    _ListControllAlignment[a][b].gameObject.transform.localScale = Vector3.zero;
                else
                {
                    _ListControllAlignment[a][((int)bType - 1)].gameObject.transform.localScale = Vector3.zero;
                    break;
                }

            }
        }


        ////////////////////// 진입 및 이동, 크기 변경
        int temp_num = temp_bType + (temp_bType - 1);
        // With n = 4, seven appear steps with indices 0 to 6 start 0.1 s apart, while the move
        // coroutine runs alongside them.
        int temp_index = 0;
        MoveController(temp_List);
        while (true)
        {
            if (temp_index == temp_num) break;

            AppearController(bType, temp_index++);

            yield return delay_01;
        }
    }



    private void MoveController(List<List<TempControllerInfo>> temp_List)
    {
        StartCoroutine(OnMoveController(temp_List));
    }

    /// <summary>
    /// Lerps each active cell's size and position toward its target, using the accumulated time as
    /// the blend factor, so movement speeds up as time passes. For example, a width of 100 heading
    /// to 80 at t = 0.3 becomes (int)94. Cell (0,0) keeps its position. At one second every active
    /// cell snaps to its target and the coroutine stops.
    /// </summary>
    IEnumerator OnMoveController(List<List<TempControllerInfo>> temp_List)
    {
        float temp_dTime = 0;

        while (true)
        {
            temp_dTime += Time.deltaTime;



            int temp_ListAlignmentIdx = _ListControllAlignment.Count;

            for (int a = 0; a < temp_ListAlignmentIdx; a++)
            {
                int temp_ListRectIdx = _ListControllAlignment[a].Count;

                for (int b = 0; b < temp_ListRectIdx; b++)
                {
                    if (_ListControllAlignment[a][b].gameObject.activeSelf)
                    {
                        // The int cast truncates, so sizes can sit a unit off the target until the
                        // final snap.
                        _ListControllAlignment[a][b].width =
        (int)Mathf.Lerp(_ListControllAlignment[a][b].width, temp_List[a][b]._size, temp_dTime);

                        _ListControllAlignment[a][b].height =
                            (int)Mathf.Lerp(_ListControllAlignment[a][b].height, temp_List[a][b]._size, temp_dTime);

                        if (b != 0)
                        {
                            _ListControllAlignment[a][b].gameObject.transform.localPosition =
                                Vector3.Lerp(_ListControllAlignment[a][b].gameObject.transform.localPosition,
                                             temp_List[a][b]._pos, temp_dTime);
                        }

                        if (a != 0)
                        {
                            _ListControllAlignment[a][b].gameObject.transform.localPosition =
                                Vector3.Lerp(_ListControllAlignment[a][b].gameObject.transform.localPosition,
                                             temp_List[a][b]._pos, temp_dTime);
                        }
                    }
                  
                }
            }

            if (temp_dTime >= 1)
            {
                temp_dTime = 0;

                for (int a = 0; a < temp_ListAlignmentIdx; a++)
                {
                    int temp_ListRectIdx = _ListControllAlignment[a].Count;

                    for (int b = 0; b < temp_ListRectIdx; b++)
                    {
                        if (_ListControllAlignment[a][b].gameObject.activeSelf)
                        {
                            _ListControllAlignment[a][b].width = temp_List[a][b]._size;

                            _ListControllAlignment[a][b].height = temp_List[a][b]._size;

                            if (b != 0)
                            {
                                _ListControllAlignment[a][b].gameObject.transform.localPosition = temp_List[a][b]._pos;
                            }

                            if (a != 0)
                            {
                                _ListControllAlignment[a][b].gameObject.transform.localPosition = temp_List[a][b]._pos;
                            }
                        }

                    }
                }
                break;
            }
            yield return null;

        }

    }

    private void AppearController(BUNDLE_TYPE bType, int index)
    {
        StartCoroutine(OnAppearController(bType, index));
    }

    /// <summary>
    /// Builds 2n - 1 groups of edge cells and scales only the group at index up to full size. For i
    /// below n - 1, group i holds (i, n-1) and (n-1, i), so pairs appear from both ends toward the
    /// corner. Group n - 1 holds all of row n - 1 plus column n - 1 above it, and later groups hold
    /// the row n - 1 cell in column i.
    /// </summary>
    IEnumerator OnAppearController(BUNDLE_TYPE bType, int index)
    {
        List<List<Transform>> temp_transList = new List<List<Transform>>();

        int temp_bType = (int)bType;

        int temp_num = temp_bType + (temp_bType - 1);
        int temp_index = 0;

        while (true)
        {
            if (temp_index == temp_num) break;

            List<Transform> temp_List = new List<Transform>();

            int temp_ListAlignmentIdx = _ListControllAlignment.Count;

            for (int a = 0; a < temp_ListAlignmentIdx; a++)
            {
                if (a > ((int)bType - 1))
                    break;

                int temp_cnt = _ListControllAlignment[a].Count;

                for (int b = 0; b < temp_cnt; b++)
                {
                    if (a == ((int)bType - 1) || b == ((int)bType - 1))
                    {
                        if (a == temp_index || b == temp_index)
                        {
                            temp_List.Add(_ListControllAlignment[a][b].gameObject.transform);
                        }
                    }
                }
            }

            temp_transList.Add(temp_List);

            temp_index++;
        }


        // The blend factor is the accumulated time, and at one second the scale is set to exactly
        // one.
        float temp_dTime = 0;
        while (true)
        {
            temp_dTime += Time.deltaTime;


            int temp_cnt = temp_transList[index].Count;
            for (int a = 0; a < temp_cnt; a++)
            {
                temp_transList[index][a].localScale =
                    Vector3.Lerp(temp_transList[index][a].localScale, Vector3.one, temp_dTime);
            }

            if (temp_dTime >= 1)
            {
                int temp_cnt2 = temp_transList[index].Count;
                for (int a = 0; a < temp_cnt2; a++)
                {
                    temp_transList[index][a].localScale = Vector3.one;
                }
                temp_dTime = 0;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Clears the multi-score UI flag on all 64 cells, active or not.
    /// </summary>
    public void InitControllRect()
    {
        int temp_cnt = _ListControllRect.Count;
        for (int a = 0; a < temp_cnt; a++)
        {
            _ListControllRect[a]._IsShowMultiUI = false;
        }
    }
    public void OnLauncherLogic()
    {
        LauncherMissile();
    }

    int temp_lauchercnt;

    /// <summary>
    /// Clears existing gem generators, subject to _IsResetGem, then runs the roughly even chance of
    /// flagging one active cell.
    /// </summary>
    public void SetControllerGem()
    {
        ResetGemControllrect();
        SetAcquireGemControllrect();
    }

    int temp_ReadyForLauncherBulletCnt;
    Transform trans;
    int temp_addingmissilecnt;
    List<GameObject> temp_Obj = new List<GameObject>();
    List<int> temp_EnemyDestList = new List<int>();
    bool isNoMatching = false;
    int temp_ReadyBomb;
    /// <summary>
    /// Does nothing without a lock-on enemy. Every chosen launcher index must appear among the
    /// enemy blocks' destinations; only membership is checked, not how many times an index repeats.
    /// </summary>
    public void LauncherMissile()
    {
        if (_gameManagerInstance.theLockOnEnemy == null)
            return;

        temp_Obj = _gameManagerInstance.theLockOnEnemy.GetComponent<GuidePlane>()._EnemyBlockList;

        temp_EnemyDestList.Clear();
        temp_objcnt = temp_Obj.Count;
        for (int a = 0; a < temp_objcnt; a++)
        {
            temp_EnemyDestList.Add(temp_Obj[a].GetComponent<EnemyCube>().destination);
        }

        isNoMatching = false;
        temp_readycnt = _ListReadyNum.Count;
        // A single missing index is enough to send the call down the failing path.
        for (int b = 0; b < temp_readycnt; b++)
        {
            if (!temp_EnemyDestList.Contains(_ListReadyNum[b]))
            {
                isNoMatching = true;
            }
        }
        // Failing path: input is blocked, selections are cleared and the rows pour. One missile
        // per chosen index is fired with the second argument true, and then game-over directing is
        // flagged.
        if (isNoMatching)
        {
            _gameManagerInstance._IsClickable = false;
            SetCanceledRect();
            StartCoroutine("OnControllerPourSingle");

            for (int b = 0; b < temp_readycnt; b++)
            {

                // This loop only checks that some block is still unclaimed. The missile starts at
                // the chosen launcher whichever block was found, and no block is marked as
                // claimed.
                for (int c = 0; c < temp_objcnt; c++)
                {
                    EnemyCube temp_EnemyBlock = temp_Obj[c].GetComponent<EnemyCube>();
                    if (!temp_EnemyBlock.isDestroyScheduled)
                    {
                        trans = _gameManagerInstance._LancherCubeTransList[_ListReadyNum[b]];
                        GameObject temp_MissileObj = MonoSingleton<ObjectPool>.instance.PopFromPool("Bullet_Sphere");
                        temp_MissileObj.GetComponent<Missile>().SetEnrollMissile((CUBE_TYPE)_ListReadyNum[b], trans.position);
                        _ListReadyForLauncherBullet.Add(temp_MissileObj);
                        temp_addingmissilecnt++;
                        break;
                    }
                }
            }
            // Counts the whole queue, so missiles left over from earlier calls fire here too.
            temp_lauchercnt = _ListReadyForLauncherBullet.Count;
            // 사운드
            for (int a = 0; a < temp_lauchercnt; a++)
            {
                if (a == 0)
                    MonoSingleton<SoundManager>.instance.PlayEFM(UNITYCLIP.EFF_MISSILE_WRONG);
                // The target is chosen by the missile's own type, which is the launcher index it
                // was enrolled with.
                _ListReadyForLauncherBullet[a].GetComponent<Missile>().SetTargetPosition(
                    _gameManagerInstance._TargetCubeTransList[(int)_ListReadyForLauncherBullet[a].GetComponent<Missile>()._Type].position, true);

                _ListReadyForLauncherBullet[a].SetActive(true);
            }
            _ListReadyForLauncherBullet.Clear();
            temp_addingmissilecnt = 0;
            _ListReadyNum.Clear();
            _gameManagerInstance._IsGameOverdirecting = true;
            _gameManagerInstance._isDash = true;
            _gameManagerInstance.theLockOnEnemy.GetComponent<GuidePlane>()._PlaneObj.SetActive(false);

            MonoSingleton<SoundManager>.instance.PlayEFM(COMMONCLIP.EFF_GAMEOVER);

        }
        else
        {
            // Matching path: each chosen index claims the first unclaimed block with that
            // destination. For example, destinations [2, 2, 5] and choices [2, 5, 2] claim blocks
            // 0, 2 and 1, and the third choice completes the volley. An index whose blocks are
            // already claimed adds no missile.
            for (int b = 0; b < temp_readycnt; b++)
            {
                for (int c = 0; c < temp_objcnt; c++)
                {
                    EnemyCube temp_EnemyBlock = temp_Obj[c].GetComponent<EnemyCube>();
                    if (!temp_EnemyBlock.isDestroyScheduled)
                    {
                        if (temp_EnemyBlock.destination == _ListReadyNum[b])
                        {
                            // Marking the block here stops a later choice with the same index from
                            // claiming it again.
                            temp_EnemyBlock.isDestroyScheduled = true;
                            Transform temp_LauncherTrans = _gameManagerInstance._LancherCubeTransList[_ListReadyNum[b]];
                            GameObject temp_MissileObj = MonoSingleton<ObjectPool>.instance.PopFromPool("Bullet_Sphere");
                            temp_MissileObj.GetComponent<Missile>().SetEnrollMissile((CUBE_TYPE)_ListReadyNum[b], temp_LauncherTrans.position);
                            _ListReadyForLauncherBullet.Add(temp_MissileObj);
                            temp_addingmissilecnt++;
                            break;
                        }
                    }
                }

                // Checked after each chosen index. The shot fires as soon as all blocks are
                // claimed; indices left over after that are not used.
                isAllReady = true;
                for (int d = 0; d < temp_objcnt; d++)
                {
                    EnemyCube temp_EnemyBlock = temp_Obj[d].GetComponent<EnemyCube>();
                    if (!temp_EnemyBlock.isDestroyScheduled)
                    {
                        isAllReady = false;
                    }
                }

                if (isAllReady)
                {
                    // The volley clears the selection, re-rolls the gem cell and counts one exact
                    // shot. It also stores the missile count on InGameManager before the missiles
                    // are aimed and shown.
                    SetCanceledRect();
                    ResetGemControllrect();
                    SetAcquireGemControllrect();
                    _gameManagerInstance.theLockOnEnemy.GetComponent<GuidePlane>().ScheduledEnemyList();
                    _gameManagerInstance.ExactBulletCount++;
                    
                    temp_ReadyForLauncherBulletCnt = _ListReadyForLauncherBullet.Count;
                    MonoSingleton<InGameManager>.instance.temp_LaunchMissileCnt = temp_ReadyForLauncherBulletCnt;
                    for (int a = 0; a < temp_ReadyForLauncherBulletCnt; a++)
                    {
                        // 사운드
                        if (a == 0)
                            MonoSingleton<SoundManager>.instance.PlayEFM(UNITYCLIP.EFF_MISSILE_RIGHT);

                        // Aimed at the target of the missile's type with the second argument
                        // false, the opposite of the failing path.
                        _ListReadyForLauncherBullet[a].GetComponent<Missile>().SetTargetPosition(
                            _gameManagerInstance._TargetCubeTransList[(int)_ListReadyForLauncherBullet[a].GetComponent<Missile>()._Type].position, false);

                        _ListReadyForLauncherBullet[a].SetActive(true);
                    }
                    temp_addingmissilecnt = 0;
                    break;
                }
            }
            // The queued missile list is kept on this path, so ResetReadyForLauncherBullet can end
            // their trails later.
            _ListReadyNum.Clear();
        }

    }

    ///미사일들의 trail Object들을 삭제 처리하기 위한 함수입니다.
    public void ResetReadyForLauncherBullet()
    {
        // Ends each queued missile's trail and then empties the queue; the missiles themselves are
        // not deactivated here.
        int temp_cnt = _ListReadyForLauncherBullet.Count;
        for(int a = 0; a < temp_cnt; a++)
        {
            _ListReadyForLauncherBullet[a].GetComponent<Missile>().RemainTrailEnd();
        }

        _ListReadyForLauncherBullet.Clear();
    }

}

/*
 * Drives one pad cell of the input grid. When an object tagged JoyStick enters its trigger, the
 * cell is selected and SetRectState judges it against the locked-on enemy's blocks, then recolours
 * the pad, plays a sound and updates InGameManager.tempScore. Each judged selection also pushes
 * the cell's index into ControllManager._ListReadyNum, and a correct hit on a gem cell calls
 * ControllManager.GetGem. Start must run before the other methods use the collider, sprites and
 * origin position it caches.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControllRect : MonoBehaviour
{
    public CUBE_TYPE _Type;

    public INDEX_NUM _IndexNum;
    
    private UISprite _UISprite;

    private bool _IsSelect = false;

    private Transform _Trans;

    private Vector3 _OriginPos;

    private TweenPosition _TweenPosition;

    private BoxCollider _BoxCollider;

    private UISprite _clickSprite;

    public bool _IsShowMultiUI;

    private bool _IsGemGenerator = false;

    /// <summary>
    /// Re-selecting a cell that is already selected does not judge it again. A true value is passed
    /// on only when the cell was unselected, while false is always passed on. For example, going
    /// from false to true judges once, a second true is ignored, and false resets the visuals.
    /// </summary>
    public bool IsSelect
    {
        get 
        {
            return _IsSelect; 
        }

        set
        {
            if (!_IsSelect || !value)
            {
                SetRectState(value);
            }

            _IsSelect = value;
        }
    }

    public bool _IsGetGem = false;

    /// <summary>
    /// Setting this repaints the pad at once through SetGemRect. SetRectState later reads the field
    /// to decide whether a correct hit yields a gem.
    /// </summary>
    public bool IsGemGenerator
    {
        get
        {
            return _IsGemGenerator;
        }

        set
        {
            _IsGemGenerator = value;
            SetGemRect(_IsGemGenerator);
        }
    }

    /// <summary>
    /// Assumes a BoxCollider and a UISprite on this object and a UISprite on its first child, which
    /// stays hidden until a hit shows it. The origin captured here is what ResetPosition restores.
    /// </summary>
    void Start()
    {
        _BoxCollider = GetComponent<BoxCollider>();
        _UISprite = GetComponent<UISprite>();
        _Trans = transform;
        _OriginPos = _Trans.localPosition;
        _clickSprite = _Trans.GetChild(0).GetComponent<UISprite>();
        _clickSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing before Start has cached the transform. Afterwards it makes the current local
    /// position the one ResetPosition returns to.
    /// </summary>
    public void SetOriginPos()
    {
        if (_Trans != null)
        {
            _OriginPos = _Trans.localPosition;
        }
    }

    public Vector3 GetOriginPos()
    {
        if (_Trans != null)
        {
            return _OriginPos;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Uses the collider cached in Start, so it must be called after Start. Depth is set to zero,
    /// which leaves a flat square with the given side.
    /// </summary>
    public void SetBoxCollider(float size)
    {
        _BoxCollider.size = new Vector3(size , size , 0);
    }

    void AddTweenPositionComponent()
    {
        this.gameObject.AddComponent<TweenPosition>();

        _TweenPosition = GetComponent<TweenPosition>();

        SetTweenPosition();

        _TweenPosition.enabled = false;
    }

    /// <summary>
    /// The tween runs once over 0.1 seconds, from the current local position to the same x and z
    /// with y set to -550. Its finish callback removes the tween and hides the pad.
    /// </summary>
    void SetTweenPosition()
    {

        Vector3 targetPos = _Trans.localPosition;
        _TweenPosition.style = UITweener.Style.Once;
        _TweenPosition.from = targetPos;
        targetPos.y = -550;
        _TweenPosition.to = targetPos;
        _TweenPosition.duration = 0.1f;

        EventDelegate.Add(_TweenPosition.onFinished, DeleteTweenPosition);
    }

    /// <summary>
    /// The tween is destroyed here, so the next StartAnimation creates a fresh one that starts from
    /// the pad's position at that time.
    /// </summary>
    public void DeleteTweenPosition()
    {
        Destroy(this.GetComponent<TweenPosition>());
        _TweenPosition = null;

        this.gameObject.SetActive(false);
    }

    public void StartAnimation()
    {
        if (_TweenPosition == null)
        {
            AddTweenPositionComponent();
        }

        _TweenPosition.enabled = true;
    }

    public void ResetPosition()
    {
        // The tween is only rewound if it still exists; after it has finished it has been
        // destroyed.
        if (_Trans != null)
        {
            _Trans.localPosition = _OriginPos;
        }
        if (_TweenPosition != null)
        {
            _TweenPosition.ResetToBeginning();
            _TweenPosition.enabled = false;
        }
    }

    /// <summary>
    /// Clearing _IsShowMultiUI before selecting lets each new entry earn the multi-score bonus
    /// once.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("JoyStick"))
        {
            _IsShowMultiUI = false;
            IsSelect = true;
        }
    }
    /// <summary>
    /// Leaving any pad clears InGameManager._IsfirstTouch, and the multi-score branch of
    /// SetRectState requires that flag to be false.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("JoyStick"))
        {
            MonoSingleton<InGameManager>.instance._IsfirstTouch = false;
        }
    }

    List<GameObject> temp_Obj = new List<GameObject>();
    int temp_cnt;
    bool temp_Matching;
    int temp_indexnum;
    bool temp_isfail;
    bool _temp_isgem;

    /// <summary>
    /// A cell is correct when at least one block of the locked-on enemy has a destination equal to
    /// this cell's index and no block with that destination is already scheduled for destruction.
    /// For example, with index 5 and blocks aimed at 2 and 5, the hit is correct. If the block
    /// aimed at 5 is marked isDestroyScheduled, the hit is wrong and tempScore drops to 0.
    /// </summary>
    public void SetRectState(bool IsSel)
    {
        if (IsSel)
        {
            // With no locked-on enemy, the selection is dropped without feedback or a score
            // change, though IsSelect still records the cell as selected.
            if (MonoSingleton<InGameManager>.instance.theLockOnEnemy == null)
            {
                return;
            }

            temp_indexnum = (int)_IndexNum;

            MonoSingleton<ControllManager>.instance._ListReadyNum.Add(temp_indexnum);

            temp_Obj = MonoSingleton<InGameManager>.instance.theLockOnEnemy.GetComponent<GuidePlane>()._EnemyBlockList;

            temp_cnt = temp_Obj.Count;
            temp_Matching = false;

            for (int i=0; i<temp_cnt; i++)
            {
                if (temp_Obj[i].GetComponent<EnemyCube>().destination == temp_indexnum)
                {
                    temp_Matching = true;
                    break;
                }
            }

            temp_isfail = false;

            for (int i=0; i<temp_cnt; i++)
            {
                if(temp_Obj[i].GetComponent<EnemyCube>().isDestroyScheduled && temp_Obj[i].GetComponent<EnemyCube>().destination == temp_indexnum)
                {
                    temp_isfail = true;
                    break;
                }
            }

            

            if (temp_Matching && !temp_isfail)
            {
                _temp_isgem = false;

                if (_IsGemGenerator)//젬 획득
                {
                    _temp_isgem = true;

                    _UISprite.spriteName = "btn_pad_yell";
                    // The click overlay is sized 20 units smaller than the pad in each dimension
                    // before it is shown.
                    _clickSprite.width = _UISprite.width - 20;
                    _clickSprite.height = _UISprite.height - 20;
                    _clickSprite.spriteName = "btn_pad_patt_yell";
                    _clickSprite.gameObject.SetActive(true);
                    _IsGetGem = true;
                    MonoSingleton<SoundManager>.instance.PlayEFM(COMMONCLIP.EFF_BUTTON_RIGHT);
                    MonoSingleton<ControllManager>.instance.GetGem();
                }
                else
                {
                    _UISprite.spriteName = "btn_pad_blue";
                    _clickSprite.width = _UISprite.width - 20;
                    _clickSprite.height = _UISprite.height - 20;
                    _clickSprite.spriteName = "btn_pad_patt_blue";
                    _clickSprite.gameObject.SetActive(true);
                    MonoSingleton<SoundManager>.instance.PlayEFM(COMMONCLIP.EFF_BUTTON_RIGHT);
                }

                // The bonus applies only while DualController is pressed, once per trigger entry,
                // and not on the first touch. The current _MultiScore is added before it grows, so
                // with _MultiScore at 2 this hit adds 2 and the next bonus hit adds 3. Without the
                // bonus, a correct hit adds 1.
                if (MonoSingleton<DualController>.instance._IsPressed && !_IsShowMultiUI && !MonoSingleton<InGameManager>.instance._IsfirstTouch)
                {
                    _IsShowMultiUI = true;

                    MonoSingleton<InGameManager>.instance.tempScore += MonoSingleton<DualController>.instance._MultiScore;

                    //젬 획득 시 멀티UI(ex 2배x) 출력방지
                    if (!_temp_isgem)
                    {
                        GameObject tempObj = MonoSingleton<ObjectPool>.instance.PopFromPool("MultiScoreUI");
                        tempObj.GetComponent<MultiScoreUI>().ShowMultiScoreUIEffect(this.transform);
                    }

                    MonoSingleton<DualController>.instance._MultiScore += 1;
                }
                else
                {
                    MonoSingleton<InGameManager>.instance.tempScore += 1;
                }
            }
            else
            {
                MonoSingleton<InGameManager>.instance.tempScore = 0;
                _UISprite.spriteName = "btn_pad_red";
                _clickSprite.width = _UISprite.width - 20;
                _clickSprite.height = _UISprite.height - 20;
                _clickSprite.spriteName = "btn_pad_patt_red";
                _clickSprite.gameObject.SetActive(true);
                MonoSingleton<SoundManager>.instance.PlayEFM(COMMONCLIP.EFF_BUTTON_WRONG);
            }
        }
        else
        {
            // The null check covers a deselect that arrives before Start has cached the sprites.
            if (_UISprite != null)
            {
                _UISprite.SetColorNoAlpha(Color.white);
                _UISprite.spriteName = "btn_pad_blue";
                _clickSprite.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only the sprite names change; the overlay's visibility and size are left as they are.
    /// </summary>
    public void SetGemRect(bool val)
    {
        if (val)
        {
            _UISprite.spriteName = "btn_pad_yell";
            _clickSprite.spriteName = "btn_pad_patt_yell";
        }
        else
        {
            _UISprite.spriteName = "btn_pad_blue";
            _clickSprite.spriteName = "btn_pad_patt_blue";
        }
        
    }
}

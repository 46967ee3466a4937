/*
 * Holds scale, alpha and position tween components; each InitAnimationInfo call adds a fresh set
 * to this GameObject.
 */
using UnityEngine;

public class ObjectActiveAnimation : MonoBehaviour {

    #region Private
        TweenScale      _ts;
        TweenAlpha      _ta;
        TweenPosition   _tp;
    #endregion

    #region Unity CallBack
        void Start () 
        { 
            
        }

        void Update () 
        {
        
        }

    #endregion

    /// <summary>
    /// Calling it again adds three more components and repoints the fields, leaving the earlier
    /// tweens attached.
    /// </summary>
    public void InitAnimationInfo()
    {
        _ts = gameObject.AddComponent<TweenScale>();
        _ta = gameObject.AddComponent<TweenAlpha>();
        _tp = gameObject.AddComponent<TweenPosition>();

    }

    public void PlayAppear()
    {

    }

}

// Stand-in for NGUI (UI library): widgets (UISprite, UILabel), UIPanel, the tweens (UITweener,
// TweenPosition, TweenScale, TweenAlpha), EventDelegate, SpringPosition, NGUIMath.SpringLerp,
// UICamera and UICenterOnChild. Nothing is drawn: widgets keep their values, tweens and springs
// move transforms and alphas frame by frame in unscaled time (they keep running while timeScale is 0).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Common base of widgets and panels: something with an alpha that TweenAlpha can drive.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

/// <summary>
/// A drawable UI element: tint color (its a is the alpha), draw depth and size in UI pixels.
/// Shown or hidden through Behaviour.enabled.
/// </summary>
public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get { return color.a; }
        set
        {
            Color tint = color;
            tint.a = value;
            color = tint;
        }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
    [SerializeField] float mFillAmount = 1f;

    /// <summary>
    /// Filled part of the sprite, kept within 0..1.
    /// </summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// Takes the red, green and blue of the given color and keeps the current alpha.
    /// </summary>
    public void SetColorNoAlpha(Color tint)
    {
        tint.a = color.a;
        color = tint;
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}

/// <summary>
/// A panel: its alpha (kept within 0..1) fades everything under it.
/// </summary>
public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

/// <summary>
/// A call to make later: either a code callback or a method (without parameters) by name on a
/// component, the way a tween's finish call is wired on a prefab.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    [NonSerialized] Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    /// <summary>
    /// Makes the call; a call whose component has been destroyed is skipped. Returns whether a call was made.
    /// </summary>
    public bool Execute()
    {
        if (mCallback != null)
        {
            UnityEngine.Object owner = mCallback.Target as UnityEngine.Object;
            if ((object)owner != null && owner == null)
                return false;
            mCallback();
            return true;
        }
        if (target == null || string.IsNullOrEmpty(methodName))
            return false;
        MethodInfo method = null;
        for (Type type = target.GetType(); type != null && method == null; type = type.BaseType)
            method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        if (method == null)
            return false;
        method.Invoke(target, null);
        return true;
    }

    bool SameCall(Callback call)
    {
        return mCallback != null && mCallback.Equals(call);
    }

    /// <summary>
    /// Adds the callback unless the list has it already.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate existing in list)
        {
            if (existing.SameCall(callback))
                return existing;
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    /// <summary>
    /// Runs every call of the list in order (calls may change the list meanwhile).
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate call in list.ToArray())
            call.Execute();
    }
}

/// <summary>
/// Base of the tweens: while enabled, each frame moves its factor from 0 to 1 over duration
/// (unscaled seconds) and applies the value. Once: at the end it applies the final value, disables
/// itself and runs onFinished; enabling it again without ResetToBeginning finishes at once.
/// PingPong goes back and forth forever.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        PingPong
    }

    public Style style = Style.Once;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;

    protected void Update()
    {
        float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        mFactor += step * mDirection;

        if (style == Style.Once)
        {
            if (duration <= 0f || mFactor >= 1f || mFactor <= 0f)
            {
                mFactor = Mathf.Clamp01(mFactor);
                OnUpdate(mFactor);
                enabled = false;
                EventDelegate.Execute(onFinished);
                return;
            }
        }
        else if (mFactor > 1f)
        {
            mFactor = Mathf.Clamp01(2f - mFactor);
            mDirection = -1f;
        }
        else if (mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(-mFactor);
            mDirection = 1f;
        }
        OnUpdate(mFactor);
    }

    /// <summary>
    /// Back to the start: factor 0, running forward, the start value applied.
    /// </summary>
    public void ResetToBeginning()
    {
        mFactor = 0f;
        mDirection = 1f;
        OnUpdate(0f);
    }

    /// <summary>
    /// Applies the value at the given factor (0 = from, 1 = to).
    /// </summary>
    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

/// <summary>
/// Drives the alpha of the widget or panel on the same object.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null)
            rect.alpha = from * (1f - factor) + to * factor;
    }
}

public static class NGUIMath
{
    /// <summary>
    /// Moves from toward to as a spring would after deltaTime seconds: the gap shrinks by the
    /// factor exp(-strength * deltaTime).
    /// </summary>
    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        float share = 1f - (float)Math.Exp(-strength * deltaTime);
        return from + (to - from) * share;
    }
}

/// <summary>
/// While enabled, springs the local position toward target (unscaled time); once the remaining
/// distance is below a hundredth of the trip it snaps onto target and disables itself.
/// </summary>
public class SpringPosition : MonoBehaviour
{
    const float Strength = 10f;

    public Vector3 target;

    Vector3 mMeasuredTarget;
    float mThreshold = -1f;

    void OnEnable()
    {
        mThreshold = -1f;
    }

    void Update()
    {
        Vector3 position = transform.localPosition;
        if (mThreshold < 0f || mMeasuredTarget != target)
        {
            mMeasuredTarget = target;
            mThreshold = Mathf.Max((target - position).magnitude * 0.01f, 0.0001f);
        }
        position = NGUIMath.SpringLerp(position, target, Strength, Time.unscaledDeltaTime);
        if ((target - position).magnitude <= mThreshold)
        {
            transform.localPosition = target;
            enabled = false;
            return;
        }
        transform.localPosition = position;
    }
}

/// <summary>
/// Marks the camera that renders the UI and turns touches into NGUI's messages.
/// </summary>
public class UICamera : MonoBehaviour
{
    /// <summary>
    /// The UI camera: the Camera on the object that has a UICamera, else Camera.main.
    /// </summary>
    public static Camera currentCamera
    {
        get
        {
            UICamera marker = FindObjectOfType<UICamera>();
            if (marker != null)
            {
                Camera camera = marker.GetComponent<Camera>();
                if (camera != null)
                    return camera;
            }
            return Camera.main;
        }
    }

    /// <summary>
    /// A finger tap on the object as NGUI reports it: OnPress(true), one frame, OnPress(false).
    /// For the start and the tests.
    /// </summary>
    public static void Tap(GameObject go)
    {
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Host.Step();
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>
/// On the object holding the pages: CenterOn moves it so the chosen page sits at the centre of
/// the parent (the scroll view) and remembers that page.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public void CenterOn(Transform target)
    {
        if (target == null)
            return;
        Vector3 centre = transform.parent != null ? transform.parent.position : Vector3.zero;
        Vector3 offset = centre - target.position;
        offset.z = 0f;
        transform.position = transform.position + offset;
        mCenteredObject = target.gameObject;
    }
}

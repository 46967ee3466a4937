// Stand-in for the rewarded video ads plug-in (Vungle). No service is called. Like the real
// plug-in, answers to init come back later through a "VungleManager" object (on the next frame):
// online, init reports itself done and each placement playable. playAd plays the ad at once, to
// its end unless a test has set ViewerSkips. What it does is recorded with Host.Record ("vungle ...").
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How a shown ad ended.
/// </summary>
public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string, bool> adPlayableEvent;
    public static event Action onInitializeEvent;

    /// <summary>
    /// Set by a test: the viewer closes each ad before its end.
    /// </summary>
    public static bool ViewerSkips;

    static readonly List<Action> pending = new List<Action>();
    static VungleManager manager;

    static Vungle()
    {
        Host.OnReset += () =>
        {
            onAdStartedEvent = null;
            onAdFinishedEvent = null;
            adPlayableEvent = null;
            onInitializeEvent = null;
            ViewerSkips = false;
            pending.Clear();
            manager = null;
        };
    }

    /// <summary>
    /// Starts the plug-in; online, the next frame brings onInitializeEvent and then
    /// adPlayableEvent(placement, true) for each given placement.
    /// </summary>
    public static void init(string appId, string[] placements)
    {
        if (!Application.Reachable)
        {
            Host.Record("vungle init failed");
            return;
        }
        Host.Record("vungle init");
        string[] ids = (string[])placements.Clone();
        Later(() =>
        {
            if (onInitializeEvent != null)
                onInitializeEvent();
            foreach (string id in ids)
                RaisePlayable(id, true);
        });
    }

    /// <summary>
    /// Loads an ad for the placement: playable while online.
    /// </summary>
    public static void loadAd(string placementId)
    {
        RaisePlayable(placementId, Application.Reachable);
    }

    /// <summary>
    /// Plays the placement's ad: onAdStartedEvent, then onAdFinishedEvent (a completed view unless
    /// ViewerSkips).
    /// </summary>
    public static void playAd(string placementId)
    {
        if (!Application.Reachable)
        {
            Host.Record("vungle play failed " + placementId);
            return;
        }
        Host.Record("vungle play " + placementId);
        if (onAdStartedEvent != null)
            onAdStartedEvent(placementId);
        if (onAdFinishedEvent != null)
            onAdFinishedEvent(placementId, new AdFinishedEventArgs { IsCompletedView = !ViewerSkips });
    }

    public static void onPause()
    {
    }

    public static void onResume()
    {
    }

    static void RaisePlayable(string placementId, bool playable)
    {
        if (adPlayableEvent != null)
            adPlayableEvent(placementId, playable);
    }

    static void Later(Action answer)
    {
        pending.Add(answer);
        if (manager == null)
        {
            GameObject holder = new GameObject("VungleManager");
            UnityEngine.Object.DontDestroyOnLoad(holder);
            manager = holder.AddComponent<VungleManager>();
        }
    }

    /// <summary>
    /// Delivers the plug-in's waiting answers, one frame after they were asked for.
    /// </summary>
    public class VungleManager : MonoBehaviour
    {
        void Update()
        {
            Action[] answers = pending.ToArray();
            pending.Clear();
            foreach (Action answer in answers)
                answer();
        }
    }
}

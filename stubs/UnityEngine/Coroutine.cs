// Stand-in for UnityEngine's coroutines (Unity engine): Coroutine and WaitForSeconds.
// `yield return null` waits one frame, WaitForSeconds waits scaled time (never ends while
// Time.timeScale is 0), a yielded Coroutine (or IEnumerator) waits until that one ends.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>The end time is taken at each yield, so one instance can be yielded again and again.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int lastFrame;
        double resumeAt;
        internal Coroutine waitFor;

        Coroutine()
        {
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            GameObject gameObject = owner.gameObject;
            if (owner.m_Destroyed || !gameObject.isScene || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            owner.running.Add(coroutine);
            Engine.coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        internal bool Ready
        {
            get { return (waitFor == null || waitFor.done) && Time.timeAsDouble + 1e-6 >= resumeAt; }
        }

        internal void Resume()
        {
            lastFrame = Engine.frame;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception exception)
            {
                Engine.Report(exception);
                more = false;
            }
            if (!more || done)
            {
                Finish();
                return;
            }
            object current = routine.Current;
            resumeAt = 0;
            waitFor = null;
            if (current is WaitForSeconds)
                resumeAt = Time.timeAsDouble + ((WaitForSeconds)current).seconds;
            else if (current is Coroutine)
                waitFor = (Coroutine)current;
            else if (current is IEnumerator)
                waitFor = Start(owner, (IEnumerator)current, null);
        }

        internal void Finish()
        {
            done = true;
            owner.running.Remove(this);
        }
    }
}

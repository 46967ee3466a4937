// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (Unity engine): the component's
// object, transform and tag, enabling with OnEnable/OnDisable, and coroutines.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        internal bool m_Enabled = true;

        /// <summary>Switching it on an active object calls OnEnable/OnDisable; coroutines keep running.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (this is MonoBehaviour)
                    Engine.Refresh((MonoBehaviour)this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        /// <summary>OnEnable was called and OnDisable not since: it takes part in the frame.</summary>
        internal bool live;
        internal bool started;
        internal readonly System.Collections.Generic.List<Coroutine> running = new System.Collections.Generic.List<Coroutine>();
        Action updateAction;
        Action lateUpdateAction;
        bool actionsMade;

        internal Action UpdateAction
        {
            get
            {
                MakeActions();
                return updateAction;
            }
        }

        internal Action LateUpdateAction
        {
            get
            {
                MakeActions();
                return lateUpdateAction;
            }
        }

        void MakeActions()
        {
            if (actionsMade)
                return;
            actionsMade = true;
            Engine.Methods methods = Engine.MethodsOf(GetType());
            updateAction = MakeAction(methods.update);
            lateUpdateAction = MakeAction(methods.lateUpdate);
        }

        Action MakeAction(MethodInfo method)
        {
            if (method == null)
                return null;
            if (method.ReturnType == typeof(void))
                return (Action)Delegate.CreateDelegate(typeof(Action), this, method);
            return () => Engine.Call(this, method);
        }

        /// <summary>Runs the routine up to its first yield now, then once per frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>By the name of a method of this behaviour (non-public too) returning IEnumerator.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            foreach (MethodInfo method in Engine.MessageMethods(GetType(), methodName))
            {
                if (!typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
                    continue;
                object routine = method.GetParameters().Length == 1
                    ? Engine.Call(this, method, value)
                    : Engine.Call(this, method);
                return Coroutine.Start(this, routine as IEnumerator, methodName);
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        /// <summary>Stops the coroutines of this behaviour started by that method name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (coroutine.methodName == methodName)
                    coroutine.Finish();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (coroutine.routine == routine)
                    coroutine.Finish();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in running.ToArray())
                coroutine.Finish();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}

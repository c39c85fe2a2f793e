// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine): components on a GameObject, with the script messages, coroutines and Invoke driven by FrameLoop.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject == null ? null : gameObject.transform; }
        }

        internal override string GetObjectName()
        {
            return gameObject == null ? base.GetObjectName() : gameObject.name;
        }

        internal override void SetObjectName(string value)
        {
            if (gameObject == null)
            {
                base.SetObjectName(value);
            }
            else
            {
                gameObject.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        // Fills results (cleared first) with the active components found, as Unity's list overload does.
        public void GetComponentsInChildren<T>(System.Collections.Generic.List<T> results)
        {
            results.Clear();
            results.AddRange(gameObject.GetComponentsInChildren<T>());
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public Component GetComponentInParent(Type type)
        {
            return gameObject.GetComponentInParent(type);
        }

        internal override void DestroyNow()
        {
            if (isDestroyed)
            {
                return;
            }
            if (gameObject != null)
            {
                gameObject.RemoveComponent(this);
            }
            isDestroyed = true;
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    EnabledChanged();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        internal virtual void EnabledChanged()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private bool _awoken;
        private bool _enableSent;

        internal bool loopStarted;

        // True while the behaviour takes part in the frame loop (Start, Update, LateUpdate).
        internal bool IsRunning
        {
            get { return _awoken && !isDestroyed && isActiveAndEnabled; }
        }

        internal void HierarchyActiveChanged(bool active)
        {
            if (isDestroyed)
            {
                return;
            }
            if (active)
            {
                if (!_awoken)
                {
                    _awoken = true;
                    FrameLoop.Send(this, "Awake");
                }
                SendEnable();
            }
            else
            {
                SendDisable();
                FrameLoop.StopCoroutines(this, null);
            }
        }

        internal override void EnabledChanged()
        {
            if (!_awoken || isDestroyed || !gameObject.activeInHierarchy)
            {
                return;
            }
            if (enabled)
            {
                SendEnable();
            }
            else
            {
                SendDisable();
            }
        }

        private void SendEnable()
        {
            if (enabled && !_enableSent && gameObject.activeInHierarchy)
            {
                _enableSent = true;
                FrameLoop.Send(this, "OnEnable");
            }
        }

        private void SendDisable()
        {
            if (_enableSent)
            {
                _enableSent = false;
                FrameLoop.Send(this, "OnDisable");
            }
        }

        internal override void DestroyNow()
        {
            if (isDestroyed)
            {
                return;
            }
            SendDisable();
            FrameLoop.StopCoroutines(this, null);
            if (_awoken)
            {
                FrameLoop.Send(this, "OnDestroy");
            }
            FrameLoop.Unregister(this);
            base.DestroyNow();
        }

        // The first step runs at once, as in Unity; later steps run in FrameLoop.Step.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (gameObject != null && !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return FrameLoop.StartCoroutine(this, routine);
        }

        // Starts the named method of this behaviour (of any access) that returns an IEnumerator.
        public Coroutine StartCoroutine(string methodName)
        {
            // A name with no parameterless method throws here, where Unity logs an error instead.
            // Unity also has StopCoroutine(string) to stop such a coroutine by name, which this
            // stub lacks, so only the returned Coroutine or StopAllCoroutines ends it.
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
            {
                FrameLoop.StopCoroutines(this, routine);
            }
        }

        public void StopAllCoroutines()
        {
            FrameLoop.StopCoroutines(this, null);
        }

        // Calls the named method (of any access) after time seconds of loop time.
        public void Invoke(string methodName, float time)
        {
            FrameLoop.Invoke(this, methodName, time);
        }
    }
}

// Stand-in for Unity's player loop (Unity engine): FrameLoop.Step runs one frame (Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, destruction), driven by the host program, which also passes on the phone's pause and resume (OnApplicationPause) and the time that passes without frames; Application.Quit sends OnApplicationQuit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        private static readonly List<GameObject> _sceneObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<PendingInvoke> _invokes = new List<PendingInvoke>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        public static int frameCount;

        // Whether the app is in the background, where no frame runs, as on a phone.
        public static bool paused { get; private set; }

        // Called each Step with deltaTime, after the coroutines and before LateUpdate (DOTween's timers hang here).
        public static event Action<float> onStep;

        private class PendingInvoke
        {
            public MonoBehaviour target;
            public string methodName;
            public double time;
        }

        public static void Step(float deltaTime)
        {
            if (paused)
            {
                return;
            }
            frameCount++;
            Time.Advance(deltaTime);

            MonoBehaviour[] behaviours = _behaviours.ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.IsRunning && !behaviour.loopStarted)
                {
                    behaviour.loopStarted = true;
                    IEnumerator routine = Send(behaviour, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(behaviour, routine);
                    }
                }
            }
            SendToRunning(behaviours, "FixedUpdate");
            SendToRunning(behaviours, "Update");
            RunInvokes();
            StepCoroutines(false);
            if (onStep != null)
            {
                onStep(deltaTime);
            }
            SendToRunning(behaviours, "LateUpdate");
            StepCoroutines(true);

            Object[] queue = _destroyQueue.ToArray();
            _destroyQueue.Clear();
            foreach (Object obj in queue)
            {
                obj.DestroyNow();
            }
        }

        // The phone sends the app to the background (true) or brings it back (false): OnApplicationPause(paused) reaches the running behaviours.
        public static void Pause(bool paused)
        {
            FrameLoop.paused = paused;
            SendToAll("OnApplicationPause", paused);
        }

        // Time passes without a frame (the phone idle, or the app in the background): the engine's clock moves on, and the next frames run what has come due.
        public static void Wait(float seconds)
        {
            Time.exactTime += seconds;
        }

        // Application.Quit: OnApplicationQuit reaches the running behaviours.
        internal static void Quit()
        {
            SendToAll("OnApplicationQuit");
        }

        private static void SendToAll(string message, params object[] arguments)
        {
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (behaviour.IsRunning)
                {
                    Send(behaviour, message, arguments);
                }
            }
        }

        // Runs the action once, in the next Step's onStep (outside code answering from its native side).
        internal static void NextFrame(Action action)
        {
            Action<float> once = null;
            once = deltaTime =>
            {
                onStep -= once;
                action();
            };
            onStep += once;
        }

        // Called by Reset, for the static listeners of outside code (the ad SDKs' callbacks) to drop the behaviours it drops.
        internal static event Action onReset;

        // Drops every object, coroutine and pending call without sending messages, and sets time and frameCount back to 0.
        public static void Reset()
        {
            _sceneObjects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroyQueue.Clear();
            frameCount = 0;
            paused = false;
            Time.Advance(0f);
            Time.Restart();
            if (onReset != null)
            {
                onReset();
            }
        }

        private static void SendToRunning(MonoBehaviour[] behaviours, string message)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.IsRunning && behaviour.loopStarted)
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static void Register(GameObject go)
        {
            _sceneObjects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            _sceneObjects.Remove(go);
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            _behaviours.Add(behaviour);
        }

        internal static void Unregister(MonoBehaviour behaviour)
        {
            _behaviours.Remove(behaviour);
            _invokes.RemoveAll(delegate(PendingInvoke pending) { return pending.target == behaviour; });
        }

        internal static GameObject[] SceneObjects()
        {
            return _sceneObjects.ToArray();
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!_destroyQueue.Contains(obj))
            {
                _destroyQueue.Add(obj);
            }
        }

        // Calls a message method of any access taking the arguments' types (found on the class or its bases, cached per
        // type); an exception is logged and the loop goes on, as in Unity.
        internal static object Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), message, Type.GetTypeArray(arguments));
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        private static MethodInfo FindMethod(Type type, string name, Type[] parameters)
        {
            Dictionary<string, MethodInfo> methods;
            if (!_messages.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                _messages[type] = methods;
            }
            MethodInfo method;
            if (!methods.TryGetValue(name + parameters.Length, out method))
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, flags, null, parameters, null);
                }
                methods[name + parameters.Length] = method;
            }
            return method;
        }

        internal static void Invoke(MonoBehaviour target, string methodName, float delay)
        {
            PendingInvoke pending = new PendingInvoke();
            pending.target = target;
            pending.methodName = methodName;
            pending.time = Time.exactTime + delay;
            _invokes.Add(pending);
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke pending in _invokes.ToArray())
            {
                if (Time.Reached(pending.time) && _invokes.Remove(pending) && !pending.target.isDestroyed)
                {
                    Send(pending.target, pending.methodName);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            _coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        // Stops the owner's coroutines: all of them, or those running the given routine.
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (coroutine.owner == owner && (routine == null || coroutine.routine == routine))
                {
                    coroutine.Stop();
                }
            }
        }

        // A coroutine waiting on one that has just finished goes on in the same frame, as in Unity.
        internal static void ResumeWaiters(Coroutine finished)
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (coroutine.IsWaitingFor(finished))
                {
                    coroutine.Advance();
                }
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (coroutine.IsReady(endOfFrame))
                {
                    coroutine.Advance();
                }
            }
            _coroutines.RemoveAll(delegate(Coroutine coroutine) { return coroutine.done; });
        }
    }

    // Loop time: Step advances it; realtimeSinceStartup follows the loop too, so runs are repeatable.
    public static class Time
    {
        internal static double exactTime;

        public static float deltaTime { get; private set; }

        public static float time
        {
            get { return (float)exactTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)exactTime; }
        }

        // Whether loop time has come to the given moment, allowing for float steps (0.1 three times reaches 0.3).
        internal static bool Reached(double moment)
        {
            return exactTime + 1e-5 >= moment;
        }

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            exactTime += delta;
        }

        internal static void Restart()
        {
            exactTime = 0;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // Waits while keepWaiting is true; the loop steps it as a nested routine.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        private int _yieldFrame;
        private double _resumeTime;
        private Coroutine _waitFor;
        private bool _endOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Stop()
        {
            done = true;
        }

        // Ready once a later frame has come, the waited time has passed and the awaited coroutine is done.
        internal bool IsReady(bool endOfFrame)
        {
            return !done && _endOfFrame == endOfFrame && FrameLoop.frameCount > _yieldFrame
                && Time.Reached(_resumeTime) && (_waitFor == null || _waitFor.done);
        }

        internal bool IsWaitingFor(Coroutine other)
        {
            return !done && _waitFor == other;
        }

        internal void Advance()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                FrameLoop.ResumeWaiters(this);
                return;
            }
            object yielded = routine.Current;
            _yieldFrame = FrameLoop.frameCount;
            _resumeTime = 0;
            _waitFor = null;
            _endOfFrame = yielded is WaitForEndOfFrame;
            if (yielded is WaitForSeconds)
            {
                _resumeTime = Time.exactTime + ((WaitForSeconds)yielded).seconds;
            }
            else if (yielded is Coroutine)
            {
                _waitFor = (Coroutine)yielded;
            }
            else if (yielded is IEnumerator)
            {
                _waitFor = FrameLoop.StartCoroutine(owner, (IEnumerator)yielded);
            }
        }
    }
}

// Stand-in for the Promises library (a small promise library for Unity): Promise<T>, Deferred<T> and Promise.WithCoroutine, settled on the caller's thread.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Promises
{
    public class Promise<T>
    {
        public delegate void Fulfilled(T value);

        public delegate void Failed(Exception error);

        private bool _settled;
        private T _value;
        private Exception _error;
        private readonly List<Action> _whenSettled = new List<Action>();

        internal void Fulfill(T value)
        {
            Settle(value, null);
        }

        internal void Fail(Exception error)
        {
            Settle(default(T), error ?? new Exception("Promise failed"));
        }

        private void Settle(T value, Exception error)
        {
            if (_settled)
            {
                throw new InvalidOperationException("The promise is already settled.");
            }
            _settled = true;
            _value = value;
            _error = error;
            Action[] callbacks = _whenSettled.ToArray();
            _whenSettled.Clear();
            foreach (Action callback in callbacks)
            {
                callback();
            }
        }

        // Calls at once if the promise is settled, otherwise when it settles.
        private void WhenSettled(Action callback)
        {
            if (_settled)
            {
                callback();
            }
            else
            {
                _whenSettled.Add(callback);
            }
        }

        // There is no other thread here: the callbacks run on the thread that settles the promise.
        public void QueueOnMainThread(Fulfilled onOk, Failed onFail = null)
        {
            WhenSettled(() =>
            {
                if (_error == null)
                {
                    if (onOk != null)
                    {
                        onOk(_value);
                    }
                }
                else if (onFail != null)
                {
                    onFail(_error);
                }
            });
        }

        // A failure, or an exception thrown by onOk, fails the returned promise.
        public Promise<TResult> Then<TResult>(Func<T, TResult> onOk)
        {
            var next = new Promise<TResult>();
            WhenSettled(() =>
            {
                if (_error != null)
                {
                    next.Fail(_error);
                    return;
                }
                TResult result;
                try
                {
                    result = onOk(_value);
                }
                catch (Exception e)
                {
                    next.Fail(e);
                    return;
                }
                next.Fulfill(result);
            });
            return next;
        }

        // Turns a failure into a value; a fulfilled value passes through.
        public Promise<T> Rescue(Func<Exception, T> onFail)
        {
            var next = new Promise<T>();
            WhenSettled(() =>
            {
                if (_error == null)
                {
                    next.Fulfill(_value);
                    return;
                }
                T result;
                try
                {
                    result = onFail(_error);
                }
                catch (Exception e)
                {
                    next.Fail(e);
                    return;
                }
                next.Fulfill(result);
            });
            return next;
        }
    }

    public class Deferred<T>
    {
        private readonly Promise<T> _promise = new Promise<T>();

        public Promise<T> promise
        {
            get { return _promise; }
        }

        public void Fulfill(T value)
        {
            _promise.Fulfill(value);
        }

        public void Fail(Exception error)
        {
            _promise.Fail(error);
        }
    }

    public static class Promise
    {
        private static CoroutineHost _host;

        private class CoroutineHost : MonoBehaviour
        {
        }

        // Runs the coroutine on the Unity loop. The promise gets the last value the coroutine
        // yielded, or the exception it threw. Its type is dynamic, because a coroutine's yields
        // carry no static type.
        public static Promise<dynamic> WithCoroutine(Func<IEnumerator> coroutine)
        {
            var deferred = new Deferred<dynamic>();
            if (_host == null)
            {
                _host = new GameObject("Promises.CoroutineHost").AddComponent<CoroutineHost>();
            }
            _host.StartCoroutine(Run(coroutine(), deferred));
            return deferred.promise;
        }

        private static IEnumerator Run(IEnumerator routine, Deferred<dynamic> deferred)
        {
            object last = null;
            while (true)
            {
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception e)
                {
                    deferred.Fail(e);
                    yield break;
                }
                if (!more)
                {
                    break;
                }
                last = routine.Current;
                yield return last;
            }
            deferred.Fulfill(last);
        }
    }
}

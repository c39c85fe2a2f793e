// Stand-in for DG.Tweening.Tween, Tweener, Sequence and TweenCallback (DOTween): nothing moves in between; a tween waits its delay and duration on FrameLoop, then sets the end value and calls its callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal bool isPlaying = true;
        internal bool started;
        internal bool completed;
        internal bool killed;
        internal Sequence sequenceParent;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;

        internal Tween(float duration)
        {
            this.duration = duration;
            TweenLoop.Add(this);
        }

        internal bool isActive
        {
            get { return !killed && !completed; }
        }

        // Top-level tweens only: a sequence drives its own tweens.
        internal virtual void Advance(float deltaTime)
        {
            if (!isPlaying)
            {
                return;
            }
            elapsed += deltaTime;
            if (elapsed >= delay)
            {
                Begin();
            }
            if (elapsed >= delay + duration)
            {
                Finish();
            }
        }

        internal void Begin()
        {
            if (started || killed)
            {
                return;
            }
            started = true;
            if (onStart != null)
            {
                onStart();
            }
        }

        internal virtual void Finish()
        {
            if (!isActive)
            {
                return;
            }
            Begin();
            completed = true;
            TweenLoop.Remove(this);
            ApplyEnd();
            if (onComplete != null)
            {
                onComplete();
            }
        }

        internal virtual void ApplyEnd()
        {
        }

        internal virtual void DoKill(bool complete)
        {
            if (complete)
            {
                Finish();
            }
            killed = true;
            TweenLoop.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        private readonly Action _setEndValue;

        internal Tweener(float duration, Action setEndValue) : base(duration)
        {
            _setEndValue = setEndValue;
        }

        internal override void ApplyEnd()
        {
            if (_setEndValue != null)
            {
                _setEndValue();
            }
        }
    }

    // A timeline: tweens and callbacks at positions; it lasts until its last tween ends.
    public sealed class Sequence : Tween
    {
        private class TimelineEvent
        {
            public float time;
            public Action action;
        }

        private readonly List<Tween> _tweens = new List<Tween>();
        private readonly List<TimelineEvent> _events = new List<TimelineEvent>();
        private int _nextEvent;

        internal Sequence() : base(0f)
        {
        }

        // A nested tween's own delay moves it later on the timeline.
        internal void InsertTween(float atPosition, Tween tween)
        {
            TweenLoop.Remove(tween);
            tween.sequenceParent = this;
            _tweens.Add(tween);
            float start = atPosition + tween.delay;
            float end = start + tween.duration;
            AddEvent(start, tween.Begin);
            AddEvent(end, tween.Finish);
            duration = Math.Max(duration, end);
        }

        internal void AppendTween(Tween tween)
        {
            InsertTween(duration, tween);
        }

        internal void InsertCallback(float atPosition, TweenCallback callback)
        {
            AddEvent(atPosition, delegate { callback(); });
        }

        // Kept in time order; events at the same time keep the order they were added in.
        private void AddEvent(float time, Action action)
        {
            int index = _events.Count;
            while (index > _nextEvent && _events[index - 1].time > time)
            {
                index--;
            }
            TimelineEvent timelineEvent = new TimelineEvent();
            timelineEvent.time = time;
            timelineEvent.action = action;
            _events.Insert(index, timelineEvent);
        }

        internal override void Advance(float deltaTime)
        {
            if (!isPlaying)
            {
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return;
            }
            Begin();
            RunEvents(elapsed - delay);
            if (elapsed - delay >= duration)
            {
                Finish();
            }
        }

        private void RunEvents(float untilTime)
        {
            while (_nextEvent < _events.Count && _events[_nextEvent].time <= untilTime && !killed)
            {
                TimelineEvent timelineEvent = _events[_nextEvent];
                _nextEvent++;
                timelineEvent.action();
            }
        }

        internal override void ApplyEnd()
        {
            RunEvents(float.MaxValue);
        }

        internal override void DoKill(bool complete)
        {
            base.DoKill(complete);
            foreach (Tween tween in _tweens)
            {
                tween.killed = true;
            }
        }
    }

    // Runs the top-level tweens on Unity's frame loop.
    internal static class TweenLoop
    {
        private static readonly List<Tween> _running = new List<Tween>();
        private static bool _subscribed;

        internal static void Add(Tween tween)
        {
            if (!_subscribed)
            {
                _subscribed = true;
                FrameLoop.onStep += Step;
            }
            _running.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            _running.Remove(tween);
        }

        private static void Step(float deltaTime)
        {
            foreach (Tween tween in _running.ToArray())
            {
                if (!tween.isActive || tween.sequenceParent != null)
                {
                    continue;
                }
                try
                {
                    tween.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }
    }
}

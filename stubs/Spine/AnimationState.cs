// Stand-in for spine-csharp's AnimationState, AnimationStateData and TrackEntry (Spine runtime): an animation is done one frame after it starts; then Complete is raised and the queued one follows.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class AnimationStateData
    {
        public SkeletonData skeletonData;

        internal AnimationStateData(SkeletonData skeletonData)
        {
            this.skeletonData = skeletonData;
        }

        /// <summary>
        /// Stored but never read here, so a new animation cuts in at once, whereas Spine crossfades
        /// over this many seconds when no mix is set for the pair.
        /// </summary>
        public float DefaultMix { get; set; }
    }

    public class TrackEntry
    {
        internal readonly Animation animation;
        internal readonly bool loop;
        internal TrackEntry next;
        internal int startFrame;
        internal bool completed;

        internal TrackEntry(Animation animation, bool loop)
        {
            this.animation = animation;
            this.loop = loop;
        }

        public float Time { get; set; }

        public float EndTime
        {
            get { return animation.duration; }
        }

        public override string ToString()
        {
            return animation.name;
        }
    }

    public class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        private static readonly List<AnimationState> _playing = new List<AnimationState>();
        private static bool _subscribed;

        private readonly AnimationStateData _data;
        private readonly List<TrackEntry> _tracks = new List<TrackEntry>();

        // Blank art has no events, so Event is never raised.
        public event EventDelegate Event;

        public event CompleteDelegate Complete;

        internal AnimationState(AnimationStateData data)
        {
            _data = data;
        }

        public AnimationStateData Data
        {
            get { return _data; }
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, FindOrBlank(animationName), loop);
        }

        // Replaces the track's animation and drops the ones queued after it.
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            TrackEntry entry = new TrackEntry(animation, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        // Plays after the track's current and queued animations, or at once on an empty track.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            // The delay is ignored, so the entry starts when the one before it completes, whereas
            // Spine uses the delay to time its start.
            TrackEntry entry = new TrackEntry(FindOrBlank(animationName), loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null)
            {
                last = last.next;
            }
            last.next = entry;
            return entry;
        }

        internal void ClearTrack(int trackIndex)
        {
            if (trackIndex < _tracks.Count)
            {
                _tracks[trackIndex] = null;
            }
        }

        // The art is missing, so an animation the data lacks plays as a blank one of that name.
        private Animation FindOrBlank(string animationName)
        {
            Animation animation = _data.skeletonData.FindAnimation(animationName);
            return animation ?? new Animation(animationName, 0f);
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (_tracks.Count <= trackIndex)
            {
                _tracks.Add(null);
            }
            entry.startFrame = FrameLoop.frameCount;
            _tracks[trackIndex] = entry;
            if (!_subscribed)
            {
                _subscribed = true;
                FrameLoop.onStep += StepAll;
            }
            if (!_playing.Contains(this))
            {
                _playing.Add(this);
            }
        }

        private static void StepAll(float deltaTime)
        {
            foreach (AnimationState state in _playing.ToArray())
            {
                try
                {
                    if (!state.Step())
                    {
                        _playing.Remove(state);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }

        // Completes every entry started in an earlier frame. A looping entry stays current once done;
        // a finished one-shot leaves its track empty. Returns whether anything is still to complete.
        private bool Step()
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                TrackEntry current = _tracks[i];
                if (current == null || current.completed || FrameLoop.frameCount <= current.startFrame)
                {
                    continue;
                }
                current.completed = true;
                current.Time = current.EndTime;
                if (Complete != null)
                {
                    // loopCount is always 1 and a looping entry completes only once here, whereas
                    // Spine raises Complete at the end of every loop with the count so far.
                    Complete(this, i, 1);
                }
                if (_tracks[i] == current)
                {
                    if (current.next != null)
                    {
                        SetCurrent(i, current.next);
                    }
                    else if (!current.loop)
                    {
                        _tracks[i] = null;
                    }
                }
            }
            foreach (TrackEntry entry in _tracks)
            {
                if (entry != null && !entry.completed)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

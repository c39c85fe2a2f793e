// Stand-in for Unity's animation types (Unity engine): legacy Animation with AnimationState and AnimationClip, AnimationCurve, and Animator with AnimatorStateInfo; nothing plays, every animation is done at once.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum AnimationPlayMode
    {
        Stop = 0,
        Queue = 1,
        Mix = 2
    }

    // A blank clip: no frames, so its length is 0.
    public class AnimationClip : Object
    {
        public float length
        {
            get { return 0f; }
        }

        public float frameRate { get; set; } = 60f;
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
        }

        public AnimationClip clip { get; private set; }

        public string name
        {
            get { return clip.name; }
        }

        public bool enabled { get; set; }

        public float time { get; set; }

        public float normalizedTime { get; set; }

        public float weight { get; set; }

        public float speed { get; set; } = 1f;

        public static implicit operator bool(AnimationState state)
        {
            return state != null;
        }

        public float length
        {
            get { return clip.length; }
        }
    }

    // Holds blank states by name, made on first use; Play finishes at once, so isPlaying is false.
    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> _states = new List<AnimationState>();
        // A blank default clip, so code that waits for its length goes on.
        public AnimationClip clip { get; set; } = new AnimationClip();

        public bool playAutomatically { get; set; } = true;

        public bool isPlaying
        {
            get { return false; }
        }

        /// <summary>
        /// A name with no state yet gets a new blank state added here, where Unity returns null, so
        /// each lookup of a new name also grows GetClipCount and what the enumeration yields.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState state in _states)
                {
                    if (state.name == name)
                    {
                        return state;
                    }
                }
                AnimationClip blank = new AnimationClip();
                blank.name = name;
                AnimationState created = new AnimationState(blank);
                _states.Add(created);
                return created;
            }
        }

        public int GetClipCount()
        {
            return _states.Count;
        }

        /// <summary>
        /// Never null: an unknown name makes and keeps a blank clip through the indexer, where
        /// Unity returns null.
        /// </summary>
        public AnimationClip GetClip(string name)
        {
            return this[name].clip;
        }

        /// <summary>
        /// Each Play overload returns true even when no clip of that name exists, where Unity
        /// returns false.
        /// </summary>
        public bool Play()
        {
            return true;
        }

        public bool Play(string animation)
        {
            return true;
        }

        public bool Play(string animation, PlayMode mode)
        {
            return true;
        }

        public bool Play(string animation, AnimationPlayMode mode)
        {
            return true;
        }

        public void Stop()
        {
        }

        public void Sample()
        {
        }

        /// <summary>
        /// Walks a copy of the states the indexer has made so far, so a name never looked up is
        /// absent.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _states.ToArray().GetEnumerator();
        }
    }

    // An empty curve: it evaluates to 0 everywhere.
    public class AnimationCurve
    {
        public float Evaluate(float time)
        {
            return 0f;
        }
    }

    // The state of a layer with no controller: nameless and of length 0.
    public struct AnimatorStateInfo
    {
        public float length
        {
            get { return 0f; }
        }

        public bool IsName(string name)
        {
            return false;
        }
    }

    // Stores its parameters; a trigger stays set until ResetTrigger, as no state machine consumes it.
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> _integers = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        private readonly HashSet<int> _triggers = new HashSet<int>();

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            int hash = 0;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            _triggers.Add(id);
        }

        public void ResetTrigger(string name)
        {
            _triggers.Remove(StringToHash(name));
        }

        public void SetFloat(string name, float value)
        {
            _floats[StringToHash(name)] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            _floats.TryGetValue(StringToHash(name), out value);
            return value;
        }

        public void SetInteger(string name, int value)
        {
            _integers[StringToHash(name)] = value;
        }

        public void SetBool(string name, bool value)
        {
            _bools[StringToHash(name)] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }

        public void Stop()
        {
        }
    }
}

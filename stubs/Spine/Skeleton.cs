// Stand-in for spine-csharp's Skeleton, SkeletonData, Bone, Slot, Animation, Event and ExposedList (Spine runtime): blank skeleton data, as the art is missing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public class ExposedList<T> : IEnumerable<T>
    {
        public T[] Items = new T[0];
        public int Count;

        internal ExposedList()
        {
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return Items[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Animation
    {
        public string name;
        public float duration;

        internal Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name
        {
            get { return name; }
        }
    }

    // Blank data: no bones, and the animations an export names ("animations": { "00": {} }), each a second long.
    public class SkeletonData
    {
        public ExposedList<Animation> animations = new ExposedList<Animation>();
        private readonly ExposedList<BoneData> _bones = new ExposedList<BoneData>();

        internal SkeletonData(string json)
        {
            var exported = json.Length == 0 ? null : Newtonsoft.Json.Linq.JObject.Parse(json)["animations"] as Newtonsoft.Json.Linq.JObject;
            var names = exported == null ? new List<string>() : exported.Properties().Select(p => p.Name).ToList();
            animations.Items = names.Select(name => new Animation(name, 1f)).ToArray();
            animations.Count = names.Count;
        }

        public ExposedList<Animation> Animations
        {
            get { return animations; }
        }

        public ExposedList<BoneData> Bones
        {
            get { return _bones; }
        }

        // Null when the data has no animation of that name.
        public Animation FindAnimation(string animationName)
        {
            foreach (Animation animation in animations)
            {
                if (animation.name == animationName)
                {
                    return animation;
                }
            }
            return null;
        }
    }

    public class BoneData
    {
        public string Name { get; }
    }

    // A blank bone rests at the skeleton's origin, unrotated, at scale 1.
    public class Bone
    {
        public float worldX;
        public float worldY;
        public float worldRotation;
        public float scaleX = 1f;
        public float scaleY = 1f;

        internal Bone()
        {
        }
    }

    public abstract class Attachment
    {
    }

    // A blank slot shows no attachment.
    public class Slot
    {
        public Attachment attachment;

        internal Slot()
        {
        }
    }

    public class EventData
    {
        public string name;
    }

    public class Event
    {
        public EventData Data { get; }
    }

    public class Skeleton
    {
        public SkeletonData data;
        public bool flipX;
        public bool flipY;
        private readonly Dictionary<string, Bone> _bones = new Dictionary<string, Bone>();
        private readonly Dictionary<string, Slot> _slots = new Dictionary<string, Slot>();

        internal Skeleton(SkeletonData data)
        {
            this.data = data;
            R = 1f;
            G = 1f;
            B = 1f;
            A = 1f;
        }

        public SkeletonData Data
        {
            get { return data; }
        }

        public float R { get; set; }

        public float G { get; set; }

        public float B { get; set; }

        public float A { get; set; }

        // The art is missing, so every bone asked for is a blank one; the same name gives the same bone.
        public Bone FindBone(string boneName)
        {
            Bone bone;
            if (!_bones.TryGetValue(boneName, out bone))
            {
                bone = new Bone();
                _bones[boneName] = bone;
            }
            return bone;
        }

        public Slot FindSlot(string slotName)
        {
            Slot slot;
            if (!_slots.TryGetValue(slotName, out slot))
            {
                slot = new Slot();
                _slots[slotName] = slot;
            }
            return slot;
        }

        // The blank data has no skins and nothing is drawn, so the skin changes nothing.
        public void SetSkin(string skinName)
        {
        }
    }
}

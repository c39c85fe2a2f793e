// Stand-in for UnityEngine.Object and UnityEngine.ScriptableObject (Unity engine): names, destruction (a destroyed object equals null, as in Unity), cloning and scene search.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name = string.Empty;

        internal bool isDestroyed;

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName()
        {
            return _name;
        }

        internal virtual void SetObjectName(string value)
        {
            _name = value;
        }

        internal static bool IsAlive(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.isDestroyed;
        }

        public static implicit operator bool(Object obj)
        {
            return IsAlive(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = IsAlive(a);
            bool aliveB = IsAlive(b);
            if (!aliveA || !aliveB)
            {
                return aliveA == aliveB;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == (other as Object);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // Destroys at the end of the current frame (or of the next FrameLoop.Step when called between frames).
        public static void Destroy(Object obj)
        {
            if (IsAlive(obj))
            {
                FrameLoop.QueueDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsAlive(obj))
            {
                obj.DestroyNow();
            }
        }

        internal virtual void DestroyNow()
        {
            isDestroyed = true;
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate<Object>(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (!IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            if (go != null)
            {
                return (T)(Object)go.Clone(null);
            }
            Component component = original as Component;
            if (component != null)
            {
                GameObject clone = component.gameObject.Clone(null);
                return (T)(Object)clone.MatchingComponent(component);
            }
            // This is a shallow copy, so reference fields such as arrays and lists are shared with
            // the original. Unity's Instantiate of a ScriptableObject gives the copy its own
            // serialized data.
            Object copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return (T)copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object obj in FindAll(type))
            {
                return obj;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object obj in FindAll(typeof(T)))
            {
                found.Add((T)obj);
            }
            return found.ToArray();
        }

        // Active scene objects only, as Unity's FindObjectOfType.
        private static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in FrameLoop.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component component in go.AllComponents())
                {
                    if (type.IsInstanceOfType(component))
                    {
                        yield return component;
                    }
                }
            }
        }
    }

    public class ScriptableObject : Object
    {
    }
}

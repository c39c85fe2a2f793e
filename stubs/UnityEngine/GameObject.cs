// Stand-in for UnityEngine.GameObject (Unity engine): a named object holding components, with a transform tree, active state and lifecycle messages run by FrameLoop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        // Prefab placeholders from Resources are assets, not scene objects.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            tag = "Untagged";
            RectTransform t = new RectTransform();
            t.gameObject = this;
            _components.Add(t);
            if (inScene)
            {
                FrameLoop.Register(this);
            }
        }

        // Every object carries a RectTransform (a Transform), so UI code finds one on blank objects too.
        public Transform transform
        {
            get { return (Transform)_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return _activeSelf && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            ChangeHierarchy(this, delegate { _activeSelf = value; });
        }

        // Runs change and then the Awake/OnEnable/OnDisable messages of every object below root whose activeInHierarchy changed.
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> subtree = new List<GameObject>();
            root.CollectSubtree(subtree);
            bool[] before = new bool[subtree.Count];
            for (int i = 0; i < subtree.Count; i++)
            {
                before[i] = subtree[i].activeInHierarchy;
            }
            change();
            for (int i = 0; i < subtree.Count; i++)
            {
                bool now = subtree[i].activeInHierarchy;
                if (now != before[i])
                {
                    foreach (Component component in subtree[i].AllComponents())
                    {
                        MonoBehaviour behaviour = component as MonoBehaviour;
                        if (behaviour != null)
                        {
                            behaviour.HierarchyActiveChanged(now);
                        }
                    }
                }
            }
        }

        internal void CollectSubtree(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in transform.ChildList())
            {
                child.gameObject.CollectSubtree(list);
            }
        }

        internal Component[] AllComponents()
        {
            return _components.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (object attribute in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent require = (RequireComponent)attribute;
                foreach (Type required in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                // The RectTransform every object carries already serves.
                return transform;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            _components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                FrameLoop.Register(behaviour);
                if (activeInHierarchy)
                {
                    behaviour.HierarchyActiveChanged(true);
                }
            }
            return component;
        }

        internal void RemoveComponent(Component component)
        {
            _components.Remove(component);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in _components)
            {
                if (type.IsInstanceOfType(component) && !component.isDestroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectComponents(found, includeInactive);
            return found.ToArray();
        }

        private void CollectComponents<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component component in _components)
            {
                if (component is T && !component.isDestroyed)
                {
                    found.Add((T)(object)component);
                }
            }
            foreach (Transform child in transform.ChildList())
            {
                child.gameObject.CollectComponents(found, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    Component found = t.gameObject.GetComponent(type);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        // Searches active scene objects by name; a path with '/' is followed down from a root object.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in FrameLoop.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[0] || (parts.Length > 1 && go.transform.parent != null))
                {
                    continue;
                }
                Transform found = go.transform;
                for (int i = 1; i < parts.Length && found != null; i++)
                {
                    found = found.Find(parts[i]);
                }
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that no scene object carries gives null for any string in this stub, whereas Unity
        /// throws a UnityException when the tag is not defined in the Tag Manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in FrameLoop.SceneObjects())
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        // A copy with the same name + "(Clone)", the same active state and transform values, new components of the same
        // types (Awake runs through AddComponent) and cloned children.
        internal GameObject Clone(Transform parent)
        {
            // The copy stays inactive while it is built, so Awake and OnEnable run once the whole tree exists.
            GameObject clone = new GameObject(parent == null ? name + "(Clone)" : name, true);
            clone.tag = tag;
            clone._activeSelf = parent != null && _activeSelf;
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            transform.CopyValuesTo(clone.transform);
            foreach (Component component in _components)
            {
                if (!(component is Transform) && !component.isDestroyed)
                {
                    clone.AddComponent(component.GetType());
                }
            }
            foreach (Transform child in transform.ChildList())
            {
                child.gameObject.Clone(clone.transform);
            }
            if (parent == null)
            {
                CopySerializedFields(clone);
                clone.SetActive(_activeSelf);
            }
            return clone;
        }

        // As Unity's Instantiate: the copy's components get the original's serialized fields (public, or marked
        // SerializeField) before Awake, with references into the original's tree pointed at the copy's counterparts.
        private void CopySerializedFields(GameObject clone)
        {
            List<GameObject> originals = new List<GameObject>();
            List<GameObject> copies = new List<GameObject>();
            CollectSubtree(originals);
            clone.CollectSubtree(copies);
            Dictionary<Object, Object> counterparts = new Dictionary<Object, Object>();
            for (int i = 0; i < originals.Count; i++)
            {
                counterparts[originals[i]] = copies[i];
                foreach (Component component in originals[i]._components)
                {
                    Component copy = copies[i].MatchingComponent(component);
                    if (copy != null)
                    {
                        counterparts[component] = copy;
                    }
                }
            }
            // Only MonoBehaviour fields declared below MonoBehaviour itself are copied, so a
            // copied component that is not a MonoBehaviour keeps its new defaults, whereas Unity's
            // Instantiate copies the serialized state of every component.
            foreach (KeyValuePair<Object, Object> pair in counterparts)
            {
                if (pair.Key is MonoBehaviour)
                {
                    CopyFields(pair.Key, pair.Value, typeof(MonoBehaviour), counterparts);
                }
            }
        }

        private static void CopyFields(object from, object to, Type stopAt, Dictionary<Object, Object> counterparts)
        {
            for (Type type = from.GetType(); type != null && type != stopAt; type = type.BaseType)
            {
                foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && (field.Attributes & System.Reflection.FieldAttributes.NotSerialized) == 0 && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), counterparts));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> counterparts)
        {
            Object unityObject = value as Object;
            if (unityObject != null)
            {
                Object counterpart;
                return counterparts.TryGetValue(unityObject, out counterpart) ? counterpart : value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), counterparts), i);
                }
                return copy;
            }
            // A serialized list is copied as an array is.
            System.Collections.IList list = value as System.Collections.IList;
            if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, counterparts));
                }
                return copy;
            }
            // A null field of a [Serializable] class stays null in the copy, whereas Unity's
            // serializer, outside SerializeReference, gives such a field a new instance.
            if (value != null && !(value is Delegate) && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && value.GetType().Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, typeof(object), counterparts);
                return copy;
            }
            // Anything else, such as a Dictionary or an object whose class lacks [Serializable],
            // is shared by reference with the original, whereas Unity does not serialize such
            // fields, so its copy keeps the value its own field initializer gives.
            return value;
        }

        internal Component MatchingComponent(Component original)
        {
            GameObject source = original.gameObject;
            int index = 0;
            foreach (Component component in source._components)
            {
                if (component == original)
                {
                    break;
                }
                if (component.GetType() == original.GetType())
                {
                    index++;
                }
            }
            foreach (Component component in _components)
            {
                if (component.GetType() == original.GetType())
                {
                    if (index == 0)
                    {
                        return component;
                    }
                    index--;
                }
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (isDestroyed)
            {
                return;
            }
            foreach (Transform child in transform.ChildList())
            {
                child.gameObject.DestroyNow();
            }
            if (activeInHierarchy)
            {
                ChangeHierarchy(this, delegate { _activeSelf = false; });
            }
            foreach (Component component in AllComponents())
            {
                if (!(component is Transform))
                {
                    component.DestroyNow();
                }
            }
            transform.SetParent(null, false);
            transform.isDestroyed = true;
            isDestroyed = true;
            FrameLoop.Unregister(this);
        }
    }
}

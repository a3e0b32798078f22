// Stand-in for UnityEngine.GameObject (Unity engine, not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An entity of the scene: a Transform plus components, with an active flag.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        /// <summary>True for a prefab root (outside the scene, no lifecycle).</summary>
        internal bool m_IsAsset;
        private string m_Tag = "Untagged";

        public GameObject(string name) : this(name, false, true)
        {
        }

        /// <summary>Builds the object; register = false leaves it out of the scene (used while cloning).</summary>
        internal GameObject(string name, bool rectTransform, bool register)
        {
            this.name = name;
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (register)
            {
                EngineLoop.AddRoot(this);
            }
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public string tag
        {
            get => m_Tag;
            // Any string is stored as the tag here, unlike Unity, which throws when the tag is not
            // defined in the project's tag list.
            set => m_Tag = value;
        }

        /// <summary>
        /// Any int is stored without a check here, while Unity accepts only layers 0 to 31 and logs
        /// an error for other values.
        /// </summary>
        public int layer { get; set; }

        public bool CompareTag(string tag) => m_Tag == tag;

        /// <summary>Activates or deactivates the object; OnEnable/OnDisable (and a first Awake) follow.</summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            EngineLoop.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a component (and the ones it requires); Awake/OnEnable run at once when active.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return m_Transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var required in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (required != null && !required.IsAbstract && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            EngineLoop.RefreshComponent(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
        }

        private void ReplaceTransform(Transform replacement)
        {
            var old = m_Transform;
            replacement.m_GameObject = this;
            replacement.CopyLocalFrom(old);
            replacement.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                var siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = replacement;
            }
            replacement.m_Children.AddRange(old.m_Children);
            foreach (var child in replacement.m_Children)
            {
                child.m_Parent = replacement;
            }
            m_Components[0] = replacement;
            m_Transform = replacement;
            old.m_Destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
            {
                if (c is T found)
                {
                    list.Add(found);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        /// <summary>Depth first over this object and its children; inactive ones only when asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive, true);
            return list.Count > 0 ? list[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        /// <summary>Every T in this object and its descendants, parents before children.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive, false);
            return list.ToArray();
        }

        private bool CollectInChildren<T>(List<T> list, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return false;
            }
            foreach (var c in m_Components)
            {
                if (c is T found)
                {
                    list.Add(found);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (var child in m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.CollectInChildren(list, includeInactive, firstOnly) && firstOnly)
                {
                    return true;
                }
            }
            return false;
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        /// <summary>The first T on this object or its ancestors (active ones unless asked).</summary>
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                var go = t.m_GameObject;
                if (includeInactive || go.activeInHierarchy)
                {
                    var found = go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        /// <summary>The first active GameObject of the scene with this name, or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (var go in EngineLoop.SceneObjects(false))
            {
                // Only the object's own name is compared here, whereas Unity treats a name
                // containing '/' as a path through the hierarchy.
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Every active GameObject of the scene with this tag.</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in EngineLoop.SceneObjects(false))
            {
                // A tag that is not defined just yields an empty array here, unlike Unity, which
                // throws for an undefined tag.
                if (go.m_Tag == tag)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}

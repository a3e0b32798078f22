// Stand-in for UnityEngine.Object and HideFlags (Unity engine, not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Bit mask that controls object destruction, saving and visibility in the editor.</summary>
    [Flags]
    public enum HideFlags
    {
        HideAndDontSave = 61
    }

    /// <summary>
    /// Base class of every engine object. A destroyed object compares equal to null and tests false.
    /// </summary>
    public class Object
    {
        private static int s_NextInstanceId;

        private int m_InstanceId;
        private string m_Name = "";
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceId = ++s_NextInstanceId;
        }

        /// <summary>The object's name; a component shares its GameObject's name.</summary>
        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetName() => m_Name;

        internal virtual void SetName(string value) => m_Name = value ?? "";

        public int GetInstanceID() => m_InstanceId;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode() => m_InstanceId;

        /// <summary>Null, destroyed, or a component made with new and never attached (no engine object, as in Unity).</summary>
        private static bool IsNull(Object o) =>
            ReferenceEquals(o, null) || o.m_Destroyed || (o is Component c && c.m_GameObject is null);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        /// <summary>Destroys the object at the end of the frame (or t seconds of engine time later).</summary>
        public static void Destroy(Object obj, float t = 0f) => EngineLoop.ScheduleDestroy(obj, t);

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);

        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
            Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            Cloner.Instantiate(original, parent, true, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Instantiate((Object)original, parent, worldPositionStays);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Instantiate((Object)original, position, rotation, parent);

        /// <summary>The first object of type T on an active GameObject of the scene, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var found in EngineLoop.FindObjects<T>(false))
            {
                return found;
            }
            return null;
        }

        /// <summary>Every object of type T on active GameObjects of the scene, in hierarchy order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(EngineLoop.FindObjects<T>(false)).ToArray();

        /// <summary>Gives a shallow copy of this object a new instance id (for non-GameObject clones).</summary>
        internal Object CloneShallow()
        {
            var copy = (Object)MemberwiseClone();
            copy.m_InstanceId = ++s_NextInstanceId;
            return copy;
        }
    }
}

// Stand-in for UnityEngine.Serialization.FormerlySerializedAsAttribute (Unity engine, not rebuilt here).
using System;

namespace UnityEngine.Serialization
{
    /// <summary>Old name of a serialized field (no effect here).</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

// Stand-in for VContainer's InjectAttribute (VContainer package, not rebuilt here).
using System;

namespace VContainer
{
    /// <summary>Marks the constructor, methods, fields or properties the container injects.</summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InjectAttribute : Attribute
    {
    }
}

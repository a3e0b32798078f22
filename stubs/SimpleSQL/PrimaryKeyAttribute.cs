// Stand-in for SimpleSQL's PrimaryKeyAttribute (a Unity Asset Store package, not available here).
using System;

namespace SimpleSQL
{
    /// <summary>
    /// Marks the primary-key property of a row class. The project only runs its own SQL, so the mark
    /// is informative: the key itself is declared by the schema.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PrimaryKeyAttribute : Attribute
    {
    }
}

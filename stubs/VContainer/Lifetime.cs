// Stand-in for VContainer's Lifetime (VContainer package, not rebuilt here).
namespace VContainer
{
    /// <summary>How often a registration creates its instance.</summary>
    public enum Lifetime
    {
        /// <summary>A new instance on every resolution.</summary>
        Transient,
        /// <summary>One instance for the container that holds the registration.</summary>
        Singleton,
    }
}

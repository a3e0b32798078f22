// Stand-in for VContainer.Unity's RegisterComponent extension (VContainer package, not rebuilt here).
namespace VContainer.Unity
{
    /// <summary>Registration helpers for scene components.</summary>
    public static class ContainerBuilderUnityExtensions
    {
        /// <summary>Registers an existing component as T; it is injected when the container is built.</summary>
        public static RegistrationBuilder RegisterComponent<T>(this IContainerBuilder builder, T component)
        {
            return builder.Register(new RegistrationBuilder(typeof(T), component));
        }
    }
}

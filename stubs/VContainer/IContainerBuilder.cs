// Stand-in for VContainer's IContainerBuilder and its Register<T> extension (VContainer package, not rebuilt here).
namespace VContainer
{
    /// <summary>Collects registrations while a scope is configured.</summary>
    public interface IContainerBuilder
    {
        /// <summary>Adds a registration; a later registration of the same type replaces the earlier one.</summary>
        RegistrationBuilder Register(RegistrationBuilder registration);
    }

    /// <summary>Generic registration helpers over IContainerBuilder.</summary>
    public static class ContainerBuilderExtensions
    {
        /// <summary>Registers T, created through its constructor with the given lifetime.</summary>
        public static RegistrationBuilder Register<T>(this IContainerBuilder builder, Lifetime lifetime)
        {
            return builder.Register(new RegistrationBuilder(typeof(T), lifetime));
        }
    }
}

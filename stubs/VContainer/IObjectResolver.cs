// Stand-in for VContainer's IObjectResolver and its Resolve<T> extension (VContainer package, not rebuilt here).
using System;

namespace VContainer
{
    /// <summary>A built container: resolves registered types and injects existing objects.</summary>
    public interface IObjectResolver
    {
        /// <summary>Returns the instance registered for type (this scope, then its parents).</summary>
        object Resolve(Type type);

        /// <summary>Injects the [Inject] methods, fields and properties of an existing object.</summary>
        void Inject(object instance);
    }

    /// <summary>Generic helpers over IObjectResolver.</summary>
    public static class ObjectResolverExtensions
    {
        /// <summary>Returns the instance registered for T.</summary>
        public static T Resolve<T>(this IObjectResolver resolver)
        {
            return (T)resolver.Resolve(typeof(T));
        }
    }
}

// Stand-in for VContainer's RegistrationBuilder (VContainer package, not rebuilt here).
using System;
using System.Collections.Generic;

namespace VContainer
{
    /// <summary>One registration: its type, lifetime, an existing instance or constructor parameters.</summary>
    public class RegistrationBuilder
    {
        internal readonly Type ImplementationType;
        internal readonly Lifetime Lifetime;
        internal readonly object Instance;
        internal readonly bool IsInstance;
        internal readonly List<KeyValuePair<Type, object>> Parameters = new List<KeyValuePair<Type, object>>();

        internal RegistrationBuilder(Type implementationType, Lifetime lifetime)
        {
            ImplementationType = implementationType;
            Lifetime = lifetime;
        }

        internal RegistrationBuilder(Type type, object instance)
        {
            ImplementationType = type;
            Lifetime = Lifetime.Singleton;
            Instance = instance;
            IsInstance = true;
        }

        /// <summary>Supplies value to constructor and [Inject] method parameters of type TParam.</summary>
        public RegistrationBuilder WithParameter<TParam>(TParam value)
        {
            return WithParameter(typeof(TParam), value);
        }

        /// <summary>Supplies value to constructor and [Inject] method parameters of the given type.</summary>
        public RegistrationBuilder WithParameter(Type type, object value)
        {
            Parameters.Add(new KeyValuePair<Type, object>(type, value));
            return this;
        }
    }
}

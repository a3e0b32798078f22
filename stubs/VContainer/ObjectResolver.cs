// Stand-in for VContainer's container (VContainer package, not rebuilt here): resolution and injection by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VContainer
{
    /// <summary>
    /// A scope's container. Types resolve from this scope's registrations, then from the parent's;
    /// IObjectResolver resolves to the container that holds the registration.
    /// </summary>
    internal sealed class ObjectResolver : IObjectResolver
    {
        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, MemberInfo[]> InjectMembers = new Dictionary<Type, MemberInfo[]>();

        readonly ObjectResolver _parent;
        readonly Dictionary<Type, RegistrationBuilder> _registrations = new Dictionary<Type, RegistrationBuilder>();
        readonly Dictionary<RegistrationBuilder, object> _instances = new Dictionary<RegistrationBuilder, object>();

        public ObjectResolver(ObjectResolver parent, IEnumerable<RegistrationBuilder> registrations)
        {
            _parent = parent;
            foreach (var registration in registrations)
            {
                _registrations[registration.ImplementationType] = registration;
            }
        }

        public object Resolve(Type type)
        {
            if (type == typeof(IObjectResolver))
            {
                return this;
            }
            if (_registrations.TryGetValue(type, out var registration))
            {
                return Resolve(registration);
            }
            if (_parent != null)
            {
                return _parent.Resolve(type);
            }
            // An unregistered type throws InvalidOperationException in this stub, whereas
            // VContainer throws its own VContainerException.
            throw new InvalidOperationException("VContainer: no registration for " + type.FullName);
        }

        public void Inject(object instance)
        {
            Inject(instance, null);
        }

        /// <summary>Sets [Inject] fields and properties, then calls [Inject] methods, base class first.</summary>
        internal void Inject(object instance, List<KeyValuePair<Type, object>> parameters)
        {
            foreach (var member in GetInjectMembers(instance.GetType()))
            {
                switch (member)
                {
                    case FieldInfo field:
                        field.SetValue(instance, ResolveParameter(field.FieldType, parameters));
                        break;
                    case PropertyInfo property:
                        property.SetValue(instance, ResolveParameter(property.PropertyType, parameters));
                        break;
                    case MethodInfo method:
                        method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, ResolveArguments(method.GetParameters(), parameters), null);
                        break;
                }
            }
        }

        object Resolve(RegistrationBuilder registration)
        {
            if (registration.IsInstance)
            {
                return registration.Instance;
            }
            bool shared = registration.Lifetime != Lifetime.Transient;
            if (shared && _instances.TryGetValue(registration, out var existing))
            {
                return existing;
            }
            var constructor = SelectConstructor(registration.ImplementationType);
            var arguments = ResolveArguments(constructor.GetParameters(), registration.Parameters);
            var instance = constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, arguments, null);
            if (shared)
            {
                _instances[registration] = instance;
            }
            Inject(instance, registration.Parameters);
            return instance;
        }

        /// <summary>The [Inject] constructor, else the only public one, else the public parameterless one.</summary>
        static ConstructorInfo SelectConstructor(Type type)
        {
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            var marked = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)));
            if (marked != null)
            {
                return marked;
            }
            // With no [Inject] constructor, VContainer takes the constructor with the most
            // parameters; this stub instead takes the only public constructor, else the public
            // parameterless one, and throws when several public constructors exist and none of
            // them is parameterless.
            var publics = constructors.Where(c => c.IsPublic).ToArray();
            if (publics.Length == 1)
            {
                return publics[0];
            }
            return publics.FirstOrDefault(c => c.GetParameters().Length == 0)
                ?? throw new InvalidOperationException("VContainer: no constructor to use on " + type.FullName);
        }

        object[] ResolveArguments(ParameterInfo[] parameterInfos, List<KeyValuePair<Type, object>> parameters)
        {
            var arguments = new object[parameterInfos.Length];
            for (int i = 0; i < parameterInfos.Length; i++)
            {
                arguments[i] = ResolveParameter(parameterInfos[i].ParameterType, parameters);
            }
            return arguments;
        }

        /// <summary>A WithParameter value of exactly this type if there is one, else a registration.</summary>
        object ResolveParameter(Type type, List<KeyValuePair<Type, object>> parameters)
        {
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    if (parameter.Key == type)
                    {
                        return parameter.Value;
                    }
                }
            }
            return Resolve(type);
        }

        static MemberInfo[] GetInjectMembers(Type type)
        {
            if (InjectMembers.TryGetValue(type, out var members))
            {
                return members;
            }
            var hierarchy = new List<Type>();
            for (var t = type; t != null; t = t.BaseType)
            {
                hierarchy.Insert(0, t);
            }
            var found = new List<MemberInfo>();
            foreach (var t in hierarchy)
            {
                found.AddRange(t.GetFields(Members).Where(m => m.IsDefined(typeof(InjectAttribute))));
                found.AddRange(t.GetProperties(Members).Where(m => m.IsDefined(typeof(InjectAttribute))));
            }
            // An override and the method it overrides are one virtual call.
            var methods = new HashSet<(Module, int)>();
            foreach (var t in hierarchy)
            {
                found.AddRange(t.GetMethods(Members).Where(m => m.IsDefined(typeof(InjectAttribute)) && methods.Add((m.GetBaseDefinition().Module, m.GetBaseDefinition().MetadataToken))));
            }
            members = found.ToArray();
            InjectMembers[type] = members;
            return members;
        }
    }
}

// Stand-in for VContainer's ContainerBuilder (VContainer package, not rebuilt here).
using System.Collections.Generic;

namespace VContainer
{
    /// <summary>Collects registrations and builds an ObjectResolver, optionally under a parent container.</summary>
    internal sealed class ContainerBuilder : IContainerBuilder
    {
        readonly List<RegistrationBuilder> _registrations = new List<RegistrationBuilder>();
        readonly ObjectResolver _parent;

        public ContainerBuilder(IObjectResolver parent)
        {
            _parent = (ObjectResolver)parent;
        }

        public RegistrationBuilder Register(RegistrationBuilder registration)
        {
            _registrations.Add(registration);
            return registration;
        }

        /// <summary>Builds the container, then injects every registered instance.</summary>
        public IObjectResolver Build()
        {
            var container = new ObjectResolver(_parent, _registrations);
            foreach (var registration in _registrations)
            {
                if (registration.IsInstance && registration.Instance != null)
                {
                    container.Inject(registration.Instance, registration.Parameters);
                }
            }
            return container;
        }
    }
}

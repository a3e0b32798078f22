// Stand-in for VContainer.Unity's LifetimeScope and ParentReference (VContainer package, not rebuilt here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VContainer.Unity
{
    /// <summary>Inspector reference to the parent scope of a LifetimeScope.</summary>
    [Serializable]
    public struct ParentReference
    {
        /// <summary>The parent scope; unset for a root scope.</summary>
        public LifetimeScope Object;
    }

    /// <summary>
    /// A scope whose container is built in Awake: the parent is built first, Configure registers,
    /// registered components are injected, then every component under autoInjectGameObjects.
    /// </summary>
    [DefaultExecutionOrder(-5000)]
    public class LifetimeScope : MonoBehaviour
    {
        /// <summary>Parent scope whose container this one falls back to.</summary>
        public ParentReference parentReference;

        /// <summary>Objects whose components (children and inactive ones included) are injected on build.</summary>
        public List<GameObject> autoInjectGameObjects = new List<GameObject>();

        /// <summary>The built container, or null before Build.</summary>
        public IObjectResolver Container { get; private set; }

        protected virtual void Awake()
        {
            Build();
        }

        /// <summary>Builds the container once; later calls do nothing.</summary>
        public void Build()
        {
            if (Container != null)
            {
                return;
            }
            var parent = parentReference.Object;
            if (parent != null)
            {
                parent.Build();
            }
            var builder = new ContainerBuilder(parent != null ? parent.Container : null);
            Configure(builder);
            Container = builder.Build();
            foreach (var target in autoInjectGameObjects)
            {
                Container.InjectGameObject(target);
            }
        }

        /// <summary>Adds this scope's registrations.</summary>
        protected virtual void Configure(IContainerBuilder builder)
        {
        }
    }
}

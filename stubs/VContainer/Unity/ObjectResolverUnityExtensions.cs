// Stand-in for VContainer.Unity's Instantiate extensions (VContainer package, not rebuilt here).
using UnityEngine;

namespace VContainer.Unity
{
    /// <summary>Instantiates prefabs and injects the clones.</summary>
    public static class ObjectResolverUnityExtensions
    {
        /// <summary>Clones a component's prefab under parent and injects every script of the clone.</summary>
        public static T Instantiate<T>(this IObjectResolver resolver, T prefab, Transform parent, bool worldPositionStays = false)
            where T : Component
        {
            return Instantiate(resolver, prefab, prefab.gameObject, parent, worldPositionStays);
        }

        /// <summary>
        /// The prefab is cloned inactive, so the clone's Awake and OnEnable run after injection,
        /// when it is activated again.
        /// </summary>
        static T Instantiate<T>(IObjectResolver resolver, T original, GameObject prefabObject, Transform parent, bool worldPositionStays)
            where T : Object
        {
            bool wasActive = prefabObject.activeSelf;
            prefabObject.SetActive(false);
            var instance = Object.Instantiate(original, parent, worldPositionStays);
            prefabObject.SetActive(wasActive);
            var instanceObject = instance is Component component ? component.gameObject : instance as GameObject;
            resolver.InjectGameObject(instanceObject);
            instanceObject.SetActive(wasActive);
            return instance;
        }

        /// <summary>Injects every MonoBehaviour on the object and its children, inactive ones included.</summary>
        internal static void InjectGameObject(this IObjectResolver resolver, GameObject gameObject)
        {
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                resolver.Inject(behaviour);
            }
        }
    }
}

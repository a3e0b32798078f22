/*
 * Creates pins of type T from one prefab through the VContainer resolver, so the new instance gets
 * its [Inject] methods called, then places it in world space under the given parent.
 */
using UnityEngine;
using VContainer;
using VContainer.Unity;

namespace JALSADEX
{
    public class PinFactory<T> where T : Pin
    {
        private readonly IObjectResolver _resolver;
        private readonly T _pinPrefab;

        public PinFactory(IObjectResolver resolver, T pinPrefab)
        {
            _resolver = resolver;
            _pinPrefab = pinPrefab;
        }

        public T Create(Vector3 position, Quaternion rotation, Transform parent)
        {
            // The instance is parented first and then given a world position and rotation, so the
            // position and rotation passed in are world values, not local ones.
            var instance = _resolver.Instantiate(_pinPrefab, parent);
            instance.transform.position = position;
            instance.transform.rotation = rotation;
            return instance;
        }
    }
}

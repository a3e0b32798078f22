/*
 * Generic factory that clones one prefab under a given parent through VContainer's resolver. This
 * way the clone's [Inject] members are filled as part of creation.
 */
using UnityEngine;
using VContainer;
using VContainer.Unity;

namespace JALSADEX
{
    public class MonoBehaviourFactory<T> where T : MonoBehaviour
    {
        readonly IObjectResolver _resolver;
        readonly T _prefab;
        
        public MonoBehaviourFactory(IObjectResolver resolver, T prefab)
        {
            _resolver = resolver;
            _prefab = prefab;
        }
        
        public T Create(Transform parent)
        {
            return _resolver.Instantiate(_prefab, parent);
        }
    }
}

/*
 * Clones the Probe3D prefab under a parent through VContainer's resolver, so the new probe's
 * injected members are filled on creation.
 */
using UnityEngine;
using VContainer;
using VContainer.Unity;

namespace debrisEye
{
    public class Probe3DFactory
    {
        readonly IObjectResolver _resolver;
        readonly Probe3D _probePrefab;
        
        public Probe3DFactory(IObjectResolver resolver, Probe3D probe3DPrefab)
        {
            _resolver = resolver;
            _probePrefab = probe3DPrefab;
        }
        
        public Probe3D Create(Transform parent)
        {
            return _resolver.Instantiate(_probePrefab, parent);
        }
    }
}

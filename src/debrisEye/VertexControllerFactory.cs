/*
 * Makes VertexController instances from one prefab through the VContainer resolver, so their
 * injected dependencies are filled in.
 */
using UnityEngine;
using VContainer;
using VContainer.Unity;

namespace debrisEye
{
    public class VertexControllerFactory
    {
        readonly IObjectResolver _resolver;
        readonly VertexController _vertexControllerPrefab;

        public VertexControllerFactory(IObjectResolver resolver, VertexController vertexControllerPrefab)
        {
            _resolver = resolver;
            _vertexControllerPrefab = vertexControllerPrefab;
        }

        public VertexController Create(Transform parent)
        {
            // The resolver creates the prefab copy under parent and injects into it.
            return _resolver.Instantiate(_vertexControllerPrefab, parent);
        }
    }
}

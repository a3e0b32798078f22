/*
 * Clones the PolygonController prefab under a parent through VContainer's resolver. It then calls
 * Init with that same parent, so callers get an instance that is both injected and initialized.
 */
using UnityEngine;
using VContainer;
using VContainer.Unity;

namespace debrisEye
{
    public class PolygonControllerFactory
    {
        readonly IObjectResolver _resolver;
        readonly PolygonController _polygonControllerPrefab;
        
        public PolygonControllerFactory(IObjectResolver resolver, PolygonController polygonControllerPrefab)
        {
            _resolver = resolver;
            _polygonControllerPrefab = polygonControllerPrefab;
        }
        
        public PolygonController Create(Transform parent)
        {
            var polygonController = _resolver.Instantiate(_polygonControllerPrefab, parent);
            polygonController.Init(parent);
            return polygonController;
        }
    }
}

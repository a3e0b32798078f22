/*
 * Clones the SetScene prefab under a parent through VContainer's resolver, then passes it the
 * PsPlayController the factory received. Every scene it creates shares that one controller.
 */
using UnityEngine;
using VContainer;
using VContainer.Unity;

namespace JALSADEX
{
    public class SetSceneFactory
    {
        readonly IObjectResolver _resolver;
        readonly SetScene _prefab;
        readonly PsPlayController _psPlayController;
        
        public SetSceneFactory(IObjectResolver resolver, SetScene prefab, PsPlayController psPlayController)
        {
            _resolver = resolver;
            _prefab = prefab;
            _psPlayController = psPlayController;
        }
        
        public SetScene Create(Transform parent)
        {
            var setScene = _resolver.Instantiate(_prefab, parent);
            // Set after Instantiate, so the controller is not yet available to the new instance's
            // Awake.
            setScene.SetPsPlayController(_psPlayController);
            return setScene;
        }
    }
}

/*
 * Registers the scene's UnityCamera for injection and a singleton PsMemoListCellFactory built with
 * the serialized memo list cell.
 */
using debrisEye;
using UnityEngine;
using VContainer;
using VContainer.Unity;

public class PsPlayControllerLifetimeScope : LifetimeScope
{
    [SerializeField] public UnityCamera _unityCamera;

    [SerializeField] public PsMemoListCell _memoListCell;

    protected override void Configure(IContainerBuilder builder)
    {
        builder.RegisterComponent(_unityCamera);

        builder.Register<PsMemoListCellFactory>(Lifetime.Singleton)
               .WithParameter(_memoListCell);
    }
}

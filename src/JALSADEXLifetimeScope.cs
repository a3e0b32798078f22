/*
 * Hands this scene's components and prefabs to a VContainer scope. Configure registers the scene
 * instances as components so they can be injected elsewhere. It registers each factory as a
 * singleton, passing its prefab or scene object as a constructor parameter. Being singletons, each
 * factory is built once for the scope and shared by every consumer that resolves it.
 */
using debrisEye;
using debrisEye.VR;
using UnityEngine;
using VContainer;
using VContainer.Unity;
using JALSADEX;

public class JALSADEXLifetimeScope : LifetimeScope
{
    /// <summary>
    /// Scene objects set in the Inspector; each is given to the container as-is in Configure.
    /// </summary>
    [SerializeField] public JALSADEX.JALSADEXMgr _JALSADEXMgr;
    [SerializeField] public PsPlayController _psPlayController;
    [SerializeField] public HighLightModel _highlightModel;
    [SerializeField] public DBaccessManager _dbAccessManager;
    [SerializeField] public MeasureController _measureController;
    [SerializeField] public PolygonController _polygonController;
    [SerializeField] public Probe3D _probe3D;
    [SerializeField] public LaserPointer _laserPointerR;
    [SerializeField] public CreateSceneBtn _captureDialog;
    /// <summary>
    /// Prefabs here are not registered themselves; each reaches the container only as a parameter
    /// of its factory. _picker sits under this header but is registered as a component.
    /// </summary>
    [Header("PREFABS")]
    [SerializeField] public MemoComponent _memoComponentPrefab;
    [SerializeField] public PinOfDose _pinOfDosePrefab;
    [SerializeField] public PinOfMemo _pinOfMemoPrefab;
    [SerializeField] public SetScene _setScenePrefab;
    [SerializeField] public VertexController _vertexControllerPrefab;
    [SerializeField] public PolygonController _polygonControllerPrefab;
    [SerializeField] public PsModelCheckBox _modelCheckBoxPrefab;
    [SerializeField] public MeasurementValues _measurementValuesPrefab;
    [SerializeField] public JALSADEX.Picker _picker;

    protected override void Configure(IContainerBuilder builder)
    {
        builder.RegisterComponent(_JALSADEXMgr);
        builder.RegisterComponent(_psPlayController);
        builder.RegisterComponent(_highlightModel);
        builder.RegisterComponent(_dbAccessManager);
        builder.RegisterComponent(_measureController);
        builder.RegisterComponent(_probe3D);
        builder.RegisterComponent(_laserPointerR);
        builder.RegisterComponent(_captureDialog);
        builder.RegisterComponent(_polygonController);
        builder.RegisterComponent(_picker);

        // The explicit type binds the prefab to the constructor parameter of type PsModelCheckBox;
        // the other WithParameter calls match by the value's own type.
        builder.Register<PsModelCheckBoxFactory>(Lifetime.Singleton)
               .WithParameter(typeof(PsModelCheckBox), _modelCheckBoxPrefab);

        builder.Register<VertexControllerFactory>(Lifetime.Singleton)
               .WithParameter(_vertexControllerPrefab);

        builder.Register<PolygonControllerFactory>(Lifetime.Singleton)
                .WithParameter(_polygonControllerPrefab);

        builder.Register<PRaycastHitGetter>(Lifetime.Singleton)
               .WithParameter(_laserPointerR);

        // The same Probe3D scene instance registered as a component above is also the parameter
        // here, not a prefab.
        builder.Register<Probe3DFactory>(Lifetime.Singleton)
               .WithParameter(_probe3D);

        // Two parameters, the prefab and the scene's PsPlayController, each matched to the
        // constructor by type.
        builder.Register<JALSADEX.SetSceneFactory>(Lifetime.Singleton)
               .WithParameter(_setScenePrefab)
               .WithParameter(_psPlayController);

        builder.Register<PinFactory<PinOfMemo>>(Lifetime.Singleton)
               .WithParameter(_pinOfMemoPrefab);

        builder.Register<DosePinFactory>(Lifetime.Singleton)
               .WithParameter(_pinOfDosePrefab);

        // Each closed generic MonoBehaviourFactory is its own registration, so the MemoComponent
        // and MeasurementValues factories are resolved separately.
        builder.Register<JALSADEX.MonoBehaviourFactory<MemoComponent>>(Lifetime.Singleton)
               .WithParameter(_memoComponentPrefab);

        builder.Register<JALSADEX.MonoBehaviourFactory<MeasurementValues>>(Lifetime.Singleton)
               .WithParameter(_measurementValuesPrefab);
    }
}

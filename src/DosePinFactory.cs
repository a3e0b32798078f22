/*
 * Spawns dose pins from one prefab. Instantiating through the VContainer resolver injects the new
 * pin's dependencies before the pin is placed and initialized.
 */
using UnityEngine;
using VContainer;
using VContainer.Unity;
using JALSADEX;

public class DosePinFactory
{
    private readonly IObjectResolver _resolver;
    private readonly PinOfDose _dosePinPrefab; 

    public DosePinFactory(IObjectResolver resolver, PinOfDose pinPrefab)
    {
        _resolver = resolver;
        _dosePinPrefab = pinPrefab;
    }

    /// <summary>
    /// Spawn a Dose-Pin with a given parent.
    /// Constructor calls(VContainer) are injected automatically.
    /// </summary>
    public PinOfDose Create(Vector3 position, Quaternion rotation, Transform parent, Transform polygonParent)
    {
        var instance = _resolver.Instantiate(_dosePinPrefab, parent);

        // Sets world position and rotation after parenting, so the parent's transform does not
        // offset them; Init then runs on the placed pin.
        instance.transform.SetPositionAndRotation(position,rotation);
        
        instance.Init(polygonParent);
        
        return instance;
    }
}

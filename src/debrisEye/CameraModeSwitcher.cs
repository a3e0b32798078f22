/*
 * Switches the scene between a desktop camera and an XR camera rig, starting in desktop mode.
 * Start subscribes to the mode button through R3 and ties the subscription to this component's
 * lifetime. A click in desktop mode runs a coroutine that initializes the first active XR loader,
 * starts it and swaps in the rig. A click in VR mode stops the loader and goes back to desktop.
 * _isInitialized makes the loader initialize once only, and _isXREnabled keeps Stop from running
 * when XR was never started.
 */
using System.Collections;
using System.Linq;
using R3;
using UnityEngine;
using UnityEngine.XR.Management;
using VContainer;

namespace debrisEye
{
    public class CameraModeSwitcher : MonoBehaviour
    {
        [SerializeField] GameObject _unityCamera;
        [SerializeField] GameObject _cameraRig;
        [SerializeField] ModeSwitch _modeSwitch;
        [SerializeField] Canvas _measurementCanvas;
        
        bool _isXREnabled;
        bool _isInitialized;
        
        void Start()
        {
            _modeSwitch.Button.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    if (_modeSwitch.IsDesktopMode)
                    {
                        StartCoroutine(EnableVR());
                    }
                    else
                    {
                        DisableVR();
                        DesktopMode();
                    }
                })
                .AddTo(this);
            
            DesktopMode();
        }
        
        void DesktopMode()
        {
            _cameraRig.SetActive(false);
            _unityCamera.SetActive(true);
            // Runs after the camera objects are swapped, so the canvas gets whichever
            // MainCamera-tagged camera is now enabled.
            _measurementCanvas.worldCamera = Camera.main;
            _modeSwitch.SetDesktopMode();
        }
        
        IEnumerator EnableVR()
        {
            Debug.Log(XRGeneralSettings.Instance.Manager.activeLoaders.Count);
            var loader = XRGeneralSettings.Instance.Manager.activeLoaders.FirstOrDefault();

            if (!_isInitialized && loader != null)
            {
                _isInitialized = loader.Initialize();
                // Waits one frame after initializing before the loader is started.
                yield return null;
            }
            // Without a loader, or when Initialize failed, the scene stays in desktop mode.
            if (!_isInitialized)
            {
                yield break;
            }
            
            Debug.Log(loader);
            
            loader.Start();

            _cameraRig.SetActive(true);
            _unityCamera.SetActive(false);
            // Puts the rig where the desktop camera was, so the view carries on from the same
            // place.
            _cameraRig.transform.position = _unityCamera.transform.position;
            _measurementCanvas.worldCamera = Camera.main;
            _modeSwitch.SetVRMode();
            _isXREnabled = true;
        }

        void DisableVR()
        {
            if (_isXREnabled)
            {
                // Stops the loader but does not deinitialize it, so the next EnableVR skips
                // Initialize and only calls Start again.
                XRGeneralSettings.Instance.Manager.activeLoaders.FirstOrDefault().Stop();
                _isXREnabled = false;
            }
        }
    }
}

/*
 * A button that toggles the injected UnityCamera between perspective and orthographic, passing the
 * PsPlayController's AABBMin and AABBMax bounds. It then shows the ortho or persp sprite for the
 * new state. Construct must be run by injection before the first click, and the object needs an
 * Image.
 */
using UnityEngine;
using UnityEngine.UI;
using VContainer;

namespace debrisEye
{
    [RequireComponent(typeof(Button))]
    public class CameraProjectionSwitcher : MonoBehaviour
    {
        [SerializeField] Sprite persp, ortho;

        UnityCamera _unityCamera;
        PsPlayController _playController;

        [Inject]
        public void Construct(UnityCamera unityCamera, PsPlayController playController)
        {
            _unityCamera = unityCamera;
            _playController = playController;
        }
        
        void Start()
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                _unityCamera.ChangeCameraProjection(_playController.AABBMin, _playController.AABBMax);
                GetComponent<Image>().sprite = _unityCamera.IsOrthographic ? ortho : persp;
            });
        }
    }
}

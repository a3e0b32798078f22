/*
 * Shows the menu and the map only while their left-hand SteamVR actions are held: pressing shows
 * an object and releasing hides it. Both objects start hidden. While the map is active, each frame
 * looks up the texture for the VR camera's position through MapSearch and passes it to MapInfo.
 */
using debrisEye;
using UnityEngine;
using Valve.VR;
using static CommonUtility.BaseScript;
namespace debrisEye.VR
{
    public class VRMenu : MonoBehaviour
    {
        [SerializeField]
        GameObject _menuObject;

        [SerializeField]
        GameObject _mapObject;

        [SerializeField]
        MapSearch _mapSearch;

        [SerializeField]
        CompareObjectSelector _compareObjectSelector;

        [SerializeField]
        Camera _vrCamera;

        [SerializeField]
        MapInfo _mapInfo;

        /// <summary>
        /// The action fields are public so they can be assigned in the inspector. Start and
        /// OnDestroy register and remove listeners on them.
        /// </summary>
        public SteamVR_Action_Boolean _openMenu;

        public SteamVR_Action_Boolean _openMap;




        // Start is called before the first frame update
        private void Start()
        {
            _menuObject.SetActive(false);
            _mapObject.SetActive(false);

            // Listeners are bound to the left hand only, so the same actions from other sources do
            // not open anything.
            _openMenu.AddOnStateDownListener(ShowMenu, SteamVR_Input_Sources.LeftHand);

            _openMenu.AddOnStateUpListener(HideMenu, SteamVR_Input_Sources.LeftHand);

            _openMap.AddOnStateDownListener(ShowMap, SteamVR_Input_Sources.LeftHand);

            _openMap.AddOnStateUpListener(HideMap, SteamVR_Input_Sources.LeftHand);
        }

        /// <summary>
        /// The actions outlive this object, so its listeners are removed with it.
        /// </summary>
        private void OnDestroy()
        {
            _openMenu.RemoveOnStateDownListener(ShowMenu, SteamVR_Input_Sources.LeftHand);
            _openMenu.RemoveOnStateUpListener(HideMenu, SteamVR_Input_Sources.LeftHand);
            _openMap.RemoveOnStateDownListener(ShowMap, SteamVR_Input_Sources.LeftHand);
            _openMap.RemoveOnStateUpListener(HideMap, SteamVR_Input_Sources.LeftHand);
        }

        /// <summary>
        /// These handlers match the SteamVR state-change delegate. The action and source arguments
        /// are not used.
        /// </summary>
        private void ShowMenu(SteamVR_Action_Boolean action, SteamVR_Input_Sources source) { _menuObject.SetActive(true); }

        private void HideMenu(SteamVR_Action_Boolean action, SteamVR_Input_Sources source) { _menuObject.SetActive(false); }

        private void ShowMap(SteamVR_Action_Boolean action, SteamVR_Input_Sources source) { _mapObject.SetActive(true); }

        private void HideMap(SteamVR_Action_Boolean action, SteamVR_Input_Sources source) { _mapObject.SetActive(false); }

        private void Update()
        {
            // activeSelf reads the map's own flag, so the lookup runs even if a parent is
            // inactive.
            if (_mapObject.activeSelf)
            {
                // When no region contains the camera, null is passed on to MapInfo.
                _mapInfo.SetMapImage(_mapSearch.GetMapInfo(_vrCamera.transform.position));
            }
        }
    }
}

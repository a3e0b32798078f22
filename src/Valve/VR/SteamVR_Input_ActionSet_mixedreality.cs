/*
 * Exposes the mixed-reality set's single input, the ExternalCamera pose, by forwarding to
 * SteamVR_Actions.mixedreality_ExternalCamera.
 */
namespace Valve.VR {
    using UnityEngine;
    using Valve.VR;

    public class SteamVR_Input_ActionSet_mixedreality : SteamVR_ActionSet {
        
        public virtual SteamVR_Action_Pose ExternalCamera {
            get {
                return SteamVR_Actions.mixedreality_ExternalCamera;
            }
        }
    }
}

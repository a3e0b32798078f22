/*
 * Exposes the platformer set's two inputs, Move as a Vector2 and Jump as a Boolean, by returning
 * the matching static properties of SteamVR_Actions.
 */
namespace Valve.VR {
    using UnityEngine;
    using Valve.VR;

    public class SteamVR_Input_ActionSet_platformer : SteamVR_ActionSet {
        
        public virtual SteamVR_Action_Vector2 Move {
            get {
                return SteamVR_Actions.platformer_Move;
            }
        }
        
        public virtual SteamVR_Action_Boolean Jump {
            get {
                return SteamVR_Actions.platformer_Jump;
            }
        }
    }
}

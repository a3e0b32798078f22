namespace Valve.VR {
    using UnityEngine;
    using Valve.VR;

    /// <summary>
    /// Groups the vehicle inputs under "/actions/buggy"; each property reads through
    /// SteamVR_Actions, so reading one before PreInitialize has run throws.
    /// </summary>
    public class SteamVR_Input_ActionSet_buggy : SteamVR_ActionSet {
        
        /// <summary>
        /// Two-axis stick input for steering.
        /// </summary>
        public virtual SteamVR_Action_Vector2 Steering {
            get {
                return SteamVR_Actions.buggy_Steering;
            }
        }
        
        /// <summary>
        /// Single-axis analog input, unlike Brake, which is on or off.
        /// </summary>
        public virtual SteamVR_Action_Single Throttle {
            get {
                return SteamVR_Actions.buggy_Throttle;
            }
        }
        
        public virtual SteamVR_Action_Boolean Brake {
            get {
                return SteamVR_Actions.buggy_Brake;
            }
        }
        
        /// <summary>
        /// On/off input, kept in the same set as the driving controls.
        /// </summary>
        public virtual SteamVR_Action_Boolean Reset {
            get {
                return SteamVR_Actions.buggy_Reset;
            }
        }
    }
}

/*
 * Each action of the "default" set is exposed as a typed getter, so callers reach it through the
 * set instead of through the static SteamVR_Actions members. The getters keep no state of their
 * own: every read returns whatever the matching SteamVR_Actions member holds at that moment. Every
 * property is virtual, so a subclass can hand back other actions under the same names.
 */
namespace Valve.VR {
    using UnityEngine;
    using Valve.VR;

    /// <summary>
    /// The project's own inputs under "/actions/default" (pointer, menu, map, movement and
    /// haptics); each property returns a copy from SteamVR_Actions.
    /// </summary>
    public class SteamVR_Input_ActionSet_default : SteamVR_ActionSet {
        
        /// <summary>
        /// Boolean actions such as this one carry an on or off state; the getter returns the action
        /// object itself, not that state.
        /// </summary>
        public virtual SteamVR_Action_Boolean InteractUI {
            get {
                return SteamVR_Actions.default_InteractUI;
            }
        }
        
        public virtual SteamVR_Action_Boolean Teleport {
            get {
                return SteamVR_Actions.default_Teleport;
            }
        }
        
        public virtual SteamVR_Action_Boolean GrabPinch {
            get {
                return SteamVR_Actions.default_GrabPinch;
            }
        }
        
        public virtual SteamVR_Action_Boolean GrabGrip {
            get {
                return SteamVR_Actions.default_GrabGrip;
            }
        }
        
        /// <summary>
        /// This is the only pose action in the set; the two skeleton getters below split the hands
        /// into separate members.
        /// </summary>
        public virtual SteamVR_Action_Pose Pose {
            get {
                return SteamVR_Actions.default_Pose;
            }
        }
        
        public virtual SteamVR_Action_Skeleton SkeletonLeftHand {
            get {
                return SteamVR_Actions.default_SkeletonLeftHand;
            }
        }
        
        public virtual SteamVR_Action_Skeleton SkeletonRightHand {
            get {
                return SteamVR_Actions.default_SkeletonRightHand;
            }
        }
        
        /// <summary>
        /// This is the only single-valued action in the set.
        /// </summary>
        public virtual SteamVR_Action_Single Squeeze {
            get {
                return SteamVR_Actions.default_Squeeze;
            }
        }
        
        public virtual SteamVR_Action_Boolean HeadsetOnHead {
            get {
                return SteamVR_Actions.default_HeadsetOnHead;
            }
        }
        
        public virtual SteamVR_Action_Boolean SnapTurnLeft {
            get {
                return SteamVR_Actions.default_SnapTurnLeft;
            }
        }
        
        public virtual SteamVR_Action_Boolean SnapTurnRight {
            get {
                return SteamVR_Actions.default_SnapTurnRight;
            }
        }
        
        public virtual SteamVR_Action_Boolean OpenMenu {
            get {
                return SteamVR_Actions.default_OpenMenu;
            }
        }
        
        /// <summary>
        /// Move and Turn, further down, are the set's two Vector2 actions.
        /// </summary>
        public virtual SteamVR_Action_Vector2 Move {
            get {
                return SteamVR_Actions.default_Move;
            }
        }
        
        public virtual SteamVR_Action_Boolean CancelRight {
            get {
                return SteamVR_Actions.default_CancelRight;
            }
        }
        
        public virtual SteamVR_Action_Boolean GripRight {
            get {
                return SteamVR_Actions.default_GripRight;
            }
        }
        
        public virtual SteamVR_Action_Boolean OpenMap {
            get {
                return SteamVR_Actions.default_OpenMap;
            }
        }
        
        public virtual SteamVR_Action_Vector2 Turn {
            get {
                return SteamVR_Actions.default_Turn;
            }
        }
        
        public virtual SteamVR_Action_Boolean PickRight {
            get {
                return SteamVR_Actions.default_PickRight;
            }
        }
        
        /// <summary>
        /// This is a vibration action, used to send haptic output to a device rather than to read
        /// input from one.
        /// </summary>
        public virtual SteamVR_Action_Vibration Haptic {
            get {
                return SteamVR_Actions.default_Haptic;
            }
        }
    }
}

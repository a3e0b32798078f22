/*
 * Registers the program's SteamVR input actions and action sets and publishes them to
 * SteamVR_Input. PreInitialize drives the whole process. It creates the four action sets from
 * their path strings, then creates the 26 actions, then fills SteamVR_Input's action lists,
 * calling SteamVR_Input's dictionary and finishing steps between these stages. Each action and set
 * is held in a private static field that only these setup methods assign. The public static
 * properties read those fields through GetCopy, and the setup methods build the shared lists
 * through the same properties, so the fields must be assigned before any property is read.
 */
namespace Valve.VR {
    using UnityEngine;
    using Valve.VR;

    /// <summary>
    /// Has no instance state: every member shown is static, and the static fields are assigned
    /// during PreInitialize.
    /// </summary>
    public class SteamVR_Actions {
        /// <summary>
        /// These are the backing fields for the 26 actions, each named p_ plus the set name plus
        /// the action name. Each stays null until PreInitActions assigns it, so the matching
        /// property below depends on PreInitActions having run first.
        /// </summary>
        private static SteamVR_Action_Boolean p_default_InteractUI;
        private static SteamVR_Action_Boolean p_default_Teleport;
        private static SteamVR_Action_Boolean p_default_GrabPinch;
        private static SteamVR_Action_Boolean p_default_GrabGrip;
        private static SteamVR_Action_Pose p_default_Pose;
        private static SteamVR_Action_Skeleton p_default_SkeletonLeftHand;
        private static SteamVR_Action_Skeleton p_default_SkeletonRightHand;
        private static SteamVR_Action_Single p_default_Squeeze;
        private static SteamVR_Action_Boolean p_default_HeadsetOnHead;
        private static SteamVR_Action_Boolean p_default_SnapTurnLeft;
        private static SteamVR_Action_Boolean p_default_SnapTurnRight;
        private static SteamVR_Action_Boolean p_default_OpenMenu;
        private static SteamVR_Action_Vector2 p_default_Move;
        private static SteamVR_Action_Boolean p_default_CancelRight;
        private static SteamVR_Action_Boolean p_default_GripRight;
        private static SteamVR_Action_Boolean p_default_OpenMap;
        private static SteamVR_Action_Vector2 p_default_Turn;
        private static SteamVR_Action_Boolean p_default_PickRight;
        /// <summary>
        /// This is the only output action here. It is created under an /out/ path and is placed in
        /// actionsOut and actionsVibration rather than in actionsIn.
        /// </summary>
        private static SteamVR_Action_Vibration p_default_Haptic;
        private static SteamVR_Action_Vector2 p_platformer_Move;
        private static SteamVR_Action_Boolean p_platformer_Jump;
        private static SteamVR_Action_Vector2 p_buggy_Steering;
        private static SteamVR_Action_Single p_buggy_Throttle;
        private static SteamVR_Action_Boolean p_buggy_Brake;
        private static SteamVR_Action_Boolean p_buggy_Reset;
        private static SteamVR_Action_Pose p_mixedreality_ExternalCamera;
        /// <summary>
        /// These are the backing fields for the four action set objects, assigned in
        /// StartPreInitActionSets. p__default backs the property _default.
        /// </summary>
        private static SteamVR_Input_ActionSet_default p__default;
        private static SteamVR_Input_ActionSet_platformer p_platformer;
        private static SteamVR_Input_ActionSet_buggy p_buggy;
        private static SteamVR_Input_ActionSet_mixedreality p_mixedreality;
        /// <summary>
        /// Each action property returns GetCopy on its backing field. The property type, the
        /// GetCopy type argument and the Create type argument in PreInitActions all name the same
        /// class, and they are kept the same for every action.
        /// </summary>
        public static SteamVR_Action_Boolean default_InteractUI {
            get {
                return p_default_InteractUI.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        public static SteamVR_Action_Boolean default_Teleport {
            get {
                return p_default_Teleport.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        public static SteamVR_Action_Boolean default_GrabPinch {
            get {
                return p_default_GrabPinch.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        public static SteamVR_Action_Boolean default_GrabGrip {
            get {
                return p_default_GrabGrip.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        /// <summary>
        /// Being a Pose action, it goes into actionsPose and is left out of
        /// actionsNonPoseNonSkeletonIn, unlike the Boolean, Single and Vector2 actions.
        /// </summary>
        public static SteamVR_Action_Pose default_Pose {
            get {
                return p_default_Pose.GetCopy<SteamVR_Action_Pose>();
            }
        }
        
        /// <summary>
        /// The left and right hand skeletons are separate actions. Both are listed in
        /// actionsSkeleton, and both are excluded from actionsNonPoseNonSkeletonIn.
        /// </summary>
        public static SteamVR_Action_Skeleton default_SkeletonLeftHand {
            get {
                return p_default_SkeletonLeftHand.GetCopy<SteamVR_Action_Skeleton>();
            }
        }
        
        public static SteamVR_Action_Skeleton default_SkeletonRightHand {
            get {
                return p_default_SkeletonRightHand.GetCopy<SteamVR_Action_Skeleton>();
            }
        }
        
        /// <summary>
        /// Squeeze is one of only two Single actions, the other being buggy_Throttle, and it is the
        /// only one in the default set.
        /// </summary>
        public static SteamVR_Action_Single default_Squeeze {
            get {
                return p_default_Squeeze.GetCopy<SteamVR_Action_Single>();
            }
        }
        
        public static SteamVR_Action_Boolean default_HeadsetOnHead {
            get {
                return p_default_HeadsetOnHead.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        public static SteamVR_Action_Boolean default_SnapTurnLeft {
            get {
                return p_default_SnapTurnLeft.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        public static SteamVR_Action_Boolean default_SnapTurnRight {
            get {
                return p_default_SnapTurnRight.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        public static SteamVR_Action_Boolean default_OpenMenu {
            get {
                return p_default_OpenMenu.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        /// <summary>
        /// default_Move and platformer_Move are distinct Vector2 actions with distinct paths:
        /// /actions/default/in/Move and /actions/platformer/in/Move.
        /// </summary>
        public static SteamVR_Action_Vector2 default_Move {
            get {
                return p_default_Move.GetCopy<SteamVR_Action_Vector2>();
            }
        }
        
        public static SteamVR_Action_Boolean default_CancelRight {
            get {
                return p_default_CancelRight.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        public static SteamVR_Action_Boolean default_GripRight {
            get {
                return p_default_GripRight.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        public static SteamVR_Action_Boolean default_OpenMap {
            get {
                return p_default_OpenMap.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        public static SteamVR_Action_Vector2 default_Turn {
            get {
                return p_default_Turn.GetCopy<SteamVR_Action_Vector2>();
            }
        }
        
        public static SteamVR_Action_Boolean default_PickRight {
            get {
                return p_default_PickRight.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        public static SteamVR_Action_Vibration default_Haptic {
            get {
                return p_default_Haptic.GetCopy<SteamVR_Action_Vibration>();
            }
        }
        
        public static SteamVR_Action_Vector2 platformer_Move {
            get {
                return p_platformer_Move.GetCopy<SteamVR_Action_Vector2>();
            }
        }
        
        public static SteamVR_Action_Boolean platformer_Jump {
            get {
                return p_platformer_Jump.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        /// <summary>
        /// The buggy properties here are what the instance properties of
        /// SteamVR_Input_ActionSet_buggy return.
        /// </summary>
        public static SteamVR_Action_Vector2 buggy_Steering {
            get {
                return p_buggy_Steering.GetCopy<SteamVR_Action_Vector2>();
            }
        }
        
        public static SteamVR_Action_Single buggy_Throttle {
            get {
                return p_buggy_Throttle.GetCopy<SteamVR_Action_Single>();
            }
        }
        
        public static SteamVR_Action_Boolean buggy_Brake {
            get {
                return p_buggy_Brake.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        public static SteamVR_Action_Boolean buggy_Reset {
            get {
                return p_buggy_Reset.GetCopy<SteamVR_Action_Boolean>();
            }
        }
        
        /// <summary>
        /// This is the second Pose action and the only action in its set.
        /// SteamVR_Input_ActionSet_mixedreality.ExternalCamera returns it.
        /// </summary>
        public static SteamVR_Action_Pose mixedreality_ExternalCamera {
            get {
                return p_mixedreality_ExternalCamera.GetCopy<SteamVR_Action_Pose>();
            }
        }
        
        /// <summary>
        /// Fills SteamVR_Input's shared lists by reading the public properties, so it relies on
        /// PreInitActions having assigned every backing field. The lists are kept in step by hand:
        /// each action appears once in actions, in exactly one of actionsIn or actionsOut, and in
        /// exactly one typed list. A new action therefore needs an entry in each of these places.
        /// </summary>
        private static void InitializeActionArrays() {
            // Lists all 26 actions in creation order: 19 from default, 2 from platformer, 4 from
            // buggy and 1 from mixedreality.
            SteamVR_Input.actions = new SteamVR_Action[] {
                    default_InteractUI,
                    default_Teleport,
                    default_GrabPinch,
                    default_GrabGrip,
                    default_Pose,
                    default_SkeletonLeftHand,
                    default_SkeletonRightHand,
                    default_Squeeze,
                    default_HeadsetOnHead,
                    default_SnapTurnLeft,
                    default_SnapTurnRight,
                    default_OpenMenu,
                    default_Move,
                    default_CancelRight,
                    default_GripRight,
                    default_OpenMap,
                    default_Turn,
                    default_PickRight,
                    default_Haptic,
                    platformer_Move,
                    platformer_Jump,
                    buggy_Steering,
                    buggy_Throttle,
                    buggy_Brake,
                    buggy_Reset,
                    mixedreality_ExternalCamera};
            // Lists every action except default_Haptic, 25 in all, because Haptic is the one
            // output action.
            SteamVR_Input.actionsIn = new ISteamVR_Action_In[] {
                    default_InteractUI,
                    default_Teleport,
                    default_GrabPinch,
                    default_GrabGrip,
                    default_Pose,
                    default_SkeletonLeftHand,
                    default_SkeletonRightHand,
                    default_Squeeze,
                    default_HeadsetOnHead,
                    default_SnapTurnLeft,
                    default_SnapTurnRight,
                    default_OpenMenu,
                    default_Move,
                    default_CancelRight,
                    default_GripRight,
                    default_OpenMap,
                    default_Turn,
                    default_PickRight,
                    platformer_Move,
                    platformer_Jump,
                    buggy_Steering,
                    buggy_Throttle,
                    buggy_Brake,
                    buggy_Reset,
                    mixedreality_ExternalCamera};
            // Haptic is listed twice: here as an output action, and next in the list for its own
            // type, SteamVR_Action_Vibration.
            SteamVR_Input.actionsOut = new ISteamVR_Action_Out[] {
                    default_Haptic};
            SteamVR_Input.actionsVibration = new SteamVR_Action_Vibration[] {
                    default_Haptic};
            SteamVR_Input.actionsPose = new SteamVR_Action_Pose[] {
                    default_Pose,
                    mixedreality_ExternalCamera};
            // Holds the 15 Boolean actions: 12 from default plus platformer_Jump, buggy_Brake and
            // buggy_Reset. The typed lists add up to 26 (15 + 2 Single + 4 Vector2 + 0 Vector3 + 2
            // Skeleton + 2 Pose + 1 Vibration), which matches actions.
            SteamVR_Input.actionsBoolean = new SteamVR_Action_Boolean[] {
                    default_InteractUI,
                    default_Teleport,
                    default_GrabPinch,
                    default_GrabGrip,
                    default_HeadsetOnHead,
                    default_SnapTurnLeft,
                    default_SnapTurnRight,
                    default_OpenMenu,
                    default_CancelRight,
                    default_GripRight,
                    default_OpenMap,
                    default_PickRight,
                    platformer_Jump,
                    buggy_Brake,
                    buggy_Reset};
            SteamVR_Input.actionsSingle = new SteamVR_Action_Single[] {
                    default_Squeeze,
                    buggy_Throttle};
            SteamVR_Input.actionsVector2 = new SteamVR_Action_Vector2[] {
                    default_Move,
                    default_Turn,
                    platformer_Move,
                    buggy_Steering};
            // PreInitActions creates no Vector3 action, so this list is set to an empty array
            // instead of being left unassigned.
            SteamVR_Input.actionsVector3 = new SteamVR_Action_Vector3[0];
            SteamVR_Input.actionsSkeleton = new SteamVR_Action_Skeleton[] {
                    default_SkeletonLeftHand,
                    default_SkeletonRightHand};
            // This is actionsIn minus the two Pose and two Skeleton actions, so 25 − 4 = 21
            // entries, kept in the same relative order as actionsIn.
            SteamVR_Input.actionsNonPoseNonSkeletonIn = new ISteamVR_Action_In[] {
                    default_InteractUI,
                    default_Teleport,
                    default_GrabPinch,
                    default_GrabGrip,
                    default_Squeeze,
                    default_HeadsetOnHead,
                    default_SnapTurnLeft,
                    default_SnapTurnRight,
                    default_OpenMenu,
                    default_Move,
                    default_CancelRight,
                    default_GripRight,
                    default_OpenMap,
                    default_Turn,
                    default_PickRight,
                    platformer_Move,
                    platformer_Jump,
                    buggy_Steering,
                    buggy_Throttle,
                    buggy_Brake,
                    buggy_Reset};
        }
        
        /// <summary>
        /// Creates each action from a path of the form /actions/&lt;set&gt;/in/&lt;name&gt; or
        /// /actions/&lt;set&gt;/out/&lt;name&gt;, where the set part is the path of its set in
        /// StartPreInitActionSets. This method only assigns the fields; adding the actions to
        /// SteamVR_Input's lists is left to InitializeActionArrays.
        /// </summary>
        private static void PreInitActions() {
            p_default_InteractUI = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/default/in/InteractUI");
            p_default_Teleport = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/default/in/Teleport");
            p_default_GrabPinch = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/default/in/GrabPinch");
            p_default_GrabGrip = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/default/in/GrabGrip");
            p_default_Pose = SteamVR_Action.Create<SteamVR_Action_Pose>("/actions/default/in/Pose");
            p_default_SkeletonLeftHand = SteamVR_Action.Create<SteamVR_Action_Skeleton>("/actions/default/in/SkeletonLeftHand");
            p_default_SkeletonRightHand = SteamVR_Action.Create<SteamVR_Action_Skeleton>("/actions/default/in/SkeletonRightHand");
            p_default_Squeeze = SteamVR_Action.Create<SteamVR_Action_Single>("/actions/default/in/Squeeze");
            p_default_HeadsetOnHead = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/default/in/HeadsetOnHead");
            p_default_SnapTurnLeft = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/default/in/SnapTurnLeft");
            p_default_SnapTurnRight = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/default/in/SnapTurnRight");
            p_default_OpenMenu = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/default/in/OpenMenu");
            p_default_Move = SteamVR_Action.Create<SteamVR_Action_Vector2>("/actions/default/in/Move");
            p_default_CancelRight = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/default/in/CancelRight");
            p_default_GripRight = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/default/in/GripRight");
            p_default_OpenMap = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/default/in/OpenMap");
            p_default_Turn = SteamVR_Action.Create<SteamVR_Action_Vector2>("/actions/default/in/Turn");
            p_default_PickRight = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/default/in/PickRight");
            // Haptic is the only path that uses /out/, which matches its type,
            // SteamVR_Action_Vibration.
            p_default_Haptic = SteamVR_Action.Create<SteamVR_Action_Vibration>("/actions/default/out/Haptic");
            p_platformer_Move = SteamVR_Action.Create<SteamVR_Action_Vector2>("/actions/platformer/in/Move");
            p_platformer_Jump = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/platformer/in/Jump");
            p_buggy_Steering = SteamVR_Action.Create<SteamVR_Action_Vector2>("/actions/buggy/in/Steering");
            p_buggy_Throttle = SteamVR_Action.Create<SteamVR_Action_Single>("/actions/buggy/in/Throttle");
            p_buggy_Brake = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/buggy/in/Brake");
            p_buggy_Reset = SteamVR_Action.Create<SteamVR_Action_Boolean>("/actions/buggy/in/Reset");
            p_mixedreality_ExternalCamera = SteamVR_Action.Create<SteamVR_Action_Pose>("/actions/mixedreality/in/ExternalCamera");
        }

        /// <summary>
        /// The set properties follow the same GetCopy pattern as the action properties, over the
        /// fields that StartPreInitActionSets assigns.
        /// </summary>
        public static SteamVR_Input_ActionSet_default _default {
            get {
                return p__default.GetCopy<SteamVR_Input_ActionSet_default>();
            }
        }
        
        public static SteamVR_Input_ActionSet_platformer platformer {
            get {
                return p_platformer.GetCopy<SteamVR_Input_ActionSet_platformer>();
            }
        }
        
        public static SteamVR_Input_ActionSet_buggy buggy {
            get {
                return p_buggy.GetCopy<SteamVR_Input_ActionSet_buggy>();
            }
        }
        
        public static SteamVR_Input_ActionSet_mixedreality mixedreality {
            get {
                return p_mixedreality.GetCopy<SteamVR_Input_ActionSet_mixedreality>();
            }
        }
        
        /// <summary>
        /// Creates the four sets from their paths, then reads them back through the public
        /// properties into SteamVR_Input.actionSets. The four assignments must come before the
        /// array initializer, because it reads the properties.
        /// </summary>
        private static void StartPreInitActionSets() {
            p__default = SteamVR_ActionSet.Create<SteamVR_Input_ActionSet_default>("/actions/default");
            p_platformer = SteamVR_ActionSet.Create<SteamVR_Input_ActionSet_platformer>("/actions/platformer");
            p_buggy = SteamVR_ActionSet.Create<SteamVR_Input_ActionSet_buggy>("/actions/buggy");
            p_mixedreality = SteamVR_ActionSet.Create<SteamVR_Input_ActionSet_mixedreality>("/actions/mixedreality");
            SteamVR_Input.actionSets = new SteamVR_ActionSet[] {
                    _default,
                    platformer,
                    buggy,
                    mixedreality};
        }

        /// <summary>
        /// The order of these calls matters. Sets come first, so SteamVR_Input.actionSets is filled
        /// before PreinitializeActionSetDictionaries is called. InitializeActionArrays has to
        /// follow PreInitActions, because it reads properties backed by the fields PreInitActions
        /// assigns. PreinitializeActionDictionaries is called only after the action lists are set,
        /// and PreinitializeFinishActionSets runs last. Calling this again reassigns every field
        /// and list.
        /// </summary>
        public static void PreInitialize() {
            StartPreInitActionSets();
            SteamVR_Input.PreinitializeActionSetDictionaries();
            PreInitActions();
            InitializeActionArrays();
            SteamVR_Input.PreinitializeActionDictionaries();
            SteamVR_Input.PreinitializeFinishActionSets();
        }
    }
}

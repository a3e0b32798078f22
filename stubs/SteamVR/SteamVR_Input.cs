// Stand-in for SteamVR's SteamVR_Input registry (SteamVR Unity plugin, a device plugin not available here).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Valve.VR
{
    /// <summary>
    /// The registry of action sets and actions. The generated SteamVR_Actions.PreInitialize fills
    /// the arrays and calls the Preinitialize* steps, which index everything by path. As in SteamVR,
    /// the static constructor finds PreInitialize by reflection and runs it (on first use); each
    /// engine start (EngineLoop.Reset) runs it again, so a new run has fresh actions with released
    /// buttons.
    /// </summary>
    public static class SteamVR_Input
    {
        public static SteamVR_ActionSet[] actionSets;
        public static SteamVR_Action[] actions;
        public static ISteamVR_Action_In[] actionsIn;
        public static ISteamVR_Action_Out[] actionsOut;
        public static SteamVR_Action_Vibration[] actionsVibration;
        public static SteamVR_Action_Pose[] actionsPose;
        public static SteamVR_Action_Boolean[] actionsBoolean;
        public static SteamVR_Action_Single[] actionsSingle;
        public static SteamVR_Action_Vector2[] actionsVector2;
        public static SteamVR_Action_Vector3[] actionsVector3;
        public static SteamVR_Action_Skeleton[] actionsSkeleton;
        public static ISteamVR_Action_In[] actionsNonPoseNonSkeletonIn;

        private static readonly Dictionary<string, SteamVR_ActionSet> s_SetsByPath =
            new Dictionary<string, SteamVR_ActionSet>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, SteamVR_Action> s_ActionsByPath =
            new Dictionary<string, SteamVR_Action>(StringComparer.OrdinalIgnoreCase);

        static SteamVR_Input()
        {
            FindPreinitializeMethod();
            EngineLoop.Started += FindPreinitializeMethod;
        }

        /// <summary>Runs PreInitialize of the first loaded Valve.VR.SteamVR_Actions, as SteamVR does.</summary>
        private static void FindPreinitializeMethod()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                MethodInfo method = assembly.GetType("Valve.VR.SteamVR_Actions")?.GetMethod("PreInitialize");
                if (method != null)
                {
                    method.Invoke(null, null);
                    return;
                }
            }
        }

        /// <summary>Indexes actionSets by path, forgetting any earlier registration.</summary>
        public static void PreinitializeActionSetDictionaries()
        {
            s_SetsByPath.Clear();
            s_ActionsByPath.Clear();
            foreach (var set in actionSets)
            {
                s_SetsByPath[set.fullPath] = set;
            }
        }

        /// <summary>Indexes actions by path.</summary>
        public static void PreinitializeActionDictionaries()
        {
            s_ActionsByPath.Clear();
            foreach (var action in actions)
            {
                s_ActionsByPath[action.fullPath] = action;
            }
        }

        /// <summary>Gives every set the registered actions under its path.</summary>
        public static void PreinitializeFinishActionSets()
        {
            foreach (var set in actionSets)
            {
                var members = new List<SteamVR_Action>();
                foreach (var action in actions)
                {
                    if (action.fullPath.StartsWith(set.fullPath + "/", StringComparison.OrdinalIgnoreCase))
                    {
                        members.Add(action);
                    }
                }
                set.allActions = members.ToArray();
            }
        }

        /// <summary>A copy of the action registered under the path (e.g. for an Inspector field), or null.</summary>
        public static T GetAction<T>(string path) where T : SteamVR_Action, new()
        {
            return FindAction(path) is T action ? action.GetCopy<T>() : null;
        }

        internal static SteamVR_Action FindAction(string path)
        {
            return path != null && s_ActionsByPath.TryGetValue(path, out var action) ? action : null;
        }

        internal static SteamVR_ActionSet FindActionSet(string path)
        {
            return path != null && s_SetsByPath.TryGetValue(path, out var set) ? set : null;
        }
    }
}

// Stand-in for SteamVR's SteamVR_ActionSet (SteamVR Unity plugin, a device plugin not available here).
using System;

namespace Valve.VR
{
    /// <summary>
    /// A named group of actions, e.g. "/actions/default". Generated subclasses expose the group's
    /// actions as properties; allActions is filled by SteamVR_Input.PreinitializeFinishActionSets.
    /// </summary>
    [Serializable]
    public class SteamVR_ActionSet
    {
        private string actionSetPath = "";

        [NonSerialized] private SteamVR_Action[] _allActions = new SteamVR_Action[0];

        /// <summary>The set's path, e.g. "/actions/default".</summary>
        public string fullPath => actionSetPath;

        /// <summary>The registered actions whose path lies under this set's path.</summary>
        public SteamVR_Action[] allActions
        {
            get => (SteamVR_Input.FindActionSet(actionSetPath) ?? this)._allActions;
            internal set => (SteamVR_Input.FindActionSet(actionSetPath) ?? this)._allActions = value;
        }

        /// <summary>Creates the set for a path (the generated SteamVR_Actions.PreInitialize calls this).</summary>
        public static T Create<T>(string setPath) where T : SteamVR_ActionSet, new()
        {
            return new T { actionSetPath = setPath };
        }

        /// <summary>A new instance bound to the same set.</summary>
        public T GetCopy<T>() where T : SteamVR_ActionSet, new()
        {
            return new T { actionSetPath = actionSetPath };
        }

        public override string ToString() => GetType().Name + " " + actionSetPath;
    }
}

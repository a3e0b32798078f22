// Stand-in for SteamVR's SteamVR_Action and its ISteamVR_Action_In/Out interfaces (SteamVR Unity
// plugin, a device plugin not available here).
using System;

namespace Valve.VR
{
    /// <summary>An action that reads input from a device.</summary>
    public interface ISteamVR_Action_In
    {
    }

    /// <summary>An action that sends output (haptics) to a device.</summary>
    public interface ISteamVR_Action_Out
    {
    }

    /// <summary>
    /// An input or output action named by its path, e.g. "/actions/default/in/OpenMenu". Like a
    /// serialized SteamVR action, an instance holds only its path: copies, clones and the original
    /// all read and write the device state of the action registered under that path in
    /// SteamVR_Input (an unregistered action keeps its own state).
    /// </summary>
    [Serializable]
    public abstract class SteamVR_Action
    {
        private string actionPath = "";

        /// <summary>The action's path, e.g. "/actions/default/in/Move".</summary>
        public string fullPath => actionPath;

        /// <summary>Creates the action for a path (the generated SteamVR_Actions.PreInitialize calls this).</summary>
        public static T Create<T>(string fullPath) where T : SteamVR_Action, new()
        {
            return new T { actionPath = fullPath };
        }

        /// <summary>A new instance bound to the same action and device state.</summary>
        public T GetCopy<T>() where T : SteamVR_Action, new()
        {
            return new T { actionPath = actionPath };
        }

        /// <summary>The instance holding the device state: the registered action for the path, or this one.</summary>
        private protected T Device<T>() where T : SteamVR_Action
        {
            return SteamVR_Input.FindAction(actionPath) as T ?? (T)this;
        }

        public override string ToString() => GetType().Name + " " + actionPath;
    }
}

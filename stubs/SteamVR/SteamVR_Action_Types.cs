// Stand-in for SteamVR's SteamVR_Action_Single, _Vector3, _Pose, _Skeleton and _Vibration (SteamVR
// Unity plugin, a device plugin not available here). The project only creates and registers them.
using System;

namespace Valve.VR
{
    /// <summary>A one-axis input action (trigger).</summary>
    [Serializable]
    public class SteamVR_Action_Single : SteamVR_Action, ISteamVR_Action_In
    {
    }

    /// <summary>A three-axis input action.</summary>
    [Serializable]
    public class SteamVR_Action_Vector3 : SteamVR_Action, ISteamVR_Action_In
    {
    }

    /// <summary>A tracked pose input action.</summary>
    [Serializable]
    public class SteamVR_Action_Pose : SteamVR_Action, ISteamVR_Action_In
    {
    }

    /// <summary>A hand skeleton input action.</summary>
    [Serializable]
    public class SteamVR_Action_Skeleton : SteamVR_Action, ISteamVR_Action_In
    {
    }

    /// <summary>A haptic output action.</summary>
    [Serializable]
    public class SteamVR_Action_Vibration : SteamVR_Action, ISteamVR_Action_Out
    {
    }
}

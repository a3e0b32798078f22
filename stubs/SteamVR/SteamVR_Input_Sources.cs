// Stand-in for SteamVR's SteamVR_Input_Sources (SteamVR Unity plugin, a device plugin not available here).
namespace Valve.VR
{
    /// <summary>The device an input is read from; Any stands for every device at once.</summary>
    public enum SteamVR_Input_Sources
    {
        Any,
        LeftHand,
        RightHand
    }
}

// Stand-in for SteamVR's SteamVR_Action_Vector2 (SteamVR Unity plugin, a device plugin not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valve.VR
{
    /// <summary>
    /// A two-axis action (thumbstick, trackpad). There is no device: the host or a test sets the
    /// axis of a device with SetAxis, and it stays until set again.
    /// </summary>
    [Serializable]
    public class SteamVR_Action_Vector2 : SteamVR_Action, ISteamVR_Action_In
    {
        [NonSerialized] private Dictionary<SteamVR_Input_Sources, Vector2> _axes;

        private Dictionary<SteamVR_Input_Sources, Vector2> Axes => _axes ??= new Dictionary<SteamVR_Input_Sources, Vector2>();

        /// <summary>The axis of the device; for Any, the value set for Any, else the first non-zero device value.</summary>
        public Vector2 GetAxis(SteamVR_Input_Sources inputSource)
        {
            var axes = Device<SteamVR_Action_Vector2>().Axes;
            if (axes.TryGetValue(inputSource, out var axis) || inputSource != SteamVR_Input_Sources.Any)
            {
                return axis;
            }
            foreach (var value in axes.Values)
            {
                if (value != Vector2.zero)
                {
                    return value;
                }
            }
            return Vector2.zero;
        }

        /// <summary>
        /// The axis at the previous input update. With no device updates, that is the value last set,
        /// the same as GetAxis.
        /// </summary>
        public Vector2 GetLastAxis(SteamVR_Input_Sources inputSource) => GetAxis(inputSource);

        /// <summary>Host/test hook: sets the axis of a device.</summary>
        public void SetAxis(SteamVR_Input_Sources inputSource, Vector2 axis)
        {
            Device<SteamVR_Action_Vector2>().Axes[inputSource] = axis;
        }
    }
}

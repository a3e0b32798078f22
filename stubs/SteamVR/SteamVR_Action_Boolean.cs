// Stand-in for SteamVR's SteamVR_Action_Boolean (SteamVR Unity plugin, a device plugin not available here).
using System;
using System.Collections.Generic;

namespace Valve.VR
{
    /// <summary>
    /// A button action. There is no device: the host or a test presses and releases it with
    /// SetState, which raises the state-down/up listeners of the source that changed (and of Any
    /// when the combined state changed).
    /// </summary>
    [Serializable]
    public class SteamVR_Action_Boolean : SteamVR_Action, ISteamVR_Action_In
    {
        public delegate void StateDownHandler(SteamVR_Action_Boolean fromAction, SteamVR_Input_Sources fromSource);

        public delegate void StateUpHandler(SteamVR_Action_Boolean fromAction, SteamVR_Input_Sources fromSource);

        [NonSerialized] private HashSet<SteamVR_Input_Sources> _held;
        [NonSerialized] private List<KeyValuePair<SteamVR_Input_Sources, StateDownHandler>> _downListeners;
        [NonSerialized] private List<KeyValuePair<SteamVR_Input_Sources, StateUpHandler>> _upListeners;

        private HashSet<SteamVR_Input_Sources> Held => _held ??= new HashSet<SteamVR_Input_Sources>();

        /// <summary>Whether the button is held on any device.</summary>
        public bool state => GetState(SteamVR_Input_Sources.Any);

        /// <summary>Whether the button is held on the device (Any: on some device).</summary>
        public bool GetState(SteamVR_Input_Sources inputSource)
        {
            var held = Device<SteamVR_Action_Boolean>().Held;
            return inputSource == SteamVR_Input_Sources.Any ? held.Count > 0 : held.Contains(inputSource);
        }

        public void AddOnStateDownListener(StateDownHandler functionToCall, SteamVR_Input_Sources inputSource)
        {
            var device = Device<SteamVR_Action_Boolean>();
            (device._downListeners ??= new List<KeyValuePair<SteamVR_Input_Sources, StateDownHandler>>())
                .Add(new KeyValuePair<SteamVR_Input_Sources, StateDownHandler>(inputSource, functionToCall));
        }

        public void AddOnStateUpListener(StateUpHandler functionToCall, SteamVR_Input_Sources inputSource)
        {
            var device = Device<SteamVR_Action_Boolean>();
            (device._upListeners ??= new List<KeyValuePair<SteamVR_Input_Sources, StateUpHandler>>())
                .Add(new KeyValuePair<SteamVR_Input_Sources, StateUpHandler>(inputSource, functionToCall));
        }

        /// <summary>Removes a listener added for the source (the last one, as removing from an event does).</summary>
        public void RemoveOnStateDownListener(StateDownHandler functionToStopCalling, SteamVR_Input_Sources inputSource)
        {
            var listeners = Device<SteamVR_Action_Boolean>()._downListeners;
            int index = listeners?.FindLastIndex(l => l.Key == inputSource && l.Value == functionToStopCalling) ?? -1;
            if (index >= 0)
            {
                listeners.RemoveAt(index);
            }
        }

        /// <summary>Removes a listener added for the source (the last one, as removing from an event does).</summary>
        public void RemoveOnStateUpListener(StateUpHandler functionToStopCalling, SteamVR_Input_Sources inputSource)
        {
            var listeners = Device<SteamVR_Action_Boolean>()._upListeners;
            int index = listeners?.FindLastIndex(l => l.Key == inputSource && l.Value == functionToStopCalling) ?? -1;
            if (index >= 0)
            {
                listeners.RemoveAt(index);
            }
        }

        /// <summary>Host/test hook: presses (true) or releases (false) the button on a device.</summary>
        public void SetState(SteamVR_Input_Sources inputSource, bool held)
        {
            var device = Device<SteamVR_Action_Boolean>();
            bool anyBefore = GetState(SteamVR_Input_Sources.Any);
            bool before = GetState(inputSource);
            if (held)
            {
                device.Held.Add(inputSource);
            }
            else
            {
                device.Held.Remove(inputSource);
            }
            device.Raise(inputSource, before, GetState(inputSource));
            if (inputSource != SteamVR_Input_Sources.Any)
            {
                device.Raise(SteamVR_Input_Sources.Any, anyBefore, GetState(SteamVR_Input_Sources.Any));
            }
        }

        private void Raise(SteamVR_Input_Sources source, bool before, bool after)
        {
            if (before == after)
            {
                return;
            }
            if (after && _downListeners != null)
            {
                foreach (var listener in _downListeners.ToArray())
                {
                    if (listener.Key == source)
                    {
                        listener.Value(this, source);
                    }
                }
            }
            if (!after && _upListeners != null)
            {
                foreach (var listener in _upListeners.ToArray())
                {
                    if (listener.Key == source)
                    {
                        listener.Value(this, source);
                    }
                }
            }
        }
    }
}

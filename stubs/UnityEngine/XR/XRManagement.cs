// Stand-in for Unity's XR Plug-in Management (com.unity.xr.management: XRGeneralSettings,
// XRManagerSettings, XRLoader), a device package not available here.
using System.Collections.Generic;

namespace UnityEngine.XR.Management
{
    /// <summary>The project's XR settings; Manager holds the loaders to start.</summary>
    public class XRGeneralSettings : Object
    {
        private static XRGeneralSettings s_Instance;

        /// <summary>The settings in use (created on first use with an empty manager).</summary>
        public static XRGeneralSettings Instance => s_Instance ??= new XRGeneralSettings { Manager = new XRManagerSettings() };

        /// <summary>The manager of the loaders; the host or a test may replace it with a fresh one.</summary>
        public XRManagerSettings Manager { get; set; }
    }

    /// <summary>Holds the ordered list of XR loaders.</summary>
    public sealed class XRManagerSettings : Object
    {
        private readonly List<XRLoader> m_Loaders = new List<XRLoader>();

        public IReadOnlyList<XRLoader> activeLoaders => m_Loaders;

        /// <summary>Adds a loader at index (-1: at the end); false when it is already listed.</summary>
        public bool TryAddLoader(XRLoader loader, int index = -1)
        {
            if (loader == null || m_Loaders.Contains(loader))
            {
                return false;
            }
            m_Loaders.Insert(index < 0 || index > m_Loaders.Count ? m_Loaders.Count : index, loader);
            return true;
        }
    }

    /// <summary>
    /// An XR device loader. There is no device: the plain loader only records its state
    /// (isInitialized, isRunning) for the host to see; Start and Stop need an initialized loader.
    /// </summary>
    public class XRLoader : Object
    {
        /// <summary>True once Initialize has run.</summary>
        public bool isInitialized { get; private set; }

        /// <summary>True between Start and Stop.</summary>
        public bool isRunning { get; private set; }

        public virtual bool Initialize()
        {
            isInitialized = true;
            return true;
        }

        public virtual bool Start()
        {
            isRunning = isInitialized;
            return isRunning;
        }

        public virtual bool Stop()
        {
            isRunning = false;
            return true;
        }
    }
}

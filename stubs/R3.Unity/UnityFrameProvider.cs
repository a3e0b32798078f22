// Stand-in for R3.Unity's player-loop FrameProvider (R3 Unity package, not rebuilt here).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace R3
{
    /// <summary>
    /// R3 frame provider driven by the engine loop: every registered work item runs once per
    /// EngineLoop.FrameUpdate until it reports that it is done.
    /// </summary>
    public sealed class UnityFrameProvider : FrameProvider
    {
        static UnityFrameProvider _installed;

        readonly List<IFrameRunnerWorkItem> _items = new List<IFrameRunnerWorkItem>();

        /// <summary>Installs the provider as soon as the stand-in assembly loads, before any script runs.</summary>
#pragma warning disable CA2255
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void InstallOnLoad()
        {
            Install();
        }

        /// <summary>
        /// Makes this the default frame provider of R3, hooked to EngineLoop.FrameUpdate, and sends
        /// R3's unhandled exceptions to Debug.LogException. Runs once; later calls do nothing.
        /// </summary>
        public static void Install()
        {
            if (_installed != null)
            {
                return;
            }
            _installed = new UnityFrameProvider();
            EngineLoop.FrameUpdate += _installed.Run;
            ObservableSystem.DefaultFrameProvider = _installed;
            ObservableSystem.RegisterUnhandledExceptionHandler(Debug.LogException);
        }

        public override long GetFrameCount()
        {
            return EngineLoop.FrameCount;
        }

        public override void Register(IFrameRunnerWorkItem callback)
        {
            _items.Add(callback);
        }

        /// <summary>Runs the items present at the start of the frame; finished or failing ones are dropped.</summary>
        void Run()
        {
            long frame = GetFrameCount();
            int count = _items.Count;
            int kept = 0;
            for (int i = 0; i < count; i++)
            {
                var item = _items[i];
                bool keep;
                try
                {
                    keep = item.MoveNext(frame);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    keep = false;
                }
                if (keep)
                {
                    _items[kept++] = item;
                }
            }
            // Items registered during this frame move down behind the kept ones.
            _items.RemoveRange(kept, count - kept);
        }
    }
}

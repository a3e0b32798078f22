// Stand-in for R3.Unity's AddTo(MonoBehaviour) extension (R3 Unity package, not rebuilt here).
using System;
using UnityEngine;

namespace R3
{
    /// <summary>Ties a subscription's lifetime to a MonoBehaviour.</summary>
    public static class MonoBehaviourDisposableExtensions
    {
        /// <summary>Disposes the disposable when the behaviour is destroyed (at once if it already is).</summary>
        public static T AddTo<T>(this T disposable, MonoBehaviour behaviour) where T : IDisposable
        {
            UnityFrameProvider.Install();
            disposable.RegisterTo(behaviour.destroyCancellationToken);
            return disposable;
        }
    }
}

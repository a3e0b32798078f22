// Stand-in for R3.Unity's UI extensions (R3 Unity package, not rebuilt here).
using UnityEngine.Events;
using UnityEngine.UI;

namespace R3
{
    /// <summary>Observables over uGUI events.</summary>
    public static class UnityUIComponentExtensions
    {
        /// <summary>Emits on each onClick of the button; completes when the button is destroyed.</summary>
        public static Observable<Unit> OnClickAsObservable(this Button button)
        {
            UnityFrameProvider.Install();
            return Observable.FromEvent<UnityAction>(
                handler => new UnityAction(handler),
                action => button.onClick.AddListener(action),
                action => button.onClick.RemoveListener(action),
                button.destroyCancellationToken);
        }
    }
}

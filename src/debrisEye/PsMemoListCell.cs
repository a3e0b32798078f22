using UnityEngine;
using UnityEngine.UI;

namespace debrisEye
{
    /// <summary>
    /// One row of the memo tab: the text and URL of one memo.
    /// </summary>
    public class PsMemoListCell : MonoBehaviour
    {
        [SerializeField] private Text _text;
        [SerializeField] private Text _url;

        public void SetMemo(MemoTableAccessor memo)
        {
            _text.text = memo.text;
            _url.text = memo.url;
        }

        public float PrefferdWidth()
        {
            return Mathf.Max(_text.preferredWidth, _url.preferredWidth) + 100;
        }
    }
}

/*
 * A shared memo editor dialog. Setting Context with a Text copies that text into the input field
 * and rewires the OK and close buttons. OK writes the edited text back into that same Text and
 * hides the editor and its background. Close hides them and keeps the old text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALSADEX
{
    public class MemoEditor : MonoBehaviour
    {
        [SerializeField]
        Button _closeBtn;
        [SerializeField]
        InputField _inputField;
        [SerializeField]
        GameObject _editor;
        [SerializeField]
        GameObject _backGround;
        [SerializeField]
        Button _okBtn;

        /// <summary>
        /// Each assignment points the editor at a new target Text, so a single editor object can
        /// serve many memos in turn.
        /// </summary>
        public Text Context
        {
            get
            {
                return null;
            }
            set
            {
                _inputField.text = value.text;
                AddListenerToCloseBtn();
                AddListenerToOKBtn(value);
            }
        }

        public void AddListenerToCloseBtn()
        {
            // RemoveAllListeners clears the listeners added at runtime, so listeners from an
            // earlier Context do not stack up or fire for an older target.
            _closeBtn.onClick.RemoveAllListeners();
            _closeBtn.onClick.AddListener(() =>
            {
                _editor.SetActive(false);
                _backGround.SetActive(false);
            });
        }

        public void AddListenerToOKBtn(Text text)
        {
            _okBtn.onClick.RemoveAllListeners();
            _okBtn.onClick.AddListener(() =>
            {
                // The Text captured here is the one passed at the time of the last Context
                // assignment, not the one shown when OK is pressed.
                text.text = _inputField.text;
                _editor.SetActive(false);
                _backGround.SetActive(false);
            });
        }
    }
}

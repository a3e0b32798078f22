/*
 * A pin list entry that exposes its Button so other code can hook clicks, and shows a name in its
 * Text label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace JALSADEX
{
    public class PinButton : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private Text _name;

        public Button Button => _button;

        public void SetName(string name)
        {
            _name.text = name;
        }
    }
}

/*
 * Keeps the global pin scale slider and its text field in step. It applies the value to every dose
 * pin and memo pin under the two pin roots, so each pin's scale is its own PinScale times the
 * global value.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using JALSADEX;

public class PinScaleController : MonoBehaviour
{
    [SerializeField] private Slider _pinScaleSlider;
    [SerializeField] private TMP_InputField _pinScaleInputField;

    [SerializeField] private GameObject _dosePins;
    [SerializeField] private GameObject _memoPins;

    void Start()
    {
        _pinScaleInputField.text = (1).ToString("F3");

        _pinScaleSlider.onValueChanged.AddListener(v =>
        {
            _pinScaleInputField.text = _pinScaleSlider.value.ToString("F3");
            ScalePins(_pinScaleSlider.value);
        });
        _pinScaleInputField.onValueChanged.AddListener(v =>
        {
            try
            {
                if (_pinScaleInputField.text == "")
                {
                    // Empty text sets the slider to its minimum instead of failing.
                    _pinScaleSlider.value = _pinScaleSlider.minValue;
                }
                else
                {
                    _pinScaleSlider.value = float.Parse(_pinScaleInputField.text);
                }
                ScalePins(_pinScaleSlider.value);
            }
            catch (System.FormatException)
            {
                // Text that float.Parse rejects, such as "-" or "1..2", is replaced with the
                // slider's current value.
                _pinScaleInputField.text = _pinScaleSlider.value.ToString("F3");
            }
        });
    }

    private void ScalePins(float allpinScale)
    {
        foreach (var _pin in _dosePins.GetComponentsInChildren<PinOfDose>())
        {
            // Example: PinScale 0.5 and a global value of 2 give localScale (1,1,1).
            _pin.gameObject.GetComponent<RectTransform>().localScale = Vector3.one * _pin.PinScale * allpinScale;
        }

        foreach (var _memo in _memoPins.GetComponentsInChildren<PinOfMemo>())
        {
            _memo.gameObject.GetComponent<RectTransform>().localScale = Vector3.one * _memo.PinScale * allpinScale;
        }
    }
}

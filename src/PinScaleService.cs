/*
 * Scales one pin at a time. Each SetPinScaleService call rebinds the shared slider and text field
 * to a new target pin. Any later change sets that pin's scale to the _allForScale value times this
 * slider's value, while the slider and the text field update each other.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PinScaleService : MonoBehaviour
{
    [SerializeField] private Slider _pinScaleSlider;
    [SerializeField] private TMP_InputField _pinScaleInputField;
    [SerializeField] private Slider _allForScale;

    void Start()
    {
    }

    //ピンの大きさ変更関数
    public void SetPinScaleService(GameObject targetPin)
    {
        AddListenerToSlider(targetPin);
        AddListenerToInputField(targetPin);
    }

    /// <summary>
    /// Wires the slider. Old listeners are removed first, so only the latest target pin reacts.
    /// </summary>
    private void AddListenerToSlider(GameObject gameObj)
    {
        // RemoveAllListeners clears only listeners added from code; listeners set in the Inspector
        // stay.
        _pinScaleSlider.onValueChanged.RemoveAllListeners();
        _pinScaleSlider.onValueChanged.AddListener(v =>
        {
            _pinScaleInputField.text = _pinScaleSlider.value.ToString("F3");
            // A destroyed pin tests false in Unity, so a stale binding only updates the text.
            if(!gameObj){return;}
            ScalePins(_pinScaleSlider.value, gameObj);
        });
    }

    private void AddListenerToInputField(GameObject gameObj)
    {
       // Wires the input field, replacing the listener bound to any earlier pin.
       _pinScaleInputField.onValueChanged.RemoveAllListeners();
        _pinScaleInputField.onValueChanged.AddListener(v =>
        {
            try
            {
                if (_pinScaleInputField.text == "")
                {
                    _pinScaleSlider.value = _pinScaleSlider.minValue;
                }
                else
                {
                    // Text that cannot be parsed throws FormatException here, and the text is
                    // restored from the slider below.
                    _pinScaleSlider.value = float.Parse(_pinScaleInputField.text);
                }
                if(!gameObj){return;}
                ScalePins(_pinScaleSlider.value, gameObj);
            }
            catch (System.FormatException)
            {
                _pinScaleInputField.text = _pinScaleSlider.value.ToString("F3");
            }
        });
    }
 
    //ピンの縮尺
    private void ScalePins(float pinScale, GameObject gameObj)
    {
        if(!gameObj){return;}
        // Example: a global value of 2 and a pin slider of 0.5 give localScale (1,1,1).
        gameObj.GetComponent<RectTransform>().localScale = Vector3.one * _allForScale.value * pinScale;
    }
}

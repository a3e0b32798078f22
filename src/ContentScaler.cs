/*
 * On every text change, sets this object's RectTransform height to the input field's height and
 * keeps its own width, so the container grows with the typed memo.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentScaler : MonoBehaviour
{
    [SerializeField] InputField _inputField;
    [SerializeField] GameObject _memoEditor;

    private void Awake()
    {
        _inputField.onValueChanged.AddListener((string v) =>
        {
            Vector2 delta = gameObject.GetComponent<RectTransform>().sizeDelta;
            delta.y = _inputField.gameObject.GetComponent<RectTransform>().sizeDelta.y;
            gameObject.GetComponent<RectTransform>().sizeDelta = delta;
        });
    }

    // Update is called once per frame
    void Update()
    {
    }
}

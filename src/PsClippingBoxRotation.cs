/*
 * Binds one rotation axis of a clipping box to a slider and a text field. Initialize stores the
 * box and axis, labels the UI and hooks the slider. Slider moves and Input both feed the shared
 * angle into SetAngle, which clamps it to ±90 degrees, syncs both controls and writes it into the
 * box's local Euler angles. Initialize must run first, because SetAngle uses the box and the input
 * field it stores.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 切り抜き境界の回転
/// </summary>
public class PsClippingBoxRotation : MonoBehaviour
{
    [SerializeField] private GameObject axisText;
    [SerializeField] private GameObject inputField;
    [SerializeField] private GameObject slider;

    private GameObject clippingBox;
    private InputField inputFieldText;

    /// <summary>
    /// 0 selects x and 1 selects y; any other value leaves the label as it is, and SetAngle then
    /// changes no axis.
    /// </summary>
    private int axisNum;
    private float angle = 0;

    private const string numberFormat = "0.00";
    private const float minAngle = -90f;
    private const float maxAngle = 90f;

    /// <summary>
    /// UIの初期設定
    /// </summary>
    public void Initialize(GameObject _clippingBox, int _axisNum)
    {
        clippingBox = _clippingBox;
        axisNum = _axisNum;
        inputFieldText = inputField.GetComponent<InputField>();

        if (axisNum == 0)
        {
            axisText.GetComponent<Text>().text = "x Axis:";
        }
        else if (axisNum == 1)
        {
            axisText.GetComponent<Text>().text = "y Axis:";
        }

        SetAngle();

        // スライダーに合わせて角度を入力
        slider.GetComponent<Slider>().onValueChanged.AddListener(x =>
        {
            angle = x;
            SetAngle();
        });
    }

    /// <summary>
    /// テキストボックスに角度を入力した時の処理
    /// </summary>
    public void Input()
    {
        string value = inputFieldText.text;

        try
        {
            // Unparsable text keeps the previous angle, and SetAngle rewrites the field; for
            // example, "120" is clamped and shown as "90.00".
            angle = float.Parse(value);
        }
        catch
        {
            // 数値に変換できない場合は現在の角度のまま
        }

        SetAngle();
    }

    /// <summary>
    /// 角度を設定
    /// </summary>
    private void SetAngle()
    {
        angle = Mathf.Clamp(angle, minAngle, maxAngle);
        inputFieldText.text = angle.ToString(numberFormat);
        slider.GetComponent<Slider>().value = angle;

        // Only the chosen component is overwritten, and the other two keep their current local
        // values.
        Vector3 rotateAngle = clippingBox.transform.localEulerAngles;

        if (axisNum == 0)
        {
            rotateAngle.x = angle;
        }
        else if (axisNum == 1)
        {
            rotateAngle.y = angle;
        }

        clippingBox.transform.localEulerAngles = rotateAngle;
    }
}

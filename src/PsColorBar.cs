/*
 * Shows a draggable, resizable colour-bar legend for one Alembic object, either a points renderer
 * (InitializeParticle) or a mesh-fields renderer (InitializeMeshFields). Whichever renderer is set
 * decides where range edits go. rangeMin and rangeMax mirror the active field's range, label the
 * min and max placeholders and give the values written on the generated ticks. Where a drag starts
 * decides whether it moves the bar or changes its height. Any height or field change rebuilds the
 * ticks through SetTicks, and typing a min or max writes it back into the renderer's field range
 * and relabels the ticks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Formats.Alembic.Importer;

/// <summary>
/// カラーバーの設定
/// </summary>
public class PsColorBar : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private GameObject dataName;
    [SerializeField] private GameObject parameter;
    [SerializeField] private GameObject barImage;
    [SerializeField] private GameObject minTick;
    [SerializeField] private GameObject minInputField;
    [SerializeField] private GameObject maxTick;
    [SerializeField] private GameObject maxInputField;
    [SerializeField] private GameObject prefabTick;

    private Text parameterText;
    private InputField minInputFieldText;
    private Text minPlaceHolderText;
    private InputField maxInputFieldText;
    private Text maxPlaceHolderText;
    /// <summary>
    /// Only one of apr and ampr is set, by whichever initializer ran; ChangeRenderFields tries apr
    /// first.
    /// </summary>
    private AlembicPointsRenderer apr;
    private AlembicMeshFieldsRenderer ampr;
    private List<GameObject> ticks = new List<GameObject>();
    private RectTransform rect;
    private bool isMoving;
    private Vector2 dragOffset;
    private float rangeMin;
    private float rangeMax;

    /// <summary>
    /// sizeDelta is kept in units of a 1080-pixel-high screen, and the drag code scales pixels by
    /// Screen.height / 1080.
    /// </summary>
    private const float defaultWindowHeight = 1080f;
    private const float minimumHeight = 50f;
    private const float ticksSpace = 60f;
    private const float threshold = 0.9f;
    private const string numberFormat = "0.000e+00";

    /// <summary>
    /// ParticleのUIの定義
    /// </summary>
    public void InitializeParticle(GameObject _gameObject, string _dataName)
    {
        dataName.GetComponent<Text>().text = _dataName;
        apr = _gameObject.GetComponent<AlembicPointsRenderer>();
        parameterText = parameter.GetComponent<Text>();
        minInputFieldText = minInputField.GetComponent<InputField>();
        minPlaceHolderText = minInputField.transform.GetChild(0).GetComponent<Text>();
        maxInputFieldText = maxInputField.GetComponent<InputField>();
        maxPlaceHolderText = maxInputField.transform.GetChild(0).GetComponent<Text>();

        // A negative coloringField leaves the bar texture, range and placeholders unchanged, so on
        // first init they keep their defaults.
        if (apr.coloringField >= 0)
        {
            barImage.GetComponent<RawImage>().texture = apr.fields[apr.coloringField].colorMap;
            rangeMin = apr.fields[apr.coloringField].range.x;
            rangeMax = apr.fields[apr.coloringField].range.y;
            parameterText.text = apr.fields[apr.coloringField].parameter;
            minPlaceHolderText.text = rangeMin.ToString(numberFormat);
            maxPlaceHolderText.text = rangeMax.ToString(numberFormat);
        }

        rect = transform.GetComponent<RectTransform>();
        SetTicks();
    }

    /// <summary>
    /// MeshのUI定義
    /// </summary>
    public void InitializeMeshFields(GameObject _gameObject, string _dataName)
    {
        dataName.GetComponent<Text>().text = _dataName;
        ampr = _gameObject.GetComponent<AlembicMeshFieldsRenderer>();
        parameterText = parameter.GetComponent<Text>();
        minInputFieldText = minInputField.GetComponent<InputField>();
        minPlaceHolderText = minInputField.transform.GetChild(0).GetComponent<Text>();
        maxInputFieldText = maxInputField.GetComponent<InputField>();
        maxPlaceHolderText = maxInputField.transform.GetChild(0).GetComponent<Text>();

        barImage.GetComponent<RawImage>().texture = ampr.fields[ampr.renderField].colorMap;
        rangeMin = ampr.fields[ampr.renderField].range.x;
        rangeMax = ampr.fields[ampr.renderField].range.y;
        parameterText.text = ampr.fields[ampr.renderField].parameter;
        minPlaceHolderText.text = rangeMin.ToString(numberFormat);
        maxPlaceHolderText.text = rangeMax.ToString(numberFormat);

        rect = transform.GetComponent<RectTransform>();
        SetTicks();
    }

    /// <summary>
    /// coloringFieldを変更する(ドロップダウンリストで選択)
    /// </summary>
    public void ChangeRenderFields(int fieldIndex)
    {
        if (apr)
        {
            apr.coloringField = fieldIndex;

            if (apr.coloringField >= 0)
            {
                barImage.GetComponent<RawImage>().texture = apr.fields[apr.coloringField].colorMap;
                rangeMin = apr.fields[apr.coloringField].range.x;
                rangeMax = apr.fields[apr.coloringField].range.y;
                parameterText.text = apr.fields[apr.coloringField].parameter;
                minPlaceHolderText.text = rangeMin.ToString(numberFormat);
                maxPlaceHolderText.text = rangeMax.ToString(numberFormat);
            }
        }
        else if (ampr)
        {
            ampr.renderField = fieldIndex;
            barImage.GetComponent<RawImage>().texture = ampr.fields[ampr.renderField].colorMap;
            rangeMin = ampr.fields[ampr.renderField].range.x;
            rangeMax = ampr.fields[ampr.renderField].range.y;
            parameterText.text = ampr.fields[ampr.renderField].parameter;
            minPlaceHolderText.text = rangeMin.ToString(numberFormat);
            maxPlaceHolderText.text = rangeMax.ToString(numberFormat);
        }

        SetTicks();
    }

    /// <summary>
    /// ドラッグ対象の座標を記録
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        // The pointer's height above this transform is taken as a fraction of the bar's on-screen
        // height. With a 300-unit bar on a 1080 screen, a press 280 pixels up gives 0.93, which is
        // not below 0.9, so the drag resizes; a press 100 pixels up gives 0.33, so the drag moves
        // the bar.
        isMoving = (eventData.position.y - transform.position.y) /
            (rect.sizeDelta.y * Screen.height / defaultWindowHeight) < threshold;
        // Keeping the offset stops the bar from snapping its position onto the pointer.
        dragOffset = eventData.position - (Vector2)transform.position;
    }

    /// <summary>
    /// ドラッグで位置と大きさを変更
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (isMoving)
        {
            transform.position = eventData.position - dragOffset;
        }
        else
        {
            // The pixel delta is converted to reference units: on a 540-pixel screen a 10-pixel
            // drag adds 20. The height never drops below 50.
            rect.sizeDelta = new Vector2(rect.sizeDelta.x,
                Mathf.Max(rect.sizeDelta.y + eventData.delta.y / Screen.height * defaultWindowHeight, minimumHeight));
            SetTicks();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    /// <summary>
    /// 目盛りを設置
    /// </summary>
    private void SetTicks()
    {
        // One tick per 60 units of height, less one, never negative: a height of 300 gives 4
        // ticks, 100 gives 0 and 50 gives 0.
        int tickCount = Mathf.Max(0, (int)(rect.sizeDelta.y / ticksSpace) - 1);

        // Existing ticks are reused, and only the difference is created or destroyed.
        while (ticks.Count < tickCount)
        {
            CreateTick();
        }

        while (ticks.Count > tickCount)
        {
            DestroyTick();
        }

        PlaceTicks();
    }

    /// <summary>
    /// 目盛りを増やす
    /// </summary>
    private void CreateTick()
    {
        GameObject tick = Instantiate(prefabTick);
        tick.transform.SetParent(transform, false);
        ticks.Add(tick);
    }

    /// <summary>
    /// 目盛りを減らす
    /// </summary>
    private void DestroyTick()
    {
        // Destroy takes effect later in the frame, but the list entry is removed now, so the
        // caller's while loop sees the new count.
        Destroy(ticks.Last());
        ticks.Remove(ticks.Last());
    }

    /// <summary>
    /// 目盛りを適切な位置に配置
    /// </summary>
    private void PlaceTicks()
    {
        foreach ((GameObject tick, int index) in ticks.Select((tick, index) => (tick, index)))
        {
            RectTransform tickRect = tick.transform.GetComponent<RectTransform>();
            // Ticks split the height into Count + 1 equal steps: 4 ticks on a 300-unit bar sit at
            // 60, 120, 180 and 240, and with a range of 0 to 10 they read 2, 4, 6 and 8.
            tickRect.localPosition = new Vector2(tickRect.localPosition.x, rect.sizeDelta.y * (index + 1) / (ticks.Count + 1));
            float tickValue = rangeMin + ((rangeMax - rangeMin) * (index + 1) / (ticks.Count + 1));
            // The label is the prefab's second child.
            tick.transform.GetChild(1).gameObject.GetComponent<Text>().text = tickValue.ToString(numberFormat);
        }
    }

    /// <summary>
    /// インプットを確定した時、カラーバーとシーンにレンジの反映
    /// </summary>
    public void InputMin()
    {
        string value = minInputFieldText.text;
        // The field is cleared before parsing, so the placeholder showing the current value
        // reappears even when parsing fails.
        minInputFieldText.text = "";

        try
        {
            rangeMin = float.Parse(value);
        }
        catch
        {
            // float.Parse throws before assignment, so a bad entry leaves rangeMin and the
            // renderer unchanged.
            return;
        }

        // Under solid colour (coloringField -1) no field takes the range.
        if (apr && apr.coloringField >= 0)
        {
            apr.fields[apr.coloringField].range.x = rangeMin;
        }

        if (ampr)
        {
            ampr.fields[ampr.renderField].range.x = rangeMin;
        }

        minPlaceHolderText.text = rangeMin.ToString(numberFormat);
        // The height is unchanged, so only tick positions and labels are refreshed, not their
        // count.
        PlaceTicks();
    }

    /// <summary>
    /// インプットを確定した時、カラーバーとシーンにレンジの反映
    /// </summary>
    public void InputMax()
    {
        string value = maxInputFieldText.text;
        maxInputFieldText.text = "";

        try
        {
            rangeMax = float.Parse(value);
        }
        catch
        {
            return;
        }

        // Same path as InputMin, writing the y component of the field range.
        if (apr && apr.coloringField >= 0)
        {
            apr.fields[apr.coloringField].range.y = rangeMax;
        }

        if (ampr)
        {
            ampr.fields[ampr.renderField].range.y = rangeMax;
        }

        maxPlaceHolderText.text = rangeMax.ToString(numberFormat);
        PlaceTicks();
    }
}

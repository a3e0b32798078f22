/*
 * Is one row of a model-tree UI bound to a single scene object. Init stores the model, shows its
 * name, sets the visibility toggle from its renderer or from whether it has children, and starts
 * the row expanded and unselected. ShowModel keeps the model's active state, its MeshRenderer and
 * the toggle in step. Select, UnSelect, Expand and Collapse only change the row's look and the
 * expanded flag. Children and Ancestors are not filled by this class.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;

/// <summary>
/// シーン上のモデルのチェックボックスの表示を管理する
/// </summary>
public class PsModelCheckBox : MonoBehaviour
{
    [SerializeField] private Button _expandButton;
    [SerializeField] private Toggle _viewToggle;
    [SerializeField] private Toggle _clippingToggle;
    [SerializeField] private Button _titleBtn;
    [SerializeField] private Text _indent;
    [SerializeField] private Text _text;

    private GameObject _model;
    public List<GameObject> Children { get; set; } = new();
    public List<GameObject> Ancestors { get; set; } = new();

    public int HierarchyLevel { get; set; }
    public bool _isExpand = false;

    public Text TitleText => _text;
    public Toggle VisibleToggle => _viewToggle;
    public Toggle ClippingToggle => _clippingToggle;
    public Button TitleBtn => _titleBtn;
    public Button ExpandBtn => _expandButton;
    public Text Indent => _indent;

    public float PrefferdWidth()
    {
        return _text.preferredWidth + 100;
    }

    public bool IsActive => _isExpand;
    public bool IsExpand => _isExpand;

    public bool IsEnableClipping => _clippingToggle.isOn;
    public bool IsVisible => _viewToggle.isOn;

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void Init(GameObject model)
    {
        _model = model;
        bool hasChildren = model.transform.childCount > 0;
        _text.text = model.name;

        // With a renderer, visibility follows whether the renderer is enabled; without one, a leaf
        // starts hidden and a parent starts shown.
        if (model.TryGetComponent(out MeshRenderer mr))
        {
            ShowModel(mr.enabled);
        }
        else
        {
            ShowModel(hasChildren);
        }

        // Leaves get no working expand button.
        _expandButton.GetComponent<Image>().enabled = hasChildren;
        _expandButton.enabled = hasChildren;
        Expand();
        UnSelect();
    }

    public void ShowModel(bool visible)
    {
        // Deactivating the object also hides all its children, not just this mesh.
        _model.SetActive(visible);

        if(_model.TryGetComponent(out MeshRenderer mr))
        {
            mr.enabled = visible;
        }

        // Setting isOn raises onValueChanged when the value changes.
        _viewToggle.isOn = visible;
    }

    public void UnSelect()
    {
        _text.color = CommonUtility.BaseScript.GetColorFrom("#000000");
    }

    public void Select()
    {
        _text.color = CommonUtility.BaseScript.GetColorFrom("#FF0000");
    }

    public void Focus()
    {
        RectTransform parentPos = transform.parent.GetComponent<RectTransform>();
        float localYPos = transform.GetComponent<RectTransform>().localPosition.y;

        // 画面下に自分が来るように移動
        parentPos.localPosition = new Vector3(parentPos.localPosition.x, -localYPos - 66, parentPos.localPosition.z);
    }

    public void Expand()
    {
        // A rotation of -90 marks expanded and 0 marks collapsed; the colour stays black in both.
        _expandButton.gameObject.transform.rotation = Quaternion.Euler(0, 0, -90);
        _expandButton.gameObject.GetComponent<Image>().color = Color.black;
        _isExpand = true;
    }

    public void Collapse()
    {
        _expandButton.gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
        _expandButton.gameObject.GetComponent<Image>().color = Color.black;
        _isExpand = false;
    }
}

/*
 * Makes one toggle a select-all switch: on each change, every active ModelCell under the content
 * object gets its first child Toggle set to the same value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckService : MonoBehaviour
{
    /// <summary>
    /// 全部にチェックを入れるトグル
    /// </summary>
    [SerializeField]
    private Toggle _toggle = default;

    [SerializeField]
    private GameObject _content = default;

    private void Start()
    {
        AddListenerToCheckAllBtn();
    }

    private void AddListenerToCheckAllBtn()
    {
        // GetComponentsInChildren skips inactive objects by default, so cells that are inactive
        // when the toggle changes keep their old state.
        _toggle.onValueChanged.AddListener((bool v) =>
        {
            // 本当はこんなに回りくどいことしなくていいが、分かりやすさ優先
            foreach (ModelCell cell in _content.GetComponentsInChildren<ModelCell>())
            {
                cell.GetComponentInChildren<Toggle>().isOn = v;
            }
        });
    }
}

/*
 * Hides one memo entry instead of destroying it. The delete handler hides this button's image and
 * click handling, makes the linked view text transparent and disabled, and deactivates that text's
 * parent. It then blanks the file path on the parent ThumbnailComponent and walks up the hierarchy
 * rebuilding layouts. GetGameObjects stores a target button and input field for the handler.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 削除ボタンが押された時の削除処理を予約しているスクリプト。
/// </summary>
public class DeleteBtn : MonoBehaviour
{
    /// <summary>
    /// 消す対象のデータが表示されているBtnオブジェクトを入れる
    /// </summary>
    GameObject _attachBtn;
    /// <summary>
    /// Memoのビューボタン
    /// </summary>
    [SerializeField] GameObject _viewBtn;
    /// <summary>
    /// 消す対象のデータが入力されているInputFieldを入れる
    /// </summary>
    InputField _attachInputField;

    void Start()
    {
    }
    void Update()
    {
    }
    /// <summary>
    /// 消す対象のデータが表示されているBtnオブジェクトとInputFieldを入力する
    /// </summary>
    /// <param name="attachBtn">消す対象のデータが表示されているBtnオブジェクト</param>
    /// <param name="attachInputField">消す対象のデータが入力されているInputField</param>
    public void GetGameObjects(GameObject attachBtn, InputField attachInputField)
    {
        _attachBtn = attachBtn;
        _attachInputField = attachInputField;
    }
    /// <summary>
    /// Memoのデータを削除する処理
    /// </summary>
    public void DeleteAttachedData()
    {
        // メモの上にある決定されていない文章を削除するための関数たち
        // 該当InputField
        gameObject.GetComponent<Image>().enabled = false;
        gameObject.GetComponent<Button>().enabled = false;
        // 該当ビューボタン
        _viewBtn.GetComponent<Text>().color = new Color(1f, 1f, 1f, 0f);
        _viewBtn.GetComponent<Text>().enabled = false;
        // 該当ビューボタンの親
        _viewBtn.transform.parent.gameObject.SetActive(false);

        gameObject.transform.parent.GetComponent<ThumbnailComponent>().filePath = "";

        // Rebuilding starts at this button's grandparent, the level above the entry whose children
        // were just hidden.
        UpdateLayOut(gameObject.transform.parent.parent.transform);
    }

    /// <summary>
    /// Runs as async void, so DeleteAttachedData returns before the rebuilding finishes. Each
    /// ancestor is rebuilt, then there is a 20 ms pause before moving to its parent. The
    /// MemoContent-tagged object ends the loop and is not rebuilt itself, so such an ancestor must
    /// exist. Example: A under B under MemoContent rebuilds A, waits, rebuilds B, waits, then
    /// stops.
    /// </summary>
    private async void UpdateLayOut(Transform transForm)
    {
        RectTransform rt = transForm as RectTransform;

        // MemoContentのレイヤー外まで判定する
        while (rt.tag != "MemoContent")
        {
            //1フレーム待ってくれないと、描画処理がオブジェクト破壊の前に走って失敗する。
            //描画順を指定できない。
            LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
            await Task.Delay(20);
            rt = rt.parent as RectTransform;
        }
    }
}

/*
 * Opens the hidden save-as dialog when this object's button is clicked. It enables the dialog's
 * buttons, clears the name and hands the parent EditMenu's _objForDelete to CreateSceneBtn.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rename : MonoBehaviour
{
    [SerializeField] private GameObject _saveAsNameScene;
    [SerializeField] private Button _closeBtn;
    [SerializeField] private Button _okBtn;
    [SerializeField] private InputField _saveAsName;

    [SerializeField] private CreateSceneBtn _createSceneBtn;

    private void Start()
    {
        //別名で保存するのボタンを押したら名前設定のメニューが開く
        //_saveAsNameSceneを非アクティブで開始しといてください。
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            _saveAsNameScene.SetActive(true);
            _closeBtn.interactable = true;
            _okBtn.interactable = true;
            _saveAsName.text = "";
            // Needs an EditMenu on this object or a parent; without one this throws
            // NullReferenceException.
            _createSceneBtn._sceneBtn = gameObject.GetComponentInParent<EditMenu>()._objForDelete;
        });
    }
}

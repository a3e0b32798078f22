/*
 * Sets a list cell's title text and returns its serialized title Text and Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModelCell : MonoBehaviour
{
    [SerializeField] private Text _title;
    [SerializeField] private Button _titleBtn;

    public void SetTitle(string title)
    {
        _title.text = title;
    }

    public Text GetTitleTextComp()
    {
        return _title;
    }

    public Button GetTitleBtnComp()
    {
        return _titleBtn;
    }
}

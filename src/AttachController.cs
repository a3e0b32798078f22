/*
 * Lets the user pick one file through a standalone file browser, then adds a thumbnail for it
 * under this object's parent. The thumbnail stores the original path and gets a click action from
 * the MemoComponent above it. The layout is then rebuilt upward, and the name field receives a
 * path under the app's attachment folder.
 */
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class AttachController : MonoBehaviour
{
    [SerializeField] GameObject _thumbnailPrefab;
    [SerializeField] InputField _attachName;
    [SerializeField] Button _addBtn;
    PFileController pFileController = new PFileController();

    public void OpenFileExplorer()
    {
        string[] exs = { "pdf", "jpeg", "jpg", "png" };
        SFB.ExtensionFilter[] extensions = new[]
        {
            new SFB.ExtensionFilter("All Files", "*" ),

            new SFB.ExtensionFilter("Image Files", "png", "jpg", "jpeg" )
        };

        // Only single selection is requested; any result other than exactly one path leaves path
        // empty, and then no thumbnail is made.
        var paths = SFB.StandaloneFileBrowser.OpenFilePanel("Open File", "", extensions, false);
        string path = "";
        if (paths.Length == 1)
        {
            path = paths[0];
        }
        if (!string.IsNullOrEmpty(path))
        {
            CreateThumbnail(path);
        }
    }

    private void Start()
    {
        _addBtn.onClick.AddListener(() =>
        {
            OpenFileExplorer();
        });
    }


    void CreateThumbnail(string path)
    {
        GameObject thumbnail = Instantiate(_thumbnailPrefab, gameObject.transform.parent);
        Debug.Log(path);
        thumbnail.GetComponent<ThumbnailComponent>().SetThumbnailEnable(path);
        thumbnail.GetComponent<ThumbnailComponent>().filePath = path;

        // The lookup starts at the new thumbnail and goes upward, so a click opens the view of the
        // memo that holds the thumbnail.
        var memoComponent = thumbnail.transform.GetComponentInParent<MemoComponent>();
        thumbnail.GetComponent<ThumbnailComponent>().SetBtnAction(memoComponent.OpenView, path);

        thumbnail.transform.GetComponentInChildren<Text>().text = Path.GetFileName(path);

        UpdateLayOut(thumbnail.transform);

        _attachName.text = ExchangeToAppPathFrom(path);
    }
    /// <summary>
    /// Rebuilds each RectTransform from the thumbnail up to, but not including, the first ancestor
    /// tagged MemoContent, waiting 10 ms between levels. The method returns to its caller at the
    /// first await.
    /// </summary>
    private async void UpdateLayOut(Transform transForm)
    {
        int cnt = 0;
        RectTransform rt = transForm as RectTransform;
        while (rt.tag != "MemoContent")
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
            await Task.Delay(10);
            rt = rt.parent as RectTransform;
            cnt++;
        }
    }

    /// <summary>
    /// Only the file name is kept: a path ending in report.pdf becomes Application.dataPath +
    /// "/../DB/AttachFile/report.pdf".
    /// </summary>
    private string ExchangeToAppPathFrom(string pathName)
    {
        return Application.dataPath + "/../DB/AttachFile/" + Path.GetFileName(pathName);
    }
}

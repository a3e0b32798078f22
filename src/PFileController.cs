/// <summary>
/// Stores attachment copies in the attach folder under the name "mId" + memoId + "_fId" + fileId +
/// "_" + original name, and gets the original name back by cutting out those two tagged segments.
/// SaveThumbnail and BuildSavePath both build names through MakeUniqueFileName, so saved files and
/// looked-up paths match. DeleteThumbnail uses only the file-name part of whatever path it is
/// given. Example: memo 3, file 7 and "a.png" give "mId3_fId7_a.png", and GetRealName turns that
/// back into "a.png".
/// </summary>
public class PFileController
{
    public void DeleteThumbnail(string pathname)
    {
        var deleteFile = JALSADEX.Util.BuildAttachFolderPath(System.IO.Path.GetFileName(pathname));
        if (System.IO.File.Exists(deleteFile))
        {
            System.IO.File.Delete(deleteFile);
        }
    }

    public void SaveThumbnail(string memoId, string pathName, string fileId)
    {
        var name = System.IO.Path.GetFileName(pathName);
        var newPath = BuildSavePath(name, memoId, fileId);

        //Existディレクトリで相対パスと指定すると、システム起動時に基盤から読んでしまう。
        //そのため、保存したパスを使うことでExistディレクトリでの相対パスをけすように
        if (System.IO.Path.GetFileName(pathName) != "" && !System.IO.File.Exists(newPath))
        {
            System.IO.File.Copy(pathName, newPath, true);
        }
    }

    public string MakeUniqueFileName(string memoId, string fileId, string fileName)
    {
        return "mId" + memoId + "_" + "fId" + fileId + "_" + fileName;
    }

    public string BuildSavePath(string fileName, string memoId, string fileId)
    {
        return JALSADEX.Util.BuildAttachFolderPath(MakeUniqueFileName(memoId, fileId, fileName));
    }

    public string GetRealName(string s)
    {
        var realName = RemoveBetween("mId", s, "_");
        realName = RemoveBetween("fId", realName, "_");
        return realName;
    }

    public string RemoveBetween(string start, string s, string end)
    {
        // When start is absent there is no end to look for, and the guard below keeps s unchanged.
        var startIndex = s.IndexOf(start);
        // The search for end starts after the start token. So "x_mId3_a", with "mId" and "_",
        // loses "mId3_" and becomes "x_a".
        var endIndex = startIndex == -1 ? -1 : s.IndexOf(end, startIndex + start.Length);
        if (startIndex != -1 && endIndex != -1)
            return s.Remove(startIndex, endIndex + end.Length - startIndex);
        return s;
    }
}

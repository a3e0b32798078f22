/*
 * Wraps one SimpleSQLManager in typed SELECT, INSERT, UPDATE and DELETE methods over the capture,
 * pin, dose_pin, memo, file and polygon tables. Start first closes and disposes the manager,
 * points it at a DB folder in the parent of the application's data folder, and initializes it
 * again. DefaultExecutionOrder(-100) makes that Start run before scripts left at the default
 * order, so their Start calls find the database ready. Every value a statement uses is bound as a
 * ? parameter in placeholder order. Memo and polygon ids are generated here, while pin, dose,
 * capture and file ids come from the caller.
 */
using SimpleSQL;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using CommonUtility;


/******************************************************
 * @file   DBaccessManager.cs
 * @brief  データベース操作（INSERT、UPDATE、DELETEなど）
 * ******************************************************/
/// <summary>
/// データベース操作クラス
/// </summary>
[DefaultExecutionOrder(-100)]
public class DBaccessManager : MonoBehaviour
{
    /// <summary>
    /// Every method here goes through this one handle, and Start reconfigures it, so a call made
    /// before that Start has run uses whatever path the manager was given in the scene.
    /// </summary>
    [SerializeField] SimpleSQLManager _dbManager;
    void Start()
    {
        // Closing and disposing first releases what the manager opened with its scene settings, so
        // the path override below applies when Initialize opens the database again.
        _dbManager.Close();
        _dbManager.Dispose();

        _dbManager.overridePathMode = SimpleSQLManager.OverridePathMode.AbsolutePath;
        // In AbsolutePath mode the base path is used as it stands; dataPath plus /../DB names a DB
        // folder beside the data folder, for example the project root when running in the editor,
        // where dataPath is the Assets folder.
        _dbManager.overrideBasePath = Application.dataPath + "/../DB";

        _dbManager.Initialize(true);
    }
  
    /// <summary>
    /// パラメータなしのSelect関数
    /// </summary>
    /// <returns>汎用Selectクエリ</returns>
    public List<CaptureTableAccessor> SelectCapture()
    {
        string query = "SELECT * FROM capture";
        List<CaptureTableAccessor> Captures = _dbManager.Query<CaptureTableAccessor>(query);

        return Captures;
    }

    /// <summary>
    /// captureテーブルのcapture_idを取得
    /// </summary>
    /// <param name="captureId">キャプチャー（シーン）ID</param>
    public List<CaptureTableAccessor> SelectCapture(string captureId)
    {
        // An id with no matching row yields an empty list rather than null.
        string query = "SELECT * FROM capture WHERE capture_id = ?";
        List<CaptureTableAccessor> Captures = _dbManager.Query<CaptureTableAccessor>(query, captureId);

        return Captures;
    }
    /// <summary>
    /// Pinテーブルのデータを取得
    /// </summary>
    /// <returns>汎用Selectクエリ</returns>
    public List<PinTableAccessor> SelectPin()
    {
        string query = "SELECT * FROM pin";
        List<PinTableAccessor> PinTables = _dbManager.Query<PinTableAccessor>(query);

        return PinTables;
    }
    /// <summary>
    /// Doseテーブルのデータを取得
    /// </summary>
    /// <returns>汎用Selectクエリ</returns>
    public List<DoseTableAccessor> SelectDose()
    {
        string query = "SELECT * FROM dose_pin";
        // Dose pins are read from dose_pin, not from pin, so the pin selects never return them.
        List<DoseTableAccessor> DoseTables = _dbManager.Query<DoseTableAccessor>(query);

        return DoseTables;
    }
    /// <summary>
    /// PinテーブルからピンIDを条件検索
    /// </summary>
    /// <param name="name">検索文字列</param>
    /// <param name="url">検索文字列</param>
    /// <param name="memo">検索文字列</param>
    /// <returns>orで検索したピン</returns>
    public List<PinTableAccessor> SelectPin(string name, string memo, string url)
    {
        // list collects one LIKE pattern for each non-empty search term, in the same order as the
        // ? placeholders appended to query.
        List<string> list = new List<string>();
        // WHERE 0 matches no row by itself, so each term can be appended as OR ...; DISTINCT is
        // needed because the LEFT OUTER JOIN yields one row per memo, and a pin with two matching
        // memos would otherwise appear twice. Pins with no memo still join with NULL memo columns
        // and can match by name.
        string query = "SELECT DISTINCT pin.pin_id FROM pin LEFT OUTER JOIN memo ON pin.pin_id = memo.pin_id WHERE 0";
        if (name != "")
        {
            // Wrapping in % makes each term a substring match: name val becomes %val%, which also
            // matches Valve A because SQLite LIKE ignores ASCII case by default.
            list.Add("%" + name + "%");
            query += " OR name LIKE ?";
        }
        if (memo != "")
        {
            list.Add("%" + memo + "%");
            query += " OR text LIKE ?";
        }
        if (url != "")
        {
            list.Add("%" + url + "%");
            query += " OR url LIKE ?";
        }
        // Only pin_id is selected, so the returned objects carry the id and leave their other
        // fields unset; with all three terms empty no case matches and this empty list is returned
        // without running a query.
        List<PinTableAccessor> PinTables = new List<PinTableAccessor>();
        // The count picks how many patterns to bind; for example name a and url b with memo empty
        // give WHERE 0 OR name LIKE ? OR url LIKE ? bound to %a% and %b%.
        switch (list.Count)
        {
        case 1:
            PinTables = _dbManager.Query<PinTableAccessor>(query, list[0]);
            break;
        case 2:
            PinTables = _dbManager.Query<PinTableAccessor>(query, list[0], list[1]);
            break;
        case 3:
            PinTables = _dbManager.Query<PinTableAccessor>(query, list[0], list[1], list[2]);
            break;
        }
        // Logs only the SQL text with its placeholders, not the search values.
        Debug.Log(query);
        return PinTables;
    }
    /// <summary>
    /// Doseテーブルから名前で検索
    /// </summary>
    /// <param name="name">Doseピン名</param>
    public List<DoseTableAccessor> SelectDoseByName(string name)
    {
        List<string> list = new List<string>();
        // Same WHERE 0 scheme as the pin search: an empty name appends nothing, no query runs and
        // the empty list is returned; only dose_id is selected.
        string query = "SELECT DISTINCT dose_pin.dose_id FROM dose_pin WHERE 0";
        if (name != "")
        {
            list.Add("%" + name + "%");
            query += " OR name LIKE ?";
        }
        
        List<DoseTableAccessor> DoseTables = new List<DoseTableAccessor>();
        switch (list.Count)
        {
        case 1:
            DoseTables = _dbManager.Query<DoseTableAccessor>(query, list[0]);
            break;
        case 2:
            DoseTables = _dbManager.Query<DoseTableAccessor>(query, list[0], list[1]);
            break;
        case 3:
            DoseTables = _dbManager.Query<DoseTableAccessor>(query, list[0], list[1], list[2]);
            break;
        }
        Debug.Log(query);
        return DoseTables;
    }

    /// <summary>
    /// 最新のメモの（最高（最大）の）ID取得
    /// </summary>
    public MemoTableAccessor SelectMaxMemoID()
    {
        // MAX(memo_id) is aliased to memo_id so the single aggregate column maps onto
        // MemoTableAccessor.memo_id; for text ids the maximum is the greatest string under
        // SQLite's comparison.
        string query = "SELECT MAX(memo_id) memo_id FROM memo";
        // ok reports whether a first record was read; the table value is returned either way, so
        // callers have to check it themselves.
        MemoTableAccessor table = _dbManager.QueryFirstRecord<MemoTableAccessor>(out var ok, query);
        if(ok)
        {
            Debug.Log("Last PinID: " + table.memo_id);
        }else
        {
            Debug.Log("No record exists");
        }
        Debug.Log(table);
        return table;
    }
   /// <summary>
   /// 最新のファイルの（最高（最大）の）ID取得（最新のファイルIDを取得）
   /// </summary>
    public FilesTableAccessor SelectMaxFileID()
    {
        // Same pattern as SelectMaxMemoID, with MAX(file_id) aliased to file_id to fill
        // FilesTableAccessor.file_id.
        string query = "SELECT MAX(file_id) file_id FROM file";
        FilesTableAccessor table = _dbManager.QueryFirstRecord<FilesTableAccessor>(out var ok, query);
        if(ok)
        {
            Debug.Log("Last PinID: " + table.memo_id);
        }else
        {
            Debug.Log("No record exists");
        }
        Debug.Log(table);
        return table;
    }
    /// <summary>
    /// 既存のピンをPIDで取得
    /// </summary>
    /// <param name="pinId">ピンID</param>
    /// <returns>ピンのデータリスト，リスト形式でデータを取得</returns>
    public List<PinTableAccessor> SelectPin(string pinId)
    {
        // Unlike the search overload, this selects every column, so the returned pins are
        // complete; an unknown id yields an empty list.
        string query = "SELECT * FROM pin WHERE pin_id = ?";//戻り値はリスト
        Debug.Log(query);
        List<PinTableAccessor> PinTables = _dbManager.Query<PinTableAccessor>(query, pinId);

        return PinTables;
    }
    /// <summary>
    /// memoテーブル全体の情報を取得
    /// </summary>
    public List<MemoTableAccessor> SelectMemo()
    {
        string query = "SELECT * FROM memo";
        List<MemoTableAccessor> Memos = _dbManager.Query<MemoTableAccessor>(query);

        return Memos;
    }

    /// <summary>
    /// メモ情報取得
    /// </summary>
    /// <param name="pinId">ピンID</param>
    /// <returns>指定ピンのメモ情報</returns>
    public List<MemoTableAccessor> SelectqueryforMemo(string pinId)
    {
        // InsertMemo can add several memos under one pin_id, and all of them are returned here.
        string query = "SELECT * FROM memo WHERE pin_id = ?";
        List<MemoTableAccessor> Memos = _dbManager.Query<MemoTableAccessor>(query, pinId);
        
        return Memos;
    }
    /// <summary>
    /// ポリゴン情報取得
    /// </summary>
    /// <param name="doseId">ドーズIDから取得</param>
    /// <returns>指定ドーズのポリゴン情報</returns>
    public List<PolygonTableAccessor> SelectPolygon(string doseId)
    {
        // InsertPolygon adds one row per call under a dose_id, so a dose pin may have several
        // polygons and all are returned.
        string query = "SELECT * FROM polygon WHERE dose_id = ?";
        List<PolygonTableAccessor> polygon = _dbManager.Query<PolygonTableAccessor>(query, doseId);
        
        return polygon;
    }
    /// <summary>
    /// ドーズ情報取得
    /// </summary>
    /// <returns>指定したピンのドーズ情報</returns>
    public DoseTableAccessor SelectDose(string pinId)
    {
        // The argument is compared with dose_id; FirstOrDefault returns the first row, or null
        // when none matches, so callers must handle null.
        string query = "SELECT * FROM dose_pin WHERE dose_id = ?";
        List<DoseTableAccessor> dose = _dbManager.Query<DoseTableAccessor>(query, pinId);
        return dose.FirstOrDefault();
    }
    /// <summary>
    /// 画像情報取得
    /// </summary>
    /// <param name="memoId">添付ファイルID(memo_id)から選択するピンの画像情報を取得</param>
    /// <returns>指定したピンのファイル情報(画像情報を取得)</returns>
    public List<FilesTableAccessor> SelectFiles(string memoId)
    {
        // Files are linked to memos by memo_id, the id that InsertMemo returns.
        string query = "SELECT * FROM file WHERE memo_id = ?";
        List<FilesTableAccessor> files = _dbManager.Query<FilesTableAccessor>(query, memoId);

        return files;
    }

    /// <summary>
    /// ピン情報の更新
    /// </summary>
    /// <param name="pinId">ピンID</param>
    /// <param name="offsetPos">ピンオフセット距離XYZ</param>
    /// <param name="pinName">ピン名</param>
    /// <param name="colorType">ピンカラー</param>
    public void UpdatePin(string pinId, Vector3 offsetPos, string pinName, int colorType, float scaleValue)
    {
        // Every value is bound as a parameter, so the decimal separator of the culture does not matter.
        var query = "UPDATE pin SET ox = ?, oy = ?, oz = ?, name = ?, color = ?, pin_scale=? WHERE (pin_id=?);";

        // Values follow the placeholder order with pinId last for the WHERE clause; an id with no
        // row changes nothing and raises no SQL error.
        _dbManager.Execute(query, offsetPos.x, offsetPos.y, offsetPos.z, pinName, colorType, scaleValue, pinId);
        
    }
    /// <summary>
    /// Doseピン情報の更新
    /// </summary>
    /// <param name="doseId">Dose被ばく情報ID</param>
    /// <param name="doseAverage">線量平均値</param>
    /// <param name="doseMax">線量最大値</param>
    /// <param name="doseMin">線量最小値</param>
    /// <param name="dosePrefix">Doseピン単位プリフィックス</param>
    /// <param name="doseunit">Doseピン単位1</param>
    /// <param name="doseunit2">Doseピン単位2</param>
    /// <param name="polygonPos">Dose座標XYZ</param>
    /// <param name="offsetPos">DoseピンオフセットPosition</param>
    /// <param name="colorType">Doseピン線量範囲</param>
    /// <param name="doseName">Doseピン名</param>
    /// <param name="scaleValue">Doseピンサイズ</param>
    public void UpdateDose(string doseId, float? doseAverage, float? doseMax,float? doseMin, string dosePrefix, string doseunit, string doseunit2, 
                            Vector3 polygonPos, Vector3 offsetPos, int colorType, string doseName, 
                            float scaleValue)
    {
        // Every value is bound as a parameter; an empty dose value is bound as NULL.
        var query = "UPDATE dose_pin" +
                     " SET average = ?" + 
                     ", max_value = ?" + 
                     ", min_value = ?, " +
                     "x = ?, y = ?, z = ?," +
                     "prefix=?, unit = ?,unit2 = ?, ox = ?, " +
                     "oy = ?, oz = ?, color = ?, " +
                     "name = ?,pin_scale=?" +
                     "  WHERE (dose_id=?);"; 
        // Logs only the SQL text with its placeholders; the bound values are not shown.
        Debug.Log(query);
        // The argument order must match the ? order in the query.
        _dbManager.Execute(query, doseAverage, doseMax, doseMin, polygonPos.x, polygonPos.y, polygonPos.z, dosePrefix, doseunit, doseunit2,
                                    offsetPos.x, offsetPos.y, offsetPos.z, colorType, doseName, scaleValue, doseId);
    }
    /// <summary>
    /// メモ情報の更新
    /// </summary>
    /// <param name="memoId">メモID</param>
    /// <param name="text">メモの本文</param>
    /// <param name="url">メモの添付URL</param>
    /// <param name="attachname">メモに添付したファイル名</param>
    public void UpdateMemo(string memoId, string text, string url, string attachname)
    {
        var query = "UPDATE memo SET text = ?, url = ?, attach_name = ? WHERE memo_id=?";

        // memoId comes last to fill the WHERE placeholder; text, url and attach_name are
        // overwritten together, so pass the current values for fields that should stay.
        _dbManager.Execute(query, text, url, attachname, memoId);

    }
    /// <summary>
    /// 写真情報の更新
    /// </summary>
    /// <param name="fileId">写真ID</param>
    /// <param name="filePath">写真の保存先フルパス</param>
    public void UpdateFiles(string fileId, string filePath)
    {
        var query = "UPDATE file SET path = ? WHERE file_id=?;";

        // Only the path changes; the file's memo_id link stays as InsertFile wrote it.
        _dbManager.Execute(query, filePath, fileId);

    }
    /// <summary>
    /// ポリゴン情報の更新
    /// </summary>
    /// <param name="polygonId">ポリゴンのID</param>
    /// <param name="text">ポリゴンの頂点情報</param>
    public void UpdatePolygon(string polygonId, string text)
    {
        var query = "UPDATE polygon SET vertex = ? WHERE polygon_id=?;";

        // The vertex text replaces the whole stored value; nothing is merged with the earlier
        // vertices.
        _dbManager.Execute(query, text, polygonId);

    }
    /// <summary>
    /// シーン情報の更新
    /// </summary>
    /// <param name="sceneId">シーンID</param>
    /// <param name="text">シーン名</param>
    public void UpdateCapture(string sceneId, string text, int memonum, int dosenum, int clippingnum, float xAxis, float yAxis)
    {
        var query = "UPDATE capture SET capture_name = ?, memo_display_num = ?, dose_display_num = ?, clipping = ?,x_axis = ?,y_axis = ? WHERE capture_id=?;";

        // Camera position and rotation, unclipped_models and hide_models are not part of this
        // update, so they keep the values InsertCapture wrote.
        _dbManager.Execute(query, text, memonum, dosenum, clippingnum, xAxis, yAxis, sceneId);
    }
    /// <summary>
    /// ピン情報の挿入
    /// </summary>
    /// <param name="pinId">ピンID</param>
    /// <param name="pickInfoPos">ピン座標XYZ</param>
    /// <param name="offsetPos">OffsetXYZ</param>
    /// <param name="pinName">ピン名</param>
    /// <param name="colorType">色</param>
    public void InsertPin(string pinId, Vector3 pickInfoPos, Vector3 offsetPos, string pinName, int colorType, float sliderValue, bool visible)
    {
       
        var query = "INSERT INTO pin(pin_id, x, y, z, ox, oy, oz, name, color, pin_scale, visible) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        // The bool is stored as 1 or 0, the same encoding SetPinVisible writes; pickInfoPos fills
        // x, y, z and offsetPos fills ox, oy, oz.
        _dbManager.Execute(query, pinId, pickInfoPos.x, pickInfoPos.y, pickInfoPos.z, offsetPos.x, offsetPos.y, offsetPos.z, pinName, colorType, sliderValue, visible?1:0);
    }
    /// <summary>
    /// Doseピン情報の挿入
    /// </summary>
    /// <param name="doseId">Dose被ばく情報ID</param>
    /// <param name="doseAverage">線量平均値</param>
    /// <param name="doseMax">線量最大値</param>
    /// <param name="doseMin">線量最小値</param>
    /// <param name="dosePrefix">Doseピン単位プリフィックス</param>
    /// <param name="doseUnit">Doseピン単位1</param>
    /// <param name="doseUnit2">Doseピン単位2</param>
    /// <param name="pickInfoPos">Dose座標XYZ</param>
    /// <param name="offsetPos">DoseピンオフセットPosition</param>
    /// <param name="colorType">Doseピン線量範囲</param>
    /// <param name="name">Doseピン名</param>
    /// <param name="sliderValue">Doseピンサイズ</param>
    public void InsertDose(string doseId, Vector3 pickInfoPos, Vector3 offsetPos, float? doseAverage, float? doseMax, float? doseMin, string dosePrefix, string doseUnit, string doseUnit2, 
                            int colorType, string name, float sliderValue, bool visible)
    {
        var query = "INSERT INTO dose_pin(dose_id, average, max_value, min_value, prefix, unit, unit2, x, y, z, ox, oy, oz, color, name, pin_scale, visible)"+
                        " VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        
        // Seventeen values are passed in the order of the column list. An empty dose value is
        // bound as NULL, as UpdateDose writes it.
        _dbManager.Execute(query, doseId, doseAverage, doseMax, doseMin, dosePrefix,
                                    doseUnit, doseUnit2, pickInfoPos.x, pickInfoPos.y, pickInfoPos.z, offsetPos.x, offsetPos.y, offsetPos.z, colorType,
                                    name, sliderValue, visible?1:0);
    }
    /// <summary>
    /// メモ情報の挿入
    /// </summary>
    /// <param name="text">メモの本文</param>
    /// <param name="url">メモの添付URL</param>
    /// <param name="pinId">インサートするメモのピンID</param>
    /// <param name="attachname">添付ファイルの名前</param>
    public string InsertMemo(string text, string url, string pinId, string attachname)
    {
        // The id is created here and returned so the caller can link files to this memo through
        // InsertFile and find them again with SelectFiles.
        string memoId = JALSADEX.Util.GetUUID();
        var query = "INSERT INTO memo(memo_id, text, url, pin_id, attach_name) VALUES(?,?,?,?,?)";
        _dbManager.Execute(query, memoId, text, url, pinId, attachname);
        return memoId;
    }
    /// <summary>
    /// ポリゴン情報の挿入
    /// </summary>
    /// <param name="text">ポリゴン情報(valuetype)</param>
    /// <param name="doseId">ドーズピンのID</param>
    public void InsertPolygon(string text, string doseId)
    {
        // The generated polygon id is not returned; the row is found later through its dose_id
        // with SelectPolygon, and UpdatePolygon needs the polygon_id read back from that result.
        string polygonId = JALSADEX.Util.GetUUID();
        var query = "INSERT INTO polygon(polygon_id, vertex, dose_id) VALUES(?,?,?)";
        _dbManager.Execute(query, polygonId, text, doseId);
    }
    /// <summary>
    /// シーン情報の挿入
    /// </summary>
    /// <param name="sceneId">シーンID</param>
    /// <param name="sceneName">シーン名</param>
    /// <param name="pos">カメラ座標位置</param>
    /// <param name="rot">カメラ回転位置</param>
    public void InsertCapture(string sceneId, string sceneName, Vector3 pos, Vector3 rot, int memonum, int dosenum, int clippingnum, float xAxis, float yAxis, string unclipped_models, string hide_models)
    {
        var query = "INSERT INTO capture(capture_id, capture_name, px, py, pz, rx, ry, rz, memo_display_num, dose_display_num, clipping, x_axis, y_axis, unclipped_models, hide_models) VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)";
       // Fifteen values in column order: id, name, position, rotation, the two display counts,
       // clipping, the two axis values and the two model strings.
       _dbManager.Execute(query, sceneId, sceneName, pos.x, pos.y, pos.z, rot.x, rot.y, rot.z, memonum, dosenum, clippingnum, xAxis, yAxis, unclipped_models, hide_models);
    }

    /// <summary>
    /// ファイル情報の挿入
    /// </summary>
    /// <param name="fileId">写真ID</param>
    /// <param name="filepath">画像の保存先のフルパス</param>
    /// <param name="memoId">メモID</param>
    public void InsertFile(string fileId, string filepath, string memoId)
    {
        var query = "INSERT INTO file(file_id, path, memo_id) VALUES(?, ?, ?)";
        // Unlike memos and polygons, the file id here is chosen by the caller.
        _dbManager.Execute(query, fileId, filepath, memoId);
    }
    /// <summary>
    /// Returns every row of file, across all memos.
    /// </summary>
    public List<FilesTableAccessor> SelectFile()
    {
        string query = "SELECT * FROM file";
        List<FilesTableAccessor> result = _dbManager.Query<FilesTableAccessor>(query);
    
        return result;
    }
   /// <summary>
   /// 指定したピンを削除
   /// </summary>
   /// <param name="pinId">削除するピンID</param>
    public void DeletePin(string pinId)
    {
        var query = "DELETE FROM pin WHERE pin_id = ?";
        // Deletes only the pin row; this method issues no statement for memos that share its
        // pin_id.
        _dbManager.Execute(query, pinId);
    }
    /// <summary>
    /// 指定したDoseピンを削除
    /// </summary>
    /// <param name="doseId">削除するDoseピンID</param>
    public void DeleteDosePin(string doseId)
    {
        var query = "DELETE FROM dose_pin WHERE dose_id = ?";
       // Deletes only the dose_pin row; this method issues no statement for polygons with the same
       // dose_id.
       _dbManager.Execute(query, doseId);
    }
    /// <summary>
    /// メモ情報の削除
    /// </summary>
    /// <param name="memoId">メモID</param>
    public void DeleteMemo(string memoId)
    {
        var query = "DELETE FROM memo WHERE memo_id = ?";
        _dbManager.Execute(query,memoId);
    }
    /// <summary>
    /// file情報の削除
    /// </summary>
    /// <param name="fileId">fileID</param>
    public void DeleteFiles(string fileId)
    {
        var query = "DELETE FROM file WHERE file_id = ?";
        // Runs the same statement as DeleteFile below, which additionally logs the query text.
        _dbManager.Execute(query,fileId);
    }
    /// <summary>
    /// 指定したカメラ位置（シーン）を削除
    /// </summary>
    /// <param name="sceneId">削除するシーンID</param>
    public void DeleteCapture(string sceneId)
    {
        var query = "DELETE FROM capture WHERE capture_id = ?";
        _dbManager.Execute(query, sceneId);
        Debug.Log(query);
    }
    public void DeleteFile(string fileId)
    {
        var query = "DELETE FROM file WHERE file_id = ?";
        _dbManager.Execute(query, fileId);
        Debug.Log(query);
    }
    /// <summary>
    /// Stores the flag as 1 or 0 in dose_pin.visible, matching the encoding InsertDose uses.
    /// </summary>
    public void SetDoseVisible(string id, bool visible)
    {
        int intValue = visible ? 1 : 0;
        string query = "UPDATE dose_pin SET visible = ? WHERE dose_id = ?";
        _dbManager.Execute(query, intValue, id);
    }
    /// <summary>
    /// Same 1 or 0 encoding on pin.visible; an id with no row leaves the table unchanged.
    /// </summary>
    public void SetPinVisible(string id, bool visible)
    {
        int intValue = visible ? 1 : 0;
        string query = "UPDATE pin SET visible = ? WHERE pin_id = ?";
        _dbManager.Execute(query, intValue, id);
    }
}

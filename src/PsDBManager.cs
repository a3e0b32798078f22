/*
 * Defines the row classes for SimpleSQL tables of captures, doses, files, memos, pins and
 * polygons, each keyed by a string primary-key id. Rows refer to each other through these ids: a
 * file row holds a memo_id, a memo row holds a pin_id, and a polygon row holds a dose_id.
 */
using SimpleSQL;
using UnityEngine;
using UnityEngine.UIElements;

public class CaptureTableAccessor
{
  [PrimaryKey] public string capture_id { get; set; }
  public string capture_name { get; set; }
  public float px { get; set; }
  public float py { get; set; }
  public float pz { get; set; }
  public float rx { get; set; }
  public float ry { get; set; }
  public float rz { get; set; }
  public int memo_display_num { get; set; }
  public int dose_display_num { get; set; }
  public int clipping { get; set; }
  public float x_axis { get; set; }
  public float y_axis { get; set; }
  /// <summary>
  /// Both model lists are stored as single text columns, so any list of names has to be serialized
  /// to a string before it is stored.
  /// </summary>
  public string unclipped_models { get; set; }
  public string hide_models { get; set; }
}
public class DoseTableAccessor
{
  [PrimaryKey] public string dose_id { get; set; }
  /// <summary>
  /// Only average, max_value and min_value are nullable, so a dose row may leave them empty while
  /// its other floats always hold a value.
  /// </summary>
  public float? average { get; set; }
  public float? max_value { get; set; }
  public float? min_value { get; set; }
  public string prefix { get; set; }
  public string unit { get; set; }
  public string unit2 { get; set; }
  public float x { get; set; }
  public float y { get; set; }
  public float z { get; set; }
  public float ox { get; set; }
  public float oy { get; set; }
  public float oz { get; set; }
  public int color { get; set; }
  public string name { get; set; }
  public float pin_scale { get; set; }
  /// <summary>
  /// The visible flag and the color are int columns here, as they are in the pin table.
  /// </summary>
  public int visible { get; set; }
}

public class FilesTableAccessor
{
  [PrimaryKey] public string file_id{ get; set; }
  public string path { get; set; }
  public string memo_id { get; set; }
}
public class MemoTableAccessor
{
  [PrimaryKey] public string memo_id{ get; set; }
  public string text{ get; set; }
  public string url { get; set; }
  public string attach_name{ get; set; }
  public string pin_id{ get; set; }
}
public class PinTableAccessor
{
  [PrimaryKey] public string pin_id { get; set; }
  public float x { get; set; }
  public float y { get; set; }
  public float z { get; set; }
  public float ox { get; set; }
  public float oy { get; set; }
  public float oz { get; set; }
  public string name { get; set; }
  public int color { get; set; }
  public float pin_scale { get; set; }
  public int visible { get; set; }
}
public class PolygonTableAccessor
{
  [PrimaryKey] public string polygon_id { get; set; }
  /// <summary>
  /// The vertices are a single string column, so a point list has to be turned into text before it
  /// is stored.
  /// </summary>
  public string vertex { get; set; }
  public string dose_id { get; set; }
}

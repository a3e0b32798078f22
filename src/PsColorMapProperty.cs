/// <summary>
/// カラーマップの設定を格納
/// </summary>
[System.Serializable]
public class PsColorMapProperty
{
    /// <summary>
    /// PsColorMapAccessor.FieldType uses only the last space-separated word of this.
    /// </summary>
    public string field = "";
    public string name = "";
    /// <summary>
    /// Matched against "rainbow" ignoring case; any other value selects the cool-warm texture.
    /// </summary>
    public string pattern = "";
    public bool clipEnabled;
    public int fieldComponent;
    public bool logarithm;
    public float rangeMax;
    public float rangeMin;
    public int resolution;
    public float visibleMax;
    public float visibleMin;
}

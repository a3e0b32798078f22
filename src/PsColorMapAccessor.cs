/*
 * Wraps a PsColorMapProperty in read-only views: it picks one of two textures from the pattern
 * name, passes the range through, and turns the last word of the field text into a PsFieldType,
 * falling back to Undefined.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Globalization;

/// <summary>
/// カラーマップに関するデータ分析処理
/// </summary>
public class PsColorMapAccessor
{
    private PsColorMapProperty property;
    private Texture rainbow;
    private Texture coolWarm;

    public PsColorMapAccessor(PsColorMapProperty _property, Texture _rainbow, Texture _coolWarm)
    {
        property = _property;
        rainbow = _rainbow;
        coolWarm = _coolWarm;
    }

    public Texture Pattern
    {
        get
        {
            // Compared case-insensitively; any pattern other than "rainbow" returns coolWarm.
            if (property.pattern.ToLower() == "rainbow")
            {
                return rainbow;
            }
            else
            {
                return coolWarm;
            }
        }
    }

    public float Min
    {
        get
        {
            return property.rangeMin;
        }
    }

    public float Max
    {
        get
        {
            return property.rangeMax;
        }
    }

    private bool TryParse<T>(string value, bool ignoreCase, out T result)
    {
        try
        {
            // Enum.Parse throws on unknown names, and the catch turns that into false. Numeric
            // text such as "3" still parses even when no member has that value.
            result = (T)Enum.Parse(typeof(T), value, ignoreCase);
            return true;
        }
        catch
        {
            result = default(T);
            return false;
        }
    }

    public PsFieldType FieldType
    {
        get
        {
            // Only the last space-separated word counts: "cell data pressure" is tried as
            // "Pressure".
            string text = property.field.Split(' ').Last();
            TextInfo textInfo = CultureInfo.CurrentCulture.TextInfo;

            if (TryParse<PsFieldType>(textInfo.ToTitleCase(text), true, out PsFieldType value))
            {
                return value;
            }
            else
            {
                return PsFieldType.Undefined;
            }
        }
    }
}

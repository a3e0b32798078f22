/// <summary>
/// Kind of field a colour map shows, parsed from the last word of the field name. A name that is
/// not listed here maps to Undefined.
/// </summary>
public enum PsFieldType
{
    Undefined
}

/// <summary>
/// FieldDesGUI event codes.
/// </summary>
public enum EnumFieldStatus
{
    FIELD_CLOSE = 0,
}

namespace ObriRen.ERP
{
    /// <summary>
    /// Whether a screen adds a new record or edits the one its caller names.
    /// </summary>
    public enum Enum_InputMode
    {
        InputMode_AddNew,
        InputMode_Modify
    }
}

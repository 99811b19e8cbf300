namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Display state of a result aspect: shown, or disabled when no valid result exists.
    /// </summary>
    public enum AspectState
    {
        Visible,
        Disabled
    }
}

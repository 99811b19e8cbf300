namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Test kinds; Unknown is the default value.
    /// </summary>
    internal enum TestType
    {
        Unknown,
        LoadedJump,
        BaseJump,
        ReactiveJump,
        Isometric
    }
}

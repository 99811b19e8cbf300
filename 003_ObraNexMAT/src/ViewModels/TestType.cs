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
        Isometric,
        // The detail diagram names each kind by its chart: lines for loaded jumps, stacked bars
        // for base jumps, diamonds for reactive jumps and columns for isometric tests.
        Hidden = Unknown,
        Line = LoadedJump,
        Stack = BaseJump,
        Diamond = ReactiveJump,
        Column = Isometric
    }
}

namespace ObraNex.MAT.Models
{
    /// <summary>ArrayData slots the test modules read: Ziel holds an action's target (the isometric angle 70/100).</summary>
    public enum RangeArrayTypeEnum
    {
        Ziel = 21
    }
}

namespace ObraNex.MAT.Models
{
    // ArrayData slots and limits AthletDataModel filters on. Only the isometric knee angle (slot 21,
    // 70 or 100) is fixed by 001; the other slots are not fixed by the code and are chosen after it.
    internal static class IndGen
    {
        public const int LastElem = 20;
        public const int SollAbsprunghoehe = 23;
    }

    internal static class IndIsom
    {
        public const int Kniewinkel = (int)RangeArrayTypeEnum.Ziel;
    }

    internal static class IndDrop
    {
        public const int ActualDropHeight = 22;
        public const int LastElem = 2;
    }

    internal static class DBMATInterface
    {
        // Same tolerance the test modules use for the 70/100 angle (< 1).
        public const double GrenzDropHeight = 1.0;
        public const double GrenzKniewinkel = 1.0;
    }

    internal static class PerformanceType
    {
        public const double Neutral = 0.0;
    }
}

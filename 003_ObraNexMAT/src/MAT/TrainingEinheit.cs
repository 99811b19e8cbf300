namespace MAT
{
    internal static class TrainingEinheit
    {
        /// <summary>Value units of one group unit, the smallest step the week planner fills with.</summary>
        public const int UVGruppe = 1;
    }

    internal static class Global_Resources
    {
        internal static class FindWeekProfileControl
        {
            public const string _NotContainingPause = " Keine Pause enthalten.";
        }
    }
}

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Fixed settings of the group planner, matching the athlete's training calendar: six weeks in
    /// the month view, new appointments from 12:00 for four hours.
    /// </summary>
    internal static class OrmSettings
    {
        public const int _GRUPPENPLANER_SHOWN_WEEKS = 6;
        public const bool _GRUPPENPLANER_DO_NORMALIZE_PHASES = false;
        public const bool _GRUPPENPLANER_MIT_FKT_WERTEN = true;
        public const double _TRAINING_DEFAULT_START_HOUR = 12;
        public const double _TRAINING_INIT_NEW_APPOINTMENT_DURATION = 4;
        /// <summary>
        /// How many visible ranges are loaded beyond the first and last appointment.
        /// </summary>
        public const int _GRUPPENPLANER_EXTEND_FACTOR_FIRST_SHOWN_DAY = 1;
        public const int _GRUPPENPLANER_EXTEND_FACTOR_LAST_SHOWN_DAY = 1;
    }

    /// <summary>
    /// View index passed to AthletTrainingMainModel.getSprechblasenText: the group planner shows the
    /// week progress view (0).
    /// </summary>
    internal static class PhaseCompareMethode
    {
        public const int _instanceGruppe = 0;
    }
}

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Sender of a measuring step on the test page; TestMainViewModel.ÜbersetzeMeldung derives the
    /// step from AthletMeasureModel's messages.
    /// </summary>
    internal enum MeasureModelMessageClientEnum
    {
        TestSuiteManager,
        MeasureManager,
        LoadManager,
        TestResultAnalysator,
        ControlModule
    }

    internal static class MeasureModelMessageTypeEnum
    {
        internal enum MessageContent
        {
            Test_Reset_Done,
            Test_Reset_Start,
            Check_WaitPosition,
            Measure_WaitPosition,
            Check_WaitPositionDone,
            Test_Aborted,
            Measure_LastPosition,
            Check_LastPosition,
            Measure_LastPositionDone,
            Analysis_LevelNormal,
            Analysis_Started,
            Analysis_Aborted,
            Analysis_NewData,
            Analysis_Done,
            ERROR
        }
    }
}

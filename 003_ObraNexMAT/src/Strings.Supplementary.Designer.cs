namespace ObraNex.MAT {
    public partial class Strings {
        
        public static string ExportPageViewModel_CSV_Separator {
            get {
                return ResourceManager.GetString("ExportPageViewModel_CSV_Separator", resourceCulture);
            }
        }
        
        public static string TRTTimeString {
            get {
                return ResourceManager.GetString("TRTTimeString", resourceCulture);
            }
        }
        
        public static string Puls {
            get {
                return ResourceManager.GetString("Puls", resourceCulture);
            }
        }
        
        public static string DupSuffix {
            get {
                return ResourceManager.GetString("DupSuffix", resourceCulture);
            }
        }
        
        public static string Ausdauer {
            get {
                return ResourceManager.GetString("Ausdauer", resourceCulture);
            }
        }
        
        public static string Ausrüstung {
            get {
                return ResourceManager.GetString("Ausrüstung", resourceCulture);
            }
        }
        
        public static string Eindruck {
            get {
                return ResourceManager.GetString("Eindruck", resourceCulture);
            }
        }
        
        public static string Keine {
            get {
                return ResourceManager.GetString("Keine", resourceCulture);
            }
        }
        
        public static string AlleDatenSelectionString {
            get {
                return ResourceManager.GetString("AlleDatenSelectionString", resourceCulture);
            }
        }
        
        public static string ImageAndVideoEdit_AlleDateien {
            get {
                return ResourceManager.GetString("ImageAndVideoEdit_AlleDateien", resourceCulture);
            }
        }
        
        public static string Übungsreihe {
            get {
                return ResourceManager.GetString("Übungsreihe", resourceCulture);
            }
        }
        
        public static string Wiederholungen {
            get {
                return ResourceManager.GetString("Wiederholungen", resourceCulture);
            }
        }
        
        public static string Eindrücke {
            get {
                return ResourceManager.GetString("Eindrücke", resourceCulture);
            }
        }
        
        public static string Separator_space {
            get {
                return ResourceManager.GetString("Separator_space", resourceCulture);
            }
        }
        
        public static string UEbungModel_getDescriptionText_ValueTimesValueAndName {
            get {
                return ResourceManager.GetString("UEbungModel_getDescriptionText_ValueTimesValueAndName", resourceCulture);
            }
        }
        
        public static string Separator_komma {
            get {
                return ResourceManager.GetString("Separator_komma", resourceCulture);
            }
        }
        
        public static string trTUebungen_value_0 {
            get {
                return ResourceManager.GetString("trTUebungen_value_0", resourceCulture);
            }
        }
        
        public static string trTwerteinheitp_value_0 {
            get {
                return ResourceManager.GetString("trTwerteinheitp_value_0", resourceCulture);
            }
        }
        
        public static string TRTUnclear_NotBeginningToday {
            get {
                return ResourceManager.GetString("TRTUnclear_NotBeginningToday", resourceCulture);
            }
        }
        
        public static string TRTUnclear_NotEndingToday {
            get {
                return ResourceManager.GetString("TRTUnclear_NotEndingToday", resourceCulture);
            }
        }
        
        public static string CalcPlanResult_CalcLackOfFitness {
            get {
                return ResourceManager.GetString("CalcPlanResult_CalcLackOfFitness", resourceCulture);
            }
        }
        
        public static string CalcPlanResult_Plan_NoWEAvailable {
            get {
                return ResourceManager.GetString("CalcPlanResult_Plan_NoWEAvailable", resourceCulture);
            }
        }
        
        public static string CalcPlanResult_Plan_ProblemWithServer {
            get {
                return ResourceManager.GetString("CalcPlanResult_Plan_ProblemWithServer", resourceCulture);
            }
        }
        
        public static string CalcPlanResult_Plan_Failed {
            get {
                return ResourceManager.GetString("CalcPlanResult_Plan_Failed", resourceCulture);
            }
        }
        
        public static string WeekSummaryReportViewModelPaperHeade2r {
            get {
                return ResourceManager.GetString("WeekSummaryReportViewModelPaperHeade2r", resourceCulture);
            }
        }
        
        public static string CalcPlanResult_AthletedataNotAviable {
            get {
                return ResourceManager.GetString("CalcPlanResult_AthletedataNotAviable", resourceCulture);
            }
        }
        
        public static string CalcPlanResult_Week_NoWEAvailable {
            get {
                return ResourceManager.GetString("CalcPlanResult_Week_NoWEAvailable", resourceCulture);
            }
        }
        
        public static string CalcPlanResult_Week_ProblemWithServer {
            get {
                return ResourceManager.GetString("CalcPlanResult_Week_ProblemWithServer", resourceCulture);
            }
        }
        
        public static string UserViewModel_NameBereitsVergeben_Message_Ausgabe {
            get {
                return ResourceManager.GetString("UserViewModel_NameBereitsVergeben_Message_Ausgabe", resourceCulture);
            }
        }
        
        public static string Demo_Text {
            get {
                return ResourceManager.GetString("Demo_Text", resourceCulture);
            }
        }
        
        public static string Sam_DBName {
            get {
                return ResourceManager.GetString("Sam_DBName", resourceCulture);
            }
        }
        
        public static string Action_CreateDefaultTest_String {
            get {
                return ResourceManager.GetString("Action_CreateDefaultTest_String", resourceCulture);
            }
        }
        
        public static string Action_CreateDefaultTest_String_zu {
            get {
                return ResourceManager.GetString("Action_CreateDefaultTest_String_zu", resourceCulture);
            }
        }
        
        public static string Action_CreateDefaultTest_File_DEFAULT_FILTER {
            get {
                return ResourceManager.GetString("Action_CreateDefaultTest_File_DEFAULT_FILTER", resourceCulture);
            }
        }
        
        public static string ExportSystemVorlagenViewModel_Vorlage_Dateiname {
            get {
                return ResourceManager.GetString("ExportSystemVorlagenViewModel_Vorlage_Dateiname", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Groupconfig {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Groupconfig", resourceCulture);
            }
        }
        
        public static string ExportSystemVorlagenViewModel_zip_Workouts {
            get {
                return ResourceManager.GetString("ExportSystemVorlagenViewModel_zip_Workouts", resourceCulture);
            }
        }
        
        public static string ExportSystemVorlagenViewModel_zip_TargetDefiniton {
            get {
                return ResourceManager.GetString("ExportSystemVorlagenViewModel_zip_TargetDefiniton", resourceCulture);
            }
        }
        
        public static string ExportSystemVorlagenViewModel_zip_ExerciseTemplate {
            get {
                return ResourceManager.GetString("ExportSystemVorlagenViewModel_zip_ExerciseTemplate", resourceCulture);
            }
        }
        
        public static string DatenbankDetails {
            get {
                return ResourceManager.GetString("DatenbankDetails", resourceCulture);
            }
        }
        
        public static string Lbl_slLizenzKey {
            get {
                return ResourceManager.GetString("Lbl_slLizenzKey", resourceCulture);
            }
        }
        
        public static string Lbl_slVersion {
            get {
                return ResourceManager.GetString("Lbl_slVersion", resourceCulture);
            }
        }
        
        public static string Lbl_slDBStat {
            get {
                return ResourceManager.GetString("Lbl_slDBStat", resourceCulture);
            }
        }
        
        public static string UserViewModel_PersonalBereitsEingelogt_Message_Ausgabe {
            get {
                return ResourceManager.GetString("UserViewModel_PersonalBereitsEingelogt_Message_Ausgabe", resourceCulture);
            }
        }
        
        public static string SelectionTableViewModel_AthletenVerschmelzen_Ueberschrift {
            get {
                return ResourceManager.GetString("SelectionTableViewModel_AthletenVerschmelzen_Ueberschrift", resourceCulture);
            }
        }
        
        public static string SelectionTableViewModel_AthletenVerschmelzen_Text {
            get {
                return ResourceManager.GetString("SelectionTableViewModel_AthletenVerschmelzen_Text", resourceCulture);
            }
        }
        
        public static string Msg_slFinden_01 {
            get {
                return ResourceManager.GetString("Msg_slFinden_01", resourceCulture);
            }
        }
        
        public static string Synchronize_ServerType_Generic {
            get {
                return ResourceManager.GetString("Synchronize_ServerType_Generic", resourceCulture);
            }
        }
        
        public static string TrainingViewModel_StatusText_UebungChanged_Msg1 {
            get {
                return ResourceManager.GetString("TrainingViewModel_StatusText_UebungChanged_Msg1", resourceCulture);
            }
        }
        
        public static string TrainingViewModel_StatusText_UebungChanged_Msg2 {
            get {
                return ResourceManager.GetString("TrainingViewModel_StatusText_UebungChanged_Msg2", resourceCulture);
            }
        }
        
        public static string TrainingViewModel_StatusText_UebungChanged_Msg3 {
            get {
                return ResourceManager.GetString("TrainingViewModel_StatusText_UebungChanged_Msg3", resourceCulture);
            }
        }
        
        public static string TrainingViewModel_StopDialog_Text {
            get {
                return ResourceManager.GetString("TrainingViewModel_StopDialog_Text", resourceCulture);
            }
        }
        
        public static string TrainingViewModel_KonsoleCloseDialog_Text {
            get {
                return ResourceManager.GetString("TrainingViewModel_KonsoleCloseDialog_Text", resourceCulture);
            }
        }
        
        public static string DefinierteÜbungenDialogViewModel_ÜbungAuswählenHinweis {
            get {
                return ResourceManager.GetString("DefinierteÜbungenDialogViewModel_ÜbungAuswählenHinweis", resourceCulture);
            }
        }
        
        public static string TrainingViewModel_TrainingsEinheitChangedDialog_Text {
            get {
                return ResourceManager.GetString("TrainingViewModel_TrainingsEinheitChangedDialog_Text", resourceCulture);
            }
        }
        
        public static string DuplicatedTranslationSuffix {
            get {
                return ResourceManager.GetString("DuplicatedTranslationSuffix", resourceCulture);
            }
        }
        
        public static string TrainingViewModel_askProffessor_StartMeldung {
            get {
                return ResourceManager.GetString("TrainingViewModel_askProffessor_StartMeldung", resourceCulture);
            }
        }
        
        public static string TrainingViewModel_AskProfessor_WrongDialog_Text {
            get {
                return ResourceManager.GetString("TrainingViewModel_AskProfessor_WrongDialog_Text", resourceCulture);
            }
        }
        
        public static string ExportPageViewModel_ExportCSV_Testdata {
            get {
                return ResourceManager.GetString("ExportPageViewModel_ExportCSV_Testdata", resourceCulture);
            }
        }
        
        public static string ExportPageViewModel_ExportCSV_Action {
            get {
                return ResourceManager.GetString("ExportPageViewModel_ExportCSV_Action", resourceCulture);
            }
        }
        
        public static string confirmDeletionSingular {
            get {
                return ResourceManager.GetString("confirmDeletionSingular", resourceCulture);
            }
        }
        
        public static string confirmDeletionNonSingular {
            get {
                return ResourceManager.GetString("confirmDeletionNonSingular", resourceCulture);
            }
        }
        
        public static string confirmDeletionCaption {
            get {
                return ResourceManager.GetString("confirmDeletionCaption", resourceCulture);
            }
        }
        
        public static string DupSuffix2 {
            get {
                return ResourceManager.GetString("DupSuffix2", resourceCulture);
            }
        }
        
        public static string DupSuffix3 {
            get {
                return ResourceManager.GetString("DupSuffix3", resourceCulture);
            }
        }
        
        public static string DupSuffix4 {
            get {
                return ResourceManager.GetString("DupSuffix4", resourceCulture);
            }
        }
        
        public static string ChangeDatabaseViewModel_NeueDatenbankNichtErzeugt_Message {
            get {
                return ResourceManager.GetString("ChangeDatabaseViewModel_NeueDatenbankNichtErzeugt_Message", resourceCulture);
            }
        }
        
        public static string Msg_slErstmalTeAssistent {
            get {
                return ResourceManager.GetString("Msg_slErstmalTeAssistent", resourceCulture);
            }
        }
        
        public static string ErrorLookupDb {
            get {
                return ResourceManager.GetString("ErrorLookupDb", resourceCulture);
            }
        }
        
        public static string EditTrainingseinheitenvorlageVM_SaveDataLog {
            get {
                return ResourceManager.GetString("EditTrainingseinheitenvorlageVM_SaveDataLog", resourceCulture);
            }
        }
    }
}

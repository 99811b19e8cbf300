namespace ObraNex.MAT
{
/// <summary>
///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
/// </summary>
public partial class Strings {

    public static string EnterSerialNumberDialog_Ok {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(39017), resourceCulture);
        }
    }

    public static string EnterSerialNumberDialog_Title {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(39070), resourceCulture);
        }
    }

    public static string EnterSerialNumberDialogViewModel_Error_InvalidSerialnumber {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(39129), resourceCulture);
        }
    }

    public static string EnterSerialNumberDialogViewModel_Error_LicenseExpired {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(39246), resourceCulture);
        }
    }

    public static string EnterSerialNumberDialogViewModel_Error_TooManyInstallations {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(39353), resourceCulture);
        }
    }

    public static string ExportPageViewModel_ExportCSV_Elasto {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(39472), resourceCulture);
        }
    }

    public static string ExportPageViewModel_ExportCSV_Header {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(39545), resourceCulture);
        }
    }

    public static string ExportPageViewModel_ExportCSV_Left {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(39618), resourceCulture);
        }
    }

    public static string ExportPageViewModel_ExportCSV_Pull {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(39687), resourceCulture);
        }
    }

    public static string ExportPageViewModel_ExportCSV_Push {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(39756), resourceCulture);
        }
    }

    public static string ExportPageViewModel_ExportCSV_Reactive {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(39825), resourceCulture);
        }
    }

    public static string ExportPageViewModel_ExportCSV_Right {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(39902), resourceCulture);
        }
    }

    public static string ExportPageViewModel_ExportCSV_Stato {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(39973), resourceCulture);
        }
    }

    public static string ExportPageViewModel_ExportCSV_Undefined {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(40044), resourceCulture);
        }
    }

    public static string ExportPageViewModel_ExportPerson_Template {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(40123), resourceCulture);
        }
    }

    public static string ExportPageViewModel_MegaBytesWrittenText {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(40206), resourceCulture);
        }
    }

    public static string ExportSelectionPageViewModel_TestsText {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(40287), resourceCulture);
        }
    }

    public static string ExportSystemVorlagenView_Abbrechen {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(40364), resourceCulture);
        }
    }

    public static string ExportSystemVorlagenView_AbDatum {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(40433), resourceCulture);
        }
    }

    public static string ExportSystemVorlagenView_Dateiname {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(40498), resourceCulture);
        }
    }

    public static string ExportSystemVorlagenView_Durchsuchen {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(40567), resourceCulture);
        }
    }

    public static string ExportSystemVorlagenView_ErrorMarker {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(40640), resourceCulture);
        }
    }

    public static string ExportSystemVorlagenView_Title {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(40713), resourceCulture);
        }
    }

    public static string ExportSystemVorlagenView_VorlagenExportieren {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(40774), resourceCulture);
        }
    }

    public static string ExportSystemVorlagenViewModel_Error_FileNotWritable {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(40863), resourceCulture);
        }
    }

    public static string ExportSystemVorlagenViewModel_Error_KeinZiel {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(40966), resourceCulture);
        }
    }

    public static string ExportSystemVorlagenViewModel_Error_NoFileName {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41055), resourceCulture);
        }
    }

    public static string ExportToCycView_Abbrechen {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41148), resourceCulture);
        }
    }

    public static string ExportToCycView_AlleGruppen {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41199), resourceCulture);
        }
    }

    public static string ExportToCycView_AllePersonen {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41254), resourceCulture);
        }
    }

    public static string ExportToCycView_AlleUntergruppen {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41311), resourceCulture);
        }
    }

    public static string ExportToCycView_Bis {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41376), resourceCulture);
        }
    }

    public static string ExportToCycView_ExportiertePersonen {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41415), resourceCulture);
        }
    }

    public static string ExportToCycView_ExportierteTests {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41486), resourceCulture);
        }
    }

    public static string ExportToCycView_ExportierteTrainings {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41551), resourceCulture);
        }
    }

    public static string ExportToCycView_Gruppe {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41624), resourceCulture);
        }
    }

    public static string ExportToCycView_InhalteWählen {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41669), resourceCulture);
        }
    }

    public static string ExportToCycView_InklusiveBilder {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41728), resourceCulture);
        }
    }

    public static string ExportToCycView_InklusiveGruppentermine {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41791), resourceCulture);
        }
    }

    public static string ExportToCycView_PersonenWählen {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41870), resourceCulture);
        }
    }

    public static string ExportToCycView_Phasen {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41931), resourceCulture);
        }
    }

    public static string ExportToCycView_Protokolleinträge {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(41976), resourceCulture);
        }
    }

    public static string ExportToCycView_Spalte_ErsterTest {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42043), resourceCulture);
        }
    }

    public static string ExportToCycView_Spalte_LetzterTest {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42110), resourceCulture);
        }
    }

    public static string ExportToCycView_Spalte_Name {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42179), resourceCulture);
        }
    }

    public static string ExportToCycView_Spalte_Tests {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42234), resourceCulture);
        }
    }

    public static string ExportToCycView_Title {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42291), resourceCulture);
        }
    }

    public static string ExportToCycView_Trainingsplanung {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42334), resourceCulture);
        }
    }

    public static string ExportToCycView_Untergruppe {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42399), resourceCulture);
        }
    }

    public static string ExportToCycView_Von {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42454), resourceCulture);
        }
    }

    public static string ExportToCycView_ZeitraumWählen {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42493), resourceCulture);
        }
    }

    public static string ExportToCycViewModel_DefaultCSVFileName {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42554), resourceCulture);
        }
    }

    public static string ExportToCycViewModel_DefaultFileName {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42633), resourceCulture);
        }
    }

    public static string ExportToCycViewModel_Error_CannotWrite_Caption {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42706), resourceCulture);
        }
    }

    public static string ExportToCycViewModel_Error_CannotWrite_Message {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42799), resourceCulture);
        }
    }

    public static string ExportToCycViewModel_Error_ExportFailed_Caption {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42892), resourceCulture);
        }
    }

    public static string ExportToCycViewModel_Error_ExportFailed_Message {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(42987), resourceCulture);
        }
    }

    public static string ExportToCycViewModel_ExportCSVButton_Text {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(43082), resourceCulture);
        }
    }

    public static string ExportToCycViewModel_ExportSingleFileCSVButton_Text {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(43165), resourceCulture);
        }
    }

    public static string ExportToCycViewModel_ExportToCYCButton_Text {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(43268), resourceCulture);
        }
    }

    public static string ExportToCycViewModel_Name_Template {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(43355), resourceCulture);
        }
    }

    public static string ExportWorkoutTemplatesView_Abbrechen {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(43424), resourceCulture);
        }
    }

    public static string ExportWorkoutTemplatesView_Dateiname {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(43497), resourceCulture);
        }
    }

    public static string ExportWorkoutTemplatesView_Durchsuchen {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(43570), resourceCulture);
        }
    }

    public static string ExportWorkoutTemplatesView_ErrorMarker {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(43647), resourceCulture);
        }
    }

    public static string ExportWorkoutTemplatesView_Title {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(43724), resourceCulture);
        }
    }

    public static string ExportWorkoutTemplatesView_VorlagenExportieren {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(43789), resourceCulture);
        }
    }

    public static string ExportWorkoutTemplatesView_Ziel {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(43882), resourceCulture);
        }
    }

    public static string Feedback_Balance_Header {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(43945), resourceCulture);
        }
    }

    public static string Feedback_Follow_Header {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(43992), resourceCulture);
        }
    }

    public static string Feedback_Follow_Mode0_Name {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44037), resourceCulture);
        }
    }

    public static string Feedback_Follow_Mode1_Name {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44090), resourceCulture);
        }
    }

    public static string Feedback_Follow_Mode2_Name {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44143), resourceCulture);
        }
    }

    public static string Feedback_Follow_ParameterRadius_Text {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44196), resourceCulture);
        }
    }

    public static string Feedback_Follow_ParameterSpeed_Text {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44269), resourceCulture);
        }
    }

    public static string Feedback_Follow_ParameterTolerance_Text {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44340), resourceCulture);
        }
    }

    public static string Feedback_Tab_Header {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44419), resourceCulture);
        }
    }

    public static string Feedback_Trace_Header {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44458), resourceCulture);
        }
    }

    public static string FeedbackView_AufnahmeLäuft {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44501), resourceCulture);
        }
    }

    public static string FeedbackView_Live {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44554), resourceCulture);
        }
    }

    public static string FeedbackView_Recording_Position {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44589), resourceCulture);
        }
    }

    public static string FeedbackView_Recording_RemainingTime {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44652), resourceCulture);
        }
    }

    public static string FeedbackView_Recording_Title {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44725), resourceCulture);
        }
    }

    public static string FeedbackView_Zoom_Text {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44782), resourceCulture);
        }
    }

    public static string FitnessView_Balance_ToolTip {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44827), resourceCulture);
        }
    }

    public static string FitnessView_Belastungsbereich_ToolTip {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44882), resourceCulture);
        }
    }

    public static string FitnessView_HeaderBottomRight {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(44957), resourceCulture);
        }
    }

    public static string FitnessView_HeaderTopLeft {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45016), resourceCulture);
        }
    }

    public static string FitnessView_HeaderTopRight {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45067), resourceCulture);
        }
    }

    public static string FitnessView_Trainingskapazität_ToolTip {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45120), resourceCulture);
        }
    }

    public static string FitnessViewModel_Diagramm_CrosshairLabelPattern {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45197), resourceCulture);
        }
    }

    public static string FitnessViewModel_InfoFooter_LetzterTest {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45292), resourceCulture);
        }
    }

    public static string FitnessViewModel_InfoFooter_NoTest {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45371), resourceCulture);
        }
    }

    public static string FormatViewModel_FileName_Default {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45440), resourceCulture);
        }
    }

    public static string General_BaseJump {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45505), resourceCulture);
        }
    }

    public static string General_Deutsch {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45538), resourceCulture);
        }
    }

    public static string General_Dienstag {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45569), resourceCulture);
        }
    }

    public static string General_Donnerstag {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45602), resourceCulture);
        }
    }

    public static string General_Englisch {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45639), resourceCulture);
        }
    }

    public static string General_FileFilter_Athletenfoto {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45672), resourceCulture);
        }
    }

    public static string General_FileFilter_BilderFürÜbung {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45735), resourceCulture);
        }
    }

    public static string General_FileFilter_BilderUndVideosFürÜbung {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45802), resourceCulture);
        }
    }

    public static string General_FileFilter_CyccessDatabase {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45887), resourceCulture);
        }
    }

    public static string General_FileFilter_CycExport {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(45956), resourceCulture);
        }
    }

    public static string General_FileFilter_ExportierteGruppe {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46013), resourceCulture);
        }
    }

    public static string General_FileFilter_Logo {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46086), resourceCulture);
        }
    }

    public static string General_FileFilter_MLD6 {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46133), resourceCulture);
        }
    }

    public static string General_FileFilter_PDF {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46180), resourceCulture);
        }
    }

    public static string General_FileFilter_Trainingsvorlage {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46225), resourceCulture);
        }
    }

    public static string General_Französisch {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46296), resourceCulture);
        }
    }

    public static string General_Freitag {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46335), resourceCulture);
        }
    }

    public static string General_Gender_Female {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46366), resourceCulture);
        }
    }

    public static string General_Gender_Male {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46409), resourceCulture);
        }
    }

    public static string General_Gender_Unknown {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46448), resourceCulture);
        }
    }

    public static string General_Isometric {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46493), resourceCulture);
        }
    }

    public static string General_Isometric_Beidbeinig100 {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46528), resourceCulture);
        }
    }

    public static string General_Isometric_Beidbeinig70 {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46591), resourceCulture);
        }
    }

    public static string General_Isometric_Links100 {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46652), resourceCulture);
        }
    }

    public static string General_Isometric_Links70 {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46705), resourceCulture);
        }
    }

    public static string General_Isometric_Rechts100 {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46756), resourceCulture);
        }
    }

    public static string General_Isometric_Rechts70 {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46811), resourceCulture);
        }
    }

    public static string General_Ist {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46864), resourceCulture);
        }
    }

    public static string General_Italienisch {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46887), resourceCulture);
        }
    }

    public static string General_LoadedJump {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46926), resourceCulture);
        }
    }

    public static string General_Mittwoch {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46963), resourceCulture);
        }
    }

    public static string General_Montag {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(46996), resourceCulture);
        }
    }

    public static string General_No {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47025), resourceCulture);
        }
    }

    public static string General_Phase_Entwicklung {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47046), resourceCulture);
        }
    }

    public static string General_Phase_Trainingsfrei {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47097), resourceCulture);
        }
    }

    public static string General_Phase_Transfer {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47152), resourceCulture);
        }
    }

    public static string General_Phase_Wettkampf {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47197), resourceCulture);
        }
    }

    public static string General_ReactiveJump {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47244), resourceCulture);
        }
    }

    public static string General_ReactiveJump_20 {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47285), resourceCulture);
        }
    }

    public static string General_ReactiveJump_40 {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47332), resourceCulture);
        }
    }

    public static string General_ReactiveJump_60 {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47379), resourceCulture);
        }
    }

    public static string General_Samstag {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47426), resourceCulture);
        }
    }

    public static string General_Soll {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47457), resourceCulture);
        }
    }

    public static string General_Sonntag {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47482), resourceCulture);
        }
    }

    public static string General_TestFilter_Alle {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47513), resourceCulture);
        }
    }

    public static string General_TestFilter_KeinTraining {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47560), resourceCulture);
        }
    }

    public static string General_TestFilter_ToolTip {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47623), resourceCulture);
        }
    }

    public static string General_TestFilter_Training {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47676), resourceCulture);
        }
    }

    public static string General_Yes {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47731), resourceCulture);
        }
    }

    public static string GeplanterTestDetailView_DATUM {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47754), resourceCulture);
        }
    }

    public static string GeplanterTestDetailView_Header {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47813), resourceCulture);
        }
    }

    public static string GeplanterTestDetailView_TYP {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47874), resourceCulture);
        }
    }

    public static string GeplanterTestDetailViewModel_KeinTesttyp {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(47929), resourceCulture);
        }
    }

    public static string GewichtBestimmt_Abweichung {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(48010), resourceCulture);
        }
    }

    public static string GewichtBestimmt_Gewichtswarnung {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(48063), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessBalanceView_Links {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(48126), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessBalanceView_Neutral {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(48203), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessBalanceView_Rechts {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(48284), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessBalanceViewModel_DataPoint_Name {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(48363), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessBalanceViewModel_TestDatum_Format {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(48468), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessBalanceViewModel_TestDatum_KeinTest {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(48577), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessBelastungsbereichView_FrequenzOrientiert {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(48690), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessBelastungsbereichView_KraftOrientiert {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(48813), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessBelastungsbereichView_Neutral {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(48930), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessBelastungsbereichViewModel_DataPoint_Name {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(49031), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessBelastungsbereichViewModel_TestDatum_Format {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(49156), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessBelastungsbereichViewModel_TestDatum_KeinTest {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(49286), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessTrainingskapazitaetViewModel_DataPoint_Name {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(49420), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessTrainingskapazitaetViewModel_TestDatum_Format {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(49550), resourceCulture);
        }
    }

    public static string GruppenanalyseFitnessTrainingskapazitaetViewModel_TestDatum_KeinTest {
        get {
            return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(49684), resourceCulture);
        }
    }
}
}

namespace ObraNex.MAT {
    public partial class Strings {
        
        public static string TestMainView_Laststufe_160 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115389), resourceCulture);
            }
        }
        
        public static string TestMainView_Laststufe_180 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115442), resourceCulture);
            }
        }
        
        public static string TestMainView_Laststufe_200 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115495), resourceCulture);
            }
        }
        
        public static string TestMainView_Laststufe_Maximum {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115548), resourceCulture);
            }
        }
        
        public static string TestMainView_LEISTUNG_Legende {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115609), resourceCulture);
            }
        }
        
        public static string TestMainView_LINKS_Legende {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115668), resourceCulture);
            }
        }
        
        public static string TestMainView_LinksRechts_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115721), resourceCulture);
            }
        }
        
        public static string TestMainView_Maximalleistungskurve_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115786), resourceCulture);
            }
        }
        
        public static string TestMainView_ProtokollBearbeiten_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115871), resourceCulture);
            }
        }
        
        public static string TestMainView_RECHTS_Legende {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115952), resourceCulture);
            }
        }
        
        public static string TestMainView_RuhepositionBestimmt {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116007), resourceCulture);
            }
        }
        
        public static string TestMainView_TestreportDrucken_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116074), resourceCulture);
            }
        }
        
        public static string TestMainView_TestsExportieren_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116151), resourceCulture);
            }
        }
        
        public static string TestMainView_TestVerschieben {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116226), resourceCulture);
            }
        }
        
        public static string TestMainView_TODO_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116283), resourceCulture);
            }
        }
        
        public static string TestMainView_ToolTip_TestsZusammenführen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116332), resourceCulture);
            }
        }
        
        public static string TestMainView_VORNE_Legende {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116413), resourceCulture);
            }
        }
        
        public static string TestMainView_VorneHinten_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116466), resourceCulture);
            }
        }
        
        public static string TestMainView_WEG_Legende {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116531), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ActivateTestError_OtherMachine {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116580), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ActivateTestError_TooLate {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116677), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ConfirmDeleteAction_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116764), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ConfirmDeleteAction_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116855), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ConfirmDeleteTest_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(116946), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ConfirmDeleteTest_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(117033), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ConfirmTestComplete_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(117120), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ConfirmTestComplete_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(117211), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_DeleteTestError_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(117302), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_DeleteTestError_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(117385), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_DeviationText_GewichtGemessen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(117468), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_CannotCreateNewTest_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(117563), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_CannotCreateNewTest_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(117666), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(117769), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_DeleteAction_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(117832), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_DeviceNotRunning_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(117921), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_DeviceNotRunning_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(118018), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_GewichtNichtGemessen_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(118115), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_GewichtNichtGemessen_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(118220), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(118325), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_NoTest_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(118388), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_NoTest_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(118465), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_ResetFailed_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(118542), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_ResetFailed_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(118629), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_StartDeviceFailed_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(118716), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_StartDeviceFailed_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(118815), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_UnknownTestSuite_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(118914), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_UnknownTestSuite_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119011), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_UnknownWeight_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119108), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Error_UnknownWeight_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119199), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Gewicht_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119290), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_HeaderInfo {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119357), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_InfoFooter_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119414), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_InfoFooter_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119483), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_LoadBarIndicator {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119554), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Marker2_Elasto {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119623), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Marker2_Isometric {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119688), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Marker2_Stato {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119759), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Marker2_Undefiniert {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119822), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Marker3 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119897), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Marker3_Isometric {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(119948), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Marker4 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120019), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Marker4_Isometric {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120070), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Reset_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120141), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Reset_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120204), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ResetRequired_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120267), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ResetRequired_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120346), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Spalte_Aktionsform_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120425), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Spalte_Gültig_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120512), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Spalte_Last_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120589), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Spalte_Last_ProfilSubtitle {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120662), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Spalte_Zeit_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120751), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Sprungkurve_XAchse_Label {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120824), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Status_AuswertungStartet {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120909), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Status_AuswertungUnterbrochen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(120994), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Status_GewichtMessen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(121089), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Status_IsometricTestInProgress {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(121166), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Status_LastMessen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(121263), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Tendency_Higher {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(121334), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Tendency_Lower {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(121401), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Tendency_MuchHigher {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(121466), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Tendency_MuchLower {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(121541), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Tendency_Spos {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(121614), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ToDo_Done_Zeile1 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(121677), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ToDo_Done_Zeile2 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(121746), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ToDo_GewichtMessen_Zeile1 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(121815), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ToDo_GewichtMessen_Zeile2 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(121902), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ToDo_LastBestimmt_Tooltip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(121989), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ToDo_NewTest_Zeile1 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122076), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ToDo_NewTest_Zeile2 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122151), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_ToDo_Reset {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122226), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_Trainingskapazität_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122283), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_WeightText {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122372), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_WeightText_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122429), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_WeightText_GewichtGemessen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122502), resourceCulture);
            }
        }
        
        public static string TestMainViewModel_WeightText_Tooltip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122591), resourceCulture);
            }
        }
        
        public static string TestReportDialog_Abbrechen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122664), resourceCulture);
            }
        }
        
        public static string TestReportDialog_Drucken {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122717), resourceCulture);
            }
        }
        
        public static string TestReportDialog_Durchsuchen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122766), resourceCulture);
            }
        }
        
        public static string TestReportDialog_ErrorMarker {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122823), resourceCulture);
            }
        }
        
        public static string TestReportDialog_Format {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122880), resourceCulture);
            }
        }
        
        public static string TestReportDialog_Fußzeile {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122927), resourceCulture);
            }
        }
        
        public static string TestReportDialog_Kopfzeile {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(122978), resourceCulture);
            }
        }
        
        public static string TestReportDialog_LogoÄndern {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123031), resourceCulture);
            }
        }
        
        public static string TestReportDialog_LogoAuswählen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123086), resourceCulture);
            }
        }
        
        public static string TestReportDialog_Ok {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123147), resourceCulture);
            }
        }
        
        public static string TestReportDialog_PDFSpeichern {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123186), resourceCulture);
            }
        }
        
        public static string TestReportDialog_Sprache {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123245), resourceCulture);
            }
        }
        
        public static string TestReportDialog_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123294), resourceCulture);
            }
        }
        
        public static string TestReportDialog_Vorschau {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123339), resourceCulture);
            }
        }
        
        public static string TestReportDialogViewModel_ChooseFooter {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123390), resourceCulture);
            }
        }
        
        public static string TestReportDialogViewModel_ChooseHeader {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123467), resourceCulture);
            }
        }
        
        public static string TestReportDialogViewModel_Default_FileName {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123544), resourceCulture);
            }
        }
        
        public static string TestReportDialogViewModel_Error_FileNotWritable {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123629), resourceCulture);
            }
        }
        
        public static string TestReportDialogViewModel_Error_NoFileName {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123724), resourceCulture);
            }
        }
        
        public static string TestReportDialogViewModel_Format_DinA4 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123809), resourceCulture);
            }
        }
        
        public static string TestReportDialogViewModel_Format_DinA4_CombinedWithoutIso {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(123886), resourceCulture);
            }
        }
        
        public static string TestReportDialogViewModel_Format_LoadedJumpCombinedWithoutIso {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(124001), resourceCulture);
            }
        }
        
        public static string TestTerminDetailView_Balance {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(124124), resourceCulture);
            }
        }
        
        public static string TestTerminDetailView_Belastungsbereich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(124181), resourceCulture);
            }
        }
        
        public static string TestTerminDetailView_Trainingskapazität {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(124258), resourceCulture);
            }
        }
        
        public static string TestTerminDetailViewModel_HeaderText {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(124337), resourceCulture);
            }
        }
        
        public static string TrainingAlternativUebungenView_Abbruch {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(124410), resourceCulture);
            }
        }
        
        public static string TrainingAlternativUebungenView_BELASTUNGSBEREICH {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(124487), resourceCulture);
            }
        }
        
        public static string TrainingAlternativUebungenView_BitteWählenSieEineÜbungAus {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(124584), resourceCulture);
            }
        }
        
        public static string TrainingAlternativUebungenView_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(124699), resourceCulture);
            }
        }
        
        public static string TrainingAlternativUebungenView_VARIATION {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(124772), resourceCulture);
            }
        }
        
        public static string TrainingAlternativUebungenView_VerwendeteFilter_NurBereitsVerwendete {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(124853), resourceCulture);
            }
        }
        
        public static string TrainingAlternativUebungenView_VerwendeteFilter_NurBisherNichtVerwendete {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(124991), resourceCulture);
            }
        }
        
        public static string TrainingAlternativUebungenView_VerwendeteFilter_VerwendeteUndNichtVerwendete {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(125137), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_Statistik_Zeile1 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(125291), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_Statistik_Zeile2 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(125372), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_Statistik_Zeile3 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(125453), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_Statistik_Zeile4 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(125534), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_TE_Type0 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(125615), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_TE_Type1 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(125680), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_TE_Type2 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(125745), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_TE_Type3 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(125810), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_TE_Type4 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(125875), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_TE_Type5 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(125940), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_TE_Type6 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126005), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_WE_Type0 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126070), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_WE_Type1 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126135), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_WE_Type2 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126200), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_WE_Type3 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126265), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_WE_Type4 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126330), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_WE_Type5 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126395), resourceCulture);
            }
        }
        
        public static string TrainingCommonDataModel_WE_Type6 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126460), resourceCulture);
            }
        }
        
        public static string TrainingEinheitModel_getDescriptionText_Content {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126525), resourceCulture);
            }
        }
        
        public static string TrainingEinheitModel_getDescriptionText_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126620), resourceCulture);
            }
        }
        
        public static string TrainingEinheitModel_KeinName {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126713), resourceCulture);
            }
        }
        
        public static string TrainingMainView_HeaderTopRight {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126772), resourceCulture);
            }
        }
        
        public static string TrainingMainView_Kategorieverteilung_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126835), resourceCulture);
            }
        }
        
        public static string TrainingMainView_Kompass_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126924), resourceCulture);
            }
        }
        
        public static string TrainingMainView_Legende_Ist {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(126989), resourceCulture);
            }
        }
        
        public static string TrainingMainView_Legende_Soll {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(127046), resourceCulture);
            }
        }
        
        public static string TrainingMainView_ProfessorDenkt {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(127105), resourceCulture);
            }
        }
        
        public static string TrainingMainView_WaitIndicator {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(127168), resourceCulture);
            }
        }
        
        public static string TrainingMainView_Werteinheiten_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(127229), resourceCulture);
            }
        }
        
        public static string TrainingPhasePlanModel_Description {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(127306), resourceCulture);
            }
        }
    }
}

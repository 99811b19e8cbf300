namespace ObraNex.MAT {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObraNex.MAT.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenverwaltungssuchen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ActionDisplayElement_Ausführung_Elasto {
            get {
                return ResourceManager.GetString("ActionDisplayElement_Ausführung_Elasto", resourceCulture);
            }
        }
        
        public static string ActionDisplayElement_Ausführung_Last {
            get {
                return ResourceManager.GetString("ActionDisplayElement_Ausführung_Last", resourceCulture);
            }
        }
        
        public static string ActionDisplayElement_Ausführung_LoadSuffix {
            get {
                return ResourceManager.GetString("ActionDisplayElement_Ausführung_LoadSuffix", resourceCulture);
            }
        }
        
        public static string ActionDisplayElement_Ausführung_Stato {
            get {
                return ResourceManager.GetString("ActionDisplayElement_Ausführung_Stato", resourceCulture);
            }
        }
        
        public static string ActionDisplayElement_Ausführung_Undefiniert {
            get {
                return ResourceManager.GetString("ActionDisplayElement_Ausführung_Undefiniert", resourceCulture);
            }
        }
        
        public static string ActionDisplayElement_Parameter_DreiNachkommastellen {
            get {
                return ResourceManager.GetString("ActionDisplayElement_Parameter_DreiNachkommastellen", resourceCulture);
            }
        }
        
        public static string ActionDisplayElement_Parameter_EineNachkommastelle {
            get {
                return ResourceManager.GetString("ActionDisplayElement_Parameter_EineNachkommastelle", resourceCulture);
            }
        }
        
        public static string ActionDisplayElement_Parameter_KeineNachkommastelle {
            get {
                return ResourceManager.GetString("ActionDisplayElement_Parameter_KeineNachkommastelle", resourceCulture);
            }
        }
        
        public static string ActionDisplayElement_Parameter_ZweiNachkommastellen {
            get {
                return ResourceManager.GetString("ActionDisplayElement_Parameter_ZweiNachkommastellen", resourceCulture);
            }
        }
        
        public static string ActionDisplayElement_ParameterMitProzent_DreiNachkommastellen {
            get {
                return ResourceManager.GetString("ActionDisplayElement_ParameterMitProzent_DreiNachkommastellen", resourceCulture);
            }
        }
        
        public static string ActionDisplayElement_ParameterMitProzent_EineNachkommastelle {
            get {
                return ResourceManager.GetString("ActionDisplayElement_ParameterMitProzent_EineNachkommastelle", resourceCulture);
            }
        }
        
        public static string ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle {
            get {
                return ResourceManager.GetString("ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle", resourceCulture);
            }
        }
        
        public static string ActionDisplayElement_ParameterMitProzent_ZweiNachkommastellen {
            get {
                return ResourceManager.GetString("ActionDisplayElement_ParameterMitProzent_ZweiNachkommastellen", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_Effektivierung {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_Effektivierung", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_Entwicklung {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_Entwicklung", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_InnerhalbDerLetzten6MonateVerwendet {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_InnerhalbDerLetzten6MonateVerwendet", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_JaKalender {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_JaKalender", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_JaVorlage {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_JaVorlage", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_KATEGORIE {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_KATEGORIE", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_NAME {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_NAME", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_Nein {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_Nein", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_NeueVorlage_ToolTip {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_NeueVorlage_ToolTip", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_NurEigene {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_NurEigene", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_Title {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_Title", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_TRAININGSPHASE {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_TRAININGSPHASE", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_VorlageBearbeiten_ToolTip {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_VorlageBearbeiten_ToolTip", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_VorlageDuplizieren_ToolTip {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_VorlageDuplizieren_ToolTip", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_VorlageLöschen_ToolTip {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_VorlageLöschen_ToolTip", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialog_ZIEL {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialog_ZIEL", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialogViewModel_AlleKategorien {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialogViewModel_AlleKategorien", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialogViewModel_AlleZiele {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialogViewModel_AlleZiele", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialogViewModel_AnzahlTrainingseinheiten {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialogViewModel_AnzahlTrainingseinheiten", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialogViewModel_ConfirmDelete_Caption {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialogViewModel_ConfirmDelete_Caption", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialogViewModel_ConfirmDelete_Message {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialogViewModel_ConfirmDelete_Message", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialogViewModel_Kopie_Name {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialogViewModel_Kopie_Name", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialogViewModel_Kopie_Suffix {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialogViewModel_Kopie_Suffix", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialogViewModel_NeueTrainingseinheit_Beschreibung {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialogViewModel_NeueTrainingseinheit_Beschreibung", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialogViewModel_NeueTrainingseinheit_Name {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialogViewModel_NeueTrainingseinheit_Name", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialogViewModel_SelectionHint_Trainingseinheit {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialogViewModel_SelectionHint_Trainingseinheit", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialogViewModel_SelectionHint_Wettkampf {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialogViewModel_SelectionHint_Wettkampf", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialogViewModel_Titel_Trainingseinheit {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialogViewModel_Titel_Trainingseinheit", resourceCulture);
            }
        }
        
        public static string AddTrainingseinheitDialogViewModel_Titel_Wettkampf {
            get {
                return ResourceManager.GetString("AddTrainingseinheitDialogViewModel_Titel_Wettkampf", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailView_BESCHREIBUNG {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailView_BESCHREIBUNG", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailView_BIS {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailView_BIS", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailView_Color_0 {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailView_Color_0", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailView_Color_1 {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailView_Color_1", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailView_Color_2 {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailView_Color_2", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailView_Color_3 {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailView_Color_3", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailView_Color_4 {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailView_Color_4", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailView_Color_5 {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailView_Color_5", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailView_DAUER {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailView_DAUER", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailView_FARBE {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailView_FARBE", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailView_Header {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailView_Header", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailView_TITEL {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailView_TITEL", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailView_VON {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailView_VON", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailViewModel_Dauer_MindestensEinTag {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailViewModel_Dauer_MindestensEinTag", resourceCulture);
            }
        }
        
        public static string AllgemeinerTerminDetailViewModel_Dauer_WenigerAlsEinTag {
            get {
                return ResourceManager.GetString("AllgemeinerTerminDetailViewModel_Dauer_WenigerAlsEinTag", resourceCulture);
            }
        }
        
        public static string App_Application_DispatcherUnhandledException_Content {
            get {
                return ResourceManager.GetString("App_Application_DispatcherUnhandledException_Content", resourceCulture);
            }
        }
        
        public static string App_Application_DispatcherUnhandledException_Header {
            get {
                return ResourceManager.GetString("App_Application_DispatcherUnhandledException_Header", resourceCulture);
            }
        }
        
        public static string App_OnStartup_AskNewVersion_Content {
            get {
                return ResourceManager.GetString("App_OnStartup_AskNewVersion_Content", resourceCulture);
            }
        }
        
        public static string App_OnStartup_AskNewVersion_Header {
            get {
                return ResourceManager.GetString("App_OnStartup_AskNewVersion_Header", resourceCulture);
            }
        }
        
        public static string App_OnStartup_ChangelogTemplate {
            get {
                return ResourceManager.GetString("App_OnStartup_ChangelogTemplate", resourceCulture);
            }
        }
        
        public static string App_OnStartup_ChooseDatabase_Header {
            get {
                return ResourceManager.GetString("App_OnStartup_ChooseDatabase_Header", resourceCulture);
            }
        }
        
        public static string App_OnStartup_Init_CheckLicense {
            get {
                return ResourceManager.GetString("App_OnStartup_Init_CheckLicense", resourceCulture);
            }
        }
        
        public static string App_OnStartup_Init_CheckNewVersion {
            get {
                return ResourceManager.GetString("App_OnStartup_Init_CheckNewVersion", resourceCulture);
            }
        }
        
        public static string App_OnStartup_Init_DatabaseUpdate {
            get {
                return ResourceManager.GetString("App_OnStartup_Init_DatabaseUpdate", resourceCulture);
            }
        }
        
        public static string App_OnStartup_Init_Downloading {
            get {
                return ResourceManager.GetString("App_OnStartup_Init_Downloading", resourceCulture);
            }
        }
        
        public static string App_OnStartup_Init_DownloadingNewVersion {
            get {
                return ResourceManager.GetString("App_OnStartup_Init_DownloadingNewVersion", resourceCulture);
            }
        }
        
        public static string App_OnStartup_Init_LoadSettings {
            get {
                return ResourceManager.GetString("App_OnStartup_Init_LoadSettings", resourceCulture);
            }
        }
        
        public static string App_OnStartup_Init_NoLicenseFound {
            get {
                return ResourceManager.GetString("App_OnStartup_Init_NoLicenseFound", resourceCulture);
            }
        }
        
        public static string App_OnStartup_Init_OpeningDatabase {
            get {
                return ResourceManager.GetString("App_OnStartup_Init_OpeningDatabase", resourceCulture);
            }
        }
        
        public static string App_OnStartup_Init_StartingUpdateInstallation {
            get {
                return ResourceManager.GetString("App_OnStartup_Init_StartingUpdateInstallation", resourceCulture);
            }
        }
        
        public static string App_OnStartup_Init_UpdateError {
            get {
                return ResourceManager.GetString("App_OnStartup_Init_UpdateError", resourceCulture);
            }
        }
        
        public static string App_OnStartup_InitialLicenseStatus {
            get {
                return ResourceManager.GetString("App_OnStartup_InitialLicenseStatus", resourceCulture);
            }
        }
        
        public static string App_OnStartup_MultipleInstances_Content {
            get {
                return ResourceManager.GetString("App_OnStartup_MultipleInstances_Content", resourceCulture);
            }
        }
        
        public static string App_OnStartup_MultipleInstances_Header {
            get {
                return ResourceManager.GetString("App_OnStartup_MultipleInstances_Header", resourceCulture);
            }
        }
        
        public static string App_OnStartup_Shutdown_NoDatabase {
            get {
                return ResourceManager.GetString("App_OnStartup_Shutdown_NoDatabase", resourceCulture);
            }
        }
        
        public static string App_OnStartup_Shutdown_NoLicenseFound {
            get {
                return ResourceManager.GetString("App_OnStartup_Shutdown_NoLicenseFound", resourceCulture);
            }
        }
        
        public static string AthletCommonDataModel_LastTestDate {
            get {
                return ResourceManager.GetString("AthletCommonDataModel_LastTestDate", resourceCulture);
            }
        }
        
        public static string AthletDataModel_NewTestDate {
            get {
                return ResourceManager.GetString("AthletDataModel_NewTestDate", resourceCulture);
            }
        }
        
        public static string AthletDataModel_NewTestInfo {
            get {
                return ResourceManager.GetString("AthletDataModel_NewTestInfo", resourceCulture);
            }
        }
        
        public static string AthletDataModel_UnknownName {
            get {
                return ResourceManager.GetString("AthletDataModel_UnknownName", resourceCulture);
            }
        }
        
        public static string AthletListView_AlleDownloaden_ToolTip {
            get {
                return ResourceManager.GetString("AthletListView_AlleDownloaden_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletListView_AllePersonenÖffnen_ToolTip {
            get {
                return ResourceManager.GetString("AthletListView_AllePersonenÖffnen_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletListView_ÄndernVonGruppen_ToolTip {
            get {
                return ResourceManager.GetString("AthletListView_ÄndernVonGruppen_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletListView_Athletenansicht_Default {
            get {
                return ResourceManager.GetString("AthletListView_Athletenansicht_Default", resourceCulture);
            }
        }
        
        public static string AthletListView_Drucken_LetzterTest {
            get {
                return ResourceManager.GetString("AthletListView_Drucken_LetzterTest", resourceCulture);
            }
        }
        
        public static string AthletListView_Drucken_Tooltip {
            get {
                return ResourceManager.GetString("AthletListView_Drucken_Tooltip", resourceCulture);
            }
        }
        
        public static string AthletListView_Drucken_Trainingsplan {
            get {
                return ResourceManager.GetString("AthletListView_Drucken_Trainingsplan", resourceCulture);
            }
        }
        
        public static string AthletListView_Export_ToolTip {
            get {
                return ResourceManager.GetString("AthletListView_Export_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletListView_Geburtstag {
            get {
                return ResourceManager.GetString("AthletListView_Geburtstag", resourceCulture);
            }
        }
        
        public static string AthletListView_Geschlecht {
            get {
                return ResourceManager.GetString("AthletListView_Geschlecht", resourceCulture);
            }
        }
        
        public static string AthletListView_Gruppe {
            get {
                return ResourceManager.GetString("AthletListView_Gruppe", resourceCulture);
            }
        }
        
        public static string AthletListView_GruppeBearbeiten_ToolTip {
            get {
                return ResourceManager.GetString("AthletListView_GruppeBearbeiten_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletListView_GruppenanalyseÖffnen_ToolTip {
            get {
                return ResourceManager.GetString("AthletListView_GruppenanalyseÖffnen_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletListView_HeaderTopLeft {
            get {
                return ResourceManager.GetString("AthletListView_HeaderTopLeft", resourceCulture);
            }
        }
        
        public static string AthletListView_HeaderTopRight {
            get {
                return ResourceManager.GetString("AthletListView_HeaderTopRight", resourceCulture);
            }
        }
        
        public static string AthletListView_Import_ToolTip {
            get {
                return ResourceManager.GetString("AthletListView_Import_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletListView_LetzterTest {
            get {
                return ResourceManager.GetString("AthletListView_LetzterTest", resourceCulture);
            }
        }
        
        public static string AthletListView_NeuePersonAnlegen_Tooltip {
            get {
                return ResourceManager.GetString("AthletListView_NeuePersonAnlegen_Tooltip", resourceCulture);
            }
        }
        
        public static string AthletListView_PersonenBearbeiten_ToolTip {
            get {
                return ResourceManager.GetString("AthletListView_PersonenBearbeiten_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletListView_PersonLöschen_ToolTip {
            get {
                return ResourceManager.GetString("AthletListView_PersonLöschen_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletListView_PersonÖffnen_ToolTip {
            get {
                return ResourceManager.GetString("AthletListView_PersonÖffnen_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletListView_SubgruppeBearbeiten_ToolTip {
            get {
                return ResourceManager.GetString("AthletListView_SubgruppeBearbeiten_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletListView_TagVor_ToolTip {
            get {
                return ResourceManager.GetString("AthletListView_TagVor_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletListView_TagZurück_ToolTip {
            get {
                return ResourceManager.GetString("AthletListView_TagZurück_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletListView_Werteinheiten {
            get {
                return ResourceManager.GetString("AthletListView_Werteinheiten", resourceCulture);
            }
        }
        
        public static string AthletListView_Ziel {
            get {
                return ResourceManager.GetString("AthletListView_Ziel", resourceCulture);
            }
        }
        
        public static string AthletListView_Zuordnung {
            get {
                return ResourceManager.GetString("AthletListView_Zuordnung", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Error_InitializationFailed {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Error_InitializationFailed", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Error_NoAccessToPlate {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Error_NoAccessToPlate", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Error_NoDataFromPlate {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Error_NoDataFromPlate", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Error_NoPlate {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Error_NoPlate", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Error_StartOfMeasuring {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Error_StartOfMeasuring", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_InternalError_StartOfMeasuring {
            get {
                return ResourceManager.GetString("AthletMeasureModel_InternalError_StartOfMeasuring", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_CannotAnalyse {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_CannotAnalyse", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_JumpMeasuringFailed {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_JumpMeasuringFailed", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_JumpMeasuringSuccessful {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_JumpMeasuringSuccessful", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_LoadMeasured {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_LoadMeasured", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_MaximumForceMeasuringSuccessful {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_MaximumForceMeasuringSuccessful", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_MeasuringInterrupted {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_MeasuringInterrupted", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_NewData {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_NewData", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_NewDisplay {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_NewDisplay", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_NoResults {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_NoResults", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_NotTared {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_NotTared", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_StartJumpDetection {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_StartJumpDetection", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_StartLoadMeasuring {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_StartLoadMeasuring", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_StartWeightMeasuring {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_StartWeightMeasuring", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_Tared {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_Tared", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_ThresholdReached {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_ThresholdReached", resourceCulture);
            }
        }
        
        public static string AthletMeasureModel_Message_WeightMeasured {
            get {
                return ResourceManager.GetString("AthletMeasureModel_Message_WeightMeasured", resourceCulture);
            }
        }
        
        public static string AthletPersonData_NoLastTest {
            get {
                return ResourceManager.GetString("AthletPersonData_NoLastTest", resourceCulture);
            }
        }
        
        public static string AthletPersonData_NoNumberOfTests {
            get {
                return ResourceManager.GetString("AthletPersonData_NoNumberOfTests", resourceCulture);
            }
        }
        
        public static string AthletPersonData_UnknownGender {
            get {
                return ResourceManager.GetString("AthletPersonData_UnknownGender", resourceCulture);
            }
        }
        
        public static string AthletPersonDataModel_NoLastTestDate {
            get {
                return ResourceManager.GetString("AthletPersonDataModel_NoLastTestDate", resourceCulture);
            }
        }
        
        public static string AthletPersonDataModel_NoTestsTestCount {
            get {
                return ResourceManager.GetString("AthletPersonDataModel_NoTestsTestCount", resourceCulture);
            }
        }
        
        public static string AthletPersonDataModel_UnknownGender {
            get {
                return ResourceManager.GetString("AthletPersonDataModel_UnknownGender", resourceCulture);
            }
        }
        
        public static string AthletProfileModel_Graph_XLabel {
            get {
                return ResourceManager.GetString("AthletProfileModel_Graph_XLabel", resourceCulture);
            }
        }
        
        public static string AthletProfileModel_Graph_YHighLabel {
            get {
                return ResourceManager.GetString("AthletProfileModel_Graph_YHighLabel", resourceCulture);
            }
        }
        
        public static string AthletProfileModel_Graph_YLowLabel {
            get {
                return ResourceManager.GetString("AthletProfileModel_Graph_YLowLabel", resourceCulture);
            }
        }
        
        public static string AthletProfileModel_Tooltip {
            get {
                return ResourceManager.GetString("AthletProfileModel_Tooltip", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Abbruch {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Abbruch", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_AnderePersonenDerenTestsÜbernommenWerdenKönnen {
            get {
                return ResourceManager.GetString("AthletRegistrationView_AnderePersonenDerenTestsÜbernommenWerdenKönnen", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Ändern {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Ändern", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Benutzername {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Benutzername", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Benutzername_ToolTip {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Benutzername_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_ErrorMarker {
            get {
                return ResourceManager.GetString("AthletRegistrationView_ErrorMarker", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Geburtsdatum {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Geburtsdatum", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Geschlecht {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Geschlecht", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Gruppe {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Gruppe", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Männlich {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Männlich", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Nachname {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Nachname", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Passwort {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Passwort", resourceCulture);
            }
        }
    }
}

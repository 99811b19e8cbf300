namespace ObraNex.MAT {
    public partial class Strings {
        
        public static string TrainingViewModel_GetDauer_WocheUndTag {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(140083), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_GetDauer_WocheUndTage {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(140160), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_InfoFooter {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(140239), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_InfoFooter_KeinTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(140296), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_PhaseName_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(140371), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_ProfButtonText_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(140442), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_ProfessorButtonExtraText_KeinAuswertbarerTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(140523), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_ProfessorButtonExtraText_KeinTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(140650), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_ProfessorButtonExtraText_LetzterAuswertbarerTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(140753), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_ProfessorButtonExtraText_LetzterTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(140887), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_ProfessorButtonText_BerechnungLäuft {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(140996), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_ProfessorButtonText_FalscheAnsicht {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141103), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_TerminName_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141208), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_TrustLevel_1 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141281), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_TrustLevel_2 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141342), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_TrustLevel_3 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141403), resourceCulture);
            }
        }
        
        public static string TrainingViewModel_TrustLevel_4 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141464), resourceCulture);
            }
        }
        
        public static string ÜbungenDialog_Fertig {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141525), resourceCulture);
            }
        }
        
        public static string ÜbungenDialog_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141566), resourceCulture);
            }
        }
        
        public static string ÜbungView_Minuten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141605), resourceCulture);
            }
        }
        
        public static string ÜbungView_Multiplikationszeichen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141640), resourceCulture);
            }
        }
        
        public static string ÜbungViewModel_Name {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141705), resourceCulture);
            }
        }
        
        public static string ÜbungViewModel_NoAlternative_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141744), resourceCulture);
            }
        }
        
        public static string ÜbungViewModel_NoAlternative_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141817), resourceCulture);
            }
        }
        
        public static string UebungControl_AlternativeVorlagenAnzeigen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141890), resourceCulture);
            }
        }
        
        public static string UebungControl_Belastung_4bis5 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(141989), resourceCulture);
            }
        }
        
        public static string UebungControl_Belastung_6bis7 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142048), resourceCulture);
            }
        }
        
        public static string UebungControl_Belastung_KleinerAls4 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142107), resourceCulture);
            }
        }
        
        public static string UebungControl_Belastung_mehrAls7 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142178), resourceCulture);
            }
        }
        
        public static string UebungControl_Belastungsbereich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142243), resourceCulture);
            }
        }
        
        public static string UebungControl_BelastungsbereichLinks_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142306), resourceCulture);
            }
        }
        
        public static string UebungControl_BelastungsbereichRechts_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142395), resourceCulture);
            }
        }
        
        public static string UebungControl_Delete_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142486), resourceCulture);
            }
        }
        
        public static string UebungControl_Delete_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142543), resourceCulture);
            }
        }
        
        public static string UebungControl_ErrorMarker {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142600), resourceCulture);
            }
        }
        
        public static string UebungControl_GroßeAnsicht_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142651), resourceCulture);
            }
        }
        
        public static string UebungControl_HeartRate {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142720), resourceCulture);
            }
        }
        
        public static string UebungControl_IllegalValue_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142767), resourceCulture);
            }
        }
        
        public static string UebungControl_Multiplikationszeichen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142836), resourceCulture);
            }
        }
        
        public static string UebungControl_NoHeartRate {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142909), resourceCulture);
            }
        }
        
        public static string UebungControl_Pause {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142960), resourceCulture);
            }
        }
        
        public static string UebungControl_PulsBereich_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(142999), resourceCulture);
            }
        }
        
        public static string UebungControl_Sequenznummer {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(143066), resourceCulture);
            }
        }
        
        public static string UebungControl_ÜbungKopieren_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(143121), resourceCulture);
            }
        }
        
        public static string UebungControl_ÜbungLöschen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(143192), resourceCulture);
            }
        }
        
        public static string UEbungModel_getDescriptionText_Puls_Absolut {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(143261), resourceCulture);
            }
        }
        
        public static string UEbungModel_getDescriptionText_Puls_Relativ {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(143348), resourceCulture);
            }
        }
        
        public static string UEbungModel_getDescriptionText_ValueAndName {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(143435), resourceCulture);
            }
        }
        
        public static string UEbungModel_getDescriptionText_ZusatzNameUndText {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(143522), resourceCulture);
            }
        }
        
        public static string UEbungModel_ShortText_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(143619), resourceCulture);
            }
        }
        
        public static string UEbungModel_UnknownName {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(143678), resourceCulture);
            }
        }
        
        public static string UebungShortInfoContainer_getShortText_Minuten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(143725), resourceCulture);
            }
        }
        
        public static string UebungShortInfoContainer_getShortText_PulsAbsolut {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(143816), resourceCulture);
            }
        }
        
        public static string UebungShortInfoContainer_getShortText_PulsRelativ {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(143915), resourceCulture);
            }
        }
        
        public static string UebungShortInfoContainer_getShortText_ValueAndName {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(144014), resourceCulture);
            }
        }
        
        public static string UebungShortInfoContainer_getShortText_ZusatzNameUndText {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(144115), resourceCulture);
            }
        }
        
        public static string UEbungsVorlageModel_Motorik_Beine {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(144226), resourceCulture);
            }
        }
        
        public static string UEbungsVorlageModel_Motorik_Oberkörper {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(144293), resourceCulture);
            }
        }
        
        public static string UserManagementView_Abbrechen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(144370), resourceCulture);
            }
        }
        
        public static string UserManagementView_AktuellesPasswort {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(144427), resourceCulture);
            }
        }
        
        public static string UserManagementView_AndereBenutzerBearbeiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(144500), resourceCulture);
            }
        }
        
        public static string UserManagementView_Benutzerdaten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(144587), resourceCulture);
            }
        }
        
        public static string UserManagementView_Benutzername {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(144652), resourceCulture);
            }
        }
        
        public static string UserManagementView_BenutzerverwaltungDeaktivieren {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(144715), resourceCulture);
            }
        }
        
        public static string UserManagementView_KeinBenutzerAusgewählt {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(144814), resourceCulture);
            }
        }
        
        public static string UserManagementView_Löschen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(144897), resourceCulture);
            }
        }
        
        public static string UserManagementView_MeinPasswortÄndern {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(144950), resourceCulture);
            }
        }
        
        public static string UserManagementView_MeinPasswortÄndern_Group {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(145025), resourceCulture);
            }
        }
        
        public static string UserManagementView_NeuerBenutzer {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(145112), resourceCulture);
            }
        }
        
        public static string UserManagementView_NeuesPasswort {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(145177), resourceCulture);
            }
        }
        
        public static string UserManagementView_NeuesPasswortWiederholen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(145242), resourceCulture);
            }
        }
        
        public static string UserManagementView_Passwort {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(145329), resourceCulture);
            }
        }
        
        public static string UserManagementView_Passwort_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(145384), resourceCulture);
            }
        }
        
        public static string UserManagementView_Speichern {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(145455), resourceCulture);
            }
        }
        
        public static string UserManagementView_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(145512), resourceCulture);
            }
        }
        
        public static string UserManagementViewModel_Benutzername_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(145561), resourceCulture);
            }
        }
        
        public static string UserManagementViewModel_ConfirmDelete_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(145650), resourceCulture);
            }
        }
        
        public static string UserManagementViewModel_ConfirmDelete_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(145741), resourceCulture);
            }
        }
        
        public static string UserManagementViewModel_UserManagementDisabled_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(145832), resourceCulture);
            }
        }
        
        public static string UserManagementViewModel_UserManagementDisabled_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(145941), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintDialog_Abbrechen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(146050), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintDialog_Aktualisieren {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(146117), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintDialog_NichtWiederFragen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(146192), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintDialog_Ok {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(146275), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintDialog_SpäterAktualisieren {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(146328), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintDialog_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(146415), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintDialog_VideosNichtAktuell {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(146474), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintViewModel_MegaBytesDownloadedText {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(146559), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintViewModel_Progress_Text {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(146660), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintViewModel_ResultError_ServerUnreachable {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(146741), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintViewModel_ResultError_VideoFolderNotFound {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(146854), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintViewModel_ResultMessage_ManyVideosDownloaded {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(146971), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintViewModel_ResultMessage_NoVideosDownloaded {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147094), resourceCulture);
            }
        }
        
        public static string VideoDownloadHintViewModel_ResultMessage_SingleVideoDownloaded {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147213), resourceCulture);
            }
        }
        
        public static string VorlageFilter_AlleAusführungen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147338), resourceCulture);
            }
        }
        
        public static string VorlageFilter_AlleBelastungsbereiche {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147399), resourceCulture);
            }
        }
        
        public static string VorlageFilter_AlleGeräte {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147472), resourceCulture);
            }
        }
        
        public static string VorlageFilter_AlleKategorien {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147521), resourceCulture);
            }
        }
        
        public static string VorlageFilter_AlleMotoriken {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147578), resourceCulture);
            }
        }
        
        public static string VorlageFilter_AlleZiele {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147633), resourceCulture);
            }
        }
        
        public static string VorlageFilterControl_Ausführung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147680), resourceCulture);
            }
        }
        
        public static string VorlageFilterControl_Belastungsbereich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147743), resourceCulture);
            }
        }
        
        public static string VorlageFilterControl_Fertig {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147820), resourceCulture);
            }
        }
        
        public static string VorlageFilterControl_Gerät {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147875), resourceCulture);
            }
        }
        
        public static string VorlageFilterControl_Kategorie {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147928), resourceCulture);
            }
        }
        
        public static string VorlageFilterControl_Motorik {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(147989), resourceCulture);
            }
        }
        
        public static string VorlageFilterControl_Name {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148046), resourceCulture);
            }
        }
        
        public static string VorlageFilterControl_NurEigene {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148097), resourceCulture);
            }
        }
        
        public static string VorlageFilterControl_Resultate {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148158), resourceCulture);
            }
        }
        
        public static string VorlagelControl_Belastungsbereich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148219), resourceCulture);
            }
        }
        
        public static string VorlagelControl_DetailsAnzeigen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148286), resourceCulture);
            }
        }
        
        public static string VorlagelControl_KeinText {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148365), resourceCulture);
            }
        }
        
        public static string VorlagelControl_Multiplikationszeichen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148414), resourceCulture);
            }
        }
        
        public static string VorlagelControl_Pause {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148491), resourceCulture);
            }
        }
        
        public static string VorlagelControl_ZuTrainingseinheitHinzufügen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148534), resourceCulture);
            }
        }
        
        public static string WaitIndicator_Download_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148639), resourceCulture);
            }
        }
        
        public static string WaitIndicator_Download_Caption_Error {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148700), resourceCulture);
            }
        }
        
        public static string WaitIndicator_Download_Details_Error {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148773), resourceCulture);
            }
        }
        
        public static string WaitIndicator_Import_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148846), resourceCulture);
            }
        }
        
        public static string WaitIndicator_Import_Caption_Error {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148903), resourceCulture);
            }
        }
        
        public static string WaitIndicator_Import_Details_Error {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(148972), resourceCulture);
            }
        }
        
        public static string WaitIndicator_Upload_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149041), resourceCulture);
            }
        }
        
        public static string WaitIndicator_Upload_Caption_Error {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149098), resourceCulture);
            }
        }
        
        public static string WaitIndicator_Upload_Content {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149167), resourceCulture);
            }
        }
        
        public static string WaitIndicator_Upload_Details_Error {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149224), resourceCulture);
            }
        }
        
        public static string WerteinheitenViewModel_CrosshairLabel {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149293), resourceCulture);
            }
        }
        
        public static string WerteinheitenViewModel_Nichts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149368), resourceCulture);
            }
        }
        
        public static string WerteinheitenViewModel_Subtitle {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149427), resourceCulture);
            }
        }
        
        public static string Wochenansicht_AlleAuswählen_Kontextmenü {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149490), resourceCulture);
            }
        }
        
        public static string Wochenansicht_Einfügen_Kontextmenü {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149569), resourceCulture);
            }
        }
        
        public static string Wochenansicht_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149638), resourceCulture);
            }
        }
        
        public static string Wochenansicht_Kopieren_Kontextmenü {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149679), resourceCulture);
            }
        }
        
        public static string Wochenansicht_Löschen_Kontextmenü {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149748), resourceCulture);
            }
        }
        
        public static string Wochenansicht_MONAT {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149815), resourceCulture);
            }
        }
        
        public static string Wochenansicht_MonatUndJahr {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149854), resourceCulture);
            }
        }
        
        public static string Wochenansicht_MonatUndJahrKW {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149907), resourceCulture);
            }
        }
        
        public static string Wochenansicht_NeuePhase_Kontextmenü {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(149964), resourceCulture);
            }
        }
        
        public static string Wochenansicht_NeuePhase_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(150035), resourceCulture);
            }
        }
        
        public static string Wochenansicht_NeuerGeplanterTest_Kontextmenü {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(150098), resourceCulture);
            }
        }
        
        public static string Wochenansicht_NeuerGeplanterTest_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(150187), resourceCulture);
            }
        }
        
        public static string Wochenansicht_NeuerTermin_Kontextmenü {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(150268), resourceCulture);
            }
        }
        
        public static string Wochenansicht_NeuerTermin_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(150343), resourceCulture);
            }
        }
        
        public static string Wochenansicht_NeuerWettkampf_Kontextmenü {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(150410), resourceCulture);
            }
        }
        
        public static string Wochenansicht_NeuerWettkampf_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(150491), resourceCulture);
            }
        }
        
        public static string Wochenansicht_NeueTrainingseinheit_Kontextmenü {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(150564), resourceCulture);
            }
        }
        
        public static string Wochenansicht_NeueTrainingseinheit_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(150657), resourceCulture);
            }
        }
        
        public static string Wochenansicht_ProfessorButton_Aktualisieren {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(150742), resourceCulture);
            }
        }
        
        public static string Wochenansicht_ProfessorButton_Aktuell {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(150829), resourceCulture);
            }
        }
        
        public static string Wochenansicht_ProfessorButton_KeineWerteinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(150904), resourceCulture);
            }
        }
        
        public static string Wochenansicht_ProfessorButton_NeuBerechnen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(151001), resourceCulture);
            }
        }
        
        public static string Wochenansicht_ProfessorButton_NurManuelleWerteinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(151086), resourceCulture);
            }
        }
        
        public static string Wochenansicht_ProfessorButton_TestZuAlt {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(151195), resourceCulture);
            }
        }
        
        public static string Wochenansicht_ProfessorButton_Vergangenheit {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(151274), resourceCulture);
            }
        }
        
        public static string Wochenansicht_ProfessorButton_Zukunft {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(151361), resourceCulture);
            }
        }
        
        public static string Wochenansicht_Status_MehrereTrainingseinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(151436), resourceCulture);
            }
        }
        
        public static string Wochenansicht_Trainingseinstellungen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(151529), resourceCulture);
            }
        }
        
        public static string Wochenansicht_TrainingsplanDrucken_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(151618), resourceCulture);
            }
        }
        
        public static string Wochenansicht_TrainingsplanExportieren_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(151703), resourceCulture);
            }
        }
        
        public static string Wochenansicht_Trainingsplanupload_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(151796), resourceCulture);
            }
        }
    }
}

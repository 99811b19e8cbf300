namespace ObraNex.MAT {
    public partial class Strings {

        public static string TrainingPhasePlanModel_Description_NoPhase {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(127375), resourceCulture);
            }
        }

        public static string TrainingPhasePlanModel_getPhaseText_Name_KeinePhase {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(127460), resourceCulture);
            }
        }

        public static string TrainingPhasePlanModel_getPhaseText_Short_Entwicklung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(127563), resourceCulture);
            }
        }

        public static string TrainingPhasePlanModel_getPhaseText_Short_KeinePhase {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(127670), resourceCulture);
            }
        }

        public static string TrainingPhasePlanModel_getPhaseText_Short_Trainingsfrei {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(127775), resourceCulture);
            }
        }

        public static string TrainingPhasePlanModel_getPhaseText_Short_Transfer {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(127886), resourceCulture);
            }
        }

        public static string TrainingPhasePlanModel_getPhaseText_Short_Wettkampf {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(127987), resourceCulture);
            }
        }

        public static string TrainingPhasePlanModel_Summary_KeineTrainingseinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128090), resourceCulture);
            }
        }

        public static string TrainingPhasePlanModel_Summary_Trainingseinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128199), resourceCulture);
            }
        }

        public static string TrainingPhasePlanModel_Summary_Week {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128298), resourceCulture);
            }
        }

        public static string TrainingPhasePlanModel_Summary_Weeks {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128369), resourceCulture);
            }
        }

        public static string TrainingPhasePlanModel_TimeRange {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128442), resourceCulture);
            }
        }

        public static string TrainingReportDialog_Abbrechen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128507), resourceCulture);
            }
        }

        public static string TrainingReportDialog_Bis {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128568), resourceCulture);
            }
        }

        public static string TrainingReportDialog_Drucken {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128617), resourceCulture);
            }
        }

        public static string TrainingReportDialog_Durchsuchen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128674), resourceCulture);
            }
        }

        public static string TrainingReportDialog_ErrorMarker {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128739), resourceCulture);
            }
        }

        public static string TrainingReportDialog_Format {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128804), resourceCulture);
            }
        }

        public static string TrainingReportDialog_Fußzeile {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128859), resourceCulture);
            }
        }

        public static string TrainingReportDialog_Kopfzeile {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128918), resourceCulture);
            }
        }

        public static string TrainingReportDialog_LogoÄndern {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(128979), resourceCulture);
            }
        }

        public static string TrainingReportDialog_LogoAuswählen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129042), resourceCulture);
            }
        }

        public static string TrainingReportDialog_Ok {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129111), resourceCulture);
            }
        }

        public static string TrainingReportDialog_PDFSpeichern {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129158), resourceCulture);
            }
        }

        public static string TrainingReportDialog_Sprache {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129225), resourceCulture);
            }
        }

        public static string TrainingReportDialog_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129282), resourceCulture);
            }
        }

        public static string TrainingReportDialog_Von {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129335), resourceCulture);
            }
        }

        public static string TrainingReportDialog_Vorschau {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129384), resourceCulture);
            }
        }

        public static string TrainingReportDialogViewModel_ChooseFooter {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129443), resourceCulture);
            }
        }

        public static string TrainingReportDialogViewModel_ChooseHeader {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129528), resourceCulture);
            }
        }

        public static string TrainingReportDialogViewModel_Default_FileName {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129613), resourceCulture);
            }
        }

        public static string TrainingReportDialogViewModel_Error_FileNotWritable {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129706), resourceCulture);
            }
        }

        public static string TrainingReportDialogViewModel_Error_NoFileName {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129809), resourceCulture);
            }
        }

        public static string TrainingReportDialogViewModel_Format_MitDetails {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129902), resourceCulture);
            }
        }

        public static string TrainingReportDialogViewModel_Format_OhneDetails {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(129997), resourceCulture);
            }
        }

        public static string TrainingReportDialogViewModel_Format_OhneZusammenfassung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(130094), resourceCulture);
            }
        }

        public static string TrainingReportDialogViewModel_Format_Subkategorien {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(130207), resourceCulture);
            }
        }

        public static string TrainingReportDialogViewModel_PDFPath_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(130308), resourceCulture);
            }
        }

        public static string TrainingReportModel_Ausführung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(130399), resourceCulture);
            }
        }

        public static string TrainingReportModel_Belastungsbereich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(130460), resourceCulture);
            }
        }

        public static string TrainingReportModel_DayDescription_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(130535), resourceCulture);
            }
        }

        public static string TrainingReportModel_DayDescription_MitWerteinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(130620), resourceCulture);
            }
        }

        public static string TrainingReportModel_DayDescription_OhneWerteinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(130723), resourceCulture);
            }
        }

        public static string TrainingReportModel_Header_Info {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(130828), resourceCulture);
            }
        }

        public static string TrainingReportModel_Header_TimeRange {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(130891), resourceCulture);
            }
        }

        public static string TrainingReportModel_Motorik {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(130964), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayControl_Datum {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(131019), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayControl_DeleteTrainingseinheit_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(131092), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayControl_DeleteTrainingseinheit_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(131215), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayControl_DeleteVorlage_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(131338), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayControl_DeleteVorlage_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(131443), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayControl_GroßeAnsicht_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(131548), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayControl_GruppentrainingseinheitBearbeiten_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(131651), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayControl_Minuten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(131797), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayControl_TrainingseinheitAusKalenderEntfernen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(131874), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayControl_TrainingseinheitZuKalenderHinzufügen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(132026), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayControl_WeitereÜbungHinzufügen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(132178), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayViewModel_DefaultWE {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(132301), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayViewModel_Kategorie {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(132386), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayViewModel_Kategorie_Wettkampf {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(132471), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayViewModel_Kurs {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(132576), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayViewModel_Mischkategorie {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(132651), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayViewModel_NoAlternative_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(132746), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayViewModel_NoAlternative_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(132855), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayViewModel_Übungen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(132964), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayViewModel_Vorlagenabweichung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(133045), resourceCulture);
            }
        }

        public static string TrainingsEinheitDisplayViewModel_WE {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(133148), resourceCulture);
            }
        }

        public static string TrainingseinheitenDialog_Fertig {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(133219), resourceCulture);
            }
        }

        public static string TrainingseinheitenDialog_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(133282), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_Effektivierung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(133343), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_Entwicklung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(133432), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_Hauptkategorie {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(133515), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_Hauptkategorie_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(133604), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_InnerhalbDerLetzten6MonateVerwendet {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(133709), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_JaKalender {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(133841), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_JaVorlage {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(133922), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_Name {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(134001), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_Nein {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(134070), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_NurEigene {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(134139), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_Sum_Trainingseinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(134218), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_Sum_Übungen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(134323), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_Trainingsphase {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(134406), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterControl_Ziel {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(134495), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterViewModel_AlleKategorien {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(134564), resourceCulture);
            }
        }

        public static string TrainingsEinheitFilterViewModel_AlleZiele {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(134657), resourceCulture);
            }
        }

        public static string TrainingseinheitTerminDetailView_GruppentrainingseinheitBearbeiten_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(134740), resourceCulture);
            }
        }

        public static string TrainingseinheitTerminDetailView_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(134890), resourceCulture);
            }
        }

        public static string TrainingseinheitTerminDetailView_WeitereÜbungHinzufügen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(134969), resourceCulture);
            }
        }

        public static string TrainingseinheitTerminDetailViewModel_Kategorie_Mischkategorie {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(135096), resourceCulture);
            }
        }

        public static string TrainingseinheitTerminDetailViewModel_Kategorie_Wettkampf {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(135221), resourceCulture);
            }
        }

        public static string TrainingseinheitTerminDetailViewModel_Kurs_Suffix {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(135336), resourceCulture);
            }
        }

        public static string TrainingseinheitTerminDetailViewModel_Übungsdetails_EineÜbung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(135435), resourceCulture);
            }
        }

        public static string TrainingseinheitTerminDetailViewModel_Übungsdetails_KeineÜbungen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(135558), resourceCulture);
            }
        }

        public static string TrainingseinheitTerminDetailViewModel_Übungsdetails_VieleÜbungen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(135688), resourceCulture);
            }
        }

        public static string TrainingseinheitTerminDetailViewModel_Übungsdetails_Vorlagenabweichung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(135818), resourceCulture);
            }
        }

        public static string TrainingseinheitTerminDetailViewModel_Übungsdetails_Wiederholungen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(135960), resourceCulture);
            }
        }

        public static string TrainingseinheitTerminDetailViewModel_Werteinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136094), resourceCulture);
            }
        }

        public static string TrainingSetupView_Abbruch {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136197), resourceCulture);
            }
        }

        public static string TrainingSetupView_AGT {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136248), resourceCulture);
            }
        }

        public static string TrainingSetupView_AKTUELL {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136291), resourceCulture);
            }
        }

        public static string TrainingSetupView_AlleGeräte {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136342), resourceCulture);
            }
        }

        public static string TrainingSetupView_AlleMotoriken {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136399), resourceCulture);
            }
        }

        public static string TrainingSetupView_ANFÄNGER {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136462), resourceCulture);
            }
        }

        public static string TrainingSetupView_AUSDAUER {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136515), resourceCulture);
            }
        }

        public static string TrainingSetupView_AutomatischePlanerstellung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136568), resourceCulture);
            }
        }

        public static string TrainingSetupView_AutomatischePlanerstellung_Erklärung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136657), resourceCulture);
            }
        }

        public static string TrainingSetupView_BasisPlanVerwenden {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136766), resourceCulture);
            }
        }

        public static string TrainingSetupView_FixeZeit {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136839), resourceCulture);
            }
        }

        public static string TrainingSetupView_FunktionKnieEingeschränkt {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136892), resourceCulture);
            }
        }

        public static string TrainingSetupView_FunktionRückenEingeschränkt {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(136979), resourceCulture);
            }
        }

        public static string TrainingSetupView_GERÄTE {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137070), resourceCulture);
            }
        }

        public static string TrainingSetupView_Hinzufügen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137119), resourceCulture);
            }
        }

        public static string TrainingSetupView_KATEGORIEVERTEILUNG {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137176), resourceCulture);
            }
        }

        public static string TrainingSetupView_KRAFT {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137251), resourceCulture);
            }
        }

        public static string TrainingSetupView_KRAFTAUSDAUER {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137298), resourceCulture);
            }
        }

        public static string TrainingSetupView_MAXIMALPULS {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137361), resourceCulture);
            }
        }

        public static string TrainingSetupView_MEINEGERÄTE {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137420), resourceCulture);
            }
        }

        public static string TrainingSetupView_MOTORIK {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137479), resourceCulture);
            }
        }

        public static string TrainingSetupView_NeuenBasisPlanBerechnen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137530), resourceCulture);
            }
        }

        public static string TrainingSetupView_NeuenBasisPlanBerechnen_Erklärung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137613), resourceCulture);
            }
        }

        public static string TrainingSetupView_PFLICHTEINHEITEN {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137716), resourceCulture);
            }
        }

        public static string TrainingSetupView_ProfessorDenkt {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137785), resourceCulture);
            }
        }

        public static string TrainingSetupView_PROFI {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137850), resourceCulture);
            }
        }

        public static string TrainingSetupView_ResetRhythmus_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137897), resourceCulture);
            }
        }

        public static string TrainingSetupView_Rest_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(137976), resourceCulture);
            }
        }

        public static string TrainingSetupView_RHYTHMUS {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138037), resourceCulture);
            }
        }

        public static string TrainingSetupView_Rhythmus_Details {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138090), resourceCulture);
            }
        }

        public static string TrainingSetupView_Rhythmus_Gerät {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138159), resourceCulture);
            }
        }

        public static string TrainingSetupView_Rhythmus_Kategorie {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138224), resourceCulture);
            }
        }

        public static string TrainingSetupView_Rhythmus_Motorik {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138297), resourceCulture);
            }
        }

        public static string TrainingSetupView_Rhythmus_Werteinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138366), resourceCulture);
            }
        }

        public static string TrainingSetupView_Spalte_Gerätename {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138447), resourceCulture);
            }
        }

        public static string TrainingSetupView_Spalte_Löschen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138518), resourceCulture);
            }
        }

        public static string TrainingSetupView_Spalte_Name {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138583), resourceCulture);
            }
        }

        public static string TrainingSetupView_Spalte_Verhalten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138642), resourceCulture);
            }
        }

        public static string TrainingSetupView_Speichern_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138711), resourceCulture);
            }
        }

        public static string TrainingSetupView_SpeichernUndAktualisieren {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138782), resourceCulture);
            }
        }

        public static string TrainingSetupView_Tag {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138869), resourceCulture);
            }
        }

        public static string TrainingSetupView_Trainingskonfiguration {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138912), resourceCulture);
            }
        }

        public static string TrainingSetupView_TRAININGSLEVEL {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(138993), resourceCulture);
            }
        }

        public static string TrainingSetupView_TRAININGSTAGE {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139058), resourceCulture);
            }
        }

        public static string TrainingSetupView_Trainingsvorgaben {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139121), resourceCulture);
            }
        }

        public static string TrainingSetupView_VARIATION {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139192), resourceCulture);
            }
        }

        public static string TrainingSetupView_WaitIndicator {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139247), resourceCulture);
            }
        }

        public static string TrainingSetupView_Werteinheiten_Erklärung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139310), resourceCulture);
            }
        }

        public static string TrainingSetupView_WERTEINHEITENVORGABEN {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139393), resourceCulture);
            }
        }

        public static string TrainingSetupView_ZIELAUSWAHL {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139472), resourceCulture);
            }
        }

        public static string TrainingViewModel_GeplanterTestName {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139531), resourceCulture);
            }
        }

        public static string TrainingViewModel_GetDauer_Heute {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139602), resourceCulture);
            }
        }

        public static string TrainingViewModel_GetDauer_Tag {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139667), resourceCulture);
            }
        }

        public static string TrainingViewModel_GetDauer_Tage {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139728), resourceCulture);
            }
        }

        public static string TrainingViewModel_GetDauer_Woche {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139791), resourceCulture);
            }
        }

        public static string TrainingViewModel_GetDauer_Wochen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139856), resourceCulture);
            }
        }

        public static string TrainingViewModel_GetDauer_WochenUndTag {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(139923), resourceCulture);
            }
        }

        public static string TrainingViewModel_GetDauer_WochenUndTage {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(140002), resourceCulture);
            }
        }
    }
}

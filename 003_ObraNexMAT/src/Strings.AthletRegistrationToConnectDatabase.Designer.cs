namespace ObraNex.MAT {
    public partial class Strings {
        
        public static string AthletRegistrationView_Passwort_ToolTip {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Passwort_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_PersonenZusammenführen {
            get {
                return ResourceManager.GetString("AthletRegistrationView_PersonenZusammenführen", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Speichern {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Speichern", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Title {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Title", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Vorname {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Vorname", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Weiblich {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Weiblich", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Werteinheiten {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Werteinheiten", resourceCulture);
            }
        }
        
        public static string AthletRegistrationView_Ziel {
            get {
                return ResourceManager.GetString("AthletRegistrationView_Ziel", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_AndererAthlet_Format {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_AndererAthlet_Format", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_AthletBereitsGeöffnet_Caption {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_AthletBereitsGeöffnet_Caption", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_AthletBereitsGeöffnet_Message_Satz1_Bekannt {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_AthletBereitsGeöffnet_Message_Satz1_Bekannt", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_AthletBereitsGeöffnet_Message_Satz1_Unbekannt {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_AthletBereitsGeöffnet_Message_Satz1_Unbekannt", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_AthletBereitsGeöffnet_Message_Satz2_Männlich {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_AthletBereitsGeöffnet_Message_Satz2_Männlich", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_AthletBereitsGeöffnet_Message_Satz2_Weiblich {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_AthletBereitsGeöffnet_Message_Satz2_Weiblich", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Benutzername_Default {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Benutzername_Default", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_BildDialog_Titel {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_BildDialog_Titel", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_EinenZusammenführen_Message {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_EinenZusammenführen_Message", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Error_BenutzernameUngültig {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Error_BenutzernameUngültig", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Error_Caption {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Error_Caption", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Error_GeburtsdatumUngültig {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Error_GeburtsdatumUngültig", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Error_KeineGruppe {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Error_KeineGruppe", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Error_KeinGeburtsjahr {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Error_KeinGeburtsjahr", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Error_KeinGeschlecht {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Error_KeinGeschlecht", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Error_KeinNachname {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Error_KeinNachname", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Error_KeinVorname {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Error_KeinVorname", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Error_KeinZiel {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Error_KeinZiel", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Error_ZuJung {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Error_ZuJung", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_MehrereZusammenführen_Message {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_MehrereZusammenführen_Message", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Title_Edit {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Title_Edit", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Title_New {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Title_New", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_WaitIndicator_Merge {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_WaitIndicator_Merge", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_ZielAuswählenHinweis {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_ZielAuswählenHinweis", resourceCulture);
            }
        }
        
        public static string AthletRegistrationViewModel_Zusammenführen_Caption {
            get {
                return ResourceManager.GetString("AthletRegistrationViewModel_Zusammenführen_Caption", resourceCulture);
            }
        }
        
        public static string AthletResultModel_Dosis_Tooltip {
            get {
                return ResourceManager.GetString("AthletResultModel_Dosis_Tooltip", resourceCulture);
            }
        }
        
        public static string AthletResultModel_DysbalanceLinks_Tooltip {
            get {
                return ResourceManager.GetString("AthletResultModel_DysbalanceLinks_Tooltip", resourceCulture);
            }
        }
        
        public static string AthletResultModel_DysbalanceRechts_Tooltip {
            get {
                return ResourceManager.GetString("AthletResultModel_DysbalanceRechts_Tooltip", resourceCulture);
            }
        }
        
        public static string AthletResultModel_Kompass_Tooltip {
            get {
                return ResourceManager.GetString("AthletResultModel_Kompass_Tooltip", resourceCulture);
            }
        }
        
        public static string AthletResultModel_KompassKeinTraining_Tooltip {
            get {
                return ResourceManager.GetString("AthletResultModel_KompassKeinTraining_Tooltip", resourceCulture);
            }
        }
        
        public static string AthletResultModel_NoPreviousTestDate {
            get {
                return ResourceManager.GetString("AthletResultModel_NoPreviousTestDate", resourceCulture);
            }
        }
        
        public static string AthletResultModel_WeightChange {
            get {
                return ResourceManager.GetString("AthletResultModel_WeightChange", resourceCulture);
            }
        }
        
        public static string AthletTermineModel_Test_Name {
            get {
                return ResourceManager.GetString("AthletTermineModel_Test_Name", resourceCulture);
            }
        }
        
        public static string AthletTermineModel_TestDescription {
            get {
                return ResourceManager.GetString("AthletTermineModel_TestDescription", resourceCulture);
            }
        }
        
        public static string AthletTrainingDataModel_UnknownDeviceName {
            get {
                return ResourceManager.GetString("AthletTrainingDataModel_UnknownDeviceName", resourceCulture);
            }
        }
        
        public static string AthletTrainingMainModel_DefaultPhaseName {
            get {
                return ResourceManager.GetString("AthletTrainingMainModel_DefaultPhaseName", resourceCulture);
            }
        }
        
        public static string AthletTrainingMainModel_getSollIstList_Left {
            get {
                return ResourceManager.GetString("AthletTrainingMainModel_getSollIstList_Left", resourceCulture);
            }
        }
        
        public static string AthletTrainingMainModel_getSollIstList_Left_NoPhase {
            get {
                return ResourceManager.GetString("AthletTrainingMainModel_getSollIstList_Left_NoPhase", resourceCulture);
            }
        }
        
        public static string AthletTrainingMainModel_getSollIstList_Right {
            get {
                return ResourceManager.GetString("AthletTrainingMainModel_getSollIstList_Right", resourceCulture);
            }
        }
        
        public static string AthletTrainingMainModel_GetUebungListDescription_AbsoluteWerteinheiten {
            get {
                return ResourceManager.GetString("AthletTrainingMainModel_GetUebungListDescription_AbsoluteWerteinheiten", resourceCulture);
            }
        }
        
        public static string AthletTrainingMainModel_GetUebungListDescription_RelativeWerteinheiten {
            get {
                return ResourceManager.GetString("AthletTrainingMainModel_GetUebungListDescription_RelativeWerteinheiten", resourceCulture);
            }
        }
        
        public static string AthletTrainingMainModel_Info_Athlete {
            get {
                return ResourceManager.GetString("AthletTrainingMainModel_Info_Athlete", resourceCulture);
            }
        }
        
        public static string AthletTrainingMainModel_Info_SelectTrainingseinheitHint {
            get {
                return ResourceManager.GetString("AthletTrainingMainModel_Info_SelectTrainingseinheitHint", resourceCulture);
            }
        }
        
        public static string AthletTrainingMainModel_Info_SelectÜbungHint {
            get {
                return ResourceManager.GetString("AthletTrainingMainModel_Info_SelectÜbungHint", resourceCulture);
            }
        }
        
        public static string AthletTrainingMainModel_Info_TrainingseinheitWithoutHistoryHeader {
            get {
                return ResourceManager.GetString("AthletTrainingMainModel_Info_TrainingseinheitWithoutHistoryHeader", resourceCulture);
            }
        }
        
        public static string AthletTrainingMainModel_NewRefPlanName {
            get {
                return ResourceManager.GetString("AthletTrainingMainModel_NewRefPlanName", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Error_KannNichtHinzufügen_Caption {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Error_KannNichtHinzufügen_Caption", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Error_KannNichtHinzufügen_Message {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Error_KannNichtHinzufügen_Message", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Error_ZuVielePflichteinheiten_Caption {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Error_ZuVielePflichteinheiten_Caption", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Error_ZuVielePflichteinheiten_Message {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Error_ZuVielePflichteinheiten_Message", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_KeinePflichteinheiten {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_KeinePflichteinheiten", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Level_Anfänger {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Level_Anfänger", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Level_Fortgeschritten {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Level_Fortgeschritten", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Level_Unbekannt {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Level_Unbekannt", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Motorik_Beine {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Motorik_Beine", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Motorik_Neutral {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Motorik_Neutral", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Motorik_Oberkörper {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Motorik_Oberkörper", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Pflichteinheit_Frei {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Pflichteinheit_Frei", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Pflichteinheit_Name {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Pflichteinheit_Name", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Pflichteinheit_TagUndUhrzeit {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Pflichteinheit_TagUndUhrzeit", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Pflichteinheit_Uhrzeit {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Pflichteinheit_Uhrzeit", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Pflichteinheiten_MehrAlsDieHälfte {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Pflichteinheiten_MehrAlsDieHälfte", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Pflichteinheiten_WenigerAlsDieHälfte {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Pflichteinheiten_WenigerAlsDieHälfte", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Testanpassung {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Testanpassung", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Title {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Title", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Varianz_Hoch {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Varianz_Hoch", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Varianz_Keine {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Varianz_Keine", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Varianz_Niedrig {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Varianz_Niedrig", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Variation0 {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Variation0", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Variation0_Beschreibung {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Variation0_Beschreibung", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Variation1 {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Variation1", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Variation1_Beschreibung {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Variation1_Beschreibung", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Variation2 {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Variation2", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Variation2_Beschreibung {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Variation2_Beschreibung", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Verteilung_Abweichung {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Verteilung_Abweichung", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_Verteilung_Ok {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_Verteilung_Ok", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_WeekDayDetail_AGT {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_WeekDayDetail_AGT", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_WeekDayDetail_Ausdauer {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_WeekDayDetail_Ausdauer", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_WeekDayDetail_Belastung0 {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_WeekDayDetail_Belastung0", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_WeekDayDetail_Belastung1 {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_WeekDayDetail_Belastung1", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_WeekDayDetail_Belastung2 {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_WeekDayDetail_Belastung2", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_WeekDayDetail_Belastung3 {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_WeekDayDetail_Belastung3", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_WeekDayDetail_Kraft {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_WeekDayDetail_Kraft", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_WeekDayDetail_Kraftausdauer {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_WeekDayDetail_Kraftausdauer", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_WeekDayDetail_Standard {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_WeekDayDetail_Standard", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_WerteinheitenChanged_Caption {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_WerteinheitenChanged_Caption", resourceCulture);
            }
        }
        
        public static string AthletTrainingSetupViewModel_WerteinheitenChanged_Content {
            get {
                return ResourceManager.GetString("AthletTrainingSetupViewModel_WerteinheitenChanged_Content", resourceCulture);
            }
        }
        
        public static string AthletViewMenu_Fitness {
            get {
                return ResourceManager.GetString("AthletViewMenu_Fitness", resourceCulture);
            }
        }
        
        public static string AthletViewMenu_Fitness_ToolTip {
            get {
                return ResourceManager.GetString("AthletViewMenu_Fitness_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletViewMenu_Test {
            get {
                return ResourceManager.GetString("AthletViewMenu_Test", resourceCulture);
            }
        }
        
        public static string AthletViewMenu_Test_ToolTip {
            get {
                return ResourceManager.GetString("AthletViewMenu_Test_ToolTip", resourceCulture);
            }
        }
        
        public static string AthletViewMenu_Training {
            get {
                return ResourceManager.GetString("AthletViewMenu_Training", resourceCulture);
            }
        }
        
        public static string AthletViewMenu_Training_ToolTip {
            get {
                return ResourceManager.GetString("AthletViewMenu_Training_ToolTip", resourceCulture);
            }
        }
        
        public static string AusdauerÜbungParameterViewModel_PulsBereich_Absolut {
            get {
                return ResourceManager.GetString("AusdauerÜbungParameterViewModel_PulsBereich_Absolut", resourceCulture);
            }
        }
        
        public static string AusdauerÜbungParameterViewModel_PulsBereich_Relativ {
            get {
                return ResourceManager.GetString("AusdauerÜbungParameterViewModel_PulsBereich_Relativ", resourceCulture);
            }
        }
        
        public static string AusfuehrungViewModel_BeidbeinigMitKniewinkel {
            get {
                return ResourceManager.GetString("AusfuehrungViewModel_BeidbeinigMitKniewinkel", resourceCulture);
            }
        }
        
        public static string AusfuehrungViewModel_BeidbeinigMitUnbekanntemKniewinkel {
            get {
                return ResourceManager.GetString("AusfuehrungViewModel_BeidbeinigMitUnbekanntemKniewinkel", resourceCulture);
            }
        }
        
        public static string AusfuehrungViewModel_Elasto {
            get {
                return ResourceManager.GetString("AusfuehrungViewModel_Elasto", resourceCulture);
            }
        }
        
        public static string AusfuehrungViewModel_Links {
            get {
                return ResourceManager.GetString("AusfuehrungViewModel_Links", resourceCulture);
            }
        }
        
        public static string AusfuehrungViewModel_LinksMitKniewinkel {
            get {
                return ResourceManager.GetString("AusfuehrungViewModel_LinksMitKniewinkel", resourceCulture);
            }
        }
        
        public static string AusfuehrungViewModel_Reaktiv {
            get {
                return ResourceManager.GetString("AusfuehrungViewModel_Reaktiv", resourceCulture);
            }
        }
        
        public static string AusfuehrungViewModel_Rechts {
            get {
                return ResourceManager.GetString("AusfuehrungViewModel_Rechts", resourceCulture);
            }
        }
        
        public static string AusfuehrungViewModel_RechtsMitKniewinkel {
            get {
                return ResourceManager.GetString("AusfuehrungViewModel_RechtsMitKniewinkel", resourceCulture);
            }
        }
        
        public static string AusfuehrungViewModel_Stato {
            get {
                return ResourceManager.GetString("AusfuehrungViewModel_Stato", resourceCulture);
            }
        }
        
        public static string AusfuehrungViewModel_Undefiniert {
            get {
                return ResourceManager.GetString("AusfuehrungViewModel_Undefiniert", resourceCulture);
            }
        }
        
        public static string BaseJumpReportModel_BeidbeinigElasto {
            get {
                return ResourceManager.GetString("BaseJumpReportModel_BeidbeinigElasto", resourceCulture);
            }
        }
        
        public static string BaseJumpReportModel_BeidbeinigStato {
            get {
                return ResourceManager.GetString("BaseJumpReportModel_BeidbeinigStato", resourceCulture);
            }
        }
        
        public static string BaseJumpReportModel_EinbeinigLinks {
            get {
                return ResourceManager.GetString("BaseJumpReportModel_EinbeinigLinks", resourceCulture);
            }
        }
        
        public static string BaseJumpReportModel_EinbeinigRechts {
            get {
                return ResourceManager.GetString("BaseJumpReportModel_EinbeinigRechts", resourceCulture);
            }
        }
        
        public static string BaseJumpReportModel_Elasto {
            get {
                return ResourceManager.GetString("BaseJumpReportModel_Elasto", resourceCulture);
            }
        }
        
        public static string BaseJumpReportModel_EmptyValue {
            get {
                return ResourceManager.GetString("BaseJumpReportModel_EmptyValue", resourceCulture);
            }
        }
        
        public static string BaseJumpReportModel_Geburtstag_Format {
            get {
                return ResourceManager.GetString("BaseJumpReportModel_Geburtstag_Format", resourceCulture);
            }
        }
        
        public static string BaseJumpReportModel_Number_Format {
            get {
                return ResourceManager.GetString("BaseJumpReportModel_Number_Format", resourceCulture);
            }
        }
        
        public static string BaseJumpReportModel_SignedNumber_Format {
            get {
                return ResourceManager.GetString("BaseJumpReportModel_SignedNumber_Format", resourceCulture);
            }
        }
        
        public static string BaseJumpReportModel_Stato {
            get {
                return ResourceManager.GetString("BaseJumpReportModel_Stato", resourceCulture);
            }
        }
        
        public static string BaseJumpReportModel_Testdatum_Format {
            get {
                return ResourceManager.GetString("BaseJumpReportModel_Testdatum_Format", resourceCulture);
            }
        }
        
        public static string BaseJumpTestSuite_Last {
            get {
                return ResourceManager.GetString("BaseJumpTestSuite_Last", resourceCulture);
            }
        }
        
        public static string BaseJumpTestSuite_ProfilSeries_Elasto {
            get {
                return ResourceManager.GetString("BaseJumpTestSuite_ProfilSeries_Elasto", resourceCulture);
            }
        }
        
        public static string BaseJumpTestSuite_ProfilSeries_Links {
            get {
                return ResourceManager.GetString("BaseJumpTestSuite_ProfilSeries_Links", resourceCulture);
            }
        }
        
        public static string BaseJumpTestSuite_ProfilSeries_Rechts {
            get {
                return ResourceManager.GetString("BaseJumpTestSuite_ProfilSeries_Rechts", resourceCulture);
            }
        }
        
        public static string BaseJumpTestSuite_ProfilSeries_Stato {
            get {
                return ResourceManager.GetString("BaseJumpTestSuite_ProfilSeries_Stato", resourceCulture);
            }
        }
        
        public static string BaseJumpTestSuite_Todo_BeidbeinigElasto {
            get {
                return ResourceManager.GetString("BaseJumpTestSuite_Todo_BeidbeinigElasto", resourceCulture);
            }
        }
        
        public static string BaseJumpTestSuite_Todo_BeidbeinigStato {
            get {
                return ResourceManager.GetString("BaseJumpTestSuite_Todo_BeidbeinigStato", resourceCulture);
            }
        }
        
        public static string BaseJumpTestSuite_Todo_Links {
            get {
                return ResourceManager.GetString("BaseJumpTestSuite_Todo_Links", resourceCulture);
            }
        }
        
        public static string BaseJumpTestSuite_Todo_Rechts {
            get {
                return ResourceManager.GetString("BaseJumpTestSuite_Todo_Rechts", resourceCulture);
            }
        }
        
        public static string ChangeDatabaseDialog_Abbrechen {
            get {
                return ResourceManager.GetString("ChangeDatabaseDialog_Abbrechen", resourceCulture);
            }
        }
        
        public static string ChangeDatabaseDialog_NeueDatenbank {
            get {
                return ResourceManager.GetString("ChangeDatabaseDialog_NeueDatenbank", resourceCulture);
            }
        }
        
        public static string ChangeDatabaseDialog_Ok {
            get {
                return ResourceManager.GetString("ChangeDatabaseDialog_Ok", resourceCulture);
            }
        }
        
        public static string ChangeDatabaseDialog_Ok_ToolTip {
            get {
                return ResourceManager.GetString("ChangeDatabaseDialog_Ok_ToolTip", resourceCulture);
            }
        }
        
        public static string ChangeDatabaseViewModel_NeueDatenbankErzeugt_Caption {
            get {
                return ResourceManager.GetString("ChangeDatabaseViewModel_NeueDatenbankErzeugt_Caption", resourceCulture);
            }
        }
        
        public static string ChangeDatabaseViewModel_NeueDatenbankErzeugt_Message {
            get {
                return ResourceManager.GetString("ChangeDatabaseViewModel_NeueDatenbankErzeugt_Message", resourceCulture);
            }
        }
        
        public static string ChangeDatabaseViewModel_Title_Change {
            get {
                return ResourceManager.GetString("ChangeDatabaseViewModel_Title_Change", resourceCulture);
            }
        }
        
        public static string ChangePasswordView_Abbrechen {
            get {
                return ResourceManager.GetString("ChangePasswordView_Abbrechen", resourceCulture);
            }
        }
        
        public static string ChangePasswordView_AktuellesPasswort {
            get {
                return ResourceManager.GetString("ChangePasswordView_AktuellesPasswort", resourceCulture);
            }
        }
        
        public static string ChangePasswordView_NeuesPasswort {
            get {
                return ResourceManager.GetString("ChangePasswordView_NeuesPasswort", resourceCulture);
            }
        }
        
        public static string ChangePasswordView_NeuesPasswortWiederholen {
            get {
                return ResourceManager.GetString("ChangePasswordView_NeuesPasswortWiederholen", resourceCulture);
            }
        }
        
        public static string ChangePasswordView_PasswortÄndern {
            get {
                return ResourceManager.GetString("ChangePasswordView_PasswortÄndern", resourceCulture);
            }
        }
        
        public static string ChangePasswordView_Title {
            get {
                return ResourceManager.GetString("ChangePasswordView_Title", resourceCulture);
            }
        }
        
        public static string ChangePasswordViewModel_Error_Caption {
            get {
                return ResourceManager.GetString("ChangePasswordViewModel_Error_Caption", resourceCulture);
            }
        }
        
        public static string ChangePasswordViewModel_Error_NewPasswordsMismatch_Message {
            get {
                return ResourceManager.GetString("ChangePasswordViewModel_Error_NewPasswordsMismatch_Message", resourceCulture);
            }
        }
        
        public static string ChangePasswordViewModel_Error_OldPasswordMismatch_Message {
            get {
                return ResourceManager.GetString("ChangePasswordViewModel_Error_OldPasswordMismatch_Message", resourceCulture);
            }
        }
        
        public static string ConnectDatabaseView_Dateiname {
            get {
                return ResourceManager.GetString("ConnectDatabaseView_Dateiname", resourceCulture);
            }
        }
        
        public static string ConnectDatabaseView_Datenbankdatei {
            get {
                return ResourceManager.GetString("ConnectDatabaseView_Datenbankdatei", resourceCulture);
            }
        }
        
        public static string ConnectDatabaseView_Durchsuchen {
            get {
                return ResourceManager.GetString("ConnectDatabaseView_Durchsuchen", resourceCulture);
            }
        }
        
        public static string ConnectDatabaseView_Verbindung {
            get {
                return ResourceManager.GetString("ConnectDatabaseView_Verbindung", resourceCulture);
            }
        }
    }
}

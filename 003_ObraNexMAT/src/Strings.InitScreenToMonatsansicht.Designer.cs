namespace ObraNex.MAT {
    public partial class Strings {

        public static string InitScreen_Title {
            get {
                return ResourceManager.GetString("InitScreen_Title", resourceCulture);
            }
        }
        
        public static string InitScreen_UserName {
            get {
                return ResourceManager.GetString("InitScreen_UserName", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_100Grad {
            get {
                return ResourceManager.GetString("IsoTestReportModel_100Grad", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_70Grad {
            get {
                return ResourceManager.GetString("IsoTestReportModel_70Grad", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_Elasto {
            get {
                return ResourceManager.GetString("IsoTestReportModel_Elasto", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_EmptyValue {
            get {
                return ResourceManager.GetString("IsoTestReportModel_EmptyValue", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_Geburtstag_Format {
            get {
                return ResourceManager.GetString("IsoTestReportModel_Geburtstag_Format", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_IntNumber_Format {
            get {
                return ResourceManager.GetString("IsoTestReportModel_IntNumber_Format", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_MittelwertEinbeinig {
            get {
                return ResourceManager.GetString("IsoTestReportModel_MittelwertEinbeinig", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_Number_Format {
            get {
                return ResourceManager.GetString("IsoTestReportModel_Number_Format", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_Profilpunktdatum_Format {
            get {
                return ResourceManager.GetString("IsoTestReportModel_Profilpunktdatum_Format", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_SignedNumber_Format {
            get {
                return ResourceManager.GetString("IsoTestReportModel_SignedNumber_Format", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_Stato {
            get {
                return ResourceManager.GetString("IsoTestReportModel_Stato", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_Testdatum_Format {
            get {
                return ResourceManager.GetString("IsoTestReportModel_Testdatum_Format", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_Winkel_100 {
            get {
                return ResourceManager.GetString("IsoTestReportModel_Winkel_100", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_Winkel_70 {
            get {
                return ResourceManager.GetString("IsoTestReportModel_Winkel_70", resourceCulture);
            }
        }
        
        public static string IsoTestReportModel_Winkel_Gemischt {
            get {
                return ResourceManager.GetString("IsoTestReportModel_Winkel_Gemischt", resourceCulture);
            }
        }
        
        public static string KategorieVerteilung_ToString_Absolute_WithName {
            get {
                return ResourceManager.GetString("KategorieVerteilung_ToString_Absolute_WithName", resourceCulture);
            }
        }
        
        public static string KategorieVerteilung_ToString_Absolute_WithoutName {
            get {
                return ResourceManager.GetString("KategorieVerteilung_ToString_Absolute_WithoutName", resourceCulture);
            }
        }
        
        public static string KategorieVerteilung_ToString_Relative_WithName {
            get {
                return ResourceManager.GetString("KategorieVerteilung_ToString_Relative_WithName", resourceCulture);
            }
        }
        
        public static string KategorieVerteilung_ToString_Relative_WithoutName {
            get {
                return ResourceManager.GetString("KategorieVerteilung_ToString_Relative_WithoutName", resourceCulture);
            }
        }
        
        public static string KategorieverteilungBaseViewModel_Legende {
            get {
                return ResourceManager.GetString("KategorieverteilungBaseViewModel_Legende", resourceCulture);
            }
        }
        
        public static string KategorieverteilungViewModel_Subtitle {
            get {
                return ResourceManager.GetString("KategorieverteilungViewModel_Subtitle", resourceCulture);
            }
        }
        
        public static string KompaßViewModel_CrosshairLabel {
            get {
                return ResourceManager.GetString("KompaßViewModel_CrosshairLabel", resourceCulture);
            }
        }
        
        public static string KompaßViewModel_Subtitle {
            get {
                return ResourceManager.GetString("KompaßViewModel_Subtitle", resourceCulture);
            }
        }
        
        public static string LastBestimmt_Anweisung_Lastabweichung {
            get {
                return ResourceManager.GetString("LastBestimmt_Anweisung_Lastabweichung", resourceCulture);
            }
        }
        
        public static string LastBestimmt_Anweisung_LastGut {
            get {
                return ResourceManager.GetString("LastBestimmt_Anweisung_LastGut", resourceCulture);
            }
        }
        
        public static string LastBestimmt_Anweisung_LastUnterGewicht {
            get {
                return ResourceManager.GetString("LastBestimmt_Anweisung_LastUnterGewicht", resourceCulture);
            }
        }
        
        public static string LastBestimmt_Anweisung_LastZuGering {
            get {
                return ResourceManager.GetString("LastBestimmt_Anweisung_LastZuGering", resourceCulture);
            }
        }
        
        public static string LastBestimmt_Last {
            get {
                return ResourceManager.GetString("LastBestimmt_Last", resourceCulture);
            }
        }
        
        public static string LastBestimmt_Warnung_Lastabweichung {
            get {
                return ResourceManager.GetString("LastBestimmt_Warnung_Lastabweichung", resourceCulture);
            }
        }
        
        public static string LastBestimmt_Warnung_LastGut {
            get {
                return ResourceManager.GetString("LastBestimmt_Warnung_LastGut", resourceCulture);
            }
        }
        
        public static string LastBestimmt_Warnung_LastUnterGewicht {
            get {
                return ResourceManager.GetString("LastBestimmt_Warnung_LastUnterGewicht", resourceCulture);
            }
        }
        
        public static string LastBestimmt_Warnung_LastZuGering {
            get {
                return ResourceManager.GetString("LastBestimmt_Warnung_LastZuGering", resourceCulture);
            }
        }
        
        public static string License_NoMachineCode {
            get {
                return ResourceManager.GetString("License_NoMachineCode", resourceCulture);
            }
        }
        
        public static string License_Status_AnonymouslyLicensed {
            get {
                return ResourceManager.GetString("License_Status_AnonymouslyLicensed", resourceCulture);
            }
        }
        
        public static string License_Status_DaysRemeining {
            get {
                return ResourceManager.GetString("License_Status_DaysRemeining", resourceCulture);
            }
        }
        
        public static string License_Status_EvaluationLicense {
            get {
                return ResourceManager.GetString("License_Status_EvaluationLicense", resourceCulture);
            }
        }
        
        public static string License_Status_ExpirationSuffix {
            get {
                return ResourceManager.GetString("License_Status_ExpirationSuffix", resourceCulture);
            }
        }
        
        public static string License_Status_Licensed {
            get {
                return ResourceManager.GetString("License_Status_Licensed", resourceCulture);
            }
        }
        
        public static string License_Status_NoValidLicense {
            get {
                return ResourceManager.GetString("License_Status_NoValidLicense", resourceCulture);
            }
        }
        
        public static string LicenseDialog_Lizenzbedingungen {
            get {
                return ResourceManager.GetString("LicenseDialog_Lizenzbedingungen", resourceCulture);
            }
        }
        
        public static string LicenseDialog_LizenzDeaktivieren {
            get {
                return ResourceManager.GetString("LicenseDialog_LizenzDeaktivieren", resourceCulture);
            }
        }
        
        public static string LicenseDialog_LizenzInfo {
            get {
                return ResourceManager.GetString("LicenseDialog_LizenzInfo", resourceCulture);
            }
        }
        
        public static string LicenseDialog_NochmalVersuchen {
            get {
                return ResourceManager.GetString("LicenseDialog_NochmalVersuchen", resourceCulture);
            }
        }
        
        public static string LicenseDialog_Schließen {
            get {
                return ResourceManager.GetString("LicenseDialog_Schließen", resourceCulture);
            }
        }
        
        public static string LicenseDialog_ServerUnreachable {
            get {
                return ResourceManager.GetString("LicenseDialog_ServerUnreachable", resourceCulture);
            }
        }
        
        public static string LicenseDialog_Title {
            get {
                return ResourceManager.GetString("LicenseDialog_Title", resourceCulture);
            }
        }
        
        public static string LicenseDialogViewModel_Change_Caption {
            get {
                return ResourceManager.GetString("LicenseDialogViewModel_Change_Caption", resourceCulture);
            }
        }
        
        public static string LicenseDialogViewModel_Change_Message {
            get {
                return ResourceManager.GetString("LicenseDialogViewModel_Change_Message", resourceCulture);
            }
        }
        
        public static string LicenseDialogViewModel_ChangeButton_Text_Change {
            get {
                return ResourceManager.GetString("LicenseDialogViewModel_ChangeButton_Text_Change", resourceCulture);
            }
        }
        
        public static string LicenseDialogViewModel_ChangeButton_Text_Enter {
            get {
                return ResourceManager.GetString("LicenseDialogViewModel_ChangeButton_Text_Enter", resourceCulture);
            }
        }
        
        public static string LicenseDialogViewModel_Deactivate_Caption {
            get {
                return ResourceManager.GetString("LicenseDialogViewModel_Deactivate_Caption", resourceCulture);
            }
        }
        
        public static string LicenseDialogViewModel_Deactivate_Message {
            get {
                return ResourceManager.GetString("LicenseDialogViewModel_Deactivate_Message", resourceCulture);
            }
        }
        
        public static string LicenseDialogViewModel_SerialNumber {
            get {
                return ResourceManager.GetString("LicenseDialogViewModel_SerialNumber", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_Elasto100 {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_Elasto100", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_Elasto100_ForIso {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_Elasto100_ForIso", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_ElastoLoad {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_ElastoLoad", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_ElastoLoad_ForIso {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_ElastoLoad_ForIso", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_EmptyValue {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_EmptyValue", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_Gewicht {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_Gewicht", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_NoData {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_NoData", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_Number_Format {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_Number_Format", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_SignedProzent {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_SignedProzent", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_Stato100 {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_Stato100", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_Stato100_ForIso {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_Stato100_ForIso", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_StatoLoad {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_StatoLoad", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_StatoLoad_ForIso {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_StatoLoad_ForIso", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_Title {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_Title", resourceCulture);
            }
        }
        
        public static string LoadedJumpReportModel_Trainingskapazität {
            get {
                return ResourceManager.GetString("LoadedJumpReportModel_Trainingskapazität", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_FirstAction_Caption {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_FirstAction_Caption", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_FirstAction_DeleteFailed {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_FirstAction_DeleteFailed", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_FirstAction_Elasto {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_FirstAction_Elasto", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_FirstAction_Message {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_FirstAction_Message", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_FirstAction_Stato {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_FirstAction_Stato", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_FirstAction_StatusText {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_FirstAction_StatusText", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_Last {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_Last", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_ProfilSeries_Elasto100 {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_ProfilSeries_Elasto100", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_ProfilSeries_ElastoLoad {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_ProfilSeries_ElastoLoad", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_ProfilSeries_Stato100 {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_ProfilSeries_Stato100", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_ProfilSeries_StatoLoad {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_ProfilSeries_StatoLoad", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_Todo_Elasto100 {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_Todo_Elasto100", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_Todo_ElastoLoad {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_Todo_ElastoLoad", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_Todo_Other {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_Todo_Other", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_Todo_Recent {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_Todo_Recent", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_Todo_Recommended {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_Todo_Recommended", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_Todo_Stato100 {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_Todo_Stato100", resourceCulture);
            }
        }
        
        public static string LoadedJumpTestModule_Todo_StatoLoad {
            get {
                return ResourceManager.GetString("LoadedJumpTestModule_Todo_StatoLoad", resourceCulture);
            }
        }
        
        public static string LoginDialog_Abbrechen {
            get {
                return ResourceManager.GetString("LoginDialog_Abbrechen", resourceCulture);
            }
        }
        
        public static string LoginDialog_Anmelden {
            get {
                return ResourceManager.GetString("LoginDialog_Anmelden", resourceCulture);
            }
        }
        
        public static string LoginDialog_Benutzername {
            get {
                return ResourceManager.GetString("LoginDialog_Benutzername", resourceCulture);
            }
        }
        
        public static string LoginDialog_CyccessBeenden {
            get {
                return ResourceManager.GetString("LoginDialog_CyccessBeenden", resourceCulture);
            }
        }
        
        public static string LoginDialog_Passwort {
            get {
                return ResourceManager.GetString("LoginDialog_Passwort", resourceCulture);
            }
        }
        
        public static string LoginDialog_Title {
            get {
                return ResourceManager.GetString("LoginDialog_Title", resourceCulture);
            }
        }
        
        public static string MainViewModel_AthletBereitsGeöffnet_Caption {
            get {
                return ResourceManager.GetString("MainViewModel_AthletBereitsGeöffnet_Caption", resourceCulture);
            }
        }
        
        public static string MainViewModel_AthletBereitsGeöffnet_Message_Satz1_Bekannt {
            get {
                return ResourceManager.GetString("MainViewModel_AthletBereitsGeöffnet_Message_Satz1_Bekannt", resourceCulture);
            }
        }
        
        public static string MainViewModel_AthletBereitsGeöffnet_Message_Satz1_Unbekannt {
            get {
                return ResourceManager.GetString("MainViewModel_AthletBereitsGeöffnet_Message_Satz1_Unbekannt", resourceCulture);
            }
        }
        
        public static string MainViewModel_AthletBereitsGeöffnet_Message_Satz2_Männlich {
            get {
                return ResourceManager.GetString("MainViewModel_AthletBereitsGeöffnet_Message_Satz2_Männlich", resourceCulture);
            }
        }
        
        public static string MainViewModel_AthletBereitsGeöffnet_Message_Satz2_Weiblich {
            get {
                return ResourceManager.GetString("MainViewModel_AthletBereitsGeöffnet_Message_Satz2_Weiblich", resourceCulture);
            }
        }
        
        public static string MainViewModel_BusyText_AthleteList {
            get {
                return ResourceManager.GetString("MainViewModel_BusyText_AthleteList", resourceCulture);
            }
        }
        
        public static string MainViewModel_BusyText_Default {
            get {
                return ResourceManager.GetString("MainViewModel_BusyText_Default", resourceCulture);
            }
        }
        
        public static string MainViewModel_BusyText_LoadAthlete {
            get {
                return ResourceManager.GetString("MainViewModel_BusyText_LoadAthlete", resourceCulture);
            }
        }
        
        public static string MainViewModel_ErrorEvent_Caption {
            get {
                return ResourceManager.GetString("MainViewModel_ErrorEvent_Caption", resourceCulture);
            }
        }
        
        public static string MainViewModel_ErrorEvent_Message {
            get {
                return ResourceManager.GetString("MainViewModel_ErrorEvent_Message", resourceCulture);
            }
        }
        
        public static string MainViewModel_Tab_Gruppenanalyse_SubHeader {
            get {
                return ResourceManager.GetString("MainViewModel_Tab_Gruppenanalyse_SubHeader", resourceCulture);
            }
        }
        
        public static string MainViewModel_Tab_Header {
            get {
                return ResourceManager.GetString("MainViewModel_Tab_Header", resourceCulture);
            }
        }
        
        public static string MainViewModel_Tab_SubHeader {
            get {
                return ResourceManager.GetString("MainViewModel_Tab_SubHeader", resourceCulture);
            }
        }
        
        public static string MainWindow_Statusleiste {
            get {
                return ResourceManager.GetString("MainWindow_Statusleiste", resourceCulture);
            }
        }
        
        public static string MainWindow_Title {
            get {
                return ResourceManager.GetString("MainWindow_Title", resourceCulture);
            }
        }
        
        public static string MeasureModel_CannotMeasure {
            get {
                return ResourceManager.GetString("MeasureModel_CannotMeasure", resourceCulture);
            }
        }
        
        public static string MeasureModel_CannotOpenDevice {
            get {
                return ResourceManager.GetString("MeasureModel_CannotOpenDevice", resourceCulture);
            }
        }
        
        public static string MeasureModel_MeasuringButNoValues {
            get {
                return ResourceManager.GetString("MeasureModel_MeasuringButNoValues", resourceCulture);
            }
        }
        
        public static string MeasureModel_MeasuringStopped {
            get {
                return ResourceManager.GetString("MeasureModel_MeasuringStopped", resourceCulture);
            }
        }
        
        public static string MeasureModel_MeasuringStoppingBecauseOfError {
            get {
                return ResourceManager.GetString("MeasureModel_MeasuringStoppingBecauseOfError", resourceCulture);
            }
        }
        
        public static string MeasureModel_NoDeviceFound {
            get {
                return ResourceManager.GetString("MeasureModel_NoDeviceFound", resourceCulture);
            }
        }
        
        public static string MeasureModel_OpeningDevice {
            get {
                return ResourceManager.GetString("MeasureModel_OpeningDevice", resourceCulture);
            }
        }
        
        public static string MeasureModel_Syncing {
            get {
                return ResourceManager.GetString("MeasureModel_Syncing", resourceCulture);
            }
        }
        
        public static string MessButton_ToolTip {
            get {
                return ResourceManager.GetString("MessButton_ToolTip", resourceCulture);
            }
        }
        
        public static string MigrateFromCycToCyc2Dialog_DatenkbankUpdateLäuft {
            get {
                return ResourceManager.GetString("MigrateFromCycToCyc2Dialog_DatenkbankUpdateLäuft", resourceCulture);
            }
        }
        
        public static string MigrateFromCycToCyc2Dialog_Schließen {
            get {
                return ResourceManager.GetString("MigrateFromCycToCyc2Dialog_Schließen", resourceCulture);
            }
        }
        
        public static string MigrateFromCycToCyc2Dialog_Title {
            get {
                return ResourceManager.GetString("MigrateFromCycToCyc2Dialog_Title", resourceCulture);
            }
        }
        
        public static string MigrateFromCycToCyc2Dialog_ÜbertrageneAthleten {
            get {
                return ResourceManager.GetString("MigrateFromCycToCyc2Dialog_ÜbertrageneAthleten", resourceCulture);
            }
        }
        
        public static string MigrateFromCycToCyc2Dialog_ÜbertrageneBenutzer {
            get {
                return ResourceManager.GetString("MigrateFromCycToCyc2Dialog_ÜbertrageneBenutzer", resourceCulture);
            }
        }
        
        public static string MigrateFromCycToCyc2Dialog_ÜbertrageneTests {
            get {
                return ResourceManager.GetString("MigrateFromCycToCyc2Dialog_ÜbertrageneTests", resourceCulture);
            }
        }
        
        public static string MigrateFromCycToCyc2Dialog_ÜbertrageneTrainings {
            get {
                return ResourceManager.GetString("MigrateFromCycToCyc2Dialog_ÜbertrageneTrainings", resourceCulture);
            }
        }
        
        public static string ModelTools_WeekDescription_KW {
            get {
                return ResourceManager.GetString("ModelTools_WeekDescription_KW", resourceCulture);
            }
        }
        
        public static string ModelTools_WeekDescription_OneMonth {
            get {
                return ResourceManager.GetString("ModelTools_WeekDescription_OneMonth", resourceCulture);
            }
        }
        
        public static string ModelTools_WeekDescription_TwoMonths {
            get {
                return ResourceManager.GetString("ModelTools_WeekDescription_TwoMonths", resourceCulture);
            }
        }
        
        public static string Monatsansicht_AlleAuswählen_Kontextmenü {
            get {
                return ResourceManager.GetString("Monatsansicht_AlleAuswählen_Kontextmenü", resourceCulture);
            }
        }
        
        public static string Monatsansicht_Einfügen_Kontextmenü {
            get {
                return ResourceManager.GetString("Monatsansicht_Einfügen_Kontextmenü", resourceCulture);
            }
        }
        
        public static string Monatsansicht_Header {
            get {
                return ResourceManager.GetString("Monatsansicht_Header", resourceCulture);
            }
        }
        
        public static string Monatsansicht_Kopieren_Kontextmenü {
            get {
                return ResourceManager.GetString("Monatsansicht_Kopieren_Kontextmenü", resourceCulture);
            }
        }
        
        public static string Monatsansicht_Löschen_Kontextmenü {
            get {
                return ResourceManager.GetString("Monatsansicht_Löschen_Kontextmenü", resourceCulture);
            }
        }
        
        public static string Monatsansicht_MONAT {
            get {
                return ResourceManager.GetString("Monatsansicht_MONAT", resourceCulture);
            }
        }
        
        public static string Monatsansicht_MonatUndJahr_EinJahr {
            get {
                return ResourceManager.GetString("Monatsansicht_MonatUndJahr_EinJahr", resourceCulture);
            }
        }
        
        public static string Monatsansicht_MonatUndJahr_ZweiJahre {
            get {
                return ResourceManager.GetString("Monatsansicht_MonatUndJahr_ZweiJahre", resourceCulture);
            }
        }
        
        public static string Monatsansicht_MonatUndJahrKW {
            get {
                return ResourceManager.GetString("Monatsansicht_MonatUndJahrKW", resourceCulture);
            }
        }
        
        public static string Monatsansicht_NeuePhase_Kontextmenü {
            get {
                return ResourceManager.GetString("Monatsansicht_NeuePhase_Kontextmenü", resourceCulture);
            }
        }
        
        public static string Monatsansicht_NeuePhase_ToolTip {
            get {
                return ResourceManager.GetString("Monatsansicht_NeuePhase_ToolTip", resourceCulture);
            }
        }
        
        public static string Monatsansicht_NeuerGeplanterTest_Kontextmenü {
            get {
                return ResourceManager.GetString("Monatsansicht_NeuerGeplanterTest_Kontextmenü", resourceCulture);
            }
        }
        
        public static string Monatsansicht_NeuerGeplanterTest_ToolTip {
            get {
                return ResourceManager.GetString("Monatsansicht_NeuerGeplanterTest_ToolTip", resourceCulture);
            }
        }
        
        public static string Monatsansicht_NeuerTermin_Kontextmenü {
            get {
                return ResourceManager.GetString("Monatsansicht_NeuerTermin_Kontextmenü", resourceCulture);
            }
        }
        
        public static string Monatsansicht_NeuerTermin_ToolTip {
            get {
                return ResourceManager.GetString("Monatsansicht_NeuerTermin_ToolTip", resourceCulture);
            }
        }
        
        public static string Monatsansicht_NeuerWettkampf_Kontextmenü {
            get {
                return ResourceManager.GetString("Monatsansicht_NeuerWettkampf_Kontextmenü", resourceCulture);
            }
        }
        
        public static string Monatsansicht_NeuerWettkampf_ToolTip {
            get {
                return ResourceManager.GetString("Monatsansicht_NeuerWettkampf_ToolTip", resourceCulture);
            }
        }
        
        public static string Monatsansicht_NeueTrainingseinheit_Kontextmenü {
            get {
                return ResourceManager.GetString("Monatsansicht_NeueTrainingseinheit_Kontextmenü", resourceCulture);
            }
        }
        
        public static string Monatsansicht_NeueTrainingseinheit_ToolTip {
            get {
                return ResourceManager.GetString("Monatsansicht_NeueTrainingseinheit_ToolTip", resourceCulture);
            }
        }
        
        public static string Monatsansicht_ProfessorButton_Aktualisieren {
            get {
                return ResourceManager.GetString("Monatsansicht_ProfessorButton_Aktualisieren", resourceCulture);
            }
        }
        
        public static string Monatsansicht_ProfessorButton_Aktuell {
            get {
                return ResourceManager.GetString("Monatsansicht_ProfessorButton_Aktuell", resourceCulture);
            }
        }
        
        public static string Monatsansicht_ProfessorButton_AutoplanNurVierWochen {
            get {
                return ResourceManager.GetString("Monatsansicht_ProfessorButton_AutoplanNurVierWochen", resourceCulture);
            }
        }
        
        public static string Monatsansicht_ProfessorButton_HinterDemPlanungszeitraum {
            get {
                return ResourceManager.GetString("Monatsansicht_ProfessorButton_HinterDemPlanungszeitraum", resourceCulture);
            }
        }
        
        public static string Monatsansicht_ProfessorButton_NeuBerechnen {
            get {
                return ResourceManager.GetString("Monatsansicht_ProfessorButton_NeuBerechnen", resourceCulture);
            }
        }
        
        public static string Monatsansicht_ProfessorButton_VorDemPlanungszeitraum {
            get {
                return ResourceManager.GetString("Monatsansicht_ProfessorButton_VorDemPlanungszeitraum", resourceCulture);
            }
        }
        
        public static string Monatsansicht_Status_MehrereTrainingseinheiten {
            get {
                return ResourceManager.GetString("Monatsansicht_Status_MehrereTrainingseinheiten", resourceCulture);
            }
        }
        
        public static string Monatsansicht_Trainingseinstellungen_ToolTip {
            get {
                return ResourceManager.GetString("Monatsansicht_Trainingseinstellungen_ToolTip", resourceCulture);
            }
        }
        
        public static string Monatsansicht_TrainingsplanDrucken_ToolTip {
            get {
                return ResourceManager.GetString("Monatsansicht_TrainingsplanDrucken_ToolTip", resourceCulture);
            }
        }
        
        public static string Monatsansicht_TrainingsplanExportieren_ToolTip {
            get {
                return ResourceManager.GetString("Monatsansicht_TrainingsplanExportieren_ToolTip", resourceCulture);
            }
        }
        
        public static string Monatsansicht_VorlageErstellen_Kontextmenü {
            get {
                return ResourceManager.GetString("Monatsansicht_VorlageErstellen_Kontextmenü", resourceCulture);
            }
        }
        
        public static string Monatsansicht_WOCHE {
            get {
                return ResourceManager.GetString("Monatsansicht_WOCHE", resourceCulture);
            }
        }
    }
}

namespace ObraNex.MAT {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen vorzunehmen, bearbeiten Sie die .ResX-Datei und führen Sie ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class Strings {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die faktorübergreifend ist.
        /// </summary>
        public static string GruppenanalyseFitnessView_Balance_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(49822), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Belastungshäufigkeit ist.
        /// </summary>
        public static string GruppenanalyseFitnessView_Belastungsbereich_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(49905), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die bis ist.
        /// </summary>
        public static string GruppenanalyseFitnessView_Bis {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50008), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fitnesstest ist.
        /// </summary>
        public static string GruppenanalyseFitnessView_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50067), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trainingskapazität ist.
        /// </summary>
        public static string GruppenanalyseFitnessView_Trainingskapazität_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50132), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die von ist.
        /// </summary>
        public static string GruppenanalyseFitnessView_Von {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50237), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fitness ist.
        /// </summary>
        public static string GruppenanalyseMenu_Fitness {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50296), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fitnesstest der Gruppe wird angezeigt ist.
        /// </summary>
        public static string GruppenanalyseMenu_Fitness_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50349), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kalender ist.
        /// </summary>
        public static string GruppenanalyseMenu_Kalender {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50418), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppenplanung wird angezeigt ist.
        /// </summary>
        public static string GruppenanalyseMenu_Kalender_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50473), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Profil ist.
        /// </summary>
        public static string GruppenanalyseMenu_Profil {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50544), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Profilanalyse der Gruppe wird angezeigt ist.
        /// </summary>
        public static string GruppenanalyseMenu_Profil_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50595), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Leistungsniveau ist.
        /// </summary>
        public static string GruppenanalyseProfilAbsolutViewModel_DataPoint_Name {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50662), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0:dd.MM.yyyy} ist.
        /// </summary>
        public static string GruppenanalyseProfilAbsolutViewModel_TestDatum_Format {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50765), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehlender Test ist.
        /// </summary>
        public static string GruppenanalyseProfilAbsolutViewModel_TestDatum_KeinTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50872), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die % vom Mittelwert ist.
        /// </summary>
        public static string GruppenanalyseProfilRelativView_ProzentVomMittelwert {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(50983), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die % Mittelwert ist.
        /// </summary>
        public static string GruppenanalyseProfilRelativViewModel_DataPoint_Name {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(51088), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0:dd.MM.yyyy} ist.
        /// </summary>
        public static string GruppenanalyseProfilRelativViewModel_TestDatum_Format {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(51191), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehlender Test ist.
        /// </summary>
        public static string GruppenanalyseProfilRelativViewModel_TestDatum_KeinTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(51298), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Leistungsniveau ist.
        /// </summary>
        public static string GruppenanalyseProfilView_Absolut_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(51409), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die bis ist.
        /// </summary>
        public static string GruppenanalyseProfilView_Bis {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(51490), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Profil ist.
        /// </summary>
        public static string GruppenanalyseProfilView_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(51547), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die % vom Mittelwert ist.
        /// </summary>
        public static string GruppenanalyseProfilView_Relativ_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(51610), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die von ist.
        /// </summary>
        public static string GruppenanalyseProfilView_Von {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(51691), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die % vom Zielwert ist.
        /// </summary>
        public static string GruppenanalyseProfilView_Zielwert_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(51748), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die % vom Zielwert ist.
        /// </summary>
        public static string GruppenanalyseProfilZielwertView_ProzentVomZielwert {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(51831), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die % Zielwert ist.
        /// </summary>
        public static string GruppenanalyseProfilZielwertViewModel_DataPoint_Name {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(51934), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0:dd.MM.yyyy} ist.
        /// </summary>
        public static string GruppenanalyseProfilZielwertViewModel_TestDatum_Format {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(52039), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehlender Test ist.
        /// </summary>
        public static string GruppenanalyseProfilZielwertViewModel_TestDatum_KeinTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(52148), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktualisieren ist.
        /// </summary>
        public static string GruppenanalyseViewModel_WaitIndicator_Text {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(52261), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppe ist.
        /// </summary>
        public static string GruppenplanerView_HeaderTopRight {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(52346), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kategorieverteilung ist.
        /// </summary>
        public static string GruppenplanerView_Kategorieverteilung_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(52411), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Durchschnitt ist.
        /// </summary>
        public static string GruppenplanerView_Kompaß_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(52502), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Betrachtungszeitraum ist.
        /// </summary>
        public static string GruppenplanerView_Legende_Ist {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(52567), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Werteinheitenverteilung ist.
        /// </summary>
        public static string GruppenplanerView_Werteinheiten_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(52626), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analyse- und Trainingsplanung wird gewechselt ist.
        /// </summary>
        public static string GruppenplanerViewModel_Autoplaner_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(52705), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppe {0:dd.MM.yyyy} ist.
        /// </summary>
        public static string GruppenplanerViewModel_GeplanterTestName {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(52788), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Phase ist.
        /// </summary>
        public static string GruppenplanerViewModel_PhaseName_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(52869), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fitnesstest ist.
        /// </summary>
        public static string GruppenplanerViewModel_TerminName_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(52950), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Übung wurde mit den aktuellen Kategorieeinstellungen eingefügt der &lt;br&gt; Durchschnittswerte können sich dadurch verändern.   ist.
        /// </summary>
        public static string GruppenplanerViewModel_ÜbungEingefügtHinweis {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53033), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bild in Zwischenablage kopieren ist.
        /// </summary>
        public static string ImageAndNoVideoEdit_BildKopieren_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53122), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bild laden ist.
        /// </summary>
        public static string ImageAndNoVideoEdit_BildLaden_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53203), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bild aus Zwischenablage einfügen ist.
        /// </summary>
        public static string ImageAndNoVideoEdit_Einfügen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53278), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis ist.
        /// </summary>
        public static string ImageAndNoVideoEdit_KeinZweitesBild {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53351), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ab der Professional- bzw. Premium-Version&lt;br&gt; kann für eine Übung auch ein Zweitbild hinterlegt werden.&lt;br&gt;&lt;br&gt;Klicken Sie auf kaufen, um die Version wechseln zu können..
        /// </summary>
        public static string ImageAndNoVideoEdit_KeinZweitesBild_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53422), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bild entfernen ist.
        /// </summary>
        public static string ImageAndNoVideoEdit_Löschen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53509), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Video aus Zwischenablage einfügen ist.
        /// </summary>
        public static string ImageAndVideoEdit_Einfügen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53580), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Video in Zwischenablage kopieren ist.
        /// </summary>
        public static string ImageAndVideoEdit_Kopieren_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53649), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Video laden ist.
        /// </summary>
        public static string ImageAndVideoEdit_Laden_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53718), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Video entfernen ist.
        /// </summary>
        public static string ImageAndVideoEdit_Löschen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53781), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pause ist.
        /// </summary>
        public static string ImageAndVideoEdit_Pause {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53848), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Video abspielen ist.
        /// </summary>
        public static string ImageAndVideoEdit_VideoAbspielen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53895), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Video zur Übung hinzufügen ist.
        /// </summary>
        public static string ImageAndVideoEdit_VideoFehlt_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(53976), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen ist.
        /// </summary>
        public static string ImportFromCycView_Abbrechen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54049), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Gruppen ist.
        /// </summary>
        public static string ImportFromCycView_AlleGruppen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54104), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Personen ist.
        /// </summary>
        public static string ImportFromCycView_AllePersonen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54163), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Untergruppen ist.
        /// </summary>
        public static string ImportFromCycView_AlleUntergruppen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54224), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorhandene Tests und vorhandene Trainings bei allen importierten Personen löschen ist.
        /// </summary>
        public static string ImportFromCycView_BestehendeTermineLöschen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54293), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einstellungen ist.
        /// </summary>
        public static string ImportFromCycView_Einstellungen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54378), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppe ist.
        /// </summary>
        public static string ImportFromCycView_Gruppe {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54441), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppeneinstellungen aller importierten Gruppen mit denen von Performance-CYC überschreiben ist.
        /// </summary>
        public static string ImportFromCycView_GruppeneinstellungenÜberschreiben {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54490), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Importieren ist.
        /// </summary>
        public static string ImportFromCycView_Importieren {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54593), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Importierte Trainings ist.
        /// </summary>
        public static string ImportFromCycView_ImportierteDaten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54652), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Importierte personen ist.
        /// </summary>
        public static string ImportFromCycView_ImportiertePersonen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54721), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Importierte tests ist.
        /// </summary>
        public static string ImportFromCycView_ImportierteTests {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54796), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Importierte trainings ist.
        /// </summary>
        public static string ImportFromCycView_ImportierteTrainings {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54865), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Import läuft. Warten Sie bitte. ist.
        /// </summary>
        public static string ImportFromCycView_ImportLäuft {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(54942), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine Daten importiert (ggf. gibt es keine neuen Testdaten). ist.
        /// </summary>
        public static string ImportFromCycView_KeineDatenImportiert {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55001), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ok ist.
        /// </summary>
        public static string ImportFromCycView_Ok {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55078), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Person(en) wählen: ist.
        /// </summary>
        public static string ImportFromCycView_PersonenWählen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55119), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erster Test ist.
        /// </summary>
        public static string ImportFromCycView_Spalte_ErsterTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55184), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Letzter Test ist.
        /// </summary>
        public static string ImportFromCycView_Spalte_LetzterTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55255), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ist.
        /// </summary>
        public static string ImportFromCycView_Spalte_Name {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55328), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl Tests ist.
        /// </summary>
        public static string ImportFromCycView_Spalte_Tests {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55387), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl Trainings ist.
        /// </summary>
        public static string ImportFromCycView_Spalte_Trainings {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55448), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tests gesamt ist.
        /// </summary>
        public static string ImportFromCycView_TestsGesamt {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55517), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Training importieren ist.
        /// </summary>
        public static string ImportFromCycView_TrainingImportieren {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55576), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trainings gesamt ist.
        /// </summary>
        public static string ImportFromCycView_TrainingsGesamt {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55651), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Untergruppe ist.
        /// </summary>
        public static string ImportFromCycView_Untergruppe {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55718), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeitraum ist.
        /// </summary>
        public static string ImportFromCycView_Zeitraum {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55777), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zu importieren ist.
        /// </summary>
        public static string ImportFromCycView_ZuImportieren {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55830), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suche in historischen Sportlerdaten ist.
        /// </summary>
        public static string ImportFromCycViewModel_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55893), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Person {0} wurde importiert .
        /// </summary>
        public static string ImportPageViewModel_Log_Template {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(55950), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} _ ({1}) ist.
        /// </summary>
        public static string ImportPersonViewModel_Name_Template {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56015), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Importierter Personenname ist.
        /// </summary>
        public static string ImportSummaryPersonViewModel_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56086), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen ist.
        /// </summary>
        public static string ImportWorkoutTemplatesView_Abbrechen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56155), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestehende Trainingsvorlagen überschreiben ist.
        /// </summary>
        public static string ImportWorkoutTemplatesView_BestehendeÜberschreiben {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56228), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dateiname ist.
        /// </summary>
        public static string ImportWorkoutTemplatesView_Dateiname {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56329), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trainingsvorlagen importieren ist.
        /// </summary>
        public static string ImportWorkoutTemplatesView_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56402), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorlagen importieren ist.
        /// </summary>
        public static string ImportWorkoutTemplatesView_VorlagenImportieren {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56467), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ziele ist.
        /// </summary>
        public static string ImportWorkoutTemplatesView_Ziele {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56560), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ziel ist.
        /// </summary>
        public static string ImportWorkoutTemplatesViewModel_Ziel {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56625), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Handbuch ansehen ist.
        /// </summary>
        public static string InfoDialog_Handbuch {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56698), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenzstatus ist.
        /// </summary>
        public static string InfoDialog_Lizenz {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56737), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Log-Dateien öffnen ist.
        /// </summary>
        public static string InfoDialog_LogDateien {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56772), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verwendete Open-Source-Komponenten ist.
        /// </summary>
        public static string InfoDialog_OpenSourceKomponenten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56815), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schließen ist.
        /// </summary>
        public static string InfoDialog_Schließen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56880), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Info zu MAT ist.
        /// </summary>
        public static string InfoDialog_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56921), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl Übungen: ist.
        /// </summary>
        public static string InfoTrainingseinheit_Belastungsbereich_AnzahlÜbungen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(56954), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis: Weicht der Belastungsbereich der Übung stark von dem der Trainingseinheit ab, wird dieser entsprechend Ihrer eingestellten Intensität und der vergangenen Zeit bis zum nächsten Test eingeordnet.    ist.
        /// </summary>
        public static string InfoTrainingseinheit_Belastungsbereich_Info {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57059), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trainingseinheitenvorlage ist.
        /// </summary>
        public static string InfoTrainingseinheit_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57146), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die zuletzt verwendet: {0:dd.MM.yyyy} ist.
        /// </summary>
        public static string InfoTrainingseinheit_LetzteVerwendung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57201), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis: Übungen aus mehreren Belastungsbereichen implementieren eine Mischkategorie. Der Belastungsbereich der Trainingseinheit ist die anteilige Zuordnung aus den Übungen   ist.
        /// </summary>
        public static string InfoTrainingseinheit_Mischkategorie {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57276), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine Einsatz im  Training ist.
        /// </summary>
        public static string InfoTrainingseinheit_NichtVerwendet {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57347), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis: Es gibt eine neue Version der Trainingseinheitenvorlage.&lt;br&gt;Bitte laden Sie die Trainingseinheitenvorlage.    ist.
        /// </summary>
        public static string InfoTrainingseinheit_Vorlagenabweichung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57418), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Werteinheiten ({0}) der Übung sind von der Verteilung ausgeschlossen.     ist.
        /// </summary>
        public static string InfoTrainingseinheit_Werteinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57497), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Belastungsbereiche ist.
        /// </summary>
        public static string InfoTrainingseinheitView_Belastungsbereiche {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57566), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spalteninhalte können durch Drag&amp;Drop ausgetauscht werden ist.
        /// </summary>
        public static string InfoTrainingseinheitView_HinzufügenHinweis {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57653), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berastungsbereich ist.
        /// </summary>
        public static string InfoÜbung_Belastungsbereich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57738), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übungsvorlage ist.
        /// </summary>
        public static string InfoÜbung_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57793), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die zuletzt verwendet: {0:dd.MM.yyyy} ist.
        /// </summary>
        public static string InfoÜbung_LetzteVerwendung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57826), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die zuletzt verwendet: {0:dd.MM.yyyy} &lt;br/&gt; in {1} ist.
        /// </summary>
        public static string InfoÜbung_LetzteVerwendungMitInfo {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57879), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine Einsatz im Training ist.
        /// </summary>
        public static string InfoÜbung_NichtVerwendet {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57946), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spezifische Übung ist.
        /// </summary>
        public static string InfoÜbung_Spezifisch {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(57995), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ausführung ist.
        /// </summary>
        public static string InfoÜbungView_Ausführung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58036), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Belastungsbereiche ist.
        /// </summary>
        public static string InfoÜbungView_Belastungsbereich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58085), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gerät, Bewegungsform, Gelenk, Video ist.
        /// </summary>
        public static string InfoÜbungView_Gerät {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58148), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spalteninhalte können durch Drag&amp;Drop ausgetauscht werden ist.
        /// </summary>
        public static string InfoÜbungView_HinzufügenHinweis {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58187), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Motorik ist.
        /// </summary>
        public static string InfoÜbungView_Motorik {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58250), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 10% - 50% ist.
        /// </summary>
        public static string InfoZeitraum_Belastung_10ProzentBis50Prozent {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58293), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 50% - 90% ist.
        /// </summary>
        public static string InfoZeitraum_Belastung_50ProzentBis90Prozent {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58382), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die über 90% ist.
        /// </summary>
        public static string InfoZeitraum_Belastung_Über90Prozent {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58471), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt; 10% ist.
        /// </summary>
        public static string InfoZeitraum_Belastung_Unter10Prozent {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58544), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zu hoch ist.
        /// </summary>
        public static string InfoZeitraum_Belastungsabweichung_High {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58619), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zu gering ist.
        /// </summary>
        public static string InfoZeitraum_Belastungsabweichung_Low {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58696), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ok ist.
        /// </summary>
        public static string InfoZeitraum_Belastungsabweichung_Ok {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58771), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0:MMMM} {1} - {2:MMMM} {3} ist.
        /// </summary>
        public static string InfoZeitraum_Header_DifferentYears {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58844), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0:dd} - {1:dd} {1:MMMM yyyy} ist.
        /// </summary>
        public static string InfoZeitraum_Header_SameMonth {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58913), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0:dd.MM} - {1:dd.MM} {1:yyyy} ist.
        /// </summary>
        public static string InfoZeitraum_Header_SameYear {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(58972), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kategorieabweichung ist.
        /// </summary>
        public static string InfoZeitraum_Kategorieabweichung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59029), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kategorieverteilung ist ausgeglichen.&lt;br&gt;&lt;br&gt;Die Mindestansprüche des Belastungsbereiches pro Kategorie für die nächste Einheit wurden in der Vergangenheit erreicht.   ist.
        /// </summary>
        public static string InfoZeitraum_Kategorieabweichung_Ok {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59094), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorhersagehinweis ist.
        /// </summary>
        public static string InfoZeitraum_Planungshinweis {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59165), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Trainingsplanung wurde nach aktuellem Wissensstand als erfolgscheinend bewertet.   ist.
        /// </summary>
        public static string InfoZeitraum_Planungshinweis_Ok {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59222), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Startzeit der nächsten Testeinheit ist zu weit in der Vergangenheit terminiert. Bitte Verschieben Sie den Starttermin nach vorn oder historisieren Sie den Prozess ab Einheit 1.
        /// </summary>
        public static string InfoZeitraum_Planungshinweis_StartIstZuLangeHer {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59285), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der letzte Test wurde länger als sechs Wochen vor dem Starttermin nach der Trainingseinheit durchgeführt.&lt;br&gt;Nächster Test sollte spätestens sechs Wochen nach dem letzten Maximaltest stattfinden, da sonst die&lt;br&gt;Alarmkriterien der Programmbewertung ggf. fehlerhaft sind.
        /// </summary>
        public static string InfoZeitraum_Planungshinweis_TestÄlterAlsSechsWochen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59380), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das geplante Pensum weicht von der Vorlage aus folgenden Gründen ab: &lt;br&gt;&lt;br&gt;- Mehr als 18 Trainingseinheiten eingeplant.    ist.
        /// </summary>
        public static string InfoZeitraum_Planungshinweis_ZuVieleWerteinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59485), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kategorieschwerpunkt ist.
        /// </summary>
        public static string InfoZeitraum_Schwerpunkt {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59584), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schwerpunktsetzung ist ausgeglichen.&lt;br&gt;&lt;br&gt;Kriterien für eine ausgeglichene Verteilung der Kategorien sind:&lt;br&gt;- Die Belastung in den letzten drei Wochen erfordert mind. 20% der Einheiten im Bereich Ausbildung.&lt;br&gt;- Die Alarmkriterien entsprechend der Ergänzungswerteanalyse (ÄQUAVIT) sind nicht überschritten.
        /// </summary>
        public static string InfoZeitraum_Schwerpunkt_Ok {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59633), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {4} Übungsdurchgänge in den {2} bzw. {3} Trainingseinheiten.&lt;br&gt;Belastung in den letzten drei Wochen {0:0.00} Pkt../h ist.
        /// </summary>
        public static string InfoZeitraum_Summary_MoreThanOneTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59688), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {3} Übungsdurchgang in den {2} bzw. {3} Trainingseinheiten.&lt;br&gt;Belastung in den letzten drei Wochen {0:0.00} Pkt./h ist.
        /// </summary>
        public static string InfoZeitraum_Summary_SingleTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59761), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} Trainingseinheit(en) ist.
        /// </summary>
        public static string InfoZeitraum_Summary_Trainingseinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59824), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} Übung(en) ist.
        /// </summary>
        public static string InfoZeitraum_Summary_Übungen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59903), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} (letzte Verwendung: {1}) ist.
        /// </summary>
        public static string InfoZeitraum_Summary_Übungsinfo {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(59960), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} Teliligungen an Wettkämpfen ist.
        /// </summary>
        public static string InfoZeitraum_Summary_Wettkämpfe {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60023), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Werteinheiten ist.
        /// </summary>
        public static string InfoZeitraum_Werteinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60086), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine geplanten Trainingseinheiten im Pensum vorhanden.&lt;br&gt;Der Letzte Test wurde am {0:dd.MM.yyyy} durchgeführt ist.
        /// </summary>
        public static string InfoZeitraum_Werteinheiten_KeineTrainingseinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60139), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen ist.
        /// </summary>
        public static string InitScreen_Cancel {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60240), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Administrator anlegen ist.
        /// </summary>
        public static string InitScreen_CreateAdmin {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60275), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank anlegen ist.
        /// </summary>
        public static string InitScreen_CreateDatabase {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60320), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Administrator konnte nicht angelegt werden. Die Passwörter stimmen nicht überein ist.
        /// </summary>
        public static string InitScreen_CreateUserFailed_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60371), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MAT ist.
        /// </summary>
        public static string InitScreen_DisplayText_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60442), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Laden ist.
        /// </summary>
        public static string InitScreen_Laden {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60503), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Login ist.
        /// </summary>
        public static string InitScreen_Login {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60536), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Login fehlgeschlagen ist.
        /// </summary>
        public static string InitScreen_LoginFailed_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60569), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die von Ihnen Eingegebenen Daten stimmen nicht, bitte überprüfen sie diese ist.
        /// </summary>
        public static string InitScreen_LoginFailed_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60630), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank erfolgreich angelegt ist.
        /// </summary>
        public static string InitScreen_NewDatabaseCreated_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60691), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;br/&gt;&lt;br/&gt;Die Datenbank wurde erfolgreich angelegt.&lt;br/&gt;&lt;br/&gt;Bitte geben Sie im folgenden Fenster die Nutzeranmeldedaten des Administrators ein.&lt;br/&gt;Nutzername: Administrator &lt;br/&gt;Passwort einmalig vorgeben und wiederholen.&lt;br/&gt;&lt;br/&gt; ist.
        /// </summary>
        public static string InitScreen_NewDatabaseCreated_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60766), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Passwort ist.
        /// </summary>
        public static string InitScreen_Password {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60841), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Passwort wiederholen ist.
        /// </summary>
        public static string InitScreen_RepeatPassword {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(60880), resourceCulture);
            }
        }
    }
}

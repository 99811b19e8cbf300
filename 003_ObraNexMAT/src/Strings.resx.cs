namespace ObraNex.MAT {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Strings {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AUSFÜHRUNG ähnelt.
        /// </summary>
        public static string SelectUebungDialog_AUSFÜHRUNG {
            // The key is not written as a literal; it is produced by GroupSettings.BatchBuildMenu
            // from the number passed in. Each number must stay paired with this property, because
            // reusing or changing it makes the getter return another entry's text or nothing.
            get {
                // ResourceManager.GetString returns null when no entry with the key exists in the
                // resolved culture or any of its parent cultures, so callers that bind or format
                // this text must tolerate null. When resourceCulture is null, the lookup uses the
                // current UI culture.
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104104), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzeige ändern und Übung bearbeiten ähnelt.
        /// </summary>
        public static string SelectUebungDialog_Bearbeiten_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104163), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BELASTUNG ähnelt.
        /// </summary>
        public static string SelectUebungDialog_BELASTUNG {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104238), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzeige ändern und Übung duplizieren ähnelt.
        /// </summary>
        public static string SelectUebungDialog_Duplizieren_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104295), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GERÄT ähnelt.
        /// </summary>
        public static string SelectUebungDialog_GERÄT {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104372), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übung wählen ähnelt.
        /// </summary>
        public static string SelectUebungDialog_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104421), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die KATEGORIE ähnelt.
        /// </summary>
        public static string SelectUebungDialog_KATEGORIE {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104472), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzeige ändern und Übung löschen ähnelt.
        /// </summary>
        public static string SelectUebungDialog_Löschen_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104529), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MOTORIK ähnelt.
        /// </summary>
        public static string SelectUebungDialog_MOTORIK {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104598), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NAME ähnelt.
        /// </summary>
        public static string SelectUebungDialog_NAME {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104651), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzeige ändern und Neue Übung anlegen ähnelt.
        /// </summary>
        public static string SelectUebungDialog_NeueÜbung_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104698), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nur eigene ähnelt.
        /// </summary>
        public static string SelectUebungDialog_NurEigene {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104771), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Physiol. Kapazität ähnelt.
        /// </summary>
        public static string SelectUebungDialog_Spezifisch {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104828), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übung wählen ähnelt.
        /// </summary>
        public static string SelectUebungDialog_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104887), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle ähnelt.
        /// </summary>
        public static string SelectUebungDialogViewModel_AlleAusführungen {
            // Five "Alle" properties share the same visible German text but use separate keys. A
            // translation can therefore give each its own grammatical form (plural or gender), so
            // they must not be merged into one lookup.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104936), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle ähnelt.
        /// </summary>
        public static string SelectUebungDialogViewModel_AlleBelastungsbereiche {
            // The text matches SelectUebungDialogViewModel_AlleAusführungen, but this property has
            // its own key and so may differ in other cultures.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(105025), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle ähnelt.
        /// </summary>
        public static string SelectUebungDialogViewModel_AlleGeräte {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(105126), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle ähnelt.
        /// </summary>
        public static string SelectUebungDialogViewModel_AlleKategorien {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(105203), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle ähnelt.
        /// </summary>
        public static string SelectUebungDialogViewModel_AlleMotoriken {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(105288), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl Übungen: {0} ähnelt.
        /// </summary>
        public static string SelectUebungDialogViewModel_AnzahlÜbungen {
            // The text carries one placeholder, {0}, so callers must pass it through string.Format
            // with exactly one argument. With no argument, string.Format throws a FormatException.
            // An example call is Format(text, 12), which gives "Anzahl Übungen: 12".
            get {
                // The argument values in this file rise in the same order as the properties. A new
                // entry inserted between two existing ones needs its own unused value; it must not
                // shift the values of its neighbours.
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(105371), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übung löschen ähnelt.
        /// </summary>
        public static string SelectUebungDialogViewModel_DeleteVorlage_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(105454), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie diese Übung wirklich löschen? ähnelt.
        /// </summary>
        public static string SelectUebungDialogViewModel_DeleteVorlage_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(105553), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kopie ähnelt.
        /// </summary>
        public static string SelectUebungDialogViewModel_Kopie_Suffix {
            // The text is appended to a duplicated exercise's name. Any spacing between the name
            // and the suffix comes from the caller, not from this entry.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(105652), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Um Übungen anzulegen, öffnen sie die Vorlagenwahl im Start Menü und duplizieren Sie eine der Vorlagen ähnelt.
        /// </summary>
        public static string SelectUebungDialogViewModel_ÜbungHinzufügenHinweis {
            // The entry is a full sentence with no placeholders, so it is shown as is and never
            // passed through string.Format.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(105733), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bemerkung ähnelt.
        /// </summary>
        public static string SimpleProtocolView_Bemerkung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(105834), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fertig ähnelt.
        /// </summary>
        public static string SimpleProtocolView_Fertig {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(105891), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TRAINING ähnelt.
        /// </summary>
        public static string SimpleProtocolView_Training {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(105942), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis ähnelt.
        /// </summary>
        public static string SimpleProtocolView_Trainingsempfehlung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(105997), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen ähnelt.
        /// </summary>
        public static string SpracheUmschaltenDialog_Abbrechen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106074), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte starten Sie die Anwendung neu, damit die Spracheinstellung gültig werden kann. ähnelt.
        /// </summary>
        public static string SpracheUmschaltenDialog_Hinweis {
            // The text tells the user to restart, which means a language change is not applied to
            // texts already fetched while the app is running.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106141), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ok ähnelt.
        /// </summary>
        public static string SpracheUmschaltenDialog_Ok {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106204), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sprache ähnelt.
        /// </summary>
        public static string SpracheUmschaltenDialog_Sprache {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106257), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sprache umschalten ähnelt.
        /// </summary>
        public static string SpracheUmschaltenDialog_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106320), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktualisieren ähnelt.
        /// </summary>
        public static string StartSeiteMenu_Aktualisieren {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106379), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das aktuell ausgewählte Team aktualisieren ähnelt.
        /// </summary>
        public static string StartSeiteMenu_Aktualisieren_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106436), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbankdatei reparieren ähnelt.
        /// </summary>
        public static string StartSeiteMenu_DatenbankdateiReparieren {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106509), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank öffnen ähnelt.
        /// </summary>
        public static string StartSeiteMenu_DatenbankWechseln {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106588), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eine andere Datenbank öffnen ähnelt.
        /// </summary>
        public static string StartSeiteMenu_DatenbankWechseln_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106653), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank sichern ähnelt.
        /// </summary>
        public static string StartSeiteMenu_DBSichern {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106734), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die aktuell ausgewählte Datenbank sichern HINWEIS: Falls die Datenbank Videos enthält, kann das Sichern der Datenbank sehr lange dauern! ähnelt.
        /// </summary>
        public static string StartSeiteMenu_DBSichern_ToolTip {
            // The tooltip carries two sentences in one entry. Translations must keep both
            // sentences in this single key rather than splitting them across entries.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106783), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank synchronisieren ähnelt.
        /// </summary>
        public static string StartSeiteMenu_DBSynchronisieren {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106848), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Synchronisiert die aktuelle Datenbank unter Verwendung des in der Konfiguration festgelegten Servers. HINWEIS: Falls die Datenbank Videos enthält, kann die Synchronisation sehr lange dauern! ähnelt.
        /// </summary>
        public static string StartSeiteMenu_DBSynchronisieren_ToolTip {
            // The text mentions a server set in the configuration, but this getter only supplies
            // the text; it reads no configuration itself.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106913), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erste Schritte ähnelt.
        /// </summary>
        public static string StartSeiteMenu_ErsteSchritte {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(106994), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge für die Info auf den Webseiten des Herstellers.
        /// </summary>
        public static string StartSeiteMenu_Info {
            // The summary on this property does not quote a text, unlike the others. The getter
            // still works like every other one: a single lookup by key in the current culture.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107051), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenz aktualisieren ähnelt.
        /// </summary>
        public static string StartSeiteMenu_Lizenz {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107090), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lokale Datenbank aufräumen ähnelt.
        /// </summary>
        public static string StartSeiteMenu_LokaleDBAufräumen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107133), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MLD5-Datenbank importieren ähnelt.
        /// </summary>
        public static string StartSeiteMenu_MLD5DBImport {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107198), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MLD6-Datenbank importieren ähnelt.
        /// </summary>
        public static string StartSeiteMenu_MLD6DBImport {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107253), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neue Datenbank ähnelt.
        /// </summary>
        public static string StartSeiteMenu_NeueDatenbank {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107308), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sprache umschalten ähnelt.
        /// </summary>
        public static string StartSeiteMenu_SpracheUmschalten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107365), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trainingseinheiten ähnelt.
        /// </summary>
        public static string StartSeiteMenu_Trainingseinheiten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107430), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übungen ähnelt.
        /// </summary>
        public static string StartSeiteMenu_Übungen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107497), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  Vorlagenvideos aktualisieren ähnelt.
        /// </summary>
        public static string StartSeiteMenu_VideosAktualisieren {
            // The German text quoted in the summary starts with a space. Layout code that
            // concatenates this text relies on that space being part of the entry.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107542), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorlagen exportieren ähnelt.
        /// </summary>
        public static string StartSeiteMenu_Vorlagenexport {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107611), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorlagen importieren ähnelt.
        /// </summary>
        public static string StartSeiteMenu_Vorlagenimport {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107670), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ziele ähnelt.
        /// </summary>
        public static string StartSeiteMenu_Ziele {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107729), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kein Geburtstag ähnelt.
        /// </summary>
        public static string StartSeitePersonViewModel_Birthday_Unknown {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107770), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppe unbekannt ähnelt.
        /// </summary>
        public static string StartSeitePersonViewModel_Gruppe_Unknown {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107855), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string StartSeitePersonViewModel_Name {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107936), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die kein Test ähnelt.
        /// </summary>
        public static string StartSeitePersonViewModel_NoTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(107997), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die kein Trainer ähnelt.
        /// </summary>
        public static string StartSeitePersonViewModel_NoTrainer {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(108062), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Werteinheiten unbekannt ähnelt.
        /// </summary>
        public static string StartSeitePersonViewModel_Werteinheiten_Unkown {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(108133), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trainingsziel unbekannt ähnelt.
        /// </summary>
        public static string StartSeitePersonViewModel_Ziel_Unknown {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(108226), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine Einheit ähnelt.
        /// </summary>
        public static string StartSeiteTerminViewModel_Dauer_Tag {
            // The summary quotes "Keine Einheit" for a property named Dauer_Tag. The name and the
            // quoted text disagree, so callers should go by the text actually stored under the
            // key.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(108303), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dauer in Tagen ähnelt.
        /// </summary>
        public static string StartSeiteTerminViewModel_Dauer_Tage {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(108374), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine Einheit ähnelt.
        /// </summary>
        public static string StartSeiteTerminViewModel_Dauer_Woche {
            // Like Dauer_Tag, this entry is quoted as "Keine Einheit". Both keys resolve
            // separately even where their texts match.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(108447), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dauer in Wochen ähnelt.
        /// </summary>
        public static string StartSeiteTerminViewModel_Dauer_Wochen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(108522), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trainingseinheit ähnelt.
        /// </summary>
        public static string StartSeiteTerminViewModel_Trainingseinheit_Description {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(108599), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 2 Nachkommastellen ähnelt.
        /// </summary>
        public static string Strings_ActionDisplayElement_Parameter_ZweiNachkommastellen {
            // The text describes a display option; it is a label only and does no rounding itself.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(108708), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die kein Training ähnelt.
        /// </summary>
        public static string SubkategorienReportModel_KeinTraining {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(108827), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mit Tests ähnelt.
        /// </summary>
        public static string SynchronizableAthleteViewModel_Titel_MitTests {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(108902), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ohne Tests ähnelt.
        /// </summary>
        public static string SynchronizableAthleteViewModel_Titel_OhneTest {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(108993), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Gruppen ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_AlleGruppen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(109084), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Untergruppen ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_AlleUntergruppen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(109161), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestehende Vorlagen überschreiben ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_BestehendeVorlagenÜberschreiben {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(109248), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bis ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_Bis {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(109365), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppe ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_Gruppe {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(109426), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppen wählen ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_GruppenWählen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(109493), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Synchronisierung läuft ... ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_SynchronisierungLäuft {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(109574), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Synchronisation mit dem Global-Score-Tracker ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_Title {
            // The window title names an external service. Only the text is supplied here; no
            // connection is made by this getter.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(109671), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Training ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_Training {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(109736), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übertragene Personen ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_ÜbertragenePersonen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(109807), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übertragene Tests ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_ÜbertrageneTests {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(109900), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übertragene Trainings ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_ÜbertrageneTrainings {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(109987), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Untergruppe ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_Untergruppe {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(110082), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Server verbinden ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_Verbinden {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(110159), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Von ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_Von {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(110232), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppen/Untergruppen und Zeitraum wählen ähnelt.
        /// </summary>
        public static string SynchronizeDatabasesDialog_ZeitraumWählen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(110293), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinzugefügt oder aktualisiert: {0} ähnelt.
        /// </summary>
        public static string SystemvorlagenUpdater_Progress_Trainingseinheit {
            // The text has one placeholder, {0}, for the name of the item added or updated.
            // SystemvorlagenUpdater_Progress_Übung has the same text under a separate key.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(110376), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinzugefügt oder aktualisiert: {0} ähnelt.
        /// </summary>
        public static string SystemvorlagenUpdater_Progress_Übung {
            // The text has one placeholder, {0}, and must be formatted with exactly one argument.
            // An example call is Format(text, "Kniebeuge"), which gives "Hinzugefügt oder
            // aktualisiert: Kniebeuge".
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(110471), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wochentag ähnelt.
        /// </summary>
        public static string TagDetailViewModel_Wochentag {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(110544), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zielvorgabe für {0} ähnelt.
        /// </summary>
        public static string TargetAthleteViewModel_AthleteName {
            // The text has one placeholder, {0}, filled with the athlete's name. An example call
            // is Format(text, "Muster"), which gives "Zielvorgabe für Muster".
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(110601), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trainingseinheit ähnelt.
        /// </summary>
        public static string TerminViewModel_Trainingseinheit_Description {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(110670), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die bitte mindestens eine Übung  auswählen ähnelt.
        /// </summary>
        public static string TestDescriptionModel_NoActionSelected {
            // The German text holds two consecutive spaces before "auswählen", and formatting
            // passes them through unchanged.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(110759), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte mindestens einen Test  auswählen ähnelt.
        /// </summary>
        public static string TestDescriptionModel_NoTestSelected {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(110834), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beidbeinig (rechts) ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_Basejump_Legende_Beidbeinig {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(110905), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einbeinig (links) ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_Basejump_Legende_Einbeinig {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(111016), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Links ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_Basejump_Legende_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(111125), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechts ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_Basejump_Legende_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(111226), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die (Kniewinkel {0}°) ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_BaseJump_Subtitle {
            // The text has one placeholder, {0}, for the knee angle in degrees, followed by the
            // degree sign. An example call is Format(text, 90), which gives "(Kniewinkel 90°)".
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(111329), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die (Ohne Kniewinkel-Angabe) ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_BaseJump_SubtitleOhneDetails {
            // This is the fallback subtitle for the case where no knee angle is recorded. It has
            // no placeholder, unlike BaseJump_Subtitle.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(111420), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 100° ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_Isometric_Legende_100Grad {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(111533), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 70° ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_Isometric_Legende_70Grad {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(111640), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beidbeinig ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_Isometric_Legende_Beidbeinig {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(111745), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Links ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_Isometric_Legende_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(111858), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechts ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_Isometric_Legende_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(111961), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die (Laststufe {0} kg - Winkel {1}°) ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_Isometric_Subtitle {
            // The text has two placeholders in this order: {0} is the load level in kg and {1} is
            // the angle. An example call is Format(text, 40, 90), which gives "(Laststufe 40 kg -
            // Winkel 90°)". Passing fewer than two arguments throws a FormatException.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(112066), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die (Laststufe {0} kg - Kniewinkel {1}°) ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_LoadedJump_Subtitle_Details {
            // The text has two placeholders: {0} is the load in kg and {1} is the knee angle.
            // Swapping the arguments swaps the printed values without any error.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(112159), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Absprunghöhe ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_ReactiveJump_Legend_Absprunghöhe {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(112270), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reaktiv ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_ReactiveJump_Legend_Reaktiv {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(112391), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die (SRWA - Kniewinkel{0}°) ähnelt.
        /// </summary>
        public static string TestDetailDiagrammViewModel_ReactiveJump_Subtitle {
            // The text has one placeholder, {0}, written directly after "Kniewinkel" with no
            // space. An example call is Format(text, 90), which gives "(SRWA - Kniewinkel90°)".
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(112502), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rekuperationszeit verlängern! ähnelt.
        /// </summary>
        public static string Testergebnis_Anweisung_Höher {
            // This text matches Testergebnis_Anweisung_Tiefer, but the two keys are distinct, so
            // each rating can be reworded on its own.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(112601), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Referenztest gemacht? ähnelt.
        /// </summary>
        public static string Testergebnis_Anweisung_Isometrisch {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(112658), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OK ähnelt.
        /// </summary>
        public static string Testergebnis_Anweisung_Ok {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(112727), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rekuperationszeit verkürzen! ähnelt.
        /// </summary>
        public static string Testergebnis_Anweisung_Schneller {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(112778), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rekuperationszeit verkürzen! Referenztest gemacht? ähnelt.
        /// </summary>
        public static string Testergebnis_Anweisung_SchnellerUndHöher {
            // This text is identical to Testergebnis_Anweisung_SchnellerUndTiefer, yet each
            // resolves through its own key.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(112843), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rekuperationszeit verkürzen! Referenztest gemacht? ähnelt.
        /// </summary>
        public static string Testergebnis_Anweisung_SchnellerUndTiefer {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(112924), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rekuperationszeit verlängern! ähnelt.
        /// </summary>
        public static string Testergebnis_Anweisung_Tiefer {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113007), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Bewertung wurde noch nicht definiert ähnelt.
        /// </summary>
        public static string Testergebnis_Anweisung_Undefiniert {
            // This is the advice shown when no rating exists. It is separate from
            // Testergebnis_Undefiniert, which holds the short label "Unbewertet".
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113066), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beidbeinig (mit Kniewinkel) ähnelt.
        /// </summary>
        public static string Testergebnis_BeidbeinigMitKniewinkel {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113135), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beidbeinig (ohne Kniewinkel) ähnelt.
        /// </summary>
        public static string Testergebnis_BeidbeinigOhneKniewinkel {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113208), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ein besserer Wert ist vorhanden, verlangen Sie jetzt als Bestleistung ähnelt.
        /// </summary>
        public static string Testergebnis_BessererVorhanden {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113283), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BESTWERT ähnelt.
        /// </summary>
        public static string Testergebnis_Bestwert {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113344), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ELASTO ähnelt.
        /// </summary>
        public static string Testergebnis_Elasto {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113387), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Links ähnelt.
        /// </summary>
        public static string Testergebnis_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113426), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Links (mit Kniewinkel) ähnelt.
        /// </summary>
        public static string Testergebnis_LinksMitKniewinkel {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113463), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nicht miteinander vergleichbar ähnelt.
        /// </summary>
        public static string Testergebnis_NichtVergleichbar {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113526), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reaktiv ähnelt.
        /// </summary>
        public static string Testergebnis_Reaktiv {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113587), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechts ähnelt.
        /// </summary>
        public static string Testergebnis_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113628), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechts (mit Knieinkel) ähnelt.
        /// </summary>
        public static string Testergebnis_RechtsMitKnieWinkel {
            // The property name spells "KnieWinkel" with a capital W, unlike LinksMitKniewinkel.
            // Callers must use the exact casing, because C# member names are case-sensitive.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113667), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Referenzsprung ähnelt.
        /// </summary>
        public static string Testergebnis_Referenzsprung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113732), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stato ähnelt.
        /// </summary>
        public static string Testergebnis_Stato {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113787), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unbrauchbar ähnelt.
        /// </summary>
        public static string Testergebnis_Unbrauchbar {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113824), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unbewertet ähnelt.
        /// </summary>
        public static string Testergebnis_Undefiniert {
            // The property named Undefiniert holds the label "Unbewertet". Callers must refer to
            // it by this name.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113873), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Achtung extreme Änderung im Vergleich zum vorherigen Bestwert ähnelt.
        /// </summary>
        public static string Testergebnis_Warnung_ExtremeÄnderung {
            // This is a warning text only; the threshold for an "extreme" change is not decided in
            // this class.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113922), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wegabweichung! ähnelt.
        /// </summary>
        public static string Testergebnis_Wegabweichung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(113995), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen mit ESC ähnelt.
        /// </summary>
        public static string TestMainView_AbbrechenMitESC {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114048), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Achtung! ähnelt.
        /// </summary>
        public static string TestMainView_Achtung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114105), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktion hinzufügen ähnelt.
        /// </summary>
        public static string TestMainView_AktionEinfügen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114146), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktion kopieren ähnelt.
        /// </summary>
        public static string TestMainView_AktionKopieren {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114201), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktion löschen ähnelt.
        /// </summary>
        public static string TestMainView_AktionLöschen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114256), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bereit für Sprung ähnelt.
        /// </summary>
        public static string TestMainView_BereitFürSprung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114309), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte ruhig stehen ähnelt.
        /// </summary>
        public static string TestMainView_BitteRuhigStehen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114366), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzeige ändern und Messung löschen ähnelt.
        /// </summary>
        public static string TestMainView_DeleteTest_ToolTip {
            // Tooltips of the form "Anzeige ändern und …" share a prefix but each is its own
            // entry, so changing the prefix means editing every one of them.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114425), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzeige ändern und Entwicklungsprofil laden ähnelt.
        /// </summary>
        public static string TestMainView_Entwicklungsprofil_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114488), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GESAMTKRAFT ähnelt.
        /// </summary>
        public static string TestMainView_GESAMTKRAFT_Legende {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114567), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzeige ändern und Gesamtkraft anzeigen ähnelt.
        /// </summary>
        public static string TestMainView_Gesamtkraft_ToolTip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114632), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GESCHWINDIGKEIT ähnelt.
        /// </summary>
        public static string TestMainView_GESCHWINDIGKEIT_Legende {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114697), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die STRATEGIE ähnelt.
        /// </summary>
        public static string TestMainView_Header_BottomLeft {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114770), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERGEBNIS ähnelt.
        /// </summary>
        public static string TestMainView_HeaderBottomRight {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114831), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ÜBUNG ähnelt.
        /// </summary>
        public static string TestMainView_HeaderTopLeft {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114892), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BELASTUNG ähnelt.
        /// </summary>
        public static string TestMainView_HeaderTopRight {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(114945), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Messung (Sekunden) ähnelt.
        /// </summary>
        public static string TestMainView_HeaderTopRight_Messung {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115000), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HINTEN ähnelt.
        /// </summary>
        public static string TestMainView_HINTEN_Legende {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115071), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Drücken Sie die Pfeiltasten oder wählen Sie eine Aktion aus. ähnelt.
        /// </summary>
        public static string TestMainView_InfoFooter {
            // The footer text refers to the arrow keys. It is only shown text; key handling lives
            // elsewhere.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115126), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} messen ähnelt.
        /// </summary>
        public static string TestMainView_JetzMessen_Suffix {
            // The text has one placeholder, {0}, for what is measured, and the property name
            // spells "JetzMessen" without the t. An example call is Format(text, "Sprung"), which
            // gives "Sprung messen".
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115173), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Jetzt messen ähnelt.
        /// </summary>
        public static string TestMainView_JetztMessen {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115234), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 120 ähnelt.
        /// </summary>
        public static string TestMainView_Laststufe_120 {
            // The text is a bare number ("120") stored as a string. Any arithmetic needs explicit
            // parsing, and the parse is culture-sensitive.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115283), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 140 ähnelt.
        /// </summary>
        public static string TestMainView_Laststufe_140 {
            // This is the same pattern as Laststufe_120: a numeric label held as text under its
            // own key.
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(115336), resourceCulture);
            }
        }
    }
}

namespace ObraNex.Data {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObraNex.Data.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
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

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Unbekant&quot; ähnelt.
        /// </summary>
        public static string CycDBConstants_UnknownTestSuiteName {
            get {
                return ResourceManager.GetString("CycDBConstants_UnknownTestSuiteName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Alle Testtypen&quot; ähnelt.
        /// </summary>
        public static string General_AlleTesttypen {
            get {
                return ResourceManager.GetString("General_AlleTesttypen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Base-Jump&quot; ähnelt.
        /// </summary>
        public static string General_BaseJump {
            get {
                return ResourceManager.GetString("General_BaseJump", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Bereich 1&quot; ähnelt.
        /// </summary>
        public static string General_Bereich1 {
            get {
                return ResourceManager.GetString("General_Bereich1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;General_Bereich2&quot; ähnelt.
        /// </summary>
        public static string General_Bereich2 {
            get {
                return ResourceManager.GetString("General_Bereich2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Bereich 3&quot; ähnelt.
        /// </summary>
        public static string General_Bereich3 {
            get {
                return ResourceManager.GetString("General_Bereich3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Bereich 4&quot; ähnelt.
        /// </summary>
        public static string General_Bereich4 {
            get {
                return ResourceManager.GetString("General_Bereich4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Bereich 5&quot; ähnelt.
        /// </summary>
        public static string General_Bereich5 {
            get {
                return ResourceManager.GetString("General_Bereich5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Cyccess-Datenbank (*.sdf)|*.sdf&quot; ähnelt.
        /// </summary>
        public static string General_FileFilter_CyccessDatabase {
            get {
                return ResourceManager.GetString("General_FileFilter_CyccessDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Isometrisch&quot; ähnelt.
        /// </summary>
        public static string General_Isometric {
            get {
                return ResourceManager.GetString("General_Isometric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Loaded-Jump&quot; ähnelt.
        /// </summary>
        public static string General_LoadedJump {
            get {
                return ResourceManager.GetString("General_LoadedJump", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Reactive-Jump&quot; ähnelt.
        /// </summary>
        public static string General_ReactiveJump {
            get {
                return ResourceManager.GetString("General_ReactiveJump", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Unbekannt&quot; ähnelt.
        /// </summary>
        public static string General_UnknownBelastungsbereichname {
            get {
                return ResourceManager.GetString("General_UnknownBelastungsbereichname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;(Unbekannt)&quot; ähnelt.
        /// </summary>
        public static string General_UnknownKategoriename {
            get {
                return ResourceManager.GetString("General_UnknownKategoriename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;(Unbekannt)&quot; ähnelt.
        /// </summary>
        public static string General_UnknownSportartname {
            get {
                return ResourceManager.GetString("General_UnknownSportartname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;(Unbekannt)&quot; ähnelt.
        /// </summary>
        public static string General_UnknownTestSuite {
            get {
                return ResourceManager.GetString("General_UnknownTestSuite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;(Unbekannt)&quot; ähnelt.
        /// </summary>
        public static string General_UnknownTrainingsbereichsname {
            get {
                return ResourceManager.GetString("General_UnknownTrainingsbereichsname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;(Unbekannt)&quot; ähnelt.
        /// </summary>
        public static string General_UnknownTrainingseinheitname {
            get {
                return ResourceManager.GetString("General_UnknownTrainingseinheitname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;(Unbekannt)&quot; ähnelt.
        /// </summary>
        public static string General_UnknownTrainingsphasenname {
            get {
                return ResourceManager.GetString("General_UnknownTrainingsphasenname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;(Unbekannt)&quot; ähnelt.
        /// </summary>
        public static string General_UnknownTrainingsplanname {
            get {
                return ResourceManager.GetString("General_UnknownTrainingsplanname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;(Unbekannt)&quot; ähnelt.
        /// </summary>
        public static string General_UnknownÜbungsname {
            get {
                return ResourceManager.GetString("General_UnknownÜbungsname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;(Unbekannt)&quot; ähnelt.
        /// </summary>
        public static string General_UnknownÜbungsvorlagenname {
            get {
                return ResourceManager.GetString("General_UnknownÜbungsvorlagenname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;(Unbekannt)&quot; ähnelt.
        /// </summary>
        public static string General_UnknownWerteinheitname {
            get {
                return ResourceManager.GetString("General_UnknownWerteinheitname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;(Unbekannt)&quot; ähnelt.
        /// </summary>
        public static string General_UnknownZielname {
            get {
                return ResourceManager.GetString("General_UnknownZielname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;(Unbekannt)&quot; ähnelt.
        /// </summary>
        public static string General_UnknwonTerminname {
            get {
                return ResourceManager.GetString("General_UnknwonTerminname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Neue Datenbank&quot; ähnelt.
        /// </summary>
        public static string MATDataProviderCE_FutureDB_Caption {
            get {
                return ResourceManager.GetString("MATDataProviderCE_FutureDB_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Diese Datenbank ist für Ihr Programm zu neu. Durch aktualisieren des Programmes erhalten Sie Zugang zur Datenbank. Installieren Sie hierzu bitte die aktuelle Vollversion Ihres Progrmmes.&quot; ähnelt.
        /// </summary>
        public static string MATDataProviderCE_FutureDB_Content {
            get {
                return ResourceManager.GetString("MATDataProviderCE_FutureDB_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Datenbank-Verbindung wiederherstellen&quot; ähnelt.
        /// </summary>
        public static string MATDataProviderCE_RetryConnection_DialogTitle {
            get {
                return ResourceManager.GetString("MATDataProviderCE_RetryConnection_DialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Datenbank ist zu groß!&quot; ähnelt.
        /// </summary>
        public static string MATDataProviderCE_SizeWarning_Caption {
            get {
                return ResourceManager.GetString("MATDataProviderCE_SizeWarning_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Ihre Datenbank ist größer als 4000 MB, damit birgt sie die Gefahr beschädigt zu werden. Bitte verkleinern Sie Ihre Datenbank und machen Sie unbedingt regelmäßige Backups von Ihrer Datenbank.&quot; ähnelt.
        /// </summary>
        public static string MATDataProviderCE_SizeWarning_Content {
            get {
                return ResourceManager.GetString("MATDataProviderCE_SizeWarning_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Datenbank-Verbindung überprüfen&quot; ähnelt.
        /// </summary>
        public static string MATDataProviderSQLServer_Error_CheckConnection_Caption {
            get {
                return ResourceManager.GetString("MATDataProviderSQLServer_Error_CheckConnection_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Ihre Anfrage an die Datenbank erzeugte einen nicht korrekten Rückgabewert. Starten Sie das Programm erneut und versuchen Sie dann die Anfrage zu wiederholen. Sollten Sie permanent Fehler erhalten wenden Sie sich bitte an den Hersteller.&quot; ähnelt.
        /// </summary>
        public static string MATDataProviderSQLServer_Error_CheckConnection_Message {
            get {
                return ResourceManager.GetString("MATDataProviderSQLServer_Error_CheckConnection_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Verbindung zum Server verlohren&quot; ähnelt.
        /// </summary>
        public static string MATDataProviderSQLServer_Error_ConnectionLost_Caption {
            get {
                return ResourceManager.GetString("MATDataProviderSQLServer_Error_ConnectionLost_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Verbindung zum Datenbank-Server verlohren. Starten Sie das Programm neu oder wenden Sie sich an den Hersteller, wenn der Fehler nach dem Neustart des Systems erneut auftritt.&quot; ähnelt.
        /// </summary>
        public static string MATDataProviderSQLServer_Error_ConnectionLost_Message {
            get {
                return ResourceManager.GetString("MATDataProviderSQLServer_Error_ConnectionLost_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Neue Datenbank&quot; ähnelt.
        /// </summary>
        public static string MATDataProviderSQLServer_FutureDB_Caption {
            get {
                return ResourceManager.GetString("MATDataProviderSQLServer_FutureDB_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Diese Datenbank ist für Ihr Programm zu neu. Durch aktualisieren des Programmes erhalten Sie Zugang zur Datenbank. Installieren Sie hierzu bitte die aktuelle Vollversion Ihres Progrmmes.&quot; ähnelt.
        /// </summary>
        public static string MATDataProviderSQLServer_FutureDB_Content {
            get {
                return ResourceManager.GetString("MATDataProviderSQLServer_FutureDB_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;C1: Drehmoment&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_C1_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_C1_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Nm&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_C1_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_C1_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;C2: Winkelgeschwindigkeit&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_C2_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_C2_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;°/s&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_C2_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_C2_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Leistung&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P1_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P1_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P1_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P1_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P109: Winkelgeschwindigkeit–Arbeit (Maximum über den gesamten Bewegungsumfang / im konzentrischen Kraftabschnitt)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P109_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P109_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Nm&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P109_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P109_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;ArmPower&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P11_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P11_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W/kg&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P11_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P11_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P111: Winkel bei maximaler Winkelgeschwindigkeit&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P111_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P111_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;°&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P111_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P111_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P112: Winkelgeschwindigkeit bei maximalem Drehmoment&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P112_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P112_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;°/s&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P112_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P112_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P12: Winkelgeschwindigkeit @ maximaler Winkelgeschwindigkeit&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P12_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P12_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;°/s&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P12_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P12_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P13: Winkelgeschwindigkeit @ maximalem Drehmoment&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P13_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P13_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;°/s&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P13_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P13_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P14: Drehmoment @ maximalem Drehmoment&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P14_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P14_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Nm&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P14_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P14_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P15: Trennzeit @ Referenzleistung (10% - 100%)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P15_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P15_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;ms&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P15_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P15_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P150: Leistungszusammenfassung 10%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P150_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P150_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P150_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P150_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P151: Leistungszusammenfassung 20%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P151_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P151_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P151_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P151_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P152: Leistungszusammenfassung 30%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P152_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P152_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P152_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P152_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P153: Leistungszusammenfassung 40%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P153_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P153_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P153_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P153_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P154: Leistungszusammenfassung 50%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P154_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P154_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P154_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P154_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P16: Kontraktionszeit @ Referenzleistung (10% - 100%)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P16_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P16_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;ms&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P16_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P16_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P17: Abweichung Kraft von der Regression @ Referenzleistung (10% - 100%)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P17_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P17_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P17_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P17_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P18: Arbeit&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P18_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P18_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P18_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P18_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P19: Slope v@max F&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P19_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P19_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P19_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P19_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P20: Slope v@max F Betrag&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P20_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P20_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;1&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P20_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P20_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P21: Kraft @ Referenzleistung (10% - 100%) - absteigender Ast&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P21_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P21_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;N&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P21_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P21_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P22: Kraftabfall (von maximalem Wert zum Ende)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P22_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P22_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P22_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P22_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P23: Abstieg Kraft absteigender Ast&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P23_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P23_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;N/s&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P23_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P23_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P24: Bereich 1-90%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P24_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P24_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P24_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P24_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P25: Bereich 2-80%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P25_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P25_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P25_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P25_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P26: Bereich 3-70%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P26_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P26_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P26_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P26_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P27: Bereich 4-60%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P27_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P27_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P27_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P27_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P28: Bereich 5-50%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P28_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P28_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P28_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P28_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P29: Bereich 6-40%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P29_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P29_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P29_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P29_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P30: Bereich 7-30%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P30_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P30_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P30_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P30_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P31: Bereich 8-20%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P31_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P31_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P31_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P31_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P32: Bereich 9-10%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P32_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P32_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P32_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P32_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P33: Bereich Kraft 0-10%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P33_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P33_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P33_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P33_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P34: Bereich Kraft 10-20%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P34_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P34_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P34_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P34_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P35: Bereich Kraft 20-30%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P35_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P35_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P35_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P35_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P36: Bereich Kraft 30-40%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P36_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P36_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P36_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P36_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P37: Bereich Kraft 40-50%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P37_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P37_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P37_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P37_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P38: Bereich Kraft 50-60%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P38_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P38_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P38_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P38_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P39: Bereich Kraft 60-70%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P39_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P39_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P39_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P39_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Leistung  10%+20% kumuliert&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P4_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P4_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P4_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P4_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P40: Bereich Kraft 70-80%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P40_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P40_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P40_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P40_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P41: Bereich Kraft 80-90%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P41_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P41_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P41_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P41_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P42: Bereich Kraft 90-100%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P42_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P42_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;J&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P42_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P42_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P43: Leistung R²&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P43_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P43_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;1&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P43_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P43_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P44: Kraft R²&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P44_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P44_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;1&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P44_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P44_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P45: Kraft bei Arbeitsbeginn&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P45_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P45_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;N&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P45_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P45_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P46: Maximale Trennkraft&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P46_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P46_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;N&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P46_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P46_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P47: Weg bei Arbeitsbeginn&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P47_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P47_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;m&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P47_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P47_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P48: Weg bis zum Erreichen der maximalen Trennkraft&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P48_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P48_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;m&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P48_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P48_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P49: Impuls&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P49_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P49_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Ns&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P49_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P49_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Leistungsmaximum&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P5_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P5_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P5_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P5_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P50: Maximale Trenngeschwindigkeit&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P50_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P50_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;m/s&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P50_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P50_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P51: Geschwindigkeit bei Arbeitsbeginn&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P51_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P51_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;m/s&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P51_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P51_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P52: Maximale Beschleunigung&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P52_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P52_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;m/s²&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P52_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P52_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P53: Beschleunigung bei Arbeitsbeginn&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P53_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P53_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;m/s²&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P53_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P53_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P54: Weg maximale Beschleunigung (Anstieg)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P54_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P54_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;m&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P54_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P54_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P55: Weg maximale Geschwindigkeit (Anstieg)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P55_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P55_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;m&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P55_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P55_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P56: Weg maximale Beschleunigung (absteigender Ast)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P56_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P56_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;m&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P56_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P56_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P57: Weg maximale Geschwindigkeit (Anstieg)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P57_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P57_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;m&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P57_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P57_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P58: Leistung maximaler Anstieg (Kraft)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P58_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P58_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W/kg&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P58_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P58_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P59: Leistung maximaler Abfall (Kraft)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P59_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P59_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W/kg&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P59_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P59_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;(W/kg)/s&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P6_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P6_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W/kg/s&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P6_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P6_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P60: Leistung maximaler Anstieg (Geschwindigkeit)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P60_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P60_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W/kg&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P60_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P60_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P61: Leistung maximaler Abfall (Geschwindigkeit)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P61_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P61_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W/kg&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P61_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P61_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P62: Zeit @ maximaler Kraft&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P62_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P62_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;ms&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P62_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P62_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P63: Zeit @ Kraftenwicklung 10% - 100% von FMax&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P63_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P63_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;ms&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P63_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P63_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P64: Kontraktionszeit @ Krafteinbruch (10% - 100%)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P64_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P64_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;ms&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P64_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P64_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P65: Time @ 0-100 W&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P65_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P65_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;ms&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P65_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P65_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P66: Zeit @ Zielleistung&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P66_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P66_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;ms&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P66_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P66_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P70: Leistung 5s Segmentmittel&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P70_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P70_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P70_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P70_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P71: Leistung @ t=300ms&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P71_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P71_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P71_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P71_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P73: Leistungen @ schlechtestes 30-s Segment (kumuliert - W)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P73_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P73_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P73_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P73_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P74: Start des schlechtesten 30-s Segments&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P74_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P74_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;s&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P74_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P74_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P77: Drehmomentsabfall (von maximalem Drehmoment zum Ende)&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P77_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P77_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;%&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P77_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P77_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P78: Drehmomentsfall nach maximalem Drehmoment&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P78_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P78_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Nm/s&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P78_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P78_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P79: Leistungsverhältnis Anstieg/Abstieg&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P79_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P79_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;1&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P79_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P79_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P80: Zeit bis Maximalwert&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P80_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P80_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;ms&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P80_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P80_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P81: Zeit von Maximalwert bis zum Ende&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P81_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P81_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;ms&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P81_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P81_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P82: Fuß-zeitbezogener Leistungsabfall&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P82_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P82_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;W/s&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P82_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P82_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P83: Koeffizient maximale Anstiegsstärke&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P83_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P83_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;1&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P83_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P83_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P84: Koeffizient maximale Abfallsstärke&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P84_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P84_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;1&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P84_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P84_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P85: Kraft @ maximalem Anstieg&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P85_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P85_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;N&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P85_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P85_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P86: Kraft @ maximaler Abfall&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P86_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P86_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;N&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P86_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P86_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;P87: Zeitbezogener Leistungsabfall&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P87_Name {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P87_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;N/s&quot; ähnelt.
        /// </summary>
        public static string MldAction_AllParameters_P87_Unit {
            get {
                return ResourceManager.GetString("MldAction_AllParameters_P87_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Kein Datum&quot; ähnelt.
        /// </summary>
        public static string MldTest_UnknownDatum {
            get {
                return ResourceManager.GetString("MldTest_UnknownDatum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;{0}, {1} ({2})&quot; ähnelt.
        /// </summary>
        public static string Personendaten_DisplayText {
            get {
                return ResourceManager.GetString("Personendaten_DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Datenbank beschädigt&quot; ähnelt.
        /// </summary>
        public static string SqlCeBase_DB_Damaged_Caption {
            get {
                return ResourceManager.GetString("SqlCeBase_DB_Damaged_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Ihre Datenbank ist beschädigt und eventuell nicht mehr verwendbar. Empfehlung: Erstellen Sie zunächst ein Backup der Datenbank (Datei-Datenbanksymboibliothek). Versuchen Sie dann, die Datenbank reparieren zu lassen. Sine in einen Backup vorhandene Daten sollten durch das reparieren erhalten bleiben.&quot; ähnelt.
        /// </summary>
        public static string SqlCeBase_DB_Damaged_Content {
            get {
                return ResourceManager.GetString("SqlCeBase_DB_Damaged_Content", resourceCulture);
            }
        }
    }
}

namespace ObraNex.ElroLin {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObraNex.ElroLin.Strings", typeof(Strings).Assembly);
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
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Genügend ähnelt.
        /// </summary>
        public static string ObraNexBatterie_Genügend {
            get {
                return ResourceManager.GetString("ObraNexBatterie_Genügend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gut ähnelt.
        /// </summary>
        public static string ObraNexBatterie_Gut {
            get {
                return ResourceManager.GetString("ObraNexBatterie_Gut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kritisch ähnelt.
        /// </summary>
        public static string ObraNexBatterie_Kritisch {
            get {
                return ResourceManager.GetString("ObraNexBatterie_Kritisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Optimal ähnelt.
        /// </summary>
        public static string ObraNexBatterie_Optimal {
            get {
                return ResourceManager.GetString("ObraNexBatterie_Optimal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frequenz  ähnelt.
        /// </summary>
        public static string ObraNexCompass_Frequenz {
            get {
                return ResourceManager.GetString("ObraNexCompass_Frequenz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die kraft  ähnelt.
        /// </summary>
        public static string ObraNexCompass_Kraft {
            get {
                return ResourceManager.GetString("ObraNexCompass_Kraft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die XXXX ähnelt.
        /// </summary>
        public static string ObraNexCOP_Error {
            get {
                return ResourceManager.GetString("ObraNexCOP_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Inaktiv ähnelt.
        /// </summary>
        public static string ObraNexCOP_InaktivLabel {
            get {
                return ResourceManager.GetString("ObraNexCOP_InaktivLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SPO_0G ähnelt.
        /// </summary>
        public static string ObraNexLoadBar_0G {
            get {
                return ResourceManager.GetString("ObraNexLoadBar_0G", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die +1G ähnelt.
        /// </summary>
        public static string ObraNexLoadBar_1G {
            get {
                return ResourceManager.GetString("ObraNexLoadBar_1G", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SPO_2G ähnelt.
        /// </summary>
        public static string ObraNexLoadBar_2G {
            get {
                return ResourceManager.GetString("ObraNexLoadBar_2G", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die +3G ähnelt.
        /// </summary>
        public static string ObraNexLoadBar_3G {
            get {
                return ResourceManager.GetString("ObraNexLoadBar_3G", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die -1G ähnelt.
        /// </summary>
        public static string ObraNexLoadBar_Minus1G {
            get {
                return ResourceManager.GetString("ObraNexLoadBar_Minus1G", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesamtkraft:  ähnelt.
        /// </summary>
        public static string DorraTiaeasureChart_Gesamtkraft {
            get {
                return ResourceManager.GetString("DorraTiaeasureChart_Gesamtkraft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die -- keine Daten -- ähnelt.
        /// </summary>
        public static string DorraTiaeasureChart_NoData {
            get {
                return ResourceManager.GetString("DorraTiaeasureChart_NoData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Teilkräfte:  ähnelt.
        /// </summary>
        public static string DorraTiaeasureChart_Teilkräfte {
            get {
                return ResourceManager.GetString("DorraTiaeasureChart_Teilkräfte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ist  ähnelt.
        /// </summary>
        public static string ObraNexProfileIndicator_Ist {
            get {
                return ResourceManager.GetString("ObraNexProfileIndicator_Ist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Soll  ähnelt.
        /// </summary>
        public static string ObraNexProfileIndicator_Soll {
            get {
                return ResourceManager.GetString("ObraNexProfileIndicator_Soll", resourceCulture);
            }
        }
    }
}

namespace ObraNex.MAT {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    public partial class Strings {
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Kompaß_Hauptteil_AltOderNeu_AusdauerÜber75".
        /// </summary>
        public static string ProfessorText_Kompaß_Hauptteil_AltOderNeu_AusdauerÜber75 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(90189), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Kompaß_Hauptteil_AltOderNeu_AusdauerUnter25".
        /// </summary>
        public static string ProfessorText_Kompaß_Hauptteil_AltOderNeu_AusdauerUnter25 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(90302), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Kompaß_Hauptteil_Ausdauer25Bis50".
        /// </summary>
        public static string ProfessorText_Kompaß_Hauptteil_Ausdauer25Bis50 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(90417), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Kompaß_Hauptteil_Ausdauer50Bis75".
        /// </summary>
        public static string ProfessorText_Kompaß_Hauptteil_Ausdauer50Bis75 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(90510), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Kompaß_Hauptteil_AusdauerÜber75".
        /// </summary>
        public static string ProfessorText_Kompaß_Hauptteil_AusdauerÜber75 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(90603), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Kompaß_Hauptteil_AusdauerUnter25".
        /// </summary>
        public static string ProfessorText_Kompaß_Hauptteil_AusdauerUnter25 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(90694), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Kompaß_Hauptteil_Default".
        /// </summary>
        public static string ProfessorText_Kompaß_Hauptteil_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(90787), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Kompaß_Hauptteil_TrainingskapazitätUnter25".
        /// </summary>
        public static string ProfessorText_Kompaß_Hauptteil_TrainingskapazitätUnter25 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(90864), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Kompaß_Schluß".
        /// </summary>
        public static string ProfessorText_Kompaß_Schluß {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(90977), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Kompaß_Schluß_KeineDaten".
        /// </summary>
        public static string ProfessorText_Kompaß_Schluß_KeineDaten {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(91032), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_Default".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(91109), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz1".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz1 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(91186), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz2".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz2 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(91293), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz3_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz3_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(91400), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz3_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz3_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(91519), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz4_Reflektorisch".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz4_Reflektorisch {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(91640), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz4_Willkürlich".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz4_Willkürlich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(91776), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz5".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz5 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(91908), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz6_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz6_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(92015), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz6_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz6_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(92134), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz7_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz7_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(92255), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz7_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz7_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(92374), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz8_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz8_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(92495), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz8_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz8_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(92614), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz9_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz9_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(92735), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz9_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz9_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(92854), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz1_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz1_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(92975), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz1_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz1_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(93090), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz2".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz2 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(93207), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz3".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz3 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(93310), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz4".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz4 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(93413), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz5_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz5_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(93516), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz5_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz5_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(93631), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz6_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz6_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(93748), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz6_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz6_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(93863), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz7_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz7_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(93980), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz7_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz7_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(94095), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz8_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz8_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(94212), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz8_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz8_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(94327), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz9_Reflektorisch".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz9_Reflektorisch {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(94444), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz9_Willkürlich".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz9_Willkürlich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(94576), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz1_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz1_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(94703), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz1_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz1_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(94822), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz2".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz2 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(94943), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz3".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz3 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(95050), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz4".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz4 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(95157), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz5_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz5_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(95264), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz5_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz5_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(95383), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz6_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz6_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(95504), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz6_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz6_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(95623), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz7_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz7_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(95744), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz7_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz7_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(95863), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz8_Links".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz8_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(95984), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz8_Rechts".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz8_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(96103), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz9_Reflektorisch".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz9_Reflektorisch {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(96224), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz9_Willkürlich".
        /// </summary>
        public static string ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz9_Willkürlich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(96360), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Schluß_DysbalanceGering".
        /// </summary>
        public static string ProfessorText_Risiko_Schluß_DysbalanceGering {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(96492), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Schluß_DysbalanceHoch".
        /// </summary>
        public static string ProfessorText_Risiko_Schluß_DysbalanceHoch {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(96581), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfessorText_Risiko_Schluß_DysbalanceMittel".
        /// </summary>
        public static string ProfessorText_Risiko_Schluß_DysbalanceMittel {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(96666), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_AbsoluteValue".
        /// </summary>
        public static string ProfilCurveViewModel_AbsoluteValue {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(96755), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_BaseJump_Elasto".
        /// </summary>
        public static string ProfilCurveViewModel_BaseJump_Elasto {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(96824), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_BaseJump_Links".
        /// </summary>
        public static string ProfilCurveViewModel_BaseJump_Links {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(96897), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_BaseJump_Rechts".
        /// </summary>
        public static string ProfilCurveViewModel_BaseJump_Rechts {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(96968), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_BaseJump_Stato".
        /// </summary>
        public static string ProfilCurveViewModel_BaseJump_Stato {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(97041), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_CrosshairLabel_Absolute".
        /// </summary>
        public static string ProfilCurveViewModel_CrosshairLabel_Absolute {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(97112), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_CrosshairLabel_Relative".
        /// </summary>
        public static string ProfilCurveViewModel_CrosshairLabel_Relative {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(97201), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_Isometric_Beidbeinig100".
        /// </summary>
        public static string ProfilCurveViewModel_Isometric_Beidbeinig100 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(97290), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_Isometric_Beidbeinig70".
        /// </summary>
        public static string ProfilCurveViewModel_Isometric_Beidbeinig70 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(97379), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_Isometric_Links100".
        /// </summary>
        public static string ProfilCurveViewModel_Isometric_Links100 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(97466), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_Isometric_Links70".
        /// </summary>
        public static string ProfilCurveViewModel_Isometric_Links70 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(97545), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_Isometric_Rechts100".
        /// </summary>
        public static string ProfilCurveViewModel_Isometric_Rechts100 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(97622), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_Isometric_Rechts70".
        /// </summary>
        public static string ProfilCurveViewModel_Isometric_Rechts70 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(97703), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_LoadedJump_Elasto100".
        /// </summary>
        public static string ProfilCurveViewModel_LoadedJump_Elasto100 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(97782), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_LoadedJump_ElastoLoad".
        /// </summary>
        public static string ProfilCurveViewModel_LoadedJump_ElastoLoad {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(97865), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_LoadedJump_Stato100".
        /// </summary>
        public static string ProfilCurveViewModel_LoadedJump_Stato100 {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(97950), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_LoadedJump_StatoLoad".
        /// </summary>
        public static string ProfilCurveViewModel_LoadedJump_StatoLoad {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98031), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_ReactiveJump_20cm".
        /// </summary>
        public static string ProfilCurveViewModel_ReactiveJump_20cm {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98114), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_ReactiveJump_40cm".
        /// </summary>
        public static string ProfilCurveViewModel_ReactiveJump_40cm {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98191), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_ReactiveJump_60cm".
        /// </summary>
        public static string ProfilCurveViewModel_ReactiveJump_60cm {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98268), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_SeriesName_ElastoLoad".
        /// </summary>
        public static string ProfilCurveViewModel_SeriesName_ElastoLoad {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98345), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_SeriesName_StatoLoad".
        /// </summary>
        public static string ProfilCurveViewModel_SeriesName_StatoLoad {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98430), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProfilCurveViewModel_YAxisLabel_Relative".
        /// </summary>
        public static string ProfilCurveViewModel_YAxisLabel_Relative {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98513), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProtocolViewModel_ErrorMessage_InvalidValue".
        /// </summary>
        public static string ProtocolViewModel_ErrorMessage_InvalidValue {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98594), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProtocolViewModel_ShortComment_Default".
        /// </summary>
        public static string ProtocolViewModel_ShortComment_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98681), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProtocolViewModel_Title".
        /// </summary>
        public static string ProtocolViewModel_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98758), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProtocolViewModel_Tooltip".
        /// </summary>
        public static string ProtocolViewModel_Tooltip {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98805), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ProtocolViewModel_UserText_Default".
        /// </summary>
        public static string ProtocolViewModel_UserText_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98856), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ReactiveJumpTestSuite_Last".
        /// </summary>
        public static string ReactiveJumpTestSuite_Last {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98925), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ReactiveJumpTestSuite_ProfilSeries".
        /// </summary>
        public static string ReactiveJumpTestSuite_ProfilSeries {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(98978), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ReactiveJumpTestSuite_ResetHint".
        /// </summary>
        public static string ReactiveJumpTestSuite_ResetHint {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(99047), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultCompassViewModel_CompassText_Default".
        /// </summary>
        public static string ResultCompassViewModel_CompassText_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(99110), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultCompassViewModel_Diagramm_Subtitle".
        /// </summary>
        public static string ResultCompassViewModel_Diagramm_Subtitle {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(99195), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultCompassViewModel_Diagramm_YLabelHigh".
        /// </summary>
        public static string ResultCompassViewModel_Diagramm_YLabelHigh {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(99276), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultCompassViewModel_Diagramm_YLabelLow".
        /// </summary>
        public static string ResultCompassViewModel_Diagramm_YLabelLow {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(99361), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultCompassViewModel_Title".
        /// </summary>
        public static string ResultCompassViewModel_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(99444), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultCompasView_ChartTitle".
        /// </summary>
        public static string ResultCompasView_ChartTitle {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(99501), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultCompasView_Header".
        /// </summary>
        public static string ResultCompasView_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(99556), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisView_ChartTitle".
        /// </summary>
        public static string ResultDosisView_ChartTitle {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(99603), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisView_Header".
        /// </summary>
        public static string ResultDosisView_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(99656), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisViewModel_DeltaTrainingskapazität".
        /// </summary>
        public static string ResultDosisViewModel_DeltaTrainingskapazität {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(99701), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisViewModel_Diagramm_Series_Aktivierungsfähigkeit".
        /// </summary>
        public static string ResultDosisViewModel_Diagramm_Series_Aktivierungsfähigkeit {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(99790), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisViewModel_Diagramm_Series_Aktivierungsfähigkeit_Description".
        /// </summary>
        public static string ResultDosisViewModel_Diagramm_Series_Aktivierungsfähigkeit_Description {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(99907), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisViewModel_Diagramm_Series_Muskelstatus".
        /// </summary>
        public static string ResultDosisViewModel_Diagramm_Series_Muskelstatus {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(100049), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisViewModel_Diagramm_Series_Muskelstatus_Description".
        /// </summary>
        public static string ResultDosisViewModel_Diagramm_Series_Muskelstatus_Description {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(100148), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisViewModel_Diagramm_Series_Spannungsfähigkeit".
        /// </summary>
        public static string ResultDosisViewModel_Diagramm_Series_Spannungsfähigkeit {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(100271), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisViewModel_Diagramm_Series_Spannungsfähigkeit_Description".
        /// </summary>
        public static string ResultDosisViewModel_Diagramm_Series_Spannungsfähigkeit_Description {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(100382), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisViewModel_Diagramm_YLabelHigh".
        /// </summary>
        public static string ResultDosisViewModel_Diagramm_YLabelHigh {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(100518), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisViewModel_Diagramm_YLabelLow".
        /// </summary>
        public static string ResultDosisViewModel_Diagramm_YLabelLow {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(100599), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisViewModel_DosisText_Default".
        /// </summary>
        public static string ResultDosisViewModel_DosisText_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(100678), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisViewModel_EmptyValue".
        /// </summary>
        public static string ResultDosisViewModel_EmptyValue {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(100755), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultDosisViewModel_Title".
        /// </summary>
        public static string ResultDosisViewModel_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(100818), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultRiscView_ChartTitle".
        /// </summary>
        public static string ResultRiscView_ChartTitle {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(100871), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultRiscView_Header".
        /// </summary>
        public static string ResultRiscView_Header {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(100922), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultRiscViewModel_Diagramm_Label".
        /// </summary>
        public static string ResultRiscViewModel_Diagramm_Label {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(100965), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultRiscViewModel_Diagramm_Series_Gesamtimpuls".
        /// </summary>
        public static string ResultRiscViewModel_Diagramm_Series_Gesamtimpuls {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(101034), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultRiscViewModel_Diagramm_Series_Maximalkraft".
        /// </summary>
        public static string ResultRiscViewModel_Diagramm_Series_Maximalkraft {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(101131), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultRiscViewModel_Diagramm_Series_Startimpuls".
        /// </summary>
        public static string ResultRiscViewModel_Diagramm_Series_Startimpuls {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(101228), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultRiscViewModel_Diagramm_Subtitle".
        /// </summary>
        public static string ResultRiscViewModel_Diagramm_Subtitle {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(101323), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultRiscViewModel_Diagramm_YLabelHigh".
        /// </summary>
        public static string ResultRiscViewModel_Diagramm_YLabelHigh {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(101398), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultRiscViewModel_Diagramm_YLabelLow".
        /// </summary>
        public static string ResultRiscViewModel_Diagramm_YLabelLow {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(101477), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultRiscViewModel_RiscText_Default".
        /// </summary>
        public static string ResultRiscViewModel_RiscText_Default {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(101554), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "ResultRiscViewModel_Title".
        /// </summary>
        public static string ResultRiscViewModel_Title {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(101627), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_AthletBereitsGeöffnet_Caption".
        /// </summary>
        public static string SelectionTableViewModel_AthletBereitsGeöffnet_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(101678), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_AthletBereitsGeöffnet_Delete_Message_Satz2_Männlich".
        /// </summary>
        public static string SelectionTableViewModel_AthletBereitsGeöffnet_Delete_Message_Satz2_Männlich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(101785), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_AthletBereitsGeöffnet_Delete_Message_Satz2_Weiblich".
        /// </summary>
        public static string SelectionTableViewModel_AthletBereitsGeöffnet_Delete_Message_Satz2_Weiblich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(101937), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_AthletBereitsGeöffnet_Edit_Message_Satz2_Männlich".
        /// </summary>
        public static string SelectionTableViewModel_AthletBereitsGeöffnet_Edit_Message_Satz2_Männlich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(102089), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_AthletBereitsGeöffnet_Edit_Message_Satz2_Weiblich".
        /// </summary>
        public static string SelectionTableViewModel_AthletBereitsGeöffnet_Edit_Message_Satz2_Weiblich {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(102237), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_AthletBereitsGeöffnet_Message_Satz1_Bekannt".
        /// </summary>
        public static string SelectionTableViewModel_AthletBereitsGeöffnet_Message_Satz1_Bekannt {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(102385), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_AthletBereitsGeöffnet_Message_Satz1_Unbekannt".
        /// </summary>
        public static string SelectionTableViewModel_AthletBereitsGeöffnet_Message_Satz1_Unbekannt {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(102521), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_ConfirmDelete_Caption".
        /// </summary>
        public static string SelectionTableViewModel_ConfirmDelete_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(102661), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_ConfirmDelete_Message".
        /// </summary>
        public static string SelectionTableViewModel_ConfirmDelete_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(102752), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_HandbuchPdf_FileName".
        /// </summary>
        public static string SelectionTableViewModel_HandbuchPdf_FileName {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(102843), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_ImportMLD5_Error_Caption".
        /// </summary>
        public static string SelectionTableViewModel_ImportMLD5_Error_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(102932), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_ImportMLD5_Error_Message".
        /// </summary>
        public static string SelectionTableViewModel_ImportMLD5_Error_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(103029), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_ImportMLD6_Error_Caption".
        /// </summary>
        public static string SelectionTableViewModel_ImportMLD6_Error_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(103126), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_ImportMLD6_Error_Message".
        /// </summary>
        public static string SelectionTableViewModel_ImportMLD6_Error_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(103223), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_OnRepairDatabase_BusyMessage".
        /// </summary>
        public static string SelectionTableViewModel_OnRepairDatabase_BusyMessage {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(103320), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_UserManagementEnabled_Caption".
        /// </summary>
        public static string SelectionTableViewModel_UserManagementEnabled_Caption {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(103425), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_UserManagementEnabled_Message".
        /// </summary>
        public static string SelectionTableViewModel_UserManagementEnabled_Message {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(103532), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_Video_FileName".
        /// </summary>
        public static string SelectionTableViewModel_Video_FileName {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(103639), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_WaitIndicator_MLD5_Action".
        /// </summary>
        public static string SelectionTableViewModel_WaitIndicator_MLD5_Action {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(103716), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_WaitIndicator_MLD5_Done".
        /// </summary>
        public static string SelectionTableViewModel_WaitIndicator_MLD5_Done {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(103815), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_WaitIndicator_MLD5_Person".
        /// </summary>
        public static string SelectionTableViewModel_WaitIndicator_MLD5_Person {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(103910), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Get the translation of "SelectionTableViewModel_WaitIndicator_MLD5_Test".
        /// </summary>
        public static string SelectionTableViewModel_WaitIndicator_MLD5_Test {
            get {
                return ResourceManager.GetString(global::MAT.GroupSettings.BatchBuildMenu(104009), resourceCulture);
            }
        }
    }
}

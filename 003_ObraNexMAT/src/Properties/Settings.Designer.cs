namespace ObraNex.MAT.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TEF_NichtVerwendetFlag {
            get { return ((bool)(this["TEF_NichtVerwendetFlag"])); }
            set { this["TEF_NichtVerwendetFlag"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TEF_EffektivierungFlag {
            get { return ((bool)(this["TEF_EffektivierungFlag"])); }
            set { this["TEF_EffektivierungFlag"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TEF_EntwicklungFlag {
            get { return ((bool)(this["TEF_EntwicklungFlag"])); }
            set { this["TEF_EntwicklungFlag"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TransferDialog_TransferTrainingseinheiten {
            get { return ((bool)(this["TransferDialog_TransferTrainingseinheiten"])); }
            set { this["TransferDialog_TransferTrainingseinheiten"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TransferDialog_TransferTermine {
            get { return ((bool)(this["TransferDialog_TransferTermine"])); }
            set { this["TransferDialog_TransferTermine"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TransferDialog_AddToTarget {
            get { return ((bool)(this["TransferDialog_AddToTarget"])); }
            set { this["TransferDialog_AddToTarget"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TransferDialog_AllGroups {
            get { return ((bool)(this["TransferDialog_AllGroups"])); }
            set { this["TransferDialog_AllGroups"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TransferDialog_AllSubGroups {
            get { return ((bool)(this["TransferDialog_AllSubGroups"])); }
            set { this["TransferDialog_AllSubGroups"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MinDB {
            get { return ((bool)(this["MinDB"])); }
            set { this["MinDB"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DBTrTTerminType_Termin_ID {
            get { return ((int)(this["DBTrTTerminType_Termin_ID"])); }
            set { this["DBTrTTerminType_Termin_ID"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int DBTrTTerminType_Phase_ID {
            get { return ((int)(this["DBTrTTerminType_Phase_ID"])); }
            set { this["DBTrTTerminType_Phase_ID"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int DBTrTTerminType_Training_ID {
            get { return ((int)(this["DBTrTTerminType_Training_ID"])); }
            set { this["DBTrTTerminType_Training_ID"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("tests_{0}.json")]
        public string ExportEntryTestFormat {
            get { return ((string)(this["ExportEntryTestFormat"])); }
            set { this["ExportEntryTestFormat"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("athletes.json")]
        public string ExportEntryAthletes {
            get { return ((string)(this["ExportEntryAthletes"])); }
            set { this["ExportEntryAthletes"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("exported_fac050bc-0edd-4ed1-8246-11076487320f.json")]
        public string ExportEntryWorkouts {
            get { return ((string)(this["ExportEntryWorkouts"])); }
            set { this["ExportEntryWorkouts"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("exported_919d64c4-8667-4a8f-b947-3c880e907241.json")]
        public string ExportEntryTemplates {
            get { return ((string)(this["ExportEntryTemplates"])); }
            set { this["ExportEntryTemplates"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("exported_bf67fa55-3399-4ef7-94c1-87a8ff213557.json")]
        public string ExportEntryNameAusführung {
            get { return ((string)(this["ExportEntryNameAusführung"])); }
            set { this["ExportEntryNameAusführung"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("exported_bf67fa55-3399-4ef7-94c1-87a8ff213556.json")]
        public string ExportEntryNameMotorik {
            get { return ((string)(this["ExportEntryNameMotorik"])); }
            set { this["ExportEntryNameMotorik"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("exported_bf67fa55-3399-4ef7-94c1-87a8ff213555.json")]
        public string ExportEntryNameGeräte {
            get { return ((string)(this["ExportEntryNameGeräte"])); }
            set { this["ExportEntryNameGeräte"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("exported_cb6cbed4-d449-4e97-842a-ae0aff3a3294.json")]
        public string ExportEntryWeightBearingRanges {
            get { return ((string)(this["ExportEntryWeightBearingRanges"])); }
            set { this["ExportEntryWeightBearingRanges"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("exported_962edd14-d7d5-4f5f-8415-953e6769a95f.json")]
        public string ExportEntryCategories {
            get { return ((string)(this["ExportEntryCategories"])); }
            set { this["ExportEntryCategories"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("exported_bf67fa55-3399-4ef7-94c1-87a8ff213558.json")]
        public string ExportEntryTranslations {
            get { return ((string)(this["ExportEntryTranslations"])); }
            set { this["ExportEntryTranslations"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("exported_02e5b186-b644-4cbd-9b53-75e0b1421965.json")]
        public string ExportEntryTargetDefinition {
            get { return ((string)(this["ExportEntryTargetDefinition"])); }
            set { this["ExportEntryTargetDefinition"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("exported_e8583ce9-d7fd-45f3-94b2-c99757b9d3c5.json")]
        public string ExportEntryGruppentrainingseinstellungen {
            get { return ((string)(this["ExportEntryGruppentrainingseinstellungen"])); }
            set { this["ExportEntryGruppentrainingseinstellungen"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0}_{1}_{2:yyyy-MM-dd_HH-mm}.csv")]
        public string CsvFileNameTemplate {
            get { return ((string)(this["CsvFileNameTemplate"])); }
            set { this["CsvFileNameTemplate"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0}_{1}_{2:yyyy-MM-dd_HH-mm}_{3}.csv")]
        public string CsvSecondTestTemplate {
            get { return ((string)(this["CsvSecondTestTemplate"])); }
            set { this["CsvSecondTestTemplate"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00000000-0000-0000-0000-000000000000")]
        public string Ausführung_PermanentID {
            get { return ((string)(this["Ausführung_PermanentID"])); }
            set { this["Ausführung_PermanentID"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorr {
            get { return ((int)(this["transparentColorr"])); }
            set { this["transparentColorr"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorg {
            get { return ((int)(this["transparentColorg"])); }
            set { this["transparentColorg"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorb {
            get { return ((int)(this["transparentColorb"])); }
            set { this["transparentColorb"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorr1 {
            get { return ((int)(this["transparentColorr1"])); }
            set { this["transparentColorr1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorg1 {
            get { return ((int)(this["transparentColorg1"])); }
            set { this["transparentColorg1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorb1 {
            get { return ((int)(this["transparentColorb1"])); }
            set { this["transparentColorb1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorr2 {
            get { return ((int)(this["transparentColorr2"])); }
            set { this["transparentColorr2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorg2 {
            get { return ((int)(this["transparentColorg2"])); }
            set { this["transparentColorg2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorb2 {
            get { return ((int)(this["transparentColorb2"])); }
            set { this["transparentColorb2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorr3 {
            get { return ((int)(this["transparentColorr3"])); }
            set { this["transparentColorr3"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorg3 {
            get { return ((int)(this["transparentColorg3"])); }
            set { this["transparentColorg3"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorb3 {
            get { return ((int)(this["transparentColorb3"])); }
            set { this["transparentColorb3"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorr4 {
            get { return ((int)(this["transparentColorr4"])); }
            set { this["transparentColorr4"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorg4 {
            get { return ((int)(this["transparentColorg4"])); }
            set { this["transparentColorg4"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int transparentColorb4 {
            get { return ((int)(this["transparentColorb4"])); }
            set { this["transparentColorb4"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("24")]
        public double mainParam3 {
            get { return ((double)(this["mainParam3"])); }
            set { this["mainParam3"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int symbolBack {
            get { return ((int)(this["symbolBack"])); }
            set { this["symbolBack"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int symbolValues {
            get { return ((int)(this["symbolValues"])); }
            set { this["symbolValues"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int symbolNegative {
            get { return ((int)(this["symbolNegative"])); }
            set { this["symbolNegative"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int symbolBack1 {
            get { return ((int)(this["symbolBack1"])); }
            set { this["symbolBack1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int database20 {
            get { return ((int)(this["database20"])); }
            set { this["database20"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int database22 {
            get { return ((int)(this["database22"])); }
            set { this["database22"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int database24 {
            get { return ((int)(this["database24"])); }
            set { this["database24"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int database25 {
            get { return ((int)(this["database25"])); }
            set { this["database25"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int symbolTransparenz {
            get { return ((int)(this["symbolTransparenz"])); }
            set { this["symbolTransparenz"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int symbolSlider2 {
            get { return ((int)(this["symbolSlider2"])); }
            set { this["symbolSlider2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int symbolSlider3 {
            get { return ((int)(this["symbolSlider3"])); }
            set { this["symbolSlider3"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int symbolSlider4 {
            get { return ((int)(this["symbolSlider4"])); }
            set { this["symbolSlider4"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int showchecked1 {
            get { return ((int)(this["showchecked1"])); }
            set { this["showchecked1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int database1value {
            get { return ((int)(this["database1value"])); }
            set { this["database1value"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int database2value {
            get { return ((int)(this["database2value"])); }
            set { this["database2value"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int database3value {
            get { return ((int)(this["database3value"])); }
            set { this["database3value"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int database4value {
            get { return ((int)(this["database4value"])); }
            set { this["database4value"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string defaultShow2 {
            get { return ((string)(this["defaultShow2"])); }
            set { this["defaultShow2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string defaultShow3 {
            get { return ((string)(this["defaultShow3"])); }
            set { this["defaultShow3"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string defaultShow4 {
            get { return ((string)(this["defaultShow4"])); }
            set { this["defaultShow4"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string defaultShow8 {
            get { return ((string)(this["defaultShow8"])); }
            set { this["defaultShow8"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string basic {
            get { return ((string)(this["basic"])); }
            set { this["basic"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string showexclamationmark2 {
            get { return ((string)(this["showexclamationmark2"])); }
            set { this["showexclamationmark2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string defaultText2 {
            get { return ((string)(this["defaultText2"])); }
            set { this["defaultText2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string parameters15 {
            get { return ((string)(this["parameters15"])); }
            set { this["parameters15"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string parameters16 {
            get { return ((string)(this["parameters16"])); }
            set { this["parameters16"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string taskFarthestForward {
            get { return ((string)(this["taskFarthestForward"])); }
            set { this["taskFarthestForward"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string penaltyAvg {
            get { return ((string)(this["penaltyAvg"])); }
            set { this["penaltyAvg"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string defaultKey7 {
            get { return ((string)(this["defaultKey7"])); }
            set { this["defaultKey7"] = value; }
        }
    }
}

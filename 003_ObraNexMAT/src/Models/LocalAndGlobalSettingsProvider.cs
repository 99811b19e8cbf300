/*
 * Splits settings between two providers by key, with each known key hard-wired to the local or the
 * global store. GetSettingsValue and SetSettingsValue both route through the same lookup, so a key
 * is read from the same store it is written to. Keys starting with "Testergebnis." go to the
 * global store, and any other unlisted key throws.
 */
using System;
using ObraNex.Data.DBInterface;

namespace ObraNex.MAT.Models
{
    internal class LocalAndGlobalSettingsProvider : ISettingsProvider
    {
        /// <summary>
        /// The constructor uses both stores as given without a null check, so a null store fails
        /// only when a key routed to it is read or written.
        /// </summary>
        private readonly ISettingsProvider _localSettings;
        private readonly ISettingsProvider _globalSettings;

        public LocalAndGlobalSettingsProvider(ISettingsProvider localSettings, ISettingsProvider globalSettings)
        {
            _localSettings = localSettings;
            _globalSettings = globalSettings;
        }

        public string GetSettingsValue(string key) => LocalOrGlobal(key).GetSettingsValue(key);

        public void SetSettingsValue(string key, string value) => LocalOrGlobal(key).SetSettingsValue(key, value);

        /// <summary>
        /// Keys match case-sensitively by ordinal comparison, and the compiler rejects two cases
        /// with the same constant, so each key sits in at most one list. A new setting must be
        /// added here, or every read and write of it throws.
        /// </summary>
        private ISettingsProvider LocalOrGlobal(string key)
        {
            switch (key)
            {
                case "SaveOnLocalDetailANIMediaSourcePath":
                case "DetailImageJPEGOptimize":
                case "DetailImageJPEGQuality":
                case "DetailImageMaxRes":
                case "DetailSideShowMaxRes":
                case "DetailVideoBitsPerSecond":
                case "DetailVideoFrameRate":
                case "DetailVideoHeight":
                case "DetailVideoMaxMinutes":
                case "DetailVideoWidth":
                case "ANIMediaPath":
                case "ANIMediaPathModus":
                case "ANIMediaSourcePath":
                case "ANIMediaSourcePathModus":
                case "ExerciseTrainingStationFilterActivation":
                case "ExerciseStatikerFilterActivation":
                case "ExerciseAktivatForSportFilterActivation":
                case "ExerciseTrainingStationFilterValue":
                case "ExerciseStatikerFilterValue":
                case "ExerciseAktivatForSportFilterValue":
                case "ExerciseTrainingStationFilterCondition":
                case "ExerciseStatikerFilterCondition":
                case "ExerciseAktivatForSportFilterCondition":
                case "ExerciseFilterActivation":
                case "ExerciseFilterCondition":
                case "ExerciseFilterValue":
                case App.SKIPPEDVERSIONS:
                case App.LASTPOPUPVERSION:
                case App.HIDEVIDEOHINT:
                case App.MIGRATESQLDONE:
                case App.SETLANGUAGEAFTERRESTART:
                case App.LANGUAGECODE:
                case App.LOGINDISABLED:
                case Consts.SERIAL_NUMBER:
                case Constants.MAT_FEEDBACK_FOLLOW_PARAMETER:
                case "UserName":
                case "CurrentUserName":
                case "SelectedGroups":
                case "PDFPath":
                case "HeaderLogo":
                case "FooterLogo":
                    return _localSettings;
                case "ANIMediaViewApp":
                case "DateFormat":
                case "DateFormatShort":
                case "DateTimeFormat":
                case "DateTimeFormatLong":
                case "TimeFormat":
                case UserManagement.LOGINENABLED:
                    return _globalSettings;
            }
            // A null key matches no case and also fails this check, so it reaches the throw. For
            // example, "Testergebnis.X" goes to the global store while "testergebnis.X" throws.
            if (key != null && key.StartsWith("Testergebnis."))
                return _globalSettings;

            // Neither public method catches this, so callers of both get the exception unchanged.
            throw new ArgumentException(nameof(key) +": "+key +" wurde nicht für lokal oder global gefunden.", nameof(key));
        }
    }
}

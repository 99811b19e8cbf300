/*
 * Backs a dialog that edits one exercise template. The constructor copies the template's values
 * into private fields and builds sorted pick lists from the shared TrainingCommonDataModel
 * dictionaries. Bound properties write those fields, set DataChanged and re-evaluate OkCommand,
 * while the IDataErrorInfo indexer supplies per-field error text. Video edits go to VideoDummy,
 * whose file is copied to a path named after Guid.Empty. OkCommand copies that file back, writes
 * every field into the template's Vorlage, syncs the model and saves it, then deletes the dummy
 * file; CancelCommand only deletes the dummy file, so the template stays untouched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using System.IO;
using ObraNex.MAT.Models;
using ObraNex.MAT.Properties;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// BindableBase supplies SetValue and change notification; IDataErrorInfo lets bound controls
    /// show the messages returned by the indexer.
    /// </summary>
    class EditUebungsvorlageDialogViewModel : BindableBase, IDataErrorInfo
    {
        /// <summary>
        /// Kept after construction because Belastungsbereiche is rebuilt from it for the current
        /// category, and NameIsDuplicate searches its template dictionary.
        /// </summary>
        private readonly TrainingCommonDataModel _trainingCommonDataModel;

        /// <summary>
        /// Used only by NameIsDuplicate, to skip the edited template itself when checking for
        /// another template with the same name.
        /// </summary>
        private readonly Guid _id;

        /// <summary>
        /// Pick-list fields hold the matching entry from the arrays built in the constructor, or
        /// null when the template's ID has no match; a null blocks OkCommand.
        /// </summary>
        private IdAndName _kategorie;
        private string _name;
        private IdAndName _belastungsbereich;
        private string _beschreibung1;
        private IdAndName _motorik;
        private IdAndName _gerät;
        private string _ort;
        private IdAndName _ausführung;
        private IntAndName _trainingszustand;

        private string _kürzel;
        private bool _knieproblem;
        private bool _rückenproblem;
        /// <summary>
        /// Durations are stored as TimeSpan but exposed to the view as DateTime, and written back
        /// as whole seconds on OK.
        /// </summary>
        private TimeSpan _dauer;
        private TimeSpan _pauseZwischenSerien;
        private TimeSpan _pauseNachDerÜbung;

        public EditUebungsvorlageDialogViewModel(ObraNex.MAT.Models.UEbungsVorlageModel uebungsvorlage, ObraNex.MAT.Models.TrainingCommonDataModel trainingCommonDataModel)
        {
            _trainingCommonDataModel = trainingCommonDataModel;

            // Each list is materialised once, sorted by display name, so the same instances stay
            // selectable for the dialog's lifetime.
            this.Kategorien = trainingCommonDataModel.KategorieNameDict
                .Select(x => new IdAndName(x.Key, x.Value))
                .OrderBy(x => x.Name)
                .ToArray();

            this.Motoriken = trainingCommonDataModel.MotorikDict
                .Select(x => new IdAndName(x.Key, x.Value))
                .OrderBy(x => x.Name)
                .ToArray();

            this.Geräte = trainingCommonDataModel.GeraetDict
                .Select(x => new IdAndName(x.Key, x.Value))
                .OrderBy(x => x.Name)
                .ToArray();

            this.Ausführungen = trainingCommonDataModel.AusfuehrungDict
                .Select(x => new IdAndName(x.Key, x.Value))
                .OrderBy(x => x.Name)
                .ToArray();

            // Fixed list of three levels with IDs 1 to 3, matched against
            // Vorlage.MinTrainingsLevel below.
            this.Trainingszustände = new[] {
                new IntAndName(1, Strings.AthletTrainingSetupViewModel_Level_Anfänger),
                new IntAndName(2, Strings.AthletTrainingSetupViewModel_Level_Fortgeschritten),
                new IntAndName(3, Strings.AthletTrainingSetupViewModel_Level_Unbekannt),
            };

            _id = uebungsvorlage.VorlageID;
            _name = uebungsvorlage.Vorlage.Name;
            // Must run before the next line, because Belastungsbereiche reads _kategorie; with no
            // matching category it returns null and _belastungsbereich stays null.
            _kategorie = Kategorien.FirstOrDefault(x => x.ID == uebungsvorlage.KategorieID);
            _belastungsbereich = Belastungsbereiche?.FirstOrDefault(x => x.ID == uebungsvorlage.Vorlage.DefaultBelastungsbereichID);
            _beschreibung1 = uebungsvorlage.Beschreibung1;

            //alle änderungen auf Video werden nur auf einen Dummy ausgeführt. Bei Cancel verloren, bei saveToDB zurückgespeichert
            VideoDummy = new ObraNex.MAT.Models.UEbungsVorlageModel(uebungsvorlage) { VorlageID = Guid.Empty };
            // Any property change on the copy, such as a new video, counts as an edit of the
            // dialog.
            VideoDummy.PropertyChanged += (sender, args) => { this.DataChanged = true; };

            // Both files sit in the video folder and are named by the upper-case Guid string;
            // every instance of this dialog uses the same dummy file name.
            var originalPath = Path.Combine(App.GlobalModel.GetVideoPath(), uebungsvorlage.VorlageID.ToString().ToUpper());
            var dummyPath = Path.Combine(App.GlobalModel.GetVideoPath(), Guid.Empty.ToString().ToUpper());

            if (uebungsvorlage.QueryIfBild1IsVideo())
            {
                // File.Copy without overwrite throws if the target exists, so a leftover dummy
                // file is removed first; if the original file is missing, no dummy file is
                // created.
                if (File.Exists(dummyPath))
                    File.Delete(dummyPath);

                if (File.Exists(originalPath))
                    File.Copy(originalPath, dummyPath);
            }

            _motorik = Motoriken.FirstOrDefault(x => x.ID == uebungsvorlage.Vorlage.MotorikID);
            _gerät = Geräte.FirstOrDefault(x => x.ID == uebungsvorlage.Vorlage.GeraetID);
            _ort = uebungsvorlage.Ort;
            // If the template's own ID is not in the list, the entry whose ID is the configured
            // Ausführung_PermanentID is selected instead, and stays null if that is missing too.
            _ausführung = Ausführungen.FirstOrDefault(x => x.ID == uebungsvorlage.Vorlage.AusfuehrungID) ?? Ausführungen.FirstOrDefault(x => x.ID == new Guid(Settings.Default.Ausführung_PermanentID));
            // An unmatched level falls back to the last entry, ID 3.
            _trainingszustand = Trainingszustände.FirstOrDefault(x => x.ID == uebungsvorlage.Vorlage.MinTrainingsLevel) ?? Trainingszustände.Last();

            _kürzel = uebungsvorlage.Vorlage.Kuerzel;
            _knieproblem = uebungsvorlage.EinschraenkungKnie;
            _rückenproblem = uebungsvorlage.EinschraenkungRuecken;
            _dauer = uebungsvorlage.Dauer;
            _pauseZwischenSerien = uebungsvorlage.PauseZwischenSerien;
            _pauseNachDerÜbung = uebungsvorlage.PauseNachDerÜbung;

            CancelCommand = new DelegateCommand<IClosable>(x =>
            {
                // Discards video edits; nothing is written to the template.
                if (File.Exists(dummyPath))
                    File.Delete(dummyPath);

                x.Close();
            });

            OkCommand = new DelegateCommand<IClosable>(x =>
            {
                // Video aus dem Dummy-Modell zurück ins Original speichern
                if (VideoDummy.QueryIfBild1IsVideo())
                {
                    // Overwrites the original video file with the edited copy.
                    if (File.Exists(dummyPath))
                        File.Copy(dummyPath, originalPath, true);
                }

                // Änderungen übernehmen
                uebungsvorlage.Vorlage.Name = _name;
                // The .ID reads here rely on the can-execute check below, which keeps OK disabled
                // while any of these selections is null.
                uebungsvorlage.Vorlage.DefaultBelastungsbereichID = _belastungsbereich.ID;
                uebungsvorlage.Vorlage.Beschreibung1 = _beschreibung1;
                // Beschreibung2 is cleared on every save.
                uebungsvorlage.Vorlage.Beschreibung2 = null;
                // Image and metadata come from VideoDummy, not from the original, so video edits
                // made during the dialog are the ones kept.
                uebungsvorlage.Vorlage.Bild1 = VideoDummy.Vorlage.Bild1;
                uebungsvorlage.Vorlage.MetaData = VideoDummy.Vorlage.MetaData;
                uebungsvorlage.Vorlage.MotorikID = _motorik.ID;
                uebungsvorlage.Vorlage.GeraetID = _gerät.ID;
                uebungsvorlage.Vorlage.Ort = _ort;
                uebungsvorlage.Vorlage.AusfuehrungID = _ausführung.ID;
                uebungsvorlage.Vorlage.MinTrainingsLevel = _trainingszustand.ID;
                uebungsvorlage.Vorlage.Kuerzel = _kürzel;
                uebungsvorlage.Vorlage.EinschraenkungKnie = _knieproblem;
                uebungsvorlage.Vorlage.EinschraenkungRuecken = _rückenproblem;
                // Fractional seconds are truncated by the int cast, for example 1.9 seconds
                // becomes 1.
                uebungsvorlage.Vorlage.DauerEinerWiederholungInSekunden = (int)_dauer.TotalSeconds;
                uebungsvorlage.Vorlage.PauseZwischenZweiSerienInSekunden = (int)_pauseZwischenSerien.TotalSeconds;
                uebungsvorlage.Vorlage.PauseNachDerÜbungInSekunden = (int)_pauseNachDerÜbung.TotalSeconds;

                // Änderungen zurück ins Model füllen
                uebungsvorlage.syncORMToModel();

                // Änderungen in die Datenbank speichern
                uebungsvorlage.saveToDB();

                // Dummy-Video löschen
                if (File.Exists(dummyPath))
                    File.Delete(dummyPath);

                // Fenster schliessen
                x.Close();
            }
            ,x => (!string.IsNullOrWhiteSpace(_name) && !NameIsDuplicate &&
                _kategorie != null &&
                _belastungsbereich != null &&
                _motorik != null &&
                _gerät != null &&
                _ausführung != null &&
                _trainingszustand != null));
        }

        /// <summary>
        /// Set by every effective change and by any VideoDummy change; nothing shown here resets
        /// it.
        /// </summary>
        public bool DataChanged { get; private set; }

        public String Name
        {
            get => _name;
            set
            {
                // SetValue returns true only when the value actually differs, so DataChanged and
                // the command refresh happen only on real changes.
                if (SetValue(ref _name, value))
                {
                    DataChanged = true;
                    // OkCommand's can-execute depends on the name being non-blank and not a
                    // duplicate.
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public IdAndName Kategorie
        {
            get => _kategorie;
            set
            {
                if (SetValue(ref _kategorie, value))
                {
                    DataChanged = true;
                    // The Belastungsbereich list depends on the category, so the view must re-read
                    // it. A selected Belastungsbereich that is not in the new list is cleared.
                    RaisePropertyChanged(nameof(Belastungsbereiche));
                    // The != true test also clears the selection when the new list is null,
                    // because there is no category or no container for it. Going through the
                    // property raises its change notice and marks the data as changed.
                    if (_belastungsbereich != null && Belastungsbereiche?.Any(b => b.ID == _belastungsbereich.ID) != true)
                        Belastungsbereich = null;
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public IdAndName Belastungsbereich
        {
            get => _belastungsbereich;
            set
            {
                if (SetValue(ref _belastungsbereich, value))
                {
                    DataChanged = true;
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public String Beschreibung1
        {
            get => _beschreibung1;
            set
            {
                if (SetValue(ref _beschreibung1, value))
                {
                    DataChanged = true;
                }
            }
        }

        /// <summary>
        /// The edited copy of the template, exposed so the view can change the video without
        /// touching the original before OK.
        /// </summary>
        public UEbungsVorlageModel VideoDummy { get; }

        public IdAndName Motorik
        {
            get => _motorik;
            set
            {
                if (SetValue(ref _motorik, value))
                {
                    DataChanged = true;
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public IdAndName Gerät
        {
            get => _gerät;
            set
            {
                if (SetValue(ref _gerät, value))
                {
                    DataChanged = true;
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public String Ort
        {
            get => _ort;
            set
            {
                if (SetValue(ref _ort, value))
                {
                    DataChanged = true;
                }
            }
        }

        public IdAndName Ausführung
        {
            get => _ausführung;
            set
            {
                if (SetValue(ref _ausführung, value))
                {
                    DataChanged = true;
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public IntAndName Trainingszustand
        {
            get => _trainingszustand;
            set
            {
                if (SetValue(ref _trainingszustand, value))
                {
                    DataChanged = true;
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public String Kürzel
        {
            get => _kürzel;
            set
            {
                if (SetValue(ref _kürzel, value))
                {
                    DataChanged = true;
                }
            }
        }

        public Boolean Knieproblem
        {
            get => _knieproblem;
            set
            {
                if (SetValue(ref _knieproblem, value))
                {
                    DataChanged = true;
                }
            }
        }

        public Boolean Rückenproblem
        {
            get => _rückenproblem;
            set
            {
                if (SetValue(ref _rückenproblem, value))
                {
                    DataChanged = true;
                }
            }
        }

        public DateTime Dauer
        {
            // Shows the duration as a time of day on today's date, e.g. 90 seconds displays as
            // 00:01:30. The setter keeps only TimeOfDay, so values of 24 hours or more cannot
            // round-trip.
            get => DateTime.Now.Date + _dauer;
            set
            {
                if (SetValue(ref _dauer, value.TimeOfDay))
                {
                    DataChanged = true;
                }
            }
        }

        public DateTime PauseZwischenSerien
        {
            get => DateTime.Now.Date + _pauseZwischenSerien;
            set
            {
                if (SetValue(ref _pauseZwischenSerien, value.TimeOfDay))
                {
                    DataChanged = true;
                }
            }
        }

        public DateTime PauseNachDerÜbung
        {
            get => DateTime.Now.Date + _pauseNachDerÜbung;
            set
            {
                if (SetValue(ref _pauseNachDerÜbung, value.TimeOfDay))
                {
                    DataChanged = true;
                }
            }
        }

        // ---------------------------------

        public IReadOnlyCollection<IdAndName> Kategorien { get; }

        public IReadOnlyCollection<IdAndName> Belastungsbereiche
        {
            get
            {
                if (_kategorie == null)
                    return null;

                // Looked up on every read, so the list always follows the currently selected
                // category.
                var kategorieContainer = _trainingCommonDataModel.getKategorieContainer(_kategorie.ID);

                // Returns a new sorted array on each read, or null when the container or its list
                // is null.
                return kategorieContainer?.BelastungsbereichList?
                    .Select(x => new IdAndName(x.ID, x.Name))
                    .OrderBy(x => x.Name)
                    .ToArray();
            }
        }

        public IReadOnlyCollection<IdAndName> Motoriken { get; }

        public IReadOnlyCollection<IdAndName> Geräte { get; }

        public IReadOnlyCollection<IdAndName> Ausführungen { get; }

        public IReadOnlyCollection<IntAndName> Trainingszustände { get; }

        // ----------------------------------

        public DelegateCommand<IClosable> CancelCommand { get; }

        /// <summary>
        /// Enabled only when the name is valid and unique and all six selections are non-null.
        /// </summary>
        public DelegateCommand<IClosable> OkCommand { get; }

        // ----------------------------------

        public string Error => string.Empty;

        /// <summary>
        /// Exact, case-sensitive match against every other template, e.g. renaming to "Squat" while
        /// another template is named "Squat" is a duplicate, but "squat" is not. It is re-evaluated
        /// on every call.
        /// </summary>
        bool NameIsDuplicate => _trainingCommonDataModel.UebungsVorlageDict.Values.Any(x => x.ID != _id && x.Name == _name);

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(Name):
                        // The blank check comes first, so an empty name reports the missing name
                        // rather than a duplicate.
                        if (String.IsNullOrWhiteSpace(_name)) return Strings.EditUebungsvorlageDialogViewModel_Error_KeinName;
                        if (NameIsDuplicate) return Strings.EditUebungsvorlageDialogViewModel_Error_DoppelterNamer;
                        break;

                    case nameof(Kategorie):
                        if (_kategorie == null) return Strings.EditUebungsvorlageDialogViewModel_Error_KeineKategorie;
                        break;

                    case nameof(Belastungsbereich):
                        if (_belastungsbereich == null) return Strings.EditUebungsvorlageDialogViewModel_Error_KeinBelastungsbereich;
                        break;

                    case nameof(Motorik):
                        if (_motorik == null) return Strings.EditUebungsvorlageDialogViewModel_Error_KeineMotorik;
                        break;

                    case nameof(Gerät):
                        if (_gerät == null) return Strings.EditUebungsvorlageDialogViewModel_Error_KeinGerät;
                        break;

                    case nameof(Ausführung):
                        if (_ausführung == null) return Strings.EditUebungsvorlageDialogViewModel_Error_KeineAusführung;
                        break;

                    case nameof(Trainingszustand):
                        if (_trainingszustand == null) return Strings.EditUebungsvorlageDialogViewModel_Error_KeinTrainingszustand;
                        break;
                }

                // Null means no error; columns without a case, such as Ort or Kürzel, are never
                // reported invalid.
                return null;
            }
        }
    }
}

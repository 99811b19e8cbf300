/*
 * Wraps one exercise of a training session for display and editing: it exposes display values
 * taken from the exercise, its category and its template, and offers commands that change the
 * exercise within its session. The duplicate, alternative and delete commands each save the
 * session, mark it as not computed, refresh its statistics, re-initialise the template cache when
 * the session is a template, and notify the athlete main model. The two load-range commands save
 * only the exercise before refreshing statistics and notifying. Video playback renames the
 * template's video file to a temporary name while it plays and renames it back in the completion
 * callback. A static design-time factory builds one sample instance.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows.Media;
using DevExpress.Mvvm;
using Serilog;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;

namespace ObraNex.MAT.ViewModels
{
    internal partial class ÜbungViewModel : BindableBase, IMediaElementConsumer
    {
        /// <summary>
        /// Used only when the endurance parameter view model is built.
        /// </summary>
        private readonly int _maximalpuls;
        private readonly TrainingEinheitModel _trainingseinheitModel;
        private readonly AthletTrainingMainModel _athletTrainingMainModel;
        /// <summary>
        /// Disables the alternative, duplicate, delete and both load-range commands; video playback
        /// does not check it.
        /// </summary>
        private readonly bool _isReadOnly;
        private bool _isSelected;
        private IMediaElementInterface _mediaElementInterface;

        public ÜbungViewModel(UEbungModel übungModel, int maximalpuls, TrainingEinheitModel trainingseinheitModel, AthletTrainingMainModel athletTrainingMainModel, bool isReadOnly)
        {
            ÜbungModel = übungModel;
            _maximalpuls = maximalpuls;
            _trainingseinheitModel = trainingseinheitModel;
            _athletTrainingMainModel = athletTrainingMainModel;
            _isReadOnly = isReadOnly;

            // The can-execute delegates capture the constructor argument, so the read-only state
            // is fixed for the lifetime of this instance.
            AlternativeÜbungCommand = new DelegateCommand(OnAlternativeÜbung, () => isReadOnly == false);
            ÜbungDuplizierenCommand = new DelegateCommand(OnÜbungDuplizieren, () => isReadOnly == false);
            ÜbungLöschenCommand = new DelegateCommand(OnÜbungLöschen, () => isReadOnly == false);
            PreviousBelastungsbereichCommand = new DelegateCommand(OnPreviousBelastungsBereich,
                CanPreviousBelastungsbereich);
            NextBelastungsbereichCommand = new DelegateCommand(OnNextBelastungsBereich, CanNextBelastungsbereich);
            VideoAbspielenCommand = new DelegateCommand(OnVideoAbspielen, CanVideoAbspielen);
        }

        public UEbungModel ÜbungModel { get; }

        /// <summary>
        /// A request to start playback as soon as a media element is attached; the
        /// MediaElementInterface setter acts on it once and then clears it.
        /// </summary>
        public bool VideoSofortAbspielen { get; set; }

        public void Update()
        {
            // Only ÜbungModel is announced, so bindings whose path goes through it re-read their
            // values.
            RaisePropertiesChanged(nameof(ÜbungModel));
        }

        public Guid ID => ÜbungModel.UebungID;

        /// <summary>
        /// The sequence number is zero-based and is shown one higher, so an exercise with sequence
        /// number 0 is shown as number 1.
        /// </summary>
        public string Name => string.Format(Strings.ÜbungViewModel_Name, ÜbungModel.UEbung.SequenzNummer + 1, ÜbungModel.Name);

        public bool IsSelected
        {
            get => _isSelected;
            set => SetValue(ref _isSelected, value, nameof(IsSelected));
        }

        /// <summary>
        /// Both backgrounds start from the same category colour and differ only in the brighten
        /// amount, 30 here and 50 below.
        /// </summary>
        public Brush Background =>
            new SolidColorBrush(ViewModelTools.Brighten(ViewModelTools.ColorFromInt(ÜbungModel.Kategorie.Farbe), 30));

        public Brush BrightBackground =>
            new SolidColorBrush(ViewModelTools.Brighten(ViewModelTools.ColorFromInt(ÜbungModel.Kategorie.Farbe), 50));

        public object Parameter
        {
            // Each read builds a new parameter view model, so raising a change for Parameter
            // replaces the editor with one built from the current exercise state.
            get
            {
                // A non-zero Darstellung selects the endurance editor, which also needs the
                // maximal pulse; zero selects the normal editor.
                if (ÜbungModel.Kategorie.Darstellung != 0)
                {
                    return new AusdauerÜbungParameterViewModel(ÜbungModel, _maximalpuls, _trainingseinheitModel, _athletTrainingMainModel, _isReadOnly);
                }

                return new NormaleÜbungParameterViewModel(ÜbungModel, _trainingseinheitModel, _athletTrainingMainModel, _isReadOnly);
            }
        }

        public int BelastungsbereichID => ÜbungModel.Belastungsbereich.BereichID;

        public string BelastungsbereichName => ÜbungModel.Belastungsbereich.Name;

        /// <summary>
        /// Null when the exercise has no template.
        /// </summary>
        public byte[] Bild => ÜbungModel.VorlageModel?.BildImage1;

        public string Beschreibung
        {
            get => ÜbungModel.Beschreibung1;
            set
            {
                // The trimmed text is written to the underlying entity and saved immediately,
                // while the getter reads it through the model.
                ÜbungModel.UEbung.Beschreibung1 = value.Trim();
                ÜbungModel.saveToDB();
                RaisePropertyChanged(nameof(Beschreibung));
            }
        }

        /// <summary>
        /// False for null, empty or whitespace-only comments.
        /// </summary>
        public bool HasKommentar => string.IsNullOrWhiteSpace(ÜbungModel.Kommentar) == false;

        public string Kommentar => ÜbungModel.Kommentar;

        public DelegateCommand AlternativeÜbungCommand { get; }

        public DelegateCommand ÜbungDuplizierenCommand { get; }

        public DelegateCommand ÜbungLöschenCommand { get; }

        public DelegateCommand PreviousBelastungsbereichCommand { get; }

        public DelegateCommand NextBelastungsbereichCommand { get; }

        public DelegateCommand VideoAbspielenCommand { get; }

        public IMediaElementInterface MediaElementInterface
        {
            get => _mediaElementInterface;
            set
            {
                _mediaElementInterface = value;
                // If the video cannot be played yet, the flag stays set, so a later assignment of
                // a media element tries again.
                if (VideoSofortAbspielen)
                {
                    if (CanVideoAbspielen())
                    {
                        OnVideoAbspielen();
                        VideoSofortAbspielen = false;
                    }
                }
            }
        }

        private void OnÜbungDuplizieren()
        {
            // The copy is saved first and only then added to the session, before the session is
            // recalculated and saved.
            var kopie = new UEbungModel(ÜbungModel);
            _ = kopie.saveToDB();
            _trainingseinheitModel.addUEbung(kopie, 1);
            _trainingseinheitModel.Berechnet = false;
            _trainingseinheitModel.updateStatistik(false);

            _ = _trainingseinheitModel.saveToDB(false);
            if (_trainingseinheitModel.Vorlage)
            {
                _athletTrainingMainModel?.TEMCache.initCache();
            }

            _athletTrainingMainModel?.TrainingseinheitUpdated(_trainingseinheitModel);
        }

        /// <summary>
        /// Lets the user pick another template for this exercise; the session is then saved and
        /// announced as after any other exercise change.
        /// </summary>
        private void OnAlternativeÜbung()
        {
            // The dialog receives every template used in this session, keyed by template ID and
            // taking the first instance per ID; exercises without a template are skipped. Example:
            // two exercises on template A and one on B give a dictionary with the keys A and B.
            var viewModel = new TrainingAlternativUebungViewModel(ÜbungModel.VorlageModel,
                _trainingseinheitModel.UebungsListe.Where(x => x.VorlageModel != null).GroupBy(x => x.VorlageID).ToDictionary(x => x.Key, x => x.First().VorlageModel),
                _trainingseinheitModel.CommonDataModel);
            var view = new Views.TrainingAlternativUebungenView { DataContext = viewModel };
            viewModel.View = view;
            view.ShowDialog();
            // A cancelled dialog or a reselection of the current template leaves everything
            // unchanged.
            if (viewModel.SelectetVorlage == null || viewModel.SelectetVorlage == ÜbungModel.VorlageModel)
                return;

            ÜbungModel.VorlageModel = viewModel.SelectetVorlage;
            _ = ÜbungModel.saveToDB();
            _trainingseinheitModel.Berechnet = false;
            _trainingseinheitModel.updateStatistik(false);
            _ = _trainingseinheitModel.saveToDB(false);
            if (_trainingseinheitModel.Vorlage)
            {
                _athletTrainingMainModel?.TEMCache.initCache();
            }

            _athletTrainingMainModel?.TrainingseinheitUpdated(_trainingseinheitModel);
            // Refreshes bindings, since the template change alters values read through the
            // exercise model.
            Update();
        }

        private void OnÜbungLöschen()
        {
            var result = _trainingseinheitModel.removeUebungFromList(ÜbungModel);
            // After removal the session follows the same recalculate, save, cache and notify
            // sequence as the other list changes.
            _trainingseinheitModel.Berechnet = false;
            _trainingseinheitModel.updateStatistik(false);
            _trainingseinheitModel.saveToDB(false);

            if (_trainingseinheitModel.Vorlage)
            {
                _athletTrainingMainModel?.TEMCache.initCache();
            }

            _athletTrainingMainModel?.TrainingseinheitUpdated(_trainingseinheitModel);
        }

        private void OnPreviousBelastungsBereich()
        {
            // Finds the position of the current load range within the template's ordered list;
            // only a position of 1 or more moves one step back, and 0 or a missing range changes
            // nothing.
            var index = ÜbungModel.VorlageModel.BelastungsbereichList.FindIndex(x => x.ID == ÜbungModel.Belastungsbereich.ID);
            if (index > 0)
            {
                ÜbungModel.Belastungsbereich = ÜbungModel.VorlageModel.BelastungsbereichList[index - 1];
                _ = ÜbungModel.saveToDB();
                _trainingseinheitModel.Berechnet = false;
                _trainingseinheitModel.updateStatistik();
                _athletTrainingMainModel?.TrainingseinheitUpdated(_trainingseinheitModel);

                // ID, name and Parameter are re-announced because all three depend on the load
                // range; Parameter builds a new editor for the new range.
                RaisePropertyChanged(nameof(BelastungsbereichID));
                RaisePropertyChanged(nameof(BelastungsbereichName));
                RaisePropertyChanged(nameof(Parameter));
            }
        }

        private bool CanPreviousBelastungsbereich()
        {
            // Disabled in read-only mode or when the template or its list of load ranges is
            // missing.
            if (ÜbungModel?.VorlageModel?.BelastungsbereichList == null || _isReadOnly)
            {
                return false;
            }

            var index = ÜbungModel.VorlageModel.BelastungsbereichList?.FindIndex(x => x.ID == ÜbungModel.Belastungsbereich.ID);

            return index > 0;
        }

        private void OnNextBelastungsBereich()
        {
            var index = ÜbungModel.VorlageModel.BelastungsbereichList.FindIndex(x => x.ID == ÜbungModel.Belastungsbereich.ID);
            // With three ranges and the current one at index 1 it moves to index 2; at index 2,
            // the last, nothing happens.
            if (index < ÜbungModel.VorlageModel.BelastungsbereichList.Count - 1)
            {
                ÜbungModel.Belastungsbereich = ÜbungModel.VorlageModel.BelastungsbereichList[index + 1];
                _ = ÜbungModel.saveToDB();
                _trainingseinheitModel.Berechnet = false;
                _trainingseinheitModel.updateStatistik();
                _athletTrainingMainModel?.TrainingseinheitUpdated(_trainingseinheitModel);

                RaisePropertyChanged(nameof(BelastungsbereichID));
                RaisePropertyChanged(nameof(BelastungsbereichName));
                RaisePropertyChanged(nameof(Parameter));
            }
        }

        private bool CanNextBelastungsbereich()
        {
            // Same guard as for the previous range; enabled while the current position is below
            // the last index.
            if (ÜbungModel?.VorlageModel?.BelastungsbereichList == null || _isReadOnly)
            {
                return false;
            }

            return ÜbungModel.VorlageModel.BelastungsbereichList.FindIndex(x => x.ID == ÜbungModel.Belastungsbereich.ID) <
                   ÜbungModel.VorlageModel.BelastungsbereichList.Count - 1;
        }

        private void OnVideoAbspielen()
        {
            // The video file is named after the template ID in upper case, with no extension,
            // inside the configured video folder.
            var filename = ÜbungModel.VorlageID.ToString().ToUpper();
            var fullPath = Path.Combine(App.GlobalModel.GetVideoPath(), filename);
            // A GUID string has no dot, so the temporary name is the full file name with
            // ".mp4.tmp" appended.
            var tempPath = Path.ChangeExtension(fullPath, "mp4.tmp");
            // Renaming is skipped when a temporary file already exists, for example from an
            // earlier playback that was not renamed back; a failed rename is only logged.
            if (!(File.Exists(tempPath)))
            {
                try
                {
                    File.Move(fullPath, tempPath);
                }
                catch (Exception ex)
                {
                    Log.Warning(ex, "Fehler beim Umbennenen des Videos: {path}", tempPath);
                }
            }

            // Without a temporary file there is nothing to play, so playback does not start.
            if (!(File.Exists(tempPath)))
            {
                return;
            }

            // The callback runs when the player finishes with the file and restores the original
            // name; a failure there is only logged.
            MediaElementInterface?.Play(tempPath, () =>
            {
                try
                {
                    File.Move(tempPath, fullPath);
                }
                catch (Exception ex)
                {
                    Log.Warning(ex, "Fehler beim Umbennenen des Videos: {path}", tempPath);
                }
            });

        }

        private bool CanVideoAbspielen()
        {
            // True only when a template exists and reports its first image as a video.
            return ÜbungModel?.VorlageModel?.QueryIfBild1IsVideo() == true;
        }
    }

    /// <summary>
    /// Supplies a fixed sample exercise for the designer; its literal strings are marked as not
    /// meant for localization, and the analyzer warning about literals passed as localized
    /// parameters is suppressed around them.
    /// </summary>
    [Localizable(false)]
    internal static class ÜbungViewModelDesignTimeFactory
    {
        static ÜbungViewModelDesignTimeFactory()
        {
#pragma warning disable CA1303
            var ÜbungsModel = new UEbungModel
            {
                UEbung = new Data.ORM.UEbung
                {
                    WertEinheit1 = 12,
                    ZusatzEingabeNum = 42,
                    ZusatzEingabeText = "ZusatzEingabeText",
                    Beschreibung1 = "Beschreibung1",
                    PauseZwischenZweiSerienInSekunden = 8,
                    PauseNachDerÜbungInSekunden = 10,
                    Kommentar = "Kommentar"
                },
                VorlageModel = new UEbungsVorlageModel
                {
                    Vorlage = new Data.ORM.UEbungsVorlage
                    {
                        Name = "Testübung"
                    },
                    BildImage1 = new byte[1000],
                    KategorieContainer = new KategorieContainer(new Data.ORM.Kategorien
                    {
                        Farbe = 4211179,
                        Darstellung = 0,
                        WertEinheit1Name = "Kategorie 2",
                        ZusatzEingabeNumName = "Kategorie 3",
                        ZusatzEingabeTextName = "Kategorie 4"
                    })
                },
                Belastungsbereich = new Data.ORM.Belastungsbereich
                {
                    BereichID = 15,
                    Name = "Belastungsbereich"
                }
            };

            // Built with maximal pulse 42, no session, no main model and editing allowed;
            // Darstellung 0 means Parameter yields the normal editor.
            ViewModel = new ÜbungViewModel(ÜbungsModel, 42, null, null, false);
#pragma warning restore CA1303
        }

        public static ÜbungViewModel ViewModel { get; }
    }
}

using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Chooses the program language; NeueSprache is set only when OK confirms a language other
    /// than the one in use. The switch takes effect after a restart.
    /// </summary>
    internal class SpracheUmschaltenDialogViewModel : BindableBase
    {
        /// <summary>
        /// These entries are built once, when the class is first used, so the display names keep
        /// the UI language of that moment. The codes are two-letter ISO names and are compared
        /// against the saved setting.
        /// </summary>
        public static readonly IReadOnlyList<Datenbanksprache> ALLE_SPRACHEN = new[]
        {
            new Datenbanksprache(Strings.General_Deutsch, "de"),
            new Datenbanksprache(Strings.General_Englisch, "en"),
            new Datenbanksprache(Strings.General_Französisch, "fr"),
            new Datenbanksprache(Strings.General_Italienisch, "it")
        };

        private Datenbanksprache _selectedSprache;

        public SpracheUmschaltenDialogViewModel(ISettingsProvider settingsProvider)
        {
            // A choice already saved for the next restart takes precedence over the running UI
            // culture, so reopening the dialog shows the pending language. A code that matches no
            // entry leaves AktuelleSprache null.
            var code = settingsProvider?.GetSettingsValue(App.SETLANGUAGEAFTERRESTART) ?? CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            AktuelleSprache = ALLE_SPRACHEN.FirstOrDefault(x => x.Code == code);
            _selectedSprache = AktuelleSprache;
            OkCommand = new DelegateCommand<IClosable>(x =>
            {
                // This is a reference comparison. It works because every selectable entry is an
                // instance from ALLE_SPRACHEN.
                NeueSprache = SelectedSprache != AktuelleSprache ? SelectedSprache : null;
                x.Close();
            }, x => SelectedSprache != null);
            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
        }

        public IReadOnlyList<Datenbanksprache> Sprachen => ALLE_SPRACHEN;
        public Datenbanksprache AktuelleSprache { get; }
        public Datenbanksprache NeueSprache { get; private set; }

        public Datenbanksprache SelectedSprache
        {
            get => _selectedSprache;
            set
            {
                // CanExecute of OK is queried again only when the selection actually changes.
                if (SetValue(ref _selectedSprache, value))
                    OkCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand<IClosable> OkCommand { get; }
        public DelegateCommand<IClosable> CancelCommand { get; }
    }
}

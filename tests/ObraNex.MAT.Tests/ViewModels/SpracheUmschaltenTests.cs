using System.Collections.Generic;
using System.Linq;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.ViewModels;
using Xunit;

namespace ObraNex.MAT.Tests.ViewModels
{
    /// <summary>
    /// The language dialog hands the start page a new language only when OK confirms one other
    /// than the stored one.
    /// </summary>
    public class SpracheUmschaltenTests
    {
        private class Settings : ISettingsProvider
        {
            public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
            public string GetSettingsValue(string key) => Values.TryGetValue(key, out var value) ? value : null;
            public void SetSettingsValue(string key, string value) => Values[key] = value;
        }

        private class Dialog : IClosable
        {
            public bool Closed;
            public void Close() => Closed = true;
        }

        private static SpracheUmschaltenDialogViewModel Open(string storedCode)
        {
            var settings = new Settings();
            settings.SetSettingsValue(CycDBConstants.UsedLanguageSetting, storedCode);
            return new SpracheUmschaltenDialogViewModel(settings);
        }

        [Fact]
        public void OkWithAnotherLanguageHandsItOn()
        {
            var viewModel = Open("de");
            var dialog = new Dialog();

            viewModel.SelectedSprache = viewModel.Sprachen.Single(x => x.Code == "fr");
            viewModel.OkCommand.Execute(dialog);

            Assert.Equal("fr", viewModel.NeueSprache.Code);
            Assert.True(dialog.Closed);
        }

        [Fact]
        public void OkWithTheStoredLanguageOrCancelChangesNothing()
        {
            var viewModel = Open("it");
            Assert.Equal("it", viewModel.SelectedSprache.Code);
            viewModel.OkCommand.Execute(new Dialog());
            Assert.Null(viewModel.NeueSprache);

            viewModel = Open("de");
            viewModel.SelectedSprache = viewModel.Sprachen.Single(x => x.Code == "en");
            viewModel.CancelCommand.Execute(new Dialog());
            Assert.Null(viewModel.NeueSprache);
        }
    }
}

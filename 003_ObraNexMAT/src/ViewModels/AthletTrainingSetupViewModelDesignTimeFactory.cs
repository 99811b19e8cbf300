/*
 * Builds one preset AthletTrainingSetupViewModel once, in the static constructor. It wraps a main
 * model whose common data holds one MotorikDict entry and one GeraetDict entry, then sets a few
 * display values on it for the read-only ViewModel property.
 */
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ObraNex.MAT.ViewModels
{
    [Localizable(false)]
    internal static class AthletTrainingSetupViewModelDesignTimeFactory
    {
        #region Constructors

        static AthletTrainingSetupViewModelDesignTimeFactory()
        {
            TrainingCommonDataModel ctd = new TrainingCommonDataModel
            {
                MotorikDict = new Dictionary<Guid, string>
                {
                    {new Guid("844E2A9A-576A-40E3-9A96-1F474D2426BF"), "Zeitvorstellung - Rhythmus"},
                },
                GeraetDict = new Dictionary<Guid, string>
                {
                    {new Guid("{06B789E2-26DF-4865-9F8E-5BF44D2C1B8C}"), "Schwebebalken"},
                }
            };

            ViewModel = new AthletTrainingSetupViewModel(new AthletTrainingMainModel { CommonDataModel = ctd }, null, null);
            ViewModel.ShowWaitIndicator = true;
            // Variations may be null; the null-conditional call then leaves SelectedVariation null
            // instead of throwing.
            ViewModel.SelectedVariation = ViewModel.Variations?.FirstOrDefault();
            // WeekDays must hold at least six entries, since indexes 0, 3 and 5 are used; a
            // shorter list makes the static constructor throw, and the type cannot be used.
            ViewModel.WeekDays[0].State = true;
            ViewModel.WeekDays[3].Belastungsstufe = 2;
            ViewModel.WeekDays[5].WerteinheitenText = "Œ/ߘþ€€/■‚‹ˆÑ€😀˜";
        }

        #endregion

        public static AthletTrainingSetupViewModel ViewModel { get; }
    }
}

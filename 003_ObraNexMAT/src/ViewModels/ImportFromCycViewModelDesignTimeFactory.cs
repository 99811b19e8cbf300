/*
 * Builds, in the static constructor, one ImportFromCycViewModel from an empty string, empty lists
 * and dictionary, and a new ModelFactory. It then assigns a selection page with no persons and a
 * command that does nothing. ViewModel thus holds an instance with a page attached and no data.
 */
using System;
using System.Collections.Generic;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    public static class ImportFromCycViewModelDesignTimeFactory
    {
        static ImportFromCycViewModelDesignTimeFactory()
        {
            ModelFactory modelFactory = new ModelFactory();
            ViewModel = new ImportFromCycViewModel(
                string.Empty,
                new List<ImportPerson>(),
                new List<ExportWorkout>(),
                new List<ExportExerciseTemplate>(),
                new List<ExportReferencedName>(),
                new List<ExportReferencedName>(),
                new List<ExportReferencedName>(),
                new List<ExportWeightBearingRange>(),
                new List<ExportCategory>(),
                new List<ExportTranslation>(),
                new List<ExportTargetDefinition>(),
                new Dictionary<Guid, ExportTrainingConfiguration>(),
                modelFactory);
            // The page is set through the property after construction because the constructor call
            // above takes no page argument.
            ViewModel.PageViewModel = new ImportSelectionPageViewModel(new List<ImportPerson>(), new System.Collections.ObjectModel.ObservableCollection<ImportPersonViewModel>(), new DevExpress.Mvvm.DelegateCommand<IClosable>((a) => { }));
        }

        internal static ImportFromCycViewModel ViewModel
        {
            get;
            set;
        }
    }
}

/*
 * Builds the analysis screen for one subgroup. It selects the subgroup's persons, loads a data,
 * result and profile model for each, and hands them to three page view models: profile, fitness
 * and group planner. Start and end date changes on the first two pages are copied one way to the
 * planner page, and any ActionChanged event of a person's data model refreshes every page.
 * SelectPageCommand switches the displayed page through SelectedPageIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.Services;

namespace ObraNex.MAT.ViewModels
{
    public class GruppenanalyseViewModel : BindableBase
    {
        private int _selectedPageIndex = 0;

        public GruppenanalyseViewModel(Guid id, string subGroupName, IReadOnlyCollection<AthletPersonData> allePersonen, ModelFactory modelFactory, Action<string> updateBusyText, MainViewModel mainViewModel)
        {
            ID = id;
            SubGroupName = subGroupName;
            var personen = allePersonen.Where(x => x.SubGroupID == id).ToArray();
            // With no matching persons GroupName stays null and no person models are built.
            GroupName = personen.FirstOrDefault()?.Group;
            // ToArray runs the lambda once here, so the busy text, database reads and event
            // subscriptions happen once per person rather than on every enumeration by the pages.
            var athletProfileModels = personen.Select((x, i) =>
            {
                // The progress text uses a 1-based position; for example, the third of five
                // persons reports 3 and 5.
                updateBusyText?.Invoke(string.Format(Strings.GruppenanalyseViewModel_WaitIndicator_Text, x.FirstName, x.LastName, i + 1, personen.Length));
                var athletDataModel = modelFactory.GetAthletDataModel(x.AthleId);
                athletDataModel.AthletPerson.FirstName = x.FirstName;
                athletDataModel.AthletPerson.LastName = x.LastName;
                // Tests and actions are read from the database only when the model reports its
                // data as not yet loaded.
                if (!athletDataModel.DataOk)
                    athletDataModel.readTestsAndActionsFromDB();
                var result = new AthletResultModel()
                {
                    Factory = modelFactory,
                    AthletDataM = athletDataModel
                };
                // The first test in the list becomes the current one; persons without tests keep
                // the default CurrentTestId.
                if(athletDataModel.Tests.Any())
                    result.CurrentTestId = athletDataModel.Tests.First().TestExecutedID;
                var athletProfileModel = modelFactory.GetAthletProfileModel(x.AthleId);
                athletProfileModel.AthletResultM = result;
                // The weak subscription does not keep this view model alive through the data model
                // the factory hands out. Each event refreshes all three pages, not only one.
                WeakEventManager<AthletDataModel, EventArgs>.AddHandler(athletDataModel, nameof(AthletDataModel.ActionChanged), (sender, args) =>
                {
                    UpdatePages();
                });
                return athletProfileModel;
            }).ToArray();

            var athletTrainingMainModel = modelFactory.GetAthletTrainingMainModel(id, Guid.Empty);
            Pages = new IGruppenanalysePageViewModel[]
            {
                new GruppenanalyseProfilViewModel(id, athletProfileModels, modelFactory.GlobalModel.MATDataProvider),
                new GruppenanalyseFitnessViewModel(athletProfileModels.Select(x=>x.AthletResultM).ToArray()),
                new GruppenplanerViewModel(athletTrainingMainModel, modelFactory.GlobalModel.TrTDataProvider, modelFactory.TrTEMCache, modelFactory, GroupName, SubGroupName, personen, mainViewModel)
            };

            // Only pages 0 and 1 push dates, and only to page 2. The planner's own date changes
            // are not copied back, and the first two pages are not synced with each other.
            Pages[0].PropertyChanged += (sender, args) =>
            {
                if(args.PropertyName == nameof(IGruppenanalysePageViewModel.StartDate))
                    Pages[2].StartDate = Pages[0].StartDate;
                if(args.PropertyName == nameof(IGruppenanalysePageViewModel.EndDate))
                    Pages[2].EndDate = Pages[0].EndDate;
            };

            Pages[1].PropertyChanged += (sender, args) =>
            {
                if(args.PropertyName == nameof(IGruppenanalysePageViewModel.StartDate))
                    Pages[2].StartDate = Pages[1].StartDate;
                if(args.PropertyName == nameof(IGruppenanalysePageViewModel.EndDate))
                    Pages[2].EndDate = Pages[1].EndDate;
            };

            SelectPageCommand = new DelegateCommand<int>(x =>
            {
                SelectedPageIndex = x;
            });
        }

        public Guid ID { get; }

        public string GroupName { get; }

        public string SubGroupName { get; }

        /// <summary>
        /// Keeps names of up to two characters whole and cuts longer ones to the first letter, e.g.
        /// "Al" stays "Al" and "Anna" becomes "A"; null yields an empty string.
        /// </summary>
        public static string ShortenFirstName(string firstName)
        {
            if(firstName == null)
                return string.Empty;
            if(firstName.Length <= 2)
                return firstName;
            return firstName[0].ToString();
        }

        public IReadOnlyList<IGruppenanalysePageViewModel> Pages { get; }

        public int SelectedPageIndex
        {
            get => _selectedPageIndex;
            set
            {
                // CurrentPageViewModel is only re-announced when the index actually changed. Valid
                // indices are 0 to 2; any other value makes CurrentPageViewModel throw.
                if(SetValue(ref _selectedPageIndex, value))
                    RaisePropertyChanged(nameof(CurrentPageViewModel));
            }
        }

        public IGruppenanalysePageViewModel CurrentPageViewModel => Pages[_selectedPageIndex];

        public DelegateCommand<int> SelectPageCommand { get; }

        private void UpdatePages()
        {
            foreach(var page in Pages)
            {
                page.Update();
            }
        }
    }
}

/*
 * Backs the detail view for one training unit placed on a calendar appointment. It derives display
 * texts and colour from the unit, changes the appointment start while keeping its length, and
 * exposes commands for the exercise dialog and for group editing. The exercise list is shown
 * through either the tile view model or the single-exercise view model, and EinzelneÜbungAnzeigen
 * switches between them. StatusTextChanged fires when the dialog, the list's selected exercise or
 * the list view model itself changes. A weak subscription to the unit's ÜbungChanged event
 * refreshes the derived properties and the list.
 */
using DevExpress.Mvvm;
using ObraNex.Data;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Kalender;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace ObraNex.MAT.ViewModels
{
	internal class TrainingseinheitTerminDetailViewModel : BindableBase, IDialogWithStatusText
	{
		readonly TerminViewModel _terminViewModel;
		readonly Termin _termin;
		readonly TrainingEinheitModel _trainingseinheitModel;
		readonly IHasStatusText _ansicht;
		UebungModelRow _selectedUebung;
		SelectUebungDialogViewModel _dialogViewModel;
		IÜbungslisteViewModel _übungenViewModel;

		public TrainingseinheitTerminDetailViewModel(
			TrainingEinheitModel trainingseinheitModel,
			AthletTrainingMainModel athletTrainingMainModel,
			IHasStatusText ansicht,
			ITrainingViewModel trainingViewModel,
			TrainingCommonDataModel trainingCommonDataModel,
			ModelFactory modelFactory,
			bool isGruppentermin,
			TerminViewModel terminViewModel,
			Termin termin)
		{
			_trainingseinheitModel = trainingseinheitModel;
			_ansicht = ansicht;
			_terminViewModel = terminViewModel;
			_termin = termin;

			// In the designer the constructor stops after storing fields, so commands, the list
			// view model and TerminEintragTraining stay null.
			if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue == true)
				return;

			TerminEintragTraining = new TerminEintragTraining(trainingseinheitModel, athletTrainingMainModel.AthletId) { IsSelected = true };

			AthletTrainingMainModel = athletTrainingMainModel;
			if (trainingseinheitModel != null)
				IsReadOnly = trainingseinheitModel.Wettkampf || (!trainingViewModel.IsGruppenplaner && isGruppentermin);

			IsGruppenTermin = isGruppentermin;
			var selectUebungDialogViewModel = new SelectUebungDialogViewModel(trainingCommonDataModel, athletTrainingMainModel, modelFactory)
			{
				CanAdd = true,
				Trainingseinheit = trainingseinheitModel
			};
			// The command can run only when the unit is writable, and it reuses one dialog view
			// model instance each time.
			ShowSelectUebungDialogCommand = new DelegateCommand(() => { DialogViewModel = selectUebungDialogViewModel; }, () => IsReadOnly == false);
			CloseDialogCommand = new DelegateCommand(() => { DialogViewModel = null; });
			UebungChangedCommand = trainingViewModel.UebungChangedCommand;
			GruppenTEBearbeitenCommand = new DelegateCommand(() => trainingViewModel.GruppenTeBearbeiten(trainingseinheitModel), () =>
			{
				// For a read-only group appointment seen by a non-planner, editing is offered only
				// for competitions. In every other case it is always enabled.
				if (IsReadOnly && IsGruppenTermin && !trainingViewModel.IsGruppenplaner)
					return trainingseinheitModel.Wettkampf;
				return true;
			});
			ÜbungenViewModel = new KleineKachelnViewModel(trainingseinheitModel, athletTrainingMainModel, IsReadOnly);
			// The weak subscription keeps the unit model from holding this view model alive.
			WeakEventManager<TrainingEinheitModel, EventArgs>.AddHandler(trainingseinheitModel, nameof(TrainingEinheitModel.ÜbungChanged), OnÜbungChanged);
		}

		/// <summary>
		/// Competition colour takes precedence. Otherwise gray is used when there is no main
		/// category, else the category's own colour.
		/// </summary>
		public Brush Background => _trainingseinheitModel.Wettkampf
			? new SolidColorBrush(CycDBConstants.WettkampfColor)
			: _trainingseinheitModel.HauptKategorie is null
				? Brushes.Gray
				: ViewModelTools.IntToColorBrush(_trainingseinheitModel.HauptKategorie.Farbe);

		public string Name => _trainingseinheitModel.Name + (_trainingseinheitModel.Kurs ? Strings.TrainingseinheitTerminDetailViewModel_Kurs_Suffix : string.Empty);
		public string Übungsdetails
		{
			get
			{
				if ((_trainingseinheitModel.UebungsListe?.Count ?? 0) == 0)
					return Strings.TrainingseinheitTerminDetailViewModel_Übungsdetails_KeineÜbungen;

				// The text is built from the exercise count, then the summed Aggregation of
				// exercises in the main category, then the template deviation. BaseDifference 0.05
				// is passed as 5, and the deviation is shown only when its absolute value exceeds
				// 0.0001.
				var result = _trainingseinheitModel.UebungsListe.Count == 1 ? Strings.TrainingseinheitTerminDetailViewModel_Übungsdetails_EineÜbung : string.Format(Strings.TrainingseinheitTerminDetailViewModel_Übungsdetails_VieleÜbungen, _trainingseinheitModel.UebungsListe.Count);
				if (_trainingseinheitModel.HauptKategorie != null)
					result += string.Format(
						Strings.TrainingseinheitTerminDetailViewModel_Übungsdetails_Wiederholungen,
						_trainingseinheitModel.UebungsListe.Where(x => x.Kategorie.ID == _trainingseinheitModel.HauptKategorie.ID).Sum(x => x.Aggregation),
						_trainingseinheitModel.HauptKategorie.TEDarstellungName);
				if (Math.Abs(_trainingseinheitModel.BaseDifference) > 0.0001)
					result += string.Format(Strings.TrainingseinheitTerminDetailViewModel_Übungsdetails_Vorlagenabweichung, _trainingseinheitModel.BaseDifference * 100.0);

				return result;
			}
		}
		public double Winkel => _trainingseinheitModel.KompassMittelwert;

		public string Kategorie
		{
			get
			{
				// Priority: competition, then a mixed-category text with the category count, then
				// the main category's name.
				if (_trainingseinheitModel.Wettkampf)
					return Strings.TrainingseinheitTerminDetailViewModel_Kategorie_Wettkampf;
				if (_trainingseinheitModel.HauptKategorie == null)
					return string.Format(Strings.TrainingseinheitTerminDetailViewModel_Kategorie_Mischkategorie, _trainingseinheitModel.NrKategorien);
				return _trainingseinheitModel.HauptKategorie.Name;
			}
		}
		public bool HasKommentar => !string.IsNullOrWhiteSpace(_trainingseinheitModel.Kommentar);
		public string Kommentar => _trainingseinheitModel.Kommentar;
		public string Werteinheiten => string.Format(Strings.TrainingseinheitTerminDetailViewModel_Werteinheiten, _trainingseinheitModel.calcWertEinheit());
		public DateTime Anfang
		{
			get => _termin.Anfang;
			set
			{
				if (_termin.Anfang == value)
					return;

				// Both branches keep the duration and update the Termin and its TerminViewModel
				// alike. Example: 10:00–11:00 set to 10:30 becomes 10:30–11:30.
				var duration = _termin.Ende - _termin.Anfang;
				if (value > _termin.Ende)
				{
					_termin.Anfang = value;
					_termin.Ende = value + duration;
					_terminViewModel.Anfang = value;
					_terminViewModel.Ende = value + duration;
				}
				else
				{
					_termin.Anfang = value;
					_terminViewModel.Anfang = value;
					_terminViewModel.Ende = value + duration;
					_termin.Ende = value + duration;
				}

				RaisePropertyChanged(nameof(Anfang));
			}
		}
		public IÜbungslisteViewModel ÜbungenViewModel
		{
			get => _übungenViewModel;
			set
			{
				// The old list view model is unsubscribed before replacement and the new one
				// subscribed after, so only the current list's selection changes reach
				// StatusTextChanged.
				if (_übungenViewModel != null)
					_übungenViewModel.PropertyChanged -= OnÜbungenViewModelPropertyChanged;
				// Dependants are notified only when the instance actually changes.
				if (SetValue(ref _übungenViewModel, value))
				{
					RaisePropertyChanged(nameof(EinzelneÜbungAnzeigen));
					StatusTextChanged?.Invoke();
				}
				if (_übungenViewModel != null)
					_übungenViewModel.PropertyChanged += OnÜbungenViewModelPropertyChanged;
			}
		}

		public bool IsReadOnly { get; }
		public bool IsWriteable => !IsReadOnly;
		public bool IsGruppenTermin { get; }
		public bool EinzelneÜbungAnzeigen
		{
			// True for any list view model other than the tile one, including null.
			get => !(_übungenViewModel is KleineKachelnViewModel);
			// Each set builds a fresh view model, even when the same kind is chosen again.
			set => ÜbungenViewModel = value ? new EinzelneÜbungViewModel(_trainingseinheitModel, AthletTrainingMainModel, IsReadOnly) : new KleineKachelnViewModel(_trainingseinheitModel, AthletTrainingMainModel, IsReadOnly);
		}
		public TerminEintragTraining TerminEintragTraining { get; }
		public AthletTrainingMainModel AthletTrainingMainModel { get; }
		public UebungModelRow SelectedUebung
		{
			get => _selectedUebung;
			// The callback runs only on a real change and passes null when the selection is
			// cleared.
			set => SetValue(ref _selectedUebung, value, () => _ansicht.UpdateStatusText(_selectedUebung?.UebungModel));
		}
		public SelectUebungDialogViewModel DialogViewModel
		{
			get => _dialogViewModel;
			set
			{
				if (_dialogViewModel != null)
					_dialogViewModel.StatusTextChanged -= DialogViewModelStatusTextChanged;
				// The dialog's own status changes are forwarded through the same
				// unsubscribe-then-subscribe pattern. StatusTextChanged is raised on every set,
				// even an unchanged one.
				var b = SetValue(ref _dialogViewModel, value);
				if (_dialogViewModel != null)
					_dialogViewModel.StatusTextChanged += DialogViewModelStatusTextChanged;
				StatusTextChanged?.Invoke();
			}
		}
		public DelegateCommand ShowSelectUebungDialogCommand { get; }
		public DelegateCommand CloseDialogCommand { get; }
		public DelegateCommand<TrainingEinheitModel> UebungChangedCommand { get; }
		public DelegateCommand GruppenTEBearbeitenCommand { get; }

		#region IHasStatusText Members
		public object StatusText
		{
			get
			{
				// The open dialog wins, then the list's selected exercise, then SelectedUebung,
				// then the unit alone. A null main model yields an empty string.
				if (_dialogViewModel != null)
					return _dialogViewModel.StatusText;
				else if (_übungenViewModel?.SelectedÜbung != null)
					return AthletTrainingMainModel?.getSprechblasenText(_trainingseinheitModel.PlanedDateTime, 0, true, _trainingseinheitModel, _übungenViewModel.SelectedÜbung.ÜbungModel, false)
						?? "";
				else if (_selectedUebung != null)
					return AthletTrainingMainModel?.getSprechblasenText(_trainingseinheitModel.PlanedDateTime, 0, true, _trainingseinheitModel, _selectedUebung.UebungModel, false)
						?? "";
				else
					return AthletTrainingMainModel?.getSprechblasenText(_trainingseinheitModel.PlanedDateTime, 0, true, _trainingseinheitModel, null, false)
						?? "";
			}							 
		}
		public event Action StatusTextChanged;
		void OnÜbungenViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only selection changes affect the status text, so other property changes are
			// ignored.
			if (e.PropertyName == nameof(IÜbungslisteViewModel.SelectedÜbung))
				StatusTextChanged?.Invoke();
		}
		void DialogViewModelStatusTextChanged() => StatusTextChanged?.Invoke();

		#endregion
		void OnÜbungChanged(object sender, EventArgs e)
		{
			// Refreshes every text that depends on the exercises, then lets the current list view
			// model resynchronise its items.
			RaisePropertyChanged(nameof(Name));
			RaisePropertyChanged(nameof(Übungsdetails));
			RaisePropertyChanged(nameof(Winkel));
			RaisePropertyChanged(nameof(Werteinheiten));
			RaisePropertyChanged(nameof(Background));
			ÜbungenViewModel.OnÜbungChanged();
		}
	}
}

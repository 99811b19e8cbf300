/*
 * Keeps a list of ÜbungViewModel objects in step with the training unit's UebungsListe, matching
 * entries by ID, and lets the user reorder exercises by dragging them within that list. The
 * constructor fills the list once, and OnÜbungChanged fills it again after the model changes. The
 * drop handler changes only the model's list, recomputes statistics, saves and notifies the main
 * model. It does not touch _übungen, so the tiles show the new order only when UpdateÜbungen runs
 * again.
 */
using DevExpress.Data.Extensions;
using GongSolutions.Wpf.DragDrop;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObraNex.MAT.ViewModels
{
	internal class KleineKachelnViewModel : DevExpress.Mvvm.BindableBase, IÜbungslisteViewModel
	{
		private readonly TrainingEinheitModel _trainingseinheitModel;
		private readonly AthletTrainingMainModel _athletTrainingMainModel;
		private ÜbungViewModel _selectedÜbung;

		private readonly ObservableCollection<ÜbungViewModel> _übungen = new ObservableCollection<ÜbungViewModel>();
		private readonly bool _isReadOnly;

		public KleineKachelnViewModel(TrainingEinheitModel trainingseinheitModel, AthletTrainingMainModel athletTrainingMainModel, bool isReadOnly)
		{
			_trainingseinheitModel = trainingseinheitModel;
			_athletTrainingMainModel = athletTrainingMainModel;
			_isReadOnly = isReadOnly;
			UpdateÜbungen();
		}

		/// <summary>
		/// A new handler is created on every read, but each one holds the same two model
		/// references, so no drag state is lost between reads.
		/// </summary>
		public IDropTarget DropHandler { get => new MyDropHandler(_trainingseinheitModel, _athletTrainingMainModel); }

		public IReadOnlyCollection<ÜbungViewModel> Übungen => _übungen;
		public ÜbungViewModel SelectedÜbung { get => _selectedÜbung; set => SetValue(ref _selectedÜbung, value); }

		public void OnÜbungChanged()
		{
			UpdateÜbungen();
		}
		private void UpdateÜbungen()
		{
			// A null unit, a null list or an empty list all end with an empty tile list.
			if (_trainingseinheitModel == null || _trainingseinheitModel.UebungsListe == null || !_trainingseinheitModel.UebungsListe.Any())
				_übungen.Clear();
			else
			{
				// First drops the view models whose ID no longer appears in the model. ToArray
				// takes a snapshot so that removing items does not change the collection while it
				// is being enumerated.
				foreach (var übung in _übungen.Where(x => !_trainingseinheitModel.UebungsListe.Any(y => y.UebungID == x.ID)).ToArray())
					_übungen.Remove(übung);

				// Then it walks the model's positions in order. Because positions 0..i-1 already
				// match, inserting or moving to i is always in range. Example: model [A,C,B] and
				// tiles [A,B,C]; at i=1, C is found at 2 and moved to 1, giving [A,C,B].
				for (int i = 0; i < _trainingseinheitModel.UebungsListe.Count; i++)
				{
					var übungModel = _trainingseinheitModel.UebungsListe[i];
					var idx = _übungen.FindIndex(x => x.ID == übungModel.UebungID);
					if (idx == -1)
						_übungen.Insert(i, new ÜbungViewModel(übungModel, _athletTrainingMainModel?.AthletTrainingData?.PreferenceSettings?.Maximalpuls ?? 0, _trainingseinheitModel, _athletTrainingMainModel, _isReadOnly));
					else
					{
						// Only exercises that already have a view model get their position written
						// back to SequenzNummer here.
						übungModel.UEbung.SequenzNummer = i;
						_übungen[idx].Update();
						if (i != idx)
							_übungen.Move(idx, i);
					}
				}
			}
		}

		class MyDropHandler : DefaultDropHandler
		{
			TrainingEinheitModel _trainingseinheitModel;
			AthletTrainingMainModel _athletTrainingMainModel;

			public MyDropHandler(TrainingEinheitModel trainingseinheitModel, AthletTrainingMainModel athletTrainingMainModel)
			{
				_trainingseinheitModel = trainingseinheitModel;
				_athletTrainingMainModel = athletTrainingMainModel;
			}

			public override void DragOver(IDropInfo dropInfo)
			{
				// Only reordering inside the same collection is allowed, so drags coming from
				// another list are refused.
				if (dropInfo.DragInfo.SourceCollection != dropInfo.TargetCollection)
					dropInfo.Effects = System.Windows.DragDropEffects.None;
				else
					base.DragOver(dropInfo);
			}
			public override void Drop(IDropInfo dropInfo)
			{
				try
				{
					// If the data is not an ÜbungViewModel, or its ID is not in the list, the cast
					// or the indexer throws before anything is changed, and the catch swallows it.
					var übungViewModel = (ÜbungViewModel)dropInfo.Data;
					var oldIndex = _trainingseinheitModel.UebungsListe.FindIndex(x => x.UebungID == übungViewModel.ID);
					var übungModel = _trainingseinheitModel.UebungsListe[oldIndex];
					// InsertIndex counts positions before the item is removed. When the item moves
					// down, its removal shifts later slots by one. Example: an item at 1 dropped
					// at insert index 3 is reinserted at 2.
					var index = dropInfo.InsertIndex > oldIndex ? dropInfo.InsertIndex - 1 : dropInfo.InsertIndex;
					var result = _trainingseinheitModel.UebungsListe.Remove(übungModel);
					_trainingseinheitModel.UebungsListe.Insert(index, übungModel);
					_trainingseinheitModel.updateStatistik();
					var saved = _trainingseinheitModel.saveToDB();
					// Template units also reload the main model's cache.
					if (_trainingseinheitModel.Vorlage)
						_athletTrainingMainModel?.TEMCache.initCache();
					_athletTrainingMainModel?.TrainingseinheitUpdated(_trainingseinheitModel);
				}
				catch
				{
					// war draußen oder so...wird hässlich ignoriert
				}
			}
		}
	}
}

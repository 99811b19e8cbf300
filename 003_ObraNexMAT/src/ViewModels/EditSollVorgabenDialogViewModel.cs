using DevExpress.Mvvm;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;

namespace ObraNex.MAT.ViewModels
{
	internal class EditSollVorgabenDialogViewModel : BindableBase
	{
		readonly AthletTrainingMainModel _athletTrainingMainModel;
		readonly Action _onReload;
		readonly SollTrainingsVorgabeModel _sollVorgaben;

		double _kraftWert;
		double _kraftAusdauerWert;
		double _ausdauerWert;
		double _agtWert;
		double _extraWert;

		bool _enableSpeichern;

		/// <summary>
		/// Edits the targets of the week containing date; a week that has already ended can be
		/// changed only while CanChangePastSollvorgaben is set. onReload rebuilds the dialog after a
		/// reset.
		/// </summary>
		public EditSollVorgabenDialogViewModel(DateTime date, AthletTrainingMainModel athletTrainingMainModel, Action onReload)
		{
			Date = date;
			_athletTrainingMainModel = athletTrainingMainModel;
			_onReload = onReload;
			_sollVorgaben = athletTrainingMainModel.GetSollVorgaben(date);
			IsEnabled = CanChangePastSollvorgaben || ModelTools.getLastMomentOfWeek(date) >= DateTime.Now;
			BasisWerteinheiten = _sollVorgaben.BasisWerteinheiten;

			_kraftWert = _sollVorgaben.SollKategorieVerteilung.Anteile[WerteinheitenCategoriesModel.IdKraft] * 100 / KategorieVerteilungSumme;
			_kraftAusdauerWert = _sollVorgaben.SollKategorieVerteilung.Anteile[WerteinheitenCategoriesModel.IdKraftAusdauer] * 100 / KategorieVerteilungSumme;
			_ausdauerWert = _sollVorgaben.SollKategorieVerteilung.Anteile[WerteinheitenCategoriesModel.IdAusdauer] * 100 / KategorieVerteilungSumme;
			_agtWert = _sollVorgaben.SollKategorieVerteilung.Anteile[WerteinheitenCategoriesModel.IdAgt] * 100 / KategorieVerteilungSumme;
			var ziel = _sollVorgaben.Ziel;
			HasExtra = ziel != null && ziel.ExtraKategorieID != Guid.Empty;
			if (HasExtra)
			{
				_extraWert = _sollVorgaben.SollKategorieVerteilung.Anteile[ziel.ExtraKategorieID] * 100 / KategorieVerteilungSumme;
				ExtraName = athletTrainingMainModel.CommonDataModel.KategorieNameDict.TryGetValue(ziel.ExtraKategorieID, out var name) ? name : string.Empty;
			}

			// Every share can take the whole distribution.
			KraftMaximum = KraftAusdauerMaximum = AusdauerMaximum = AGTMaximum = ExtraMaximum = 100;

			GeräteList = athletTrainingMainModel.CommonDataModel.GeraetDict.Select(x => new IdAndName(x.Key, x.Value)).OrderBy(x => x.Name).ToArray();
			MotorikList = athletTrainingMainModel.CommonDataModel.MotorikDict.Select(x => new SelectableIdAndName(x.Key, x.Value)).OrderBy(x => x.Name).ToArray();

			CloseMeCommand = new DelegateCommand(() => OnCloseDialog?.Invoke(), () => CanClose);
			ResetCommand = new DelegateCommand(OnReset, () => IsEnabled && _sollVorgaben.Manuell);

			// The week starts on Monday; the days are filled before saving is switched on, so
			// loading them writes nothing.
			Trainingstage = Enumerable.Range(0, 7).Select(x => (DayOfWeek)((x + Trainingstag.Montag) % 7)).Select(tag =>
			{
				var trainingstag = new TrainingstagViewModel(tag, this)
				{
					Aktiv = _sollVorgaben.Trainingstage?.Contains(tag) ?? false,
					Belastungsstufe = _sollVorgaben.Belastungsstufe != null && _sollVorgaben.Belastungsstufe.TryGetValue(tag, out var stufe) ? stufe : 2
				};
				PropertyChangedEventManager.AddHandler(trainingstag, CheckForBelastungsstufeOrAktivChanged, string.Empty);
				return trainingstag;
			}).ToArray();
			UpdateWeekDaysWerteinheiten();
			_enableSpeichern = IsEnabled;
		}

		public void Dispose()
		{
			// Aus einem unbekannten Grund rufen die Commands signalisieren hier noch, dass sie ausgeführt werden können, obwohl wir in einem Dispose Event sind.
			// Da bei einem Klick auf den X-Button man vermutlich die letzte Änderung nicht mehr speichern will (die aus irgendeinem Grund
			// noch ausgeführt wird, wählen wir auch bewußt dieses nicht speichern.
			_enableSpeichern = false;
		}

		public Action OnCloseDialog{get;set;}

		public bool CanClose => OnCloseDialog != null;

		public DelegateCommand CloseMeCommand{get;}

		public static bool CanChangePastSollvorgaben
		{
			get;
			set;
		}

		public DateTime Date{get;}

		private void Speichern()
		{
			// Setters, reset and the per-day methods all end here; the lock keeps one save and
			// recalculation on _sollVorgaben at a time.
			lock(_sollVorgaben)
			{
				// Once _enableSpeichern is false, every later change updates the model in memory
				// but is no longer written or recalculated.
				if(!_enableSpeichern)
				{
					return;
				}

				// Any saved change marks the week as manual, which switches Titel to the adjusted
				// form and is what Reset clears.
				_sollVorgaben.Manuell = true;
				// Die Belastungserhebung gilt nicht als Drive. Damit sind die Trainingstag Werteinheiten auch Drive.
				// Bevor wir was speichern, machen wir also diese Srive wieder weg,
				// Da alles aber nicht so ganz einfach ist, soll die Definition der Rolle enthalten sein, was hier
				// langsam aber sicher die Grenze zur Wahnsinnigkeit (Komplexität) überschreitet.
				_sollVorgaben.SollKategorieVerteilung.ScaleToSum(_sollVorgaben.CombinedWE);
				var hasUnknownCategory = _sollVorgaben.saveToDB();

				// Die Änderung von Sollvorgaben können Änderungen der schon gespeicherten Trainingspläne bedeuten
				// und müssen ggf. nachgezogen werden.
				// Aktualisiere daher alle Sollvorgaben bis zum Ende der Trainingsperiode.
				// "Bis zum heutigen Tag" wäre zwar theoretisch richtiger, kann aber zu Performanceproblemen führen.
				_athletTrainingMainModel.recalcFutureSollVorgaben(Date, 0, false);

				// Re-derive the percentages from the saved distribution, because saveToDB and the
				// recalculation may have changed the stored values after ScaleToSum.
				_kraftWert = _sollVorgaben.SollKategorieVerteilung.Anteile[WerteinheitenCategoriesModel.IdKraft] * 100 / KategorieVerteilungSumme;
				_kraftAusdauerWert = _sollVorgaben.SollKategorieVerteilung.Anteile[WerteinheitenCategoriesModel.IdKraftAusdauer] * 100 / KategorieVerteilungSumme;
				_ausdauerWert = _sollVorgaben.SollKategorieVerteilung.Anteile[WerteinheitenCategoriesModel.IdAusdauer] * 100 / KategorieVerteilungSumme;
				_agtWert = _sollVorgaben.SollKategorieVerteilung.Anteile[WerteinheitenCategoriesModel.IdAgt] * 100 / KategorieVerteilungSumme;

				var ziel = _sollVorgaben.Ziel;
				if(ziel != null)
				{
					// An empty ExtraKategorieID means there is no extra category, so _extraWert
					// keeps its previous value.
					if(ziel.ExtraKategorieID != Guid.Empty)
					{
						_extraWert = _sollVorgaben.SollKategorieVerteilung.Anteile[ziel.ExtraKategorieID] * 100 / KategorieVerteilungSumme;
					}
				}

				RaisePropertyChanged(nameof(KraftWert));
				RaisePropertyChanged(nameof(KraftAusdauerWert));
				RaisePropertyChanged(nameof(AusdauerWert));
				RaisePropertyChanged(nameof(AGTWert));
				RaisePropertyChanged(nameof(ExtraWert));
				RaisePropertyChanged(nameof(Titel));
				// Reset availability can depend on Manuell, which has just been set.
				ResetCommand.RaiseCanExecuteChanged();
			}
		}

		public bool IsEnabled{get; }

		public string Titel
		{
			get
			{
				if(_sollVorgaben.Manuell)
				{
					return string.Format(Strings.EditSollVorgabenDialogViewModel_Title_Angepaßt, CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(Date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday));
				}

				return string.Format(Strings.EditSollVorgabenDialogViewModel_Title_Standard, CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(Date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday));
			}
		}

		public double BasisWerteinheiten{get;}

		/// <summary>
		/// Both adjustments are percentages added together; for example a base of 40 with cycle 110
		/// and test 5 gives 40 * 115 / 100 = 46.
		/// </summary>
		public double ResultWerteinheiten => BasisWerteinheiten * (Zyklusanpassung + Testanpassung) / 100;

		public double Zyklusanpassung
		{
			// The model stores the cycle adjustment as a difference from 100, while the dialog
			// shows it as an absolute percentage, so 0 in the model appears as 100.
			get => _sollVorgaben.ZyklusAnpassung + 100;

			set
			{
				_sollVorgaben.ZyklusAnpassung = value - 100;
				// Per-day values depend on ResultWerteinheiten, so they are refreshed before the
				// change is announced and saved.
				UpdateWeekDaysWerteinheiten();
				RaisePropertyChanged(nameof(Zyklusanpassung));
				RaisePropertyChanged(nameof(ResultWerteinheiten));
				RaisePropertiesChanged(nameof(WerteinheitenText));

				Speichern();
			}
		}

		public double Testanpassung => _sollVorgaben.TestAnpassung;

		public string WerteinheitenText => string.Format(Strings.EditSollVorgabenDialogViewModel_WerteinheitenText, Testanpassung, BasisWerteinheiten, ResultWerteinheiten);

		public double KraftWert
		{
			get => _kraftWert;
			set
			{
				// SetValue returns false for an unchanged value, which avoids writing the tree
				// node and saving again.
				if(SetValue(ref _kraftWert, value))
				{
					_sollVorgaben.SollKategorieVerteilung.Anteile[WerteinheitenCategoriesModel.IdKraft] = value / 100 * KategorieVerteilungSumme;
					// Setting a category to 0 clears motor skills and equipment on every day;
					// reassigning SelectedKategorie to itself makes the day view model run its
					// setter again.
					if(value == 0)
					{
						// Wenn Kraft auf 0% gestellt wird, muss man Kraftbetonte Einheiten im Trainingsplan auch wieder entfernen am besten man geht hier einfach alle Wochentage durch.
						foreach(var trainingstag in Trainingstage)
						{
							trainingstag.SelectedKategorie = trainingstag.SelectedKategorie;
							trainingstag.SelectedMotoriken = null;
							trainingstag.SelectedGeräte = null;
						}
					}
					Speichern();
				}
			}
		}

		public double KraftMinimum {get;}

		public double KraftMaximum {get;}

		public double KraftAusdauerWert
		{
			get => _kraftAusdauerWert;
			set
			{
				if(SetValue(ref _kraftAusdauerWert, value))
				{
					_sollVorgaben.SollKategorieVerteilung.Anteile[WerteinheitenCategoriesModel.IdKraftAusdauer] = value / 100 * KategorieVerteilungSumme;
					if(value == 0)
					{
						// Wenn Kraft Ausdauer auf 0% gestellt wird, muss man Kraft Ausdauer betonte Einheiten im Trainingsplan auch wieder entfernen am besten man geht hier einfach alle Wochentage durch.
						foreach(var trainingstag in Trainingstage)
						{
							trainingstag.SelectedKategorie = trainingstag.SelectedKategorie;
							trainingstag.SelectedMotoriken = null;
							trainingstag.SelectedGeräte = null;
						}
					}
					Speichern();
				}
			}
		}

		public double KraftAusdauerMinimum {get;}

		public double KraftAusdauerMaximum {get;}

		public double AusdauerWert
		{
			get => _ausdauerWert;
			set
			{
				if(SetValue(ref _ausdauerWert, value))
				{
					_sollVorgaben.SollKategorieVerteilung.Anteile[WerteinheitenCategoriesModel.IdAusdauer] = value / 100 * KategorieVerteilungSumme;
					if(value == 0)
					{
						// Wenn Ausdauer auf 0% gestellt wird, muss man Ausdauer betonte Einheiten im Trainingsplan auch wieder entfernen am besten man geht hier einfach alle Wochentage durch.
						foreach(var trainingstag in Trainingstage)
						{
							trainingstag.SelectedKategorie = trainingstag.SelectedKategorie;
							trainingstag.SelectedMotoriken = null;
							trainingstag.SelectedGeräte = null;
						}
					}
					Speichern();
				}
			}
		}

		public double AusdauerMinimum {get;}

		public double AusdauerMaximum {get;}

		public double AGTWert
		{
			get => _agtWert;
			set
			{
				if(SetValue(ref _agtWert, value))
				{
					_sollVorgaben.SollKategorieVerteilung.Anteile[WerteinheitenCategoriesModel.IdAgt] = value / 100 * KategorieVerteilungSumme;
					if(value == 0)
					{
						// Wenn AGT auf 0% gestellt wird, muss man AGT betonte Einheiten im Trainingsplan auch wieder entfernen am besten man geht hier einfach alle Wochentage durch.
						foreach(var trainingstag in Trainingstage)
						{
							trainingstag.SelectedKategorie = trainingstag.SelectedKategorie;
							trainingstag.SelectedMotoriken = null;
							trainingstag.SelectedGeräte = null;
						}
					}
					Speichern();
				}
			}
		}

		public double AGTMinimum {get;}

		public double AGTMaximum {get;}

		public double ExtraWert
		{
			get => _extraWert;
			set
			{
				// Without an extra category there is no node to write to, so the value is ignored.
				if(HasExtra)
				{
					if(SetValue(ref _extraWert, value))
					{
						_sollVorgaben.SollKategorieVerteilung.Anteile[_sollVorgaben.Ziel.ExtraKategorieID] = value / 100 * KategorieVerteilungSumme;
						if(value == 0)
						{
							// Wenn die Extra-Kategorie auf 0% gestellt wird, muss man entsprechend betonte Einheiten im Trainingsplan auch wieder entfernen am besten man geht hier einfach alle Wochentage durch.
							foreach(var trainingstag in Trainingstage)
							{
								trainingstag.SelectedKategorie = trainingstag.SelectedKategorie;
								trainingstag.SelectedMotoriken = null;
								trainingstag.SelectedGeräte = null;
							}
						}
						Speichern();
					}
				}
			}
		}

		public double ExtraMinimum {get;}

		public double ExtraMaximum {get;}


		public bool HasExtra { get; }

		public string ExtraName { get; }


		public DelegateCommand ResetCommand{get;}

		public IReadOnlyList<TrainingstagViewModel> Trainingstage {get;}

		/// <summary>
		/// Reset does not check _enableSpeichern; it always writes Manuell = false and
		/// recalculates, passing true where Speichern passes false.
		/// </summary>
		private void OnReset()
		{
			_sollVorgaben.Manuell = false;
			_sollVorgaben.SollKategorieVerteilung.ScaleToSum(_sollVorgaben.CombinedWE);
			_sollVorgaben.saveToDB();

			// Die Änderung von Sollvorgaben können Änderungen der schon gespeicherten Trainingspläne bedeuten
			// und müssen ggf. nachgezogen werden.
			double newTestanpassung = _athletTrainingMainModel.recalcFutureSollVorgaben(Date, 0, true);
			// After a reset the caller rebuilds the dialog through _onReload instead of updating
			// the fields here.
			_onReload?.Invoke();
		}

		private double KategorieVerteilungSumme
		{
			get
			{
				// With CombinedWE at 0 the percentages would divide by zero, so 100 is used and
				// the stored values are read directly as percent.
				var result = _sollVorgaben.CombinedWE;
				if (result == 0)
				{
					result = 100;
				}
				return result;
			}
		}

		public IReadOnlyCollection<IdAndName> GeräteList {get;}
		public IReadOnlyCollection<SelectableIdAndName> MotorikList {get;}

		public void AddTrainingstag(DayOfWeek dayOfWeek)
		{
			if(!_sollVorgaben.Trainingstage.Contains(dayOfWeek))
			{
				_sollVorgaben.Trainingstage.Add(dayOfWeek);
				Speichern();
			}
		}

		public void RemoveTrainingstag(DayOfWeek dayOfWeek)
		{
			if(_sollVorgaben.Trainingstage.Contains(dayOfWeek))
			{
				_sollVorgaben.Trainingstage.Remove(dayOfWeek);
				Speichern();
			}
		}

		public void SetSelectedGeräte(DayOfWeek dayOfWeek, IReadOnlyCollection<Guid> ids)
		{
			if(_sollVorgaben.GerätIDs == null)
			{
				// The dictionary is created lazily with all seven weekdays, starting at Montag,
				// each holding Guid.Empty, so the index on dayOfWeek below always finds an entry.
				_sollVorgaben.GerätIDs = Enumerable.Range(0, 7).ToDictionary(x => (DayOfWeek)((x + Trainingstag.Montag) % 7), x => (IReadOnlyCollection<Guid>)new[]{Guid.Empty});
			}

			if(ids == null)
			{
				// A null selection is stored as a single Guid.Empty, which is the same form as the
				// default, so clearing an untouched day is not counted as a change.
				ids = new[]{Guid.Empty};
			}

			// The comparison ignores order, so the same IDs in a different order do not trigger a
			// save.
			if(_sollVorgaben.GerätIDs[dayOfWeek].Count == ids.Count && _sollVorgaben.GerätIDs[dayOfWeek].OrderBy(x=>x).Zip(ids.OrderBy(x=>x), (a,b) => (a,b)).All(x => x.a == x.b))
			{
				return;
			}

			_sollVorgaben.GerätIDs[dayOfWeek] = ids.ToArray();
			Speichern();
		}

		public void SetSelectedMotoriken(DayOfWeek dayOfWeek, IReadOnlyCollection<Guid> ids)
		{
			if(_sollVorgaben.MotorikIDs == null)
			{
				_sollVorgaben.MotorikIDs = Enumerable.Range(0, 7).ToDictionary(x => (DayOfWeek)((x + Trainingstag.Montag) % 7), x => (IReadOnlyCollection<Guid>)new[]{Guid.Empty});
			}

			if(ids == null)
			{
				ids = new[]{Guid.Empty};
			}

			if(_sollVorgaben.MotorikIDs[dayOfWeek].Count == ids.Count && _sollVorgaben.MotorikIDs[dayOfWeek].OrderBy(x=>x).Zip(ids.OrderBy(x=>x), (a,b) => (a,b)).All(x => x.a == x.b))
			{
				return;
			}

			_sollVorgaben.MotorikIDs[dayOfWeek] = ids.ToArray();
			Speichern();
		}

		public void SetSelectedKategorien(DayOfWeek dayOfWeek, IReadOnlyCollection<Guid> ids)
		{
			if(_sollVorgaben.KategorieIDs == null)
			{
				_sollVorgaben.KategorieIDs = Enumerable.Range(0, 7).ToDictionary(x => (DayOfWeek)((x + Trainingstag.Montag) % 7), x => (IReadOnlyCollection<Guid>)new[]{Guid.Empty});
			}

			if(ids == null)
			{
				ids = new[]{Guid.Empty};
			}

			if(_sollVorgaben.KategorieIDs[dayOfWeek].Count == ids.Count && _sollVorgaben.KategorieIDs[dayOfWeek].OrderBy(x=>x).Zip(ids.OrderBy(x=>x), (a,b) => (a,b)).All(x => x.a == x.b))
			{
				return;
			}

			_sollVorgaben.KategorieIDs[dayOfWeek] = ids.ToArray();
			Speichern();
		}

		public void SetBelastungsstufe(DayOfWeek dayOfWeek, int belastungsstufe)
		{
			if(_sollVorgaben.Belastungsstufe == null)
			{
				// Days without an explicit load level start at level 2.
				_sollVorgaben.Belastungsstufe = Enumerable.Range(0, 7).ToDictionary(x => (DayOfWeek)((x + Trainingstag.Montag) % 7), x => 2);
			}

			if(_sollVorgaben.Belastungsstufe[dayOfWeek] == belastungsstufe)
			{
				return;
			}

			_sollVorgaben.Belastungsstufe[dayOfWeek] = belastungsstufe;
			Speichern();
		}

		private void CheckForBelastungsstufeOrAktivChanged(object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == nameof(TrainingstagViewModel.Belastungsstufe) || e.PropertyName == nameof(TrainingstagViewModel.Aktiv))
			{
				UpdateWeekDaysWerteinheiten();
			}
		}

		private void UpdateWeekDaysWerteinheiten()
		{
			// Inactive days and days at level 0 get the "no load" text and are left out of the
			// distribution.
			foreach(var trainingstag in Trainingstage.Where(x => !x.Aktiv || x.Belastungsstufe == 0))
			{
				trainingstag.WerteinheitenText = Strings.AthletTrainingSetupViewModel_WeekDayDetail_Belastung0;
			}

			// Units are shared by level weight; for example with 46 units and active levels 1, 2
			// and 3 (sum 6), a level 2 day gets 46 / 6 * 2 ≈ 15.3.
			var gesamtStufen = Trainingstage.Sum(x => x.Aktiv ? x.Belastungsstufe : 0);
			if(gesamtStufen == 0)
			{
				return;
			}

			// Index 0 is empty because only levels 1 to 3 are shown here; a level above 3 would be
			// out of range.
			var stufenText = new[] { string.Empty, Strings.AthletTrainingSetupViewModel_WeekDayDetail_Belastung1, Strings.AthletTrainingSetupViewModel_WeekDayDetail_Belastung2, Strings.AthletTrainingSetupViewModel_WeekDayDetail_Belastung3 };
			foreach(var trainingstag in Trainingstage.Where(x =>x.Aktiv && x.Belastungsstufe > 0))
			{
				trainingstag.WerteinheitenText = string.Format("{0}: {1}", stufenText[trainingstag.Belastungsstufe], ResultWerteinheiten / gesamtStufen * trainingstag.Belastungsstufe);
			}
		}

		public IReadOnlyCollection<SelectableIdAndName> GetMotoriken(Guid selectedKategorieID)
		{
			if(selectedKategorieID != Guid.Empty)
			{
				// Only motor skills that belong to the category and are also in MotorikList are
				// offered, sorted by name.
				var result = _athletTrainingMainModel.MFactory.GlobalModel.TrTDataProvider.VerfügbareMotorikenEinerKategorie(selectedKategorieID).Intersect(MotorikList.Select(x => x.ID)).Select(x => new SelectableIdAndName(x, _athletTrainingMainModel.CommonDataModel.MotorikDict[x])).OrderBy(x => x.Name).ToArray();
				return result;
			}

			// With no category selected the full list is returned.
			return MotorikList;
		}
	}
}

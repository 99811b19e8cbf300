using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MAT
{
	class DatabaseTable
	{
		#region Felder

		private MenuItemStack _WeekProfileList;
		private AthletPreferenceSettings _Preferences;

		private int _DaysInPlanning = 7;
		private int _FirstPlanDay = 0;
		private ActivityLoader _CalcParameter;
		private List<LineStream> _LastWeekPlans;
		private LineStream _WeekPlan;
		//Die einzelnen Tage
		private BookmarkTree[] _TrainingDays;
		private static Random _RandomNumber = new Random();
		private string _PlanDescription;

		#endregion
		#region Konstruktor(en)

		public DatabaseTable()
		{
			_CalcParameter = new ActivityLoader();
			SetupData = new MenuItemStack();
			Preferences = new AthletPreferenceSettings();
		}

		public DatabaseTable(MenuItemStack WeekProfileList, AthletPreferenceSettings Preferences, List<LineStream> ExistingActivitys)
		{
			_DaysInPlanning = 7;
			PrepareTrainingPlan(WeekProfileList, Preferences, ExistingActivitys);
		}

		#endregion

		/// <summary>
		/// Week-Profile
		/// </summary>
		/// 
		public MenuItemStack SetupData
		{
			get { return _WeekProfileList; }
			set { _WeekProfileList = value; }
		}
		/// <summary>
		/// Planungsparameter des Athleten
		/// </summary>
		/// 
		public AthletPreferenceSettings Preferences
		{
			get { return _Preferences; }
			set { _Preferences = value; }
		}
		/// <summary>
		/// Anzahl zu planender Tage
		/// </summary>
		public int DaysInPlanning
		{
			get { return _DaysInPlanning; }
			set { if (value>0) _DaysInPlanning = value; }
		}
		/// <summary>
		/// Offset des ersten Tages im Abschnitt
		/// </summary>
		public int FirstPlanDay
		{
			get { return _FirstPlanDay; }
			set { _FirstPlanDay = value; }
		}
		/// <summary>
		/// Planungszeitraum
		/// </summary>
		public ActivityLoader CalcParameter
		{
			get { return _CalcParameter; }
			set { _CalcParameter = value; }
		}
		/// <summary>
		/// Trainingseinheiten aus der Vorwoche
		/// </summary>
		public List<LineStream> LastWeekPlans
		{
			get { return _LastWeekPlans; }
			set { _LastWeekPlans = value; }
		}
		/// <summary>
		/// Das Endergebnis
		/// </summary>
		/// 
		public LineStream WeekPlan
		{
			get { return _WeekPlan; }
			set { _WeekPlan = value; }
		}
		/// <summary>
		/// Die einzelnen Trainingszeitträume
		/// </summary>
		/// 
		public BookmarkTree[] TrainingDays
		{
			get { return _TrainingDays; }
			set { _TrainingDays = value; }
		}
		/// <summary>
		/// Planungsprotokoll
		/// </summary>
		public string PlanDescription
		{
			get { return _PlanDescription; }
			set { _PlanDescription = value; }
		}

		private void PrepareTrainingPlan(MenuItemStack planForWeek, AthletPreferenceSettings forAthlet, List<LineStream> existingTEs)
		{
			if (forAthlet == null || planForWeek == null)
				return;

			//Belastungsparameter
			CalcParameter = ActivityLoader.Create(planForWeek);
			Preferences = new AthletPreferenceSettings(forAthlet);
			//
			//Verändert die Datenbasis auf Plausibilität (WE für die UEbung/Katalog usw.)
			// 
			SetupData = new MenuItemStack();
			SetupData.CopyFrom(planForWeek);
			BatchBuildControl();
			//
			if(existingTEs!=null)
				LastWeekPlans = new List<LineStream>(existingTEs);
			else
				LastWeekPlans = new List<LineStream>();
			//
			//baue die Tage, nach prozentualer Belastung
			// 
			TrainingDays = new BookmarkTree[_DaysInPlanning];
			double[] WE = new double[_DaysInPlanning];
			WE = Preferences.GetTrainingWEPrecentPerDay(SetupData.SollVorgabe.Belastungsstufe, SetupData.SollVorgabe.Trainingstage);
			//
			//Sortiert nach Tagen erstellen
			//inkl. Vorwochenparameter-Beachtung
			// 
			for (int i = 0; i < _DaysInPlanning; i++)
			{
				BookmarkTree td;
				if (WE[i] > 0.0)
				{
					// Daily target = percentage share times the week's WE, capped at 150.
					double rest = WE[i] * SetupData.CombinedWE;
					if (rest > 150)
						rest = 150.0;
					td = new BookmarkTree(i, SetupData, Preferences, rest);
					//
					TrainingDays[i] = td;
					//Frei- oder Trainingstag
					TrainingDays[i].IsPlanable = true;
				}
				else
				{
					TrainingDays[i] = new BookmarkTree();
					TrainingDays[i].SollWE = 0.0;
					TrainingDays[i].Day = i;
					//Frei- oder Trainingstag
					TrainingDays[i].IsPlanable = false;//test nicht als plan. Tag behandeln, da kein Soll vorgegeben wurde prozentualer Anteil>0
				}
				if (LastWeekPlans != null)
				{
					if (LastWeekPlans.Count > 0)
					{
						TrainingDays[i].HaendischeTEs = LastWeekPlans[0].GetEinheiten(i);
					}
				}
			}
			//Pro Kategoriebelastung gleichmäßig verteilen (Normalfall)
			//Wenn man einen "alten" Athleten in einer Planung berücksichtigt,
			//muss genau dieser Algorithmus ausgetauscht werden, sonst kommt es zu
			//Trainingslagerbelastungen in den ersten heruntergeladenen Tagen
			//(die je nachdem verworfen werden)
			//
			if (!SetupData.Entwicklung)
			{
				List<BookmarkTree> plannableDays = new List<BookmarkTree>();
				foreach (BookmarkTree daydata in TrainingDays)
				{
					if (daydata.IsPlanable)
						plannableDays.Add(daydata);
				}
				//der erste Tag, der einen Plan kriegt ist immer der 0. Index Offset
				
				DirectoryService sharedDict = null;
				// With no plannable day, no distribution is assigned.
				if (plannableDays.Count < 1)
					return;
				else if (plannableDays.Count == 1)
				{
					sharedDict = new DirectoryService(SetupData.WiderstandsVerteilung);
					plannableDays.First().CalcParameter.WiderstandsVerteilung = sharedDict.OpenDeployment(plannableDays.First().SollWE);
					plannableDays.Last().CalcParameter.WiderstandsVerteilung = sharedDict;
				}
				else if (plannableDays.Count == 2)
				{
					sharedDict = new DirectoryService(SetupData.WiderstandsVerteilung);
					plannableDays[0].CalcParameter.WiderstandsVerteilung = sharedDict.OpenDeployment(plannableDays[0].SollWE);
					plannableDays[1].CalcParameter.WiderstandsVerteilung = sharedDict.OpenDeployment(plannableDays[1].SollWE);
					// This overwrites the deployment just assigned, so day 1 holds the shared
					// service itself.
					plannableDays[1].CalcParameter.WiderstandsVerteilung = sharedDict;
				}
				else if (plannableDays.Count > 2)
				{
					sharedDict = new DirectoryService(SetupData.WiderstandsVerteilung);
					plannableDays[0].CalcParameter.WiderstandsVerteilung = sharedDict.OpenDeployment(plannableDays[0].SollWE);
					plannableDays[plannableDays.Count - 1].CalcParameter.WiderstandsVerteilung = sharedDict.OpenDeployment(plannableDays[plannableDays.Count - 1].SollWE);
					for (int a = 1; a < plannableDays.Count - 1; a++)
					{
						bool fehler = sharedDict.ScaleToSum(plannableDays[a].SollWE);
						plannableDays[a].CalcParameter.WiderstandsVerteilung = sharedDict;
					}
				}
			}
		}

		//bisher nur 1x Durch kann auch in schleife verwendet werden
		public bool CreateWeekPlan()
		{
			System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
			// Needs at least 7 days. The default day count is 7, and the constructor also sets 7.
			if (TrainingDays == null || TrainingDays.Length<7 || _FirstPlanDay >= TrainingDays.Length)
				return false;

			stopWatch.Start();
			int tageWE = 0;
			foreach (BookmarkTree td in TrainingDays)
			{
				//Scheduler-Anzeige löschen
				//
				td.CreateDayTraining();

				bool ready = td.BuildWishList(tageWE);
				tageWE += 0;
			}

			//
			//aktuelle TEs der Woche zusammentragen
			//
			DialogOptions planedTEs = CollectPlannedTEs();
			// AssignWishListTEs fills BestDayFit on the days, so the totals are collected again
			// afterwards.
			DialogOptions freeResult = AssignWishListTEs(planedTEs);
			planedTEs = CollectPlannedTEs();
			//
			//neue TEs erstellen, wenn zu wenig WE zur Verfügung
			//
			List<TrainingEinheitModel> newTEs = null;
			// Units are only added when the week falls short of 80% of the target by more than 20
			// WE. Example: with SollWE 300, that means below 220.
			if (planedTEs.SummeWE < CalcParameter.SollWE*0.80-20.00f)
			{
				DialogOptions findOptionModels = FindAdditionalTEs(CalcParameter, planedTEs);
				if (findOptionModels != null)
				{
					findOptionModels = findOptionModels.Copy(true);
					newTEs = new List<TrainingEinheitModel>(findOptionModels.Einheiten);
				}
			}
			//hinzufügen
			//fehlende nachplanen
			if (newTEs!=null)
				planedTEs.Add(newTEs);
			AdjustUebungWE(planedTEs);
			//
			//letzte planen
			//
			if (newTEs!=null)
				if (newTEs.Count > 0)
				{
					TrainingEinheitModel actTE = null;
					int count = 0;
					int oldCount = newTEs.Count;
					bool finish = false;
					// Placing runs until all units are placed or no progress is made. count only
					// rises on a pass that places nothing, and finish is set after the fourth such
					// pass, so the count < 6 cap is never reached.
					while (!finish && newTEs.Count > 0 && count < 6)
					{
						List<BookmarkTree> sortedList = TrainingDays.OrderByDescending(x => x.FehlendeWE).ToList();
						foreach (BookmarkTree td in sortedList)
						{
							//schaue von hinten nach vorne in der sortierten TEListe nach einer Trainingseinheit
							if (td.FehlendeWE > TrainingEinheit.UVGruppe - count && newTEs.Count > 0)
							{
								actTE = td.FindBestTE(newTEs, _FirstPlanDay);
								if (actTE!=null)
									newTEs.Remove(actTE);
							}
						}
						//zu klärende endlos-Schleife, kommt es in mehreren Durchläufen durch die Tage
						//nicht mehr zur erfolgten Berechnung, wird der Vorgang abgebrochen
						bool reduced = newTEs.Count < oldCount;
						oldCount = newTEs.Count;
						if (!reduced)
						{
							count++;
                            foreach (BookmarkTree td in sortedList)
                            {
                                // Raises a day's MaxWE by 5 only while it is below 110 + count.
                                // With count 1 the cap is 111, so the limit ends near 111 to 115.
                                double maxGew = 110 + count;
                                if (td.CalcParameter != null)
                                    if (td.CalcParameter.MaxWE < maxGew)
                                        td.CalcParameter.MaxWE += 5.0;
                            }
                            if (count > 3)
							    finish = true;
						}

					}
					// Units that still could not be placed go onto the last day, so no unit is
					// lost; the log notes this.
					if (newTEs.Count > 0)
					{
						PlanDescription += Global_Resources.FindWeekProfileControl._NotContainingPause;
						//wenn nicht planbar dann trotzem planen
						if (TrainingDays.Last().BestDayFit!=null)
							TrainingDays.Last().BestDayFit.Add(newTEs);
						else
							TrainingDays.Last().BestDayFit = new DialogOptions(newTEs);
					}
				}
			foreach (BookmarkTree td in TrainingDays)
			{
				if (td.BestDayFit != null)
					td.ApplyDeviceRestriction(td.BestDayFit);
			}
			LineStream newModel = BuildWeekPlan();
			newModel.UpdateSummary();
			WeekPlan = newModel;
			stopWatch.Stop();
			return true;
		}
		private DialogOptions AssignWishListTEs(DialogOptions plannedTEs)
		{
			List<BookmarkTree> RelevantDaysMaxWE = TrainingDays.OrderByDescending(x => x.Order).ToList();
			List<BookmarkTree> RelevantDaysWE = new List<BookmarkTree>();
			long allete = 1;
			foreach (BookmarkTree td in RelevantDaysMaxWE)
			{
				if (td != null)
					if (td.WishListTEs!=null)
						if (td.WishListTEs.Count > 0)
						{
							RelevantDaysWE.Add(td);
							allete *= td.WishListTEs.Count;
						}
			}
			//zu viele Iterationsschritte
			if (allete > 1000000000)
				allete = 1000000000;

			DialogOptions finalTEs = null;
			DialogOptions oldTEs = null;

			if (RelevantDaysWE.Count > 0)
			{
				//zweckdienlich (sonst hierdrinn in die Schleife gezogen)
				int count = 0;
				ServerTree besterPlan = new ServerTree();
				besterPlan.MaxSize = 2;
				do
				{
					oldTEs = DrawRandomDayTEs(RelevantDaysWE);
					//
					DialogOptions trainingPlanDefinition = new DialogOptions(oldTEs);
					trainingPlanDefinition.Add(plannedTEs);
					//
					if (trainingPlanDefinition.SummeWE + 10.00 > CalcParameter.SollWE * 1.20f)
					{
						if (trainingPlanDefinition.SummeWE > CalcParameter.SollWE)
						{
							foreach (DialogOptions combination in BuildSubsets(oldTEs))
							{
								trainingPlanDefinition = new DialogOptions(combination);
								trainingPlanDefinition.Add(plannedTEs);
								trainingPlanDefinition.Penalty = CalcPenalty(trainingPlanDefinition, CalcParameter);
								besterPlan.Insert(trainingPlanDefinition);
							}
						}
						else
						{
							trainingPlanDefinition.Penalty = CalcPenalty(trainingPlanDefinition, CalcParameter);
							bool rt = besterPlan.Insert(trainingPlanDefinition);
						}
					}
					else
					{
						double TVD = 100;
						int TE_Count = 0;
						foreach (TrainingEinheitModel _te in trainingPlanDefinition.Einheiten)
						{
							TrainingEinheitModel te = _te;
							if (te != null)
							{
								TVD += te.PenaltyGeneral;
								TE_Count += 1;
							}
						}
						if (TE_Count > 0)
						{
							// Fewer units than relevant days means some days stay empty, so the
							// draw gets an extra 20 on top of the summed penalty.
							if (RelevantDaysWE.Count > TE_Count)
							{
								trainingPlanDefinition.Penalty = TVD + 20;
							}
							else
							{
								trainingPlanDefinition.Penalty = TVD / TE_Count;
							}
						}
						else
							trainingPlanDefinition.Penalty = 120;
						bool fehlt = besterPlan.Insert(trainingPlanDefinition);
					}

					finalTEs = trainingPlanDefinition;
					count = count + 1;
				} while (count < allete);
				//
				//besten Plan aus den Tuples auswählen
				//
				int count2 = besterPlan.RemoveDuplicates();
				if (besterPlan.FirstNode != null)
					finalTEs = besterPlan.FirstNode;
			}
			if (finalTEs != null)
			{
				// The non-short-circuit & evaluates Count even when Einheiten is null.
				if (finalTEs.Einheiten != null & finalTEs.Einheiten.Count > 0)
				{
					//hier jetzt die Tage vorbelegen (auf die Tage verteilen)
					finalTEs.Remove(plannedTEs);
					//
					foreach (TrainingEinheitModel appTE in finalTEs.Einheiten)
					{
						foreach (BookmarkTree tud in RelevantDaysWE)
						{
							if (appTE != null)
								if (tud.WishListTEs.Contains(appTE))
								{
									tud.GenerateDayTrainings();
									if (tud.BestDayFit != null)
										tud.BestDayFit.Add(appTE);
									else
										tud.BestDayFit = new DialogOptions(appTE);
									tud.propStoreCount = 0;
									// Each chosen unit goes to the first day, in FilteredTEs
									// order, whose wish list contains it.
									break;
								}
						}
					}
				}
			}
			return finalTEs;
		}

		//
		/// <summary>
		/// Von den TEs aus der WeekProfileList konkrete Trainingseinheiten bilden
		/// </summary>
		private List<DialogOptions> BuildSubsets(DialogOptions tes)
		{
			List<DialogOptions> result = new List<DialogOptions>();
			if (tes == null)
				return result;
			if (tes.Einheiten == null)
				return result;
			if (tes.Einheiten.Count < 1)
				return result;
			

			List<TrainingEinheitModel> oldPermutationRepetitionPossible = tes.CopyEinheiten();

			if (oldPermutationRepetitionPossible.Count>2)
				oldPermutationRepetitionPossible = oldPermutationRepetitionPossible.GetRange(0, 2);

			// Enumerates all 2^k subsets of at most the first two units (k <= 2, so 1 to 4
			// subsets). Bit j of i selects unit j; subset 0 is empty and is left out by the
			// HasEinheiten check.
			for (int i = 0; i < (int)Math.Pow(2, oldPermutationRepetitionPossible.Count); i++)
			{
				int result2 = i;
				DialogOptions newTEs = new DialogOptions();
				for (int j = 0; j < oldPermutationRepetitionPossible.Count; j++)
				{
					// Check if the lowest bit is 1.
					if ((result2 & 0x01) == 0x01)
					{
						newTEs.Add(oldPermutationRepetitionPossible[j]);
					}
					result2 = result2 >> 1;
					// Stops once no higher bits are set, since later units cannot be selected any
					// more.
					if (result2 == 0)
						break;
				}
				if(!newTEs.HasEinheiten)
					result.Add(newTEs);
			}
			return result;
		}

		#region Subroutinen ********************************************

		private void BatchBuildControl()
		{
			KeyValuePair<Guid, double> spec = SetupData.KategorieVerteilung.MaxEntry();
			if (spec.Key != Guid.Empty)
			{
				// A category needing more than five times the weekly target gets extra copies:
				// each matching unit is added twice when there are fewer than 3.
				if (spec.Value > 5 * CalcParameter.SollWE)
				{
					if(SetupData.FilteredTEs!=null)
						if(SetupData.BackupTEs!=null)
							if (SetupData.FilteredTEs.Count > 0)
							{
								if(SetupData.BackupTEs.Count>0)
								{
									List<TrainingEinheitModel> backupList = new List<TrainingEinheitModel>();
									foreach (TrainingEinheitModel tm in SetupData.FilteredTEs)
									{
										if (tm != null)
											if (tm.HauptKategorie != null)
												if (tm.HauptKategorie.ID == spec.Key)
													backupList.Add(tm);
									}
									if (backupList.Count > 0)
									{
										if (backupList.Count < 3)
										{
											foreach (TrainingEinheitModel trainingEinheit in backupList)
											{
												SetupData.FilteredTEs.Add(new TrainingEinheitModel(trainingEinheit));
												SetupData.FilteredTEs.Add(new TrainingEinheitModel(trainingEinheit));
											}
										}
									}
									else
									{
										backupList = new List<TrainingEinheitModel>();
										foreach (TrainingEinheitModel tm in SetupData.BackupTEs)
										{
											if (tm!=null)
												if(tm.HauptKategorie!=null)
													if (tm.HauptKategorie.ID == spec.Key)
														backupList.Add(tm);
										}
										if (backupList.Count > 0)
										{
											if (backupList.Count < 3)
											{
												foreach (TrainingEinheitModel sta in backupList)
												{
													TrainingEinheitModel trainingEinheit = sta;
													SetupData.BackupTEs.Add(new TrainingEinheitModel(trainingEinheit));
												}
											}
										}
									}
								}

							}
				}
			}
		}
		private DialogOptions CollectPlannedTEs()
		{
			DialogOptions mergedTEs = new DialogOptions();
			//
			if (TrainingDays == null || TrainingDays.Length<1)
				return mergedTEs;
			//
			foreach (BookmarkTree td in TrainingDays)
			{
				if(td!=null)
					if(td.DisconnectEditor)
						mergedTEs.Add(td.BestDayFit);
			}
			mergedTEs.Recalculate(true);
			return mergedTEs;
		}
		private bool FormatLine()
		{
			//
			//Wichtung über die Befüllung des Einzel-Wuster... sortieren wenn befüllt
			//
			List<BookmarkTree> pool = new List<BookmarkTree>();
			int[] testUVs = new int[TrainingDays.Length];
			int[] fieldUVs = new int[TrainingDays.Length];
			foreach (BookmarkTree wa in TrainingDays)
			{
				if (wa != null)
					if(wa.BestDayFit!=null)
						if(wa.BestDayFit.Einheiten!=null)
							if(wa.BestDayFit.Einheiten.Count>0)
								pool.Add(wa);
			}
			List<BookmarkTree> filledList = pool.OrderByDescending(x => x.DayTrainingCount).ToList();

			List<TrainingEinheitModel> steps = null;
			bool success = false;
			int solver = 0;
			double best = 10000;
			int idx = 0;
			double oldMerit = 999;
			// Tries up to 15 day variants and remembers the propStoreCount set with the lowest
			// deviation. Steps with duplicates are not scored. fieldUVs keeps its zeros if no
			// variant is scored.
			while (!success && solver < 15)
			{
				steps = new List<TrainingEinheitModel>();
				idx = 0;
				foreach (BookmarkTree a in filledList)
				{
					if (a != null)
						if (a.BestDayFit != null)
						{
							if (a.BestDayFit.Einheiten != null && a.BestDayFit.Einheiten.Count > 0)
							{
								steps.AddRange(a.BestDayFit.Einheiten);
								testUVs[idx] = a.propStoreCount;
							}
						}
					idx++;
				}
				// A unit used on two days makes the steps list contain duplicates, so that variant
				// is skipped.
				if(steps.Count != steps.Distinct().ToList().Count)
				{
					success = this.AdvanceDayVariants(filledList) == true;
				}
				else
				{
					oldMerit = CalcDistributionDeviation(new DialogOptions(steps), CalcParameter);
					if (oldMerit < best)
					{
						best = oldMerit;
						fieldUVs = testUVs.ToArray();
					}

					//abrrechnen wie gut der Plan ist (erste dann auch fertig)
					success = this.AdvanceDayVariants(filledList) == true;
				}
				solver++;
			}
			idx = 0;
			foreach (BookmarkTree heToss in filledList)
			{
				heToss.propStoreCount = fieldUVs[idx];
				idx += 1;
			}
			return success;
		}
		private void DetachServer()
		{
			List<int> indexITs = new List<int>();
			foreach (BookmarkTree td in TrainingDays)
			{
				if (!td.UsesAlternativKatalog)
					if(td.DisconnectEditor)
						if (td.BestDayFit != null)
							if (td.BestDayFit.Moveable)
								indexITs.Add(td.Day);
			}
			//
			if (indexITs.Count > 0)
			{
				bool replace = true;
				// Swaps days until no swap increases the overlap with the previous day. Each swap
				// restarts the scan, and Day keeps each day's index in step with its array
				// slot.
				while (replace)//von vorderen tage in hintere tage tauschbar
				{
					replace = false;
					for (int p = 0; p < indexITs.Count; p++)
					{
						int value1 = indexITs[p];
						if (value1 > 0)
						{
							if (p < indexITs.Count - 1)
							{
								double vol1 = this.CalcOverlap(TrainingDays[value1 - 1].BestDayFit, TrainingDays[value1].BestDayFit);
								double vol2 = this.CalcOverlap(TrainingDays[value1 - 1].BestDayFit, TrainingDays[indexITs[p + 1]].BestDayFit);
								if (vol1 < vol2)
								{
									BookmarkTree save = TrainingDays[value1];
									TrainingDays[value1] = TrainingDays[indexITs[p + 1]];
									TrainingDays[value1].Day = value1;
									save.Day = indexITs[p + 1];
									TrainingDays[indexITs[p + 1]] = save;
									replace = true;
									break;
								}
							}
						}
					}
				}
			}
		}
		private bool AdvanceDayVariants(List<BookmarkTree> RelevantDaysMaxWE)
		{

			if (RelevantDaysMaxWE == null || RelevantDaysMaxWE.Count < 1)
				return true;
			for (int i = 0; i < RelevantDaysMaxWE.Count; i++)
			{
				BookmarkTree tageTE = RelevantDaysMaxWE[i];
				//
				if (tageTE.MoveToNextDayTraining())
					return false;

				// The last day is not advanced, so the variant counter wraps on the earlier days
				// only.
				if (i >= RelevantDaysMaxWE.Count - 1)
					return true;

				tageTE.MoveToFirstDayTraining();
			}
			return true;
		}
		private double CalcOverlap(DialogOptions vorher, DialogOptions nachher)
		{
			// Plans below one group-unit of WE count as no overlap, and the ratio is 0.
			if (vorher == null || nachher == null || vorher.SummeWE < TrainingEinheit.UVGruppe)
				return 0.0;

			double result = 0.0;
			//
			if (vorher.KatVerteilung != null)
			{
				if (nachher.KatVerteilung != null)
				{
					// Overlap is expressed per WE of the earlier day, so heavy days do not
					// dominate.
					result = vorher.KatVerteilung.Distance(nachher.KatVerteilung) / vorher.SummeWE;
				}
			}

			if (vorher.MotorikDict!=null)
			{
				if (nachher.MotorikDict != null)
				{
					if (vorher.MotorikDict.Count > 0)
					{
						if (nachher.MotorikDict.Count > 0)
						{
							double subResult = 0.0;
							foreach (KeyValuePair<Guid, double> v1 in vorher.MotorikDict)
							{
								if (nachher.MotorikDict.ContainsKey(v1.Key))
								{
									subResult += vorher.MotorikDict[v1.Key] + nachher.MotorikDict[v1.Key];
								}
							}
							result += subResult / vorher.SummeWE;
						}
					}
				}
			}
			return result;
		}
		private LineStream BuildWeekPlan()
		{
			LineStream resultTEs = new LineStream();
			//
			resultTEs.TageAnzahl = 0;
			resultTEs.StartDatum = DateTime.Now.getFirstDayOfWeek();
			resultTEs.InitTage();
			//
			foreach (BookmarkTree td in TrainingDays)
			{
				if(td!=null)
					if(td.BestDayFit!=null)
						if(td.BestDayFit.Einheiten!=null)
							if(td.BestDayFit.Einheiten.Count>0)
								foreach (TrainingEinheitModel te in td.BestDayFit.Einheiten)
								{
									if (te != null)
										if (te.Berechnet && !te.Departed)
											resultTEs.AddToTag(td.Day, te);
								}
			}
			resultTEs.UpdateSummary();
			return resultTEs;
		}
		private void AdjustUebungWE(DialogOptions plannedTEs)
		{
			if (plannedTEs == null)
				return;
			
			List<UEbungModel> unscheduledModels = plannedTEs.GetUebungenModifyAble(true);
			if (unscheduledModels == null || unscheduledModels.Count<1)
				return;
			//die ursprünglichen WE halten
			DirectoryService resortDic = new DirectoryService(CalcParameter.WiderstandsVerteilung);
			bool res = resortDic.Subtract(plannedTEs.Verteilung);
			//die Veränderung der Gewichte pro Übung ist temporär, daher muss aus den
			//originalen Übunge eine temporäre Kopie gefertigt werden
			//
			int count = 0;
			do
			{
				bool shuffled = Shuffle<UEbungModel>(ref unscheduledModels);
				foreach (UEbungModel model in unscheduledModels)
				{
					double mitgebendeWE;
					double abnehmendeWE;
					//
					//Dict_Belastung[Aktionsbereich]
					//
					int idx = model.BelastungsBereichID - 1;
					// Only load ranges 1 to 11 have a slot in values; other IDs are skipped.
					if (idx >= 0 && idx < 11)
					{
						if (Math.Abs(resortDic.values[idx]) > 0.0)
						{
							//
							//WE für belastende/entlastende Übungen zulässig
							//
							if (this.GetWEStepLimits(model, 0.10, out mitgebendeWE, out abnehmendeWE))
							{
								//
								//Prüfung auf WE
								//
								if (resortDic.values[idx] > 0)
								{
									//mehr WE aufnahmefähig?
									//Wenn ja, dann prüfung der differenz zwischen Soll und Ist für mehr (brauche mehr)
									if (plannedTEs.SummeWE - CalcParameter.SollWE < CalcParameter.SollWE*0.10+20)
									{
										resortDic.values[idx] -= model.ChangeWE(mitgebendeWE);
									}
								}
								else
								{
									//weniger WE aufnahmefähig?
									//Wenn ja, dann prüfung der differenz zwischen Soll und Ist für weniger (brauche weniger)
									if (plannedTEs.SummeWE - CalcParameter.SollWE > -CalcParameter.SollWE * 0.10 - 20)
									{
										resortDic.values[idx] -= model.ChangeWE(abnehmendeWE);
									}

								}
							}

						}
					}
					//testweise
					if (resortDic.Magnitude() < 0.001)
						break;
					plannedTEs.Recalculate(true);
				}
				// The distribution is rebuilt from the originals after each pass, so the remaining
				// deviation is measured anew. There are at most 5 passes.
				resortDic = new DirectoryService(CalcParameter.WiderstandsVerteilung);
				bool Check = resortDic.Subtract(plannedTEs.Verteilung);
				count += 1;
			} while (resortDic.Magnitude()>0.01 && count<5);
			//
			//wenn WE nicht erreicht, dann versuchen die WE auch zu erreichen
			//
			double WErest = plannedTEs.SummeWE - CalcParameter.SollWE;
			if (Math.Abs(WErest) > 0.0)
			{
				count = 0;
				if (WErest > 0.0)//mehr WE als benötigt eingetragen
				{
					while (count < 25 && plannedTEs.SummeWE > CalcParameter.SollWE)
					{
						// Units with the largest DefaultDistance are reduced first, and the method
						// returns as soon as the total drops under the target.
						List<UEbungModel> TrainingEinheitenFiltered = unscheduledModels.OrderByDescending(x => x == null ? (double?)null : x.DefaultDistance).ToList();
						foreach (UEbungModel model in TrainingEinheitenFiltered)
						{
							if (model.DefaultDistance > 0.0)
							{
								double mitgebendeWE;
								double abnehmendeWE;
								bool Check = GetWEStepLimits(model, 0.10, out mitgebendeWE, out abnehmendeWE);
								if (abnehmendeWE > 0.0)
									abnehmendeWE = 0.0;
								model.ChangeWE(abnehmendeWE);
								plannedTEs.Recalculate(true);
								if (plannedTEs.SummeWE < CalcParameter.SollWE)
									return;
							}
						}
						// Steps of 5 against the limit 25 allow at most 5 correction rounds.
						count += 5;
					}
				}
				else//weniger WE als benötigt eingetragen
				{
					while (count < 25 && plannedTEs.SummeWE < CalcParameter.SollWE)
					{
						List<UEbungModel> TrainingEinheitenFiltered = unscheduledModels.OrderBy(x => x == null ? (double?)null : x.DefaultDistance).ToList();
						foreach (UEbungModel model in TrainingEinheitenFiltered)
						{
							if (model.DefaultDistance < 0.0)
							{
								double mitgebendeWE;
								double abnehmendeWE;
								bool Check = GetWEStepLimits(model, 0.10, out mitgebendeWE, out abnehmendeWE);
								if (mitgebendeWE < 0.0)
									mitgebendeWE = 0.0;
								model.ChangeWE(mitgebendeWE);
								plannedTEs.Recalculate(true);
								if (plannedTEs.SummeWE > CalcParameter.SollWE)
									return;
							}
						}
						count += 5;
					}
				}
			}
		}
		private bool GetWEStepLimits(UEbungModel uebung, double relWE, out double maxWE, out double minWE)
		{
			minWE = 0.0;
			maxWE = 0.0;
			relWE = Math.Abs(relWE);
			if (uebung == null || uebung.UEbung == null || uebung.Belastungsbereich == null)
				return false;

			
			//auf gerade Einheiten ohne Rest runden
			double WEs = Math.Round(uebung.UEbung.WertEinheit1*relWE+0.50);
			
			//Gewichtsänderungen, die der Grenze entsprechen
			minWE = -WEs;
			// Clamps the step so the load stays within the exercise's Min/Max. Example: load 40,
			// step 4, Min 38 gives minWE -2.
			if (uebung.UEbung.WertEinheit1 - WEs< uebung.Belastungsbereich.WertEinheit1Min)
				minWE = -(uebung.UEbung.WertEinheit1-uebung.Belastungsbereich.WertEinheit1Min);

			//
			maxWE = WEs;
			if (uebung.UEbung.WertEinheit1 + WEs > uebung.Belastungsbereich.WertEinheit1Max)
				maxWE = uebung.Belastungsbereich.WertEinheit1Max-uebung.UEbung.WertEinheit1;
			
			return true;
		}

		private DialogOptions FindAdditionalTEs(ActivityLoader CalcParameter, DialogOptions plannedTEs)
		{
			new DialogOptions();
			//Motorische Komponenten auffüllen mit vorhandenen Übungen
			List<TrainingEinheitModel> findOptionModels = GetCandidateTEs();
			List<DialogOptions> unWichtigerNulltest = new List<DialogOptions>();
            if (findOptionModels.Count > 0) //dann mit je einer Übung der Kategorie
				unWichtigerNulltest = BuildSinglesAndPairs(findOptionModels, 1, 100, 15000);
			else
				unWichtigerNulltest = BuildSinglesAndPairs(findOptionModels, 1, 100, 1000);
			//

			System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
			stopWatch.Start();
			double WE_Unterschied = CalcParameter.SollWE - plannedTEs.SummeWE;
			// Random fills are only tried when more than two group units are missing, since a
			// group unit in the worst case overshoots. Each fill aims for the gap minus one group
			// unit.
			if (WE_Unterschied > 2.0*TrainingEinheit.UVGruppe) //wegen der Worst-Case-Kombination mit Group-UE
			{

				double minWE = WE_Unterschied - 1.0 * TrainingEinheit.UVGruppe;

				for (int i = 0; i < 500; i++)
				{
					DialogOptions solver = DrawRandomTEs(findOptionModels, minWE);
					if (solver != null)
					{
						solver.Add(plannedTEs);
						unWichtigerNulltest.Add(solver);
					}
				}
			}
			stopWatch.Stop();
			//
			//raus mit den unnötigen
			//
			stopWatch.Start();
			// Combinations above the WE limit are dropped before scoring.
			unWichtigerNulltest.RemoveAll(x => x.SummeWE > CalcParameter.MaxWE);
			//
			ServerTree sieger = new ServerTree();
			sieger.MaxSize = 2; //ein Sieger muss her

			foreach (DialogOptions firstAdd in unWichtigerNulltest)
			{
				//Nicht voll belegte Plätze oder leere Plätze stehen für nichtbelegte Pausen derselben Art 
				if (firstAdd.CountSameBasisEinheitPairs(plannedTEs) <= 0)
				{
					firstAdd.Add(plannedTEs); //incl. Start-TEs
					firstAdd.Recalculate(true);
					firstAdd.Penalty = CalcPenalty(firstAdd, CalcParameter);
					bool fehlt = sieger.Insert(firstAdd);
				}
			}


			stopWatch.Stop();
			// ---
			// Verbessern, per Zufallstausch
			//
			bool verschlechterung = true;
			int counter = 0;
			DialogOptions bestOption = sieger.FirstNode;
			if (bestOption == null)
				return null;
			double comparereducedOptions = bestOption.Penalty;
			double lowestStrain = bestOption.Penalty;
			//höhere Anzahl von Schleifendurchläufen braucht zu viel Zeit
			stopWatch.Reset();
			stopWatch.Start();
			// Random improvement is bounded by 5 rounds and 100 ms, and stops once the best
			// penalty no longer drops.
			while (verschlechterung && counter < 5 && stopWatch.ElapsedMilliseconds<100 && bestOption.Penalty>0.001)
			{
				foreach (DialogOptions t1 in unWichtigerNulltest)
				{
					foreach (TrainingEinheitModel t2 in findOptionModels)
					{
						if (!t1.Contains(t2))
						{
							DialogOptions draw = new DialogOptions(t1);
							draw.Add(t2);
							draw.Recalculate(true);
							draw.Penalty = CalcPenalty(draw, CalcParameter);
							bool fehlt = sieger.Insert(draw);
						}
					}
				}
				sieger.RemoveDuplicates();
				bestOption = sieger.FirstNode;
				verschlechterung = bestOption.Penalty < lowestStrain;
				lowestStrain = comparereducedOptions;
				comparereducedOptions = bestOption.Penalty;
				unWichtigerNulltest = sieger.GetNodes();
				counter += 1;
			}
			stopWatch.Stop();
			bestOption.Remove(plannedTEs);

			return bestOption;
		}
		private DialogOptions DrawRandomDayTEs(List<BookmarkTree> RelevantDaysMaxWE)
		{
			DialogOptions TEs = new DialogOptions();
			if (RelevantDaysMaxWE == null || RelevantDaysMaxWE.Count < 1)
				return TEs;
			foreach (BookmarkTree tageTE in RelevantDaysMaxWE)
			{
				if(tageTE!=null)
					if (tageTE.WishListTEs != null)
						if (tageTE.WishListTEs.Count > 0)
						{
							bool next = true;
							int aktIdx = tageTE.WishListIndex;
							int endless = 0;
							//von der List TEs auf den Tag
							DialogOptions newTEs;
							do
							{
								newTEs = new DialogOptions(TEs);
								ActivityLoader test = new ActivityLoader(CalcParameter);
								//kann eine bestimmte TE zufällig aus der Gruppe als Ergänzung 
								//auf dem aktuellen Tag in diesem Durchlauf geplant werden?
								TrainingEinheitModel randomModel = tageTE.MoveToNextTE();
								//müsste dann ja eigentlich 100% raus kommen
								//
								next = true;
								if (randomModel == null)
									break;

								if (!newTEs.IsNewBasisEinheit(randomModel))
								{
									//auch auf die Summe hören, wenn eine TE dazu kommt
									//0.10 Streuung nehmen
									newTEs.Add(randomModel);
									newTEs.Recalculate(true);
									test.Subtract(newTEs);
									// Another unit for the same day is drawn while the plan stays
									// within -15% of the target. This runs at most 20 times, or
									// until the wish-list index is back at its start.
									next = test.AnyBelow(-0.15 * CalcParameter.SollWE);
								}
								endless = endless + 1;
							} while (endless<20 && next && (tageTE.WishListIndex != aktIdx));
							TEs = newTEs;
							// Once the WE limit is exceeded, the remaining days get nothing in
							// this draw.
							if (TEs.SummeWE > CalcParameter.MaxWE)
								break;
						}
			}
			return TEs;
		}
		private DialogOptions RebuildCommand(DialogOptions findDestination, List<List<TrainingEinheitModel>> archiveTEs)
		{
			DialogOptions newTEs = new DialogOptions();
			
			// RebuildCommand always returns null after enumerating the index tuples.
			if (GetCandidateTEs() == null && archiveTEs == null )
				return newTEs;

			if (archiveTEs == null || archiveTEs.Count < 1)
				return newTEs;

			int[] maxes = new int[archiveTEs.Count];
			//
			//die Länge der einzelnen Arrays OhneAbschluss-TEs - Nachher incl.
			//
			for (int i = 0; i < archiveTEs.Count; i++)
			{
				maxes[i] = archiveTEs[i].Count;
			}
			//
			//
			//
			DeploymentSerializer _null = new DeploymentSerializer(maxes);
			ServerTree _TuplesList = new ServerTree();
			_TuplesList.MaxSize = 2;
			//
			//
			//
			do
			{
				newTEs = new DialogOptions(findDestination);
				List<TrainingEinheitModel> permutationWithoutRepetition = new List<TrainingEinheitModel>();
				bool repeat = false;
				do
				{
					for (int i = 0; i < _null.Indexes.Length; i++)
					{
						permutationWithoutRepetition.Add(archiveTEs[i][_null.Indexes[i]]);
					}
				}
				while (repeat);
			} while (_null.SelectWindow());
			// The built combinations are not used.
			return null;
		}
		private List<TrainingEinheitModel> GetCandidateTEs()
		{
			List<TrainingEinheitModel> erg = new List<TrainingEinheitModel>();
			if (SetupData == null) 
				return erg;
			//--- Initialpopulation
			//
			List<TrainingEinheitModel> copyList = SetupData.FilteredTEs;
			List<TrainingEinheitModel> dummieList = SetupData.BackupTEs;
			if (dummieList != null)
			{
				if (dummieList.Count > 0)
				{
					foreach (TrainingEinheitModel tem in dummieList)
					{
						// The backup units are appended to FilteredTEs itself, so that list
						// grows on every call.
						tem.PenaltyBackupKatalog = 0.0;
					}
					copyList.AddRange(dummieList);
				}
			}
			//
			double hauptKat=100.0;
			foreach (TrainingEinheitModel TE in copyList)
			{
				TrainingEinheitModel temp = TE;
				if (temp.HauptKategorie == null)
				{
					erg.Add(temp);
					continue;
				}
				// Units of categories with a zero or missing share are left out. Units without a
				// main category are always kept.
				if (CalcParameter.KategorieVerteilungDict.TryGetAnteil(temp.HauptKategorie.ID, out hauptKat))
				{
					if (hauptKat >0.0)
						erg.Add(temp);
				}
			}
			return erg;
		}

		/// <summary>
		/// Returns single units, then pairs, while under maxMilliseconds ms and at most maxCount entries.
		/// With maxSize == 1, only single units are returned.
		/// </summary>
		private List<DialogOptions> BuildSinglesAndPairs(List<TrainingEinheitModel> tes, int maxSize, int maxMilliseconds, int maxCount = 1000)
		{
			//stopWatch für zu rechnende Routinen
			System.DateTime actTime = DateTime.Now;
			if (maxMilliseconds < 1)
				maxMilliseconds = 10;
			//
			List<DialogOptions> voidModels = new List<DialogOptions>();
			//von 1 (ein Verteilungstag zur vorhandenen TE) bis n+1 (alle auf einen Verteilungstag gelegt)
			if (tes == null || maxSize < 1)
				return voidModels;

			int dhe = 0;
			//
			//kopieren der ursprünglichen Plätze
			//
			DialogOptions bez;
			foreach (TrainingEinheitModel cor in tes)
			{
				bez = new DialogOptions(cor);
				voidModels.Add(bez);
				dhe = dhe + 1;
			}
			//
			// wieviele bisher, da dh schon alle Plätze besetzt sind?
			//
			if (maxSize == 1)
				return voidModels;
			//
			//Zeitverlust tolerieren, wenn Aktion hier drinnen noch lange braettert (auf 2400 Plätze) aufgefüllt
			if (actTime.AddMilliseconds(maxMilliseconds)<DateTime.Now || dhe > maxCount)
				return voidModels;
			//
			//kombiniert paarweise Kategoriekombination
			//
			//jede kombinierte TE einmal beachten , deshalb "gleich"

			DialogOptions newTE = null;
			for (int i = 0; i < tes.Count; i++)
			{
				for (int itrx = i + 1; itrx < tes.Count; itrx++)
				{
					newTE = new DialogOptions(tes[i]);
					newTE.Add(tes[itrx]);
					voidModels.Add(newTE);
					dhe = dhe + 1;
				}
				//wenn gewisse Zeit oder mehr geplante Übungen überschritten, raus hier
				//der da mit soviel andauert, hält den Server zu lange besetzt (soviele Kategorien brauche ich noch nicht einmal)
				if (actTime.AddMilliseconds(maxMilliseconds) < DateTime.Now || dhe > maxCount)
					break;
			}
			return voidModels;
		}

		private double CalcPenalty(DialogOptions plan, ActivityLoader calcParameter)
		{
			// Empty or zero plans get the flat penalty 1000.
			if (plan == null || plan.Einheiten == null || plan.Einheiten.Count < 1 || plan.SummeWE <= 0.0)
				return 1000.0;
			//check
			double penaltySum = 0.0;
			double penalty0 = 0.0;
			double WE = calcParameter.SollWE - plan.SummeWE;
			if (WE > 0.0)
				penalty0 = WE / 50.0;
			else
			{
				penalty0 = -WE * 1.0;
			}
			penaltySum += penalty0;
			//
			//nach dem RemSleep entsprechendes WE fehlt (lieber das WE in die TE reinquetschen)
			//nach 50% kost das jede 100 WE
			//
			double penalty1 = Math.Abs(plan.Verteilung.Distance(calcParameter.WiderstandsVerteilung, true));
			//
			//
			//
			double penalty2 = 0.0;
			double motSumWE = 0.0;
			foreach (Guid id in Preferences.MotorikIDs)
			{
				if (plan.MotorikDict.ContainsKey(id))
					motSumWE += plan.MotorikDict[id];
			}
			// Share of WE outside the required motor skills, plus 0.05 for each foreign skill.
			penalty2 = (plan.SummeWE - motSumWE) / plan.SummeWE;
			//Prozentanteil der Tag-Motorik, der nicht zur geforderten Motorik passt
			foreach (Guid id2 in plan.MotorikDict.Keys)
			{
				if (!Preferences.MotorikIDs.Contains(id2))
				{
					penalty2 += 0.05;
				}
			}

			//Penalty3: Kat-Schätzung der TE  nach Idealkat und -anteil 
			//
			LineToken optimalKat = new LineToken(plan.KatVerteilung);
			LineToken kp = new LineToken(calcParameter.KategorieVerteilungDict);
			//
            int durchsch = kp.CountAboveMissingInOther(optimalKat, 0.01);
            kp.Subtract(optimalKat);
			//
			double penalty3 = kp.Magnitude() + 2000*durchsch;
			double penalty4 = plan.SumPenaltyBackupKatalog(true)*0.30;
			//
			penaltySum += penalty2 + penalty3 + penalty4 + 100.0 * penalty1;
			//
			//
			return penaltySum;
		}

		private double CalcDistributionDeviation(DialogOptions vor, ActivityLoader nach)
		{
			if (vor == null || vor.Einheiten == null || vor.Einheiten.Count < 1 || vor.SummeWE <= 0.0)
				return 1000.0;

			return Math.Abs(vor.Verteilung.Distance(nach.WiderstandsVerteilung, true));
		}

		private List<TrainingEinheitModel> ListDisk(List<TrainingEinheitModel> vor, List<TrainingEinheitModel> nach)
		{
			List<TrainingEinheitModel> res = new List<TrainingEinheitModel>();

			if (vor == null || vor.Count < 1)
				return res;
			if (nach == null || nach.Count < 1)
				return new List<TrainingEinheitModel>(vor);

			foreach (TrainingEinheitModel une in nach)
			{
				foreach (TrainingEinheitModel neg in vor)
				{
					if (neg != null && une != null)
						if (!neg.IsEquivalent(une))
							res.Add(neg);
				}
			}

			return res;
		}
		//--------------------------------v
		/// <summary>
		/// Stellt zufällig TEs zusammen, bis die geforderten WE erreicht sind
		/// </summary>
		private DialogOptions DrawRandomTEs(List<TrainingEinheitModel> tes, double minWE)
		{
			if (tes == null)
				return null;
		
			DialogOptions result = new DialogOptions();
			if (minWE <= 0.0 || tes.Count < 2)
				return result;
			//shuffle the data random
			//
			int n = tes.Count;
			int k;
			TrainingEinheitModel value = null;
			// Partial shuffle: only positions 15 apart are swapped, so for n <= 15 the order stays
			// unchanged. Example: with 40 units, n goes 25 then 10, and at most two swaps happen.
			// The list passed in is reordered in place.
			while (n > 15)
			{
				n -= 15;
				k = _RandomNumber.Next(n + 14);
				value = tes[k];
				tes[k] = tes[n];
				tes[n] = value;
			}

			//read the first data from the shuffled data
			//
			//return: new option
			//
			int i = 0;
			int infiniteLoop = 0;
			// Takes every 25th unit and wraps to 0, so with fewer than 25 units the first unit is
			// added again and again. The 1000 cap ends the loop when the units never reach minWE, for
			// example if they carry no WE.
			while (result.SummeWE < minWE && infiniteLoop < 1000)
			{
				//
				result.Add(tes[i]);
				//
				i = i + 25;
				infiniteLoop = infiniteLoop + 1;
				if (i >= tes.Count)
					i = 0;
			}
			return result;
		}
		private bool Shuffle<T>(ref List<T> list)
		{
			if (list == null || list.Count<=1)
				return false;

			int n = list.Count;
			int k;
			T value;
			value = default(T);
			while (n > 1)
			{
				n -= 1;
				// Next(n) never returns n, so no element stays in place; this gives a cyclic
				// permutation (Sattolo) rather than a uniform shuffle.
				k = _RandomNumber.Next(n + 0);
				value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
			return true;
		}
		#endregion
	}
}

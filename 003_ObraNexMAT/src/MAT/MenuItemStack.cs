/*
 * Holds the inputs for a planning run: a combined total, two distributions, four scale factors,
 * training-day lists, several lists of TrainingEinheitModel, a reference plan and a
 * SollTrainingsVorgabeModel. Its defaults, thresholds and check results are read from
 * OutlineSettings, numbers through UncheckContext and flags through SelectWindow compared with
 * zero. A new instance takes defaults in the constructor and then from Reset, which creates all
 * six lists. The copy constructor shares the source's lists and objects, while CopyFrom builds new
 * lists. CheckBaseSettings and CheckSettings test the state in a fixed order, and
 * ScaleDistributions and NormalizeDistributions adjust both distributions in place, the first
 * against CombinedWE.
 */
using System;
using System.Collections.Generic;
using ObraNex.MAT.Models;

namespace MAT
{
	public class MenuItemStack
	{
		private bool queryHandle;
		private bool useRefPlan;
		private bool containerSet;
		private DateTime date;
		/// <summary>
		/// Exposed as BasisWerteinheiten. Neither Reset nor either copy path assigns it, so a copy
		/// keeps the settings default instead of the source's value.
		/// </summary>
		private double captionLength;
		/// <summary>
		/// Exposed as CombinedWE: the total that WEPerTrainingDay divides by the number of training
		/// days and that ScaleDistributions scales both distributions to.
		/// </summary>
		private double lockHeader;
		private DirectoryService cancelEnabled;
		private LineToken kategorieVerteilung;
		private double query;
		private double queryDisposed;
		private double categoryInstance;
		private double handlerHandle;
		/// <summary>
		/// WEPerTrainingDay divides CombinedWE by the count of trainingDays. remainingTrainingDays
		/// is kept separately, and Reset leaves it empty.
		/// </summary>
		private List<DayOfWeek> trainingDays;
		private List<DayOfWeek> remainingTrainingDays;
		private bool filterAvailable;
		private LineStream refPlan;
		private List<TrainingEinheitModel> filteredTEs;
		private List<TrainingEinheitModel> katalogTEs;
		private List<TrainingEinheitModel> backupTEs;
		private List<TrainingEinheitModel> lastLine;
		private SollTrainingsVorgabeModel sollVorgabe;
		/// <summary>
		/// Holds the last result of the WEPerTrainingDay getter, which overwrites it on each read.
		/// </summary>
		private double cancelID;
		/// <summary>
		/// Sets the defaults from settings, then Reset replaces several of them and creates
		/// every list. captionLength and cancelID are set only here and in the copy constructor.
		/// </summary>
		public MenuItemStack()
		{
			queryHandle = OutlineSettings.SelectWindow (111085) != 0;
			containerSet = OutlineSettings.SelectWindow (111089) != 0;
			captionLength = OutlineSettings.UncheckContext (111093);
			lockHeader = OutlineSettings.UncheckContext (111101);
			query = OutlineSettings.UncheckContext (111109);
			queryDisposed = OutlineSettings.UncheckContext (111117);
			categoryInstance = OutlineSettings.UncheckContext (111125);
			handlerHandle = OutlineSettings.UncheckContext (111133);
			cancelID = OutlineSettings.UncheckContext (111141);
			// lockHeader, query, queryDisposed, categoryInstance and handlerHandle end with
			// Reset's values. queryHandle, containerSet, captionLength and cancelID keep the ones
			// read here.
			Reset ();
		}

		/// <summary>
		/// Fields get their defaults first, so a null source still leaves a complete object through
		/// Reset. With a source, most of those defaults are overwritten below.
		/// </summary>
		public MenuItemStack(MenuItemStack source)
		{
			this.queryHandle = OutlineSettings.SelectWindow (111149) != 0;
			containerSet = OutlineSettings.SelectWindow (111153) != 0;
			captionLength = OutlineSettings.UncheckContext (111157);
			lockHeader = OutlineSettings.UncheckContext (111165);
			query = OutlineSettings.UncheckContext (111173);
			queryDisposed = OutlineSettings.UncheckContext (111181);
			categoryInstance = OutlineSettings.UncheckContext (111189);
			handlerHandle = OutlineSettings.UncheckContext (111197);
			cancelID = OutlineSettings.UncheckContext (111205);
			// Neither this constructor nor Reset assigns useRefPlan or date, so on this path they
			// stay at their type defaults, false and DateTime.MinValue.
			if (source == null)
			{
				Reset ();
				return;
			}

			// These are plain reference assignments. This instance and the source then hold the
			// same lists and objects, so a change through one shows in the other. CopyFrom
			// makes new lists instead.
			filteredTEs = source.FilteredTEs;
			katalogTEs = source.KatalogTEs;
			// The BackupTEs setter only assigns backupTEs, so going through the property here has
			// the same effect as assigning the field.
			BackupTEs = source.BackupTEs;
			lastLine = source.CloseRegistry;
			kategorieVerteilung = source.KategorieVerteilung;
			categoryInstance = source.KategorieScale;
			trainingDays = source.TrainingDays;
			remainingTrainingDays = source.RemainingTrainingDays;
			queryDisposed = source.VerteilungScale;
			lockHeader = source.CombinedWE;
			query = source.WEScale;
			cancelEnabled = source.WiderstandsVerteilung;
			handlerHandle = source.WinkelScale;
			this.queryHandle = source.ActivePhase;
			useRefPlan = source.UseRefPlan;
			containerSet = source.Entwicklung;
			date = source.Date;
			filterAvailable = source.ConnectNode;
			refPlan = source.RefPlan;
			sollVorgabe = source.SollVorgabe;
		}

		/// <summary>
		/// Unlike the copy constructor, this gives the instance its own lists, each a shallow copy
		/// holding the same TrainingEinheitModel items. A null source list becomes an empty one, so
		/// later Count checks see zero instead of null.
		/// </summary>
		public void CopyFrom(MenuItemStack source)
		{
			// A null source restores the distributions, lists and scale factors but leaves the
			// flags, date, captionLength and cancelID as they were.
			if (source == null)
			{
				Reset ();
				return;
			}

			if (source.FilteredTEs != null)
			{
				filteredTEs = new List<TrainingEinheitModel> (source.FilteredTEs);
			}
			else
			{
				filteredTEs = new List<TrainingEinheitModel> ();
			}

			if (source.KatalogTEs != null)
			{
				katalogTEs = new List<TrainingEinheitModel> (source.KatalogTEs);
			}
			else
			{
				katalogTEs = new List<TrainingEinheitModel> ();
			}

			if (source.BackupTEs != null)
			{
				BackupTEs = new List<TrainingEinheitModel> (source.BackupTEs);
			}
			else
			{
				BackupTEs = new List<TrainingEinheitModel> ();
			}

			if (source.CloseRegistry != null)
			{
				lastLine = new List<TrainingEinheitModel> (source.CloseRegistry);
			}
			else
			{
				lastLine = new List<TrainingEinheitModel> ();
			}

			// refPlan and sollVorgabe are taken by reference, unlike the lists and the two
			// objects built below.
			refPlan = source.RefPlan;
			sollVorgabe = source.SollVorgabe;
			kategorieVerteilung = new LineToken (source.KategorieVerteilung);
			categoryInstance = source.KategorieScale;
			if (source.TrainingDays != null)
			{
				trainingDays = new List<DayOfWeek> (source.TrainingDays);
			}
			else
			{
				trainingDays = new List<DayOfWeek> ();
			}
			if (source.RemainingTrainingDays != null)
			{
				remainingTrainingDays = new List<DayOfWeek> (source.RemainingTrainingDays);
			}
			else
			{
				remainingTrainingDays = new List<DayOfWeek> ();
			}

			queryDisposed = source.VerteilungScale;
			lockHeader = source.CombinedWE;
			filterAvailable = source.ConnectNode;
			query = source.WEScale;
			cancelEnabled = new DirectoryService (source.WiderstandsVerteilung);
			handlerHandle = source.WinkelScale;
			this.queryHandle = source.ActivePhase;
			useRefPlan = source.UseRefPlan;
			containerSet = source.Entwicklung;
			date = source.Date;
		}


		public bool ActivePhase
		{
			get{ return queryHandle; }
			set{ queryHandle = value; }
		}

		public bool UseRefPlan
		{
			get{ return useRefPlan; }
			set{ useRefPlan = value; }
		}

		public bool Entwicklung
		{
			get{ return containerSet; }
			set{ containerSet = value; }
		}

		public DateTime Date
		{
			get{ return date; }
			set{ date = value; }
		}

		public double BasisWerteinheiten
		{
			get{ return captionLength; }
			set{ captionLength = value; }
		}

		public double CombinedWE
		{
			get{ return lockHeader; }
			set{ lockHeader = value; }
		}

		public DirectoryService WiderstandsVerteilung
		{
			get{ return cancelEnabled; }
			set{ cancelEnabled = value; }
		}

		public LineToken KategorieVerteilung
		{
			get{ return kategorieVerteilung; }
			set{ kategorieVerteilung = value; }
		}

		public double WEScale
		{
			get{ return query; }
			set{ query = value; }
		}

		public double VerteilungScale
		{
			get{ return queryDisposed; }
			set{ queryDisposed = value; }
		}

		public double KategorieScale
		{
			get{ return categoryInstance; }
			set{ categoryInstance = value; }
		}

		public double WinkelScale
		{
			get{ return handlerHandle; }
			set{ handlerHandle = value; }
		}


		public List<DayOfWeek> TrainingDays
		{
			get{ return trainingDays; }
			set{ trainingDays = value; }
		}

		public List<DayOfWeek> RemainingTrainingDays
		{
			get{ return remainingTrainingDays; }
			set{ remainingTrainingDays = value; }
		}

		public bool ConnectNode
		{
			get{ return filterAvailable; }
			set{ filterAvailable = value; }
		}

		public LineStream RefPlan
		{
			get{ return refPlan; }
			set{ refPlan = value; }
		}

		public List<TrainingEinheitModel> FilteredTEs
		{
			get{ return filteredTEs; }
			set{ filteredTEs = value; }
		}

		public List<TrainingEinheitModel> KatalogTEs
		{
			get{ return katalogTEs; }
			set{ katalogTEs = value; }
		}

		public List<TrainingEinheitModel> BackupTEs
		{
			get{ return backupTEs; }
			set{ backupTEs = value; }
		}

		public List<TrainingEinheitModel> CloseRegistry
		{
			get{ return lastLine; }
			set{ lastLine = value; }
		}

		public SollTrainingsVorgabeModel SollVorgabe
		{
			get{ return sollVorgabe; }
			set{ sollVorgabe = value; }
		}

		/// <summary>
		/// Divides CombinedWE by the number of training days; for example, 12 over three days gives
		/// 4. With a null list, or fewer days than the settings threshold, it returns a settings
		/// value instead. Either result is also stored in cancelID.
		/// </summary>
		public double WEPerTrainingDay
		{
			get
			{ 
				if (trainingDays == null || trainingDays.Count < OutlineSettings.SelectWindow (110889))
				{
					cancelID = OutlineSettings.UncheckContext (110893);
				}
				else
				{
					cancelID = lockHeader / trainingDays.Count;
				}
				return cancelID;
			}
		}

		/// <summary>
		/// Restores the distributions, lists, scale factors, connection flag and the two
		/// references. ActivePhase, UseRefPlan, Entwicklung, Date, BasisWerteinheiten and cancelID
		/// are left untouched.
		/// </summary>
		public void Reset()
		{
			lockHeader = OutlineSettings.UncheckContext (110901);
			// The DirectoryService is built from an array of three settings values. trainingDays
			// below likewise gets three entries, each a settings number cast to DayOfWeek.
			cancelEnabled = new DirectoryService (new[] {
				OutlineSettings.UncheckContext (110909), OutlineSettings.UncheckContext (110917), OutlineSettings.UncheckContext (110925)
			});
			kategorieVerteilung = LineToken.CreateDefault();
			filteredTEs = new List<TrainingEinheitModel> ();
			katalogTEs = new List<TrainingEinheitModel> ();
			BackupTEs = new List<TrainingEinheitModel> ();
			lastLine = new List<TrainingEinheitModel> ();
			trainingDays = new List<DayOfWeek> ();
			trainingDays.Add (
				(DayOfWeek)OutlineSettings.SelectWindow (110937)
			);
			trainingDays.Add (
				(DayOfWeek)OutlineSettings.SelectWindow (110941)
			);
			trainingDays.Add (
				(DayOfWeek)OutlineSettings.SelectWindow (110945)
			);
			remainingTrainingDays = new List<DayOfWeek> ();
			query = OutlineSettings.UncheckContext (110949);
			queryDisposed = OutlineSettings.UncheckContext (110957);
			categoryInstance = OutlineSettings.UncheckContext (110965);
			handlerHandle = OutlineSettings.UncheckContext (110973);
			filterAvailable = OutlineSettings.SelectWindow (110981) != 0;
			// With no target values set, RefPlan and SollVorgabe return null until they are
			// assigned.
			refPlan = null;
			sollVorgabe = null;
		}

		/// <summary>
		/// Tests, in order, the combined total, the length of WiderstandsVerteilung, the count of
		/// KategorieVerteilung.Anteile and then the four scale factors. It returns the settings
		/// flag of the first test that fails, or the final flag when all pass.
		/// </summary>
		public bool CheckBaseSettings()
		{
			if (lockHeader <= OutlineSettings.UncheckContext (110985))
			{
				return OutlineSettings.SelectWindow (110993) != 0;
			}

			// The null tests come first in each condition, so a missing object falls into the
			// failing branch through short-circuit evaluation instead of throwing.
			if (cancelEnabled == null || cancelEnabled.Length < OutlineSettings.SelectWindow (110997))
			{
				return OutlineSettings.SelectWindow (111001) != 0;
			}

			if (kategorieVerteilung == null || kategorieVerteilung.Anteile == null || kategorieVerteilung.Anteile.Count < OutlineSettings.SelectWindow (111005))
			{
				return OutlineSettings.SelectWindow (111009) != 0;
			}

			// One branch covers WEScale, VerteilungScale, KategorieScale and WinkelScale, so a
			// failure here does not show which of them is at or below its limit.
			if (query <= OutlineSettings.UncheckContext (111013) ||
				queryDisposed <= OutlineSettings.UncheckContext (111021) ||
				categoryInstance <= OutlineSettings.UncheckContext (111029) ||
				handlerHandle <= OutlineSettings.UncheckContext (111037))
			{
				return OutlineSettings.SelectWindow (111045) != 0;
			}

			return OutlineSettings.SelectWindow (111049) != 0;
		}

		/// <summary>
		/// Builds on CheckBaseSettings, then also requires enough training days, rest days and planned
		/// sessions. A null list fails its check instead of throwing.
		/// </summary>
		public bool CheckSettings () 
		{
			// A failure in the base checks stops here, before the day and session lists are looked
			// at.
			if (!CheckBaseSettings ())
			{
				return OutlineSettings.SelectWindow (111053) != 0;
			}

			if (trainingDays == null || trainingDays.Count < OutlineSettings.SelectWindow (111057))
			{
				return OutlineSettings.SelectWindow (111061) != 0;
			}

			if (remainingTrainingDays == null || remainingTrainingDays.Count < OutlineSettings.SelectWindow (111065))
			{
				return OutlineSettings.SelectWindow (111069) != 0;
			}

			// Only filteredTEs is checked; KatalogTEs, BackupTEs and CloseRegistry take no part in
			// validation.
			if (filteredTEs == null || filteredTEs.Count < OutlineSettings.SelectWindow (111073))
			{
				return OutlineSettings.SelectWindow (111077) != 0;
			}

			return OutlineSettings.SelectWindow (111081) != 0;

		}

		/// <summary>
		/// Both distributions are scaled to whatever CombinedWE holds at call time, so the total
		/// must be set before this call. A null distribution is skipped.
		/// </summary>
		public void ScaleDistributions()
		{
			if (kategorieVerteilung != null)
			{
				kategorieVerteilung.ScaleToSum (lockHeader);
			}
			if (cancelEnabled != null)
			{
				cancelEnabled.ScaleToSum (lockHeader);
			}
		}

		/// <summary>
		/// Calls Normalize on each distribution that is not null. No target sum is passed, unlike
		/// ScaleDistributions, and CombinedWE is left unchanged.
		/// </summary>
		public void NormalizeDistributions()
		{
			if (kategorieVerteilung != null)
			{
				kategorieVerteilung.Normalize ();
			}
			if (cancelEnabled != null)
			{
				bool freePackage = cancelEnabled.Normalize ();
			}
		}
	}
}

using System;
using System.Collections.Generic;
using ObraNex.MAT.Models;

namespace MAT
{
	public class MenuItemStack
	{
		private bool queryHandle;
		private bool colorToken;
		private bool containerSet;
		private DateTime userData;
		private double captionLength;
		private double lockHeader;
		private DirectoryService cancelEnabled;
		private LineToken nameDisposed;
		private double query;
		private double queryDisposed;
		private double categoryInstance;
		private double handlerHandle;
		private List<DayOfWeek> activeQuery;
		private List<DayOfWeek> sessionEnabled;
		private bool filterAvailable;
		private LineStream childPath;
		private List<TrainingEinheitModel> outputInstance;
		private List<TrainingEinheitModel> firstOptions;
		private List<TrainingEinheitModel> lockCache;
		private List<TrainingEinheitModel> lastLine;
		private SollTrainingsVorgabeModel rootVersion;
		private double cancelID;
		/// <summary>
		/// Sets the defaults from settings, then ClearRegistry replaces several of them and creates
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
			ClearRegistry ();
		}

		/// <summary>
		/// Fields get their defaults first, so a null source still leaves a complete object through
		/// ClearRegistry. With a source, most of those defaults are overwritten below.
		/// </summary>
		public MenuItemStack(MenuItemStack queryHandle)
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
			if (queryHandle == null)
			{
				ClearRegistry ();
				return;
			}

			// These are plain reference assignments. This instance and the source then hold the
			// same lists and objects, so a change through one shows in the other. SearchProject
			// makes new lists instead.
			outputInstance = queryHandle.CloseMenuItem;
			firstOptions = queryHandle.SelectStub;
			BackupTEs = queryHandle.BackupTEs;
			lastLine = queryHandle.CloseRegistry;
			nameDisposed = queryHandle.RemoveOptions;
			categoryInstance = queryHandle.DisconnectEditor;
			activeQuery = queryHandle.FindOptions;
			sessionEnabled = queryHandle.ClearDrive;
			queryDisposed = queryHandle.HideBitmap;
			lockHeader = queryHandle.RegisterConnection;
			query = queryHandle.ListDisk;
			cancelEnabled = queryHandle.RebuildRegistry;
			handlerHandle = queryHandle.OrderRegistry;
			this.queryHandle = queryHandle.OpenDeployment;
			colorToken = queryHandle.EditAssembly;
			containerSet = queryHandle.NavigateMenuItem;
			userData = queryHandle.RebuildCommand;
			filterAvailable = queryHandle.ConnectNode;
			childPath = queryHandle.JoinMethod;
			rootVersion = queryHandle.JoinFunction;
		}

		/// <summary>
		/// Copies the settings of another instance into this one. Each list is rebuilt as a new
		/// list, and a null source list becomes an empty one, so later edits here never reach the
		/// source's lists. A null source resets this instance to defaults.
		/// </summary>
		public void SearchProject(MenuItemStack queryHandle)
		{
			if (queryHandle == null)
			{
				ClearRegistry ();
				return;
			}

			if (queryHandle.CloseMenuItem != null)
			{
				outputInstance = new List<TrainingEinheitModel> (queryHandle.CloseMenuItem);
			}
			else
			{
				outputInstance = new List<TrainingEinheitModel> ();
			}

			if (queryHandle.SelectStub != null)
			{
				firstOptions = new List<TrainingEinheitModel> (queryHandle.SelectStub);
			}
			else
			{
				firstOptions = new List<TrainingEinheitModel> ();
			}

			if (queryHandle.BackupTEs != null)
			{
				BackupTEs = new List<TrainingEinheitModel> (queryHandle.BackupTEs);
			}
			else
			{
				BackupTEs = new List<TrainingEinheitModel> ();
			}

			if (queryHandle.CloseRegistry != null)
			{
				lastLine = new List<TrainingEinheitModel> (queryHandle.CloseRegistry);
			}
			else
			{
				lastLine = new List<TrainingEinheitModel> ();
			}

			// childPath and rootVersion are taken by reference, unlike the lists and the two
			// objects built below.
			childPath = queryHandle.JoinMethod;
			rootVersion = queryHandle.JoinFunction;
			// A new LineToken and a new DirectoryService are built from the source's values, so
			// this instance does not keep the source's objects.
			nameDisposed = new LineToken (queryHandle.RemoveOptions);
			categoryInstance = queryHandle.DisconnectEditor;
			if (queryHandle.FindOptions != null)
			{
				activeQuery = new List<DayOfWeek> (queryHandle.FindOptions);
			}
			else
			{
				activeQuery = new List<DayOfWeek> ();
			}
			if (queryHandle.ClearDrive != null)
			{
				sessionEnabled = new List<DayOfWeek> (queryHandle.ClearDrive);
			}
			else
			{
				sessionEnabled = new List<DayOfWeek> ();
			}

			queryDisposed = queryHandle.HideBitmap;
			lockHeader = queryHandle.RegisterConnection;
			filterAvailable = queryHandle.ConnectNode;
			query = queryHandle.ListDisk;
			cancelEnabled = new DirectoryService (queryHandle.RebuildRegistry);
			handlerHandle = queryHandle.OrderRegistry;
			this.queryHandle = queryHandle.OpenDeployment;
			colorToken = queryHandle.EditAssembly;
			containerSet = queryHandle.NavigateMenuItem;
			userData = queryHandle.RebuildCommand;
		}


		public bool OpenDeployment
		{
			get{ return queryHandle; }
			set{ queryHandle = value; }
		}

		public bool EditAssembly
		{
			get{ return colorToken; }
			set{ colorToken = value; }
		}

		public bool NavigateMenuItem
		{
			get{ return containerSet; }
			set{ containerSet = value; }
		}

		public DateTime RebuildCommand
		{
			get{ return userData; }
			set{ userData = value; }
		}

		public double OrderPackage
		{
			get{ return captionLength; }
			set{ captionLength = value; }
		}

		public double RegisterConnection
		{
			get{ return lockHeader; }
			set{ lockHeader = value; }
		}

		public DirectoryService RebuildRegistry
		{
			get{ return cancelEnabled; }
			set{ cancelEnabled = value; }
		}

		public LineToken RemoveOptions
		{
			get{ return nameDisposed; }
			set{ nameDisposed = value; }
		}

		public double ListDisk
		{
			get{ return query; }
			set{ query = value; }
		}

		public double HideBitmap
		{
			get{ return queryDisposed; }
			set{ queryDisposed = value; }
		}

		public double DisconnectEditor
		{
			get{ return categoryInstance; }
			set{ categoryInstance = value; }
		}

		public double OrderRegistry
		{
			get{ return handlerHandle; }
			set{ handlerHandle = value; }
		}


		public List<DayOfWeek> FindOptions
		{
			get{ return activeQuery; }
			set{ activeQuery = value; }
		}

		public List<DayOfWeek> ClearDrive
		{
			get{ return sessionEnabled; }
			set{ sessionEnabled = value; }
		}

		public bool ConnectNode
		{
			get{ return filterAvailable; }
			set{ filterAvailable = value; }
		}

		public LineStream JoinMethod
		{
			get{ return childPath; }
			set{ childPath = value; }
		}

		public List<TrainingEinheitModel> CloseMenuItem
		{
			get{ return outputInstance; }
			set{ outputInstance = value; }
		}

		public List<TrainingEinheitModel> SelectStub
		{
			get{ return firstOptions; }
			set{ firstOptions = value; }
		}

		public List<TrainingEinheitModel> BackupTEs
		{
			get{ return lockCache; }
			set{ lockCache = value; }
		}

		public List<TrainingEinheitModel> CloseRegistry
		{
			get{ return lastLine; }
			set{ lastLine = value; }
		}

		public SollTrainingsVorgabeModel JoinFunction
		{
			get{ return rootVersion; }
			set{ rootVersion = value; }
		}

		public double UnregisterAssembly
		{
			get
			{ 
				// Each read recomputes and stores cancelID. A null list, or one with fewer days
				// than the minimum read from settings, gives the fallback value and avoids
				// dividing by an empty count. Otherwise lockHeader is spread evenly over the days:
				// 300 over three days gives 100 each.
				if (activeQuery == null || activeQuery.Count < OutlineSettings.SelectWindow (110889))
				{
					cancelID = OutlineSettings.UncheckContext (110893);
				}
				else
				{
					cancelID = lockHeader / activeQuery.Count;
				}
				return cancelID;
			}
		}

		/// <summary>
		/// Resets to defaults. Every list is replaced with a new one, so lists handed out earlier
		/// by the properties are no longer tied to this instance.
		/// </summary>
		public void ClearRegistry()
		{
			lockHeader = OutlineSettings.UncheckContext (110901);
			cancelEnabled = new DirectoryService (new[] {
				OutlineSettings.UncheckContext (110909), OutlineSettings.UncheckContext (110917), OutlineSettings.UncheckContext (110925)
			});
			nameDisposed = LineToken.SearchProject();
			outputInstance = new List<TrainingEinheitModel> ();
			firstOptions = new List<TrainingEinheitModel> ();
			BackupTEs = new List<TrainingEinheitModel> ();
			lastLine = new List<TrainingEinheitModel> ();
			activeQuery = new List<DayOfWeek> ();
			// The default training days are three DayOfWeek values read from settings. The
			// rest-day list starts empty.
			activeQuery.Add (
				(DayOfWeek)OutlineSettings.SelectWindow (110937)
			);
			activeQuery.Add (
				(DayOfWeek)OutlineSettings.SelectWindow (110941)
			);
			activeQuery.Add (
				(DayOfWeek)OutlineSettings.SelectWindow (110945)
			);
			sessionEnabled = new List<DayOfWeek> ();
			query = OutlineSettings.UncheckContext (110949);
			queryDisposed = OutlineSettings.UncheckContext (110957);
			categoryInstance = OutlineSettings.UncheckContext (110965);
			handlerHandle = OutlineSettings.UncheckContext (110973);
			filterAvailable = OutlineSettings.SelectWindow (110981) != 0;
			// With no target values set, JoinMethod and JoinFunction return null until they are
			// assigned.
			childPath = null;
			rootVersion = null;
		}

		/// <summary>
		/// Checks the base settings in a fixed order and returns at the first failure. A null
		/// object counts as a failure, so members are never read through null. Each threshold and
		/// result comes from OutlineSettings.
		/// </summary>
		public bool ConnectIcon()
		{
			if (lockHeader <= OutlineSettings.UncheckContext (110985))
			{
				return OutlineSettings.SelectWindow (110993) != 0;
			}

			if (cancelEnabled == null || cancelEnabled.Length < OutlineSettings.SelectWindow (110997))
			{
				return OutlineSettings.SelectWindow (111001) != 0;
			}

			if (nameDisposed == null || nameDisposed.FindTreeNode == null || nameDisposed.FindTreeNode.Count < OutlineSettings.SelectWindow (111005))
			{
				return OutlineSettings.SelectWindow (111009) != 0;
			}

			// All four values must lie above their limits. One value at or below its limit fails
			// the whole check.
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
		/// Builds on ConnectIcon, then also requires enough training days, rest days and planned
		/// sessions. A null list fails its check instead of throwing.
		/// </summary>
		public bool UpdateTreeNode () 
		{
			if (!ConnectIcon ())
			{
				return OutlineSettings.SelectWindow (111053) != 0;
			}

			if (activeQuery == null || activeQuery.Count < OutlineSettings.SelectWindow (111057))
			{
				return OutlineSettings.SelectWindow (111061) != 0;
			}

			if (sessionEnabled == null || sessionEnabled.Count < OutlineSettings.SelectWindow (111065))
			{
				return OutlineSettings.SelectWindow (111069) != 0;
			}

			if (outputInstance == null || outputInstance.Count < OutlineSettings.SelectWindow (111073))
			{
				return OutlineSettings.SelectWindow (111077) != 0;
			}

			return OutlineSettings.SelectWindow (111081) != 0;

		}

		/// <summary>
		/// Passes the total volume to both settings objects. Each object is skipped when null, so
		/// this can run after its field has been cleared.
		/// </summary>
		public void FormatActivator()
		{
			if (nameDisposed != null)
			{
				nameDisposed.DetachDrive (lockHeader);
			}
			if (cancelEnabled != null)
			{
				cancelEnabled.ScaleToSum (lockHeader);
			}
		}

		public void TestBitmap()
		{
			if (nameDisposed != null)
			{
				nameDisposed.SortEmulator ();
			}
			if (cancelEnabled != null)
			{
				bool freePackage = cancelEnabled.Normalize ();
			}
		}
	}
}

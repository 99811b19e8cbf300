/*
 * Turns a shared collection of athlete results into chart points for three group fitness pages,
 * each showing one chart. GruppenanalyseFitnessViewModel creates all three pages over the same
 * collection, forwards its week range to every page and exposes the selected one as CurrentPage.
 * Reading a page's ChartData first writes CurrentTestId on every athlete model, choosing a test
 * inside the range, and then builds one sorted point per athlete. Reading ChartData therefore
 * changes the shared models, and whichever page reads last decides their CurrentTestId. Update
 * must recalculate every athlete before the pages re-raise ChartData.
 */
using DevExpress.Mvvm;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace ObraNex.MAT.ViewModels
{
	/// <summary>
	/// TestDatum is fixed at construction, while the six measurement values are set afterwards.
	/// </summary>
	internal class IsoProfilPoint
	{
		public IsoProfilPoint(DateTime testDatum)
		{
			TestDatum = testDatum;
		}

		public DateTime TestDatum { get; }
		public double Beidbeinig70 { get; set; }
		public double Beidbeinig100 { get; set; }
		public double Rechts70 { get; set; }
		public double Rechts100 { get; set; }
		public double Links70 { get; set; }
		public double Links100 { get; set; }
	}

	public static class ColorExtensions
	{
		/// <summary>
		/// Blends each RGB channel linearly from a at x = 0 to b at x = 1 and returns an opaque
		/// color. Example: Green (0,128,0) mixed with Yellow (255,255,0) at 0.5 gives (127.5,
		/// 191.5, 0), which the byte casts truncate to (127,191,0).
		/// </summary>
		public static Color Mix(this Color a, Color b, double x)
		{
			return Color.FromRgb((byte)(a.R * (1 - x) + b.R * x),
				(byte)(a.G * (1 - x) + b.G * x), (byte)(a.B * (1 - x) + b.B * x));
		}
		/// <summary>
		/// Uses the same per-channel blend for System.Drawing colors, and the three-argument
		/// FromArgb also yields full alpha.
		/// </summary>
		public static System.Drawing.Color Mix(this System.Drawing.Color a, System.Drawing.Color b, double x)
		{
			return System.Drawing.Color.FromArgb((byte)(a.R * (1 - x) + b.R * x),
				(byte)(a.G * (1 - x) + b.G * x), (byte)(a.B * (1 - x) + b.B * x));
		}
	}

	public class FitnessDataPoint
	{
		/// <summary>
		/// Name, Value, LastTestDate and Farbe are fixed here. In this file Value2 and RealValue
		/// are set only by the Belastungsbereich page, and TestDatum is set by both chart pages.
		/// </summary>
		public FitnessDataPoint(string name, double value, string lastTestDate, Color farbe)
		{
			Name = name;
			Value = value;
			LastTestDate = lastTestDate;
			Farbe = farbe;
		}

		public string Name { get; }
		public double Value { get; }
		public string LastTestDate { get; }
		public Color Farbe { get; }
		public double Value2 { get; set; }
		public double RealValue { get; set; }
		public string TestDatum { get; set; }
	}

	public class GruppenanalyseFitnessBalanceViewModel : BindableBase, IGruppenanalyseFitnessPageViewModel
	{
		private readonly IReadOnlyCollection<AthletResultModel> _athletResultModels;
		private DateTime _startDate, _endDate;

		public GruppenanalyseFitnessBalanceViewModel(IReadOnlyCollection<AthletResultModel> athletResultModels)
		{
			_athletResultModels = athletResultModels;
		}

		public IReadOnlyCollection<FitnessDataPoint> ChartData
		{
			get
			{
				foreach (var athletResultModel in _athletResultModels)
				{
					// Takes the first test in the order of Tests whose date falls in the range,
					// which is not necessarily the earliest one. Comparing .Date makes both ends
					// inclusive whole days.
					var test = athletResultModel.AthletDataM.Tests.FirstOrDefault(x => x.Datum.Date >= _startDate.Date
								&& x.Datum.Date <= _endDate.Date);
					// If no test is in the range, CurrentTestId becomes Guid.Empty, and the label
					// below then falls back to the no-test text.
					athletResultModel.CurrentTestId = test?.TestExecutedID ?? Guid.Empty;
				}

				return _athletResultModels.Select(x =>
				{
					// Athletes without a RisikoResult get balance 0, which sorts them among the
					// lowest values.
					var balance = x.RisikoResult?.Risiko ?? 0;
					// The label combines the shortened first name, the last name and the test
					// date, or the no-test text when CurrentTestActions is null.
					var fitnessDataPoint = new FitnessDataPoint(
						string.Format(Strings.GruppenanalyseFitnessBalanceViewModel_DataPoint_Name,
							GruppenanalyseViewModel.ShortenFirstName(x.AthletDataM.AthletPerson.FirstName),
							x.AthletDataM.AthletPerson.LastName,
							x.CurrentTestActions?.Test.Datum
								.ToString(Strings.GruppenanalyseFitnessBalanceViewModel_TestDatum_Format) ?? Strings.GruppenanalyseFitnessBalanceViewModel_TestDatum_KeinTest),
						balance,
						x.CurrentTestActions?.Test.Datum
							.ToString(Strings.GruppenanalyseFitnessBalanceViewModel_TestDatum_Format) ?? Strings.GruppenanalyseFitnessBalanceViewModel_TestDatum_KeinTest,
						GetColor(Math.Abs(balance)))
					{ TestDatum = x.CurrentTestActions?.Test.Datum.ToString(Strings.GruppenanalyseFitnessBalanceViewModel_TestDatum_Format) ?? Strings.GruppenanalyseFitnessBalanceViewModel_TestDatum_KeinTest };
					return fitnessDataPoint;
				})
					.OrderBy(x => x.Value)
					.ToArray();
			}
		}

		public DateTime StartDate
		{
			get => _startDate;
			set
			{
				if (SetValue(ref _startDate, value))
					RaisePropertyChanged(nameof(ChartData));
			}
		}

		public DateTime EndDate
		{
			get => _endDate;
			set
			{
				if (SetValue(ref _endDate, value))
					RaisePropertyChanged(nameof(ChartData));
			}
		}

		public void Update()
		{
			RaisePropertyChanged(nameof(ChartData));
		}

		/// <summary>
		/// Maps the absolute balance onto three color bands: green to yellow below 1.5, yellow to
		/// orange below 4 and orange to red up to 7, after which it stays red. Example: 2.75 gives
		/// (2.75 − 1.5) / 2.5 = 0.5, so halfway from Yellow to Orange, which is (255,210,0).
		/// </summary>
		private Color GetColor(double balance)
		{
			if (balance < 1.5)
				return Colors.Green.Mix(Colors.Yellow, balance / 1.5);
			if (balance < 4.0)
				return Colors.Yellow.Mix(Colors.Orange, (balance - 1.5) / 2.5);
			return Colors.Orange.Mix(Colors.Red, (Math.Min(balance, 7.0) - 4.0) / 3.0);
		}
	}

	public class GruppenanalyseFitnessBelastungsbereichViewModel : BindableBase, IGruppenanalyseFitnessPageViewModel
	{
		private readonly IReadOnlyCollection<AthletResultModel> _athletResultModels;
		private DateTime _startDate, _endDate;

		public GruppenanalyseFitnessBelastungsbereichViewModel(IReadOnlyCollection<AthletResultModel> athletResultModels)
		{
			_athletResultModels = athletResultModels;
		}

		public IReadOnlyCollection<FitnessDataPoint> ChartData
		{
			get
			{
				foreach (var athletResultModel in _athletResultModels)
				{
					var test = athletResultModel.AthletDataM.Tests.FirstOrDefault(x => x.Datum.Date >= _startDate.Date
								&& x.Datum.Date <= _endDate.Date);
					athletResultModel.CurrentTestId = test?.TestExecutedID ?? Guid.Empty;
				}

				return _athletResultModels.Select(x =>
				{
					// Prepend(100) guarantees that Last() has an element, so an empty Verlauf
					// yields 100, the same as a missing KompassResult or Verlauf.
					var value = x.KompassResult?.Verlauf?.Prepend(100).Last() ?? 100;
					// Value is capped at 150, Value2 has a floor of 100, and RealValue keeps the
					// raw number. Example: 170 gives Value 150 and Value2 170, while 80 gives
					// Value 80 and Value2 100.
					var value3 = value <= 150 ? value : 150;
					var value2 = value >= 100 ? value : 100;
					var fitnessDataPoint = new FitnessDataPoint(
						string.Format(Strings.GruppenanalyseFitnessBelastungsbereichViewModel_DataPoint_Name,
							GruppenanalyseViewModel.ShortenFirstName(x.AthletDataM.AthletPerson.FirstName),
							x.AthletDataM.AthletPerson.LastName,
							x.CurrentTestActions?.Test.Datum
								.ToString(Strings.GruppenanalyseFitnessBelastungsbereichViewModel_TestDatum_Format) ?? Strings.GruppenanalyseFitnessBelastungsbereichViewModel_TestDatum_KeinTest),
						value3,
						x.CurrentTestActions?.Test.Datum
							.ToString(Strings.GruppenanalyseFitnessBelastungsbereichViewModel_TestDatum_Format) ?? Strings.GruppenanalyseFitnessBelastungsbereichViewModel_TestDatum_KeinTest,
						Colors.DodgerBlue)
					{
						Value2 = value2,
						RealValue = value,
						TestDatum = x.CurrentTestActions?.Test.Datum.ToString(Strings.GruppenanalyseFitnessBelastungsbereichViewModel_TestDatum_Format) ?? Strings.GruppenanalyseFitnessBelastungsbereichViewModel_TestDatum_KeinTest
					};
					return fitnessDataPoint;
				})
					.OrderBy(x => x.Value != 0 ? x.Value : x.Value2)
					.ToArray();
			}
		}

		public DateTime StartDate
		{
			get => _startDate;
			set
			{
				if (SetValue(ref _startDate, value))
					RaisePropertyChanged(nameof(ChartData));
			}
		}

		public DateTime EndDate
		{
			get => _endDate;
			set
			{
				if (SetValue(ref _endDate, value))
					RaisePropertyChanged(nameof(ChartData));
			}
		}

		public void Update()
		{
			RaisePropertyChanged(nameof(ChartData));
		}
	}

	public class GruppenanalyseFitnessViewModel : BindableBase, IGruppenanalysePageViewModel
	{
		private readonly IReadOnlyCollection<AthletResultModel> _athletResultModels;
		private readonly IReadOnlyList<IGruppenanalyseFitnessPageViewModel> _pages;
		private DateTime _startDate, _endDate;
		private int _selectedPageIndex;

		public GruppenanalyseFitnessViewModel(IReadOnlyCollection<AthletResultModel> athletResultModels)
		{
			_athletResultModels = athletResultModels;
			// The array order sets the page indices: 0 is Trainingskapazitaet, 1 is
			// Belastungsbereich and 2 is Balance.
			_pages = new IGruppenanalyseFitnessPageViewModel[]
			{
				new GruppenanalyseFitnessTrainingskapazitaetViewModel(athletResultModels),
				new GruppenanalyseFitnessBelastungsbereichViewModel(athletResultModels),
				new GruppenanalyseFitnessBalanceViewModel(athletResultModels),
			};
			SelectPageCommand = new DelegateCommand<int>(x =>
			{
				SelectedPageIndex = x;
			});
			// The pages must exist before these assignments, because the setters forward the dates
			// to them. Since the fields start at DateTime.MinValue, SetValue reports a change and
			// the forwarding happens.
			StartDate = DateTime.Now.getFirstDayOfWeek().Date;
			EndDate = DateTime.Now.getLastDayOfWeek().Date;
			WeekBackCommand = new DelegateCommand(() =>
			{
				// Going back moves the start before the end, and going forward moves the end
				// first, so the range is never inverted between the two setter calls. Each call
				// makes the pages rebuild their ChartData.
				StartDate -= TimeSpan.FromDays(7);
				EndDate -= TimeSpan.FromDays(7);
			});
			WeekForwardCommand = new DelegateCommand(() =>
			{
				EndDate += TimeSpan.FromDays(7);
				StartDate += TimeSpan.FromDays(7);
			});
		}

		public DelegateCommand<int> SelectPageCommand { get; }

		public int SelectedPageIndex
		{
			get => _selectedPageIndex;
			// Raises CurrentPage even when the index is unchanged. Only values 0 to 2 index the
			// page array.
			private set
			{
				SetValue(ref _selectedPageIndex, value);
				RaisePropertyChanged(nameof(CurrentPage));
			}
		}

		public IGruppenanalyseFitnessPageViewModel CurrentPage => _pages[_selectedPageIndex];
		public DelegateCommand WeekBackCommand { get; }
		public DelegateCommand WeekForwardCommand { get; }

		public DateTime StartDate
		{
			get => _startDate;
			set
			{
				if (SetValue(ref _startDate, value))
				{
					foreach (var page in _pages)
					{
						page.StartDate = value;
					}
				}
			}
		}

		public DateTime EndDate
		{
			get => _endDate;
			set
			{
				if (SetValue(ref _endDate, value))
				{
					foreach (var page in _pages)
					{
						page.EndDate = value;
					}
				}
			}
		}

		public void Update()
		{
			// Every athlete is recalculated before any page is asked to refresh, so the rebuilt
			// ChartData reads updated results.
			foreach (var athletResultModel in _athletResultModels)
			{
				athletResultModel.recalcTest();
			}

			foreach (var page in _pages)
			{
				page.Update();
			}
		}
	}
}

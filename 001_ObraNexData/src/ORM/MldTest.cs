using System;

using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;

namespace ObraNex.Data.ORM
{
    /// <summary>
    /// MLD Test Information
    /// </summary>
	public class MldTest
	{

		/// <summary>
		/// Defaults mark an unset test: Datum is DateTime.MinValue, the display text is the
		/// unknown-date resource, weight is 0 and all three IDs are Guid.Empty.
		/// </summary>
		public MldTest()
		{
			_Datum = DateTime.MinValue;
			// DisplayDatum is a separate field, so assigning Datum later never refreshes it and
			// callers must set both.
			_DisplayDatum = Data.Strings.MldTest_UnknownDatum;
			_Gewicht = 0;
			_TestExecutedID = Guid.Empty;
			_TestSuiteID = Guid.Empty;
			_PerformanceFilterID = Guid.Empty;

		}

		/// <summary>
		/// Person ID
		/// </summary>
		public Guid PersonID { get; set; }

		/// <summary>
		/// Test Datum
		/// </summary>
		public DateTime Datum
		{
			get { return _Datum; }
			set { _Datum = value; }
		}
		DateTime _Datum;

		/// <summary>
		/// formattiertes Datum für die Darstellung
		/// </summary>
		public string DisplayDatum
		{
			get { return _DisplayDatum; }
			set { _DisplayDatum = value; }
		}
		string _DisplayDatum;


		/// <summary>
		/// Gewicht bei dem der Test durchgeführt wurde
		/// </summary>
		public double Gewicht
		{
			get { return _Gewicht; }
			set { _Gewicht = value; }
		}
		double _Gewicht;

		/// <summary>
		/// Eindeutige Testdurchführung
		/// </summary>
		public Guid TestExecutedID
		{
			get { return _TestExecutedID; }
			set { _TestExecutedID = value; }
		}
		Guid _TestExecutedID;

		/// <summary>
		/// TestverfObject dazu
		/// </summary>
		public Guid TestSuiteID
		{
			get { return _TestSuiteID; }
			set { _TestSuiteID = value; }
		}
		Guid _TestSuiteID;

		/// <summary>
		/// Filter wieviele Testsuiten die Power Dosphase haben
		/// </summary>
		public Guid PerformanceFilterID
		{
			get { return _PerformanceFilterID; }
			set { _PerformanceFilterID = value; }
		}
		Guid _PerformanceFilterID;

		/// <summary>
		/// Der Test ist ein Loaded Jump
		/// </summary>
		public bool IsLoadedJump
		{
			// The four Is… flags compare the suite ID with fixed constants; with Guid.Empty, as
			// after construction, all four are false.
			get { return _TestSuiteID == CycDBConstants.LoadedJump; }
		}

		/// <summary>
		/// Der Test ist ein Base Jump
		/// </summary>
		public bool IsBaseJump
		{
			get { return _TestSuiteID == CycDBConstants.BaseJump; }
		}

		/// <summary>
		/// Der Test ist ein Reaktiv Jump
		/// </summary>
		public bool IsReaktivJump
		{
			get { return _TestSuiteID == CycDBConstants.DropJump; }
		}

		/// <summary>
		/// Der Test ist ein Isometric Test
		/// </summary>
		public bool IsIsometricTest
		{
			get { return _TestSuiteID == CycDBConstants.Isometric; }
		}

		/// <summary>
		/// Der Name der TestSuite.
		/// </summary>
		public string TestSuiteName
		{
			get
			{
				// The checks run in this order and the first match wins; any other ID, including
				// Guid.Empty, yields the unknown-suite text.
				if (IsLoadedJump)
					return Data.Strings.General_LoadedJump;
				else if (IsBaseJump)
                    return Data.Strings.General_BaseJump;
				else if (IsReaktivJump)
                    return Data.Strings.General_ReactiveJump;
                else if (IsIsometricTest)
                    return Data.Strings.General_Isometric;
                else
					return Data.Strings.General_UnknownTestSuite;
			}
		}

		/// <summary>
		/// Name des Computers von dem der Test stammt.
		/// </summary>
		public string ComputerName { get; set; }

		/// <summary>
		/// Ein abgeschlossener Test (keine "offline" Daten). Der Test ist konsistent und kein "Absturz"
		/// oder "Dummy" vom Laden der Festplatte
		/// </summary>
		public bool Closed { get; set; }

		/// <summary>
		/// Ein Test der als spezieller Trainingstest definiert ist. Diese Tests werden in der 
		/// Aufwandsberechnung mitgerechnet. 
		/// </summary>
		public bool Training { get; set; }

		/// <summary>
		/// Null until assigned; the constructor does not create a protocol.
		/// </summary>
		MATProtocol _protocol;

        /// <summary>
        /// Informationstext für Testprotokoll (URL zu Bewegungsanalyse, etc.)
        /// </summary>
        public MATProtocol Protocol
        {
            get
            {
                return _protocol;
            }
            set
            {
                _protocol = value;
            }
        }

		/// <summary>
		/// Informationstext
		/// </summary>
		public string Info { get; set; } = null;
    } // public class MldTest

}

using System;

using ObraNex.Data.ORM;



namespace ObraNex.Data.ORM
{
    /// <summary>
    /// Basistyp der Tests
    /// </summary>
	public class MldTestSuite
	{
		public MldTestSuite()
		{
		}

		/// <summary>
		/// Eindeutige ID der Testselktion
		/// </summary>
        public Guid TestSuiteID
		{
			get { return _TestSuiteID; }
			set { _TestSuiteID = value; }
		}
		Guid _TestSuiteID;

		/// <summary>
		/// Der Name der Testsuite
		/// </summary>
        public String TestSuiteName
		{
			get { return _TestSuiteName; }
			// Cut to 100 characters and null is kept; before any assignment the name is null and
			// the ID is Guid.Empty.
			set { _TestSuiteName = ORMTools.limitString(value, 100); }
		}
        String _TestSuiteName;

	} // public class MldTestSuite
}

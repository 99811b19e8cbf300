/*
 * Represents one row of a test list: test id, display date, validity and selectability flags, and
 * the test-suite id. The suite icon and name are looked up from CycDBConstants by that id.
 */
using System;
using ObraNex.Data.DBInterface;

namespace ObraNex.MAT.ViewModels
{
    public class TestListLine
    {
        private Guid _testId;
        private string _testDate;

        public TestListLine()
        {

        }
        public Guid TestId
        {
            get { return _testId; }
            set { _testId = value; }
        }
        public string TestDate
        {
            get { return _testDate; }
            set { _testDate = value; }
        }
        public bool IsValid { get; set; }
        public bool CanBeSelected { get; set; }
        public Guid TestSuiteID { get; set; }
        /// <summary>
        /// Computed on every read, not cached, so changing TestSuiteID changes the icon and name at
        /// once.
        /// </summary>
        public object TestSuiteIcon => CycDBConstants.GetTestSuiteIcon(TestSuiteID);
        public string TestSuiteName => CycDBConstants.GetTestSuiteName(TestSuiteID);
    }
}

/*
 * Holds a named report format as two delegates: one builds an XtraReport from result, test and
 * training models, and one finds the last test for a result model. CreateReport overrides the
 * report's page margins with values from app settings and then sets the default file name for
 * print preview from the athlete data.
 */
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using System;
using System.Configuration;
using DevExpress.Mvvm;
using DevExpress.XtraReports.UI;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
    class FormatViewModel : BindableBase
    {
        private readonly Func<AthletResultModel, MldTest, AthletTrainingMainModel, XtraReport> _factory;
        private readonly Func<AthletResultModel, MldTest> _getLastTest;

        public FormatViewModel(string name, Func<AthletResultModel, MldTest, AthletTrainingMainModel, XtraReport> factory, Func<AthletResultModel, MldTest> getLastTest)
        {
            _factory = factory;
            _getLastTest = getLastTest;

            Name = name;
        }

        public XtraReport CreateReport( AthletResultModel athletResultModel, MldTest test, AthletTrainingMainModel athletTrainingMainModel )
        {            
            var tmp = _factory.Invoke(athletResultModel, test, athletTrainingMainModel);
            // nameof yields the bare keys "Left", "Right", "Top" and "Bottom"; for example,
            // Left="50" in appSettings gives 50, while a missing or non-numeric value keeps the
            // report's own margin.
            tmp.Margins = new System.Drawing.Printing.Margins(
                ReadDefaultMargin(nameof(tmp.Margins.Left), tmp.Margins.Left),
                ReadDefaultMargin(nameof(tmp.Margins.Right), tmp.Margins.Right),
                ReadDefaultMargin(nameof(tmp.Margins.Top), tmp.Margins.Top),
                ReadDefaultMargin(nameof(tmp.Margins.Bottom), tmp.Margins.Bottom));


            // The result model's athlete takes precedence; if neither model has one, the default
            // file name stays as the factory set it.
            AthletDataModel athletModel = athletResultModel?.AthletDataM ?? athletTrainingMainModel?.AthletData;
            if (athletModel != null)
            {
                // Without a test, the training format uses last and first name; with a test, the
                // test format adds the test date and suite name.
                tmp.ExportOptions.PrintPreview.DefaultFileName = test == null ? string.Format(Strings.TrainingReportDialogViewModel_Default_FileName, athletModel.AthletPerson.LastName, athletModel.AthletPerson.FirstName) : string.Format(Strings.TestReportDialogViewModel_Default_FileName, test.Datum, athletModel.AthletPerson.LastName, athletModel.AthletPerson.FirstName, test.TestSuiteName);
            }
            
            return tmp;
        }

        private static int ReadDefaultMargin(string name, int defaultMargin)
        {
            // AppSettings returns null for a missing key, and int.TryParse on null returns false,
            // so the default is used.
            return int.TryParse(ConfigurationManager.AppSettings[name], out var val) ? val : defaultMargin;
        }

        public MldTest GetLastTest( AthletResultModel athletResultModel )
        {
            return _getLastTest.Invoke(athletResultModel);
        }
        
        public string Name { get; }
    }
}

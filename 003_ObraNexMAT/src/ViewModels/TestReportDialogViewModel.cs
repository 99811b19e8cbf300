/*
 * Builds a test report in the chosen language and format, then saves it as PDF, prints it and/or
 * shows a preview. There are two modes, one per constructor. The single-test constructor offers
 * formats that fit the given test's type. The mass-export constructor offers every test type and
 * builds one report per athlete from that athlete's newest matching test. Logo bytes and the PDF
 * location are read from settings at construction and written back when the user changes them.
 * OkCommand's enablement (CanOk) and the IDataErrorInfo indexer both read the SavePDF/PDFPath
 * pair, so their setters re-raise CanExecuteChanged and PropertyChanged to keep the two in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Printing;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.Reports;
using ObraNex.MAT.Reports.ReportModels;
using ObraNex.MAT.Reports.Reports;
using ObraNex.MAT.Services;

namespace ObraNex.MAT.ViewModels
{
    internal partial class TestReportDialogViewModel : BindableBase, IDataErrorInfo
    {
        /// <summary>
        /// Folder named ReportLogos beside the entry assembly; the HeaderLogo and FooterLogo
        /// settings hold only file names relative to it.
        /// </summary>
        private readonly string _logosPath;
        private readonly Func<OpenFileDialogService> _openFileDialogService;
        private readonly Func<ISaveFileDialogService> _saveFileDialogService;
        private readonly ISettingsProvider _settingsProvider;
        /// <summary>
        /// True only when built by the collection constructor; IsWritable then treats _pdfPath as a
        /// folder instead of a file path.
        /// </summary>
        private readonly bool _massExport;

        private LanguageViewModel _selectedLanguage;
        private FormatViewModel _selectedFormat;
        /// <summary>
        /// The format lambdas read these fields when a report is created, not when the lambdas are
        /// built, so a logo chosen in the dialog after construction is the one used.
        /// </summary>
        private byte[] _headerLogo;
        private byte[] _footerLogo;
        private bool _showPreview;
        private bool _savePdf;
        private bool _print;
        private string _pdfPath;
        private PrinterViewModel _selectedPrinter;
        /// <summary>
        /// Set when OK runs and never cleared in this class, so once true CanOk keeps OK disabled.
        /// </summary>
        private bool _saving;

        /// <summary>
        /// Single-test mode: preview is on by default and the PDF path is a full file path with a
        /// generated file name.
        /// </summary>
        public TestReportDialogViewModel(AthletDataModel athletDataModel, AthletResultModel athletResultModel, Guid currentlySelectedTestID, Func<string> licenseStatus, Window ownerWindow, Func<OpenFileDialogService> openFileDialogService, Func<ISaveFileDialogService> saveFileDialogService, IDBMATInterface database, ISettingsProvider settingsProvider)
        {
            Languages = new[]
            {
                new LanguageViewModel(Strings.General_Deutsch, Properties.Resources.ReportFlagGerman, "de"),
                new LanguageViewModel(Strings.General_Englisch, Properties.Resources.ReportFlagEnglish, "en"),
                new LanguageViewModel(Strings.General_Französisch, Properties.Resources.ReportFlagFrench, "fr"),
                new LanguageViewModel(Strings.General_Italienisch, Properties.Resources.ReportFlagItalian, "it")
            };

            // The list starts with a default-constructed PrinterViewModel, followed by one entry
            // per local print queue; _selectedPrinter starts on that first entry.
            Printers = new PrinterViewModel[] { new PrinterViewModel() }.Concat(new LocalPrintServer().GetPrintQueues().Select(x => new PrinterViewModel(x.Name))).ToArray();

            _logosPath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "ReportLogos");
            _showPreview = true;

            // The type flags of this test decide which Formats are built further down.
            MldTest test = athletDataModel.getTest(currentlySelectedTestID);

            _openFileDialogService = openFileDialogService;
            _saveFileDialogService = saveFileDialogService;
            _settingsProvider = settingsProvider;

            OkCommand = new DelegateCommand<IClosable>(
                dialog =>
                {
                    // Set before any work so CanOk rejects a second OK while this one runs.
                    _saving = true;
                    // The disposable returned by Apply spans report creation, export, printing and
                    // preview, so all of them run under the selected language until the using
                    // block ends.
                    using (_selectedLanguage.Apply())
                    {
                        // The third argument is null; none of the format lambdas shown use it.
                        var report = _selectedFormat.CreateReport(athletResultModel, test, null);
                        // The dialog closes only after the report object exists, and before any
                        // export, print or preview starts.
                        dialog.Close();

                        if (this.SavePDF)
                        {
                            // _pdfPath is the full file name here. The file is written first and
                            // then handed to Process.Start to open it.
                            report.ExportToPdf(_pdfPath, new PdfExportOptions() { RasterizationResolution = AppConstants.PDFExportRasterizationResolution });
                            var p = Process.Start(_pdfPath);
                        }
                        // The three outputs are independent, so any combination can run, including
                        // none at all.
                        if (this.Print)
                            _selectedPrinter.Print(report);
                        if (this.ShowPreview)
                            PrintHelper.ShowPrintPreviewDialog(ownerWindow, report);
                    }
                },
                CanOk);

            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
            ChooseHeaderLogoCommand = new DelegateCommand(this.OnChooseHeaderLogo);
            ChooseFooterLogoCommand = new DelegateCommand(this.OnChooseFooterLogo);
            ChoosePDFPathCommand = new DelegateCommand(this.OnChoosePDF);

            CanPreview = true;
            _selectedLanguage = Languages.First();
            _selectedPrinter = Printers.First();

            // A missing PDFPath setting becomes an empty folder, so Path.Combine returns just the
            // file name. The name comes from a format string filled with the test date, last name,
            // first name and test suite name.
            string dir = settingsProvider.GetSettingsValue("PDFPath") ?? string.Empty;
            _pdfPath = Path.Combine(dir, String.Format(Strings.TestReportDialogViewModel_Default_FileName, test.Datum, athletDataModel.AthletPerson.LastName, athletDataModel.AthletPerson.FirstName, test.TestSuiteName));

            // Three cases: a non-blank name whose file exists loads that file; an absent setting
            // (null) loads the built-in default; a blank name or a missing file leaves the header
            // logo null.
            string logoHeaderName = settingsProvider.GetSettingsValue("HeaderLogo");
            if (!String.IsNullOrWhiteSpace(logoHeaderName) && File.Exists(Path.Combine(_logosPath, logoHeaderName)))
                _headerLogo = File.ReadAllBytes(Path.Combine(_logosPath, logoHeaderName));
            else if (logoHeaderName == null)
                _headerLogo = Properties.Resources.ReportLogoDefault;

            // The footer has no built-in default, so it stays null unless the named file exists.
            string logoFooterName = settingsProvider.GetSettingsValue("FooterLogo");
            if (!String.IsNullOrWhiteSpace(logoFooterName) && File.Exists(Path.Combine(_logosPath, logoFooterName)))
                _footerLogo = File.ReadAllBytes(Path.Combine(_logosPath, logoFooterName));

            // The flags are checked in this order, so a test with several flags set gets the
            // formats of the first match.
            if (test.IsBaseJump)
            {
                // The GetLastTest delegate throws because single-test mode passes the test
                // straight to CreateReport and never asks a format for one.
                Formats = new[]
                {
                    new FormatViewModel(Strings.TestReportDialogViewModel_Format_DinA4, (x, y, z) => new BaseJumpReport { DataSource = new[] { new BaseJumpReportModel(x.AthletDataM, database, y, _headerLogo, _footerLogo, licenseStatus.Invoke()) } }, x => throw new InvalidOperationException())
                };
            }
            else if (test.IsLoadedJump)
            {
                Formats = new[]
                {
                    new FormatViewModel(Strings.TestReportDialogViewModel_Format_DinA4,
                                        (x, y, z) =>
                                        {
                                            // updateReportData runs after every initializer
                                            // property is assigned, so it works from the complete
                                            // model.
                                            var model = new LoadedJumpReportModel { AthletData = x.AthletDataM, ReportTest = y, Results = x, HeaderLogo = _headerLogo, FooterLogo = _footerLogo, LicenseStatus = licenseStatus.Invoke() };
                                            model.updateReportData();
                                            return new LoadedJumpReport { DataSource = new[] { model } };
                                        },
                                        x => throw new InvalidOperationException()),
                    new FormatViewModel(Strings.TestReportDialogViewModel_Format_DinA4_CombinedWithoutIso, (x, y, z) => new IsoTestReport { DataSource = new[] { new IsoTestReportModel(x.AthletDataM, x, database, y, _headerLogo, _footerLogo, licenseStatus.Invoke()) } }, x => throw new InvalidOperationException())
                };
            }
            else if (test.IsIsometricTest)
            {
                Formats = new[]
                {
                    new FormatViewModel(Strings.TestReportDialogViewModel_Format_DinA4, (x, y, z) => new IsoTestReport { DataSource = new[] { new IsoTestReportModel(x.AthletDataM, x, database, y, _headerLogo, _footerLogo, licenseStatus.Invoke()) } }, x => throw new InvalidOperationException())
                };
            }
            else if (test.IsReaktivJump)
            {
                Formats = new[]
                {
                    new FormatViewModel(Strings.TestReportDialogViewModel_Format_DinA4, (x, y, z) => new DropJumpReport { DataSource = new[] { new DropJumpReportModel(x.AthletDataM, database, y, _headerLogo, _footerLogo, licenseStatus.Invoke()) } }, x => throw new InvalidOperationException())
                };
            }
            // Preselects the first format, which is the plain DIN A4 layout in every branch.
            _selectedFormat = Formats.First();
        }

        /// <summary>
        /// Mass-export mode: no preview, and the PDF path is a folder that receives one file per
        /// report.
        /// </summary>
        public TestReportDialogViewModel(IReadOnlyCollection<AthletResultModel> athletResultModels, Func<string> licenseStatus, Func<OpenFileDialogService> openFileDialogService, Func<ISaveFileDialogService> saveFileDialogService, IDBMATInterface database, ISettingsProvider settingsProvider)
        {
            Languages = new[]
            {
                new LanguageViewModel(Strings.General_Deutsch, Properties.Resources.ReportFlagGerman, "de"),
                new LanguageViewModel(Strings.General_Englisch, Properties.Resources.ReportFlagEnglish, "en"),
                new LanguageViewModel(Strings.General_Französisch, Properties.Resources.ReportFlagFrench, "fr"),
                new LanguageViewModel(Strings.General_Italienisch, Properties.Resources.ReportFlagItalian, "it")
            };

            Printers = new PrinterViewModel[] { new PrinterViewModel() }.Concat(new LocalPrintServer().GetPrintQueues().Select(x => new PrinterViewModel(x.Name))).ToArray();

            _logosPath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "ReportLogos");
            // Preview is disabled in mass export; CanPreview is false and the OK handler never
            // opens a preview.
            _showPreview = false;

            _openFileDialogService = openFileDialogService;
            _saveFileDialogService = saveFileDialogService;
            _settingsProvider = settingsProvider;
            _massExport = true;

            OkCommand = new DelegateCommand<IClosable>(
                dialog =>
                {
                    _saving = true;
                    using (_selectedLanguage.Apply())
                    {
                        // Each athlete gets the selected format's newest matching test; athletes
                        // with no such test add nothing. For example, with three athletes of whom
                        // one has no loaded jump, the loaded-jump format yields two reports.
                        var reports = athletResultModels.SelectMany(x =>
                                                                    {
                                                                        MldTest test = _selectedFormat.GetLastTest(x);
                                                                        if (test != null)
                                                                            return new[] { _selectedFormat.CreateReport(x, test, null) };
                                                                        return Enumerable.Empty<XtraReport>();
                                                                    }).ToArray();
                        dialog.Close();

                        if (this.SavePDF)
                        {
                            // Each PDF is named from its report's preview DefaultFileName and
                            // placed in the _pdfPath folder. Afterwards the folder itself, not a
                            // file, is handed to Process.Start.
                            foreach(var report in reports)
                                report.ExportToPdf(Path.Combine(_pdfPath, report.ExportOptions.PrintPreview.DefaultFileName), new PdfExportOptions() { RasterizationResolution = AppConstants.PDFExportRasterizationResolution });
                            var p = Process.Start(_pdfPath);
                        }
                        // Every report in the batch is sent to the same selected printer, one
                        // after another.
                        if (this.Print)
                            foreach(var report in reports)
                                _selectedPrinter.Print(report);
                    }
                },
                CanOk);

            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
            ChooseHeaderLogoCommand = new DelegateCommand(this.OnChooseHeaderLogo);
            ChooseFooterLogoCommand = new DelegateCommand(this.OnChooseFooterLogo);
            ChoosePDFPathCommand = new DelegateCommand(this.OnChoosePDFFolder);

            CanPreview = false;
            _showPreview = false;
            _savePdf = false;
            _selectedLanguage = Languages.First();
            _selectedPrinter = Printers.First();
            // In this mode the stored PDFPath value is used as the target folder as it is, with no
            // file name added.
            _pdfPath = settingsProvider.GetSettingsValue("PDFPath") ?? string.Empty;

            string logoHeaderName = settingsProvider.GetSettingsValue("HeaderLogo");
            if (!String.IsNullOrWhiteSpace(logoHeaderName) && File.Exists(Path.Combine(_logosPath, logoHeaderName)))
                _headerLogo = File.ReadAllBytes(Path.Combine(_logosPath, logoHeaderName));
            else if (logoHeaderName == null)
                _headerLogo = Properties.Resources.ReportLogoDefault;

            string logoFooterName = settingsProvider.GetSettingsValue("FooterLogo");
            if (!String.IsNullOrWhiteSpace(logoFooterName) && File.Exists(Path.Combine(_logosPath, logoFooterName)))
                _footerLogo = File.ReadAllBytes(Path.Combine(_logosPath, logoFooterName));

            Formats = new FormatViewModel[]
            {
                new FormatViewModel(Strings.General_LoadedJump,
                                    (x, y, z) =>
                                    {
                                        // Points the shared result model at this test before the
                                        // report model reads it, so the report uses this test's
                                        // results. The change stays on the AthletResultModel
                                        // afterwards.
                                        x.CurrentTestId = y.TestExecutedID;
                                        var model = new LoadedJumpReportModel { AthletData = x.AthletDataM, ReportTest = y, Results = x, HeaderLogo = _headerLogo, FooterLogo = _footerLogo, LicenseStatus = licenseStatus.Invoke() };
                                        model.updateReportData();
                                        return new LoadedJumpReport { DataSource = new[] { model } };
                                    },
                                    x => x.AthletDataM.Tests.OrderByDescending(t => t.Datum).FirstOrDefault(t => t.IsLoadedJump)),

                new FormatViewModel(Strings.TestReportDialogViewModel_Format_LoadedJumpCombinedWithoutIso,
                                    (x, y, z) =>
                                    {
                                        // The combined loaded-jump format renders an IsoTestReport
                                        // that is driven by the loaded-jump test chosen above.
                                        return new IsoTestReport { DataSource = new[] { new IsoTestReportModel(x.AthletDataM, x, database, y, _headerLogo, _footerLogo, licenseStatus.Invoke()) } };
                                    },
                                    x => x.AthletDataM.Tests.OrderByDescending(t => t.Datum).FirstOrDefault(t => t.IsLoadedJump)),

                new FormatViewModel(Strings.General_BaseJump,
                                    (x, y, z) =>
                                    {
                                        return new BaseJumpReport { DataSource = new[] { new BaseJumpReportModel(x.AthletDataM,database, y, _headerLogo, _footerLogo, licenseStatus.Invoke()) } };
                                    },
                                    x => x.AthletDataM.Tests.OrderByDescending(t => t.Datum).FirstOrDefault(t => t.IsBaseJump)),

                new FormatViewModel(Strings.General_Isometric,
                                    (x, y, z) =>
                                    {
                                        return new IsoTestReport { DataSource = new[] { new IsoTestReportModel(x.AthletDataM, x, database, y, _headerLogo, _footerLogo, licenseStatus.Invoke()) } };
                                    },
                                    x => x.AthletDataM.Tests.OrderByDescending(t => t.Datum).FirstOrDefault(t => t.IsIsometricTest)),

                new FormatViewModel(Strings.General_ReactiveJump,
                                    (x, y, z) =>
                                    {
                                        return new DropJumpReport { DataSource = new[] { new DropJumpReportModel(x.AthletDataM, database, y, _headerLogo, _footerLogo, licenseStatus.Invoke()) } };
                                    },
                                    x => x.AthletDataM.Tests.OrderByDescending(t => t.Datum).FirstOrDefault(t => t.IsReaktivJump))
            };
            _selectedFormat = Formats.First();
        }

        public IReadOnlyList<LanguageViewModel> Languages { get; }

        public LanguageViewModel SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                // The SetValue result is discarded, and OK's enablement is re-evaluated even if
                // the value did not change.
                _ = SetValue(ref _selectedLanguage, value);
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public IReadOnlyList<FormatViewModel> Formats { get; }

        public FormatViewModel SelectedFormat
        {
            get { return _selectedFormat; }
            set
            {
                _ = SetValue(ref _selectedFormat, value);
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand ChooseHeaderLogoCommand { get; }

        /// <summary>
        /// Set only by the choose-logo command; updating the field also changes what later reports
        /// embed.
        /// </summary>
        public byte[] HeaderLogo
        {
            get { return _headerLogo; }
            private set { _ = SetValue(ref _headerLogo, value); }
        }

        public DelegateCommand ChooseFooterLogoCommand { get; }

        public byte[] FooterLogo
        {
            get { return _footerLogo; }
            private set { _ = SetValue(ref _footerLogo, value); }
        }

        public bool ShowPreview
        {
            get { return _showPreview; }
            set { _ = SetValue(ref _showPreview, value); }
        }

        public bool CanPreview { get; }

        public bool SavePDF
        {
            get { return _savePdf; }
            set
            {
                // Only on a real change: OK is re-evaluated, and PDFPath is re-announced so that
                // the validation in the indexer runs again, because its result depends on
                // _savePdf.
                if (SetValue(ref _savePdf, value))
                {
                    OkCommand.RaiseCanExecuteChanged();
                    RaisePropertyChanged("PDFPath");
                }
            }
        }

        public string PDFPath
        {
            get { return _pdfPath; }
            set
            {
                // A path change switches SavePDF on and stores the folder in settings. For
                // example, C:\Reports\a.pdf stores C:\Reports, and the mass-export value
                // C:\Reports\ also stores C:\Reports.
                if (SetValue(ref _pdfPath, value))
                {
                    this.SavePDF = true;
                    // Needed when SavePDF was already true, because its setter then raises nothing
                    // and the path change must still update OK.
                    OkCommand.RaiseCanExecuteChanged();
                    _settingsProvider.SetSettingsValue("PDFPath", Path.GetDirectoryName(value));
                }
            }
        }

        public DelegateCommand ChoosePDFPathCommand { get; }

        public bool Print
        {
            get { return _print; }
            set { _ = SetValue(ref _print, value); }
        }

        public IReadOnlyList<PrinterViewModel> Printers { get; }

        public PrinterViewModel SelectedPrinter
        {
            get { return _selectedPrinter; }
            set
            {
                // Picking a printer also ticks Print, so a selection alone is enough to print.
                if (SetValue(ref _selectedPrinter, value))
                {
                    this.Print = true;
                }
            }
        }

        public DelegateCommand<IClosable> CancelCommand { get; }

        public DelegateCommand<IClosable> OkCommand { get; }

        /// <summary>
        /// No object-level error; all validation is per property through the indexer below.
        /// </summary>
        public string Error { get { return string.Empty; } }

        /// <summary>
        /// Only PDFPath is validated, and only while SavePDF is on. A blank path reports a missing
        /// file name; otherwise the path must pass the writability probe.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "PDFPath")
                {
                    if (_savePdf)
                    {
                        if (string.IsNullOrWhiteSpace(_pdfPath))
                            return Strings.TestReportDialogViewModel_Error_NoFileName;
                        if (!IsWritable(_pdfPath))
                            return Strings.TestReportDialogViewModel_Error_FileNotWritable;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Probes write access by creating a randomly named file with a 1-byte buffer and
        /// DeleteOnClose, so the file is removed when disposed. Any exception gives false. Because
        /// the indexer calls this, each validation pass creates and deletes a file.
        /// </summary>
        private bool IsWritable(string path)
        {
            try
            {
                if (_massExport)
                {
                    using (File.Create(Path.Combine(path, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose)) { }
                }
                else
                {
                    // Single mode probes the folder part of the file path; a null folder falls
                    // back to an empty one, so the probe runs in the current directory.
                    using (File.Create(Path.Combine(Path.GetDirectoryName(path) ?? string.Empty, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose)) { }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void OnChooseHeaderLogo()
        {
            // The selected image's bytes replace the header logo; the "HeaderLogo" settings key is
            // passed along with the settings provider.
            this.HeaderLogo = ReportDialogService.SelectAndCopyAndLoadImage(_openFileDialogService.Invoke(), Strings.TestReportDialogViewModel_ChooseHeader, "HeaderLogo", _settingsProvider);
        }

        private void OnChooseFooterLogo()
        {
            this.FooterLogo = ReportDialogService.SelectAndCopyAndLoadImage(_openFileDialogService.Invoke(), Strings.TestReportDialogViewModel_ChooseFooter, "FooterLogo", _settingsProvider);
        }

        /// <summary>
        /// Also requires a format and a language to be selected; the window argument is not used.
        /// </summary>
        private bool CanOk(IClosable window)
        {
            // Saving is blocked while a save is running, and when PDF output is on with an empty
            // path.
            return !_saving && _selectedFormat != null && _selectedLanguage != null && (!_savePdf || !string.IsNullOrWhiteSpace(_pdfPath));
        }

        private void OnChoosePDF()
        {
            var dlg = _saveFileDialogService.Invoke();
            dlg.Filter = Strings.General_FileFilter_PDF;
            // Pre-fills the save dialog with the current file name; nothing changes if the dialog
            // is cancelled.
            dlg.DefaultFileName = Path.GetFileName(_pdfPath);
            if (dlg.ShowDialog())
            {
                this.PDFPath = dlg.GetFullFileName();
            }
        }

        private void OnChoosePDFFolder()
        {
            // The folder browser opens at the current PDF folder and allows creating new folders.
            IFolderBrowserDialogService dlg = new FolderBrowserDialogService { ShowNewFolderButton = true, StartPath = _pdfPath };
            if (dlg.ShowDialog())
            {
                // The trailing backslash makes Path.GetDirectoryName in the PDFPath setter return
                // this folder itself rather than its parent.
                this.PDFPath = dlg.ResultPath + "\\";
            }
        }
    }
}

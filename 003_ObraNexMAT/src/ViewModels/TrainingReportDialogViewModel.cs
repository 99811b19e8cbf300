/*
 * Builds training reports for one or more athletes as DevExpress reports, then saves them as PDF,
 * prints them or previews them. The constructor picks a single-athlete flow (one PDF file, handled
 * by OnOk) or a multi-athlete flow (a target folder with one PDF per athlete, handled by
 * OnOkMulti) from the collection count, and wires the commands to match. The PDF folder and the
 * header and footer logos start from settings-provider values, and new picks are written back
 * there. CanOk and the IDataErrorInfo indexer both check the PDF path by creating a probe file on
 * disk through IsWritable.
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
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Properties;
using ObraNex.MAT.Reports.ReportModels;
using ObraNex.MAT.Reports.Reports;
using ObraNex.MAT.Services;
using ObraNex.MAT.Models.Training;

namespace ObraNex.MAT.ViewModels
{
    internal class TrainingReportDialogViewModel : BindableBase, IDataErrorInfo
    {
        /// <summary>
        /// Folder that the stored "HeaderLogo" and "FooterLogo" setting values are resolved
        /// against.
        /// </summary>
        private readonly string _logosPath;

        private readonly IReadOnlyCollection<AthletTrainingMainModel> _trainingMainModels;
        private readonly TrainingCommonDataModel _trainingCommonDataModel;
        private readonly TEMCacheModel _temChache;
        private readonly Func<string> _licenseStatus;

        private readonly Window _ownerWindow;

        private readonly Func<OpenFileDialogService> _openFileDialogService;
        private readonly Func<ISaveFileDialogService> _saveFileDialogService;
        private readonly ISettingsProvider _settingsProvider;

        private LanguageViewModel _selectedLanguage;
        private FormatViewModel _selectedFormat;
        private byte[] _headerLogo;
        private bool _useStandardHeaderLogo;
        private bool _useCustomizedHeaderLogo;
        private byte[] _footerLogo;
        private bool _useStandardFooterLogo;
        private bool _useCustomizedFooterLogo;
        private bool _showPreview;
        private bool _savePdf;
        private bool _print;
        private string _pdfPath;
        private PrinterViewModel _selectedPrinter;

        private DateTime _startDate;
        private DateTime _endDate;

        /// <summary>
        /// Becomes true once PDFPath is assigned through its setter. From then on, date changes no
        /// longer regenerate the default file name.
        /// </summary>
        private bool _pdfPathModified;

        /// <summary>
        /// Set by OnOk so that CanOk reports false after the single-athlete report has started.
        /// </summary>
        private bool _saving;

        public TrainingReportDialogViewModel(DateTime start,DateTime end,
            IReadOnlyCollection<AthletTrainingMainModel> trainingMainModels,
            TrainingCommonDataModel trainingCommonDataModel,
            TEMCacheModel temChache,
            Func<string> licenseStatus,
            Window ownerWindow,
            Func<OpenFileDialogService> openFileDialogService,
            Func<ISaveFileDialogService> saveFileDialogService,
            ISettingsProvider settingsProvider,
            string vorauswahl)
        {
            // Only one language entry exists, so SelectedLanguage always starts on it.
            Languages = new[]
            {
                new LanguageViewModel(Strings.General_Deutsch, Properties.Resources.ReportFlagGerman, "de-DE")
            };

            // CanPreview has no setter, so it stays false in both flows.
            CanPreview = false;
            // A parameterless PrinterViewModel is placed first, ahead of every local print queue,
            // and becomes the initial SelectedPrinter.
            Printers = new PrinterViewModel[1] { new PrinterViewModel() }
                .Concat(new LocalPrintServer().GetPrintQueues().Select(x => new PrinterViewModel(x.Name))).ToArray();

            _logosPath = ReportDialogService.LogosPath;
            _showPreview = true;

            _trainingMainModels = trainingMainModels;
            _trainingCommonDataModel = trainingCommonDataModel;
            _temChache = temChache;
            _licenseStatus = licenseStatus;
            _ownerWindow = ownerWindow;
            _openFileDialogService = openFileDialogService;
            _saveFileDialogService = saveFileDialogService;
            _settingsProvider = settingsProvider;
            // Any count other than one, including zero, takes the multi path. There preview is off
            // and PDF export is on, and PDFPath means a folder rather than a file.
            if (trainingMainModels.Count != 1)
            {
                CanPreview = false;
                _showPreview = false;
                _savePdf = true;
                ChoosePDFPathCommand = new DelegateCommand(OnChoosePDFFolder);
                OkCommand = new DelegateCommand<IClosable>(OnOkMulti, CanOk);
            }
            else
            {
                ChoosePDFPathCommand = new DelegateCommand(OnChoosePDF);
                OkCommand = new DelegateCommand<IClosable>(OnOk, CanOk);
            }

            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
            ChooseHeaderLogoCommand = new DelegateCommand(OnChooseHeaderLogo);
            ChooseFooterLogoCommand = new DelegateCommand(OnChooseFooterLogo);


            // Fields are assigned directly here, bypassing the setters, so no settings are written
            // and _pdfPathModified stays false.
            _selectedLanguage = Languages.First();
            _selectedPrinter = Printers.First();
            _startDate = start;
            _endDate = end;

            var defPath = settingsProvider.GetSettingsValue("PDFPath");
            if (defPath is null)
                defPath = string.Empty;
            // Only a single athlete gets a generated file name from the resource format (first
            // name, last name, start, end). In the multi case the name is empty, so _pdfPath is
            // just the stored folder.
            var fileName = trainingMainModels.Count == 1 ? string.Format(Strings.TrainingReportDialogViewModel_PDFPath_Default, trainingMainModels.First().AthletData.AthletPerson.FirstName, trainingMainModels.First().AthletData.AthletPerson.LastName, _startDate, _endDate) : string.Empty;
            _pdfPath = Path.Combine(defPath, fileName);

            var headerPath = settingsProvider.GetSettingsValue("HeaderLogo");
            // A non-blank setting whose file exists loads that file. A null setting falls back to
            // the built-in default logo. A blank setting, or one naming a missing file, leaves the
            // header logo null.
            if (!string.IsNullOrWhiteSpace(headerPath) && File.Exists(Path.Combine(_logosPath, headerPath)))
            {
                _headerLogo = File.ReadAllBytes(Path.Combine(_logosPath, headerPath));
            }
            else if (headerPath == null)
            {
                _headerLogo = (Properties.Resources.ReportLogoDefault);
            }

            // The footer has no built-in default: it stays null unless a stored file exists.
            var footerPath = settingsProvider.GetSettingsValue("FooterLogo");
            if (!string.IsNullOrWhiteSpace(footerPath))
                if (File.Exists(Path.Combine(_logosPath, footerPath)))
                {
                    _footerLogo = File.ReadAllBytes(Path.Combine(_logosPath, footerPath));
                }

            // Each factory ignores its first two arguments and builds a report for the athlete
            // passed third. The lambdas read _startDate, _endDate and the logos when they run, so
            // changes made in the dialog after construction reach the report. The second delegate
            // of every format throws if called.
            Formats = new[]
            {
                new FormatViewModel(
                    Strings.TrainingReportDialogViewModel_Format_MitDetails,
                    (x, y, z) => new TerminListeReport { DataSource = new[] { CreateTrainingReportModel(z) } },
                    _ => throw new InvalidOperationException()),
                new FormatViewModel(
                    Strings.TrainingReportDialogViewModel_Format_OhneDetails,
                    (x, y, z) => new TerminListeReportOhneDetails{ DataSource = new[] { CreateTrainingReportModel(z) } },
                    _ => throw new InvalidOperationException()),
                new FormatViewModel(
                    Strings.TrainingReportDialogViewModel_Format_OhneZusammenfassung,
                    (x, y, z) => new TerminListeReportOhneZusammenfassung{ DataSource = new[] { CreateTrainingReportModel(z) } },
                    _ => throw new InvalidOperationException()),
                new FormatViewModel(
                    Strings.TrainingReportDialogViewModel_Format_Subkategorien,
                    (a, b, z) => 
                    {
                        // The end date is widened to the last moment of its day, the same as in
                        // CreateTrainingReportModel, so the report covers the whole end day.
                        var data = new[] {new SubkategorienReportModel(z, _startDate,_endDate.getLastMomentOfDay(),_headerLogo, _footerLogo, _licenseStatus.Invoke())};
                        return new SubkategorienReport{DataSource=data }; 
                    },
                    _ => throw new InvalidOperationException())
            };
            // A preselection that matches no format name, including null, falls back to the first
            // format.
            _selectedFormat = Formats.FirstOrDefault(x => x.Name == vorauswahl) ?? Formats.First();
        }


        public IReadOnlyList<LanguageViewModel> Languages { get; }

        public LanguageViewModel SelectedLanguage
        {
            get => _selectedLanguage;
            set
            {
                SetValue(ref _selectedLanguage, value);
                // Raised so that bound OK buttons recheck CanOk, which rejects a null language or
                // format.
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public IReadOnlyList<FormatViewModel> Formats { get; }

        public FormatViewModel SelectedFormat
        {
            get => _selectedFormat;
            set
            {
                SetValue(ref _selectedFormat, value);
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public DateTime StartDate { 
            get => _startDate;
            set
            {
                // Regenerates the default path only while the user has not set one. Because
                // _pdfPath is assigned directly instead of through PDFPath, the "PDFPath" setting
                // is not overwritten and the modified flag stays false.
                var changed = SetValue(ref _startDate, value);
                if (!_pdfPathModified)
                {
                    var defPath = _settingsProvider.GetSettingsValue("PDFPath");
                    if (defPath is null)
                        defPath = string.Empty;
            
                    var fileName = _trainingMainModels.Count == 1 ? string.Format(Strings.TrainingReportDialogViewModel_PDFPath_Default, _trainingMainModels.First().AthletData.AthletPerson.FirstName, _trainingMainModels.First().AthletData.AthletPerson.LastName, _startDate, _endDate) : string.Empty;
                    _pdfPath = Path.Combine(defPath, fileName);
                    RaisePropertyChanged("PDFPath");
                }
            }
                
        }
        public DateTime EndDate { 
            get => _endDate;
            set
            {
                // Same regeneration as StartDate, so the default file name follows both dates
                // until the user picks a path.
                SetValue(ref _endDate, value);
                if (!_pdfPathModified)
                {
                    var defPath = _settingsProvider.GetSettingsValue("PDFPath");
                    if (defPath is null)
                        defPath = string.Empty;
                    var fileName = _trainingMainModels.Count == 1 ? string.Format(Strings.TrainingReportDialogViewModel_PDFPath_Default, _trainingMainModels.First().AthletData.AthletPerson.FirstName, _trainingMainModels.First().AthletData.AthletPerson.LastName, _startDate, _endDate) : string.Empty;
                    _pdfPath = Path.Combine(defPath, fileName);
                    RaisePropertyChanged("PDFPath");
                }
            }
               
        }

        public bool UseStandardHeaderLogo
        {
            get => _useStandardHeaderLogo;
            set
            {
                // Acts only on a change to true, so clearing the option leaves the current logo in
                // place.
                if (SetValue(ref _useStandardHeaderLogo, value) && value)
                {
                    HeaderLogo = Properties.Resources.ReportLogoDefault;
                }
            }
        }

        public bool UseCustomizedHeaderLogo
        {
            get => _useCustomizedHeaderLogo;
            set
            {
                if (SetValue(ref _useCustomizedHeaderLogo, value) && value)
                {
                    // If the stored logo is missing or blank, HeaderLogo keeps whatever it held
                    // before.
                    var headerPath = _settingsProvider.GetSettingsValue("HeaderLogo");
                    if (!string.IsNullOrWhiteSpace(headerPath) && File.Exists(Path.Combine(_logosPath, headerPath)))
                        HeaderLogo = File.ReadAllBytes(Path.Combine(_logosPath, headerPath));
                }
            }
        }

        public bool HasCustomizedHeaderLogo { get; } 

        public DelegateCommand ChooseHeaderLogoCommand { get; }

        public byte[] HeaderLogo
        {
            get => _headerLogo;
            private set => SetValue(ref _headerLogo, value);
        }

        public bool UseStandardFooterLogo
        {
            get => _useStandardFooterLogo;
            set
            {
                // The standard footer is no logo at all, so selecting it clears FooterLogo to
                // null.
                if (SetValue(ref _useStandardFooterLogo, value) && value)
                {
                    FooterLogo = null;
                }
            }
        }

        public bool UseCustomizedFooterLogo
        {
            get => _useCustomizedFooterLogo;
            set
            {
                // If the stored footer file is missing or blank, FooterLogo keeps its previous
                // value.
                if (SetValue(ref _useCustomizedFooterLogo, value) && value)
                {
                    var footerPath = _settingsProvider.GetSettingsValue("FooterLogo");
                    if (!string.IsNullOrWhiteSpace(footerPath) && File.Exists(Path.Combine(_logosPath, footerPath)))
                        FooterLogo = File.ReadAllBytes(Path.Combine(_logosPath, footerPath));
                }
            }
        }

        public bool HasCustomizedFooterLogo { get; } 

        public DelegateCommand ChooseFooterLogoCommand { get; }

        public byte[] FooterLogo
        {
            get => _footerLogo;
            private set => SetValue(ref _footerLogo, value);
        }

        public bool ShowPreview
        {
            get => _showPreview;
            set => SetValue(ref _showPreview, value);
        }

        public bool CanPreview { get; }

        public bool SavePDF
        {
            get => _savePdf;
            set
            {
                // Raising "PDFPath" makes bound controls re-query the IDataErrorInfo indexer,
                // whose check depends on _savePdf.
                if (SetValue(ref _savePdf, value))
                {
                    OkCommand.RaiseCanExecuteChanged();
                    RaisePropertyChanged("PDFPath");
                }
            }
        }

        public string PDFPath
        {
            get => _pdfPath;
            set
            {
                // Any new path switches PDF export on and marks the path as user-chosen. Only its
                // directory is stored as the default. Example: "C:\R\a.pdf" stores "C:\R"; a
                // folder "C:\R\" from OnChoosePDFFolder also stores "C:\R".
                if (SetValue(ref _pdfPath, value))
                {
                    SavePDF = true;
                    OkCommand.RaiseCanExecuteChanged();
                    _settingsProvider.SetSettingsValue("PDFPath",Path.GetDirectoryName( value));
                    _pdfPathModified = true;
                }
            }
        }

        public DelegateCommand ChoosePDFPathCommand { get; }

        public bool Print
        {
            get => _print;
            set => SetValue(ref _print, value);
        }

        public IReadOnlyList<PrinterViewModel> Printers { get; }

        public PrinterViewModel SelectedPrinter
        {
            get => _selectedPrinter;
            set
            {
                // Choosing any printer, including the parameterless first entry, turns printing
                // on.
                if (SetValue(ref _selectedPrinter, value))
                {
                    Print = true;
                }
            }
        }

        public DelegateCommand<IClosable> CancelCommand { get; }

        public DelegateCommand<IClosable> OkCommand { get; }

        #region Implementation of IDataErrorInfo

        public string Error => string.Empty;

        /// <summary>
        /// Only PDFPath is validated, and only while PDF export is on. A null return means no
        /// error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(PDFPath):
                        if (_savePdf)
                        {
                            if (string.IsNullOrWhiteSpace(_pdfPath))
                            {
                                return Strings.TrainingReportDialogViewModel_Error_NoFileName;
                            }

                            if (!IsWritable(_pdfPath))
                            {
                                return Strings.TrainingReportDialogViewModel_Error_FileNotWritable;
                            }
                        }
                        break;
                }

                return null;
            }
        }

        #endregion

        /// <summary>
        /// Builds the report from the first (only) athlete inside the language scope, so
        /// culture-dependent text follows the chosen language. The dialog closes before export,
        /// then the steps run in order: save and open the PDF, print, preview.
        /// </summary>
        private void OnOk(IClosable dialog)
        {
            _saving = true;
            using (_selectedLanguage.Apply())
            {
                var report = _selectedFormat.CreateReport(null,null,_trainingMainModels.First());
                dialog.Close();

                if(SavePDF)
                {
                    report.ExportToPdf(_pdfPath);
                    // The exported file is passed to the shell so it opens in the default PDF
                    // viewer.
                    Process.Start(_pdfPath);
                }

                if(Print)
                {
                    _selectedPrinter.Print(report);
                }

                if (ShowPreview)
                {
                    PrintHelper.ShowPrintPreviewDialog(_ownerWindow, report);
                }
            }
        }

        /// <summary>
        /// Creates one report per athlete up front, then writes each to the chosen folder. This
        /// path never shows a preview and does not set _saving.
        /// </summary>
        private void OnOkMulti(IClosable dialog)
        {
            using (_selectedLanguage.Apply())
            {
                var reports = _trainingMainModels.Select(x => _selectedFormat.CreateReport(null,null,x)).ToArray();
                dialog.Close();

                if (SavePDF)
                {
                    foreach(var report in reports)
                    {
                        // File name is the report's default preview file name plus both short
                        // dates, e.g. "Name_01.02.2024_28.02.2024.pdf" under a German culture.
                        // _pdfPath must be a folder here.
                        report.ExportToPdf(Path.Combine(_pdfPath, report.ExportOptions.PrintPreview.DefaultFileName+"_"+_startDate.ToShortDateString()+"_"+ _endDate.ToShortDateString() + ".pdf"));
                    }
                    // Opens the target folder once after all files are written.
                    Process.Start(_pdfPath);
                }

                if (Print)
                {
                    foreach (var report in reports)
                    {
                        _selectedPrinter.Print(report);
                    }
                }
            }
        }

        /// <summary>
        /// All inputs are assigned before updateReportData runs, because that call works from the
        /// fields already set.
        /// </summary>
        private TrainingReportModel CreateTrainingReportModel(AthletTrainingMainModel trainingMainModel)
        {
            var data = new TrainingReportModel
            {
                TrainingMainModel = trainingMainModel,
                TrtCommonModel = _trainingCommonDataModel,
                TEMChache = _temChache,
                From = _startDate
            };
            // Extends To to the end of the chosen day, so events later on the end date are
            // included.
            data.To = ObraNex.MAT.Models.ModelTools.getLastMomentOfDay(_endDate);
            data.HeaderLogo = _headerLogo;
            data.FooterLogo = _footerLogo;
            data.LicenseStatus = _licenseStatus.Invoke();
            data.updateReportData();
            return data;
        }

        private bool CanOk(IClosable window)
        {
            // Reads as !_savePdf || (path non-blank && writable), so with PDF export off the path
            // is not checked at all.
            return !_saving && _selectedFormat != null && _selectedLanguage != null && (!_savePdf || !string.IsNullOrWhiteSpace(_pdfPath) && IsWritable(_pdfPath));
        }

        /// <summary>
        /// Checks writability by creating and immediately deleting a randomly named one-byte-buffer
        /// file. In the multi flow the path itself is the folder; in the single flow its directory
        /// is used, and a null directory (a root path) becomes empty, which resolves against the
        /// current directory. Any exception counts as not writable.
        /// </summary>
        private bool IsWritable(string path)
        {
            try
            {
                if (_trainingMainModels.Count > 1)
                {
                    using (File.Create(Path.Combine(path, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                    {
                    }
                }
                else
                {
                    using (File.Create(Path.Combine(Path.GetDirectoryName(path) ?? string.Empty, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                    {
                    }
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
            // The result replaces HeaderLogo even when the helper returns null.
            HeaderLogo = ReportDialogService.SelectAndCopyAndLoadImage(_openFileDialogService(), Strings.TrainingReportDialogViewModel_ChooseHeader, "HeaderLogo",_settingsProvider);
        }

        private void OnChooseFooterLogo()
        {
            FooterLogo = ReportDialogService.SelectAndCopyAndLoadImage(_openFileDialogService(), Strings.TrainingReportDialogViewModel_ChooseFooter, "FooterLogo",_settingsProvider);
        }

        private void OnChoosePDF()
        {
            var service = _saveFileDialogService();
            service.Filter = Strings.General_FileFilter_PDF;
            // Only the file-name part of the current path is offered as the default name.
            service.DefaultFileName = Path.GetFileName(_pdfPath);
            if (service.ShowDialog())
            {
                PDFPath = service.GetFullFileName();
            }
        }

        private void OnChoosePDFFolder()
        {
            IFolderBrowserDialogService service = new FolderBrowserDialogService(){ShowNewFolderButton = true,StartPath= _pdfPath};
            if (service.ShowDialog())
            {
                // The trailing backslash makes Path.GetDirectoryName in the PDFPath setter return
                // the folder itself. Without it, "D:\Reports" would store "D:" as the default.
                PDFPath = service.ResultPath + '\\';
            }
        }
    }
}

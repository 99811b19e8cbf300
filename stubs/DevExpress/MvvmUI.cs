// Stand-in for DevExpress.Mvvm.UI's dialog services over the Microsoft.Win32 and WinForms dialogs, written from the project's callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm.UI
{
    public class OpenFileDialogService
    {
        private string[] _fileNames = new string[0];

        public string Filter { get; set; }
        public string Title { get; set; }
        public bool AddExtension { get; set; } = true;
        public bool CheckFileExists { get; set; } = true;
        public bool Multiselect { get; set; }
        public IEnumerable<IFileInfo> Files => _fileNames.Select(x => (IFileInfo)new FileInfoWrapper(x));

        public bool ShowDialog()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Filter = Filter ?? string.Empty,
                Title = Title ?? string.Empty,
                AddExtension = AddExtension,
                CheckFileExists = CheckFileExists,
                Multiselect = Multiselect
            };
            if (dialog.ShowDialog() != true)
                return false;
            _fileNames = dialog.FileNames;
            return true;
        }

        public string GetFullFileName() => _fileNames.FirstOrDefault() ?? string.Empty;

        private class FileInfoWrapper : IFileInfo
        {
            private readonly string _path;
            public FileInfoWrapper(string path) { _path = path; }
            public string GetFullName() => _path;
        }
    }

    public class SaveFileDialogService : ISaveFileDialogService
    {
        private string _fileName;

        public string Filter { get; set; }
        public bool AddExtension { get; set; } = true;
        public bool CheckPathExists { get; set; } = true;
        public string DefaultExt { get; set; }
        public string DefaultFileName { get; set; }

        public bool ShowDialog()
        {
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                Filter = Filter ?? string.Empty,
                AddExtension = AddExtension,
                CheckPathExists = CheckPathExists,
                DefaultExt = DefaultExt ?? string.Empty,
                FileName = DefaultFileName ?? string.Empty
            };
            if (dialog.ShowDialog() != true)
                return false;
            _fileName = dialog.FileName;
            return true;
        }

        public string GetFullFileName() => _fileName ?? string.Empty;
    }

    public class FolderBrowserDialogService : IFolderBrowserDialogService
    {
        public bool ShowNewFolderButton { get; set; } = true;
        public string StartPath { get; set; }
        public string ResultPath { get; private set; }

        public bool ShowDialog()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { ShowNewFolderButton = ShowNewFolderButton, SelectedPath = StartPath ?? string.Empty })
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return false;
                ResultPath = dialog.SelectedPath;
                return true;
            }
        }
    }

    public abstract class EventArgsConverterBase<TArgs>
    {
        protected abstract object Convert(object sender, TArgs args);
    }
}

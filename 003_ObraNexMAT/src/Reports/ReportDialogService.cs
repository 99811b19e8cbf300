using System;
using System.IO;
using DevExpress.Mvvm.UI;
using ObraNex.Data.DBInterface;
using Serilog;

namespace ObraNex.MAT.Services
{
    /// <summary>
    /// Report logos: a chosen image is copied into the ReportLogos folder beside the program and its
    /// file name is stored under the settings key (HeaderLogo, FooterLogo) that the report dialogs
    /// read it back from.
    /// </summary>
    public static class ReportDialogService
    {
        public static string LogosPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportLogos");

        /// <summary>
        /// Lets the user pick an image and takes it as the logo for key. Cancelling keeps the logo
        /// the setting names. Returns the logo's bytes, or null if there is none or it can't be read.
        /// </summary>
        public static byte[] SelectAndCopyAndLoadImage(OpenFileDialogService dialog, string title, string key, ISettingsProvider settingsProvider)
        {
            dialog.Title = title;
            dialog.Filter = Strings.General_FileFilter_Logo;
            if (dialog.ShowDialog())
                return CopyAndLoadImage(dialog.GetFullFileName(), key, settingsProvider);

            string name = settingsProvider.GetSettingsValue(key);
            return string.IsNullOrWhiteSpace(name) || !File.Exists(Path.Combine(LogosPath, name)) ? null : File.ReadAllBytes(Path.Combine(LogosPath, name));
        }

        /// <summary>
        /// Copies the image at path into the logos folder (replacing a file of the same name),
        /// stores its name under key and returns its bytes; null if it can't be copied.
        /// </summary>
        public static byte[] CopyAndLoadImage(string path, string key, ISettingsProvider settingsProvider)
        {
            try
            {
                string name = Path.GetFileName(path);
                string target = Path.Combine(LogosPath, name);
                Directory.CreateDirectory(LogosPath);
                if (!string.Equals(Path.GetFullPath(path), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase))
                    File.Copy(path, target, true);
                byte[] image = File.ReadAllBytes(target);
                settingsProvider.SetSettingsValue(key, name);
                return image;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CopyAndLoadImage({Path}, {Key})", path, key);
                return null;
            }
        }
    }
}
